/*
 * Result listing join requests for an event; OK holds a RequestCollectionDto, errors from base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Requests;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetRequestsForEventResponse : AccountServicesResponseBase
	{
		public RequestCollectionDto OK { get; private set; }
	}
}
