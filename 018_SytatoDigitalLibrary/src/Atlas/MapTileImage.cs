/*
 * Pairs one map tile's identifier with its image bytes; the constructor rejects null for either,
 * and both are then exposed read-only.
 */
using System;
using System.Diagnostics;
using System.Drawing;

namespace Sytato.DigitalLibrary.Atlas
{
	[DebuggerDisplay(@"Id={TileIdentifier.MapIdentifier.Id}, Version={TileIdentifier.MapIdentifier.Version}, Style={TileIdentifier.Style}, Coord=[{TileIdentifier.Coordinate.X}, {TileIdentifier.Coordinate.Y}], Z={TileIdentifier.ZoomLevel}")]
	public sealed class MapTileImage
	{
		#region constructor

		public MapTileImage(MapTileIdentifier id, Byte[] image)
		{
			if (id == null)
			{
				throw new ArgumentNullException(@"id");
			}

			if(image==null)
			{
				throw new ArgumentNullException(@"image");
			}

			m_mapTileId = id;
			// The array is stored as given, not copied, so the caller and Image share the same
			// bytes.
			m_image = image;
		}

		#endregion

		#region public properties
		
		public MapTileIdentifier TileIdentifier
		{
			get { return m_mapTileId; }
		}

		public Byte[] Image
		{
			get { return m_image; }
		}

		#endregion

		#region private fields

		private readonly MapTileIdentifier m_mapTileId;
		private readonly Byte[] m_image;

		#endregion
	}
}
