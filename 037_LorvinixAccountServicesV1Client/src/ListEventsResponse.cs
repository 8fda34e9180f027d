/*
 * Result listing events; OK holds an EventCollectionDto, with error bodies from the base class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Events;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ListEventsResponse : AccountServicesResponseBase
	{
		public EventCollectionDto OK { get; private set; }
	}
}
