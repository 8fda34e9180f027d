/*
 * Holds a resize point's id and position so they can be written to XML and read back, and can
 * create a ResizePoint from itself.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Xml;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    public sealed class ResizePointSnapshot
    {
        public static readonly string XmlName = "ResizePointSnapshot";

        public int Id { get; set; }

        public Point Point { get; set; }

        public ResizePoint CreateResizePoint()
        {
            return new ResizePoint(this);
        }

        public void Save(XmlWriter writer)
        {
            // Id is written as an attribute and Point as a child element, which is the layout Load
            // expects.
            using (writer.WriteScopedElement(XmlName))
            {
                DiagramShapeSerializerUtility.WriteAttribute(writer, "Id", Id);
                DiagramShapeSerializerUtility.WriteElement(writer, "Point", Point);
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public void Load(XmlReader reader)
        {
            // For any other element name nothing is read, and Id and Point keep their current
            // values.
            if (reader.LocalName == XmlName)
            {
                Id = DiagramShapeSerializerUtility.ReadAttributeInt32(reader, "Id");

                foreach (var childReader in reader.ReadChildNodes())
                {
                    var name = childReader.LocalName;

                    // Child elements with other names are skipped, so if no Point element appears,
                    // Point keeps its earlier value.
                    if (name == "Point")
                    {
                        Point = DiagramShapeSerializerUtility.ReadElementPoint(childReader);
                    }
                }
            }
        }
    }
}
