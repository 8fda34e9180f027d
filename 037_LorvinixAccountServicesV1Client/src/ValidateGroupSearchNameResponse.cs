/*
 * Response to validating a group search name; OK holds a SearchNameValidationDto, settable only
 * inside this class.
 */
using Lorvinix.AccountServices.V1.Client.Dtos.Groups;
using Lorvinix.AccountServices.V1.Client.Response;

namespace Lorvinix.AccountServices.V1.Client
{
	public sealed class ValidateGroupSearchNameResponse : AccountServicesResponseBase
	{
		public SearchNameValidationDto OK { get; private set; }
	}
}
