using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Excerpts
{
	/// <summary>
	/// ExcerptResourceDriver handles the loading of ExcerptResources.
	/// </summary>
	public sealed class ExcerptResourceDriver : EncryptedVolumeResourceDriver
	{
		private const string DriverName = "Excerpts";
		/// <summary>
		/// This value is returned as ExportedMetadataVersion when exported metadata does not name a
		/// version.
		/// </summary>
		private const string DriverMetadataVersion = "2009-06-10T10:00:00Z";

		/// <summary>
		/// Only drivers whose version appears in this list are accepted, and it is separate from
		/// the metadata version above.
		/// </summary>
		private readonly string[] DriverVersions = { "2010-06-18T00:00:00Z" };

		/// <summary>
		/// Constructs an instance of the <see cref="ExcerptResourceDriver"/> class.
		/// </summary>
		public ExcerptResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{
		}

		/// <summary>
		/// The name of the resource driver.
		/// </summary>
		/// <value>A string containing the internal name of this driver.</value>
		public override string InternalName
		{
			get { return DriverName; }
		}

		/// <summary>
		/// The names of the resource driver.
		/// </summary>
		/// <value>A string containing the names of this driver.</value>
		public override ReadOnlyCollection<string> Names
		{
			get { return ListUtility.CreateReadOnlyCollection(DriverName); }
		}


		/// <summary>
		/// Initializes the specific resource core of the instance of this driver.
		/// </summary>
		/// <param name="volume">The encrypted volume backing the specific resource core.</param>
		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			return new ExcerptResourceCore(volume);
		}

		/// <summary>
		/// Gets the driver version to use when exported metadata does not specify one.
		/// </summary>
		/// <value>A string containing the exported driver version.</value>
		public override string ExportedMetadataVersion
		{
			get { return DriverMetadataVersion; }
		}

		/// <summary>
		/// This is a file pattern with a wildcard, not a bare extension.
		/// </summary>
		const string c_strExtension = "*.lbsexc";

		/// <summary>
		/// Provides the list of extensions handled by this driver.
		/// </summary>
		/// <value>A list of extensions.</value>
		protected override IEnumerable<string> Extensions
		{
			get
			{
				yield return c_strExtension;
			}
		}

		/// <summary>
		/// Specifies the list of known valid drivers.
		/// </summary>
		/// <value>A list of valid driver versions.</value>
		protected override string[] ValidDriverVersions
		{
			get { return DriverVersions; }
		}
	}
}
