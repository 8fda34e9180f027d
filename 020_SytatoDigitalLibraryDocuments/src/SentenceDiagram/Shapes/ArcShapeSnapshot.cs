/*
 * Holds the saved state of an arc shape and converts it to and from XML. It stores an optional
 * active attachment id, an orientation flag, a mode, and four attachment points and four resize
 * points. The three scalar values are written as attributes and the eight points as child
 * elements, and the load methods read them back under the same names. Each save and load override
 * calls its base first, so the base shape's data comes before the arc's own. CreateShapeCore turns
 * the loaded snapshot into a live ArcShape.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    internal sealed class ArcShapeSnapshot : DiagramShapeSnapshot
    {
        /// <summary>
        /// Passes the static SnapshotName to the base. That field is public and not readonly, so
        /// reassigning it changes the name given to snapshots built afterwards.
        /// </summary>
        public ArcShapeSnapshot()
            : base(SnapshotName)
        {
        }

        /// <summary>
        /// Nullable, so it goes through the optional attribute helpers, unlike IsVertical and
        /// ShapeMode.
        /// </summary>
        public int? ActiveAttachmentId { get; set; }

        public AttachmentPointSnapshot AttachmentStart { get; set; }

        public AttachmentPointSnapshot AttachmentMiddle { get; set; }

        public AttachmentPointSnapshot AttachmentEnd { get; set; }

        /// <summary>
        /// Saved with WriteOptionalElement, unlike the start, middle and end points. If its element
        /// is not present when loading, this property is left unset.
        /// </summary>
        public AttachmentPointSnapshot AttachmentEllipseMiddle { get; set; }

        public bool IsVertical { get; set; }

        public ResizePointSnapshot ResizePointStart { get; set; }

        public ResizePointSnapshot ResizePointMiddle { get; set; }

        public ResizePointSnapshot ResizePointEnd { get; set; }

        public ResizePointSnapshot ResizePointEllipseMiddle { get; set; }

        public ArcShapeMode ShapeMode { get; set; }

        /// <summary>
        /// The attribute names written here must match the strings read back in LoadAttributesCore,
        /// or a saved arc loses these values when loaded.
        /// </summary>
        protected override void SaveAttributesCore(XmlWriter writer)
        {
            base.SaveAttributesCore(writer);

            DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "ActiveAttachmentId", ActiveAttachmentId);
            DiagramShapeSerializerUtility.WriteAttribute(writer, "IsVertical", IsVertical);
            DiagramShapeSerializerUtility.WriteAttributeEnum<ArcShapeMode>(writer, "ShapeMode", ShapeMode);
        }

        /// <summary>
        /// The element names here are the exact strings that LoadElementCore compares against, so
        /// renaming one side alone breaks loading.
        /// </summary>
        protected override void SaveElementsCore(XmlWriter writer)
        {
            base.SaveElementsCore(writer);

            DiagramShapeSerializerUtility.WriteElement(writer, "AttachmentStart", this.AttachmentStart);
            DiagramShapeSerializerUtility.WriteElement(writer, "AttachmentMiddle", this.AttachmentMiddle);
            DiagramShapeSerializerUtility.WriteElement(writer, "AttachmentEnd", this.AttachmentEnd);
            DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentEllipseMiddle", this.AttachmentEllipseMiddle);

            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointStart", this.ResizePointStart);
            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointMiddle", this.ResizePointMiddle);
            DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointEnd", this.ResizePointEnd);
            DiagramShapeSerializerUtility.WriteOptionalElement(writer, "ResizePointEllipseMiddle", this.ResizePointEllipseMiddle);
        }

        protected override void LoadAttributesCore(XmlReader reader)
        {
            base.LoadAttributesCore(reader);

            ActiveAttachmentId = DiagramShapeSerializerUtility.ReadOptionalAttributeInt32(reader, "ActiveAttachmentId");
            IsVertical = DiagramShapeSerializerUtility.ReadAttributeBoolean(reader, "IsVertical");
            ShapeMode = DiagramShapeSerializerUtility.ReadAttributeEnum<ArcShapeMode>(reader, "ShapeMode");
        }

        /// <summary>
        /// The base sees each element first, and then the element is matched by LocalName. A match
        /// sets one property and returns. An unrecognised name changes nothing here.
        /// </summary>
        protected override void LoadElementCore(XmlReader reader)
        {
            base.LoadElementCore(reader);

            if (reader.LocalName == "AttachmentStart")
            {
                this.AttachmentStart = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
                return;
            }

            if (reader.LocalName == "AttachmentMiddle")
            {
                this.AttachmentMiddle = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
                return;
            }

            if (reader.LocalName == "AttachmentEnd")
            {
                this.AttachmentEnd = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
                return;
            }

            if (reader.LocalName == "AttachmentEllipseMiddle")
            {
                this.AttachmentEllipseMiddle = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
                return;
            }

            if (reader.LocalName == "ResizePointStart")
            {
                this.ResizePointStart = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
                return;
            }

            if (reader.LocalName == "ResizePointMiddle")
            {
                this.ResizePointMiddle = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
                return;
            }

            if (reader.LocalName == "ResizePointEnd")
            {
                this.ResizePointEnd = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
                return;
            }

            // This is the last candidate, so no return is needed after the assignment.
            if (reader.LocalName == "ResizePointEllipseMiddle")
            {
                this.ResizePointEllipseMiddle = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
            }
        }

        /// <summary>
        /// Hands this snapshot to the ArcShape constructor, which builds the shape from the loaded
        /// values.
        /// </summary>
        protected override DiagramShape CreateShapeCore()
        {
            return new ArcShape(this);
        }

        public static string SnapshotName = "ArcShapeSnapshot";
    }
}
