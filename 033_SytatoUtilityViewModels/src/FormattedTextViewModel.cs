/*
 * Holds text-measurement settings, turns plain strings or rich-text element lists into laid-out
 * text using a fixed default format, and records the grid position of a vertical divider in a
 * tiled frame. TextDimensionsConfig can be filled from a TextBlock and copied through its private
 * copy constructor. RichTextFormatter wraps a plain string in one paragraph with a single run. It
 * then passes the element list, its default format and the width to WpfFormattedRichText.Create,
 * using a TextFormatter obtained from TextFormatterUtility inside a using scope.
 * TiledFrameVerticalBoundary is an immutable record of column, row and row span.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Sytato.RichText;
using Sytato.Utility.Windows;

namespace Sytato.Utility.ViewModels
{
    public class TextDimensionsConfig
    {
        public TextDimensionsConfig()
        {
            // The TextBlock constructor chains here, so Culture starts as the current culture
            // unless a caller replaces it.
            Culture = CultureInfo.CurrentCulture;
        }

        public TextDimensionsConfig(TextBlock textBlock) : this()
        {
            FlowDirection = textBlock.FlowDirection;
            FontFamily = textBlock.FontFamily;
            // Both font size units are stored. The pixel value is the TextBlock's FontSize as is,
            // and the point value is converted from it.
            FontSizePoints = LengthUtility.PixelsToPoints(textBlock.FontSize);
            FontSizePixels = textBlock.FontSize;
            FontStyle = textBlock.FontStyle;
            FontWeight = textBlock.FontWeight;
            IsUnderlined = false;
            // MaxLines is not taken from the TextBlock, so it stays null until a caller sets it.
            MaxWidth = textBlock.MaxWidth;
            TextAlignment = textBlock.TextAlignment;
            TextBrush = textBlock.Foreground;
        }

        public TextDimensionsConfig Clone()
        {
            // The copy is shallow: reference values such as Culture, FontFamily and TextBrush are
            // shared with the original, not duplicated.
            return new TextDimensionsConfig(this);
        }

        public CultureInfo Culture { get; set; }

        public FlowDirection FlowDirection { get; set; }

        public FontFamily FontFamily { get; set; }

        public double? FontSizePixels { get; set; }

        public double? FontSizePoints { get; set; }

        public FontStyle FontStyle { get; set; }

        public FontWeight FontWeight { get; set; }

        public bool IsUnderlined { get; set; }

        public double MaxWidth { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public Brush TextBrush { get; set; }

        public int? MaxLines { get; set; }

        private TextDimensionsConfig(TextDimensionsConfig that)
        {
            Culture = that.Culture;
            FlowDirection = that.FlowDirection;
            FontFamily = that.FontFamily;
            FontSizePoints = that.FontSizePoints;
            FontSizePixels = that.FontSizePixels;
            FontStyle = that.FontStyle;
            FontWeight = that.FontWeight;
            IsUnderlined = that.IsUnderlined;
            MaxWidth = that.MaxWidth;
            TextAlignment = that.TextAlignment;
            TextBrush = that.TextBrush;
            MaxLines = that.MaxLines;
        }
    }

    [ObjectiveCVisible]
    public class RichTextFormatter
    {
        public RichTextFormatter(RichTextFormatProperties defaultFormat)
        {
            DefaultFormat = defaultFormat;
        }

        public RichTextFormatProperties DefaultFormat
        {
            get;
            private set;
        }

        public IFormattedRichText Format(string text, double maxWidth = double.PositiveInfinity)
        {
            List<RichTextElement> subordinates = new List<RichTextElement>();

            // The run is added inside the using block, so in this flat list it lands within the
            // paragraph's scope rather than after it.
            using (RichTextUtility.AddScopedElement(subordinates, new RichTextParagraph()))
            {
                subordinates.Add(new RichTextRun { Text = text });
            }

            // The default width of positive infinity puts no width limit on the layout.
            return Format(subordinates.ToReadOnlyCollection(), maxWidth);
        }

        public IFormattedRichText Format(ReadOnlyCollection<RichTextElement> richText, double maxWidth = double.PositiveInfinity)
        {
            TextFormatter textFormatter;

            // The formatter is used only while this scope is open. The returned object keeps the
            // text, format, measured size and hit rectangles, but not the formatter.
            using (TextFormatterUtility.GetOrCreateTextFormatterForDispatcher(out textFormatter))
            {
                return WpfFormattedRichText.Create(textFormatter, richText, DefaultFormat, maxWidth);
            }
        }
    }

    [ObjectiveCVisible]
    public sealed class TiledFrameVerticalBoundary
    {
        /// <summary>
        /// Values are stored as given, with no range checks.
        /// </summary>
        public TiledFrameVerticalBoundary(int nColumnIndex, int nRowIndex, int nRowSpan)
        {
            m_nColumnIndex = nColumnIndex;
            m_nRowIndex = nRowIndex;
            m_nRowSpan = nRowSpan;
        }

        public int ColumnIndex
        {
            get { return m_nColumnIndex; }
        }

        public int RowIndex
        {
            get { return m_nRowIndex; }
        }

        public int RowSpan
        {
            get { return m_nRowSpan; }
        }

        private readonly int m_nColumnIndex;
        private readonly int m_nRowIndex;
        private readonly int m_nRowSpan;
    }
}
