using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.SyntaxDatabase
{
    /// <summary>
    /// Syntax Database driver.
    /// </summary>
    /// <remarks>
    /// Prior to the addition of 'driverVersion' this model had to serve for two metadata document versions 1.002 and 2.000.
    /// For the purpose of this driver version 1.002 is now referred to as '2009-01-01T00:00:00Z' and version 2.000 is now referred to
    /// as '2009-10-14T00:00:00Z'.  The metadata documents contain no distinguishing elements that would enable to us to discern
    /// what version of the document we are working with... parsing of the document depends on Xml node location within the document.
    ///
    /// As a point of clarification ALL versions are supported by this driver and the above version strings are kept as a historical reference.
    /// </remarks>
    public sealed class SyntaxDatabaseResourceDriver : EncryptedVolumeResourceDriver
    {
        #region Constructor
        /// <summary>
        /// Registers the "SyntaxDatabase" driver for files matching *.lbssyn.
        /// </summary>
        public SyntaxDatabaseResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }
        #endregion
        #region IResourceDriver Overrides
        public override string InternalName { get { return DriverName; } }
        public override ReadOnlyCollection<string> Names { get { return ListUtility.CreateReadOnlyCollection(new string[] { DriverName }); } }

        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            return new SyntaxDatabaseResourceCore(volume);
        }
        #endregion
        #region Public Driver Properties
        public override string ExportedMetadataVersion { get { return DriverMetadataVersion; } }
        #endregion

        #region Overrides of VolumeResourceDriver
        protected override IEnumerable<string> Extensions { get { yield return c_strExtension; } }
        #endregion

        #region Fields

        /// <summary>
        /// This is the only version accepted by ValidDriverVersions. ExportedMetadataVersion
        /// reports a different string.
        /// </summary>
        private readonly string[] DriverVersions = new string[] { "2009-10-14T00:00:00Z" };
        private const string DriverName = "SyntaxDatabase";
        private const string DriverMetadataVersion = "2009-01-01T00:00:00Z";
        private const string c_strExtension = "*.lbssyn";

        protected override string[] ValidDriverVersions
        {
            get
            {
                return DriverVersions;
            }
        }

        #endregion
    }
}
