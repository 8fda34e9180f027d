/*
 * Holds one page of memberships, with the nullable Offset, Limit and Total values that place it.
 */
using System.Collections.ObjectModel;


namespace AccountServices.Models.Memberships
{
    /// <summary>
    /// Paging values are nullable, so a response may leave any of them out.
    /// </summary>
    public class MembershipCollectionDto
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        public ReadOnlyCollection<MembershipDto> Memberships { get; set; }
    }
}
