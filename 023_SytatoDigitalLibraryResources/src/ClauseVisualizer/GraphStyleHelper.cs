/*
 * Turns string-valued style properties from a GraphStyleSheet into WPF drawing values such as
 * brushes, dash styles, thicknesses, alignments and font settings. Each property is looked up by
 * name for a sequence of style classes. Each public extension method asks the stylesheet for one
 * property with a fallback, then maps the returned string or number onto a fixed set of WPF
 * values. Unrecognized strings fall back to a default choice. Lengths for lines, margins and
 * padding pass through LengthUtility.TwipsToPixels and font size through PointsToPixels, while
 * border width and arrow sizes are returned as stored. Language codes steer the defaults for text
 * alignment and font family, and no state is kept beyond constants and three default colors.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
    [ObjectiveCVisible]
    public static class GraphStyleHelper
    {
        #region Constants

        /// <summary>
        /// Property names and recognized values as they appear in the stylesheet; every comparison
        /// against them below uses ==, which is exact and case-sensitive, so "Bold" does not match
        /// c_strBold.
        /// </summary>
        private const string c_strBorderWidth = "border-width";
        private const string c_strFontFamily = "font-family";
        private const string c_strFontSize = "font-size";
        private const string c_strFontStyle = "font-style";
        private const string c_strBold = "bold";
        private const string c_strItalic = "italic";
        private const string c_strNormal = "normal";
        private const string c_strFontWeight = "font-weight";
        private const string c_strLineThrough = "line-through";
        private const string c_strUnderline = "underline";
        private const string c_strNone = "none";
        private const string c_strTextDecoration = "text-decoration";
        private const string c_strRoundedRectangle = "rounded-rectangle";
        /// <summary>
        /// Fallback font names, used by GetFontFamilyForLanguage when the stylesheet's DefaultFonts
        /// has no entry for the script.
        /// </summary>
        private const string c_strSblHebrew = "SBL Hebrew";
        private const string c_strGentium = "Gentium";
        private const string c_strArial = "Arial";
        /// <summary>
        /// Language codes are matched as exact strings, so "he-IL" or "HE" take the left-aligned,
        /// Arial path like any other language.
        /// </summary>
        private const string c_strHebrew = "he";
        private const string c_strAramaic = "arc";
        private const string c_strAramaicLegacy = "x-arc";
        private const string c_strGreek = "el";
        private const string c_strBorderShape = "border-shape";
        private const string c_strTextAlign = "text-align";
        private const string c_strLinearGradientLeftToRight = "LinearGradient-LeftToRight";
        private const string c_strLinearGradientTopToBottom = "LinearGradient-TopToBottom";
        private const string c_strBackgroundColor = "background-color";
        private const string c_strSecondaryBackgroundColor = "secondary-background-color";
        private const string c_strBackgroundStyle = "background-style";
        private const string c_strMargin = "margin";
        private const string c_strMarginLeft = "margin-left";
        private const string c_strMarginTop = "margin-top";
        private const string c_strMarginRight = "margin-right";
        private const string c_strMarginBottom = "margin-bottom";
        private const string c_strPadding = "padding";
        private const string c_strPaddingLeft = "padding-left";
        private const string c_strPaddingTop = "padding-top";
        private const string c_strPaddingRight = "padding-right";
        private const string c_strPaddingBottom = "padding-bottom";
        private const string c_strArrowInset = "arrow-inset";
        private const string c_strArrowHeight = "arrow-height";
        private const string c_strArrowWidth = "arrow-width";
        private const string c_strLineWidth = "line-width";
        private const string c_strColor = "color";
        private const string c_strBorderColor = "border-color";
        private const string c_strLineType = "line-type";
        private const string c_strSolid = "solid";
        private const string c_strDot = "dot";
        private const string c_strDash = "dash";
        private const string c_strRight = "right";
        private const string c_strLeft = "left";
        private const string c_strCenter = "center";
        private const string c_strDefault = "default";
        /// <summary>
        /// Default in points; GetFontSize passes it through PointsToPixels, so a class with no
        /// font-size gets the pixel size for 12 points.
        /// </summary>
        private const double c_fDefaultFontSize = 12;
        /// <summary>
        /// Shared default for line-width, which GetLineWidth converts through TwipsToPixels, and
        /// for border-width, which GetThickness uses unconverted.
        /// </summary>
        private const double c_fDefaultBorderSize = 1;

        #endregion

        #region Public Methods

        /// <summary>
        /// Maps the normalized dash name to a WPF DashStyle. GetDashStyleName turns every value
        /// other than dash or dot into solid, so the switch always receives one of its three cases.
        /// </summary>
        public static DashStyle GetDashStyle(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            switch (GetDashStyleName(stylesheet, seqClasses))
            {
                case c_strDash:
                    return DashStyles.Dash;
                case c_strDot:
                    return DashStyles.Dot;
                case c_strSolid:
                    return DashStyles.Solid;
            }

            throw new System.ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Reads line-type with solid as the fallback and collapses unknown values, for example
        /// "dashed", to solid, so callers only ever see dash, dot or solid.
        /// </summary>
        public static string GetDashStyleName(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            string strValue = stylesheet.GetValueOrDefault(c_strLineType, seqClasses, c_strSolid);
            if (strValue != c_strDash && strValue != c_strDot)
                strValue = c_strSolid;

            return strValue;
        }

        /// <summary>
        /// Foreground color for the classes, with black as the fallback.
        /// </summary>
        public static Color GetColor(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            return stylesheet.GetColorValueOrDefault(c_strColor, seqClasses, s_colorForegroundDefault);
        }

        /// <summary>
        /// The fallback is transparent, so no border color shows unless the stylesheet sets one.
        /// </summary>
        public static Color GetBorderColor(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            return stylesheet.GetColorValueOrDefault(c_strBorderColor, seqClasses, s_colorBorderDefault);
        }

        /// <summary>
        /// Any background-style other than the two gradient names, including the solid fallback,
        /// yields a SolidColorBrush of the primary color.
        /// </summary>
        public static Brush GetBackground(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            Color color = stylesheet.GetColorValueOrDefault(c_strBackgroundColor, seqClasses, s_colorBackgroundDefault);
            // The primary color must be resolved first because it is the fallback here, so a
            // gradient style with only background-color set draws a gradient between two identical
            // colors.
            Color secondaryColor = stylesheet.GetColorValueOrDefault(c_strSecondaryBackgroundColor, seqClasses, color);
            string strStyle = stylesheet.GetValueOrDefault(c_strBackgroundStyle, seqClasses, c_strSolid);

            if (strStyle == c_strLinearGradientTopToBottom)
            {
                // The LinearGradientBrush angle is in degrees: 90 runs the gradient top to bottom
                // and 0 runs it left to right.
                return new LinearGradientBrush(color, secondaryColor, 90);
            }
            if (strStyle == c_strLinearGradientLeftToRight)
            {
                return new LinearGradientBrush(color, secondaryColor, 0);
            }

            return new SolidColorBrush(color);
        }

        /// <summary>
        /// Unlike the arrow sizes and border width, line width is converted through TwipsToPixels,
        /// including the default of 1.
        /// </summary>
        public static double GetLineWidth(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            return LengthUtility.TwipsToPixels(stylesheet.GetValueDoubleOrDefault(c_strLineWidth, seqClasses, c_fDefaultBorderSize));
        }

        /// <summary>
        /// Arrow measurements here and in the next two methods are returned as stored, with no unit
        /// conversion, and are 0 when the class sets none.
        /// </summary>
        public static double GetArrowWidth(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            return stylesheet.GetValueDoubleOrDefault(c_strArrowWidth, seqClasses, 0);
        }

        public static double GetArrowHeight(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            return stylesheet.GetValueDoubleOrDefault(c_strArrowHeight, seqClasses, 0);
        }

        public static double GetArrowInset(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            return stylesheet.GetValueDoubleOrDefault(c_strArrowInset, seqClasses, 0);
        }

        /// <summary>
        /// Reads the margin shorthand first because it is the fallback for each side, and a side
        /// set explicitly overrides it. For example, margin 20 with margin-left 40 gives 40 on the
        /// left and 20 on the other three sides, each then converted through TwipsToPixels.
        /// </summary>
        public static Thickness GetMargin(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            double fMargin = stylesheet.GetValueDouble(c_strMargin, seqClasses);
            double fLeft = stylesheet.GetValueDoubleOrDefault(c_strMarginLeft, seqClasses, fMargin);
            double fTop = stylesheet.GetValueDoubleOrDefault(c_strMarginTop, seqClasses, fMargin);
            double fRight = stylesheet.GetValueDoubleOrDefault(c_strMarginRight, seqClasses, fMargin);
            double fBottom = stylesheet.GetValueDoubleOrDefault(c_strMarginBottom, seqClasses, fMargin);
            return new Thickness(LengthUtility.TwipsToPixels(fLeft), LengthUtility.TwipsToPixels(fTop),
                LengthUtility.TwipsToPixels(fRight), LengthUtility.TwipsToPixels(fBottom));
        }

        /// <summary>
        /// Same shorthand-then-sides resolution as GetMargin, applied to the padding properties.
        /// </summary>
        public static Thickness GetPadding(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            double fPadding = stylesheet.GetValueDouble(c_strPadding, seqClasses);
            double fLeft = stylesheet.GetValueDoubleOrDefault(c_strPaddingLeft, seqClasses, fPadding);
            double fTop = stylesheet.GetValueDoubleOrDefault(c_strPaddingTop, seqClasses, fPadding);
            double fRight = stylesheet.GetValueDoubleOrDefault(c_strPaddingRight, seqClasses, fPadding);
            double fBottom = stylesheet.GetValueDoubleOrDefault(c_strPaddingBottom, seqClasses, fPadding);
            return new Thickness(LengthUtility.TwipsToPixels(fLeft), LengthUtility.TwipsToPixels(fTop),
                LengthUtility.TwipsToPixels(fRight), LengthUtility.TwipsToPixels(fBottom));
        }

        /// <summary>
        /// GetTextAlignmentName normalizes to left, center or right, so the switch always receives
        /// one of its three cases.
        /// </summary>
        public static TextAlignment GetTextAlignment(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses,
            string strLanguage)
        {
            switch (GetTextAlignmentName(stylesheet, seqClasses, strLanguage))
            {
                case c_strLeft:
                    return TextAlignment.Left;
                case c_strCenter:
                    return TextAlignment.Center;
                case c_strRight:
                    return TextAlignment.Right;
            }

            throw new System.ArgumentOutOfRangeException();
        }
        
        /// <summary>
        /// The fallback comes from the language, but a stylesheet value other than right or center
        /// becomes left even for right-to-left languages. With language "he", text-align "justify"
        /// gives left, while a missing text-align gives right.
        /// </summary>
        public static string GetTextAlignmentName(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses,
            string strLanguage)
        {
            string strValue = stylesheet.GetValueOrDefault(c_strTextAlign, seqClasses, GetAlignmentForLanguage(strLanguage));
            if (strValue != c_strRight && strValue != c_strCenter)
                strValue = c_strLeft;

            return strValue;
        }

        /// <summary>
        /// Same resolution as GetTextAlignmentName, returned as a HorizontalAlignment for element
        /// layout rather than for text flow.
        /// </summary>
        public static HorizontalAlignment GetHorizontalAlignment(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses,
            string strLanguage)
        {
            string strValue = stylesheet.GetValueOrDefault(c_strTextAlign, seqClasses, GetAlignmentForLanguage(strLanguage));
            if (strValue == c_strRight)
                return HorizontalAlignment.Right;
            else if (strValue == c_strCenter)
                return HorizontalAlignment.Center;
            else
                return HorizontalAlignment.Left;
        }

        /// <summary>
        /// Only the exact value rounded-rectangle gives a radius of 4 on each corner; the default
        /// and any other shape give square corners.
        /// </summary>
        public static CornerRadius GetCornerRadius(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            var strShape = stylesheet.GetValueOrDefault(c_strBorderShape, seqClasses, c_strDefault);
            if (strShape == c_strRoundedRectangle)
                return new CornerRadius(4);

            return new CornerRadius(0);
        }

        /// <summary>
        /// Border width is applied uniformly to all four sides and, unlike GetLineWidth, is not
        /// passed through TwipsToPixels.
        /// </summary>
        public static Thickness GetThickness(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            return new Thickness(stylesheet.GetValueDoubleOrDefault(c_strBorderWidth, seqClasses, c_fDefaultBorderSize));
        }

        /// <summary>
        /// An explicit font-family wins; otherwise the language decides. The language fallback is
        /// evaluated on every call, even when the stylesheet has a value.
        /// </summary>
        public static FontFamily GetFontFamily(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses, string strLanguage)
        {
            return new FontFamily(stylesheet.GetValueOrDefault(c_strFontFamily, seqClasses, GetFontFamilyForLanguage(stylesheet, strLanguage)));
        }

        public static double GetFontSize(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            return LengthUtility.PointsToPixels(stylesheet.GetValueDoubleOrDefault(c_strFontSize, seqClasses, c_fDefaultFontSize));
        }

        /// <summary>
        /// Only the exact value italic gives italic; every other value, such as oblique, gives
        /// normal.
        /// </summary>
        public static FontStyle GetFontStyle(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            var strStyle = stylesheet.GetValueOrDefault(c_strFontStyle, seqClasses, c_strNormal);
            if (strStyle == c_strItalic)
                return FontStyles.Italic;
            else
                return FontStyles.Normal;
        }

        public static FontWeight GetFontWeight(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            var strWeight = stylesheet.GetValueOrDefault(c_strFontWeight, seqClasses, c_strNormal);
            if (strWeight == c_strBold)
                return FontWeights.Bold;
            else
                return FontWeights.Normal;
        }

        /// <summary>
        /// Returns null for none and for unknown values; WPF treats a null TextDecorations as no
        /// decorations, but callers that store the result must allow null.
        /// </summary>
        public static TextDecorationCollection GetTextDecorations(this GraphStyleSheet stylesheet, IEnumerable<string> seqClasses)
        {
            var strDecoration = stylesheet.GetValueOrDefault(c_strTextDecoration, seqClasses, c_strNone);
            if (strDecoration == c_strUnderline)
                return TextDecorations.Underline;
            else if (strDecoration == c_strLineThrough)
                return TextDecorations.Strikethrough;
            else
                return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Hebrew and both Aramaic codes default to right alignment; every other code, including
        /// null, defaults to left.
        /// </summary>
        private static string GetAlignmentForLanguage(string strLanguage)
        {
            if (strLanguage == c_strHebrew || strLanguage == c_strAramaic || strLanguage == c_strAramaicLegacy)
                return c_strRight;
            else
                return c_strLeft;
        }

        /// <summary>
        /// Hebrew and Aramaic share the Hebrew script entry in the stylesheet's DefaultFonts, and
        /// Greek uses the Greek entry. The constant font names apply when an entry is missing, and
        /// other languages get Arial without DefaultFonts being consulted.
        /// </summary>
        private static string GetFontFamilyForLanguage(GraphStyleSheet stylesheet, string strLanguage)
        {
            if (strLanguage == c_strHebrew || strLanguage == c_strAramaic || strLanguage == c_strAramaicLegacy)
                return stylesheet.DefaultFonts.GetValueOrDefault(TextScript.Hebrew, c_strSblHebrew);
            else if (strLanguage == c_strGreek)
                return stylesheet.DefaultFonts.GetValueOrDefault(TextScript.Greek, c_strGentium);
            else
                return c_strArial;
        }

        #endregion

        #region Static Data

        /// <summary>
        /// Static readonly fields are initialized before any method of the class runs, so their
        /// position after the methods does not matter.
        /// </summary>
        private static readonly Color s_colorForegroundDefault = Colors.Black;
        private static readonly Color s_colorBorderDefault = Colors.Transparent;
        private static readonly Color s_colorBackgroundDefault = Colors.Transparent;

        #endregion
    }
}
