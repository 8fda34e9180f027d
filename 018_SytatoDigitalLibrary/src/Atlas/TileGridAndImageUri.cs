/*
 * Immutable holder pairing one map tile id with its hot spot grid and image uri, as produced per
 * tile by AtlasServiceClient.GetTileGridAndImageUris; the constructor stores its arguments without
 * checks.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Invariant;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Atlas
{
	public sealed class TileGridAndImageUri
	{
		private readonly MapTileIdentifier m_mapTileIdentifier;
		private readonly Uri m_imageUri;
		private readonly MapHotSpotGrid m_hotSpotGrid;

		public TileGridAndImageUri(MapHotSpotGrid hotSpotGrid, Uri imageUri, MapTileIdentifier mapTileIdentifier)
		{
			m_hotSpotGrid = hotSpotGrid;
			m_imageUri = imageUri;
			m_mapTileIdentifier = mapTileIdentifier;
		}

		public MapTileIdentifier MapTileIdentifier
		{
			get { return m_mapTileIdentifier; }
		}

		public MapHotSpotGrid MapHotSpotGrid
		{
			get { return m_hotSpotGrid; }
		}

		public Uri ImageUri
		{
			get { return m_imageUri; }
		}

	}
}
