using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Pronunciations
{
	/// <summary>
	/// An <see cref="IResourceDriver"/> implementation that initializes <see cref="PronunciationsResource"/> objects.
	/// </summary>
	public sealed class PronunciationsResourceDriver : EncryptedVolumeResourceDriver
	{
		/// <summary>
		/// The name this driver registers under; it is also used as the internal name.
		/// </summary>
		private const string DriverName = "Pronunciations";
		/// <summary>
		/// The exported metadata version, kept separate from the accepted driver versions.
		/// </summary>
		private const string DriverMetadataVersion = "2009-01-01T00:00:00Z";
		/// <summary>
		/// A wildcard pattern for pronunciation resource files.
		/// </summary>
		private const string c_strExtension = "*.lbsprn";
		/// <summary>
		/// Accepted driver versions. Adding a version here lets files of that format open; removing
		/// one stops older files from loading.
		/// </summary>
		private readonly string[] DriverVersions = {"2009-08-25T00:00:00Z", "2009-11-03T00:00:00Z"};

		/// <summary>
		/// Initializes a new instance of the <see cref="PronunciationsResourceDriver"/> class.
		/// </summary>
		/// <param name="resourceManager">An <see cref="IResourceManager"/> object.</param>
		/// <param name="licenseManager">An <see cref="ILicenseManager"/> object.</param>
		public PronunciationsResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager) : base(resourceManager, licenseManager)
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
			// A fresh read-only collection is made on each call, so the list of names cannot be
			// changed from outside.
			get { return new[] {DriverName}.CreateReadOnlyCollection(); }
		}

        /// <inheritdoc />
		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			// Each volume is wrapped in its own core, which sets the database name when it is
			// built.
			return new PronunciationsResourceCore(volume);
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
				// A single extension is registered; yield more patterns here if needed.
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
