using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Provides awareness and functionality for a <see cref="ResourceListProvider"/>.
    /// </summary>
    public sealed class ResourceListProviderKind
    {
        /// <summary>
        /// Contains all information necessary to load this <see cref="ResourceListProviderKind"/>.
        /// </summary>
        public struct Info
        {
            /// <summary>
            /// Name is the key under which the manager registers the kind and which save lines
            /// carry.
            /// </summary>
            public string Name;
            public string Title;
            /// <summary>
            /// Loaders return null when the saved data cannot be restored, and callers check for
            /// that.
            /// </summary>
            public Func<ResourceListServices, ParametersDictionary, ResourceListProvider> ProviderLoader;
        }

        private readonly Info m_info;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceListProviderKind"/> class.
        /// </summary>
        public ResourceListProviderKind(Info info)
        {
            m_info = info;
        }

        /// <summary>
        /// Gets the name of this <see cref="ResourceListProviderKind"/>.
        /// </summary>
        public string Name
        {
            get { return m_info.Name; }
        }

        /// <summary>
        /// Gets the title of this <see cref="ResourceListProviderKind"/>.
        /// </summary>
        public string Title
        {
            get { return m_info.Title; }
        }

        /// <summary>
        /// Loads a <see cref="ResourceListProvider"/> with the provided <see cref="ResourceListServices"/>
        /// and <see cref="ParametersDictionary"/>.
        /// </summary>
        /// <param name="services">Services to use to retrieve resource lists.</param>
        /// <param name="dictData">Data to use to retrieve the resource list.</param>
        public ResourceListProvider LoadResourceList(ResourceListServices services, ParametersDictionary dictData)
        {
            // Returns whatever the loader gives, including null.
            return m_info.ProviderLoader(services, dictData);
        }
    }
}
