/*
 * Immutable holder whose two properties return the rich text sequence and the conversion settings
 * exactly as they were passed to the constructor.
 */
using Sytato.RichText;
using System.Collections.Generic;

namespace Sytato.Utility.ViewModels
{
  // Pairs rich text data with application-defined settings for converting
  // it into TextElements.

  public sealed class RichTextWithSettings
  {
    /// <summary>
    /// Stored as given without copying, so RichText returns the caller's own sequence, lazy or not.
    /// </summary>
    private readonly IEnumerable<RichTextElement> m_richText;
    private readonly RichTextToTextElementsSettings m_settings;

    public RichTextWithSettings(IEnumerable<RichTextElement> richText, RichTextToTextElementsSettings settings)
    {
      m_richText = richText;
      m_settings = settings;
    }

    public IEnumerable<RichTextElement> RichText
    {
      get
      {
        return m_richText;
      }
    }

    public RichTextToTextElementsSettings Settings
    {
      get
      {
        return m_settings;
      }
    }
  }
}
