/*
 * Supplies device identity values. The hardware id hashes a MAC address, or the physical memory
 * size when none is found, together with the user id. Fixed sentinel strings mark unregistered
 * device and registration ids, and the matching checks treat null, the sentinel, or any text that
 * does not parse as an int as unregistered. Platform and model are constants, and the name is the
 * machine name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
	public static class DeviceInfoUtility
	{
		public static string GetHardwareId(string userId)
		{
			// An empty result covers both "no usable interface" and a caught failure.
			var physicalAddress = GetThisHardwareMacAddress();
			if (String.IsNullOrEmpty(physicalAddress))
			{
				Log.Info("Failed to get unique hardware identifier");
				physicalAddress = EnvironmentUtility.GetPhysicalMemorySize().ToString(CultureInfo.InvariantCulture);
			}

			// Builds a name-based GUID from the fixed namespace and the concatenation, so the same
			// address and user always give the same lowercase, dashless id.
			return GuidUtility.ToLowerNoDashString(GuidUtility.Create(s_deviceInfoNamespace, physicalAddress + userId));
		}

		public static string GetUnregisteredDeviceId()
		{
			return s_deviceNotRegistered;
		}

		public static string GetUnregisteredRegistrationId()
		{
			return s_deviceRegistrationNotRegistered;
		}

		public static bool IsUnregisteredDeviceId(string deviceId)
		{
			int nTemp;
			// "42" counts as registered; "abc", "DeviceNotRegistered" and "9999999999" (out of int
			// range, so TryParse fails) count as unregistered.
			return (deviceId == null) || (deviceId == s_deviceNotRegistered) || (int.TryParse(deviceId, out nTemp) == false);
		}

		public static bool IsUnregisteredRegistrationId(string registrationId)
		{
			int nTemp;
			return (registrationId == null) || (registrationId == s_deviceRegistrationNotRegistered) || (int.TryParse(registrationId, out nTemp) == false);
		}

		public static string GetPlatformForCurrentDevice()
		{
			return s_strPlatformNameForRegistration;
		}

		public static string GetModelForCurrentDevice()
		{
			return "PC";
		}

		public static string GetNameForCurrentDevice()
		{
			return Environment.MachineName;
		}

		private static string GetThisHardwareMacAddress()
		{
			try
			{
				// Only listed interface types are kept, ranked by their position in the list, so
				// Ethernet wins over wireless. The first address string is taken, or empty when
				// none remain.
				return
					NetworkInterface.GetAllNetworkInterfaces()
					.Where(x => ShouldGetMacAddressFromThisInterfaceType(x.NetworkInterfaceType))
					.OrderBy(x => s_usableNetworkInterfaceTypes.IndexOf(x.NetworkInterfaceType))
					.Select(x => x.GetPhysicalAddress().ToString())
					.FirstOrDefault() ?? String.Empty;
			}
			catch (NetworkInformationException ex)
			{
				// Logged and turned into an empty string so GetHardwareId falls back to the memory
				// size.
				ApplicationUtility.LogException(ex, ex.Message);
				return String.Empty;
			}
			catch (ArgumentException ex)
			{
				ApplicationUtility.LogException(ex, ex.Message);
				return String.Empty;
			}
		}

		private static bool ShouldGetMacAddressFromThisInterfaceType(NetworkInterfaceType networkInterfaceType)
		{
			return (s_usableNetworkInterfaceTypes.Contains(networkInterfaceType));
		}

		private static readonly string s_strPlatformNameForRegistration = "win";
		/// <summary>
		/// Order matters: the list index is the preference rank used by GetThisHardwareMacAddress.
		/// </summary>
		private static readonly List<NetworkInterfaceType> s_usableNetworkInterfaceTypes = new List<NetworkInterfaceType>
				{
					NetworkInterfaceType.Ethernet,
					NetworkInterfaceType.Wireless80211,
					NetworkInterfaceType.GigabitEthernet,
					NetworkInterfaceType.FastEthernetFx,
					NetworkInterfaceType.Ethernet3Megabit,
					NetworkInterfaceType.FastEthernetT,
				};

		private static readonly string s_deviceNotRegistered = "DeviceNotRegistered";
		private static readonly string s_deviceRegistrationNotRegistered = "DeviceRegistrationNotRegistered";
		/// <summary>
		/// Changing this namespace changes every generated hardware id.
		/// </summary>
		private static readonly Guid s_deviceInfoNamespace = new Guid("d0bdd5fb-271e-47b4-b99d-962afa4ff34e");

		private static readonly Logger Log = LogManager.GetLogger("DeviceInfoUtility");
	}
}
