/*
 * Builds the lists of resource providers that make up a sectioned resource list, with one shared
 * separator instance per section heading. Collection infos are filtered, then grouped by kind into
 * plain collections, tag and rating collections, and series bundles. Each non-empty group goes
 * into the caller's list after its separator and in title order. Groups are always appended in
 * that fixed order: collections, then tags and ratings, then series. A separate helper turns a set
 * of data types into one multi-resource provider built from the preferred resource for each
 * versified type.
 */
using Sytato.Globalization;
using System.Collections.Generic;
using System.Linq;
using Sytato.Localization;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility.Threading;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.ViewModels.ResourceList
{
	public static class ResourceListProviderUtility
	{
		#region Separators

		/// <summary>
		/// Each separator is a single shared static instance whose title is a localized string.
		/// Separators compare equal by title, so two separators with the same localized text count
		/// as the same entry.
		/// </summary>
		public static readonly ResourceListSeparatorProvider AllBiblesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderAllBibles);

		public static readonly ResourceListSeparatorProvider AllMorphBiblesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderAllMorphBibles);

		public static readonly ResourceListSeparatorProvider AllMorphResourcesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderAllMorphResources);

		public static readonly ResourceListSeparatorProvider AllVersifiedResourcesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderAllVersifiedResources);

		public static readonly ResourceListSeparatorProvider CollectionsSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderCollections);

		public static readonly ResourceListSeparatorProvider FragmentsSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderFragments);

		public static readonly ResourceListSeparatorProvider OpenBiblesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderOpenBibles);

		public static readonly ResourceListSeparatorProvider OpenResourcesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderOpenResources);
 
		public static readonly ResourceListSeparatorProvider RecentSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderRecent);

		public static readonly ResourceListSeparatorProvider SeriesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderSeries);

		public static readonly ResourceListSeparatorProvider TagsAndRatingsSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderTagsAndRatings);

		public static readonly ResourceListSeparatorProvider TopBiblesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderTopBibles);

		public static readonly ResourceListSeparatorProvider TopResourcesSeparator = new ResourceListSeparatorProvider(OurResources.ResourceListSeparatorProviderTopResources);
		
		#endregion Separators

		#region Methods

		/// <summary>
		/// Asks the key-link manager for the single top preferred resource (ResultLimit = 1) of
		/// each versified data type and skips every non-versified type. If two types prefer the
		/// same resource, Distinct keeps its ID once, at its first position. When no resources are
		/// found, the result is still a multiple provider, built over an empty list.
		/// </summary>
		public static ResourceListProvider GetResourceListProviderFromDataTypes(KeyLinkManager keyLinkManager, LibraryCatalog libraryCatalog, IEnumerable<DataType> dataTypes, IWorkState state)
		{
			var l = new List<KeyLinkPrioritizedResourceId>();
			foreach (var t in dataTypes.Where(x => x.IsVersified))
				l.AddRange(keyLinkManager.GetPreferredResourcesForDataType(AsyncWorkItem.Current, new KeyLinkPriorityQuery(t) { ResultLimit = 1 }));

			// Return a multi-provider for the results
			var provider = l.Count > 0 ?
				new ResourceListMultipleProvider(libraryCatalog, l.Select(x => x.ResourceId).Distinct()) :
				new ResourceListMultipleProvider(libraryCatalog, new List<string>());

			return provider;
		}

		public static void AppendCollections(List< ResourceListProvider> listProviders, ResourceCollectionManager collectionManager, LibraryCatalog catalog, string strResourceType, System.Func<ResourceCollectionInfo, bool> fnCollectionFilter, IWorkState state)
		{
			// Applies the caller's filter lazily, stops enumeration early once the work state is
			// canceled, and materializes the result before the cancellation check below, so a
			// canceled call appends nothing to the list.
			System.Collections.ObjectModel.ReadOnlyCollection<ResourceCollectionInfo> infos =
				collectionManager.GetResourceCollections().Where(fnCollectionFilter).UntilCanceled(state).ToList().AsReadOnly();
			if (state.Canceled)
				return;

			AppendCollections(listProviders, infos, catalog, strResourceType);
		}

		public static void AppendCollections(List<ResourceListProvider> listProviders,
			IEnumerable<ResourceCollectionInfo> seqCollections, LibraryCatalog catalog)
		{
			// A null resource type is passed through to every collection provider built from these
			// infos.
			AppendCollections(listProviders, seqCollections, catalog, null);
		}

		/// <summary>
		/// Fills three local buckets first and writes to listProviders only afterwards, so a
		/// separator is added only when its group turns out to be non-empty.
		/// </summary>
		static void AppendCollections(List<ResourceListProvider> listProviders,
			IEnumerable<ResourceCollectionInfo> seqCollections, LibraryCatalog catalog, string strResourceType)
		{
			var collections = new List<ResourceListProvider>();
			var collectionsOfCollections = new List<ResourceListProvider>();
			var seriesBundlesCollections = new List<ResourceListProvider>();

			foreach (var info in seqCollections)
			{
				// The switch has no default case, so collection kinds other than the four listed
				// produce no provider and are dropped.
				switch (info.Kind)
				{
					case ResourceCollectionKind.Collection:
						collections.Add(new ResourceListCollectionProvider(info, catalog, strResourceType));
						break;
					case ResourceCollectionKind.TagCollection:
					case ResourceCollectionKind.RatingCollection:
						collectionsOfCollections.Add(new ResourceListCollectionProvider(info, catalog, strResourceType));
						break;
					case ResourceCollectionKind.SeriesBundle:
						seriesBundlesCollections.Add(new ResourceListCollectionProvider(info, catalog, strResourceType));
						break;
				}
			}

			if (collections.Count != 0)
			{
				listProviders.Add(CollectionsSeparator);
				// Titles are sorted case-insensitively under the current culture. For example,
				// "beta" and "Alpha" come out as Alpha, beta.
				listProviders.AddRange(collections.OrderBy(x => x.Title, Culture.Current.StringComparerIgnoreCase));
			}

			if (collectionsOfCollections.Count != 0)
			{
				listProviders.Add(TagsAndRatingsSeparator);
				listProviders.AddRange(collectionsOfCollections.OrderBy(x => x.Title, Culture.Current.StringComparerIgnoreCase));
			}

			if (seriesBundlesCollections.Count != 0)
			{
				listProviders.Add(SeriesSeparator);
				// Series are ordered by a sort title built for the current language rather than by
				// the raw title, still compared case-insensitively under the current culture.
				listProviders.AddRange(seriesBundlesCollections.OrderBy(x => SortTitleUtility.CreateSortTitle(x.Title, Culture.Current.LanguageName), Culture.Current.StringComparerIgnoreCase));
			}
		}
		#endregion Methods
	}
}
