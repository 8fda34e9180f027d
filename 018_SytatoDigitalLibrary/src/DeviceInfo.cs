using System;
using System.Collections.ObjectModel;
using Lorvinix.DeviceServices.Models;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Provides information about a device.
	/// </summary>
	/// <threadsafety static="true" instance="an instance of this class is threadsafe, as it is immutable" />
	public sealed class DeviceInfo
	{
		public DeviceInfo(string strDeviceId)
		{
			DeviceId = strDeviceId;
		}

		public string DeviceId { get; }

		/// <summary>
		/// When the device last reached the device services; the device services report no such
		/// time, so it is the earliest date for every device.
		/// </summary>
		public DateTime LastAccess { get; }

		/// <summary>
		/// The label given to the device by the user in the key manager or mobile preferences screens.
		/// </summary>
		public string DeviceLabel
		{
			// Always returns null for now, so callers must handle a missing label.
			get { return null; }
		}

		/// <summary>
		/// Reads the form <see cref="SaveToString"/> writes; null if it has no device id.
		/// </summary>
		public static DeviceInfo LoadFromString(string str)
		{
			string strDeviceId = string.IsNullOrEmpty(str) ? null : new ParametersDictionary(str).GetValueOrDefault("DeviceId");
			return string.IsNullOrEmpty(strDeviceId) ? null : new DeviceInfo(strDeviceId);
		}

		/// <summary>
		/// The device the device services report; the registrations are those of all the user's devices.
		/// </summary>
		public static DeviceInfo LoadFromDeviceDtoWithRegistrations(DeviceDto dto, ReadOnlyCollection<DeviceRegistrationInfo> registrations)
		{
			return new DeviceInfo(dto.Id);
		}

		public string SaveToString()
		{
			return new ParametersDictionary(new[] { "DeviceId", DeviceId }).ToString();
		}
	}
}
