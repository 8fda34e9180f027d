/*
 * Holds a rectangle shape's saved state and moves it to and from XML, on top of the base
 * snapshot's own attributes and elements. Saving writes the active attachment id, fixed sides and
 * mode as attributes. It then writes nine optional attachment-point elements and four resize-point
 * elements. Loading reads the same attributes and matches each child element by name. The names
 * written when saving must match the names tested when loading, or this class does not restore
 * that value. CreateShapeCore turns a loaded snapshot back into a live RectangleShape.
 */
using System.Xml;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	internal sealed class RectangleShapeSnapshot : DiagramShapeSnapshot
	{
		/// <summary>
		/// Kind name handed to the base constructor for every instance of this snapshot.
		/// </summary>
		public static string SnapshotName = "RectangleShapeSnapshot";

		public RectangleShapeSnapshot() : base(SnapshotName)
		{ }

		#region Save
		/// <summary>
		/// The base attributes are written before this class's own, and LoadAttributesCore reads
		/// them in the same base-first order.
		/// </summary>
		protected override void SaveAttributesCore(XmlWriter writer)
		{
			base.SaveAttributesCore(writer);

			// ActiveAttachmentId is nullable, so it goes through the optional writer, while the
			// two enum properties use the plain enum writer.
			DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "ActiveAttachmentId", ActiveAttachmentId);
			DiagramShapeSerializerUtility.WriteAttributeEnum<DiagramSideKind>(writer, "FixedSides", FixedSides);
			DiagramShapeSerializerUtility.WriteAttributeEnum<RectangleShapeMode>(writer, "Mode", Mode);
		}

		protected override void SaveElementsCore(XmlWriter writer)
		{
			base.SaveElementsCore(writer);

			// Each of the nine attachment points may be null, so they use the optional writer; the
			// four resize points below use WriteElement instead.
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentBottom", AttachmentBottom);
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentBottomLeft", AttachmentBottomLeft);
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentBottomRight", AttachmentBottomRight);
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentGoalpost", AttachmentGoalpost);
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentLeft", AttachmentLeft);
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentRight", AttachmentRight);
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentTop", AttachmentTop);
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentTopLeft", AttachmentTopLeft);
			DiagramShapeSerializerUtility.WriteOptionalElement(writer, "AttachmentTopRight", AttachmentTopRight);

			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointBottomLeft", ResizePointBottomLeft);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointBottomRight", ResizePointBottomRight);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointTopLeft", ResizePointTopLeft);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointTopRight", ResizePointTopRight);
		}
		#endregion

		#region Load
		protected override void LoadAttributesCore(XmlReader reader)
		{
			base.LoadAttributesCore(reader);

			// Reads back the nullable id; FixedSides and Mode use the enum reader, matching how
			// they were saved.
			ActiveAttachmentId = DiagramShapeSerializerUtility.ReadOptionalAttributeInt32(reader, "ActiveAttachmentId");
			FixedSides = DiagramShapeSerializerUtility.ReadAttributeEnum<DiagramSideKind>(reader, "FixedSides");
			Mode = DiagramShapeSerializerUtility.ReadAttributeEnum<RectangleShapeMode>(reader, "Mode");
		}

		/// <summary>
		/// Called once per child element: the base gets the first look, then the element name picks
		/// which property receives the parsed snapshot.
		/// </summary>
		protected override void LoadElementCore(XmlReader reader)
		{
			base.LoadElementCore(reader);

			// Each branch returns once its name matches. A name matching none of the thirteen
			// leaves every property here unchanged, so an attachment point absent from the XML
			// keeps its prior value.
			if (reader.Name == "AttachmentBottom") { AttachmentBottom = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "AttachmentBottomLeft") { AttachmentBottomLeft = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "AttachmentBottomRight") { AttachmentBottomRight = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "AttachmentGoalpost") { AttachmentGoalpost = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "AttachmentLeft") { AttachmentLeft = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "AttachmentRight") { AttachmentRight = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "AttachmentTop") { AttachmentTop = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "AttachmentTopLeft") { AttachmentTopLeft = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "AttachmentTopRight") { AttachmentTopRight = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader); return; }
			else if (reader.Name == "ResizePointBottomLeft") { ResizePointBottomLeft = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader); return; }
			else if (reader.Name == "ResizePointBottomRight") { ResizePointBottomRight = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader); return; }
			else if (reader.Name == "ResizePointTopLeft") { ResizePointTopLeft = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader); return; }
			else if (reader.Name == "ResizePointTopRight") { ResizePointTopRight = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader); return; }
		}
		#endregion

		#region Override
		/// <summary>
		/// Rebuilds the live shape by handing this snapshot to the RectangleShape constructor.
		/// </summary>
		protected override DiagramShape CreateShapeCore()
		{ return new RectangleShape(this); }
		#endregion

		#region Public Properties
		public int? ActiveAttachmentId { get; set; }

		/// <summary>
		/// Attachment point states by position; any of them may be null, which is why saving uses
		/// the optional element writer for them.
		/// </summary>
		public AttachmentPointSnapshot AttachmentBottom { get; set; }
		public AttachmentPointSnapshot AttachmentBottomLeft { get; set; }
		public AttachmentPointSnapshot AttachmentBottomRight { get; set; }
		public AttachmentPointSnapshot AttachmentGoalpost { get; set; }
		public AttachmentPointSnapshot AttachmentLeft { get; set; }
		public AttachmentPointSnapshot AttachmentRight { get; set; }
		public AttachmentPointSnapshot AttachmentTop { get; set; }
		public AttachmentPointSnapshot AttachmentTopLeft { get; set; }
		public AttachmentPointSnapshot AttachmentTopRight { get; set; }

		public DiagramSideKind FixedSides { get; set; }

		public RectangleShapeMode Mode { get; set; }

		/// <summary>
		/// Resize point states for the four corners, written with the non-optional element writer.
		/// </summary>
		public ResizePointSnapshot ResizePointBottomLeft { get; set; }
		public ResizePointSnapshot ResizePointBottomRight { get; set; }
		public ResizePointSnapshot ResizePointTopLeft { get; set; }
		public ResizePointSnapshot ResizePointTopRight { get; set; }
		#endregion
	}
}
