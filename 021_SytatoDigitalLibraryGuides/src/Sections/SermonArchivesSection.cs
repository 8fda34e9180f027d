/*
 * Builds a guide section listing sermons whose labels match the guide key, either by a Bible
 * reference or by a preaching-theme title. DoWork scans the main index for matching "Sermon"
 * labels on the thread pool, then queries for where those labels occur and groups the hits by
 * resource. Hits are binned by series title, or by resource title when there is no series. Groups
 * are sorted by title, and the articles inside each group are sorted by date. The results are
 * published on the sync context through ResourceGroups and HasMore, and ShowMore lifts the initial
 * cap on visible groups.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Date;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public class SermonArchivesSection : GuideSection
    {
        /// <summary>
        /// Cap on groups exposed by ResourceGroups while HasMore is true; ShowMore removes the cap.
        /// </summary>
        const int c_MaxInitialResourceGroups = 10;

        /// <summary>
        /// Property names derived from lambdas so SetPropertyField and RaisePropertyChanged
        /// notifications stay in step with the property declarations.
        /// </summary>
        public static readonly string ResourceGroupsProperty = ExpressionUtility.GetPropertyName<SermonArchivesSection, ReadOnlyCollection<SermonArchivesItemGroup>>(s => s.ResourceGroups);
        public static readonly string HasMoreProperty = ExpressionUtility.GetPropertyName<SermonArchivesSection, bool>(s => s.HasMore);

        const string c_dateProperty = "Date";
        const string c_referencesProperty = "References";
        const string c_titleProperty = "Title";

        /// <summary>
        /// Only these catalog fields are fetched per resource: the id and title for the link, and
        /// the series for grouping.
        /// </summary>
        static readonly ResourceFieldSet s_resourceFieldSet = new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Title, ResourceField.Series);
        /// <summary>
        /// Captured once at type initialization and used as the sort date for sermons with no
        /// usable date, so they order after any article dated before that moment.
        /// </summary>
        static readonly DateTime s_lastSortDate = DateTime.Now;

        readonly LibraryCatalog m_libraryCatalog;
        readonly LibraryIndex m_libraryIndex;
        readonly ResourceLists m_resourceLists;
        readonly ResourceManager m_resourceManager;
        ReadOnlyCollection<SermonArchivesItemGroup> m_resourceGroups;
        bool m_hasMore;

        public SermonArchivesSection(LibraryCatalog libraryCatalog, LibraryIndex libraryIndex, ResourceManager resourceManager, ResourceLists resourceLists)
        {
            m_libraryCatalog = libraryCatalog;
            m_libraryIndex = libraryIndex;
            m_resourceManager = resourceManager;
            m_resourceLists = resourceLists;
        }

        public override string Name { get { return "SermonArchives"; } }
        public override string Title { get { return OurResources.SermonArchivesSectionTitle; } }
        public override string Description { get { return OurResources.SermonArchivesSectionDescription; } }
        public override string SortTitle { get { return OurResources.SermonArchivesSectionSortableTitle; } }
        public override int Version { get { return 1; } }

        /// <summary>
        /// While HasMore is true, only the first c_MaxInitialResourceGroups groups are returned;
        /// the full list stays in m_resourceGroups until ShowMore is called.
        /// </summary>
        public ReadOnlyCollection<SermonArchivesItemGroup> ResourceGroups
        {
            get
            {
                VerifyAccess();

                return !HasMore
                     ? m_resourceGroups
                     : EnumerableUtility.ToReadOnlyCollection(m_resourceGroups.Take(c_MaxInitialResourceGroups));
            }
            private set { SetPropertyField(ResourceGroupsProperty, value, ref m_resourceGroups); }
        }

        public bool HasMore
        {
            get { return m_hasMore; }
            private set { SetPropertyField(HasMoreProperty, value, ref m_hasMore); }
        }

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            // Only these two key kinds are handled; DoWork treats every key that is not a
            // preaching theme as a BibleReference, including a SermonTheme key whose
            // IsPreachingTheme is false.
            return kind == GuideKeyKind.SermonTheme
                || kind == GuideKeyKind.BibleReference;
        }

        protected override GuideSection OnCopy()
        {
            // The copy shares the same library services but none of the computed groups; they are
            // rebuilt when its work starts.
            return new SermonArchivesSection(m_libraryCatalog, m_libraryIndex, m_resourceManager, m_resourceLists);
        }

        protected override void Clear() {}

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        /// <summary>
        /// Clearing HasMore changes what the ResourceGroups getter returns without touching the
        /// stored list, so a change must be raised for ResourceGroups explicitly.
        /// </summary>
        public void ShowMore()
        {
            HasMore = false;
            RaisePropertyChanged(ResourceGroupsProperty);
        }

        /// <summary>
        /// Iterator run as an async workflow: each yielded AsyncAction switches threads, with index
        /// and resource work done on the thread pool and section properties assigned only after
        /// switching back to the sync context.
        /// </summary>
        static IEnumerable<AsyncAction> DoWork(SermonArchivesSection section)
        {
            using (section.StartWorking())
            {
                // make sure the section is empty here as the user might have switched guide tabs really fast.
                section.HasContent = false;
                // If the search finds no sermons, the early yield break leaves this empty
                // collection and HasContent false as the final state.
                section.ResourceGroups = ListUtility.CreateReadOnlyCollection<SermonArchivesItemGroup>();

                var elementReference = section.Key.Reference;
                var resourceLists = section.m_resourceLists;
                var libraryCatalog = section.m_libraryCatalog;
                var libraryIndex = section.m_libraryIndex;
                var resourceManager = section.m_resourceManager;

                // For a preaching theme, the key's reference is resolved to a PreachingTheme; if
                // the theme list cannot be opened, sermonPreachingTheme stays null and the
                // predicate below rejects every label.
                var isPreachingTheme = section.Key.Kind == GuideKeyKind.SermonTheme && ((SermonThemeGuideKey)section.Key).IsPreachingTheme;

                // Get all resource label references for Sermons that reference this reference
                yield return AsyncActions.SwitchToThreadPool;
                BibleReference sermonBibleReference = null;
                PreachingTheme sermonPreachingTheme = null;
                if (!isPreachingTheme)
                {
                    sermonBibleReference = (BibleReference)elementReference;
                }
                else
                {
                    var preachingThemes = resourceLists.OpenPreachingThemes();
                    if (preachingThemes != null)
                    {
                        sermonPreachingTheme = preachingThemes.GetThemeByReference((BibleKnowledgebaseReference)elementReference);
                    }
                }

                // Filter over every label in the index: the label must be of class "Sermon" and
                // carry a References property, even when matching by theme title.
                Func<DataTypeReference, bool> hasRelevantBibleReferences = x =>
                {
                    var candidate = (LabelReference) x;
                    if (candidate.ClassName != "Sermon") { return false; }

                    var referencesProperty = candidate.GetProperty<LabelReferenceProperty>(c_referencesProperty);
                    if (referencesProperty == null) { return false; }

                    // Theme matching is a substring test on the label's title values, while Bible
                    // matching tests whether any of the label's Bible references intersects the
                    // key's reference.
                    return isPreachingTheme
                         ? sermonPreachingTheme != null && HasRelevantPreachingThemes(candidate, sermonPreachingTheme.Title)
                         : HasRelevantBibleReferences(sermonBibleReference, referencesProperty);
                };

                ReadOnlyCollection<DataTypeReference> sermonReferences;
                ExecuteQueryResult searchResults;
                using (var searcher = libraryIndex.CreateMainSearcher())
                {
                    sermonReferences = searcher.FindMatchingReferences(AsyncWorkItem.Current, CommonDataTypes.Label, hasRelevantBibleReferences);
                    if (sermonReferences.Count == 0)
                    {
                        yield break;
                    }

                    // One query term per matched label reference, combined so a single query
                    // returns every document position where any of those labels occurs.
                    var sermonReferencesQueryTerm = new MultiQueryTerm(sermonReferences.Select(r => new DataTypeReferenceQueryTerm(r, DataTypeReferenceMatch.Default, null, null)));
                    var searchQuery = new TermQueryNode(sermonReferencesQueryTerm);

                    // ResultHitCount = 1 keeps one hit per result, which is the hit
                    // GetArticleDetails reads through Hits[0].
                    var queryOptions = new QueryOptions
                    {
                        DocumentComparer = StringComparer.Ordinal,
                        ResultOrder = SearchResultOrder.None,
                        ResultHitCount = 1
                    };
                    searchResults = searcher.ExecuteQuery(AsyncWorkItem.Current, searchQuery, queryOptions);
                }

                // put the results into bins by resource
                var resourceArticleInformation = new Dictionary<string, ResourceArticleInformation>();
                // Results are grouped per document and visited in ordinal document-id order;
                // UntilCanceled stops the loop if the work item is canceled.
                foreach (var resourceSearchResultsGrouping in AsyncEnumerableUtility.UntilCanceled(from x in searchResults.Results group x by x.DocumentId into y orderby y.Key select y))
                {
                    // ReSharper disable AccessToModifiedClosure
                    var resource = resourceManager.OpenResource(resourceSearchResultsGrouping.Key);
                    var info = libraryCatalog.GetResourceInfo(resourceSearchResultsGrouping.Key, s_resourceFieldSet);
                    // ReSharper restore AccessToModifiedClosure
                    if (!info.HasValue || resource == null)
                    {
                        continue;
                    }

                    var sermonArticles = EnumerableUtility.ToReadOnlyCollection(resourceSearchResultsGrouping.Select(x => GetArticleDetails(x, resource)));

                    // Falls back to the resource title, so a resource without a series still gets
                    // its own group.
                    var seriesTitle = !StringUtility.IsNullOrEmpty(info.Value.Series) ? info.Value.Series : info.Value.Title;

                    // The dictionary is keyed by that title string, so several resources of one
                    // series merge into one group; for example, two volumes with the same series
                    // land in one bin.
                    resourceArticleInformation.GetOrAddValue(seriesTitle, () => new ResourceArticleInformation())
                                              .AddSermonArchivesItems(sermonArticles.Select(x => new KeyValuePair<ResourceInfo, SermonArticle>(info.Value, x)));
                }

                // we need something that keeps order
                var orderedSortedArticles = resourceArticleInformation.OrderBy(x => x.Key.CreateSortTitle(Culture.Current.LanguageName)).ToList();

                // Everything below assigns section properties, so it runs back on the sync
                // context.
                yield return AsyncActions.SwitchToSyncContext;
                var sortedArticles = orderedSortedArticles.Select(x => new SermonArchivesItemGroup(x.Value.GetSermonArchivesItems(), x.Key)).ToList();
                // The threshold is one above the cap, so exactly 11 groups are all shown with
                // HasMore false, while 12 groups show 10 until ShowMore is called.
                section.HasMore = sortedArticles.Count > c_MaxInitialResourceGroups + 1;
                section.ResourceGroups = EnumerableUtility.ToReadOnlyCollection(sortedArticles);
                section.HasContent = sortedArticles.Count != 0;
            }
        }

        static bool HasRelevantBibleReferences(BibleReference sermonBibleReference, LabelReferenceProperty referencesProperty)
        {
            // Non-Bible values in the References property are ignored by OfType.
            return referencesProperty.Value.OfType<BibleReference>().Any(x => x.IntersectsWithConversion(sermonBibleReference));
        }

        static bool HasRelevantPreachingThemes(LabelReference labelReference, string preachingThemeTitle)
        {
            var titleProperty = labelReference.GetProperty<LabelStringProperty>(c_titleProperty);
            if (titleProperty == null) { return false; }

            // Contains here is the ordinal, case-sensitive string test, so a theme title matches
            // only when it appears verbatim in one of the title values.
            return titleProperty.Value.Any(x => x.Contains(preachingThemeTitle));
        }

        static SermonArticle GetArticleDetails(SearchResult searchResult, Resource resource)
        {
            // A one-character range at the hit offset is enough to read the rich text that
            // contains the label occurrence.
            var position = resource.CreateTextRangeFromIndexedOffset(searchResult.Hits[0].Offset, 1);

            var containingReferenceRanges = position.GetRichTextContent(WorkState.None);
            // A label either wraps the text as a RichTextReference or begins at the offset as a
            // RichTextReferenceStart; the first is preferred, and First throws if neither holds a
            // LabelReference.
            var labelReference = (LabelReference) (containingReferenceRanges.OfType<RichTextReference>().Select(x => x.Reference).FirstOrDefault(x => x is LabelReference) ??
                                                   containingReferenceRanges.OfType<RichTextReferenceStart>().Select(x => x.Reference).First(x => x is LabelReference));
            var referencesProperty = labelReference.GetProperty<LabelReferenceProperty>(c_referencesProperty);

            var bibleReferences = EnumerableUtility.ToReadOnlyCollection(referencesProperty.Value.OfType<BibleReference>());
            // The Bible references are sorted and merged before rendering, so overlapping or
            // adjacent references appear as combined links.
            var referenceLinks = EnumerableUtility.ToReadOnlyCollection(bibleReferences.SortAndMergeMixed().RenderRichTextCurrentCulture(DataTypeRenderStyle.Reference));

            ReadOnlyCollection<RichTextElement> sermonArchivesTimeSpanDate = null;
            var date = s_lastSortDate;
            var dateProperty = labelReference.GetProperty<LabelReferenceProperty>(c_dateProperty);
            if (dateProperty != null)
            {
                var rawDates = EnumerableUtility.ToReadOnlyCollection(dateProperty.Value.OfType<DateReference>());
                // The dates are rendered to rich text for display, and the same rendered text is
                // then reused as the input for the sortable DateTime.
                sermonArchivesTimeSpanDate = EnumerableUtility.ToReadOnlyCollection(ListUtility.EmptyIfNull(rawDates).RenderRichTextCurrentCulture(DataTypeRenderStyle.Reference));

                // The rendered date text is parsed back with the current culture; if it fails,
                // the article falls back to s_lastSortDate instead of DateTime.MinValue, which
                // would move it to the front.
                date = DateTime.TryParse(RichTextToPlainText.Convert(sermonArchivesTimeSpanDate), Culture.Current.FormatCultureInfo, DateTimeStyles.None, out date)
                     ? date
                     : s_lastSortDate;
            }

            var resourcePosition = resource.CreatePositionFromIndexedOffset(searchResult.Hits[0].Offset);
            return new SermonArticle { Position = resourcePosition, ReferenceLinks = referenceLinks, DateAsRichText = sermonArchivesTimeSpanDate, Date = date };
        }

        sealed class SermonArticle
        {
            public ResourcePosition Position { get; set; }
            public ReadOnlyCollection<RichTextElement> ReferenceLinks { get; set; }
            public ReadOnlyCollection<RichTextElement> DateAsRichText { get; set; }
            public DateTime Date { get; set; }
        }

        /// <summary>
        /// Collects the (resource info, article) pairs for one series bin across all resources that
        /// share it, keeping the resource info so each item links to its own resource.
        /// </summary>
        sealed class ResourceArticleInformation
        {
            readonly List<KeyValuePair<ResourceInfo, SermonArticle>> m_sermonArticles = new List<KeyValuePair<ResourceInfo, SermonArticle>>();

            public void AddSermonArchivesItems(IEnumerable<KeyValuePair<ResourceInfo, SermonArticle>> newItems)
            {
                m_sermonArticles.AddRange(newItems);
            }

            public IEnumerable<SermonArchivesItem> GetSermonArchivesItems()
            {
                // Sorting is by date first, with undated articles given s_lastSortDate, and ties
                // are broken by the sort title of the article's display article in the current
                // language.
                var sortedArticles = m_sermonArticles.OrderBy(article => article.Value.Date)
                                                     .ThenBy(article => article.Value.Position.DisplayArticle.Title.CreateSortTitle(Culture.Current.LanguageName));

                // The projection is lazy, so ResourceLink and SermonArchivesItem objects are
                // created each time the returned sequence is enumerated.
                return sortedArticles.Select(article =>
                {
                    var resourceInfo = article.Key;
                    return new SermonArchivesItem(ResourceLink.Create(resourceInfo.Title, article.Key.ResourceId, article.Value.Position),
                                                  article.Value.ReferenceLinks, article.Value.DateAsRichText);
                });
            }
        }
    }
}
