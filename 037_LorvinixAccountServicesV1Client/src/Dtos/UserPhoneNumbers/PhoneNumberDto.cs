/*
 * Pairs a PhoneNumber string with the AccountId it belongs to; the class does not check the
 * number.
 */
namespace Lorvinix.AccountServices.V1.Client.Dtos.UserPhoneNumbers
{
    public sealed class PhoneNumberDto
    {
        public int AccountId { get; set; }
        public string PhoneNumber { get; set; }
    }
}
