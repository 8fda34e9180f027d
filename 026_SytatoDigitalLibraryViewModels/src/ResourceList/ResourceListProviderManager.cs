using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    /// <summary>
    /// Responsible for providing <see cref="ResourceListProvider"/>'s.
    /// </summary>
    public sealed class ResourceListProviderManager
    {
        private readonly Dictionary<string, ResourceListProviderKind> m_dictProviderKinds;

        public ResourceListProviderManager()
        {
            m_dictProviderKinds = new Dictionary<string, ResourceListProviderKind>();
        }

        /// <summary>
        /// Registers the specified <paramref name="kind"/> in the internal dictionary.
        /// </summary>
        /// <remarks>When the <see cref="Load"/> method is called, the <see cref="ResourceListProvider"/> registered with
        /// the appropriate <see cref="ResourceListProviderKind"/> will be returned from that method.</remarks>
        public void Register(ResourceListProviderKind kind)
        {
            // Dictionary.Add throws on a duplicate name, so each kind can be registered only once.
            m_dictProviderKinds.Add(kind.Name, kind);
        }
       
        /// <summary>
        /// Retrieves a dictionary of the registered kinds of resource list providers.
        /// </summary>
        public ReadOnlyDictionary<string, ResourceListProviderKind> Kinds
        {
            get { return m_dictProviderKinds.AsReadOnly(); }
        }

        /// <summary>
        /// Loads the <see cref="ResourceListProvider"/> provided by the specified <paramref name="resourceListServices"/> with the
        /// information provided by the specified <paramref name="strData"/>.
        /// </summary>
        public ResourceListProvider Load(ResourceListServices resourceListServices, string strData)
        {
            var dictData = new ParametersDictionary(strData);
            // The kind name is stored under the empty key of the saved parameters; a name with no
            // registered kind yields null rather than an exception.
            string strKind = dictData[""];

            ResourceListProviderKind kind;
            return m_dictProviderKinds.TryGetValue(strKind, out kind) ? kind.LoadResourceList(resourceListServices, dictData) : null;
        }
    }
}
