/*
 * Pairs one map tile's identifier with the hotspot grid for that tile. Both are required non-null
 * and fixed once constructed.
 */
using System;
using System.Diagnostics;

namespace Sytato.DigitalLibrary.Atlas
{
	[DebuggerDisplay(@"Id={TileIdentifier.MapIdentifier.Id}, Version={TileIdentifier.MapIdentifier.Version}, Style={TileIdentifier.Style}, Coord=[{TileIdentifier.Coordinate.X}, {TileIdentifier.Coordinate.Y}], Z={TileIdentifier.ZoomLevel}")]
	internal sealed class MapTileHotSpotGrid
	{
		#region constructor
		public MapTileHotSpotGrid(MapTileIdentifier id, MapHotSpotGrid grid)
		{
			if (id == null)
			{
				throw new ArgumentNullException(@"id");
			}

			if (grid == null)
			{
				throw new ArgumentNullException(@"grid");
			}

			m_mapTileId = id;
			m_grid = grid;
		}
		#endregion

		#region public properties
		/// <summary>
		/// Identifies which tile, map, style and zoom level the grid belongs to.
		/// </summary>
		public MapTileIdentifier TileIdentifier => m_mapTileId;

		public MapHotSpotGrid Grid => m_grid;
		#endregion

		#region private fields
		private readonly MapTileIdentifier m_mapTileId;
		private readonly MapHotSpotGrid m_grid;
		#endregion
	}
}
