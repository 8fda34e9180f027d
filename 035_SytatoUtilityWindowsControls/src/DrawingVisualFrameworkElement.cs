/*
 * Hosts one DrawingVisual, created at construction, as the only visual and logical child of a
 * framework element. Callers draw into Child, and the result appears in the element tree.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Sytato.Utility.Windows.Controls {
  public class DrawingVisualFrameworkElement : FrameworkElement {
    private readonly DrawingVisual m_drawingVisual;

    public DrawingVisualFrameworkElement() {
      m_drawingVisual = new DrawingVisual();
      AddVisualChild(m_drawingVisual);
      AddLogicalChild(m_drawingVisual);
    }

    public DrawingVisual Child {
      get { return m_drawingVisual; }
    }

    protected override int VisualChildrenCount {
      get { return 1; }
    }

    protected override Visual GetVisualChild(int index) {
      if (index != 0)
        throw new ArgumentOutOfRangeException();

      return m_drawingVisual;
    }
  }
}
