/*
 * One page of user phone numbers with nullable Offset, Limit and Total paging values.
 */
using System.Collections.ObjectModel;

namespace AccountServices.Models.UserPhoneNumbers
{
    public class UserPhoneNumberCollectionDto
    {
        public int? Offset { get; set; }
        public int? Limit { get; set; }
        public int? Total { get; set; }
        public ReadOnlyCollection<UserPhoneNumberDto> UserPhoneNumbers { get; set; }
    }
}
