/*
 * Adapts a WPF StreamGeometry to IGeometry so shapes can be built from lines, Béziers and arcs,
 * then hit-tested. Building follows a fixed order: Open returns a scope, drawing calls write
 * through the open context, and disposing the scope closes the context and freezes the geometry. A
 * frozen geometry cannot be reopened, so each instance is filled once, and Contains works only
 * after that freeze.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.ViewModels
{
    public sealed class WpfGeometry : IGeometry
    {
        public WpfGeometry()
        {
            // With even-odd filling, a region covered by two overlapping figures counts as
            // outside.
            m_geometry = new StreamGeometry {FillRule = FillRule.EvenOdd};
        }

        public WpfGeometry(Geometry geometry)
        {
            if (geometry == null)
            {
                throw new ArgumentNullException("geometry");
            }

            // Only StreamGeometry is accepted because drawing needs its context; the passed
            // geometry keeps its own fill rule and, if already frozen, cannot be opened.
            if (!(geometry is StreamGeometry))
            {
                throw new ArgumentException(StringUtility.FormatInvariant("Parameter of type {0} is not supported. Must be of type StreamGeometry.", geometry.GetType().Name), "geometry");
            }

            m_geometry = (StreamGeometry)geometry;
        }

        /// <summary>
        /// Opens this geometry for changes. The returned <see cref="IDisposable"/> should
        /// be released when you are finished making changes to the geometry, e.g. in a C# using statement.
        /// To query the geometry while it is still open for changes, use another instance of this object.
        /// </summary>
        public IDisposable Open()
        {
            // Rejects a disposed, frozen or already open geometry, so Open succeeds at most once
            // per instance.
            if (m_geometry == null || m_geometry.IsFrozen || m_context != null)
            {
                throw new InvalidOperationException();
            }

            m_context = m_geometry.Open();

            // Closing commits the drawn figures, and freezing afterwards makes the geometry
            // read-only and ready for Contains.
            return Scope.Create(() =>
            {
                m_context.Close();
                m_context = null;
                m_geometry.Freeze();
            });
        }

        public Geometry Geometry
        {
            get { return m_geometry; }
        }

        /// <summary>
        /// Each drawing method needs a live context, meaning a call between Open and disposal of
        /// its scope.
        /// </summary>
        public void BeginFigure(Point pt, bool bIsFilled, bool bIsClosed)
        {
            if (m_geometry == null || m_context == null)
            {
                throw new InvalidOperationException();
            }

            m_context.BeginFigure(pt, bIsFilled, bIsClosed);
        }

        public void LineTo(Point pt, bool isStroked, bool isSmoothJoin)
        {
            if (m_geometry == null || m_context == null)
            {
                throw new InvalidOperationException();
            }

            m_context.LineTo(pt, isStroked, isSmoothJoin);
        }

        public void PolyLineTo(IList<Point> points, bool bIsStroked, bool bIsSmoothJoin)
        {
            if (m_geometry == null || m_context == null)
            {
                throw new InvalidOperationException();
            }

            m_context.PolyLineTo(points, bIsStroked, bIsSmoothJoin);
        }

        public void BezierTo(Point pt1, Point pt2, Point pt3, bool bIsStroked, bool bIsSmoothJoin)
        {
            if (m_geometry == null || m_context == null)
            {
                throw new InvalidOperationException();
            }

            m_context.BezierTo(pt1, pt2, pt3, bIsStroked, bIsSmoothJoin);
        }

        public void Arc(Point ptCenter, double fRadius, double fStartAngle, double fEndAngle, bool bIsClockwise)
        {
            Arc(ptCenter, fRadius, fRadius, fStartAngle, fEndAngle, bIsClockwise);
        }

        public void Arc(Point ptCenter, double fRadiusX, double fRadiusY, double fStartAngle, double fEndAngle, bool bIsClockwise)
        {
            if (m_geometry == null || m_context == null)
            {
                throw new InvalidOperationException();
            }

            double x, y;

            // Create the arc by arcing between points instead of specifying angles (generally more precise)
            MathUtility.PointOnEllipse(fEndAngle, fRadiusX * 2, fRadiusY * 2, out x, out y);
            // The end point comes from fEndAngle on the ellipse, offset by ptCenter; the arc
            // starts from the figure's current point. fStartAngle only sets the large-arc flag: 0
            // to 270 spans 270, over 180, so the long way round is drawn, while 0 to 90 draws the
            // short arc.
            ArcTo(new Point(x + ptCenter.X, y + ptCenter.Y), fRadiusX, fRadiusY, Math.Abs(fStartAngle - fEndAngle) > 180, bIsClockwise, true, true);
        }

        public void ArcTo(Point ptEnd, double fRadius, bool bIsLargeArc, bool bIsClockwise, bool bIsStroked, bool bIsSmoothJoin)
        {
            ArcTo(ptEnd, fRadius, fRadius, bIsLargeArc, bIsClockwise, bIsStroked, bIsSmoothJoin);
        }

        public void ArcTo(Point ptEnd, double fRadiusX, double fRadiusY, bool bIsLargeArc, bool bIsClockwise, bool bIsStroked, bool bIsSmoothJoin)
        {
            if (m_geometry == null || m_context == null)
            {
                throw new InvalidOperationException();
            }

            // Ellipse rotation is fixed at 0, so the radii lie along the x and y axes.
            m_context.ArcTo(ptEnd, new Size(fRadiusX, fRadiusY), 0, bIsLargeArc, GetSweepDirection(bIsClockwise), bIsStroked, bIsSmoothJoin);
        }

        public bool Contains(Point pt)
        {
            // Hit-testing needs a frozen geometry, which exists once the Open scope is disposed or
            // Freeze is called.
            if (m_geometry == null || !m_geometry.IsFrozen)
            {
                throw new InvalidOperationException();
            }

            return m_geometry.FillContains(pt);
        }

        public void Freeze()
        {
            m_geometry.Freeze();
        }

        public void Dispose()
        {
            // Drops the geometry reference; afterwards Geometry returns null and the guarded
            // methods throw InvalidOperationException.
            m_geometry = null;
        }

        private static SweepDirection GetSweepDirection(bool bIsClockwise)
        {
            return bIsClockwise ? SweepDirection.Clockwise : SweepDirection.Counterclockwise;
        }

        private StreamGeometry m_geometry;
        /// <summary>
        /// Non-null only while an Open scope is live; it serves as the is-open flag every drawing
        /// call checks.
        /// </summary>
        private StreamGeometryContext m_context;
    }
}
