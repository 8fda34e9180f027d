using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.PreachingThemes
{
    /// <summary>
    /// Driver for encrypted preaching-theme volumes; it only adds names, versions and the file
    /// pattern to the shared encrypted-volume behaviour.
    /// </summary>
    public sealed class PreachingThemesResourceDriver : EncryptedVolumeResourceDriver
    {
        #region Constructor



        public PreachingThemesResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }


        #endregion
        #region Properties



        public override string InternalName
        {
            // The same constant serves as internal name and as the single public name, so renaming
            // it changes both.
            get { return DriverName; }

        }


        public override ReadOnlyCollection<string> Names
        {
            get
            {
                return ListUtility.CreateReadOnlyCollection(DriverName);
            }
        }


        /// <summary>
        /// Creates a PreachingThemesResourceCore for the volume.
        /// </summary>
        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            return new PreachingThemesResourceCore(volume);
        }


        public override string ExportedMetadataVersion
        {
            get { return DriverMetadataVersion; }
        }


        /// <summary>
        /// Only files matching this one pattern are offered to the driver.
        /// </summary>
        protected override IEnumerable<string> Extensions 
        {
            get
            {
                yield return c_strExtension;
            }
        }


        /// <summary>
        /// Implement this property to record the driver version(s) 
        /// which your driver will understand.  Warning: If you 
        /// modify the behavior of your driver, create a new driver
        /// version and add the new version to this array or the 
        /// consuming applications will not have access to your 
        /// resources.
        /// </summary>
        protected override string[] ValidDriverVersions
        {
            get
            {
                return DriverVersions;
            }
        }


        #endregion
        #region Fields

        private const string DriverName = "PreachingThemes";               
        /// <summary>
        /// Exported metadata keeps this fixed version even when the driver versions below change.
        /// </summary>
        private const string DriverMetadataVersion = "2012-08-13T00:00:00Z";    //DON'T CHANGE THIS
        /// <summary>
        /// A wildcard pattern, not a bare extension.
        /// </summary>
        private const string c_strExtension = "*.lbsptd";


        /// <summary>
        /// Record driver versions in this array. Warning: If you modify
        /// the behavior of your driver, you will need to create a 
        /// new driver version.
        /// </summary>
        private readonly string[] DriverVersions = new string[]
        {
            "2013-08-29T00:00:00Z"
        };


        #endregion
    }

}
