/*
 * Uses nullable Offset, Limit and Total, the same paging shape as AccountCollectionDto.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.Invites
{
    /// <summary>
    /// A page of invites.
    /// </summary>
    public class InviteCollectionDto
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        public ReadOnlyCollection<InviteDto> Invites { get; set; }
    }
}
