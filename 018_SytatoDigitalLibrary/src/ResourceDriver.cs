using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// ResourceDrivers implement all of the logic for loading and unloading a particular type of resource.
    /// </summary>
    public abstract class ResourceDriver : IDisposable
    {
        /// <summary>
        /// The internal name of the ResourceDriver (should be unique across all ResourceDrivers).
        /// </summary>
        public abstract string InternalName { get; }

        /// <summary>
        /// The Names list is meant to include the name for user display, the names of any resource files for this resource,
        /// and any names that a user may use to refer to this kind of resource.
        /// In the case of double quoted phrases or the phrase name, the exact string being searched for will need to be prepended
        /// to make sure it is present.
        /// </summary>
        public abstract ReadOnlyCollection<string> Names { get; }

        /// <summary>
        /// This must return a constant, very unique string for each ResourceDriver, so that it can version its metadata
        /// (its serializable view of its resources' file locations) so that ResourceCatalog can keep track of the fact
        /// that they wrote to those files the metadata in them would require updating.
        /// If this metadata must be updated, every resource from the offending ResourceDriver will need to be discovered again.
        /// </summary>
        public abstract string ExportedMetadataVersion { get; }

        /// <summary>
        /// Opens a resource already known by location, id and version; the overload below also
        /// returns a Scope and passes the resource out.
        /// </summary>
        public abstract Resource OpenResource(string strLocation, string strResourceId, string strResourceVersion);
        public abstract Scope OpenResource(string strLocation, string strResourceId, string strResourceVersion, out Resource resource);
        /// <summary>
        /// Discovery starts from a location alone; the IWorkState carries cancellation and status
        /// updates for a possibly long scan.
        /// </summary>
        public abstract Scope DiscoverResource(string strLocation, IWorkState state, out Resource resource);
        public abstract ResourceDiscoverer CreateDiscoverer();

        /// <summary>
        /// Frees any extra resources that the resource driver is caching or keeping open unnecessarily.
        /// </summary>
        public abstract void FreeExtraResources();

        /// <summary>
        /// Given a list of resource file names, which of them identify new, separate resources, and which files belong with them?
        /// 
        /// In the straightforward base implementation, this simply returns an empty collection.
        /// </summary>
        /// <param name="seqFileInfo">The files in question.</param>
        /// <param name="state">State for cancelling and providing status updates.</param>
        /// <returns>A collection of ResourceFiles objects, each representing one resource and the files that comprise it.</returns>
        public virtual ReadOnlyCollection<ResourceFiles> IdentifyResourceFiles(System.Collections.Generic.IEnumerable<ResourceFileInfo> seqFileInfo, IWorkState state)
        {
            // Returning an empty collection rather than null lets callers enumerate the result
            // without a null check.
            return Sytato.Utility.ListUtility.CreateReadOnlyCollection<ResourceFiles>();
        }

        /// <summary>
        /// Gets the resource files for the specified location.
        /// 
        /// In the straightforward base implementation, this simply returns an empty collection.
        /// </summary>
        /// <returns><code>ReadOnlyCollection</code> containing resource files.</returns>
        /// <param name="strLocation">The location of the resource.</param>
        public virtual ReadOnlyCollection<string> GetResourceFilesForLocation(string strLocation)
        {
            return Sytato.Utility.ListUtility.CreateReadOnlyCollection<string>();
        }

        /// <summary>
        /// Used to find out if a resource is cached (passed by Resource.Id)
        /// </summary>
        /// <param name="resourceId"> The Id of the resource that we're trying to find a cache for</param>
        /// <returns> Boolean corresponding to true if the resource is cached</returns>
        public virtual bool IsResourceCached(string resourceId)
        {
            // By default nothing counts as cached, so callers always get false unless a subclass
            // overrides this.
            return false;
        }

        /// <summary>
        /// Both managers are stored as given, without null checks, and are exposed to subclasses
        /// only through the protected properties below.
        /// </summary>
        protected ResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
        {
            m_resourceManager = resourceManager;
            m_licenseManager = licenseManager;
        }

        protected ResourceManager ResourceManager
        {
            get { return m_resourceManager; }
        }

        protected LicenseManager LicenseManager
        {
            get { return m_licenseManager; }
        }

        #region IDisposable Pattern

        public void Dispose()
        {
            // Dispose(true) runs the subclass cleanup first; SuppressFinalize then stops a
            // finalizer, if a subclass adds one, from repeating that cleanup.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does nothing here; subclasses override it to release what they cache or keep open.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {

        }

        #endregion

        private readonly ResourceManager m_resourceManager;
        private readonly LicenseManager m_licenseManager;
    }
}
