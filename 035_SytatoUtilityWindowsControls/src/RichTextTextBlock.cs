/*
 * Renders a list of rich text elements as a WPF element tree hosted inside a single custom
 * FrameworkElement. Setting RichText only marks the built tree as stale; the next measure pass
 * discards the old StackPanel and rebuilds one from the elements, and arrange then sizes that
 * panel. Top-level groups become paragraph text blocks, nested stack panels for blocks, or
 * three-column grids for lists, and block and list content recurses with properties inherited from
 * the parent element. Font family, font size and culture are taken from this control and passed
 * down unchanged, while list markers may take their own culture from the list item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;

namespace Sytato.Utility.Windows.Controls
{
    public sealed class RichTextTextBlock : FrameworkElement
    {
        public RichTextTextBlock()
        {
            m_children = new List<UIElement>();
            m_visualChildren = new List<Visual>();
        }

        /// <summary>
        /// Changing this affects measure, arrange and render, and its change callback clears the
        /// valid flag, so the rebuild happens lazily in MeasureOverride rather than in the setter.
        /// </summary>
        public IList RichText { get { return (IList)GetValue(RichTextProperty); } set { SetValue(RichTextProperty, value); } }
        public static readonly DependencyProperty RichTextProperty = DependencyPropertyUtility<RichTextTextBlock>.Register(x => x.RichText, default(IList), FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender, x => x.RichTextPropertyChanged);

        public Brush Background { get { return (Brush)GetValue(BackgroundProperty); } set { SetValue(BackgroundProperty, value); } }
        public static readonly DependencyProperty BackgroundProperty = DependencyPropertyUtility<RichTextTextBlock>.Register(x => x.Background, default(Brush), FrameworkPropertyMetadataOptions.AffectsRender);

        public TextAlignment TextAlignment { get { return (TextAlignment)GetValue(TextAlignmentProperty); } set { SetValue(TextAlignmentProperty, value); } }
        /// <summary>
        /// Defaults to Justify and is handed to every paragraph text block, but not to list
        /// markers, which stay right-aligned.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyPropertyUtility<RichTextTextBlock>.Register(x => x.TextAlignment, TextAlignment.Justify);

        /// <summary>
        /// Counts m_visualChildren while GetVisualChild indexes m_children; AddChild and
        /// RemoveChild update both lists together so the two stay the same length.
        /// </summary>
        protected override int VisualChildrenCount { get { return m_visualChildren.Count; } }

        protected override Visual GetVisualChild(int index)
        {
            return m_children[index];
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var desiredSize = new Size();
            if (HasRichText())
            {
                // The tree is rebuilt here, before measuring, so each RichText change costs one
                // rebuild however many times it was set in between.
                if (!m_bAreRichTextVisualsValid)
                    RebuildRichTextVisuals();
                m_stackPanel.Measure(availableSize);
                desiredSize = m_stackPanel.DesiredSize;
            }
            return desiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var desiredSize = new Size();
            if (HasRichText())
            {
                // Arrange relies on a measure pass having already run since the last RichText
                // change, which is what sets this flag.
                Verify.IsTrue(m_bAreRichTextVisualsValid);
                m_stackPanel.Arrange(new Rect(finalSize));
                // Each axis reports the larger of the panel's size and the offered size unless the
                // offer is infinite; for example, a 150-wide panel offered 200 reports 200, and
                // offered infinity reports 150.
                desiredSize = new Size(double.IsInfinity(finalSize.Width) ? m_stackPanel.RenderSize.Width : Math.Max(m_stackPanel.RenderSize.Width, finalSize.Width),
                    double.IsInfinity(finalSize.Height) ? m_stackPanel.RenderSize.Height : Math.Max(m_stackPanel.RenderSize.Height, finalSize.Height));
            }
            return desiredSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (HasRichText() && Background != null)
                drawingContext.DrawRectangle(Background, default(Pen), new Rect(RenderSize));
        }

        /// <summary>
        /// True only when RichText is non-null and non-empty and every item in it is a
        /// RichTextElement; a single item of another type disables measuring, arranging and
        /// background drawing.
        /// </summary>
        private bool HasRichText()
        {
            var children = RichText == null ? null : RichText.OfType<RichTextElement>().ToList();
            return children != null && children.Count == RichText.Count && children.Count != 0;
        }

        private void RebuildRichTextVisuals()
        {
            // The previous panel is detached from the visual tree before a new one is built, so at
            // most one StackPanel is a child at a time.
            if (m_stackPanel != null)
            {
                RemoveChild(m_stackPanel);
                m_stackPanel = null;
            }

            if (HasRichText())
            {
                m_stackPanel = new StackPanel();
                AddChild(m_stackPanel);

                // Uses the specific culture of this element's Language and the inherited
                // TextElement font settings as defaults for the whole tree.
                BuildVisualTree(RichText.OfType<RichTextElement>(), m_stackPanel, Language.GetSpecificCulture(), TextElement.GetFontFamily(this), TextElement.GetFontSize(this), TextAlignment);
            }

            m_bAreRichTextVisualsValid = true;
        }

        private void RichTextPropertyChanged(IList oldValue, IList newValue)
        {
            m_bAreRichTextVisualsValid = false;
        }

        private void AddChild(UIElement element)
        {
            AddVisualChild(element);
            m_visualChildren.Add(element);
            m_children.Add(element);
        }

        private void RemoveChild(UIElement element)
        {
            RemoveVisualChild(element);
            m_visualChildren.Remove(element);
            m_children.Remove(element);
        }

        private static void BuildVisualTree(IEnumerable<RichTextElement> richText, StackPanel parent, CultureInfo cultureTextBlock, FontFamily fontFamilyTextBlock, double fontSizeTextBlock, TextAlignment textAlignment)
        {
            // Each group's first element decides how the group is rendered; the checks run in this
            // order, so a type matching more than one test takes the first matching branch.
            foreach (var group in RichTextUtility.SplitTopLevelElements(richText))
            {
                var first = group[0];
                if (first is RichTextParagraph)
                {
                    // The whole group, not just its first element, is passed as the paragraph's
                    // content.
                    parent.Children.Add(new RichTextParagraphTextBlock() { RichTextParagraph = group, TextAlignment = textAlignment });
                }
                else if (first is RichTextList)
                {
                    BuildListVisualTree(group, parent, fontFamilyTextBlock, fontSizeTextBlock, cultureTextBlock, textAlignment);
                }
                else if (first is RichTextBlock)
                {
                    var childStackPanel = new StackPanel();
                    parent.Children.Add(childStackPanel);
                    // A block becomes a nested StackPanel whose children first inherit the block's
                    // properties.
                    BuildVisualTree(GetChildrenWithInheritedProperties(group), childStackPanel, cultureTextBlock, fontFamilyTextBlock, fontSizeTextBlock, textAlignment);
                }
                else if (first is RichTextInline)
                {
                    throw new InvalidOperationException("Top-level inline elements not yet supported. Element: {0}".FormatInvariant(first));
                }
                else
                {
                    throw new InvalidOperationException("Element of this type not yet supported. Element: {0}".FormatInvariant(first));
                }
            }
        }

        private static void BuildListVisualTree(ReadOnlyCollection<RichTextElement> elements, StackPanel parent, FontFamily fontFamilyTextBlock, double fontSizeTextBlock, CultureInfo cultureTextBlock, TextAlignment textAlignment)
        {
            // Each group is expected to start with a RichTextListItem, which the cast below
            // depends on; with no items, no grid is added at all.
            var groupedChildrenWithInheritedProperties = GetChildrenGroupsWithInheritedProperties(elements).ToList();
            if (groupedChildrenWithInheritedProperties.Count == 0)
                return;

            var list = (RichTextList)elements[0];
            var bestLineHeight = GetBestLineHeight(list, fontFamilyTextBlock, fontSizeTextBlock);
            // The item count passed here is never zero because of the early return above, which
            // keeps Log10 away from zero.
            var markerColumnWidth = GetListMarkerColumnWidth(list.Kind, bestLineHeight, groupedChildrenWithInheritedProperties.Count);
            var markerColumnOffset = GetMarkerColumnOffset(bestLineHeight);

            // Columns are marker, a gap of half a line height, then the content taking the rest;
            // there is one auto-height row per item.
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(markerColumnWidth) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(markerColumnOffset) });
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            foreach (var child in groupedChildrenWithInheritedProperties)
                grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            parent.Children.Add(grid);

            for (int i = 0; i < groupedChildrenWithInheritedProperties.Count; i++)
            {
                var children = groupedChildrenWithInheritedProperties[i];
                // A list with no Kind gets no marker, but the two leading columns are still
                // reserved.
                if (list.Kind != null)
                {
                    var listItem = (RichTextListItem)children[0];
                    var markerParagraph = GetMarkerParagraph(list.Kind.Value, cultureTextBlock, listItem, i);
                    // The marker sets only its row, so it lands in column 0 by default.
                    markerParagraph.SetValue(Grid.RowProperty, i);
                    grid.Children.Add(markerParagraph);
                }

                var childStackPanel = new StackPanel();
                childStackPanel.SetValue(Grid.ColumnProperty, 2);
                childStackPanel.SetValue(Grid.RowProperty, i);
                grid.Children.Add(childStackPanel);
                BuildVisualTree(GetChildrenWithInheritedProperties(children), childStackPanel, cultureTextBlock, fontFamilyTextBlock, fontSizeTextBlock, textAlignment);
            }
        }

        private static double GetBestLineHeight(RichTextElement element, FontFamily fontFamilyDefault, double fontSizeDefault)
        {
            var content = element as RichTextContent;
            // Values on the element override the defaults only when it is a RichTextContent that
            // sets them.
            var fontSize = (content.IfNotNull(x => x.FontSize)) ?? fontSizeDefault;
            var fontFamily = (content.IfNotNull(x => x.FontFamily).IfNotNull(x => new FontFamily(x))) ?? fontFamilyDefault;
            // For example, a family with LineSpacing 1.2 at size 12 gives 14.4.
            return fontFamily.LineSpacing * fontSize;
        }

        private static double GetListMarkerColumnWidth(RichTextListKind? kind, double lineHeight, int elementsCount)
        {
            // Bullets get 1.5 line heights; ordered lists add max(1, floor(digits / 2)) more, so 9
            // or 100 items give 2.5 line heights and 1000 items give 3.5.
            var width = lineHeight * 1.5;
            if (kind == RichTextListKind.Ordered)
            {
                var digits = (int)Math.Log10(elementsCount) + 1;
                width += lineHeight * Math.Max(1.0, Math.Floor(digits / 2.0));
            }
            return width;
        }

        private static double GetMarkerColumnOffset(double lineHeight)
        {
            return lineHeight / 2.0;
        }

        private static RichTextParagraphTextBlock GetMarkerParagraph(RichTextListKind kind, CultureInfo cultureDefault, RichTextListItem listItem, int listItemIndex)
        {
            var paragraph = new RichTextParagraph();
            // The marker takes the list item's properties, so its font and language follow the
            // item it labels.
            paragraph.InheritFrom(listItem);
            var culture = paragraph.Language.IfNotNull(x => x.CreateSpecificCulture()) ?? cultureDefault;

            var elements = new List<RichTextElement>();
            // The run is added while the scope opened on the paragraph is live, making it the
            // paragraph's content.
            using (elements.AddScopedElement(paragraph))
            {
                elements.Add(new RichTextRun() { Text = GetMarkerText(kind, listItemIndex, culture) });
            }
            return new RichTextParagraphTextBlock() { RichTextParagraph = elements, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top };
        }
        
        private static string GetMarkerText(RichTextListKind kind, int index, CultureInfo culture)
        {
            switch (kind)
            {
                case RichTextListKind.Ordered:
                    // The zero-based index is shown one-based and formatted with the marker's
                    // culture, so index 0 gives "1.".
                    return string.Format(culture, "{0}.", index + 1);
                default:
                    // Any kind other than Ordered shows a bullet.
                    return "\u2022";
            }
        }

        /// <summary>
        /// Flattens the groups back into one sequence, each group's first element now carrying the
        /// parent's properties.
        /// </summary>
        private static IEnumerable<RichTextElement> GetChildrenWithInheritedProperties(IList<RichTextElement> elements)
        {
            return GetChildrenGroupsWithInheritedProperties(elements).SelectMany(x => x);
        }

        private static IEnumerable<ReadOnlyCollection<RichTextElement>> GetChildrenGroupsWithInheritedProperties(IList<RichTextElement> elements)
        {
            // Treats elements[0] as the parent and drops the last element, so the input must be
            // the parent, its content, and one trailing element; the content is then split into
            // top-level groups.
            var parent = elements[0];
            foreach (var group in RichTextUtility.SplitTopLevelElements(elements.Skip(1).Take(elements.Count - 2)).ToList())
            {
                // InheritFrom is applied to the result of Clone rather than to group[0] itself,
                // and the rest of the group follows it unchanged.
                var groupParagraph = group[0].Clone();
                groupParagraph.InheritFrom(parent);
                // Results are yielded lazily, but the split itself is materialised with ToList
                // before the first group is produced.
                yield return group.Skip(1).Prepend(groupParagraph).ToList().AsReadOnly();
            }
        }

        /// <summary>
        /// Hold the same elements as m_children; visual count is read from this list and lookup by
        /// index from the other.
        /// </summary>
        private readonly List<Visual> m_visualChildren;
        private readonly List<UIElement> m_children;
        /// <summary>
        /// The only child ever added; it is null until a measure pass finds valid rich text.
        /// </summary>
        private StackPanel m_stackPanel;
        /// <summary>
        /// Cleared whenever RichText changes and set after each rebuild, even when no panel was
        /// created.
        /// </summary>
        private bool m_bAreRichTextVisualsValid;
    }
}
