/*
 * Represents a pixel rectangle given by its top-left and bottom-right corners, with an inclusive
 * containment test and a copy method. The constructor checks neither corner for null.
 */
using System.Diagnostics;

namespace Sytato.DigitalLibrary.Atlas
{
	[DebuggerDisplay("TopLeft=[{TopLeft.X}, {TopLeft.Y}], BottomRight=[{BottomRight.X}, {BottomRight.Y}]")]
	public sealed class MapPixelEnvelope
	{
		#region constructor

		public MapPixelEnvelope(MapPixelCoordinate topLeft, MapPixelCoordinate bottomRight)
		{
			m_topLeft = topLeft;
			m_bottomRight = bottomRight;
		}

		#endregion

		#region public properties
		
		public MapPixelCoordinate TopLeft
		{
			get { return m_topLeft; }
		}

		public MapPixelCoordinate BottomRight
		{
			get { return m_bottomRight; }
		}

		#endregion

		#region public methods
		
		/// <summary>
		/// Inclusive on all four edges and false for null; it expects TopLeft to hold the smaller X
		/// and Y, so an envelope with swapped corners contains nothing.
		/// </summary>
		public bool Contains(MapPixelCoordinate coordinate)
		{
			return coordinate != null && coordinate.Y >= m_topLeft.Y && coordinate.Y <= m_bottomRight.Y && coordinate.X >= m_topLeft.X && coordinate.X <= m_bottomRight.X;
		}

		public MapPixelEnvelope Clone()
		{
			// Builds a new envelope from each corner's Clone rather than reusing the corner
			// references.
			return new MapPixelEnvelope(TopLeft.Clone(), BottomRight.Clone());
		}

		#endregion

		#region private fields

		private readonly MapPixelCoordinate m_topLeft;
		private readonly MapPixelCoordinate m_bottomRight;

		#endregion
	}
}
