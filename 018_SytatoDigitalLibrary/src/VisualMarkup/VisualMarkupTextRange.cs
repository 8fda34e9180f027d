/*
 * Pairs a resource text range with the path of the markup style applied to it; both values are
 * stored as given, without validation.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.VisualMarkup
{
    [ObjectiveCVisible]
    public sealed class VisualMarkupTextRange
    {
        readonly ResourceTextRange m_textRange;
        readonly string m_markupStylePath;

        public VisualMarkupTextRange(ResourceTextRange textRange, string markupStylePath)
        {
            m_textRange = textRange;
            m_markupStylePath = markupStylePath;
        }

        public string MarkupStylePath
        {
            get { return m_markupStylePath; }
        }

        public ResourceTextRange TextRange
        {
            get { return m_textRange; }
        }
    }
}
