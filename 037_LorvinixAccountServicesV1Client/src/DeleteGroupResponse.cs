/*
 * Response type declaring only a privately set NoContent flag.
 */
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class DeleteGroupResponse : AccountServicesResponseBase
	{
		public bool NoContent { get; private set; }
	}
}
