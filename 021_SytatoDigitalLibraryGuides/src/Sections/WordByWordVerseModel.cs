/*
 * Builds the word-by-word view model for one Bible verse. It turns the verse's original-language
 * content units into word displays, filtering them by lemma frequency and part of speech according
 * to saved settings. Callers construct the model and then drive the sequence from
 * CreateOriginalWords. That sequence first builds the shared morphology comparisons and lemma
 * counts, then creates one WordDisplaySingle or WordDisplaySeries per kept unit. Work alternates
 * between the thread pool for resource lookups and the sync context for model objects. Units that
 * are not shown stay in HiddenWords; selecting one builds its display on demand. Selection, save
 * state and XML persistence of expansion and notes are also tracked here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// A verse-level data model whose mutating setters call VerifyAccess, so they are expected to
    /// run on the owning thread; background work reaches its fields only after switching back to
    /// the sync context.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class WordByWordVerseModel : DataModel
    {
        /// <summary>
        /// Property-name strings taken from the lambda expressions, so renaming a property keeps
        /// the change-notification name in step; each is passed to SetPropertyField by the matching
        /// setter.
        /// </summary>
        public static readonly string NeedsSavingProperty = ExpressionUtility.GetPropertyName<WordByWordVerseModel, bool>(s => s.NeedsSaving);
        public static readonly string SelectedWordProperty = ExpressionUtility.GetPropertyName<WordByWordVerseModel, RichTextContentUnitOld>(s => s.SelectedWord);
        public static readonly string SelectedWordDisplayProperty = ExpressionUtility.GetPropertyName<WordByWordVerseModel, WordDisplayBase>(s => s.SelectedWordDisplay);
        public static readonly string ShowAllWordsProperty = ExpressionUtility.GetPropertyName<WordByWordVerseModel, bool>(s => s.ShowAllWords);
        public static readonly string ShowAllPartsOfSpeechProperty = ExpressionUtility.GetPropertyName<WordByWordVerseModel, bool>(s => s.ShowAllPartsOfSpeech);
        public static readonly string SelectedPartsOfSpeechProperty = ExpressionUtility.GetPropertyName<WordByWordVerseModel, HashSet<GenericPartOfSpeech>>(s => s.SelectedPartsOfSpeech);
        public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName<WordByWordVerseModel, bool>(s => s.IsExpanded);

        /// <summary>
        /// Run factories handed to ConcordanceUtility to style reverse-interlinear summary text:
        /// plain text for hit words, bold for marked words, and a fixed colour for other words.
        /// </summary>
        private static readonly Func<string, RichTextRun> s_fnCreateHit = s => new RichTextRun { Text = s };
        private static readonly Func<string, RichTextRun> s_fnCreateMark = s => new RichTextRun { Text = s, FontBold = true };
        private static readonly Func<string, RichTextRun> s_fnCreateNone = s => new RichTextRun { Text = s, FontColor = Color32.FromArgb(255, 170, 170, 170) };

        /// <summary>
        /// XML names shared by Save and ReadSavedSettings; changing one without the other makes
        /// saved verses unreadable.
        /// </summary>
        private const string c_strVerse = "verse";
        private const string c_strReference = "reference";
        private const string c_strWords = "words";
        private const string c_strIsExpanded = "is-expanded";

        private readonly IGuideServices m_guideServices;
        private readonly Action<UndoableOperation> m_fnExecute;
        private readonly AsyncWorkGroup m_workGroup;
        private readonly Func<Scope> m_fnStartWork;

        private readonly WordByWordResource m_resource;
        private readonly ReadOnlyCollection<TextAlignmentColumnBase> m_textAlignment;
        private readonly BibleReference m_reference;
        private readonly LanguageName m_language;
        private readonly string m_strTranslatedResourceName;

        /// <summary>
        /// Starts with every content unit that carries word data; units leave it once a display is
        /// created for them, so after building it holds the filtered-out words the user can still
        /// pick.
        /// </summary>
        private readonly ObservableCollection<RichTextContentUnitOld> m_collHiddenWords;
        private readonly ReadOnlyCollection<RichTextContentUnitOld> m_listRichTextContentUnits;
        private readonly string m_strReverseInterlinearId;
        /// <summary>
        /// Maps a content unit to its top-level display (a series for multi-part units, never its
        /// children); SelectedWord uses it to reuse displays and Save enumerates it.
        /// </summary>
        private readonly Dictionary<RichTextContentUnitOld, WordDisplayBase> m_dictWordDisplayForContentUnit;
        /// <summary>
        /// Parts of speech a single word must have to pass the part-of-speech filter when
        /// ShowAllPartsOfSpeech is false.
        /// </summary>
        private readonly HashSet<MorphPartOfSpeech> m_setSpecificPartsOfSpeech;
        private readonly WordByWordVerseModelSavedSettings m_verseSettings;
        private readonly Dictionary<string, ResourceInfo> m_dictResourceInfos;

        private readonly ObservableCollection<WordDisplayBase> m_listWordDisplayBase;
        private readonly ResourceMilestoneRange m_milestoneRangeTranslated;
        private readonly ResourceMilestoneRange m_milestoneRangeOriginal;
        /// <summary>
        /// Lemma occurrence count above which a word counts as frequent and is filtered or
        /// collapsed while ShowAllWords is false.
        /// </summary>
        private readonly int m_nLemmaOccurrenceCountThreshold;
        private bool m_bShowAllWords;
        private bool m_bShowAllPartsOfSpeech;
        /// <summary>
        /// Filled by DoCreateModel; it stays empty when ShowAllWords was true at build time, so
        /// every lookup then yields the dictionary default.
        /// </summary>
        private Dictionary<LemmaReference, int> m_dictLemmaOccurrenceCounts;

        #region Data Members
        private bool m_bNeedsSaving;
        private RichTextContentUnitOld m_wordSelected = null;
        private WordDisplayBase m_wordDisplaySelected = null;
        /// <summary>
        /// Indexed by word tag; the reverse-interlinear code paths read it with the indexer, so
        /// every tag they ask for must be present.
        /// </summary>
        private Dictionary<string, TupleStruct<string, int>> m_dictReverseInterlinearTagData;
        /// <summary>
        /// Null until DoCreateModel assigns it, in which case GetMorphologyComparison returns null
        /// for any word created earlier.
        /// </summary>
        private MorphologyComparisonCollection m_morphologyComparisonCollection;
        private HashSet<GenericPartOfSpeech> m_setSelectedPartsOfSpeech = null;
        private bool m_bIsExpanded;
        /// <summary>
        /// Milestone picked in the constructor for this verse, and the content units extracted from
        /// it on the thread pool during model creation.
        /// </summary>
        private ResourceMilestone m_cydelixSyntacticGreekNtMilestone;
        private IEnumerable<RichTextContentUnit> m_cydelixSyntacticGreekNtMilestoneUnits;
        #endregion

        #region Construction
        /// <summary>
        /// Only stores inputs, seeds the hidden-word set and reads saved settings; no word displays
        /// exist until the CreateOriginalWords sequence is run.
        /// </summary>
        public WordByWordVerseModel(BibleReference reference,
            ReadOnlyCollection<RichTextContentUnitOld> listRichTextContentUnits,
            WordByWordResource resource,
            string strReverseInterlinearId,
            string strTranslatedResourceName,
            ReadOnlyCollection<TextAlignmentColumnBase> textAlignment,
            LanguageName language,
            Dictionary<string, ResourceInfo> dictResourceInfos,
            ResourceMilestoneRange milestoneRangeOriginal,
            ResourceMilestoneRange milestoneRangeTranslated,
            Dictionary<string, TupleStruct<string, int>> dictReverseInterlinearTagData,
            WordByWordVerseModelSavedSettings verseSettings,
            IGuideServices guideServices,
            ReadOnlyCollection<ResourceMilestone> cydelixSyntacticGreekNtMilestones,
            Action<UndoableOperation> fnExecute,
            AsyncWorkGroup workGroup,
            Func<Scope> fnStartWork)
        {
            m_reference = reference;
            m_listRichTextContentUnits = listRichTextContentUnits;
            m_resource = resource;
            m_strReverseInterlinearId = strReverseInterlinearId;
            m_strTranslatedResourceName = strTranslatedResourceName;
            m_textAlignment = textAlignment;
            m_language = language;
            m_dictResourceInfos = dictResourceInfos;
            m_milestoneRangeOriginal = milestoneRangeOriginal;
            m_milestoneRangeTranslated = milestoneRangeTranslated;
            m_dictReverseInterlinearTagData = dictReverseInterlinearTagData;
            m_verseSettings = verseSettings;
            m_guideServices = guideServices;
            m_fnExecute = fnExecute;
            m_workGroup = workGroup;
            m_fnStartWork = fnStartWork;

            // Only units with word data can ever become displays, so only they are candidates for
            // the hidden list.
            m_collHiddenWords = ObservableCollectionUtility.Create(from vw in listRichTextContentUnits
                                                                   where vw.ContainsWordData
                                                                   select vw);
            m_listWordDisplayBase = ObservableCollectionUtility.Create<WordDisplayBase>();
            m_dictWordDisplayForContentUnit = new Dictionary<RichTextContentUnitOld, WordDisplayBase>();

            this.SelectedWordDisplay = null;
            this.SelectedWord = null;

            // verseSettings is dereferenced here, so it must be non-null.
            m_bIsExpanded = m_verseSettings.IsExpanded;
            m_setSpecificPartsOfSpeech = m_verseSettings.SpecificPartsOfSpeech;
            m_bShowAllWords = m_verseSettings.ShowAllWords;
            m_bShowAllPartsOfSpeech = m_verseSettings.ShowAllPartsOfSpeech;
            m_nLemmaOccurrenceCountThreshold = m_verseSettings.LemmaOccurrenceCountThreshold;

            // Prefers a milestone with a reference equal to the verse, falling back to the first
            // one that merely intersects it; the field stays null when neither exists or no list
            // was given.
            if (cydelixSyntacticGreekNtMilestones != null)
                m_cydelixSyntacticGreekNtMilestone = cydelixSyntacticGreekNtMilestones.FirstOrDefault(ms => ms.References.Any(r => DataTypeUtility.EqualWithConversion(r, reference)))
                    ?? cydelixSyntacticGreekNtMilestones.FirstOrDefault(ms => ms.References.Any(r => DataTypeUtility.IntersectsWithConversion(r, reference)));
        }
        #endregion

        #region Properties
        public BibleReference Reference
        {
            get { return m_reference; }
        }

        public string TranslatedResourceName
        {
            get { return m_strTranslatedResourceName; }
        }

        public ResourceMilestoneRange OriginalMilestoneRange
        {
            get { return m_milestoneRangeOriginal; }
        }

        public ResourceMilestoneRange TranslatedMilestoneRange
        {
            get { return m_milestoneRangeTranslated; }
        }

        public ReadOnlyCollection<TextAlignmentColumnBase> TextAlignment
        {
            get { return m_textAlignment; }
        }

        public WordByWordResource Resource
        {
            get { return m_resource; }
        }

        public ReadOnlyCollection<RichTextContentUnitOld> OriginalText
        {
            get { return m_listRichTextContentUnits; }
        }

        public LanguageName OriginalLanguage
        {
            get { return m_language; }
        }

        public ObservableCollection<RichTextContentUnitOld> HiddenWords
        {
            get { return m_collHiddenWords; }
        }

        public bool NeedsSaving
        {
            get { return m_bNeedsSaving; }
            // Only ever raised to true by the word-display monitors and reset to false by Save.
            private set { VerifyAccess(); this.SetPropertyField(NeedsSavingProperty, value, ref m_bNeedsSaving); }
        }

        public ObservableCollection<WordDisplayBase> OriginalWords
        {
            get { return m_listWordDisplayBase; }
        }


        /// <summary>
        /// Selecting a non-null word expands the verse, then either reuses the existing display or
        /// builds one asynchronously at the position it would have had in the visible list.
        /// </summary>
        public RichTextContentUnitOld SelectedWord
        {
            get { return m_wordSelected; }
            set
            {
                VerifyAccess();

                if (this.SetPropertyField(SelectedWordProperty, value, ref m_wordSelected))
                {
                    if (value != null)
                    {
                        this.IsExpanded = true;

                        // A missing entry means the word is still hidden, because
                        // AddNewWordDisplay registers every display it creates in this dictionary.
                        WordDisplayBase wordDisplay = m_dictWordDisplayForContentUnit.GetValueOrDefault(m_wordSelected);
                        if (wordDisplay == null)
                        {
                            // Add this new word display to the model at the correct location.
                            int nIndex = 0;
                            // The index counts visible word-bearing units before the selected one.
                            // For units A (shown), B (no word data), C (hidden) and then the
                            // selection, nIndex is 1.
                            foreach (RichTextContentUnitOld contentUnit in this.OriginalText)
                            {
                                if (m_wordSelected == contentUnit)
                                    break;

                                if (contentUnit.ContainsWordData && !this.HiddenWords.Contains(contentUnit))
                                    { nIndex++; }
                            }

                            // bAddingBySelection is true, so the created display skips all filters
                            // and AddNewWordDisplay selects it when it is inserted.
                            DispatcherAsyncWorker.Start(m_workGroup, DoCreateOriginalWord(this, m_wordSelected, nIndex, true));
                            // Removed immediately rather than after the asynchronous build; the
                            // later Remove in AddNewWordDisplay then finds nothing to remove.
                            this.HiddenWords.Remove(m_wordSelected);
                        }
                        else
                        {
                            this.SelectedWordDisplay = wordDisplay;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selecting a display also selects its content unit. That setter finds this same display
        /// in the dictionary and assigns it back, which is no change, so the two setters do not
        /// recurse further.
        /// </summary>
        public WordDisplayBase SelectedWordDisplay
        {
            get { return m_wordDisplaySelected; }
            set
            {
                VerifyAccess();

                // Captured before the field is overwritten so the previous display can be
                // unmarked.
                WordDisplayBase old = m_wordDisplaySelected;
                if (this.SetPropertyField(SelectedWordDisplayProperty, value, ref m_wordDisplaySelected))
                {
                    if (value != null)
                    {
                        this.SelectedWord = m_wordDisplaySelected.RichTextContentUnit;

                        m_wordDisplaySelected.IsExpanded = true;
                        m_wordDisplaySelected.IsSelected = true;
                        // Clearing the selection to null leaves the old display marked, since this
                        // branch runs only for a non-null value.
                        if (old != null)
                            old.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Stored only. Word creation reads ShowAllWords and ShowAllPartsOfSpeech when it starts,
        /// so changing either does not rebuild displays already made.
        /// </summary>
        public bool ShowAllWords
        {
            get { return m_bShowAllWords; }
            set { VerifyAccess(); this.SetPropertyField(ShowAllWordsProperty, value, ref m_bShowAllWords); }
        }

        public bool ShowAllPartsOfSpeech
        {
            get { return m_bShowAllPartsOfSpeech; }
            set { VerifyAccess(); this.SetPropertyField(ShowAllPartsOfSpeechProperty, value, ref m_bShowAllPartsOfSpeech); }
        }

        public HashSet<GenericPartOfSpeech> SelectedPartsOfSpeech
        {
            get { return m_setSelectedPartsOfSpeech; }
            set { VerifyAccess(); this.SetPropertyField(SelectedPartsOfSpeechProperty, value, ref m_setSelectedPartsOfSpeech); }
        }

        public bool IsExpanded
        {
            get { return m_bIsExpanded; }
            set { VerifyAccess(); this.SetPropertyField(IsExpandedProperty, value, ref m_bIsExpanded); }
        }
        #endregion

        #region Methods

        #region Public Methods
        /// <summary>
        /// Writes one verse element holding the reference and expansion state, followed by a words
        /// element with each display's settings, and then clears NeedsSaving.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            using (writer.WriteScopedElement(c_strVerse,
                c_strReference, m_reference.SaveToString(),
                c_strIsExpanded, XmlConvert.ToString(this.IsExpanded)))
            {
                using (writer.WriteScopedElement(c_strWords))
                {
                    // Order follows dictionary enumeration, not the on-screen order in
                    // OriginalWords.
                    foreach (WordDisplayBase wordDisplay in m_dictWordDisplayForContentUnit.Values)
                    {
                        wordDisplay.Save(writer);
                        
                        // Look for nested words that need to be serialized. Don't worry about the containing root if one exists since that was serialized already above.
                        if (wordDisplay is WordDisplaySeries)
                        {
                            foreach (WordDisplaySingle wordDisplaySingle in ((WordDisplaySeries)wordDisplay).WordDisplays)
                            {
                                wordDisplaySingle.Save(writer);
                            }
                        }
                    }
                }
            }

            this.NeedsSaving = false;
        }

        /// <summary>
        /// Returns a lazy sequence; nothing is built until an async worker enumerates it.
        /// </summary>
        public IEnumerable<AsyncAction> CreateOriginalWords()
        {
            return DoCreateModel(this);
        }
        #endregion

        #region Helper Functions
        /// <summary>
        /// Gathers inputs on the sync context, does the expensive morphology and lemma-count work
        /// on the thread pool, then publishes the results and creates a display for each content
        /// unit in order.
        /// </summary>
        private static IEnumerable<AsyncAction> DoCreateModel(WordByWordVerseModel verseModel)
        {
            // Resynchronize with the obtained synchronization context.
            yield return AsyncActions.SwitchToSyncContext;

            // Grab the objects we need from which the tooltips will be created.
            LibraryIndex libraryIndex = verseModel.m_guideServices.LibraryIndex;
            // These are read before the thread switch so background code uses copies taken on the
            // owning thread.
            bool bShowAllWords = verseModel.ShowAllWords;
            WordByWordResource resource = verseModel.m_resource;
            string resourceId = resource.ResourceId;
            WordByWordResourceType resourceType = resource.Type;
            ReadOnlyCollection<RichTextContentUnitOld> listRichTextContentUnits = verseModel.m_listRichTextContentUnits;
            Dictionary<string, ResourceInfo> dictResourceInfos = verseModel.m_dictResourceInfos;
            BibleReference reference = verseModel.m_reference;
            ResourceManager resourceManager = verseModel.m_guideServices.ResourceManager;
            RichTextContentExtractor richTextContentExtractor = verseModel.m_guideServices.RichTextContentExtractor;
            ResourceMilestone cydelixSyntacticGreekNtMilestone = verseModel.m_cydelixSyntacticGreekNtMilestone;
            RichTextContentExtractor greekNtRichTextContentExtractor = verseModel.m_guideServices.RichTextContentExtractor;

            // Grab the objects we'll need from which the tab-level model data will be created.
            yield return AsyncActions.SwitchToThreadPool;

            // Syntactic units are extracted only when the constructor matched a milestone;
            // otherwise later lookups get null and no syntactic-force reference is produced.
            ReadOnlyCollection<RichTextContentUnit> cydelixSyntacticGreekNtMilestoneUnits = null;
            if (cydelixSyntacticGreekNtMilestone != null)
            {
                RichTextContentSource src = RichTextContentSource.FromTextRange(cydelixSyntacticGreekNtMilestone.TextRange);
                cydelixSyntacticGreekNtMilestoneUnits = greekNtRichTextContentExtractor.ExtractUnits(src, AsyncWorkItem.Current).ToReadOnlyCollection();
            }

            bool bHasMorphology;
            string strReverseInterlinearResourceId;
            // A ValueTextDescription resource supplies its own reverse-interlinear id, and
            // morphology only when its traits include the listed one; other resource types use
            // their associated resource and always assume morphology. The dictResourceInfos
            // indexer needs an entry for the chosen id.
            if (resourceType == WordByWordResourceType.ValueTextDescription)
            {
                bHasMorphology = dictResourceInfos[resourceId].Traits.Contains("supports-wn");
                strReverseInterlinearResourceId = resourceId;
            }
            else
            {
                bHasMorphology = true;
                strReverseInterlinearResourceId = resource.AssociatedResourceId;
            }

            var morphologyComparisonCollection = MorphologyComparisonCollection.Create(AsyncWorkItem.Current, dictResourceInfos[strReverseInterlinearResourceId],
                dictResourceInfos.Values, listRichTextContentUnits, bHasMorphology, reference,
                resourceManager, richTextContentExtractor);

            yield return AsyncActions.AllowCancel;

            // Search-based counts are gathered only when frequency filtering can apply; otherwise
            // an empty dictionary is stored.
            Dictionary<LemmaReference, int> dictLemmaOccurrenceCounts = new Dictionary<LemmaReference, int>();
            if (!bShowAllWords)
                dictLemmaOccurrenceCounts = GetLemmaOccurrenceCounts(AsyncWorkItem.Current, listRichTextContentUnits, libraryIndex, strReverseInterlinearResourceId);

            // Resynchronize with the synchronization context.
            yield return AsyncActions.SwitchToSyncContext;

            // Published on the sync context before any word is created, because
            // DoCreateOriginalWord copies these fields when it starts.
            verseModel.m_morphologyComparisonCollection = morphologyComparisonCollection;
            verseModel.m_dictLemmaOccurrenceCounts = dictLemmaOccurrenceCounts;
            verseModel.m_cydelixSyntacticGreekNtMilestoneUnits = cydelixSyntacticGreekNtMilestoneUnits;

            // Iterate through all the original language and create word display items.
            foreach (RichTextContentUnitOld contentUnit in listRichTextContentUnits)
            {
                yield return AsyncActions.AllowCancel;

                AsyncWorkItem workObject;
                // Passing the current OriginalWords count appends each new display after the ones
                // already built, keeping verse order; units that are filtered out add nothing and
                // so do not shift later indices.
                yield return AsyncActions.Execute(DoCreateOriginalWord(verseModel, contentUnit, verseModel.OriginalWords.Count, false), out workObject);
                workObject.Verify();
            }
        }

        /// <summary>
        /// Creates the display for one content unit and inserts it at nIndex. It captures model
        /// state on the sync context, opens resources and computes text on the thread pool, and
        /// builds word models and displays back on the sync context. Finally it runs
        /// post-processing for each word model.
        /// </summary>
        private static IEnumerable<AsyncAction> DoCreateOriginalWord(WordByWordVerseModel verseModel, RichTextContentUnitOld contentUnit, int nIndex, bool bAddingBySelection)
        {
            // Do some preprocessing (on the UI thread) to control flow.
            yield return AsyncActions.SwitchToSyncContext;
            ReadOnlyCollection<TextAlignmentColumnBase> textAlignment = verseModel.TextAlignment;
            LanguageName originalLanguage = verseModel.OriginalLanguage;
            BibleReference reference = verseModel.Reference;
            IGuideServices guideServices = verseModel.m_guideServices;
            AsyncWorkGroup workGroup = verseModel.m_workGroup;
            Func<Scope> fnStartWork = verseModel.m_fnStartWork;
            ResourceManager resourceManager = verseModel.m_guideServices.ResourceManager;
            ResourceLists resourceLists = verseModel.m_guideServices.ResourceLists;
            Action<UndoableOperation> fnExecute = verseModel.m_fnExecute;
            LibraryCatalog libraryCatalog = verseModel.m_guideServices.LibraryCatalog;
            TransliterationManager transliterationManager = verseModel.m_guideServices.TransliterationManager;
            PreferencesSource preferencesSource = verseModel.m_guideServices.UserPreferences;
            bool bShowAllWords = verseModel.ShowAllWords;
            bool bShowAllPartsOfSpeech = verseModel.ShowAllPartsOfSpeech;
            HashSet<MorphPartOfSpeech> setSpecificPartsOfSpeech = verseModel.m_setSpecificPartsOfSpeech;
            int nLemmaOccurrenceCountThreshold = verseModel.m_nLemmaOccurrenceCountThreshold;
            MorphologyComparisonCollection morphologyComparisonCollection = verseModel.m_morphologyComparisonCollection;
            Dictionary<LemmaReference, int> dictLemmaOccurrenceCounts = verseModel.m_dictLemmaOccurrenceCounts;
            ICollection<RichTextContentUnitOld> collHiddenWords = verseModel.m_collHiddenWords;
            string strReverseInterlinearId = verseModel.m_strReverseInterlinearId;
            string strPrimaryReference = verseModel.m_resource.ResourceId;
            IEnumerable<RichTextContentUnit> cydelixSyntacticGreekNtMilestoneUnits = verseModel.m_cydelixSyntacticGreekNtMilestoneUnits;
            Dictionary<string, TupleStruct<string, int>> dictReverseInterlinearTagData = verseModel.m_dictReverseInterlinearTagData;
            WordByWordVerseModelSavedSettings verseSettings = verseModel.m_verseSettings;
            // A missing settings object yields an empty dictionary, so every later TryGetValue
            // simply misses.
            var dictWordSettings = (verseSettings != null) ? verseSettings.WordSettings : new Dictionary<string, VerseWordSavedSettings>();
            WordByWordResource resource = verseModel.m_resource;

            // Perform relevant tag handling.
            yield return AsyncActions.SwitchToThreadPool;
            // Without a reverse-interlinear id the resource stays null and
            // GetReverseInterlinearText returns null for every word.
            IReverseInterlinear resourceReverseInterlinear = null;
            if (!String.IsNullOrEmpty(strReverseInterlinearId))
                resourceReverseInterlinear = (IReverseInterlinear)resourceManager.OpenResource(strReverseInterlinearId);

            Resource resourcePrimary = resourceManager.OpenResource(resource.ResourceId);

            // Filter out any RichTextContentData that does not have lemma information.
            var seqContentData = contentUnit.ContentData.Where(cd => cd.Lemma != null).ToList().AsReadOnly();
            int contentDataCount = seqContentData.Count;

            // Such a unit gets no display; if it was in the hidden set it remains there.
            if ((contentDataCount == 0) || !contentUnit.ContainsWordData)
                yield break;

            // Words added by selection are never filtered out.
            bool bCreateComposite = !bAddingBySelection;
            VerseWordSavedSettings verseWordSettings;
            WordDisplayBase wordDisplay;
            if (contentDataCount == 1)
            {
                // Words with notes are never filtered out.
                if (dictWordSettings.TryGetValue(contentUnit.Tag, out verseWordSettings))
                    bCreateComposite = !bAddingBySelection && !verseWordSettings.HasNotes();

                // With a threshold of 100, a lemma counted 250 times is skipped and the word stays
                // hidden. A count of -1 from a missing dictionary never exceeds a non-negative
                // threshold.
                if (bCreateComposite && (!bShowAllWords) && (GetOccurrenceCount(seqContentData[0].Lemma, dictLemmaOccurrenceCounts) > nLemmaOccurrenceCountThreshold))
                    yield break;

                // A word whose morphology is null never matches, so it is skipped whenever this
                // filter applies.
                if (bCreateComposite && (!bShowAllPartsOfSpeech) && (!ContainsPartOfSpeech(seqContentData[0].Morphology, setSpecificPartsOfSpeech)))
                    yield break;

                // Position is set only for ValueTextDescription resources and the
                // reverse-interlinear reference only for reverse-interlinear resources; the other
                // is null.
                ResourcePosition position = GetResourcePosition(resource, resourcePrimary, contentUnit.Tag);
                ReverseInterlinearReference rifi = GetReverseInterlinearReference(resource, resourcePrimary, reference, dictReverseInterlinearTagData, contentUnit.Tag);

                string strText = GetTextForRun(contentUnit.RichTextRun);
                ReadOnlyCollection<RichTextElement> transliteration = transliterationManager.Transliterate(strText, originalLanguage);
                UsageSummaryHitModel hitReverseInterlinear = GetReverseInterlinearText(resourceReverseInterlinear, textAlignment, reference, seqContentData[0].WordNumber);
                WordModelData wordModelData = CreateWordData(seqContentData[0], resourceLists, resourceManager, transliterationManager, libraryCatalog, preferencesSource, AsyncWorkItem.Current);

                // Back to sync context for view creation with now verified data.
                yield return AsyncActions.SwitchToSyncContext;

                DataTypeReference dtrSyntaxForceReference = GetSyntacticForceReference(wordModelData, cydelixSyntacticGreekNtMilestoneUnits);
                OriginalLanguageWordModel originalLanguageWordModel = new OriginalLanguageWordModel(wordModelData.Lemma, wordModelData.WordNumber,
                    wordModelData.Gloss, wordModelData.Transliteration, wordModelData.Pronunciation, GetMorphologyComparison(seqContentData[0], morphologyComparisonCollection),
                    guideServices, dtrSyntaxForceReference, fnExecute, workGroup, fnStartWork, strPrimaryReference);

                // Determine if this should be expanded in the UI.
                bool bIsExpanded = true;
                // Words with no saved settings start expanded with no notes.
                ReadOnlyCollection<RichTextElement> notes = null;
                if (verseWordSettings != null)
                {
                    bIsExpanded = verseWordSettings.IsExpanded;
                    notes = verseWordSettings.Notes;
                }

                wordDisplay = new WordDisplaySingle(strText, originalLanguage, position, rifi, transliteration,
                    contentUnit, contentUnit.Tag, originalLanguageWordModel, hitReverseInterlinear, bIsExpanded, notes);
                // Inserts the display at the precomputed index and selects it when the word was
                // added by selection.
                AddNewWordDisplay(verseModel, collHiddenWords, contentUnit, wordDisplay, nIndex, bAddingBySelection);
            }
            else
            {
                // Synthesize combined word display.
                if (bCreateComposite)
                {
                    // If any of the words would normally be shown, or has notes, the combined display is created.
                    if (!bShowAllWords || !bShowAllPartsOfSpeech)
                    {
                        bool bAllFiltered = true;
                        foreach (var word in seqContentData.Select(data => new { LemmaCount = GetOccurrenceCount(data.Lemma, dictLemmaOccurrenceCounts), data.Morphology, data.Tag }))
                        {
                            if (((bShowAllWords || (word.LemmaCount < nLemmaOccurrenceCountThreshold))
                                    && (bShowAllPartsOfSpeech || (ContainsPartOfSpeech(word.Morphology, setSpecificPartsOfSpeech))))
                                || (dictWordSettings.TryGetValue(word.Tag, out verseWordSettings) && verseWordSettings.HasNotes()))
                            {
                                bAllFiltered = false;
                                break;
                            }
                        }

                        if (bAllFiltered)
                            yield break;
                    }
                }

                WordModelData wordModelData;
                DataTypeReference dtrSyntaxForceReference;
                List<WordDisplaySingle> listWordDisplaySingles = new List<WordDisplaySingle>();
                // Each part is built by switching to the sync context for its word model, to the
                // pool for its reverse-interlinear text, and back for its display.
                foreach (RichTextContentWordData contentWord in seqContentData)
                {
                    ResourcePosition position = GetResourcePosition(resource, resourcePrimary, contentWord.Tag);
                    ReverseInterlinearReference rifi = GetReverseInterlinearReference(resource, resourcePrimary, reference, dictReverseInterlinearTagData, contentWord.Tag);
                    // Reverse-interlinear resources take the part's text from the tag data; other
                    // resources read and flatten the tagged text range.
                    string strText = GetTextForTag(AsyncWorkItem.Current, resource, resourcePrimary, dictReverseInterlinearTagData, contentWord.Tag);
                    ReadOnlyCollection<RichTextElement> transliteration = transliterationManager.Transliterate(strText, originalLanguage);

                    wordModelData = CreateWordData(contentWord, resourceLists, resourceManager, transliterationManager, libraryCatalog, preferencesSource, AsyncWorkItem.Current);

                    // Back to sync context for view creation with now verified data.
                    yield return AsyncActions.SwitchToSyncContext;

                    dtrSyntaxForceReference = GetSyntacticForceReference(wordModelData, cydelixSyntacticGreekNtMilestoneUnits);
                    OriginalLanguageWordModel word = new OriginalLanguageWordModel(wordModelData.Lemma, wordModelData.WordNumber,
                        wordModelData.Gloss, wordModelData.Transliteration, wordModelData.Pronunciation, GetMorphologyComparison(contentWord, morphologyComparisonCollection),
                        guideServices, dtrSyntaxForceReference, fnExecute, workGroup, fnStartWork, strPrimaryReference);

                    yield return AsyncActions.SwitchToThreadPool;

                    UsageSummaryHitModel hitReverseInterlinear = GetReverseInterlinearText(resourceReverseInterlinear, textAlignment, reference, contentWord.WordNumber);

                    yield return AsyncActions.SwitchToSyncContext;

                    // Determine if this should be expanded in the UI.
                    bool bIsExpanded = true;
                    ReadOnlyCollection<RichTextElement> notes = null;
                    // Inside a series, a frequent part is kept but collapsed, whereas the
                    // single-word branch drops it entirely.
                    if (bCreateComposite && !bShowAllWords && (GetOccurrenceCount(contentWord.Lemma, dictLemmaOccurrenceCounts) > nLemmaOccurrenceCountThreshold))
                        bIsExpanded = false;

                    // A part with null morphology never matches the part-of-speech filter, so
                    // it is collapsed when this filter applies.
                    if (bCreateComposite && !bShowAllPartsOfSpeech && !ContainsPartOfSpeech(contentWord.Morphology, setSpecificPartsOfSpeech))
                        bIsExpanded = false;

                    // Saved expansion always overrides the filter-based collapse computed above.
                    if (dictWordSettings.TryGetValue(contentWord.Tag, out verseWordSettings))
                    {
                        bIsExpanded = verseWordSettings.IsExpanded;
                        notes = verseWordSettings.Notes;
                    }

                    WordDisplaySingle wordDisplaySingle = new WordDisplaySingle(strText, originalLanguage, position, rifi, transliteration, contentUnit, contentWord.Tag, word, hitReverseInterlinear, bIsExpanded, notes);
                    listWordDisplaySingles.Add(wordDisplaySingle);
                    // Returns to the pool both for the next part and for the series-level resource
                    // work that follows the loop.
                    yield return AsyncActions.SwitchToThreadPool;
                }

                if (listWordDisplaySingles.Count == 0)
                    yield break;

                // Series-level position and reference use the unit's own tag, so for
                // reverse-interlinear resources that tag must also be in the tag data.
                ResourcePosition seriesPosition = GetResourcePosition(resource, resourcePrimary, contentUnit.Tag);
                ReverseInterlinearReference seriesRifi = GetReverseInterlinearReference(resource, resourcePrimary, reference, dictReverseInterlinearTagData, contentUnit.Tag);
                string strSeriesText = GetTextForRun(contentUnit.RichTextRun);
                ReadOnlyCollection<RichTextElement> seriesTransliteration = transliterationManager.Transliterate(strSeriesText, originalLanguage);

                // Back to sync context for view creation with now verified data.
                yield return AsyncActions.SwitchToSyncContext;
                // A series with no saved settings starts expanded, regardless of how its parts
                // were collapsed.
                bool bIsSeriesExpanded = true;
                if (dictWordSettings.TryGetValue(contentUnit.Tag, out verseWordSettings))
                    bIsSeriesExpanded = verseWordSettings.IsExpanded;

                wordDisplay = new WordDisplaySeries(strSeriesText, originalLanguage, seriesPosition, seriesRifi, seriesTransliteration, contentUnit, new ReadOnlyCollection<WordDisplaySingle>(listWordDisplaySingles), bIsSeriesExpanded);
                // HiddenWords is the same collection captured earlier as collHiddenWords.
                AddNewWordDisplay(verseModel, verseModel.HiddenWords, contentUnit, wordDisplay, nIndex, bAddingBySelection);
            }

            // Once done, attempt to put this information away for later.
            yield return AsyncActions.SwitchToThreadPool;
            verseModel.m_dictReverseInterlinearTagData = dictReverseInterlinearTagData;

            // Post-processing runs for each word model: once for a single display and once per
            // part for a series.
            foreach (OriginalLanguageWordModel originalLanguageWordModel in EnumerateWordModels(wordDisplay))
            {
                yield return AsyncActions.AllowCancel;

                AsyncWorkItem workObject;
                yield return AsyncActions.Execute(OriginalLanguageWordModel.PostProcessing(originalLanguageWordModel, false, true), out workObject);
                workObject.Verify();
            }
        }

        /// <summary>
        /// Scans the extracted syntactic units for the first part with a reference equal to the
        /// word number, then takes that part's first reference of the listed data type. The search
        /// stops at that part even when it has no such reference, and the result is null when no
        /// units were extracted.
        /// </summary>
        private static DataTypeReference GetSyntacticForceReference(WordModelData wordModelData, IEnumerable<RichTextContentUnit> cydelixSyntacticGreekNtMilestoneUnits)
        {
            DataTypeReference dtrSyntaxForceReference = null;

            if (cydelixSyntacticGreekNtMilestoneUnits != null)
            {
                foreach (RichTextContentUnit unit in cydelixSyntacticGreekNtMilestoneUnits)
                {
                    var part = unit.Parts.FirstOrDefault(p => p.References.Any(r => DataTypeUtility.EqualWithConversion(r.Reference, wordModelData.WordNumber)));
                    if (part != null)
                    {
                        var synTag = part.References.FirstOrDefault(r => r.Reference.DataType.Name == "sgnt-syn");
                        if (synTag != null)
                            dtrSyntaxForceReference = synTag.Reference;

                        break;
                    }
                }
            }

            return dtrSyntaxForceReference;
        }

        /// <summary>
        /// Null-tolerant lookup so words created before the comparison collection exists, or with
        /// no data, get no comparison.
        /// </summary>
        private static MorphologyComparison GetMorphologyComparison(RichTextContentWordData contentData, MorphologyComparisonCollection morphologyComparisonCollection)
        {
            if ((contentData == null) || (morphologyComparisonCollection == null))
                return null;

            return morphologyComparisonCollection.GetComparison(contentData);
        }

        /// <summary>
        /// Returns -1 when either input is null; a lemma absent from the dictionary gets
        /// GetValueOrDefault's default.
        /// </summary>
        private static int GetOccurrenceCount(LemmaReference dtrLemma, IDictionary<LemmaReference, int> dictLemmaOccurrenceCounts)
        {
            if ((dtrLemma == null) || (dictLemmaOccurrenceCounts == null))
                return -1;

            return dictLemmaOccurrenceCounts.GetValueOrDefault(dtrLemma);
        }

        /// <summary>
        /// A null morphology always fails; the set itself must be non-null.
        /// </summary>
        private static bool ContainsPartOfSpeech(MorphReference dtrMorph, ICollection<MorphPartOfSpeech> setPartsOfSpeech)
        {
            return (dtrMorph != null) && (setPartsOfSpeech.Contains(dtrMorph.PartOfSpeech));
        }

        /// <summary>
        /// Registers the display under its unit, inserts it into OriginalWords, removes the unit
        /// from the hidden set and hooks NeedsSaving tracking. For a series each child display is
        /// monitored, and the series display itself is subscribed afterwards.
        /// </summary>
        private static void AddNewWordDisplay(WordByWordVerseModel model, ICollection<RichTextContentUnitOld> collHiddenWords, RichTextContentUnitOld contentUnit, WordDisplayBase wordDisplay, int nIndex, bool bUpdateSelection)
        {
            model.m_dictWordDisplayForContentUnit[contentUnit] = wordDisplay;
            model.OriginalWords.Insert(nIndex, wordDisplay);
            collHiddenWords.Remove(contentUnit);

            WordDisplaySeries wordDisplaySeries = wordDisplay as WordDisplaySeries;
            if (wordDisplaySeries != null)
                wordDisplaySeries.WordDisplays.ForEach(model.MonitorNeedsSavingProperty);
            else
                model.MonitorNeedsSavingProperty(wordDisplay);

            wordDisplay.PropertyChanged += model.WordDisplay_PropertyChanged;

            // Now that all the bits have been set correctly, make a selection if the user originated this call from the UI.
            if (bUpdateSelection)
                model.SelectedWordDisplay = wordDisplay;
        }

        /// <summary>
        /// Subscribes to the display and folds its current save state into the verse; the OR means
        /// a display can only raise NeedsSaving, never clear it.
        /// </summary>
        private void MonitorNeedsSavingProperty(WordDisplayBase wordDisplayBase)
        {
            wordDisplayBase.PropertyChanged += WordDisplay_PropertyChanged;
            this.NeedsSaving = (this.NeedsSaving || wordDisplayBase.NeedsSaving);
        }

        /// <summary>
        /// Only a change of a display's NeedsSaving matters; as with monitoring, this can set the
        /// verse flag but never reset it, leaving Save as the only reset.
        /// </summary>
        private void WordDisplay_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.HasChanged(WordDisplayBase.NeedsSavingProperty))
                this.NeedsSaving = (this.NeedsSaving || ((WordDisplayBase)sender).NeedsSaving);
        }

        /// <summary>
        /// Yields null unless the selected resource is reverse-interlinear and the opened resource
        /// is a ReverseInterlinearResource; otherwise the tag must be in the tag data, whose second
        /// value supplies the offset.
        /// </summary>
        private static ReverseInterlinearReference GetReverseInterlinearReference(WordByWordResource selectedResource, Resource resource, BibleReference reference, IDictionary<string, TupleStruct<string, int>> dictReverseInterlinearTagData, string strTag)
        {
            if (selectedResource.Type != WordByWordResourceType.ReverseInterlinearResource)
                return null;

            ReverseInterlinearResource resourceRI = resource as ReverseInterlinearResource;
            if (resourceRI == null)
                return null;

            return new ReverseInterlinearReference(resourceRI.GetAssociatedResourceId(), reference, dictReverseInterlinearTagData[strTag].Second);
        }

        /// <summary>
        /// Only ValueTextDescription resources produce a position, taken from the text range
        /// created for the tag.
        /// </summary>
        private static ResourcePosition GetResourcePosition(WordByWordResource selectedResource, Resource resource, string strTag)
        {
            if (selectedResource.Type != WordByWordResourceType.ValueTextDescription)
                return null;

            return resource.CreateTextRangeFromTag(strTag).Position;
        }

        /// <summary>
        /// Plain text of a single run, used for the text of a whole unit.
        /// </summary>
        private static string GetTextForRun(RichTextRun run)
        {
            return RichTextToPlainText.Convert(new[] { run });
        }

        /// <summary>
        /// For reverse-interlinear resources the text comes from the tag data's first value;
        /// otherwise the tagged range is read, passed through RichTextBibleTextOnlyFilter,
        /// flattened to plain text and trimmed.
        /// </summary>
        private static string GetTextForTag(IWorkState state, WordByWordResource selectedResource, Resource resource, IDictionary<string, TupleStruct<string, int>> dictReverseInterlinearTagData, string strTag)
        {
            if (selectedResource.Type == WordByWordResourceType.ReverseInterlinearResource)
                return dictReverseInterlinearTagData[strTag].First;

            ResourceTextRange textRange = resource.CreateTextRangeFromTag(strTag);
            IEnumerable<RichTextElement> original = new RichTextBibleTextOnlyFilter().Execute(textRange.GetRichTextContent(state));
            return RichTextToPlainText.Convert(original).Trim();
        }

        /// <summary>
        /// Yields one model for a single display and one per child for a series; any other display
        /// type yields nothing.
        /// </summary>
        private static IEnumerable<OriginalLanguageWordModel> EnumerateWordModels(WordDisplayBase wordDisplay)
        {
            if (wordDisplay is WordDisplaySingle)
            {
                yield return ((WordDisplaySingle)wordDisplay).WordModel;
            }
            else if (wordDisplay is WordDisplaySeries)
            {
                foreach (WordDisplaySingle singleDisplay in ((WordDisplaySeries)wordDisplay).WordDisplays)
                {
                    yield return singleDisplay.WordModel;
                }
            }
        }

        /// <summary>
        /// Gloss, transliteration and pronunciation are looked up only when a lemma exists;
        /// otherwise they stay null and only the lemma and word number are carried.
        /// </summary>
        private static WordModelData CreateWordData(RichTextContentWordData data, ResourceLists resourceLists, ResourceManager resourceManager, TransliterationManager transliterationManager, LibraryCatalog libraryCatalog, PreferencesSource preferencesSource, IWorkState state)
        {
            LemmaReference dtrLemma = data.Lemma;
            StringReference dtrWordNumber = data.WordNumber;

            string strGloss = null;
            ReadOnlyCollection<RichTextElement> transliteration = null;
            Pronunciation pronunciation = null;

            if (dtrLemma != null)
            {
                strGloss = GetGlosses(dtrLemma, resourceLists, state);
                transliteration = TransliterateLemma(dtrLemma, transliterationManager);
                pronunciation = PronunciationUtility.GetPronunciation(preferencesSource, libraryCatalog, resourceManager, dtrLemma);
            }

            return new WordModelData(dtrLemma, dtrWordNumber, strGloss, transliteration, pronunciation);
        }

        private static ReadOnlyCollection<RichTextElement> TransliterateLemma(LemmaReference dtrLemma, TransliterationManager transliterationManager)
        {
            if (dtrLemma == null)
                return ListUtility.CreateReadOnlyCollection<RichTextElement>();

            return transliterationManager.Transliterate(dtrLemma.Text, dtrLemma.Language);
        }

        /// <summary>
        /// Multiple glosses are joined with "; ", so glosses a and b give "a; b".
        /// </summary>
        private static string GetGlosses(LemmaReference dtrLemma, ResourceLists resourceLists, IWorkState state)
        {
            if (dtrLemma == null)
                return string.Empty;

            string[] astrGlosses = LemmaUtility.GetGlosses(dtrLemma, resourceLists, state).ToStrings().ToArray();
            return StringUtility.Join(astrGlosses, "; ");
        }

        /// <summary>
        /// Builds the reverse-interlinear usage summary for one word by searching the alignment
        /// columns for its word number as a morph key with no lemma keys. It returns null when any
        /// input is missing or no hit position is found.
        /// </summary>
        private static UsageSummaryHitModel GetReverseInterlinearText(IReverseInterlinear resourceReverseInterlinear, ICollection<TextAlignmentColumnBase> seqAlignmentColumns, BibleReference dtrBible, StringReference dtrWordNumber)
        {
            if ((dtrWordNumber == null) || (resourceReverseInterlinear == null) || (seqAlignmentColumns == null) || (seqAlignmentColumns.Count == 0))
                return null;

            StringReference[] astrLemmas = new StringReference[0];
            StringReference[] astrMorphs = new[] { dtrWordNumber };

            ReverseInterlinearReference reverseInterlinearReferenceFirstOccurrence = null;
            int nTextOffset = ConcordanceUtility.GetFirstHitDocumentPosition(seqAlignmentColumns, astrMorphs);
            if (nTextOffset >= 0)
                reverseInterlinearReferenceFirstOccurrence = new ReverseInterlinearReference(resourceReverseInterlinear.GetAssociatedResourceId(), dtrBible, nTextOffset);

            if (reverseInterlinearReferenceFirstOccurrence == null)
                return null;

            int nSplitIndexPrefix, nSplitIndexSuffix;
            string strSplitTag;
            ReadOnlyCollection<TupleStruct<string, ConcordanceUtility.ConcordanceHighlight>> tuples = ConcordanceUtility.GetTranslatedTuples(seqAlignmentColumns, astrLemmas, astrMorphs, out nSplitIndexPrefix, out nSplitIndexSuffix, out strSplitTag);

            IEnumerable<RichTextElement> richTextSummaryPreHit = new RichTextElement[0];
            IEnumerable<RichTextElement> richTextSummaryHit = new RichTextElement[0];
            IEnumerable<RichTextElement> richTextSummaryPostHit = new RichTextElement[0];
            // A negative prefix split leaves all three parts empty; a zero prefix leaves only the
            // pre-hit part empty. With a prefix of 2 and a suffix of 1 over five tuples, tuples 0
            // and 1 form the pre-hit text, tuple 2 the hit and tuples 3 and 4 the post-hit text.
            if (nSplitIndexPrefix >= 0)
            {
                if (nSplitIndexPrefix > 0)
                    richTextSummaryPreHit = ConcordanceUtility.GetTranslatedSummaryRichTextForReference(tuples.Take(nSplitIndexPrefix), astrMorphs, null, s_fnCreateHit, s_fnCreateMark, s_fnCreateNone);

                if (nSplitIndexPrefix >= 0)
                {
                    richTextSummaryHit = ConcordanceUtility.GetTranslatedSummaryRichTextForReference(tuples.Skip(nSplitIndexPrefix).Take(nSplitIndexSuffix), astrLemmas, astrMorphs, s_fnCreateHit, s_fnCreateMark, s_fnCreateNone);
                    richTextSummaryPostHit = ConcordanceUtility.GetTranslatedSummaryRichTextForReference(tuples.Skip(nSplitIndexPrefix + nSplitIndexSuffix), astrLemmas, astrMorphs, s_fnCreateHit, s_fnCreateMark, s_fnCreateNone);
                }
            }

            return new UsageSummaryHitModel(reverseInterlinearReferenceFirstOccurrence, richTextSummaryHit, richTextSummaryPreHit, richTextSummaryPostHit);
        }

        /// <summary>
        /// Counts search hits for each distinct lemma within the given resource, so a lemma
        /// repeated across parts is searched once and then read from the cache; parts without a
        /// lemma are skipped.
        /// </summary>
        private static Dictionary<LemmaReference, int> GetLemmaOccurrenceCounts(IWorkState state, IEnumerable<RichTextContentUnitOld> seqContentUnits, LibraryIndex libraryIndex, string strResourceId)
        {
            Dictionary<LemmaReference, int> dictLemmaOccurrenceCounts = new Dictionary<LemmaReference, int>();

            foreach (RichTextContentUnitOld contentUnit in seqContentUnits)
            {
                foreach (RichTextContentWordData contentData in contentUnit.ContentData)
                {
                    LemmaReference dtrLemma = contentData.Lemma;
                    if (dtrLemma == null)
                        continue;

                    int nHitCount;
                    if (!dictLemmaOccurrenceCounts.TryGetValue(dtrLemma, out nHitCount))
                    {
                        DataTypeReferenceQueryTerm queryTerm = new DataTypeReferenceQueryTerm(dtrLemma, DataTypeReferenceMatch.OnlyDataType, null, null);
                        TermQueryNode queryNode = new TermQueryNode(queryTerm);
                        Query query = new Query(dtrLemma.Text, queryNode, new QueryRange(new SingleResourceRange(strResourceId)));
                        IHitsByResourceSearcher searcher = new HitsByResourceLibrarySearcher(libraryIndex, Comparer<string>.Default, query);
                        SearchResultSummary summary;
                        // Only the summary's total hit count is used, not the returned hits.
                        searcher.GetResults(state, 0, 1, out summary);

                        nHitCount = summary.HitCount;
                        dictLemmaOccurrenceCounts[dtrLemma] = nHitCount;
                    }
                }
            }

            return dictLemmaOccurrenceCounts;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Reads saved verse settings keyed by the reference string that Save wrote. Verse elements
        /// without a reference are skipped, and a later duplicate reference replaces an earlier
        /// one.
        /// </summary>
        public static Dictionary<string, WordByWordVerseModelSavedSettings> ReadSavedSettings(XElement elementVerses)
        {
            Dictionary<string, WordByWordVerseModelSavedSettings> dictSettings = new Dictionary<string, WordByWordVerseModelSavedSettings>();

            foreach (XElement element in elementVerses.Elements(c_strVerse))
            {
                XAttribute attrReference = element.Attribute(c_strReference);
                if (attrReference != null)
                {
                    XAttribute attrIsExpanded = element.Attribute(c_strIsExpanded);
                    // A missing is-expanded attribute means collapsed; a present but malformed
                    // value makes XmlConvert.ToBoolean throw a FormatException.
                    bool bIsExpanded = (attrIsExpanded != null) && XmlConvert.ToBoolean(attrIsExpanded.Value);
                    var words = WordDisplayBase.ReadWordSettings(element.Element(c_strWords));
                    dictSettings[attrReference.Value] = new WordByWordVerseModelSavedSettings(bIsExpanded, words);
                }
            }

            return dictSettings;
        }
        #endregion

        #endregion
    }
}
