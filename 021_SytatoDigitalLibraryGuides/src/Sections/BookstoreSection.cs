/*
 * Fetches bookstore products for unowned resources linked to a Bible reference, sermon theme or
 * topic, and shows them in an observable list one page of five at a time. DoWork reads the
 * section's state on the dispatcher thread, moves to the thread pool to build a query and fetch up
 * to twenty products with their images, then returns to the dispatcher to sort them into priority
 * and additional caches. Only the first fetch fills the visible list. After that, FindMore moves
 * cached products into view and starts another fetch when the caches run low. Clear resets the
 * caches, counters and UI flags together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Bookstore;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class BookstoreSection : GuideSection
	{
		private const string c_sectionName = "Bookstore";
		/// <summary>
		/// Limit for each bookstore request; at five per page, one request can fill up to four
		/// pages.
		/// </summary>
		private const int c_itemsPerRequest = 20;
		/// <summary>
		/// Page size: the first fetch and each FindMore call each add up to this many products to
		/// the visible list.
		/// </summary>
		private const int c_itemDisplayCount = 5;
		/// <summary>
		/// Holds the name of ShouldShowExternalMoreLink, set in the static constructor, so
		/// ExternalSearchUri can raise a change for that computed property.
		/// </summary>
		public static string ShouldShowExternalMoreLinkProperty;

		public BookstoreSection(IGuideServices services)
		{
			m_services = services;
			m_products = ObservableCollectionUtility.Create<BookstoreProductViewModel>();
			// Callers see additions through Products, but only the section can change the
			// underlying collection.
			m_readOnlyProducts = new ReadOnlyObservableCollection<BookstoreProductViewModel>(m_products);
			m_cachedPriorityProducts = new List<BookstoreProductViewModel>();
			m_cachedAdditionalProducts = new List<BookstoreProductViewModel>();
			// Captured once at construction; DoWork uses it to decide which unowned resources
			// count as priority products.
			m_language = new LanguageName(CultureInfo.CurrentCulture.Name);
		}

		public override string Name
		{
			get { return c_sectionName; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelBookstoreSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelBookstoreSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelBookstoreSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public override bool AcceptsNotes
		{
			get { return false; }
		}

		public ReadOnlyObservableCollection<BookstoreProductViewModel> Products
		{
			get { return m_readOnlyProducts; }
		}

		public bool ShouldShowExternalMoreLink
		{
			// True only for keys that carry a Bible reference and only after a search URI was
			// found; when true, DoWork sets CanContinue to false, so the external link replaces
			// in-panel paging.
			get { return GuideKeyShouldCreateReferenceQuery(Key) && (ExternalSearchUri != null); }
		}

		public void OpenExternalMoreLink()
		{
			if (m_externalSearchUri != null)
				HyperlinkUtility.LaunchDefaultBrowser(m_externalSearchUri);
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme || kind == GuideKeyKind.Topic;
		}

		protected override void OnAttachedCore()
		{
			base.OnAttachedCore();
			// Only the visible list is emptied here; the caches and counters keep their values
			// until Clear runs.
			m_products.Clear();
		}

		protected override GuideSection OnCopy()
		{
			// The copy shares the services but starts with empty caches and no products.
			return new BookstoreSection(m_services);
		}

		/// <summary>
		/// DoWork calls this when it has nothing to query, so a key with no unowned resources
		/// leaves the section empty.
		/// </summary>
		protected override void Clear()
		{
			m_cachedPriorityProducts.Clear();
			m_cachedAdditionalProducts.Clear();
			m_displayedProductCount = 0;
			m_products.Clear();
			CanContinue = false;
			HasContent = false;
			ExternalSearchUri = null;
			m_totalResultCount = 0;
			Subtitle = null;
		}

		protected override void FindMore()
		{
			// The count moves forward a page before the checks. For example, with a total of 12
			// and 10 displayed, the count becomes 15, which is at least 12, so the rest of the
			// priority cache is shown and the count is clamped back to 12.
			m_displayedProductCount += c_itemDisplayCount;
			//if the number of 'priority' products is smaller than a page length make up the difference with additional products
			if (m_cachedPriorityProducts.Count < c_itemDisplayCount)
			{
				m_cachedPriorityProducts.AddRange(m_cachedAdditionalProducts);
				m_cachedAdditionalProducts.Clear();
			}
			if (m_displayedProductCount >= m_totalResultCount)
			{
				//if the number of displayed products is the same as the total result count
				//we should move everything from the cached priority products to the products
				m_products.AddRange(m_cachedPriorityProducts);
				m_cachedPriorityProducts.Clear();
				//clobber the display count in case our assets are bad and we have more displayed than found
				m_displayedProductCount = m_totalResultCount;
				CanContinue = false;
			}
			else
			{
				// Example: total 40, displayed count now 10, priority cache 7. Five move into
				// view, and the two left over trigger the check below.
				DisplayPriorityProductsFromCache();
				if (m_cachedPriorityProducts.Count <= c_itemDisplayCount)
				{
					// Counts every product already fetched, which is the same sum DoWork uses as
					// the offset for its next request.
					var productsFound = m_displayedProductCount + m_cachedPriorityProducts.Count + m_cachedAdditionalProducts.Count;
					if (productsFound == m_totalResultCount && m_cachedAdditionalProducts.Count > 0)
					{
						//if we've found all the products and the cache doesn't have any full pages in it fill in the remaining space with the non-prioritized products
						m_cachedPriorityProducts.AddRange(m_cachedAdditionalProducts);
						m_cachedAdditionalProducts.Clear();
					}
					else if (productsFound != m_totalResultCount)
					{
						//if we need more products start another request for more
						if (!IsWorking)
							DispatcherAsyncWorker.Start(Parent.WorkGroup, DoWork(this));
					}
				}
			}
		}

		private void DisplayPriorityProductsFromCache()
		{
			//choose the smaller of the next pages amount or what remains in the cache
			var itemsToDisplay = m_cachedPriorityProducts.Count - c_itemDisplayCount >= 0 ? c_itemDisplayCount : m_cachedPriorityProducts.Count;
			m_products.AddRange(m_cachedPriorityProducts.Take(itemsToDisplay));
			m_cachedPriorityProducts.RemoveRange(0, itemsToDisplay);
		}

		public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog,
		                                          ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
		{
			// The section is offered only while the app is working online.
			return m_services.WorkingOnline;
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		private Uri ExternalSearchUri
		{
			get { return m_externalSearchUri; }
			set
			{
				// VerifyAccess ties the setter to the dispatcher thread, which is why DoWork
				// switches back to the sync context before assigning it.
				VerifyAccess();
				m_externalSearchUri = value;
				RaisePropertyChanged(ShouldShowExternalMoreLinkProperty);
			}
		}

		private static IEnumerable<AsyncAction> DoWork(BookstoreSection section)
		{
			// The section's fields are read on the dispatcher thread before the work moves to the
			// thread pool.
			yield return AsyncActions.SwitchToSyncContext;
			var bsAppServices = section.m_services.BookstoreApplicationServices;
			var bsClient = bsAppServices.BookstoreClient;
			var resourceLists = section.m_services.ResourceLists;
			var catalog = section.m_services.LibraryCatalog;
			var currentKey = section.Key;
			var langName = section.m_language;
			var isReferenceQuery = GuideKeyShouldCreateReferenceQuery(currentKey);
			// The offset skips everything already fetched. With 5 displayed and 15 cached, the
			// next request starts at product 20.
			var searchOffset = section.m_displayedProductCount + section.m_cachedPriorityProducts.Count +
			                   section.m_cachedAdditionalProducts.Count;
			// The StartWorking scope covers the rest of the enumeration, including the final
			// updates on the sync context.
			using (section.StartWorking())
			{
				yield return AsyncActions.SwitchToThreadPool;
				ReadOnlyCollection<string> unownedResourceIds = null;
				Uri externalSearchUri = null;
				BookstoreQuery query = null;
				if (isReferenceQuery)
				{
					unownedResourceIds = bsAppServices.GetUnownedResourceIdsForReference(currentKey.Reference, langName, AsyncWorkItem.Current);
					// For any language other than US English, the US English unowned IDs are added
					// to the query. Only the current-language IDs stay in unownedResourceIds, so
					// only those products become priority products.
					var unownedResources =
						unownedResourceIds.Concat(langName == Culture.EnglishUS.LanguageName
						                          	? ListUtility.CreateReadOnlyCollection<string>()
						                          	: bsAppServices.GetUnownedResourceIdsForReference(currentKey.Reference,
						                          	                                                  Culture.EnglishUS.
						                          	                                                  	LanguageName,
						                          	                                                  AsyncWorkItem.Current)).
							ToList();
					if (unownedResources.Count > 0)
					{
						//only external querys need this because you don't have the connection to a given resource in the app
						externalSearchUri = GetProductsSearchUri(currentKey.Reference, bsClient);
						query = BookstoreQuery.Create(unownedResources);
					}
				}
				else
				{
					// Topic and preaching-theme keys get their IDs from local resources. The
					// language-matching IDs are placed first, then the others, with duplicates
					// removed.
					var unownedResources = GetUnownedResourceIds(currentKey, catalog, resourceLists).ToList();
					if (unownedResources.Count > 0)
					{
						unownedResourceIds = bsAppServices.FilterResourcesForLanguageName(unownedResources.ToReadOnlyCollection(),
						                                                                    langName);
						unownedResources = unownedResourceIds.Concat(unownedResources.Except(unownedResourceIds)).Distinct().ToList();
						query = BookstoreQuery.Create(unownedResources);
					}
				}
				yield return AsyncActions.AllowCancel;
				if (query != null && !EnumerableUtility.IsNullOrEmpty(query.ProductTokens))
				{
					query.Offset = searchOffset;
					query.Limit = c_itemsPerRequest;
					Uri searchUri;
					int totalResults;
					var results = bsClient.GetProducts(query, out searchUri, out totalResults);
					//this only makes sense for connected searches, but in that case return the searchUri from the client
					if (!isReferenceQuery)
						externalSearchUri = searchUri;
					// Only products with an add-to-cart or quick-buy URI are kept. totalResults
					// still comes from the client, so the counters can exceed what reaches the
					// caches, and FindMore clamps its count for that reason.
					var resultsToRetain = results.Where(x => x.AddToCartUri != null || x.QuickBuyUri != null);
					// The images are created on the thread pool, so the view models built later on
					// the dispatcher already have them.
					var imagesMap = resultsToRetain.Select(
						x =>
						new
							{
								product = x,
								image = BookstoreProductViewModel.CreateProductImage(bsAppServices.HttpWebRequestFactory,
								                                                     x.ImageUri,
								                                                     AsyncWorkItem.Current)
							}).UntilCanceled().ToList();
					yield return AsyncActions.SwitchToSyncContext;
					foreach (var x in imagesMap)
					{
						// Products from the language-matched unowned resources are shown first;
						// all others wait in the additional cache.
						if (unownedResourceIds.Contains(x.product.SourceResourceId))
							section.m_cachedPriorityProducts.Add(new BookstoreProductViewModel(x.product, bsAppServices, x.image));
						else
							section.m_cachedAdditionalProducts.Add(new BookstoreProductViewModel(x.product, bsAppServices, x.image));
					}
					//if the number of 'priority' products is smaller than a page length make up the difference with additional products
					if (section.m_cachedPriorityProducts.Count < c_itemDisplayCount)
					{
						section.m_cachedPriorityProducts.AddRange(section.m_cachedAdditionalProducts);
						section.m_cachedAdditionalProducts.Clear();
					}
					// HasContent depends on the client's total, not on how many products survived
					// the buy-URI filter.
					section.HasContent = totalResults > 0;
					// Only the first fetch sets the visible list and the paging state; later
					// fetches only refill the caches.
					if (section.m_displayedProductCount == 0)
					{
						if (section.HasContent)
						{
							//core display logic
							//all initial collection values that control the UI should be set at once, since they are collection properties.
							section.ExternalSearchUri = externalSearchUri;
							section.m_totalResultCount = totalResults;
							section.m_displayedProductCount = c_itemDisplayCount;
							section.m_products.AddRange(section.m_cachedPriorityProducts.Take(c_itemDisplayCount));
							if (section.m_cachedPriorityProducts.Count > c_itemDisplayCount)
								section.m_cachedPriorityProducts.RemoveRange(0, c_itemDisplayCount);
							else
								section.m_cachedPriorityProducts.Clear();
							// Shows a result count only for non-reference queries. Reference
							// queries rely on the external link instead.
							section.Subtitle = totalResults <= 0 || isReferenceQuery
							                   	? null
							                   	: string.Format(totalResults == 1
							                   	                	? OurResources.GuidePanelBookstoreSectionSingleResultSummaryFormat
							                   	                	: OurResources.GuidePanelBookstoreSectionMultipleResultsSummaryFormat,
							                   	                totalResults);
							// Example: a topic with 12 results and no external link allows paging,
							// while a Bible reference with a search URI does not.
							section.CanContinue = !section.ShouldShowExternalMoreLink && totalResults > c_itemDisplayCount;
						}
					}
				}
				else
				{
					yield return AsyncActions.SwitchToSyncContext;
					// Reached when there are no unowned resources or the query has no product
					// tokens.
					section.Clear();
				}
			}
		}

		private static bool GuideKeyShouldCreateReferenceQuery(GuideKey key)
		{
			return GuideKeyUtility.HasBibleReference(key);
		}

		/// <summary>
		/// Asks for a single product only to get the client's search URI for the reference; the
		/// product itself is discarded.
		/// </summary>
		private static Uri GetProductsSearchUri(DataTypeReference reference, BookstoreClient bookstoreClient)
		{
			var query = BookstoreQuery.Create(reference);
			query.Offset = 0;
			query.Limit = 1;
			int totalCount;
			Uri externalSearchUri;
			bookstoreClient.GetProducts(query, out externalSearchUri, out totalCount);
			return externalSearchUri;
		}

		/// <summary>
		/// Returns the IDs of resources tied to a topic concept or preaching theme that the library
		/// catalog does not list. Other kinds, or a missing vocabulary or themes resource, give an
		/// empty collection.
		/// </summary>
		private static ReadOnlyCollection<string> GetUnownedResourceIds(GuideKey key, LibraryCatalog libraryCatalog, ResourceLists resourceLists)
		{
			IEnumerable<string> unownedResourceTokens = null;
			if (key.Kind == GuideKeyKind.Topic)
			{
				LorvinixControlledVocabularyResource resource = resourceLists.OpenControlledVocabulary();
				// A topic key's reference is expected to be a knowledgebase reference; any other
				// type throws here.
				BibleKnowledgebaseReference topicReference = (BibleKnowledgebaseReference) key.Reference;
				if (resource != null && topicReference != null)
				{
					Concept concept = resource.GetConcept(topicReference.Value);
					// Duplicates are dropped before each resource ID is checked against the
					// catalog.
					unownedResourceTokens = from x in concept.Resources.DistinctBy(x => x.ResourceId)
					                        where !libraryCatalog.GetResourceInfo(x.ResourceId, ResourceFieldSet.ResourceId).HasValue
					                        select x.ResourceId;
				}
			}
			else if (key.Kind == GuideKeyKind.SermonTheme && ((SermonThemeGuideKey) key).IsPreachingTheme)
			{
				PreachingThemesResource resource = resourceLists.OpenPreachingThemes();
				if (resource != null)
				{
					BibleKnowledgebaseReference themeReference = (BibleKnowledgebaseReference) key.Reference;
					PreachingTheme theme = resource.GetThemeByReference(themeReference);
					IEnumerable<RelatedResource> resourcesForKey = resource.GetResourcesForTheme(theme).DistinctBy(x => x.ResourceId);
					unownedResourceTokens = from x in resourcesForKey
					                        where !libraryCatalog.GetResourceInfo(x.ResourceId, ResourceFieldSet.ResourceId).HasValue
					                        select x.ResourceId;
				}
			}
			return unownedResourceTokens == null
			       	? ListUtility.CreateReadOnlyCollection<string>()
			       	: unownedResourceTokens.ToReadOnlyCollection();
		}

		private readonly IGuideServices m_services;
		private readonly LanguageName m_language;
		private readonly ObservableCollection<BookstoreProductViewModel> m_products;
		private readonly ReadOnlyObservableCollection<BookstoreProductViewModel> m_readOnlyProducts;
		private readonly List<BookstoreProductViewModel> m_cachedPriorityProducts;
		private readonly List<BookstoreProductViewModel> m_cachedAdditionalProducts;
		/// <summary>
		/// Backs ExternalSearchUri and is opened by OpenExternalMoreLink.
		/// </summary>
		private Uri m_externalSearchUri;
		/// <summary>
		/// Total reported by the client on the first fetch; FindMore compares against it to decide
		/// when paging ends.
		/// </summary>
		private int m_totalResultCount;
		/// <summary>
		/// Number of products counted as shown; zero marks that the first fetch has not filled the
		/// list yet.
		/// </summary>
		private int m_displayedProductCount;
		static BookstoreSection()
		{
			// Taking the name from an expression keeps the string in step with the property's
			// actual name.
			ShouldShowExternalMoreLinkProperty = ExpressionUtility.GetPropertyName((BookstoreSection x) => x.ShouldShowExternalMoreLink);
		}
	}
}
