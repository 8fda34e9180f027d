/*
 * Plugs event resources into the encrypted-volume driver base. It supplies the driver's single
 * name, the file pattern used to find its volumes, the accepted driver versions and the exported
 * metadata version. It wraps each volume the base hands to CreateSpecificResourceCore in an
 * EventsResourceCore.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Events
{
	public sealed class EventsResourceDriver : EncryptedVolumeResourceDriver
	{
		public EventsResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
        {
        }

		#region EncryptedVolumeResourceDriver

		public override string InternalName
		{
			// InternalName and the only entry of Names share DriverName, so renaming the driver
			// changes both together.
			get { return DriverName; }
		}

		public override ReadOnlyCollection<string> Names
		{
			// A new one-item collection is built on every read.
			get { return ListUtility.CreateReadOnlyCollection(DriverName); }
		}

		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			return new EventsResourceCore(volume);
		}

		public override string ExportedMetadataVersion
		{
			get { return DriverMetadataVersion; }
		}

		protected override IEnumerable<string> Extensions
		{
			// The iterator yields exactly one glob pattern, so this driver only matches volumes
			// with this extension.
			get { yield return c_strExtension; }
		}

		protected override string[] ValidDriverVersions
		{
			get { return DriverVersions; }
		}

		#endregion

		const string DriverName = "Events";
		const string DriverMetadataVersion = "2012-08-13T00:00:00Z";
		readonly string[] DriverVersions = new string[] { "2013-08-29T00:00:00Z" };

		const string c_strExtension = "*.lbsevt";
	}
}
