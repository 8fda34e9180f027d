/*
 * Carries the paging numbers as nullable ints next to a read-only list of claim records.
 */
using System.Collections.ObjectModel;

namespace Lorvinix.AccountServices.V1.Client.Dtos.GroupOwnershipClaims
{
    /// <summary>
    /// A page of group ownership claims.
    /// </summary>
    public class GroupOwnershipClaimCollectionDto
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        /// <summary>
        /// Callers cannot add or remove claims through this collection, though the property itself
        /// can be reassigned.
        /// </summary>
        public ReadOnlyCollection<GroupOwnershipClaimDto> Claims { get; set; }
    }
}
