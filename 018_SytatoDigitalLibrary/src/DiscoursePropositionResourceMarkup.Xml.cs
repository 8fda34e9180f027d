using System.Collections.Generic;
using System.Xml.Linq;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// The XML form of a discourse proposition markup: an element of that name with the label's
    /// locale id, its rich text XML and the indentation level as attributes (zero and null ones left out).
    /// </summary>
    public sealed partial class DiscoursePropositionResourceMarkup
    {
        protected internal override XElement SaveCore()
        {
            var xAttributeList = new List<XAttribute>();
            if (m_labelLocaleId != 0)
                xAttributeList.Add(new XAttribute(c_labelLocaleIdName, m_labelLocaleId));
            if (m_labelRichTextXml != null)
                xAttributeList.Add(new XAttribute(c_labelRichTextXmlName, m_labelRichTextXml));
            if (m_indentationLevel != 0)
                xAttributeList.Add(new XAttribute(c_indentationLevelName, m_indentationLevel));

            return new XElement("DiscoursePropositionResourceMarkup", xAttributeList);
        }

        protected override void Load(XElement xElement)
        {
            m_labelLocaleId = (int?)xElement.Attribute(c_labelLocaleIdName) ?? 0;
            m_labelRichTextXml = (string)xElement.Attribute(c_labelRichTextXmlName);
            m_indentationLevel = (int?)xElement.Attribute(c_indentationLevelName) ?? 0;
        }

        private const string c_labelLocaleIdName = "label-locale-id";
        private const string c_labelRichTextXmlName = "label";
        private const string c_indentationLevelName = "indentation-level";
    }
}
