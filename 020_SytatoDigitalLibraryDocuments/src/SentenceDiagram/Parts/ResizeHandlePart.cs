/*
 * Defines a diagram handle part with the ResizeHandle purpose, passing 2.0 to the base. It
 * dispatches visitors to their overload for this type and can be rebuilt in absolute coordinates.
 */
using System;
using System.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts
{
    public sealed class ResizeHandlePart : HandlePart
    {
        public ResizeHandlePart(int nHandleId, Point pt)
            : base(PartPurpose.ResizeHandle, nHandleId, pt, 2.0)
        {

        }

        public override bool Accept(IDiagramPartVisitor visitor)
        {
            return visitor.Visit(this);
        }

        protected override DiagramPart ToAbsoluteCoordinatesCore(Func<Point, Point> fnGetAbsolutePoint)
        {
            // Keeps the same handle id and maps only the point.
            return new ResizeHandlePart(HandleId, fnGetAbsolutePoint(Point));
        }
    }
}
