/*
 * Result for event member permission settings; OK holds an EventMemberPermissionSettingsDto,
 * errors from the base class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Events;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class GetEventMemberPermissionSettingsResponse : AccountServicesResponseBase
	{
		public EventMemberPermissionSettingsDto OK { get; private set; }
	}
}
