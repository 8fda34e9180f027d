/*
 * Result of fetching an account; OK holds the AccountDto, error bodies come from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetAccountResponse : AccountServicesResponseBase
	{
		public AccountDto OK { get; private set; }
	}
}
