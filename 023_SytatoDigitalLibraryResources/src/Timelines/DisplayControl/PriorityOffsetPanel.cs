using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Deals with laying out panels that may be too to fit and that may also
    /// need to stretch as the height does.
    /// </summary>
    public class PriorityOffsetPanel : AlignedOffsetPanel
    {
        /// <summary>
        /// High priority children are measured and placed first, so they claim space before normal
        /// ones are tested for overlap.
        /// </summary>
        public static readonly DependencyProperty HighPriorityChildrenProperty =
            DependencyProperty.Register(
            "HighPriorityChildren",
            typeof(List<UIElement>),
            typeof(PriorityOffsetPanel));

        public static readonly DependencyProperty NormalPriorityChildrenProperty =
            DependencyProperty.Register(
            "NormalPriorityChildren",
            typeof(List<UIElement>),
            typeof(PriorityOffsetPanel));

        public static readonly DependencyProperty RemovedHighPriorityChildrenProperty =
            DependencyProperty.Register(
            "RemovedHighPriorityChildren",
            typeof(List<UIElement>),
            typeof(PriorityOffsetPanel));

        public static readonly DependencyProperty RemovedNormalPriorityChildrenProperty =
            DependencyProperty.Register(
            "RemovedNormalPriorityChildren",
            typeof(List<UIElement>),
            typeof(PriorityOffsetPanel));

        /// <summary>
        /// When false, a child whose default rectangle extends outside the available size is
        /// dropped. When true, only overlap drops a child.
        /// </summary>
        public static readonly DependencyProperty AllowClippingProperty =
            DependencyProperty.Register(
            "AllowClipping",
            typeof(bool),
            typeof(PriorityOffsetPanel),
            new UIPropertyMetadata(false));

        /// <summary>
        /// With Down, each child is arranged with the panel's final height plus its own
        /// AdditionalStretch.
        /// </summary>
        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.Register(
            "Stretch",
            typeof(StretchDirection),
            typeof(PriorityOffsetPanel),
            new UIPropertyMetadata(StretchDirection.None));

        /// <summary>
        /// Changing this value on a child remeasures the parent panel.
        /// </summary>
        public static readonly DependencyProperty AdditionalStretchProperty =
            DependencyProperty.RegisterAttached(
            "AdditionalStretch",
            typeof(double),
            typeof(PriorityOffsetPanel),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

        /// <summary>
        /// Read when a child is added and during SortChildren. Changing it remeasures the parent.
        /// </summary>
        public static readonly DependencyProperty PriorityProperty =
            DependencyProperty.RegisterAttached(
            "Priority",
            typeof(OffsetPriority),
            typeof(PriorityOffsetPanel),
            new FrameworkPropertyMetadata(OffsetPriority.Normal, FrameworkPropertyMetadataOptions.AffectsParentMeasure));


        /// <summary>
        /// Entry i is the position of HighPriorityChildren[i] after measure. ArrangeOverride relies
        /// on this pairing.
        /// </summary>
        private readonly List<Rect> m_listHighPriorityPositions;
        private readonly List<Rect> m_listNormalPriorityPositions;
        private Size m_sizeTotal;

        #region Properties

        public List<UIElement> HighPriorityChildren
        {
            get { return (List<UIElement>)GetValue(HighPriorityChildrenProperty); }
            set { SetValue(HighPriorityChildrenProperty, value); }
        }

        public List<UIElement> NormalPriorityChildren
        {
            get { return (List<UIElement>)GetValue(NormalPriorityChildrenProperty); }
            set { SetValue(NormalPriorityChildrenProperty, value); }
        }

        // These are the children that were removed since the last layout pass because
        // of clipping constraints.  We store them this way
        // so that when the placement of elements shifts, we don't have to add children
        // in ones lists because they were removed from the other, or anything like that.
        public List<UIElement> RemovedHighPriorityChildren
        {
            get { return (List<UIElement>)GetValue(RemovedHighPriorityChildrenProperty); }
            set { SetValue(RemovedHighPriorityChildrenProperty, value); }
        }
        public List<UIElement> RemovedNormalPriorityChildren
        {
            get { return (List<UIElement>)GetValue(RemovedNormalPriorityChildrenProperty); }
            set { SetValue(RemovedNormalPriorityChildrenProperty, value); }
        }
        public bool AllowClipping
        {
            get { return (bool)GetValue(AllowClippingProperty); }
            set { SetValue(AllowClippingProperty, value); }
        }

        public StretchDirection Stretch
        {
            get { return (StretchDirection)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        public static double GetAdditionalStretch(DependencyObject obj)
        {
            return (double)obj.GetValue(AdditionalStretchProperty);
        }

        public static void SetAdditionalStretch(DependencyObject obj, double value)
        {
            obj.SetValue(AdditionalStretchProperty, value);
        }

        public static OffsetPriority GetPriority(DependencyObject obj)
        {
            return (OffsetPriority)obj.GetValue(PriorityProperty);
        }

        public static void SetPriority(DependencyObject obj, OffsetPriority value)
        {
            obj.SetValue(PriorityProperty, value);
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="PriorityOffsetPanel"/>.
        /// </summary>
        public PriorityOffsetPanel()
        {
            m_listHighPriorityPositions = new List<Rect>();
            m_listNormalPriorityPositions = new List<Rect>();
            // These properties are registered without a default, so they would be null. Each list
            // is created here, per instance, before any measure runs.
            RemovedHighPriorityChildren = new List<UIElement>();
            RemovedNormalPriorityChildren = new List<UIElement>();
            HighPriorityChildren = new List<UIElement>();
            NormalPriorityChildren = new List<UIElement>();
        }

        /// <summary>
        /// Clears all children from panel, must also be used to remove individual children.
        /// </summary>
        public void ClearChildren()
        {
            HighPriorityChildren.Clear();
            NormalPriorityChildren.Clear();
            RemovedHighPriorityChildren.Clear();
            RemovedNormalPriorityChildren.Clear();
            Children.Clear();
        }

        /// <summary>
        /// Removes a child from the panel.
        /// </summary>
        public void RemoveChild(UIElement child)
        {
            HighPriorityChildren.Remove(child);
            NormalPriorityChildren.Remove(child);
            RemovedHighPriorityChildren.Remove(child);
            RemovedNormalPriorityChildren.Remove(child);
            // The child may be in any of the lists, so it is removed from all of them.
            Children.Remove(child);
        }

        /// <summary>
        /// Adds an element, must be used in place of the Children function.
        /// </summary>
        /// <param name="child">Element to be added.</param>
        public void AddChild(UIElement child)
        {
            // Priority is read only once here, so it must be set before AddChild is called.
            if (GetPriority(child) == OffsetPriority.High)
            {
                HighPriorityChildren.Add(child);
            }
            else
            {
                NormalPriorityChildren.Add(child);
            }
            // The child enters Children only during the next measure, after it passes placement.
            InvalidateMeasure();
        }

        #region Panel overrides

        /// <summary>
        /// Measures the minimum possible space needed by the children.
        /// </summary>
        /// <param name="sizeAvailable">The amount of space that's availible for our children to use.</param>
        /// <returns>The minimum possible space needed by the children.</returns>
        protected override Size MeasureOverride(Size sizeAvailable)
        {
            bool bIsVertical = (Orientation == Orientation.Vertical);
            bool bAllowClipping = AllowClipping;

            m_listHighPriorityPositions.Clear();
            m_listNormalPriorityPositions.Clear();
            m_sizeTotal.Width = 0;
            m_sizeTotal.Height = 0;

            // Re-add all children removed from last render to their
            // respective priority so that children that should be, are again
            // visible, then remove those children from the removed children list.

            foreach (UIElement removedChild in RemovedHighPriorityChildren)
            {
                HighPriorityChildren.Add(removedChild);
            }
            RemovedHighPriorityChildren.Clear();
            foreach (UIElement removedChild in RemovedNormalPriorityChildren)
            {
                NormalPriorityChildren.Add(removedChild);
            }
            RemovedNormalPriorityChildren.Clear();

            // Move children whose priorities were changed between their
            // respective priority lists.
            SortChildren();
            foreach (UIElement child in HighPriorityChildren)
            {
                // Infinite space gives each child its natural size, independent of the panel's
                // available size.
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Rect newChildRect = CalculateDefaultChildPosition(child, bIsVertical);
                // The child is added before testing and removed again if it can't be placed, so
                // Children ends up holding only placed children.
                Children.Add(child);
                bool bCanPositionChild = TryChildPosition(newChildRect, bAllowClipping, sizeAvailable);
                if (bCanPositionChild)
                {
                    m_listHighPriorityPositions.Add(newChildRect);
                    m_sizeTotal.Width = Math.Max(m_sizeTotal.Width, newChildRect.Right);
                    m_sizeTotal.Height = Math.Max(m_sizeTotal.Height, newChildRect.Bottom);
                }
                else
                {
                    Children.Remove(child);
                    RemovedHighPriorityChildren.Add(child);
                }
            }
            // Removal happens after the loop because changing a list during foreach over it
            // throws.
            foreach (UIElement child in RemovedHighPriorityChildren)
            {
                HighPriorityChildren.Remove(child);
            }

            // Normal children are tested against high priority and already placed normal
            // rectangles, so a normal child never displaces a high one.
            foreach (UIElement child in NormalPriorityChildren)
            {
                Children.Add(child);
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Rect newChildRect = CalculateDefaultChildPosition(child, bIsVertical);
                bool bCanPositionChild = TryChildPosition(newChildRect, bAllowClipping, sizeAvailable);
                if (bCanPositionChild)
                {
                    m_listNormalPriorityPositions.Add(newChildRect);
                    m_sizeTotal.Width = Math.Max(m_sizeTotal.Width, newChildRect.Right);
                    m_sizeTotal.Height = Math.Max(m_sizeTotal.Height, newChildRect.Bottom);
                }
                else
                {
                    Children.Remove(child);
                    RemovedNormalPriorityChildren.Add(child);
                }
            }
            foreach (UIElement child in RemovedNormalPriorityChildren)
            {
                NormalPriorityChildren.Remove(child);
            }

            // Our Children should include all elements under PanelChildren except for any elements in the
            // removedChildren lists.

            return m_sizeTotal;
        }

        /// <summary>
        /// Arranges each of the children based on our priority and layout rules.
        /// </summary>
        /// <param name="sizeFinal">The final size given to us by our parent.</param>
        /// <returns>The final size of the rectangle used by the children.</returns>
        protected override Size ArrangeOverride(Size sizeFinal)
        {
            StretchDirection stretch = Stretch;
            {
                // These counts match the position lists only because measure pruned each list to
                // its placed children.
                int nChildren = HighPriorityChildren.Count;
                for (int i = 0; i < nChildren; i++)
                {
                    UIElement child = HighPriorityChildren[i];
                    Rect newChildRect = m_listHighPriorityPositions[i];
                    if (stretch == StretchDirection.Down)
                    {
                        // The measured height is ignored. Example: a final height of 200 plus
                        // AdditionalStretch of 20 arranges the child 220 tall.
                        child.Arrange(new Rect(
                            newChildRect.X,
                            newChildRect.Y,
                            newChildRect.Width,
                            sizeFinal.Height + (double)child.GetValue(AdditionalStretchProperty)));
                        // A rectangle at the origin makes Bottom equal to the rendered height, so
                        // the returned height covers the stretched child.
                        newChildRect = new Rect(child.RenderSize);
                        m_sizeTotal.Height = Math.Max(m_sizeTotal.Height, newChildRect.Bottom);
                    }
                    else
                    {
                        child.Arrange(newChildRect);
                    }
                }
            }
            {
                int nChildren = NormalPriorityChildren.Count;
                for (int i = 0; i < nChildren; i++)
                {
                    UIElement child = NormalPriorityChildren[i];
                    Rect newChildRect = m_listNormalPriorityPositions[i];
                    if (stretch == StretchDirection.Down)
                    {
                        child.Arrange(new Rect(
                            newChildRect.X,
                            newChildRect.Y,
                            newChildRect.Width,
                            sizeFinal.Height + (double)child.GetValue(AdditionalStretchProperty)));
                        newChildRect = new Rect(child.RenderSize);
                        m_sizeTotal.Height = Math.Max(m_sizeTotal.Height, newChildRect.Bottom);
                    }
                    else
                    {
                        child.Arrange(newChildRect);
                    }
                }
            }
            return m_sizeTotal;
        }

        #endregion

        /// <summary>
        /// Attempts to position a child in without overlapping any other children.
        /// </summary>
        /// <param name="rectChildPosition">The child's default position.</param>
        /// <param name="bAllowClipping">Whether or not the child should be positioned partially off the panel's visible area.</param>
        /// <param name="sizeAvailable">The space available to the panel.</param>
        /// <returns>True if the child can be placed at its default position without
        /// overlapping other children, false otherwise.</returns>
        private bool TryChildPosition(Rect rectChildPosition, bool bAllowClipping, Size sizeAvailable)
        {
            // Example: with 500 wide available, a child spanning 450 to 550 is dropped unless
            // clipping is allowed.
            if (!bAllowClipping)
            {
                if (rectChildPosition.Top < 0 || rectChildPosition.Left < 0 || rectChildPosition.Right > sizeAvailable.Width || rectChildPosition.Bottom > sizeAvailable.Height)
                {
                    return false;
                }
            }

            // Any overlap with an already placed rectangle rejects the child, so earlier children
            // win.
            foreach (Rect rectHighPriority in m_listHighPriorityPositions)
            {
                if (RectsIntersect(rectChildPosition, rectHighPriority))
                {
                    return false;
                }
            }
            foreach (Rect rectNormalPriority in m_listNormalPriorityPositions)
            {
                if (RectsIntersect(rectChildPosition, rectNormalPriority))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool RectsIntersect(Rect rectA, Rect rectB)
        {
            Rect rectIntersection = Rect.Intersect(rectA, rectB);
            // Rect.Intersect returns Rect.Empty, whose size is negative, when there is no overlap.
            // Rectangles that only touch give a width of 0. Both cases count as not intersecting.
            return rectIntersection.Width >= 0.001 && rectIntersection.Height >= 0.001;
        }

        /// <summary>
        /// Moves children that have changed priorities to where they need to go.
        /// 
        /// It is also necessary to clear the Children list since its needed to ensure
        /// that all children have been properly categorized.  Its fairly likely that
        /// something changed somewhere to cause a list of children to be built wrongly
        /// so we clear it to ensure a fresh build every time.
        /// </summary>
        private void SortChildren()
        {
            // A child whose list already matches its priority is left as is. Any other child is
            // appended to the list for its current priority.
            foreach (UIElement child in Children)
            {
                if (GetPriority(child) == OffsetPriority.High && !HighPriorityChildren.Contains(child))
                {
                    NormalPriorityChildren.Remove(child);
                    HighPriorityChildren.Add(child);
                }
                else if (GetPriority(child) == OffsetPriority.Normal && !NormalPriorityChildren.Contains(child))
                {
                    HighPriorityChildren.Remove(child);
                    NormalPriorityChildren.Add(child);
                }
            }
            // Clearing lets measure re-add children in priority order.
            Children.Clear();
        }
    }
}
