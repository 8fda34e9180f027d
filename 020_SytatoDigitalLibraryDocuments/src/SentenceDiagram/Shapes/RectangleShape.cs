/*
 * Models a rectangular diagram figure in six modes: a closed box, left and right brackets, and
 * top, left and right goalposts. Its geometry is four corner resize points, and line parts and
 * attachment points are rebuilt from them after each change. The static kinds and the private
 * constructor lay out a default shape, while the snapshot constructor and CreateSnapshotCore
 * round-trip its state. Resizing routes a handle to MoveCorner, which picks a standard or a
 * mirrored corner move by mode, then refreshes midpoints, rebuilds parts and carries child items
 * from the old lines to the new ones. CreateComposedShape recognises separately drawn lines, or a
 * bracket plus one line, as one of these modes and builds the equivalent single shape with its
 * origin offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
   /// <summary>
   /// A sealed DiagramShape whose mode is fixed at construction; the mode decides which sides
   /// exist, which attachment points exist and how corners move during a resize.
   /// </summary>
   public sealed class RectangleShape : DiagramShape
   {
      /// <summary>
      /// The shape kind of rectangles.
      /// </summary>
      public static readonly DiagramShapeKind RectangleShapeKind =
         new DiagramShapeKind("Rectangle", false,
            (options, style, settings) => new RectangleShape(style, settings, RectangleShapeMode.Box));

      /// <summary>
      /// The shape kind of left brackets.
      /// </summary>
      public static readonly DiagramShapeKind LeftBracketShapeKind =
         new DiagramShapeKind("LeftBracket", false,
            (options, style, settings) => new RectangleShape(style, settings, RectangleShapeMode.LeftBracket));

      /// <summary>
      /// The shape kind of right brackets.
      /// </summary>
      public static readonly DiagramShapeKind RightBracketShapeKind =
         new DiagramShapeKind("RightBracket", false,
            (options, style, settings) => new RectangleShape(style, settings, RectangleShapeMode.RightBracket));

      /// <summary>
      /// The shape kind of top goalposts.
      /// </summary>
      public static readonly DiagramShapeKind TopGoalpostShapeKind =
         new DiagramShapeKind("TopGoalpost", false, 
            (options, style, settings) => new RectangleShape(style, settings, RectangleShapeMode.TopGoalpost));

      /// <summary>
      /// The shape kind of left goalposts.
      /// </summary>
      public static readonly DiagramShapeKind LeftGoalpostShapeKind =
         new DiagramShapeKind("LeftGoalpost", false,
            (options, style, settings) => new RectangleShape(style, settings, RectangleShapeMode.LeftGoalpost));

      /// <summary>
      /// The shape kind of right goalposts.
      /// </summary>
      public static readonly DiagramShapeKind RightGoalpostShapeKind =
         new DiagramShapeKind("RightGoalpost", false,
            (options, style, settings) => new RectangleShape(style, settings, RectangleShapeMode.RightGoalpost));

      /// <summary>
      /// Default horizontal extent of brackets and side goalposts; boxes and top goalposts use the
      /// default height for their horizontal extent too, giving them a 67 by 67 default.
      /// </summary>
      private const double c_fDefaultWidth = 27.0;
      private const double c_fDefaultHeight = 67.0;
      /// <summary>
      /// Default length of the goalpost line between the shape origin and the nearest side of the
      /// shape.
      /// </summary>
      private const double c_fDefaultGoalpostLenght = 25.0;

      /// <summary>
      /// Readonly, so the set of sides and attachment points never changes for a given instance.
      /// </summary>
      private readonly RectangleShapeMode m_mode;

      /// <summary>
      /// The four corners; every line part and attachment point position is derived from them in
      /// UpdateParts. For boxes and brackets the top-left starts at the origin; goalposts place the
      /// origin at the outer end of the goalpost line.
      /// </summary>
      private readonly ResizePoint m_resizePointTopLeft;
      private readonly ResizePoint m_resizePointBottomRight;
      private readonly ResizePoint m_resizePointBottomLeft;
      private readonly ResizePoint m_resizePointTopRight;

      /// <summary>
      /// Only created for goalpost modes, in which case every edge attachment point below stays
      /// null; for boxes and brackets the reverse holds, and the left or right point is also null
      /// for the right or left bracket respectively.
      /// </summary>
      private readonly AttachmentPoint m_attachmentGoalpost;
      private readonly AttachmentPoint m_attachmentTopLeft;
      private readonly AttachmentPoint m_attachmentTop;
      private readonly AttachmentPoint m_attachmentTopRight;
      private readonly AttachmentPoint m_attachmentLeft;
      private readonly AttachmentPoint m_attachmentRight;
      private readonly AttachmentPoint m_attachmentBottomLeft;
      private readonly AttachmentPoint m_attachmentBottom;
      private readonly AttachmentPoint m_attachmentBottomRight;
      /// <summary>
      /// The non-null attachment points in the fixed order of EnumerateAttachmentPoints, built once
      /// because the set never changes after construction.
      /// </summary>
      private readonly ReadOnlyCollection<AttachmentPoint> m_listAttchmentPoints;

      /// <summary>
      /// The currently selected attachment point, or null; goalpost shapes start with their only
      /// attachment point already active.
      /// </summary>
      private AttachmentPoint m_attachmentActive;
      /// <summary>
      /// Line parts rebuilt by UpdateParts; a side that the mode lacks stays null, and GetPartsCore
      /// and ResizeCore skip it.
      /// </summary>
      private LinePart m_partGoalpostLine;
      private LinePart m_partLeft;
      private LinePart m_partTop;
      private LinePart m_partRight;
      private LinePart m_partBottom;

      /// <summary>
      /// Sides held still while resizing, set from the active attachment point; a single fixed side
      /// also stops ResizeCore from recomputing the midpoints.
      /// </summary>
      private DiagramSideKind m_fixedSides;
      /// <summary>
      /// Midpoints of the top edge and of the left edge, used to place the edge-midpoint attachment
      /// points and, with some fixed sides, as resize limits instead of the other corner.
      /// </summary>
      private double m_fMiddleX;
      private double m_fMiddleY;

      /// <summary>
      /// Tries to replace a group of shapes, given with their parts in absolute coordinates, by one
      /// RectangleShape. Returns null when no pattern matches; otherwise the result pairs the new
      /// shape with the absolute point that corresponds to the new shape's origin.
      /// </summary>
      public static ShapeCompositionResult CreateComposedShape(ReadOnlyDictionary<DiagramShape, ReadOnlyCollection<DiagramPart>> dictAbsoluteParts,
         bool bRightToLeft, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay)
      {
         ShapeCompositionResult result = null;
         RectangleShape resultRectangleShape = null;
         Point pointResultOffsetFromNewShapeOrigin = new Point();
         // Every key must be a line shape or a bracket; the one-to-four size limit is only checked
         // when a bracket is present. An empty dictionary passes but then matches no branch below
         // and yields null.
         if (dictAbsoluteParts.Keys.All(shape => shape is LineShape ||
                                                 (shape is RectangleShape && IsBracket((RectangleShape)shape) &&
                                                  dictAbsoluteParts.Count > 0 && (dictAbsoluteParts.Count <= 4))))
         {
            var listLines = dictAbsoluteParts.Keys.OfType<LineShape>().ToList();
            // Each line shape contributes only its first LinePart.
            var listParts = dictAbsoluteParts.Where(pair => pair.Key is LineShape).Select(pair => pair.Value.OfType<LinePart>().First()).ToList();

            var listHorizontalParts = listParts.Where(x => x.IsHorizontal).ToList();
            var listVerticalParts = listParts.Where(x => x.IsVertical).ToList();
            // Continues only if every line part is horizontal or vertical, so any slanted line
            // rejects the whole group.
            if (listHorizontalParts.Count + listVerticalParts.Count == listParts.Count)
            {
               // A bracket's entry keeps all of its LinePart items, unlike line shapes, so its
               // stem and both arms can be examined.
               var listBoxes = dictAbsoluteParts.Keys.OfType<RectangleShape>().ToList();
               var listRectangles = dictAbsoluteParts.Where(pair => pair.Key is RectangleShape).Select(pair => pair.Value.OfType<LinePart>().ToList()).ToList();
               // Two horizontal lines joined by one vertical stem: a left bracket when both arms
               // run right from the stem's ends, a right bracket when both run left from them.
               if (listVerticalParts.Count == 1 && listHorizontalParts.Count == 2 && listBoxes.Count == 0) //is it a left or right bracket?
               {
                  var lineStem = listVerticalParts[0];
                  // The topmost and bottommost arms are chosen by comparing the Y values of the
                  // two candidates.
                  LinePart lineTop = listHorizontalParts[0].Top.Y < listHorizontalParts[1].Top.Y ? listHorizontalParts[0] : listHorizontalParts[1];
                  LinePart lineBottom = listHorizontalParts[0].Bottom.Y > listHorizontalParts[1].Bottom.Y ? listHorizontalParts[0] : listHorizontalParts[1];
                  if (lineTop != null)
                  {
                     double fStemAlignmentX = lineStem.Start.X;
                     RectangleShapeMode? mode = null;
                     if (lineTop.Right.X.IsGreaterThan(fStemAlignmentX) && lineBottom.Right.X.IsGreaterThan(fStemAlignmentX) &&
                           lineTop.Left.AreEquivalent(lineStem.Top) && lineBottom.Left.AreEquivalent(lineStem.Bottom))
                        mode = RectangleShapeMode.LeftBracket;
                     else if (lineTop.Left.X.IsLessThan(fStemAlignmentX) && lineBottom.Left.X.IsLessThan(fStemAlignmentX) &&
                                 lineTop.Right.AreEquivalent(lineStem.Top) && lineBottom.Right.AreEquivalent(lineStem.Bottom))
                        mode = RectangleShapeMode.RightBracket;

                     if (mode != null)
                     {
                        // Width is the top arm's length and height the stem's length; the offset
                        // is the top arm's left end, which is the bracket's top-left in either
                        // mode. Example: a stem from (10,10) to (10,77) with arms reaching X 37
                        // gives a 27 by 67 left bracket with offset (10,10).
                        resultRectangleShape = CreateComposedShape(style, settingsDisplay, mode.Value, lineTop.Right.X - lineTop.Left.X, lineStem.Bottom.Y - lineStem.Top.Y);
                        pointResultOffsetFromNewShapeOrigin = lineTop.Left;
                     }
                  }
               }
               else if (listLines.Count == 4 && listBoxes.Count == 0) //is it a box or a goalpost?
               {
                  if (listHorizontalParts.Count == 2)
                  {
                     // Left, right, top and bottom lines are picked by comparing the two
                     // candidates' extreme coordinates.
                     LinePart lineLeft = listVerticalParts[0].Left.X < listVerticalParts[1].Left.X ? listVerticalParts[0] : listVerticalParts[1];
                     LinePart lineRight = listVerticalParts[0].Right.X > listVerticalParts[1].Right.X ? listVerticalParts[0] : listVerticalParts[1];
                     LinePart lineTop = listHorizontalParts[0].Top.Y < listHorizontalParts[1].Top.Y ? listHorizontalParts[0] : listHorizontalParts[1];
                     LinePart lineBottom = listHorizontalParts[0].Bottom.Y > listHorizontalParts[1].Bottom.Y ? listHorizontalParts[0] : listHorizontalParts[1];
                     // All four corners must meet within drawing tolerance; the width is measured
                     // across the tops of the verticals and the height along the left vertical.
                     if (ShapeCompositionUtility.AreDrawingClose(lineLeft.Top, lineTop.Left) && ShapeCompositionUtility.AreDrawingClose(lineTop.Right, lineRight.Top) &&
                         ShapeCompositionUtility.AreDrawingClose(lineRight.Bottom, lineBottom.Right) && ShapeCompositionUtility.AreDrawingClose(lineBottom.Left, lineLeft.Bottom))
                     {
                        resultRectangleShape = CreateComposedShape(style, settingsDisplay, RectangleShapeMode.Box, lineRight.Top.X - lineLeft.Top.X, lineLeft.Bottom.Y - lineLeft.Top.Y);
                        pointResultOffsetFromNewShapeOrigin = lineLeft.Top;
                     }
                  }
                  else if (listVerticalParts.Count == 3)
                  {
                     LinePart lineFirstHorizontal = listHorizontalParts[0];
                     // Reversed comparison, so the vertical with the smallest top Y, the post
                     // standing above the crossbar, is chosen; of the remaining two, the rightmost
                     // becomes the right leg and the last one the left stem.
                     LinePart linePost = listVerticalParts.Max((first, second) => second.Top.Y.CompareTo(first.Top.Y));
                     listVerticalParts.Remove(linePost);
                     LinePart lineRightLeg = listVerticalParts.Max((first, second) => first.Right.X.CompareTo(second.Right.X));
                     listVerticalParts.Remove(lineRightLeg);
                     var lineStem = listVerticalParts[0];
                     // The post must end exactly on the crossbar, strictly between its ends, and
                     // both legs must start at the crossbar's ends.
                     if (linePost.Bottom.Y.AreEquivalent(lineFirstHorizontal.Top.Y) &&
                         (linePost.Bottom.X.IsGreaterThan(lineFirstHorizontal.Left.X) && linePost.Bottom.X.IsLessThan(lineFirstHorizontal.Right.X)) &&
                         lineStem.Top.AreEquivalent(lineFirstHorizontal.Left) && lineRightLeg.Top.AreEquivalent(lineFirstHorizontal.Right))
                     {
                        // Width is half the crossbar because a top goalpost is mirrored around the
                        // post at X 0, and height runs from the post top to the stem's bottom
                        // because the origin is the post top. The top-left resize then sets the
                        // crossbar's Y to the post's length. Example: a crossbar 80 long, post 30
                        // and legs 60 give width 40, height 90 and the crossbar at Y 30.
                        resultRectangleShape = CreateComposedShape(style, settingsDisplay, RectangleShapeMode.TopGoalpost, (lineFirstHorizontal.Right.X - lineFirstHorizontal.Left.X) / 2, lineStem.Bottom.Y - linePost.Top.Y);
                        resultRectangleShape.Resize(resultRectangleShape.m_resizePointTopLeft.Id, new Vector(0, linePost.Bottom.Y - linePost.Top.Y - resultRectangleShape.m_resizePointTopLeft.CurrentLocation.Y));
                        pointResultOffsetFromNewShapeOrigin = linePost.Top;
                     }
                  }
                  else if (listHorizontalParts.Count == 3)
                  {
                     LinePart lineLeftStem = listVerticalParts[0];
                     // Reversed comparison again, so the topmost horizontal is chosen. It is the
                     // upper arm.
                     LinePart lineUpperArm = listHorizontalParts.Max((first, second) => second.Top.Y.CompareTo(first.Top.Y));
                     listHorizontalParts.Remove(lineUpperArm);
                     // The lowest remaining horizontal is the bottom arm, which leaves the middle
                     // one in lineTop as the goalpost line.
                     LinePart lineBottom = listHorizontalParts.Max((first, second) => first.Bottom.Y.CompareTo(second.Bottom.Y));
                     listHorizontalParts.Remove(lineBottom);
                     LinePart lineTop = listHorizontalParts[0];
                     // A goalpost line reaching left of the stem means a left goalpost; otherwise
                     // a right goalpost is tested, with the line starting at the stem.
                     if (lineTop.Left.X.IsLessThan(lineLeftStem.Top.X))
                     {
                        // The goalpost line must end exactly on the stem strictly between its
                        // ends, and the upper and bottom arms must start at the stem's top and
                        // bottom.
                        if (lineTop.Right.X.AreEquivalent(lineLeftStem.Top.X) &&
                            lineTop.Right.Y.IsGreaterThan(lineLeftStem.Top.Y) && lineTop.Right.Y.IsLessThan(lineLeftStem.Bottom.Y) &&
                            lineUpperArm.Left.AreEquivalent(lineLeftStem.Top) && lineBottom.Left.AreEquivalent(lineLeftStem.Bottom))
                        {
                           // Width runs from the goalpost line's outer end, the origin, to the end
                           // of the upper arm, and height is half the stem because the shape is
                           // mirrored around Y 0; the top-left resize then puts the stem at X
                           // equal to the line's length. Example: a line from X 0 to 25 with arms
                           // reaching X 52 gives width 52 and the stem at X 25.
                           resultRectangleShape = CreateComposedShape(style, settingsDisplay, RectangleShapeMode.LeftGoalpost, lineUpperArm.Right.X - lineTop.Left.X, (lineLeftStem.Bottom.Y - lineLeftStem.Top.Y) / 2);
                           resultRectangleShape.Resize(resultRectangleShape.m_resizePointTopLeft.Id, new Vector(lineTop.Right.X - lineTop.Left.X - resultRectangleShape.m_resizePointTopLeft.CurrentLocation.X, 0));
                           pointResultOffsetFromNewShapeOrigin = lineTop.Left;
                        }
                     }
                     else if (lineTop.Left.X.AreEquivalent(lineLeftStem.Top.X) &&
                              lineTop.Left.Y.IsGreaterThan(lineLeftStem.Top.Y) && lineTop.Left.Y.IsLessThan(lineLeftStem.Bottom.Y) &&
                              lineUpperArm.Right.AreEquivalent(lineLeftStem.Top) && lineBottom.Right.AreEquivalent(lineLeftStem.Bottom))
                     {
                        // Mirror image of the left case: the origin is the goalpost line's right
                        // end, the width is measured leftward to the upper arm's left end, and the
                        // top-right resize puts the stem at X equal to minus the line's length.
                        resultRectangleShape = CreateComposedShape(style, settingsDisplay, RectangleShapeMode.RightGoalpost, lineTop.Right.X - lineUpperArm.Left.X, (lineLeftStem.Bottom.Y - lineLeftStem.Top.Y) / 2);
                        resultRectangleShape.Resize(resultRectangleShape.m_resizePointTopRight.Id, new Vector(-(lineTop.Right.X - lineTop.Left.X) - resultRectangleShape.m_resizePointTopRight.CurrentLocation.X, 0));
                        pointResultOffsetFromNewShapeOrigin = lineTop.Right;
                     }
                  }
               }
               else if (listParts.Count == 1 && listBoxes.Count == 1)
               {
                  var line = listParts[0];
                  var box = listBoxes[0];
                  var listBracket = listRectangles[0];
                  // The bracket's own line parts split into its stem, its topmost horizontal
                  // (reversed comparison on the left end's Y) and the remaining horizontal as the
                  // bottom arm.
                  var bracketStem = listBracket.First(part => part.IsVertical);
                  listBracket.Remove(bracketStem);
                  var bracketTop = listBracket.Where(part => part.IsHorizontal).Max((first, second) => second.Left.Y.CompareTo(first.Left.Y));
                  listBracket.Remove(bracketTop);
                  var bracketBottom = listBracket[0];
                  if (box.m_mode == RectangleShapeMode.LeftBracket)
                  {
                     // For a left bracket the closing line must join the right ends of both arms;
                     // the box's top-left is then the stem's top.
                     if (line.IsVertical && line.Top.AreDrawingClose(bracketTop.Right) && line.Bottom.AreDrawingClose(bracketBottom.Right))
                     {
                        resultRectangleShape = CreateComposedShape(style, settingsDisplay, RectangleShapeMode.Box, bracketTop.Right.X - bracketTop.Left.X, bracketStem.Bottom.Y - bracketStem.Top.Y);
                        pointResultOffsetFromNewShapeOrigin = bracketStem.Top;
                     }
                     else if (line.IsHorizontal && 
                              line.Right.X.AreEquivalent(bracketStem.Top.X) && 
                              line.Right.Y.IsGreaterThan(bracketStem.Top.Y) && 
                              line.Right.Y.IsLessThan(bracketStem.Bottom.Y))
                     {
                        // The line's right end lies exactly on the stem strictly between its ends;
                        // its left end becomes the origin, the width reaches the arm ends, and the
                        // top-left resize puts the stem at the line's length.
                        resultRectangleShape = CreateComposedShape(style, settingsDisplay, RectangleShapeMode.LeftGoalpost, bracketTop.Right.X - line.Left.X, (bracketStem.Bottom.Y - bracketStem.Top.Y)/2);
                        resultRectangleShape.Resize(resultRectangleShape.m_resizePointTopLeft.Id, new Vector(line.Right.X - line.Left.X - resultRectangleShape.m_resizePointTopLeft.CurrentLocation.X, 0));
                        pointResultOffsetFromNewShapeOrigin = line.Left;
                     }
                  }
                  else if (box.m_mode == RectangleShapeMode.RightBracket)
                  {
                     // For a right bracket the closing line must join the left ends of both arms;
                     // the box's top-left is then the top arm's left end.
                     if (line.IsVertical && line.Top.AreDrawingClose(bracketTop.Left) && line.Bottom.AreDrawingClose(bracketBottom.Left))
                     {
                        resultRectangleShape = CreateComposedShape(style, settingsDisplay, RectangleShapeMode.Box, bracketTop.Right.X - bracketTop.Left.X, bracketStem.Bottom.Y - bracketStem.Top.Y);
                        pointResultOffsetFromNewShapeOrigin = bracketTop.Left;
                     }
                     else if (line.IsHorizontal && 
                              line.Left.X.AreEquivalent(bracketStem.Top.X) && 
                              line.Left.Y.IsGreaterThan(bracketStem.Top.Y) && 
                              line.Left.Y.IsLessThan(bracketStem.Bottom.Y))
                     {
                        // The line starts on the stem and runs right; its right end becomes the
                        // origin, so the top-right resize puts the stem at X equal to minus the
                        // line's length.
                        resultRectangleShape = CreateComposedShape(style, settingsDisplay, RectangleShapeMode.RightGoalpost, line.Right.X - bracketTop.Left.X, (bracketStem.Bottom.Y - bracketStem.Top.Y) / 2);
                        resultRectangleShape.Resize(resultRectangleShape.m_resizePointTopRight.Id, new Vector(-( line.Right.X - line.Left.X) - resultRectangleShape.m_resizePointTopRight.CurrentLocation.X, 0));
                        pointResultOffsetFromNewShapeOrigin = line.Right;
                     }
                  }
               }

               // Each branch that built a shape also set the offset; a failed match leaves the
               // result null.
               if (resultRectangleShape != null)
                  result = new ShapeCompositionResult(resultRectangleShape, pointResultOffsetFromNewShapeOrigin);
            }
         }
         return result;
      }

      /// <summary>
      /// Builds a shape in the mode's default layout and then applies the width before the height,
      /// so callers pass values measured from that mode's origin.
      /// </summary>
      private static RectangleShape CreateComposedShape(DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, RectangleShapeMode mode, double fWidth, double fHeight)
      {
         RectangleShape result = new RectangleShape(style, settingsDisplay, mode);
         result.SetWidth(fWidth);
         result.SetHeight(fHeight);

         return result;
      }

      /// <summary>
      /// Brackets are the only rectangle modes that CreateComposedShape accepts as input; an
      /// unknown mode value throws.
      /// </summary>
      private static Boolean IsBracket(RectangleShape shape)
      {
         switch (shape.m_mode)
         {
            case RectangleShapeMode.LeftBracket:
            case RectangleShapeMode.RightBracket:
               return true;

            case RectangleShapeMode.Box:
            case RectangleShapeMode.TopGoalpost:
            case RectangleShapeMode.LeftGoalpost:
            case RectangleShapeMode.RightGoalpost:
               return false;

            default:
               throw new ArgumentOutOfRangeException();
         }
      }

      /// <summary>
      /// Restores a shape from a snapshot: attachment points absent from the snapshot stay null,
      /// and the midpoints and line parts, which the snapshot does not hold, are recomputed from
      /// the restored corners.
      /// </summary>
      internal RectangleShape(RectangleShapeSnapshot snapshot)
         : base(snapshot)
      {
         m_attachmentBottom = snapshot.AttachmentBottom.IfNotNull(x => x.CreateAttachment());
         m_attachmentBottomLeft = snapshot.AttachmentBottomLeft.IfNotNull(x => x.CreateAttachment());
         m_attachmentBottomRight = snapshot.AttachmentBottomRight.IfNotNull(x => x.CreateAttachment());
         m_attachmentGoalpost = snapshot.AttachmentGoalpost.IfNotNull(x => x.CreateAttachment());
         m_attachmentLeft = snapshot.AttachmentLeft.IfNotNull(x => x.CreateAttachment());
         m_attachmentRight = snapshot.AttachmentRight.IfNotNull(x => x.CreateAttachment());
         m_attachmentTop = snapshot.AttachmentTop.IfNotNull(x => x.CreateAttachment());
         m_attachmentTopLeft = snapshot.AttachmentTopLeft.IfNotNull(x => x.CreateAttachment());
         m_attachmentTopRight = snapshot.AttachmentTopRight.IfNotNull(x => x.CreateAttachment());
         m_fixedSides = snapshot.FixedSides;
         m_mode = snapshot.Mode;
         m_resizePointBottomLeft = snapshot.ResizePointBottomLeft.CreateResizePoint();
         m_resizePointBottomRight = snapshot.ResizePointBottomRight.CreateResizePoint();
         m_resizePointTopLeft = snapshot.ResizePointTopLeft.CreateResizePoint();
         m_resizePointTopRight = snapshot.ResizePointTopRight.CreateResizePoint();
         // Rebuilt in the same fixed order as in the other constructor.
         m_listAttchmentPoints = EnumerateAttachmentPoints().ToList().AsReadOnly();

         if (snapshot.ActiveAttachmentId != null)
            m_attachmentActive = GetAttachmentPoint(snapshot.ActiveAttachmentId.Value);

         // ResetMiddlePoints must come before UpdateParts, which places the edge-midpoint
         // attachment points from the stored midpoints.
         ResetMiddlePoints();
         UpdateParts();
      }

      protected override int? GetDefaultAttachmentPointIdCore()
      {
         // Goalpost shapes report their single attachment point; boxes and brackets have no
         // default and return null.
         return m_attachmentGoalpost.IfNotNull(x => (int?) x.Id);
      }

      protected override int? GetActiveAttachmentPointIdCore()
      {
         return m_attachmentActive.IfNotNull(x => (int?) x.Id);
      }

      protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
      {
         return m_listAttchmentPoints;
      }

      /// <summary>
      /// Yields the top line first, then whichever of the goalpost line and the other three sides
      /// the mode has, then one item per corner from DiagramShapeUtility.ResizeOrAttachment given
      /// the active attachment point, and last a handle for the active attachment point if one is
      /// selected.
      /// </summary>
      protected override IEnumerable<DiagramPart> GetPartsCore()
      {
         yield return m_partTop;

         if (m_partGoalpostLine != null)
            yield return m_partGoalpostLine;

         if (m_partLeft != null)
            yield return m_partLeft;

         if (m_partRight != null)
            yield return m_partRight;

         if (m_partBottom != null)
            yield return m_partBottom;

         yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentTopLeft, m_resizePointTopLeft);
         yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentTopRight, m_resizePointTopRight);
         yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentBottomLeft, m_resizePointBottomLeft);
         yield return DiagramShapeUtility.ResizeOrAttachment(m_attachmentActive, m_attachmentBottomRight, m_resizePointBottomRight);

         if (m_attachmentActive != null)
            yield return new AttachmentHandlePart(m_attachmentActive.Id, m_attachmentActive.Point);
      }

      /// <summary>
      /// Maps a handle id to its corner's current location; ids other than the four corners throw.
      /// </summary>
      protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
      {
         if (nResizeHandleId == m_resizePointTopLeft.Id)
            return m_resizePointTopLeft.CurrentLocation;
         else if (nResizeHandleId == m_resizePointTopRight.Id)
            return m_resizePointTopRight.CurrentLocation;
         else if (nResizeHandleId == m_resizePointBottomLeft.Id)
            return m_resizePointBottomLeft.CurrentLocation;
         else if (nResizeHandleId == m_resizePointBottomRight.Id)
            return m_resizePointBottomRight.CurrentLocation;
         else
            throw new InvalidOperationException();
      }

      protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
      {
         // The current line parts are captured before moving because UpdateParts replaces them
         // with new objects, and the old ones are needed to carry children over. For each handle
         // MoveCorner gets the dragged corner, the corner sharing its row, the corner sharing its
         // column and the opposite corner; a fixed left or right side freezes X, a fixed top or
         // bottom freezes Y, and Shift asks for the aspect constraint.
         Vector vectActual;
         var ptPreviousStemVertical = m_partLeft;
         var ptPreviousTop = m_partTop;
         var ptPreviousStemVertical2 = m_partRight;
         var ptPreviousBottom = m_partBottom;
         var ptPreviousGoalpostLine = m_partGoalpostLine;
         
         if (nResizeHandleId == m_resizePointTopLeft.Id)
         {
            bool bFixedX = m_fixedSides.HasFlag(DiagramSideKind.Left);
            bool bFixedY = m_fixedSides.HasFlag(DiagramSideKind.Top);
            vectActual = MoveCorner(vectOffset,
               m_resizePointTopLeft, m_resizePointTopRight, m_resizePointBottomLeft, m_resizePointBottomRight,
               bFixedX, bFixedY, keysDown.HasFlag(DiagramKey.Shift));
         }
         else if (nResizeHandleId == m_resizePointTopRight.Id)
         {
            bool bFixedX = m_fixedSides.HasFlag(DiagramSideKind.Right);
            bool bFixedY = m_fixedSides.HasFlag(DiagramSideKind.Top);
            vectActual = MoveCorner(vectOffset,
               m_resizePointTopRight, m_resizePointTopLeft, m_resizePointBottomRight, m_resizePointBottomLeft,
               bFixedX, bFixedY, keysDown.HasFlag(DiagramKey.Shift));
         }
         else if (nResizeHandleId == m_resizePointBottomRight.Id)
         {
            bool bFixedX = m_fixedSides.HasFlag(DiagramSideKind.Right);
            bool bFixedY = m_fixedSides.HasFlag(DiagramSideKind.Bottom);
            vectActual = MoveCorner(vectOffset,
               m_resizePointBottomRight, m_resizePointBottomLeft, m_resizePointTopRight, m_resizePointTopLeft,
               bFixedX, bFixedY, keysDown.HasFlag(DiagramKey.Shift));
         }
         else if (nResizeHandleId == m_resizePointBottomLeft.Id)
         {
            bool bFixedX = m_fixedSides.HasFlag(DiagramSideKind.Left);
            bool bFixedY = m_fixedSides.HasFlag(DiagramSideKind.Bottom);
            vectActual = MoveCorner(vectOffset,
               m_resizePointBottomLeft, m_resizePointBottomRight, m_resizePointTopLeft, m_resizePointTopRight,
               bFixedX, bFixedY, keysDown.HasFlag(DiagramKey.Shift));
         }
         else
         {
            throw new InvalidOperationException();
         }

         // Midpoints are recomputed unless exactly one side is fixed, so that the midpoint
         // attachment on that side keeps its position. Example: with only Top fixed, dragging the
         // top-right corner leaves m_fMiddleX unchanged, so the top attachment stays where it was.
         if (m_fixedSides != DiagramSideKind.Top && m_fixedSides != DiagramSideKind.Bottom &&
            m_fixedSides != DiagramSideKind.Left && m_fixedSides != DiagramSideKind.Right)
            ResetMiddlePoints();

         UpdateParts();

         // Boxes and top goalposts scale children along their horizontal lines; brackets and side
         // goalposts only shift children on their arms by the vertical change of each arm's start
         // point. Vertical sides and the goalpost line always scale.
         if (m_mode == RectangleShapeMode.TopGoalpost || m_mode == RectangleShapeMode.Box)
         {
            ScaleChildrenOnLine(ptPreviousTop, m_partTop);
            if (m_partBottom != null) ScaleChildrenOnLine(ptPreviousBottom, m_partBottom);
         }
         else
         {
            MoveChildrenOnLine(ptPreviousTop, new Vector(0, m_partTop.Start.Y - ptPreviousTop.Start.Y));
            if (m_partBottom != null) MoveChildrenOnLine(ptPreviousBottom, new Vector(0, m_partBottom.Start.Y - ptPreviousBottom.Start.Y));
         }

         if (m_partLeft != null) ScaleChildrenOnLine(ptPreviousStemVertical, m_partLeft);
         if (m_partRight != null) ScaleChildrenOnLine(ptPreviousStemVertical2, m_partRight);
         if (m_partGoalpostLine != null) ScaleChildrenOnLine(ptPreviousGoalpostLine, m_partGoalpostLine);

         return vectActual;
      }

      /// <summary>
      /// Goalpost shapes keep their single attachment point and reject any change. For boxes and
      /// brackets each attachment point fixes the sides it touches, two for a corner and one for an
      /// edge midpoint; null clears both the selection and the fixed sides. Left and right are
      /// null-checked because a bracket lacks one of them, and an unknown id throws.
      /// </summary>
      protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId)
      {
         if (m_attachmentGoalpost != null)
            throw new InvalidOperationException();

         if (nAttachmentPointId == null)
         {
            m_attachmentActive = null;
            m_fixedSides = DiagramSideKind.None;
         }
         else if (nAttachmentPointId.Value == m_attachmentTopLeft.Id)
         {
            m_attachmentActive = m_attachmentTopLeft;
            m_fixedSides = DiagramSideKind.Left | DiagramSideKind.Top;
         }
         else if (nAttachmentPointId.Value == m_attachmentTop.Id)
         {
            m_attachmentActive = m_attachmentTop;
            m_fixedSides = DiagramSideKind.Top;
         }
         else if (nAttachmentPointId.Value == m_attachmentTopRight.Id)
         {
            m_attachmentActive = m_attachmentTopRight;
            m_fixedSides = DiagramSideKind.Top | DiagramSideKind.Right;
         }

         else if (nAttachmentPointId.Value == m_attachmentBottomLeft.Id)
         {
            m_attachmentActive = m_attachmentBottomLeft;
            m_fixedSides = DiagramSideKind.Left | DiagramSideKind.Bottom;
         }

         else if (nAttachmentPointId.Value == m_attachmentBottomRight.Id)
         {
            m_attachmentActive = m_attachmentBottomRight;
            m_fixedSides = DiagramSideKind.Right | DiagramSideKind.Bottom;
         }
         else if (m_attachmentLeft != null && nAttachmentPointId.Value == m_attachmentLeft.Id)
         {
            m_attachmentActive = m_attachmentLeft;
            m_fixedSides = DiagramSideKind.Left;
         }
         else if (m_attachmentRight != null && nAttachmentPointId.Value == m_attachmentRight.Id)
         {
            m_attachmentActive = m_attachmentRight;
            m_fixedSides = DiagramSideKind.Right;
         }
         else if (m_attachmentBottom != null && nAttachmentPointId.Value == m_attachmentBottom.Id)
         {
            m_attachmentActive = m_attachmentBottom;
            m_fixedSides = DiagramSideKind.Bottom;
         }
         else
         {
            throw new InvalidOperationException();
         }

         // The fixed sides changed, so the midpoints and parts are refreshed for the new state.
         ResetMiddlePoints();
         UpdateParts();
      }

      /// <summary>
      /// Width is measured from the origin: the bottom-right corner's X is moved to fWidth, or, for
      /// right goalposts, which extend into negative X, the bottom-left corner's X to minus fWidth.
      /// Example: a default box with its bottom-right at (67,67) asked for width 100 gets offset
      /// (33,0).
      /// </summary>
      protected override void SetWidthCore(double fWidth)
      {
         if (m_mode == RectangleShapeMode.RightGoalpost)
            Resize(m_resizePointBottomLeft.Id, new Vector(-fWidth - m_resizePointBottomLeft.CurrentLocation.X, 0));
         else
            Resize(m_resizePointBottomRight.Id, new Vector(fWidth - m_resizePointBottomRight.CurrentLocation.X, 0));
      }

      /// <summary>
      /// Moves the bottom-right corner's Y to fHeight. For side goalposts the mirrored move sets
      /// the top edge to minus fHeight, so the full height is twice the value, which is why
      /// CreateComposedShape passes half the stem length.
      /// </summary>
      protected override void SetHeightCore(double fHeight)
      {
         Resize(m_resizePointBottomRight.Id, new Vector(0, fHeight - m_resizePointBottomRight.CurrentLocation.Y));
      }

      /// <summary>
      /// Fits the shape to a freehand drawing's bounding box. A box takes the bounding box's size
      /// and returns its top-left as the offset. Brackets measure from the first drawn point, which
      /// needs a non-empty list, and return a zero vector. Goalposts cannot be conformed and throw.
      /// </summary>
      protected override Vector ConformToDrawingCore(ReadOnlyCollection<MathPoint> listPoints)
      {
         Rect rectDrawing = PolylineUtility.ComputeBoundingBox(listPoints).ToRect();
         var result = new Vector();

         switch (m_mode)
         {
            case RectangleShapeMode.Box:
               result = (Vector)rectDrawing.TopLeft;
               Resize(m_resizePointBottomRight.Id, (Vector)rectDrawing.Size - (Vector)m_resizePointBottomRight.CurrentLocation);
               break;

            case RectangleShapeMode.LeftBracket:
               // The bottom-left corner goes to the drawing's bottom-left measured from the first
               // point, and then the top-right corner is asked to move horizontally to X 0, the
               // first point's X.
               Resize(m_resizePointBottomLeft.Id, (rectDrawing.BottomLeft - listPoints[0].ToPoint()) - (Vector)m_resizePointBottomLeft.CurrentLocation);
               Resize(m_resizePointTopRight.Id, new Vector(-m_resizePointTopRight.CurrentLocation.X, 0));
               break;

            case RectangleShapeMode.RightBracket:
               // The bottom-right corner goes to the drawing's bottom-right measured from the
               // first point, while the top-left stays at the origin.
               Resize(m_resizePointBottomRight.Id, (rectDrawing.BottomRight - listPoints[0].ToPoint()) - (Vector)m_resizePointBottomRight.CurrentLocation);
               break;

            case RectangleShapeMode.TopGoalpost:
            case RectangleShapeMode.LeftGoalpost:
            case RectangleShapeMode.RightGoalpost:
               throw new InvalidOperationException();

            default:
               throw new ArgumentOutOfRangeException();
         }

         return result;
      }

      /// <summary>
      /// Captures what the snapshot constructor restores; null attachment points stay null, and
      /// derived values such as midpoints and parts are left out.
      /// </summary>
      protected override DiagramShapeSnapshot CreateSnapshotCore()
      {
         return new RectangleShapeSnapshot
         {
            ActiveAttachmentId = m_attachmentActive.IfNotNull(x => (int?) x.Id),
            AttachmentBottom = m_attachmentBottom.IfNotNull(x => x.CreateSnapshot()),
            AttachmentBottomLeft = m_attachmentBottomLeft.IfNotNull(x => x.CreateSnapshot()),
            AttachmentBottomRight = m_attachmentBottomRight.IfNotNull(x => x.CreateSnapshot()),
            AttachmentGoalpost = m_attachmentGoalpost.IfNotNull(x => x.CreateSnapshot()),
            AttachmentLeft = m_attachmentLeft.IfNotNull(x => x.CreateSnapshot()),
            AttachmentRight = m_attachmentRight.IfNotNull(x => x.CreateSnapshot()),
            AttachmentTop = m_attachmentTop.IfNotNull(x => x.CreateSnapshot()),
            AttachmentTopLeft = m_attachmentTopLeft.IfNotNull(x => x.CreateSnapshot()),
            AttachmentTopRight = m_attachmentTopRight.IfNotNull(x => x.CreateSnapshot()),
            FixedSides = m_fixedSides,
            Mode = m_mode,
            ResizePointBottomLeft = m_resizePointBottomLeft.CreateSnapshot(),
            ResizePointBottomRight = m_resizePointBottomRight.CreateSnapshot(),
            ResizePointTopLeft = m_resizePointTopLeft.CreateSnapshot(),
            ResizePointTopRight = m_resizePointTopRight.CreateSnapshot()
         };
      }

      /// <summary>
      /// Lays out the mode's default geometry around the origin. Boxes and brackets start at (0,0).
      /// A top goalpost puts the top-left at (-33.5, 25), so its 25-long post runs down from the
      /// origin to the middle of the top edge. Left and right goalposts put it at (25, -33.5) and
      /// (-52, -33.5), centring the stem on Y 0 at 25 from the origin.
      /// </summary>
      private RectangleShape(DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, RectangleShapeMode mode)
         : base(DiagramShapeCreationOptions.None, style, SupportedShapeStyles.StandardLines, settingsDisplay)
      {
         m_mode = mode;
         // The horizontal extent: 67 for boxes and top goalposts, 27 for
         // all other modes.
         var fLineWidth = m_mode == RectangleShapeMode.Box || m_mode == RectangleShapeMode.TopGoalpost ? c_fDefaultHeight : c_fDefaultWidth;
         bool bGoalpost = mode == RectangleShapeMode.LeftGoalpost || mode == RectangleShapeMode.RightGoalpost || mode == RectangleShapeMode.TopGoalpost;
         var pointResizeTopLeft = new Point();

         if (mode == RectangleShapeMode.TopGoalpost)
            pointResizeTopLeft = new Point(-fLineWidth / 2, c_fDefaultGoalpostLenght);
         else if (mode == RectangleShapeMode.LeftGoalpost)
            pointResizeTopLeft = new Point(c_fDefaultGoalpostLenght, -c_fDefaultHeight / 2);
         else if (mode == RectangleShapeMode.RightGoalpost)
            pointResizeTopLeft = new Point(-c_fDefaultGoalpostLenght - fLineWidth, -c_fDefaultHeight / 2);

         m_resizePointTopLeft = new ResizePoint(pointResizeTopLeft);
         // The other corners follow from the top-left: fLineWidth to the right and the default
         // height of 67 downward. Example: a left bracket gets corners (0,0), (27,0), (0,67) and
         // (27,67).
         m_resizePointTopRight = new ResizePoint(new Point(fLineWidth + pointResizeTopLeft.X, pointResizeTopLeft.Y));
         m_resizePointBottomLeft = new ResizePoint(new Point(pointResizeTopLeft.X, c_fDefaultHeight + pointResizeTopLeft.Y));
         m_resizePointBottomRight = new ResizePoint(new Point(fLineWidth + pointResizeTopLeft.X, c_fDefaultHeight + pointResizeTopLeft.Y));

         // Goalposts get a single attachment point and make it active at once; boxes and brackets
         // get corner and edge-midpoint points, but none on the open side of a bracket.
         if (bGoalpost)
         {
            m_attachmentGoalpost = new AttachmentPoint();
            m_attachmentActive = m_attachmentGoalpost;
         }
         else
         {
            m_attachmentTopLeft = new AttachmentPoint();
            m_attachmentTopRight = new AttachmentPoint();
            m_attachmentBottomLeft = new AttachmentPoint();
            m_attachmentBottomRight = new AttachmentPoint();
            m_attachmentTop = new AttachmentPoint();
            m_attachmentBottom = new AttachmentPoint();

            if (m_mode != RectangleShapeMode.RightBracket) m_attachmentLeft = new AttachmentPoint();
            if (m_mode != RectangleShapeMode.LeftBracket) m_attachmentRight = new AttachmentPoint();
         }

         // Listed only after all attachment fields are set, because EnumerateAttachmentPoints
         // skips null ones.
         m_listAttchmentPoints = EnumerateAttachmentPoints().ToList().AsReadOnly();

         // UpdateParts reads the midpoints, so they are computed first.
         ResetMiddlePoints();
         UpdateParts();
      }

      /// <summary>
      /// Midpoint of the top edge and of the left edge from the current corners. Example: a default
      /// box gives (33.5, 33.5).
      /// </summary>
      private void ResetMiddlePoints()
      {
         m_fMiddleX = (m_resizePointTopRight.CurrentLocation.X - m_resizePointTopLeft.CurrentLocation.X) / 2 + m_resizePointTopLeft.CurrentLocation.X;
         m_fMiddleY = (m_resizePointBottomLeft.CurrentLocation.Y - m_resizePointTopLeft.CurrentLocation.Y) / 2 + m_resizePointTopLeft.CurrentLocation.Y;
      }

      /// <summary>
      /// Goalpost modes use mirrored moves and ignore fixed sides and Shift; bEnd marks the corners
      /// at the free end of the legs or arms, which are the bottom corners of a top goalpost and
      /// the corners away from the post for side goalposts. Boxes and brackets use the standard
      /// move.
      /// </summary>
      private Vector MoveCorner(Vector offset, ResizePoint ptCorner, ResizePoint ptOtherX, ResizePoint ptOtherY,
         ResizePoint ptOppositeCorner, bool bFixedX, bool bFixedY, bool bForceAspectRatio)
      {
         switch (m_mode)
         {
            case RectangleShapeMode.TopGoalpost:
               return GoalpostMoveCornerMirrorVertically(offset, ptCorner, ptOtherX, ptOtherY, ptOppositeCorner, ptCorner == m_resizePointBottomLeft || ptCorner == m_resizePointBottomRight);

            case RectangleShapeMode.LeftGoalpost:
               return MoveCornerMirrorHorizontally(offset, ptCorner, ptOtherX, ptOtherY, ptOppositeCorner, ptCorner == m_resizePointTopRight || ptCorner == m_resizePointBottomRight);

            case RectangleShapeMode.RightGoalpost:
               return MoveCornerMirrorHorizontally(offset, ptCorner, ptOtherX, ptOtherY, ptOppositeCorner, ptCorner == m_resizePointTopLeft || ptCorner == m_resizePointBottomLeft);
            
            default:
               return StandardMoveCorner(offset, ptCorner, ptOtherX, ptOtherY, bFixedX, bFixedY, bForceAspectRatio);
         }
      }

      /// <summary>
      /// Recreates every line part from the current corners and moves the attachment points to
      /// match. Sides are omitted on the open side of a bracket or side goalpost and at the bottom
      /// of a top goalpost. Edge-midpoint attachments use the stored midpoints, not the corners, so
      /// they only track the shape when ResetMiddlePoints ran beforehand.
      /// </summary>
      private void UpdateParts()
      {
         m_partTop = new LinePart(PartPurpose.Content, m_resizePointTopLeft.CurrentLocation, m_resizePointTopRight.CurrentLocation);
         if (m_attachmentGoalpost != null)
            m_partGoalpostLine = new LinePart(PartPurpose.Content, new Point(), GetGoalpostEnd());

         if (m_mode != RectangleShapeMode.RightBracket && m_mode != RectangleShapeMode.RightGoalpost)
            m_partLeft = new LinePart(PartPurpose.Content, m_resizePointBottomLeft.CurrentLocation, m_resizePointTopLeft.CurrentLocation);

         if (m_mode != RectangleShapeMode.LeftBracket && m_mode != RectangleShapeMode.LeftGoalpost)
            m_partRight = new LinePart(PartPurpose.Content, m_resizePointTopRight.CurrentLocation, m_resizePointBottomRight.CurrentLocation);

         if (m_mode != RectangleShapeMode.TopGoalpost)
            m_partBottom = new LinePart(PartPurpose.Content, m_resizePointBottomLeft.CurrentLocation, m_resizePointBottomRight.CurrentLocation);

         if (m_attachmentGoalpost != null)
         {
            m_partGoalpostLine = new LinePart(PartPurpose.Content, new Point(), GetGoalpostEnd());
         }
         else
         {
            m_attachmentTop.SetPoint(new Point(m_fMiddleX, m_resizePointTopLeft.CurrentLocation.Y));
            m_attachmentTopLeft.SetPoint(m_resizePointTopLeft.CurrentLocation);
            m_attachmentTopRight.SetPoint(m_resizePointTopRight.CurrentLocation);
            m_attachmentBottomLeft.SetPoint(m_resizePointBottomLeft.CurrentLocation);
            m_attachmentBottomRight.SetPoint(m_resizePointBottomRight.CurrentLocation);

            if (m_mode != RectangleShapeMode.RightBracket)
               m_attachmentLeft.SetPoint(new Point(m_resizePointTopLeft.CurrentLocation.X, m_fMiddleY));

            if (m_mode != RectangleShapeMode.LeftBracket)
               m_attachmentRight.SetPoint(new Point(m_resizePointTopRight.CurrentLocation.X, m_fMiddleY));

            if (m_mode != RectangleShapeMode.TopGoalpost)
               m_attachmentBottom.SetPoint(new Point(m_fMiddleX, m_resizePointBottomLeft.CurrentLocation.Y));
         }
      }

      /// <summary>
      /// The goalpost line starts at the origin; its end lies straight below on the top edge for a
      /// top goalpost, or straight across on the stem at Y 0 for side goalposts. Other modes throw.
      /// </summary>
      private Point GetGoalpostEnd()
      {
         switch (m_mode)
         {
            case RectangleShapeMode.TopGoalpost:
               return new Point(0, m_resizePointTopLeft.CurrentLocation.Y);
            case RectangleShapeMode.LeftGoalpost:
               var pointTopLeft = m_resizePointTopLeft.CurrentLocation;
               return new Point(pointTopLeft.X, 0);
            case RectangleShapeMode.RightGoalpost:
               return new Point(m_resizePointTopRight.CurrentLocation.X, 0);
            default:
               throw new InvalidOperationException();
         }
      }

      /// <summary>
      /// Moves one corner by the offset while keeping it at least 10 units on its own side of a
      /// limit. The limit is normally the other corner's coordinate, or the stored midpoint when
      /// SideKindUtility reports the fixed sides as horizontal or vertical. Example: a top-left at
      /// X 0 with the top-right at 67, dragged by +100, ends at X 57. After the optional 45-degree
      /// constraint around the opposite corner, the row neighbour takes the actual Y change and the
      /// column neighbour the actual X change.
      /// </summary>
      private Vector StandardMoveCorner(Vector offset, ResizePoint ptCorner, ResizePoint ptOtherX, ResizePoint ptOtherY, bool bFixedX, bool bFixedY, bool bForceAspectRatio)
      {
         double fCornerX = ptCorner.CurrentLocation.X;
         double fMinDistanceToSegment = 10.0;

         if (!bFixedX)
         {
            fCornerX += offset.X;

            double fLimitX = !SideKindUtility.IsHorizontal(m_fixedSides) ? ptOtherX.CurrentLocation.X : m_fMiddleX;

            if (ptCorner.CurrentLocation.X > fLimitX)
               fCornerX = Math.Max(fLimitX + fMinDistanceToSegment, fCornerX);
            else
               fCornerX = Math.Min(fLimitX - fMinDistanceToSegment, fCornerX);
         }

         double fCornerY = ptCorner.CurrentLocation.Y;

         if (!bFixedY)
         {
            fCornerY += offset.Y;

            double fLimitY = !SideKindUtility.IsVertical(m_fixedSides) ? ptOtherY.CurrentLocation.Y : m_fMiddleY;

            if (ptCorner.CurrentLocation.Y > fLimitY)
               fCornerY = Math.Max(fLimitY + fMinDistanceToSegment, fCornerY);
            else
               fCornerY = Math.Min(fLimitY - fMinDistanceToSegment, fCornerY);
         }

         Point ptMovedCorner = new Point(fCornerX, fCornerY);
         if (bForceAspectRatio)
            ptMovedCorner = DiagramShapeUtility.ConstrainTo45Degrees(ptMovedCorner, new Point(ptOtherX.CurrentLocation.X, ptOtherY.CurrentLocation.Y));

         var vectActual = ptCorner.MoveTo(ptMovedCorner);
         ptOtherX.MoveTo(new Point(ptOtherX.CurrentLocation.X, ptOtherX.CurrentLocation.Y + vectActual.Y));
         ptOtherY.MoveTo(new Point(ptOtherY.CurrentLocation.X + vectActual.X, ptOtherY.CurrentLocation.Y));
         return vectActual;
      }

      /// <summary>
      /// Corner move for side goalposts, which are mirrored around Y 0. X keeps 20 units from the
      /// other column, and inner corners (bEnd false) also stay 20 units from the origin, so the
      /// goalpost line stays at least 20 long. Y stays at least 20 from the axis; the column
      /// neighbour and opposite corner take the mirrored Y. Example: a left goalpost's bottom-right
      /// (52, 33.5) dragged by (0,10) moves the bottom edge to 43.5 and the top edge to -43.5.
      /// </summary>
      private static Vector MoveCornerMirrorHorizontally(Vector offset, ResizePoint ptCorner, ResizePoint ptOtherX, ResizePoint ptOtherY, ResizePoint ptOppositeCorner, Boolean bEnd)
      {
         double fCornerX = ptCorner.CurrentLocation.X + offset.X;
         if (ptCorner.CurrentLocation.X > ptOtherX.CurrentLocation.X)
         {
            fCornerX = bEnd ? Math.Max(ptOtherX.CurrentLocation.X + 20, fCornerX) : fCornerX.Clamp(ptOtherX.CurrentLocation.X + 20, -20);
         }
         else
         {
            fCornerX = bEnd ? Math.Min(ptOtherX.CurrentLocation.X - 20, fCornerX) : fCornerX.Clamp(20, ptOtherX.CurrentLocation.X - 20);
         }

         double fCornerY = ptCorner.CurrentLocation.Y + offset.Y;
         if (ptCorner.CurrentLocation.Y > ptOtherY.CurrentLocation.Y)
         {
            fCornerY = Math.Max(20, fCornerY);
         }
         else
         {
            fCornerY = Math.Min(-20, fCornerY);
         }

         Vector vectActual = ptCorner.MoveTo(new Point(fCornerX, fCornerY));
         ptOtherX.MoveTo(new Point(ptOtherX.CurrentLocation.X, ptOtherX.CurrentLocation.Y + vectActual.Y));
         ptOtherY.MoveTo(new Point(ptOtherY.CurrentLocation.X + vectActual.X, -fCornerY));
         ptOppositeCorner.MoveTo(new Point(ptOppositeCorner.CurrentLocation.X, -fCornerY));
         return vectActual;
      }

      /// <summary>
      /// The same idea mirrored around X 0 for top goalposts: X stays at least 20 from the axis,
      /// and the row neighbour and opposite corner take the mirrored X. Y keeps 20 units from the
      /// other row, and the top corners are also held at least 20 below the origin so the post
      /// stays at least 20 long. The column neighbour follows the X change.
      /// </summary>
      private static Vector GoalpostMoveCornerMirrorVertically(Vector offset, ResizePoint ptCorner, ResizePoint ptOtherX, ResizePoint ptOtherY, ResizePoint ptOppositeCorner, Boolean bEnd)
      {
         double fCornerX = ptCorner.CurrentLocation.X + offset.X;
         if (ptCorner.CurrentLocation.X > 0)
         {
            fCornerX = Math.Max(20, fCornerX);
         }
         else
         {
            fCornerX = Math.Min(-20, fCornerX);
         }

         double fCornerY = ptCorner.CurrentLocation.Y + offset.Y;
         if (ptCorner.CurrentLocation.Y > ptOtherY.CurrentLocation.Y)
         {
            fCornerY = bEnd ? Math.Max(ptOtherY.CurrentLocation.Y + 20, fCornerY) : fCornerY.Clamp(-20, ptOtherY.CurrentLocation.Y + 20);
         }
         else
         {
            fCornerY = bEnd ? Math.Min(ptOtherY.CurrentLocation.Y - 20, fCornerY) : fCornerY.Clamp(20, ptOtherY.CurrentLocation.Y - 20);
         }
            
         Vector vectActual = ptCorner.MoveTo(new Point(fCornerX, fCornerY));
         ptOtherX.MoveTo(new Point(-fCornerX, ptOtherX.CurrentLocation.Y + vectActual.Y));
         ptOppositeCorner.MoveTo(new Point(-fCornerX, ptOppositeCorner.CurrentLocation.Y));
         ptOtherY.MoveTo(new Point(ptOtherY.CurrentLocation.X + vectActual.X, ptOtherY.CurrentLocation.Y));
         return vectActual;
      }

      /// <summary>
      /// Fixed order: the corners clockwise from top-left, then the left, top, right and bottom
      /// midpoints, then the goalpost point. Null fields are skipped, so goalpost shapes list one
      /// point, brackets seven and boxes eight.
      /// </summary>
      private IEnumerable<AttachmentPoint> EnumerateAttachmentPoints()
      {
         if (m_attachmentTopLeft != null)
            yield return m_attachmentTopLeft;

         if (m_attachmentTopRight != null)
            yield return m_attachmentTopRight;

         if (m_attachmentBottomRight != null)
            yield return m_attachmentBottomRight;

         if (m_attachmentBottomLeft != null)
            yield return m_attachmentBottomLeft;

         if (m_attachmentLeft != null)
            yield return m_attachmentLeft;

         if (m_attachmentTop != null)
            yield return m_attachmentTop;

         if (m_attachmentRight != null)
            yield return m_attachmentRight;

         if (m_attachmentBottom != null)
            yield return m_attachmentBottom;

         if (m_attachmentGoalpost != null)
            yield return m_attachmentGoalpost;
      }
   }
}
