/*
 * Extension methods that map RichText typography enums onto the matching WPF font enums. In each
 * mapping, Normal and any value without its own case map to Normal.
 */
using System.Windows;
using Lib = Sytato.RichText;

namespace Sytato.Utility.Windows
{
    public static class TypographyUtility
    {
        /// <summary>
        /// Example: SmallCaps maps to FontCapitals.SmallCaps, and any unlisted value falls through
        /// to FontCapitals.Normal instead of throwing.
        /// </summary>
        public static FontCapitals ToFontCapitals(this Lib::RichTextFontCapitals capitals)
        {
            switch (capitals)
            {
                case Lib::RichTextFontCapitals.AllSmallCaps:
                    return FontCapitals.AllSmallCaps;
                case Lib::RichTextFontCapitals.SmallCaps:
                    return FontCapitals.SmallCaps;
                case Lib::RichTextFontCapitals.Titling:
                    return FontCapitals.Titling;
                case Lib::RichTextFontCapitals.Normal:
                default:
                    return FontCapitals.Normal;
            }
        }

        /// <summary>
        /// Only subscript and superscript are carried over. Every other variant renders as
        /// FontVariants.Normal.
        /// </summary>
        public static FontVariants ToFontVariants(this Lib::RichTextFontVariant variant)
        {
            switch (variant)
            {
                case Lib::RichTextFontVariant.Subscript:
                    return FontVariants.Subscript;
                case Lib::RichTextFontVariant.Superscript:
                    return FontVariants.Superscript;
                case Lib::RichTextFontVariant.Normal:
                default:
                    return FontVariants.Normal;
            }
        }

        /// <summary>
        /// Lining and OldStyle map directly. Anything else, including an out-of-range value,
        /// becomes FontNumeralStyle.Normal.
        /// </summary>
        public static FontNumeralStyle ToFontNumeralStyle(this Lib::RichTextFontNumeralStyle numerals)
        {
            switch (numerals)
            {
                case Lib::RichTextFontNumeralStyle.Lining:
                    return FontNumeralStyle.Lining;
                case Lib::RichTextFontNumeralStyle.OldStyle:
                    return FontNumeralStyle.OldStyle;
                case Lib::RichTextFontNumeralStyle.Normal:
                default:
                    return FontNumeralStyle.Normal;
            }
        }
    }
}
