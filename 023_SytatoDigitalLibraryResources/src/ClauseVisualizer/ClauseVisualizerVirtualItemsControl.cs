/*
 * Converts between a scroll offset and an integer diagram line for each item. It finds the
 * GraphVisualization inside the item's presenter with a breadth-first search and lets it do the
 * conversion.
 */
using System.Windows;
using System.Windows.Controls;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
	public class ClauseVisualizerVirtualItemsControl : VirtualItemsControl
	{
		protected override object ConvertOffsetToAnchorCore(double fOffset, ContentPresenter presenter)
		{
			var graphVisualization = presenter.FindDescendant<GraphVisualization>(TreeTraversal.BreadthFirst);
			var nDiagramLine = graphVisualization.GetLineFromOffset(fOffset);

			return nDiagramLine;
		}

		protected override double ConvertAnchorToOffsetCore(object objAnchor, ContentPresenter presenter)
		{
			var graphVisualization = presenter.FindDescendant<GraphVisualization>(TreeTraversal.BreadthFirst);
			// The anchor must be a boxed int, or the unboxing cast throws.
			var fOffset = graphVisualization.GetOffsetFromLine((int)objAnchor);

			return fOffset;
		}
	}
}
