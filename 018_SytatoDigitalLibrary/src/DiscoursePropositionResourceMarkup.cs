using System;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// A resource markup corresponding to a discourse proposition, which has a label, a label locale id, a label rich text XML, an indentation level, and a location.
    /// </summary>
    /// <threadsafety static="true" instance="an instance of this class is threadsafe, as it is immutable" />
    public sealed partial class DiscoursePropositionResourceMarkup : ResourceMarkup
    {
        /// <summary>
        /// These fields are set both in the constructor and through setters that check
        /// VerifyNotReadOnly first, so a markup stays changeable until the base marks it read-only.
        /// </summary>
        private int m_labelLocaleId;
        private string m_labelRichTextXml;
        private int m_indentationLevel;

        /// <summary>
        /// A constructor that takes a locale id, a label rich text xml, and the indentation level.
        /// </summary>
        /// <param name="labelLocaleId">The locale id of the markup.</param>
        /// <param name="labelRichTextXml">The rich text xml of the label.</param>
        /// <param name="indentationLevel">The level of indentation of the markup.</param>
        public DiscoursePropositionResourceMarkup(int labelLocaleId, string labelRichTextXml, int indentationLevel)
        {
            // Null is rejected only here. The LabelRichTextXml setter accepts null, so a markup
            // can still end up holding a null label later.
            if (labelRichTextXml == null)
                throw new ArgumentNullException("labelRichTextXml");

            m_labelLocaleId = labelLocaleId;
            m_labelRichTextXml = labelRichTextXml;
            m_indentationLevel = indentationLevel;
        }

        /// <summary>
        /// A public property that returns and sets the label locale id.
        /// </summary>
        public int LabelLocaleId
        {
            get { return m_labelLocaleId; }
            set
            {
                // Throws once the markup is read-only. Every setter must call this before it
                // writes.
                VerifyNotReadOnly();
                m_labelLocaleId = value;
            }
        }

        /// <summary>
        /// A public property that returns and sets the label rich text xml.
        /// </summary>
        public string LabelRichTextXml
        {
            get { return m_labelRichTextXml; }
            set
            {
                VerifyNotReadOnly();
                m_labelRichTextXml = value;
            }
        }

        /// <summary>
        /// A public property that returns and sets the label indentation level.
        /// </summary>
        public int IndentationLevel
        {
            get { return m_indentationLevel; }
            set
            {
                VerifyNotReadOnly();
                m_indentationLevel = value;
            }
        }

        /// <summary>
        /// A protected method that is defined in the ResourceMarkup class and must be overridden.  It clones a resource markup.
        /// </summary>
        /// <returns></returns>
        protected override ResourceMarkup CloneCore()
        {
            // The copy goes through the private copy constructor, so a clone of a read-only markup
            // starts out as a fresh instance.
            return new DiscoursePropositionResourceMarkup(this);
        }

        /// <summary>
        /// This assigns through the public setters, so each value passes VerifyNotReadOnly on the
        /// new instance. That works only while a new instance starts out changeable. It copies
        /// straight from the source's fields and bypasses the null check on the label.
        /// </summary>
        private DiscoursePropositionResourceMarkup(DiscoursePropositionResourceMarkup other)
        {
            LabelLocaleId = other.m_labelLocaleId;
            LabelRichTextXml = other.m_labelRichTextXml;
            IndentationLevel = other.m_indentationLevel;
        }
    }
}
