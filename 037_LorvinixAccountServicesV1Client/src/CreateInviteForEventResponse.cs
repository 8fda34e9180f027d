/*
 * Response type declaring only a privately set Accepted flag.
 */
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateInviteForEventResponse : AccountServicesResponseBase
	{
		public bool Accepted { get; private set; }
	}
}
