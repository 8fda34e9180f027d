/*
 * Response to updating account metadata; OK holds a MetadataItemDto, writable only inside this
 * class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Metadata;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class UpdateAccountMetadataResponse : AccountServicesResponseBase
	{
		public MetadataItemDto OK { get; private set; }
	}
}
