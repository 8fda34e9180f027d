/*
 * Registers the referent-database resource type with the encrypted-volume resource framework. It
 * gives the base driver a name, a wildcard file pattern, the metadata version it exports and the
 * list of accepted driver versions. CreateSpecificResourceCore builds a
 * ReferentDatabaseResourceCore for each opened volume.
 */
#region Using Directives

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

#endregion

namespace Sytato.DigitalLibrary.Resources.ReferentDatabase
{
    public sealed class ReferentDatabaseResourceDriver : EncryptedVolumeResourceDriver
    {
        private const string DriverName = "Referents";
        private const string DriverMetadataVersion = "2012-08-15T00:00:00Z";
        /// <summary>
        /// Wildcard pattern returned as the single item of Extensions, used to match this
        /// resource's files.
        /// </summary>
        private const string c_strExtension = @"*.lbsbrd";

        /// <summary>
        /// Returned as-is by ValidDriverVersions; it is kept apart from DriverMetadataVersion,
        /// which only feeds ExportedMetadataVersion.
        /// </summary>
        private readonly string[] DriverVersions = new[] { "2013-10-24T12:00:00Z" };

        public ReferentDatabaseResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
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

        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            return new ReferentDatabaseResourceCore(volume);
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
