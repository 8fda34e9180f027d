/*
 * Pairs the UserAddressDto entries with nullable Offset, Limit and Total values, so each may be
 * missing from a response.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.UserAddresses
{
    /// <summary>
    /// The addresses of a user.
    /// </summary>
    public class UserAddressCollectionDto
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        public ReadOnlyCollection<UserAddressDto> UserAddresses { get; set; }
    }
}
