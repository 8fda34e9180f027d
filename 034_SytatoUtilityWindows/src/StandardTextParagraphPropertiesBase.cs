using System.Windows;
using System.Windows.Media.TextFormatting;
using System;
using System.Collections.Generic;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Provides basic paragraph formatting properties for rendering text.
    /// </summary>
    public abstract class StandardTextParagraphPropertiesBase : TextParagraphProperties
    {
        private bool m_alwaysCollapsible;
        private double m_defaultIncrementalTab;
        private StandardTextRunProperties m_defaultTextRunProperties;
        private bool m_firstLineInParagraph;
        private FlowDirection m_flowDirection;
        private double m_indent;
        private double m_lineHeight;
        private double m_paragraphIndent;
        private IList<TextTabProperties> m_tabs;
        private TextAlignment m_textAlignment;
        private TextDecorationCollection m_textDecorations;
        private TextMarkerProperties m_textMarkerProperties;
        private TextWrapping m_textWrapping;
        private double m_firstLineIndent;
        private bool m_bReadOnly;

        /// <summary>
        /// Gets a value that determines whether white space immediately following
        /// a line-breaking character hangs past the flow edge.
        /// </summary>
        /// <returns>true if the text hangs past the flow edge; otherwise false.</returns>
        public sealed override bool AlwaysCollapsible
        {
            get { return m_alwaysCollapsible; }
        }
        
        /// <summary>
        /// Specifies whether white space immediately following a line-breaking character hangs past the flow edge.
        /// </summary>
        /// <param name="alwaysCollapsible">true if the text hangs past the flow edge; false otherwise.</param>
        protected void SetAlwaysCollapsible(bool alwaysCollapsible)
        {
            VerifyNotReadOnly();
            m_alwaysCollapsible = alwaysCollapsible;
        }
        
        /// <summary>
        /// Gets incremental tab width.
        /// </summary>
        /// <returns>The width of the default incremental tab width.</returns>
        public sealed override double DefaultIncrementalTab
        {
            get { return m_defaultIncrementalTab; }
        }
        
        /// <summary>
        /// Sets incremental tab width.
        /// </summary>
        /// <param name="defaultIncrementalTab">The width of the default incremental tab width.</param>
        protected void SetDefaultIncrementalTab(double defaultIncrementalTab)
        {
            VerifyNotReadOnly();
            m_defaultIncrementalTab = defaultIncrementalTab;
        }
        
        /// <summary>
        /// Gets the default character formatting properties.
        /// </summary>
        /// <returns>The character formatting properties of the text.</returns>
        public sealed override TextRunProperties DefaultTextRunProperties
        {
            get { return m_defaultTextRunProperties; }
        }
        
        /// <summary>
        /// Sets the default character formatting properties.
        /// </summary>
        /// <param name="defaultTextRunProperties">The character formatting properties of the text.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="defaultTextRunProperties"/> is null.</exception>
        protected void SetDefaultTextRunProperties(StandardTextRunProperties defaultTextRunProperties)
        {
            // The argument check runs before the read-only check, so a null argument throws
            // ArgumentNullException even on a read-only object.
            if(defaultTextRunProperties == null)
                throw new ArgumentNullException("defaultTextRunProperties");
            VerifyNotReadOnly();
            m_defaultTextRunProperties = defaultTextRunProperties;
        }
        
        /// <summary>
        /// Gets a value that identifies whether the text is the first line of a paragraph.
        /// </summary>
        /// <returns>true if the current object represents a first line; otherwise false.</returns>
        public sealed override bool FirstLineInParagraph
        {
            get { return m_firstLineInParagraph; }
        }
        
        /// <summary>
        /// Specifies whether the text is the first line of a paragraph.
        /// </summary>
        /// <param name="firstLineInParagraph">true if the current object represents a first line; otherwise false.</param>
        protected void SetFirstLineInParagraph(bool firstLineInParagraph)
        {
            VerifyNotReadOnly();
            m_firstLineInParagraph = firstLineInParagraph;
        }
        
        /// <summary>
        /// Gets a value that determines the direction in which the text flows.
        /// </summary>
        /// <returns>The <see cref="T:System.Windows.FlowDirection" /> in which the text flows.</returns>
        public sealed override FlowDirection FlowDirection
        {
            get { return m_flowDirection; }
        }
        
        /// <summary>
        /// Specifies the direction in which the text flows.
        /// </summary>
        /// <param name="flowDirection">The <see cref="T:System.Windows.FlowDirection" /> in which the text flows.</param>
        protected void SetFlowDirection(FlowDirection flowDirection)
        {
            VerifyNotReadOnly();
            m_flowDirection = flowDirection;
        }
        
        /// <summary>
        /// Gets any additional indentation on the first line of a paragraph.
        /// </summary>
        /// <returns>The additional indentation on the first line of a paragraph.</returns>
        public sealed override double Indent
        {
            get { return m_indent; }
        }
        
        /// <summary>
        /// Specifies any additional indentation on the first line of a paragraph.
        /// </summary>
        /// <param name="indent">The additional indentation on the first line of a paragraph.</param>
        protected void SetIndent(double indent)
        {
            VerifyNotReadOnly();
            m_indent = indent;
        }
        
        /// <summary>
        /// Gets the distance between two consecutive lines of text.
        /// </summary>
        /// <returns>The distance between two consecutive lines of text.</returns>
        public sealed override double LineHeight
        {
            get { return m_lineHeight; }
        }
        
        /// <summary>
        /// Specifies the distance between two consecutive lines of text.
        /// </summary>
        /// <param name="lineHeight">The distance between two consecutive lines of text.</param>
        protected void SetLineHeight(double lineHeight)
        {
            VerifyNotReadOnly();
            m_lineHeight = lineHeight;
        }
        
        /// <summary>
        /// Gets the indentation on the wrapped lines of a paragraph relative to the 
        /// leading margin of the text container.
        /// </summary>
        /// <returns>The number of pixels by which the wrapped lines of a paragraph will be indented.</returns>
        public sealed override double ParagraphIndent
        {
            get { return m_paragraphIndent; }
        }
        
        /// <summary>
        /// Specifies the indentation on the wrapped lines of a paragraph relative to the 
        /// leading margin of the text container.
        /// </summary>
        /// <param name="paragraphIndent">The number of pixels by which the wrapped lines of a paragraph will be indented.</param>
        protected void SetParagraphIndent(double paragraphIndent)
        {
            VerifyNotReadOnly();
            m_paragraphIndent = paragraphIndent;
        }
        
        /// <summary>
        /// Gets the list of user-defined tab stops for a paragraph.
        /// </summary>
        /// <returns>The list of user-defined tab stops for the paragraph.</returns>
        public sealed override IList<TextTabProperties> Tabs
        {
            get { return m_tabs; }
        }
        
        /// <summary>
        /// Specifies the list of user-defined tab stops for a paragraph.
        /// </summary>
        /// <param name="tabs">The list of user-defined tab stops for the paragraph.</param>
        protected void SetTabs(IList<TextTabProperties> tabs)
        {
            // The caller's list is stored as given, so changes the caller makes to that list later
            // are seen through Tabs.
            VerifyNotReadOnly();
            m_tabs = tabs;
        }
        
        /// <summary>
        /// Gets the text alignment of the current object.
        /// </summary>
        /// <returns>The alignment of the text in the paragraph.</returns>
        public sealed override TextAlignment TextAlignment
        {
            get { return m_textAlignment; }
        }
        
        /// <summary>
        /// Specifies the text alignment of the current object.
        /// </summary>
        /// <param name="textAlignment">The alignment of the text in the paragraph.</param>
        protected void SetTextAlignment(TextAlignment textAlignment)
        {
            VerifyNotReadOnly();
            m_textAlignment = textAlignment;
        }
        
        /// <summary>
        /// Gets the text decorations that are applied to the paragraph.
        /// </summary>
        /// <returns>A collection of text decorations that are applied to the paragraph.</returns>
        public sealed override TextDecorationCollection TextDecorations
        {
            get { return m_textDecorations; }
        }
        
        /// <summary>
        /// Specifies the text decorations that are applied to the paragraph.
        /// </summary>
        /// <param name="textDecorations">A collection of text decorations that are applied to the paragraph.</param>
        protected void SetTextDecorations(TextDecorationCollection textDecorations)
        {
            VerifyNotReadOnly();
            m_textDecorations = textDecorations;
        }
        
        /// <summary>
        /// Gets the text marker properties for the current section.
        /// </summary>
        /// <returns>A set of text marker properties for the current section.</returns>
        public sealed override TextMarkerProperties TextMarkerProperties
        {
            get { return m_textMarkerProperties; }
        }
        
        /// <summary>
        /// Specifies the text marker properties for the current section.
        /// </summary>
        /// <param name="textMarkerProperties">A set of text marker properties for the current section.</param>
        protected void SetTextMarkerProperties(TextMarkerProperties textMarkerProperties)
        {
            VerifyNotReadOnly();
            m_textMarkerProperties = textMarkerProperties;
        }
        
        /// <summary>
        /// Gets an object that represents the behavior of text that reaches the edge of a line.
        /// </summary>
        /// <returns>The  <see cref="T:System.Windows.TextWrapping" />  behavior that represents the behavior of text that reaches the edge of a line.</returns>
        public sealed override TextWrapping TextWrapping
        {
            get { return m_textWrapping; }
        }
        
        /// <summary>
        /// Specifies an object that represents the behavior of text that reaches the edge of a line.
        /// </summary>
        /// <param name="textWrapping">The  <see cref="T:System.Windows.TextWrapping" />  behavior that represents the behavior of text that reaches the edge of a line.</param>
        protected void SetTextWrapping(TextWrapping textWrapping)
        {
            VerifyNotReadOnly();
            m_textWrapping = textWrapping;
        }

        /// <summary>
        /// Gets any additional indentation on the first line of a paragraph relative to the right side of the paragraph.
        /// </summary>
        /// <returns>The additional indentation on the first line of a paragraph relative to the right side of the paragraph.</returns>
        public double FirstLineIndent
        {
            get { return m_firstLineIndent; }
        }

        /// <summary>
        /// Specifies any additional indentation on the first line of a paragraph relative to the right side of the paragraph.
        /// </summary>
        /// <param name="firstLineIndent">The additional indentation on the first line of a paragraph relative to the right side of the paragraph.</param>
        protected void SetFirstLineIndent(double firstLineIndent)
        {
            VerifyNotReadOnly();
            m_firstLineIndent = firstLineIndent;
        }
        
        /// <summary>
        /// Gets or sets whether this object is locked; all Set methods throw
        /// InvalidOperationException once it is true.
        /// </summary>
        public bool IsReadOnly
        {
            get { return m_bReadOnly; }
            set
            {
                // Setting IsReadOnly to the value it already has does nothing, so assigning true
                // twice does not throw and does not freeze anything again.
                if(value != m_bReadOnly)
                {
                    // The read-only state is one-way; once set, the only way back to an editable
                    // object is to build a copy with bReadOnly set to false.
                    if(!value)
                        throw new ArgumentException("Cannot set IsReadOnly to false.", "value");
                    m_bReadOnly = true;
                    // Freezing the paragraph also locks the shared default run properties, so no
                    // caller can change them through a reference obtained from
                    // DefaultTextRunProperties after the paragraph is read-only.
                    m_defaultTextRunProperties.IsReadOnly = true;
                    // The decorations field is replaced by the frozen result of GetAsFrozen rather
                    // than changed in place, so callers keep whatever reference they held before.
                    m_textDecorations = TextPropertiesUtility.GetAsFrozen(m_textDecorations);
                }
            }
        }

        /// <summary>
        /// Initializes a new StandardTextParagraphPropertiesBase.
        /// </summary>
        protected StandardTextParagraphPropertiesBase()
        {
            // Starts with a fresh run properties object so DefaultTextRunProperties is never null
            // and IsReadOnly can always lock it.
            m_defaultTextRunProperties = new StandardTextRunProperties();
        }

        /// <summary>
        /// Initializes a new StandardTextParagraphPropertiesBase with the given properties.
        /// </summary>
        protected StandardTextParagraphPropertiesBase(StandardTextParagraphPropertiesBase other, bool bReadOnly)
        {
            m_alwaysCollapsible = other.m_alwaysCollapsible;
            m_defaultIncrementalTab = other.m_defaultIncrementalTab;
            // A read-only copy takes a read-only form of the run properties, while an editable
            // copy gets its own clone, so edits to the new object never reach the source object's
            // run properties.
            m_defaultTextRunProperties = bReadOnly ? other.m_defaultTextRunProperties.AsReadOnly() : other.m_defaultTextRunProperties.Clone();
            m_firstLineInParagraph = other.m_firstLineInParagraph;
            m_flowDirection = other.m_flowDirection;
            m_indent = other.m_indent;
            m_lineHeight = other.m_lineHeight;
            m_paragraphIndent = other.m_paragraphIndent;
            // The tab list is copied into a new List so that later changes to the source list do
            // not show up in this copy, while the tab entries themselves are still shared; null
            // stays null.
            m_tabs = other.m_tabs == null ? null : new List<TextTabProperties>(other.m_tabs);
            m_textAlignment = other.m_textAlignment;
            // Decorations are copied through TextPropertiesUtility.Copy with the same read-only
            // flag, so a read-only copy carries its decorations in the matching state.
            m_textDecorations = TextPropertiesUtility.Copy(other.m_textDecorations, bReadOnly);
            // The marker properties are shared by reference with the source object rather than
            // copied.
            m_textMarkerProperties = other.m_textMarkerProperties;
            m_textWrapping = other.m_textWrapping;
            m_firstLineIndent = other.m_firstLineIndent;
            // The flag is set last, after every field is assigned, because the constructor writes
            // the fields directly and never goes through VerifyNotReadOnly.
            m_bReadOnly = bReadOnly;
        }


        /// <summary>
        /// Every protected setter calls this before it writes, which makes a locked object throw
        /// InvalidOperationException instead of changing.
        /// </summary>
        private void VerifyNotReadOnly()
        {
            if(m_bReadOnly)
                throw new InvalidOperationException("Cannot modify a read-only object.");
        }
    }
}
