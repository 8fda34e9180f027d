/*
 * Builds a read-only view of one device: its id, label and last-access time, plus one registration
 * entry for each application name in the supplied registrations. Apps registered only on other
 * devices still get a placeholder entry for this device, and entries are sorted by label using the
 * current culture's comparer.
 */
using Sytato.Globalization;
using Sytato.Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Sytato.DigitalLibrary.ViewModels
{
	/// <summary>
	/// Represents a mobile device that on which changes can be made to the mobile
	/// resource management user interface.
	/// </summary>
	[ObjectiveCVisibleAttribute]
	public sealed class MobileDeviceViewModel
	{
		private readonly string m_deviceId;
		private readonly string m_deviceLabel;
		private readonly DateTime m_lastAccess;
		private readonly ReadOnlyCollection<MobileRegistrationViewModel> m_deviceRegistrations;

		public MobileDeviceViewModel(
			DeviceInfo deviceInfo,
			ReadOnlyCollection<DeviceRegistrationInfo> mobileRegistrations,
			DeviceResourceManager deviceResourceManager,
			string resourceId, IEnumerable<int> listOfRegistrationIdsDownloaded)
		{
			m_deviceId = deviceInfo.DeviceId;
			m_deviceLabel = deviceInfo.DeviceLabel;
			m_lastAccess = deviceInfo.LastAccess;

			// Names come from the registrations of every device, so apps known on any device are
			// listed, and each name is matched to this device below.
			var registrationNames = mobileRegistrations.Select(x => x.Name).ToSet();

			m_deviceRegistrations = registrationNames.Select(appName =>
			{
				var appInfo = mobileRegistrations
					.FirstOrDefault(x => x.Name == appName && x.DeviceId == m_deviceId);

				// This device has no registration for the app, so a placeholder keyed to this
				// device id is used, with both flags false.
				if (appInfo == null)
					return new MobileRegistrationViewModel(
						DeviceRegistrationInfo.CreateUnregisteredPlaceholder(m_deviceId, appName),
						deviceResourceManager, resourceId, false, false);
				else
				{
					// Downloaded ids are ints and RegistrationId is a string, so each id is
					// formatted invariantly before comparing; for example, 42 matches "42" but not
					// "042".
					bool isDownloaded = listOfRegistrationIdsDownloaded
						.Any(x => x.ToString(CultureInfo.InvariantCulture) == appInfo.RegistrationId);

					return new MobileRegistrationViewModel(appInfo, deviceResourceManager, resourceId, true, isDownloaded);
				}
			})
			.OrderBy(r => r.ApplicationLabel, Culture.Current.StringComparer)
			.ToReadOnlyCollection();
		}

		public string DeviceId
		{
			get { return m_deviceId; }
		}

		public string DeviceLabel
		{
			get { return m_deviceLabel; }
		}

		public DateTime LastAccess
		{
			get { return m_lastAccess; }
		}

		public ReadOnlyCollection<MobileRegistrationViewModel> DeviceRegistrations
		{
			get { return m_deviceRegistrations; }
		}

		public ReadOnlyCollection<MobileRegistrationViewModel> ApplicationsToDownload
		{
			get
			{
				// This is filtered again on every read into a new list, so it reflects current
				// ShouldDownload values.
				return m_deviceRegistrations.Where(d => d.ShouldDownload).ToList().AsReadOnly();
			}
		}
	}
}
