/*
 * Registers the phrase concordance resource format with the encrypted-volume driver base class. It
 * supplies the name the driver is known by, the file pattern it claims, the driver versions it
 * accepts and the metadata version it exports. Each volume the base class opens is wrapped in a
 * PhraseConcordanceResourceCore.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PhraseConcordance
{
    public sealed class PhraseConcordanceResourceDriver : EncryptedVolumeResourceDriver
    {
        public PhraseConcordanceResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }

        private const String DriverName = "PhraseConcordance";
        public override String InternalName { get { return DriverName; } }
        /// <summary>
        /// Names holds a single entry, the same constant as InternalName, so lookups by either
        /// property agree.
        /// </summary>
        public override System.Collections.ObjectModel.ReadOnlyCollection<string> Names { get { return ListUtility.CreateReadOnlyCollection(DriverName); } }

        private const String DriverMetadataVersion = "2012-09-25T00:00:00Z";
        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume) { return new PhraseConcordanceResourceCore(volume); }
        public override String ExportedMetadataVersion { get { return DriverMetadataVersion; } }

        /// <summary>
        /// The pattern includes the leading wildcard and is yielded as the only extension.
        /// </summary>
        private const String c_strExtension = "*.lbspcd";
        protected override IEnumerable<string> Extensions { get { yield return c_strExtension; } }

        /// <summary>
        /// Only one driver version is listed, so volumes that report any other version are not in
        /// this list.
        /// </summary>
        private readonly String[] DriverVersions = new[] { "2012-11-12T00:00:00Z" };
        protected override string[] ValidDriverVersions { get { return DriverVersions; } }
    }
}
