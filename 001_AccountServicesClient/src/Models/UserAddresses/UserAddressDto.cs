/*
 * A postal address of a user; UserId is its one non-nullable field, so every other value may be
 * absent.
 */
using System;

namespace AccountServices.Models.UserAddresses
{
    /// <summary>
    /// A postal address of a user.
    /// </summary>
    public class UserAddressDto
    {
        public int? Id { get; set; }
        /// <summary>
        /// A plain int, so it reads 0 when not set.
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// Nullable, so a missing value stays distinct from false.
        /// </summary>
        public bool? IsDefault { get; set; }
        public string Description { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string CountryAbbrev { get; set; }
        public DateTime? DateCreated { get; set; }
        public DateTime? DateModified { get; set; }
    }
}
