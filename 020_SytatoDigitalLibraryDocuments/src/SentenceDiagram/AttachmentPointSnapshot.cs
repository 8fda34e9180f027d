using System.Windows;
using Sytato.Utility;
using Sytato.Utility.Windows;
using System.Xml;
using Sytato.Utility.Windows.Controls;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
    /// <summary>
    /// A snapshot of an <see cref="AttachmentPoint"/> object which is used for serialization.
    /// </summary>
    public sealed class AttachmentPointSnapshot
    {
        /// <summary>
        /// Gets or sets the attachment point identifier.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the attachment point location.
        /// </summary>
        public Point Point { get; set; }

        /// <summary>
        /// Creates an <see cref="AttachmentPoint"/> from the current snapshot.
        /// </summary>
        /// <returns>Returns a new <see cref="AttachmentPoint"/>.</returns>
        public AttachmentPoint CreateAttachment()
        {
            return new AttachmentPoint(this);
        }

        /// <summary>
        /// The xml name of the <see cref="AttachmentPointSnapshot"/>.
        /// </summary>
        public static readonly string XmlName = "AttachmentPointSnapshot";

        /// <summary>
        /// Saves the attachment snapshot.
        /// </summary>
        /// <param name="writer">The output <see cref="XmlWriter"/>.</param>
        public void Save(XmlWriter writer)
        {
            // The scope closes the element when it is disposed, so it is ended even if a write
            // throws.
            using (XmlWriterUtility.WriteScopedElement(writer, XmlName))
            {
                // Id goes out as an attribute and Point as a child element. Load reads them back
                // from those same places.
                DiagramShapeSerializerUtility.WriteAttribute(writer, "Id", this.Id);
                DiagramShapeSerializerUtility.WriteElement(writer, "Point", this.Point);
            }
        }

        /// <summary>
        /// Loads a snapshot of an <see cref="AttachmentPoint"/>.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> to load from.</param>
        public void Load(XmlReader reader)
        {
            // Any other element is ignored, which leaves Id and Point at their current values.
            if (reader.LocalName == XmlName)
            {
                this.Id = DiagramShapeSerializerUtility.ReadAttributeInt32(reader, "Id");
                // Only a child named "Point" is read. Unknown children are skipped, and if "Point"
                // is missing, Point keeps its current value.
                foreach (XmlReader childReader in XmlUtility.ReadChildNodes(reader))
                {
                    switch (childReader.LocalName)
                    {
                        case "Point":
                            Point = DiagramShapeSerializerUtility.ReadElementPoint(childReader);
                            break;
                    }
                }
            }
        }
    }
}
