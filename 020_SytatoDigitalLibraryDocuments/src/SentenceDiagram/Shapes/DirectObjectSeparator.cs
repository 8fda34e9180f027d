/*
 * A direct-object separator that draws one vertical content line. Its snapshot constructor accepts
 * the same snapshot type that CreateSnapshotCore produces.
 */
using System.Collections.Generic;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    sealed class DirectObjectSeparator : LineSeparator
    {
        public DirectObjectSeparator() : base(1)
        {
        }

        public DirectObjectSeparator(DirectObjectSeparatorSnapshot snapshot) : base(snapshot)
        {
        }

        /// <summary>
        /// Yields a single line at pt.X from y = -25 to y = 0. pt.Y and bIsRightToLeft are not
        /// used, so both directions draw the same line.
        /// </summary>
        public override IEnumerable<DiagramPart> GetParts(Point pt, bool bIsRightToLeft)
        {
            yield return new LinePart(PartPurpose.Content,
                new Point(pt.X, c_fSeparatorStart),
                new Point(pt.X, 0));
        }

        protected override LineSeparatorSnapshot CreateSnapshotCore()
        {
            return new DirectObjectSeparatorSnapshot();
        }

        const double c_fSeparatorStart = -25;
    }
}
