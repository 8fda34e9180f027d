/*
 * Admin total-users result; OK is a plain int, reading 0 when unset.
 */
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetTotalUsersAsAdminResponse : AccountServicesResponseBase
	{
		public int OK { get; private set; }
	}
}
