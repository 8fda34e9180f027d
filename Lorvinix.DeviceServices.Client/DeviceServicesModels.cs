using System.Collections.Generic;

namespace Lorvinix.DeviceServices.Models
{
	/// <summary>
	/// A device of the user.
	/// </summary>
	public sealed class DeviceDto
	{
		public string Id { get; set; }
		public string HardwareId { get; set; }
		public string Model { get; set; }
		public string Platform { get; set; }
		public string OperatingSystem { get; set; }
		public string Name { get; set; }
	}

	/// <summary>
	/// The registration of an application on a device.
	/// </summary>
	public sealed class RegistrationDto
	{
		public string Id { get; set; }
		public string DeviceId { get; set; }
		public string Application { get; set; }
		public string ApplicationVersion { get; set; }
	}

	public sealed class DevicesDto
	{
		public List<DeviceDto> Devices { get; set; }
	}

	public sealed class RegistrationsDto
	{
		public List<RegistrationDto> Registrations { get; set; }
	}

	public sealed class ApplicationsDto
	{
		public List<string> Applications { get; set; }
	}

	/// <summary>
	/// The error of a refused request.
	/// </summary>
	public sealed class ErrorDto
	{
		public string ExceptionType { get; set; }
		public string Message { get; set; }
	}
}
