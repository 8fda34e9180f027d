/*
 * Saves a vertical continuation shape's state to XML, loads it back, and builds the live shape
 * from it. Each save and load method runs the base class's version first and then handles this
 * shape's own data. Two attributes carry that data: an optional active attachment id and a height
 * ratio. Child elements are written in a fixed order. On load, each element is matched by its
 * local name. CreateShapeCore passes the filled snapshot to the VerticalContinuationShape
 * constructor.
 */
using System.Xml;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    internal sealed class VerticalContinuationShapeSnapshot : DiagramShapeSnapshot
    {
        public VerticalContinuationShapeSnapshot()
            : base(SnapshotName)
        {
        }

        /// <summary>
        /// Nullable, because it is written with the optional-attribute writer and read with the
        /// optional Int32 reader, so the XML may not carry it.
        /// </summary>
        public int? ActiveAttachmentId { get; set; }

        public AttachmentPointSnapshot AttachmentBottom { get; set; }

        public AttachmentPointSnapshot AttachmentTop { get; set; }

        public double HeightRatio { get; set; }

        public ResizePointSnapshot ResizePointBottom { get; set; }

        public ResizePointSnapshot ResizePointMiddle { get; set; }

        public ResizePointSnapshot ResizePointTop { get; set; }

        /// <summary>
        /// Passed to the base constructor as this snapshot's name; it is a public static field that
        /// is not readonly.
        /// </summary>
        public static string SnapshotName = "VerticalContinuationShapeSnapshot";

        protected override void SaveAttributesCore(XmlWriter writer)
        {
            base.SaveAttributesCore(writer);

            DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "ActiveAttachmentId", ActiveAttachmentId);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "HeightRatio", HeightRatio);
        }

        protected override void SaveElementsCore(XmlWriter writer)
        {
            base.SaveElementsCore(writer);

            // Both attachment points go through the optional-element writer, while all three
            // resize points below use the plain element writer.
            DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentBottom", AttachmentBottom);
            DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentTop", AttachmentTop);
            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointBottom", ResizePointBottom);
            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointMiddle", ResizePointMiddle);
            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointTop", ResizePointTop);
        }

        protected override void LoadAttributesCore(XmlReader reader)
        {
            base.LoadAttributesCore(reader);

            ActiveAttachmentId = DiagramShapeSerializerUtility.ReadOptionalAttributeInt32(reader, "ActiveAttachmentId");
            HeightRatio = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "HeightRatio");
        }

        /// <summary>
        /// Called once per child element. A name that matches none of the branches changes nothing
        /// here, so a property whose element is absent keeps its default, such as null for
        /// AttachmentBottom.
        /// </summary>
        protected override void LoadElementCore(XmlReader reader)
        {
            base.LoadElementCore(reader);

            if (reader.LocalName == "AttachmentBottom")
            {
                AttachmentBottom = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
            }
            else if (reader.LocalName == "AttachmentTop")
            {
                AttachmentTop = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointBottom")
            {
                ResizePointBottom = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointMiddle")
            {
                ResizePointMiddle = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointTop")
            {
                ResizePointTop = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
        }

        protected override DiagramShape CreateShapeCore()
        {
            // Hands the whole snapshot to the shape, which takes its state from these properties.
            return new VerticalContinuationShape(this);
        }
    }
}
