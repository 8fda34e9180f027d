/*
 * Presents a set of weighted words, each mapped by its content to a collection of resource links,
 * in tag, cloud or list view, and exports the current view as rich text. Derived classes fill
 * Words and ResourceWords and supply Preferences. This base class keeps the selected word, builds
 * the list-mode tree items, and looks up concepts and preaching themes. Most getters call
 * VerifyAccess, so state is read and written on the owning context. Both async workers therefore
 * read state on the sync context, query resources on the thread pool, and switch back to the sync
 * context before publishing results. Selecting a word through WordSelectedBehavior sets
 * SelectedResourceWordTitle, which starts LoadSelectedWordConcept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Sytato.DigitalLibrary.Controls;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.PreachingThemes;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public abstract class ResourceWordsSection : GuideSection
    {
        #region GuideSection Implementation
        // Export

        /// <summary>Serialize data into the the RichText elements.</summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            // Grey used for the resource title run after each link, set apart from the default
            // text color of the description.
            var sourceColor = Color32.FromRgb(180, 180, 180);

            // The section heading elements come first, so the word content always follows the
            // title and subtitle.
            var output = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            // Append actual content
            using (output.AddScopedElement(new RichTextParagraph()))
            {
                // Reads the field directly, so export makes no VerifyAccess check. There is no
                // List case, so in list mode this first paragraph stays empty and the words are
                // written further down.
                switch (m_viewMode)
                {
                    case ResourceWordsSectionViewMode.Tags:
                    {
                        // Each weighted word is wrapped so the tag cloud view model can size it.
                        var tagCloudElements = new List<TagCloudElement>();
                        foreach (var word in Words)
                            tagCloudElements.Add(new TagCloudElement(word));

                        // Only the font sizes computed from these settings are used below; no
                        // layout is drawn. MinFontSize and MaxFontSize bound the size range.
                        var tagCloudSettings = new TagCloudSettings
                        {
                            Width = 1, 
                            Height = 1, 

                            FontFamily = FontFamily.Source, 
                            IsFlatCloud = false, 
                            Layout = TagCloudLayout.Rectangle, 
                            MinFontSize = MinFontSize, 
                            MaxFontSize = MaxFontSize, 
                            Measurer = new TagCloudMeasurer(), 
                            Padding = 0, 
                            Quality = TagCloudQuality.Better
                        };

                        var tagCloudViewModel = new TagCloudViewModel(tagCloudElements, tagCloudSettings);
                        // Fills in each element's font size, which the loop below copies into a
                        // run of its own.
                        tagCloudViewModel.ComputeWordHeights();

                        // Every word becomes one run inside the same paragraph, at its computed
                        // size.
                        foreach (var tagCloudElement in tagCloudViewModel.Elements)
                        {
                            output.Add(new RichTextRun
                            {
                                Text = tagCloudElement.Text, 
                                FontSize = tagCloudElement.FontSize, 
                                FontFamily = FontFamily.Source
                            });
                        }

                        break;
                    }

                    case ResourceWordsSectionViewMode.Cloud:
                    {
                        // The bitmap is scaled for Draft output even though the view model's
                        // quality is High.
                        const BitmapRenderQuality quality = BitmapRenderQuality.Draft;
                        const BitmapRenderQuality viewModelQuality = BitmapRenderQuality.High;

                        // Ratio of the two DPI values. For example, if High had twice Draft's DPI
                        // and the page were 600 wide, the constraint width would be (int)(600 * 2)
                        // = 1200.
                        var renderScale = (double)BitmapSourceUtility.GetDpiForQuality(viewModelQuality) /
                                              BitmapSourceUtility.GetDpiForQuality(quality);
                        // MustContain with the scaled page size sets how far
                        // ScaleToUniformlyFitOrFill scales the bitmap.
                        var sizingConstraint = new BitmapSizeConstraint
                                               {
                                                    Kind = BitmapSizeConstraintKind.MustContain, 
                                                    Width = (int)(PageSize.Width * renderScale), 
                                                    Height = (int)(PageSize.Height * renderScale)
                                               };
                        // The bitmap comes from the view model passed in through
                        // CloudGenericViewModelWithBitmap.
                        var bitmap = BitmapSourceUtility.ScaleToUniformlyFitOrFill(
                            m_cloudGenericViewModelWithBitmap.GetBitmap(), sizingConstraint);

                        output.Add(new RichTextBitmap { Bitmap = bitmap });

                        break;
                    }
                }
            }

            // In tag and cloud modes the export adds a blank paragraph, then the selected word
            // with its links. When a word is selected, this assumes SelectedResourceWordTitle is
            // a key in ResourceWords; the indexer throws if it is missing.
            if (m_viewMode == ResourceWordsSectionViewMode.Cloud || m_viewMode == ResourceWordsSectionViewMode.Tags)
            {
                // An empty paragraph that separates the word content from the selected word's
                // details.
                using (output.AddScopedElement(new RichTextParagraph()))
                {
                }

                // The title run is added even when no word is selected, in which case its text is
                // null.
                using (output.AddScopedElement(new RichTextParagraph()))
                    output.Add(new RichTextRun { Text = SelectedResourceWordTitle, FontFamily = FontFamily.Source });

                // Links are listed only for a selected word, one paragraph per link.
                if (SelectedResourceWordTitle != null)
                    output.AddRange(GenerateLinksAndSourcesRichText(ResourceWords[SelectedResourceWordTitle].Items, sourceColor));
            }
            else
            {
                // In list mode, only visible tree items are exported. Expanded items also get
                // their article links.
                foreach (var word in TreeViewWords)
                {
                    if (word.IsVisible)
                    {
                        using (output.AddScopedElement(new RichTextParagraph()))
                            output.Add(new RichTextRun { Text = word.ResourceWord.Content, FontFamily = FontFamily.Source });

                        if (word.IsExpanded)
                            output.AddRange(GenerateLinksAndSourcesRichText(word.Articles, sourceColor));
                    }
                }
            }

            // The list holds the heading, the content paragraph, and then either the selected
            // word's details or the tree items.
            return output;
        }

        #endregion

        #region Abstract Implementations

        /// <summary>
        /// Supplied by each derived class. SelectedViewMode reads and writes the stored view mode
        /// through it.
        /// </summary>
        protected abstract ResourceWordSectionPreferences Preferences { get; }

        #endregion

        #region Common Functionality

        /// <summary>
        /// Exposes the default of Tags to derived classes.
        /// </summary>
        protected static ResourceWordsSectionViewMode DefaultViewMode { get { return c_defaultViewMode; } }

        /// <summary>
        /// Exposes the 200-word limit to derived classes.
        /// </summary>
        protected static int MaxWords { get { return c_maxWords; } }

        /// <summary>
        /// Maps word content to its links. The export, the tree builder and both behaviors index it
        /// with a word's content.
        /// </summary>
        protected ReadOnlyDictionary<string, ResourceLinkCollection> ResourceWords
        {
            get { return m_resourceWords; }
            set { m_resourceWords = value; }
        }

        /// <summary>
        /// Clears the words and resource words.
        /// </summary>
        protected override void Clear()
        {
            // TreeViewWords is cleared too, so UpdateTreeViewWords can rebuild the tree view for
            // newly loaded words.
            TreeViewWords = null;
            // The rest of the selection state is reset too. Setting SelectedResourceWordTitle to
            // null starts a load that clears the selected concepts and themes.
            ResourceWords = null;
            Words = null;
            SelectedResourceWordTitle = null;
            SelectedResourceWord = null;
        }

        /// <summary>
        /// Updates tree view words.
        /// </summary>
        protected void UpdateTreeViewWords()
        {
            // Acts only in List mode, once words exist and the tree has not yet been built. Parent
            // must be present, because its work group runs the worker.
            if (SelectedViewMode != ResourceWordsSectionViewMode.List || Words == null || TreeViewWords != null || Parent == null) return;

            // DoUpdateTreeViewWords runs the lookups off the owning context and publishes on it.
            DispatcherAsyncWorker.Start(Parent.WorkGroup, DoUpdateTreeViewWords(this));
        }

        /// <summary>
        /// Loads concepts for the specified word. If no concepts are found, it returns an empty list.
        /// The concepts are then used for finding preaching themes.
        /// </summary>
        protected virtual IEnumerable<Concept> LoadConceptsForWord(string word)
        {
            // The base yields nothing, so the selected word has no concepts and no themes are
            // found unless a derived class overrides this.
            yield break;
        }

        private static IEnumerable<AsyncAction> DoUpdateTreeViewWords(ResourceWordsSection section)
        {
            // The work state is held until the worker finishes or breaks out early.
            using (var workState = section.StartWorking())
            {
                // Properties are read on the sync context, because their getters call
                // VerifyAccess.
                yield return AsyncActions.SwitchToSyncContext;

                var resources = section.ResourceLists;
                // The conditions are checked again, because the mode, the words or the tree may
                // have changed after the worker was queued.
                if (section.SelectedViewMode != ResourceWordsSectionViewMode.List || section.Words == null || section.TreeViewWords != null)
                    yield break;

                // The words and the dictionary are taken here, so the thread-pool code uses these
                // references and makes no VerifyAccess calls.
                var words = section.Words;
                var resourceWords = section.ResourceWords;
                yield return AsyncActions.SwitchToThreadPool;

                // Either resource may be null. Each missing one simply leaves the matching list
                // empty.
                var preachingThemesResource = resources == null ? null : resources.OpenPreachingThemes();
                var controlledVocabulary = resources == null ? null : resources.OpenControlledVocabulary();

                var treeViewWords = new List<ResourceWordsSectionTreeViewWordItem>();
                foreach (var word in words)
                {
                    var preachingThemes = new List<PreachingTheme>();
                    var concepts = new List<Concept>();
                    if (controlledVocabulary != null)
                    {
                        // Only exact text matches of the word's content count as concepts.
                        var matchedConcepts = controlledVocabulary.FindConcepts(new ConceptQuery
                                              {
                                                  Text = word.Content, 
                                                  ExactTextMatchesOnly = true
                                              },
                                              AsyncWorkItem.Current);
                        foreach (var result in matchedConcepts)
                        {
                            // A concept is kept once even if several results carry it. Themes are
                            // appended for every result with no removal of duplicates.
                            if (!concepts.Contains(result.Concept))
                                concepts.Add(result.Concept);

                            if (preachingThemesResource != null)
                                preachingThemes.AddRange(preachingThemesResource.GetThemesWithConcept(result.Concept.CreateReference()));
                        }
                    }

                    // Each word's content must be a key in resourceWords, or the indexer throws.
                    treeViewWords.Add(new ResourceWordsSectionTreeViewWordItem(word, preachingThemes.ToReadOnlyCollection(), concepts.ToReadOnlyCollection(), resourceWords[word.Content]));
                }

                // For example, with 25 words, hasMore is true and only the 20 heaviest start
                // visible. With 20 or fewer, every item is visible.
                var hasMore = (words.Count > c_maxInitialTreeViewWordCount);
                // Sorted by weight, heaviest first, so visibility goes to the heaviest words.
                var sortedTreeViewWords = treeViewWords.OrderByDescending(word => word.ResourceWord.Weight).ToList().AsReadOnly();
                if (hasMore)
                {
                    // treeViewWords has one item per word, so indexes 0 to 19 exist whenever
                    // hasMore is true.
                    for (var wordIndex = 0; wordIndex < c_maxInitialTreeViewWordCount; wordIndex++)
                        sortedTreeViewWords[wordIndex].IsVisible = true;
                } 
                else 
                {
                    foreach (var treeViewWord in sortedTreeViewWords)
                        treeViewWord.IsVisible = true;
                }

                // Results are published on the sync context, where the setters and property
                // notifications belong.
                yield return AsyncActions.SwitchToSyncContext;

                // The unsorted list is published first, and CanContinue is set between the two
                // assignments.
                section.TreeViewWords = treeViewWords.ToReadOnlyCollection();
                section.CanContinue = hasMore;
                // The final list is alphabetical by content. Visibility was already chosen by
                // weight, so the visible items can be scattered through it.
                section.TreeViewWords = sortedTreeViewWords.OrderBy(word => word.ResourceWord.Content).ToList().AsReadOnly();
            }
        }

        #endregion

        #region Rich Text

        /// <summary>
        /// Writes one paragraph per link: a tab, the description, a tab, then the resource title in
        /// the source color. An empty collection yields no elements.
        /// </summary>
        private IEnumerable<RichTextElement> GenerateLinksAndSourcesRichText(ReadOnlyCollection<ResourceLink> resourceLinks, Color32 sourceColor)
        {
            var output = new List<RichTextElement>();

            foreach (var resourceLink in resourceLinks)
            {
                using (output.AddScopedElement(new RichTextParagraph()))
                {
                    // Append the link
                    output.Add(new RichTextTab());
                    output.Add(new RichTextRun { Text = resourceLink.Description, FontFamily = FontFamily.Source });

                    // Append the source for the link
                    output.Add(new RichTextTab());
                    output.Add(new RichTextRun { Text = resourceLink.ResourceTitle, FontFamily = FontFamily.Source, FontColor = sourceColor });
                }
            }

            return output.AsReadOnly();
        }

        /// <summary>
        /// Started each time SelectedResourceWordTitle changes. Fills in concepts and themes for
        /// the new title.
        /// </summary>
        private static IEnumerable<AsyncAction> LoadSelectedWordConcept(ResourceWordsSection section)
        {
            yield return AsyncActions.SwitchToSyncContext;

            var resources = section.ResourceLists;
            var word = section.SelectedResourceWordTitle;
            // With no selection, both results are cleared right away without leaving the sync
            // context.
            if (word == null)
            {
                section.SelectedResourceWordPreachingThemes = null;
                section.SelectedResourceWordConcepts = null;
                yield break;
            }

            yield return AsyncActions.SwitchToThreadPool;

            // LoadConceptsForWord is called on the thread pool, so overrides must not touch state
            // that requires access to the owning context.
            var concepts = section.LoadConceptsForWord(word).ToReadOnlyCollection();
            var preachingThemesResource = resources == null ? null : resources.OpenPreachingThemes();
            // Stays null when no preaching themes resource opens. It becomes an empty collection
            // when the resource opens but no theme matches.
            ReadOnlyCollection<PreachingTheme> preachingThemes = null;
            if (preachingThemesResource != null)
            {
                var themes = new List<PreachingTheme>();
                foreach (var concept in concepts)
                    themes.AddRange(preachingThemesResource.GetThemesWithConcept(concept.CreateReference()));

                // Themes sharing a title keep only their first occurrence. For example, two
                // concepts linked to the same titled theme give one entry.
                preachingThemes = themes.DistinctBy(x => x.Title).ToReadOnlyCollection();
            }

            yield return AsyncActions.SwitchToSyncContext;

            // Both results are assigned together on the sync context.
            section.SelectedResourceWordConcepts = concepts;
            section.SelectedResourceWordPreachingThemes = preachingThemes;
        }

        #endregion

        #region Members

        /// <summary>
        /// Public static bounds on the tag font sizes, shared by every section. Tags mode export
        /// passes them to the tag cloud settings.
        /// </summary>
        public static int MaxFontSize = 60;
        public static int MinFontSize = 12;

        /// <summary>
        /// Used for every run this class exports and for the tag cloud layout.
        /// </summary>
        public static FontFamily FontFamily = new FontFamily("Candara");

        /// <summary>
        /// Links beyond this count are held back until show-more is requested. See
        /// WordSelectedBehavior.
        /// </summary>
        private const int c_resourceLinkCollectionShowMoreThreshold = 10;
        private const int c_maxWords = 200;
        /// <summary>
        /// Number of heaviest words shown at first in list mode. LoadRemainingItems reveals the
        /// rest.
        /// </summary>
        private const int c_maxInitialTreeViewWordCount = 20;
        private const ResourceWordsSectionViewMode c_defaultViewMode = ResourceWordsSectionViewMode.Tags;

        /// <summary>
        /// Names are taken from lambda expressions, so the strings passed to SetPropertyField
        /// follow the members they name.
        /// </summary>
        public static readonly string CloudGenericViewModelWithBitmapProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.CloudGenericViewModelWithBitmap);
        public static readonly string TagGenericViewModelWithBitmapProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.TagGenericViewModelWithBitmap);
        public static readonly string SelectedViewModeProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.SelectedViewMode);
        public static readonly string SelectedResourceWordProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.SelectedResourceWord);
        public static readonly string SelectedResoureWordHasMoreProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.SelectedResoureWordHasMore);
        public static readonly string SelectedResourceWordTitleProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.SelectedResourceWordTitle);
        public static readonly string SelectedResourceWordConceptsProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.SelectedResourceWordConcepts);
        public static readonly string SelectedResourceWordPreachingThemesProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.SelectedResourceWordPreachingThemes);
        public static readonly string WordsProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.Words);
        public static readonly string TreeViewWordsProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.TreeViewWords);
        public static readonly string CloudViewWordsProperty = ExpressionUtility.GetPropertyName((ResourceWordsSection x) => x.CloudViewWords);
        /// <summary>
        /// The order in which view modes are offered through ViewModes.
        /// </summary>
        private static readonly ReadOnlyCollection<ResourceWordsSectionViewMode> s_viewModes = new List<ResourceWordsSectionViewMode> 
        { 
            ResourceWordsSectionViewMode.Tags, 
            ResourceWordsSectionViewMode.Cloud, 
            ResourceWordsSectionViewMode.List
        }.AsReadOnly();

        /// <summary>
        /// Checked for null in the constructor, so it is never null here.
        /// </summary>
        private readonly ResourceLists m_resourceLists;
        private readonly PreferencesSource m_preferencesSource;

        private ReadOnlyCollection<WeightedWord> m_words;
        private ReadOnlyCollection<WeightedWord> m_cloudViewWords;
        private ReadOnlyCollection<ResourceWordsSectionTreeViewWordItem> m_treeViewWords;
        private ReadOnlyDictionary<string, ResourceLinkCollection> m_resourceWords;

        /// <summary>
        /// Read by the Cloud export to get the bitmap.
        /// </summary>
        private GenericViewModelWithBitmap m_cloudGenericViewModelWithBitmap = null;
        private GenericViewModelWithBitmap m_tagGenericViewModelWithBitmap = null;

        private ResourceLinkCollection m_selectedResourceWord;
        /// <summary>
        /// True while SelectedResourceWord holds only the first ten of more than eleven links.
        /// </summary>
        private bool m_selectedResourceWordHasMore = false;
        private ResourceWordsSectionViewMode m_viewMode;
        private string m_selectedResourceWordTitle;
        private ReadOnlyCollection<PreachingTheme> m_selectedWordPreachingThemes;
        private ReadOnlyCollection<Concept> m_selectedWordConcepts;
        #endregion

        #region Properties

        protected ResourceLists ResourceLists { get { return m_resourceLists; } }
        protected PreferencesSource PreferencesSource { get { return m_preferencesSource; } }

        /// <summary>
        /// The same shared, read-only list for every instance.
        /// </summary>
        public ReadOnlyCollection<ResourceWordsSectionViewMode> ViewModes { get { return s_viewModes; } }

        /// <summary>
        /// Environmental property for passing the generic view model with bitmap that represents
        /// a cloud visualization.
        /// </summary>
        public GenericViewModelWithBitmap CloudGenericViewModelWithBitmap
        {
            get { return m_cloudGenericViewModelWithBitmap; }
            set { SetPropertyField(CloudGenericViewModelWithBitmapProperty, value, ref m_cloudGenericViewModelWithBitmap); }
        }

        /// <summary>
        /// Environmental property for passing the generic view model with bitmap that represents
        /// a tag visualization.
        /// </summary>
        public GenericViewModelWithBitmap TagGenericViewModelWithBitmap
        {
            get { return m_tagGenericViewModelWithBitmap; }
            set { SetPropertyField(TagGenericViewModelWithBitmapProperty, value, ref m_tagGenericViewModelWithBitmap); }
        }

        /// <summary>
        /// Changing the mode saves it to preferences and may start building the tree.
        /// </summary>
        public ResourceWordsSectionViewMode SelectedViewMode
        {
            get
            {
                VerifyAccess();
                return m_viewMode;
            }
            set
            {
                // The follow-up runs only when SetPropertyField reports a change, so setting the
                // same mode again does nothing.
                if (SetPropertyField(SelectedViewModeProperty, value, ref m_viewMode))
                {
                    var preferences = Preferences;

                    // The preference is written only when the stored value differs from the new
                    // mode.
                    var oldViewMode = EnumUtility.TryParse<ResourceWordsSectionViewMode>(preferences.ViewMode.GetValue());
                    if (oldViewMode != m_viewMode)
                        preferences.ViewMode.SetValue(m_viewMode.ToString());
                    // Switching into List mode is what triggers the first tree build.
                    UpdateTreeViewWords();
                }
            }
        }
        public ResourceLinkCollection SelectedResourceWord
        {
            get
            {
                VerifyAccess();
                return m_selectedResourceWord;
            }
            protected set { SetPropertyField(SelectedResourceWordProperty, value, ref m_selectedResourceWord); }
        }

        public bool SelectedResoureWordHasMore
        {
            get
            {
                VerifyAccess();
                return m_selectedResourceWordHasMore;
            }
            protected set { SetPropertyField(SelectedResoureWordHasMoreProperty, value, ref m_selectedResourceWordHasMore); }
        }

        public string SelectedResourceWordTitle
        {
            get
            {
                VerifyAccess();
                return m_selectedResourceWordTitle;
            }
            protected set
            {
                // A change of title starts LoadSelectedWordConcept. Setting the title needs a
                // non-null Parent.
                if (SetPropertyField(SelectedResourceWordTitleProperty, value, ref m_selectedResourceWordTitle))
                    DispatcherAsyncWorker.Start(Parent.WorkGroup, LoadSelectedWordConcept(this));
            }
        }


        public ReadOnlyCollection<Concept> SelectedResourceWordConcepts
        {
            get
            {
                VerifyAccess();
                return m_selectedWordConcepts;
            }
            protected set { SetPropertyField(SelectedResourceWordConceptsProperty, value, ref m_selectedWordConcepts); }
        }

        public ReadOnlyCollection<PreachingTheme> SelectedResourceWordPreachingThemes
        {
            get
            {
                VerifyAccess();
                return m_selectedWordPreachingThemes;
            }
            protected set { SetPropertyField(SelectedResourceWordPreachingThemesProperty, value, ref m_selectedWordPreachingThemes); }
        }


        public ReadOnlyCollection<WeightedWord> Words
        { 
            get
            {
                VerifyAccess();
                return m_words;
            }
            protected set { SetPropertyField(WordsProperty, value, ref m_words); }
        }

        public ReadOnlyCollection<ResourceWordsSectionTreeViewWordItem> TreeViewWords
        {
            get
            {
                VerifyAccess();
                return m_treeViewWords;
            }
            protected set { SetPropertyField(TreeViewWordsProperty, value, ref m_treeViewWords); }            
        }

        public ReadOnlyCollection<WeightedWord> CloudViewWords 
        {
            get
            {
                VerifyAccess();
                return m_cloudViewWords;
            }
            // Unlike most setters here, this one is public.
            set { SetPropertyField(CloudViewWordsProperty, value, ref m_cloudViewWords); }
        }

        #endregion

        #region Behaviors

        public IBehavior WordSelectedBehavior
        {
            get
            {
                // Runs when a word is selected. m_resourceWords must contain the word's content.
                return new Behavior<WeightedWord>(delegate(WeightedWord word)
                {
                    var resourceLinks = m_resourceWords[word.Content];
                    var hasMore = false;

                    // For example, 11 links are shown in full, while 12 are cut to the first 10
                    // with hasMore set. A list is never cut down by just one.
                    if (resourceLinks.Items.Count > c_resourceLinkCollectionShowMoreThreshold + 1)
                    {
                        hasMore = true;
                        // The trimmed collection is a new object, while m_resourceWords still
                        // holds the full one for show-more.
                        resourceLinks = new ResourceLinkCollection(Parent.ExecuteUndoableOperation, resourceLinks.Items.Take(c_resourceLinkCollectionShowMoreThreshold));
                    }

                    // The title is set first, which starts the concept load before the links are
                    // published.
                    SelectedResourceWordTitle = word.Content;
                    SelectedResourceWord = resourceLinks;
                    SelectedResoureWordHasMore = hasMore;
                });
            }
        }

        public IBehavior WordSelectedShowMoreBehavior
        {
            get
            {
                return new Behavior(
                    delegate
                    {
                        // Replaces the trimmed collection with the full one stored for the
                        // selected title.
                        SelectedResourceWord = m_resourceWords[SelectedResourceWordTitle];
                        SelectedResoureWordHasMore = false;
                    },
                    delegate
                    {
                        // Returns true only when a word is selected and its links were trimmed.
                        return SelectedResourceWord != null && SelectedResoureWordHasMore;
                    });
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reveals every tree item, including those hidden past the first 20, and clears
        /// CanContinue. TreeViewWords must already be built.
        /// </summary>
        public void LoadRemainingItems()
        {
            foreach (var word in TreeViewWords)
                word.IsVisible = true;
            CanContinue = false;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="ResourceWordsSection"/>.
        /// </summary>
        /// <param name="resourceLists">Resource lists</param>
        /// <param name="preferencesSource">The source for user preferences.</param>
        protected ResourceWordsSection(ResourceLists resourceLists, PreferencesSource preferencesSource)
        {
            // Only resourceLists is checked. preferencesSource may be null.
            if (resourceLists == null) throw new ArgumentNullException("resourceLists");

            m_resourceLists = resourceLists;
            m_preferencesSource = preferencesSource;
        }
        #endregion
    }
}
