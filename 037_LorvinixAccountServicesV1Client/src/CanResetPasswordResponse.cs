/*
 * Response type with two privately set members: a CanResetPasswordDto in OK and a NoContent flag.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Metadata;
using Lorvinix.AccountServices.V1.Client.Dtos.Users;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class CanResetPasswordResponse : AccountServicesResponseBase
	{
		public CanResetPasswordDto OK { get; private set; }
		public bool NoContent { get; private set; }
	}
}
