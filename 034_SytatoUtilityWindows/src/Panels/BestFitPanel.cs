using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.Utility.Windows.Panels
{
	/// <summary>
	/// The BestFitPanel is a control that resizes itself to fit the height of the items it contains.
	/// </summary>
	public sealed class BestFitPanel : Panel
	{
		public static readonly DependencyProperty OrientationOverrideProperty = DependencyPropertyUtility<BestFitPanel>.Register(x => x.OrientationOverride, null);

		public Orientation? OrientationOverride
		{
			get { return (Orientation?)GetValue(OrientationOverrideProperty); }
			set { SetValue(OrientationOverrideProperty, value); }
		}

		/// <summary>
		/// Members that are not rendered will be hidden, and those that are
		/// will be arranged so they take up exactly as much size as they need.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Hide any child that is not to be displayed
			foreach (UIElement element in this.InternalChildren)
			{
				// Arranging at zero size hides the children that were not chosen without removing
				// them from the visual tree.
				if (m_elemRenderedChild != element)
					element.Arrange(new Rect(0.0, 0.0, 0.0, 0.0));
			}

			// Fields set in MeasureOverride are used here, so arrange must follow measure.
			if (m_elemRenderedChild == null)
				return new Size(0.0, 0.0);

			// Arrange the child that we want visible.
			Size sizeChildArrange = new Size(
				Math.Min(m_elemRenderedChild.DesiredSize.Width, finalSize.Width),
				Math.Min(m_elemRenderedChild.DesiredSize.Height, finalSize.Height)
				);

			m_elemRenderedChild.Arrange(new Rect(0, 0, sizeChildArrange.Width, sizeChildArrange.Height));

			return sizeChildArrange;
		}

		private UIElement m_elemRenderedChild;
		
		/// <summary>
		/// Pick the child that has the largest width inside available height we have.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			// With no override, the panel fits by height when the height is bounded and by width
			// when the available height is infinite.
			Orientation orientation = OrientationOverride.HasValue ? OrientationOverride.Value : double.IsInfinity(availableSize.Height) ? Orientation.Horizontal : Orientation.Vertical;

			List<UIElement> listChildSizes = new List<UIElement>();
			Size sizeChildMax = new Size(0.0, 0.0);
			// First measure everything up-till the children can theoretically be.
			foreach (UIElement element in this.InternalChildren)
			{
				listChildSizes.Add(element);
				// Measuring with infinite space records each child's natural size, which the
				// selection below compares.
				element.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
				sizeChildMax.Height = Math.Max(element.DesiredSize.Height, sizeChildMax.Height);
				sizeChildMax.Width = Math.Max(element.DesiredSize.Width, sizeChildMax.Width);
			}
			
			// Now find which child takes up more height
			listChildSizes.Sort(delegate(UIElement left, UIElement right) { if(orientation == Orientation.Vertical) return right.DesiredSize.Height.CompareTo(left.DesiredSize.Height); else return right.DesiredSize.Width.CompareTo(left.DesiredSize.Width); });

			// Find which child takes up more height, but still fits inside our available height and has since been measured.
			m_elemRenderedChild = null;
			foreach (UIElement element in listChildSizes)
			{
				// Children with a zero extent are skipped, so collapsed or empty children are
				// never chosen while another is measurable.
				var bMeasured = orientation == Orientation.Vertical ? (availableSize.Height >= element.DesiredSize.Height) && element.DesiredSize.Height > 0 : (availableSize.Width >= element.DesiredSize.Width) && element.DesiredSize.Width > 0;
				if (m_elemRenderedChild == null)
				{
					if (bMeasured)
					{
						m_elemRenderedChild = element;
						break;
					}
				}
			}
			
			// Make sure this child takes up as small a height as possible
			if (m_elemRenderedChild == null)
			{
				// When nothing fits, takes the smallest measurable child, walking the descending
				// list from its end.
				for (int nIndex = listChildSizes.Count - 1; nIndex >= 0; --nIndex)
				{
					UIElement element = listChildSizes[nIndex];
					var bMeasured = orientation == Orientation.Vertical ? element.DesiredSize.Height > 0 : element.DesiredSize.Width > 0;
					if (bMeasured)
					{
						m_elemRenderedChild = element;
						break;
					}
				}
			}

			if (m_elemRenderedChild == null)
			{
				// Last resort when every child measures zero: the first child of the sorted list.
				m_elemRenderedChild = listChildSizes.FirstOrDefault();
			}

			if (m_elemRenderedChild == null)
				return new Size(0.0, 0.0);

			// Then measure that child.
			m_elemRenderedChild.Measure(availableSize);
			return m_elemRenderedChild.DesiredSize;
		}
	}
}
