/*
 * Extension helpers that test whether two previews overlap by treating each as one span from its
 * first segment's offset to its last segment's end.
 */
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Searching
{
    static class PreviewSegmentUtility
    {
        public static bool Intersects(this IList<PreviewSegment> preview1, IList<PreviewSegment> preview2)
        {
            // A preview with no segments never intersects anything.
            if (preview1.Count == 0 || preview2.Count == 0)
                return false;

            PreviewSegment segment1 = preview1.ConsolidatedSegment();
            PreviewSegment segment2 = preview2.ConsolidatedSegment();

            int nStart1 = segment1.Offset;
            // Ends are inclusive, so a segment at offset 10 with length 10 covers 10 to 19.
            int nEnd1 = segment1.Extent() - 1;

            int nStart2 = segment2.Offset;
            int nEnd2 = segment2.Extent() - 1;

            int nStart2Cmp = CompareNumberToRange(nStart2, nStart1, nEnd1);
            int nEnd2Cmp = CompareNumberToRange(nEnd2, nStart1, nEnd1);

            // The spans overlap when the second starts inside the first, or when its start and end
            // compare differently. Against a first span of 10 to 19, 5 to 14 gives -1 and 0
            // (overlap), while 0 to 4 gives -1 and -1 (none).
            return nStart2Cmp == 0 || (nStart2Cmp != nEnd2Cmp);
        }

        private static int Extent(this PreviewSegment seg)
        {
            return seg.Offset + seg.Length;
        }

        private static PreviewSegment ConsolidatedSegment(this IList<PreviewSegment> preview)
        {
            PreviewSegment firstSegment = preview[0];
            return PreviewSegment.CreateNonHit(firstSegment.Offset,
                preview[preview.Count - 1].Extent() - firstSegment.Offset, PreviewSegmentType.Context);
        }

        private static int CompareNumberToRange(int nNum, int nStart, int nEnd)
        {
            if (nNum < nStart) return -1;
            return nEnd < nNum ? 1 : 0;
        }
    }
}
