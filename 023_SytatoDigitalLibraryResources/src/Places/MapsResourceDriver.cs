/*
 * Describes the maps resource type to EncryptedVolumeResourceDriver: it names the driver "Maps",
 * matches volume files by one extension pattern and builds a MapsResourceCore for each volume.
 * ValidDriverVersions lists two accepted driver versions, and the exported metadata version equals
 * the first of them.
 */
namespace Sytato.DigitalLibrary.Resources.Places
{
	using Sytato.DigitalLibrary.Resources;
	using Sytato.DigitalLibrary.Resources.Core;
	using Sytato.Utility;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;

	[SuppressMessage ( "Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated by the resource manager." )]
	public sealed class MapsResourceDriver : EncryptedVolumeResourceDriver
	{
		#region Public Constants

		private const string DriverName = "Maps";

		private const string DriverMetadataVersion = "2009-10-12T11:00:00Z";

		private const string c_strExtension = "*.lbsmps";

		#endregion Public Constants

		#region Public Constructors

		public MapsResourceDriver ( ResourceManager resourceManager, LicenseManager licenseManager )
			: base ( resourceManager, licenseManager )
		{
		}

		#endregion Public Constructors

		#region Public Properties

		public override string InternalName { get { return DriverName; } }

		/// <summary>
		/// Holds just DriverName, the same value InternalName returns.
		/// </summary>
		public override ReadOnlyCollection<string> Names { get { return ListUtility.CreateReadOnlyCollection ( DriverName ); } }

		#endregion Public Properties

		#region Protected Override Properties

		protected override ResourceCore CreateSpecificResourceCore ( EncryptedVolume volume )
		{
			return new MapsResourceCore ( volume );
		}

		public override string ExportedMetadataVersion
		{
			get { return DriverMetadataVersion; }
		}

		protected override IEnumerable<string> Extensions
		{
			// An iterator that yields the single file pattern each time Extensions is enumerated.
			get { yield return c_strExtension; }
		}

		/// <summary>
		/// The first entry equals DriverMetadataVersion.
		/// </summary>
		private readonly string[] DriverVersions = { "2009-10-12T11:00:00Z", "2011-01-21T00:00:00Z" };

		protected override string[] ValidDriverVersions
		{
			get { return DriverVersions; }
		}

		#endregion Protected Override Properties
	}
}
