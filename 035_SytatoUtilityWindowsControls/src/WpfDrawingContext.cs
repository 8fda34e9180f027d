/*
 * Adapts a WPF DrawingContext to the view-model drawing interfaces and pairs it with the control
 * being drawn, so draw calls can read that control's brushes, background or skin. The generic base
 * rejects a null control and exposes it to subclasses. The density graph, diagram and diagram-edge
 * contexts each implement one drawing interface on top of it. DiagramEdges is an element that
 * snapshots its edge models and, when rendered, passes itself, an edges drawing context and its
 * parent view to the shared edge rendering code.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Sytato.Utility.ViewModels;

namespace Sytato.Utility.Windows.Controls {
  public class WpfDrawingContext<TElement> : ViewModels.WpfDrawingContext
    where TElement : FrameworkElement {
    private readonly TElement m_control;

    public WpfDrawingContext(TElement control, DrawingContext context) : base(context) {
      if (control == null)
        throw new ArgumentNullException("control");
      m_control = control;
    }

    protected TElement Element {
      get { return m_control; }
    }
  }

  internal sealed class DensityGraphDrawingContext : WpfDrawingContext<DensityGraphControl>, IDensityGraphDrawingContext {
    public DensityGraphDrawingContext(DensityGraphControl control, DrawingContext context) : base(control, context) {}

    public void DrawRectangle(DensityDataColorIndex color, Rect rect) {
      // The control maps the color index to a brush; no outline pen is drawn.
      DrawingContext.DrawRectangle(Element.GetBrushFromIndex(color), null, rect);
    }
  }

  internal sealed class DiagramDrawingContext : WpfDrawingContext<Diagram>, IDiagramDrawingContext {
    public DiagramDrawingContext(Diagram control, DrawingContext context) : base(control, context) {}

    public void DrawBackground(Rect rect) {
      DrawingContext.DrawRectangle(Element.Background, null, rect);
    }
  }

  public class DiagramEdges : FrameworkElement, IDiagramEdgesView {
    private readonly IDiagramView m_viewParent;
    private readonly System.Collections.ObjectModel.ReadOnlyCollection<DiagramEdgeModel> m_collEdges;
    private readonly DiagramSkin m_skin;

    public DiagramEdges(System.Collections.Generic.IEnumerable<DiagramEdgeModel> seqEdges, DiagramSkin skin, IDiagramView viewParent) {
      m_skin = skin;
      m_viewParent = viewParent;
      // The sequence is copied once into a list, so later changes to the source are not seen and
      // it is enumerated only here.
      m_collEdges = seqEdges.ToList().AsReadOnly();
    }

    public IDiagramSkin Skin {
      get { return m_skin; }
    }

    public System.Collections.ObjectModel.ReadOnlyCollection<DiagramEdgeModel> EdgeModels {
      get { return m_collEdges; }
    }

    protected override void OnRender(DrawingContext drawingContext) {
      // A new drawing context wraps each render pass's DrawingContext, so none is kept between
      // renders.
      DiagramEdgesViewImpl.RenderView(this, new DiagramEdgesDrawingContext(this, drawingContext), m_viewParent);
    }

    /// <summary>
    /// These explicit members forward the layout interface's calls to the element's own Measure,
    /// Arrange and DesiredSize.
    /// </summary>
    void IDiagramEdgesView.Measure(Size b) { Measure(b); }

    void IDiagramEdgesView.Arrange(Rect b) { Arrange(b); }

    Size IDiagramEdgesView.DesiredSize { get { return DesiredSize; } }
  }

  internal sealed class DiagramEdgesDrawingContext : WpfDrawingContext<DiagramEdges>, IDiagramEdgesDrawingContext {
    public DiagramEdgesDrawingContext(DiagramEdges control, DrawingContext context) : base(control, context) {}

    /// <summary>
    /// The skin is cast to DiagramSkin, so any other skin implementation passed here causes an
    /// invalid cast exception.
    /// </summary>
    public void DrawPolyLine(
      IDiagramSkin skin, System.Collections.Generic.IList<Point> listPoints,
      string strClass, DiagramEdgeEndCap capStart,
      DiagramEdgeEndCap capEnd, double fCurveDepth) {
      ((DiagramSkin)skin).DrawPolyLine(this, listPoints, strClass, capStart, capEnd, fCurveDepth);
    }
  }
}
