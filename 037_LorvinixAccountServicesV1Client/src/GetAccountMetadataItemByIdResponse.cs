/*
 * Result of fetching one account metadata item by id; OK holds a MetadataItemDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Metadata;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetAccountMetadataItemByIdResponse : AccountServicesResponseBase
	{
		public MetadataItemDto OK { get; private set; }
	}
}
