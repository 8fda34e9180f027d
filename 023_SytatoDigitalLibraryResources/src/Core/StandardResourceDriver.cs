/*
 * Builds a resource driver that supplies most resource behaviour, leaving subclasses to give
 * extensions, a core factory and a file-identification callback. Discovery and file identification
 * go to LocalFileResourceDiscoverer and StandardResourceDriverUtility, using the driver's
 * Extensions and cache folder. The plain OpenResource is served by a ResourceCache wired to the
 * core factory. The Scope-returning opens instead create a new core on each call and hand its
 * ownership to the returned Scope.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Core
{
    /// <summary>
    /// A resource manager that handles almost all features of resources.
    ///
    /// Subclasses only need to handle discovery, factory creation, and playing nice.
    /// </summary>
    public abstract class StandardResourceDriver : ResourceDriver
    {
        /// <summary>
        /// Created in the constructor and released in Dispose; only the non-Scope OpenResource and
        /// FreeExtraResources use it.
        /// </summary>
        private ResourceCache m_cache;

        /// <summary>
        /// A list of resource extensions, with the preceding period (i.e. ".commentary")
        /// </summary>
        protected abstract IEnumerable<string> Extensions { get; }

        /// <summary>
        /// May return null, which the Scope-returning opens report as no resource; state is null
        /// whenever the call comes through the cache.
        /// </summary>
        protected abstract ResourceCore CreateResourceCore(string strPath, string strResourceId, string strResourceVersion, IWorkState state);

        /// <summary>
        /// Handed to StandardResourceDriverUtility.IdentifyResourceFiles as the per-path callback.
        /// </summary>
        protected abstract ResourceFiles? GetResourceFiles(string strPath);

        public DirectoryInfo CacheFolder
        {
            get { return ResourceManager.GetCacheFolderForDriver(this); }
        }

        public override Resource OpenResource(string strLocation, string strResourceId, string strResourceVersion)
        {
            if (strLocation == null)
            {
                throw new ArgumentNullException("strLocation");
            }
            // Unlike the Scope overloads, this path goes through the shared cache rather than
            // creating a core directly.
            return m_cache.OpenResource(strLocation, strResourceId, strResourceVersion);
        }

        public override Scope OpenResource(string strLocation, string strResourceId, string strResourceVersion, out Resource resource)
        {
            return OpenResource(strLocation, strResourceId, strResourceVersion, null, out resource);
        }

        public override Scope DiscoverResource(string strLocation, IWorkState state, out Resource resource)
        {
            // Discovery knows only the location, so id and version are null and the caller's work
            // state is passed through.
            return OpenResource(strLocation, null, null, state, out resource);
        }

        public override ResourceDiscoverer CreateDiscoverer()
        {
            return new LocalFileResourceDiscoverer(this, ResourceManager.GetDiscoveryPaths(), Extensions, CacheFolder.FullName, LicenseManager);
        }

        public override ReadOnlyCollection<ResourceFiles> IdentifyResourceFiles(IEnumerable<ResourceFileInfo> seqFileInfo, IWorkState state)
        {
            return StandardResourceDriverUtility.IdentifyResourceFiles(seqFileInfo, Extensions, CacheFolder.FullName, LicenseManager, GetResourceFiles, state);
        }

        public sealed override ReadOnlyCollection<string> GetResourceFilesForLocation(string strLocation)
        {
            // Each location maps to exactly one file, the location itself, in a one-element
            // collection.
            return ListUtility.CreateReadOnlyCollection(new[] { strLocation });
        }

        public override void FreeExtraResources()
        {
            m_cache.FreeExtraResources();
        }

        protected StandardResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
            // The explicit Func picks the three-argument private overload, because the abstract
            // factory takes an extra work-state parameter the cache's delegate lacks.
            m_cache = new ResourceCache(new Func<string, string, string, ResourceCore>(CreateResourceCore));
        }

        protected override void Dispose(bool bDisposing)
        {
            try
            {
                // The cache is released only on explicit disposal; the finally block still runs
                // base disposal if this throws.
                if (bDisposing)
                {
                    DisposableUtility.Dispose(ref m_cache);
                }
            }
            finally
            {
                base.Dispose(bDisposing);
            }
        }

        private Scope OpenResource(string strLocation, string strResourceId, string strResourceVersion, IWorkState state, out Resource resource)
        {
            if (strLocation == null)
            {
                throw new ArgumentNullException("strLocation");
            }
            var core = CreateResourceCore(strLocation, strResourceId, strResourceVersion, state);
            // A null core yields a null resource and an empty scope rather than an exception.
            if (core == null)
            {
                resource = null;
                return Scope.Empty;
            }
            // The scope owns the core, so a throw before Transfer disposes it; Transfer moves
            // ownership to the caller, so leaving the using block does not dispose it.
            using (var s = Scope.Create(core))
            {
                resource = core.Shim;
                return s.Transfer();
            }
        }

        /// <summary>
        /// Adapter matching the cache's delegate shape; supplies a null work state.
        /// </summary>
        private ResourceCore CreateResourceCore(string strPath, string strResourceId, string strResourceVersion)
        {
            return CreateResourceCore(strPath, strResourceId, strResourceVersion, null);
        }
    }
}
