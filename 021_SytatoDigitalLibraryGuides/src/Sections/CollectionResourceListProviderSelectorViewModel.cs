/*
 * Builds the choices for a collection selector: a predefined "all" entry first, then one provider
 * per resource collection, ordered by collection kind and then by sort title. The initial
 * selection is read through a caller-supplied delegate. Selecting a provider reports the matching
 * collection info back through a second delegate, or null for the "all" entry. List generation
 * runs as a sequence of async actions: it raises the property change on the sync context, then
 * queries and sorts the collections on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
   //
   // ViewModel for resource list
   //
   [ObjectiveCVisible]
   public class CollectionResourceListProviderSelectorViewModel : FilteredResourceListProviderSelectorViewModel
   {
      public CollectionResourceListProviderSelectorViewModel(
         ResourceCollectionManager resourceCollectionManager,
         LibraryCatalog libraryCatalog,
         Func<ResourceListProvider> fnGetSelectedResources,
         Action<ResourceCollectionInfo> fnSetCollectionInfo,
         string strAllProviderTitle)
      {
         m_resourceCollectionManager = resourceCollectionManager;
         m_libraryCatalog = libraryCatalog;
         m_fnGetSelectedResources = fnGetSelectedResources;
         m_fnSetCollectionInfo = fnSetCollectionInfo;
         m_strAllProviderTitle = strAllProviderTitle;
      }

      public override ResourceListProvider InitialSelectedItem
      {
         get { return m_fnGetSelectedResources(); }
      }

      /// <summary>
      /// Returns the argument unchanged, so every provider is treated as its own best match.
      /// </summary>
      public override ResourceListProvider GetBestMatching(ResourceListProvider provider)
      {
         return provider;
      }

      protected override List<ResourceListProvider> GetPredefinedResourceListProvidersCore()
      {
         return new List<ResourceListProvider>
         {
            new ResourceListAllProvider(m_strAllProviderTitle)
         };
      }

      protected override IEnumerable<AsyncAction> GenerateResourceListProvidersCore(ResourceListProviderSelectorViewModel model)
      {
         var resourceCollectionManager = m_resourceCollectionManager;
         var libraryCatalog = m_libraryCatalog;

         // The change notice for the initial item is raised on the sync context, before the work
         // moves off that thread.
         yield return AsyncActions.SwitchToSyncContext;
         RaisePropertyChanged(InitialSelectedItemProperty);

         // The predefined list is created first, so the "all" entry always stays at index 0, ahead
         // of the appended collections.
         var resourceListProviders = GetPredefinedResourceListProvidersCore();

         yield return AsyncActions.SwitchToThreadPool;
         // Kind rank is compared before title. For example, a saved search titled "Zeta" (rank 0)
         // sorts ahead of a folder titled "Alpha" (rank 1).
         resourceListProviders.AddRange(
            resourceCollectionManager.GetResourceCollections()
               .OrderBy(info => GetResourceCollectionKindSortOrder(info.Kind))
               .ThenBy(info => SortTitleUtility.CreateSortTitle(info.Title, Culture.Current.LanguageName), StringComparer.CurrentCultureIgnoreCase)
               .Select(info => (ResourceListProvider) new ResourceListCollectionProvider(info, libraryCatalog)));
         // The result is handed back as a read-only wrapper over the built list.
         yield return AsyncActions.Return(resourceListProviders.AsReadOnly());
      }

      protected override void Select(ResourceListProvider provider)
      {
         // Only collection providers are looked up by their collection name. Any other provider,
         // such as the "all" entry, clears the info by passing null.
         m_fnSetCollectionInfo(
            provider is ResourceListCollectionProvider
               ? m_resourceCollectionManager.GetResourceCollection(((ResourceListCollectionProvider)provider).CollectionName, false)
               : null);
      }

      private static int GetResourceCollectionKindSortOrder(ResourceCollectionKind kind)
      {
         // These are fixed ranks for the ordering. An unlisted kind throws here, which aborts the
         // whole sort in the list generation.
         switch (kind)
         {
            case ResourceCollectionKind.SavedSearch: return 0;
            case ResourceCollectionKind.Folder:      return 1;
            case ResourceCollectionKind.User:        return 2;
            case ResourceCollectionKind.System:      return 3;
            case ResourceCollectionKind.Online:      return 4;

            default:
               throw new ArgumentOutOfRangeException("kind");
         }
      }

      private readonly ResourceCollectionManager       m_resourceCollectionManager;
      private readonly LibraryCatalog                  m_libraryCatalog;
      private readonly Func<ResourceListProvider>      m_fnGetSelectedResources;
      private readonly Action<ResourceCollectionInfo>  m_fnSetCollectionInfo;
      private readonly string                          m_strAllProviderTitle;
   }
}
