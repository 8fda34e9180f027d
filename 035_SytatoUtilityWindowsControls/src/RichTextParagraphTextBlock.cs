using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Sytato.RichText;

namespace Sytato.Utility.Windows.Controls
{
    /// <summary>
    /// A text block that renders a single paragraph of text formatted according to supplied rich-text directly within the scene graph (without UI marshalling).
    /// As such, suitable for hit testing, rendering to an offscreen bitmap, etc.
    /// </summary>
    public sealed class RichTextParagraphTextBlock : FrameworkElement
    {
        /* class members */

        public static readonly DependencyProperty RichTextParagraphProperty;
        public static readonly DependencyProperty BackgroundProperty;
        public static readonly DependencyProperty TextAlignmentProperty;

        /* data members */

        private Size m_computedTextSize;

        /* public instance properties */

        /// <summary>
        /// Get/set the rich text paragraph content.
        /// Currently, this must be a paragraph object followed by inline elements and ending with an end element.
        /// </summary>
        public IList RichTextParagraph
        {
            get { return (IList) GetValue(RichTextParagraphProperty); }
            set { SetValue(RichTextParagraphProperty, value); }
        }

        /// <summary>
        /// Get/set the background brush
        /// </summary>
        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text alignment of the text block.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /* public instance methods */

        protected override Size MeasureOverride(Size availableSize)
        {
            return ComputeSize(availableSize.Width);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // The text size at the final width is cached here. OnRender lays out again from this
            // value, so drawing follows the last arrange, not the measure.
            m_computedTextSize = ComputeSize(finalSize.Width);

            // Finite dimensions report at least the final size, and never less than the text. For
            // example, text 120x40 with a final size of 200 by infinity gives 200x40.
            return new Size
            (
                double.IsInfinity(finalSize.Width) ? m_computedTextSize.Width : Math.Max(m_computedTextSize.Width, finalSize.Width),
                double.IsInfinity(finalSize.Height) ? m_computedTextSize.Height : Math.Max(m_computedTextSize.Height, finalSize.Height)
            );
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (HasContent() == false)
                return;

            // The background fills RenderSize, which can be larger than the text area.
            if (Background != null)
                drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));

            // Lines are laid out at the cached text width rather than RenderSize, so wrapping
            // matches the arranged text.
            var computedWidth = m_computedTextSize.Width;
            LayOutText
            (
                computedWidth,
                (line, offsetPoint, nCharacter) => line.Draw(drawingContext, offsetPoint, InvertAxes.None)
            );
        }

        /* private instance methods */

        /// <summary>
        /// Called when the RichTextParagraph property changes
        /// </summary>
        private void RichTextParagraphPropertyChanged(IList oldValue, IList newValue)
        {
            // The property already holds newValue here. Null or empty content passes and renders
            // nothing.
            if (IsSingleRichTextParagraph(RichTextParagraph) == false && HasContent())
                throw new InvalidOperationException("A single paragraph of rich text was not provided.");
        }

        /// <summary>
        /// Return true if there is any content
        /// </summary>
        private bool HasContent()
        {
            return RichTextParagraph != null && RichTextParagraph.Count > 0;
        }

        private Size ComputeSize(double layoutWidth)
        {
            var size = new Size();
            if (HasContent())
                size = LayOutText(layoutWidth);

            return size;
        }

        private Size LayOutText(double layoutWidth)
        {
            return LayOutText(layoutWidth, null);
        }

        /// <summary>
        /// Lay out text, return (text width, text height)
        /// </summary>
        private Size LayOutText(double layoutWidth, Action<TextLine, Point, int> fnOnLine)
        {
            // Cloned so the alignment and indent set below stay local to this layout.
            var paraProps = FrameworkElementUtility.GetTextParagraphProperties(this).Clone();
            paraProps.TextAlignment = TextAlignment;

            var list = RichTextParagraph.OfType<RichTextElement>().ToList();
            // The cast requires the first element to be a paragraph. It is cloned and its margin
            // cleared so the text source ignores it, and the margin is applied here instead.
            // ToList made a new list, so replacing list[0] leaves RichTextParagraph untouched.
            var paragraph = (RichTextParagraph) list[0].Clone();
            var margin = paragraph.Margin ?? new RichTextFrameThickness();
            
            paragraph.Margin = null;
            list[0] = paragraph;

            // A missing or zero indent keeps the first-line indent of the base properties.
            if (paragraph.TextIndent != null && paragraph.TextIndent != 0)
                paraProps.FirstLineIndent = paragraph.TextIndent.Value;

            var textSource = RichTextTextSource.Create(list, paraProps.DefaultTextRunProperties);

            TextFormatter textFormatter;
            // Line callbacks run inside this using block, before the returned object is disposed.
            using (TextFormatterUtility.GetOrCreateTextFormatterForDispatcher(out textFormatter))
            {
                // For example, width 300 with margins 20 and 30 gives 250, while width 40 clamps
                // to 0.
                var marginAdjustedLayoutWidth = Math.Max(layoutWidth - margin.Left - margin.Right, 0);
                Action<TextLine, Point, int> fnMarginAdjustedOnLine = null;
                if (fnOnLine != null)
                    fnMarginAdjustedOnLine = (line, offset, character) => fnOnLine(line, new Point(offset.X + margin.Left, offset.Y + margin.Top), character);

                var textSize = TextSourceUtility.LayOutText(textFormatter, marginAdjustedLayoutWidth, textSource, paraProps, TextSourceMeasurementKind.PerCharacterWidth, fnMarginAdjustedOnLine);

                // The margins are added back so callers get the full block size.
                textSize.Width += margin.Left + margin.Right;
                textSize.Height += margin.Top + margin.Bottom;
                return textSize;
            }
        }

        /// <summary>
        /// Return true if the list (cast as a RichTextElement list), has one and only one rich text paragraph
        /// that begins the list, followed by inline elements and ending with an end element.
        /// </summary>
        private static bool IsSingleRichTextParagraph(IList list)
        {
            // Equal counts reject any list holding a non-RichTextElement item. At least two
            // elements are needed: the opening paragraph and the closing end element.
            var elementList = (list == null) ? null : list.OfType<RichTextElement>().ToList();
            return 
                elementList != null &&
                elementList.Count == list.Count &&
                elementList.Count >= 2 &&
                elementList[0] is RichTextParagraph &&
                elementList.Last() is RichTextEndElement &&
                elementList.Skip(1).Take(elementList.Count - 2).All(x => x.IsInline || x is RichTextEndElement);
        }

        /* constructors & destructors */

        static RichTextParagraphTextBlock()
        {
            // Content changes remeasure, rearrange and redraw, and the change callback checks the
            // paragraph shape.
            RichTextParagraphProperty = DependencyPropertyUtility<RichTextParagraphTextBlock>.Register<IList>
            (
                x => x.RichTextParagraph,
                null,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender,
                x => x.RichTextParagraphPropertyChanged
            );

            BackgroundProperty = DependencyPropertyUtility<RichTextParagraphTextBlock>.Register<Brush>(x => x.Background, null, FrameworkPropertyMetadataOptions.AffectsRender);
            TextAlignmentProperty = DependencyPropertyUtility<RichTextParagraphTextBlock>.Register(x => x.TextAlignment, TextAlignment.Left);
        }
    }
}
