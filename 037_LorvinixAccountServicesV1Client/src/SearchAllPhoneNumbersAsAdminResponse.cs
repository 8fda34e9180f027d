/*
 * Response to an admin search of all phone numbers; OK holds a PhoneNumberCollectionDto, privately
 * settable.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.UserPhoneNumbers;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class SearchAllPhoneNumbersAsAdminResponse : AccountServicesResponseBase
	{
		public PhoneNumberCollectionDto OK { get; private set; }
	}
}
