/*
 * Snapshot types that hold the saved state of a line-and-separator shape and of its separator
 * kinds, and rebuild live objects from that state. LineAndSeparatorShapeSnapshot writes its
 * attachment point, two resize points and separator as XML after the base elements, and reads them
 * back one element at a time. CreateShapeCore then hands the filled snapshot to a new
 * LineAndSeparatorShape. Each of the six separator snapshot classes passes its own name to the
 * base constructor and builds the matching separator from itself.
 */
using System.Windows;
using System.Xml;
using Sytato.Utility;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	#region LineAndSeparatorShapeSnapshot class

	internal sealed class LineAndSeparatorShapeSnapshot : DiagramShapeSnapshot
	{
		public LineAndSeparatorShapeSnapshot()
			: base( SnapshotName )
		{
		}

		public AttachmentPointSnapshot Attachment
		{
			get;
			set;
		}

		public ResizePointSnapshot ResizePointLine
		{
			get;
			set;
		}

		public ResizePointSnapshot ResizePointSeparator
		{
			get;
			set;
		}

		public LineSeparatorSnapshot Separator
		{
			get;
			set;
		}

		/// <summary>
		/// The base elements are written first. The three points are written under the element
		/// names that LoadElementCore matches. The separator serializer writes the separator under
		/// a name it chooses itself, so that name is not fixed here.
		/// </summary>
		protected override void SaveElementsCore( XmlWriter writer )
		{
			base.SaveElementsCore( writer );
			DiagramShapeSerializerUtility.WriteElement( writer, "Attachment", Attachment );
			DiagramShapeSerializerUtility.WriteElement( writer, "ResizePointLine", ResizePointLine );
			DiagramShapeSerializerUtility.WriteElement( writer, "ResizePointSeparator", ResizePointSeparator );
			LineSeparatorSnapshotSerializer.WriteToXml( this.Separator, writer );
		}

		/// <summary>
		/// Works on the element the reader is on. The base sees every element first, and then at
		/// most one branch here claims it. An element name that matches none of the branches is
		/// left to the base alone, and the properties keep their previous values.
		/// </summary>
		protected override void LoadElementCore( XmlReader reader )
		{
			base.LoadElementCore( reader );

			if( reader.LocalName == "Attachment" ) { Attachment = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot( reader ); return; }
			if( reader.LocalName == "ResizePointLine" ) { ResizePointLine = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot( reader ); return; }
			if( reader.LocalName == "ResizePointSeparator" ) { ResizePointSeparator = DiagramShapeSerializerUtility.ReadElementResizePointSnapshot( reader ); return; }

			// Separator element names vary with the separator kind, so the serializer decides
			// whether the name belongs to it rather than this code comparing a literal.
			if( LineSeparatorSnapshotSerializer.IsXmlName( reader.LocalName ) )
			{
				this.Separator = LineSeparatorSnapshotSerializer.ReadFromXml( reader );
			}
		}

		protected override DiagramShape CreateShapeCore()
		{
			return new LineAndSeparatorShape( this );
		}

		/// <summary>
		/// Passed to the base constructor to identify this snapshot kind.
		/// </summary>
		public static string SnapshotName = "LineAndSeparatorShapeSnapshot";
	}

	#endregion

	#region SubjectPredicateSeparatorSnapshot class

	/// <summary>
	/// The name passed to the base identifies the separator kind, and CreateLineSeparatorCore turns
	/// this snapshot back into a SubjectPredicateSeparator.
	/// </summary>
	internal sealed class SubjectPredicateSeparatorSnapshot : LineSeparatorSnapshot
	{
		public SubjectPredicateSeparatorSnapshot()
			: base( SnapshotName )
		{
		}

		protected override LineSeparator CreateLineSeparatorCore()
		{
			return new SubjectPredicateSeparator( this );
		}

		public static readonly string SnapshotName = "SubjectPredicateSeparatorSnapshot";
	}

	#endregion

	#region PredicateNominativeSeparatorSnapshot class

	internal sealed class PredicateNominativeSeparatorSnapshot : LineSeparatorSnapshot
	{
		public PredicateNominativeSeparatorSnapshot()
			: base( SnapshotName )
		{
		}

		protected override LineSeparator CreateLineSeparatorCore()
		{
			return new PredicateNominativeSeparator( this );
		}

		public static readonly string SnapshotName = "PredicateNominativeSeparatorSnapshot";
	}

	#endregion

	#region PredicateAdjectiveSeparatorSnapshot class

	internal sealed class PredicateAdjectiveSeparatorSnapshot : LineSeparatorSnapshot
	{
		public PredicateAdjectiveSeparatorSnapshot()
			: base( SnapshotName )
		{
		}

		protected override LineSeparator CreateLineSeparatorCore()
		{
			return new PredicateAdjectiveSeparator( this );
		}

		public static readonly string SnapshotName = "PredicateAdjectiveSeparatorSnapshot";
	}

	#endregion

	#region InfinitiveSeparatorSnapshot class

	internal sealed class InfinitiveSeparatorSnapshot : LineSeparatorSnapshot
	{
		public InfinitiveSeparatorSnapshot()
			: base( SnapshotName )
		{
		}

		protected override LineSeparator CreateLineSeparatorCore()
		{
			return new InfinitiveSeparator( this );
		}

		public static readonly string SnapshotName = "InfinitiveSeparatorSnapshot";
	}

	#endregion

	#region IndirectObjectSeparatorSnapshot class

	internal sealed class IndirectObjectSeparatorSnapshot : LineSeparatorSnapshot
	{
		public IndirectObjectSeparatorSnapshot()
			: base( SnapshotName )
		{
		}

		protected override LineSeparator CreateLineSeparatorCore()
		{
			return new IndirectObjectSeparator( this );
		}

		public static readonly string SnapshotName = "IndirectObjectSeparatorSnapshot";
	}

	#endregion

	#region DirectObjectSeparatorSnapshot class

	internal sealed class DirectObjectSeparatorSnapshot : LineSeparatorSnapshot
	{
		public DirectObjectSeparatorSnapshot()
			: base( SnapshotName )
		{
		}

		protected override LineSeparator CreateLineSeparatorCore()
		{
			return new DirectObjectSeparator( this );
		}

		public static readonly string SnapshotName = "DirectObjectSeparatorSnapshot";
	}

	#endregion
}
