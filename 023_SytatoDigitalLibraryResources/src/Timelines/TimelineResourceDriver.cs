/*
 * Plugs timeline resources into the standard driver framework. The driver reports its name and the
 * single file pattern it handles. It hands creating a resource core and locating resource files to
 * static methods of TimelineResourceCore, passing along the license manager it received from the
 * base class.
 */
namespace Sytato.DigitalLibrary.Resources.Timelines {
    using Sytato.DigitalLibrary.Resources.Core;
    using Sytato.Utility;
    using Sytato.Utility.Threading;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class TimelineResourceDriver : StandardResourceDriver {
        private const string c_strDriverName = "Timelines";

        /// <summary>
        /// Shared by all instances. The Extensions property returns this one collection each time,
        /// whereas Names builds a new collection on every call.
        /// </summary>
        static readonly ReadOnlyCollection<string> s_collExtensions = ListUtility.CreateReadOnlyCollection("*.lbxtml");

        public TimelineResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager) {
        }

        public override string InternalName {
            get {
                return c_strDriverName;
            }
        }

        public override ReadOnlyCollection<string> Names {
            get {
                return ListUtility.CreateReadOnlyCollection(c_strDriverName);
            }
        }

        public override string ExportedMetadataVersion { get { return "2009-08-14T00:00:00Z"; } }

        protected override ResourceCore CreateResourceCore(string strPath, string strResourceId, string strResourceVersion, IWorkState state) {
            // Passes the driver itself along, so the created core can refer back to the driver
            // that made it.
            return TimelineResourceCore.Create(this, LicenseManager, strPath, strResourceId, strResourceVersion, state);
        }

        protected override ResourceFiles? GetResourceFiles(string strPath) {
            return TimelineResourceCore.GetResourceFiles(LicenseManager, strPath);
        }

        protected override IEnumerable<string> Extensions {
            get {
                return s_collExtensions;
            }
        }
    }
}
