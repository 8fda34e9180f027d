/*
 * Shows a clause visualizer resource as one graph per article and tracks a position made of
 * article, line and column indexes. Every navigation request ends in NavigateToPositionCore, which
 * updates the three position fields and raises change notifications only when the target differs.
 * The stylesheet and SelectionManager made in the constructor are shared by every graph the
 * Articles list produces, so a selection in any article lands in one place. Bitmap and copy paths
 * rebuild graphs with their own fresh SelectionManager. For a selection, the selected texts are
 * grouped by graph, cut down to reduced graphs, stacked and rendered to a bitmap, and copying also
 * puts node and edge XML on the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.DigitalLibrary.Resources.Core;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
    /// <summary>
    /// Represents a Clause Visualizer Resource that can be displayed.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class ClauseVisualizerResourceDisplay : ResourceDisplay
    {
        /// <summary>
        /// Kept as the concrete resource type so graph-building calls need no cast.
        /// </summary>
        private readonly ClauseVisualizerResource m_resource;
        /// <summary>
        /// Shared by all graphs from Articles, and read by GetSelectedRegion and the selection copy
        /// paths.
        /// </summary>
        private readonly SelectionManager m_selection;
        /// <summary>
        /// Shared by every graph this display builds, so a font change through
        /// OnTextScriptFontsChanged reaches all of them.
        /// </summary>
        private readonly GraphStyleSheet m_stylesheet;

        /// <summary>
        /// The position starts at zero for article, line and column, and only
        /// NavigateToPositionCore changes it.
        /// </summary>
        private int m_nArticle = 0;
        private int m_nLine = 0;
        private int m_nColumn = 0;

        public ClauseVisualizerResourceDisplay(ClauseVisualizerResource resource)
            : base(resource)
        {
            m_resource = resource;
            m_selection = new SelectionManager();
            // With no inline display parts, an empty read-only collection is passed, so
            // CreateStyleSheet always gets a collection and never null.
            m_stylesheet = m_resource.CreateStyleSheet(this.InlineResourceDisplayParts == null
                ? ListUtility.CreateReadOnlyCollection<ResourceDisplayPartModel>()
                : this.InlineResourceDisplayParts.DisplayParts);
        }

        /// <summary>
        /// Each read wraps CopySelection in a new Behavior instance.
        /// </summary>
        public Behavior CopyBehavior { get { return new Behavior(CopySelection); } }

        public SelectionManager SelectionManager { get { return m_selection; } }

        public override ResourceDisplayRegion GetSelectedRegion()
        {
            // No selected text means there is no region, and callers get null.
            if (m_selection.SelectedText.Count <= 0) return null;
            // The region gets no particular node, unlike the per-node regions built in
            // DoRaiseDisplayEvent.
            return new ClauseVisualizerResourceDisplayRegion(this, null);
        }

        public override ResourcePosition CurrentPosition
        {
            // The constructor takes column before line, which is not the order the fields are
            // declared in.
            get { return new ClauseVisualizerResourcePosition(m_resource, m_nArticle, m_nColumn, m_nLine); }
        }

        public override ResourceContentsEntry CurrentContentsEntry
        {
            get { return null; }
        }

        public override ResourceDisplayArticle CurrentDisplayArticle
        {
            get {
                return new StandardResourceDisplayArticle(m_resource, m_nArticle);
            }
        }

        public ReadOnlyCollection<GraphDisplayModel> Articles { 
            get 
                {
                    // Item i comes from CreateGraphForArticle(i) with the shared stylesheet and
                    // selection manager, and the list has ArticleCount items.
                    return ListUtility.CreateVirtualList(m_resource.ArticleCount, i => m_resource.CreateGraphForArticle(i, m_stylesheet, m_selection));
                }
        }

        public bool CurrentArticleContainsGraph()
        {
            return m_resource.ArticleContainsEdgesOrNodes(m_nArticle);
        }

        public ReadOnlyCollection<GraphVisualization> CopySelectionForRendering()
        {
            // ToList materializes the selection graphs before they are wrapped as read-only.
            return GetGraphDisplayModelsFromSelection().Select(model => new GraphVisualization { Model = model }).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<GraphVisualization> CopyCurrentArticleForRendering()
        {
            // A separate SelectionManager keeps the copied graph apart from m_selection.
            var selection = new SelectionManager();
            var graphData = m_resource.CreateGraphForArticle(m_nArticle, m_stylesheet, selection);
            // The graph is rebuilt from the article data with an empty separator list.
            var graph = new GraphDisplayModel(m_stylesheet, selection,
                graphData.ManagedColumnCount, graphData.Nodes, graphData.Titles, 
                ListUtility.CreateReadOnlyCollection<GraphSeparator>(),
                graphData.Edges);
            return ListUtility.CreateReadOnlyCollection(new GraphVisualization { Model = graph });
        }

        public BitmapSource GetBitmapFromCurrentArticle()
        {
            var selection = new SelectionManager();
            var graphData = m_resource.CreateGraphForArticle(m_nArticle, m_stylesheet, selection);
            var graph = new GraphDisplayModel(m_stylesheet, selection,
                graphData.ManagedColumnCount, graphData.Nodes, graphData.Titles,
                ListUtility.CreateReadOnlyCollection<GraphSeparator>(),
                graphData.Edges);
            // Can return null when layout gives the graph zero width or height.
            return GetBitmap(new GraphVisualization { Model = graph });
        }

        public BitmapSource GetBitmapFromSelection()
        {
            var seqModel = GetGraphDisplayModelsFromSelection();
            return GetBitmapForGraphs(seqModel.Select(model=> new GraphVisualization{Model=model}));
        }
        
        protected override ResourceMilestoneRange GetCurrentMilestonesCore(ResourceMilestoneIndex index)
        {
            // Returns null when no milestone covers the current position.
            ResourceMilestone ms = index.GetMilestoneAtPosition(CurrentPosition);
            return ms == null ? null : index.CreateMilestoneRange(ms);
        }

        protected override bool NavigateToPositionCore(ResourcePosition position, ResourceDisplayNavigationSettings settings)
        {
            var posNav = position as ClauseVisualizerResourcePosition;
            // Only clause visualizer positions are accepted, and any other position type throws.
            if (posNav == null) 
                throw new ArgumentOutOfRangeException("position");
            // Navigating to the current position returns false and raises no property changes.
            if (posNav.Article != m_nArticle || posNav.Line != m_nLine || posNav.Column != m_nColumn)
            {
                m_nArticle = posNav.Article;
                m_nLine = posNav.Line;
                m_nColumn = posNav.Column;
                // Position, display article and milestones all come from the three fields, so all
                // three are announced together.
                RaisePropertyChanged(CurrentPositionProperty, CurrentDisplayArticleProperty, CurrentMilestonesProperty);
                return true;
            }
            return false;
        }

        protected override bool NavigateToContentsEntryCore(ResourceContentsEntry entry, ResourceDisplayNavigationSettings settings)
        {
            return NavigateToPositionCore(entry.Position, settings);
        }

        protected override bool NavigateToDisplayArticleCore(ResourceDisplayArticle article, ResourceDisplayNavigationSettings settings)
        {
            return NavigateToPositionCore(article.Position, settings);
        }

        protected override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourceDisplayNavigationSettings settings)
        {
            // Passing a null position makes the overload below use the range's first milestone.
            return NavigateToMilestoneRangeCore(range, null, settings);
        }

        protected override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourcePosition position,
                                                             ResourceDisplayNavigationSettings settings)
        {
            // An explicit position wins over the start of the range.
            return NavigateToPositionCore(position ?? range.First.Position, settings);
        }

        protected override void OnTextScriptFontsChanged(ReadOnlyDictionary<TextScript, string> dictFonts)
        {
            // Updates the shared stylesheet, which reaches every graph built with it.
            m_stylesheet.DefaultFonts = dictFonts;
        }

        protected override object CreateControlCore()
        {
            return new ClauseVisualizerResourceControl(this);
        }

        internal void SetPosition(ResourcePosition position)
        {
            // The navigation result is ignored, and settings are passed as null.
            NavigateToPositionCore(position, null);
        }

        internal void DoRaiseDisplayEvent(ResourceDisplayAction action, GraphText node)
        {
            // A disposed display raises no actions.
            if (IsDisposed)
                return;

            // The cursor position is read when the event is raised, and the region carries the
            // node involved.
            var args = new ResourceDisplayActionEventArgs { ScreenPoint = MouseUtility.GetWpfCursorPosition(), Action = action, Region = new ClauseVisualizerResourceDisplayRegion(this, node) };
            RaiseDisplayAction(args);
        }

        private static BitmapSource GetBitmapForGraphs(IEnumerable<GraphVisualization> seqGraphVisualizations)
        {
            var stack = new StackPanel {Background = Brushes.White};
            // A shared size scope lets grids in the stacked graphs line up columns that share a
            // SharedSizeGroup.
            Grid.SetIsSharedSizeScope(stack, true);
            seqGraphVisualizations.ForEach(g => stack.Children.Add(g));
            return GetBitmap(stack);
        }

        private static BitmapSource GetBitmap(FrameworkElement element)
        {
            // Measuring against infinite space gives the element its natural size, which Arrange
            // then uses at the origin.
            element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            element.Arrange(new Rect(new Point(0, 0), element.DesiredSize));
            element.UpdateLayout();
            // A zero-sized layout yields null. For example, an empty selection stacks no graphs,
            // so the panel measures 0 by 0 and no bitmap is made.
            if (element.ActualWidth > 0 && element.ActualHeight > 0)
            {
                var bmp = RenderTargetBitmapUtility.Create(element.ActualWidth, element.ActualHeight);
                bmp.Render(element);
                // Freezing makes the bitmap read-only.
                bmp.Freeze();
                return bmp;
            }
            return null;
        }

        private IEnumerable<GraphDisplayModel> GetGraphDisplayModelsFromSelection()
        {
            // Selected texts are grouped by GraphId in ascending order, and each key is then used
            // as the article index when the full graph is rebuilt.
            var groups = from node in m_selection.SelectedText
                         group node by node.GraphId into groupedByGraphId
                         orderby groupedByGraphId.Key
                         select groupedByGraphId;
            // One fresh SelectionManager is shared by all reduced graphs, separate from
            // m_selection.
            var selection = new SelectionManager();
            var listGraphDisplayModels = new List<GraphDisplayModel>();
            foreach (var group in groups)
            {
                var graph = m_resource.CreateGraphForArticle(group.Key, m_stylesheet, selection);
                var selectedNodes = group.OfType<GraphNode>();
                var selectedTitles = group.OfType<GraphTitle>();
                // Nodes with a null or empty Id are left out of the lookup, and when Ids repeat
                // only the first node is kept.
                var dictIdToNode = selectedNodes.Where(node => !String.IsNullOrEmpty(node.Id)).DistinctBy(node => node.Id).ToDictionary(node => node.Id, node => node);
                // An edge is kept only when both ends are selected. For example, with A and B
                // selected and edges A–B and B–C, only A–B remains.
                var edgesFilteredByNodes = graph.Edges.Where(edge => dictIdToNode.ContainsKey(edge.Source.Id) && dictIdToNode.ContainsKey(edge.Target.Id));
                // Titles and nodes come from the selection, and separators are left out.
                GraphDisplayModel graphDisplayModel = new GraphDisplayModel(m_stylesheet, selection, graph.ManagedColumnCount,
                    selectedNodes, selectedTitles, Enumerable.Empty<GraphSeparator>(), edgesFilteredByNodes);
                listGraphDisplayModels.Add(graphDisplayModel);
            }
            return listGraphDisplayModels.AsReadOnly();
        }

        private static void GetNodesAndEdgesCopyData(GraphDisplayModel model, List<NodeCopyData> listNodesCopy, List<EdgeCopyData> listEdgesCopy)
        {
            Dictionary<GraphText, GraphTextVisualization> dictTextToVisual = new Dictionary<GraphText, GraphTextVisualization>();
            GridVisualization gv = new GridVisualization();
            // PrepareVisuals fills the text-to-visual map that the two copy-data calls below read.
            ClauseVisualizerUtility.PrepareVisuals(model, dictTextToVisual, gv);

            // Results are appended, so repeated calls gather the data of several graphs into the
            // same lists.
            listNodesCopy.AddRange(ClauseVisualizerUtility.GetNodesCopyData(model, dictTextToVisual));
            listEdgesCopy.AddRange(ClauseVisualizerUtility.GetEdgesCopyData(model, dictTextToVisual));
        }

        private void CopySelection()
        {
            var seqModel = GetGraphDisplayModelsFromSelection();
            BitmapSource bmp = GetBitmapForGraphs(seqModel.Select(model => new GraphVisualization { Model = model }));
            // When the render gives no bitmap, nothing goes on the clipboard.
            if (bmp != null)
            {
                var data = new DataObject();
                // The clipboard gets both an image and a custom XML format built from the same
                // graphs.
                data.SetImage(bmp);
                var listNodesCopy = new List<NodeCopyData>();
                var listEdgesCopy = new List<EdgeCopyData>();
                // Node and edge data from every selected graph go into one pair of lists, which
                // produce a single XML document.
                seqModel.ForEach(model => GetNodesAndEdgesCopyData(model, listNodesCopy, listEdgesCopy));
                string strXmlForClipboard = ClauseVisualizerUtility.CreateXmlForClipboard(listNodesCopy, listEdgesCopy);
                data.SetData(ClauseVisualizerUtility.ClipboardXmlFormatName, strXmlForClipboard);
                ClipboardUtility.TrySetDataObject(data, true);
            }
        }
    }
}
