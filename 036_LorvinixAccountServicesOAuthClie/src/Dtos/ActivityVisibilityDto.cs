/*
 * Four nullable flags, one per kind of activity; a null leaves that kind unset rather than false.
 */
namespace Lorvinix.AccountServices.OAuth.Client.Dtos
{
    public class ActivityVisibilityDto
    {
        public bool? IsAddressesVisible { get; set; }
        public bool? IsGroupsVisible { get; set; }
        public bool? IsMyTorbevexPostsVisible { get; set; }
        public bool? IsPhoneNumbersVisible { get; set; }
    }
}
