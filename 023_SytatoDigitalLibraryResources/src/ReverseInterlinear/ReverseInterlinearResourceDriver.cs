/*
 * Driver for reverse interlinear resources kept in encrypted volumes. It supplies its name, file
 * pattern, accepted driver versions and metadata version, and it wraps each opened volume in a
 * ReverseInterlinearResourceCore.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
	public sealed class ReverseInterlinearResourceDriver : EncryptedVolumeResourceDriver
	{
		public ReverseInterlinearResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{
		}

		public override string InternalName
		{
			get { return DriverName; }
		}

		public override ReadOnlyCollection<string> Names
		{
			// Each call builds a new collection with a single element.
			get { return ListUtility.CreateReadOnlyCollection(new[] { DriverName }); }
		}

		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			return new ReverseInterlinearResourceCore(volume);
		}

		/// <summary>
		/// The discoverer stores this value with each file. Changing it makes stored results for
		/// this driver's files stale.
		/// </summary>
		public override string ExportedMetadataVersion
		{
			get { return DriverMetadataVersion; }
		}

		/// <summary>
		/// The leading "*" is trimmed by the discoverer before extensions are compared.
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
			get { return DriverVersions; }
		}

		private const string DriverName = "ReverseInterlinear";
		private const string DriverMetadataVersion = "2009-05-18T00:00:02Z";
		private const string c_strExtension = "*.lbsrvi";

		private readonly string[] DriverVersions =
			{
				"2009-08-26T00:00:00Z",
				"2010-03-09T00:00:00Z",
				"2012-07-23T00:00:00Z",
				"2014-10-09T00:00:00Z",
			};
	}
}
