/*
 * Holds the bounding rectangle of a hyperlink in laid-out rich text, together with the rich text
 * data that identifies it.
 */
namespace Sytato.Utility.ViewModels
{
  using Sytato.RichText;
  using System.Windows;

  internal class RichTextHyperlinkHit
  {
    public RichTextHyperlinkHit(Rect bounds, RichTextData hyperlinkId)
    {
      Bounds = bounds;
      HyperlinkId = hyperlinkId;
    }

    public Rect Bounds { get; private set; }
    public RichTextData HyperlinkId { get; private set; }
  }
}
