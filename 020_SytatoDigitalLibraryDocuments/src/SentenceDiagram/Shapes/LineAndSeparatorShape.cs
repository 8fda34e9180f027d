/*
 * Models a straight baseline with a fixed separator glyph set along it, and builds it from a kind
 * preset, from a snapshot, or by recognizing two or three drawn lines. Composition picks the
 * horizontal line as the baseline, classifies how the other lines meet it by angle, then builds a
 * shape of the matching kind and sizes it to the baseline. Shape state lives in two resize points
 * (baseline end and separator position), one attachment point and the separator object.
 * UpdateParts rebuilds the baseline part from the line resize point, so each change to that point
 * is followed by a call to it. Right-to-left shapes mirror every x coordinate into negative values
 * from the origin.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;
using Sytato.DigitalLibrary.Resources;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    /// <summary>
    /// Models a line that runs either to-right or to-left where a line ends with some fixed
    /// structure.  e.g., models a SP (Subject-Predicate) structure or a VO (Verb-DirectObject)
    /// structure.  The fixed structure can NOT be resized or changed at all using the diagramming
    /// tool.
    /// </summary>
    public sealed class LineAndSeparatorShape : DiagramShape
    {
        /// <summary>
        /// Gap before the separator in the single-field layout; the constructor places the
        /// separator this far from the origin.
        /// </summary>
        private const double c_fLeftPadding = 21;

        /// <summary>
        /// Far end of the baseline; its X is the signed line length, negative for right-to-left
        /// shapes, and the baseline runs from the origin to it.
        /// </summary>
        private readonly ResizePoint m_resizePointLine;
        /// <summary>
        /// Position handed to the separator when its parts are drawn; ResizeCore keeps it at least
        /// 20 units from both the origin and the line end.
        /// </summary>
        private readonly ResizePoint m_resizePointSeparator;
        private readonly LineSeparator m_separator;
        /// <summary>
        /// The single attachment point, at the origin, reported as both the default and the active
        /// point.
        /// </summary>
        private readonly AttachmentPoint m_attachment;

        /// <summary>
        /// Rebuilt by UpdateParts rather than saved in snapshots, so every constructor must call
        /// UpdateParts before parts are read.
        /// </summary>
        private Parts.LinePart m_partBaseline;

        /// <summary>
        /// Returns null unless every shape is a LineShape, there are two or three of them, a
        /// horizontal baseline exists, the other lines sit on it in one shared way, and their
        /// angles match a kind. Only the first LinePart of each shape is used.
        /// </summary>
        public static ShapeCompositionResult CreateComposedShape(ReadOnlyDictionary<DiagramShape, ReadOnlyCollection<DiagramPart>> dictAbsoluteParts,
            bool bRightToLeft, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay)
        {
            ShapeCompositionResult result = null;

            bool bValidShapes = dictAbsoluteParts.Keys.All(shape => shape is LineShape);
            if (bValidShapes && (dictAbsoluteParts.Count == 2 || dictAbsoluteParts.Count == 3))
            {
                var parts = dictAbsoluteParts
                    .Select(pair => pair.Value.OfType<Parts.LinePart>().First()).ToList();
                // The baseline is the first line whose start and end Y are exactly equal; any
                // other horizontal lines stay in the list and must then pass the attachment tests.
                var partBaseline = parts.FirstOrDefault(line => line.Start.Y == line.End.Y);
                if (partBaseline != null)
                {
                    parts.Remove(partBaseline);
                    // Each other line must rest its bottom on the baseline. Otherwise every other
                    // line must have its middle on the baseline, making separators that cross
                    // it. Anything else cannot compose into this shape.
                    if (parts.All(part => ShapeCompositionUtility.IsPointOnHorizontalLine(part.Bottom, partBaseline)) ||
                        parts.All(part => ShapeCompositionUtility.IsPointOnHorizontalLine(part.Middle, partBaseline)))
                    {
                        LineAndSeparatorKind? kindResult = null;
                        // Shifts the angle windows by 90 for right-to-left. Left-to-right,
                        // IndirectObject needs an angle in (0, 90) and PredicateNominative in (90,
                        // 180); right-to-left these become (90, 180) and (0, 90).
                        double fOffset = (bRightToLeft ? 90 : 0);
                        if (parts.Count == 1)
                        {
                            var partAssociated = parts[0];
                            // A null angle means the line's endpoint does not rest on the
                            // baseline, which sends the check to the midpoint test for a crossing
                            // separator.
                            double? fAngleWithBaselineVerticalEndpoints = ShapeCompositionUtility.ComputeVerticallyAttachedEndpointsAngle(
                                partAssociated, partBaseline.Start.Y);
                            if (fAngleWithBaselineVerticalEndpoints != null)
                            {
                                // An exact 90 is tested first, so a vertical line is a
                                // DirectObject in either direction before the open angle windows
                                // are tried.
                                if (fAngleWithBaselineVerticalEndpoints == 90)
                                    kindResult = LineAndSeparatorKind.DirectObject;
                                else if (fAngleWithBaselineVerticalEndpoints < 90 + fOffset && fAngleWithBaselineVerticalEndpoints > 0 + fOffset)
                                    kindResult = LineAndSeparatorKind.IndirectObject;
                                else if (fAngleWithBaselineVerticalEndpoints > 90 - fOffset && fAngleWithBaselineVerticalEndpoints < 180 - fOffset)
                                    kindResult = LineAndSeparatorKind.PredicateNominative;
                            }
                            else
                            {
                                // Check for Subject-Predicate separator
                                double? fAngleWithBaselineVerticalMidpoint =
                                    ShapeCompositionUtility.ComputeVerticallyAttachedMidpointAngle(
                                        partAssociated, partBaseline.Start.Y);
                                // Only an exactly vertical line crossing the baseline at its
                                // midpoint counts as a SubjectPredicate separator.
                                if (fAngleWithBaselineVerticalMidpoint != null && fAngleWithBaselineVerticalMidpoint == 90)
                                    kindResult = LineAndSeparatorKind.SubjectPredicate;
                            }
                        }
                        else
                        {
                            var part1 = parts[0];
                            var part2 = parts[1];

                            // Check to see if the endpoints are vertically attached to the baseline (like predicate adjective)
                            double? fAngle1WithBaselineVerticalEndpoints = ShapeCompositionUtility.ComputeVerticallyAttachedEndpointsAngle(
                                part1, partBaseline.Start.Y);
                            double? fAngle2WithBaselineVerticalEndpoints = ShapeCompositionUtility.ComputeVerticallyAttachedEndpointsAngle(
                                part2, partBaseline.Start.Y);
                            // Both lines must fall in the same window used for
                            // PredicateNominative; if either has a null angle or falls outside it,
                            // the midpoint test runs instead.
                            if (fAngle1WithBaselineVerticalEndpoints != null && fAngle1WithBaselineVerticalEndpoints > (90 - fOffset) && fAngle1WithBaselineVerticalEndpoints < 180 - fOffset &&
                                fAngle2WithBaselineVerticalEndpoints != null && fAngle2WithBaselineVerticalEndpoints > (90 - fOffset) && fAngle2WithBaselineVerticalEndpoints < 180 - fOffset)
                                kindResult = LineAndSeparatorKind.PredicateAdjective;
                            else
                            {
                                // Check for Infinitive
                                double? fAngle1WithBaselineVerticalMidpoint = ShapeCompositionUtility.ComputeVerticallyAttachedMidpointAngle(
                                    part1, partBaseline.Start.Y);
                                double? fAngle2WithBaselineVerticalMidpoint = ShapeCompositionUtility.ComputeVerticallyAttachedMidpointAngle(
                                    part2, partBaseline.Start.Y);
                                // Both lines must cross the baseline at their midpoints and be
                                // exactly vertical; otherwise no kind is found and null is
                                // returned.
                                if (fAngle1WithBaselineVerticalMidpoint != null && fAngle1WithBaselineVerticalMidpoint == 90 &&
                                    fAngle2WithBaselineVerticalMidpoint != null && fAngle2WithBaselineVerticalMidpoint == 90)
                                    kindResult = LineAndSeparatorKind.Infinitive;
                            }
                        }

                        if (kindResult != null)
                        {
                            // The HintText flag is not passed, so a composed shape gets no hint
                            // labels.
                            var shape = new LineAndSeparatorShape(
                                (bRightToLeft ? DiagramShapeCreationOptions.RightToLeft : 0) |
                                DiagramShapeCreationOptions.ResizeOnCreate,
                                style, settingsDisplay, kindResult.Value);
                            // Width is the baseline's horizontal length, whatever direction it was
                            // drawn in.
                            shape.SetWidth(partBaseline.Right.X - partBaseline.Left.X);
                            // The shape is anchored at the baseline end that matches the origin:
                            // the right end for right-to-left shapes, which extend into negative
                            // X, and the left end otherwise.
                            return new ShapeCompositionResult(shape, bRightToLeft ? partBaseline.Right : partBaseline.Left);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Restores the attachment, both resize points and the separator from the snapshot, then
        /// derives the baseline part, which the snapshot does not hold.
        /// </summary>
        internal LineAndSeparatorShape(LineAndSeparatorShapeSnapshot snapshot)
            : base(snapshot)
        {
            m_attachment = snapshot.Attachment.CreateAttachment();

            m_resizePointLine = snapshot.ResizePointLine.CreateResizePoint();
            m_resizePointSeparator = snapshot.ResizePointSeparator.CreateResizePoint();
            m_separator = snapshot.Separator.CreateLineSeparator();

            UpdateParts();
        }

        /// <summary>
        /// Sets the line end and the separator in one call. Right-to-left, the separator X is
        /// measured from the new line end: width 200, separator 50 and separator width 10 put the
        /// line at -200 and the separator at -140. The vectors returned by both MoveTo calls are
        /// summed; a nonzero sum triggers the rendering notice and a baseline rebuild.
        /// </summary>
        internal void SetSeparatorX(double fWidth, double fSeparatorX)
        {
            Vector vectCorrection;
            if (IsRightToLeft)
            {
                vectCorrection = m_resizePointLine.MoveTo(new Point(-fWidth, 0));
                vectCorrection += m_resizePointSeparator.MoveTo(
                    new Point(m_resizePointLine.CurrentLocation.X + fSeparatorX + m_separator.Width, 0));
            }
            else
            {
                vectCorrection = m_resizePointLine.MoveTo(new Point(fWidth, 0));
                vectCorrection += m_resizePointSeparator.MoveTo(new Point(fSeparatorX, 0));
            }
            if (vectCorrection.X != 0 || vectCorrection.Y != 0)
            {
                RaiseRenderingChanged();
                UpdateParts();
            }
        }

        /// <summary>
        /// Lays out the preset for a kind. Single-field kinds get padding, separator, then one
        /// field: left-to-right DirectObject with separator width w puts the separator at 21, the
        /// line end at 141 + w and the hint at 81 + w. Two-field kinds put the separator between
        /// two fields: SubjectPredicate puts it at 85 and the line end at 170 + w, with hints at
        /// 42.5 and w + 127.5.
        /// </summary>
        private LineAndSeparatorShape(
            DiagramShapeCreationOptions options,
            DiagramShapeStyleData style, 
            DiagramShapeDisplaySettingsData settingsDisplay,
            LineAndSeparatorKind kind)
            : base(options, style, SupportedShapeStyles.StandardLines, settingsDisplay)
        {
            // Each of the six kinds exposed below has an entry here; any other kind would make
            // this lookup throw.
            var info = s_dictKindInfos[kind];
            m_separator = info.SeparatorCreator();

            m_attachment = new AttachmentPoint();

            double fFieldLength = info.FieldLength;
            double fFieldLengthHalf = fFieldLength/2;
            // A second hint text marks a two-field kind, which uses the layout in the else branch.
            if (info.HintText2 == null)
            {
                double fInnerX = IsRightToLeft ? -c_fLeftPadding : c_fLeftPadding + m_separator.Width;
                double fOutterX = IsRightToLeft ? fInnerX - fFieldLength : fInnerX + fFieldLength;
                double fSeparatorX = IsRightToLeft ? fInnerX : c_fLeftPadding;

                m_resizePointLine = new ResizePoint(new Point(fOutterX, 0));
                m_resizePointSeparator = new ResizePoint(new Point(fSeparatorX, 0));

                // Hint text is centered in the field that follows the separator, which is
                // fFieldLength wide.
                if ((options & DiagramShapeCreationOptions.HintText) != 0)
                {
                    double fCenter = IsRightToLeft ? fInnerX - fFieldLengthHalf : fInnerX + fFieldLengthHalf;
                    AddHintText(style, settingsDisplay, info.HintText1, new Point(fCenter, 0));
                }
            }
            else
            {
                // Line length is two field lengths plus the separator width, mirrored to negative
                // for right-to-left.
                double fOutterX = IsRightToLeft ? -fFieldLength * 2 - m_separator.Width : fFieldLength * 2 + m_separator.Width;
                m_resizePointLine = new ResizePoint(new Point(fOutterX, 0));
                m_resizePointSeparator = new ResizePoint(new Point(IsRightToLeft ? -fFieldLength : fFieldLength, 0));
                if ((options & DiagramShapeCreationOptions.HintText) != 0)
                {
                    AddHintText(style, settingsDisplay, info.HintText1,
                        new Point(IsRightToLeft ? -fFieldLengthHalf : fFieldLengthHalf, 0));
                    // The second hint is offset by one and a half field lengths from the separator
                    // width, which places it in the second field.
                    double fCenter = IsRightToLeft ? m_separator.Width - fFieldLength * 1.5 : m_separator.Width + fFieldLength * 1.5;
                    AddHintText(style, settingsDisplay, info.HintText2, new Point(fCenter, 0));
                }
            }

            UpdateParts();
        }

        /// <summary>
        /// Left empty: there is only one attachment point, so there is nothing to switch.
        /// </summary>
        protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId)
        {
        }

        /// <summary>
        /// Turns a target width into an offset for the line handle. Right-to-left with the line end
        /// at -150, width 200 gives a delta of 50, negated to -50, so the end moves to -200.
        /// </summary>
        protected override void SetWidthCore(double fWidth)
        {
            double fDelta = fWidth - Math.Abs(m_resizePointLine.CurrentLocation.X);
            if (IsRightToLeft)
                fDelta *= -1;
            Resize(m_resizePointLine.Id, new Vector(fDelta, 0));
        }

        /// <summary>
        /// Height is fixed by the separator design, so requests are ignored.
        /// </summary>
        protected override void SetHeightCore(double fHeight)
        {
        }

        protected override int? GetDefaultAttachmentPointIdCore()
        {
            return m_attachment.Id;
        }

        protected override int? GetActiveAttachmentPointIdCore()
        {
            return m_attachment.Id;
        }

        protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
        {
            yield return m_attachment;
        }

        /// <summary>
        /// Yields, in order, the baseline, the separator's own parts at its position, the separator
        /// handle, the attachment handle at the origin, and the line-end handle.
        /// </summary>
        protected override IEnumerable<DiagramPart> GetPartsCore()
        {
            yield return m_partBaseline;

            IEnumerable<DiagramPart> parts = m_separator.GetParts(m_resizePointSeparator.CurrentLocation,
                IsRightToLeft);
            foreach (var part in parts)
                yield return part;
            yield return new ResizeHandlePart(m_resizePointSeparator.Id, m_resizePointSeparator.CurrentLocation);
            yield return new AttachmentHandlePart(m_attachment.Id, new Point());

            yield return new ResizeHandlePart(m_resizePointLine.Id, m_resizePointLine.CurrentLocation);
        }

        protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
        {
            if (nResizeHandleId == m_resizePointLine.Id)
                return m_resizePointLine.CurrentLocation;
            if (nResizeHandleId == m_resizePointSeparator.Id)
                return m_resizePointSeparator.CurrentLocation;
            // Any id other than the two resize points is rejected.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Drags one of the two handles and returns the vector from its MoveTo. Children that
        /// GetChildrenOnLine reports for the baseline are collected before anything moves;
        /// afterward every other child is shifted by the separator's movement, so the children not
        /// on the line follow the separator.
        /// </summary>
        protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
        {
            Vector result = new Vector();

            // The Shift key value is cast to a part purpose when the probe line for the child
            // query is built.
            const int c_nFlags = (int)DiagramKey.Shift;
            var children = GetChildrenOnLine(new Parts.LinePart((Parts.PartPurpose)c_nFlags, new Point(), m_resizePointLine.CurrentLocation)).ToList();

            double fOldSeparatorX = m_resizePointSeparator.CurrentLocation.X;
            if (nResizeHandleId == m_resizePointLine.Id)
            {
                double fNewX = vectOffset.X + m_resizePointLine.CurrentLocation.X;
                // The line end stays at least 20 units past the separator. Left-to-right with the
                // separator at 21, a drag that would end at 30 is held at 41.
                fNewX = !IsRightToLeft
                    ? Math.Max(m_resizePointSeparator.CurrentLocation.X + 20, fNewX)
                    : Math.Min(m_resizePointSeparator.CurrentLocation.X - 20, fNewX);

                result = m_resizePointLine.MoveTo(new Point(fNewX, 0));
            }
            else if (nResizeHandleId == m_resizePointSeparator.Id)
            {
                double fNewSeparatorX = fOldSeparatorX + vectOffset.X;
                // The separator stays 20 units from both the origin and the line end.
                // Left-to-right with the line end at 200, a drag to 190 is held at 180.
                fNewSeparatorX = IsRightToLeft
                    ? MathUtility.Clamp(fNewSeparatorX, m_resizePointLine.CurrentLocation.X + 20, -20)
                    : MathUtility.Clamp(fNewSeparatorX, 20, m_resizePointLine.CurrentLocation.X - 20);
                result = m_resizePointSeparator.MoveTo(new Point(fNewSeparatorX, 0));
            }
            else
                throw new ArgumentException();

            // The baseline is rebuilt before the children are moved.
            UpdateParts();
            // Equals the new separator X minus the old one, so it is zero when the line handle was
            // dragged and no children move.
            Vector vectSeparatorOffset = new Vector(-(fOldSeparatorX - m_resizePointSeparator.CurrentLocation.X), 0);

            foreach (var child in Children.Except(children))
                child.AttachedLocation += vectSeparatorOffset;

            return result;
        }

        /// <summary>
        /// Stores only the attachment, both resize points and the separator; the baseline is
        /// rebuilt from the line point on restore.
        /// </summary>
        protected override DiagramShapeSnapshot CreateSnapshotCore()
        {
            return new LineAndSeparatorShapeSnapshot
                {
                    Attachment = m_attachment.CreateSnapshot(),
                    ResizePointLine = m_resizePointLine.CreateSnapshot(),
                    ResizePointSeparator = m_resizePointSeparator.CreateSnapshot(),
                    Separator = m_separator.CreateSnapshot(),
                };
        }

        private void UpdateParts()
        {
            // The baseline always starts at the origin and ends at the line resize point.
            m_partBaseline = new Parts.LinePart(Parts.PartPurpose.Content, new Point(), m_resizePointLine.CurrentLocation);
        }

        /// <summary>
        /// Per-kind layout settings: field length in diagram units, a factory for a fresh
        /// separator, and one or two hint texts.
        /// </summary>
        private struct LineAndSeparatorInfo
        {
            public double FieldLength;
            public Func<LineSeparator> SeparatorCreator;
            public string HintText1;
            /// <summary>
            /// Null for kinds with one field; set only for SubjectPredicate and Infinitive, which
            /// put the separator between two fields.
            /// </summary>
            public string HintText2;
        }

        /// <summary>
        /// Covers every kind that composition can return and every kind exposed by the public shape
        /// kinds below.
        /// </summary>
        private static readonly ReadOnlyDictionary<LineAndSeparatorKind, LineAndSeparatorInfo> s_dictKindInfos =
            new Dictionary<LineAndSeparatorKind, LineAndSeparatorInfo>
            {
                {LineAndSeparatorKind.SubjectPredicate, new LineAndSeparatorInfo
                    {
                        SeparatorCreator = () => new SubjectPredicateSeparator(),
                        HintText1 = OurResources.SentenceDiagramSubjectHintText,
                        HintText2 = OurResources.SentenceDiagramPredicateHintText,
                        FieldLength = 85,
                    }
                },
                {LineAndSeparatorKind.Infinitive, new LineAndSeparatorInfo
                    {
                        SeparatorCreator = () => new InfinitiveSeparator(),
                        HintText1 = OurResources.SentenceDiagramInfinitiveSubjectHintText,
                        HintText2 = OurResources.SentenceDiagramInfinitiveHintText,
                        FieldLength = 120,
                    }
                },
                {LineAndSeparatorKind.DirectObject, new LineAndSeparatorInfo
                    {
                        SeparatorCreator = () => new DirectObjectSeparator(),
                        HintText1 = OurResources.SentenceDiagramDirectObjectHintText,
                        FieldLength = 120,
                    }
                },
                {LineAndSeparatorKind.IndirectObject, new LineAndSeparatorInfo
                    {
                        SeparatorCreator = () => new IndirectObjectSeparator(),
                        HintText1 = OurResources.SentenceDiagramIndirectObjectHintText,
                        FieldLength = 120,
                    }
                },
                {LineAndSeparatorKind.PredicateNominative, new LineAndSeparatorInfo
                    {
                        SeparatorCreator = () => new PredicateNominativeSeparator(),
                        HintText1 = OurResources.SentenceDiagramPredicateNominativeHintText,
                        FieldLength = 140,
                    }
                },
                {LineAndSeparatorKind.PredicateAdjective, new LineAndSeparatorInfo
                     {
                         SeparatorCreator = () => new PredicateAdjectiveSeparator(),
                         HintText1 = OurResources.SentenceDiagramPredicateAdjectiveHintText,
                         FieldLength = 140,
                     }
                },
            }.AsReadOnly();

        /// <summary>
        /// Each public kind wraps a factory that calls the private constructor with a fixed kind,
        /// which picks its entry from the table above.
        /// </summary>
        public static readonly DiagramShapeKind SubjectPredicateShapeKind = 
            new DiagramShapeKind("SubjectPredicate", true, 
            (options, style, settings) => new LineAndSeparatorShape(options, style, settings, LineAndSeparatorKind.SubjectPredicate));

        public static readonly DiagramShapeKind InfinitiveShapeKind =
            new DiagramShapeKind("Infinitive", true, 
            (options, style, settings) => new LineAndSeparatorShape(options, style, settings, LineAndSeparatorKind.Infinitive));

        public static readonly DiagramShapeKind DirectObjectShapeKind =
            new DiagramShapeKind("DirectObject", true, 
            (options, style, settings) => new LineAndSeparatorShape(options, style, settings, LineAndSeparatorKind.DirectObject));

        public static readonly DiagramShapeKind IndirectObjectShapeKind =
            new DiagramShapeKind("IndirectObject", true, 
            (options, style, settings) => new LineAndSeparatorShape(options, style, settings, LineAndSeparatorKind.IndirectObject));

        public static readonly DiagramShapeKind PredicateNominativeShapeKind =
            new DiagramShapeKind("PredicateNominative", true, 
            (options, style, settings) => new LineAndSeparatorShape(options, style, settings, LineAndSeparatorKind.PredicateNominative));

        public static readonly DiagramShapeKind PredicateAdjectiveShapeKind =
            new DiagramShapeKind("PredicateAdjective", true, 
            (options, style, settings) => new LineAndSeparatorShape(options, style, settings, LineAndSeparatorKind.PredicateAdjective));
    }
}
