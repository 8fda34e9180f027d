/// <summary/>
namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	/// <summary/>
	internal sealed class SyntaxTreeShapeSnapshot : DiagramShapeSnapshot
	{
		/// <summary/>
		public static string SnapshotName = "SyntaxTreeShapeSnapshot";

		/// <summary/>
		public SyntaxTreeShapeSnapshot()
			: base(SyntaxTreeShapeSnapshot.SnapshotName)
		{
		}

		/// <summary/>
		public AttachmentPointSnapshot Attachment
		{
			get;
			set;
		}

		/// <summary/>
		public ResizePointSnapshot ResizePointLeft
		{
			get;
			set;
		}

		/// <summary/>
		public ResizePointSnapshot ResizePointRight
		{
			get;
			set;
		}

		/// <summary/>
		protected override void SaveElementsCore(System.Xml.XmlWriter writer)
		{
			// Base elements are written first, then the three points under the names
			// LoadElementCore matches. The snapshot constructor of SyntaxTreeShape dereferences
			// all three, so each needs to be set before a shape is restored.
			base.SaveElementsCore(writer);
			DiagramShapeSerializerUtility.WriteElement(writer, "Attachment", this.Attachment);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointLeft", this.ResizePointLeft);
			DiagramShapeSerializerUtility.WriteElement(writer, "ResizePointRight", this.ResizePointRight);
		}

		/// <summary/>
		protected override void LoadElementCore(System.Xml.XmlReader reader)
		{
			base.LoadElementCore(reader);

			// Called once per child element. Names other than these three are ignored here, and
			// this snapshot saves and loads no attributes of its own.
			if (reader.LocalName == "Attachment")
			{
				this.Attachment = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
			}
			else if (reader.LocalName == "ResizePointLeft")
			{
				this.ResizePointLeft = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
			}
			else if (reader.LocalName == "ResizePointRight")
			{
				this.ResizePointRight = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot(reader);
			}
		}

		/// <summary/>
		protected override DiagramShape CreateShapeCore()
		{
			// The internal SyntaxTreeShape constructor restores the points and rebuilds both lines
			// from this snapshot.
			return new SyntaxTreeShape(this);
		}
	}
}
