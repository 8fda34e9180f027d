/*
 * An abstract resource dictionary that serves as a diagram skin. Subclasses supply the kind, the
 * title, the grid cell size and the pens stored as resources. DrawPolyLine picks a pair of solid
 * and dashed pens by edge class, then passes the drawing to DiagramSkinUtility together with
 * GapWidth.
 */
namespace Sytato.Utility.Windows.Controls
{
  using System.Windows;
  using System.Windows.Media;
  using Sytato.Utility.ViewModels;

  public abstract class DiagramSkin : ResourceDictionary, IDiagramSkin
  {
    public abstract DiagramSkinKind Kind { get; }

    public abstract string Title { get; }

    public abstract Size GridSize { get; }

    #region IDiagramSkin members

    /// <summary>
    /// Only the classes "Illicit" and "Servant" get their own pens; any other class, including
    /// null, uses the Default pens. The named resource keys must hold Pen values.
    /// </summary>
    public void DrawPolyLine(IDiagramEdgesDrawingContext drawingContext, System.Collections.Generic.IList<Point> listPoints, string strClass, DiagramEdgeEndCap capStart, DiagramEdgeEndCap capEnd, double fCurveDepth)
    {
      if (drawingContext == null)
      {
        throw new System.ArgumentNullException("drawingContext");
      }

      Pen penLineSolid;
      Pen penLineDash;

      switch (strClass)
      {
        case "Illicit":
          penLineSolid = (Pen)this["IllicitLineSolidPen"];
          penLineDash = (Pen)this["IllicitLineDashPen"];
          break;
        case "Servant":
          penLineSolid = (Pen)this["ServantLineSolidPen"];
          penLineDash = (Pen)this["ServantLineDashPen"];
          break;
        default:
          penLineSolid = (Pen)this["DefaultLineSolidPen"];
          penLineDash = (Pen)this["DefaultLineDashPen"];
          break;
      }

      DiagramSkinUtility.DrawPolyLine(drawingContext, listPoints, strClass, GapWidth, capStart, capEnd, fCurveDepth, penLineSolid, penLineDash);
    }

    #endregion

    #region DiagramSkin members

    /// <summary>
    /// The gap width passed to DiagramSkinUtility; it is 4.0 unless a subclass overrides it.
    /// </summary>
    protected virtual double GapWidth
    {
      get
      {
        return 4.0;
      }
    }

    #endregion
  }
}
