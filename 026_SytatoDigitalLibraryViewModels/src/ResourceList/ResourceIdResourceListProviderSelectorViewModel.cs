/*
 * Builds the selectable provider list from a caller-supplied set of resource ids, and reads and
 * writes the current selection only through caller-supplied delegates. Generation takes the ids on
 * the main thread, then looks up their resource infos on the thread pool. Each info is wrapped in
 * a ResourceListSingleProvider, and the results come back as a read-only list.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;
using Sytato.Utility.Threading;


namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
    [ObjectiveCVisible]
    public class ResourceIdResourceListProviderSelectorViewModel : FilteredResourceListProviderSelectorViewModel
    {
        public ResourceIdResourceListProviderSelectorViewModel(LibraryCatalog libraryCatalog, Func<ResourceListProvider> fnGetSelectedResources, Action<ResourceListProvider> fnSetSelectedResources, Func<IEnumerable<string>> fnGetResourceIds)
        {
            m_libraryCatalog = libraryCatalog;
            m_fnGetSelectedResources = fnGetSelectedResources;
            m_fnSetSelectedResources = fnSetSelectedResources;
            m_fnGetResourceIds = fnGetResourceIds;
        }


        /// <summary>
        /// The provider is returned unchanged, so every provider counts as its own best match.
        /// </summary>
        public override ResourceListProvider GetBestMatching(ResourceListProvider provider)
        {
            return provider;
        }

        protected override IEnumerable<AsyncAction> GenerateResourceListProvidersCore(ResourceListProviderSelectorViewModel model)
        {
            List<ResourceListProvider> collResourceListProviders = new List<ResourceListProvider>();

            // Update the resources on the main thread
            yield return AsyncActions.SwitchToSyncContext;

            // The catalog is read from the model argument through a cast, so generation only works
            // when that model is of this type.
            LibraryCatalog libraryCatalog = ((ResourceIdResourceListProviderSelectorViewModel)model).m_libraryCatalog;
            // The ids are copied into a list while still on the main thread, so the thread-pool
            // step works from a fixed snapshot.
            List<string> selectedResourceIds = new List<string>(m_fnGetResourceIds().EmptyIfNull());
            // This is raised on the main thread so bindings re-read InitialSelectedItem, whose
            // getter calls VerifyAccess.
            RaisePropertyChanged(InitialSelectedItemProperty);
            
            // Run on background thread
            yield return AsyncActions.SwitchToThreadPool;

            // With no ids, the catalog is not queried and an empty list is returned.
            if (selectedResourceIds.Count > 0)
            {
                foreach(ResourceInfo info in libraryCatalog.GetResourceInfos(selectedResourceIds, ResourceListSingleProvider.RequiredFields))
                {
                    collResourceListProviders.Add(new ResourceListSingleProvider(info));
                }
            }

            // Return the result
            yield return AsyncActions.Return(collResourceListProviders.AsReadOnly());
        }

        public override ResourceListProvider InitialSelectedItem
        {
            get
            {
                VerifyAccess();
                return m_fnGetSelectedResources(); 
            }
        }

        protected override void Select(ResourceListProvider provider)
        {
            // CanSelect rejects null and separators, so the setter delegate never receives them.
            if (CanSelect(provider))
            {
                m_fnSetSelectedResources(provider);
            }
        }


        #region Private

        private readonly LibraryCatalog m_libraryCatalog;
        private readonly Func<ResourceListProvider> m_fnGetSelectedResources;
        private readonly Action<ResourceListProvider> m_fnSetSelectedResources;
        private readonly Func<IEnumerable<string>> m_fnGetResourceIds;

        #endregion
    }
}
