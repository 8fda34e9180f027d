/*
 * Draws the separator for a predicate adjective as two parallel slanted strokes. Each stroke runs
 * from y = -25 down to the baseline at y = 0. The strokes are mirrored for right-to-left layout,
 * and the width of 15 is passed to the base class.
 */
using System.Collections.Generic;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    internal sealed class PredicateAdjectiveSeparator : LineSeparator
    {
        private const double c_fWidth = 15;
        private const double c_fSpacer = 7;
        private const double c_fSeparatorStart = -25;

        public PredicateAdjectiveSeparator() : base(c_fWidth)
        {
        }

        public PredicateAdjectiveSeparator(PredicateAdjectiveSeparatorSnapshot snapshot) : base(snapshot)
        {
        }

        /// <summary>
        /// Only pt.X is used, and the strokes span y from -25 to 0 whatever pt.Y is. For example,
        /// with pt.X = 100 left to right, the strokes run from (92,-25) to (100,0) and from
        /// (99,-25) to (107,0). Right to left, they run from (108,-25) to (100,0) and from
        /// (101,-25) to (93,0). In every case both strokes shift 8 in x across the same height, so
        /// they stay parallel and 7 apart.
        /// </summary>
        public override IEnumerable<DiagramPart> GetParts(Point pt, bool bIsRightToLeft)
        {
            if (bIsRightToLeft)
            {
                yield return new LinePart(
                    PartPurpose.Content,
                    new Point(pt.X + c_fWidth - c_fSpacer, c_fSeparatorStart),
                    new Point(pt.X, 0));

                yield return new LinePart(
                    PartPurpose.Content,
                    new Point(pt.X + c_fWidth - (c_fSpacer * 2), c_fSeparatorStart),
                    new Point(pt.X - c_fSpacer, 0));
            }
            else
            {
                yield return new LinePart(
                    PartPurpose.Content,
                    new Point(pt.X - c_fWidth + c_fSpacer, c_fSeparatorStart),
                    new Point(pt.X, 0));

                yield return new LinePart(
                    PartPurpose.Content,
                    new Point(pt.X - c_fWidth + (c_fSpacer * 2), c_fSeparatorStart),
                    new Point(pt.X + c_fSpacer, 0));
            }
        }


        protected override LineSeparatorSnapshot CreateSnapshotCore()
        {
            return new PredicateAdjectiveSeparatorSnapshot();
        }
    }
}
