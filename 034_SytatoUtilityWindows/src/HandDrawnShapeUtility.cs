using System;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Provides utility functions for generating hand-drawn shape data.
    /// This can be used to create bezier data that can then be turned into
    /// actual WPF geometric objects (e.g. via PathGeometry.ToPathGeometry()).
    /// </summary>
    public static class HandDrawnShapeUtility
    {
        #region static functions - Geometry
        /// <summary>
        /// Gets a hand drawn rounded rectangle with the same left and top corner radius as well as the same right and bottom corner radius.
        /// </summary>
        /// <param name="fWidth">The width of the rectangle.</param>
        /// <param name="fHeight">The height of the rectangle.</param>
        /// <param name="nSeed">The seed for psuedo random generation of the shape.</param>
        /// <param name="fRandomness">The amount of randomness of the shape.</param>
        /// <param name="fRadiusX">The horizontal radius.</param>
        /// <param name="fRadiusY">The vertical radius.</param>
        /// <returns>The hand drawn rounded rectangle.</returns>
        public static PathGeometry GetRectangleGeometry(double fWidth, double fHeight, int nSeed, double fRandomness, double fRadiusX, double fRadiusY)
        {
            // A single uniform value is applied to all four corners on each axis, and the border
            // is fixed at 1.
            return GetRectangleGeometry(fWidth, fHeight, nSeed, fRandomness, new CornerRadius(fRadiusX), new CornerRadius(fRadiusY), new Thickness(1.0));
        }

        /// <summary>
        /// Gets a hand drawn rounded rectangle with the same left and top corner radius as well as the same right and bottom corner radius.
        /// </summary>
        /// <param name="fWidth">The width of the rectangle.</param>
        /// <param name="fHeight">The height of the rectangle.</param>
        /// <param name="nSeed">The seed for psuedo random generation of the shape.</param>
        /// <param name="fRandomness">The amount of randomness of the shape.</param>
        /// <param name="fRadiusX">The horizontal radius.</param>
        /// <param name="fRadiusY">The vertical radius.</param>
        /// <returns>The hand drawn rounded rectangle.</returns>
        public static BezierFigureData GetRectangleFigureData(double fWidth, double fHeight, int nSeed, double fRandomness, double fRadiusX, double fRadiusY)
        {
            return GetRectangleFigureData(fWidth, fHeight, nSeed, fRandomness, new CornerRadius(fRadiusX), new CornerRadius(fRadiusY), new Thickness(1.0));
        }
        #endregion
        #region private functions - Geometry
        /// <summary>
        /// Gets a hand drawn corner rounded rectangle.
        /// </summary>
        /// <param name="fWidth">The width of the rectangle.</param>
        /// <param name="fHeight">The height of the rectangle.</param>
        /// <param name="nSeed">The seed for psuedo random generation of the shape.</param>
        /// <param name="fRandomness">The amount of randomness of the shape.</param>
        /// <param name="cornerRadius">The corner radius.</param>
        /// <param name="thicknessBorder">The thickness of the border.</param>
        /// <returns>The corner rounded hand drawn rectangle.</returns>
        public static PathGeometry GetRectangleGeometry(double fWidth, double fHeight, int nSeed, double fRandomness, CornerRadius cornerRadius, Thickness thicknessBorder)
        {
            return GetRectangleGeometry(fWidth, fHeight, nSeed, fRandomness, cornerRadius, cornerRadius, thicknessBorder);
        }

        /// <summary>
        /// Gets a hand drawn corner rounded rectangle figure data.
        /// </summary>
        /// <param name="fWidth">The width of the rectangle.</param>
        /// <param name="fHeight">The height of the rectangle.</param>
        /// <param name="nSeed">The seed for psuedo random generation of the shape.</param>
        /// <param name="fRandomness">The amount of randomness of the shape.</param>
        /// <param name="cornerRadiusX">The horizontal axis corner radius.</param>
        /// <param name="cornerRadiusY">The vertical axis corner radius.</param>
        /// <param name="thicknessBorder">The thickness of the border.</param>
        /// <returns>The corner rounded hand drawn rectangle figure data.</returns>
        private static BezierFigureData GetRectangleFigureData(double fWidth, double fHeight, int nSeed, double fRandomness, CornerRadius cornerRadiusX, CornerRadius cornerRadiusY, Thickness thicknessBorder)
        {
            // Using a fresh generator seeded per call makes the same arguments always produce the
            // same wobble, so redraws are stable.
            Random rand = new Random(nSeed);
            // The argument order must match CreateRectangleData: the four X radii clockwise from
            // top-left, then the four Y radii, then the border in left, top, right, bottom order.
            return HandDrawnUtility.CreateRectangleData(
                fWidth,
                fHeight,
                rand,
                fRandomness,
                cornerRadiusX.TopLeft,
                cornerRadiusX.TopRight,
                cornerRadiusX.BottomRight,
                cornerRadiusX.BottomLeft,
                cornerRadiusY.TopLeft,
                cornerRadiusY.TopRight,
                cornerRadiusY.BottomRight,
                cornerRadiusY.BottomLeft,
                thicknessBorder.Left,
                thicknessBorder.Top,
                thicknessBorder.Right,
                thicknessBorder.Bottom);
        }

        /// <summary>
        /// Gets a hand drawn corner rounded rectangle.
        /// </summary>
        /// <param name="fWidth">The width of the rectangle.</param>
        /// <param name="fHeight">The height of the rectangle.</param>
        /// <param name="nSeed">The seed for psuedo random generation of the shape.</param>
        /// <param name="fRandomness">The amount of randomness of the shape.</param>
        /// <param name="cornerRadiusX">The horizontal axis corner radius.</param>
        /// <param name="cornerRadiusY">The vertical axis corner radius.</param>
        /// <param name="thicknessBorder">The thickness of the border.</param>
        /// <returns>The corner rounded hand drawn rectangle.</returns>
        private static PathGeometry GetRectangleGeometry(double fWidth, double fHeight, int nSeed, double fRandomness, CornerRadius cornerRadiusX, CornerRadius cornerRadiusY, Thickness thicknessBorder)
        {
            return GetPathGeometryFromBezierFigureData(GetRectangleFigureData(fWidth, fHeight, nSeed, fRandomness, cornerRadiusX, cornerRadiusY, thicknessBorder));
        }

        /// <summary>
        /// Gets a hand drawn ellipse geometry.
        /// </summary>
        /// <param name="fWidth">The width of the ellipse.</param>
        /// <param name="fHeight">The height of the ellipse.</param>
        /// <param name="nSeed">The seed of the pseudo random number generator.</param>
        /// <param name="fRandomness">The amount of randomness.</param>
        /// <returns>The hand drawn ellipse geometry.</returns>
        public static PathGeometry GetEllipseGeometry(double fWidth, double fHeight, int nSeed, double fRandomness)
        {
            Random rand = new Random(nSeed);
            BezierFigureData figureData = HandDrawnUtility.CreateEllipseData(fWidth, fHeight, rand, fRandomness, true);
            return GetPathGeometryFromBezierFigureData(figureData);
        }

        /// <summary>
        /// Gets a hand drawn line geometry.
        /// </summary>
        /// <param name="ptStart">The starting point of the line.</param>
        /// <param name="ptEnd">The end point of the line.</param>
        /// <param name="nSeed">The seed of the pseudo random number generator.</param>
        /// <param name="fRandomness">The amount of randomness.</param>
        /// <returns>The hand drawn line geometry.</returns>
        public static PathGeometry GetLineGeometry(Point ptStart, Point ptEnd, int nSeed, double fRandomness)
        {
            return GetLineGeometry(ptStart, ptEnd, nSeed, fRandomness, 1);
        }

        /// <summary>
        /// Gets a hand drawn line geometry.
        /// </summary>
        /// <param name="ptStart">The starting point of the line.</param>
        /// <param name="ptEnd">The end point of the line.</param>
        /// <param name="nSeed">The seed of the pseudo random number generator.</param>
        /// <param name="fRandomness">The amount of randomness.</param>
        /// <param name="fBorderThickness">The border thickness.</param>
        /// <returns>The hand drawn line geometry.</returns>
        public static PathGeometry GetLineGeometry(Point ptStart, Point ptEnd, int nSeed, double fRandomness, double fBorderThickness)
        {
            Random rand = new Random(nSeed);
            // The line is built from the origin using only the delta and then translated to the
            // start point. A thickness of zero or less only switches off the final flag; it is not
            // otherwise used.
            BezierFigureData figureData = HandDrawnUtility.CreateLineData(ptEnd.X - ptStart.X, ptEnd.Y - ptStart.Y, rand, fRandomness, fBorderThickness > 0);
            PathGeometry geometry = GetPathGeometryFromBezierFigureData(figureData);
            // The transform is applied to the returned geometry, so any transform a caller assigns
            // replaces this offset.
            geometry.Transform = new TranslateTransform(ptStart.X, ptStart.Y);
            return geometry;
        }

        /// <summary>
        /// Converts a BezierFigureData instance to a PathGeometry.
        /// </summary>
        /// <param name="figureData">
        /// Source data.
        /// </param>
        /// <returns>
        /// PathGeometry of BezierFigureData.
        /// </returns>
        private static PathGeometry GetPathGeometryFromBezierFigureData(BezierFigureData figureData)
        {
            return new PathGeometry(GeometryUtility.ToPathFigure(figureData).Enumerate());
        }
        #endregion
    }
}
