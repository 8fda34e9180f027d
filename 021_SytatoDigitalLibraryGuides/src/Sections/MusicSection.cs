/*
 * Builds a guide section listing sheet-music media relevant to the guide key, split into primary
 * items and additional items. DoWork is an iterator of async actions. On the thread pool it finds
 * biblical entities for a Bible-reference key, queries tagged media and waits for the media
 * already used elsewhere. It then drops duplicates and used references and ranks the rest. Next it
 * switches to the sync context to build models and publish PrimaryItems and AdditionalItems, and
 * it then loads thumbnails one by one. ShowAll folds the additional items into the primary list,
 * and ExportToRichTextCore renders both lists as rich text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Results become visible only through the two item collections, which start null and are reset
    /// to null by Clear.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class MusicSection : MediaGuideSectionBase
    {
        /// <summary>
        /// TakeParagraphs uses this limit, so each item description keeps at most three top-level
        /// paragraphs.
        /// </summary>
        private const int c_nMaxDescriptionParagraphs = 3;
        /// <summary>
        /// Serves both as the exported bitmap width and as the unit for dividing page width into
        /// table columns.
        /// </summary>
        private const int c_nThumbnailWidth = 65;
        /// <summary>
        /// Requested thumbnail width, applied through s_constraint when images are loaded.
        /// </summary>
        private const int c_nThumbnailWidthAtPrintDpi = 203;

        /// <summary>
        /// Passed to GetMediaQuery together with the key reference to narrow the media search.
        /// </summary>
        private const string c_strSheetMusicTag = "sheet-music";

        /// <summary>
        /// Property name taken from an expression, so SetPropertyField can raise change
        /// notification under the right name.
        /// </summary>
        public static readonly string PrimaryItemsProperty =
            ExpressionUtility.GetPropertyName<MusicSection, ReadOnlyCollection<MusicMediaItemModel>>(x => x.PrimaryItems);

        public static readonly string AdditionalItemsProperty =
            ExpressionUtility.GetPropertyName<MusicSection, ReadOnlyCollection<MusicMediaItemModel>>(x => x.AdditionalItems);

        public override string Name
        {
            get { return "Music"; }
        }

        public override string Title
        {
            get { return OurResources.MusicSectionTitle; }
        }

        public override string Description
        {
            get { return OurResources.MusicSectionDescription; }
        }

        public override string SortTitle
        {
            get { return OurResources.MusicSectionTitle; }
        }

        public override int Version
        {
            get { return 1; }
        }

        public override bool SupportsRefresh
        {
            get { return false; }
        }

        /// <summary>
        /// Holds the items shown first; null until DoWork publishes results.
        /// </summary>
        public ReadOnlyCollection<MusicMediaItemModel> PrimaryItems
        {
            get { return m_listPrimaryItems; }
            private set
            {
                // The setter must run on the section's owning thread, which is why DoWork switches
                // to the sync context before assigning.
                VerifyAccess();
                SetPropertyField(PrimaryItemsProperty, value, ref m_listPrimaryItems);
            }
        }

        /// <summary>
        /// Holds items beyond the primary split; set to null once ShowAll merges them in.
        /// </summary>
        public ReadOnlyCollection<MusicMediaItemModel> AdditionalItems
        {
            get { return m_listAdditionalItems; }
            private set
            {
                VerifyAccess();
                SetPropertyField(AdditionalItemsProperty, value, ref m_listAdditionalItems);
            }
        }

        /// <summary>
        /// A new Behavior is built on each read, pairing ShowAll with its CanShowAll guard.
        /// </summary>
        public Behavior ShowAllBehavior
        {
            get { return new Behavior(ShowAll, CanShowAll); }
        }

        public MusicSection(IGuideServices guideServices)
            : base(guideServices, GuideSectionMediaRank.Music)
        {
        }

        public override bool SupportsSaveAsPassageList
        {
            get { return true; }
        }

        /// <summary>
        /// Yields one action that is already complete, carrying one ReferenceGroup per item,
        /// primary items first. Each group is named by the item title and lists the references
        /// found as RichTextReference elements in its description. Null lists count as empty.
        /// </summary>
        public override IEnumerable<AsyncAction> GetReferenceGroups()
        {
            yield return AsyncActions.Return(
                PrimaryItems.EmptyIfNull().Concat(AdditionalItems.EmptyIfNull())
                                  .Select(x => new ReferenceGroup(x.Item.Title, x.RichTextDescription.OfType<RichTextReference>().Select(y => y.Reference)))
                                  .ToList()
                                  .ToReadOnlyCollection());
        }

        protected override bool OnSupportsKind(GuideKeyKind kind)
        {
            // Any other key kind is rejected, so the section does not run for it.
            return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
        }

        protected override bool OnSupportsKey(SermonThemeGuideKey key)
        {
            // Sermon themes count only when they are Bible-reference themes, since the media
            // search needs a reference.
            return key.IsBibleReferenceTheme;
        }

        /// <summary>
        /// Emits a heading, a table of primary items, a paragraph of additional titles and then the
        /// notes, in that order.
        /// </summary>
        protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
        {
            var result = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

            // Strips paragraph elements from title content, so the title can sit inside the
            // paragraph and link opened below.
            var filter = new RichTextRemoveElementsFilter
                {
                    RemoveElementCallback = elem => elem is RichTextParagraph
                };

            if (PrimaryItems != null)
            {
                var tablePadding = new RichTextFrameThickness(0, 0, 0, 8);
                var titlePadding = new RichTextFrameThickness(0, 0, 0, 4);
                var descriptionPadding = new RichTextFrameThickness(16, 0, 0, 0);
                // Example: a page 650 wide gives 650 / 65 = 10, minus 1.5 = 8.5, truncated to 8
                // description columns beside the one thumbnail column. A page 100 wide gives 0.04,
                // truncated to 0, raised to 1 by Math.Max.
                int nDescriptionColumns = Math.Max(1, (int)((PageSize.Width / c_nThumbnailWidth) - 1.5));

                // The using blocks nest the elements added inside them under the scoped element,
                // so disposal order sets the structure.
                using (result.AddScopedElement(new RichTextTable()))
                {
                    foreach (var item in PrimaryItems)
                    {
                        using (result.AddScopedElement(new RichTextTableRow { KeepRowsTogether = true }))
                        {
                            using (result.AddScopedElement(new RichTextTableCell { ColumnSpan = 1, Padding = tablePadding }))
                            using (result.AddScopedElement(new RichTextParagraph()))
                            using (result.AddScopedElement(new RichTextResourceLink { ResourceId = ((ResourceMediaReference)item.Reference).ResourceId, Offset = ((ResourceMediaReference)item.Reference).Offset }))
                            {
                                var cover = item.Item.Media;
                                // Items without cover media still get a link, but it has no bitmap
                                // inside it.
                                if (cover != null)
                                {
                                    // Height keeps the aspect ratio. Multiplying before dividing
                                    // limits integer truncation: a 300x450 cover gives 65 * 450 /
                                    // 300 = 97.
                                    result.Add(new RichTextBitmap
                                        {
                                            Bitmap = cover,
                                            Width = c_nThumbnailWidth,
                                            Height = c_nThumbnailWidth * cover.PixelHeight / cover.PixelWidth,
                                        });
                                }
                            }

                            using (result.AddScopedElement(new RichTextTableCell { ColumnSpan = nDescriptionColumns, Padding = descriptionPadding }))
                            {
                                var reference = (ResourceMediaReference)item.Reference;

                                using (result.AddScopedElement(new RichTextParagraph { FontBold = true, Padding = titlePadding }))
                                using (result.AddScopedElement(new RichTextResourceLink { ResourceId = reference.ResourceId, Offset = reference.Offset }))
                                    result.AddRange(filter.Execute(item.RichTextTitle));

                                // The description is added unfiltered, because it can hold several
                                // paragraphs; only titles lose theirs.
                                result.AddRange(item.RichTextDescription);
                            }
                        }
                    }
                }
            }

            // Additional items appear only as linked titles in a single paragraph, with no
            // thumbnails or descriptions.
            if (AdditionalItems != null)
            {
                using (result.AddScopedElement(new RichTextParagraph()))
                {
                    // This flag is false only before the first title. It makes
                    // the separator go between titles and never before the first one.
                    bool fAfterFirst = false;
                    foreach (var mediaItem in AdditionalItems)
                    {
                        if (fAfterFirst)
                            result.Add(new RichTextRun { Text = " , " });
                        fAfterFirst = true;

                        var reference = (ResourceMediaReference)mediaItem.Reference;
                        using (result.AddScopedElement(new RichTextResourceLink { ResourceId = reference.ResourceId, Offset = reference.Offset }))
                            result.AddRange(filter.Execute(mediaItem.RichTextTitle));
                    }
                }
            }

            // Notes come last whether or not any items were found.
            result.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));

            return result;
        }

        protected override GuideSection OnCopy()
        {
            // The copy gets the same services but no items; it fills its own lists when its work
            // runs.
            return new MusicSection(GuideServices);
        }

        protected override void Clear()
        {
            // Both go through the setters, so change notification fires and VerifyAccess applies.
            PrimaryItems = null;
            AdditionalItems = null;
        }

        private bool CanShowAll()
        {
            // Reads the field directly. The guard is true only while an additional list exists.
            return m_listAdditionalItems != null;
        }

        private void ShowAll()
        {
            if (CanShowAll())
            {
                // After merging, AdditionalItems becomes null, so CanShowAll turns false and a
                // second call does nothing.
                PrimaryItems = m_listPrimaryItems.Concat(m_listAdditionalItems).ToReadOnlyCollection();
                AdditionalItems = null;
            }
        }

        protected override IEnumerable<AsyncAction> OnStartWork()
        {
            // Delegates to a static iterator that reaches the section only through its parameter.
            return DoWork(this);
        }

        private static IEnumerable<AsyncAction> DoWork(MusicSection section)
        {
            // The working scope and the used-media provider last until the iterator finishes or is
            // disposed.
            using (section.StartWorking())
            using (var usedMediaProvider = section.GetUsedMediaProvider())
            {
                var resourceManager = section.GuideServices.ResourceManager;
                var catalog = section.GuideServices.LibraryCatalog;
                var libraryIndex = section.GuideServices.LibraryIndex;
                // These values are read before the first switch to the thread pool, while still on
                // the starting thread.
                var key = section.Key;
                var resourceLists = section.GuideServices.ResourceLists;

                {
                    // Everything up to the next SwitchToSyncContext runs off the owning thread.
                    yield return AsyncActions.SwitchToThreadPool;
                }

                {
                    List<MediaReferenceInfo> listMediaInfo;

                    {
                        listMediaInfo = new List<MediaReferenceInfo>();
                        var sw = Stopwatch.StartNew();

                        // Starts empty, so sermon-theme keys without a BibleReference search with
                        // no person, location or thing ids.
                        var biblicalEntities = ListUtility.CreateReadOnlyCollection<BiblicalEntity>();
                        var bibleReference = key.Reference as BibleReference;
                        if (bibleReference != null)
                        {
                            biblicalEntities = BibleKnowledgebaseResourceUtility.FindEntitiesByReference(
                                bibleReference,
                                resourceLists,
                                AsyncWorkItem.Current);
                        }

                        // The entity ids are split by kind, and each list is passed to GetMedia
                        // separately.
                        var personReferences = biblicalEntities.Select(x => x.Id).Where(x => x.Kind == BibleKnowledgebaseKind.Person).ToReadOnlyCollection();
                        var locationReferences = biblicalEntities.Select(x => x.Id).Where(x => x.Kind == BibleKnowledgebaseKind.Location).ToReadOnlyCollection();
                        var thingReferences = biblicalEntities.Select(x => x.Id).Where(x => x.Kind == BibleKnowledgebaseKind.Thing).ToReadOnlyCollection();

                        listMediaInfo.AddRange(BiblicalSectionsUtility.GetMedia(
                            MediaSearchingUtility.GetMediaQuery(key.Reference, c_strSheetMusicTag),
                            resourceManager,
                            catalog,
                            libraryIndex,
                            personReferences,
                            locationReferences,
                            thingReferences,
                            key.Reference,
                            true,
                            AsyncWorkItem.Current));

                        {
                            // AllowCancel yields mark points where the work can stop between
                            // expensive steps.
                            yield return AsyncActions.AllowCancel;
                        }

                        sw.Stop();
                        Log.Debug("swResourceMedia: {0}ms", sw.ElapsedMilliseconds);

                        sw = Stopwatch.StartNew();

                        AsyncAction waitAction;
                        // The yielded waitAction must finish before usedMedia is read; the
                        // collection is then used for exclusion and extended.
                        using (var usedMedia = section.WaitForUsedMedia(usedMediaProvider, out waitAction))
                        {
                            {
                                yield return waitAction;
                            }

                            sw.Stop();
                            Log.Debug("swWaitForUsedMedia: {0}ms", sw.ElapsedMilliseconds);

                            {
                                yield return AsyncActions.AllowCancel;
                            }

                            // DistinctBy keeps the first entry for each reference, then used
                            // references are dropped and the rest are sorted by rank, highest
                            // first. Example: A rank 5, B rank 9, A rank 7 becomes B 9, then A 5.
                            listMediaInfo = listMediaInfo.DistinctBy(info => info.Reference).Where(info => !usedMedia.Contains(info.Reference)).OrderByDescending(info => info.Rank).ToList();

                            {
                                yield return AsyncActions.AllowCancel;
                            }

                            var lstUsed = listMediaInfo.Select(x => x.Reference).ToList();
                            // These references are added to usedMedia while its scope is still
                            // open.
                            usedMedia.AddRange(lstUsed);
                        }
                    }

                    var swLoadMedia = Stopwatch.StartNew();

                    {
                        // Models and the section properties are created and assigned on the owning
                        // thread.
                        yield return AsyncActions.SwitchToSyncContext;
                    }

                    // Lyrics fields are excluded and empty paragraphs removed before the paragraph
                    // limit is applied, so blank paragraphs do not use up the three.
                    var filter = new RichTextFilterChain
                                 {
                                     Filters =
                                     {
                                         new RichTextExcludeFieldsFilter
                                         {
                                             Fields = { "lyrics" },
                                         },
                                         new RichTextStripEmptyParagraphsFilter(),
                                     }
                                 };

                    // Models are built in listMediaInfo order; the thumbnail loop relies on this
                    // to pair them by index.
                    var listMediaItem = listMediaInfo.Select(
                        x => new MusicMediaItemModel(
                                x.Reference,
                                x.Rank,
                                MediaResourceUtility.GetBestTitle(() => (x.Reference as ResourceMediaReference).IfNotNull(y => resourceManager.OpenResource(y.ResourceId)), x.Reference as ResourceMediaReference, x.Metadata),
                                TakeParagraphs(filter.Execute(x.Metadata.Descriptions.EmptyIfNull().GetBestMatchingForCurrentLanguage()), c_nMaxDescriptionParagraphs).ToReadOnlyCollection()))
                                   .ToReadOnlyCollection();

                    ReadOnlyCollection<MusicMediaItemModel> primaryItems, additionalItems;
                    // HasContent reflects the total count, so it is true even if every item lands
                    // in additionalItems.
                    SectionResultsUtility.SplitForDisplay(listMediaItem, out primaryItems, out additionalItems);

                    section.PrimaryItems = primaryItems;
                    section.AdditionalItems = additionalItems;
                    section.HasContent = listMediaItem.Count > 0;

                    {
                        // Thumbnails load off the owning thread, hopping back only to attach each
                        // result.
                        yield return AsyncActions.SwitchToThreadPool;
                    }

                    int nItemIndex = 0;
                    foreach (var info in listMediaInfo)
                    {
                        var mediaItem = listMediaItem[nItemIndex++];
                        var reference = (ResourceMediaReference)info.Reference;

                        MediaItem item;
                        // TimedDebug wraps the load, so its duration is logged with the resource
                        // id and media path.
                        using (Log.TimedDebug("Loading resource image: ResourceId={0}, Name={1}", reference.ResourceId, reference.MediaPath))
                        {
                            item = BiblicalSectionsUtility.GetResourceMediaThumbnailItem(section.Dispatcher, resourceManager, info, s_constraint, AsyncWorkItem.Current);
                        }

                        if (item != null)
                        {
                            {
                                yield return AsyncActions.SwitchToSyncContext;
                            }

                            // Thumbnails load in the same order as listMediaItem was built from
                            // listMediaInfo, so the item at the same index belongs to this info.
                            // When GetResourceMediaThumbnailItem returns null, that model simply
                            // stays unloaded.
                            mediaItem.SetMediaItem(item);
                            // SetLoaded follows SetMediaItem, so a model is marked loaded only
                            // once it has media.
                            mediaItem.SetLoaded();

                            {
                                yield return AsyncActions.SwitchToThreadPool;
                            }
                        }

                        {
                            yield return AsyncActions.AllowCancel;
                        }
                    }

                    swLoadMedia.Stop();
                    Log.Debug("swLoadMedia: {0}ms", swLoadMedia.ElapsedMilliseconds);
                }
            }
        }

        /// <summary>
        /// The counter lives in the closure, and post-increment lets paragraph counts 0, 1 and 2
        /// pass for a limit of 3, so the fourth paragraph fails. The result must be enumerated only
        /// once, since a second pass would continue the count; the caller materializes it at once.
        /// </summary>
        private static IEnumerable<RichTextElement> TakeParagraphs(IEnumerable<RichTextElement> seqContent, int nParagraphs)
        {
            int nParagraphsUsed = 0;
            return seqContent.WhereWithChildren(elem => elem is RichTextParagraph && nParagraphsUsed++ < nParagraphs);
        }

        /// <summary>
        /// Backing fields, read directly by CanShowAll and ShowAll without going through
        /// VerifyAccess.
        /// </summary>
        private ReadOnlyCollection<MusicMediaItemModel> m_listPrimaryItems;
        private ReadOnlyCollection<MusicMediaItemModel> m_listAdditionalItems;

        /// <summary>
        /// Shared by every load, it limits only the width of the requested thumbnail.
        /// </summary>
        private static readonly BitmapSizeConstraint s_constraint =
            new BitmapSizeConstraint
                {
                    Width = c_nThumbnailWidthAtPrintDpi
                };

        /// <summary>
        /// Receives the Stopwatch timings and the per-image timed messages logged by DoWork.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("MusicSection");
    }
}
