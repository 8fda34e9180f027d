/*
 * Response type with a privately set OK property holding a CanMessageGroupDto.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CanMessageGroupReponse : AccountServicesResponseBase
	{
		public CanMessageGroupDto OK { get; private set; }
	}
}
