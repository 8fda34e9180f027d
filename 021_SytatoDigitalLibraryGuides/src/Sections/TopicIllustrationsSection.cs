/*
 * Builds a guide section for topic keys that lists sermon illustrations matching the topic's
 * headword. DoWork runs as an async iterator and does most of its work on the thread pool. It
 * picks a headword, then gathers matches from two sources: a phrase search over the headings of
 * sermon illustration resources, and segment milestone lookups in sermon file resources. These
 * merge in an IllustrationSearchResult, which is flattened into link data and stored whole. Back
 * on the sync context, the first ten links are published as TopicLinkCollection, and
 * ShowMoreResourceLinks can later republish the full list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.RichText;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Indexes;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.Globalization;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public class TopicIllustrationsSection : GuideSection
    {
        /// <summary>
        /// Caps how many links DoWork publishes at first; ShowAllResourceLinks is true only when
        /// the available total is within this cap.
        /// </summary>
        private const int c_initialReferenceLinkCount = 10;

        /// <summary>
        /// Collects the matches for one headword from both sources, with HitCount as their running
        /// total: for example, 3 search hits plus sermon files adding 2 and 1 gives a HitCount of
        /// 6.
        /// </summary>
        private class IllustrationSearchResult
        {
            public IllustrationSearchResult(string word, int hitCount, HitsByResourceResults hitsByResourceResults)
                : this(word)
            {
                this.HitCount = hitCount;
                this.HitsByResourceResults = hitsByResourceResults;
            }

            /// <summary>
            /// Used when only sermon files matched, so HitCount starts at 0 and
            /// HitsByResourceResults stays null, which DoWork checks before iterating search hits.
            /// </summary>
            public IllustrationSearchResult(string word)
            {
                this.Word = word;
                m_sermonFileIllustrations = new List<TopicIllustrationResourceLinkData>();
                // The wrapper is made once over the same list, so later AddRange calls show
                // through SermonFileIllustrations without rebuilding it.
                m_sermonFileIllustrationsReadOnly = m_sermonFileIllustrations.AsReadOnly();
            }

            /// <summary>
            /// Adds the count and the items together so HitCount keeps matching the list length;
            /// nothing is deduplicated.
            /// </summary>
            public void AddSermonFileIllustrations(ICollection<TopicIllustrationResourceLinkData> sermonFileIllustrations)
            {
                this.HitCount += sermonFileIllustrations.Count;
                m_sermonFileIllustrations.AddRange(sermonFileIllustrations);
            }

            public string Word { get; private set; }

            public int HitCount { get; private set; }

            public HitsByResourceResults HitsByResourceResults { get; private set; }

            public ReadOnlyCollection<TopicIllustrationResourceLinkData> SermonFileIllustrations
            {
                get
                {
                    return m_sermonFileIllustrationsReadOnly;
                }
            }

            private readonly List<TopicIllustrationResourceLinkData> m_sermonFileIllustrations;
            private readonly ReadOnlyCollection<TopicIllustrationResourceLinkData> m_sermonFileIllustrationsReadOnly;
        }

        /// <summary>
        /// Holds the target of one link: the resource, the title shown for it, and the position to
        /// open. It is turned into a ResourceLink only when links are published.
        /// </summary>
        private class TopicIllustrationResourceLinkData
        {
            public TopicIllustrationResourceLinkData(string resourceId, string resourceTitle, ResourcePosition position)
            {
                this.ResourceId = resourceId;
                this.ResourceTitle = resourceTitle;
                this.ResourcePosition = position;
            }

            public string ResourceId { get; private set; }

            public string ResourceTitle { get; private set; }

            public ResourcePosition ResourcePosition { get; private set; }
        }

        /// <summary>
        /// All four dependencies are required because DoWork uses each of them and OnCopy passes
        /// them on to the copy.
        /// </summary>
        public TopicIllustrationsSection(
            ResourceManager resourceManager,
            LibraryCatalog libraryCatalog,
            LibraryIndex libraryIndex,
            ResourceLists resourceLists)
        {
            if (resourceManager == null)
                throw new ArgumentNullException("resourceManager");
            if (libraryCatalog == null)
                throw new ArgumentNullException("libraryCatalog");
            if (libraryIndex == null)
                throw new ArgumentNullException("libraryIndex");
            if (resourceLists == null)
                throw new ArgumentNullException("resourceLists");

            m_resourceManager = resourceManager;
            m_libraryCatalog = libraryCatalog;
            m_libraryIndex = libraryIndex;
            m_resourceLists = resourceLists;
        }

        public override string Name
        {
            get { return "TopicIllustrations"; }
        }

        public override string Title
        {
            get { return OurResources.GuidePanelTopicIllustrationsSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.GuidePanelTopicIllustrationsSectionDescription; }
        }

        public override string SortTitle
        {
            get { return OurResources.GuidePanelTopicIllustrationsSectionTitle; }
        }

        public override int Version
        {
            get { return 1; }
        }

        /// <summary>
        /// Both the getter and the setter call VerifyAccess, so DoWork switches back to the sync
        /// context before assigning this property.
        /// </summary>
        public ResourceLinkCollection TopicLinkCollection
        {
            get
            {
                VerifyAccess();
                return m_topicLinkCollection;
            }
            private set
            {
                VerifyAccess();

                SetPropertyField(TopicLinkCollectionProperty, value, ref m_topicLinkCollection);
            }
        }

        /// <summary>
        /// The name is computed from the lambda, so it always matches the property passed to
        /// SetPropertyField.
        /// </summary>
        public static readonly string TopicLinkCollectionProperty = ExpressionUtility.GetPropertyName<TopicIllustrationsSection, ResourceLinkCollection>(x => x.TopicLinkCollection);

        private ResourceLinkCollection m_topicLinkCollection;

        /// <summary>
        /// Tells whether every available link is already in TopicLinkCollection. It is set after
        /// each run and forced true by ShowMoreResourceLinks.
        /// </summary>
        public bool ShowAllResourceLinks
        {
            get
            {
                VerifyAccess();
                return m_showAllResourceLinks;
            }
            private set
            {
                SetPropertyField(ShowAllResourceLinksProperty, value, ref m_showAllResourceLinks);
            }
        }

        public static string ShowAllResourceLinksProperty = ExpressionUtility.GetPropertyName<TopicIllustrationsSection, bool>(x => x.ShowAllResourceLinks);

        private bool m_showAllResourceLinks;

        /// <summary>
        /// The flag is set first. If DoWork has not yet stored its links, only the flag changes.
        /// Otherwise the collection is rebuilt from the whole stored list rather than extended.
        /// </summary>
        public void ShowMoreResourceLinks()
        {
            ShowAllResourceLinks = true;

            if (m_availableTopicResourceLinks != null)
            {
                TopicLinkCollection = new ResourceLinkCollection(
                    Parent.ExecuteUndoableOperation,
                    m_availableTopicResourceLinks.Select(link => ResourceLink.Create(link.ResourceTitle, link.ResourceId, link.ResourcePosition)));
            }
        }

        /// <summary>
        /// DoWork casts Key.Reference to BibleKnowledgebaseReference, which relies on this section
        /// being used only for Topic keys.
        /// </summary>
        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            return kind == GuideKeyKind.Topic;
        }

        /// <summary>
        /// The copy shares the same dependency objects but none of the computed links or flags.
        /// </summary>
        protected override GuideSection OnCopy()
        {
            return new TopicIllustrationsSection(m_resourceManager, m_libraryCatalog, m_libraryIndex, m_resourceLists);
        }

        /// <summary>
        /// Resets the flags and the published collection, which leaves HasContent false until the
        /// work runs again.
        /// </summary>
        protected override void Clear()
        {
            this.CanContinue = false;
            this.HasContent = false;

            this.TopicLinkCollection = null;
        }

        /// <summary>
        /// Only the published items are exported, so at most ten unless ShowMoreResourceLinks has
        /// run. Each becomes a paragraph: a link to the article position labeled with its
        /// description, a tab, then a link to the resource labeled with its title. Notes are
        /// appended when present.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            var elements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            foreach (var link in this.TopicLinkCollection.Items)
            {
                using (elements.AddScopedElement(new RichTextParagraph()))
                {
                    using (elements.AddScopedElement(new Sytato.DigitalLibrary.RichText.RichTextResourceLink
                    {
                        ResourceId = link.ResourceId,
                        Position = link.ArticlePosition.SaveToString()
                    }))
                    {
                        elements.Add(new RichTextRun { Text = link.Description });
                    }
                    elements.Add(new RichTextTab());
                    using (elements.AddScopedElement(new Sytato.DigitalLibrary.RichText.RichTextResourceLink
                    {
                        ResourceId = link.ResourceId,
                    }))
                    {
                        elements.Add(new RichTextRun { Text = link.ResourceTitle });
                    }
                }
            }

            if (Notes != null)
                elements.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));

            return elements;
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            // DoWork is static and takes the section explicitly, and each AsyncAction it yields
            // moves execution between the thread pool and the sync context.
            return DoWork(this);
        }

        private static IEnumerable<AsyncAction> DoWork(TopicIllustrationsSection section)
        {
            // The using block ends the working state when the iterator finishes or is disposed
            // early.
            using (var work = section.StartWorking())
            {
                LibraryIndex libraryIndex = section.m_libraryIndex;
                LibraryCatalog libraryCatalog = section.m_libraryCatalog;
                ResourceManager resourceManager = section.m_resourceManager;
                ResourceLists resourceLists = section.m_resourceLists;
                GuideKey key = section.Key;
                // Safe only because OnSupportsKind accepts only Topic keys.
                BibleKnowledgebaseReference biblekbRef = (BibleKnowledgebaseReference)section.Key.Reference;

                // First, open the headword for our key.
                // Add up the results from the search functions to determine the results of the section.
                yield return AsyncActions.SwitchToThreadPool;

                // The headword comes from the controlled vocabulary concept's preferred term when
                // the vocabulary and the concept exist and the concept has terms; otherwise the
                // key's rendered text is used.
                LorvinixControlledVocabularyResource lcvResource = resourceLists.OpenControlledVocabulary();
                Concept thisConcept = lcvResource != null ? lcvResource.GetConcept(biblekbRef.Value) : null;
                string headword;
                if ((thisConcept != null) && (thisConcept.Terms.Count != 0))
                    headword = thisConcept.Terms.First(t => t.IsPreferred).Text;
                else
                    headword = key.Render(resourceLists);

                IllustrationSearchResult illustrationSearchResult = null;

                // Button 1: "Sermon Illustrations" articles, specifically
                List<string> sermonIllustrationResourceIds = resourceLists.GetSermonIllustrations(ResourceFieldSet.ResourceId).Select(info => info.ResourceId).ToList();
                // The headword is split into words for the current culture. Each word becomes a
                // case-insensitive, culture-invariant text term matched at the start of the
                // "heading" field, and the terms are joined as a phrase, so "Grace of God" needs
                // all three words in order.
                QueryNode topicQueryNode = new TermQueryNode(
                                            new Sytato.SearchEngine.PhraseQueryTerm(
                                                PhraseOrigin.Word,
                                                WordBreaker.GetWords(headword, Culture.Current).Select(
                                                    w => new TextQueryTerm(
                                                            w.ToString(),
                                                            null,
                                                            TextMatch.Text,
                                                            System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant,
                                                            EnumerableUtility.Enumerate(new QueryTermFields(EnumerableUtility.Enumerate("heading"), QueryTermFieldMatch.Start)), null, null))));
                // The query range is limited to the sermon illustration resource ids gathered just
                // above.
                Query topicQuery = new Query(string.Empty, topicQueryNode, new QueryRange(new ResourceListResourceRange(sermonIllustrationResourceIds)));
                IHitsByResourceSearcher topicSermonIllustrationsSearcher = new HitsByResourceLibrarySearcher(libraryIndex, Comparer<string>.Default, topicQuery);
                SearchResultSummary searchResultSummary;
                // Asks for every result, from 0 to Int32.MaxValue. With zero hits no result object
                // is created here, so illustrationSearchResult stays null.
                HitsByResourceResults hitsByResourceResults = topicSermonIllustrationsSearcher.GetResults(AsyncWorkItem.Current, 0, Int32.MaxValue, out searchResultSummary);
                if (searchResultSummary.HitCount != 0)
                    illustrationSearchResult = new IllustrationSearchResult(headword, searchResultSummary.HitCount, hitsByResourceResults);

                // Button 2: "Sermon Illustration" fields within Sermon Manuscript articles
                foreach (var resourceInfo in resourceLists.GetSermonFileIllustrations(new ResourceFieldSet(ResourceField.Title)))
                {
                    // A resource that cannot be opened is skipped.
                    Resource resource = resourceManager.OpenResource(resourceInfo.ResourceId);
                    if (resource != null)
                    {
                        // Each segment milestone index is searched for the headword in that
                        // index's own headword language, and each match's text position becomes
                        // link data tagged with this resource's id and title.
                        List<TopicIllustrationResourceLinkData> sermonFileIllustrations = resource.MilestoneIndexes.
                            Where(x => x.MilestoneKind == ResourceMilestoneKind.Segment)
                            .SelectMany(x => x.FindMilestones(new ResourceMilestoneQuery(headword, x.HeadwordLanguage)))
                            .Select(x => new TopicIllustrationResourceLinkData(resourceInfo.ResourceId, resourceInfo.Title, x.Range.TextRange.Position))
                            .ToList();

                        if (sermonFileIllustrations.Count != 0)
                        {
                            // Created lazily, so a result exists whenever either source found
                            // anything.
                            if (illustrationSearchResult == null)
                                illustrationSearchResult = new IllustrationSearchResult(headword);

                            illustrationSearchResult.AddSermonFileIllustrations(sermonFileIllustrations);
                        }
                    }
                }

                // resourceTitlePerIds caches catalog titles, so each resource id is looked up once
                // even when it appears again.
                var topicResourceLinks = new List<TopicIllustrationResourceLinkData>();
                var resourceTitlePerIds = new Dictionary<string, string>();

                if (illustrationSearchResult != null)
                {
                    if (illustrationSearchResult.HitsByResourceResults != null)
                    {
                        foreach (var hit in illustrationSearchResult.HitsByResourceResults.Resources.UntilCanceled())
                        {
                            var resourceId = hit.ResourceId;
                            if (!resourceTitlePerIds.ContainsKey(resourceId))
                            {
                                var resourceInfo = libraryCatalog.GetResourceInfo(resourceId, new ResourceFieldSet(ResourceField.Title));
                                // A missing catalog entry is cached as a null title, and the hits
                                // of that resource are then dropped.
                                resourceTitlePerIds[resourceId] = resourceInfo.HasValue ? resourceInfo.Value.Title : null;
                            }
                            string title = resourceTitlePerIds[resourceId];
                            var resource = resourceManager.OpenResource(resourceId);
                            if ((title != null) && (resource != null))
                            {
                                // Each hit offset is mapped to a resource position and widened to
                                // its enclosing block, so the link opens at the start of the block
                                // that holds the hit.
                                topicResourceLinks.AddRange(
                                    hit.Hits
                                    .Select(h => resource.CreatePositionFromIndexedOffset(h.Offset).TextRange.Expand(ResourceTextUnit.Block).Position)
                                    .Select(position => new TopicIllustrationResourceLinkData(resourceId, title, position)));
                            }
                        }
                    }
                    // Sermon file links come after the search hits, which puts search results
                    // first in the list that is cut to ten.
                    topicResourceLinks.AddRange(illustrationSearchResult.SermonFileIllustrations);
                }

                var themes = section.m_resourceLists.OpenPreachingThemes();
                if (themes != null)
                    themes.GetThemesWithConcept(biblekbRef);

                // The full list is stored before switching threads; ShowMoreResourceLinks reads it
                // later to show every link.
                section.m_availableTopicResourceLinks = topicResourceLinks.ToReadOnlyCollection();

                // The switch is needed because the property setters below call VerifyAccess.
                yield return AsyncActions.SwitchToSyncContext;

                // Only the first ten links are published: with 14 links the collection has 10 and
                // ShowAllResourceLinks is false; with 7, it has 7 and the flag is true.
                section.TopicLinkCollection = new ResourceLinkCollection(
                    section.Parent.ExecuteUndoableOperation,
                    (topicResourceLinks.Take(c_initialReferenceLinkCount)).Select(
                        link => ResourceLink.Create(link.ResourceTitle, link.ResourceId, link.ResourcePosition)));
                section.ShowAllResourceLinks = section.m_availableTopicResourceLinks.Count <= c_initialReferenceLinkCount;

                // HasContent follows the published items, so a topic with no matches in either
                // source ends with no content.
                section.HasContent = section.TopicLinkCollection.Items.Count > 0;
            }
        }

        private readonly LibraryIndex m_libraryIndex;
        private readonly LibraryCatalog m_libraryCatalog;
        private readonly ResourceManager m_resourceManager;
        private readonly ResourceLists m_resourceLists;
        /// <summary>
        /// The full result of the last run. It stays null until DoWork stores it, and
        /// ShowMoreResourceLinks checks for that.
        /// </summary>
        private ReadOnlyCollection<TopicIllustrationResourceLinkData> m_availableTopicResourceLinks;
    }
}
