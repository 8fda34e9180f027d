/*
 * Copies a clause graph to and from clipboard XML and builds the visuals that the copy step reads.
 * PrepareVisuals clears and refills a caller-owned dictionary that maps each node and title to its
 * visualization. It adds the visible ones to the grid and links targets and children.
 * GetNodesCopyData and GetEdgesCopyData read that dictionary to build plain copy records, so
 * PrepareVisuals must run first, or the dictionary lookups throw KeyNotFoundException.
 * CreateXmlForClipboard writes those records as XML, and CreateDataFromClipboardXml parses the
 * same layout back into records.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
	public static class ClauseVisualizerUtility
	{
		public static readonly string ClipboardXmlFormatName = "Lorvinix Clause Visualizer";

		/// <summary>
		/// Parses the layout written by CreateXmlForClipboard into fresh lists. Any other root
		/// element leaves both lists empty without an error, and NodeCopyData still rejects a Node
		/// that has no Id or DisplayText attribute.
		/// </summary>
		public static void CreateDataFromClipboardXml(string strXml, out IList<NodeCopyData> listNodesCopy, out IList<EdgeCopyData> listEdgesCopy)
		{
			if (strXml == null) throw new ArgumentNullException("strXml");

			listNodesCopy = new List<NodeCopyData>();
			listEdgesCopy = new List<EdgeCopyData>();

			using (var stringReader = new StringReader(strXml))
			using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { IgnoreWhitespace = true }))
			{
				// The first Read lands on the XML declaration and the second on the root. If the
				// input has no declaration, the second Read moves into the root's first child, so
				// the name check fails and nothing is read.
				if (xmlReader.Read() && xmlReader.Read() && xmlReader.LocalName == "ClauseVisualization")
				{
					foreach (XmlReader xmlReaderChild in xmlReader.ReadChildNodes())
					{
						if (xmlReaderChild.LocalName == "Nodes")
						{
							foreach (XmlReader xmlReaderGrandChild in xmlReaderChild.ReadChildNodes())
							{
								string strId = xmlReaderGrandChild.GetAttribute("Id");
								int nGraphId = InvariantConvert.ParseInt32(xmlReaderGrandChild.GetAttribute("GraphId"));
								double fX = InvariantConvert.ParseDouble(xmlReaderGrandChild.GetAttribute("X"));
								double fY = InvariantConvert.ParseDouble(xmlReaderGrandChild.GetAttribute("Y"));
								string strDisplayText = xmlReaderGrandChild.GetAttribute("DisplayText");
								string strFontFamily = xmlReaderGrandChild.GetAttribute("FontFamily");
								double fFontSize = InvariantConvert.ParseDouble(xmlReaderGrandChild.GetAttribute("FontSize"));
								string strTextAlignment = xmlReaderGrandChild.GetAttribute("TextAlignment");
								// Starts as an empty read-only collection, so a Node without a
								// Data child still meets NodeCopyData's non-null rule. If a Node
								// has several Data children, the last one wins.
								ReadOnlyCollection<RichTextElement> listData = ListUtility.CreateReadOnlyCollection<RichTextElement>();
								foreach (XmlReader xmlReaderDescendant in xmlReaderGrandChild.ReadChildNodes())
								{
									if (xmlReaderDescendant.LocalName == "Data")
									{
										listData = DigitalLibraryRichText.Serializer.ReadRichTextFromXmlChildNodes(xmlReaderDescendant);
									}
								}
								// Font size comes before font family here, matching the
								// constructor's parameter order rather than the attribute order.
								listNodesCopy.Add(new NodeCopyData(strId, nGraphId, fX, fY, strDisplayText, fFontSize, strFontFamily, strTextAlignment, listData));
							}
						}
						else if (xmlReaderChild.LocalName == "Edges")
						{
							foreach (XmlReader xmlReaderGrandChild in xmlReaderChild.ReadChildNodes())
							{
								int nGraphId = Int32.Parse(xmlReaderGrandChild.GetAttribute("GraphId"));
								string strSourceId = xmlReaderGrandChild.GetAttribute("SourceId");
								string strTargetId = xmlReaderGrandChild.GetAttribute("TargetId");
								string strStyle = xmlReaderGrandChild.GetAttribute("Style");
								listEdgesCopy.Add(new EdgeCopyData(nGraphId, strSourceId, strTargetId, strStyle));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes a ClauseVisualization root with a Nodes section and then an Edges section. Each
		/// Node carries attributes plus a Data child holding its rich text, and each Edge has
		/// attributes only. Each sequence is enumerated once, so lazy inputs from GetNodesCopyData
		/// are evaluated while writing.
		/// </summary>
		internal static string CreateXmlForClipboard(IEnumerable<NodeCopyData> seqNodesCopy, IEnumerable<EdgeCopyData> seqEdgesCopy)
		{
			string strXml;
			using (var stringWriter = new StringWriter())
			using (var xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings { Indent = true }))
			{
				using (xmlWriter.WriteScopedDocument())
				using (xmlWriter.WriteScopedElement("ClauseVisualization"))
				{
					using (xmlWriter.WriteScopedElement("Nodes"))
					{
						foreach (NodeCopyData nodeCopy in seqNodesCopy)
						{
							using (xmlWriter.WriteScopedElement("Node",
								"Id", nodeCopy.Id,
								"GraphId", XmlConvert.ToString(nodeCopy.GraphId),
								"X", XmlConvert.ToString(nodeCopy.X),
								"Y", XmlConvert.ToString(nodeCopy.Y),
								"DisplayText", nodeCopy.DisplayText,
								"FontSize", XmlConvert.ToString(nodeCopy.FontSize),
								"FontFamily", nodeCopy.FontFamily,
								"TextAlignment", nodeCopy.TextAlignment))
							{
								using (xmlWriter.WriteScopedElement("Data"))
								{
									DigitalLibraryRichText.Serializer.WriteRichTextToXml(nodeCopy.Data, xmlWriter);
								}
							}
						}
					}
					using (xmlWriter.WriteScopedElement("Edges"))
					{
						foreach (EdgeCopyData edgeCopy in seqEdgesCopy)
						{
							xmlWriter.WriteElement("Edge",
								"GraphId", XmlConvert.ToString(edgeCopy.GraphId),
								"SourceId", edgeCopy.SourceId,
								"TargetId", edgeCopy.TargetId,
								"Style", edgeCopy.Style);
						}
					}
				}
				// Read inside the using block, after the document and root scopes have closed and
				// the writer is flushed, so the written elements are complete.
				xmlWriter.Flush();
				strXml = stringWriter.ToString();
			}
			return strXml;
		}

		/// <summary>
		/// Lazily yields one record per visible node or title, nodes first and then titles, and
		/// skips hidden ones. The font size is converted from pixels to points, and the location is
		/// the glyph location of the visualization.
		/// </summary>
		internal static IEnumerable<NodeCopyData> GetNodesCopyData(GraphDisplayModel model, IDictionary<GraphText, GraphTextVisualization> dictNodeToVisualization)
		{
			foreach (GraphText node in model.Nodes.Cast<GraphText>().Concat(model.Titles.Cast<GraphText>()))
			{
				GraphTextVisualization visualizationNode = dictNodeToVisualization[node];
				if (!visualizationNode.IsVisible)
				{
					continue;
				}
				Point ptLocation = visualizationNode.GetGlyphLocation();
				yield return
					new NodeCopyData(
						node.Id,
						node.GraphId,
						ptLocation.X,
						ptLocation.Y,
						node.DisplayText,
						LengthUtility.PixelsToPoints(visualizationNode.GetFontSize()),
						visualizationNode.GetFontFamily().Source,
						visualizationNode.GetTextAlignmentName(),
						node.Data);
			}
		}

		/// <summary>
		/// Visible-to-visible edges keep their class. If the source is visible but the target is
		/// hidden, the edge is replaced by "autoedge" edges to the target's nearest visible
		/// descendants. If the source is hidden, the edge is dropped. For example, with edges A→B
		/// and B→C where A and C are visible and B is hidden: A→B yields A→C as an autoedge, and
		/// B→C yields nothing.
		/// </summary>
		internal static IEnumerable<EdgeCopyData> GetEdgesCopyData(GraphDisplayModel model, IDictionary<GraphText, GraphTextVisualization> dictNodeToVisualization)
		{
			foreach (GraphEdge edge in model.Edges)
			{
				GraphTextVisualization visualizationSource = dictNodeToVisualization[edge.Source];
				GraphTextVisualization visualizationTarget = dictNodeToVisualization[edge.Target];
				if (visualizationSource.IsVisible && visualizationTarget.IsVisible)
				{
					yield return GetEdgeCopyData(model, dictNodeToVisualization, edge.Source, edge.Target, edge.Class);
				}
				else if (visualizationSource.IsVisible)
				{
					foreach (GraphTextVisualization descendant in GetVisibleDescendants(visualizationTarget))
					{
						yield return GetEdgeCopyData(model, dictNodeToVisualization, edge.Source, descendant.Text, "autoedge");
					}
				}
			}
		}

		/// <summary>
		/// The edge takes its graph id from the source node. Its style is the dash style name that
		/// the style sheet gives for the class list built from the two endpoints' current state.
		/// </summary>
		private static EdgeCopyData GetEdgeCopyData(GraphDisplayModel model, IDictionary<GraphText, GraphTextVisualization> dictNodeToVisualization, GraphText nodeSource, GraphText nodeTarget, string strClass)
		{
			return new EdgeCopyData(
				nodeSource.GraphId,
				nodeSource.Id,
				nodeTarget.Id,
				GraphStyleHelper.GetDashStyleName(model.StyleSheet, GetEdgeClasses(model, dictNodeToVisualization, strClass, nodeSource, nodeTarget)));
		}

		/// <summary>
		/// Builds the class list with derived classes first and the plain base class always last.
		/// For example, with base "edge", source under the mouse, and both endpoints in the model
		/// selection, the result is ["edgeoverancestor", "edgeselected", "edge"]. "selected" can
		/// appear twice, because visualization selection and model selection are checked
		/// separately.
		/// </summary>
		internal static IEnumerable<string> GetEdgeClasses(GraphDisplayModel model, IDictionary<GraphText, GraphTextVisualization> dictNodeToVisualization, string strBaseClass, GraphText nodeSource, GraphText nodeTarget)
		{
			List<string> listClasses = new List<string>();
			GraphTextVisualization visualizationSource = dictNodeToVisualization[nodeSource];
			GraphTextVisualization visualizationTarget = dictNodeToVisualization[nodeTarget];
			// Classes[0] is read only when both endpoints are selected, so in that case the source
			// visualization needs at least one class.
			if (visualizationSource.IsSelected && visualizationTarget.IsSelected && visualizationSource.Classes[0].EndsWith("selected", StringComparison.Ordinal))
			{
				listClasses.Add(strBaseClass + "selected");
			}
			// Only one hover class is added, and the descendant case takes priority over the
			// ancestor case.
			if (visualizationSource.IsMouseOverDescendant && (visualizationTarget.IsMouseOverDescendant || visualizationTarget.IsMouseOver))
			{
				listClasses.Add(strBaseClass + "overdescendant");
			}
			else if (visualizationSource.IsMouseOver || visualizationSource.IsMouseOverAncestor)
			{
				listClasses.Add(strBaseClass + "overancestor");
			}
			if (model.Selection.IsSelected(nodeSource) && model.Selection.IsSelected(nodeTarget))
			{
				listClasses.Add(strBaseClass + "selected");
			}
			listClasses.Add(strBaseClass);
			// Wrapped read-only so callers cannot change the list that is handed to the style
			// lookup.
			return listClasses.AsReadOnly();
		}

		/// <summary>
		/// Depth-first walk over Children. A visible child is returned and its own subtree is not
		/// searched, while a hidden child is replaced by its visible descendants. For example,
		/// children [B hidden with visible child C, D visible] yield C, then D.
		/// </summary>
		internal static IEnumerable<GraphTextVisualization> GetVisibleDescendants(GraphTextVisualization visualizationAncestor)
		{
			foreach (GraphTextVisualization child in visualizationAncestor.Children)
			{
				if (child.IsVisible)
				{
					yield return child;
				}
				else
				{
					foreach (GraphTextVisualization x in GetVisibleDescendants(child))
					{
						yield return x;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds everything from the model. Visualizations for all nodes and titles come first,
		/// then grid insertion of the visible ones and the separators, then target links, then
		/// parent-child links.
		/// </summary>
		internal static void PrepareVisuals(GraphDisplayModel model, Dictionary<GraphText, GraphTextVisualization> dictNodeToVisualization, GridVisualization gridVisualization)
		{
			if (model == null) throw new ArgumentNullException("model");
			if (dictNodeToVisualization == null) throw new ArgumentNullException("dictNodeToVisualization");
			if (gridVisualization == null) throw new ArgumentNullException("gridVisualization");

			// Clearing both containers means nothing from a previously prepared model stays in the
			// dictionary or on the grid.
			dictNodeToVisualization.Clear();
			gridVisualization.Clear();

			// Create a visualization for each node. Skip the separators for this pass.
			foreach (GraphText node in model.Nodes.Cast<GraphText>().Concat(model.Titles.Cast<GraphText>()))
			{
				var visualizationNode = new GraphTextVisualization(node, gridVisualization, model.StyleSheet, model.Selection);
				dictNodeToVisualization[node] = visualizationNode;
			}

			// Add the visuals now, or we won't be able to layout the children (children visuals require a visual tree back to the root).
			var mapId = new Dictionary<string, GraphNode>();
			foreach (GraphNode node in model.Nodes)
			{
				GraphTextVisualization visualizationNode = dictNodeToVisualization[node];
				if (visualizationNode.IsVisible)
				{
					// Hidden nodes keep their visualization in the dictionary but are not placed
					// on the grid.
					gridVisualization.AddNode(visualizationNode);
				}
				if (!String.IsNullOrEmpty(node.Id))
				{
					mapId[node.Id] = node;
				}
			}
			foreach (GraphTitle title in model.Titles)
			{
				GraphTextVisualization visualizationTitle = dictNodeToVisualization[title];
				if (visualizationTitle.IsVisible)
				{
					gridVisualization.AddNode(visualizationTitle);
				}
			}
			foreach (GraphSeparator separator in model.Separators)
			{
				gridVisualization.AddSeparator(separator, model.StyleSheet);
			}

			// Wire up auxiliary edges
			foreach (GraphNode nodeFrom in model.Nodes.Where(n => !String.IsNullOrEmpty(n.TargetId)))
			{
				GraphTextVisualization visualizationFrom = dictNodeToVisualization[nodeFrom];

				// A TargetId must match the Id of some node, not a title, or this lookup throws
				// KeyNotFoundException.
				GraphNode nodeTo = mapId[nodeFrom.TargetId];
				GraphTextVisualization visualizationTo = dictNodeToVisualization[nodeTo];

				// The link is recorded on both sides: the source points to its target, and the
				// target lists the source among its linked visualizations.
				visualizationFrom.TargetNode = visualizationTo;
				visualizationTo.AddLinked(visualizationFrom);
			}

			// Wire up children. It's possible for a parent to be hidden and a child to be visible.
			// We will traverse up to the ancestor via the children property when necessary.
			foreach (GraphEdge edge in model.Edges)
			{
				// Both ends of every edge must be nodes or titles, since only those have
				// dictionary entries. A parent may be hidden while its child is visible, and
				// GetVisibleDescendants relies on these links to skip hidden levels.
				GraphTextVisualization visualizationParent = dictNodeToVisualization[edge.Source];
				GraphTextVisualization visualizationChild = dictNodeToVisualization[edge.Target];
				visualizationParent.AddChild(visualizationChild);
			}
		}
	}

	/// <summary>
	/// Immutable snapshot of one node for the clipboard. Id, DisplayText and Data must be non-null,
	/// while FontFamily and TextAlignment may be null. When built by GetNodesCopyData, FontSize is
	/// in points and X and Y are the glyph location.
	/// </summary>
	public sealed class NodeCopyData
	{
		public NodeCopyData(string strId, int nGraphId, double fX, double fY, string strDisplayText, double fFontSize, string strFontFamily, string strTextAlignment, ReadOnlyCollection<RichTextElement> listData)
		{
			if (strId == null) throw new ArgumentNullException("strId");
			if (strDisplayText == null) throw new ArgumentNullException("strDisplayText");
			if (listData == null) throw new ArgumentNullException("listData");

			Id = strId;
			GraphId = nGraphId;
			X = fX;
			Y = fY;
			DisplayText = strDisplayText;
			FontSize = fFontSize;
			FontFamily = strFontFamily;
			TextAlignment = strTextAlignment;
			Data = listData;
		}

		public string Id { get; private set; }
		public int GraphId { get; private set; }
		public double X { get; private set; }
		public double Y { get; private set; }
		public string DisplayText { get; private set; }
		public double FontSize { get; private set; }
		public string FontFamily { get; private set; }
		public string TextAlignment { get; private set; }
		public ReadOnlyCollection<RichTextElement> Data { get; private set; }
	}

	/// <summary>
	/// Immutable snapshot of one edge for the clipboard, with the source and target referred to by
	/// node Id. The ids and Style must be non-null. When built by GetEdgeCopyData, Style is a dash
	/// style name and GraphId is the source node's graph id.
	/// </summary>
	public sealed class EdgeCopyData
	{
		public EdgeCopyData(int nGraphId, string strSourceId, string strTargetId, string strStyle)
		{
			if (strSourceId == null) throw new ArgumentNullException("strSourceId");
			if (strTargetId == null) throw new ArgumentNullException("strTargetId");
			if (strStyle == null) throw new ArgumentNullException("strStyle");

			GraphId = nGraphId;
			SourceId = strSourceId;
			TargetId = strTargetId;
			Style = strStyle;
		}

		public int GraphId { get; private set; }
		public string SourceId { get; private set; }
		public string TargetId { get; private set; }
		public string Style { get; private set; }
	}
}
