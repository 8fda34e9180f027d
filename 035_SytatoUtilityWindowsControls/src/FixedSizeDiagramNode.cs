/*
 * A diagram node whose size is set by its model in grid cells, scaled by the cell size of the
 * enclosing Diagram's skin.
 */
namespace Sytato.Utility.Windows.Controls
{
  using System.Windows;
  using Sytato.Utility.ViewModels;

  public class FixedSizeDiagramNode : DiagramNode
  {
    public FixedSizeDiagramNode(FixedSizeDiagramNodeModel model)
      : base(model)
    {
    }

    #region UIElement members

    /// <summary>
    /// For example, 3 cells wide on a 20-wide grid gives 60. Without an ancestor Diagram, a skin or
    /// a fixed-size model the result is 0 by 0, and the incoming constraint is always ignored.
    /// </summary>
    protected override Size MeasureOverride(Size constraint)
    {
      Size sizeResult = default(Size);
      Diagram diagram = VisualTreeUtility.FindAncestor<Diagram>(this);
      FixedSizeDiagramNodeModel modelFixedSize = Model as FixedSizeDiagramNodeModel;

      if (diagram != null && diagram.Skin != null && modelFixedSize != null)
      {
        sizeResult.Height = modelFixedSize.Height * diagram.Skin.GridSize.Height;
        sizeResult.Width = modelFixedSize.Width * diagram.Skin.GridSize.Width;
      }

      base.MeasureOverride(sizeResult);

      return sizeResult;
    }

    #endregion
  }
}
