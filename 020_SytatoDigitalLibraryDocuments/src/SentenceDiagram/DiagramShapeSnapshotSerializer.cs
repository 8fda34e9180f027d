using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// Provides methods to convert between <see cref="DiagramShapeSnapshot"/> objects and XML.
	/// </summary>
	/// <remarks>
	/// Although this could be accomplished through serialization, that has some disadvantages,
	/// such as more rigid versioning, so we do it in this way instead.
	/// </remarks>
	[ObjectiveCVisible]
	public static class DiagramShapeSnapshotSerializer
	{
		// Clipboard format info.
		private const string c_strClipboardElementName = "ShapeSnapshots";
		/// <summary>
		/// This name identifies the clipboard format, so changing it stops pasting of data copied
		/// under the old name.
		/// </summary>
		public static readonly string ClipboardFormatName = "Lorvinix Sentence Diagram";

		// Dictionary of all the available shape snapshots mapped to their name.
		private static readonly Dictionary<string, Func<DiagramShapeSnapshot>> s_dictShapes = new Dictionary<string, Func<DiagramShapeSnapshot>>() {
			{ ArcShapeSnapshot.SnapshotName, () => new ArcShapeSnapshot() },
			{ ConjunctionShapeSnapshot.SnapshotName, () => new ConjunctionShapeSnapshot() },
			{ CurveShapeSnapshot.SnapshotName, () => new CurveShapeSnapshot() },
			{ LineAndSeparatorShapeSnapshot.SnapshotName, () => new LineAndSeparatorShapeSnapshot() },
			{ LineShapeSnapshot.SnapshotName, () => new LineShapeSnapshot() },
			{ ModifierShapeSnapshot.SnapshotName, () => new ModifierShapeSnapshot() },
			{ PathShapeSnapshot.SnapshotName, () => new PathShapeSnapshot() },
			{ RectangleShapeSnapshot.SnapshotName, () => new RectangleShapeSnapshot() },
			{ RootShapeSnapshot.SnapshotName, () => new RootShapeSnapshot() },
			{ StiltShapeSnapshot.SnapshotName, () => new StiltShapeSnapshot() },
			{ SyntaxTreeShapeSnapshot.SnapshotName, () => new SyntaxTreeShapeSnapshot() },
			{ TextShapeSnapshot.SnapshotName, () => new TextShapeSnapshot() },
			{ VerticalContinuationShapeSnapshot.SnapshotName, () => new VerticalContinuationShapeSnapshot() },
			{ WrappingColumnShapeSnapshot.SnapshotName, () => new WrappingColumnShapeSnapshot() }
		};

		/// <summary>
		/// Creates XML text that contains the clipboard representation of the provided shapes.
		/// </summary>
		/// <param name="seqShapes">the shapes to create a clipboard representation of</param>
		/// <returns>the XML text</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Objects are properly disposed.")]
		public static string CreateXmlForClipboard(IEnumerable<DiagramShape> seqShapes)
		{
			if (seqShapes == null)
				throw new ArgumentNullException(nameof(seqShapes));

			string strXml;
			using (StringWriter writer = new StringWriter())
			{
				using (XmlWriter xmlwriter = XmlWriter.Create(writer, new XmlWriterSettings { Indent = true }))
				using (XmlWriterUtility.WriteScopedDocument(xmlwriter))
				using (XmlWriterUtility.WriteScopedElement(xmlwriter, c_strClipboardElementName))
				{
					// Each root snapshot is flattened with Enumerate, so the root and its
					// descendents are written as sibling elements under the single clipboard
					// element.
					foreach (DiagramShapeSnapshot snapshot in CreateSnapshotsForSpecifiedShapes(seqShapes))
						WriteToXml(snapshot.Enumerate(), xmlwriter);
				}

				// The writer is read only after the XmlWriter and the scoped document and element
				// are disposed, so the closing tags have been flushed into the string.
				strXml = writer.ToString();
			}

			return strXml;
		}

		/// <summary>
		/// Converts the specified shapes into snapshots, taking extra care to clone attachments
		/// correctly.
		/// </summary>
		/// <param name="seqShapes">the shapes to convert into snapshots</param>
		/// <returns>the shape snapshots</returns>
		public static IEnumerable<DiagramShapeSnapshot> CreateSnapshotsForSpecifiedShapes(IEnumerable<DiagramShape> seqShapes)
		{
			// Distinct drops duplicate shapes so a shape selected twice is not snapshotted twice.
			List<DiagramShape> listShapes = seqShapes.Distinct().ToList();

			// Remove reflected text shapes in wrapping columns since we can't paste them directly.
			// To get around this, we'll paste their reflections in their wrapping columns.
			listShapes.RemoveWhere(x => x.IsWrappingColumnTextShape);
			// ToList materializes the reflected children before AddRange, because AddRange would
			// otherwise enumerate the list it is modifying.
			listShapes.AddRange(listShapes.OfType<WrappingColumnShape>().SelectMany(x => x.Children.Where(y => y.IsWrappingColumnTextShape)).ToList());

			while (listShapes.Count > 0)
			{
				// Find a shape with no parent.
				DiagramShape shape = listShapes.First(x => listShapes.Contains(x.Parent) == false);

				// Discard the shape.
				listShapes.Remove(shape);

				// Recursively convert the shape to a snapshot while preserving child/stepchild/attachment relationships.
				DiagramShapeSnapshot snapshotRoot = CreateSnapshotWithSpecifiedDescendents(shape, listShapes);

				// Set the attached location.
				snapshotRoot.AttachedLocation = shape.GetAbsolutePoint(shape.ActiveAttachmentPointId.HasValue ? shape.GetAttachmentPointLocation(shape.ActiveAttachmentPointId.Value) : new Point());

				yield return snapshotRoot;
			}
		}

		/// <summary>
		/// Creates shapes from the pasted XML.
		/// </summary>
		/// <param name="strXml">the XML text</param>
		/// <returns>the pasted shapes</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Objects are properly disposed.")]
		public static IList<DiagramShape> CreateShapesFromPastedXml(string strXml)
		{
			if (strXml == null)
				throw new ArgumentNullException(nameof(strXml));

			List<DiagramShape> listShapes = new List<DiagramShape>();

			using (StringReader stringReader = new StringReader(strXml))
			using (XmlReader xmlReader = XmlReader.Create(stringReader, new XmlReaderSettings { IgnoreWhitespace = true }))
			{
				// Move to the beginning of the document.
				// Prepare to read the shapes.
				if (xmlReader.Read() && xmlReader.Read() && xmlReader.LocalName == c_strClipboardElementName)
				{
					foreach (DiagramShapeSnapshot snapshot in ReadFromXml(xmlReader))
					{
						DiagramShape shape = snapshot.CreateShape();
						// The location is copied onto the created shape separately because
						// CreateShape does not set it here.
						shape.AttachedLocation = snapshot.AttachedLocation;
						// Every pasted shape and descendent gets a new id, so pasting the same XML
						// twice, or into the diagram it came from, never duplicates ids.
						foreach (DiagramShape child in shape.SelfAndDescendents())
							child.RegenerateId();
						listShapes.Add(shape);
					}
				}
			}

			return listShapes;
		}

		/// <summary>
		/// Writes the specified sequence of <see cref="DiagramShapeSnapshot"/>
		/// objects to the specified XML writer.
		/// </summary>
		/// <param name="seq">the sequence of snapshots</param>
		/// <param name="writer">the XML writer</param>
		public static void WriteToXml(IEnumerable<DiagramShapeSnapshot> seq, XmlWriter writer)
		{
			if (seq == null)
				throw new ArgumentNullException(nameof(seq));
			if (writer == null)
				throw new ArgumentNullException(nameof(writer));

			foreach (DiagramShapeSnapshot snapshot in seq)
				snapshot.Save(writer);
		}

		/// <summary>
		/// Reads a sequence of <see cref="DiagramShapeSnapshot"/> objects from the specified
		/// XML reader.
		/// </summary>
		/// <param name="reader">the XML reader</param>
		/// <returns>the sequence of snapshots</returns>
		public static IEnumerable<DiagramShapeSnapshot> ReadFromXml(XmlReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException(nameof(reader));

			foreach (XmlReader xr in reader.ReadChildNodes())
			{
				Func<DiagramShapeSnapshot> factory;
				// Elements whose names are not in the factory table are skipped, so XML with newer
				// shape kinds still pastes its known shapes.
				if (!s_dictShapes.TryGetValue(xr.LocalName, out factory))
					continue;

				// Create the shape snapshot and add it to our output.
				DiagramShapeSnapshot snapshot = factory();
				// Load receives the reader positioned on this shape's element.
				snapshot.Load(xr);
				// Snapshots are produced lazily, so reading happens only while the caller
				// enumerates and the reader must stay open until then.
				yield return snapshot;
			}
		}

		/// <summary>
		/// Recursively creates a <see cref="DiagramShapeSnapshot"/> from the specified shape,
		/// including only the specified descendents.
		/// </summary>
		/// <param name="shape">the shape to convert into a snapshot</param>
		/// <param name="listRemainingDescendents">the remaining descendent shapes to include</param>
		/// <returns>the snapshot</returns>
		private static DiagramShapeSnapshot CreateSnapshotWithSpecifiedDescendents(DiagramShape shape, List<DiagramShape> listRemainingDescendents)
		{
			// Create the snapshot.
			DiagramShapeSnapshot snapshot = shape.CreateSnapshotWithoutChildren();

			// Recursively create snapshots for each child.
			List<DiagramShape> listOwnDescendents =
				shape
				.Children
				.Where(listRemainingDescendents.Contains)
				.ToList();
			foreach (DiagramShape descendent in listOwnDescendents)
				listRemainingDescendents.Remove(descendent);
			// Descendents are removed from the shared list before recursing, so each selected
			// shape lands in exactly one snapshot tree and the outer loop never yields it again as
			// a root.
			snapshot.Children = shape.CreateChildrenSnapshots(listOwnDescendents, x => CreateSnapshotWithSpecifiedDescendents(x, listRemainingDescendents)).ToList().AsReadOnly();

			return snapshot;
		}
	}
}
