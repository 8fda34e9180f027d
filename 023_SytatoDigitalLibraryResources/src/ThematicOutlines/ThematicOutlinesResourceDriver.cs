/*
 * Describes the thematic outlines driver to its base class. It reports its name and metadata
 * version, claims files matching the .lbstod pattern, and lists its valid driver versions. It also
 * wraps each encrypted volume it opens in a ThematicOutlinesResourceCore, which does the actual
 * querying.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ThematicOutlines
{
	public sealed class ThematicOutlinesResourceDriver : EncryptedVolumeResourceDriver
	{
		private const string DriverName = "ThematicOutlines";
		/// <summary>
		/// Exposed through ValidDriverVersions; holds one entry.
		/// </summary>
		private readonly string[] DriverVersions = { "2013-08-29T00:00:00Z" };
		private const string DriverMetadataVersion = "2012-09-21T00:00:00Z";
		private const string c_strExtension = "*.lbstod";
		public ThematicOutlinesResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{
		}

		public override string InternalName
		{
			get { return DriverName; }
		}

		public override ReadOnlyCollection<string> Names
		{
			get { return ListUtility.CreateReadOnlyCollection(DriverName); }
		}

		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			return new ThematicOutlinesResourceCore(volume);
		}

		public override string ExportedMetadataVersion
		{
			get { return DriverMetadataVersion; }
		}

		protected override IEnumerable<string> Extensions
		{
			get
			{
				yield return c_strExtension;
			}
		}

		protected override string[] ValidDriverVersions
		{
			get { return DriverVersions; }
		}
	}
}
