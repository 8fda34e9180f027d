/*
 * Defines a diagram handle part with the AttachmentHandle purpose, passing 4.0 to the base where
 * the resize handle passes 2.0. It dispatches visitors to their overload for this type and can be
 * rebuilt in absolute coordinates.
 */
using System;
using System.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts
{
    public sealed class AttachmentHandlePart : HandlePart
    {
        public AttachmentHandlePart(int nHandleId, Point pt)
            : base(PartPurpose.AttachmentHandle, nHandleId, pt, 4.0)
        {

        }

        public override bool Accept(IDiagramPartVisitor visitor)
        {
            return visitor.Visit(this);
        }

        protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
        {
            // Keeps the same handle id and maps only the point.
            return new AttachmentHandlePart(HandleId, fnGetAbsolutePoint(Point));
        }
    }
}
