/*
 * Response type offering a RequestDto under two privately set properties, Created and OK.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Requests;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateRequestResponse : AccountServicesResponseBase
	{
		public RequestDto Created { get; private set; }
		public RequestDto OK { get; private set; }
	}
}
