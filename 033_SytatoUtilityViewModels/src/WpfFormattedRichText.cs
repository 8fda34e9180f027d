/*
 * Lays out rich text once and keeps the measured size and the rectangles of hyperlink and tooltip
 * runs for later hit testing. Create builds a text source with no active hyperlink and lays it out
 * through TextSourceUtility. In the per-line callback it walks each line's run spans and records
 * the bounds of hyperlink and tooltip runs. HyperlinkAtPoint returns the data of the first
 * recorded rectangle that contains a point. The nested formatting provider gives a hyperlink run
 * the hyperlink foreground only where the run's colour equals the default text colour.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Sytato.RichText;
using Sytato.Utility.Windows;

namespace Sytato.Utility.ViewModels
{
    internal class WpfFormattedRichText : IFormattedRichText
    {
        internal static WpfFormattedRichText Create(TextFormatter textFormatter, ReadOnlyCollection<RichTextElement> richText, RichTextFormatProperties defaultFormat, double maxWidth)
        {
            List<RichTextHyperlinkHit> hyperlinkHits = new List<RichTextHyperlinkHit>();

            // A null active hyperlink means every hyperlink is laid out with the non-active
            // properties. Setting ActiveHyperlink afterwards changes neither the stored size nor
            // the hits.
            var source = CreateRichTextSource(richText, null, defaultFormat);

            Size size = TextSourceUtility.LayOutText(
                textFormatter,
                maxWidth,
                source,
                defaultFormat.ParagraphProperties,
                TextSourceMeasurementKind.CharacterHit,
                delegate(TextLine line, Point offset, int textSourceCharacter)
                {
                    // textSourceCharacter starts at the line's first character, and adding each
                    // span's length keeps it at the start of the current span. Example: a line
                    // starting at 10 with a 4-character plain span, then a 6-character hyperlink,
                    // queries bounds for the hyperlink from index 14 with length 6.
                    foreach (TextSpan<TextRun> span in line.GetTextRunSpans())
                    {
                        if (span.Value is HyperlinkCharacters)
                        {
                            var characters = span.Value as HyperlinkCharacters;

                            var boundsList = line.GetTextBounds(textSourceCharacter, characters.Length);

                            // One run can yield several rectangles. Each is recorded separately
                            // with the same data.
                            foreach (var bounds in boundsList)
                            {
                                hyperlinkHits.Add(
                                    new RichTextHyperlinkHit(
                                        bounds.Rectangle,
                                        characters.RichTextData
                                    )
                                );
                            }
                        }
                        else if (span.Value is ToolTipCharacters)
                        {
                            var characters = span.Value as ToolTipCharacters;

                            var boundsList = line.GetTextBounds(textSourceCharacter, characters.Length);

                            foreach (var bounds in boundsList)
                            {
                                // Tooltip runs go into the same list with their tip data, so
                                // HyperlinkAtPoint reports them as well.
                                hyperlinkHits.Add(
                                    new RichTextHyperlinkHit(
                                        bounds.Rectangle,
                                        characters.RichTextTip
                                    )
                                );
                            }
                        }

                        textSourceCharacter += span.Length;
                    }
                }
            );

            return new WpfFormattedRichText(richText, defaultFormat, size, hyperlinkHits.ToReadOnlyCollection());
        }

        private WpfFormattedRichText(ReadOnlyCollection<RichTextElement> richText, RichTextFormatProperties defaultFormat, Size size, ReadOnlyCollection<RichTextHyperlinkHit> hyperlinkHits)
        {
            RichText = richText;
            DefaultFormat = defaultFormat;
            Size = size;
            HyperlinkHits = hyperlinkHits;
        }

        public ReadOnlyCollection<RichTextElement> RichText
        {
            get;
            private set;
        }

        public RichTextFormatProperties DefaultFormat
        {
            get;
            private set;
        }

        public Size Size
        {
            get;
            private set;
        }

        public RichTextData HyperlinkAtPoint(Point point)
        {
            // Hits are searched in recording order, which follows the lines and spans. When no
            // rectangle contains the point, the result is the default value.
            return
            (
                from hit in HyperlinkHits
                where hit.Bounds.Contains(point)
                select hit.HyperlinkId
            ).FirstOrDefault();
        }

        /// <summary>
        /// Only stored: nothing in this class reads it.
        /// </summary>
        public RichTextData ActiveHyperlink
        {
            get;
            set;
        }

        /// <summary>
        /// Passing a non-null active hyperlink gives that link the active run properties when the
        /// source is laid out.
        /// </summary>
        internal static RichTextTextSource CreateRichTextSource(ReadOnlyCollection<RichTextElement> richText, RichTextData activeHyperlink, RichTextFormatProperties defaultFormat)
        {
            return RichTextTextSource.Create(
                richText,
                defaultFormat.RunProperties,
                new HyperlinkRichTextFormattingProvider(activeHyperlink, defaultFormat)
            );
        }

        private class HyperlinkRichTextFormattingProvider : DefaultRichTextFormattingProvider
        {
            public HyperlinkRichTextFormattingProvider(RichTextData activeHyperlink, RichTextFormatProperties defaultFormat)
            {
                m_activeHyperlink = activeHyperlink;
                m_defaultFormat = defaultFormat;
            }

            public override StandardTextRunProperties GetHyperlinkProperties(RichTextData data, StandardTextRunProperties properties)
            {
                var runProperties = properties.Clone();
                StandardTextRunProperties normalRunProperties = m_defaultFormat.RunProperties;
                // ReferenceEquals compares identity, so the active hyperlink must be the same
                // instance found in the text, not an equal copy.
                StandardTextRunProperties hyperlinkRunProperties = ReferenceEquals(m_activeHyperlink, data) ? m_defaultFormat.ActiveHyperlinkRunProperties : m_defaultFormat.HyperlinkRunProperties;
                // Both brushes are cast to SolidColorBrush, and any other brush type throws
                // InvalidCastException. A run in the default colour takes the hyperlink colour,
                // while a run with an explicit other colour keeps it. Only the foreground comes
                // from the hyperlink properties.
                if (((SolidColorBrush)runProperties.ForegroundBrush).Color == ((SolidColorBrush)normalRunProperties.ForegroundBrush).Color)
                {
                    runProperties.ForegroundBrush = hyperlinkRunProperties.ForegroundBrush;
                }

                return runProperties;
            }

            private readonly RichTextData m_activeHyperlink;
            private readonly RichTextFormatProperties m_defaultFormat;
        }

        private ReadOnlyCollection<RichTextHyperlinkHit> HyperlinkHits
        {
            get;
            set;
        }
    }
}
