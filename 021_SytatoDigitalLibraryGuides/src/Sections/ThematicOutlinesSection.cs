/*
 * Looks up thematic outlines for the guide's key, which is either a Bible reference or a preaching
 * sermon theme, and shows them as a section of a guide. DoWork opens the outline repository,
 * queries it on the thread pool, then switches back to the synchronization context to publish at
 * most ten outline models, or all of them once ShowMoreItems has been called. The selected paste
 * target is restored from user preferences in the constructor and written back whenever it
 * changes. GetReferenceGroups and ExportToRichTextCore both start from the current OutlineItems
 * and reread each outline's detail from the repository to build copy, export or rich-text output.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.ThematicOutlines;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.ViewModels.PasteTarget;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Threading;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public sealed class ThematicOutlinesSection : GuideSection
    {
        /// <summary>
        /// These names are passed to SetPropertyField so that each setter raises its change under
        /// the matching property's name.
        /// </summary>
        public static string OutlineItemsProperty = ExpressionUtility.GetPropertyName<ThematicOutlinesSection, ReadOnlyCollection<ThematicOutlineInfoModel>>(x => x.OutlineItems);
        public static string SelectedPasteTargetProperty = ExpressionUtility.GetPropertyName<ThematicOutlinesSection, PasteTarget>(m => m.SelectedPasteTarget);
        public static string ShowAllItemsProperty = ExpressionUtility.GetPropertyName<ThematicOutlinesSection, bool>(x => x.ShowAllItems);

        private static readonly Logger Log = LogManager.GetLogger("ThematicOutlinesSection");

        readonly IGuideServices m_guideServices;

        ReadOnlyCollection<ThematicOutlineInfoModel> m_itemDetails;

        /// <summary>
        /// The order of this fixed list matters: entry 0 is the default paste target when no
        /// preference has been saved.
        /// </summary>
        readonly ReadOnlyCollection<PasteTarget> m_pasteTargets = ListUtility.CreateReadOnlyCollection(new PasteTarget[] {
            new MicrosoftWordTarget(),
            new MicrosoftPowerPointTarget(),
            new OpenOfficeTarget(),
            new ProclaimTarget(),
            new WordPadTarget(),
            new PassageListTarget()
        });

        bool m_showAllItems;
        PasteTarget m_pasteTarget;

        public ThematicOutlinesSection(IGuideServices guideServices)
        {
            if (guideServices == null)
            {
                throw new ArgumentNullException("guideServices");
            }

            m_guideServices = guideServices;

            // The preference holds a target's Name, as written by the SelectedPasteTarget setter.
            // An empty or missing value falls back to the first entry of m_pasteTargets.
            var previouslySelectedTargetName = GetGuideSectionPreferences(m_guideServices.UserPreferences).GetQuickOutlinePasteTarget().GetValue();
            m_pasteTarget = !previouslySelectedTargetName.IsNullOrEmpty() ? PasteTargetUtility.FindPasteTargetInCollection(previouslySelectedTargetName, m_pasteTargets) : m_pasteTargets[0];
        }

        public override string Name
        {
            get { return "QuickOutline"; }
        }

        public override string Title
        {
            get { return OurResources.GuidePanelThematicOutlinesSectionTitle; }
        }

        public override string SortTitle
        {
            get { return OurResources.GuidePanelThematicOutlinesSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.GuidePanelThematicOutlinesSectionDescription; }
        }

        public override int Version
        {
            get { return 1; }
        }

        public ReadOnlyCollection<ThematicOutlineInfoModel> OutlineItems
        {
            get
            {
                // DoWork assigns OutlineItems only after switching back to the sync context, so
                // reads and writes stay on the thread that VerifyAccess checks.
                VerifyAccess();
                return m_itemDetails;
            }

            set
            {
                SetPropertyField(OutlineItemsProperty, value, ref m_itemDetails);
            }
        }

        public ReadOnlyCollection<PasteTarget> PasteTargets
        {
            get { VerifyAccess(); return m_pasteTargets; }
        }

        public PasteTarget SelectedPasteTarget
        {
            get { VerifyAccess(); return m_pasteTarget; }
            set
            {
                // The preference is written only when SetPropertyField returns true, so assigning
                // the same target again does not touch user preferences.
                if (SetPropertyField(SelectedPasteTargetProperty, value, ref m_pasteTarget))
                {
                    GetGuideSectionPreferences(m_guideServices.UserPreferences).GetQuickOutlinePasteTarget().SetValue(m_pasteTarget.Name);
                }
            }
        }

        public bool ShowAllItems
        {
            get { VerifyAccess(); return m_showAllItems; }
            private set { SetPropertyField(ShowAllItemsProperty, value, ref m_showAllItems); }
        }
        
        /// <summary>
        /// The flag must be set before DoWork starts, because DoWork reads ShowAllItems to pick its
        /// limit: int.MaxValue instead of 10.
        /// </summary>
        public void ShowMoreItems()
        {
            ShowAllItems = true;
            DispatcherAsyncWorker.Start(Parent.WorkGroup, DoWork(this));
        }

        public CopyBibleVersesManager CopyBibleVersesManager
        {
            get { return m_guideServices.CopyBibleVersesManager; }
        }

        public DocumentManager DocumentManager
        {
            get { return m_guideServices.DocumentManager; }
        }

        public KeyLinkManager KeyLinkManager
        {
            get { return m_guideServices.KeyLinkManager; }
        }

        public LibraryCatalog LibraryCatalog
        {
            get { return m_guideServices.LibraryCatalog; }
        }

        public ResourceLists ResourceLists
        {
            get { return m_guideServices.ResourceLists; }
        }

        public ResourceManager ResourceManager
        {
            get { return m_guideServices.ResourceManager; }
        }

        public ResourceRichTextFontMappings ResourceRichTextFontMappings
        {
            get { return m_guideServices.ResourceRichTextFontMappings; }
        }

        public ReadOnlyCollection<BibleDataType> GetPriorityOrderedBibleDataTypes()
        {
            return m_guideServices.GetPriorityOrderedBibleDataTypes();
        }

        /// <summary>
        /// The outline ids and the comparer are gathered before the switch to the thread pool,
        /// because OutlineItems calls VerifyAccess and would be read off the owning thread
        /// afterwards. The finished list is handed back through AsyncActions.Return.
        /// </summary>
        public override IEnumerable<AsyncAction> GetReferenceGroups()
        {
            var thematicOutlines = m_guideServices.ResourceLists.OpenThematicOutlines();
            var result = new List<ReferenceGroup>();

            var outlineIds = EnumerableUtility.ToReadOnlyCollection(OutlineItems.Select(x => x.OutlineInfo.Id));
            var sorter = ReferenceComparisonUtility.CreateComparer(m_guideServices.GetPriorityOrderedBibleDataTypes());

            yield return AsyncActions.SwitchToThreadPool;

            // output bible references from outlines for copy or export
            foreach (var outlineId in outlineIds)
            {
                var outlineDetail = thematicOutlines.GetOutlineDetail(outlineId);
                result.AddRange(GetReferenceGroupsFromOutlineDetail(outlineDetail, sorter));
            }

            yield return AsyncActions.Return(EnumerableUtility.ToReadOnlyCollection(result));
        }

        /// <summary>
        /// Produces a title-only group for the outline, then one group per point. For example, a
        /// point titled "Grace" with references A and B and a see-also of B yields one group titled
        /// "Grace" holding A and B once each, in comparer order. A point with an empty title gets
        /// an empty title list, and null reference lists count as empty.
        /// </summary>
        public static ReadOnlyCollection<ReferenceGroup> GetReferenceGroupsFromOutlineDetail(
            ThematicOutlineDetail outlineDetail, IComparer<DataTypeReference> referenceComparer)
        {
            var result = new List<ReferenceGroup>();
            
            // add the title and seperator
            result.Add(new ReferenceGroup(outlineDetail.Title));

            // for each outline point, we take its reference and its related points and combine them together and sort them
            foreach (var outlinePoint in outlineDetail.Points)
            {
                var referencesForPoint = new List<DataTypeReference>();
                var titles = new List<string>();

                if (!outlinePoint.Title.IsNullOrEmpty())
                {
                    titles.Add(outlinePoint.Title);
                }

                referencesForPoint.AddRange(ListUtility.EmptyIfNull(outlinePoint.References).Select(x => x.Reference));
                referencesForPoint.AddRange(ListUtility.EmptyIfNull(outlinePoint.SeeAlso).Select(x => x.Reference));

                var sortedAndDistinctReferences = EnumerableUtility.Order(referencesForPoint.Distinct(), referenceComparer);
                result.Add(new ReferenceGroup(titles, sortedAndDistinctReferences));
            }

            return EnumerableUtility.ToReadOnlyCollection(result);
        }

        public override bool SupportsSaveAsPassageList
        {
            get { return true; }
        }

        /// <summary>
        /// Only these two key kinds are handled. DoWork relies on this when it casts the key's
        /// reference to BibleKnowledgebaseReference or BibleReference.
        /// </summary>
        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            return
                kind == GuideKeyKind.BibleReference ||
                kind == GuideKeyKind.SermonTheme;
        }

        protected override GuideSection OnCopy()
        {
            return new ThematicOutlinesSection(m_guideServices);
        }

        /// <summary>
        /// Resetting OutlineItems to null also clears the content flag, so the section reports
        /// nothing until the next DoWork run.
        /// </summary>
        protected override void Clear()
        {
            OutlineItems = null;
            HasContent = false;
        }

        protected override void FindMore()
        {
            DispatcherAsyncWorker.Start(Parent.WorkGroup, DoWork(this));
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            return DoWork(this);
        }

        /// <summary>
        /// The StartWorking scope spans the whole iterator, including both thread switches. The key
        /// and resource lists are read while still on the calling thread. A sermon-theme key takes
        /// the preaching-theme query only when IsPreachingTheme is true; every other key is treated
        /// as a Bible reference, converted to the Bible data type if needed, and its outlines are
        /// ordered by TitleSortKey. If the repository cannot be opened, outlineItemInfos stays
        /// null.
        /// </summary>
        static IEnumerable<AsyncAction> DoWork(ThematicOutlinesSection section)
        {
            ReadOnlyCollection<ThematicOutlineInfo> outlineItemInfos;

            using (section.StartWorking())
            {
                var resourceLists = section.m_guideServices.ResourceLists;
                var guideKey = section.Key;

                yield return AsyncActions.SwitchToThreadPool;

                // begin loading database resources, etc.
                outlineItemInfos = null;

                var thematicOutlines = resourceLists.OpenThematicOutlines();
                if (thematicOutlines != null)
                {
                    if (guideKey.Kind == GuideKeyKind.SermonTheme && ((SermonThemeGuideKey)guideKey).IsPreachingTheme)
                    {
                        outlineItemInfos = thematicOutlines.GetOutlinesForPreachingTheme((BibleKnowledgebaseReference)guideKey.Reference, AsyncWorkItem.Current);
                    }
                    else
                    {
                        var bibleRefs = EnumerableUtility.ToReadOnlyCollection(DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, new[] { (BibleReference)guideKey.Reference }));
                        // load results into an array(so it is not lazy) here so it doesn't lazy load on enumeration outside of this thread
                        outlineItemInfos = EnumerableUtility.ToReadOnlyCollection(
                            bibleRefs.SelectMany(bibleRef => thematicOutlines.GetOutlinesForReference(bibleRef, AsyncWorkItem.Current))
                                .OrderBy(x => x.TitleSortKey));
                    }
                }

                yield return AsyncActions.SwitchToSyncContext;

                // finish updating the section
                int maxCount = section.ShowAllItems ? int.MaxValue : 10;
                // Worked example: with 25 outlines and ShowAllItems false, maxCount is 10 and ten
                // models are built. With 7 outlines, all seven are built. A null result becomes an
                // empty collection, so HasContent is false.
                section.OutlineItems = EnumerableUtility.ToReadOnlyCollection(ListUtility.EmptyIfNull(outlineItemInfos).Take(maxCount).Select(x => new ThematicOutlineInfoModel(section, thematicOutlines, x)));
                section.HasContent = (section.OutlineItems.Count != 0);
                // ShowAllItems ends up true exactly when every found outline is shown. For 25
                // outlines with a limit of 10, (25 > 10) == false gives false. For 7 outlines, or
                // after ShowMoreItems with int.MaxValue, it gives true. When no repository was
                // available it is false.
                section.ShowAllItems = outlineItemInfos != null && (outlineItemInfos.Count > maxCount) == false;
            }
        }

        /// <summary>
        /// The output is the section heading, then for each outline a bold 14-point title
        /// paragraph. Expanded outlines add their detail text, and every outline is followed by a
        /// blank paragraph as a separator. Notes, when present, go last. If the repository cannot
        /// be opened, only the heading and notes are exported.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            var result = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(this.Title, this.Subtitle));

            var repository = this.ResourceLists.OpenThematicOutlines();
            if(repository != null)
            {
                foreach( var thematicPoint in this.OutlineItems )
                {
                    var outlineInfo = thematicPoint.OutlineInfo;
                    var thematicDetails = repository.GetOutlineDetail(outlineInfo.Id);
                    // AddScopedElement is used with a using block, so the run added inside it is
                    // placed within that paragraph.
                    using (result.AddScopedElement(new RichTextParagraph() { FontSize = 14, FontBold = true }))
                    {
                        result.Add(new RichTextRun() { Text = thematicDetails.Title });
                    }

                    if (thematicPoint.IsExpanded)
                    {
                        result.AddRange(thematicPoint.CreateRichTextForOutlineInfoModel());
                    }

                    using (result.AddScopedElement(new RichTextParagraph()))
                    {
                        result.Add(new RichTextRun() { Text = "\n" });
                    }
                }
            }
            

            if (this.Notes != null)
            {
                result.AddRange(GuideSectionExportUtility.CreateNotesSection(this.Notes));
            }

            return result;
        }
    }
}
