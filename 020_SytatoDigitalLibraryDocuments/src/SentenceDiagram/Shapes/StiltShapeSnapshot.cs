/*
 * Holds the saved state of a stilt shape: a direction, one attachment point and two resize points,
 * which it writes to XML, reads back, and turns into a live StiltShape. On save, the base class
 * writes its attributes and elements first. Direction then goes out as an attribute and the three
 * points as child elements. Loading matches the same literal names, so a name changed on only one
 * side breaks the round trip.
 */
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;

/// <summary/>
namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	/// <summary/>
	internal sealed class StiltShapeSnapshot : DiagramShapeSnapshot
	{
		/// <summary/>
		public static string SnapshotName = "StiltShapeSnapshot";

		/// <summary/>
		public StiltShapeSnapshot()
			: base(StiltShapeSnapshot.SnapshotName)
		{
		}

		/// <summary/>
		public AttachmentPointSnapshot Attachment
		{
			get;
			set;
		}

		/// <summary/>
		public ShapeDirection Direction
		{
			get;
			set;
		}

		/// <summary/>
		public ResizePointSnapshot ResizePointCorner
		{
			get;
			set;
		}

		/// <summary/>
		public ResizePointSnapshot ResizePointEnd
		{
			get;
			set;
		}

		/// <summary/>
		protected override void SaveAttributesCore(System.Xml.XmlWriter writer)
		{
			base.SaveAttributesCore(writer);
			DiagramShapeSerializerUtility.WriteAttributeEnum(writer, "Direction", this.Direction);
		}

		/// <summary/>
		protected override void SaveElementsCore(System.Xml.XmlWriter writer)
		{
			base.SaveElementsCore(writer);
			DiagramShapeSerializerUtility.WriteElement(writer, "Attachment", this.Attachment);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointCorner", this.ResizePointCorner);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointEnd", this.ResizePointEnd);
		}

		/// <summary/>
		protected override void LoadAttributesCore(System.Xml.XmlReader reader)
		{
			base.LoadAttributesCore(reader);
			// Reads back the attribute that SaveAttributesCore writes under the same "Direction"
			// name.
			this.Direction = DiagramShapeSerializerUtility.ReadAttributeEnum<ShapeDirection>(reader, "Direction");
		}

		/// <summary/>
		protected override void LoadElementCore(System.Xml.XmlReader reader)
		{
			base.LoadElementCore(reader);

			// Called once per child element after the base has had its turn. Names not matched
			// here are ignored by this class, and a point whose element never appears keeps its
			// default value.
			if (reader.LocalName == "Attachment")
			{
				this.Attachment = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
			}
			else if (reader.LocalName == "ResizePointCorner")
			{
				this.ResizePointCorner = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
			}
			else if (reader.LocalName == "ResizePointEnd")
			{
				this.ResizePointEnd = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
			}
		}

		/// <summary/>
		protected override DiagramShape CreateShapeCore()
		{
			// Rebuilds the live shape from this snapshot.
			return new StiltShape(this);
		}
	}
}
