/*
 * Computes a node's snap point: it lays the node out at its model position, scales the content
 * size by the snap offsets and translates the result through the node.
 */
namespace Sytato.Utility.ViewModels
{
  using System.Windows;

  [ObjectiveCVisible]
  public static class DiagramNodeViewImpl
  {
    public static Point GetSnapPoint(IDiagramNodeView node)
    {
      Point ptSnap = new Point();

      node.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
      node.Arrange(new Rect(new Point(node.Model.Position.X, node.Model.Position.Y), node.DesiredSize));

      // Without a content part the snap point stays at (0,0).
      if (node.HasContentPart)
      {
        var contentRenderSize = node.ContentRenderSize;
        ptSnap.X = contentRenderSize.Width * node.SnapOffsetX;
        ptSnap.Y = node.ContentRenderSize.Height * node.SnapOffsetY;

        ptSnap = node.TranslateContentPoint(ptSnap);
      }

      node.InvalidateMeasure();
      node.InvalidateArrange();

      return ptSnap;
    }
  }
}
