/*
 * Response type whose privately set Created property holds a RequestDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Requests;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateRequestForEventResponse : AccountServicesResponseBase
	{
		public RequestDto Created { get; private set; }
	}
}
