/*
 * A named style in the custom category with a palette title, a plain title, an optional import
 * version and its resource markup. The two public constructors both funnel into the private one,
 * passing exactly one of a ready ResourceMarkup or its XML text. The style path joins the palette
 * title with the plain title, and the rich-text title is rebuilt from the plain title.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.VisualMarkup
{
    public class VisualMarkupCustomStyle : VisualMarkupNamedStyle
    {
        private readonly string m_strTitle;
        private readonly string m_paletteTitle;
        private readonly DateTime? m_dtImportVersion;
        private readonly ResourceMarkup m_resourceMarkup;

        /// <summary>
        /// Constructor used if the ResourceMarkup is to be used - no need pass the strResourceMarkup.
        /// </summary>
        public VisualMarkupCustomStyle(string strName, string paletteName, string strTitle,
                                       DateTime? dtVersion, ResourceMarkup resourceMarkup)
            : this(strName, paletteName, strTitle, dtVersion, null, resourceMarkup)
        {
        }

        /// <summary>
        /// Constructor used if the ResourceMarkup is not ready and the strResourceMarkup must be used instead.
        /// </summary>
        public VisualMarkupCustomStyle(string strName, string paletteName, string strTitle,
                                       DateTime? dtVersion, string strResourceMarkup)
            : this(strName, paletteName, strTitle, dtVersion, strResourceMarkup, null)
        {
        }

        public override string GetStylePath()
        {
            // The palette title comes first and the plain title second, so two styles with equal
            // titles in different palettes still get distinct paths.
            return Lorvinix.Documents.Contracts.Highlighting.HighlightingUtility.JoinStylePath(PaletteTitle, PlainTitle);
        }

        public override string PlainTitle
        {
            get { return m_strTitle; }
        }

        public string PaletteTitle
        {
            get { return m_paletteTitle; }
        }

        public override ReadOnlyCollection<RichTextElement> Title
        {
            // A new rich-text collection is created from the plain title on every read, so callers
            // should not expect the same instance back each time.
            get { return RichTextUtility.CreateRichTextFromPlainText(m_strTitle); }
        }

        public override ResourceMarkup ResourceMarkup
        {
            get { return m_resourceMarkup; }
        }

        public DateTime? ImportVersion
        {
            get { return m_dtImportVersion; }
        }

        /// <summary>
        /// The category is always Custom here, so subclasses such as the unknown style inherit that
        /// category.
        /// </summary>
        private VisualMarkupCustomStyle(string strName, string paletteTitle, string strTitle,
                                        DateTime? dtVersion, string strResourceMarkup, ResourceMarkup resourceMarkup)
            : base(VisualMarkupNamedStyleCategory.Custom, strName)
        {
            m_paletteTitle = paletteTitle;
            m_strTitle = strTitle;
            m_dtImportVersion = dtVersion;
            // The given ResourceMarkup wins; only when it is null is the string parsed. Parsing
            // happens eagerly, so malformed XML throws an XmlException from the constructor rather
            // than on first use.
            m_resourceMarkup = resourceMarkup
                               ?? ResourceMarkup.Create(System.Xml.Linq.XElement.Parse(strResourceMarkup));
        }
    }
}
