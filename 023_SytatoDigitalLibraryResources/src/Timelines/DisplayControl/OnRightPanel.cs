/*
 * Lays out children in one pass: each child starts at the origin at its desired size, and then
 * either fits inside the area of the first child or moves to the right edge of everything placed
 * so far. The first child sets the default area. Later children fill that area from left to right,
 * after the last child placed, until one no longer fits. MeasureOverride works out and stores
 * every position, ArrangeOverride applies them, and both report the combined extent.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Deals with laying out panels that may have default positions to the far right.
    /// </summary>
    public class OnRightPanel : Panel
    {
        /// <summary>
        /// Written by the panel during measure, not read by it: true when the child was placed
        /// inside the first child's area. It is always false for the first child.
        /// </summary>
        public static readonly DependencyProperty IsOnProperty = DependencyProperty.RegisterAttached(
            "IsOn", typeof(bool), typeof(OnRightPanel), new UIPropertyMetadata(false));

        protected List<Rect> m_listChildPositions;
        /// <summary>
        /// Right and bottom extent of all placed children; it ignores the available and final
        /// sizes.
        /// </summary>
        protected Size m_sizeTotal;

        public static bool GetIsOn(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsOnProperty);
        }

        public static void SetIsOn(DependencyObject obj, bool value)
        {
            obj.SetValue(IsOnProperty, value);
        }

        public OnRightPanel()
        {
            m_listChildPositions = new List<Rect>();
        }

        protected override Size MeasureOverride(Size sizeAvailable)
        {
            m_listChildPositions.Clear();
            m_sizeTotal.Width = 0;
            m_sizeTotal.Height = 0;

            foreach (UIElement child in Children)
            {
                child.Measure(sizeAvailable);

                // Starts at (0,0), so RectFits below compares only width and height against the
                // first child.
                Rect rectChildPosition = new Rect(child.DesiredSize);

                bool bIsOn = GetChildPosition(rectChildPosition, out rectChildPosition);

                SetIsOn(child, bIsOn);

                m_listChildPositions.Add(rectChildPosition);

                m_sizeTotal.Width = System.Math.Max(m_sizeTotal.Width, rectChildPosition.Right);
                m_sizeTotal.Height = System.Math.Max(m_sizeTotal.Height, rectChildPosition.Bottom);
            }

            return m_sizeTotal;
        }

        protected override Size ArrangeOverride(Size sizeFinal)
        {
            // Relies on the positions from the last measure, indexed in the same order as
            // Children.
            int nChildren = m_listChildPositions.Count;
            for (int i = 0; i < nChildren; i++)
            {
                UIElement child = Children[i];
                Rect rectChildPosition = m_listChildPositions[i];
                child.Arrange(rectChildPosition);
            }
            return m_sizeTotal;
        }

        protected bool GetChildPosition(Rect rectChildPosition, out Rect rectActualPosition)
        {
            int nChildPositions = m_listChildPositions.Count;
            bool bShouldPositionBeBasedOnDefaultPositionResult = false;

            if (nChildPositions > 0)
            {
                Rect rectDefaultPosition = m_listChildPositions[0];
                Rect rectLastDefaultPosition = m_listChildPositions[nChildPositions - 1];

                // Position to the far right if we try to position outside our default position,
                // if we don't fit, or if our default position would fit less than the total size
                // of our panel.
                if (!RectFits(rectChildPosition, rectDefaultPosition) ||
                    rectDefaultPosition.Width < m_sizeTotal.Width ||
                    (nChildPositions != 1 && rectDefaultPosition.Width - rectLastDefaultPosition.Right < rectChildPosition.Width))
                {
                    // Example: the first child is 200 wide, and the next two are 80 wide and
                    // placed at X 0 and 80; a fourth child 80 wide has only 200-160=40 left, so it
                    // goes to X 200; after that the total width is 280 > 200, so every later child
                    // goes right too.
                    rectChildPosition.X = m_sizeTotal.Width;
                }
                else
                {
                    bShouldPositionBeBasedOnDefaultPositionResult = true;

                    if (nChildPositions != 1)
                    {
                        // With exactly one earlier child, X stays 0 and the child shares the first
                        // child's origin.
                        rectChildPosition.X = rectLastDefaultPosition.Right;
                    }
                }
            }

            rectActualPosition = rectChildPosition;
            return bShouldPositionBeBasedOnDefaultPositionResult;
        }

        /// <summary>
        /// True when A lies wholly inside B; shared edges count as inside.
        /// </summary>
        protected static bool RectFits(Rect rectA, Rect rectB)
        {
            return rectA.Top >= rectB.Top && rectA.Left >= rectB.Left && rectA.Bottom <= rectB.Bottom && rectA.Right <= rectB.Right;
        }
    }
}
