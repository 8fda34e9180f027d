using System;
using System.Drawing;
using System.Drawing.Imaging;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	/*
	 * This is a utility class for converting a map "hot spot grid" to a png image.
	 */
	internal static class HotSpotImageUtility
	{
		#region constants

		/// <summary>
		/// Translucent black is painted wherever no hot spot is found, and over the whole image
		/// when the grid is empty.
		/// </summary>
		private static readonly Color s_nonHotSpotColor = Color.FromArgb(0x20, 0x00, 0x00, 0x00);

		#region match os x m_colors (glyphs.xcassets/Common/Colors)

		/// <summary>
		/// The palette is indexed by the numeric key modulo its length, so keys ten apart share a
		/// colour.
		/// </summary>
		private static readonly Color[] s_gridColors =
		{
			Color.FromArgb(220, 255, 0, 0),
			Color.FromArgb(220, 0, 255, 0),
			Color.FromArgb(220, 255, 255, 0),
			Color.FromArgb(220, 255, 128, 0),
			Color.FromArgb(220, 50, 230, 190),
			Color.FromArgb(220, 0, 255, 255),
			Color.FromArgb(220, 0, 100, 255),
			Color.FromArgb(220, 255, 0, 255),
			Color.FromArgb(220, 255, 128, 128),
			Color.FromArgb(220, 255, 255, 255)
		};

		#endregion

		/// <summary>
		/// The output image is always square with this side length, whatever the grid size.
		/// </summary>
		private const int c_hotSpotDimension = 256;

		#endregion

		#region public methods

		// note: colors are ARGB
		public static byte[] GenerateHotSpotImage(MapHotSpotGrid grid)
		{
			// Renders the grid as a square bitmap and returns it encoded as bytes by
			// ImageConverter. Returns null if any row's length differs from the row count.
			var bitmap = new Bitmap(c_hotSpotDimension, c_hotSpotDimension);
			var gridSize = grid.Grid.Count;

			// An empty grid still yields a full-size image, so callers always get an image unless
			// a row is malformed.
			if (gridSize == 0)
			{
				// we have no hotspot grid... return an empty bitmap
				for (var cellX = 0; cellX < c_hotSpotDimension; cellX++)
				{
					for (var cellY = 0; cellY < c_hotSpotDimension; cellY++)
					{
						bitmap.SetPixel(cellX, cellY, s_nonHotSpotColor);
					}
				}

				var empty = new ImageConverter();
				return (byte[])empty.ConvertTo(bitmap, typeof(byte[]));
			}

			// calculate how many pixels we need in the output image for each cell of the hotspot grid
			var pixelsPerGridCell = c_hotSpotDimension/gridSize;

			// for each cell in the hotspot grid, fill in its region of the output image with a color based on the distinct png color it defines for the associated feature key
			for (var gridY = 0; gridY < gridSize; gridY++)
			{
				var rowEncoding = grid.Grid[gridY];
				// The grid must be square, since pixelsPerGridCell is derived from the row count
				// alone.
				if (rowEncoding.Length != gridSize) return null; // the hotspot grid is defective

				for (var gridX = 0; gridX < gridSize; gridX++)
				{
					string keyId;
					// A factor of 1 makes the grid indices themselves the lookup offsets.
					// Int32.Parse throws if a key is not numeric. For example, key "13" uses
					// palette index 3.
					var outputColor = grid.TryGetHotSpotKey(gridX, gridY, 1, out keyId) ? s_gridColors[Int32.Parse(keyId)%s_gridColors.Length] : s_nonHotSpotColor;

					// calculate the pixel coordinates of where we'll fill this hotspot grid cell's color in the output image
					var pixelStartX = gridX*pixelsPerGridCell;
					// With 64 rows there are 256/64 = 4 pixels per cell, so cell (2,1) fills
					// pixels x 8..11 and y 4..7.
					var pixelStartY = gridY*pixelsPerGridCell;
					for (int pixelX = pixelStartX; pixelX < pixelStartX + pixelsPerGridCell; pixelX++)
					{
						for (var pixelY = pixelStartY; pixelY < pixelStartY + pixelsPerGridCell; pixelY++)
						{
							bitmap.SetPixel(pixelX, pixelY, outputColor);
						}
					}
				}
			}

			var imageConverter = new ImageConverter();
			return (byte[])imageConverter.ConvertTo(bitmap, typeof(byte[]));
		}

		#endregion
	}
}
