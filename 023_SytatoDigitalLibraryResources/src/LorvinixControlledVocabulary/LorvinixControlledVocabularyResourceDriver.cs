/*
 * Registers the LorvinixControlledVocabulary driver with the resource framework. It gives one
 * internal name, matches files by one pattern, accepts two metadata versions and exports the first
 * of them. For each volume the base class opens, it builds a
 * LorvinixControlledVocabularyResourceCore.
 */
using System.Collections.Generic;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility.IO;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	/// <summary>
	/// Driver for LorvinixControlledVocabulary volumes with the .lbslcv extension; it opens them as
	/// LorvinixControlledVocabularyResourceCore.
	/// </summary>
	public sealed class LorvinixControlledVocabularyResourceDriver : EncryptedVolumeResourceDriver
	{
		public LorvinixControlledVocabularyResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{
		}

		public override string InternalName
		{
			get { return DriverName; }
		}

		public override System.Collections.ObjectModel.ReadOnlyCollection<string> Names
		{
			get { return Utility.ListUtility.CreateReadOnlyCollection(DriverName); }
		}

		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			return new LorvinixControlledVocabularyResourceCore(volume);
		}

		public override string ExportedMetadataVersion
		{
			get { return DriverMetadataVersion; }
		}

		protected override IEnumerable<string> Extensions
		{
			// Yields exactly one file pattern.
			get { yield return c_strExtension; }
		}

		protected override string[] ValidDriverVersions
		{
			get
			{
				return DriverVersions;
			}
		}

		/// <summary>
		/// The driver's own export version comes first; a volume stamped with the second version is
		/// accepted too.
		/// </summary>
		private readonly string[] DriverVersions = new string[] { DriverMetadataVersion, "2013-03-14T00:00:00Z" };

		private const string DriverName = @"LorvinixControlledVocabulary";
		private const string DriverMetadataVersion = @"2009-10-16T12:00:00Z";
		private const string c_strExtension = "*.lbslcv";
	}
}
