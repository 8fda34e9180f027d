/*
 * Holds a curve shape's saved state and moves it to and from XML. The four radii go out as
 * attributes, and the attachment point and four resize handles go out as named child elements,
 * with the base class handling its own data first in each step. CreateShapeCore turns a loaded
 * snapshot back into a curve shape.
 */
namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    using System.Xml;

    /// <summary>
    /// Filled either by CurveShape.CreateSnapshotCore or by loading; the CurveShape snapshot
    /// constructor reads every property.
    /// </summary>
    internal sealed class CurveShapeSnapshot : DiagramShapeSnapshot
    {
        /// <summary>
        /// Name handed to the base class to identify this snapshot type.
        /// </summary>
        public static string SnapshotName = "CurveShapeSnapshot";

        public CurveShapeSnapshot()
            : base(SnapshotName)
        {
        }

        public AttachmentPointSnapshot Attachment { get; set; }

        /// <summary>
        /// The radius values mirror the shape's fields, but the Y radii are recomputed from the
        /// handle heights when the shape is rebuilt.
        /// </summary>
        public double BottomRadiusX { get; set; }

        public double BottomRadiusY { get; set; }

        public ResizePointSnapshot ResizePointBottom { get; set; }

        public ResizePointSnapshot ResizePointBottomArc { get; set; }

        public ResizePointSnapshot ResizePointMiddle { get; set; }

        public ResizePointSnapshot ResizePointTopArc { get; set; }

        public double TopRadiusX { get; set; }

        public double TopRadiusY { get; set; }

        /// <summary>
        /// The attribute names written here must match those read in LoadAttributesCore.
        /// </summary>
        protected override void SaveAttributesCore(XmlWriter writer)
        {
            base.SaveAttributesCore(writer);

            DiagramShapeSerializerUtility.WriteAttribute(writer, "BottomRadiusX", this.BottomRadiusX);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "BottomRadiusY", this.BottomRadiusY);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "TopRadiusX", this.TopRadiusX);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "TopRadiusY", this.TopRadiusY);
        }

        /// <summary>
        /// Each element name written here is matched by a branch in LoadElementCore.
        /// </summary>
        protected override void SaveElementsCore(XmlWriter writer)
        {
            base.SaveElementsCore(writer);

            DiagramShapeSerializerUtility.WriteElement(writer, "Attachment",
                this.Attachment);

            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointBottom",
                this.ResizePointBottom);
            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointBottomArc",
                this.ResizePointBottomArc);
            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointMiddle",
                this.ResizePointMiddle);
            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointTopArc",
                this.ResizePointTopArc);
        }

        protected override void LoadAttributesCore(XmlReader reader)
        {
            base.LoadAttributesCore(reader);
            
            this.BottomRadiusX = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "BottomRadiusX");
            this.BottomRadiusY = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "BottomRadiusY");
            this.TopRadiusX = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "TopRadiusX");
            this.TopRadiusY = DiagramShapeSerializerUtility.ReadAttributeDouble(reader, "TopRadiusY");
        }

        /// <summary>
        /// Called once per child element, and the base class sees each element first. Names not
        /// listed here leave every property unchanged.
        /// </summary>
        protected override void LoadElementCore(XmlReader reader)
        {
            base.LoadElementCore(reader);

            if (reader.LocalName == "Attachment")
            {
                this.Attachment = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointBottom")
            {
                this.ResizePointBottom = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointBottomArc")
            {
                this.ResizePointBottomArc = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointMiddle")
            {
                this.ResizePointMiddle = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
            else if (reader.LocalName == "ResizePointTopArc")
            {
                this.ResizePointTopArc = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
        }

        /// <summary>
        /// The CurveShape constructor restores the handles and radii from this snapshot and then
        /// rebuilds the parts.
        /// </summary>
        protected override DiagramShape CreateShapeCore()
        {
            return new CurveShape(this);
        }
    }
}
