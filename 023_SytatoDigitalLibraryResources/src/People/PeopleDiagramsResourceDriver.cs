/*
 * Registers the "PeopleDiagrams" driver, which finds volume files with the "*.lbsspd" pattern and
 * creates a PeopleDiagramsResourceCore for each encrypted volume. The base class receives the two
 * accepted driver version strings through ValidDriverVersions.
 */
namespace Sytato.DigitalLibrary.Resources.People
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using Core;
    using Utility;

    public sealed class PeopleDiagramsResourceDriver : EncryptedVolumeResourceDriver
    {
        const string DriverName = "PeopleDiagrams";
        const string DriverMetadataVersion = "2009-09-16T12:00:00Z";
        const string c_strExtension = "*.lbsspd";

        /// <summary>
        /// The list holds two accepted version strings, while ExportedMetadataVersion reports only
        /// DriverMetadataVersion, which is the first of them.
        /// </summary>
        readonly string[] DriverVersions = new[] { "2009-09-16T12:00:00Z", "2012-05-07T12:00:00Z" };

        public PeopleDiagramsResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }

        public override string InternalName => DriverName;

        /// <summary>
        /// The internal name is the only entry in Names.
        /// </summary>
        public override ReadOnlyCollection<string> Names => new[] { DriverName }.CreateReadOnlyCollection();

        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            return new PeopleDiagramsResourceCore(volume);
        }

        public override string ExportedMetadataVersion => DriverMetadataVersion;

        protected override IEnumerable<string> Extensions
        {
            get
            {
                yield return c_strExtension;
            }
        }

        protected override string[] ValidDriverVersions => DriverVersions;
    }
}
