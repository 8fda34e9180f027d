using Sytato.Utility.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
namespace Sytato.Utility.Windows.Controls
{
	public sealed partial class RingGraphControl
	{
		#region . methods protected .
		//--------------------------

		/// <summary>
		/// Called when a <see cref="DependencyProperty"/> of the control changes.
		/// </summary>
		/// <param name="e">The event arguments for this event.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (Equals(e.Property, ModelProperty))
			{
				// The selection is cleared before Segments is rebuilt, because the old index may
				// be out of range for the new model. Clearing it also clears SelectedValue through
				// the SelectedIndex branch below, which does not read Segments when the value is
				// null.
				SelectedIndex = null;
				Segments = new List<RingGraphSegment>(RingGraphViewImpl.BuildSegments(Model)).AsReadOnly();

				RingGraphViewImpl.ClearTooltip(this);

				// Cache keys are indices into the old segment list, so they must be discarded.
				m_dictTooltipCache.Clear();
			}

			if (Equals(e.Property, SelectedIndexProperty))
			{
				// A non-null SelectedIndex must lie within Segments, or the indexer throws.
				SelectedValue = SelectedIndex == null ? null : Segments[SelectedIndex.Value].Data;
			}
		}

		/// <summary>
		/// Measures the size required by the graph, including selection offset and labels.
		/// </summary>
		/// <param name="availableSize">The available size that was given by the layout system.</param>
		/// <returns>The size that is required.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			// The width allows four radii and the height two. With the defaults, 100 + 7.5 + 20 =
			// 127.5 gives 510 by 255, capped at the available size.
			double fRadius = OuterRadius + SelectionOffset + LabelOffset;
			return new Size(Math.Min(fRadius * 4, availableSize.Width), Math.Min(fRadius * 2, availableSize.Height));
		}

		/// <summary>
		/// Arranges the graph within the final size.
		/// </summary>
		/// <param name="finalSize">The final area that this element should use.</param>
		/// <returns>The actual size used.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// The arranged size is never smaller than DesiredSize, even if that exceeds finalSize.
			Size sizeNew = new Size(Math.Max(finalSize.Width, this.DesiredSize.Width), Math.Max(finalSize.Height, this.DesiredSize.Height));
			RingGraphViewImpl.ArrangeView(this, sizeNew);

			return sizeNew;
		}

		/// <summary>
		/// When overridden in a derived class, participates in rendering operations that are directed by the layout system.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
		protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
		{
			Rect rect = new Rect(RenderSize);
			drawingContext.PushClip(new RectangleGeometry(rect));
			// A transparent fill makes the whole rectangle hit-testable, so mouse move and
			// button-up events also arrive over empty space. The PushClip must stay paired with
			// the Pop below.
			drawingContext.DrawRectangle(Brushes.Transparent, null, rect);

			RingGraphViewImpl.DrawSegments(this, new RingGraphDrawingContext(this, drawingContext));
			drawingContext.Pop();
		}

		/// <summary>
		/// Called when the size of a control changes.
		/// </summary>
		/// <param name="sizeInfo">Information about the new size of the control.</param>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			InvalidateVisual();
			base.OnRenderSizeChanged(sizeInfo);
		}

		/// <summary>
		/// Called when the left mouse button is released while the mouse pointer is over this element.
		/// </summary>
		/// <param name="e">Information about the mouse button event.</param>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			RingGraphViewImpl.HandleMouseUp(this, Mouse.GetPosition(this));
		}

		/// <summary>
		/// Called before the MouseMove event occurs.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			RingGraphViewImpl.HandleMouseMove(this, Mouse.GetPosition(this));
		}

		/// <summary>
		/// Called when the mouse leaves the element; hides the tooltip.
		/// </summary>
		/// <param name="e">Event data for the event.</param>
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			RingGraphViewImpl.ClearTooltip(this);
		}

		//--------------------------
		#endregion
	}
}
