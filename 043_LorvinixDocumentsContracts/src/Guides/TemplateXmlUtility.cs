using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Sytato.Utility;


namespace Lorvinix.Documents.Contracts.Guides
{
    public static class TemplateXmlUtility
    {
        /// <summary>
        /// Gets the title the xml of a guide template.
        /// </summary>
        public static string GetTitleFromXml(string xml)
        {
            if (xml == null)
                throw new ArgumentNullException("xml");

            using (var stringReader = new StringReader(xml))
            using (var xmlReader = XmlReader.Create(stringReader))
            {
                // If no guide-template element is found, the reader ends up at EOF and the title
                // comes back null.
                xmlReader.ReadToFollowing("guide-template");
                return xmlReader.GetAttribute("title");
            }
        }

        /// <summary>
        /// Creates a new version of a guide template xml that has a new title and the same id and sections.
        /// </summary>
        public static string GenerateXmlWithNewTitle(string oldXml, string title)
        {
            if (oldXml == null)
                throw new ArgumentNullException("oldXml");

            var element = XElement.Parse(oldXml);
            if (element.Name != "guide-template")
                throw new ArgumentException("top level xml element must be 'guide-template' but was '{0}'".FormatInvariant(element.Name), "oldXml");
            // SetAttributeValue adds the attribute when missing and removes it when the value is
            // null.
            element.SetAttributeValue("title", title);
            // Written without indentation so the stored text stays compact.
            return element.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Creates a new version of a guide template xml that has a new id and the same title and sections.
        /// </summary>
        public static string GenerateXmlWithNewId(string oldXml, string id)
        {
            if (oldXml == null)
                throw new ArgumentNullException("oldXml");

            var element = XElement.Parse(oldXml);
            if (element.Name != "guide-template")
                throw new ArgumentException("top level xml element must be 'guide-template' but was '{0}'".FormatInvariant(element.Name), "oldXml");
            // The id is kept in the "name" attribute; a null id removes it.
            element.SetAttributeValue("name", id);
            return element.ToString(SaveOptions.DisableFormatting);
        }
    }
}
