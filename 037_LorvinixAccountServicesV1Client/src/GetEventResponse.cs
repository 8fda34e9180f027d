/*
 * Result of fetching an event; OK holds an EventDto, errors from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Events;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetEventResponse : AccountServicesResponseBase
	{
		public EventDto OK { get; private set; }
	}
}
