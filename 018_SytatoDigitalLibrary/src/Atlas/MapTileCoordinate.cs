using System;
using System.Diagnostics;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// A tile's column and row at one zoom level: the pixel position divided by the tile size.
	/// </summary>
	[DebuggerDisplay("X={X}, Y={Y}")]
	public sealed class MapTileCoordinate : IEquatable<MapTileCoordinate>
	{
		#region constructor

		public MapTileCoordinate(Int32 x, Int32 y)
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

		public bool Equals(MapTileCoordinate other)
		{
			return other != null && m_x == other.m_x && m_y == other.m_y;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as MapTileCoordinate);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_x, m_y);
		}

		#endregion

		#region private fields

		private readonly Int32 m_x;
		private readonly Int32 m_y;

		#endregion
	}
}
