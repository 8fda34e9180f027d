/*
 * Records one chain of words in a wrapping column as an offset plus the ordered ids of its words.
 * Save writes an element named XmlName containing an Offset element and a WordIds list. Load reads
 * that layout back. CreateChain turns the ids back into text shapes through a lookup the caller
 * supplies, keeping their order.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    public sealed class WrappingColumnChainSnapshot
    {
        public Point Offset { get; set; }

        public ReadOnlyCollection<Guid> WordIds { get; set; }

        /// <summary>
        /// Each id is mapped through fnWordSelector by LINQ Select, so WordIds must not be null. In
        /// WrappingColumnShape the selector is a dictionary lookup, which throws for an id with no
        /// matching child shape.
        /// </summary>
        public WrappingColumnChain CreateChain(Func<Guid, TextShape> fnWordSelector)
        {
            return new WrappingColumnChain(Offset, WordIds.Select(fnWordSelector));
        }

        public void Save(XmlWriter writer)
        {
            using (XmlWriterUtility.WriteScopedElement(writer, XmlName))
            {
                DiagramShapeSerializerUtility.WriteElement(writer, "Offset", Offset);

                using (XmlWriterUtility.WriteScopedElement(writer, "WordIds"))
                {
                    foreach (var guid in WordIds)
                    {
                        XmlWriterUtility.WriteElement(writer, "WordId", XmlConvert.ToString(guid));
                    }
                }
            }
        }

        /// <summary>
        /// If the reader is not on an element named XmlName, or that element has no WordIds child,
        /// the snapshot comes back with a default Offset and null WordIds.
        /// </summary>
        public static WrappingColumnChainSnapshot Load(XmlReader reader)
        {
            var snapshot = new WrappingColumnChainSnapshot();

            if (reader.LocalName == XmlName)
            {
                foreach (var connector in XmlUtility.ReadChildNodes(reader))
                {
                    if (connector.LocalName == "Offset")
                    {
                        snapshot.Offset = DiagramShapeSerializerUtility.ReadElementPoint(reader);
                    }

                    else if (connector.LocalName == "WordIds")
                    {
                        var listGuids = new System.Collections.Generic.List<Guid>();

                        foreach (var connectorGuid in XmlUtility.ReadChildNodes(connector))
                        {
                            if (connectorGuid.LocalName == "WordId")
                            {
                                // XmlConvert.ToGuid throws FormatException on text that is not a
                                // GUID. Children named anything other than WordId are skipped.
                                listGuids.Add(XmlConvert.ToGuid(connectorGuid.ReadInnerXml()));
                            }
                        }

                        snapshot.WordIds = listGuids.AsReadOnly();
                    }
                }
            }

            return snapshot;
        }

        public static readonly string XmlName = "WrappingColumnChainSnapshot";
    }
}
