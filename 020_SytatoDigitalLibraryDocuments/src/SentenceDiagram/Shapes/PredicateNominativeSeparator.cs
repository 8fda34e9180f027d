/*
 * Draws the separator for a predicate nominative as one slanted stroke from y = -25 down to the
 * baseline at y = 0. The stroke leans the opposite way for right-to-left layout.
 */
using System.Collections.Generic;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    internal sealed class PredicateNominativeSeparator : LineSeparator
    {
        private const double c_fWidth = 10;
        private const double c_fSeparatorStart = -25;

        public PredicateNominativeSeparator() : base(c_fWidth)
        {
        }

        public PredicateNominativeSeparator(PredicateNominativeSeparatorSnapshot snapshot) : base(snapshot)
        {
        }

        /// <summary>
        /// Only pt.X is used. With pt.X = 50, the stroke runs from (40,-25) to (50,0) left to
        /// right, and from (60,-25) to (50,0) right to left.
        /// </summary>
        public override IEnumerable<DiagramPart> GetParts(Point pt, bool bIsRightToLeft)
        {
            if (bIsRightToLeft)
            {
                yield return new LinePart(
                    PartPurpose.Content,
                    new Point(pt.X + c_fWidth, c_fSeparatorStart),
                    new Point(pt.X, 0));
            }
            else
            {
                yield return new LinePart(
                    PartPurpose.Content,
                    new Point(pt.X - c_fWidth, c_fSeparatorStart),
                    new Point(pt.X, 0));
            }
        }

        protected override LineSeparatorSnapshot CreateSnapshotCore()
        {
            return new PredicateNominativeSeparatorSnapshot();
        }
    }
}
