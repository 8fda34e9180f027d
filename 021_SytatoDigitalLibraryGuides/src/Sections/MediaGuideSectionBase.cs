/*
 * Builds a rich-text table of media thumbnails for a guide section and tracks which media
 * references the section adds to its parent guide's shared used-media set. Subclasses get a
 * provider for the section's rank through GetUsedMediaProvider, then call WaitForUsedMedia, which
 * hands SetUsedMedia to a LockedUsedMediaSet as its callback. The cached list is added to the
 * manager's set when the section is added and subtracted when it is removed. m_objLockUsedMedia
 * guards the cached list and the removed flag, so a late callback cannot add media after removal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Sytato.DigitalLibrary.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// An abstract guide section showing a collection of media reference thumbnails, with or without a call to action
    /// </summary>
    public abstract class MediaGuideSectionBase : GuideSection
    {
        /// <summary>
        /// Base thumbnail size in page units; a double-size cell is this size, a single cell half
        /// of it.
        /// </summary>
        private const int c_nImageSize = 160;
        /// <summary>
        /// Pixel edge of the square bitmap that each thumbnail is scaled and cropped to, whatever
        /// size it is shown at.
        /// </summary>
        private const int c_nImageSizeAtPrintDpi = 500;

        private readonly IGuideServices m_guideServices;
        private readonly GuideSectionMediaRank m_rank;

        private readonly object m_objLockUsedMedia;
        /// <summary>
        /// Media this section last recorded as used; it stays null until SetUsedMedia runs for the
        /// current add.
        /// </summary>
        private List<MediaReference> m_listUsedMedia;

        /// <summary>
        /// Set on removal so that a SetUsedMedia call arriving afterwards records nothing.
        /// </summary>
        private bool m_bRemoved;

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaGuideSectionBase"/> class
        /// </summary>
        /// <param name="guideServices">The guide services interface</param>
        /// <param name="rank">The rank of the media section</param>
        protected MediaGuideSectionBase(IGuideServices guideServices, GuideSectionMediaRank rank)
        {
            if (guideServices == null)
                throw new ArgumentNullException("guideServices");

            m_guideServices = guideServices;
            m_rank = rank;

            m_objLockUsedMedia = new object();
        }

        /// <summary>
        /// Gets the guide's used media provider
        /// </summary>
        /// <returns>The used media provider</returns>
        protected UsedMediaProvider GetUsedMediaProvider()
        {
            return Parent.MediaManager.GetUsedMediaProvider(m_rank);
        }

        /// <summary>
        /// Waits for the used media provider to be ready
        /// </summary>
        /// <param name="usedMediaProvider">The used media provider</param>
        /// <param name="action">On return, contains the wait action</param>
        /// <returns>A locked set of used media references</returns>
        protected LockedUsedMediaSet WaitForUsedMedia(UsedMediaProvider usedMediaProvider, out AsyncAction action)
        {
            // The lock object and SetUsedMedia go along with the provider's lock, so the set can
            // record this section's media.
            return new LockedUsedMediaSet(m_objLockUsedMedia, usedMediaProvider.Lock(out action), SetUsedMedia);
        }

        /// <summary>
        /// Gets the guide services
        /// </summary>
        protected IGuideServices GuideServices { get { return m_guideServices; } }

        /// <summary>
        /// Called when the guide section was just added to a guide
        /// </summary>
        protected sealed override void OnAddedCore()
        {
            // A completed section keeps its cached list, so on re-adding it puts those references
            // back into the guide's set. Otherwise the cache is cleared so that SetUsedMedia's
            // null check passes on the next fill.
            if (IsWorkCompleted)
            {
                lock (m_objLockUsedMedia)
                {
                    if (m_listUsedMedia != null)
                    {
                        var setUsedMedia = Parent.MediaManager.UnsafeGetUsedMediaSet();
                        setUsedMedia.UnionWith(m_listUsedMedia);
                    }
                }
            }
            else
            {
                m_listUsedMedia = null;
            }

            lock (m_objLockUsedMedia)
            {
                m_bRemoved = false;
            }

            base.OnAddedCore();
        }

        /// <summary>
        /// Called when the guide section was just removed from a guide
        /// </summary>
        protected sealed override void OnRemovedCore()
        {
            lock (m_objLockUsedMedia)
            {
                if (m_listUsedMedia != null)
                {
                    var setUsedMedia = Parent.MediaManager.UnsafeGetUsedMediaSet();
                    // Subtracts only the references this section recorded, undoing the UnionWith
                    // or AddRange that added them.
                    setUsedMedia.ExceptWith(m_listUsedMedia);
                }

                m_bRemoved = true;
            }
        }
        
        /// <summary>
        /// Exports media to rich text
        /// </summary>
        /// <param name="bkReference">The Bible Knowledgebase reference</param>
        /// <param name="collMedia">The media to export</param>
        /// <param name="listRichText">The list of rich text elements into which to write</param>
        /// <exception cref="ArgumentNullException"><paramref name="collMedia"/> is <see langword="null" />.</exception>
        protected void ExportMediaToRichText(BibleKnowledgebaseReference bkReference, ReadOnlyCollection<MediaItemModel> collMedia, IList<RichTextElement> listRichText)
        {
            if (collMedia == null)
                throw new ArgumentNullException("collMedia");

            using (listRichText.AddScopedElement(new RichTextTable()))
            {
                var nCount = collMedia.Count;
                // Twice the number of base-size images that fit across the page, so each image can
                // span two half-width columns. With a width of 672, 672/168 is 4, giving 8
                // columns.
                var cMaxColumns = 2 * (int)(PageSize.Width / (c_nImageSize + 8.0));
                var nImageSizeInches = Math.Min(c_nImageSize / 2, (PageSize.Width / cMaxColumns) - 4);
                // With fewer items than columns, up to three items, capped at half the columns,
                // are shown at double size. Otherwise only the first item is. For 5 items and 8
                // columns this gives 3.
                var cMinColumns = nCount < cMaxColumns ? Math.Min(3, Math.Min(nCount, (cMaxColumns / 2))) : 1;
                // Column at which the rest of a sparse first row is padded with empty cells. For 1
                // item and 8 columns this is min(2, 1+2) = 2, so after one big image the row is
                // filled with six empty cells.
                var cMinBeforeCurrentRow = Math.Min(Math.Min(cMaxColumns, nCount + cMinColumns), ((nCount + 1) / 2) + (cMinColumns * 2));

                // Columns at the start of the second row still covered by the first row's
                // double-size cells, which span two rows.
                var cColumnsToSkip = 0;
                var nColumn = 0;

                var frame = new RichTextFrameThickness(1, 2, 1, 2);

                foreach (var media in collMedia)
                {
                    // True for the leading items, while nColumn is still inside the first
                    // 2*cMinColumns columns. After the first row, cMinColumns is 0, so every later
                    // item is single-size.
                    var bTooManyToFitInColumn = cMinColumns * 2 > nColumn;
                    var cSpan = bTooManyToFitInColumn ? 2 : 1;

                    if (nColumn == 0)
                    {
                        listRichText.Add(new RichTextTableRow { KeepRowsTogether = true });
                        nColumn += cColumnsToSkip; cColumnsToSkip = 0;
                    }

                    using (listRichText.AddScopedElement(new RichTextTableCell { ColumnSpan = cSpan, RowSpan = cSpan, Padding = frame }))
                    using (listRichText.AddScopedElement(new RichTextParagraph()))
                    using (listRichText.AddScopedElement(new RichTextBibleKnowledgebaseLink { Reference = bkReference, Media = media.Reference }))
                    {
                        listRichText.Add(new RichTextBitmap
                        {
                            Bitmap = BitmapSourceUtility.CropCenter(media.Item.Media.ScaleToUniformlyFitOrFill(s_constraint), c_nImageSizeAtPrintDpi, c_nImageSizeAtPrintDpi),
                            Width = nImageSizeInches * cSpan,
                            Height = nImageSizeInches * cSpan,
                            AltText = media.Item.Title
                        });
                    }

                    if (bTooManyToFitInColumn)
                    {
                        // Moves nColumn to the second column of a double-size cell, so it always
                        // indexes the last column this item fills.
                        ++nColumn;
                    }

                    // Pads the row with empty cells up to its last column once the item reaches
                    // the padding threshold.
                    while (nColumn >= cMinBeforeCurrentRow - 1 && nColumn < cMaxColumns - 1)
                    {
                        listRichText.AddEmptyElement(new RichTextTableCell { Padding = frame });
                            
                        ++nColumn;
                    }

                    // Row is full. Later rows skip the columns held by the row-spanning cells, and
                    // all later items are drawn single-size.
                    if (nColumn == cMaxColumns - 1)
                    {
                        listRichText.Add(new RichTextEndElement());

                        cColumnsToSkip = 2 * cMinColumns;
                        cMinColumns = 0;
                    }

                    // Advances to the next column, wrapping to 0 after the last. For 5 items the
                    // first row holds three double cells in columns 0–5 and two single cells in 6
                    // and 7.
                    nColumn = (nColumn + 1) % cMaxColumns;
                }

                // Fills out a partly used final row with empty cells and closes it, so every row
                // has cMaxColumns cells.
                if (nColumn != 0)
                {
                    while (nColumn++ < cMaxColumns)
                    {
                        listRichText.AddEmptyElement(new RichTextTableCell { Padding = frame });
                    }

                    listRichText.Add(new RichTextEndElement());
                }
            }
        }

        private void SetUsedMedia(LockedData<HashSet<MediaReference>> usedMedia,
            IEnumerable<MediaReference> seqUsedMedia)
        {
            if (!m_bRemoved)
            {
                // Recording is expected only once per add, since OnAddedCore nulls the list
                // whenever the work is not completed.
                Verify.IsNull(m_listUsedMedia);
                m_listUsedMedia = new List<MediaReference>(seqUsedMedia);
                usedMedia.Value.AddRange(m_listUsedMedia);
            }
        }
        /// <summary>
        /// Fill constraint shared by all thumbnails; it scales an image to cover the 500×500 square
        /// before the centre crop.
        /// </summary>
        private static readonly BitmapSizeConstraint s_constraint = new BitmapSizeConstraint
        {
            Width = c_nImageSizeAtPrintDpi,
            Height = c_nImageSizeAtPrintDpi,
            Kind = BitmapSizeConstraintKind.Fill
        };
    }
}
