/*
 * Builds a guide section for a topic key that lists key verses with short text previews, followed
 * by a list of further related verse references. Work starts through OnStartWork or
 * ShowMoreKeyVerses, and both run DoWork. DoWork reads the section's settings on the synchronizing
 * context, looks up the topic's concept in a controlled vocabulary on the thread pool, then
 * switches back to set KeyVerses, RelatedVerses, ShowAllKeyVerses and HasContent. Those
 * collections feed the passage-list reference groups and the rich-text export. ShowAllKeyVerses is
 * shared state: it is read at the start of each run and rewritten at its end.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using Sytato.DataTypes;
    using Sytato.DataTypes.Bible;
    using Sytato.DataTypes.RichText;
    using Sytato.DataTypes.Specific;
    using Sytato.DigitalLibrary.Resources;
    using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
    using Sytato.RichText;
    using Sytato.RichText.Filters;
    using Sytato.Utility;
    using Sytato.Utility.Threading;
    using Sytato.Utility.Windows.Threading;

    [ObjectiveCVisible]
    public sealed class RelatedVersesSection : GuideSection
    {
        #region Public Fields

        /// <summary>
        /// Property names come from lambdas, so renaming a property keeps the name passed to
        /// SetPropertyField in step with it.
        /// </summary>
        public static readonly string KeyVersesProperty = ExpressionUtility.GetPropertyName((RelatedVersesSection x) => x.KeyVerses);
        public static readonly string RelatedVersesProperty = ExpressionUtility.GetPropertyName((RelatedVersesSection x) => x.RelatedVerses);
        public static string ShowAllKeyVersesProperty = ExpressionUtility.GetPropertyName((RelatedVersesSection x) => x.ShowAllKeyVerses);

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Supplies the resource lists that DoWork uses to open the vocabulary and pick a Bible. It
        /// is the only state a copy carries over.
        /// </summary>
        private readonly IGuideServices m_guideServices;
        private ReadOnlyCollection<RelatedVersesKeyVerse> m_keyVerses;
        private ReadOnlyCollection<BibleReference> m_relatedVerses;
        private bool m_showAllKeyVerses;

        #endregion Private Fields

        #region Public Constructors

        public RelatedVersesSection(IGuideServices guideServices)
        {
            if (guideServices == null)
            {
                throw new ArgumentNullException("guideServices");
            }

            m_guideServices = guideServices;
        }

        #endregion Public Constructors

        #region Public Properties

        public override string Name
        {
            get
            {
                return "RelatedVerses";
            }
        }

        public override string Title
        {
            get
            {
                return OurResources.GuidePanelRelatedVersesTitle;
            }
        }

        public override string SortTitle
        {
            get
            {
                return OurResources.GuidePanelRelatedVersesTitle;
            }
        }

        public override string Description
        {
            get
            {
                return OurResources.GuidePanelRelatedVersesDescription;
            }
        }

        public override int Version
        {
            get
            {
                return 1;
            }
        }

        public string KeyVersesTitle
        {
            get
            {
                return OurResources.GuideSectionRelatedVersesKeyVersesTitle;
            }
        }

        public string RelatedVersesTitle
        {
            get
            {
                return OurResources.GuideSectionRelatedVersesRelatedVersesTitle;
            }
        }

        public ReadOnlyCollection<RelatedVersesKeyVerse> KeyVerses
        {
            get
            {
                // The getters call VerifyAccess, so DoWork reads and writes these properties only
                // before leaving, or after returning to, the synchronizing context.
                VerifyAccess();
                return m_keyVerses;
            }
            set
            {
                SetPropertyField(KeyVersesProperty, value, ref m_keyVerses);
            }
        }

        public ReadOnlyCollection<BibleReference> RelatedVerses
        {
            get
            {
                VerifyAccess();
                return m_relatedVerses;
            }
            set
            {
                SetPropertyField(RelatedVersesProperty, value, ref m_relatedVerses);
            }
        }

        public bool ShowAllKeyVerses
        {
            get
            {
                VerifyAccess();
                return m_showAllKeyVerses;
            }
            private set
            {
                SetPropertyField(ShowAllKeyVersesProperty, value, ref m_showAllKeyVerses);
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The flag is set before starting because DoWork reads ShowAllKeyVerses once at its start.
        /// The new run therefore skips the five-verse cut and keeps every key verse.
        /// </summary>
        public void ShowMoreKeyVerses()
        {
            ShowAllKeyVerses = true;
            DispatcherAsyncWorker.Start(Parent.WorkGroup, DoWork(this));
        }

        /// <summary>
        /// Yields one action whose result holds two groups: key verse references first, then
        /// related verses. Both properties must already be set, since KeyVerses is enumerated here.
        /// </summary>
        public override IEnumerable<AsyncAction> GetReferenceGroups()
        {
            var referenceGroups = new List<ReferenceGroup>();

            referenceGroups.Add(new ReferenceGroup(KeyVersesTitle, KeyVerses.Select(x => x.Reference)));
            referenceGroups.Add(new ReferenceGroup(RelatedVersesTitle, RelatedVerses));

            yield return AsyncActions.Return(referenceGroups.ToReadOnlyCollection());
        }

        public override bool SupportsSaveAsPassageList
        {
            get
            {
                return true;
            }
        }

        #endregion Public Methods

        #region Protected Methods

        protected override GuideSection OnCopy()
        {
            // The private copy constructor takes only the guide services, so the copy starts with
            // no verses and has to run its own work.
            return new RelatedVersesSection(this);
        }

        protected override void Clear()
        {
            KeyVerses = null;
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        /// <summary>
        /// Only topic keys are supported. DoWork casts the key's reference to
        /// BibleKnowledgebaseReference and would throw InvalidCastException for any other reference
        /// type.
        /// </summary>
        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            return kind == GuideKeyKind.Topic;
        }

        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            var elements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            using (elements.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(0, 4, 0, 4) }))
            {
                elements.Add(new RichTextRun { Text = KeyVersesTitle, FontBold = true });
            }

            // Each key verse becomes an indented paragraph: the reference with the full book name
            // as a link, a space, then its filtered preview. Cancellation through workState stops
            // the loop and leaves a partial list.
            foreach (var keyVerse in KeyVerses.UntilCanceled(workState))
            {
                using (elements.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(8, 4, 8, 4) }))
                {
                    using (elements.AddScopedElement(new RichTextReference { Reference = keyVerse.Reference }))
                    {
                        elements.Add(new RichTextRun { Text = keyVerse.Reference.RenderCurrentCulture(DataTypeRenderStyle.BibleBookNameFull) });
                    }

                    elements.Add(new RichTextRun { Text = " " });

                    elements.AddRange(keyVerse.VersePreviewRichText);
                }
            }

            // The related-verses heading and paragraph are added only when there is at least one
            // reference. For example, three references render as "A, B, C" in one paragraph, with
            // a comma added before every item but the first.
            if (RelatedVerses.Count != 0)
            {
                using (elements.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(0, 8, 0, 4) }))
                {
                    elements.Add(new RichTextRun { Text = RelatedVersesTitle, FontBold = true });
                }

                using (elements.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(8, 4, 8, 4) }))
                {
                    bool first = true;

                    foreach (var bibleReference in RelatedVerses)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            elements.Add(new RichTextRun { Text = ", " });
                        }

                        using (elements.AddScopedElement(new RichTextReference { Reference = bibleReference }))
                        {
                            elements.Add(new RichTextRun { Text = bibleReference.RenderCurrentCulture(DataTypeRenderStyle.BibleBookNameFull) });
                        }
                    }
                }
            }

            return elements;
        }

        #endregion Protected Methods

        #region Private Methods

        private static IEnumerable<AsyncAction> DoWork(RelatedVersesSection section)
        {
            // The StartWorking scope spans the whole run, including the thread-pool part and the
            // early exit.
            using (section.StartWorking())
            {
                var resourceLists = section.m_guideServices.ResourceLists;

                // Settings and the key are captured here, before the switch to the thread pool,
                // because the getters call VerifyAccess.
                var showAllKeyVerses = section.ShowAllKeyVerses;

                var resourceReference = (BibleKnowledgebaseReference)section.Key.Reference;

                yield return AsyncActions.SwitchToThreadPool;

                var controlledVocabulary = resourceLists.OpenControlledVocabulary();

                // A missing vocabulary and an unknown concept both end the run with KeyVerses null
                // and HasContent false, while RelatedVerses keeps its previous value.
                var concept = controlledVocabulary != null ? controlledVocabulary.GetConcept(resourceReference.Value) : null;

                if (concept == null)
                {
                    yield return AsyncActions.SwitchToSyncContext;

                    section.KeyVerses = null;
                    section.HasContent = false;
                    yield break;
                }

                // Previews keep only content in the "bible" field, flattened to inlines without
                // line formatting, then passed through the formatting filter.
                var filter = new RichTextFilterChain();
                filter.Filters.Add(new RichTextIncludeFieldsFilter { Fields = { "bible" } });
                filter.Filters.Add(new RichTextInlinesOnlyFilter { MaintainLineFormatting = false });
                filter.Filters.Add(new RichTextFormattingFilter());

                // Each key reference is paired with a truncated form and its preferred Bible, and
                // references with no preferred Bible are dropped. The query is lazy and only runs
                // at UntilCanceled below, on the thread pool.
                var bibleResourceList = concept.KeyReferences.OfType<BibleReference>()
                    .Select(
                        bibleReference => new
                        {
                            BibleReference = bibleReference,
                            TruncatedReference = BibleReferenceUtility.Truncate(bibleReference, 2, AsyncWorkItem.Current),
                            ResourceId = resourceLists.GetPreferredBible(bibleReference, AsyncWorkItem.Current),
                        })
                    .Where(x => x.ResourceId != null)
                    .Select(
                        x =>
                        {
                            var textRanges = x.ResourceId.CreateTextRangesFromReference(x.TruncatedReference);

                            // When truncation changed the reference, an ellipsis run follows the
                            // filtered content of each text range.
                            var elements = textRanges.SelectMany(
                                y => filter.Execute(y.GetRichTextContent(AsyncWorkItem.Current))
                                    .Concat(x.BibleReference == x.TruncatedReference ? new RichTextElement[0] : new[] { new RichTextRun { Text = "…" } }));

                            return new RelatedVersesKeyVerse(x.BibleReference, elements);
                        });

                var keyVerses = bibleResourceList.UntilCanceled().ToReadOnlyCollection();

                var keyVersesCount = keyVerses.Count;

                // A list of up to six key verses is kept whole, while seven or more shrink to five
                // unless ShowAllKeyVerses was set. For example, 9 verses give 5 shown and the flag
                // false; 6 verses give all 6 and the flag true.
                if (!showAllKeyVerses && keyVersesCount > 6)
                {
                    keyVerses = keyVerses.Take(5).ToReadOnlyCollection();
                }

                // Related verses are the concept's sorted automatic references minus its key
                // references. The key references are converted to the Bible data type first so
                // Except compares like with like.
                var relatedVerses = concept.GetSortedAutoReferences()
                    .Except(DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, concept.KeyReferences.OfType<BibleReference>()))
                    .UntilCanceled()
                    .ToReadOnlyCollection();

                yield return AsyncActions.SwitchToSyncContext;

                section.KeyVerses = keyVerses;
                section.RelatedVerses = relatedVerses;
                // True whenever nothing was cut, so after ShowMoreKeyVerses the flag stays true.
                section.ShowAllKeyVerses = keyVerses.Count == keyVersesCount;
                // HasContent is set when either list has at least one entry.
                section.HasContent = keyVerses.Count != 0 || relatedVerses.Count != 0;
            }
        }

        private RelatedVersesSection(RelatedVersesSection section)
        {
            m_guideServices = section.m_guideServices;
        }

        #endregion Private Methods
    }
}
