/*
 * Driver for study template resources, registered under the single name "StudyTemplates". It finds
 * files by one extension pattern and accepts two driver versions. It opens resources through
 * StudyTemplateResourceCore.Create rather than the base's volume callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
    public sealed class StudyTemplateResourceDriver : EncryptedVolumeResourceDriver
    {
        private const string DriverName = "StudyTemplates";
        private const string DriverMetadataVersion = "2010-03-15T00:00:00Z";
        /// <summary>
        /// The first entry is the exported metadata version; ValidDriverVersions returns this same
        /// array.
        /// </summary>
        private readonly string[] DriverVersions = new[] { DriverMetadataVersion, "2010-09-28T00:00:00Z" };

        private const string c_strExtension = "*.lbssgt";

        public StudyTemplateResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }

        public override string InternalName { get { return DriverName; } }

        /// <summary>
        /// A one-item collection, so this driver answers only to its internal name.
        /// </summary>
        public override ReadOnlyCollection<string> Names { get { return ListUtility.CreateReadOnlyCollection(DriverName); } }

        /// <summary>
        /// Not reached: this driver's CreateResourceCore opens the volume through its core's Create.
        /// </summary>
        protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Passes the inherited LicenseManager so Create can open the encrypted volume itself. A
        /// null core is passed straight back to the caller.
        /// </summary>
        protected override ResourceCore CreateResourceCore(string strPath, string strResourceId,
            string strResourceVersion, IWorkState state)
        {
            return StudyTemplateResourceCore.Create(this, LicenseManager,
                strPath, strResourceId, strResourceVersion, state);
        }

        /// <summary>
        /// Exports the first of the two accepted versions, not the last.
        /// </summary>
        public override string ExportedMetadataVersion
        {
            get { return DriverMetadataVersion; }
        }

        /// <summary>
        /// Yields a single wildcard pattern, not a bare extension.
        /// </summary>
        protected override IEnumerable<string> Extensions { get { yield return c_strExtension; } }

        protected override string[] ValidDriverVersions { get { return DriverVersions; } }
    }
}
