/*
 * Builds a guide section for a word key that shows how that word is translated, as a density graph
 * and a ring graph, with concordances for the ring's slices. DoWork asks a subclass-made
 * ITranslationSectionSource for the graph data on the thread pool, then stores that source and its
 * models on the UI thread. Later ring selections and tooltips all read that stored source.
 * Choosing one slice (SelectedDataPoint) or the centre (IsCenterSelected) starts background
 * concordance work whose results feed the properties, the AllConcordances collection and the
 * rich-text export. An optional resource override, chosen through the resource selector, is saved
 * to XML, restored from XML, copied with the section and folded into SettingsName.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Controls;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Provides the common functionality to support the translation sections.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class TranslationSectionBase : GuideSection
    {
        // Constants
        #region Constants

        private const int c_nMaxReferencesPerConcordance = 100;

        /// <summary>
        /// Name of the XML element that OnSave writes and InitializeFromXml reads, holding the
        /// override resource id.
        /// </summary>
        private const string c_strResourceOverride = "resource-override";

        #endregion


        // Static data
        #region Property Declarations

        public static readonly string IsIndexingProperty = ExpressionUtility.GetPropertyName<TranslationSectionBase, bool>(x => x.IsIndexing);
        public static readonly string DensityModelProperty = ExpressionUtility.GetPropertyName<TranslationSectionBase, DensityGraphModel>(x => x.DensityModel);
        public static readonly string RingModelProperty = ExpressionUtility.GetPropertyName<TranslationSectionBase, RingGraphModel>(x => x.RingModel);
        public static readonly string SelectedDataPointProperty = ExpressionUtility.GetPropertyName<TranslationSectionBase, RingGraphDataPoint>(x => x.SelectedDataPoint);
        public static readonly string SelectedSegmentConcordanceProperty = ExpressionUtility.GetPropertyName<TranslationSectionBase, TranslationSectionConcordanceResultContainer>(x => x.SelectedSegmentConcordance);
        public static readonly string AllConcordancesProperty = ExpressionUtility.GetPropertyName<TranslationSectionBase, ReadOnlyObservableCollection<TranslationSectionConcordanceResultContainer>>(x => x.AllConcordances);
        public static readonly string IsCenterSelectedProperty = ExpressionUtility.GetPropertyName<TranslationSectionBase, bool>(x => x.IsCenterSelected);
        public static readonly string SelectedResourceTitleProperty = ExpressionUtility.GetPropertyName<TranslationSectionBase, string>(x => x.SelectedResourceTitle);

        #endregion

        // Member variables
        #region Member Variables

        // Readonly
        private readonly Nullable<LanguageName> m_language;
        /// <summary>
        /// Filled by AllConcordanceWork one result at a time and emptied whenever a new single or
        /// all-concordance request starts; it is exposed only through the read-only wrapper below.
        /// </summary>
        private readonly ObservableCollection<TranslationSectionConcordanceResultContainer> m_collConcordances;
        private readonly ReadOnlyObservableCollection<TranslationSectionConcordanceResultContainer> m_collConcordancesReadOnly;
        private readonly IGuideServices m_guideServices;
        private readonly ResourceListProviderSelectorViewModel m_resourceSelector;

        private RingGraphModel m_modelRing;
        private DensityGraphModel m_modelDensity;
        private RingGraphDataPoint m_selectedRingDataPoint;
        private TranslationSectionConcordanceResultContainer m_selectedSegmentConcordance;
        /// <summary>
        /// One token is shared by both the single and the all-concordance work, and each
        /// DispatcherAsyncWorker.Start call is handed it by reference.
        /// </summary>
        private AsyncWorkToken m_workTokenConcordance;
        private bool m_bIsCenterSelected;
        private bool m_isIndexing;
        /// <summary>
        /// The override resource id and its abbreviated title are set together through
        /// UpdateSelectedInfo; a null id means no override, so the default Bible is used.
        /// </summary>
        private string m_strResourceOverride;
        private string m_strResourceOverrideAbbreviatedTitle;
        private Scope m_scopeCollectionSelectionActivation;
        /// <summary>
        /// Set by DoWork once generation finishes and reset by Clear; tooltips, concordance work
        /// and export all read it.
        /// </summary>
        private ITranslationSectionSource m_currentSource;

        #endregion

        // Abstract
        protected abstract GuideSection OnCopyCore(ReverseInterlinearManager reverseInterlinearManager, LibraryCatalog libraryCatalog,
            IGuideServices guideServices);

        /// <summary>
        /// Subclasses choose the concrete data source for each key; DoWork calls this on the thread
        /// pool.
        /// </summary>
        protected abstract ITranslationSectionSource CreateSourceForKey(WordGuideKey key);

        // Constructor
        #region Constructors

        protected TranslationSectionBase(Nullable<LanguageName> language, IGuideServices guideServices)
        {
            // The guide services supply every catalog, manager and resource list this section
            // uses, so they are required.
            if (guideServices == null)
                throw new ArgumentNullException("guideServices");

            m_guideServices = guideServices;
            m_collConcordances = ObservableCollectionUtility.Create<TranslationSectionConcordanceResultContainer>();
            m_collConcordancesReadOnly = new ReadOnlyObservableCollection<TranslationSectionConcordanceResultContainer>(m_collConcordances);
            m_language = language;
            // The selector gets delegates that read and write this section's override, so a choice
            // made in the selector lands in SetSelectedResources.
            m_resourceSelector = CreateResourceSelector(language, guideServices, GetSelectedResources, SetSelectedResources);
        }

        #endregion

        // Base overrides
        #region Base Overrides

        public override string SettingsName
        {
            get
            {
                // With an override, the resource id is added after a colon, so name N and id R
                // give "N:R"; sections with different overrides therefore keep separate settings.
                return m_strResourceOverride == null ?
                    Name :
                    StringUtility.FormatInvariant("{0}:{1}", Name, m_strResourceOverride);
            }
        }

        public Nullable<LanguageName> Language
        {
            get { return m_language; }
        }

        public bool IsIndexing
        {
            get
            {
                return m_isIndexing;
            }
            protected set
            {
                VerifyAccess();

                SetPropertyField(IsIndexingProperty, value, ref m_isIndexing);
            }
        }

        public DensityGraphModel DensityModel
        {
            get
            {
                return m_modelDensity;
            }
            set
            {
                SetPropertyField(DensityModelProperty, value, ref m_modelDensity);
            }
        }

        public RingGraphModel RingModel
        {
            get
            {
                VerifyAccess();

                return m_modelRing;
            }
            set
            {
                SetPropertyField(RingModelProperty, value, ref m_modelRing);
            }
        }

        public RingGraphDataPoint SelectedDataPoint
        {
            get
            {
                VerifyAccess();

                return m_selectedRingDataPoint;
            }

            set
            {
                // Only a real change of the selected slice starts a new single-slice concordance,
                // which empties AllConcordances first.
                if (SetPropertyField(SelectedDataPointProperty, value, ref m_selectedRingDataPoint))
                    GenerateSingleConcordance();
            }
        }

        public TranslationSectionConcordanceResultContainer SelectedSegmentConcordance
        {
            get
            {
                VerifyAccess();

                return m_selectedSegmentConcordance;
            }
            set
            {
                SetPropertyField(SelectedSegmentConcordanceProperty, value, ref m_selectedSegmentConcordance);
            }
        }

        public ReadOnlyObservableCollection<TranslationSectionConcordanceResultContainer> AllConcordances
        {
            get
            {
                VerifyAccess();

                return m_collConcordancesReadOnly;
            }
        }

        public bool IsCenterSelected
        {
            get
            {
                VerifyAccess();

                return m_bIsCenterSelected;
            }

            set
            {
                // A change either way runs GenerateAllConcordance. That clears the slice selection
                // and the collection, and it starts the all-slice work only when the new value is
                // true.
                if (SetPropertyField(IsCenterSelectedProperty, value, ref m_bIsCenterSelected))
                    GenerateAllConcordance();
            }
        }

        public string SelectedResourceTitle
        {
            get
            {
                VerifyAccess();

                // Without an override title, the default-Bible resource string is shown;
                // SetSelectedResources raises the change notice for this property.
                return m_strResourceOverrideAbbreviatedTitle ?? OurResources.DefaultBibleForTranslation;
            }
        }

        public override bool SupportsSaveAsPassageList
        {
            get
            {
                return true;
            }
        }

        protected virtual ResourceListProviderSelectorViewModel CreateResourceSelector(Nullable<LanguageName> language, IGuideServices guideServices, Func<ResourceListProvider> getSelectedResources, Action<ResourceListProvider> setSelectedResources)
        {
            return new ReverseInterlinearResourceListProviderSelectorViewModel(guideServices.ReverseInterlinearManager, language, guideServices.LibraryCatalog,
                getSelectedResources, setSelectedResources);
        }

        /// <summary>
        /// The output is a heading, then the density graph, then the ring graph with either the
        /// selected slice's concordance or every slice's concordance when the centre is selected,
        /// then the notes. Each graph is an image scaled uniformly to fit PageSize.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            List<RichTextElement> listRichText = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            // Density Model
            if (m_modelDensity != null)
            {
                BitmapSource bitmapDensity = m_modelDensity.GetBitmap();
                if (bitmapDensity != null)
                {
                    var sizeDensity = new System.Windows.Size(bitmapDensity.Width, bitmapDensity.Height);
                    SizeUtility.ScaleUniformToFit(ref sizeDensity, PageSize);

                    // Elements added inside the using block go into the centred paragraph opened
                    // by AddScopedElement.
                    using (RichTextUtility.AddScopedElement(listRichText, new RichTextParagraph() { TextAlignment = RichTextAlignment.Center }))
                    {
                        listRichText.Add(new DigitalLibrary.RichText.RichTextBitmap() { Bitmap = bitmapDensity, Width = sizeDensity.Width, Height = sizeDensity.Height });
                    }
                }
            }

            if (RingModel != null)
            {
                // Add bitmap of graph image.

                BitmapSource bitmapRing = m_modelRing.GetBitmap();
                if (bitmapRing != null)
                {
                    var sizeBitmap = new System.Windows.Size(bitmapRing.Width, bitmapRing.Height);
                    SizeUtility.ScaleUniformToFit(ref sizeBitmap, PageSize);

                    using (RichTextUtility.AddScopedElement(listRichText, new RichTextParagraph()))
                    {
                        listRichText.Add(new DigitalLibrary.RichText.RichTextBitmap() { Bitmap = bitmapRing, Width = sizeBitmap.Width, Height = sizeBitmap.Height });
                    }
                }

                // A selected slice takes precedence over the centre selection. A selected slice
                // whose concordance has not arrived yet adds nothing.
                if (SelectedDataPoint != null)
                {
                    if (SelectedSegmentConcordance != null)
                        ExportSegmentToRichText(SelectedSegmentConcordance, listRichText);
                }
                else if (IsCenterSelected)
                {
                    foreach (TranslationSectionConcordanceResultContainer selectedSegmentConcordance in this.AllConcordances)
                    {
                        ExportSegmentToRichText(selectedSegmentConcordance, listRichText);
                    }
                }
            }

            if (Notes != null)
            {
                using (RichTextUtility.AddScopedElement(listRichText, new RichTextBlockQuote()))
                {
                    listRichText.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
                }
            }

            return listRichText;
        }


        /// <summary>
        /// Writes one paragraph naming the segment and then a block quote of its reference hits.
        /// The naming paragraph is either word links or lemma links, depending on the concordance's
        /// concrete type, and ends with a hit-count summary.
        /// </summary>
        private void ExportSegmentToRichText(TranslationSectionConcordanceResultContainer selectedSegmentConcordance, List<RichTextElement> listRichText)
        {
            using (RichTextUtility.AddScopedElement(listRichText, new RichTextParagraph()))
            {
                var wordConcordance = selectedSegmentConcordance.Concordance as TranslationSectionConcordanceResultWords;
                var lemmaConcordance = selectedSegmentConcordance.Concordance as TranslationSectionConcordanceResultLemmas;
                if (wordConcordance != null)
                {
                    // Null word keys are skipped, and each word is a guide link followed by a
                    // space.
                    foreach (var key in wordConcordance.Keys.WhereNotNull())
                    {
                        using (RichTextUtility.AddScopedElement(listRichText,
                                new Sytato.DigitalLibrary.RichText.RichTextGuideLink() { Headword = key.Word, HeadwordLanguage = key.Language }))
                        {
                            listRichText.Add(new RichTextRun() { Text = key.Word + ' ' });
                        }
                    }
                }
                else if (lemmaConcordance != null)
                {
                    for (int i = 0; i < lemmaConcordance.Lemmas.Count; i++)
                    {
                        using (
                           RichTextUtility.AddScopedElement(listRichText,
                               new Sytato.DigitalLibrary.RichText.RichTextGuideLink()
                               {
                                   Lemma = lemmaConcordance.Lemmas[i],
                                   Language = lemmaConcordance.Lemmas[i].Language
                               }))
                        {
                            listRichText.AddRange(lemmaConcordance.Lemmas[i].RenderRichTextCurrentCulture(DataTypeRenderStyle.FlowingText));
                        }
                        listRichText.Add(new RichTextRun() { Text = " " });

                        // The transliteration lists are indexed in step with the lemmas, but a
                        // lemma with no matching transliteration entry simply gets none.
                        if (i < lemmaConcordance.Transliterations.Count)
                        {
                            listRichText.AddRange(lemmaConcordance.Transliterations[i]);
                        }
                    }
                }

                // The formatted hit count combines this segment's hits with the current source's
                // total hit count.
                listRichText.Add(new RichTextRun() { Text = " | " + Culture.Current.Format(OurResources.GuideSectionsTranslationSectionBaseHitCount, selectedSegmentConcordance.Concordance.HitCount, m_currentSource.TotalHitCount) });
            }

            using (RichTextUtility.AddScopedElement(listRichText, new RichTextBlockQuote()))
            {
                foreach (var referenceHit in selectedSegmentConcordance.ReferenceHits)
                {
                    // Each hit becomes its own paragraph: a resource link rendering the reference,
                    // a space, then the hit's rich text.
                    using (RichTextUtility.AddScopedElement(listRichText, new RichTextParagraph()))
                    {
                        using (RichTextUtility.AddScopedElement(listRichText,
                           new Sytato.DigitalLibrary.RichText.RichTextResourceLink() { Reference = referenceHit.Reference }))
                        {
                            listRichText.AddRange(referenceHit.Reference.RenderRichTextCurrentCulture(DataTypeRenderStyle.Inline));
                        }
                        listRichText.Add(new RichTextRun() { Text = " " });
                        listRichText.AddRange(referenceHit.RichText);
                    }
                }
            }
        }

        public ResourceListProviderSelectorViewModel ResourceSelector
        {
            get
            {
                VerifyAccess();

                return m_resourceSelector;
            }
        }

        public override int Version { get { return 1; } }

        /// <summary>
        /// Availability depends only on whether the reverse-interlinear resource type string is
        /// among the available resource types; the other arguments are not consulted.
        /// </summary>
        public override bool HasRequiredResources(ResourceManager resourceManager, DigitalLibrary.LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
        {
            return availableResourceTypes.Contains("zenmevio.reverse-interlinear");
        }

        public override ResourceListProvider GetPassageListResourceListProviderOverride()
        {
            // The passage list targets the resource associated with the current source's reverse
            // interlinear; if the catalog does not know that id, null is returned.
            string strResourceId = m_currentSource.ReverseInterlinear.GetAssociatedResourceId();
            var resourceInfo = m_guideServices.LibraryCatalog.GetResourceInfo(strResourceId, ResourceListSingleProvider.RequiredFields);
            if (resourceInfo == null)
                return null;

            return new ResourceListSingleProvider(resourceInfo.Value);
        }

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            // Only word keys are supported, which is why the work methods cast Key to WordGuideKey
            // without checks.
            return kind == GuideKeyKind.Word;
        }

        #endregion

        #region Settings

        /// <summary>
        /// Resetting the concordance selection and centre flag before dropping the source means no
        /// later concordance work runs against the stale source.
        /// </summary>
        protected override void Clear()
        {
            SelectedSegmentConcordance = null;
            IsCenterSelected = false;
            m_currentSource = null;
        }

        protected override void OnSettingsOpen()
        {
            // The override in effect when the settings open is captured so that closing them can
            // tell whether it changed.
            var strOldOverride = m_strResourceOverride;

            m_scopeCollectionSelectionActivation = Scope.Create(
                () =>
                {
                    // A refresh is requested only when a key exists and the override differs from
                    // the one captured at open time. OnSettingsClose disposes this scope.
                    if (this.Key != null && this.m_strResourceOverride != strOldOverride)
                    {
                        RefreshBehavior.TryExecute();
                    }
                }
            );
        }

        protected override void OnSettingsClose()
        {
            DisposableUtility.Dispose(ref m_scopeCollectionSelectionActivation);
        }

        #endregion

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        protected override void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
        {
            // The override is written only for content and configuration saves, and only when one
            // is set, so sections without an override write no element.
            if (options == GuideSectionXmlOptions.Content || options == GuideSectionXmlOptions.ConfigurationOnly)
            {
                if (m_strResourceOverride != null)
                {
                    XmlWriterUtility.WriteElement(writer, c_strResourceOverride, m_strResourceOverride);
                }
            }
        }

        protected override void InitializeFromXml(XmlReader reader)
        {
            if (reader.Read())
            {
                // The next node is read as one element, and the override child is looked up inside
                // it. A missing child yields null and leaves the current override as it was.
                var elem = (XElement)XElement.ReadFrom(reader);
                var elemSelectedResource = elem.Element(c_strResourceOverride);
                var strSelectedResource = elemSelectedResource.IfNotNull(x => x.Value);
                if (strSelectedResource != null)
                {
                    var resourceInfo = m_guideServices.LibraryCatalog.GetResourceInfo(strSelectedResource, ResourceListSingleProvider.RequiredFields);
                    // An id the catalog does not know is ignored. A known id is stored as the
                    // catalog's ResourceId together with its abbreviated title.
                    if (resourceInfo != null)
                    {
                        UpdateSelectedInfo(resourceInfo.Value.ResourceId, resourceInfo.Value.AbbreviatedTitle);
                    }
                }
            }
        }

        protected override GuideSection OnCopy()
        {
            // The subclass builds the new section. The override id and title are then copied
            // directly, without a fresh catalog lookup.
            var section = (TranslationSectionBase)OnCopyCore(m_guideServices.ReverseInterlinearManager, m_guideServices.LibraryCatalog, m_guideServices);
            section.UpdateSelectedInfo(m_strResourceOverride, m_strResourceOverrideAbbreviatedTitle);
            return section;
        }


        /// <summary>
        /// Reads every input on the UI thread before switching to the thread pool, then switches
        /// back before touching any section property. This keeps all property writes on the thread
        /// that VerifyAccess checks.
        /// </summary>
        private static IEnumerable<AsyncAction> DoWork(TranslationSectionBase section)
        {
            using (var scope = section.StartWorking())
            {
                var strOverride = section.m_strResourceOverride;
                var strOverrideTitle = section.m_strResourceOverrideAbbreviatedTitle;
                var key = (WordGuideKey)section.Key;
                var workGroup = section.Parent.WorkGroup;
                var collections = section.m_guideServices.ResourceLists;
                var lemma = section.m_guideServices.ResourceManager;
                var versifiedResourceManager = section.m_guideServices.VersifiedResourceManager;
                var reverseInterlinear = section.m_guideServices.ReverseInterlinearManager;
                var libraryCatalog = section.m_guideServices.LibraryCatalog;
                var selection = section.Parent.SelectedReferenceRange;

                // Start with empty model so the UI shows something.  The DataPoints collection can't be null, however.
                section.DensityModel = new DensityGraphModel(OurResources.GuidePanelDensityGraphTitle,
                                Enumerable.Empty<DensityData>(), new DensityGraphModelReferenceSource(key.Lemma));
                // The empty models are set before the thread switch, so the graphs clear at once
                // while generation runs.
                section.RingModel = new RingGraphModel(key.Render(collections), Enumerable.Empty<RingGraphDataPoint>());

                yield return AsyncActions.SwitchToThreadPool;

                var source = section.CreateSourceForKey(key);
                // GenerateData does the heavy work on the pool using the values captured above,
                // not live section fields, so changes made meanwhile do not affect this run.
                source.GenerateData(key, strOverride, strOverrideTitle, lemma, versifiedResourceManager, reverseInterlinear, collections, libraryCatalog, selection, AsyncWorkItem.Current);

                // The section is passed as context so that CreateTooltip can find it again when a
                // slice's tooltip is requested.
                var modelRing = source.GetRingGraphModel(workGroup, CreateTooltip, section);

                yield return AsyncActions.SwitchToSyncContext;

                // Set all our properties, now that we're on the UI thread

                section.m_currentSource = source;
                // m_currentSource is assigned before the new models so that any concordance or
                // tooltip work triggered by the model change sees the matching source.
                section.DensityModel = source.GetDensityGraphModel();
                section.RingModel = modelRing;
                section.Subtitle = source.Subtitle;
                section.HasContent = source.HasContent;
                section.IsIndexing = source.IsIndexing;
            }
        }

        /// <summary>
        /// Builds one pair of small density and ring graphs for each word of a translation slice,
        /// or for each lemma of a joined-lemma slice. The list is handed to fnShowTooltip on the UI
        /// thread only if the work was not cancelled. A slice whose data is neither type gives an
        /// empty list.
        /// </summary>
        private static IEnumerable<AsyncAction> CreateTooltip(object objContext, RingGraphDataPoint dataPoint, Action<object> fnShowTooltip)
        {
            var section = objContext as TranslationSectionBase;
            if (section == null || section.m_currentSource == null || section.m_currentSource.ReverseInterlinear == null)
                yield break;

            using (section.StartWorking())
            {
                var resourceManager = section.m_guideServices.ResourceManager;
                var libraryCatalog = section.m_guideServices.LibraryCatalog;
                var collections = section.m_guideServices.ResourceLists;
                var word = (WordGuideKey)section.Key;
                var reverseInterlinear = section.m_currentSource.ReverseInterlinear;

                yield return AsyncActions.SwitchToThreadPool;

                var contextList = new List<TranslationSectionGraphModel>();

                var lemmaJoin = dataPoint.Data as CombinedTranslationResult;
                if (lemmaJoin != null)
                {
                    // This is a translation - join through the forward interlinear to get all of the Bible resource references for this lemma list entry.

                    var stoplistWords = StopListUtility.GetStopList(reverseInterlinear.TranslationLanguage);

                    var collWords = lemmaJoin.GetWords();

                    var wordsCount = collWords.Count;
                    var index = 0;
                    foreach (var current in collWords)
                    {
                        wordsCount--;

                        yield return AsyncActions.AllowCancel;

                        // Leading stop words are dropped unless they are the last word. For "the",
                        // "Lord", the first is skipped (count left 1, index 0) and "Lord" is kept.
                        // A lone "the" is kept because no words remain after it. index only rises
                        // for kept words, so every leading stop word is skipped.
                        if (current == null || index == 0 && wordsCount > 0 && stoplistWords.Contains(current))
                            continue;

                        ++index;

                        var coll = TranslationSectionUtility.GetJoinedLemmasForTranslation(reverseInterlinear, libraryCatalog, current, section.Parent.SelectedReferenceRange, AsyncWorkItem.Current);

                        yield return AsyncActions.AllowCancel;

                        // All references from the joined lemma results are flattened into one
                        // read-only list that drives the density data.
                        var dps = coll.SelectMany(r => r.References).ToList().AsReadOnly();

                        yield return AsyncActions.AllowCancel;

                        var collDensity = TranslationSectionUtility.GetDensityData(reverseInterlinear, dps, AsyncWorkItem.Current);

                        yield return AsyncActions.AllowCancel;

                        var collRing = TranslationSectionUtility.GetDataPointsForTranslation(resourceManager, collections, reverseInterlinear.ResourceId, coll, AsyncWorkItem.Current);

                        yield return AsyncActions.AllowCancel;

                        contextList.Add(
                            new TranslationSectionGraphModel(
                                new DensityGraphModel(OurResources.GuidePanelDensityGraphTitle, collDensity, new DensityGraphModelReferenceSource(word.Lemma, reverseInterlinear.IfNotNull(r => r.GetAssociatedResourceId()))),
                                new RingGraphModel(current, collRing)));
                    }
                }

                // For a Bible Reference, prep the lemma list data to show context

                var collLemmaLists = LemmaUtility.GetLemmaListsByLanguage(reverseInterlinear.ResourceId, collections, AsyncWorkItem.Current);

                var lemmaData = dataPoint.Data as ReverseInterlinearJoinedLemmaResult;
                if (lemmaData != null)
                {
                    // Check for stopwords
                    var stoplistLemmas = reverseInterlinear.OriginalLanguages.SelectMany(l => StopListUtility.GetStopList(l)).ToList().AsReadOnly();

                    // This is a Bible Reference with multiple lemmas - Need to join to lemma list and calculate the concordance for each group in the Reference Collection.
                    int lemmasCount = lemmaData.Lemmas.Count;
                    int index = 0;
                    foreach (var lemma in lemmaData.Lemmas)
                    {
                        lemmasCount--;
                        if (AsyncWorkItem.Current.Canceled)
                            break;

                        // The same leading stop-word rule as for words applies, matched on the
                        // lemma text against the stop lists of every original language.
                        if (index == 0 && lemmasCount > 0 && stoplistLemmas.Contains(lemma.Text))
                            continue;

                        ++index;

                        LemmaListResource lemmaList;
                        // A lemma whose language has no lemma list is skipped after index has
                        // advanced. A later stop-word lemma is then not treated as leading.
                        if (!collLemmaLists.TryGetValue(lemma.Language.Language, out lemmaList))
                            continue;

                        LemmaReference convertedLemma = LemmaUtility.ConvertIfNecessary(lemma, word.WordNumber, lemmaList, collections, AsyncWorkItem.Current);

                        var coll = TranslationSectionUtility.GetJoinedTranslationsForLemma(reverseInterlinear,
                                                                                                                             convertedLemma,
                                                                                                                             section.Parent.SelectedReferenceRange,
                                                                                                                             AsyncWorkItem.Current);

                        yield return AsyncActions.AllowCancel;

                        var references = coll.SelectMany(r => r.References).ToList().AsReadOnly();
                        var collDensity = TranslationSectionUtility.GetDensityData(reverseInterlinear, references, AsyncWorkItem.Current);

                        yield return AsyncActions.AllowCancel;

                        var collRing = TranslationSectionUtility.GetDataPointsForLemma(coll, AsyncWorkItem.Current);

                        yield return AsyncActions.AllowCancel;

                        Lemma item = lemmaList.GetLemmaData(convertedLemma, AsyncWorkItem.Current);
                        // Without lemma list data, the headword falls back to the converted
                        // lemma's text and the gloss is empty. Otherwise glosses X and Y become
                        // "X; Y".
                        string strHeadword = item == null ? convertedLemma.Text : item.LemmaText;
                        var strGloss = item == null ? "" : StringUtility.Join(item.Glosses, "; ");

                        // Search the ring model for the current word to find the best pie piece to emphasize
                        int? markedSliceIndex = null;
                        // The first slice whose title equals the key's word is marked. For titles
                        // "a", "b" and word "b", the index is 1; with no match it stays null.
                        for (int i = 0; i < collRing.Count; i++)
                        {
                            if (word.Word == collRing[i].Title)
                            {
                                markedSliceIndex = i;
                                break;
                            }
                        }


                        contextList.Add(
                            new TranslationSectionGraphModel(
                                new DensityGraphModel(OurResources.GuidePanelDensityGraphTitle,
                                                                                    collDensity,
                                                                                    new DensityGraphModelReferenceSource(convertedLemma,
                                                                                                                                    reverseInterlinear.IfNotNull(r => r.GetAssociatedResourceId()))),
                                new RingGraphModel(strHeadword, strGloss, collRing),
                                                               markedSliceIndex));
                    }
                }

                yield return AsyncActions.SwitchToSyncContext;

                // Cancellation is checked after returning to the UI thread, so a stale tooltip
                // list is never shown.
                if (!AsyncWorkItem.Current.Canceled)
                    fnShowTooltip(contextList);
            }
        }

        private void GenerateSingleConcordance()
        {
            // Old results are cleared at once, so AllConcordances is empty while the single-slice
            // work runs.
            m_collConcordances.Clear();

            DispatcherAsyncWorker.Start(Parent.WorkGroup, SingleConcordanceWork(this), ref m_workTokenConcordance);
        }

        private void GenerateAllConcordance()
        {
            // Clearing the slice selection here can itself start single-slice work through the
            // SelectedDataPoint setter. That happens before the all-slice work is started with the
            // same token.
            SelectedDataPoint = null;
            m_collConcordances.Clear();

            if (m_bIsCenterSelected)
            {
                DispatcherAsyncWorker.Start(Parent.WorkGroup, AllConcordanceWork(this), ref m_workTokenConcordance);
            }
        }

        private static IEnumerable<AsyncAction> SingleConcordanceWork(TranslationSectionBase section)
        {
            using (var scope = section.StartWorking())
            {
                var collections = section.m_guideServices.ResourceLists;
                var transliteration = section.m_guideServices.TransliterationManager;

                // The previous result is cleared first, so a null or missing selection leaves
                // SelectedSegmentConcordance null.
                section.SelectedSegmentConcordance = null;

                if (section.SelectedDataPoint == null || section.m_currentSource == null)
                    yield break;

                var key = (WordGuideKey)section.Key;
                var dataPoint = section.SelectedDataPoint;
                var source = section.m_currentSource;

                if (source == null)
                    yield break;

                yield return AsyncActions.SwitchToThreadPool;

                // The key, data point and source were captured on the UI thread, so this pool call
                // does not read section state.
                var concordance = source.GetConcordanceFromData(key, dataPoint, transliteration, collections, AsyncWorkItem.Current);

                yield return AsyncActions.SwitchToSyncContext;

                // Each container is built with the cap of 100 reference hits per concordance.
                section.SelectedSegmentConcordance = new TranslationSectionConcordanceResultContainer(concordance, c_nMaxReferencesPerConcordance);
            }
        }

        private static IEnumerable<AsyncAction> AllConcordanceWork(TranslationSectionBase section)
        {
            using (var scope = section.StartWorking())
            {
                // Runs on the UI thread first, because it reads section fields and RingModel,
                // whose getter calls VerifyAccess.
                yield return AsyncActions.SwitchToSyncContext;

                var collections = section.m_guideServices.ResourceLists;
                var transliteration = section.m_guideServices.TransliterationManager;
                var key = (WordGuideKey)section.Key;

                var source = section.m_currentSource;
                if (source == null)
                    yield break;

                // Each slice's concordance is computed on the pool and added on the UI thread, so
                // AllConcordances fills in one slice at a time in ring order.
                foreach (var dataPoint in section.RingModel.DataPoints)
                {
                    yield return AsyncActions.SwitchToThreadPool;

                    var concordance = source.GetConcordanceFromData(key, dataPoint, transliteration, collections, AsyncWorkItem.Current);

                    yield return AsyncActions.SwitchToSyncContext;

                    section.m_collConcordances.Add(new TranslationSectionConcordanceResultContainer(concordance, c_nMaxReferencesPerConcordance));
                }
            }
        }


        /// <summary>
        /// Lookup order is the override id, then the current source's reverse-interlinear resource,
        /// then the default Bible provider. An override id unknown to the catalog falls straight to
        /// the default, skipping the source.
        /// </summary>
        private ResourceListProvider GetSelectedResources()
        {
            ResourceListProvider result = null;

            if (m_strResourceOverride != null)
            {
                var resourceInfo = m_guideServices.LibraryCatalog.GetResourceInfo(m_strResourceOverride, ResourceListSingleProvider.RequiredFields);
                if (resourceInfo != null)
                {
                    result = new ResourceListSingleProvider(resourceInfo.Value);
                }
            }
            else if (m_currentSource != null && m_currentSource.ReverseInterlinear != null)
            {
                var resourceInfo = m_guideServices.LibraryCatalog.GetResourceInfo(m_currentSource.ReverseInterlinear.ResourceId, ResourceListSingleProvider.RequiredFields);
                if (resourceInfo != null)
                {
                    result = new ResourceListSingleProvider(resourceInfo.Value);
                }
            }

            return result ?? new ResourceListDefaultProvider(OurResources.DefaultBibleForTranslation);
        }

        /// <summary>
        /// A single-resource provider becomes the override. Any other provider must be the default
        /// provider and clears the override. Either way the centre selection is reset and the
        /// section is marked as needing a minor save.
        /// </summary>
        private void SetSelectedResources(ResourceListProvider provider)
        {
            var selectedResourceListSingleProvider = provider as ResourceListSingleProvider;
            if (selectedResourceListSingleProvider != null)
            {
                UpdateSelectedInfo(selectedResourceListSingleProvider.ResourceId, selectedResourceListSingleProvider.AbbreviatedTitle);
            }
            else
            {
                Verify.IsTrue(provider is ResourceListDefaultProvider);

                ClearSelectedInfo();
            }

            IsCenterSelected = false;
            SetNeedsSavingWithMinorChanges();
            RaisePropertyChanged(SelectedResourceTitleProperty);
        }

        /// <summary>
        /// Changes only the fields and raises no notices; SetSelectedResources raises the title
        /// change itself, while load and copy call this directly.
        /// </summary>
        private void UpdateSelectedInfo(string strResourceId, string strAbbreviatedTitle)
        {
            m_strResourceOverride = strResourceId;
            m_strResourceOverrideAbbreviatedTitle = strAbbreviatedTitle;
        }

        private void ClearSelectedInfo()
        {
            UpdateSelectedInfo(null, null);
        }
    }
}
