/*
 * Response to updating group tabs; OK holds a GroupTabCollectionDto and is set only inside the
 * class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class UpdateGroupTabsResponse : AccountServicesResponseBase
	{
		public GroupTabCollectionDto OK { get; private set; }
	}
}
