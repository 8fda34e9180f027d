/*
 * Builds the list of Bible resources offered for a reverse interlinear choice, and sends the
 * selection to storage held by the caller. The constructor stores a manager, an optional language,
 * a catalog and a getter/setter delegate pair. InitialSelectedItem reads through the getter, and
 * Select writes through the setter. GenerateResourceListProvidersCore first raises the change for
 * the initial item. It then gathers the associated resources, keeps those whose data type is a
 * Bible, and returns them sorted, after a default entry and a separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public class ReverseInterlinearResourceListProviderSelectorViewModel : FilteredResourceListProviderSelectorViewModel
    {
        /// <summary>
        /// The selected item is not stored in this class; these two delegates read and write it
        /// wherever the owner keeps it.
        /// </summary>
        private readonly Func<ResourceListProvider> m_fnGetSelectedItem;
        private readonly Action<ResourceListProvider> m_fnSetSelectedItem;

        private readonly LanguageName? m_language;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly ReverseInterlinearManager m_resourceReverseInterlinearManager;

        public ReverseInterlinearResourceListProviderSelectorViewModel(
            ReverseInterlinearManager reverseInterlinearManager,
            LanguageName? language, 
            LibraryCatalog libraryCatalog,
            Func<ResourceListProvider> fnGetSelectedItem,
            Action<ResourceListProvider> fnSetSelectedItem)
        {
            m_resourceReverseInterlinearManager = reverseInterlinearManager;
            m_language = language;
            m_libraryCatalog = libraryCatalog;
            m_fnGetSelectedItem = fnGetSelectedItem;
            m_fnSetSelectedItem = fnSetSelectedItem;
        }

        public bool HideOpenProvider { get; set; }

        public override ResourceListProvider InitialSelectedItem
        {
            get
            {
                VerifyAccess();
                // The getter is called on every read, so the value follows whatever the owner
                // currently holds.
                return m_fnGetSelectedItem.Invoke();
            }
        }

        public override ResourceListProvider GetBestMatching(ResourceListProvider provider)
        {
            // Only single-resource providers count as a match; the default entry, separators and
            // any other provider type give null.
            ResourceListProvider bestMatching = null;
            if (provider is ResourceListSingleProvider)
            {
                bestMatching = provider;
            }
            return bestMatching;
        }

        protected override IEnumerable<AsyncAction> GenerateResourceListProvidersCore(
            ResourceListProviderSelectorViewModel model)
        {
            yield return AsyncActions.SwitchToSyncContext;

            // The change notification is raised before the switch to the thread pool step.
            RaisePropertyChanged(InitialSelectedItemProperty);

            yield return AsyncActions.SwitchToThreadPool;

            var reverseInterlinearManager = m_resourceReverseInterlinearManager;
            var language = m_language;
            var libraryCatalog = m_libraryCatalog;

            IEnumerable<string> reverseInterlinears;
            if (language.HasValue)
            {
                reverseInterlinears = reverseInterlinearManager.GetAssociatedResourceForReverseInterlinearLanguage(language.Value);
            }
            else
            {
                // With no language, each reverse interlinear maps to its associated resource, and
                // Distinct drops repeats when several map to the same one.
                reverseInterlinears = reverseInterlinearManager.GetAllReverseInterlinears().Select(x => reverseInterlinearManager.GetAssociatedResourceForReverseInterlinear(x)).Distinct();
            }
            yield return AsyncActions.AllowCancel;
            
            var sortedResourceInfosList = new List<ResourceListProvider>();
            sortedResourceInfosList.Add(
                new ResourceListDefaultProvider(OurResources.DefaultBibleForTranslation));
            sortedResourceInfosList.Add(new ResourceListSeparatorProvider(" "));
            // Resources whose associated data type is not BibleDataType are dropped, and the rest
            // are ordered by AbbreviatedTitle after the two fixed leading entries.
            sortedResourceInfosList.AddRange(libraryCatalog.GetResourceInfos(
                reverseInterlinears.Where(x => reverseInterlinearManager.GetAssociatedReverseInterlinearResourceDataType(x) is BibleDataType),
                ResourceListSingleProvider.RequiredFields)
                .OrderBy(x => x.AbbreviatedTitle)
                .Select(x => (ResourceListProvider) new ResourceListSingleProvider(x)));

            yield return AsyncActions.Return(sortedResourceInfosList.AsReadOnly());
        }

        protected override void Select(ResourceListProvider provider)
        {
            // The setter is invoked only when CanSelect accepts the provider; otherwise the call
            // does nothing.
            if (CanSelect(provider))
            {
                m_fnSetSelectedItem.Invoke(provider);
            }
        }
    }
}
