using System.Xml;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes {
	/// <summary>
	/// Represents a snapshot of a <see cref="LineShape"/>.
	/// </summary>
	internal sealed class LineShapeSnapshot : DiagramShapeSnapshot {
		/// <summary>
		/// The name of the snapshot.
		/// This property defines the snapshot type and is shared by all snapshot instances.
		/// </summary>
		public static string SnapshotName = "LineShapeSnapshot";

		/// <summary>
		/// Initializes a new instance of the <see cref="LineShapeSnapshot"/> class.
		/// </summary>
		public LineShapeSnapshot()
			: base(SnapshotName) {
		}

		/// <summary>
		/// Gets or sets the active attachment of the line.
		/// </summary>
		public int? ActiveAttachmentId { get; set; }

		/// <summary>
		/// Gets or sets the information that describes how the start of the line was attached to another shape.
		/// This property is <see langword="null"/> if the line was not attached.
		/// </summary>
		public AttachmentPointSnapshot AttachmentStart { get; set; }

		/// <summary>
		/// Gets or sets the information that describes how the middle of the line was attached to another shape.
		/// This property is <see langword="null"/> if the line was not attached.
		/// </summary>
		public AttachmentPointSnapshot AttachmentMiddle { get; set; }

		/// <summary>
		/// Gets or sets the information that describes how the end of the line was attached to another shape.
		/// This property is <see langword="null"/> if the line was not attached.
		/// </summary>
		public AttachmentPointSnapshot AttachmentEnd { get; set; }

		/// <summary>
		/// Gets or sets the information that describes how the start of the line was resized.
		/// This property is <see langword="null"/> if the line was not resized.
		/// </summary>
		public ResizePointSnapshot ResizePointStart { get; set; }

		/// <summary>
		/// Gets or sets the information that describes how the end of the line was resized.
		/// This property is <see langword="null"/> if the line was not resized.
		/// </summary>
		public ResizePointSnapshot ResizePointEnd { get; set; }

		#region Save Members

		/// <summary>
		/// Saves this object to the specified <see cref="XmlWriter"/> as XML attributes.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to which the XML should be saved.</param>
		protected override void SaveAttributesCore(XmlWriter writer) {
			// The base attributes are written before this type's own, and LoadAttributesCore calls
			// the base first in the same way.
			base.SaveAttributesCore(writer);

			// The attribute name must match the one read in LoadAttributesCore; a null id goes
			// through the optional writer, and on load a missing attribute is read through the
			// optional reader, so an unattached line round-trips.
			DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "ActiveAttachmentId", this.ActiveAttachmentId);
		}

		/// <summary>
		/// Saves this object to the specified <see cref="XmlWriter"/> as XML element.
		/// </summary>
		/// <param name="writer">The <see cref="XmlWriter"/> to which the XML should be saved.</param>
		protected override void SaveElementsCore(XmlWriter writer) {
			base.SaveElementsCore(writer);

			// Each element name here must match a branch in LoadElementCore exactly, or the value
			// is written but never read back.
			DiagramShapeSerializerUtility.WriteElement(writer, "AttachmentStart", this.AttachmentStart);
			DiagramShapeSerializerUtility.WriteElement(writer, "AttachmentMiddle", this.AttachmentMiddle);
			DiagramShapeSerializerUtility.WriteElement(writer, "AttachmentEnd", this.AttachmentEnd);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointStart", this.ResizePointStart);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointEnd", this.ResizePointEnd);
		}

		#endregion

		#region Load Members

		/// <summary>
		/// Loads this object from the current XML attribute of the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> from which the XML should be loaded.</param>
		protected override void LoadAttributesCore(XmlReader reader) {
			base.LoadAttributesCore(reader);

			// The value is assigned on every call, so a later call with no such attribute
			// overwrites an id read earlier.
			this.ActiveAttachmentId = DiagramShapeSerializerUtility.ReadOptionalAttributeInt32(reader, "ActiveAttachmentId");
		}

		/// <summary>
		/// Loads this object from the current XML element of the specified <see cref="XmlReader"/>.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> from which the XML should be loaded.</param>
		protected override void LoadElementCore(XmlReader reader) {
			// The base gets the element first; this method then compares the same LocalName again,
			// so a base element that is also one of these five names would be handled twice.
			base.LoadElementCore(reader);

			// Only the five element names written by SaveElementsCore are recognized; any other
			// element name leaves every property unchanged, so a renamed element must be changed
			// here and in SaveElementsCore together.
			if (reader.LocalName == "AttachmentStart") {
				this.AttachmentStart = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
			} else if (reader.LocalName == "AttachmentMiddle") {
				this.AttachmentMiddle = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
			} else if (reader.LocalName == "AttachmentEnd") {
				this.AttachmentEnd = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
			} else if (reader.LocalName == "ResizePointStart") {
				this.ResizePointStart = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
			} else if (reader.LocalName == "ResizePointEnd") {
				this.ResizePointEnd = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
			}
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Creates a new <see cref="DiagramShape"/> instance, using the data that was previously loaded into this snapshot.
		/// </summary>
		/// <returns>The created instance.</returns>
		protected override DiagramShape CreateShapeCore() {
			// The line is built from this snapshot, so every property must be loaded before the
			// shape is created.
			return new LineShape(this);
		}

		#endregion
	}
}
