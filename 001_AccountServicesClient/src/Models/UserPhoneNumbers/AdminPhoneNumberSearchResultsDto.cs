using System.Collections.ObjectModel;

namespace AccountServices.Models.UserPhoneNumbers
{
    /// <summary>
    /// A page of phone numbers found by an administrator's search.
    /// </summary>
    public class AdminPhoneNumberSearchResultsDto
    {
        public int Total { get; set; }
        public ReadOnlyCollection<UserPhoneNumberDto> PhoneNumbers { get; set; }
    }
}
