/*
 * Describes a named style that pairs a category and a name with resource markup and a display
 * title. The title is exposed both as plain text and as a one-run rich text title. When no title
 * is given, the constructor looks the title up in resources, falls back to the name, and marks the
 * preview as applying markup. When a title is given, it uses that title and marks the preview as
 * showing no markup. Static helpers build resource keys from a fixed prefix plus the category or
 * name, and return the raw value when no resource exists.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.VisualMarkup
{
    [ObjectiveCVisible]
    public class VisualMarkupSystemStyle : VisualMarkupNamedStyle
    {
        private readonly ResourceMarkup m_markup;

        private VisualMarkupPreview m_preview;

        private ReadOnlyCollection<RichTextElement> m_listRichTextTitle;

        private String m_strTitle;

        public VisualMarkupSystemStyle(VisualMarkupNamedStyleCategory category,
                                       String strName,
                                       ResourceMarkup markup)
            : this(category, strName, null, markup)
        {
        }

        /// <summary>
        /// Constructor for a VisualMarkupSystemStyle.
        /// </summary>
        /// <param name="category">Category of the style.</param>
        /// <param name="strName">Name (possibly path) of the style.</param>
        /// <param name="strTitleOverride">Displayed title of the style (without resource markup applied). If null, default processing will occur.</param>
        /// <param name="markup">Base resource markup to use for this style.</param>
        public VisualMarkupSystemStyle(VisualMarkupNamedStyleCategory category,
                                       String strName,
                                       String strTitleOverride,
                                       ResourceMarkup markup)
            : base(category, strName)
        {
            // ResourceMarkup hands out this Clone result, not the instance the caller passed.
            m_markup = markup.Clone();

            if (strTitleOverride == null)
            {
                // preview with applied markup
                m_preview = VisualMarkupPreview.ApplyMarkup;

                // get the displayed title for the style name
                m_strTitle = GetVisualMarkupDisplayTitle(Name);
            }
            else
            {
                // preview without markup
                m_preview = VisualMarkupPreview.NoMarkup;

                m_strTitle = strTitleOverride;
            }

            // Built once here, so Title and PlainTitle always carry the same text, and a title
            // looked up in resources stays in the culture that was current at construction.
            m_listRichTextTitle = ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextElement[]
                {
                    new RichTextRun
                    {
                        Text = m_strTitle
                    }
                });
        }

        public override VisualMarkupPreview MarkupPreview
        {
            get { return m_preview; }
        }

        public override ReadOnlyCollection<RichTextElement> Title
        {
            get { return m_listRichTextTitle; }
        }

        public override string PlainTitle
        {
            get { return m_strTitle; }
        }

        /// <summary>
        /// Returns a path to this style.
        /// </summary>
        /// <returns></returns>
        public override String GetStylePath()
        {
            // The style path is simply the name, so a style built with a path-like name reports
            // that name unchanged.
            return (Name);
        }

        public override ResourceMarkup ResourceMarkup
        {
            get { return m_markup; }
        }

        public static String GetVisualMarkupDisplayCategory(VisualMarkupNamedStyleCategory category)
        {
            return (GetVisualMarkupDisplayCategory(category, null));
        }

        public static String GetVisualMarkupDisplayCategory(VisualMarkupNamedStyleCategory category,
                                                            CultureInfo specificCulture)
        {
            // A null culture makes ResourceManager use the current UI culture. GetString returns
            // null for a missing key, so ?? falls back to the enum's name: a category with no
            // resource entry yields its ToString text.
            return OurResources.ResourceManager.GetString("VisualMarkupNamedStyleCategory_" + category,
                                                          specificCulture) ?? category.ToString();
        }

        public static String GetVisualMarkupDisplayTitle(String strName)
        {
            // Uses the current UI culture; a name with no resource entry is returned as given.
            return (OurResources.ResourceManager.GetString("VisualMarkupNamedStyle_" + strName) ?? strName);
        }
    }
}
