/*
 * Response type whose OK property holds a CanMessageUserDto; unlike most of these responses, its
 * setter is public.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Metadata;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CanMessageUserResponse : AccountServicesResponseBase
	{
		public CanMessageUserDto OK { get; set; }
	}
}
