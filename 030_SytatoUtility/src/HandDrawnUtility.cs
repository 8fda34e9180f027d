/*
 * Builds hand-drawn looking figures as BezierFigureData: a line, a rounded rectangle, a full
 * ellipse and a half ellipse. Each figure is a chain of segments, and each segment carries two
 * control points and an end point. Corner and arc geometry is laid out in a unit square or
 * relative to the given size, then scaled and jittered through ScaleAndRandomize and
 * GenerateRandomness, which draw from one Random in sequence. Every public builder has a seed
 * overload that creates a new Random and delegates, so a seed with identical arguments reproduces
 * the figure. Because the draws are sequential, reordering initializers or calls changes which
 * jitter lands on which coordinate for a given seed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Sytato.Utility
{
	[ObjectiveCVisible]
	public static class HandDrawnUtility
	{
		/// <summary>
		/// Unit-square fractions for arc points; c_fNear and c_fFar are mirror images (0.225 +
		/// 0.775 = 1), so opposite corners use the same pair of values.
		/// </summary>
		private const double c_fNear = 0.225;
		private const double c_fFar = 0.775;
		private const double c_fMiddle = 0.5;
		/// <summary>
		/// The 0 and 1 edges passed to ScaleAndRandomize: scaling 0 gives pure jitter around the
		/// near edge, and scaling 1 gives jitter around the full width or height.
		/// </summary>
		private const int c_fEnd = 1;
		private const int c_fStart = 0;

		/// <summary>
		/// A position in unit coordinates; CreateDataForArc multiplies X by the width and Y by the
		/// height.
		/// </summary>
		private struct Point
		{
			public double X;
			public double Y;
		}

		/// <summary>
		/// Four unit-square points describing one quarter of an ellipse, as filled in by the
		/// Get...ArcPoints methods.
		/// </summary>
		private struct ArcPoints
		{
			public Point Point1;
			public Point Point2;
			public Point Point3;
			public Point Point4;

         /// <summary>
         /// Yields four points in an order that depends on direction; CreateDataForArc reads only
         /// the first three, as control point 1, control point 2 and end point.
         /// </summary>
         public IEnumerable<Point> GetPoints(bool bClockwise)
         {
            yield return Point1;
            if (bClockwise)
            {
               yield return Point2;
               yield return Point3;
               yield return Point4;
            }
            else 
            {
               // Counterclockwise order is Point1, Point3, Point2, Point1, so the segment's second
               // control point is Point3 and it ends at Point2.
               yield return Point3;
               yield return Point2;
               yield return Point1;
            }
         }
		}

		/// <summary>
		/// A single segment whose two control points coincide at a jittered midpoint and whose end
		/// is exactly (fDistanceX, fDistanceY). For example, a distance of (100, 40) with zero
		/// randomness gives controls at (50, 20) and an end at (100, 40).
		/// </summary>
		public static BezierFigureData CreateLineData(double fDistanceX, double fDistanceY, Random random, double fRandomness, bool bIsStroked)
		{
		    // X and Y get independent draws, X first, so the midpoint can drift off the straight
		    // line by up to fRandomness on each axis.
		    double fHalfX = fDistanceX / 2.0 + GenerateRandomness(random, fRandomness);
		    double fHalfY = fDistanceY / 2.0 + GenerateRandomness(random, fRandomness);
			
			return new BezierFigureData
			{
				Segments = ListUtility.CreateReadOnlyCollection(
							new BezierSegmentData
							{
								X1 = fHalfX,
								Y1 = fHalfY,
								X2 = fHalfX,
								Y2 = fHalfY,
								X3 = fDistanceX,
								Y3 = fDistanceY,
								IsStroked = bIsStroked,
							}
						)
			};
		}

		/// <summary>
		/// A fresh Random from the seed makes the result repeatable for the same seed and
		/// arguments.
		/// </summary>
		public static BezierFigureData CreateLineData(double fDistanceX, double fDistanceY, int nRandomSeed, double fRandomness, bool bIsStroked)
		{
			Random random = new Random(nRandomSeed);
			
			return CreateLineData(fDistanceX, fDistanceY, random, fRandomness, bIsStroked);
		}

		/// <summary>
		/// Generates a rounded rectangle.
		/// </summary>
        public static BezierFigureData CreateRectangleData(double fWidth, double fHeight, Random random, double fRandomness,
				        double fCornerRadiusXTopLeft, double fCornerRadiusXTopRight, double fCornerRadiusXBottomRight, double fCornerRadiusXBottomLeft,
				        double fCornerRadiusYTopLeft, double fCornerRadiusYTopRight, double fCornerRadiusYBottomRight, double fCornerRadiusYBottomLeft,
				        double fBorderThicknessLeft, double fBorderThicknessTop, double fBorderThicknessRight, double fBorderThicknessBottom)
		{
			// Randomness is only added here, since NextDouble is non-negative, and each radius is
			// capped at half the side. For example, width 100 with radius 60 gives min(50, 60) =
			// 50. Draw order is TL, TR, BL, BR for X and then the same for Y, which differs from
			// the parameter order.
			double fCornerRadiusXTopLeftFinal = Math.Min(fWidth / 2.0, fCornerRadiusXTopLeft + random.NextDouble() * fRandomness);
			double fCornerRadiusXTopRightFinal = Math.Min(fWidth / 2.0, fCornerRadiusXTopRight + random.NextDouble() * fRandomness);
			double fCornerRadiusXBottomLeftFinal = Math.Min(fWidth / 2.0, fCornerRadiusXBottomLeft + random.NextDouble() * fRandomness);
			double fCornerRadiusXBottomRightFinal = Math.Min(fWidth / 2.0, fCornerRadiusXBottomRight + random.NextDouble() * fRandomness);

			double fCornerRadiusYTopLeftFinal = Math.Min(fHeight / 2.0, fCornerRadiusYTopLeft + random.NextDouble() * fRandomness);
			double fCornerRadiusYTopRightFinal = Math.Min(fHeight / 2.0, fCornerRadiusYTopRight + random.NextDouble() * fRandomness);
			double fCornerRadiusYBottomLeftFinal = Math.Min(fHeight / 2.0, fCornerRadiusYBottomLeft + random.NextDouble() * fRandomness);
			double fCornerRadiusYBottomRightFinal = Math.Min(fHeight / 2.0, fCornerRadiusYBottomRight + random.NextDouble() * fRandomness);

			// The path starts at (0, top-left Y radius) and runs clockwise through eight segments,
			// alternating corner and edge, closing back at the start point. Corner controls sit at
			// half the radius along each side. Edge controls sit at the side's midpoint, with only
			// the perpendicular coordinate jittered. A corner is stroked only when both adjoining
			// borders have thickness above zero, and an edge only when its own border does.
			return new BezierFigureData
				{
					StartX = 0,
                 StartY = fCornerRadiusYTopLeftFinal,
					IsClosed = true,
					Segments = ListUtility.CreateReadOnlyCollection(

                        new BezierSegmentData
                        {
                            X1 = 0,
                            Y1 = fCornerRadiusYTopLeftFinal / 2.0,
                            X2 = fCornerRadiusXTopLeftFinal / 2.0,
                            Y2 = 0,
                            X3 = fCornerRadiusXTopLeftFinal,
                            Y3 = 0,
                            IsStroked = fBorderThicknessTop > 0.0 && fBorderThicknessLeft > 0.0,                          
                        },
                        new BezierSegmentData
                        {
                            X1 = fWidth / 2.0,
                            Y1 = ScaleAndRandomize(c_fStart, random, fRandomness, fHeight),
                            X2 = fWidth / 2.0,
                            Y2 = ScaleAndRandomize(c_fStart, random, fRandomness, fHeight),
                            X3 = fWidth - fCornerRadiusXTopRightFinal,
                            Y3 = 0,
                            IsStroked = fBorderThicknessTop > 0.0,                        
                        },
                        new BezierSegmentData
                        {
                            X1 = fWidth - fCornerRadiusXTopRightFinal / 2.0,
                            Y1 = 0,
                            X2 = fWidth,
                            Y2 = fCornerRadiusYTopRightFinal / 2.0,
                            X3 = fWidth,
                            Y3 = fCornerRadiusYTopRightFinal,
                            IsStroked = fBorderThicknessTop > 0.0 && fBorderThicknessRight > 0.0,                         
                        },
                        new BezierSegmentData
                        {
                            X1 = ScaleAndRandomize(c_fEnd, random, fRandomness, fWidth),
                            Y1 = fHeight / 2.0,
                            X2 = ScaleAndRandomize(c_fEnd, random, fRandomness, fWidth),
                            Y2 = fHeight / 2.0,
                            X3 = fWidth,
                            Y3 = fHeight - fCornerRadiusYBottomRightFinal,
                            IsStroked = fBorderThicknessRight > 0.0,                        
                        },
                        new BezierSegmentData
                        {
                            X1 = fWidth,
                            Y1 = fHeight - fCornerRadiusYBottomRightFinal / 2.0,
                            X2 = fWidth - fCornerRadiusXBottomRightFinal / 2.0,
                            Y2 = fHeight,
                            X3 = fWidth - fCornerRadiusXBottomRightFinal,
                            Y3 = fHeight,
                            IsStroked = fBorderThicknessBottom > 0.0 && fBorderThicknessRight > 0.0,                            
                        },
                        new BezierSegmentData
                        {
                            X1 = fWidth / 2.0,
                            Y1 = ScaleAndRandomize(c_fEnd, random, fRandomness, fHeight),
                            X2 = fWidth / 2.0,
                            Y2 = ScaleAndRandomize(c_fEnd, random, fRandomness, fHeight),
                            X3 = fCornerRadiusXBottomLeftFinal,
                            Y3 = fHeight,
                            IsStroked = fBorderThicknessBottom > 0.0,                      
                        },
                        new BezierSegmentData
                        {
                            X1 = fCornerRadiusXBottomLeftFinal / 2.0,
                            Y1 = fHeight,
                            X2 = 0,
                            Y2 = fHeight - fCornerRadiusYBottomLeftFinal / 2.0,
                            X3 = 0,
                            Y3 = fHeight - fCornerRadiusYBottomLeftFinal,
                            IsStroked = fBorderThicknessBottom > 0.0 && fBorderThicknessLeft > 0.0,                          
                        },
                        new BezierSegmentData
                        {
                            X1 = ScaleAndRandomize(c_fStart, random, fRandomness, fWidth),
                            Y1 = fHeight / 2.0,
                            X2 = ScaleAndRandomize(c_fStart, random, fRandomness, fWidth),
                            Y2 = fHeight / 2.0,
                            X3 = 0,
                            Y3 = fCornerRadiusYTopLeftFinal,
                            IsStroked = fBorderThicknessLeft > 0.0,                            
                        })                                        
			};
		}

		/// <summary>
		/// Seeds a new Random and passes every radius and border unchanged, in the same parameter
		/// order.
		/// </summary>
		public static BezierFigureData CreateRectangleData(double fWidth, double fHeight, int nRandomSeed, double fRandomness, 
					double fCornerRadiusXTopLeft, double fCornerRadiusXTopRight, double fCornerRadiusXBottomRight, double fCornerRadiusXBottomLeft,
                    double fCornerRadiusYTopLeft, double fCornerRadiusYTopRight, double fCornerRadiusYBottomRight, double fCornerRadiusYBottomLeft,
                    double fBorderThicknessLeft, double fBorderThicknessTop, double fBorderThicknessRight, double fBorderThicknessBottom)
		{
			Random random = new Random(nRandomSeed);
			return CreateRectangleData(fWidth, fHeight, random, fRandomness,
				fCornerRadiusXTopLeft, fCornerRadiusXTopRight, fCornerRadiusXBottomRight, fCornerRadiusXBottomLeft,
                fCornerRadiusYTopLeft, fCornerRadiusYTopRight, fCornerRadiusYBottomRight, fCornerRadiusYBottomLeft,
                fBorderThicknessLeft, fBorderThicknessTop, fBorderThicknessRight, fBorderThicknessBottom);
		}

		/// <summary>
		/// Each quarter runs from one side midpoint toward the adjacent one, with c_fNear or c_fFar
		/// as the intermediate points.
		/// </summary>
		private static ArcPoints GetTopRightArcPoints()
		{
            return new ArcPoints{
                Point1 = new Point{ X = c_fMiddle, Y = 0.0},
                Point2 = new Point { X = c_fFar, Y = 0.0 },
                Point3 = new Point { X = 1.0, Y = c_fNear },
                Point4 = new Point { X = 1.0, Y = c_fMiddle }
            };
        }

		private static ArcPoints GetTopLeftArcPoints()
		{
            return new ArcPoints {
                Point1 = new Point{X = 0.0, Y = c_fMiddle},
                Point2 = new Point{X = 0.0, Y = c_fNear},
                Point3 = new Point{X = c_fNear, Y = 0.0},
                Point4 = new Point{X = c_fMiddle, Y = 0.0}
            };
		}

		private static ArcPoints GetBottomLeftArcPoints()
		{
            return new ArcPoints
            {
                Point1 = new Point { X = c_fMiddle, Y = 1.0 },
                Point2 = new Point { X = c_fNear, Y = 1.0 },
                Point3 = new Point { X = 0.0, Y = c_fFar },
                Point4 = new Point { X = 0.0, Y = c_fMiddle },
            };
		}

		private static ArcPoints GetBottomRightArcPoints()
		{
            return new ArcPoints {
                Point1 = new Point{X = 1.0, Y = c_fMiddle},
                Point2 = new Point{X = 1.0, Y = c_fFar},
                Point3 = new Point{X = c_fFar, Y = 1.0},
                Point4 = new Point{X = c_fMiddle, Y = 1.0}
            };
		}

		/// <summary>
		/// Scales each chosen unit point by the width or height and adds independent jitter to
		/// every coordinate, drawing in X1, Y1, X2, Y2, X3, Y3 order. The segment is always stroked
		/// and marked as a smooth join.
		/// </summary>
		private static BezierSegmentData CreateDataForArc(ArcPoints points, double fWidth, double fHeight, 
					bool bIsClockwise, Random random, double fRandomness)
		{
            // ToList materializes the iterator so that indices 0 to 2 can be read directly.
            var ptList = points.GetPoints(bIsClockwise).ToList();
            return new BezierSegmentData
                {
                    X1 = ScaleAndRandomize(ptList[0].X, random, fRandomness, fWidth),
                    Y1 = ScaleAndRandomize(ptList[0].Y, random, fRandomness, fHeight),
                    X2 = ScaleAndRandomize(ptList[1].X, random, fRandomness, fWidth),
                    Y2 = ScaleAndRandomize(ptList[1].Y, random, fRandomness, fHeight),
                    X3 = ScaleAndRandomize(ptList[2].X, random, fRandomness, fWidth),
                    Y3 = ScaleAndRandomize(ptList[2].Y, random, fRandomness, fHeight),
                    IsStroked = true,
                    IsSmoothJoin = true,
                };
		}

        /// <summary>
        /// Four clockwise quarters (top-left, top-right, bottom-right, bottom-left) are built in
        /// that order, sharing one Random, so each later arc's jitter depends on the draws before
        /// it.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Future feature?")]
        public static BezierFigureData CreateEllipseData(double fWidth, double fHeight, Random random, double fRandomness, bool bIsStroked)
		{
			ReadOnlyCollection<BezierSegmentData> bezierSegments = ListUtility.CreateReadOnlyCollection(
                                CreateDataForArc(GetTopLeftArcPoints(), fWidth, fHeight, true, random, fRandomness),
                                CreateDataForArc(GetTopRightArcPoints(), fWidth, fHeight, true, random, fRandomness),
                                CreateDataForArc(GetBottomRightArcPoints(), fWidth, fHeight, true, random, fRandomness),
                                CreateDataForArc(GetBottomLeftArcPoints(), fWidth, fHeight, true, random, fRandomness)
                            );

			// The figure starts where the last segment ends, so the closed outline meets itself at
			// the jittered end of the bottom-left arc.
			return new BezierFigureData
                {
                    StartX = bezierSegments[3].X3,
                    StartY = bezierSegments[3].Y3,
                    IsClosed = true,
                    Segments = bezierSegments,
                };
		}

        /// <summary>
        /// Creates a new Random from the seed and forwards the call unchanged.
        /// </summary>
        public static BezierFigureData CreateEllipseData(double fWidth, double fHeight, int nRandomSeed, double fRandomness, bool bIsStroked)
        {
            return CreateEllipseData(fWidth, fHeight, new Random(nRandomSeed), fRandomness, bIsStroked);
        }

		/// <summary>
		/// Builds two arcs in unit-square layout, shifts them so that the start point sits on the
		/// ellipse's midline, and then pins the final end point. The result is open and unfilled.
		/// </summary>
		public static BezierFigureData CreateHalfEllipseData(bool bIsHorizontal, double fStartX, double fStartY, double fWidth, double fHeight, 
					bool bIsClockwise, Random random, double fRandomness)
		{
			List<BezierSegmentData> bezierSegments = new List<BezierSegmentData>();
			double fOffsetX = 0.0;
			double fOffsetY = 0.0;
			double fFinalWidth = 0.0;
			double fFinalHeight = 0.0;

			// Horizontal uses the top arcs when clockwise and the bottom arcs otherwise, lifting Y
			// by half the height. Vertical uses the right or left arcs and shifts X by half the
			// width.
			if (bIsHorizontal)
			{
				fOffsetY = -fHeight / 2.0;
				fFinalWidth = fWidth;
				if (bIsClockwise)
				{
					bezierSegments.Add(
                        CreateDataForArc(GetTopLeftArcPoints(), fWidth, fHeight, true, random, fRandomness)
					);
					bezierSegments.Add(
                        CreateDataForArc(GetTopRightArcPoints(), fWidth, fHeight, true, random, fRandomness)
					);
				}
				else
				{
					bezierSegments.Add(
                        CreateDataForArc(GetBottomLeftArcPoints(), fWidth, fHeight, false, random, fRandomness)
					);
					bezierSegments.Add(
                        CreateDataForArc(GetBottomRightArcPoints(), fWidth, fHeight, false, random, fRandomness)
					);
				}
			}
			else
			{
				fOffsetX = -fWidth / 2.0;
				fFinalHeight = fHeight;
				if (bIsClockwise)
				{
					bezierSegments.Add(
                        CreateDataForArc(GetTopRightArcPoints(), fWidth, fHeight, true, random, fRandomness)
					);
                    bezierSegments.Add(
						CreateDataForArc(GetBottomRightArcPoints(), fWidth, fHeight, true, random, fRandomness)
					);
				}
				else
				{
					bezierSegments.Add(
						CreateDataForArc(GetTopLeftArcPoints(), fWidth, fHeight, false, random, fRandomness)
					);
					bezierSegments.Add(
						CreateDataForArc(GetBottomLeftArcPoints(), fWidth, fHeight, false, random, fRandomness)
					);
				}
			}

			// The total shift combines the half-size offset with the start point. For example,
			// horizontal with start (10, 20) and height 40 moves Y by 20 - 20 = 0, so unit Y 0.5
			// lands at 20.
			fOffsetX = fOffsetX + fStartX;
			fOffsetY = fOffsetY + fStartY;
			// Segments are changed in place through the loop variable and the list indexer, which
			// only compiles if BezierSegmentData is a class.
			foreach (BezierSegmentData data in bezierSegments)
			{
				data.X1 = data.X1 + fOffsetX;
				data.Y1 = data.Y1 + fOffsetY;
				data.X2 = data.X2 + fOffsetX;
				data.Y2 = data.Y2 + fOffsetY;
				data.X3 = data.X3 + fOffsetX;
				data.Y3 = data.Y3 + fOffsetY;
			}
			// Overwrites the jittered end so the half ellipse ends exactly at (start X + width,
			// start Y) when horizontal, or (start X, start Y + height) when vertical. The unused
			// dimension is 0.
			bezierSegments[1].X3 = fFinalWidth + fStartX;
			bezierSegments[1].Y3 = fFinalHeight + fStartY;

			return new BezierFigureData
			{
				IsFilled = false,
				Segments = bezierSegments.AsReadOnly(),
				StartX = fStartX,
				StartY = fStartY
			};
		}

		/// <summary>
		/// Returns fScale * fValue plus one jitter draw. For example, a value of 1 and a scale of
		/// 200 with zero randomness gives exactly 200.
		/// </summary>
		public static double ScaleAndRandomize(double fValue, Random random, double fRandomness, double fScale)
		{
			return fScale * fValue + GenerateRandomness(random, fRandomness);
		}

		/// <summary>
		/// A new Random per call means each seed gives one fixed jitter, with no sequence shared
		/// across calls.
		/// </summary>
		public static double ScaleAndRandomize(double fValue, int nRandomSeed, double fRandomness, double fScale)
		{
			Random random = new Random(nRandomSeed);
			return ScaleAndRandomize(fValue, random, fRandomness, fScale);
		}

		/// <summary>
		/// Consumes two draws per call: NextDouble for the magnitude first, then Next for the sign.
		/// The result lies strictly between -fRandomness and fRandomness.
		/// </summary>
		private static double GenerateRandomness(Random random, double fRandomness)
		{
			double fRandom = random.NextDouble();
			// Residues 0 and 2 make the value negative and only 1 keeps it positive, so jitter
			// leans negative. For example, a magnitude of 0.4 with fRandomness 10 gives -4 when
			// Next returns 9, and 4 when it returns 7.
			bool bNeg = (random.Next() % 3) != 1;
			return (bNeg ? fRandom * -1.0 : fRandom) * fRandomness;
		}
	}
}
