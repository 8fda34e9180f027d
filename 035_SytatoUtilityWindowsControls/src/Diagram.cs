/*
 * Lays out and shows a DiagramModel. Setting Model or Skin rebuilds the children: one DiagramEdges
 * element goes in first, then one node element per node model, so the edges render behind the
 * nodes. Measure sizes the panel to the farthest node corner. Arrange puts each node at its model
 * position and stretches the edges element over the whole panel. GetNodeSnapPoint finds a node by
 * id and maps its snap point into panel coordinates.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility.ViewModels;

namespace Sytato.Utility.Windows.Controls
{
	/// <summary>
	/// Shows a DiagramModel: a DiagramNode (a FixedSizeDiagramNode for fixed-size nodes) at each node's position, and
	/// the edges between them drawn in the Skin's style behind the nodes.
	/// </summary>
	public class Diagram : Panel, IDiagramView
	{
		public static readonly DependencyProperty ModelProperty = DependencyPropertyUtility.Register<DiagramModel, Diagram>("Model", (DiagramModel) null, x => (oldValue, newValue) => x.Rebuild());
		public static readonly DependencyProperty SkinProperty = DependencyPropertyUtility.Register<DiagramSkin, Diagram>("Skin", (DiagramSkin) null, x => (oldValue, newValue) => x.Rebuild());

		public DiagramModel Model
		{
			get { return (DiagramModel) GetValue(ModelProperty); }
			set { SetValue(ModelProperty, value); }
		}

		public DiagramSkin Skin
		{
			get { return (DiagramSkin) GetValue(SkinProperty); }
			set { SetValue(SkinProperty, value); }
		}

		/// <summary>
		/// Returns null when no node has the id; with duplicate ids, the first matching child wins.
		/// </summary>
		public Point? GetNodeSnapPoint(string strNodeId)
		{
			DiagramNode node = Children.OfType<DiagramNode>().FirstOrDefault(n => n.Model.Id == strNodeId);
			return node == null ? default(Point?) : node.TranslatePoint(node.GetSnapPoint(), this);
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			var size = new Size();
			foreach (UIElement child in InternalChildren)
			{
				// Infinite space lets each child take its natural size; a node at (100, 50) with a
				// desired size of 80 by 30 makes the panel at least 180 by 80.
				child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				var node = child as DiagramNode;
				if (node != null)
				{
					size.Width = Math.Max(size.Width, node.Model.Position.X + node.DesiredSize.Width);
					size.Height = Math.Max(size.Height, node.Model.Position.Y + node.DesiredSize.Height);
				}
			}
			return size;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement child in InternalChildren)
			{
				var node = child as DiagramNode;
				child.Arrange(node == null
					? new Rect(finalSize)
					: new Rect(new Point(node.Model.Position.X, node.Model.Position.Y), node.DesiredSize));
			}
			return finalSize;
		}

		private void Rebuild()
		{
			Children.Clear();
			DiagramModel model = Model;
			// The children are already cleared, so with either property null the panel stays
			// empty.
			if (model == null || Skin == null)
				return;
			Children.Add(new DiagramEdges(model.Edges, Skin, this));
			foreach (DiagramNodeModel nodeModel in model.Nodes)
				Children.Add(nodeModel is FixedSizeDiagramNodeModel ? new FixedSizeDiagramNode((FixedSizeDiagramNodeModel) nodeModel) : new DiagramNode(nodeModel));
		}
	}
}
