using System;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// Helpers the shapes share: handles, snapping and arrow heads.
	/// </summary>
	public static class DiagramShapeUtility
	{
		/// <summary>
		/// The length of an arrow head's strokes.
		/// </summary>
		public const double ArrowEndCapLength = 10.0;

		/// <summary>
		/// The handle drawn at a point that can both resize and attach: the attachment handle while that
		/// attachment point is the active one, the resize handle otherwise.
		/// </summary>
		public static DiagramPart ResizeOrAttachment(AttachmentPoint attachmentActive, AttachmentPoint attachment, ResizePoint resizePoint)
		{
			if (attachmentActive != null && attachmentActive == attachment)
				return new AttachmentHandlePart(attachment.Id, attachment.Point);
			return new ResizeHandlePart(resizePoint.Id, resizePoint.CurrentLocation);
		}

		/// <summary>
		/// Rounds the value to the nearest multiple of the step (e.g. 22 with a step of 15 gives 15, 23 gives 30).
		/// </summary>
		public static double SnapValue(double fValue, double fStep)
		{
			if (fStep <= 0)
				return fValue;
			return Math.Round(fValue / fStep) * fStep;
		}

		/// <summary>
		/// Turns the point about the fixed point to the nearest multiple of 45 degrees, keeping its distance.
		/// </summary>
		public static Point ConstrainTo45Degrees(Point pt, Point ptFixed)
		{
			Vector vect = pt - ptFixed;
			if (vect.Length == 0)
				return pt;
			double fAngle = SnapValue(Math.Atan2(vect.Y, vect.X), Math.PI / 4);
			return new Point(
				Math.Round(ptFixed.X + vect.Length * Math.Cos(fAngle), HitTestUtility.MaxPrecision),
				Math.Round(ptFixed.Y + vect.Length * Math.Sin(fAngle), HitTestUtility.MaxPrecision));
		}

		/// <summary>
		/// The upper stroke of an arrow head whose tip is at the point and which points along the angle (radians).
		/// </summary>
		public static LinePart CreateTopArrowLine(Point ptTip, double fAngle)
		{
			return CreateArrowLine(ptTip, fAngle - c_fArrowHalfAngle);
		}

		/// <summary>
		/// The lower stroke of an arrow head whose tip is at the point and which points along the angle (radians).
		/// </summary>
		public static LinePart CreateBottomArrowLine(Point ptTip, double fAngle)
		{
			return CreateArrowLine(ptTip, fAngle + c_fArrowHalfAngle);
		}

		static LinePart CreateArrowLine(Point ptTip, double fAngle)
		{
			Point ptBack = new Point(
				Math.Round(ptTip.X - ArrowEndCapLength * Math.Cos(fAngle), HitTestUtility.MaxPrecision),
				Math.Round(ptTip.Y - ArrowEndCapLength * Math.Sin(fAngle), HitTestUtility.MaxPrecision));
			return new LinePart(PartPurpose.Content | PartPurpose.NotAttachable, ptBack, ptTip);
		}

		const double c_fArrowHalfAngle = Math.PI / 6;
	}
}
