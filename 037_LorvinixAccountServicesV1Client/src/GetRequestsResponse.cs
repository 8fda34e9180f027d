/*
 * Result listing join requests; OK holds a RequestCollectionDto, with error bodies from the base.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Requests;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetRequestsResponse : AccountServicesResponseBase
	{
		public RequestCollectionDto OK { get; private set; }
	}
}
