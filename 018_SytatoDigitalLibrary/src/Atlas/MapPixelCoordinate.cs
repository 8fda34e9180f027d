using System;
using System.Diagnostics;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// A pixel position on the whole map at one zoom level (see MapCoordinateUtility).
	/// </summary>
	[DebuggerDisplay("X={X}, Y={Y}")]
	public sealed class MapPixelCoordinate : IEquatable<MapPixelCoordinate>
	{
		#region constructor

		public MapPixelCoordinate(Int32 x, Int32 y)
		{
			m_x = x;
			m_y = y;
		}

		#endregion

		#region public properties

		public Int32 X
		{
			get { return m_x; }
		}

		public Int32 Y
		{
			get { return m_y; }
		}

		#endregion

		#region public methods

		public bool Equals(MapPixelCoordinate other)
		{
			return other != null && m_x == other.m_x && m_y == other.m_y;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as MapPixelCoordinate);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_x, m_y);
		}

		public MapPixelCoordinate Clone()
		{
			return new MapPixelCoordinate(m_x, m_y);
		}

		#endregion

		#region private fields

		private readonly Int32 m_x;
		private readonly Int32 m_y;

		#endregion
	}
}
