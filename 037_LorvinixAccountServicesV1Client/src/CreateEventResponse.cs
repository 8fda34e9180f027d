/*
 * Response type whose privately set Created property holds an EventDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Events;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CreateEventResponse : AccountServicesResponseBase
	{
		public EventDto Created { get; private set; }
	}
}
