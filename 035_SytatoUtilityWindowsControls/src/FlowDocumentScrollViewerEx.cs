/*
 * Extends the scrolling flow document viewer so that Ctrl plus the wheel steps the zoom within its
 * bounds and bring-into-view requests raised inside it are swallowed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls
{
  public class FlowDocumentScrollViewerEx : FlowDocumentScrollViewer
  {
    /// <summary>
    /// Template part looked up in OnApplyTemplate; the zoom branch runs only when the applied
    /// template supplies a ScrollViewer under this name.
    /// </summary>
    private const string c_strScrollViewerName = "PART_ContentHost";

    private ScrollViewer m_scrollViewer;

    public FlowDocumentScrollViewerEx()
    {
      // don't bring into view
      RequestBringIntoView += FlowDocumentScrollViewerEx_RequestBringIntoView;
    }

    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      m_scrollViewer = GetTemplateChild(c_strScrollViewerName) as ScrollViewer;
    }

    protected override void OnMouseWheel(MouseWheelEventArgs e)
    {
      if (e.Handled)
      {
        // Someone else has already handled this.
        return;
      }

      // CTRL + wheel should zoom.
      if (m_scrollViewer != null && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
      {
        if (e.Delta > 0)
        {
          // Zoom in.
          if (CanIncreaseZoom)
          {
            // Clamped so a step cannot pass MaxZoom; e.g. Zoom 190, increment 20 and maximum 200
            // gives 200, not 210.
            Zoom = System.Math.Min(Zoom + ZoomIncrement, MaxZoom);
          }
        }
        else if (e.Delta < 0)
        {
          // Zoom out.
          if (CanDecreaseZoom)
          {
            Zoom = System.Math.Max(Zoom - ZoomIncrement, MinZoom);
          }
        }

        // Marked handled even when the zoom is already at its limit and nothing changed.
        e.Handled = true;
      }
    }

    /// <summary>
    /// Handling the request stops it from bubbling, so ancestor ScrollViewers do not scroll to
    /// bring this viewer's content into view.
    /// </summary>
    private void FlowDocumentScrollViewerEx_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      e.Handled = true;
    }
  }
}
