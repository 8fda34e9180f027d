using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Provides information related to devices, and provide events relating to a device change.
	/// </summary>
	public sealed class DeviceResourceManager : DisposableService
	{
		/// <summary>
		/// The id this application instance is registered under with the device services; the
		/// unregistered id until a registration is made.
		/// </summary>
		public string RegistrationId
		{
			get { return m_strRegistrationId ?? DeviceInfoUtility.GetUnregisteredRegistrationId(); }
			set { m_strRegistrationId = value; }
		}

		string m_strRegistrationId;

		/// <summary>
		/// Returns a ReadOnlyCollection of DeviceInfos that are children of the resourceId.
		/// </summary>
		/// <param name="resourceId">id of the resource that should be used to find child device informations.</param>
		public ReadOnlyCollection<DeviceInfo> GetDevicesForResource(string resourceId)
		{
			// Every query on this manager returns a new empty collection, never null, whatever the
			// argument. This holds for null arguments too.
			return ListUtility.CreateReadOnlyCollection<DeviceInfo>();
		}


		/// <summary>
		/// Returns a ReadOnlyCollection of app ids of the devices that have a given label
		/// </summary>
		/// <param name="deviceLabel">the label that you would like to have matched.</param>
		public ReadOnlyCollection<string> GetDeviceAppIdsForDeviceLabel(string deviceLabel)
		{
			// Empty for any label, including null or an empty string.
			return ListUtility.CreateReadOnlyCollection<string>();
		}


		/// <summary>
		/// Returns a ReadOnlyCollection of resources that a device has downloaded from.
		/// </summary>
		/// <param name="deviceAppIds">The 32 character app ids of the devices.</param>
		public ReadOnlyCollection<string> GetResourcesDownloadedTo(IEnumerable<string> deviceAppIds)
		{
			// Returns empty without enumerating deviceAppIds, so a lazy sequence passed here is
			// never run.
			return ListUtility.CreateReadOnlyCollection<string>();
		}


		/// <summary>
		/// Returns a ReadOnlyCollection of RegistrationInfos that are children of the resourceIds.
		/// </summary>
		/// <param name="resourceIds">ids of the resources that should be used to find child RegistrationInfos.</param>
		public ReadOnlyCollection<ResourceRegistrationInfos> GetMobileApplicationsForResources(IEnumerable<string> resourceIds)
		{
			// Returns empty without enumerating resourceIds.
			return ListUtility.CreateReadOnlyCollection<ResourceRegistrationInfos>();
		}


		/// <summary>
		/// The registrations of the mobile applications the resource is on (those of GetMobileApplicationsForResources).
		/// </summary>
		public ReadOnlyCollection<DeviceRegistrationInfo> GetMobileApplicationsForResource(string resourceId)
		{
			return GetMobileApplicationsForResources(new[] { resourceId }).SelectMany(x => x.RegistrationInfos).ToList().AsReadOnly();
		}

		/// <summary>
		/// Returns a ReadOnlyCollection of DeviceInfos that are children of the resourceId.
		/// </summary>
		/// <param name="resourceId">id of the resource that should be used to find child device informations.</param>
		public ReadOnlyCollection<DeviceInfo> GetMobileDevicesForResource(string resourceId)
		{
			// Returns the same empty result as GetDevicesForResource.
			return ListUtility.CreateReadOnlyCollection<DeviceInfo>();
		}



		/// <summary>
		/// The user's mobile devices; like the queries above, none are known to this manager.
		/// </summary>
		public ReadOnlyCollection<DeviceInfo> MobileDevices
		{
			get { return ListUtility.CreateReadOnlyCollection<DeviceInfo>(); }
		}

		/// <summary>
		/// The registrations of applications on the user's mobile devices; none are known to this manager.
		/// </summary>
		public ReadOnlyCollection<DeviceRegistrationInfo> MobileRegistrations
		{
			get { return ListUtility.CreateReadOnlyCollection<DeviceRegistrationInfo>(); }
		}

		/// <summary>
		/// Whether the resource can be sent to a mobile application: only while the user has a registered application.
		/// </summary>
		public bool IsResourceMobileManageable(string resourceId)
		{
			return MobileRegistrations.Count != 0;
		}

		/// <summary>
		/// The numeric registration ids that the resource is set to be downloaded to.
		/// </summary>
		public IEnumerable<int> GetDeviceAppIdsWithResourceDownloaded(string resourceId)
		{
			lock (m_setDownloaded)
			{
				var listIds = new List<int>();
				foreach (KeyValuePair<string, string> pair in m_setDownloaded)
				{
					int nId;
					if (pair.Key == resourceId && int.TryParse(pair.Value, NumberStyles.None, CultureInfo.InvariantCulture, out nId))
						listIds.Add(nId);
				}
				return listIds;
			}
		}

		/// <summary>
		/// Sets whether each resource (key) is to be downloaded to each registration (value).
		/// </summary>
		public void SetDownloadedState(IEnumerable<KeyValuePair<string, string>> resourceRegistrationIds, bool isDownloaded)
		{
			lock (m_setDownloaded)
			{
				foreach (KeyValuePair<string, string> pair in resourceRegistrationIds)
				{
					if (isDownloaded)
						m_setDownloaded.Add(pair);
					else
						m_setDownloaded.Remove(pair);
				}
			}
		}

		readonly HashSet<KeyValuePair<string, string>> m_setDownloaded = new HashSet<KeyValuePair<string, string>>();

		/// <summary>
		/// Nothing in this class raises either event, so handlers attached here never run.
		/// </summary>
		public event EventHandler MobileDeviceOrRegistrationUpdated;

		/// <summary>
		/// ResourceDownloadStateChanged fires when the download state changes for the listed resource ids.
		/// </summary>
		/// <remarks>
		/// The event is called when there has been a change.  This includes only device states for resources that have state information for 
		/// a logged in user.  It also only includes the resource that isn't in the same state as before.  Therefore, the listed resource
		/// ids are likely a subset of the total number of resources that you might know of. </remarks>
		public event EventHandler<GenericEventArgs<ReadOnlyCollection<string>>> ResourceDownloadStateChanged;
	}
}
