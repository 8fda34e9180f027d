/*
 * Start, Count and Total are public fields, not properties, beside an IEnumerable of groups.
 */
using System.Collections.Generic;

namespace AccountServices.Models.Groups
{
    public class GroupCollectionDto
    {
        public int? Start;
        public int? Count;
        public int? Total;

        public IEnumerable<GroupDto> Groups { get; set; }
    }
}
