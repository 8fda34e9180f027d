/*
 * Carries a read-only list of PhoneNumberDto entries and a separate Total count, which is not
 * derived from the list.
 */
using System.Collections.ObjectModel;


namespace Lorvinix.AccountServices.V1.Client.Dtos.UserPhoneNumbers
{
    public sealed class PhoneNumberCollectionDto
    {
        public int Total { get; set; }
        public ReadOnlyCollection<PhoneNumberDto> PhoneNumbers { get; set; }
    }
}
