using System.Threading;
using System.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// A point of a shape where the shape attaches to its parent (or another shape attaches to it), in the
	/// shape's coordinates. Ids are unique in the process (and kept by snapshots).
	/// </summary>
	public sealed class AttachmentPoint
	{
		public AttachmentPoint()
		{
			Id = DiagramPointId.Next();
		}

		public AttachmentPoint(int nId)
		{
			Id = nId;
		}

		public AttachmentPoint(AttachmentPointSnapshot snapshot)
		{
			Id = snapshot.Id;
			Point = snapshot.Point;
		}

		public int Id { get; }

		public Point Point { get; private set; }

		public void SetPoint(Point pt)
		{
			Point = pt;
		}

		public AttachmentPointSnapshot CreateSnapshot()
		{
			return new AttachmentPointSnapshot { Id = Id, Point = Point };
		}
	}

	/// <summary>
	/// A point of a shape the user drags to resize it, in the shape's coordinates.
	/// </summary>
	public sealed class ResizePoint
	{
		public ResizePoint(Point pt)
		{
			Id = DiagramPointId.Next();
			CurrentLocation = pt;
		}

		public ResizePoint(ResizePointSnapshot snapshot)
		{
			Id = snapshot.Id;
			CurrentLocation = snapshot.Point;
		}

		public int Id { get; }

		public Point CurrentLocation { get; private set; }

		/// <summary>
		/// Moves the point and returns how far it moved.
		/// </summary>
		public Vector MoveTo(Point pt)
		{
			Vector vect = pt - CurrentLocation;
			CurrentLocation = pt;
			return vect;
		}

		public Vector Move(Vector vect)
		{
			return MoveTo(CurrentLocation + vect);
		}

		public ResizePointSnapshot CreateSnapshot()
		{
			return new ResizePointSnapshot { Id = Id, Point = CurrentLocation };
		}
	}

	/// <summary>
	/// Hands out the ids of attachment and resize points (above the fixed ids shapes use for their own handles).
	/// </summary>
	internal static class DiagramPointId
	{
		public static int Next()
		{
			return Interlocked.Increment(ref s_nLast);
		}

		static int s_nLast = 1000;
	}
}
