/*
 * Plugs clause-search resources into the encrypted-volume driver framework. The base class handles
 * finding and opening volumes. This class supplies the names, the one file pattern to match, the
 * accepted driver versions, and a factory that wraps each opened volume in a
 * ClauseSearchResourceCore.
 */
using JetBrains.Annotations;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
	public sealed class ClauseSearchResourceDriver : EncryptedVolumeResourceDriver
	{
		private const string DriverName = "Clauses";
		private const string DriverMetadataVersion = "2012-08-13T00:00:00Z";
		private const string c_strExtension = "*.lbscls";
		/// <summary>
		/// ValidDriverVersions accepts only this one version string. Each call returns this same
		/// array instance.
		/// </summary>
		private readonly string[] DriverVersions = { "2014-01-13T00:00:00Z" };

		public ClauseSearchResourceDriver([NotNull] ResourceManager resourceManager, [NotNull] LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{ }

		public override string InternalName
		{ get { return DriverName; } }

		public override ReadOnlyCollection<string> Names
		{ get { return ListUtility.CreateReadOnlyCollection(DriverName); } }

		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{ return new ClauseSearchResourceCore(volume); }

		public override string ExportedMetadataVersion
		{ get { return DriverMetadataVersion; } }

		protected override IEnumerable<string> Extensions
		{
			get
			{
				yield return c_strExtension;
			}
		}

		protected override string[] ValidDriverVersions
		{ get { return DriverVersions; } }
	}
}
