/*
 * Represents one immutable cell of a verse grid: a Bible reference, a kind (Present, Absent or
 * Hit), and for hits a read-only preview. The internal constructor makes Present or Absent cells
 * without a preview. The private constructor always makes a Hit cell and requires a non-null
 * reference and preview. SetPreview and SetReference never change the cell; they return a new one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
    public sealed class BibleVerseGridCell
    {
        public BibleReference Reference
        {
            get { return m_reference; }
        }

        public BibleVerseGridCellKind Kind
        {
            get { return m_kind; }
        }

        public ReadOnlyCollection<PreviewSegment> Preview
        {
            get { return m_preview; }
        }

        internal BibleVerseGridCell(BibleReference reference, bool bPresent)
        {
            m_reference = reference;
            m_kind = bPresent ? BibleVerseGridCellKind.Present : BibleVerseGridCellKind.Absent;
        }

        internal BibleVerseGridCell SetPreview(ReadOnlyCollection<PreviewSegment> preview)
        {
            // A hit cell may get more preview segments, but they must not overlap the ones it
            // already holds.
            Verify.IsTrue(m_preview == null || !PreviewSegmentUtility.Intersects(m_preview, preview));
            // When the cell has no preview yet, the new preview is used alone; a null preview
            // fails the check in the private constructor.
            if (m_preview == null || preview == null)
                return new BibleVerseGridCell(m_reference, preview);
            // Existing segments come first and the new ones are appended, with no reordering.
            List<PreviewSegment> combined = new List<PreviewSegment>(m_preview);
            combined.AddRange(preview);
            return new BibleVerseGridCell(m_reference, combined.AsReadOnly());
        }

        internal BibleVerseGridCell SetReference(BibleReference reference)
        {
            // A hit cell keeps its preview and Hit kind; any other cell becomes Present, even if
            // it was Absent.
            if (m_preview != null)
                return new BibleVerseGridCell(reference, m_preview);
            return new BibleVerseGridCell(reference, true);
        }

        #region private helpers
        private BibleVerseGridCell(BibleReference reference, ReadOnlyCollection<PreviewSegment> preview)
        {
            Verify.IsNotNull(reference);
            Verify.IsNotNull(preview);

            m_reference = reference;
            m_kind = BibleVerseGridCellKind.Hit;
            m_preview = preview;
        }

        private readonly BibleReference m_reference;
        private readonly BibleVerseGridCellKind m_kind;
        private readonly ReadOnlyCollection<PreviewSegment> m_preview;
        #endregion
    }
}
