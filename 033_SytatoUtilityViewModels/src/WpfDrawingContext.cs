/*
 * Adapts the IDrawingContext abstraction onto a WPF DrawingContext, forwarding most calls
 * unchanged. Abstract geometry and text arguments must be the WPF implementations, because they
 * are cast or type-checked back to WPF objects before drawing. The push calls and Pop share the
 * wrapped context's stack, so every push needs a matching Pop in reverse order.
 */
namespace Sytato.Utility.ViewModels
{
  using Sytato.Utility.Windows;
  using System;
  using System.Windows;
  using System.Windows.Media;
  using System.Windows.Media.TextFormatting;

  public class WpfDrawingContext : IDrawingContext
  {
    private readonly DrawingContext m_context;

    public WpfDrawingContext(DrawingContext context)
    {
      // A null context is rejected here, so later calls never need to check it.
      if (context == null)
      {
        throw new ArgumentNullException("context");
      }
      m_context = context;
    }

    public DrawingContext DrawingContext
    {
      get
      {
        return m_context;
      }
    }

    public void DrawGeometry(Brush brush, Pen pen, IGeometry geometry)
    {
      // The cast throws InvalidCastException for any IGeometry that is not a WpfGeometry; the
      // CreateGeometry methods below produce compatible instances.
      m_context.DrawGeometry(brush, pen, ((WpfGeometry)geometry).Geometry);
    }

    public void DrawGeometry(Brush brush, Pen pen, Geometry geometry)
    {
      m_context.DrawGeometry(brush, pen, geometry);
    }

    public void DrawImage(ImageSource imageSource, Rect rectangle)
    {
      m_context.DrawImage(imageSource, rectangle);
    }

    public void DrawLine(Pen pen, Point start, Point end)
    {
      m_context.DrawLine(pen, start, end);
    }

    public void DrawRectangle(Brush brush, Pen pen, Rect rectangle)
    {
      m_context.DrawRectangle(brush, pen, rectangle);
    }

    public void DrawRoundedRectangle(Brush brush, Pen pen, Rect rectangle, double radiusX, double radiusY)
    {
      m_context.DrawRoundedRectangle(brush, pen, rectangle, radiusX, radiusY);
    }

    public void DrawText(ITextDimensions text, Point origin, TextAlignment alignment)
    {
      IWpfTextDimensions wpfTextDimensions = text as IWpfTextDimensions;
      if (wpfTextDimensions == null)
      {
        throw new ArgumentException("text must be an IWpfTextDimensions object.", "text");
      }

      wpfTextDimensions.Draw(m_context, origin, alignment);
    }

    public void DrawFormattedRichText(IFormattedRichText text, Point origin)
    {
      WpfFormattedRichText formattedText = text as WpfFormattedRichText;
      if(formattedText == null)
      {
        throw new ArgumentException("text must be a WpfFormattedRichText object.", "text");
      }

      // Rebuilds the text source from the stored rich text, active hyperlink and default format on
      // every draw.
      var richTextWithSettings = WpfFormattedRichText.CreateRichTextSource(
        formattedText.RichText, formattedText.ActiveHyperlink, formattedText.DefaultFormat);

      TextFormatter textFormatter;
      // The formatter is tied to the current dispatcher, and the using block scopes the returned
      // handle to this one layout.
      using(TextFormatterUtility.GetOrCreateTextFormatterForDispatcher(out textFormatter))
      {
        // Lines wrap at the stored width, and each callback's offset is relative to the text's
        // top-left corner; with origin (10,20), a line at offset (0,15) is drawn at (10,35).
        TextSourceUtility.LayOutText(textFormatter, formattedText.Size.Width, richTextWithSettings, formattedText.DefaultFormat.ParagraphProperties,
          TextSourceMeasurementKind.Draw, (line, ptOffset, nTextSourceCharacter) =>
          {
            line.Draw(m_context, origin + (Vector)ptOffset, InvertAxes.None);
          });
      }
    }

    /// <summary>
    /// Removes the most recent push of any kind: clip, guideline set, opacity or transform.
    /// </summary>
    public void Pop()
    {
      m_context.Pop();
    }

    public void PushClip(IGeometry clipGeometry)
    {
      m_context.PushClip(((WpfGeometry)clipGeometry).Geometry);
    }

    public void PushGuidelineSet(GuidelineSet guidelines)
    {
      m_context.PushGuidelineSet(guidelines);
    }

    public void PushOpacity(double opacity)
    {
      m_context.PushOpacity(opacity);
    }

    public void PushTransform(Transform transform)
    {
      m_context.PushTransform(transform);
    }

    public IGeometry CreateGeometry()
    {
      return new WpfGeometry();
    }

    public IGeometry CreateGeometry(Geometry geometry)
    {
      return new WpfGeometry(geometry);
    }
  }
}
