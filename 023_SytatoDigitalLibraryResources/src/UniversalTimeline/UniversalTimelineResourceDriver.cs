using System.Collections.ObjectModel;
using System.Collections.Generic;

using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline
{
    #region Universal Timeline Resource Driver</a>
    /// <summary>Resource driver to handle universal timeline resources.</summary>
    public sealed class UniversalTimelineResourceDriver : EncryptedVolumeResourceDriver
    {
        #region Private instance fields</a>

        // 
        // The name of the driver
        //
        private const string DriverName = "UniversalTimeline";

        // 
        // The version of the metadata exported by this driver.  By keeping track of changes in the metadata we can rebuild search indexes
        // so that they can support changes in the metadata format.
        //
        private const string DriverMetadataVersion = "2012-08-13T00:00:02Z";

        //
        // The extension for universal timeline resources
        //
        private const string c_strExtension = "*.lbsut";

        //
        // Driver versions. Defines "forward" compatibility to allow new versions to be released prior to Sytato updates
        //
        private readonly string[] DriverVersions = new[] { "2014-07-14T00:00:00Z" };

        #endregion

        #region Public constructor

        /// <summary>Constructs the driver.</summary>
        /// <param name="resourceManager">The resource manager in which this driver is loaded.</param>
        /// <param name="licenseManager">The license manager to use for encrypted digital libraries</param>
        public UniversalTimelineResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
            // All done.
        }

        #endregion

        #region Public methods

        #region IResourceDriver Members

        /// <summary>The internal name of the resource driver.</summary>
        public override string InternalName
        {
            get
            {
                return DriverName;
            }
        }

        #endregion

        #region IResourceDriverSpecializationService Members

        /// <summary>The names of the types of resources which this driver can load.</summary>
        public override ReadOnlyCollection<string> Names
        {
            get
            {
                // A fresh read-only collection is built on every read; the only name reported
                // matches InternalName, so both stay tied to DriverName.
                return ListUtility.CreateReadOnlyCollection(new[] { DriverName });
            }
        }

        /// <summary>Creates a resource core of a specialized type.</summary>
        /// <param name="volume">The encrypted volume to load from.</param>
        /// <returns>The specialized resource core.</returns>
        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            // Called by the base driver for each opened volume; every volume gets its own new core
            // object.
            return new UniversalTimelineResourceCore(volume);
        }

        /// <summary>The version of the metadata exported by this driver.</summary>
        public override string ExportedMetadataVersion
        {
            get
            {
                // Changing DriverMetadataVersion signals that exported metadata changed, which is
                // the trigger for search indexes to be rebuilt.
                return DriverMetadataVersion;
            }
        }

        #endregion

        #region EncryptedVolumeResourceDriver methods

        //
        // The extensions that we handle
        //
        protected override IEnumerable<string> Extensions
        {
            // Iterator property: a new single-item sequence is produced on each enumeration, so
            // callers never share a mutable collection here.
            get { yield return c_strExtension; }
        }

        protected override string[] ValidDriverVersions
        {
            get
            {
                // The returned array is the instance field itself, so an override caller that
                // writes into it changes the accepted versions for this driver instance.
                return this.DriverVersions;
            }
        }

        #endregion

        #endregion        
    }
    #endregion

}
