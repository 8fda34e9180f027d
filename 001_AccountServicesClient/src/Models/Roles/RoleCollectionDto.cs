/*
 * A page of roles; its paging fields are plain ints, so absent values read 0.
 */
using System.Collections.Generic;


namespace AccountServices.Models.Roles
{
    public sealed class RoleCollectionDto
    {
        public int Offset { get; set; }
        public int Limit { get; set; }
        public int Total { get; set; }
        public IEnumerable<RoleDto> Roles { get; set; }
    }
}
