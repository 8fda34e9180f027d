/*
 * Checks the argument rules of the Atlas tile and hot-spot types by constructing them with good
 * and bad values and comparing which exception, if any, is thrown.
 */
using System;
using System.Collections.ObjectModel;
using Lorvinix.AtlasServices;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	// 038's domain model: tiles stay within their zoom level's range; hot-spot grids hold no null rows or keys
	// and belong to at least one tile.
	public class AtlasModelTests
	{
		[Theory]
		[InlineData(2, 4, 4, null)]
		[InlineData(2, 5, 0, typeof(ArgumentException))]
		[InlineData(2, 0, -1, typeof(ArgumentOutOfRangeException))]
		[InlineData(-1, 0, 0, typeof(ArgumentOutOfRangeException))]
		public void TilesStayWithinTheirZoomLevel(int zoom, int x, int y, Type error)
		{
			// Record.Exception yields null when construction succeeds, so a null expected type
			// means the values are valid. TileIdentifier and a one-tile TileBoundsWithZoom must
			// accept and reject the same inputs; at zoom 2, x 4 passes but x 5 throws.
			Assert.Equal(error, Record.Exception(() => new TileIdentifier(zoom, x, y))?.GetType());
			Assert.Equal(error, Record.Exception(() => new TileBoundsWithZoom(zoom, x, x, y, y))?.GetType());
		}

		[Fact]
		public void HotSpotGridsHoldNoNullsAndBelongToTiles()
		{
			var grid = new HotSpotGrid(new[] { " ! " }, new[] { "", "jerusalem" });
			// The grid keeps its keys by position, so the key at index 1 is the second one passed.
			Assert.Equal("jerusalem", new HotSpotGridWithTileIdentifiers(grid, new ReadOnlyCollection<TileIdentifier>(new[] { new TileIdentifier(1, 0, 1) })).HotSpotGrid.Keys[1]);
			Assert.Throws<ArgumentException>(() => new HotSpotGrid(new[] { " ! ", null }, new string[0]));
			Assert.Throws<ArgumentException>(() => new HotSpotGridWithTileIdentifiers(grid, new ReadOnlyCollection<TileIdentifier>(new TileIdentifier[0])));
			// Bounds whose first x exceeds the second are rejected.
			Assert.Throws<ArgumentException>(() => new TileBoundsWithZoom(2, 3, 1, 0, 0));
		}
	}
}
