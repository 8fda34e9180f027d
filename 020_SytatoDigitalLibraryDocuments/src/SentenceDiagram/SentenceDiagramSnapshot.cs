/*
 * Converts a sentence diagram's shape tree to and from XML and builds a live diagram from it. Save
 * writes the root's shapes inside one named element, and Load reads them back, keeping the first
 * as the root.
 */
using System.Linq;
using System.Xml;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    public sealed class SentenceDiagramSnapshot
    {
        public static readonly string XmlName = "SentenceDiagramSnapshot";

        public RootShapeSnapshot Root { get; set; }

        public SentenceDiagram CreateDiagram()
        {
            return new SentenceDiagram(this);
        }

        public void Save(XmlWriter writer)
        {
            using (writer.WriteScopedElement(XmlName))
            {
                // With no root, an empty element is still written, and Load returns it with a null
                // Root.
                if (Root != null)
                    DiagramShapeSnapshotSerializer.WriteToXml(Root.Enumerate<DiagramShapeSnapshot>(), writer);
            }
        }
        public static SentenceDiagramSnapshot Load(XmlReader reader)
        {
            RootShapeSnapshot root = null;

            // If the reader is not on this element, nothing is read and Root stays null.
            if (reader.LocalName == XmlName)
                root = DiagramShapeSnapshotSerializer.ReadFromXml(reader).FirstOrDefault() as RootShapeSnapshot;
            return new SentenceDiagramSnapshot() { Root = root };
        }
    }
}
