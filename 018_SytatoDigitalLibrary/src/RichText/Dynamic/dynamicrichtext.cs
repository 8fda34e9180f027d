/*
 * Converts a flat sequence of rich-text elements into a tree of XHTML builders, each carrying CSS
 * styles. ConvertToXhtmlBuilder walks the elements in order and keeps a stack of open builders:
 * start elements open a nested builder and end elements close it. An inline element that is not
 * also a start opens and closes in the same step. For each opened builder it gets styles from the
 * CSS converter, trims them against the parent's styles, and then calls the XHTML converter's
 * BeginConvert overload for the element's runtime type; EndConvert runs when the builder is
 * popped. Both converters take a top-level mode, and Fragment mode drops text alignment and
 * renders paragraphs and sections as spans rather than block elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.CSharp;
using System.Xml.Linq;
using Sytato.Utility;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility.Invariant;
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.RichText.Dynamic
{
    /// <summary>
    /// Maps rich-text formatting to CSS. Each GetStyles overload for a derived element type first
    /// calls the overload for its base type and then adds its own properties, so a paragraph
    /// collects content, block, bordered-block and paragraph properties in that order. The overload
    /// is chosen at runtime by the dynamic call in ConvertToXhtmlBuilder, so a subclass can
    /// override any single one.
    /// </summary>
    public class DynamicRichTextToCssStyles
    {
        /// <summary>
        /// Document is the default mode; Fragment suppresses text-align in
        /// GetStyles(RichTextBlock).
        /// </summary>
        public DynamicRichTextToCssStyles(RichTextTopLevel richTextTopLevel = RichTextTopLevel.Document)
        {
            m_richTextTopLevel = richTextTopLevel;
        }

        /// <summary>
        /// These become the root builder's styles, so each top-level element's styles are trimmed
        /// against them in TransformStyles.
        /// </summary>
        public virtual CssStyles GetDefaultStyles()
        {
            return new CssStyles();
        }

        /// <summary>
        /// Dynamic dispatch falls back to this overload for element types that have no closer
        /// overload; it yields no properties.
        /// </summary>
        public virtual CssStyles GetStyles(RichTextElement element)
        {
            return new CssStyles();
        }

        /// <summary>
        /// Passes the parent's properties to RemoveInheritedProperties on the child's collection
        /// and returns the same instance it was given.
        /// </summary>
        public virtual CssStyles TransformStyles(CssStyles styles, CssStyles parent)
        {
            styles.Properties.RemoveInheritedProperties(parent.Properties);
            return styles;
        }

        /// <summary>
        /// Each nullable formatting value is written only when it is set, so content that leaves a
        /// value unset adds no property for it.
        /// </summary>
        public virtual CssStyles GetStyles(RichTextContent content)
        {
            CssPropertyCollection properties = new CssPropertyCollection();

            if (content.FontItalic != null)
                properties.Add("font-style", content.FontItalic.Value ? "italic" : "normal");

            if (content.FontCapitals != null)
            {
                // AllCaps gives uppercase/normal, AllSmallCaps gives none/small-caps, SmallCaps
                // gives both uppercase and small-caps, and any other value gives none/normal.
                RichTextFontCapitals capitals = content.FontCapitals.Value;
                properties.Add("text-transform", (capitals == RichTextFontCapitals.AllCaps ||
                                                  capitals == RichTextFontCapitals.SmallCaps) ? "uppercase" : "none");
                properties.Add("font-variant", (capitals == RichTextFontCapitals.AllSmallCaps ||
                                                capitals == RichTextFontCapitals.SmallCaps) ? "small-caps" : "normal");
            }

            if (content.FontBold != null)
                properties.Add("font-weight", content.FontBold.Value ? "bold" : "normal");

            if (content.FontSize != null)
                properties.Add("font-size", content.FontSize.Value, CssUnit.Points);

            if (content.FontColor != null)
                properties.Add("color", content.FontColor.Value);

            // Only right-to-left is written; every other flow direction adds nothing.
            if (content.FlowDirection == RichTextFlowDirection.RightToLeft)
                properties.Add("direction", "rtl");

            if (content.BackgroundColor != null)
                properties.Add("background-color", content.BackgroundColor.Value);

            if (content.FontVariant != null)
            {
                // Superscript maps to super, Subscript to sub, and any other variant to normal.
                properties.Add("vertical-align", content.FontVariant.Value == RichTextFontVariant.Superscript ? "super" :
                                                    (content.FontVariant.Value == RichTextFontVariant.Subscript ? "sub" : "normal"));
                // Assigns font-size through the indexer, whether or not a size was added above.
                // With no size set the value is 80 percent; with a size it becomes 0.8 of that
                // size in points, so 10 pt becomes 8 pt.
                if (content.FontVariant != RichTextFontVariant.Normal || content.FontVariant == null)
                    properties["font-size"] = (content.FontSize == null ? CssProperty.Create("font-size", 80, CssUnit.Percent)
                                                                       : CssProperty.Create("font-size", content.FontSize.Value * .8, CssUnit.Points));
            }

            // Only one text-decoration value is written. Underline wins when both are true, so the
            // two never combine, and "none" is written when either is set but neither is true.
            if (content.HasUnderline != null || content.HasStrikethrough != null)
                properties.Add("text-decoration",
                    content.HasUnderline == true ? "underline" :
                    (content.HasStrikethrough == true ? "line-through" : "none"));
            return new CssStyles(properties);
        }

        public virtual CssStyles GetStyles(RichTextBlock block)
        {
            // Starts from the content properties, then adds alignment on top.
            CssStyles styles = GetStyles((RichTextContent)block);
            if (m_richTextTopLevel != RichTextTopLevel.Fragment)
            {
                // Left gives left, Right gives right, Center gives center, and any other set value
                // gives justify.
                if (block.TextAlignment != null)
                    styles.Properties.Add("text-align",
                        block.TextAlignment == RichTextAlignment.Left || block.TextAlignment == null ? "left" :
                        (block.TextAlignment == RichTextAlignment.Right ? "right" :
                        (block.TextAlignment == RichTextAlignment.Center ? "center" : "justify")));
            }

            return styles;
        }

        /// <summary>
        /// Margin, padding and border width are added only when set and not Empty. Whenever a
        /// border width is present, the border is drawn solid black.
        /// </summary>
        public virtual CssStyles GetStyles(RichTextBorderedBlock block)
        {
            CssStyles styles = GetStyles((RichTextBlock)block);
            if (block.Margin != null && block.Margin != RichTextFrameThickness.Empty)
                styles.Properties.Add(GetCssProperty("margin", block.Margin.Value));
            if (block.Padding != null && block.Padding != RichTextFrameThickness.Empty)
                styles.Properties.Add(GetCssProperty("padding", block.Padding.Value));
            if (block.BorderThickness != null && block.BorderThickness != RichTextFrameThickness.Empty)
            {
                styles.Properties.Add("border", "solid black");
                styles.Properties.Add(GetCssProperty("border-width", block.BorderThickness.Value));
            }
            return styles;
        }

        public virtual CssStyles GetStyles(RichTextParagraph paragraph)
        {
            // Adds text-indent in points on top of the bordered-block styles.
            CssStyles styles = GetStyles((RichTextBorderedBlock)paragraph);
            if (paragraph.TextIndent != null)
                styles.Properties.Add("text-indent", paragraph.TextIndent.Value, CssUnit.Points);
            return styles;
        }

        /// <summary>
        /// Borders collapse. Alignment is expressed through auto margins instead of the text-align
        /// added by GetStyles(RichTextBlock), because text-align on a table is inherited by its
        /// cells' text rather than moving the table.
        /// </summary>
        public virtual CssStyles GetStyles(RichTextTable table)
        {
            CssStyles styles = GetStyles((RichTextBorderedBlock)table);
            styles.Properties.Add("border-collapse", "collapse");
            styles.Properties.Remove("text-align"); // This one is more complicated than others
            
            // Center sets both side margins to auto. Right sets only the left margin to auto,
            // pushing the table to the right edge. Left or unset adds no margin.
            RichTextAlignment? textAlignment = table.TextAlignment;
            if (textAlignment == RichTextAlignment.Center && textAlignment != null)
            {
                styles.Properties.Add("margin-left", "auto");
                styles.Properties.Add("margin-right", "auto");
            }
            else if (textAlignment == RichTextAlignment.Right && textAlignment != null)
            {
                styles.Properties.Add("margin-left", "auto");
            }

            return styles;
        }

        protected RichTextTopLevel RichTextTopLevel
        {
            get { return m_richTextTopLevel; }
        }

        /// <summary>
        /// Builds a four-value property in top, right, bottom, left order, or a single 0 pt value
        /// for Empty.
        /// </summary>
        protected CssProperty GetCssProperty(String name, RichTextFrameThickness thickness)
        {
            return thickness == RichTextFrameThickness.Empty ?
                CssProperty.Create(name, CssUnit.Points, 0) :
                CssProperty.Create(name, CssUnit.Points, thickness.Top, thickness.Right, thickness.Bottom, thickness.Left);
        }

        private readonly RichTextTopLevel m_richTextTopLevel;
    }

    #region DynamicRichTextToXhtml

    /// <summary>
    /// Drives the conversion, pairing an element stream with one XHTML converter and one CSS
    /// converter.
    /// </summary>
    public static class DynamicRichTextToXhtml
    {
        public static IEnumerable<XNode> Convert(
            [NotNull] IEnumerable<RichTextElement> elements,
            [NotNull] DynamicRichTextToXhtmlBuilder xhtmlConverter,
            [NotNull] DynamicRichTextToCssStyles cssConverter)
        {
            return ConvertToXhtmlBuilder(elements, xhtmlConverter, cssConverter).ToXNodes();
        }

        public static XhtmlBuilder ConvertToXhtmlBuilder(
            [NotNull] IEnumerable<RichTextElement> elements,
            [NotNull] DynamicRichTextToXhtmlBuilder xhtmlConverter,
            [NotNull] DynamicRichTextToCssStyles cssConverter)
        {
            if (elements == null)
                throw new ArgumentNullException("elements");
            if (xhtmlConverter == null)
                throw new ArgumentNullException("xhtmlConverter");
            if (cssConverter == null)
                throw new ArgumentNullException("cssConverter");

            // The root builder has no element of its own; it holds the default styles that
            // top-level elements are trimmed against.
            XhtmlBuilder root = new XhtmlBuilder
            {
                Styles = cssConverter.GetDefaultStyles()
            };
            // BeginRoot runs before any element and EndRoot after the last, both on the root.
            xhtmlConverter.BeginRoot(root);

            // The top of the stack is the current parent. The root stays at the bottom for the
            // whole walk.
            Stack<XhtmlBuilder> builderStack = new Stack<XhtmlBuilder>();
            builderStack.Push(root);
            foreach (RichTextElement element in elements)
            {
                // "Start" elements, and "Inline" elements, get their start events.
                if (element.IsStart || element.IsInline)
                {
                    // The new builder is attached to its parent before BeginConvert runs. This
                    // lets handlers look at their ancestors and siblings, as the interlinear line
                    // handler does.
                    XhtmlBuilder builder = new XhtmlBuilder(element);
                    XhtmlBuilder parentBuilder = builderStack.Peek();
                    Verify.IsNotNull(parentBuilder);
                    parentBuilder.AddChild(builder);

                    builderStack.Push(builder);

                    // The dynamic casts pick the GetStyles overload that matches the element's
                    // runtime type, including overrides in subclasses of the converter.
                    CssStyles styles = ((dynamic) cssConverter).GetStyles((dynamic) element);
                    // Styles are final before BeginConvert, so handlers that test styles, such as
                    // SetXElementIfHasStyles and the run handler, see the trimmed set.
                    styles = cssConverter.TransformStyles(styles, parentBuilder.Styles);
                    builder.Styles = styles;

                    ((dynamic) xhtmlConverter).BeginConvert((dynamic) element, builder);
                }

                // "End" elements, and "Inline" elements, get their end events.
                if (element.IsEnd || (element.IsInline && !element.IsStart))
                {
                    // A start element is popped only when its matching end element arrives, while
                    // a non-start inline element is popped in the same iteration it was pushed.
                    // EndConvert dispatches on the builder's own element, meaning the start
                    // element rather than the end marker.
                    XhtmlBuilder builder = builderStack.Pop();
                    ((dynamic) xhtmlConverter).EndConvert((dynamic) builder.RichTextElement, builder);

                }
            }
            // After the walk, only the root may remain; a start element without a matching end
            // element leaves extra builders on the stack.
            Verify.IsTrue(builderStack.Count == 1);
            Verify.IsTrue(builderStack.Pop() == root);

            xhtmlConverter.EndRoot(root);
            return root;
        }
    }

    /// <summary>
    /// Turns each element into XHTML nodes on its builder. The BeginConvert and EndConvert
    /// overloads are selected at runtime by element type and are virtual, so they can be overridden
    /// one type at a time.
    /// </summary>
    public class DynamicRichTextToXhtmlBuilder
    {
        private readonly RichTextTopLevel m_richTextTopLevel;

        public DynamicRichTextToXhtmlBuilder(RichTextTopLevel richTextTopLevel = RichTextTopLevel.Document)
        {
            m_richTextTopLevel = richTextTopLevel;
        }

        public RichTextTopLevel RichTextTopLevel
        {
            get { return m_richTextTopLevel; }
        }

        public virtual void BeginRoot(XhtmlBuilder builder)
        {
        }

        public virtual void EndRoot(XhtmlBuilder builder)
        {
        }

        /// <summary>
        /// Reached only when no closer overload matches an element being opened, so an unsupported
        /// element type throws instead of being silently dropped.
        /// </summary>
        public virtual void BeginConvert(RichTextElement element, XhtmlBuilder builder)
        {
            throw new InvalidOperationException("Must not call BeginConvert on RichTextElement");
        }

        /// <summary>
        /// An end marker that reaches the opening step throws here.
        /// </summary>
        public virtual void BeginConvert(RichTextEndElement end, XhtmlBuilder builder)
        {
            throw new InvalidOperationException("Must not call BeginConvert on RichTextEndElement");
        }

        public virtual void EndConvert(RichTextElement element, XhtmlBuilder builder)
        {
        }

        /// <summary>
        /// When a block or inline closes, ClearSelfIfNoChildXNodes is called on its builder.
        /// </summary>
        public virtual void EndConvert(RichTextBlock block, XhtmlBuilder builder)
        {
            builder.ClearSelfIfNoChildXNodes();
        }
        public virtual void EndConvert(RichTextInline inline, XhtmlBuilder builder)
        {
            builder.ClearSelfIfNoChildXNodes();
        }

        public virtual void BeginConvert(RichTextParagraph paragraph, XhtmlBuilder builder)
        {
            // Document mode emits a p. Fragment mode emits a span only if styles exist, and adds a
            // br after it so each paragraph ends its own line.
            if (IsBlockLevel)
            {
                builder.SetXElement("p");
            }
            else
            {
                builder.SetXElementIfHasStyles("span");
                builder.AddAfterNode(new XElement("br"));   // Poems are lines within a paragraph + \n
            }
            SetLanguageIfSpecified(builder, paragraph);
        }

        /// <summary>
        /// In Document mode a section becomes a div; in Fragment mode it becomes a span only when
        /// it has styles.
        /// </summary>
        public virtual void BeginConvert(RichTextSection section, XhtmlBuilder builder)
        {
            if (IsBlockLevel)
            {
                builder.SetXElement("div");
            }
            else
            {
                builder.SetXElementIfHasStyles("span");
            }
            SetLanguageIfSpecified(builder, section);
        }

        public virtual void BeginConvert(RichTextTable table, XhtmlBuilder builder)
        {
            builder.SetXElement("table");

            SetLanguageIfSpecified(builder, table);
        }

        public virtual void BeginConvert(RichTextTableRow row, XhtmlBuilder builder)
        {
            builder.SetXElement("tr");
            SetLanguageIfSpecified(builder, row);
        }

        public virtual void BeginConvert(RichTextTableCell cell, XhtmlBuilder builder)
        {
            // colspan and rowspan are written in invariant form, and only when set.
            XElement element = new XElement("td");
            if (cell.ColumnSpan != null)
            {
                element.SetAttributeValue("colspan", InvariantConvert.ToInvariantString(cell.ColumnSpan.Value));
            }
            if (cell.RowSpan != null)
            {
                element.SetAttributeValue("rowspan", InvariantConvert.ToInvariantString(cell.RowSpan.Value));
            }
            builder.XElement = element;

            SetLanguageIfSpecified(builder, cell);
        }

        /// <summary>
        /// Leaves the td in place even when the cell has no content.
        /// </summary>
        public virtual void EndConvert(RichTextTableCell cell, XhtmlBuilder builder)
        {

        }

        public virtual void BeginConvert(RichTextList list, XhtmlBuilder builder)
        {
            // Ordered lists give ol; every other kind gives ul.
            builder.SetXElement((list.Kind == RichTextListKind.Ordered) ? "ol" : "ul");

            SetLanguageIfSpecified(builder, list);
        }

        public virtual void BeginConvert(RichTextListItem item, XhtmlBuilder builder)
        {
            builder.SetXElement("li");

            SetLanguageIfSpecified(builder, item);
        }
        public virtual void BeginConvert(RichTextInterlinearRun run, XhtmlBuilder builder)
        {

        }

        public virtual void BeginConvert(RichTextInterlinearLine line, XhtmlBuilder builder)
        {
            // First throws if no ancestor is an interlinear run. The line is compared by reference
            // with the run's first child, which is already attached because children are added
            // before BeginConvert.
            XhtmlBuilder parentRun = builder.GetAncestors().First(x => x.RichTextElement is RichTextInterlinearRun);

            // Only the first line of an interlinear run should be displayed.
            if (!ReferenceEquals(parentRun.Children[0].RichTextElement, line))
            {
                builder.SetSkipDescendants();
            }
        }
        public virtual void BeginConvert(RichTextInterlinearColumnSeparator separator, XhtmlBuilder builder)
        {

        }

        /// <summary>
        /// A tab becomes a literal tab character placed before the builder's node.
        /// </summary>
        public virtual void BeginConvert(RichTextTab tab, XhtmlBuilder builder)
        {
            builder.AddBeforeNode(new XText("\t"));
        }

        /// <summary>
        /// Empty text yields nothing, and "\n" yields a br. Unstyled text with no language becomes
        /// a bare text node; otherwise the text goes into a span, which SetLanguageIfSpecified can
        /// then tag.
        /// </summary>
        public virtual void BeginConvert(RichTextRun run, XhtmlBuilder builder)
        {
            if (StringUtility.IsNullOrEmpty(run.Text))
                return;
            if (run.Text == "\n")
            {
                builder.AddBeforeNode(new XElement("br"));
            }
            else if (builder.Styles.IsEmpty() && run.Language == null)
            {
                builder.AddBeforeNode(new XText(run.Text));
            }
            else
            {
                builder.XElement = new XElement("span", run.Text);
            }
            SetLanguageIfSpecified(builder, run);
        }

        /// <summary>
        /// Drops the builder when it produced no nodes, as with a run whose text was empty.
        /// </summary>
        public virtual void EndConvert(RichTextRun run, XhtmlBuilder builder)
        {
            if (!builder.HasXNodes())
                builder.ClearSelf();
        }

        /// <summary>
        /// A span is created only when styles exist; otherwise the children's nodes go straight
        /// into the parent.
        /// </summary>
        public virtual void BeginConvert(RichTextSpan span, XhtmlBuilder builder)
        {
            builder.SetXElementIfHasStyles("span");
            SetLanguageIfSpecified(builder, span);
        }

        public virtual void BeginConvert(RichTextData data, XhtmlBuilder builder)
        {
            builder.SetXElementIfHasStyles("span");
            SetLanguageIfSpecified(builder, data);
        }

        /// <summary>
        /// Inline objects produce nothing from their descendants.
        /// </summary>
        public virtual void BeginConvert(RichTextInlineObject obj, XhtmlBuilder builder)
        {
            builder.SetSkipDescendants();
        }

        /// <summary>
        /// Inline start and end markers also skip their descendants, so nothing inside them is
        /// written.
        /// </summary>
        public virtual void BeginConvert(RichTextInlineStart start, XhtmlBuilder builder)
        {
            builder.SetSkipDescendants();
        }

        public virtual void BeginConvert(RichTextInlineEnd end, XhtmlBuilder builder)
        {
            builder.SetSkipDescendants();
        }

        /// <summary>
        /// Block-level in every mode except Fragment.
        /// </summary>
        protected bool IsBlockLevel
        {
            get { return m_richTextTopLevel != RichTextTopLevel.Fragment; }
        }

        /// <summary>
        /// Adds a lang attribute when the element has a language. If the builder has no element
        /// yet, a span is created to carry the attribute, so a language forces an element even on
        /// unstyled content.
        /// </summary>
        protected void SetLanguageIfSpecified(XhtmlBuilder builder, RichTextContent element)
        {
            if (element.Language == null)
            {
                return;
            }

            if (builder.XElement == null)
            {
                builder.SetXElement("span");
            }

            builder.XElement.Add(new XAttribute("lang", element.Language.Value.Language));
        }
    }

    #endregion
}
