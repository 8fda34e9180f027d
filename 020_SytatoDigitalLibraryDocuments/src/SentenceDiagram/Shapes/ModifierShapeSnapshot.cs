/*
 * Holds a modifier shape's state so it can be written to XML, read back and turned into a live
 * shape again. Angle and Mode are stored as attributes, while the attachment and the three resize
 * points are stored as child elements. Each save and load step calls the base class's step first,
 * so the inherited data is handled before these fields. On load, each child element is matched by
 * its local name. CreateShapeCore then passes the filled snapshot to a ModifierShape constructor.
 */
using System.Xml;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    internal sealed class ModifierShapeSnapshot : DiagramShapeSnapshot
    {
        /// <summary>
        /// Every instance passes this value to the base constructor.
        /// </summary>
        public static string SnapshotName = "ModifierShapeSnapshot";
        public ModifierShapeSnapshot() : base(SnapshotName)
        {
        }

        public AttachmentPointSnapshot Attachment { get; set; }
        public double Angle { get; set; }
        public ModifierShapeMode Mode { get; set; }
        public ResizePointSnapshot ResizePoint { get; set; }
        public ResizePointSnapshot ResizePointCorner { get; set; }
        public ResizePointSnapshot ResizePointSeparator { get; set; }

        protected override void SaveAttributesCore(XmlWriter writer)
        { 
            base.SaveAttributesCore(writer);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "Angle", Angle);
            DiagramShapeSerializerUtility.WriteAttributeEnum(writer, "Mode", Mode);
        }

        protected override void SaveElementsCore(XmlWriter writer)
        {
            base.SaveElementsCore(writer);
            DiagramShapeSerializerUtility.WriteElement(writer, "Attachment", Attachment);
            // Attachment goes through WriteElement, while the three resize points go through
            // WriteOptionalElement.
            DiagramShapeSerializerUtility.WriteOptionalElement(writer, "ResizePoint", ResizePoint);
            DiagramShapeSerializerUtility.WriteOptionalElement(writer, "ResizePointCorner", ResizePointCorner);
            DiagramShapeSerializerUtility.WriteOptionalElement(writer, "ResizePointSeparator", ResizePointSeparator);
        }

        protected override void LoadAttributesCore(XmlReader reader)
        {
            base.LoadAttributesCore(reader);
            Angle = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "Angle");
            Mode = DiagramShapeSerializerUtility.ReadAttributeEnum<ModifierShapeMode>(reader, "Mode");
        }

        protected override void LoadElementCore(XmlReader reader)
        {
            base.LoadElementCore(reader);
            // Any element name not listed here is ignored after the base class has seen it. A
            // property whose element is absent keeps its default value.
            if (reader.LocalName == "Attachment")
            {
                Attachment = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePoint")
            {
                ResizePoint = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointCorner")
            {
                ResizePointCorner = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointSeparator")
            {
                ResizePointSeparator = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
        }

        protected override DiagramShape CreateShapeCore()
        {
            return new ModifierShape(this);
        }
    }
}
