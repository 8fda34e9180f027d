using System;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	// See MapTileHotSpotGrid for an explanation of how this is used.
	public sealed class MapHotSpotGrid
	{
		#region constructor
		/// <summary>
		/// A grid of encoded character rows plus a key list. Each decoded character indexes into
		/// the key list. Both sequences are copied into read-only collections.
		/// </summary>
		public MapHotSpotGrid(IEnumerable<string> grid, IEnumerable<string> keys)
		{
			if (grid == null)
			{
				throw new ArgumentNullException(@"grid");
			}

			if (keys == null)
			{
				throw new ArgumentNullException(@"keys");
			}

			m_grid = grid.ToReadOnlyCollection();
			m_keys = keys.ToReadOnlyCollection();
		}
		#endregion

		#region public properties
		public IReadOnlyList<string> Grid => m_grid;

		public IReadOnlyList<string> Keys => m_keys;

		public bool IsEmptyGrid => m_grid.Count == 0;

		public int GridSize => m_grid.Count;
		#endregion

		#region public methods
		public bool TryGetHotSpotKey(Int32 pixelOffsetX, Int32 pixelOffsetY, Int32 gridToPixelFactor, out String key)
		{
			key = null;
			if (IsEmptyGrid)
			{
				return false; //grid is empty. Stop everything.
			}

			if (gridToPixelFactor < 1)
			{
				return false; //invalid factor otherwise we'll get divide by zero errors.
			}

			// Integer division maps a run of gridToPixelFactor pixels onto one grid cell.
			var rowIndex = pixelOffsetY/gridToPixelFactor;
			var gridColIndex = pixelOffsetX/gridToPixelFactor;

			if (rowIndex < 0 || rowIndex >= m_grid.Count)
			{
				return false; //out of bounds index...
			}

			var gridRow = m_grid[rowIndex];

			if (gridColIndex < 0 || gridColIndex >= gridRow.Length)
			{
				return false; //out of bounds index...
			}

			// given the distinct png color for the hotspot the user is over, we need to map this to the continguous index representing the hotspot
			var gridId = DecodeGridId(gridRow[gridColIndex]);
			// Lower ids are not range-checked against zero here.
			if (gridId >= m_keys.Count)
			{
				return false; // bad mapping with key map.
			}

			key = m_keys[gridId];
			// An empty key marks a cell with no hot spot.
			return !String.IsNullOrEmpty(key);
		}
		#endregion

		#region private methods

		/// <summary>
		/// Turns a character code into a contiguous index by skipping two codes. For example, 35
		/// becomes 34 and then 2, and 94 becomes 92 and then 60.
		/// </summary>
		private static int DecodeGridId(int id)
		{
			//According to the backend documentation, values map to a specific character set excluding some control characters. We need to convert values larger than 32 to the real grid ids.
			if (id > 92) { id--; }
			if (id > 34) { id--; }
			return id - 32;
		}

		#endregion

		#region private fields

		private readonly IReadOnlyList<string> m_grid;
		private readonly IReadOnlyList<string> m_keys;

		#endregion
	}
}
