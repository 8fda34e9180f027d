/*
 * Provides a guide section that lists links to commentary-like resources for a Bible reference
 * key, optionally limited to a chosen resource collection and to configured resource types and
 * traits. Work starts through OnStartWork, which runs the DoWork iterator: it either rebuilds
 * links from ranges restored by InitializeFromXml or queries the key link manager and adds
 * matching destinations on the dispatcher thread. Without ShowAllItems only a few links are kept
 * and CanContinue signals that more exist; FindMore reruns the search with no limit. Resource ids
 * the user removes are remembered so later searches skip them, and OnSave writes links, removed
 * ids and the selected collection name back in the element names InitializeFromXml reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public sealed class CommentariesSection : GuideSection
    {
        /// <summary>
        /// Holds the settings and target collection one DoWork search needs, taken from the section
        /// before the search moves to the thread pool, plus a running count of matched results.
        /// </summary>
        private sealed class ResultCollector
        {
            public readonly ReadOnlyCollection<string> listResourceTypes;

            public readonly ReadOnlyCollection<string> listTraits;

            public readonly ResourceLinkCollection resourceLinkCollection;

            public readonly ReadOnlyObservableCollection<ResourceLink> listLinks;

            /// <summary>
            /// Starts at the number of links already present and rises for every matching
            /// destination, including ones not added, so it can exceed the number of links shown.
            /// </summary>
            public int nResultCount;

            public ResultCollector(CommentariesSection section)
            {
                listResourceTypes = section.m_collResourceTypes;
                listTraits = section.m_collTraits;
                resourceLinkCollection = section.ResourceLinkCollection;
                listLinks = resourceLinkCollection.Items;
                nResultCount = listLinks.Count;
            }
        }

        /// <summary>
        /// Number of links shown before the rest are held back behind CanContinue and FindMore.
        /// </summary>
        private const int c_nSmallCollectionSize = 6;

        private const string c_strLinks = "links";

        private const string c_strCanContinue = "can-continue";

        private const string c_strSelectedCollection = "selected-collection";

        private const string c_strRemovedLinks = "removed-links";
        
        private const string c_strId = "id";

        /// <summary>
        /// Property-name strings passed to SetPropertyField so change notifications name these
        /// properties.
        /// </summary>
        public static readonly string SelectedCollectionTitleProperty = ExpressionUtility.GetPropertyName((CommentariesSection s) => s.SelectedCollectionTitle);
        public static readonly string ResourceLinkCollectionProperty = ExpressionUtility.GetPropertyName((CommentariesSection s) => s.ResourceLinkCollection);

        private readonly ResourceCollectionManager m_resourceCollectionManager;

        private readonly ResourceManager m_resourceManager;

        private readonly LibraryCatalog m_libraryCatalog;

        private readonly KeyLinkManager m_keyLinkManager;

        private readonly ResourceLists m_resourceLists;

        private readonly ReadOnlyCollection<string> m_collResourceTypes;

        private readonly ReadOnlyCollection<string> m_collTraits;

        private readonly string m_strSectionName;

        private readonly string m_strSectionTitle;

        private readonly string m_strSectionDescription;

        private readonly string m_strSectionSortTitle;

        private readonly CollectionResourceListProviderSelectorViewModel m_collectionSelector;

        /// <summary>
        /// Resource ids of links the user removed; DoWork skips destinations from these resources,
        /// OnSave persists them and Clear empties the list.
        /// </summary>
        private readonly List<string> m_listRemovedLinkResourceIds;

        private ResourceLinkCollection m_articleLinkCollection;

        /// <summary>
        /// Ranges loaded from XML and not yet turned into links; while non-null, DoWork restores
        /// from them instead of running a new search, then sets this back to null.
        /// </summary>
        private ReadOnlyCollection<RatedRange> m_savedRanges;

        /// <summary>
        /// Selected resource collection; null means no collection restriction and the "all" title
        /// is shown.
        /// </summary>
        private ResourceCollectionInfo m_collectionInfo;

        /// <summary>
        /// Created when settings open and disposed when they close; see OnSettingsOpen.
        /// </summary>
        private Scope m_scopeRefreshSettings;

        private string m_strSelectedCollectionTitle;

        public CollectionResourceListProviderSelectorViewModel CollectionSelector
        {
            get
            {
                return m_collectionSelector;
            }
        }

        public override string Name
        {
            get
            {
                return m_strSectionName;
            }
        }

        /// <summary>
        /// Gives each selected collection its own settings name, e.g. "Commentaries:" followed by
        /// the collection's BestId, and falls back to the plain name when none is selected.
        /// </summary>
        public override string SettingsName
        {
            get
            {
                if (m_collectionInfo != null)
                    return StringUtility.FormatInvariant("{0}:{1}", Name, m_collectionInfo.BestId);
                else
                    return Name;
            }
        }

        public override string Title
        {
            get
            {
                return m_strSectionTitle;
            }
        }

        public override string Description
        {
            get
            {
                return m_strSectionDescription;
            }
        }

        public override string SortTitle
        {
            get
            {
                return m_strSectionSortTitle;
            }
        }

        public override int Version
        {
            get
            {
                return 1;
            }
        }

        public override bool HasSettings
        {
            get
            {
                return IsCommentariesSection;
            }
        }
        
        public override bool SupportsManyPerTemplate
        {
            get
            {
                return IsCommentariesSection;
            }
        }

        /// <summary>
        /// Only a section named exactly "Commentaries" gets settings, a collection selector, and
        /// collection titles; other names produce a section with a null CollectionSelector.
        /// </summary>
        public bool IsCommentariesSection
        {
            get
            {
                return m_strSectionName == "Commentaries";
            }
        }

        public string SelectedCollectionTitle
        {
            get
            {
                return m_strSelectedCollectionTitle;
            }
            private set
            {
                SetPropertyField(SelectedCollectionTitleProperty, value, ref m_strSelectedCollectionTitle);
            }
        }

        /// <summary>
        /// Set only by FindMore; when true DoWork removes its result limit and adds every match.
        /// </summary>
        private bool ShowAllItems
        {
            get;
            set;
        }

        public ResourceLinkCollection ResourceLinkCollection
        {
            get
            {
                return m_articleLinkCollection;
            }
            // Moves the PropertyChanged handler from the old collection to the new one so only the
            // current collection can mark the section as needing a save.
            private set
            {
                if (m_articleLinkCollection != null)
                    m_articleLinkCollection.PropertyChanged -= ResourceLinkCollection_PropertyChanged;
                SetPropertyField(ResourceLinkCollectionProperty, value, ref m_articleLinkCollection);
                if (m_articleLinkCollection != null)
                    m_articleLinkCollection.PropertyChanged += ResourceLinkCollection_PropertyChanged;
            }
        }

        public IBehavior RemoveSelectedResultsBehavior
        {
            get
            {
                // A new behavior is built on each get; it removes the link through the
                // collection's own behavior and records the resource id so later searches do not
                // add that resource back.
                return new Behavior<ResourceLink>((result) =>
                {                    
                    ResourceLinkCollection.RemoveSelectedResultsBehavior.Execute(result);
                    m_listRemovedLinkResourceIds.Add(result.Range.Resource.ResourceId); 
                });
            }
        }

        /// <summary>
        /// Validates the managers and section strings; the type and trait collections are read
        /// later through Count, so callers pass empty collections to mean no restriction.
        /// </summary>
        public CommentariesSection(ResourceCollectionManager resourceCollectionManager, ResourceManager resourceManager, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, ResourceLists resourceLists, string strSectionName, string strSectionTitle, string strSectionDescription, string strSectionSortTitle, ReadOnlyCollection<string> collResourceTypes, ReadOnlyCollection<string> colTraits)
        {
            if (resourceCollectionManager == null)
            {
                throw new ArgumentNullException("resourceCollectionManager");
            }
            if (resourceManager == null)
            {
                throw new ArgumentNullException("resourceManager");
            }
            if (libraryCatalog == null)
            {
                throw new ArgumentNullException("libraryCatalog");
            }
            if (keyLinkManager == null)
            {
                throw new ArgumentNullException("keyLinkManager");
            }
            if (resourceLists == null)
            {
                throw new ArgumentException("resourceLists");
            }
            if (strSectionName == null)
            {
                throw new ArgumentNullException("strSectionName");
            }
            if (strSectionName.Length == 0)
            {
                throw new ArgumentException("strSectionName cannot be empty.", "strSectionName");
            }
            if (strSectionTitle == null)
            {
                throw new ArgumentNullException("strSectionTitle");
            }
            if (strSectionTitle.Length == 0)
            {
                throw new ArgumentException("strSectionTitle cannot be empty.", "strSectionTitle");
            }
            if (strSectionDescription == null)
            {
                throw new ArgumentNullException("strSectionDescription");
            }
            if (strSectionDescription.Length == 0)
            {
                throw new ArgumentException("strSectionDescription cannot be null.", "strSectionDescription");
            }
            if (strSectionSortTitle == null)
            {
                throw new ArgumentNullException("strSectionSortTitle");
            }
            if (strSectionSortTitle.Length == 0)
            {
                throw new ArgumentException("strSectionSortTitle cannot be null.", "strSectionSortTitle");
            }

            m_resourceCollectionManager = resourceCollectionManager;
            m_resourceManager = resourceManager;
            m_libraryCatalog = libraryCatalog;
            m_keyLinkManager = keyLinkManager;
            m_resourceLists = resourceLists;
            m_strSectionName = strSectionName;
            m_strSectionTitle = strSectionTitle;
            m_strSectionDescription = strSectionDescription;
            m_strSectionSortTitle = strSectionSortTitle;
            m_collResourceTypes = collResourceTypes;
            m_collTraits = colTraits;
            m_listRemovedLinkResourceIds = new List<string>();

            // The selector receives GetSelectedResources to show the current choice and
            // SetAndSaveCollectionInfo to apply a new choice and mark the section as changed.
            if (IsCommentariesSection)
            {
                m_collectionSelector = new CollectionResourceListProviderSelectorViewModel(
                    resourceCollectionManager,
                    libraryCatalog,
                    GetSelectedResources,
                    SetAndSaveCollectionInfo,
                    IsCommentariesSection ? OurResources.CommentariesSectionAllCommentaries : OurResources.CollectionsSelectorAllResources);
            }
        }
        
        /// <summary>
        /// With no type or trait restriction the section is always available; otherwise one
        /// configured type must be among the available types or one configured trait must be
        /// carried by at least one resource in the catalog.
        /// </summary>
        public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
        {
            if (m_collResourceTypes.Count != 0 || m_collTraits.Count != 0)
            {
                return m_collResourceTypes.Any(availableResourceTypes.Contains) || 
                       m_collTraits.Any(x => libraryCatalog.GetResourcesHavingTrait(x, ResourceFieldSet.None).Count > 0);
            }
            return true;
        }

        /// <summary>
        /// Only Bible reference keys and sermon theme keys are accepted, and OnSupportsKey further
        /// limits sermon themes to those that are Bible reference themes.
        /// </summary>
        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
        }

        protected override bool OnSupportsKey(SermonThemeGuideKey key)
        {
            return key.IsBibleReferenceTheme;            
        }

        protected override void InitializeFromKey(GuideKey key)
        {            
            // Drops the links of the previous key; OnStartingWork creates a fresh collection
            // before new results are added.
            ResourceLinkCollection = null;
        }

        protected override void InitializeFromXml(XmlReader reader)
        {
            if (reader.Read())
            {
                // Reads the whole section element so its child elements can be queried by name.
                XElement elemSection = (XElement)XNode.ReadFrom(reader);

                XElement elemLinks = elemSection.Element(c_strLinks);
                if (elemLinks != null)
                {
                    // The explicit bool conversion requires the can-continue attribute whenever a
                    // links element is present, as OnSave always writes it.
                    CanContinue = (bool)elemLinks.Attribute(c_strCanContinue);
                    m_savedRanges = RatedRange.CreateFromXml(elemLinks);
                }
                else
                {
                    m_savedRanges = null;
                    CanContinue = false;
                }

                XElement elemRemovedLinks = elemSection.Element(c_strRemovedLinks);
                if (elemRemovedLinks != null)
                {
                    // Appends to, not replaces, any ids already in the list.
                    m_listRemovedLinkResourceIds.AddRange(from elemId in elemRemovedLinks.Elements(c_strId) select (string)elemId);
                }

                if (IsCommentariesSection)
                {
                    string strCollectionName = elemSection.Element(c_strSelectedCollection).IfNotNull(
                        (elemSelectedCollection) => elemSelectedCollection.Value);
                    if (strCollectionName != null)
                    {
                        // Uses SetCollectionInfo rather than SetAndSaveCollectionInfo so that
                        // loading does not mark the section as changed.
                        SetCollectionInfo(m_resourceCollectionManager.GetResourceCollection(strCollectionName, false));
                        m_collectionSelector.RefreshResourceListProviders();
                    }
                }
            }
        }
        
        protected override GuideSection OnCopy()
        {
            // The copy shares the managers and configuration and keeps the selected collection,
            // but starts without links, saved ranges or removed ids.
            CommentariesSection commentariesSection = new CommentariesSection(m_resourceCollectionManager, m_resourceManager, m_libraryCatalog, m_keyLinkManager, m_resourceLists, m_strSectionName, m_strSectionTitle, m_strSectionDescription, m_strSectionSortTitle, m_collResourceTypes, m_collTraits);
            commentariesSection.SetCollectionInfo(m_collectionInfo);
            return commentariesSection;
        }

        protected override bool OnStartingWork()
        {
            // Creates the empty collection DoWork adds to; undoable edits go through the parent
            // guide.
            ResourceLinkCollection = new ResourceLinkCollection(Parent.ExecuteUndoableOperation);
            CanRestart = false;            
            return true;
        }

        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            // Export order is heading, then one block per link in collection order, then notes
            // when present.
            List<RichTextElement> listElements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            if (ResourceLinkCollection != null)
            {
                foreach (ResourceLink resourceLink in ResourceLinkCollection.Items)
                {
                    listElements.AddRange(GuideSectionExportUtility.CreateArticleResourceLinkRichText(resourceLink));
                }
            }

            if (Notes != null)
            {
                listElements.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
            }

            return listElements;
        }

        private void ResourceLinkCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the collection's NeedsSaving state is forwarded, as a significant
            // change to the guide.
            if (e.HasChanged(ResourceLinkCollection.NeedsSavingProperty))
            {
                SetNeedsSavingWithSignificantChanges();
            }
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {            
            return DoWork(this);
        }

        /// <summary>
        /// Updates both the subtitle and SelectedCollectionTitle; a null collection shows the "all"
        /// text.
        /// </summary>
        private void SetCollectionInfo(ResourceCollectionInfo info)
        {
            m_collectionInfo = info;

            if (IsCommentariesSection)
            {
                var title = m_collectionInfo == null ? 
                    (IsCommentariesSection ? OurResources.CommentariesSectionAllCommentaries : OurResources.CollectionsSelectorAllResources) : 
                    m_collectionInfo.Title;

                // the subtitle is enough to refresh on screen, whereas selectedCollectionTitle also refreshes settings view
                Subtitle = title;
                SelectedCollectionTitle = title;
            }
        }
        
        private void SetAndSaveCollectionInfo(ResourceCollectionInfo info)
        {
            SetCollectionInfo(info);
            SetNeedsSavingWithMinorChanges();
        }

        /// <summary>
        /// A static iterator of async steps that owns a working scope for its whole run; both
        /// branches assume ResourceLinkCollection is already set, as OnStartingWork and Clear do.
        /// </summary>
        static IEnumerable<AsyncAction> DoWork(CommentariesSection section)
        {
            using (Scope scopeWorking = section.StartWorking())
            {
                if (section.m_savedRanges != null)
                {
                    AsyncWorkItem<ReadOnlyCollection<ResourceLink>> workItemLinks;
                    ReadOnlyCollection<RatedRange> savedRanges = section.m_savedRanges;

                    yield return AsyncActions.Execute(RatedRange.DoCreateResourceLinksWork(savedRanges, 
                        section.m_libraryCatalog, section.m_resourceManager), out workItemLinks);
                    
                    // Stops the run here if creating links from the saved ranges failed, before
                    // any link is added.
                    workItemLinks.Verify();

                    // Switch to the main thread
                    yield return AsyncActions.SwitchToSyncContext;

                    // Added on the main thread after the switch; clearing m_savedRanges makes
                    // later runs, such as FindMore, do a fresh search.
                    section.ResourceLinkCollection.AddRange(workItemLinks.Result);
                    section.m_savedRanges = null;
                }
                else
                {
                    var info = new ResultCollector(section);

                    KeyLinkManager keyLinkManager = section.m_keyLinkManager;
                    ResourceLists resourceLists = section.m_resourceLists;
                    bool bShowAllItems = section.ShowAllItems;

                    // Key and collection are read on the main thread before switching to the
                    // thread pool.
                    var key = section.Key;

                    // Before we continue, get the current collection info.
                    var collectionInfo = section.m_collectionInfo;

                    // One more than the free slots is requested so an extra match can reveal that
                    // more exist: with 2 links the limit is 6 - 2 + 1 = 5, four to fill the six
                    // slots and one to set CanContinue. With ShowAllItems or six or more links
                    // there is no limit.
                    int? nResultCountLimit = bShowAllItems || info.listLinks.Count >= c_nSmallCollectionSize
                        ? null : c_nSmallCollectionSize - info.listLinks.Count + 1;

                    // By getting this information on the threadpool, we don't
                    // prevent the UI from initializing.
                    yield return AsyncActions.SwitchToThreadPool;

                    // Null means no restriction on record ids; otherwise the collection's ids are
                    // narrowed by the type and trait filter, e.g. collection ids {1,2,3} and
                    // filter ids {2,3,4} leave {2,3}.
                    HashSet<long> setRecordIds = null;
                    if (collectionInfo != null)
                    {
                        setRecordIds = collectionInfo.GetRecordIds(AsyncWorkItem.Current).ToSet();
                    }

                    if (info.listResourceTypes.Count != 0 || info.listTraits.Count != 0)
                    {
                        var filter = resourceLists.GetFilterForResourceTypesAndTraits(info.listResourceTypes, info.listTraits);
                        if (setRecordIds == null)
                        {
                            setRecordIds = filter.IncludeRules.RecordIds.ToSet();
                        }
                        else
                        {
                            setRecordIds.IntersectWith(filter.IncludeRules.RecordIds);
                        }
                    }

                    // First pass at creating a query. Create a KeyLinkQuery object
                    // that has kind-specific information and takes care of distinguishing
                    // kinds from each other.
                    KeyLinkQuery keyLinkQuery = key.Kind != GuideKeyKind.Topic
                        ? new KeyLinkQuery(key.Reference)
                        : new KeyLinkQuery(key.Render(resourceLists), Globalization.Culture.Current.LanguageName)
                        {
                            OverrideReference = key.Reference
                        };

                    // We can filter further on which resources we want to search, possibly trimming
                    // down the set if we're filtering on sermon topic, Bible reference, etc.
                    keyLinkQuery.ResultLimit = nResultCountLimit;

                    // The resource limit is set only when some restriction exists, so an
                    // unfiltered search covers every resource.
                    if (setRecordIds != null)
                    {
                        keyLinkQuery.ResourceLimit = new ResourceFilter
                        {
                            IncludeRules = new ResourceFilterRules
                            {
                                RecordIds = setRecordIds
                            }
                        };
                    }

                    // Only add the key link to the collection if it hasn't already been added.
                    foreach(ResourceMilestoneRange range in keyLinkManager.EnumerateKeyLinkDestinations(AsyncWorkItem.Current, keyLinkQuery))
                    {
                        // Each destination is handled on the dispatcher thread, so link checks,
                        // additions and CanContinue changes all happen there.
                        DispatcherUtility.Invoke(section.Dispatcher, AsyncWorkItem.Current, () =>
                        {
                            // Skips a resource that already has a link or that the user removed,
                            // so one resource gives at most one link and FindMore adds only new
                            // ones.
                            if (info.listLinks.Select(link => link.Range.Resource).Contains(range.Resource) ||
                                section.m_listRemovedLinkResourceIds.Contains(range.Resource.ResourceId))
                            {    
                                return;
                            }
                            // Figure out the title of the resource.
                            ResourceInfo? resInfo = section.m_libraryCatalog.GetResourceInfo(range.Resource.ResourceId,
                                new ResourceFieldSet(ResourceField.Title, ResourceField.Type, ResourceField.Traits));
                            // Destinations whose resource has no catalog info are dropped.
                            if (resInfo == null) return;

                            // A result passes when there are no restrictions, when its type is one
                            // of the configured types, or when it shares at least one trait with
                            // the configured traits.
                            if ((info.listResourceTypes.Count == 0 && info.listTraits.Count == 0) ||
                                info.listResourceTypes.Any(type => type == resInfo.Value.Type) ||
                                info.listTraits.Any(traitToFind => resInfo.Value.Traits.Any(traitInResource => traitToFind == traitInResource)))
                            {
                                ResourceDisplayArticle title, bibleBook;
                                range.First.GetDisplayArticles(out title, out bibleBook);
                                
                                // Reads ShowAllItems and the link count again for each result;
                                // with no links and seven matches, six are added and the seventh
                                // only raises nResultCount to 7, which is above 6, so CanContinue
                                // turns true.
                                if( section.ShowAllItems || info.listLinks.Count < c_nSmallCollectionSize )
                                {
                                    info.resourceLinkCollection.Add(ResourceLink.Create(range, resInfo.Value.Title, title.Title));
                                }
                                // Count the result even if it wasn't added, so we know whether more are available.
                                info.nResultCount++;
                                section.CanContinue = (!section.ShowAllItems && info.nResultCount > c_nSmallCollectionSize);
                            }
                        });
                    }

                    // Switch to the main thread
                    yield return AsyncActions.SwitchToSyncContext;

                    // After the search it cannot be restarted, and fewer than six links means
                    // every match was shown, so nothing is left to continue.
                    section.CanRestart = false;

                    if (info.listLinks.Count < c_nSmallCollectionSize)
                    {
                        section.CanContinue = false;
                    }
                }

                // Makes sure both branches end on the main thread before HasContent is set from
                // the current link count.
                yield return AsyncActions.SwitchToSyncContext;

                section.HasContent = (section.ResourceLinkCollection.Items.Count != 0);
            }
        }

        protected override void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
        {
            // Links and removed ids are written only for a full save with a collection; the
            // can-continue attribute is stored with the links so restoring keeps the "more" state.
            if (options == GuideSectionXmlOptions.Full && ResourceLinkCollection != null)
            {
                using (XmlWriterUtility.WriteScopedElement(writer, c_strLinks, c_strCanContinue, CanContinue.ToString()))
                {
                    ResourceLinkCollection.SaveLinksToXml(writer);
                }

                if (m_listRemovedLinkResourceIds.Count != 0)
                {
                    using (XmlWriterUtility.WriteScopedElement(writer, c_strRemovedLinks))
                    {
                        foreach (string strResourceId in m_listRemovedLinkResourceIds)
                        {
                            XmlWriterUtility.WriteElement(writer, c_strId, strResourceId);
                        }
                    }
                }
            }
           
            // The selected collection is part of the configuration, so it is written for both full
            // and configuration-only saves and read back by name in InitializeFromXml.
            if (options == GuideSectionXmlOptions.Full || options == GuideSectionXmlOptions.ConfigurationOnly)
            {
                if (m_collectionInfo != null)
                {
                    XmlWriterUtility.WriteElement(writer, c_strSelectedCollection, m_collectionInfo.Name);
                }
            }
        }

        protected override void Clear()
        {
            // Resets to an empty collection and forgets removed ids, so a later search can add
            // those resources again.
            ResourceLinkCollection = new ResourceLinkCollection(Parent.ExecuteUndoableOperation);
            m_listRemovedLinkResourceIds.Clear();
        }
        
        protected override void FindMore()
        {
            // Reruns DoWork with no limit; links already present are skipped by the duplicate
            // check, so only the held-back results are appended.
            ShowAllItems = true;
            DispatcherAsyncWorker.Start(Parent.WorkGroup, DoWork(this));
        }

        protected override void OnSettingsOpen()
        {
            // The action handed to the scope compares against this value, so a refresh runs only
            // when the selected collection changed while settings were open and a key is set.
            ResourceCollectionInfo collectionInfoPrevious = m_collectionInfo;

            m_scopeRefreshSettings = Scope.Create(() =>
            {
                if (Key != null && m_collectionInfo != collectionInfoPrevious)
                {
                    BehaviorUtility.TryExecute(RefreshBehavior);
                }
            });
        }
        
        protected override void OnSettingsClose()
        {
            DisposableUtility.Dispose(ref m_scopeRefreshSettings);
        }

        /// <summary>
        /// Gives the selector a provider for the selected collection, or one for all resources with
        /// the matching "all" title when nothing is selected.
        /// </summary>
        private ResourceListProvider GetSelectedResources()
        {
            ResourceListProvider resourceProvider =
                m_collectionInfo.IfNotNull(info => (ResourceListProvider)new ResourceListCollectionProvider(info, m_libraryCatalog));

            if (resourceProvider == null)
            {
                resourceProvider = new ResourceListAllProvider(IsCommentariesSection ? OurResources.CommentariesSectionAllCommentaries : OurResources.CollectionsSelectorAllResources);
            }

            return resourceProvider;
        }
    }
}
