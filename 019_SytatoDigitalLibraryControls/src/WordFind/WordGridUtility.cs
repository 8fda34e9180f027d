using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Sytato.DigitalLibrary.Documents.WordFind;

namespace Sytato.DigitalLibrary.Controls.WordFind
{
    /// <summary>
    /// A static utility class with methods for the functionality needed by both of the grids.
    /// </summary>
    public static class WordGridUtility
    {
        /// <summary>
        /// Rebuilds one rounded bar per word, running from the centre of the first letter's cell to
        /// the centre of the last. Any earlier entries are cleared first.
        /// </summary>
        public static void CalculateRectangles(Dictionary<Word, Rectangle> dictWordRectangles, List<Word> listWords, double fCellWidth, double fCellHeight)
        {
            dictWordRectangles.Clear();

            foreach (Word matchInfo in listWords)
            {
                // The startPoint's x value is the ColumnStart * (button's width) + button's width / 2
                // and startPoint's y value is the RowStart * (button's height) + button's height / 2
                Point startPoint = GridLocationToPoint(matchInfo.RowStart, matchInfo.ColumnStart, fCellWidth, fCellHeight);

                // Use the same procedure for the endPoint.
                Point endPoint = GridLocationToPoint(matchInfo.RowEnd, matchInfo.ColumnEnd, fCellWidth, fCellHeight);
                Vector width = endPoint - startPoint;

                // Bar thickness is a third of width plus height. For 24 by 24 cells that is 16, so
                // the radius is 8 and each end is a half circle. Adding 16 to the length lets each
                // end reach 8 past the letter centres.
                double fHeightWidthAverage = (fCellWidth + fCellHeight) / 3;

                dictWordRectangles.Add(matchInfo,
                    new Rectangle()
                    {
                        IsHitTestVisible = false,
                        Height = fHeightWidthAverage,
                        RadiusX = fHeightWidthAverage / 2,
                        RadiusY = fHeightWidthAverage / 2,
                        Width = width.Length + fHeightWidthAverage
                    });

                // Some times the width returns NaN for some reason... so use a zero in that case.
                if (double.IsNaN(dictWordRectangles[matchInfo].Width))
                {
                    dictWordRectangles[matchInfo].Width = 0;
                }

                // Calculate the angle.
                const double RADIANS_TO_DEGREES = 180 / System.Math.PI;
                // Atan returns -90 to 90 degrees and cannot tell leftward from rightward, so
                // leftward words are corrected below. A vertical word divides by zero X, which
                // gives plus or minus infinity and so 90 or -90.
                matchInfo.Angle = System.Math.Atan(width.Y / width.X) * RADIANS_TO_DEGREES;

                // If the the word is backwards then we need to flip the angle.
                if (matchInfo.ColumnEnd < matchInfo.ColumnStart)
                {
                    // Screen Y grows downward. A word going up and to the left has Y and X both
                    // negative: the ratio is positive, Atan gives 45, and the flip makes 225.
                    matchInfo.Angle += 180.0;
                }

                // Fix the angle so it doesn't read negative angles.
                // This works only if the angle is basically vertical.
                if (matchInfo.Angle < 0.0)
                {
                    // Brings the angle into 0 to 360. Up and to the right gives -45, which becomes
                    // 315, and straight up gives -90, which becomes 270.
                    matchInfo.Angle += 360.0;
                }

                // Places the centre of the bar's left rounded end on the start cell's centre. The
                // rotation uses that same local point, so the bar pivots about the first letter.
                Canvas.SetTop(dictWordRectangles[matchInfo], startPoint.Y - dictWordRectangles[matchInfo].RadiusY);
                Canvas.SetLeft(dictWordRectangles[matchInfo], startPoint.X - dictWordRectangles[matchInfo].RadiusX);

                dictWordRectangles[matchInfo].RenderTransform = new RotateTransform(matchInfo.Angle,
                                                                                    dictWordRectangles[matchInfo].RadiusX,
                                                                                    dictWordRectangles[matchInfo].RadiusY);
            }
        }

        /// <summary>
        /// A static utility method that converts a row and column into a point on the control. 
        /// </summary>
        /// <param name="nRow">The number of the row.</param>
        /// <param name="nColumn">The number of the column.</param>
        /// <param name="fCellWidth">The width of the cell.</param>
        /// <param name="fCellHeight">The height of the cell.</param>
        /// <returns>The Point of the center of the cell.</returns>
        public static Point GridLocationToPoint(int nRow, int nColumn, double fCellWidth, double fCellHeight)
        {
            // Centre of the cell. With 24-pixel cells, row 2 and column 3 give (84, 60).
            return new Point(nColumn * fCellWidth + fCellWidth / 2,
                                nRow * fCellHeight + fCellHeight / 2);
        }

    }
}
