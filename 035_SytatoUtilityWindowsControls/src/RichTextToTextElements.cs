/*
 * Turns a flat sequence of RichTextElement tokens into WPF text elements and puts them into a
 * children list. Container elements arrive as a start token, their children, and an end token.
 * Convert applies the optional filter, opens one enumerator, and hands it to a Visitor. Each
 * Visitor visit creates a WPF element, adds it to the current list, steps past the start token,
 * converts the children into the new element's own collection, then steps past the end token. The
 * attached RichText and Settings properties call UpdateRichText, which rebuilds an element's
 * content whenever either one changes. The static Convert*Properties helpers copy formatting onto
 * the created elements.
 */
namespace Sytato.Utility.Windows.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Contracts;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Sytato.RichText;
    using Sytato.Utility.Logging;
    using Sytato.Utility.ViewModels;
    using Sytato.Utility.Windows;
    using Sytato.Utility.Windows.Markup;

    /// <summary>
    /// Static entry points and attached properties only; the sole static state is the logger and
    /// the two regexes, which hold no per-call data.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to convert a lot of things.")]
    public static class RichTextToTextElements
    {
        /// <summary>
        /// Changing this attached property rebuilds the owner's content through UpdateRichText, but
        /// only once Settings is also non-null.
        /// </summary>
        public static readonly DependencyProperty RichTextProperty = DependencyPropertyUtility.RegisterAttached<IEnumerable<RichTextElement>, DependencyObject>(typeof(RichTextToTextElements), "RichText", null, (d, o, n) => UpdateRichText(d));
        /// <summary>
        /// Shares the RichText callback, so setting RichText and Settings in either order ends with
        /// a rebuild after the second one.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty = DependencyPropertyUtility.RegisterAttached<RichTextToTextElementsSettings, DependencyObject>(typeof(RichTextToTextElements), "Settings", null, (d, o, n) => UpdateRichText(d));
        /// <summary>
        /// Has no change callback; ConvertContentProperties writes it onto converted elements next
        /// to their WPF Language, keeping the full LanguageName.
        /// </summary>
        public static readonly DependencyProperty RichTextLanguageProperty = DependencyPropertyUtility.RegisterAttached<LanguageName, DependencyObject>(typeof(RichTextToTextElements), "RichTextLanguage", LanguageName.Neutral);

        private static readonly Logger Log = LogManager.GetLogger("RichTextToTextElements");
        /// <summary>
        /// Removes U+200B (zero-width space) and U+FEFF (zero-width no-break space) from run text.
        /// </summary>
        private static readonly Regex s_reZeroWidthSpaces = new Regex(@"[\u200B\uFEFF]", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
        /// <summary>
        /// A "\r\n" pair is matched by the second alternative, so "a\r\nb" becomes "a b" as one
        /// space, not two; a lone "\r" is not matched and stays.
        /// </summary>
        private static readonly Regex s_reNewline = new Regex(@"\n|\r\n", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

        /// <summary>
        /// Same as the three-argument overload with null settings, which resolves to
        /// RichTextToTextElementsSettings.Default.
        /// </summary>
        public static void Convert(IEnumerable<RichTextElement> rt, IList children)
        {
            Convert(rt, children, null);
        }

        /// <summary>
        /// Appends to children without clearing it first; SetContentToRichText does the clearing.
        /// The filter may replace the sequence before anything is read. An empty sequence returns
        /// before a Visitor exists, leaving children unchanged. The Visitor needs the enumerator
        /// already positioned on the first element, which is why MoveNext is called here first.
        /// </summary>
        public static void Convert(IEnumerable<RichTextElement> rt, IList children, RichTextToTextElementsSettings settings)
        {
            if (settings == null)
                settings = RichTextToTextElementsSettings.Default;
            if (settings.Filter != null)
                rt = settings.Filter.Execute(rt);
            // The using block disposes the enumerator even if a visit throws.
            using (IEnumerator<RichTextElement> reader = rt.GetEnumerator())
            {
                if (!reader.MoveNext())
                    return;
                var visitor = new Visitor(settings, reader);
                visitor.ConvertSubtree(children);

                // Hack to remove trailing LineBreak.
                for (int i; (i = children.Count - 1) >= 0 && children[i] is LineBreak; children.RemoveAt(i))
                    ;
            }
        }

        public static IEnumerable<RichTextElement> GetRichText(DependencyObject d)
        {
            return (IEnumerable<RichTextElement>)d.GetValue(RichTextProperty);
        }

        public static void SetRichText(DependencyObject d, IEnumerable<RichTextElement> value)
        {
            d.SetValue(RichTextProperty, value);
        }

        public static RichTextToTextElementsSettings GetSettings(DependencyObject d)
        {
            return (RichTextToTextElementsSettings)d.GetValue(SettingsProperty);
        }

        public static void SetSettings(DependencyObject d, RichTextToTextElementsSettings value)
        {
            d.SetValue(SettingsProperty, value);
        }

        public static LanguageName GetRichTextLanguage(DependencyObject d)
        {
            return (LanguageName)d.GetValue(RichTextLanguageProperty);
        }

        public static void SetRichTextLanguage(DependencyObject d, LanguageName value)
        {
            d.SetValue(RichTextLanguageProperty, value);
        }

        /// <summary>
        /// Replaces whatever content the element has. When TextElementUtility returns no children
        /// list for d, nothing happens at all. A null rt leaves the content cleared, and null
        /// settings fall back to the defaults inside Convert.
        /// </summary>
        public static void SetContentToRichText(DependencyObject d, IEnumerable<RichTextElement> rt, RichTextToTextElementsSettings settings)
        {
            if (d == null)
                throw new ArgumentNullException("d");
            IList children = TextElementUtility.GetTextElementChildren(d);
            if (children != null)
            {
                children.Clear();
                if (rt != null)
                    Convert(rt, children, settings);
            }
        }

        public static Run ConvertRichTextRun(RichTextRun rtRun, RichTextToTextElementsSettings settings)
        {
            Contract.Requires(rtRun != null);
            Contract.Requires(settings != null);

            var text = rtRun.Text ?? string.Empty;
            if (settings.NewLinesAsSpaces)
                text = s_reNewline.Replace(text, " ");
            text = text.Replace('\t', ' ');
            text = s_reZeroWidthSpaces.Replace(text, string.Empty);
            var run = new Run();
            ConvertInlineProperties(rtRun, settings, run);

            run.Text = text;
            return run;
        }

        /// <summary>
        /// Settings acts as the switch. While it is null, nothing is converted and the existing
        /// content stays. Once it is non-null, the current RichText is rendered, and a null
        /// RichText just clears the content.
        /// </summary>
        private static void UpdateRichText(DependencyObject d)
        {
            // Ensure that the binding for the settings gets re-activated.
            d.InvalidateProperty(SettingsProperty);
            var settings = GetSettings(d);
            if (settings != null)
            {
                var rt = GetRichText(d);
                // The viewers have no text-element children of their own, so content goes into a
                // new FlowDocument that is then assigned as their Document.
                if (d is FlowDocumentPageViewer || d is FlowDocumentScrollViewer)
                {
                    // http://social.msdn.microsoft.com/Forums/en-US/wpf/thread/a303f229-64e7-4731-bba3-0440db92fab7 :
                    // "A workaround is to pre-bind a flowdocument via a binding, then set FlowDocumentScrollViewer.Document."
                    var flowDoc = new FlowDocument();
                    // These bindings make the generated document follow the viewer's font family
                    // and size instead of the FlowDocument defaults.
                    flowDoc.SetBinding(FlowDocument.FontFamilyProperty, new Binding() { Source = d, Path = new PropertyPath(TextElement.FontFamilyProperty) });
                    flowDoc.SetBinding(FlowDocument.FontSizeProperty, new Binding() { Source = d, Path = new PropertyPath(TextElement.FontSizeProperty) });
                    SetContentToRichText(flowDoc, rt, settings);
                    if (d is FlowDocumentPageViewer)
                        ((FlowDocumentPageViewer)d).Document = flowDoc;
                    else
                        ((FlowDocumentScrollViewer)d).Document = flowDoc;
                }
                else
                    SetContentToRichText(d, rt, settings);
            }
            else
            {
                // The plain-text conversion runs only when debug logging is on, so a null Settings
                // costs nothing otherwise.
                if (Log.IsDebugEnabled)
                {
                    var rt = GetRichText(d);
                    var text = rt != null ? Sytato.RichText.Conversions.RichTextToPlainText.Convert(rt) : "<null>";
                    Log.Debug("Settings dependency property is null, so we're not doing anything. Text: {0}.", text);
                }
            }
        }

        #region Tokens

        /// <summary>
        /// Recursive-descent converter over the shared enumerator. Each Visit is entered with the
        /// reader on the element being visited and leaves it past that element, or past its end
        /// token for containers. It returns MoveNext's result, so false from running out of tokens
        /// stops every enclosing ConvertSubtree loop.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Class is not disposable.")]
        private sealed class Visitor : IRichTextVisitor
        {
            /// <summary>
            /// A clone of the caller's settings, on which UnicodeFlowDirection is then forced on.
            /// </summary>
            private readonly RichTextToTextElementsSettings m_settings;
            private readonly IEnumerator<RichTextElement> m_reader;
            /// <summary>
            /// The list that new elements are appended to. ConvertSubtree swaps it for each nested
            /// collection and restores it afterwards.
            /// </summary>
            private IList m_children;
            /// <summary>
            /// True while converting the children of a data element whose converter produced a
            /// Hyperlink. Its value is passed to the data and inline-object converters.
            /// </summary>
            private bool m_bInHyperlink = false;
            /// <summary>
            /// The flow directions of the enclosing content elements that set one, innermost last.
            /// PreprocessProperties pushes onto it and the returned Scope pops from it.
            /// </summary>
            private readonly List<RichTextFlowDirection> m_stackDirection;
            /// <summary>
            /// The direction last written into run text as a mark. Each block resets it to null, so
            /// the first run of every block gets a mark again.
            /// </summary>
            private RichTextFlowDirection? m_lastDirection = null;

            public Visitor(RichTextToTextElementsSettings settings, IEnumerator<RichTextElement> reader)
            {
                Contract.Requires(settings != null);
                Contract.Requires(reader != null);
                m_settings = settings.Clone();
                // With this on, inline elements get no FlowDirection property from
                // ConvertContentProperties. Their direction is written into run text as LRM/RLM
                // marks instead, and PreprocessProperties tracks directions on the stack.
                m_settings.UnicodeFlowDirection = true;
                m_reader = reader;
                m_stackDirection = new List<RichTextFlowDirection>();
            }

            /// <summary>
            /// Loops until the current element is an end token, which stays current for the caller
            /// to step past, or until Accept returns false. Restoring the previous list afterwards
            /// lets the caller keep appending siblings at its own level.
            /// </summary>
            public void ConvertSubtree(IList children)
            {
                var oldChildren = m_children;
                m_children = children;
                while (!m_reader.Current.IsEnd)
                {
                    if (!m_reader.Current.Accept(this))
                        break;
                }
                m_children = oldChildren;
            }

            /// <summary>
            /// In inline mode, when the target list holds Inlines such as a TextBlock's or Span's,
            /// a paragraph becomes a Span followed by a LineBreak, or by a space when
            /// NewLinesAsSpaces is set. Otherwise it becomes a Paragraph block.
            /// </summary>
            public bool Visit(RichTextParagraph para)
            {
                using (PreprocessBlockProperties(para))
                {
                    if (m_children is IEnumerable<Inline>)
                    {
                        var span = new Span();
                        ConvertContentProperties(para, m_settings, span);
                        m_children.Add(span);

                        // Moves from the start token to the first child or the end token. The
                        // Verify fails if the sequence ends right after a start token.
                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(span.Inlines);  // READS m_children

                        if (m_settings.NewLinesAsSpaces)
                            m_children.Add(new Run() { Text = " " });
                        else
                            m_children.Add(new LineBreak());
                        // Steps past this paragraph's end token; a false result means the sequence
                        // is exhausted.
                        return MoveNext();
                    }
                    else
                    {
                        var p = new Paragraph();
                        ConvertParagraphProperties(para, m_settings, p);
                        m_children.Add(p);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(p.Inlines);  // READS m_children

                        return MoveNext();
                    }
                }
            }

            /// <summary>
            /// A section becomes a Section in block mode, whose Blocks receive the children, or a
            /// plain Span when the target list holds Inlines.
            /// </summary>
            public bool Visit(RichTextSection section)
            {
                using (PreprocessBlockProperties(section))
                {
                    if (m_children is IEnumerable<Inline>)
                    {
                        var span = new Span();
                        ConvertContentProperties(section, m_settings, span);
                        m_children.Add(span);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(span.Inlines);  // READS m_children
                        return MoveNext();
                    }
                    else
                    {
                        var s = new Section();
                        ConvertBorderedBlockProperties(section, m_settings, s);
                        m_children.Add(s);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(s.Blocks);  // READS m_children
                        return MoveNext();
                    }
                }
            }

            /// <summary>
            /// A table in block mode gets a single TableRowGroup, and every row token converts into
            /// that group's Rows.
            /// </summary>
            public bool Visit(RichTextTable table)
            {
                using (PreprocessBlockProperties(table))
                {
                    if (m_children is IEnumerable<Inline>)
                    {
                        var span = new Span();
                        ConvertContentProperties(table, m_settings, span);
                        m_children.Add(span);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(span.Inlines);  // READS m_children
                        return MoveNext();
                    }
                    else
                    {
                        var t = new Table();
                        ConvertBorderedBlockProperties(table, m_settings, t);
                        m_children.Add(t);

                        var rg = new TableRowGroup();
                        t.RowGroups.Add(rg);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(rg.Rows);  // READS m_children
                        return MoveNext();
                    }
                }
            }

            /// <summary>
            /// TableRow is not a Block, so a row gets only the content properties, not alignment or
            /// thicknesses.
            /// </summary>
            public bool Visit(RichTextTableRow row)
            {
                using (PreprocessBlockProperties(row))
                {
                    if (m_children is IEnumerable<Inline>)
                    {
                        var span = new Span();
                        ConvertContentProperties(row, m_settings, span);
                        m_children.Add(span);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(span.Inlines);  // READS m_children
                        return MoveNext();
                    }
                    else
                    {
                        var r = new TableRow();
                        ConvertContentProperties(row, m_settings, r);
                        m_children.Add(r);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(r.Cells);  // READS m_children
                        return MoveNext();
                    }
                }
            }

            /// <summary>
            /// A cell's Blocks take its children. ColumnSpan and RowSpan are copied only when
            /// present, so WPF's default of 1 applies otherwise.
            /// </summary>
            public bool Visit(RichTextTableCell cell)
            {
                using (PreprocessBlockProperties(cell))
                {
                    if (m_children is IEnumerable<Inline>)
                    {
                        var span = new Span();
                        ConvertContentProperties(cell, m_settings, span);
                        m_children.Add(span);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(span.Inlines);  // READS m_children
                        return MoveNext();
                    }
                    else
                    {
                        var c = new TableCell();
                        ConvertBorderedBlockProperties(cell, m_settings, c);
                        m_children.Add(c);

                        if (cell.ColumnSpan != null)
                            c.ColumnSpan = cell.ColumnSpan.Value;
                        if (cell.RowSpan != null)
                            c.RowSpan = cell.RowSpan.Value;
                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(c.Blocks);  // READS m_children
                        return MoveNext();
                    }
                }
            }

            /// <summary>
            /// In block mode a list becomes a WPF List whose ListItems collection takes the item
            /// tokens. ConvertListProperties picks the marker.
            /// </summary>
            public bool Visit(RichTextList list)
            {
                using (PreprocessBlockProperties(list))
                {
                    if (m_children is IEnumerable<Inline>)
                    {
                        var span = new Span();
                        ConvertContentProperties(list, m_settings, span);
                        m_children.Add(span);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(span.Inlines);  // READS m_children
                        return MoveNext();
                    }
                    else
                    {
                        var l = new List();
                        ConvertListProperties(list, m_settings, l);
                        m_children.Add(l);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(l.ListItems);  // READS m_children
                        return MoveNext();
                    }
                }
            }

            /// <summary>
            /// A list item's Blocks collection receives its children in block mode.
            /// </summary>
            public bool Visit(RichTextListItem item)
            {
                using (PreprocessBlockProperties(item))
                {
                    if (m_children is IEnumerable<Inline>)
                    {
                        var span = new Span();
                        ConvertContentProperties(item, m_settings, span);
                        m_children.Add(span);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(span.Inlines);  // READS m_children
                        return MoveNext();
                    }
                    else
                    {
                        var li = new ListItem();
                        ConvertBorderedBlockProperties(item, m_settings, li);
                        m_children.Add(li);

                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(li.Blocks);  // READS m_children
                        return MoveNext();
                    }
                }
            }

            /// <summary>
            /// An interlinear run becomes a vertical StackPanel, marked with
            /// TextElementsToRichText's attached flag and wrapped in an InlineUIContainer. Its line
            /// tokens are stacked as the panel's Children.
            /// </summary>
            public bool Visit(RichTextInterlinearRun run)
            {
                using (PreprocessBlockProperties(run))
                {
                    var sp = new StackPanel() { Orientation = Orientation.Vertical };
                    TextElementsToRichText.SetIsInterlinearRunElement(sp, true);
                    m_children.Add(new InlineUIContainer(sp));

                    Verify.IsTrue(MoveNext());
                    ConvertSubtree(sp.Children);  // READS m_children
                    return MoveNext();
                }
            }

            /// <summary>
            /// Each interlinear line is a centered TextBlock, so the lines of one run stack
            /// centered over each other. The line's inline content goes into the TextBlock's
            /// Inlines.
            /// </summary>
            public bool Visit(RichTextInterlinearLine line)
            {
                using (PreprocessBlockProperties(line))
                {
                    var tb = new TextBlock() { HorizontalAlignment = HorizontalAlignment.Center };
                    m_children.Add(tb);

                    Verify.IsTrue(MoveNext());
                    ConvertSubtree(tb.Inlines);  // READS m_children
                    return MoveNext();
                }
            }

            /// <summary>
            /// Column separators, inline starts and inline ends produce no element; the reader just
            /// moves past them.
            /// </summary>
            public bool Visit(RichTextInterlinearColumnSeparator separator)
            {
                return MoveNext();
            }

            public bool Visit(RichTextInlineStart inlineStart)
            {
                return MoveNext();
            }

            public bool Visit(RichTextInlineEnd inlineEnd)
            {
                return MoveNext();
            }

            /// <summary>
            /// A tab token becomes five spaces, unlike a tab inside run text, which
            /// ConvertRichTextRun turns into one space.
            /// </summary>
            public bool Visit(RichTextTab tab)
            {
                m_children.Add(new Run() { Text = "     " });
                return MoveNext();
            }

            /// <summary>
            /// A direction mark is added only when the innermost direction differs from the one
            /// last marked in this block. In an RTL paragraph, the first run gets U+200F and later
            /// RTL runs get none. A run inside a nested LTR span gets U+200E, and the next RTL run
            /// after the span gets U+200F again.
            /// </summary>
            public bool Visit(RichTextRun run)
            {
                using (PreprocessProperties(run))
                {
                    var r = ConvertRichTextRun(run, m_settings);
                    if (m_stackDirection.Count > 0)
                    {
                        RichTextFlowDirection lastDirection = m_stackDirection[m_stackDirection.Count - 1];
                        if ((m_lastDirection == null) || (m_lastDirection.Value != lastDirection))
                        {
                            m_lastDirection = m_stackDirection[m_stackDirection.Count - 1];
                            r.Text = r.Text.Insert(0, m_lastDirection.Value == RichTextFlowDirection.LeftToRight ? "\u200E" : "\u200F");
                        }
                    }
                    m_children.Add(r);
                    return MoveNext();
                }
            }

            public bool Visit(RichTextSpan span)
            {
                using (PreprocessProperties(span))
                {
                    var s = new Span();
                    ConvertInlineProperties(span, m_settings, s);
                    m_children.Add(s);

                    Verify.IsTrue(MoveNext());
                    ConvertSubtree(s.Inlines);  // READS m_children
                    return MoveNext();
                }
            }

            /// <summary>
            /// The data element becomes whatever Span the configured converter returns, or the
            /// default data span. When that span is a Hyperlink, the flag is set before its
            /// children convert, so nested converters see it. Only a data token with IsStart has
            /// children and an end token. Otherwise the final MoveNext just steps past the single
            /// token.
            /// </summary>
            public bool Visit(RichTextData data)
            {
                using (PreprocessProperties(data))
                {
                    var converter = m_settings.DataToSpanConverter;
                    var s = converter != null ? converter(m_settings, data, m_bInHyperlink) : RichTextToTextElementsSettings.CreateDefaultDataSpan(data, m_bInHyperlink);
                    bool bInHyperlinkNew = s is Hyperlink;
                    if (bInHyperlinkNew)
                        m_bInHyperlink = true;
                    ConvertInlineProperties(data, m_settings, s);
                    m_children.Add(s);

                    if (data.IsStart)
                    {
                        Verify.IsTrue(MoveNext());
                        ConvertSubtree(s.Inlines);  // READS m_children
                    }
                    var uriLink = data as RichTextUriLink;
                    // The external-link icon is added only when the setting is on, the data is a
                    // RichTextUriLink with a non-null Uri, and this element itself produced the
                    // Hyperlink. The icon is a space followed by a 12x12 rectangle appended after
                    // the link's children.
                    if (m_settings.UseExternalLinkIcon)
                    {
                        if (uriLink != null && uriLink.Uri != null)
                        {
                            if (bInHyperlinkNew)
                            {
                                Rectangle rectExternalLink = new Rectangle()
                                {
                                    Width = 12,
                                    Height = 12,
                                    Margin = new Thickness(0, -2, 0, 0),
                                    SnapsToDevicePixels = true,
                                };
                                // The fill follows the hyperlink's IsMouseOver and switches
                                // between two brush resources. They are looked up from the
                                // rectangle each time the value changes, and FindResource throws
                                // if a key cannot be found.
                                rectExternalLink.SetBinding(Rectangle.FillProperty, new Binding()
                                {
                                    Source = s,
                                    Path = new PropertyPath(ContentElement.IsMouseOverProperty),
                                    Converter = TypedValueConverter.Create<bool, Brush>(b => 
                                        b ? (Brush)rectExternalLink.FindResource("JumpLinkWithLinkForegroundOverColorBrush") : (Brush)rectExternalLink.FindResource("JumpLinkWithLinkForegroundColorBrush"))
                                });
                                s.Inlines.Add(" ");
                                s.Inlines.Add(rectExternalLink);
                            }
                        }
                    }
                    // Cleared only by the element that set it, so an enclosing hyperlink's flag
                    // survives nested data elements that are not hyperlinks.
                    if (bInHyperlinkNew)
                        m_bInHyperlink = false;
                    return MoveNext();
                }
            }

            /// <summary>
            /// Inline objects skip direction tracking. A null result from the converter adds
            /// nothing but still advances the reader.
            /// </summary>
            public bool Visit(RichTextInlineObject inlineObject)
            {
                var converter = m_settings.InlineObjectConverter;
                var i = converter != null ? converter(m_settings, inlineObject, m_bInHyperlink) : RichTextToTextElementsSettings.CreateDefaultInlineObjectInline(inlineObject);
                if (i != null)
                    m_children.Add(i);
                return MoveNext();
            }

            /// <summary>
            /// End tokens are expected to stop ConvertSubtree through its IsEnd check before Accept
            /// is called; any that is dispatched here throws.
            /// </summary>
            public bool Visit(RichTextEndElement end)
            {
                throw new InvalidOperationException();
            }

            private bool MoveNext()
            {
                return m_reader.MoveNext();
            }

            /// <summary>
            /// Blocks reset the last written mark, so direction marks never carry over from one
            /// block to the next.
            /// </summary>
            private Scope PreprocessBlockProperties(RichTextContent rte)
            {
                Contract.Requires(rte != null);

                m_lastDirection = null;
                return PreprocessProperties(rte);
            }

            /// <summary>
            /// Returns a Scope that the Visit methods dispose through using, after their whole
            /// subtree is converted. As a result the direction stack always mirrors the current
            /// nesting. Elements without a direction, or settings without UnicodeFlowDirection, get
            /// Scope.Empty and push nothing.
            /// </summary>
            private Scope PreprocessProperties(RichTextContent rte)
            {
                Contract.Requires(rte != null);
                if ((m_settings.UnicodeFlowDirection) && (rte.FlowDirection != null))
                {
                    m_stackDirection.Add(rte.FlowDirection.Value);
                    return Scope.Create(() => m_stackDirection.Pop());
                }
                return Scope.Empty;
            }
        }

        #endregion Tokens

        /// <summary>
        /// Copies only the properties that are set, so unset ones keep WPF's default or inherited
        /// values. When RelativeFontSizeOrigin is zero, font sizes are absolute and go through
        /// PointsToPixels. Otherwise the size is relative: a size of 15 with an origin of 10 gives
        /// 1.5 to SetRelativeFontSize.
        /// </summary>
        private static void ConvertContentProperties(RichTextContent rte, RichTextToTextElementsSettings settings, TextElement te)
        {
            Contract.Requires(rte != null);
            Contract.Requires(settings != null);
            Contract.Requires(te != null);

            if (rte.FontFamily != null)
                te.FontFamily = new FontFamily(rte.FontFamily);
            if (rte.Language != null)
            {
                var langName = rte.Language.Value;
                const string jutLanguage = "la";
                const string xLanguage = "x-";
                // Don't pass these languages to FlowDocument List, as that will
                //  cause its numbering to use alphabetical numbering and/or Roman
                //  numerals instead of numbers.
                if (langName.Language != "" && langName.Language != jutLanguage && !langName.Language.StartsWith(xLanguage, StringComparison.Ordinal))
                {
                    SetRichTextLanguage(te, langName);
                    te.Language = langName.ToXmlLanguage();
                }
            }
            if (rte.FontSize != null)
            {
                if ((double)settings.RelativeFontSizeOrigin == 0)
                    te.FontSize = rte.FontSize.Value.PointsToPixels();
                else
                    te.SetRelativeFontSize(rte.FontSize.Value / settings.RelativeFontSizeOrigin);
            }
            if (rte.FontItalic != null)
            {
                te.FontStyle = rte.FontItalic.Value ? FontStyles.Italic : FontStyles.Normal;
            }
            if (rte.FontBold != null)
            {
                // Uses the weights from settings when given, otherwise FontWeights.Bold and
                // FontWeights.Normal.
                te.FontWeight = rte.FontBold.Value ? settings.BoldFontWeight ?? FontWeights.Bold : settings.NormalFontWeight ?? FontWeights.Normal;
            }
            if (rte.FontColor != null)
            {
                te.Foreground = ConvertBrush(rte.FontColor.Value);
            }
            if (rte.BackgroundColor != null)
            {
                te.Background = ConvertBrush(rte.BackgroundColor.Value);
            }
            // With SimulateSuperscriptSubscript on, Typography.Variants stays unset.
            // ConvertInlineProperties then sees it unset and simulates the variant with baseline
            // and size instead.
            if (rte.FontVariant != null && !settings.SimulateSuperscriptSubscript)
            {
                // FlowDoc default is that FontVariant property is Normal.
                te.SetValue(Typography.VariantsProperty,
                    rte.FontVariant.Value == RichTextFontVariant.Subscript ? FontVariants.Subscript :
                        (rte.FontVariant.Value == RichTextFontVariant.Superscript ? FontVariants.Superscript : FontVariants.Normal));
            }
            if (rte.FontCapitals != null)
            {
                te.SetValue(Typography.CapitalsProperty, rte.FontCapitals.Value.ToFontCapitals());
            }
            if (rte.FontNumeralStyle != null)
            {
                te.SetValue(Typography.NumeralStyleProperty, rte.FontNumeralStyle.Value.ToFontNumeralStyle());
            }
            // Blocks always get the FlowDirection property. Inline elements get it only when
            // UnicodeFlowDirection is off, because otherwise their direction is carried by marks
            // in run text.
            if ((!rte.IsInline || !settings.UnicodeFlowDirection) && (rte.FlowDirection != null))
            {
                te.SetValue(FrameworkElement.FlowDirectionProperty,
                    rte.FlowDirection.Value == RichTextFlowDirection.LeftToRight ?
                        FlowDirection.LeftToRight :
                        FlowDirection.RightToLeft);
            }
            // Decorations are added to the element's existing collection. GetTextDecorations
            // throws for anything other than an Inline or a Paragraph, such as a Section or
            // TableCell that has underline or strikethrough set.
            bool bHasUnderline = rte.HasUnderline ?? false;
            bool bHasStrikethrough = rte.HasStrikethrough ?? false;
            if (bHasUnderline || bHasStrikethrough)
            {
                var te_TextDecorations = GetTextDecorations(te);
                if (bHasUnderline)
                    te_TextDecorations.Add(TextDecorations.Underline);
                if (bHasStrikethrough)
                    te_TextDecorations.Add(TextDecorations.Strikethrough);
            }
        }

        /// <summary>
        /// Reads FlowDirection after ConvertContentProperties, so a direction set on this block
        /// counts. In a right-to-left block, Left is stored as Right and Right as Left. An
        /// alignment value outside the four cases leaves TextAlignment unchanged.
        /// </summary>
        private static void ConvertBlockProperties(RichTextBlock rte, RichTextToTextElementsSettings settings, Block te)
        {
            ConvertContentProperties(rte, settings, te);
            if (rte.TextAlignment != null)
            {
                bool bRightToLeft = te.FlowDirection == FlowDirection.RightToLeft;
                switch (rte.TextAlignment.Value)
                {
                    case RichTextAlignment.Left:
                        te.TextAlignment = bRightToLeft ? TextAlignment.Right : TextAlignment.Left;
                        break;
                    case RichTextAlignment.Center:
                        te.TextAlignment = TextAlignment.Center;
                        break;
                    case RichTextAlignment.Right:
                        te.TextAlignment = bRightToLeft ? TextAlignment.Left : TextAlignment.Right;
                        break;
                    case RichTextAlignment.Justified:
                        te.TextAlignment = TextAlignment.Justify;
                        break;
                }
            }
        }

        /// <summary>
        /// Only values whose IsValid is true are copied, so an invalid thickness leaves the WPF
        /// default in place.
        /// </summary>
        private static void ConvertBorderedBlockProperties(RichTextBorderedBlock rte, RichTextToTextElementsSettings settings, Block te)
        {
            ConvertBlockProperties(rte, settings, te);
            if (rte.Margin != null && rte.Margin.Value.IsValid)
                te.Margin = ConvertThickness(rte.Margin.Value);
            if (rte.Padding != null && rte.Padding.Value.IsValid)
                te.Padding = ConvertThickness(rte.Padding.Value);
            if (rte.BorderThickness != null && rte.BorderThickness.Value.IsValid)
                te.BorderThickness = ConvertThickness(rte.BorderThickness.Value);
        }

        /// <summary>
        /// TableCell is not a Block, so it gets its own overload. It has no right-to-left swap, and
        /// unknown alignments become Left.
        /// </summary>
        private static void ConvertBlockProperties(RichTextBlock rte, RichTextToTextElementsSettings settings, TableCell te)
        {
            ConvertContentProperties(rte, settings, te);
            if (rte.TextAlignment != null)
            {
                switch (rte.TextAlignment.Value)
                {
                    case RichTextAlignment.Left: te.TextAlignment = TextAlignment.Left; break;
                    case RichTextAlignment.Center: te.TextAlignment = TextAlignment.Center; break;
                    case RichTextAlignment.Right: te.TextAlignment = TextAlignment.Right; break;
                    case RichTextAlignment.Justified: te.TextAlignment = TextAlignment.Justify; break;
                    default: te.TextAlignment = TextAlignment.Left; break;
                }
            }
        }

        /// <summary>
        /// Cells get only a Padding, so margin and padding are summed side by side, with a missing
        /// one taken as default(RichTextFrameThickness). A margin left of 2 and a padding left of 3
        /// give a padding left of 5. There is no IsValid check here.
        /// </summary>
        private static void ConvertBorderedBlockProperties(RichTextBorderedBlock rte, RichTextToTextElementsSettings settings, TableCell te)
        {
            ConvertBlockProperties(rte, settings, te);

            // TableCell doesn't support separate Margin and Padding like Block does, so combine both into one.
            //  http://social.msdn.microsoft.com/Forums/en-US/wpf/thread/2e0587e0-6726-4cfc-a319-0c53eef40bf3
            if (rte.Margin != null || rte.Padding != null)
            {
                var margin = rte.Margin ?? default(RichTextFrameThickness);
                var padding = rte.Padding ?? default(RichTextFrameThickness);
                te.Padding = ConvertThickness(new RichTextFrameThickness(
                    margin.Left + padding.Left, margin.Top + padding.Top,
                    margin.Right + padding.Right, margin.Bottom + padding.Bottom));
            }
            if (rte.BorderThickness != null)
                te.BorderThickness = ConvertThickness(rte.BorderThickness.Value);
        }

        /// <summary>
        /// Same alignment mapping as the TableCell overload, for ListItem, which also is not a
        /// Block.
        /// </summary>
        private static void ConvertBlockProperties(RichTextBlock rte, RichTextToTextElementsSettings settings, ListItem te)
        {
            ConvertContentProperties(rte, settings, te);
            if (rte.TextAlignment != null)
            {
                switch (rte.TextAlignment.Value)
                {
                    case RichTextAlignment.Left: te.TextAlignment = TextAlignment.Left; break;
                    case RichTextAlignment.Center: te.TextAlignment = TextAlignment.Center; break;
                    case RichTextAlignment.Right: te.TextAlignment = TextAlignment.Right; break;
                    case RichTextAlignment.Justified: te.TextAlignment = TextAlignment.Justify; break;
                    default: te.TextAlignment = TextAlignment.Left; break;
                }
            }
        }

        /// <summary>
        /// Unlike the Block overload, values are copied whenever present, without an IsValid check.
        /// </summary>
        private static void ConvertBorderedBlockProperties(RichTextBorderedBlock rte, RichTextToTextElementsSettings settings, ListItem te)
        {
            ConvertBlockProperties(rte, settings, te);
            if (rte.Margin != null)
                te.Margin = ConvertThickness(rte.Margin.Value);
            if (rte.Padding != null)
                te.Padding = ConvertThickness(rte.Padding.Value);
            if (rte.BorderThickness != null)
                te.BorderThickness = ConvertThickness(rte.BorderThickness.Value);
        }

        /// <summary>
        /// The local-value check runs after the bordered properties, so a margin taken from the
        /// content is kept. Only a paragraph without one gets zero.
        /// </summary>
        private static void ConvertParagraphProperties(RichTextParagraph rte, RichTextToTextElementsSettings settings, Paragraph te)
        {
            ConvertBorderedBlockProperties(rte, settings, te);

            // Default WPF paragraphs have some nonzero margins, so we need to explicitly set to zero.
            if (te.ReadLocalValue(Block.MarginProperty) == DependencyProperty.UnsetValue)
                te.Margin = new Thickness(0);
            
            if (rte.KeepWithNext != null)
                te.KeepWithNext = rte.KeepWithNext.Value;
            if (rte.TextIndent != null)
                te.TextIndent = rte.TextIndent.Value;
        }

        /// <summary>
        /// Ordered lists get decimal markers and any other kind gets discs. A list with no kind
        /// gets no markers at all.
        /// </summary>
        private static void ConvertListProperties(RichTextList rte, RichTextToTextElementsSettings settings, List te)
        {
            ConvertBorderedBlockProperties(rte, settings, te);
            if (rte.Kind != null)
                te.MarkerStyle = rte.Kind.GetValueOrDefault() == RichTextListKind.Ordered && rte.Kind != null ? TextMarkerStyle.Decimal : TextMarkerStyle.Disc;
            else
                te.MarkerStyle = TextMarkerStyle.None;
        }

        /// <summary>
        /// Simulates superscript and subscript only when Typography.Variants was not set locally,
        /// which happens when SimulateSuperscriptSubscript is on. The element is not yet in any
        /// parent here, so FontSize is the value set just above or the property default. A 20-pixel
        /// size set above becomes 16.
        /// </summary>
        private static void ConvertInlineProperties(RichTextInline rte, RichTextToTextElementsSettings settings, Inline te)
        {
            ConvertContentProperties(rte, settings, te);
            if (rte.FontVariant != null && te.ReadLocalValue(Typography.VariantsProperty) == DependencyProperty.UnsetValue)
            {
                te.BaselineAlignment = rte.FontVariant.Value == RichTextFontVariant.Superscript ? BaselineAlignment.Superscript :
                    (rte.FontVariant.Value == RichTextFontVariant.Subscript ? BaselineAlignment.Subscript : BaselineAlignment.Baseline);
                if (rte.FontVariant.Value != RichTextFontVariant.Normal)
                {
                    te.FontSize *= .8;
                }
            }
        }

        #region Support Stuff

        /// <summary>
        /// Creates a new SolidColorBrush for each color converted; nothing is cached.
        /// </summary>
        private static Brush ConvertBrush(Color32 color)
        {
            return new SolidColorBrush(color.ToColor()).Frozen();
        }

        /// <summary>
        /// Copies the four sides unchanged, in Left, Top, Right, Bottom order.
        /// </summary>
        private static Thickness ConvertThickness(RichTextFrameThickness thickness)
        {
            return new Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
        }

        /// <summary>
        /// Returns the element's existing decoration collection, or creates and assigns an empty
        /// one. Only Inline and Paragraph expose TextDecorations here; every other element throws.
        /// </summary>
        private static TextDecorationCollection GetTextDecorations(TextElement te)
        {
            var inline = te as Inline;
            if (inline != null)
                return inline.TextDecorations ?? (inline.TextDecorations = new TextDecorationCollection());

            var para = te as Paragraph;
            if (para != null)
                return para.TextDecorations ?? (para.TextDecorations = new TextDecorationCollection());
            
            throw new InvalidOperationException();
        }
        #endregion Support Stuff
    }
}
