using Sytato.Utility.Json.Web;
using Lorvinix.DeviceServices.Models;

namespace Lorvinix.DeviceServices.Client.Response.Devices
{
	public sealed class GetForCurrentUser : LorvinixAuthenticationWebServiceResponse
	{
		public DevicesDto OK { get; set; }
	}

	/// <summary>
	/// Created for a new device, OK for an updated one; BadRequest or ServiceUnavailable with the error.
	/// </summary>
	public sealed class Create : LorvinixAuthenticationWebServiceResponse
	{
		public DeviceDto OK { get; set; }
		public DeviceDto Created { get; set; }
		public ErrorDto BadRequest { get; set; }
		public ErrorDto ServiceUnavailable { get; set; }
	}
}

namespace Lorvinix.DeviceServices.Client.Response.Registrations
{
	public sealed class GetForCurrentUser : LorvinixAuthenticationWebServiceResponse
	{
		public RegistrationsDto OK { get; set; }
	}

	/// <summary>
	/// Created for a new registration, OK for an updated one; BadRequest or ServiceUnavailable with the error.
	/// </summary>
	public sealed class Create : LorvinixAuthenticationWebServiceResponse
	{
		public RegistrationDto OK { get; set; }
		public RegistrationDto Created { get; set; }
		public ErrorDto BadRequest { get; set; }
		public ErrorDto ServiceUnavailable { get; set; }
	}
}

namespace Lorvinix.DeviceServices.Client.Response.Applications
{
	public sealed class GetApplications : LorvinixAuthenticationWebServiceResponse
	{
		public ApplicationsDto OK { get; set; }
	}
}
