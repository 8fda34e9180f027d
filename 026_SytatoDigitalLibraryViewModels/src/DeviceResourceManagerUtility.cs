/*
 * Builds MobileDeviceViewModel lists for one resource from a DeviceResourceManager, and joins the
 * labels of devices with pending downloads into one comma-separated string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	public static class DeviceResourceManagerUtility
	{
		public static ReadOnlyCollection<MobileDeviceViewModel> GetDevicesForResource(this DeviceResourceManager deviceResourceManager, string resourceId)
		{
			if (deviceResourceManager.IsResourceMobileManageable(resourceId))
			{
				// This is looked up once and handed to every device view model, so all devices
				// check against the same downloaded set.
				var registrationIdsDownLoadedTo = deviceResourceManager.GetDeviceAppIdsWithResourceDownloaded(resourceId);
				// Devices are ordered by LastAccess, newest first.
				var deviceViewModels = (from x in deviceResourceManager.MobileDevices
										select new MobileDeviceViewModel(x, deviceResourceManager.MobileRegistrations, deviceResourceManager, resourceId, registrationIdsDownLoadedTo) ).OrderByDescending(x => x.LastAccess);

				return deviceViewModels.ToReadOnlyCollection();
			}
			else
			{
				// A resource that is not mobile-manageable yields an empty collection rather than
				// null.
				return ListUtility.CreateReadOnlyCollection<MobileDeviceViewModel>();
			}
		}

		public static string CreateDevicesText(IEnumerable<MobileDeviceViewModel> devices)
		{
			// Devices with no applications to download are skipped, and the remaining labels are
			// joined with ", ".
			return StringUtility.Join(from x in devices where x.ApplicationsToDownload.Count > 0 select x.DeviceLabel, ", ");
		}
	}
}
