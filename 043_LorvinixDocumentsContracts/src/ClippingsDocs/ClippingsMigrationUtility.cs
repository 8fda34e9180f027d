/*
 * Migrates clippings stored as XML into ClippingsItemRevisionData objects. LoadXml parses the
 * document, requires an items element under the root, and turns each child element of items into
 * one item. When a required attribute or element is missing it throws a FormatException built by
 * the two helpers, and no partial list is returned. GetInnerXml extracts an element's inner markup
 * for the rich-text, title and notes values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Linq;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;


namespace Lorvinix.Documents.Contracts.ClippingsDocs
{
    public sealed class ClippingsXmlItem
    {
        public ReadOnlyCollection<ClippingsItemRevisionData> Items { get; set; }
    }

    public static class ClippingsMigrationUtility
    {
        public static readonly Guid ClippingsNamespace = new Guid("5A0EB9FA-B1B2-11E1-AC43-90F68FDE6AD3");

        public static ClippingsXmlItem LoadXml(string xml)
        {
            var items = new List<ClippingsItemRevisionData>();
            var result = new ClippingsXmlItem();
            XElement root = XElement.Parse(xml);
            XElement xItems = root.Element("items");
            if (xItems == null)
                throw CreateMissingElementException("items");
            // Every child element is read, whatever its name. The start-position, created-at and
            // resource-id attributes must be non-empty, while end-position may be absent and is
            // then null.
            foreach (XElement xItem in xItems.Elements())
            {
                var startPosition = (string)xItem.Attribute("start-position");
                if (startPosition.IsNullOrEmpty())
                    throw CreateMissingAttributeException("start-position", "clipping");
                var endPosition = (string)xItem.Attribute("end-position");
                var createdTimestamp = (string)xItem.Attribute("created-at");

                if (createdTimestamp.IsNullOrEmpty())
                    throw CreateMissingAttributeException("created-at", "clipping");
                var resourceId = (string)xItem.Attribute("resource-id");
                if (resourceId.IsNullOrEmpty())
                    throw CreateMissingAttributeException("resource-id", "clipping");
                // The rich-text and title elements must be present but may be empty, and their
                // inner markup is kept, not just their text.
                string content = xItem.Element("rich-text").IfNotNull(GetInnerXml);
                if (content == null)
                    throw CreateMissingElementException("rich-text");
                string title = xItem.Element("title").IfNotNull(GetInnerXml);
                if (title == null)
                    throw CreateMissingElementException("title");
                // A missing tags element becomes an empty string, which Split turns into one empty
                // tag. A value of "a;b" gives the two tags a and b.
                string taglist = (string) xItem.Element("tags") ?? "";
                var tags = new ReadOnlyCollection<string>(taglist.Split(';'));
                string notes = xItem.Element("notes").IfNotNull(GetInnerXml);

                // created-at goes through DateTime.Parse, so an unparsable timestamp throws
                // FormatException.
                items.Add(new ClippingsItemRevisionData
                {
                    ResourceId = resourceId,
                    StartPosition = startPosition,
                    EndPosition = endPosition,
                    CreatedDate = DateTime.Parse(createdTimestamp),
                    UserTitle = title,
                    Content = content,
                    Tags = tags,
                    Notes = notes,
                });
            }
            result.Items = items.AsReadOnly();
            return result;
        }

        private static FormatException CreateMissingElementException(string element)
        {
            return new FormatException("Missing element \"{0}\" in XML clippings source.".FormatInvariant(element));
        }

        private static FormatException CreateMissingAttributeException(string attribute, string element)
        {
            return new FormatException("Missing attribute \"{0}\" in element \"{1}\" in XML clippings source.".FormatInvariant(attribute, element));
        }

        /// <summary>
        /// Positions a reader on the element and returns its inner XML, so &lt;title&gt;A
        /// &lt;b&gt;x&lt;/b&gt;&lt;/title&gt; yields "A &lt;b&gt;x&lt;/b&gt;". A null element gives
        /// an empty string.
        /// </summary>
        private static string GetInnerXml(XElement element)
        {
            if (element == null)
                return string.Empty;
            using (XmlReader reader = element.CreateReader())
            {
                reader.MoveToContent();
                return reader.ReadInnerXml();
            }
        }
    }
}
