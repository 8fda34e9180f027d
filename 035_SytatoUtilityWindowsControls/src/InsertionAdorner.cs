/*
 * Draws a gray line with a small filled triangle at each end along one edge of an adorned element,
 * to mark where dragged items would be inserted. The constructor adds the adorner to the element's
 * adorner layer at once, and Dispose takes it out of that same layer. OnRender gets the edge's two
 * end points from CalculateStartAndEndPoint, draws the line, and then uses DrawTriangle to place
 * the shared triangle geometry at each end, turned to point inward. The pen and triangle are
 * static and frozen, so every instance draws with the same objects.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Sytato.Utility;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// Adorner used to draw drop hint lines during drag/drop operations.
    /// </summary>
    public sealed class InsertionAdorner : Adorner, IDisposable
    {
        #region Constructors
        /// <summary>
        /// Constructs an InsertionAdorner.
        /// </summary>
        /// <param name="elementAdorned">The element to adorn.</param>
        /// <param name="orientation">Indicates the direction of the item container's layout.</param>
        /// <param name="dropLocation">Specifies whether the dragged item(s) will drop before or after the element adorned.</param>
        /// <remarks>Dropping On the element is not supported at this time.</remarks>
        public InsertionAdorner(UIElement elementAdorned, Orientation orientation, DropLocation dropLocation)
            : base(elementAdorned)
        {
            // This check comes before the adorner is added to the layer, so a rejected
            // DropLocation leaves nothing attached.
            if (dropLocation == DropLocation.On)
            {
                throw new ArgumentOutOfRangeException("dropLocation", "DropLocation.On is not supported.");
            }

            // Keeps the adorner out of hit testing, so pointer and drag input falls through to the
            // elements underneath the hint line.
            IsHitTestVisible = false;
            m_orientation = orientation;
            m_dropLocation = dropLocation;
            // The layer is stored so that Dispose removes the adorner from the same layer it was
            // added to.
            m_layer = AdornerLayer.GetAdornerLayer(elementAdorned);
            m_layer.Add(this);
        }

        #endregion
        #region IDisposable Members
        public void Dispose()
        {
            // The flag makes Dispose repeatable: a second call does not call Remove again.
            if (!m_bDisposed)
            {
                m_bDisposed = true;
                m_layer.Remove(this);
            }
        }

        #endregion
        #region Properties
        public DropLocation DropLocation
        {
            get
            {
                return m_dropLocation;
            }
        }
        #endregion
        #region Public Methods
        protected override void OnRender(DrawingContext context)
        {
            // Draws the adorner based upon orientation and drop location.
            Point pointStart, pointEnd;
            CalculateStartAndEndPoint(out pointStart, out pointEnd);

            context.DrawLine(s_pen, pointStart, pointEnd);
            // The triangle points along +X at 0 degrees. Rotating by 0 and 180 aims the two ends
            // toward each other on a horizontal line, and rotating by 90 and -90 does the same on
            // a vertical line.
            if (m_orientation == Orientation.Horizontal)
            {
                DrawTriangle(context, pointStart, 0);
                DrawTriangle(context, pointEnd, 180);
            }
            else
            {
                DrawTriangle(context, pointStart, 90);
                DrawTriangle(context, pointEnd, -90);
            }
        }
        #endregion
        #region Private/Internal Methods
        private static void DrawTriangle(DrawingContext context, Point pointOrigin, double fAngle)
        {
            // The rotation is pushed after the translation, so the triangle turns about its own
            // base midpoint before it is moved to the end point.
            context.PushTransform(new TranslateTransform(pointOrigin.X, pointOrigin.Y));
            context.PushTransform(new RotateTransform(fAngle));
            context.DrawGeometry(s_pen.Brush, null, s_pathTriangle);
            // There is one Pop for each push, so the transforms do not carry over into later
            // drawing.
            context.Pop();
            context.Pop();
        }

        /// <summary>
        /// Horizontal gives the top edge for Before and the bottom edge otherwise; vertical gives
        /// the left or right edge. For example, a 100x20 element with a horizontal After drop gives
        /// the points (0,20) and (100,20).
        /// </summary>
        private void CalculateStartAndEndPoint(out Point pointStart, out Point pointEnd)
        {
            pointStart = new Point();
            pointEnd = new Point();
            bool fBefore = (m_dropLocation == DropLocation.Before);
            double fWidth, fHeight;

            // Get the Width and Height of the adorned element.
            fWidth = AdornedElement.RenderSize.Width;
            fHeight = AdornedElement.RenderSize.Height;

            // Horizontal orientation
            if (m_orientation == Orientation.Horizontal)
            {
                pointEnd.X = fWidth;
                if (!fBefore) { pointStart.Y = fHeight; pointEnd.Y = fHeight; }
            }
            else // Vertical orientation.
            {
                pointEnd.Y = fHeight;
                if (!fBefore) { pointStart.X = fWidth; pointEnd.X = fWidth; }
            }
        }
        #endregion
        #region Private Member Variables
        private readonly Orientation m_orientation;
        private readonly DropLocation m_dropLocation;
        private bool m_bDisposed = false;
        private readonly AdornerLayer m_layer;

        #endregion
        #region Static Variables
        private static readonly Pen s_pen = FreezableUtility.Frozen(new Pen {
            Brush = Brushes.Gray,
            Thickness = 2
        });

        /// <summary>
        /// The tip is at (5,0) and the base runs from (0,-5) to (0,5). The segments are unstroked,
        /// so only the fill is drawn.
        /// </summary>
        private static readonly PathGeometry s_pathTriangle = FreezableUtility.Frozen(new PathGeometry {
            Figures = FreezableUtility.Frozen(new PathFigureCollection {
                FreezableUtility.Frozen(new PathFigure {
                    StartPoint = new Point(5, 0),
                    Segments = FreezableUtility.Frozen(new PathSegmentCollection {
                        FreezableUtility.Frozen(new LineSegment(new Point(0, -5), false)),
                        FreezableUtility.Frozen(new LineSegment(new Point(0, 5), false))
                    })
                })
            })
        });
        #endregion
    }
}
