/*
 * Registers the "Audio" driver, which treats each *.lbxaud encrypted volume as an audio resource
 * by building an AudioResourceCore for it. It reports the driver name, the exported metadata
 * version and the driver versions it accepts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Audio
{
	public sealed class AudioResourceDriver : EncryptedVolumeResourceDriver
	{
		public AudioResourceDriver( ResourceManager resourceManager, LicenseManager licenseManager )
			: base( resourceManager, licenseManager )
		{
		}

		public override string InternalName { get { return DriverName; } }

		public override ReadOnlyCollection<string> Names { get { return ListUtility.CreateReadOnlyCollection( DriverName ); } }

		/// <summary>
		/// Each opened volume gets its own core, and that core later creates the public
		/// AudioResource shim.
		/// </summary>
		protected override ResourceCore CreateSpecificResourceCore( EncryptedVolume volume )
		{
			return new AudioResourceCore( volume );
		}

		public override string ExportedMetadataVersion { get { return DriverMetadataVersion; } }

		private const string											DriverName = "Audio";
		private const string											DriverMetadataVersion = "2009-10-01T00:00:00Z";

		protected override IEnumerable<string> Extensions { get { yield return c_strExtension; } }
		private const string											c_strExtension = "*.lbxaud";

		/// <summary>
		/// These are the only driver version strings this driver reports as valid.
		/// </summary>
		private readonly string[]										DriverVersions = { "2010-08-04T00:00:00Z", "2012-09-06T00:00:00Z" };
		protected override string[] ValidDriverVersions { get { return DriverVersions; } }
	}
}
