/*
 * Maps the mouse wheel on a paged flow document viewer: with Ctrl held it zooms in or out,
 * otherwise wheel up goes to the previous page and wheel down to the next.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sytato.Utility.Windows.Controls
{
  public class FlowDocumentPageViewerEx : FlowDocumentPageViewer
  {
    protected override void OnMouseWheel(MouseWheelEventArgs e)
    {
      if (e.Delta != 0)
      {
        if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
        {
          if (e.Delta > 0)
          {
            IncreaseZoom();
          }
          else
          {
            DecreaseZoom();
          }

          e.Handled = true;
        }
        else
        {
          // At the first or last page the event stays unhandled, so the wheel can still reach
          // enclosing elements.
          if (e.Delta > 0 && CanGoToPreviousPage)
          {
            PreviousPage();
            e.Handled = true;
          }
          else if (e.Delta < 0 && CanGoToNextPage)
          {
            NextPage();
            e.Handled = true;
          }
        }
      }
    }
  }
}
