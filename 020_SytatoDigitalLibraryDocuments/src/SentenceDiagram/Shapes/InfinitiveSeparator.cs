/*
 * An infinitive separator made of two vertical content lines: a tall one at the given x and a
 * shorter one 5 units away toward the reading direction. That same 5 is the value passed to the
 * base.
 */
using System.Collections.Generic;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    sealed class InfinitiveSeparator : LineSeparator
    {
        public InfinitiveSeparator() : base(c_fSpacer)
        {
        }

        public InfinitiveSeparator(InfinitiveSeparatorSnapshot snapshot) : base(snapshot)
        {
        }

        /// <summary>
        /// The tall line always spans y = -15 to 15 at pt.X. The short line spans y = -10 to 10.
        /// For pt.X = 40, left-to-right puts the short line at x = 45, and right-to-left puts it at
        /// x = 35. pt.Y is not used.
        /// </summary>
        public override IEnumerable<DiagramPart> GetParts(Point pt, bool bIsRightToLeft)
        {
            yield return new LinePart(PartPurpose.Content,
                new Point(pt.X, -c_fLargeHeight),
                new Point(pt.X, c_fLargeHeight));

            if (bIsRightToLeft)
            {
                yield return new LinePart(PartPurpose.Content,
                    new Point(pt.X - c_fSpacer, -c_fSmallHeight),
                    new Point(pt.X - c_fSpacer, c_fSmallHeight));
            }
            else
            {
                yield return new LinePart(PartPurpose.Content,
                    new Point(pt.X + c_fSpacer, -c_fSmallHeight),
                    new Point(pt.X + c_fSpacer, c_fSmallHeight));
            }
        }

        protected override LineSeparatorSnapshot CreateSnapshotCore()
        {
            return new InfinitiveSeparatorSnapshot();
        }

        const double c_fLargeHeight = 15;
        const double c_fSmallHeight = 10;
        /// <summary>
        /// Used both as the gap between the two lines and as the base constructor argument, so
        /// changing it changes both.
        /// </summary>
        const double c_fSpacer = 5;
    }
}
