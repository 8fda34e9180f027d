/*
 * Formats a single line of text with the WPF TextFormatter and exposes its metrics, caching them
 * until a formatting input changes. Setters mutate the shared run and paragraph property objects
 * and call InvalidateMeasure when a value changes. Each measurement getter calls
 * ValidateMeasurements, which formats the line once through FormatLine and copies every metric via
 * StoreMeasurements. DrawText and GetCharactersInWidth format a fresh line on every call instead
 * of reading the cache. Each formatting pass obtains a TextFormatter for the current dispatcher
 * through a disposable scope and reuses the same TextRunCache.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace Sytato.Utility.Windows
{
    public sealed class StandardFormattedText
    {
        #region Fields

        /// <summary>
        /// Fixed at construction and changed by no member, so only the formatting properties can
        /// invalidate measurements.
        /// </summary>
        private readonly String m_strText;

        // Used to format the text.  Immutable once initialized in the constructor.
        private readonly TextRunCache m_textRunCache;
        /// <summary>
        /// Serves both as the paragraph's default run properties and as the properties of the text
        /// source built in FormatLine and DrawText, so changing it affects every later formatting
        /// pass.
        /// </summary>
        private readonly StandardTextRunProperties m_propRun;
        private readonly StandardTextParagraphProperties m_propParagraph;

        // Cleared whenever a property that affects formatting changes.
        private Boolean m_bHasValidMeasurements;

        // Data to keep track of the result of the measuring.
        private Double m_fBaseline;
        /// <summary>
        /// These fields, together with m_fBaseline, hold the metrics of the last formatted line and
        /// are meaningful only while m_bHasValidMeasurements is true.
        /// </summary>
        private Double m_fExtent;
        private Double m_fHeight;
        private Double m_fWidth;
        private Double m_fWidthIncludingTrailingWhitespace;
        private Double m_fOverhangAfter;
        private Double m_fOverhangLeading;
        private Double m_fOverhangTrailing;

        #endregion

        #region Constructor

        public StandardFormattedText(
            String strText, CultureInfo culture, FlowDirection direction, Typeface typeface, Double emSize, Brush brushForeground)
        {
            // Starts with a fresh typography object; SetTypographyProperties can later replace it.
            m_propRun = new StandardTextRunProperties
            {
                CultureInfo = culture,
                FontRenderingEmSize = emSize,
                ForegroundBrush = brushForeground,
                Typeface = typeface,
                TypographyProperties = new StandardTextRunTypographyProperties()
            };

            // FirstLineInParagraph is true because formatting always starts at character 0 with no
            // previous line break.
            m_propParagraph = new StandardTextParagraphProperties
            {
                // Sets up all of the properties that don't change for this text.
                DefaultTextRunProperties = m_propRun,
                FlowDirection = direction,
                FirstLineInParagraph = true,
            };

            m_strText = strText;
            // One cache is kept for the object's lifetime and passed to every FormatLine call.
            m_textRunCache = new TextRunCache();

            // Nothing is measured yet; the first metric getter formats the line.
            m_bHasValidMeasurements = false;
        }

        #endregion

        #region Measurement Properties

        public Double Baseline
        {
            get
            {
                // Formats only if a setter has invalidated the cache since the last measurement.
                this.ValidateMeasurements();
                return m_fBaseline;
            }
        }

        public Double Extent
        {
            get
            {
                this.ValidateMeasurements();
                return m_fExtent;
            }
        }

        public FlowDirection FlowDirection
        {
            get
            {
                return m_propParagraph.FlowDirection;
            }
            set
            {
                // Invalidates only on an actual change, so assigning the same direction keeps the
                // cached metrics.
                if (m_propParagraph.FlowDirection != value)
                {
                    m_propParagraph.FlowDirection = value;
                    this.InvalidateMeasure();
                }
            }
        }

        public Double Height
        {
            get
            {
                this.ValidateMeasurements();
                return m_fHeight;
            }
        }

        /// <summary>
        /// Gets or sets horizontal paragraph alignment.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get
            {
                return m_propParagraph.TextAlignment;
            }

            set
            {
                if (m_propParagraph.TextAlignment != value)
                {
                    m_propParagraph.TextAlignment = value;
                    this.InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Excludes trailing whitespace, which WidthIncludingTrailingWhitespace counts.
        /// </summary>
        public Double Width
        {
            get
            {
                this.ValidateMeasurements();
                return m_fWidth;
            }
        }

        public Double WidthIncludingTrailingWhitespace
        {
            get
            {
                this.ValidateMeasurements();
                return m_fWidthIncludingTrailingWhitespace;
            }
        }

        #endregion

        #region Overhanging

        /// <summary>
        /// Gets the overhang distance of the bottom of the line.
        /// </summary>
        /// <value>Value of the overhang distance in pixels.</value>
        public Double OverhangAfter
        {
            get
            {
                this.ValidateMeasurements();
                return m_fOverhangAfter;
            }
        }

        /// <summary>
        /// Gets the overhang distance of the leading edge of the line.
        /// In flow direction of LeftToRight, this is amount of the ink that 
        /// stays to the left of the starting position of the text.  
        /// </summary>
        /// <value>Value of the overhang distance in pixels.</value>
        public Double OverhangLeading
        {
            get
            {
                this.ValidateMeasurements();
                return m_fOverhangLeading;
            }
        }

        /// <summary>
        /// Gets the overhang distance of the trailing edge of the line.
        /// In flow direction of LeftToRight, this is amount of the ink that stays
        /// to the right of the ending position of the text.  
        /// </summary>
        /// <value>Value of the overhang distance in pixels.</value>
        public Double OverhangTrailing
        {
            get
            {
                this.ValidateMeasurements();
                return m_fOverhangTrailing;
            }
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Returns the number of characters that fit within a given width.
        /// </summary>
        /// <param name="width">The width available for the text.</param>
        /// <returns>The number of characters that fit within the given width.</returns>
        public Int32 GetCharactersInWidth(Double width)
        {
            // A width of zero or less returns 0 without formatting.
            Int32 characterCount = 0;
            if (width > 0)
            {
                // Formats the line afresh on each call; the cached metrics are not used.
                FormatLine(line =>
                {
                    var characterHit = line.GetCharacterHitFromDistance(width);
                    // The hit gives a character index plus a trailing length. All characters count
                    // only when the hit reaches the end of the text and the width covers the full
                    // line including trailing whitespace; otherwise the count is the number of
                    // characters before the hit one. Example with "abc" and glyphs 10 wide: at
                    // width 28 the hit is index 2 with trailing length 1, summing to 3, but 28 is
                    // below the line width of 30, so the count is 2.
                    if (characterHit.FirstCharacterIndex + characterHit.TrailingLength == m_strText.Length
                        && width >= line.WidthIncludingTrailingWhitespace)
                        characterCount = m_strText.Length;
                    else
                        characterCount = characterHit.FirstCharacterIndex;
                });
            }

            return characterCount;
        }

        #endregion

        #region Setter Methods

        public void SetCulture(CultureInfo culture)
        {
            if (m_propRun.CultureInfo != culture)
            {
                m_propRun.CultureInfo = culture;
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Unlike most setters this one has no equality check, so it always invalidates. Style,
        /// weight and stretch carry over from the current typeface.
        /// </summary>
        public void SetFontFamily(FontFamily fontFamily)
        {
            Typeface typeface = m_propRun.Typeface;
            m_propRun.Typeface = new Typeface(fontFamily, typeface.Style, typeface.Weight, typeface.Stretch);
            this.InvalidateMeasure();
        }

        public void SetFontSize(Double fEmSize)
        {
            if (m_propRun.FontRenderingEmSize != fEmSize)
            {
                m_propRun.FontRenderingEmSize = fEmSize;
                this.InvalidateMeasure();
            }
        }

        public void SetFontStyle(FontStyle style)
        {
            // The typeface is rebuilt with only the style replaced, keeping family, weight and
            // stretch.
            if (m_propRun.Typeface.Style != style)
            {
                Typeface typeface = m_propRun.Typeface;
                m_propRun.Typeface = new Typeface(typeface.FontFamily, style, typeface.Weight, typeface.Stretch);
                this.InvalidateMeasure();
            }
        }

        public void SetFontWeight(FontWeight weight)
        {
            if (m_propRun.Typeface.Weight != weight)
            {
                Typeface typeface = m_propRun.Typeface;
                m_propRun.Typeface = new Typeface(typeface.FontFamily, typeface.Style, weight, typeface.Stretch);
                this.InvalidateMeasure();
            }
        }

        public void SetFontStretch(FontStretch stretch)
        {
            if (m_propRun.Typeface.Stretch != stretch)
            {
                Typeface typeface = m_propRun.Typeface;
                m_propRun.Typeface = new Typeface(typeface.FontFamily, typeface.Style, typeface.Weight, stretch);
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Replaces the whole typeface and always invalidates.
        /// </summary>
        public void SetFontTypeface(Typeface typeface)
        {
            m_propRun.Typeface = typeface;
            this.InvalidateMeasure();
        }

        public void SetTextDecorations(System.Windows.TextDecorationCollection textDecorations)
        {
            if (m_propRun.TextDecorations != textDecorations)
            {
                m_propRun.TextDecorations = textDecorations;
                this.InvalidateMeasure();
            }
        }

        public void SetNumberSubstitution(NumberSubstitution numberSubstitution)
        {
            if (m_propRun.NumberSubstitution != numberSubstitution)
            {
                m_propRun.NumberSubstitution = numberSubstitution;
                this.InvalidateMeasure();
            }
        }

        public void SetTypographyProperties(StandardTextRunTypographyProperties typographyProperties)
        {
            if (m_propRun.TypographyProperties != typographyProperties)
            {
                m_propRun.TypographyProperties = typographyProperties.AsReadOnly();
                this.InvalidateMeasure();
            }
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Treats origin as the top-left corner of the line.
        /// </summary>
        public void DrawText(DrawingContext dc, Point origin)
        {
            DrawText(dc, origin, OriginLocation.TopLeft);
        }

        public void DrawText(DrawingContext dc, Point origin, OriginLocation location)
        {
            // Formats a new line for each draw rather than using the cached metrics; the formatter
            // scope and the line are disposed after drawing.
            TextFormatter formatter;
            using (var scopeFormatter = TextFormatterUtility.GetOrCreateTextFormatterForDispatcher(out formatter))
            using (TextLine line = formatter.FormatLine(
                new StringTextSource(m_strText, m_propRun), 0, 0, m_propParagraph, null, m_textRunCache))
            {
                // With BottomLeft the given Y becomes the baseline: an origin Y of 100 with a
                // baseline of 12 draws the line's top at 88. Any other location is treated as
                // top-left.
                if (location == OriginLocation.BottomLeft)
                {
                    origin = new Point(origin.X, origin.Y - line.Baseline);
                }

                line.Draw(dc, origin, System.Windows.Media.TextFormatting.InvertAxes.None);
            }
        }

        #endregion

        #region Measurement Methods

        /// <summary>
        /// Invalidates measurement that has occurred prior.
        /// </summary>
        private void InvalidateMeasure()
        {
            // Only clears the flag; the metrics are recomputed lazily by the next getter.
            m_bHasValidMeasurements = false;
        }

        /// <summary>
        /// Updates each of the measurement fields above.
        /// </summary>
        private void ValidateMeasurements()
        {
            if (!m_bHasValidMeasurements)
            {
                // One formatting pass fills every metric field, so later getters reuse it until
                // the next invalidation.
                this.FormatLine(this.StoreMeasurements);
                m_bHasValidMeasurements = true;
            }
        }

        /// <summary>
        /// Copies the eight metrics while the line is still alive inside FormatLine's callback.
        /// </summary>
        private void StoreMeasurements(TextLine line)
        {
            m_fBaseline = line.Baseline;
            m_fExtent = line.Extent;
            m_fHeight = line.Height;
            m_fWidth = line.Width;
            m_fWidthIncludingTrailingWhitespace = line.WidthIncludingTrailingWhitespace;
            m_fOverhangLeading = line.OverhangLeading;
            m_fOverhangTrailing = line.OverhangTrailing;
            m_fOverhangAfter = line.OverhangAfter;
        }

        /// <summary>
        /// Formats one line starting at character 0 and hands it to onLine. The line and the
        /// formatter scope are disposed when the callback returns, so callbacks must copy what they
        /// need rather than keep the TextLine.
        /// </summary>
        private void FormatLine(Action<TextLine> onLine)
        {
            TextFormatter formatter;
            using (var scopeFormatter = TextFormatterUtility.GetOrCreateTextFormatterForDispatcher(out formatter))
            using (var line = formatter.FormatLine(new StringTextSource(m_strText, m_propRun), 0, 0, m_propParagraph, null, m_textRunCache))
            {
                onLine(line);
            }
        }

        #endregion
    }
}
