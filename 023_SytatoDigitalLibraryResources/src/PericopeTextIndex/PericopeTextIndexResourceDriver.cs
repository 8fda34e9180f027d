/*
 * Registers the pericope text index resource type. It names itself PericopeTextIndex, claims
 * *.lbspti files, lists the driver version strings it accepts, and builds a
 * PericopeTextIndexResourceCore for each encrypted volume the base driver opens.
 */
namespace Sytato.DigitalLibrary.Resources.PericopeTextIndex {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Core;
    using Utility;

    public sealed class PericopeTextIndexResourceDriver : EncryptedVolumeResourceDriver {
        public PericopeTextIndexResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager) { }

        public override string InternalName {
            get { return DriverName; }
        }

        public override ReadOnlyCollection<String> Names {
            get { return ListUtility.CreateReadOnlyCollection(DriverName); }
        }

        /// <summary>
        /// The core's constructor reads the index XML and resource metadata right away, so a
        /// malformed volume fails here.
        /// </summary>
        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume) {
            return new PericopeTextIndexResourceCore(volume);
        }

        public override string ExportedMetadataVersion {
            get { return DriverMetadataVersion; }
        }

        protected override IEnumerable<string> Extensions {
            get {
                yield return c_strExtension;
            }
        }

        protected override string[] ValidDriverVersions {
            get { return DriverVersions; }
        }

        private const string DriverName = "PericopeTextIndex";
        private const string DriverMetadataVersion = "2009-01-01T00:00:00Z";
        private const string c_strExtension = "*.lbspti";
        /// <summary>
        /// Returned as-is by ValidDriverVersions, so every caller gets this same array instance.
        /// </summary>
        private readonly string[] DriverVersions = { "2009-08-10T00:00:00Z", "2010-02-25T00:00:00Z", };
    }
}
