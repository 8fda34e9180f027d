/*
 * Tests the view-model layer: tiled frame layouts and their boundaries, the panel source's layout
 * transactions, the tile geometry calculator, the zoom model, application URI mapping and graph
 * data points. Each layout operation returns a new layout, so every result is assigned or
 * described again. Describe flattens a layout to "column,row,columnSpan,rowSpan:panelCount" per
 * tile. The zoom test needs a dispatcher on the current thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Xunit;

namespace Sytato.Utility.ViewModels.Tests
{
	public class ViewModelsTests
	{
		static readonly Guid A = Guid.NewGuid(), B = Guid.NewGuid(), C = Guid.NewGuid();

		static TiledFrameLayoutSettings Settings(TiledFrameLayoutSettingsOptions options = TiledFrameLayoutSettingsOptions.None)
		{
			// A 4-column by 2-row grid; an empty layout is a single tile covering all of it.
			return new TiledFrameLayoutSettings(4, 2, 1, 1, options);
		}

		static string Describe(TiledFrameLayout layout)
		{
			return string.Join(" ", layout.Tiles.Select(t => t.ColumnIndex + "," + t.RowIndex + "," + t.ColumnSpan + "," + t.RowSpan + ":" + t.PanelIds.Count));
		}

		[Fact]
		public void TiledFrameLayoutStartsEmptyAndTakesPanels()
		{
			var layout = new TiledFrameLayout(Settings());
			Assert.True(layout.IsEmpty);
			Assert.Equal("0,0,4,2:0", Describe(layout));

			// The tile is taken from the current layout each time, because an earlier layout's
			// tile is not accepted.
			layout = layout.InsertPanels(layout.Tiles[0], 0, new[] { A, B });
			layout = layout.InsertPanels(layout.Tiles[0], 1, new[] { C, A });
			Assert.False(layout.IsEmpty);
			// An id already in the tile moves instead of being duplicated.
			Assert.Equal(new[] { C, A, B }, layout.Tiles[0].PanelIds);

			// Replace swaps C for Guid.Empty in place, and RemovePanel then drops B wherever it
			// is.
			layout = layout.ReplacePanel(layout.Tiles[0], C, Guid.Empty).RemovePanel(B);
			Assert.Equal(new[] { Guid.Empty, A }, layout.Tiles[0].PanelIds);
			Assert.True(layout.RemovePanels(new[] { A, Guid.Empty }).IsEmpty);

			// The tile holds two ids, so insertion index 3 is out of range.
			Assert.Throws<ArgumentOutOfRangeException>(() => layout.InsertPanels(layout.Tiles[0], 3, new[] { B }));
			Assert.Throws<ArgumentOutOfRangeException>(() => layout.ReplacePanel(layout.Tiles[0], B, C));
			var stranger = new TiledFrameLayoutTile(new[] { A }, 0, 0, 4, 2);
			// A tile with the same position and panels but not taken from this layout is rejected.
			Assert.Throws<ArgumentOutOfRangeException>(() => layout.ReplacePanel(stranger, A, C));
		}

		[Fact]
		public void TiledFrameBoundariesMoveWithinMinimumSpansAndCentre()
		{
			var layout = new TiledFrameLayout(Settings(), new[]
			{
				new TiledFrameLayoutTile(new[] { A }, 0, 0, 2, 2),
				new TiledFrameLayoutTile(new[] { B }, 2, 0, 2, 2),
			});
			var boundary = new TiledFrameVerticalBoundary(2, 0, 2);

			// Asking for column 5 is clamped to 3, leaving the east tile one column wide.
			var moved = layout.MoveVerticalBoundary(boundary, false, 5);
			// The east tile keeps its minimum span of one column.
			Assert.Equal("0,0,3,2:1 3,0,1,2:1", Describe(moved));
			// Centring the boundary puts it at column 2, half of the 4 columns, and gives both
			// tiles width 2.
			Assert.Equal("0,0,2,2:1 2,0,2,2:1", Describe(moved.CenterBoundaries(null, new TiledFrameVerticalBoundary(3, 0, 2))));

			// A panel removed leaves a hole. A wide full-height hole is kept unless the settings close such holes;
			// then the neighbour takes its room.
			var holed = layout.RemovePanel(B);
			Assert.True(holed.HasHoles);
			// Without the option, closing holes keeps the empty full-height tile.
			Assert.Equal("0,0,2,2:1 2,0,2,2:0", Describe(holed.CloseHoles()));
			var closing = new TiledFrameLayout(Settings(TiledFrameLayoutSettingsOptions.CloseFullHeightHoles), layout.Tiles).RemovePanel(B);
			// With CloseFullHeightHoles the west tile grows over the hole to all 4 columns.
			Assert.Equal("0,0,4,2:1", Describe(closing.CloseHoles()));
			// Removing an id that isn't present still gives a layout that doesn't compare equal to
			// the original.
			Assert.NotEqual(layout, layout.RemovePanel(Guid.NewGuid()));
			Assert.Equal(layout, layout);
		}

		[Fact]
		public void PanelSourceRaisesLayoutManipulatedOnceAfterTheOutermostTransaction()
		{
			var panels = new TiledFramePanelSource();
			int raised = 0;
			panels.LayoutManipulated += (s, e) => raised++;

			// Raising outside any transaction throws.
			Assert.ThrowsAny<Exception>(() => panels.RaiseLayoutManipulated());
			using (panels.StartLayoutTransaction())
			{
				using (panels.StartLayoutTransaction())
					panels.RaiseLayoutManipulated();
				Assert.True(panels.IsInLayoutTransaction);
				Assert.Equal(0, raised);
			}
			Assert.False(panels.IsInLayoutTransaction);
			Assert.Equal(1, raised);

			// A transaction in which nothing was manipulated raises nothing.
			panels.StartLayoutTransaction().Dispose();
			Assert.Equal(1, raised);
		}

		[Fact]
		public void TiledFrameCalculatorPlacesTiles()
		{
			var layout = new TiledFrameLayout(Settings(), new[]
			{
				new TiledFrameLayoutTile(new[] { A }, 0, 0, 2, 2),
				new TiledFrameLayoutTile(new[] { B }, 2, 0, 2, 2),
			});
			var calculator = new TiledFrameCalculator(layout, new Size(990, 390), new Size(10, 10));

			// With the 10-unit second size, each cell is (990+10)/4 = 250 wide and (390+10)/2 =
			// 200 high.
			Assert.Equal(new Size(250, 200), calculator.CellSize);
			// Tile 1 starts at 2×250 = 500 and is 2×250−10 = 490 wide and 2×200−10 = 390 high.
			Assert.Equal(new Rect(500, 0, 490, 390), calculator.GetTileRectangle(layout.Tiles[1]));
			// x=495 lies in the gap before 500, the boundary at column 2.
			Assert.Equal(2, calculator.GetNearestVerticalBoundaryColumnIndex(new Point(495, 100)));
			// y=245 is nearer the row boundary at 200 than the one at 400, so row 1.
			Assert.Equal(1, calculator.GetNearestHorizontalBoundaryRowIndex(new Point(10, 245)));

			TiledFrameLayoutTile tile;
			calculator.GetTileAtPoint(new Point(600, 100), out tile);
			Assert.Same(layout.Tiles[1], tile);
			// x=995 is beyond the 990-wide area, so no tile is found there.
			calculator.GetTileAtPoint(new Point(995, 100), out tile);
			Assert.Null(tile);
		}

		[Fact]
		public void ZoomModelZoomsInOutAndFits()
		{
			Dispatcher.CurrentDispatcher.VerifyAccess();
			var model = new ZoomScrollModel();
			int zoomIns = 0, zoomOuts = 0;
			model.ZoomScrollManager.ZoomInRequested += (s, e) => zoomIns++;
			model.ZoomScrollManager.ZoomOutRequested += (s, e) => zoomOuts++;
			var changes = new List<string>();
			model.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

			// Increase and Decrease only raise the zoom requests once each and change no property;
			// Fit switches the mode, and ActualSize sets 100.
			Assert.True(model.IncreaseZoomBehavior.TryExecute());
			Assert.True(model.DecreaseZoomBehavior.TryExecute());
			model.ZoomMode = StandardZoomMode.Manual;
			model.Zoom = 150;
			Assert.True(model.FitZoomBehavior.TryExecute());
			Assert.Equal(StandardZoomMode.FitPage, model.ZoomMode);
			Assert.True(model.ActualSizeZoomBehavior.TryExecute());
			Assert.Equal(100.0, model.Zoom);
			Assert.Equal(new[] { 1, 1 }, new[] { zoomIns, zoomOuts });

			// With zoom disallowed the commands refuse and assignments are dropped.
			model.AllowZoom = false;
			Assert.False(model.IncreaseZoomBehavior.TryExecute());
			// With AllowZoom off, the assignment is dropped and raises no change event.
			model.Zoom = 50;
			Assert.Equal(100.0, model.Zoom);
			Assert.Equal(new[] { "ZoomMode", "Zoom", "ZoomMode", "Zoom", "AllowZoom" }, changes);
		}

		[Fact]
		public void ApplicationUrisAreStandardized()
		{
			Assert.Equal(System.IO.Packaging.PackUriHelper.UriSchemePack, "pack");
			Assert.Equal(new Uri("pack://application:,,,/Images/a.png"), ApplicationUriUtility.TryParseApplicationUri("appbundle:///Images/a.png"));
			Assert.Equal("pack://application:,,,/images/a.png", new Uri("appbundle:///images/a.png").ToStandardizedUriString());
			// A string that doesn't parse gives null; other schemes are returned unchanged.
			Assert.Null(ApplicationUriUtility.TryParseApplicationUri("http://[bad"));
			Assert.Equal(new Uri("http://example.org/x"), ApplicationUriUtility.TryParseApplicationUri("http://example.org/x"));
			Assert.Throws<NullReferenceException>(() => ApplicationUriUtility.TryParseApplicationUri(null));
		}

		[Fact]
		public void GraphDataPointsComputeAndOrder()
		{
			// Density is 3 / 150 = 0.02.
			Assert.Equal(0.02, new DensityData("John", 3, 150, Color32.FromArgb(255, 1, 2, 3)).Density, 10);
			// A zero second value gives a density of 0.
			Assert.Equal(0.0, new DensityData("Empty", 3, 0, new DensityDataColorIndex(1, 2)).Density);

			var points = new[] { new RingGraphDataPoint("b", null, 5, null), new RingGraphDataPoint("a", null, 2, 0xff0000) };
			// Points order by their numeric value, 2 before 5, whatever their titles.
			Assert.Equal(new[] { "a", "b" }, points.OrderBy(p => p).Select(p => p.Title));
			// Equal values compare as 0 even when title and other fields differ.
			Assert.Equal(0, points[0].CompareTo(new RingGraphDataPoint("c", "x", 5, null)));
		}
	}
}
