/*
 * Lets a subclass supply resource discovery while allowing only one discovery run per instance; a
 * second call to DiscoverResources throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;

using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary {
    public abstract class ResourceDiscoverer {
        bool m_bDiscoverResourcesCalled;

        protected abstract IEnumerable<DiscoveredResourceInfo> DiscoverResourcesCore(IWorkState state, IEnumerable<ResourceFileInfo> fileInfos);
        public IEnumerable<DiscoveredResourceInfo> DiscoverResources(IWorkState state, IEnumerable<ResourceFileInfo> fileInfos) {
            if (m_bDiscoverResourcesCalled) throw new InvalidOperationException();
            // The flag is set before the core runs, so even a failed call uses up the instance.
            m_bDiscoverResourcesCalled = true;

            return DiscoverResourcesCore(state, fileInfos);
        }
    }
}
