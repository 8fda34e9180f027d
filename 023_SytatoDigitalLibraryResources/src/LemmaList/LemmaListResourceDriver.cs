/*
 * Lets the encrypted volume resource framework open lemma list files. It matches files by one
 * wildcard extension, lists one accepted driver version, and turns each opened EncryptedVolume
 * into a LemmaListResourceCore. One name constant serves as both the internal name and the only
 * entry in Names.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;

namespace Sytato.DigitalLibrary.Resources.LemmaList
{
	public sealed class LemmaListResourceDriver
		: EncryptedVolumeResourceDriver
	{
		public LemmaListResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{
		}

		public override string InternalName
		{
			get { return DriverName; }
		}

		public override ReadOnlyCollection<string> Names
		{
			// Holds just one entry, the same constant that InternalName returns.
			get { return Sytato.Utility.ListUtility.CreateReadOnlyCollection(DriverName); }
		}

		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			return new LemmaListResourceCore(volume);
		}

		public override string ExportedMetadataVersion { get { return DriverMetadataVersion; } }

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

		private const string DriverName = "LemmaLists";
		/// <summary>
		/// ValidDriverVersions returns this same array instance on every call, not a copy.
		/// </summary>
		private readonly string[] DriverVersions = new string[] { "2012-07-31T00:00:00Z" };
		private const string DriverMetadataVersion = "2009-01-01T00:00:00Z";

		private const string c_strExtension = "*.lbslem";
	}
}
