using System;
using System.Windows;
using System.Windows.Controls;

namespace VectorSimilarity
{
    public class ScalingGraphPanel : Panel
    {
        /// <summary>
        /// Changing a child's Coordinates re-runs this panel's measure and arrange, so the bounds
        /// and positions follow the new value.
        /// </summary>
        public static readonly DependencyProperty CoordinatesProperty = DependencyProperty.RegisterAttached(
            "Coordinates", typeof(Point), typeof(ScalingGraphPanel),
            new FrameworkPropertyMetadata(new Point(),
                FrameworkPropertyMetadataOptions.AffectsParentMeasure |
                    FrameworkPropertyMetadataOptions.AffectsParentArrange));

        /// <summary>
        /// Half of this goes on each side. With the .7 scale in ArrangeOverride the parts sum to 1,
        /// e.g. a width of 400 gives 60 + 280 + 60.
        /// </summary>
        const double c_fPercentPadding = .30;

        private Rect m_rectBounds;

        private static readonly Size s_sizeInfinity = new Size(Double.PositiveInfinity, Double.PositiveInfinity);

        public static Point GetCoordinates(DependencyObject obj)
        {
            return (Point)obj.GetValue(CoordinatesProperty);
        }

        public static void SetCoordinates(DependencyObject obj, Point value)
        {
            obj.SetValue(CoordinatesProperty, value);
        }

        protected override Size MeasureOverride(Size sizeAvailable)
        {
            Point pointTopLeft = new Point();

            // if we have any children, we assume they have coordinates to start bounds measurement
            if (InternalChildren.Count > 0)
            {
                // Seeding from the first child keeps the origin out of the bounds. With no
                // children the bounds stay an empty rect at 0,0.
                pointTopLeft = GetCoordinatesInvertedY(InternalChildren[0]);
            }

            m_rectBounds = new Rect(pointTopLeft, new Size());

            foreach (UIElement uiElement in InternalChildren)
            {
                // Unbounded, so DesiredSize is the child's natural size, which ArrangeOverride
                // uses as-is.
                uiElement.Measure(s_sizeInfinity);
                Point pointCoordinates = GetCoordinatesInvertedY(uiElement);

                // make sure all coordinates are within the bounding box
                m_rectBounds.Union(pointCoordinates);
            }

            return new Size
            {
                Width = double.IsInfinity(sizeAvailable.Width) ? m_rectBounds.Width : sizeAvailable.Width,
                Height = double.IsInfinity(sizeAvailable.Height) ? m_rectBounds.Height : sizeAvailable.Height
            };
        }

        protected override Size ArrangeOverride(Size sizeFinal)
        {
            // for each UIElement, use the coordinates to find its Arrange position based at 0,0

            double fWidthFactor = m_rectBounds.Width == 0
                ? 1
                : sizeFinal.Width * .7 / m_rectBounds.Width;

            // A zero extent on either axis, such as a single point, uses factor 1 to avoid
            // dividing by zero.
            double fHeightFactor = m_rectBounds.Height == 0
                ? 1
                : sizeFinal.Height * .7 / m_rectBounds.Height;

            double fXBoundsPadding = sizeFinal.Width * c_fPercentPadding / 2;
            double fYBoundsPadding = sizeFinal.Height * c_fPercentPadding / 2;

            Point pointTopLeft = m_rectBounds.TopLeft;

            foreach (UIElement uiElement in InternalChildren)
            {
                Point pointCoordinates = GetCoordinatesInvertedY(uiElement);
                // The child's top-left corner, not its centre, lands on the scaled point.
                pointCoordinates.X = (pointCoordinates.X - pointTopLeft.X) * fWidthFactor + fXBoundsPadding;
                pointCoordinates.Y = (pointCoordinates.Y - pointTopLeft.Y) * fHeightFactor + fYBoundsPadding;

                uiElement.Arrange(new Rect(pointCoordinates, uiElement.DesiredSize));
            }

            return sizeFinal;
        }

        /// <summary>
        /// This function returns the coordinates for a uiElement's Coordinates DependencyProperty with
        /// inverted Y values for our plotting system
        /// </summary>
        /// <param name="obj">uiElement for which we want the Coordinates DependencyProperty with inverted Y value</param>
        /// <returns>Coordinates DependencyProperty with inverted Y value</returns>
        private static Point GetCoordinatesInvertedY(DependencyObject obj)
        {
            Point point = GetCoordinates(obj);

            // Negated so larger Y values plot higher on screen.
            point.Y *= -1;

            return point;
        }
    }
}
