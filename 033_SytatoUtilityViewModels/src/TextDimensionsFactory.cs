/*
 * Builds ITextDimensions from a string and font settings. The long overload packs its arguments
 * into a TextDimensionsConfig and calls the config overload, which first offers the request to
 * CreatorOverride and otherwise builds a WPF FormattedText with typeface, size, width, trimming
 * and underline applied, then wraps it in TextDimensions.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using Sytato.Utility.Windows;

namespace Sytato.Utility.ViewModels
{
    public static class TextDimensionsFactory
    {
        public static ITextDimensions Create( string strText, double fMaxTextWidth, System.Globalization.CultureInfo culture, FlowDirection direction
             ,FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, bool bUnderline, TextAlignment alignment, double fFontSize, Brush brush )
        {
            // MaxLines and FontSizePixels stay unset, so this path never limits lines and always
            // sizes by fFontSize in points.
            var config = new TextDimensionsConfig
            {
                Culture = culture,
                FlowDirection = direction,
                FontFamily = fontFamily,
                FontSizePoints = fFontSize,
                FontStyle = fontStyle,
                FontWeight = fontWeight,
                IsUnderlined = bUnderline,
                MaxWidth = fMaxTextWidth,
                TextAlignment = alignment,
                TextBrush = brush
            };

            return Create( strText, config );
        }

        public static ITextDimensions Create( string strText, TextDimensionsConfig config )
        {
            // A registered override wins unless it returns null, in which case the WPF path below
            // runs; the override is static, so it affects every caller.
            var createdText = CreatorOverride != null ? CreatorOverride(strText, config) : null;

            if (createdText != null)
            {
                return createdText;
            }

            var typeFace = new Typeface( config.FontFamily, config.FontStyle, config.FontWeight, FontStretches.Normal );           
            // Points take precedence over pixels, and with neither set the size is 0. A pixel size
            // is converted to points and then back to pixels for FormattedText, so both inputs end
            // in one unit.
            var fontSizePoints = config.FontSizePoints ?? (config.FontSizePixels != null ? ((double)config.FontSizePixels).PixelsToPoints() : 0);

            var formattedText = new FormattedText
                (
                    strText,
                    config.Culture,
                    config.FlowDirection,
                    typeFace,
                    fontSizePoints.PointsToPixels(),
                    config.TextBrush
                );

            formattedText.TextAlignment = config.TextAlignment;
            formattedText.MaxTextWidth = config.MaxWidth;
            formattedText.Trimming = TextTrimming.None;
            // Trimming stays None unless a line limit is given; with one, text beyond the last
            // allowed line ends in a character ellipsis.
            if (config.MaxLines != null)
            {
                formattedText.MaxLineCount = ((int)config.MaxLines);
                formattedText.Trimming = TextTrimming.CharacterEllipsis;
            }

            if( config.IsUnderlined )
            {
                formattedText.SetTextDecorations(System.Windows.TextDecorations.Underline);
            }

            return new TextDimensions( formattedText );
        }

        public static Func<string, TextDimensionsConfig, ITextDimensions> CreatorOverride
        {
            get; 
            set;
        }
    }
}
