using System.Collections.ObjectModel;
using Lorvinix.DeviceServices.Models;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Provides information about a mobile registration.
	/// </summary>
	/// <threadsafety static="true" instance="an instance of this class is threadsafe, as it is immutable" />
	public sealed class DeviceRegistrationInfo
	{
		public DeviceRegistrationInfo(string strRegistrationId)
		{
			RegistrationId = strRegistrationId;
		}

		public string RegistrationId { get; }

		/// <summary>
		/// Reads the form <see cref="SaveToString"/> writes; null if it has no registration id.
		/// </summary>
		public static DeviceRegistrationInfo LoadFromString(string str)
		{
			string strRegistrationId = string.IsNullOrEmpty(str) ? null : new ParametersDictionary(str).GetValueOrDefault("RegistrationId");
			return string.IsNullOrEmpty(strRegistrationId) ? null : new DeviceRegistrationInfo(strRegistrationId);
		}

		/// <summary>
		/// The registration the device services report; the applications are those that can be registered.
		/// </summary>
		public static DeviceRegistrationInfo LoadFromRegistrationDto(RegistrationDto dto, ReadOnlyCollection<string> applications)
		{
			return new DeviceRegistrationInfo(dto.Id);
		}

		public string SaveToString()
		{
			return new ParametersDictionary(new[] { "RegistrationId", RegistrationId }).ToString();
		}
	}
}
