/*
 * Snapshot with no state beyond the base; creating a shape from it yields a RootDiagramShape.
 */
namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	public sealed class RootShapeSnapshot : DiagramShapeSnapshot
	{
		public static string SnapshotName = "RootShapeSnapshot";

		public RootShapeSnapshot() : base(SnapshotName)
		{ }

		protected override DiagramShape CreateShapeCore()
		{ return new RootDiagramShape(this); }
	}
}
