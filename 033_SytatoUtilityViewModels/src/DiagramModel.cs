using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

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
	/// An edge between two diagram nodes.
	/// </summary>
	public class DiagramEdgeModel
	{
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
