/*
 * Draws a GraphDisplayModel's nodes, titles, edges and separators as a single element, and turns
 * mouse input into hover styling, selection and bubbling routed events. Setting Model runs
 * ModelPropertyChanged, which moves the StylesChanged and SelectionCleared subscriptions to the
 * new model. It then has ClauseVisualizerUtility.PrepareVisuals fill m_dictNodeToVisualization and
 * the grid. Every other member indexes that dictionary, so it needs an entry for each node, title
 * and edge end. Layout reports the grid's total size and widens the grid to the arranged width.
 * Rendering paints a white background, then edges, separators and text in that order, so text lies
 * above lines. Selection and hover calls act on a visualization's TargetNode when it has one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Markup;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
	public class GraphVisualization
		: FrameworkElement
	{
		// right-click on node
		public static readonly RoutedEvent GraphTextRightClick = EventManager.RegisterRoutedEvent(
			"GraphTextRightClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GraphVisualization)
			);

		// mouse over node
		public static readonly RoutedEvent GraphTextMouseOver = EventManager.RegisterRoutedEvent(
			"GraphTextMouseOver", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GraphVisualization)
			);

		// previous hover node no longer hovered
		public static readonly RoutedEvent GraphTextMouseLeave = EventManager.RegisterRoutedEvent(
			"GraphTextMouseLeave", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(GraphVisualization)
			);

		/// <summary>
		/// Used only to report an out-of-range line before GetOffsetFromLine throws.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger("GraphVisualization");

		/// <summary>
		/// AffectsRender repaints the element whenever Model is replaced, and ModelPropertyChanged
		/// rebuilds the visuals for the new model.
		/// </summary>
		public static readonly DependencyProperty ModelProperty = DependencyPropertyUtility.Register<GraphDisplayModel, GraphVisualization>(
				"Model",
				null,
				FrameworkPropertyMetadataOptions.AffectsRender,
				c => c.ModelPropertyChanged
				);

		/// <summary>
		/// Filled by PrepareVisuals; a lookup for a GraphText it did not add throws
		/// KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<GraphText, GraphTextVisualization> m_dictNodeToVisualization;
		private readonly GridVisualization m_grid;

		public GraphVisualization()
		{
			m_dictNodeToVisualization = new Dictionary<GraphText, GraphTextVisualization>();
			m_grid = new GridVisualization();
		}

		public double GetOffsetFromLine(int nLine)
		{
			// Valid lines run from 0 to RowCount inclusive; any other value is logged and then
			// throws IndexOutOfRangeException.
			if (nLine < 0 || nLine > m_grid.RowCount)
			{
				Log.Error("Line is not valid. {0} must be greater than 0 and less than {1}", nLine, m_grid.RowCount);
				throw new IndexOutOfRangeException();
			}
			return m_grid.GetRowOffset(nLine);
		}

		public int GetLineFromOffset(double fOffset)
		{
			if (fOffset < 0)
			{
				return 0;
			}
			return m_grid.GetRowFromOffset(fOffset);
		}

		/// <summary>
		/// Clears selection for every nodes and titles
		/// </summary>
		public void ClearSelectionStyle()
		{
			// This resets only the visual selection styling; callers clear Model.Selection
			// separately.
			foreach (var node in Model.Nodes)
			{
				Deselect(node);
			}

			foreach (var title in Model.Titles)
			{
				Deselect(title);
			}
		}

		public GraphDisplayModel Model
		{
			get
			{
				return (GraphDisplayModel)GetValue(ModelProperty);
			}
			set
			{
				SetValue(ModelProperty, value);
			}
		}

		public void RenderTo(DrawingContext drawingContext)
		{
			if (Model != null)
			{
				// The background covers the whole grid, not just the visible area.
				drawingContext.DrawRectangle(Brushes.White, null, new Rect(0, 0, m_grid.TotalWidth, m_grid.TotalHeight));

				RenderEdges(drawingContext);
				RenderSeparators(drawingContext);
				RenderText(drawingContext);
			}
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			return new Size(m_grid.TotalWidth, m_grid.TotalHeight);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The arranged width becomes the grid's minimum width, so the grid can stretch to fill
			// the space it is given.
			m_grid.SetMinWidth(finalSize.Width);
			InvalidateVisual();

			return finalSize;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			RenderTo(drawingContext);
		}

		#region Interactivity

		/// <summary>
		/// The first pass ends hover on every node whose visualization is marked hovered but whose
		/// own bounds, target bounds and visible linked bounds no longer contain the pointer. The
		/// second pass marks the first visible node under the pointer as hovered.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (Model != null)
			{
				var ptPos = e.GetPosition(this);

				//Hover node
				foreach (var node in Model.Nodes)
				{
					var nodeVis = m_dictNodeToVisualization[node];

					if (nodeVis.IsVisible && nodeVis.IsMouseOver)
					{
						var boundsNode = nodeVis.GetBounds();
						var inNodeBound = boundsNode.Contains(ptPos);

						if (!inNodeBound && nodeVis.TargetNode != null)
						{
							var nodeTarget = nodeVis.TargetNode;
							// If the target is hidden, the node keeps its hover state for this
							// move.
							if (!nodeTarget.IsVisible)
							{
								continue;
							}
							var boundsTarget = nodeTarget.GetBounds();
							inNodeBound = boundsTarget.Contains(ptPos);
						}

						if (!inNodeBound)
						{
							// Hover also survives while the pointer is over any visible linked
							// visualization of the node.
							foreach (var link in m_dictNodeToVisualization[node].Linked.Where(link => link.IsVisible))
							{
								var boundsLink = link.GetBounds();
								if (boundsLink.Contains(ptPos))
								{
									inNodeBound = true;
									break;
								}
							}
						}

						if (!inNodeBound)
						{
							Node_MouseLeave(node);
							InvalidateVisual();
						}
					}
				}

				foreach (var node in Model.Nodes)
				{
					var nodeVis = m_dictNodeToVisualization[node];

					if (nodeVis.IsVisible)
					{
						if (nodeVis.GetBounds().Contains(ptPos))
						{
							Node_MouseOver(node);
							// Raised on every move over a node, not once per entry; the hosting
							// control relies on this to restart its hover timer.
							RaiseEvent(new RoutedEventArgs(GraphTextMouseOver, node));
							InvalidateVisual();
							break;
						}
					}
				}
			}
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);

			if (Model != null)
			{
				// A leave event is raised for every node, including nodes that were not hovered.
				foreach (var graphNode in Model.Nodes)
				{
					RaiseEvent(new RoutedEventArgs(GraphTextMouseLeave, graphNode));
					Node_MouseLeave(graphNode);
				}
				InvalidateVisual();
			}
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);

			if (Model != null)
			{
				// Only Ctrl held on its own keeps the current selection and adds to it; any other
				// combination, such as Ctrl+Shift, clears it first.
				if (Keyboard.Modifiers != ModifierKeys.Control)
				{
					ClearSelectionStyle();
					Model.Selection.ClearSelection();
				}

				var ptPos = e.GetPosition(this);

				// Every visible node and title under the point is selected, not just the first
				// one.
				foreach (var node in this.Model.Nodes.Cast<GraphText>().Concat<GraphText>(this.Model.Titles))
				{
					var visual = m_dictNodeToVisualization[node];

					if (visual.IsVisible)
					{
						if (visual.GetBounds().Contains(ptPos))
						{
							Select(node);
						}
					}
				}

				InvalidateVisual();
			}
		}

		protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseRightButtonUp(e);

			if (Model != null)
			{
				var ptPos = e.GetPosition(this);
				#region nodes
				// A right-click on an unselected node replaces the selection with that node before
				// the event is raised. If the node is still not in Model.Selection after the
				// handlers run, both the styling and the model selection are cleared.
				foreach (var node in this.Model.Nodes)
				{
					var visual = m_dictNodeToVisualization[node];
					if (visual.IsVisible)
					{
						var boundsNode = visual.GetBounds();
						if (boundsNode.Contains(ptPos))
						{
							if (!Model.Selection.SelectedText.Contains(node))
							{
								Model.Selection.ClearSelection();
									Select(node);
							}

							RaiseEvent(new RoutedEventArgs(GraphTextRightClick, node));

							//clear selection when right-click on not-selected node
							if (Model.Selection.IsSelected(node))
							{
								break;
							}
							ClearSelectionStyle();
							Model.Selection.ClearSelection();
							break;

						}
					}
				}
				#endregion

				#region titles
				// Titles are checked even after a node matched, because the break above leaves
				// only the node loop.
				foreach (var title in this.Model.Titles)
				{
					var visual = m_dictNodeToVisualization[title];
					if (visual.IsVisible)
					{
						if (visual.GetBounds().Contains(ptPos))
						{
							if (!Model.Selection.SelectedText.Contains(title))
							{
								Model.Selection.ClearSelection();
									Select(title);
							}

							RaiseEvent(new RoutedEventArgs(GraphTextRightClick, title));

							//clear selection when right-clicked on not-selected node
							if (Model.Selection.IsSelected(title))
							{
								break;
							}
							ClearSelectionStyle();
							Model.Selection.ClearSelection();
							break;

						}
					}
				}
				#endregion
			}

			// Repaints even when Model is null.
			InvalidateVisual();
		}


		private void Select(GraphText node)
		{
			var visNode = m_dictNodeToVisualization[node];
			SelectImpl(visNode.TargetNode ?? visNode);
		}

		private static void SelectImpl(GraphTextVisualization visualization)
		{
			// The selection state changes only when it differs, so repeated selects and deselects
			// cause no extra work.
			if (!visualization.IsSelected)
				visualization.Select();
		}

		private void Deselect(GraphText node)
		{
			var visNode = m_dictNodeToVisualization[node];
			DeselectImpl(visNode.TargetNode ?? visNode);
		}

		private static void DeselectImpl(GraphTextVisualization visualization)
		{
			if (visualization.IsSelected)
				visualization.Deselect();
		}


		private void Node_MouseOver(GraphText node)
		{
			var visNode = m_dictNodeToVisualization[node];
			Node_MouseEnterImpl(visNode.TargetNode ?? visNode);
		}

		private static void Node_MouseEnterImpl(GraphTextVisualization visualization)
		{
			visualization.MouseOver();
		}

		private void Node_MouseLeave(GraphText node)
		{
			var visNode = m_dictNodeToVisualization[node];
			Node_MouseLeaveImpl(visNode.TargetNode ?? visNode);
		}

		private static void Node_MouseLeaveImpl(GraphTextVisualization visualization)
		{
			visualization.MouseLeave();
		}

		#endregion

		#region Render Helpers

		/// <summary>
		/// When both ends are visible, the edge is drawn with its own bends and class. When only
		/// the source is visible, a bent edge of class "autoedge" goes to each visible descendant
		/// of the hidden target. Edges from a hidden source are not drawn.
		/// </summary>
		private void RenderEdges(DrawingContext drawingContext)
		{
			foreach (var edge in Model.Edges)
			{
				var visSource = m_dictNodeToVisualization[edge.Source];
				var visTarget = m_dictNodeToVisualization[edge.Target];

				if (visSource.IsVisible && visTarget.IsVisible)
				{
					RenderEdge(drawingContext, edge.Source, edge.Target, edge.BendsToTarget, edge.Class);
				}
				else if (visSource.IsVisible)
				{
					var visTargetDecedents = ClauseVisualizerUtility.GetVisibleDescendants(visTarget);
					foreach (var vTarget in visTargetDecedents)
					{
						RenderEdge(drawingContext, edge.Source, vTarget.Text, true, "autoedge");
					}
				}
			}
		}

		private void RenderEdge(
			DrawingContext drawingContext, GraphText graphTextSource, GraphText graphTextTarget, bool bBends, string strBaseClass)
		{
			Point ptStart, ptBend, ptEnd;
			GetEdgePoints(graphTextSource, graphTextTarget, bBends, out ptStart, out ptBend, out ptEnd);
			var seqClasses = ClauseVisualizerUtility.GetEdgeClasses(Model, m_dictNodeToVisualization, strBaseClass, graphTextSource, graphTextTarget);
			DrawLine(ptStart, ptBend, ptEnd, drawingContext, seqClasses, bBends);
		}

		private void GetEdgePoints(GraphText graphTextSource, GraphText graphTextTarget, bool bBends,
			out Point ptStart, out Point ptBend, out Point ptEnd)
		{
			var visEdgeSource = m_dictNodeToVisualization[graphTextSource];
			var rectEdgeSource = visEdgeSource.GetBounds();

			var visEdgeTarget = m_dictNodeToVisualization[graphTextTarget];
			var rectEdgeTarget = visEdgeTarget.GetBounds();

			// The edge starts at the centre of the source bounds.
			ptStart = new Point(rectEdgeSource.X + (rectEdgeSource.Width / 2), rectEdgeSource.Y + (rectEdgeSource.Height / 2));
			
			// The edge ends at the target's centre when both texts share a column; otherwise it
			// ends at the target's left edge.
			ptEnd = new Point(rectEdgeTarget.X + (graphTextSource.Column == graphTextTarget.Column ? (rectEdgeTarget.Width / 2) : 0), rectEdgeTarget.Y + (rectEdgeTarget.Height / 2));

			ptBend = new Point();
			if (bBends)
			{
				// The search goes left from the column next to the source for the first occupied
				// column strictly before the target, and falls back to the source column. For a
				// source in column 4 and a target in column 1, columns 3 and 2 are tried. If only
				// 2 is occupied, the bend goes in column 2; if neither is, it goes in column 4.
				// The bend sits at the centre of that column's cell on the target's line.
				var col = -1;
				for (var c = graphTextSource.Column - 1; c > graphTextTarget.Column; --c)
				{
					if (m_grid.IsColumnOccupied(c))
					{
						col = c;
						break;
					}
				}

				if (col == -1)
				{
					col = graphTextSource.Column;
				}

				var rect = m_grid.GetCellBounds(col, graphTextTarget.Line);
				ptBend = new Point(rect.X + (rect.Width / 2), rect.Y + (rect.Height / 2));
			}

			var ptTargetNode = bBends ? ptBend : ptEnd;

			double xIntersection;
			double yIntersection;

			var visEdge = m_dictNodeToVisualization[graphTextSource];//Intentionally non-Visual
			// The source's padding widens both the source and the target rectangles before
			// clipping.
			var thickness = visEdge.Padding;
			var tPadding = thickness.Left + thickness.Right;
			var vPadding = thickness.Top + thickness.Bottom;

			//From the source Node to the first bent or the end target
			if (MathUtility.RectLineSegmentIntersection(rectEdgeSource.X - (tPadding / 2), rectEdgeSource.Y - (vPadding / 2),
				rectEdgeSource.Width + tPadding, rectEdgeSource.Height + vPadding,
				ptStart.X, ptStart.Y, ptTargetNode.X, ptTargetNode.Y, out xIntersection, out yIntersection))
			{
				ptStart = new Point(xIntersection, yIntersection);
			}

			//From the target Node
			var ptNodeEnd = bBends ? ptBend : ptStart;
			if (MathUtility.RectLineSegmentIntersection(rectEdgeTarget.X - (tPadding / 2), rectEdgeTarget.Y - (vPadding / 2),
				rectEdgeTarget.Width + tPadding, rectEdgeTarget.Height + vPadding,
				ptNodeEnd.X, ptNodeEnd.Y, ptEnd.X, ptEnd.Y, out xIntersection, out yIntersection))
			{
				ptEnd = new Point(xIntersection, yIntersection);
			}
		}

		private void RenderSeparators(DrawingContext drawingContext)
		{
			var parent = VisualTreeUtility.FindAncestor<ClauseVisualizerResourceControl>(this);
			var graphWidth = ActualWidth;
			if (parent != null)
			{
				// Separators span the wider of the hosting control and this element, so they reach
				// across the full content width.
				graphWidth = Math.Max((parent).ActualWidth, this.ActualWidth);
			}

			//Needs to be the full width of the content being rendered
			var graphWidthForClosure = graphWidth;

			foreach (var sep in Model.Separators)
			{
				var seqClass = new List<String>(1) { sep.Class };

				var height = m_grid.GetRowHeight(sep.Line);
				// Each separator runs through the vertical middle of its row.
				var y = m_grid.GetRowOffset(sep.Line) + (height / 2);
				DrawLine(new Point(0, y), new Point(), new Point(graphWidthForClosure, y), drawingContext, seqClass, false);
			}
		}

		private void DrawLine(Point ptStart, Point ptBend, Point ptEnd, DrawingContext drawingContext, IEnumerable<String> seqClasses, bool bBends)
		{
			// Every style value is looked up in the model's style sheet using the given class
			// list.
			var lineWidth = GraphStyleHelper.GetLineWidth(Model.StyleSheet, seqClasses);
			var arrowWidth = GraphStyleHelper.GetArrowWidth(Model.StyleSheet, seqClasses);
			var arrowHeight = GraphStyleHelper.GetArrowHeight(Model.StyleSheet, seqClasses);
			var arrowInset = GraphStyleHelper.GetArrowInset(Model.StyleSheet, seqClasses);
			var arrowData = new ArrowData(lineWidth, arrowHeight, arrowWidth, arrowInset);

			//Minus out the thickness of the arrowhead
			var ptBendDirection = ptEnd - (bBends ? ptBend : ptStart);
			ptBendDirection.Normalize();
			ptEnd -= ptBendDirection * (arrowData.Height * lineWidth);

			var color = new SolidColorBrush(GraphStyleHelper.GetColor(Model.StyleSheet, seqClasses)).Frozen();

			var linePen = new Pen(color, lineWidth);
			linePen.DashStyle = GraphStyleHelper.GetDashStyle(Model.StyleSheet, seqClasses);
			linePen.Freeze();

			if (bBends)
			{
				drawingContext.DrawLine(linePen, ptStart, ptBend);
				drawingContext.DrawLine(linePen, ptBend, ptEnd);
			}
			else
			{
				drawingContext.DrawLine(linePen, ptStart, ptEnd);
			}

			// The arrowhead is drawn at the shortened end, pointing along the last segment.
			drawingContext.DrawGeometry(color, new Pen(color, lineWidth).Frozen(), GeometryUtility.CreateArrow(ptBendDirection, ptEnd, arrowData));
		}

		private void RenderText(DrawingContext drawingContext)
		{
			// Titles come after nodes, so they are painted over them.
			foreach (var node in this.Model.Nodes.Cast<GraphText>().Concat(this.Model.Titles))
			{
				var visNode = m_dictNodeToVisualization[node];
				if (visNode.IsVisible)
				{
					visNode.Render(drawingContext);
				}
			}
		}

		/// <summary>
		/// Also handles SelectionCleared. Visuals are rebuilt, then measured and painted again,
		/// because styles can change text sizes.
		/// </summary>
		private void StylesChanged(object sender, EventArgs e)
		{
			ClauseVisualizerUtility.PrepareVisuals(Model, m_dictNodeToVisualization, m_grid);
			InvalidateMeasure();
			InvalidateVisual();
		}

		/// <summary>
		/// The old model is unsubscribed before the new one is subscribed, so a replaced model can
		/// no longer trigger rebuilds here.
		/// </summary>
		private void ModelPropertyChanged(GraphDisplayModel modelOld, GraphDisplayModel modelNew)
		{
			if (modelOld != null)
			{
				modelOld.StyleSheet.StylesChanged -= this.StylesChanged;
				modelOld.Selection.SelectionCleared -= this.StylesChanged;
			}

			if (modelNew != null)
			{
				modelNew.StyleSheet.StylesChanged += this.StylesChanged;
				modelNew.Selection.SelectionCleared += this.StylesChanged;
			}

			// Model already holds the new value, so the dictionary and grid are rebuilt for it.
			if (Model != null)
			{
				ClauseVisualizerUtility.PrepareVisuals(Model, m_dictNodeToVisualization, m_grid);
			}
		}
		#endregion
	}
}
