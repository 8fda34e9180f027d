/*
 * Plugs interlinear database resources into the encrypted-volume driver framework, whose base
 * class is handed the resource and license managers and does the loading. This subclass supplies
 * only identity and matching values: the internal name, the file pattern, the exported metadata
 * version and the accepted driver versions. For each volume the base opens, it builds an
 * InterlinearDatabaseResourceCore.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
    public sealed class InterlinearDatabaseResourceDriver : EncryptedVolumeResourceDriver
    {
        private const string DriverName = "InterlinearDatabase";
        private const string DriverMetadataVersion = "2013-07-30T00:00:00Z";
        private readonly string[] DriverVersions = { "2013-11-18T00:00:00Z" };

        private const string c_strExtension = "*.lbsint";

        public InterlinearDatabaseResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager) : base(resourceManager, licenseManager) { }

        public override string InternalName { get { return DriverName; } }

        /// <summary>
        /// The list holds one entry, the same value InternalName returns.
        /// </summary>
        public override ReadOnlyCollection<string> Names { get { return ListUtility.CreateReadOnlyCollection(DriverName); } }

        /// <summary>
        /// Each call wraps the given volume in a new core; no core is reused between volumes.
        /// </summary>
        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume) { return new InterlinearDatabaseResourceCore(volume); }

        public override string ExportedMetadataVersion { get { return DriverMetadataVersion; } }

        protected override IEnumerable<string> Extensions { get { yield return c_strExtension; } }

        protected override string[] ValidDriverVersions { get { return DriverVersions; } }
    }
}
