using System;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// A sentence diagram: the tree of shapes under its root shape.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class SentenceDiagram
	{
		public SentenceDiagram()
		{
			RootShape = new RootDiagramShape();
		}

		/// <summary>
		/// Builds the diagram from a snapshot (an empty diagram when the snapshot has no root).
		/// </summary>
		public SentenceDiagram(SentenceDiagramSnapshot snapshot)
		{
			if (snapshot == null)
				throw new ArgumentNullException(nameof(snapshot));
			RootShape = snapshot.Root != null ? (RootDiagramShape) snapshot.Root.CreateShape() : new RootDiagramShape();
		}

		public RootDiagramShape RootShape { get; }

		public SentenceDiagramSnapshot CreateSnapshot()
		{
			return new SentenceDiagramSnapshot { Root = (RootShapeSnapshot) RootShape.CreateSnapshot() };
		}
	}
}
