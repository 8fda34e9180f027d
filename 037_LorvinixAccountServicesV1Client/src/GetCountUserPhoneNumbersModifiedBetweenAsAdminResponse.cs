/*
 * Admin count result; OK is a plain int, so it reads 0 when unset.
 */
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetCountUserPhoneNumbersModifiedBetweenAsAdminResponse : AccountServicesResponseBase
	{
		public int OK { get; private set; }
	}
}
