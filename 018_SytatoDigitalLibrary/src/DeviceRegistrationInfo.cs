using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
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
		/// The name of the registered application.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// The id of the device the application is registered on.
		/// </summary>
		public string DeviceId { get; private set; }

		/// <summary>
		/// The label shown for the application: its name.
		/// </summary>
		public string GetLabel()
		{
			return Name;
		}

		/// <summary>
		/// The icon of the application; no icons are shipped, so null.
		/// </summary>
		public BitmapSource GetBitmap()
		{
			return null;
		}

		/// <summary>
		/// An application not registered on the device: it has a name and a device but no registration id.
		/// </summary>
		public static DeviceRegistrationInfo CreateUnregisteredPlaceholder(string strDeviceId, string strName)
		{
			return new DeviceRegistrationInfo(null) { DeviceId = strDeviceId, Name = strName };
		}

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
			return new DeviceRegistrationInfo(dto.Id) { DeviceId = dto.DeviceId, Name = dto.Application };
		}

		public string SaveToString()
		{
			return new ParametersDictionary(new[] { "RegistrationId", RegistrationId }).ToString();
		}
	}
}
