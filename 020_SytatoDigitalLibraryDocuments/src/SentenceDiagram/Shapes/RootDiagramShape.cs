/*
 * A diagram shape that draws nothing. It reports no attachment points, no parts and no default or
 * active attachment point. It throws InvalidOperationException for any attempt to resize it, size
 * it, choose an attachment point or change its style. Its snapshot carries no data of its own, so
 * a RootShapeSnapshot round-trips it through the snapshot constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	public sealed class RootDiagramShape : DiagramShape
	{
		/// <summary>
		/// Built with no creation options, default style and display data, and no supported shape
		/// styles.
		/// </summary>
		public RootDiagramShape() : base(DiagramShapeCreationOptions.None, new DiagramShapeStyleData(), SupportedShapeStyles.None, new DiagramShapeDisplaySettingsData())
		{ }
		public RootDiagramShape(RootShapeSnapshot snapshot) : base(snapshot)
		{ }

		#region Override
		protected override int? GetDefaultAttachmentPointIdCore()
		{ return null; }

		protected override int? GetActiveAttachmentPointIdCore()
		{ return null; }

		protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
		{ yield break; }

		protected override IEnumerable<DiagramPart> GetPartsCore()
		{ yield break; }

		/// <summary>
		/// Every handle, sizing and style path from here on throws, so callers must not treat this
		/// shape as an editable one.
		/// </summary>
		protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
		{ throw new InvalidOperationException(); }

		protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
		{ throw new InvalidOperationException(); }

		protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId)
		{ throw new InvalidOperationException(); }

		protected override void SetWidthCore(double fWidth)
		{ throw new InvalidOperationException(); }

		protected override void SetHeightCore(double fHeight)
		{ throw new InvalidOperationException(); }

		protected override void OnStyleChanged()
		{ throw new InvalidOperationException(); }

		protected override DiagramShapeSnapshot CreateSnapshotCore()
		{ return new RootShapeSnapshot(); }
		#endregion
	}
}
