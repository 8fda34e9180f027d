using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using Sytato.DigitalLibrary.Documents.SentenceDiagram;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes;
using Xunit;

namespace Sytato.DigitalLibrary.Documents.Tests
{
	// The shapes themselves (and the importer, which builds them) hold a WPF style (DiagramShapeStyleData's
	// System.Windows.TextAlignment, PresentationCore), so no test here creates a shape or touches a style: the
	// diagram is given as its snapshot, and hit testing runs on the parts and rules the shapes use.
	public sealed partial class DocumentsTests
	{
		// A diagram (its root and a drawn path with its end attachments) saved with the document through the kind's
		// manager comes back the same from the stored XML, with the page settings.
		[Fact]
		public void SentenceDiagramSnapshotRoundTripsThroughTheDocument()
		{
			var path = new PathShapeSnapshot
			{
				Id = Guid.NewGuid(),
				AttachedLocation = new Point(30, 40),
				ActiveAttachmentId = 7,
				AttachmentStart = new AttachmentPointSnapshot { Id = 7, Point = new Point(0, 0) },
				AttachmentEnd = new AttachmentPointSnapshot { Id = 8, Point = new Point(20, 10) },
				RawPoints = new[] { new Point(0, 0), new Point(10, 5), new Point(20, 10) }.ToList().AsReadOnly(),
			};
			var root = new RootShapeSnapshot { Id = Guid.NewGuid(), Children = new ReadOnlyCollection<DiagramShapeSnapshot>(new DiagramShapeSnapshot[] { path }) };

			var document = (SentenceDiagramDocument) m_manager.CreateNewDocument(SentenceDiagramDocument.DocumentKind);
			Assert.Equal("New Sentence Diagram", document.Title);
			document.DiagramSnapshot = new SentenceDiagramSnapshot { Root = root };
			document.TextDisplayMode = TextDisplayMode.PrimaryAlternateBelow;
			document.UseRightToLeftMode = true;
			document.Save();
			string documentId = document.Info.DocumentId;
			document.Dispose();

			using (var reopened = m_manager.TryOpenDocument<SentenceDiagramDocument>(documentId))
			{
				Assert.Equal(TextDisplayMode.PrimaryAlternateBelow, reopened.TextDisplayMode);
				Assert.True(reopened.UseRightToLeftMode);
				RootShapeSnapshot loadedRoot = reopened.DiagramSnapshot.Root;
				Assert.Equal(root.Id, loadedRoot.Id);
				var loaded = Assert.IsType<PathShapeSnapshot>(Assert.Single(loadedRoot.Children));
				Assert.Equal(path.Id, loaded.Id);
				Assert.Equal(new Point(30, 40), loaded.AttachedLocation);
				Assert.Equal(7, loaded.ActiveAttachmentId);
				Assert.Equal(new Point(20, 10), loaded.AttachmentEnd.Point);
				Assert.Equal(8, loaded.AttachmentEnd.Id);
				Assert.Equal(path.RawPoints, loaded.RawPoints);
				Assert.Null(loaded.Style);
			}
		}

		// A snapshot element without a root reads back as an empty diagram; a reader on another element yields none.
		[Fact]
		public void SentenceDiagramSnapshotWithoutRootStaysEmpty()
		{
			var writer = new StringWriter();
			using (XmlWriter xml = XmlWriter.Create(writer))
				new SentenceDiagramSnapshot().Save(xml);
			using (XmlReader reader = XmlReader.Create(new StringReader(writer.ToString())))
			{
				reader.MoveToContent();
				Assert.Null(SentenceDiagramSnapshot.Load(reader).Root);
			}
			using (XmlReader reader = XmlReader.Create(new StringReader("<Other><RootShapeSnapshot Id='" + Guid.NewGuid() + "'/></Other>")))
			{
				reader.MoveToContent();
				Assert.Null(SentenceDiagramSnapshot.Load(reader).Root);
			}
		}

		// Hit tests snap to a line's ends and middle before the nearest point, and to a rectangle's nearest side.
		[Theory]
		[InlineData(2, 1, 0, 0)]      // near the start
		[InlineData(24, 3, 25, 0)]    // near the middle
		[InlineData(40, 4, 40, 0)]    // on the line, off the middle
		public void SentenceDiagramLineHitSnapsToEndsAndMiddle(double x, double y, double hitX, double hitY)
		{
			var line = new LinePart(PartPurpose.Content, new Point(0, 0), new Point(50, 0));
			Assert.Equal(new Point(hitX, hitY), line.HitTest(new Point(x, y), HitTestKind.Selection));
			Assert.Null(line.HitTest(new Point(x, y + 10), HitTestKind.Selection));
		}

		[Fact]
		public void SentenceDiagramRectangleAndArcHits()
		{
			var rect = new Rect(0, 0, 100, 50);
			Assert.Equal(new Point(0, 20), HitTestUtility.HitTestRectangle(rect, new Point(3, 20), HitTestKind.Selection));
			Assert.Equal(new Point(0, 0), HitTestUtility.HitTestRectangle(rect, new Point(2, 2), HitTestKind.Selection));
			Assert.Null(HitTestUtility.HitTestRectangle(rect, new Point(50, 70), HitTestKind.Selection));

			// A vertical half ellipse from (0,0) to (0,40) bulging right by 10.
			var arc = new HalfEllipsePart(PartPurpose.Content, HalfEllipseKind.Vertical, 10, 20, true);
			Assert.Equal(new Point(0, 40), arc.EndPoint);
			Assert.Equal(new Point(10, 20), arc.HitTest(new Point(11, 21), HitTestKind.Selection));
		}

		// The angle of a line from its attached end, as the separators read it: straight up is exactly 90.
		[Theory]
		[InlineData(0, -25, 90)]
		[InlineData(10, -10, 45)]
		[InlineData(-10, -10, 135)]
		[InlineData(0, 25, 270)]
		public void SentenceDiagramAngleFromAttachedEnd(double x, double y, double angle)
		{
			Assert.Equal(angle, new Point(0, 0).ComputeAngle(new Point(x, y)));
		}

		[Fact]
		public void SentenceDiagramHitTestErrors()
		{
			Assert.Throws<ArgumentOutOfRangeException>(() => HitTestUtility.GetEpsilon((HitTestKind) 99));
			Assert.Throws<InvalidOperationException>(() => HitTestUtility.HitTestPath(new ReadOnlyCollection<Point>(new Point[0]), new Point(), HitTestKind.Selection));
		}
	}
}
