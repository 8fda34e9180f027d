/*
 * Registers the reported-speech resource type with the encrypted-volume framework. It supplies the
 * type's name, file pattern, exported metadata version and accepted driver versions, and builds a
 * ReportedSpeechResourceCore for each volume.
 */
#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

#endregion

namespace Sytato.DigitalLibrary.Resources.ReportedSpeech
{
	public sealed class ReportedSpeechResourceDriver : EncryptedVolumeResourceDriver
	{
		private const string DriverName = "ReportedSpeech";
		private const string DriverMetadataVersion = "2012-08-24T00:00:00Z";
		private const string c_strExtension = @"*.lbsrsd";

		/// <summary>
		/// Sole entry returned by ValidDriverVersions; it holds the same text as
		/// DriverMetadataVersion, though the two are separate values.
		/// </summary>
		private readonly string[] DriverVersions = new[] { "2012-08-24T00:00:00Z" };

		public ReportedSpeechResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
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

		/// <summary>
		/// The core opens reportedspeech.db from the volume and later creates the public
		/// ReportedSpeechResource through CreateShim.
		/// </summary>
		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			return new ReportedSpeechResourceCore(volume);
		}

		public override string ExportedMetadataVersion
		{
			get { return DriverMetadataVersion; }
		}

		protected override IEnumerable<string> Extensions
		{
			get { yield return c_strExtension; }
		}

		protected override string[] ValidDriverVersions
		{
			get { return DriverVersions; }
		}
	}
}
