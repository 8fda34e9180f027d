/*
 * Result listing account types; OK holds an AccountKindCountsDto, errors come from the base class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Accounts;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetAccountTypesResponse : AccountServicesResponseBase
	{
		public AccountKindCountsDto OK { get; private set; }
	}
}
