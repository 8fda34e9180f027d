/*
 * Result listing a group's tabs; OK holds a GroupTabCollectionDto, errors from the base class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetGroupTabsResponse : AccountServicesResponseBase
	{
		public GroupTabCollectionDto OK { get; private set; }
	}
}
