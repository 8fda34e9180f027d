using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    /// <summary>
    /// Resource driver capable of interacting with Bible knowledgebase resource files (people, places and things).
    /// </summary>
    /// <remarks>
    /// This type is generally for internal use. You should only extend this type if you are writing a new native Sytato resource driver.
    /// </remarks>
    public sealed class BibleKnowledgebaseResourceDriver : EncryptedVolumeResourceDriver
    {
        /// <summary>
        /// Initializes a new instance of the BibleKnowledgebaseResourceDriver class using the provided manager instances.
        /// </summary>
        /// <param name="resourceManager">Resource manager instance.</param>
        /// <param name="licenseManager">License manager instance.</param>
        public BibleKnowledgebaseResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }

        /// <summary>
        /// Gets the internal name of the driver.
        /// </summary>
        public override string InternalName
        {
            get { return c_internalName; }
        }

        /// <summary>
        /// Gets driver names associated with this driver.
        /// </summary>
        /// <remarks>
        /// Note that the "Default" driver name is always associated with every driver, and should not be specified here.
        /// </remarks>
        public override System.Collections.ObjectModel.ReadOnlyCollection<string> Names
        {
            get { return s_names; }
        }

        /// <summary>
        /// Gets the metadata version of the resources this driver exports.
        /// </summary>
        public override string ExportedMetadataVersion
        {
            get { return c_driverMetadataVersion; }
        }
        /// <summary>
        /// Gets the file extensions supported by the driver.
        /// </summary>
        protected override IEnumerable<string> Extensions
        {
            get { return s_extensions; }
        }

        /// <summary>
        /// Creates a specific resource core instance from the provided encrypted resource volume.
        /// </summary>
        /// <param name="volume">Encrypted resource volume instance.</param>
        /// <returns>Resource core instance.</returns>
        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            // The core receives the volume. The base class cancels its cleanup only after this
            // returns, so the core is left holding the volume.
            return new BibleKnowledgebaseResourceCore(volume);
        }

        /// <summary>
        /// Gets the valid driver versions for this resource driver.
        /// </summary>
        protected override string[] ValidDriverVersions
        {
            get { return s_driverVersions; }
        }


        /// <summary>
        /// The volume's driver name must be one of these for the base class to accept it. These
        /// literals repeat PeopleDriverName, PlacesDriverName and ThingsDriverName, so a change to
        /// one set needs the same change to the other.
        /// </summary>
        private static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> s_names = ListUtility.CreateReadOnlyCollection("People", "Places", "Things");

        private const string c_internalName = "BibleKnowledgebase";
        /// <summary>
        /// This is the metadata version this driver exports. It is not checked against volumes and
        /// is separate from the accepted driver versions below.
        /// </summary>
        private const string c_driverMetadataVersion = "2009-10-16T12:00:00Z";

        private static readonly System.Collections.ObjectModel.ReadOnlyCollection<string> s_extensions = ListUtility.CreateReadOnlyCollection(
            "*.lbsbpd",
            "*.lbsplc",
            "*.lbsthg");

        /// <summary>
        /// The base class opens only volumes whose driver version equals one of these strings
        /// exactly. Volumes with any other version are skipped.
        /// </summary>
        private static readonly string[] s_driverVersions = new[] { "2014-08-04T12:00:00Z" };

        /// <summary>
        /// Driver name for the People driver.
        /// </summary>
        public const string PeopleDriverName = "People";

        /// <summary>
        /// Driver name for the Places driver.
        /// </summary>
        public const string PlacesDriverName = "Places";

        /// <summary>
        /// Driver name for the Things driver.
        /// </summary>
        public const string ThingsDriverName = "Things";
    }
}
