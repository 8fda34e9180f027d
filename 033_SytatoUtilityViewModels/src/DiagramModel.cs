using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	/// A diagram: its title, the node it centres on, its nodes and the edges between them.
	/// </summary>
	public class DiagramModel
	{
		public DiagramModel(string strTitle, string strCurrentNodeId, IEnumerable<DiagramNodeModel> nodes, IEnumerable<DiagramEdgeModel> edges)
		{
			Title = strTitle;
			CurrentNodeId = strCurrentNodeId;
			Nodes = (nodes ?? Enumerable.Empty<DiagramNodeModel>()).ToList().AsReadOnly();
			Edges = (edges ?? Enumerable.Empty<DiagramEdgeModel>()).ToList().AsReadOnly();
		}

		public string Title { get; private set; }
		public string CurrentNodeId { get; private set; }
		public ReadOnlyCollection<DiagramNodeModel> Nodes { get; private set; }
		public ReadOnlyCollection<DiagramEdgeModel> Edges { get; private set; }
	}

	/// <summary>
	/// A node of a diagram, placed on the diagram's grid; Class names its skin style.
	/// </summary>
	public class DiagramNodeModel
	{
		public DiagramNodeModel(string strId, string strTitle, string strClass, DiagramPosition position, bool bIsNavigable)
		{
			Id = strId;
			Title = strTitle;
			Class = strClass;
			Position = position;
			IsNavigable = bIsNavigable;
		}

		public string Id { get; private set; }
		public string Title { get; private set; }
		public string Class { get; private set; }
		public DiagramPosition Position { get; private set; }
		public bool IsNavigable { get; private set; }
	}

	/// <summary>
	/// A diagram node drawn at a fixed size.
	/// </summary>
	public class FixedSizeDiagramNodeModel : DiagramNodeModel
	{
		public FixedSizeDiagramNodeModel(string strId, string strTitle, string strClass, DiagramPosition position, bool bIsNavigable, double fWidth, double fHeight)
			: base(strId, strTitle, strClass, position, bIsNavigable)
		{
			Width = fWidth;
			Height = fHeight;
		}

		public double Width { get; private set; }
		public double Height { get; private set; }
	}

	/// <summary>
	/// An edge between two diagram nodes: the ids of its nodes, its skin style class, its end caps and how far its
	/// line curves.
	/// </summary>
	public class DiagramEdgeModel
	{
		public DiagramEdgeModel(string strFromNodeId, string strToNodeId, string strClass, DiagramEdgeEndCap capStart, DiagramEdgeEndCap capEnd, double fCurveDepth)
		{
			FromNodeId = strFromNodeId;
			ToNodeId = strToNodeId;
			Class = strClass;
			StartCap = capStart;
			EndCap = capEnd;
			CurveDepth = fCurveDepth;
		}

		public string FromNodeId { get; private set; }
		public string ToNodeId { get; private set; }
		public string Class { get; private set; }
		public DiagramEdgeEndCap StartCap { get; private set; }
		public DiagramEdgeEndCap EndCap { get; private set; }
		public double CurveDepth { get; private set; }
	}

	/// <summary>
	/// A diagram's drawing style: it draws the edges.
	/// </summary>
	public interface IDiagramSkin
	{
		void DrawPolyLine(IDiagramEdgesDrawingContext drawingContext, IList<Point> listPoints, string strClass, DiagramEdgeEndCap capStart, DiagramEdgeEndCap capEnd, double fCurveDepth);
	}

	/// <summary>
	/// A diagram control: it tells where an edge meets a node.
	/// </summary>
	public interface IDiagramView
	{
		/// <summary>
		/// Returns the point of the node with the id where edges attach, in the diagram's coordinates, or null when
		/// the diagram has no such node.
		/// </summary>
		Point? GetNodeSnapPoint(string strNodeId);
	}

	/// <summary>
	/// The element that draws a diagram's edges.
	/// </summary>
	public interface IDiagramEdgesView
	{
		IDiagramSkin Skin { get; }
		ReadOnlyCollection<DiagramEdgeModel> EdgeModels { get; }
		Size DesiredSize { get; }
		void Measure(Size availableSize);
		void Arrange(Rect finalRect);
	}

	/// <summary>
	/// The drawing surface of a diagram.
	/// </summary>
	public interface IDiagramDrawingContext : IDrawingContext
	{
		void DrawBackground(Rect rect);
	}

	/// <summary>
	/// Draws a diagram's edges.
	/// </summary>
	[ObjectiveCVisible]
	public static class DiagramEdgesViewImpl
	{
		/// <summary>
		/// Draws each edge whose two nodes the diagram holds, from the first node's snap point to the second's, in
		/// the skin's style.
		/// </summary>
		public static void RenderView(IDiagramEdgesView view, IDiagramEdgesDrawingContext drawingContext, IDiagramView viewParent)
		{
			foreach (DiagramEdgeModel edge in view.EdgeModels)
			{
				Point? ptFrom = viewParent.GetNodeSnapPoint(edge.FromNodeId);
				Point? ptTo = viewParent.GetNodeSnapPoint(edge.ToNodeId);
				if (ptFrom.HasValue && ptTo.HasValue)
					view.Skin.DrawPolyLine(drawingContext, new[] { ptFrom.Value, ptTo.Value }, edge.Class, edge.StartCap, edge.EndCap, edge.CurveDepth);
			}
		}
	}

	/// <summary>
	/// The drawing styles of a diagram.
	/// </summary>
	public enum DiagramSkinKind
	{
		Cartoon,
		Classic,
		Comic,
		Compressed,
		Graffiti,
		Informal,
		Minimal,
		Thin,
		Torbevex,
		Vibrant,
	}
}
