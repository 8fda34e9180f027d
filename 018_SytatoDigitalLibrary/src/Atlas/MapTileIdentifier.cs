using System;
using System.Diagnostics;
using Lorvinix.AtlasServices;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// Names one tile of a map: the map, its style, the tile's coordinate and zoom level, and whether the tile is the
	/// hot-spot grid rather than the image.
	/// </summary>
	[DebuggerDisplay("{MapIdentifier.Id} {StyleKind} [{Coordinate.X}, {Coordinate.Y}] zoom {ZoomLevel} hotspot {IsHotSpotTile}")]
	public sealed class MapTileIdentifier : IEquatable<MapTileIdentifier>
	{
		#region constructor

		public MapTileIdentifier(MapIdentifier mapIdentifier, String styleKind, MapTileCoordinate coordinate, Int32 zoomLevel)
			: this(mapIdentifier, styleKind, coordinate, zoomLevel, false)
		{
		}

		public MapTileIdentifier(MapIdentifier mapIdentifier, String styleKind, MapTileCoordinate coordinate, Int32 zoomLevel, Boolean isHotSpotTile)
		{
			m_mapIdentifier = mapIdentifier;
			m_styleKind = styleKind;
			m_coordinate = coordinate;
			m_zoomLevel = zoomLevel;
			m_isHotSpotTile = isHotSpotTile;
		}

		#endregion

		#region public properties

		public MapIdentifier MapIdentifier
		{
			get { return m_mapIdentifier; }
		}

		public String StyleKind
		{
			get { return m_styleKind; }
		}

		public MapTileCoordinate Coordinate
		{
			get { return m_coordinate; }
		}

		public Int32 ZoomLevel
		{
			get { return m_zoomLevel; }
		}

		public Boolean IsHotSpotTile
		{
			get { return m_isHotSpotTile; }
		}

		#endregion

		#region public methods

		public bool Equals(MapTileIdentifier other)
		{
			return other != null && Equals(m_mapIdentifier, other.m_mapIdentifier) && m_styleKind == other.m_styleKind &&
				Equals(m_coordinate, other.m_coordinate) && m_zoomLevel == other.m_zoomLevel && m_isHotSpotTile == other.m_isHotSpotTile;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as MapTileIdentifier);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_mapIdentifier == null ? 0 : m_mapIdentifier.GetHashCode(), m_styleKind == null ? 0 : m_styleKind.GetHashCode(),
				m_coordinate == null ? 0 : m_coordinate.GetHashCode(), m_zoomLevel, m_isHotSpotTile ? 1 : 0);
		}

		#endregion

		#region private fields

		private readonly MapIdentifier m_mapIdentifier;
		private readonly String m_styleKind;
		private readonly MapTileCoordinate m_coordinate;
		private readonly Int32 m_zoomLevel;
		private readonly Boolean m_isHotSpotTile;

		#endregion
	}
}
