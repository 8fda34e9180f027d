/*
 * Matches single-stroke gestures. NormalizePoints brings a raw stroke to a common form: 64 evenly
 * spaced points, optionally rotated to a reference angle, scaled to a 250-unit box, and centred on
 * the origin. DistanceAtBestAngle compares two normalized strokes by golden-section search over
 * rotation angles. ComputeScore turns that distance into a 0-to-1 similarity, and
 * DollarGestureResult pairs the score with a gesture name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
namespace Sytato.Utility
{
    [ObjectiveCVisible]
    public sealed class DollarGestureResult
    {
        private readonly string m_strName;
        private readonly double m_fScore;
        public DollarGestureResult(string strName, double fScore)
        {
            m_strName = strName;
            m_fScore = fScore;
        }
        public string Name
        {
            get
            {
                return m_strName;
            }
        }
        public double Score
        {
            get
            {
                return m_fScore;
            }
        }
    }
    
    internal static class DollarGestureUtility
    {
        /// <summary>
        /// Order matters: resampling must come first so that the centroid and angle are computed
        /// over evenly spaced points, and translation comes last because ScaleTo scales around the
        /// origin and shifts the centroid.
        /// </summary>
        public static ReadOnlyCollection<MathPoint> NormalizePoints(ReadOnlyCollection<MathPoint> listRawPoints, bool bIsRotationInvariant)
        {
            ReadOnlyCollection<MathPoint> listPoints = Resample(listRawPoints, c_nDefaultNumberOfPoints);
            
            if (bIsRotationInvariant)
            {
                double fIndicativeAngle = IndicativeAngle(listPoints);
                listPoints = RotateBy(listPoints, -fIndicativeAngle);
            }
            
            listPoints = ScaleTo(listPoints, c_fDefaultBoundingBoxSideLength);
            
            return TranslateTo(listPoints, new MathPoint());
        }
        
        /// <summary>
        /// Golden-section search for the rotation of listFirst, about its own centroid, that gives
        /// the least mean point distance to listSecond. Each pass drops the worse end of the range
        /// and reuses one interior point, so only one new distance is computed per pass. For a
        /// range of -45 to 45 degrees, the first probes fall near -10.6 and +10.6 degrees. The
        /// search stops once the range is no wider than fThreshold and returns the smaller of the
        /// last two distances, not the angle.
        /// </summary>
        public static double DistanceAtBestAngle(ReadOnlyCollection<MathPoint> listFirst, ReadOnlyCollection<MathPoint> listSecond, double fAngleStart, double fAngleEnd, double fThreshold)
        {
            double fPhi1 = s_fGoldenRatio * fAngleStart + (1 - s_fGoldenRatio) * fAngleEnd;
            double fF1 = DistanceAtAngle(listFirst, listSecond, fPhi1);
            
            double fPhi2 = (1 - s_fGoldenRatio) * fAngleStart + s_fGoldenRatio * fAngleEnd;
            double fF2 = DistanceAtAngle(listFirst, listSecond, fPhi2);
            
            while (Math.Abs(fAngleEnd - fAngleStart) > fThreshold)
            {
                if (fF1 < fF2)
                {
                    fAngleEnd = fPhi2;
                    fPhi2 = fPhi1;
                    fF2 = fF1;
                    
                    fPhi1 = s_fGoldenRatio * fAngleStart + (1 - s_fGoldenRatio) * fAngleEnd;
                    fF1 = DistanceAtAngle(listFirst, listSecond, fPhi1);
                }
                else
                {
                    fAngleStart = fPhi1;
                    fPhi1 = fPhi2;
                    fF1 = fF2;
                    
                    fPhi2 = (1 - s_fGoldenRatio) * fAngleStart + s_fGoldenRatio * fAngleEnd;
                    fF2 = DistanceAtAngle(listFirst, listSecond, fPhi2);
                }
            }
            return Math.Min(fF1, fF2);
        }
        
        /// <summary>
        /// The distance is divided by half the diagonal of the 250 box, about 176.78. A distance of
        /// 0 scores 1 and about 88.39 scores 0.5. The score goes below zero if the distance exceeds
        /// half the diagonal.
        /// </summary>
        public static double ComputeScore(double fDistance)
        {
            return 1 - (fDistance / s_fHalfDefaultBoundingBoxDiagonal);
        }
        
        /// <summary>
        /// Walks the stroke and emits a point each time the accumulated length reaches one
        /// interval, which is the path length divided by (count - 1). For a path 63 units long and
        /// 64 points, that is one point per unit.
        /// </summary>
        private static ReadOnlyCollection<MathPoint> Resample(ReadOnlyCollection<MathPoint> listPointsToResample, int nEvenlySpacedPoints)
        {
            double fInterval = PathLength(listPointsToResample) / (nEvenlySpacedPoints - 1);
            double fDistance = 0;
            
            List<MathPoint> listPoints = listPointsToResample.ToList();
            List<MathPoint> listResampledPoints = new List<MathPoint> { listPoints[0] };
            
            for (int nIndex = 1; nIndex < listPoints.Count; ++nIndex)
            {
                MathPoint ptPoint = listPoints[nIndex];
                MathPoint ptPrevious = listPoints[nIndex - 1];
                double fDistanceBetweenPoints = MathUtility.CalculateEuclidianDistance(ptPrevious, ptPoint);
                if (fDistance + fDistanceBetweenPoints >= fInterval)
                {
                    double fXIntercept = ptPrevious.X + (fInterval - fDistance) / fDistanceBetweenPoints * (ptPoint.X - ptPrevious.X);
                    double fYIntercept = ptPrevious.Y + (fInterval - fDistance) / fDistanceBetweenPoints * (ptPoint.Y - ptPrevious.Y);
                    
                    MathPoint ptResampledPoint = new MathPoint(fXIntercept, fYIntercept);
                    listResampledPoints.Add(ptResampledPoint);
                    // The new point is inserted at the current index, so the next iteration
                    // measures from it; a single long segment can therefore yield several
                    // resampled points.
                    listPoints.Insert(nIndex, ptResampledPoint);
                    
                    fDistance = 0;
                }
                else
                {
                    fDistance += fDistanceBetweenPoints;
                }
            }
            
            // Floating-point rounding can leave the walk one point short; the stroke's last point
            // is then appended so the result reaches the requested count.
            if (listResampledPoints.Count == nEvenlySpacedPoints - 1)
            {
                listResampledPoints.Add(listPoints[listPoints.Count - 1]);
            }
            
            return listResampledPoints.AsReadOnly();
        }
        
        /// <summary>
        /// Angle from the first point to the centroid; NormalizePoints rotates by its negative so
        /// the centroid lies along the positive x axis from the first point.
        /// </summary>
        private static double IndicativeAngle(ReadOnlyCollection<MathPoint> listPoints)
        {
            MathPoint ptCentroid = Centroid(listPoints);
            MathPoint ptFirst = listPoints[0];
            return Math.Atan2(ptCentroid.Y - ptFirst.Y, ptCentroid.X - ptFirst.X);
        }
        
        /// <summary>
        /// Rotates every point about the list's own centroid, so the centroid stays where it was.
        /// </summary>
        private static ReadOnlyCollection<MathPoint> RotateBy(ReadOnlyCollection<MathPoint> listPoints, double fRadians)
        {
            MathPoint ptCentroid = Centroid(listPoints);
            
            double fCos = Math.Cos(fRadians);
            double fSin = Math.Sin(fRadians);
            
            List<MathPoint> listRotatedPoints = new List<MathPoint>();
            foreach (MathPoint ptPoint in listPoints)
            {
                double fRotationX = (ptPoint.X - ptCentroid.X) * fCos - (ptPoint.Y - ptCentroid.Y) * fSin + ptCentroid.X;
                double fRotationY = (ptPoint.X - ptCentroid.X) * fSin + (ptPoint.Y - ptCentroid.Y) * fCos + ptCentroid.Y;
                listRotatedPoints.Add(new MathPoint(fRotationX, fRotationY));
            }
            return listRotatedPoints.AsReadOnly();
        }
        
        private static ReadOnlyCollection<MathPoint> ScaleTo(ReadOnlyCollection<MathPoint> listPoints, double fBoundingBoxSideLength)
        {
            MathRect rectBoundingBox = PolylineUtility.ComputeBoundingBox(listPoints);
            // Fails only when both sides are zero, meaning every point is the same; a line with
            // one zero side passes and is handled by the one-dimensional case below.
            Verify.IsTrue(rectBoundingBox.Width != 0 || rectBoundingBox.Height != 0);
                    
            double fBoundingBoxMinimumLength = Math.Min(rectBoundingBox.Width, rectBoundingBox.Height);
            double fBoundingBoxMaximumLength = Math.Max(rectBoundingBox.Width, rectBoundingBox.Height);
            
            // A stroke counts as two-dimensional only if its shorter side is at least 1 unit and
            // at least 15% of the longer side. For example, 100 by 10 is one-dimensional, because
            // 10 is below 15, and is scaled uniformly by 250/100 so its shape is kept. 100 by 50
            // is two-dimensional and is stretched to 250 by 250, with x scaled by 2.5 and y by 5.
            bool bIsTwoDimensionalGesture = !(fBoundingBoxMinimumLength < c_fMinimum2DimensionLength
                                                || fBoundingBoxMinimumLength < (fBoundingBoxMaximumLength * c_fMinimum2DimensionRatio));
                                            
            double fBoundingBoxWidthForScaling;
            double fBoundingBoxHeightForScaling;
            if (bIsTwoDimensionalGesture)
            {
                fBoundingBoxWidthForScaling = rectBoundingBox.Width;
                fBoundingBoxHeightForScaling = rectBoundingBox.Height;
            }
            else
            {
                fBoundingBoxWidthForScaling = fBoundingBoxMaximumLength;
                fBoundingBoxHeightForScaling = fBoundingBoxMaximumLength;
            }
            List<MathPoint> listNewPoints = new List<MathPoint>();
            double fXScalingFactor = fBoundingBoxSideLength / fBoundingBoxWidthForScaling;
            double fYScalingFactor = fBoundingBoxSideLength / fBoundingBoxHeightForScaling;
            foreach (MathPoint ptPoint in listPoints)
            {
                // Coordinates are multiplied, not shifted, so the box's position scales too;
                // TranslateTo recentres the points afterwards.
                double fCalculatedX = ptPoint.X * fXScalingFactor;
                double fCalculatedY = ptPoint.Y * fYScalingFactor;
                listNewPoints.Add(new MathPoint(fCalculatedX, fCalculatedY));
            }
            return listNewPoints.AsReadOnly();
        }
        
        /// <summary>
        /// Shifts every point by the same offset so that the centroid lands on ptTranslateTo, which
        /// is the origin when called from NormalizePoints.
        /// </summary>
        private static ReadOnlyCollection<MathPoint> TranslateTo(ReadOnlyCollection<MathPoint> listPoints, MathPoint ptTranslateTo)
        {
            MathPoint ptCentroid = Centroid(listPoints);
            List<MathPoint> listNewPoints = new List<MathPoint>();
            foreach (MathPoint ptPoint in listPoints)
            {
                double fCalculatedX = ptPoint.X + ptTranslateTo.X - ptCentroid.X;
                double fCalculatedY = ptPoint.Y + ptTranslateTo.Y - ptCentroid.Y;
                listNewPoints.Add(new MathPoint(fCalculatedX, fCalculatedY));
            }
            return listNewPoints.AsReadOnly();
        }
        
        private static MathPoint Centroid(ReadOnlyCollection<MathPoint> listPoints)
        {
            double fSumXCoordinate = 0;
            double fSumYCoordinate = 0;
            foreach (MathPoint ptPoint in listPoints)
            {
                fSumXCoordinate += ptPoint.X;
                fSumYCoordinate += ptPoint.Y;
            }
            fSumXCoordinate /= listPoints.Count;
            fSumYCoordinate /= listPoints.Count;
            
            return new MathPoint(fSumXCoordinate, fSumYCoordinate);
        }
        
        private static double DistanceAtAngle(ReadOnlyCollection<MathPoint> listFirst, ReadOnlyCollection<MathPoint> listSecond, double fRadians)
        {
            ReadOnlyCollection<MathPoint> listNewPoints = RotateBy(listFirst, fRadians);
            return PathDistance(listNewPoints, listSecond);
        }
        
        /// <summary>
        /// Mean distance between points at the same index; it needs equal counts, which resampling
        /// both strokes to 64 points provides.
        /// </summary>
        private static double PathDistance(ReadOnlyCollection<MathPoint> listPointsFirst, ReadOnlyCollection<MathPoint> listPointsSecond)
        {
            Verify.IsTrue(listPointsFirst.Count == listPointsSecond.Count);
            
            double fDistance = 0;
            int nPointCount = listPointsFirst.Count;
            for (int nIndex = 0; nIndex < nPointCount; ++nIndex)
            {
                fDistance += MathUtility.CalculateEuclidianDistance(listPointsFirst[nIndex], listPointsSecond[nIndex]);
            }
            return fDistance / nPointCount;
        }
        
        private static double PathLength(ReadOnlyCollection<MathPoint> listPoints)
        {
            double fDistance = 0;
            int nPointCount = listPoints.Count;
            for (int nIndex = 1; nIndex < nPointCount; ++nIndex)
            {
                fDistance += MathUtility.CalculateEuclidianDistance(listPoints[nIndex - 1], listPoints[nIndex]);
            }
            return fDistance;
        }
        
        private const int c_nDefaultNumberOfPoints = 64;
        private const double c_fDefaultBoundingBoxSideLength = 250;
        
        private const double c_fMinimum2DimensionLength = 1.0;
        private const double c_fMinimum2DimensionRatio = 0.15;
        
        /// <summary>
        /// About 0.618. This is the fraction used to place the two interior probes in the
        /// golden-section search.
        /// </summary>
        private static readonly double s_fGoldenRatio = Math.Sqrt(5) / 2 - 0.5;
        
        private static readonly double s_fHalfDefaultBoundingBoxDiagonal = Math.Sqrt(2 * Math.Pow(c_fDefaultBoundingBoxSideLength, 2)) / 2;
    }
}
