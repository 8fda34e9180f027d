/*
 * Builds a guide section that lists the key passages and pericopes linked to a preaching theme,
 * for sermon-theme keys marked as preaching themes. DoWork is started by OnStartWork or by either
 * ShowMore method. It captures section state on the dispatcher thread, then switches to the thread
 * pool to open the preaching-theme and pericope-set resources and build both lists. It then
 * switches back and publishes the lists through SetPropertyField. Unless the user has asked for
 * everything, long lists are shortened, and the ShowAll flags record whether the whole list is
 * shown. GetReferenceGroups returns the same references without shortening, and
 * ExportToRichTextCore renders the published lists.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Sytato.DataTypes.Bible;
    using Sytato.DataTypes.Specific;
    using Sytato.DataTypes;
    using Sytato.DigitalLibrary.Resources.PericopeSets;
    using Sytato.DigitalLibrary.Resources.PreachingThemes;
    using Sytato.DigitalLibrary.Resources;
    using Sytato.DigitalLibrary;
    using Sytato.Globalization;
    using Sytato.RichText.Filters;
    using Sytato.RichText;
    using Sytato.Utility.Logging;
    using Sytato.Utility.Threading;
    using Sytato.Utility.Windows.Threading;
    using Sytato.Utility;
    
    [ObjectiveCVisible]
    public sealed class PreachingThemePassagesSection : GuideSection
    {
        /// <summary>
        /// Property names taken from the lambda expressions; each setter below passes its name to
        /// SetPropertyField.
        /// </summary>
        public static string KeyPassagesProperty = ExpressionUtility.GetPropertyName((PreachingThemePassagesSection x) => x.KeyPassages);
        public static string PericopesProperty = ExpressionUtility.GetPropertyName((PreachingThemePassagesSection x) => x.Pericopes);
        public static string ShowAllPassagesProperty = ExpressionUtility.GetPropertyName((PreachingThemePassagesSection x) => x.ShowAllPassages);
        public static string ShowAllPericopesProperty = ExpressionUtility.GetPropertyName((PreachingThemePassagesSection x) => x.ShowAllPericopes);
        private static readonly Logger Log = LogManager.GetLogger("PreachingThemePassagesSection");
        /// <summary>
        /// Supplies the resource lists and the Bible data-type priority order; a copy made by
        /// OnCopy shares the same instance.
        /// </summary>
        private readonly IGuideServices m_guideServices;
        /// <summary>
        /// The lists and flags below are read through VerifyAccess getters and written only by
        /// Clear or by DoWork after it returns to the sync context.
        /// </summary>
        private ReadOnlyCollection<PreachingThemeKeyPassage> m_keyPassages;
        private ReadOnlyCollection<PreachingThemePericope> m_pericopes;
        private bool m_showAllPassages;
        private bool m_showAllPericopes;

        public PreachingThemePassagesSection(IGuideServices guideServices)
        {
            if (guideServices == null)
            {
                throw new ArgumentNullException("guideServices");
            }
            m_guideServices = guideServices;
        }

        /// <summary>
        /// The copy takes only the services, so its lists start null and its flags false until its
        /// own work runs.
        /// </summary>
        private PreachingThemePassagesSection(PreachingThemePassagesSection section)
        {
            m_guideServices = section.m_guideServices;
        }

        public override string Name
        {
            get { return "PreachingThemePassages"; }
        }

        public override string Title
        {
            get { return OurResources.GuidePanelPreachingThemePassagesSectionTitle; }
        }

        public override string SortTitle
        {
            get { return OurResources.GuidePanelPreachingThemePassagesSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.GuidePanelPreachingThemePassagesSectionDescription; }
        }

        public override int Version
        {
            get { return 1; }
        }

        public ReadOnlyCollection<PreachingThemeKeyPassage> KeyPassages
        {
            get
            {
                // Every getter checks thread access, which is why DoWork reads what it needs
                // before switching to the thread pool.
                VerifyAccess();
                return m_keyPassages;
            }
            set { SetPropertyField(KeyPassagesProperty, value, ref m_keyPassages); }
        }

        public ReadOnlyCollection<PreachingThemePericope> Pericopes
        {
            get
            {
                VerifyAccess();
                return m_pericopes;
            }
            set { SetPropertyField(PericopesProperty, value, ref m_pericopes); }
        }

        public bool ShowAllPassages
        {
            get
            {
                VerifyAccess();
                return m_showAllPassages;
            }
            // Private, so this flag changes only through ShowMorePassages or the result computed
            // in DoWork.
            private set { SetPropertyField(ShowAllPassagesProperty, value, ref m_showAllPassages); }
        }

        public bool ShowAllPericopes
        {
            get
            {
                VerifyAccess();
                return m_showAllPericopes;
            }
            private set { SetPropertyField(ShowAllPericopesProperty, value, ref m_showAllPericopes); }
        }

        public void ShowMorePassages()
        {
            // The flag must be set before DoWork starts, because DoWork reads it before its first
            // thread switch; the rerun then skips the cut and recomputes the flag from the full
            // count.
            ShowAllPassages = true;
            DispatcherAsyncWorker.Start(Parent.WorkGroup, DoWork(this));
        }

        public void ShowMorePericopes()
        {
            ShowAllPericopes = true;
            DispatcherAsyncWorker.Start(Parent.WorkGroup, DoWork(this));
        }

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            // Both checks must pass: the key kind must be SermonTheme and the key must be a
            // preaching theme.
            return kind == GuideKeyKind.SermonTheme;
        }

        protected override bool OnSupportsKey(SermonThemeGuideKey key)
        {
            return key.IsPreachingTheme;
        }

        protected override GuideSection OnCopy()
        {
            return new PreachingThemePassagesSection(this);
        }

        protected override void Clear()
        {
            // Only the lists are reset; the ShowAll flags and HasContent keep their values.
            KeyPassages = null;
            Pericopes = null;
        }

        public override IEnumerable<AsyncAction> GetReferenceGroups()
        {
            // The services and key are read before the switch, while still on the calling thread.
            var resourceLists = m_guideServices.ResourceLists;

            var bibleKnowledgebaseReference = (BibleKnowledgebaseReference)Key.Reference;

            // From here on the code runs on the thread pool and reads no section properties.
            yield return AsyncActions.SwitchToThreadPool;

            var preachingThemes = resourceLists.OpenPreachingThemes();
            // If there is no preaching-themes resource or no matching theme, nothing is returned
            // and the iterator just ends.
            var theme = preachingThemes == null ? null : preachingThemes.GetThemeByReference(bibleKnowledgebaseReference);

            if (theme != null)
            {
                var groups = new List<ReferenceGroup>();

                var keyPassages = preachingThemes.GetKeyVersesForTheme(theme);
                // Empty groups are left out, so a theme with neither key verses nor pericopes
                // returns an empty collection.
                if (keyPassages.Count > 0)
                {
                    groups.Add(new ReferenceGroup(OurResources.PreachingThemePassagesSectionKeyPassagesTitle, keyPassages));
                }
                var pericopes = preachingThemes.GetPericopesForTheme(theme);

                if (pericopes.Count > 0)
                {
                    groups.Add(new ReferenceGroup(OurResources.PreachingThemePassagesSectionPericopesTitle, pericopes));
                }

                // Unlike DoWork, this returns raw references, with no Bible lookup and no
                // shortening.
                yield return AsyncActions.Return(groups.ToReadOnlyCollection());
            }
            yield break;
        }

        public override bool SupportsSaveAsPassageList
        {
            get { return true; }
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        private static IEnumerable<AsyncAction> DoWork(PreachingThemePassagesSection section)
        {
            // The StartWorking scope covers the whole iterator, including the early exit, and is
            // disposed when enumeration finishes.
            using (section.StartWorking())
            {
                var resourceLists = section.m_guideServices.ResourceLists;

                var dataTypes = section.m_guideServices.GetPriorityOrderedBibleDataTypes();
                var bibleKnowledgebaseReference = (BibleKnowledgebaseReference)section.Key.Reference;
                // Despite their names, these locals hold the ShowAll flags, so true means the list
                // is not cut.
                var truncatedKeyPassages = section.ShowAllPassages;
                var truncatedPericopes = section.ShowAllPericopes;

                yield return AsyncActions.SwitchToThreadPool;

                var preachingThemes = resourceLists.OpenPreachingThemes();
                var theme = preachingThemes == null ? null : preachingThemes.GetThemeByReference(bibleKnowledgebaseReference);

                if (theme == null)
                {
                    // Publishing must happen back on the sync context; with no theme both lists
                    // are cleared and the section reports no content.
                    yield return AsyncActions.SwitchToSyncContext;

                    section.KeyPassages = null;
                    section.Pericopes = null;
                    section.HasContent = false;

                    yield break;
                }

                // The chain is applied to each text range's rich content: it keeps only the
                // "bible" field, reduces it to inline elements without line formatting, and then
                // runs the formatting filter.
                var includeBibleFilter = new RichTextFilterChain
                    {
                        Filters =
                            {
                                new RichTextIncludeFieldsFilter
                                    {
                                        Fields = { "bible" }
                                    },
                                new RichTextInlinesOnlyFilter
                                    {
                                        MaintainLineFormatting = false
                                    },
                                new RichTextFormattingFilter(),
                            },
                    };
                // Each key verse gets a truncated reference and a preferred Bible, and verses with
                // no Bible are dropped. The text is read for the truncated reference. When
                // truncation changed the reference, an ellipsis run is appended after each text
                // range's filtered content.
                var keyPassages = preachingThemes
                    .GetKeyVersesForTheme(theme)
                    .Select(bibleReference => new
                        {
                            bibleReference,
                            truncatedReference = BibleReferenceUtility.Truncate(bibleReference, 2, AsyncWorkItem.Current),
                            resource = resourceLists.GetPreferredBible(bibleReference, AsyncWorkItem.Current),
                        })
                    .Where(x => x.resource != null)
                    .UntilCanceled()
                    .Select(x => new PreachingThemeKeyPassage(x.bibleReference,
                        ResourceUtility.CreateTextRangesFromReference(x.resource, x.truncatedReference)
                            .SelectMany(textRange => includeBibleFilter.Execute(
                                textRange.GetRichTextContent(AsyncWorkItem.Current)).Concat(x.bibleReference == x.truncatedReference
                                    ? new RichTextElement[0]
                                    : new[] {new RichTextRun {Text = "…"}}))))
                    .ToReadOnlyCollection();

                // Holds the full key-passage count before any cut, so the ShowAllPassages
                // comparison below can detect the cut.
                var pericopesTotal = keyPassages.Count;
                // The cut applies only above six: 9 passages become 5 and the flag ends false,
                // while 6 stay whole and the flag ends true.
                if (!truncatedKeyPassages && pericopesTotal > 6)
                {
                    keyPassages = keyPassages
                        .Take(5)
                        .ToReadOnlyCollection();
                }

                var pericopeSets = resourceLists.OpenPericopeSets();
                ReadOnlyCollection<PreachingThemePericope> pericopes;
                // Without pericope sets the pericope list is empty rather than null, so its Count
                // stays usable below.
                if (pericopeSets != null)
                {
                    var pericopesForTheme = preachingThemes.GetPericopesForTheme(theme);

                    // For each theme reference with a preferred Bible, it searches the thematic
                    // pericope set built from that same Bible for pericopes matching the
                    // reference; references with no such set yield nothing. Distinct drops repeats
                    // found through several references, and the sort uses a comparer built from
                    // the priority-ordered data types.
                    var selectedPericopes = 
                        pericopesForTheme
                        .Select(bibleReference => new
                            {
                                bibleReference,
                                resource = resourceLists.GetPreferredBible(bibleReference, AsyncWorkItem.Current),
                            })
                        .UntilCanceled()
                        .Where(x => x.resource != null)
                        .Select(x => new
                            {
                                x.bibleReference,
                                pericopeSet = pericopeSets.GetThematicPericopeSets(new[] { CommonDataTypes.Bible }).FirstOrDefault(y => y.SourceResourceId == x.resource.ResourceId),
                            })
                        .Where(x => x.pericopeSet != null)
                        .SelectMany(x => x.pericopeSet.FindPericopes(new PericopeQuery { Reference = x.bibleReference }))
                        .Distinct()
                        .OrderBy(x => x.Reference, ReferenceComparisonUtility.CreateComparer(dataTypes))
                        .Select(x => new PreachingThemePericope(x.Reference, x.Title))
                        .UntilCanceled()
                        .ToReadOnlyCollection();

                    pericopes = selectedPericopes;
                }
                else
                {
                    pericopes = ListUtility.CreateReadOnlyCollection<PreachingThemePericope>();
                }

                // Holds the full pericope count before any cut, for the ShowAllPericopes
                // comparison.
                var passagesTotal = pericopes.Count;
                // Same scheme as the key passages with other limits: 12 pericopes become 7 and the
                // flag ends false, while 8 stay whole.
                if (!truncatedPericopes && passagesTotal > 8)
                {
                    pericopes = pericopes
                        .Take(7)
                        .ToReadOnlyCollection();
                }

                // Back on the sync context, so the property setters and getters can be used.
                yield return AsyncActions.SwitchToSyncContext;

                section.KeyPassages = keyPassages;
                // True whenever nothing was cut, whether because the list was short or because
                // showing everything was requested.
                section.ShowAllPassages = keyPassages.Count == pericopesTotal;
                section.Pericopes = pericopes;
                section.ShowAllPericopes = pericopes.Count == passagesTotal;
                // The section has content if either list is non-empty.
                section.HasContent = keyPassages.Count > 0 || pericopes.Count > 0;
            }
        }

        /// <summary>
        /// Exports only what is currently published, so lists shortened by DoWork are exported
        /// shortened. Both headings are written even when their list is empty.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            var result = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
            using (RichTextUtility.AddScopedElement(result, new RichTextParagraph {Margin = new RichTextFrameThickness(0, 4, 0, 4)}))
            {
                result.Add(new RichTextRun {Text = OurResources.PreachingThemePassagesSectionKeyPassagesTitle, FontBold = true});
            }
            // The loop stops early once workState is canceled, leaving the output partly built.
            foreach (var keyPassage in KeyPassages.UntilCanceled(workState))
            {
                using (RichTextUtility.AddScopedElement(result, new RichTextParagraph { Margin = new RichTextFrameThickness(8, 4, 8, 4) }))
                {
                    // Each entry is the unabridged reference, a space, and then the filtered
                    // passage text, including any ellipsis.
                    result.Add(new RichTextRun {Text = keyPassage.Reference.RenderCurrentCulture(DataTypeRenderStyle.Unabridged)});
                    result.Add(new RichTextRun {Text = " "});
                    result.AddRange(keyPassage.PassageRichText);
                }
            }
            using (RichTextUtility.AddScopedElement(result, new RichTextParagraph { Margin = new RichTextFrameThickness(0, 4, 0, 4) }))
            {
                result.Add(new RichTextRun {Text = OurResources.PreachingThemePassagesSectionPericopesTitle, FontBold = true});
            }
            foreach (var pericope in Pericopes.UntilCanceled(workState))
            {
                using (RichTextUtility.AddScopedElement(result, new RichTextParagraph { Margin = new RichTextFrameThickness(8, 4, 8, 4) }))
                {
                    result.Add(new RichTextRun {Text = pericope.Title});
                    // Each pericope title is followed by its unabridged reference in parentheses,
                    // formatted with the current culture.
                    result.Add(new RichTextRun {Text = Culture.Current.Format(" ({0})", pericope.Reference.RenderCurrentCulture(DataTypeRenderStyle.Unabridged))});
                }
            }
            return result;
        }
    }
}
