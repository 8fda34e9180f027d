/*
 * Hosts a clause visualizer display model in a WPF control. It keeps the scroll position of
 * GraphItemsControl and the model's CurrentPosition in step in both directions: scrolling writes a
 * new position to the model, and a model position change scrolls the items control. The
 * Scoped<bool> flag is raised around each direction so that neither handler reacts to the change
 * the other just made. Routed events bubbling up from GraphVisualization children are forwarded to
 * the model as display events. A hover event fires only after the pointer rests on a node for the
 * tooltip show delay.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Markup;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
	public partial class ClauseVisualizerResourceControl
	{
		/// <summary>
		/// Font size is divided by the pixel size of 10 points and multiplied by 100, giving a
		/// percentage: a font size equal to 10 points in pixels maps to 100, and twice that maps to
		/// 200.
		/// </summary>
		public static readonly IValueConverter FontSizeToScaleConverter =
			TypedValueConverter.Create(
				(double f) => f / 10.0.PointsToPixels() * 100.0);

		/// <summary>
		/// True while either sync direction is running, so the other direction's handler returns at
		/// once.
		/// </summary>
		private readonly Scoped<bool> m_sbNavigating;
		private readonly ClauseVisualizerResourceDisplay m_model;
		/// <summary>
		/// Null whenever no hover event is pending.
		/// </summary>
		private System.Windows.Threading.DispatcherTimer m_timerHover = null;

		public ClauseVisualizerResourceControl(
			ClauseVisualizerResourceDisplay model)
		{
			// Checked before anything is bound, because DataContext and every handler depend on
			// the model.
			if (model == null)
				throw new ArgumentNullException("model");

			m_model = model;
			DataContext = model;
			m_sbNavigating = new Scoped<bool>();

			// InitializeComponent must run before GraphItemsControl is touched, because that field
			// is created by the markup.
			InitializeComponent();
			// The cast throws InvalidCastException if the model's position is any other position
			// type.
			var positionCurrent = (ClauseVisualizerResourcePosition)model.CurrentPosition;
			GraphItemsControl.ScrollToItemAnchor(positionCurrent.Article, positionCurrent.Line);
			model.PropertyChanged += Model_PropertyChanged;

			// GraphVisualization raises these events with bubbling, so handlers on this ancestor
			// see them from every graph in the items control.
			AddHandler(GraphVisualization.GraphTextRightClick, new RoutedEventHandler(GraphNodeRightClickHandler));
			AddHandler(GraphVisualization.GraphTextMouseOver, new RoutedEventHandler(GraphNodeMouseOverHandler));
			AddHandler(GraphVisualization.GraphTextMouseLeave, new RoutedEventHandler(GraphNodeMouseLeaveHandler));
		}

		private void GraphNodeRightClickHandler(object sender, RoutedEventArgs e)
		{
			// GraphVisualization raises these events with the GraphText as source, so
			// OriginalSource is the node itself.
			GraphText gt = (GraphText)e.OriginalSource;
			m_model.DoRaiseDisplayEvent(ResourceDisplayAction.GraphNodeRightClick, gt);
		}

		private void GraphNodeMouseHover(GraphText node)
		{
			m_model.DoRaiseDisplayEvent(ResourceDisplayAction.GraphNodeMouseHover, node);
		}

		private void StopHoverTimer()
		{
			if (m_timerHover != null)
			{
				m_timerHover.Stop();
				m_timerHover = null;
			}
		}

		private void StartHoverTimer(GraphText node)
		{
			StopHoverTimer();
			// Any pending timer is dropped first, so at most one hover callback is ever queued.
			// The delay is this control's tooltip initial show delay.
			m_timerHover = DispatcherUtility.CallSoon(System.TimeSpan.FromMilliseconds(ToolTipService.GetInitialShowDelay(this)), () => GraphNodeMouseHover(node));
		}

		private void GraphNodeMouseOverHandler(object sender, RoutedEventArgs e)
		{
			GraphText gt = (GraphText)e.OriginalSource;
			// GraphVisualization raises mouse-over on every mouse move inside a node, so this
			// restarts the timer each time. The hover event therefore fires only once the pointer
			// has been still for the whole delay.
			StartHoverTimer(gt);
			m_model.DoRaiseDisplayEvent(ResourceDisplayAction.GraphNodeMouseOver, gt);
		}

		private void GraphNodeMouseLeaveHandler(object sender, RoutedEventArgs e)
		{
			GraphText gt = (GraphText)e.OriginalSource;
			StopHoverTimer();
			m_model.DoRaiseDisplayEvent(ResourceDisplayAction.GraphNodeMouseLeave, gt);
		}

		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			// A click that nothing handled moves keyboard focus into this control if focus is
			// elsewhere.
			if (!e.Handled && !IsKeyboardFocusWithin)
				ElementUtility.FocusDefault(this);

			base.OnPreviewMouseDown(e);
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);

			// clear selection state but dont select ClauseVisualizerGraphVisualization clicked 
			if (!e.Handled)
			{
				// A click that lands outside every GraphVisualization clears the selection in all
				// graphs; clicks inside a graph leave selection to that graph's own handler.
				if (VisualTreeUtility.FindAncestorOrSelf<GraphVisualization>(e.OriginalSource as DependencyObject) == null)
				{
					var seqGraphVisualization =
						VisualTreeUtility.FindDescendants<GraphVisualization>(GraphItemsControl)
						;
					foreach (var graphControl in seqGraphVisualization)
					{
						graphControl.Model.Selection.ClearSelection();
					}
				}
			}

			// update the visuals
			{
				// Every graph is repainted even if the event was handled, so selection styling
				// stays current.
				var seqGraphControl =
					VisualTreeUtility.FindDescendants<GraphVisualization>(GraphItemsControl)
					;
				foreach (var graphControl in seqGraphControl)
				{
					graphControl.InvalidateVisual();
				}
			}
		}



		/// <summary>
		/// RenderSeparators draws to this control's width, so all graphs must repaint whenever it
		/// resizes.
		/// </summary>
		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);

			var seqGraphControl =
				VisualTreeUtility.FindDescendants<GraphVisualization>(GraphItemsControl)
				;
			foreach (var graphControl in seqGraphControl)
			{
				graphControl.InvalidateVisual();
			}
		}

		private void ScrollViewer_OnScrollChanged(
			object sender,
			ScrollChangedEventArgs e)
		{
			var topItemAnchor = GraphItemsControl.GetTopItemAnchor();

			// Nothing happens while a model-driven scroll is running, or when no item is at the
			// top.
			if (!m_sbNavigating.Value && topItemAnchor != null)
			{
				var scrollAmount = Math.Abs(e.VerticalChange);

				if (scrollAmount > 0)
				{
					using (m_sbNavigating.SetValue(true))
					{
						ClauseVisualizerResourcePosition positionNew;

						// The new position is built from the top item's index and anchor; the
						// middle argument is always 0.
						positionNew = new ClauseVisualizerResourcePosition(m_model.Resource as ClauseVisualizerResource, GraphItemsControl.TopItemIndex, 0, (int)topItemAnchor);

						// A jump larger than one viewport counts as navigation, and a smaller
						// scroll only updates the position. With a 500 px viewport, a 800 px
						// change calls NavigateToPosition, while a 120 px change calls
						// SetPosition.
						if (scrollAmount > e.ViewportHeight)
						{
							m_model.NavigateToPosition(positionNew);
						}
						else
						{
							m_model.SetPosition(positionNew);
						}
					}
				}
			}
		}

		private void Model_PropertyChanged(
			object sender,
			System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only CurrentPosition changes made outside this control's own scroll handling move
			// the view.
			if (!m_sbNavigating.Value && e.HasChanged(ResourceDisplay.CurrentPositionProperty))
			{
				using (m_sbNavigating.SetValue(true))
				{
					var position = (ClauseVisualizerResourcePosition)m_model.CurrentPosition;
					GraphItemsControl.ScrollToItemAnchor(position.Article, position.Line);
				}
			}
		}
	}
}
