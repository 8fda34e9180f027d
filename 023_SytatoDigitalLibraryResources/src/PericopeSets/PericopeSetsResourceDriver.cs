using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PericopeSets
{
	/// <summary>
	/// An <see cref="IResourceDriver"/> implementation that initializes <see cref="PericopeSetsResource"/> objects.
	/// </summary>
	public sealed class PericopeSetsResourceDriver : EncryptedVolumeResourceDriver
	{
		/// <summary>
		/// Only the resource name this driver answers to; the same string is returned as the
		/// internal name.
		/// </summary>
		private const string DriverName = "PericopeSets";
		/// <summary>
		/// A fixed metadata version string exported with resources this driver creates; it is
		/// independent of the accepted driver versions below.
		/// </summary>
		private const string DriverMetadataVersion = "2009-01-01T00:00:00Z";
		/// <summary>
		/// A wildcard file pattern, so only files with this extension are considered for this
		/// driver.
		/// </summary>
		private const string c_strExtension = "*.lbspsd";
		/// <summary>
		/// Driver versions this driver accepts, as ISO 8601 UTC strings. To keep opening older
		/// files, add a new format version here rather than replacing an existing one.
		/// </summary>
		private readonly string[] DriverVersions = {"2009-10-26T00:00:00Z", "2009-12-10T00:00:00Z", "2010-01-12T00:00:00Z", "2012-04-03T00:00:00Z", "2013-03-20T00:00:00Z"};

		/// <summary>
		/// Initializes a new instance of the <see cref="PericopeSetsResourceDriver"/> class.
		/// </summary>
		/// <param name="resourceManager">An <see cref="IResourceManager"/> object.</param>
		/// <param name="licenseManager">An <see cref="ILicenseManager"/> object.</param>
		public PericopeSetsResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager) : base(resourceManager, licenseManager)
		{
		}

		/// <summary>
		/// Gets the internal name of the driver.
		/// </summary>
		/// <value>The internal name of the driver.</value>
		public override string InternalName
		{
			get { return DriverName; }
		}

		/// <summary>
		/// The valid resource names for this driver.
		/// </summary>
		/// <value>The collection of valid resource names for this driver.</value>
		public override ReadOnlyCollection<string> Names
		{
			// A new read-only collection is built on each call, so callers cannot change the list
			// through the returned value.
			get { return new[] { DriverName }.CreateReadOnlyCollection(); }
		}

		/// <inheritdoc />
		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			// Each encrypted volume gets its own core object; the resource wrapper is created from
			// that core.
			return new PericopeSetsResourceCore(volume);
		}

		/// <inheritdoc />
		public override string ExportedMetadataVersion
		{
			get { return DriverMetadataVersion; }
		}

		/// <inheritdoc />
		protected override IEnumerable<string> Extensions
		{
			get
			{
				// A single pattern is yielded; add more yield statements to register further
				// extensions.
				yield return c_strExtension;
			}
		}

		/// <summary>
		/// Gets the valid driver versions.
		/// </summary>
		/// <value>The valid driver versions.</value>
		protected override string[] ValidDriverVersions
		{
			get { return DriverVersions; }
		}
	}
}
