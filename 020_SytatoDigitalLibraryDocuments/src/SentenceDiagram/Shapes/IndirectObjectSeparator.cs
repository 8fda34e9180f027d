/*
 * An indirect-object separator that draws one slanted content line. The slant leans toward the
 * reading direction, and the width passed to the base matches the line's horizontal extent.
 */
using System.Collections.Generic;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    sealed class IndirectObjectSeparator : LineSeparator
    {
        public IndirectObjectSeparator() : base(c_fWidth)
        {
        }

        public IndirectObjectSeparator(IndirectObjectSeparatorSnapshot snapshot) : base(snapshot)
        {
        }

        /// <summary>
        /// The top end is shifted 10 toward the reading direction and the bottom end stays at pt.X.
        /// For pt.X = 100, left-to-right gives (110, -25) to (100, 0), and right-to-left gives (90,
        /// -25) to (100, 0). pt.Y is ignored.
        /// </summary>
        public override IEnumerable<DiagramPart> GetParts(Point pt, bool bIsRightToLeft)
        {
            if (bIsRightToLeft)
            {
                yield return new LinePart(PartPurpose.Content,
                    new Point(pt.X - c_fWidth, c_fSeparatorStart),
                    new Point(pt.X, 0));
            }
            else
            {
                yield return new LinePart(PartPurpose.Content,
                    new Point(pt.X + c_fWidth, c_fSeparatorStart),
                    new Point(pt.X, 0));
            }
        }

        protected override LineSeparatorSnapshot CreateSnapshotCore()
        {
            return new IndirectObjectSeparatorSnapshot();
        }

        const double c_fWidth = 10;
        const double c_fSeparatorStart = -25;
    }
}
