/*
 * Builds a guide section that lists resource links for a topic or sermon-theme key, optionally
 * narrowed to one chosen resource collection. OnStartingWork clears the links and cache, then
 * OnStartWork runs the DoWork iterator. DoWork gathers key-link milestones, searches the library
 * index and then the personal book index, and drops search hits that overlap a milestone. It shows
 * the first page and caches the rest for FindMore. The chosen collection is saved under
 * "additional-data", and changing it while settings are open can trigger a refresh. Subclasses
 * extend loading, saving, collection changes and resource ids through the virtual Core hooks and
 * GetResourceIds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisibleAttribute]
    public abstract class CollectionsSectionBase : GuideSection
    {
        #region Constants

        /// <summary>
        /// Page size: DoWork shows the first 10 links, and each FindMore call moves the next 10
        /// from the cache.
        /// </summary>
        private const int c_nMaxDisplayedResults = 10;
        /// <summary>
        /// Cap on key-link and search results. It is also a shared budget: if the library index
        /// returns 940 hits, the personal book index is asked for only 60.
        /// </summary>
        private const int c_nTotalMaxResults = 1000;

        #endregion

        #region Static Fields

        /// <summary>
        /// Name raised by SetCollection whenever the selected collection changes, so bindings
        /// reread SelectedCollectionTitle.
        /// </summary>
        public static readonly string SelectedCollectionTitleProperty = ExpressionUtility.GetPropertyName((CollectionsSection x) => x.SelectedCollectionTitle);
        public static readonly string ResourceLinkCollectionProperty = ExpressionUtility.GetPropertyName((CollectionsSectionBase s) => s.ResourceLinkCollection);

        #endregion

        #region Instance Fields

        private readonly ResourceManager m_resourceManager;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly LibraryIndex m_libraryIndex;
        private readonly LibraryIndex m_personalBookIndex;
        private readonly ResourceCollectionManager m_resourceCollectionManager;
        private readonly CollectionResourceListProviderSelectorViewModel m_collectionSelector;
        private readonly ResourceLists m_resourceLists;
        private readonly KeyLinkManager m_keyLinkManager;
        private ResourceLinkCollection m_articleLinkCollection;
        /// <summary>
        /// Links found but not yet shown, handed out by FindMore. It starts as an empty list rather
        /// than null, so Take and Skip in FindMore always have a list to work on.
        /// </summary>
        private ReadOnlyCollection<ResourceLink> m_collCachedResults;
        /// <summary>
        /// Selected collection; null means all resources, and GetResourceIds then returns null so
        /// searches are not limited.
        /// </summary>
        private ResourceCollectionInfo m_collectionInfo;

        /// <summary>
        /// Created in OnSettingsOpen and disposed in OnSettingsClose.
        /// </summary>
        private Scope m_scopeRefreshSettings = null;

        #endregion

        #region Constructors and Destructors

        protected CollectionsSectionBase(ResourceManager resourceManager, LibraryCatalog libraryCatalog,
                                         LibraryIndex libraryIndex, LibraryIndex personalBookIndex,
                                         ResourceCollectionManager resourceCollectionManager, ResourceLists resourceLists,
                                         KeyLinkManager keyLinkManager)
        {
            if (resourceManager == null) throw new ArgumentNullException("resourceManager");
            if (libraryCatalog == null) throw new ArgumentNullException("libraryCatalog");
            if (libraryIndex == null) throw new ArgumentNullException("libraryIndex");
            if (personalBookIndex == null) throw new ArgumentNullException("personalBookIndex");
            if (resourceCollectionManager == null) throw new ArgumentNullException("resourceCollectionManager");
            if (resourceLists == null) throw new ArgumentNullException("resourceLists");
            if (keyLinkManager == null) throw new ArgumentNullException("keyLinkManager");

            m_resourceManager = resourceManager;
            m_libraryCatalog = libraryCatalog;
            m_libraryIndex = libraryIndex;
            m_personalBookIndex = personalBookIndex;
            m_resourceLists = resourceLists;

            m_keyLinkManager = keyLinkManager;

            m_collCachedResults = new List<ResourceLink>().AsReadOnly();

            m_resourceCollectionManager = resourceCollectionManager;
            // The selector reads the current choice through GetSelectedResources and applies a new
            // one through the one-argument SetCollection, so a choice made in the selector marks
            // the section as needing saving.
            m_collectionSelector = new CollectionResourceListProviderSelectorViewModel(resourceCollectionManager,
                                                                                       libraryCatalog,
                                                                                       GetSelectedResources, SetCollection,
                                                                                       OurResources.
                                                                                           CollectionsSelectorAllResources);
        }

        #endregion

        #region ISettingsModel Members

        public override string SettingsName
        {
            get
            {
                if (Collection != null)
                {
                    // Adds the collection id to the settings name, e.g. "{Name}:{BestId}", so each
                    // collection choice keys its own settings while "all resources" uses Name
                    // alone.
                    return StringUtility.FormatInvariant("{0}:{1}", Name, Collection.BestId);
                }
                else
                {
                    return Name;
                }
            }
        }

        #endregion

        public sealed override int Version => 1;

        public override bool HasSettings => true;

        #region Public Properties

        public ResourceLinkCollection ResourceLinkCollection
        {
            get
            {
                return m_articleLinkCollection;
            }
            private set
            {
                SetPropertyField(ResourceLinkCollectionProperty, value, ref m_articleLinkCollection);
            }
        }

        public CollectionResourceListProviderSelectorViewModel CollectionSelector => m_collectionSelector;

        public string SelectedCollectionTitle
        {
            get 
            {
                // Must be read on the section's owning thread.
                VerifyAccess();
                if (m_collectionInfo != null)
                {
                    return m_collectionInfo.Title;
                }
                else
                {
                    // With no collection chosen, the title is the same all-resources label the
                    // selector uses.
                    return OurResources.CollectionsSelectorAllResources;
                }
            }
        }

        #endregion

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            // Sermon-theme keys are further limited by OnSupportsKey below.
            return kind == GuideKeyKind.Topic || kind == GuideKeyKind.SermonTheme;
        }

        protected override bool OnSupportsKey(SermonThemeGuideKey key)
        {
            return key.IsBibleReferenceTheme;
        }

        #region Protected Properties

        protected ResourceManager ResourceManager => m_resourceManager;

        protected LibraryCatalog LibraryCatalog => m_libraryCatalog;

        protected LibraryIndex LibraryIndex => m_libraryIndex;

        protected LibraryIndex PersonalBookIndex => m_personalBookIndex;

        protected ResourceCollectionManager ResourceCollectionManager => m_resourceCollectionManager;

        protected ResourceCollectionInfo Collection => m_collectionInfo;

        protected ResourceLists ResourceLists => m_resourceLists;

        protected KeyLinkManager KeyLinkManager => m_keyLinkManager;

        #endregion

        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            // Export order is: heading, then each link, then notes when present.
            List<RichTextElement> rtDic = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            // Only links already in ResourceLinkCollection are exported; cached links not yet
            // revealed by FindMore are left out.
            foreach (ResourceLink link in ResourceLinkCollection.Items)
            {
                rtDic.AddRange(GuideSectionExportUtility.CreateArticleResourceLinkRichText(link));
            }

            if (Notes != null)
            {
                rtDic.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
            }

            return rtDic;
        }

        #region Cleanup

        protected sealed override void Clear()
        {
            // Resets both the shown links and the cache, so a later FindMore has nothing to add.
            ResourceLinkCollection = 
                new ResourceLinkCollection(Parent.ExecuteUndoableOperation);
            m_collCachedResults = new List<ResourceLink>().AsReadOnly();
        }

        #endregion

        #region Initialization

        protected sealed override void InitializeFromKey(GuideKey key)
        {
            // Nothing to do, cannot change after construction.
        }

        /// <summary>
        /// Reads the next node as an element and looks for its "additional-data" child, which is
        /// the element OnSave writes.
        /// </summary>
        protected override void InitializeFromXml(XmlReader reader)
        {
            // If there is nothing to read, no collection or subclass data is restored.
            if (reader.Read())
            {
                var additional = (XElement)XNode.ReadFrom(reader);
                var additionalData = additional.Element("additional-data");

                if (additionalData != null)
                {
                    // This is the collection Name written by OnSave, used here as the record id
                    // for the lookup.
                    string strRecordId = additionalData.Element("selected-collection").IfNotNull(elemCollection => elemCollection.Value);

                    if (strRecordId != null)
                    {
                        // Uses the initialization path so loading a saved collection does not mark
                        // the section as needing saving.
                        InitializeWithCollection(ResourceCollectionManager.GetResourceCollection(
                            strRecordId, false));
                    }

                    // Subclass data is read from the same element even when no collection was
                    // saved.
                    InitializeFromXmlCore(additionalData.CreateReader());
                }
            }
        }

        protected virtual void InitializeFromXmlCore(XmlReader reader) 
        {
        }


        #endregion

        #region Saving

        protected override void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
        {
            // Wraps the collection and subclass data. The collection element is omitted for "all
            // resources", so a reload leaves the collection null.
            using (writer.WriteScopedElement("additional-data"))
            {
                if(m_collectionInfo != null)
                {
                    writer.WriteElement("selected-collection", m_collectionInfo.Name);
                }

                OnSaveCore(writer, options);
            }
        }

        protected virtual void OnSaveCore(XmlWriter writer, GuideSectionXmlOptions options) { }


        #endregion

        #region Session

        protected override void OnSettingsOpen()
        {
            // Captures the collection at open so the scope's action can compare names. Both sides
            // are null-safe: switching from all resources to a collection named X refreshes, while
            // keeping the same collection does not.
            ResourceCollectionInfo collectionsBefore = m_collectionInfo;

            m_scopeRefreshSettings = Scope.Create(() =>
            {
                // Without a key there is nothing to search, so no refresh is attempted.
                if (Key != null)
                {
                    if (m_collectionInfo.IfNotNull(x => x.Name) != collectionsBefore.IfNotNull(x => x.Name))
                    {
                        BehaviorUtility.TryExecute(RefreshBehavior);
                    }
                }

            });
        }

        protected override void OnSettingsClose()
        {
            DisposableUtility.Dispose(ref m_scopeRefreshSettings);
        }


        #endregion
                                
        /// <summary>
        /// Null means no restriction. An empty list means the collection resolved to no resources,
        /// and DoWork then ends without searching.
        /// </summary>
        protected virtual ReadOnlyCollection<string> GetResourceIds(IWorkState workState)
        {
            if (m_collectionInfo == null)
            {
                return null;
            }
            else
            {
                // Maps the collection's record ids to resource ids through the catalog;
                // EmptyIfNull turns a null record list into an empty result.
                return (from info in LibraryCatalog.GetResourceInfos(m_collectionInfo.GetRecordIds(workState).EmptyIfNull(), ResourceFieldSet.ResourceId)
                        select info.ResourceId).ToList().AsReadOnly();
            }
        }

        private ResourceListProvider GetSelectedResources()
        {
            // Gives the selector a provider for the current choice, or an all-resources provider
            // when no collection is set.
            ResourceListProvider provider = m_collectionInfo.IfNotNull<ResourceCollectionInfo, ResourceListProvider>(info => new ResourceListCollectionProvider(info, LibraryCatalog));
            if (provider == null)
            {
                provider = new ResourceListAllProvider(OurResources.CollectionsSelectorAllResources);
            }
            return provider;
        }

        /// <summary>
        /// Moves one page from the cache to the shown links. With 25 results, 10 are shown and 15
        /// cached. The first call shows 20 and leaves 5; the second shows all 25, empties the cache
        /// and clears CanContinue.
        /// </summary>
        protected override void FindMore()
        {
            if (CanContinue)
            {
                ResourceLinkCollection.AddRange(m_collCachedResults.Take(c_nMaxDisplayedResults));
                m_collCachedResults = m_collCachedResults.Skip(c_nMaxDisplayedResults).ToList().AsReadOnly();

                if (m_collCachedResults.Count == 0)
                {
                    CanContinue = false;
                }
            }
        }

        protected override bool OnStartingWork()
        {
            // Replaces the links before work begins so results from the previous key or collection
            // are not shown while DoWork runs; CanContinue stays false until DoWork sets it.
            ResourceLinkCollection =
                new ResourceLinkCollection(Parent.ExecuteUndoableOperation);
            m_collCachedResults = new List<ResourceLink>().AsReadOnly();
            CanContinue = false;
            HasContent = ResourceLinkCollection.Items.Count > 0;
            return true;
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        /// <summary>
        /// Used during load; unlike SetCollection it does not mark the section as needing saving.
        /// </summary>
        protected void InitializeWithCollection(ResourceCollectionInfo info)
        {
            SetCollection(info, false);
        }

        protected void SetCollection(ResourceCollectionInfo info)
        {
            SetCollection(info, true);
        }

        private void SetCollection(ResourceCollectionInfo info, bool bSetNeedsSaving)
        {
            // Compares by reference. Passing the same instance raises no notification and skips
            // SetCollectionCore.
            if (info != m_collectionInfo)
            {
                m_collectionInfo = info;

                if (bSetNeedsSaving)
                {
                    SetNeedsSavingWithMinorChanges();
                }

                // The title notification is raised before the subclass hook runs.
                RaisePropertyChanged(SelectedCollectionTitleProperty);

                SetCollectionCore(info);
            }
        }

        protected virtual void SetCollectionCore(ResourceCollectionInfo info)
        {
        }

        /// <summary>
        /// Static iterator whose yielded AsyncActions move execution between threads. Everything it
        /// needs from the section is read here, before the switch to the thread pool, including
        /// GetResourceIds.
        /// </summary>
        private static IEnumerable<AsyncAction> DoWork(CollectionsSectionBase section)
        {
            using (var work = section.StartWorking())
            {
                PreachingThemesResource preachingThemes;

                DataTypeReference reference = section.Key.Reference;
                ResourceLists lists = section.ResourceLists;
                LibraryIndex index = section.m_libraryIndex;
                LibraryIndex bookIndex = section.m_personalBookIndex;
                ReadOnlyCollection<string> collResourceIds = section.GetResourceIds(AsyncWorkItem.Current);
                GuideKey key = section.Key;
                ResourceCollectionInfo collection = section.m_collectionInfo;
                KeyLinkManager keyLinkManager = section.m_keyLinkManager;
                LibraryCatalog libraryCatalog = section.m_libraryCatalog;
                ResourceManager resourceManager = section.m_resourceManager;

                // An empty list ends the work and leaves the empty links from OnStartingWork; a
                // null list means search everything.
                if (collResourceIds != null && !collResourceIds.Any())
                {
                    yield break;
                }

                yield return AsyncActions.SwitchToThreadPool;

                List<ResourceMilestoneRange> lcvMilestones = new List<ResourceMilestoneRange>();

                // Only topic keys look up key-link destinations. These are limited to the
                // collection's record ids when a collection is set, and capped at 1000.
                if (key.Kind == GuideKeyKind.Topic)
                {
                    KeyLinkQuery query = new KeyLinkQuery(key.Render(lists), Culture.Current.LanguageName) { OverrideReference = key.Reference, ResultLimit = c_nTotalMaxResults };
                    if (collection != null)
                    {
                        query.ResourceLimit = new ResourceFilter { IncludeRules = new ResourceFilterRules { RecordIds = collection.GetRecordIds(AsyncWorkItem.Current) } };
                    }

                    lcvMilestones.AddRange(keyLinkManager.GetKeyLinkDestinations(AsyncWorkItem.Current, query));
                }
                // Opens only the resource that matches the key kind; the other stays null.
                preachingThemes = key.Kind == GuideKeyKind.SermonTheme ? lists.OpenPreachingThemes() : null;
                LorvinixControlledVocabularyResource lcvThemes = key.Kind == GuideKeyKind.Topic ? lists.OpenControlledVocabulary() : null;

                List<DataTypeReference> references = new List<DataTypeReference>();
                references.Add(reference);
                // For Bible-reference themes, the verse is converted to the Bible data type. The
                // reference of each preaching theme whose key verses match it is added once,
                // thanks to Distinct.
                if (key.Kind == GuideKeyKind.SermonTheme && ((SermonThemeGuideKey)key).IsBibleReferenceTheme && preachingThemes != null)
                {
                    ReadOnlyCollection<BibleReference> convertedCollection = DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, new BibleReference[] { (BibleReference)key.Reference }).ToReadOnlyCollection();
                    references.AddRange((from x in convertedCollection.SelectMany(preachingThemes.GetThemesByKeyVerses)
                                         select x.Reference).Distinct()); 
                }

                QueryNode searchQuery = null;
                // Query choice: concept terms for topics, theme title plus alternate terms for
                // preaching themes, and otherwise the reference query built below.
                if (key.Kind == GuideKeyKind.Topic && (lcvThemes != null))
                {
                    Concept concept = lcvThemes.GetConcept(((BibleKnowledgebaseReference)reference).Value);
                    if (concept != null)
                    {
                        // Each concept term becomes a phrase in its own language, and any one
                        // phrase can match.
                        searchQuery = new TermQueryNode(new MultiQueryTerm(concept.Terms.Select(term => CreatePhraseQueryTerm(term.Text, term.Language)).ToReadOnlyCollection()));
                    }
                }
                else if (key.Kind == GuideKeyKind.SermonTheme && ((SermonThemeGuideKey)key).IsPreachingTheme && preachingThemes != null)
                {
                    // Theme phrases are word-broken in the language that the preaching-themes
                    // resource picks for the current culture.
                    LanguageName language = preachingThemes.GetLanguageForCulture(Culture.Current);

                    PreachingTheme theme = preachingThemes.GetThemeByReference((BibleKnowledgebaseReference)reference);

                    if (theme != null)
                    {
                        var terms = ListUtility.CreateReadOnlyCollection(theme.Title).Concat(theme.AlternateTerms);
                        searchQuery = new TermQueryNode(new MultiQueryTerm(terms.Select(phrase => CreatePhraseQueryTerm(phrase, language)).ToReadOnlyCollection()));
                    }
                }

                if (searchQuery == null)
                {
                    // Fallback used when no concept or theme was found, and always for
                    // Bible-reference themes, whose list includes the added theme references.
                    searchQuery = new TermQueryNode((QueryTerm.CreateForConvertedReferences(references, DataTypeReferenceMatch.Context)));
                }

                // The main library index is searched first, limited to collResourceIds when it is
                // not null.
                ReadOnlyCollection<SearchResult> collResults = LibraryRelevanceSearcher.GetSearchResults(AsyncWorkItem.Current, index,
                                                                                                    collResourceIds, searchQuery,
                                                                                                    c_nTotalMaxResults);

                yield return AsyncActions.AllowCancel;

                // The personal book index is searched only if the main search fell short of the
                // cap, and its hits are appended after the main ones.
                if (collResults.Count < c_nTotalMaxResults)
                {
                    var personalResults =
                        LibraryRelevanceSearcher.GetSearchResults(AsyncWorkItem.Current, bookIndex, collResourceIds, searchQuery,
                                                               c_nTotalMaxResults - collResults.Count);
                    collResults = collResults.Concat(personalResults).ToList().AsReadOnly();
                }

                yield return AsyncActions.AllowCancel;

                // Key-link milestones come first in the final order. Milestones whose resource has
                // no catalog info are dropped, and the title prefers the abbreviated one, falling
                // back to the full title when it is empty.
                var cvxLcvResults = from r in lcvMilestones.Select(r => new { milestoneRange = r, info = libraryCatalog.GetResourceInfo(r.Resource.ResourceId, new ResourceFieldSet(ResourceField.AbbreviatedTitle, ResourceField.Title)) })
                                    where r.info != null
                                    select new Result(
                                        r.milestoneRange.First.Position,
                                        r.info.Value.AbbreviatedTitle.NullIfEmpty() ?? r.info.Value.Title, r.milestoneRange.Resource.ResourceId);

                // For each hit, opens the resource and builds a text range from its first hit. The
                // hit is dropped if the resource cannot be opened, has no catalog info, or
                // overlaps a key-link milestone in the same resource, so a passage is not listed
                // twice.
                var cvxSearchResults = from result in collResults.Select(result =>
                                                                  new
                                                                  {
                                                                      result,
                                                                      range = resourceManager.OpenResource(result.DocumentId).IfNotNull(r => r.CreateTextRangeFromIndexedOffset(result.Hits[0].Offset, result.Hits[0].Length)),
                                                                      info = libraryCatalog.GetResourceInfo(result.DocumentId, new ResourceFieldSet(ResourceField.AbbreviatedTitle, ResourceField.Title))
                                                                  })
                                       where 
                                       result.range != null &&
                                       result.info != null &&
                                       !lcvMilestones.Any(milestone => 
                                                          milestone.TextRange.Resource.ResourceId == result.range.Resource.ResourceId &&
                                                          milestone.TextRange.Intersects(result.range))
                                       select new Result(result.range.Position, result.info.Value.AbbreviatedTitle.NullIfEmpty() ?? result.info.Value.Title, result.result.DocumentId);

                // Both queries are lazy and are evaluated here, on the thread pool; UntilCanceled
                // stops enumeration once the work is canceled.
                List<CollectionsSectionBase.Result> results = AsyncEnumerableUtility.UntilCanceled(cvxLcvResults.Concat(cvxSearchResults)).ToList();

                // Returns to the synchronization context before the section's properties are set.
                yield return AsyncActions.SwitchToSyncContext;

                ICollection<ResourceLink> collLinks = results.Select(item => ResourceLink.Create(item.Title, item.ResourceId, item.Position)).ToList();

                // Shows the first 10 links and caches the rest. CanContinue is set when more than
                // 10 results exist in total.
                section.ResourceLinkCollection = 
                    new ResourceLinkCollection(section.Parent.ExecuteUndoableOperation,
                        collLinks.Take(c_nMaxDisplayedResults).ToObservableCollection());
                section.m_collCachedResults = collLinks.Skip(c_nMaxDisplayedResults).ToList().AsReadOnly();

                section.CanContinue = results.Count > c_nMaxDisplayedResults;
                section.HasContent = section.ResourceLinkCollection.Items.Count > 0;
            }
        }

        /// <summary>
        /// Immutable position, title and resource id for one found passage, used before links are
        /// created on the sync context.
        /// </summary>
        private class Result
        {
            #region Instance Fields

            private readonly ResourcePosition m_position;
            private readonly string m_title;
            private readonly string m_resourceId;

            #endregion

            #region Constructors and Destructors

            public Result(ResourcePosition position, string title, string resourceId)
            {
                m_position = position;
                m_title = title;
                m_resourceId = resourceId;
            }

            #endregion

            #region Public Properties

            public ResourcePosition Position => m_position;

            public string Title => m_title;

            public string ResourceId => m_resourceId;

            #endregion
        }

        /// <summary>
        /// Splits the phrase into words with WordBreaker. Each word becomes a case-insensitive,
        /// always-substring text term carrying a field entry that names "heading" with
        /// QueryTermFieldMatch.None, and the words are combined into one search-origin phrase.
        /// </summary>
        private static PhraseQueryTerm CreatePhraseQueryTerm(string phrase, LanguageName language)
        {
            IEnumerable<StringSegment> words = WordBreaker.GetWords(phrase, language);

            return new PhraseQueryTerm(PhraseOrigin.Search, 
                words.Select(word => new TextQueryTerm(word.ToString(), language, TextMatch.AlwaysSubstring, CaseSensitivity.None, new[] { new QueryTermFields(new[] { "heading" }, QueryTermFieldMatch.None) }, null, null)).ToReadOnlyCollection());
        }
    }
}
