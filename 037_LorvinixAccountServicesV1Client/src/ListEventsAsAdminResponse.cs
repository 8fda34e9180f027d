/*
 * Admin result listing events; OK holds an EventCollectionDto, with error bodies from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Events;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ListEventsAsAdminResponse : AccountServicesResponseBase
	{
		public EventCollectionDto OK { get; private set; }
	}
}
