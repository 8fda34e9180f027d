using System.Collections.Generic;
using Sytato.DigitalLibrary.Resources.Core;

namespace Sytato.DigitalLibrary.Resources.Places
{
	public sealed class PlacesResourceDriver : EncryptedVolumeResourceDriver
	{
		private const string DriverName = "Places";
		/// <summary>
		/// This value is both the exported metadata version and the only entry in DriverVersions.
		/// </summary>
		private const string DriverMetadataVersion = "2009-10-16T12:00:00Z";
		// The list of driver versions, latest version first
		private readonly string[] DriverVersions = new[] { DriverMetadataVersion };

		/// <summary>
		/// A wildcard pattern, so it is returned as a file-match pattern and not as a bare
		/// extension.
		/// </summary>
		private const string c_strExtension = "*.lbsplc";

		public PlacesResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{
		}

		public override string Name { get { return DriverName; } }

		/// <summary>
		/// Driver-specific resource core creation.
		/// </summary>
		/// <param name="strPath">Resource path on the device's local filesystem.</param>
		/// <param name="strResourceId">The resource's id</param>
		/// <param name="strResourceVersion">The resource's version</param>
		/// <param name="state">IWorkState of the calling thread.</param>
		protected override ResourceCore CreateResourceCore( string strPath, string strResourceId, string strResourceVersion, Sytato.Utility.Threading.IWorkState state )
		{
			return PlacesResourceCore.Create( this, LicenseManager, strPath, strResourceId, strResourceVersion, state );
		}

		/// <summary>
		/// Creation time preference metadata version
		/// </summary>
		public override string ExportedMetadataVersion
		{
			get
			{ return DriverMetadataVersion; }
		}

		/// <summary>
		/// File extensions that are valid for this resource driver.
		/// </summary>
		protected override IEnumerable<string> Extensions
		{
			get
			{
				yield return c_strExtension;
			}
		}

		protected override string[] ValidDriverVersions
		{
			get
			{
				return DriverVersions;
			}
		}
	}
}
