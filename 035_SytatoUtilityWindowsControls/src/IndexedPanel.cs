/*
 * Lays out its children as a strip of equal slots, Segments slots across the panel, and shifts the
 * strip by the fractional Index so that child Index sits at the leading edge. Only the children
 * from floor(Index) through floor(Index) plus Segments are measured and arranged; when Index is
 * whole, the window holds one fewer. Children outside the window are collapsed during measure and
 * not arranged, unless their KeepVisible attached property is set; then they are laid out at their
 * off-screen positions. Measure also moves keyboard focus into the leading child, once per new
 * leading index, when that child has AutoFocus set and Index is nearly whole. Orientation chooses
 * a horizontal or a vertical strip.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace Sytato.Utility.Windows.Controls
{
	public sealed class IndexedPanel : Panel
	{
		public static readonly DependencyProperty IndexProperty;
		public static readonly DependencyProperty SegmentsProperty;
		public static readonly DependencyProperty OrientationProperty;

		public static readonly DependencyProperty KeepVisibleProperty;
		public static readonly DependencyProperty AutoFocusProperty;

		public double Index
		{
			get { return (double)GetValue(IndexProperty); }
			set { SetValue(IndexProperty, value); }
		}

		public int Segments
		{
			get { return (int)GetValue(SegmentsProperty); }
			set { SetValue(SegmentsProperty, value); }
		}

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		public static bool GetKeepVisible(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(KeepVisibleProperty);
		}

		public static void SetKeepVisible(
			DependencyObject dependencyObject,
			bool value)
		{
			dependencyObject.SetValue(KeepVisibleProperty, value);
		}

		public static bool GetAutoFocus(DependencyObject dependencyObject)
		{
			return (bool)dependencyObject.GetValue(AutoFocusProperty);
		}

		public static void SetAutoFocus(
			DependencyObject dependencyObject,
			bool value)
		{
			dependencyObject.SetValue(AutoFocusProperty, value);
		}

		/// <summary>
		/// Leading index for which focus was last considered. It starts at -1 so that the first
		/// qualifying index is handled.
		/// </summary>
		private int m_nMostRecentFirstIndex;

		static IndexedPanel()
		{
			IndexProperty = DependencyPropertyUtility.Register<double, IndexedPanel>(
				"Index",
				0,
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

			SegmentsProperty = DependencyPropertyUtility.Register<int, IndexedPanel>(
				"Segments",
				1,
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

			OrientationProperty = DependencyPropertyUtility.Register<Orientation, IndexedPanel>(
				"Orientation",
				Orientation.Horizontal,
				FrameworkPropertyMetadataOptions.AffectsArrange);

			// KeepVisible and AutoFocus are attached properties read from the children, not set on
			// the panel itself.
			KeepVisibleProperty = DependencyPropertyUtility.RegisterAttached<bool, UIElement>(
				typeof(IndexedPanel),
				"KeepVisible",
				false,
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

			AutoFocusProperty = DependencyPropertyUtility.RegisterAttached<bool, UIElement>(
				typeof(IndexedPanel),
				"AutoFocus",
				false,
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange);

			// Clipping is on by default, so children shifted past the panel's edges are cut off.
			ClipToBoundsProperty.OverrideMetadata(typeof(IndexedPanel), new FrameworkPropertyMetadata(true));
		}

		public IndexedPanel()
		{
			m_nMostRecentFirstIndex = -1;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			double fIndex = Index;
			int cChildren = InternalChildren.Count;
			// A finite dimension claims all of the available space. An infinite one starts at 0
			// and grows to the largest measured child.
			var sizeDesired = new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width, double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
			// Window of children to lay out. For example, Index 2.5 with Segments 3 gives children
			// 2 through 5, four of which are partly shown; Index 2 gives children 2 through 4.
			int nFirstIndex = (int)Math.Floor(fIndex);
			int nLastIndex = nFirstIndex + Segments;
			if (nFirstIndex == (int)Math.Ceiling(fIndex))
				nLastIndex--;
			Size sizeMeasure;
			// Each child is measured with one Segments-th of the length along the orientation and
			// the full size across it.
			if (Orientation == Orientation.Horizontal)
				sizeMeasure = new Size(availableSize.Width / Segments, availableSize.Height);
			else // Orientation.Vertical
				sizeMeasure = new Size(availableSize.Width, availableSize.Height / Segments);
			// Math.Max keeps a negative Index from reading before the first child, and the count
			// check stops the loop at the last child.
			for (int nIndex = Math.Max(nFirstIndex, 0); nIndex < cChildren && nIndex <= nLastIndex; nIndex++)
				MeasureChild(InternalChildren[nIndex], availableSize, sizeMeasure, ref sizeDesired);
			// Children before the window; Math.Min stops the loop at the child count when Index is
			// past the end.
			for (int nIndexEnd = Math.Min(nFirstIndex, cChildren), nIndex = 0; nIndex < nIndexEnd; nIndex++)
				MeasureOrIgnoreChild(InternalChildren[nIndex], availableSize, sizeMeasure, ref sizeDesired);
			for (int nIndex = nLastIndex + 1; nIndex < cChildren; nIndex++)
				MeasureOrIgnoreChild(InternalChildren[nIndex], availableSize, sizeMeasure, ref sizeDesired);

			// focus
			if (nFirstIndex >= 0 && nFirstIndex < cChildren && nFirstIndex != m_nMostRecentFirstIndex && Math.Abs(fIndex - nFirstIndex) < .1)
			{
				// The focus step runs only when the leading child exists, differs from the last
				// one handled, and Index is within 0.1 above a whole number. For example, 3.05
				// qualifies but 3.2 and 2.95 do not. The index is recorded even when no focus
				// change follows.
				UIElement element = InternalChildren[nFirstIndex];
				m_nMostRecentFirstIndex = nFirstIndex;
				// Focus moves only when AutoFocus is set on the child and the current keyboard
				// focus is not already inside it.
				if (GetAutoFocus(element) && !VisualTreeUtility.IsWithin(System.Windows.Input.Keyboard.FocusedElement as DependencyObject, element))
					ElementUtility.FocusDefault(element);
			}

			return sizeDesired;
		}

		private void MeasureChild(
			UIElement elemChild,
			Size availableSize,
			Size sizeMeasure,
			ref Size sizeDesired)
		{
			// Sets Visibility back to Visible, because an earlier measure may have collapsed this
			// child while it was outside the window.
			elemChild.Visibility = Visibility.Visible;
			elemChild.Measure(sizeMeasure);
			if (double.IsInfinity(availableSize.Width))
				sizeDesired.Width = Math.Max(sizeDesired.Width, elemChild.DesiredSize.Width);
			if (double.IsInfinity(availableSize.Height))
				sizeDesired.Height = Math.Max(sizeDesired.Height, elemChild.DesiredSize.Height);
		}

		private void MeasureOrIgnoreChild(
			UIElement elemChild,
			Size availableSize,
			Size sizeMeasure,
			ref Size sizeDesired)
		{
			// A child outside the window keeps its layout only with KeepVisible set; otherwise it
			// is collapsed, and ArrangeOrIgnoreChild later skips it as well.
			if (GetKeepVisible(elemChild))
				MeasureChild(elemChild, availableSize, sizeMeasure, ref sizeDesired);
			else
				elemChild.Visibility = System.Windows.Visibility.Collapsed;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			double fIndex = Index;
			int cChildren = InternalChildren.Count;
			int nFirstIndex = (int)Math.Floor(fIndex);
			int nLastIndex = nFirstIndex + Segments;
			if (nFirstIndex == (int)Math.Ceiling(fIndex))
				nLastIndex--;
			Orientation orientation = Orientation;
			// Slot length and strip offset. For example, a width of 300 with 3 segments gives
			// slots of 100, and Index 1.5 gives an offset of 150, so child 2 lands at 50 and child
			// 1 at -50, where it is partly clipped.
			double fChildLength = (orientation == Orientation.Horizontal ? finalSize.Width : finalSize.Height) / Segments;
			double fOffset = fIndex * fChildLength;
			Size sizeArrange;
			if (Orientation == Orientation.Horizontal)
				sizeArrange = new Size(finalSize.Width / Segments, finalSize.Height);
			else // Orientation.Vertical
				sizeArrange = new Size(finalSize.Width, finalSize.Height / Segments);
			for (int nIndex = Math.Max(nFirstIndex, 0); nIndex < cChildren && nIndex <= nLastIndex; nIndex++)
				ArrangeChild(InternalChildren[nIndex], sizeArrange, nIndex, fChildLength, fOffset, orientation);
			for (int nIndexEnd = Math.Min(nFirstIndex, cChildren), nIndex = 0; nIndex < nIndexEnd; nIndex++)
				ArrangeOrIgnoreChild(InternalChildren[nIndex], sizeArrange, nIndex, fChildLength, fOffset, orientation);
			for (int nIndex = nLastIndex + 1; nIndex < cChildren; nIndex++)
				ArrangeOrIgnoreChild(InternalChildren[nIndex], sizeArrange, nIndex, fChildLength, fOffset, orientation);
			// Always takes the whole final size, whatever the children measured.
			return finalSize;
		}

		/// <summary>
		/// Children outside the window are arranged only with KeepVisible set; the others were
		/// already collapsed during measure.
		/// </summary>
		private static void ArrangeOrIgnoreChild(
			UIElement elemChild,
			Size sizeArrange,
			int nIndex,
			double fChildLength,
			double fOffset,
			Orientation orientation)
		{
			if (GetKeepVisible(elemChild))
				ArrangeChild(elemChild, sizeArrange, nIndex, fChildLength, fOffset, orientation);
		}

		private static void ArrangeChild(
			UIElement elemChild,
			Size sizeArrange,
			int nIndex,
			double fChildLength,
			double fOffset,
			Orientation orientation)
		{
			// A child's position along the strip is its slot start minus the offset set by Index.
			double fLocation = fChildLength * nIndex - fOffset;
			if (orientation == Orientation.Horizontal)
				elemChild.Arrange(new Rect(new Point(fLocation, 0), sizeArrange));
			else // Orientation.Vertical
				elemChild.Arrange(new Rect(new Point(0, fLocation), sizeArrange));
		}
	}
}
