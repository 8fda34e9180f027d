/*
 * Keeps a local SQLite cache of atlas maps. AddMap writes each map's metadata, feature key maps
 * and search references together, and tiles, hot-spot grids, legends, legend images and thumbnails
 * are stored later only for a map already present at the same Id and Version. Every public call
 * runs through the nested ConnectorExecutor, which opens a fresh connector per call. If the
 * executor sees a DbException reporting a full disk, it wipes the bulky tables, vacuums and runs
 * the call once more. Tile reads record an access time, and ShrinkCacheToLimit uses those times to
 * delete the oldest tiles until the file drops to about 90 percent of its byte limit.
 */
using Lorvinix.AtlasServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Invariant;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Newtonsoft.Json.Linq;

namespace Sytato.DigitalLibrary.Atlas.Services
{
	/// <summary>
	/// One instance owns one ConnectorExecutor over the AtlasCache.db file, and Dispose releases
	/// it.
	/// </summary>
	internal sealed class AtlasCache : IDisposable
	{
		/// <summary>
		/// Construction does real database work: it builds the connector provider with schema
		/// callbacks and reads or stores the size limit, so database failures surface from the
		/// constructor.
		/// </summary>
		public AtlasCache(IConnectorProviderFactory connectorProviderFactory)
		{
			InitializeLocalFileDatabase(connectorProviderFactory);
		}
		
		/// <summary>
		/// Does nothing unless the tile's map is cached with the exact same Id and Version, so
		/// AddMap must come first. An existing tile with the same key is left untouched, including
		/// its image and LastAccessed, so the first stored image wins.
		/// </summary>
		public void AddImage(MapTileImage mapTileImage)
		{
			if (mapTileImage == null)
				throw new ArgumentNullException("mapTileImage");

			m_connectorExecutor.ExecuteNonQueryWithCleanup(openConnector =>
				{
					using (openConnector.BeginTransaction())
					{
						if (MapExistsInCache(openConnector, mapTileImage.TileIdentifier.MapIdentifier))
						{
							// Counting first keeps a repeated add of the same tile from running
							// into the Tiles primary key (MapId, StyleKind, X, Y, Zoom).
							long tileCount = openConnector.ExecuteScalar<long>(
								@"select count() from Tiles where MapId = @MapId and X = @X and Y = @Y and Zoom = @Zoom and StyleKind = @StyleKind;",
								"MapId", mapTileImage.TileIdentifier.MapIdentifier.Id,
								"X", mapTileImage.TileIdentifier.Coordinate.X,
								"Y", mapTileImage.TileIdentifier.Coordinate.Y,
								"Zoom", mapTileImage.TileIdentifier.ZoomLevel,
								"StyleKind", mapTileImage.TileIdentifier.StyleKind);

							// Zero rows means insert; exactly one means the tile is already cached
							// and nothing changes.
							if (tileCount == 0)
							{
								// LastAccessed starts at the insert time in UTC ticks, which is
								// the value ShrinkCacheToLimit orders by, so a freshly added tile
								// is among the last to be evicted.
								openConnector.ExecuteNonQuery(@"
								insert into 
									Tiles (MapId, X, Y, Zoom, StyleKind, LastAccessed, Image) 
								values 
									(@MapId, @X, @Y, @Zoom, @StyleKind, @LastAccessed, @Image)",
									"MapId", mapTileImage.TileIdentifier.MapIdentifier.Id,
									"X", mapTileImage.TileIdentifier.Coordinate.X,
									"Y", mapTileImage.TileIdentifier.Coordinate.Y,
									"Zoom", mapTileImage.TileIdentifier.ZoomLevel,
									"StyleKind", mapTileImage.TileIdentifier.StyleKind,
									"LastAccessed", DateTime.UtcNow.Ticks,
									"Image", mapTileImage.Image);
							}
							else if (tileCount > 1)
								throw new InvalidDataException("Duplicate tile images in DB");
						}

						// Committed even when the map is absent and nothing was written.
						openConnector.CommitTransaction();
					}
				});
		}

		/// <summary>
		/// Same rules as AddImage: it needs the map at the same version and keeps the first grid
		/// stored for a key. Only the Grid part is written as compressed JSON, and
		/// TryGetHotSpotGrid reads it back as a MapHotSpotGrid.
		/// </summary>
		public void AddHotSpotGrid(MapTileHotSpotGrid mapTileHotSpotGrid)
		{
			if (mapTileHotSpotGrid == null)
				throw new ArgumentNullException("mapTileHotSpotGrid");

			m_connectorExecutor.ExecuteNonQueryWithCleanup(openConnector =>
				{
					using (openConnector.BeginTransaction())
					{
						if (MapExistsInCache(openConnector, mapTileHotSpotGrid.TileIdentifier.MapIdentifier))
						{
							long gridCount = openConnector.ExecuteScalar<long>(
								@"select count() from Grids where MapId = @MapId and StyleKind = @StyleKind and X = @X and Y = @Y and Zoom = @Zoom;",
								"MapId", mapTileHotSpotGrid.TileIdentifier.MapIdentifier.Id,
								"StyleKind", mapTileHotSpotGrid.TileIdentifier.StyleKind,
								"X", mapTileHotSpotGrid.TileIdentifier.Coordinate.X,
								"Y", mapTileHotSpotGrid.TileIdentifier.Coordinate.Y,
								"Zoom", mapTileHotSpotGrid.TileIdentifier.ZoomLevel);

							if (gridCount == 0)
							{
								openConnector.ExecuteNonQuery(@"
								insert into 
									Grids (MapId, StyleKind, X, Y, Zoom, Grid) 
								values 
									(@MapId, @StyleKind, @X, @Y, @Zoom, @Grid)",
									"MapId", mapTileHotSpotGrid.TileIdentifier.MapIdentifier.Id,
									"StyleKind", mapTileHotSpotGrid.TileIdentifier.StyleKind,
									"X", mapTileHotSpotGrid.TileIdentifier.Coordinate.X,
									"Y", mapTileHotSpotGrid.TileIdentifier.Coordinate.Y,
									"Zoom", mapTileHotSpotGrid.TileIdentifier.ZoomLevel,
									"Grid", mapTileHotSpotGrid.Grid.ToCompressedJson());
							}
							else if (gridCount > 1)
								throw new InvalidDataException("Duplicate grids in DB");
						}

						openConnector.CommitTransaction();
					}
				});
		}

		/// <summary>
		/// Legends are keyed by map and StyleKind only. The rich text is written as XML and
		/// compressed, the reverse of what TryGetLegend does when reading.
		/// </summary>
		public void AddLegend(MapLegend legend)
		{
			if (legend == null)
				throw new ArgumentNullException("legend");

			m_connectorExecutor.ExecuteNonQueryWithCleanup(openConnector =>
				{
					using (openConnector.BeginTransaction())
					{
						if (MapExistsInCache(openConnector, legend.MapIdentifier))
						{
							long legendCount = openConnector.ExecuteScalar<long>(
								@"select count() from Legends where MapId = @MapId and StyleKind = @StyleKind;",
								"MapId", legend.MapIdentifier.Id,
								"StyleKind", legend.StyleKind);

							if (legendCount == 0)
							{
								openConnector.ExecuteNonQuery(@"
								insert into 
									Legends (MapId, StyleKind, Legend)
								values 
									(@MapId, @StyleKind, @Legend)",
									"MapId", legend.MapIdentifier.Id,
									"StyleKind", legend.StyleKind,
									"Legend", DigitalLibraryRichText.Serializer.WriteRichTextToXml(legend.RichText).Compress());
							}
							else if (legendCount > 1)
								throw new InvalidDataException("Duplicate legends in DB");
						}

						openConnector.CommitTransaction();
					}
				});
		}

		/// <summary>
		/// One image per map, StyleKind and Key; an existing image for that key is kept rather than
		/// replaced.
		/// </summary>
		public void AddLegendImage(MapLegendImage legendImage)
		{
			if (legendImage == null)
				throw new ArgumentNullException("legendImage");

			m_connectorExecutor.ExecuteNonQueryWithCleanup(openConnector =>
				{
					using (openConnector.BeginTransaction())
					{
						if (MapExistsInCache(openConnector, legendImage.MapIdentifier))
						{
							long legendImageCount = openConnector.ExecuteScalar<long>(
								@"select count() from LegendImages where MapId = @MapId and StyleKind = @StyleKind and Key = @Key;",
								"MapId", legendImage.MapIdentifier.Id,
								"StyleKind", legendImage.StyleKind,
								"Key", legendImage.Key);

							if (legendImageCount == 0)
							{
								openConnector.ExecuteNonQuery(@"
								insert into 
									LegendImages (MapId, StyleKind, Key, Image)
								values 
									(@MapId, @StyleKind, @Key, @Image)",
									"MapId", legendImage.MapIdentifier.Id,
									"StyleKind", legendImage.StyleKind,
									"Key", legendImage.Key,
									"Image", legendImage.Image);
							}
							else if (legendImageCount > 1)
								throw new InvalidDataException("Duplicate legend images in DB");
						}

						openConnector.CommitTransaction();
					}
				});
		}

		/// <summary>
		/// Unlike the other adders, this one replaces: insert or replace keeps at most one
		/// thumbnail per MapId, and the newest call wins. The thumbnail array itself is not
		/// checked.
		/// </summary>
		public void AddMapThumbnail(MapIdentifier mapIdentifier, byte[] thumbnail)
		{
			if (mapIdentifier == null)
				throw new ArgumentNullException("mapIdentifier");

			m_connectorExecutor.ExecuteNonQueryWithCleanup(openConnector =>
				{
					using (openConnector.BeginTransaction())
					{
						if (MapExistsInCache(openConnector, mapIdentifier))
						{
							openConnector.ExecuteNonQuery(@"
							insert or replace into
								Thumbnails (MapId, Thumbnail)
							values
								(@MapId, @Thumbnail)",
								"MapId", mapIdentifier.Id,
								"Thumbnail", thumbnail);
						}

						openConnector.CommitTransaction();
					}
				});
		}

		/// <summary>
		/// Writes the map metadata, each feature key map and the search references in one
		/// transaction. Re-adding the same Id and Version does nothing. A stored map with the same
		/// Id but another Version makes it throw, so that map has to be removed with DeleteMap
		/// first. An empty featureKeyMaps throws ArgumentNullException just as null does.
		/// </summary>
		public void AddMap(AtlasMapInfo mapInfo, ReadOnlyCollection<MapFeatureKeyMap> featureKeyMaps)
		{
			if (mapInfo == null)
				throw new ArgumentNullException("mapInfo");
			if (featureKeyMaps.IsNullOrEmpty())
				throw new ArgumentNullException("featureKeyMaps");

			m_connectorExecutor.ExecuteNonQueryWithCleanup(openConnector =>
				{
					using (openConnector.BeginTransaction())
					{
						if (MapExistsInCache(openConnector, mapInfo.MapIdentifier))
						{
							// the version is the same, so do nothing
							return;
						}

						// Reaching this point means no row matches both Id and Version, so any row
						// found for this Id carries another version.
						long count = openConnector.ExecuteScalar<long>("select count() from Maps where MapId = @MapId",
							"MapId", mapInfo.MapIdentifier.Id);
						if (count != 0)
							throw new ArgumentException("Map with different version already exists", "mapInfo");

						// Version is stored in its own column beside the compressed metadata,
						// which lets MapExistsInCache and GetMapIdentifiers read it without
						// decoding JSON.
						openConnector.ExecuteNonQuery("insert or replace into Maps (MapId, Version, Metadata) values (@MapId, @Version, @Metadata);",
							"MapId", mapInfo.MapIdentifier.Id,
							"Version", mapInfo.MapIdentifier.Version,
							"Metadata", mapInfo.ToCompressedJson());

						// Each row uses the key map's own MapIdentifier.Id. Two entries with the
						// same StyleKind break the KeyMaps primary key, and the DbException is
						// thrown before CommitTransaction is reached.
						foreach (MapFeatureKeyMap featureKeyMap in featureKeyMaps)
						{
							openConnector.ExecuteNonQuery(@"
						insert into
							KeyMaps (MapId, StyleKind, KeyMap)
						values
							(@MapId, @StyleKind, @KeyMap);",
								"MapId", featureKeyMap.MapIdentifier.Id,
								"StyleKind", featureKeyMap.StyleKind,
								"KeyMap", featureKeyMap.ToCompressedJson());
						}

						// Search references are written inside the same transaction, so a map
						// becomes searchable only when all its parts commit.
						AddSearchReferencesForMap(openConnector, mapInfo.MapIdentifier, mapInfo.SearchReferences);

						openConnector.CommitTransaction();
					}
				});
		}
		/// <summary>
		/// A hit also refreshes the tile's LastAccessed in the same transaction, which keeps often
		/// viewed tiles away from ShrinkCacheToLimit's oldest-first deletion. A miss returns false
		/// with a null image.
		/// </summary>
		public bool TryGetImage(MapTileIdentifier mapTileId, out byte[] tileImage)
		{
			if (mapTileId == null)
				throw new ArgumentNullException("mapTileId");

			tileImage = m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					byte[] image = null;
					using (openConnector.BeginTransaction())
					{
						using (var reader = openConnector.ExecuteReader(
							@"select Image from Tiles where MapId = @MapId and X = @X and Y = @Y and Zoom = @Zoom and StyleKind = @StyleKind limit 1",
							"MapId", mapTileId.MapIdentifier.Id,
							"X", mapTileId.Coordinate.X,
							"Y", mapTileId.Coordinate.Y,
							"Zoom", mapTileId.ZoomLevel,
							"StyleKind", mapTileId.StyleKind))
						{
							// The update runs while the reader is still open on the same
							// connector, and the image is read after it.
							if (reader.Read())
							{
								openConnector.ExecuteNonQuery(@"update Tiles set LastAccessed=@LastAccessed where MapId = @MapId and X = @X and Y = @Y and Zoom = @Zoom and StyleKind = @StyleKind",
									"LastAccessed", DateTime.UtcNow.Ticks,
									"MapId", mapTileId.MapIdentifier.Id,
									"X", mapTileId.Coordinate.X,
									"Y", mapTileId.Coordinate.Y,
									"Zoom", mapTileId.ZoomLevel,
									"StyleKind", mapTileId.StyleKind);

								image = reader.GetValue<byte[]>(0);
							}
							// Committed on hits and misses alike; on a miss the transaction holds
							// no writes.
							openConnector.CommitTransaction();
						}
					}
					return image;
				});

			return tileImage != null;
		}

		/// <summary>
		/// Read-only: unlike TryGetImage, it opens no transaction and leaves access times alone.
		/// </summary>
		public bool TryGetHotSpotGrid(MapTileIdentifier mapTileId, out MapHotSpotGrid hotSpotGrid)
		{
			if (mapTileId == null)
				throw new ArgumentNullException("mapTileId");

			hotSpotGrid = m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					using (var reader = openConnector.ExecuteReader(
						@"select Grid from Grids where MapId = @MapId and StyleKind = @StyleKind and X = @X and Y = @Y and Zoom = @Zoom limit 1",
						"MapId", mapTileId.MapIdentifier.Id,
						"X", mapTileId.Coordinate.X,
						"Y", mapTileId.Coordinate.Y,
						"Zoom", mapTileId.ZoomLevel,
						"StyleKind", mapTileId.StyleKind))
					{
						if (reader.Read())
							return reader.GetValue<byte[]>(0).FromCompressedJson<MapHotSpotGrid>();
					}

					return null;
				});

			return hotSpotGrid != null;
		}

		/// <summary>
		/// Returns the key map that AddMap stored for one style. A map with no entry for that
		/// StyleKind yields false even when the map itself is cached.
		/// </summary>
		public bool TryGetFeatureKeyMap(MapIdentifier mapIdentifier, string styleKind, out MapFeatureKeyMap featureKeyMap)
		{
			if (mapIdentifier == null)
				throw new ArgumentNullException("mapIdentifier");

			if (styleKind == null)
				throw new ArgumentNullException("styleKind");

			featureKeyMap = m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					using (var reader = openConnector.ExecuteReader(
						@"select KeyMap from KeyMaps where MapId = @MapId and StyleKind = @StyleKind;",
						"MapId", mapIdentifier.Id,
						"StyleKind", styleKind))
					{
						if (reader.Read())
							return reader.GetValue<byte[]>(0).FromCompressedJson<MapFeatureKeyMap>();
					}

					return null;
				});

			return featureKeyMap != null;
		}

		/// <summary>
		/// The stored blob is decompressed to XML and parsed back to rich text. The MapLegend is
		/// rebuilt from the caller's identifier and styleKind, not from stored values.
		/// </summary>
		public bool TryGetLegend(MapIdentifier mapIdentifier, string styleKind, out MapLegend legend)
		{
			if (mapIdentifier == null)
				throw new ArgumentNullException("mapIdentifier");

			if (styleKind == null)
				throw new ArgumentNullException("styleKind");

			legend = m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					using (var reader = openConnector.ExecuteReader(
						@"select Legend from Legends where MapId = @MapId and StyleKind = @StyleKind;",
						"MapId", mapIdentifier.Id,
						"StyleKind", styleKind))
					{
						if (reader.Read())
						{
							string xml = reader.GetValue<byte[]>(0).Decompress();
							return new MapLegend(mapIdentifier, styleKind, DigitalLibraryRichText.Serializer.ReadRichTextFromXml(xml));
						}
						return null;
					}
				});

			return legend != null;
		}

		/// <summary>
		/// All three key parts are required and matched exactly.
		/// </summary>
		public bool TryGetLegendImage(MapIdentifier mapIdentifier, string styleKind, string key, out byte[] legendImage)
		{
			if (mapIdentifier == null)
				throw new ArgumentNullException("mapIdentifier");

			if (styleKind == null)
				throw new ArgumentNullException("styleKind");

			if (key == null)
				throw new ArgumentNullException("key");

			legendImage = m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					using (var reader = openConnector.ExecuteReader(
						@"select Image from LegendImages where MapId = @MapId and StyleKind = @StyleKind and Key = @Key;",
						"MapId", mapIdentifier.Id,
						"StyleKind", styleKind,
						"Key", key))
					{
						if (reader.Read())
							return reader.GetValue<byte[]>(0);
					}
					return null;
				});

			return legendImage != null;
		}

		public bool TryGetMapThumbnail(MapIdentifier mapIdentifier, out byte[] thumbnail)
		{
			if (mapIdentifier == null)
				throw new ArgumentNullException("mapIdentifier");

			// Success follows whether a row exists rather than whether the returned array is
			// non-null, since the Thumbnail column is declared nullable.
			bool validThumbnail = false;
			thumbnail = m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					using (var reader = openConnector.ExecuteReader(
						@"select Thumbnail from Thumbnails where MapId = @MapId;",
						"MapId", mapIdentifier.Id))
					{
						if (reader.Read())
						{
							validThumbnail = true;
							return reader.GetValue<byte[]>(0);
						}
					}
					return null;
				});
			return validThumbnail;
		}

		/// <summary>
		/// Looks up by Id alone, whatever the stored version, and returns null when the map is
		/// absent instead of throwing.
		/// </summary>
		public AtlasMapInfo GetMapInfo(string mapId)
		{
			if (mapId == null)
				throw new ArgumentNullException("mapId");

			return m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					using (var reader = openConnector.ExecuteReader(
						@"select Metadata from Maps where MapId = @MapId",
						"MapId", mapId))
					{
						if (reader.Read())
							return reader.GetValue<byte[]>(0).FromCompressedJson<AtlasMapInfo>();
					}
					return null;
				});
		}

		/// <summary>
		/// Returns each cached map's Id and Version in the order SQLite yields them; an empty cache
		/// gives an empty collection.
		/// </summary>
		public ReadOnlyCollection<MapIdentifier> GetMapIdentifiers()
		{
			return m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					var results = new List<MapIdentifier>();
					using (var reader = openConnector.ExecuteReader("select MapId, Version from Maps"))
					{
						while (reader.Read())
							results.Add(new MapIdentifier(reader.GetString(0), reader.GetString(1)));
					}
					return results;
				}).AsReadOnly();
		}

		/// <summary>
		/// Decodes every map's metadata blob, so the cost grows with the number of cached maps.
		/// </summary>
		public ReadOnlyCollection<AtlasMapInfo> GetMapInfos()
		{
			return m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					var results = new List<AtlasMapInfo>();
					using (var reader = openConnector.ExecuteReader("select Metadata from Maps"))
					{
						while (reader.Read())
							results.Add(reader.GetValue<byte[]>(0).FromCompressedJson<AtlasMapInfo>());
					}
					return results;
				}).AsReadOnly();
		}

		/// <summary>
		/// Only the Maps row is deleted here; the child tables declare on delete cascade on MapId
		/// for their rows. An unknown mapId deletes nothing and does not throw.
		/// </summary>
		public void DeleteMap(string mapId)
		{
			if (mapId == null)
				throw new ArgumentNullException("mapId");

			m_connectorExecutor.ExecuteNonQueryWithCleanup(connector =>
				{
					connector.ExecuteNonQuery("delete from Maps where MapId = @MapId ",
						"MapId", mapId);
				});
		}

		/// <summary>
		/// Finds maps whose stored search ranges overlap the reference and orders them with
		/// AtlasMapInfoSearchResultComparer over pairs of metadata and priority.
		/// </summary>
		public ReadOnlyCollection<AtlasMapInfo> SearchForMapInfos(DataTypeReference reference)
		{
			if (reference == null)
				throw new ArgumentNullException("reference");

			return m_connectorExecutor.ExecuteQueryWithCleanup(openConnector =>
				{
					var unorderedResults = new List<Tuple<AtlasMapInfo, int>>();

					// If the reference is a Bible reference, try to convert it to the common Bible data type; if that fails,
					// keep the original reference.
					if (reference is BibleReference)
					{
						// When the conversion yields several references, only the first is used.
						var convertedReference = DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, reference).FirstOrDefault();
						if (convertedReference != null)
							reference = convertedReference;
					}

					// This is an overlap test on half-open ranges. A stored range [s, e) matches
					// the query [qs, qe) when s < qe and e > qs.
					using (var reader = openConnector.ExecuteReader(
						@"
select
	Maps.Metadata,
	SearchReferences.Priority as Priority
from SearchReferences
join Maps
	on Maps.MapId = SearchReferences.MapId
where
	DataType = @DataType and
	StartSortKey < @PastEndSortKey and
	PastEndSortKey > @StartSortKey
",
						"DataType", reference.DataType.Name,
						"StartSortKey", reference.GetStartSortKey(),
						"PastEndSortKey", reference.GetPastEndSortKey()))
					{
						// For example, with a stored range [10, 20) and a query [20, 30), 10 < 30
						// holds but 20 > 20 fails, so ranges that only touch do not match.
						// Priority is read as a 64-bit integer and narrowed to int.
						while (reader.Read())
							unorderedResults.Add(new Tuple<AtlasMapInfo, int>(reader.GetValue<byte[]>(0).FromCompressedJson<AtlasMapInfo>(), (int)reader.GetValue<long>(1)));
					}

					// Sorting comes before DistinctBy, so a map matched by several references
					// keeps only its first row in sorted order.
					return unorderedResults
						.OrderBy(x => x, new AtlasMapInfoSearchResultComparer())
						.DistinctBy(x => x.Item1.MapIdentifier)
						.Select(x => x.Item1)
						.ToReadOnlyCollection();
				});
		}

		/// <summary>
		/// Nothing happens while the file is at or under the limit. Past it, the target drops to 90
		/// percent of the limit. With 4096-byte pages, 140,000 pages and the default
		/// 524,288,000-byte limit, the size is 573,440,000 bytes and the target 471,859,200 bytes.
		/// That gives pagesToRemove = 101,580,800 / 4096 = 24,800.
		/// </summary>
		public void ShrinkCacheToLimit(CancellationToken cancellationToken)
		{
			// We have to copy the value because we don't want the limit to be changed while we are checking it
			long cacheLimit = m_databaseMaxSizeBytes;
			m_connectorExecutor.ExecuteNonQueryWithCleanup(connector =>
				{
					long pageSize = connector.ExecuteScalar<long>("pragma page_size");
					// page_count covers every page in the file, free ones included, so space
					// already freed but not yet vacuumed still counts toward the size.
					long usedPageCount = connector.ExecuteScalar<long>("pragma page_count");
					long databaseSize = usedPageCount * pageSize;

					if (databaseSize > cacheLimit)
					{
						cacheLimit = (long)((double)m_databaseMaxSizeBytes * 0.9); // keep the size below 90%
						// Integer division rounds down. Only tiles are evicted; grids, legends and
						// map rows stay.
						long pagesToRemove = (databaseSize - cacheLimit) / pageSize;
						using (connector.BeginTransaction())
						{
							// Deletes the 200 least recently accessed tiles per pass until SQLite
							// reports enough free pages, no tiles remain, or cancellation is requested. Every pass
							// runs inside one transaction, so nothing is released until the
							// commit, and a cancelled run still commits whatever was deleted so
							// far.
							while (!cancellationToken.IsCancellationRequested && connector.ExecuteScalar<long>("pragma freelist_count") < pagesToRemove && connector.ExecuteScalar<long>("select count() from Tiles") != 0)
							{
								// Deletes by timestamp, so every row whose LastAccessed equals one
								// of the 200 oldest values goes, which can be more than 200 rows
								// when tiles share a tick. Freed pages land on the freelist the
								// loop counts, and this method never truncates the file.
								connector.ExecuteNonQuery(
									"delete from Tiles where LastAccessed in (select LastAccessed from Tiles order by LastAccessed asc limit @Limit)",
									"Limit", c_maxDeletesPerBatch);
							}
							connector.CommitTransaction();
						}
					}
				});
		}

		/// <summary>
		/// Releases the executor, which in turn releases the connector provider.
		/// </summary>
		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_connectorExecutor);
		}

		/// <summary>
		/// Removes every map row and the whole PropertyBag, then writes the schema version back.
		/// The stored size limit is not rewritten, so the next construction stores the default
		/// again; the in-memory limit keeps its value until then.
		/// </summary>
		internal void ClearCache()
		{
			m_connectorExecutor.ExecuteNonQueryWithCleanup(openConnector =>
				{
					using (openConnector.BeginTransaction())
					{
						openConnector.ExecuteNonQuery("delete from Maps; delete from PropertyBag");
						SetProperty(openConnector, c_schemaVersionPropertyName, c_currentSchemaVersion.ToString(CultureInfo.InvariantCulture));
						openConnector.CommitTransaction();
					}
				});
		}

		/// <summary>
		/// True only for exactly one row matching both Id and Version; every adder uses it as its
		/// gate.
		/// </summary>
		private static bool MapExistsInCache(IConnector openConnector, MapIdentifier mapIdentifier)
		{
			long mapCount = openConnector.ExecuteScalar<long>(
			"select count() from Maps where MapId = @MapId and Version = @Version;",
				"MapId", mapIdentifier.Id,
				"Version", mapIdentifier.Version);

			return mapCount == 1;
		}

		/// <summary>
		/// InitializeLocalFileDatabase treats a null result as a missing property.
		/// </summary>
		private static string GetProperty(IConnector openConnector, string propertyKey)
		{
			if (propertyKey == null)
				throw new ArgumentNullException("propertyKey");
			if (openConnector == null)
				throw new ArgumentNullException("openConnector");

			return openConnector.ExecuteScalar<string>(
				"select Value from PropertyBag where Key = @Key;",
				"Key", propertyKey);
		}

		/// <summary>
		/// Upserts through the PropertyBag primary key, so setting a key twice keeps only the last
		/// value.
		/// </summary>
		private static void SetProperty(IConnector openConnector, string propertyKey, string propertyValue)
		{
			if (propertyKey == null)
				throw new ArgumentNullException("propertyKey");
			if (propertyValue == null)
				throw new ArgumentNullException("propertyValue");

			openConnector.ExecuteNonQuery(
				"insert or replace into PropertyBag (Key, Value) values (@Key, @Value);",
				"Key", propertyKey, "Value", propertyValue);
		}

		/// <summary>
		/// Builds the connector provider with schema callbacks, wraps it in the executor with the
		/// disk-full handler, and then loads the size limit. The executor has to exist before the
		/// last step because the limit is read through it.
		/// </summary>
		private void InitializeLocalFileDatabase(IConnectorProviderFactory connectorProviderFactory)
		{
			const string createSqlTables = @"
			pragma auto_vacuum = 2;

			create table Maps (
				MapId text primary key not null,
				Version text not null,
				Metadata blob not null
			);

			create table Thumbnails (
				MapId text not null,
				Thumbnail blob,
				primary key (MapId),
				foreign key(MapId) references Maps(MapId) on delete cascade
			);

			create table Tiles (
				MapId text not null,
				StyleKind text not null,
				X integer not null,
				Y integer not null,
				Zoom integer not null,
				LastAccessed integer not null,
				Image blob not null,
				primary key (MapId, StyleKind, X, Y, Zoom),
				foreign key(MapId) references Maps(MapId) on delete cascade
			);

			create table Grids (
				MapId text not null,
				StyleKind text not null,
				X integer not null,
				Y integer not null,
				Zoom integer not null,
				Grid blob not null,
				primary key (MapId, StyleKind, X, Y, Zoom),
				foreign key(MapId) references Maps(MapId) on delete cascade
			);

			create table KeyMaps (
				MapId text not null,
				StyleKind text not null,
				KeyMap blob not null,
				primary key (MapId, StyleKind),
				foreign key(MapId) references Maps(MapId) on delete cascade
			);

			create table Legends (
				MapId text not null,
				StyleKind text not null,
				Legend blob not null,
				primary key (MapId, StyleKind),
				foreign key(MapId) references Maps(MapId) on delete cascade
			);

			create table LegendImages (
				MapId text not null,
				StyleKind text not null,
				Key text not null,
				Image blob not null,
				primary key (MapId, StyleKind, Key),
				foreign key(MapId) references Maps(MapId) on delete cascade
			);

			create table SearchReferences (
				MapId text not null,
				DataType text not null,
				Reference blob not null,
				StartSortKey blob not null,
				PastEndSortKey blob not null,
				Priority integer not null,
				foreign key(MapId) references Maps(MapId) on delete cascade
			);

			create table PropertyBag (
				Key text primary key not null,
				Value text not null
			);

			create index SearchReferences_DataTypeStartSortKeyPastEndSortKey on SearchReferences(DataType, StartSortKey, PastEndSortKey);
";

			// Child tables are dropped before Maps, the table they reference.
			const string dropSqlTables = @"
			drop table if exists Tiles;
			drop table if exists Grids;
			drop table if exists KeyMaps;
			drop table if exists Legends;
			drop table if exists LegendImages;
			drop table if exists SearchReferences;
			drop table if exists Thumbnails;
			drop table if exists Maps;
			drop table if exists PropertyBag;";

			const string databaseName = "AtlasCache.db";
			// ClearCache writes c_schemaVersionPropertyName and c_currentSchemaVersion, so these
			// local values and those class constants have to agree for a cleared cache to carry
			// the same version record.
			const string schemaVersionPropertyName = "SchemaVersionSetting";
			const string databaseMaxSizePropertyName = "MaximumSizeBytes";
			const int currentSchemaVersion = 14;
			IConnectorProvider connectorProvider = connectorProviderFactory.GetProviderForPath(databaseName,
				SQLiteUtility.CreateDefaultConnection,
				conn => LocalFileDatabaseUtility.UpgradeDatabase(conn, currentSchemaVersion, c => int.Parse(c.ExecuteScalar<string>("select Value from PropertyBag where Key = @Key;", "Key", schemaVersionPropertyName)),
					(c, version) =>
						{
							// This callback drops every table and recreates the schema, discarding
							// all cached data rather than migrating it.
							using (c.BeginTransaction())
							{
								Log.Debug("Upgrading MapService DB");
								conn.ExecuteNonQuery(dropSqlTables);
								conn.ExecuteNonQuery(createSqlTables);
								SetProperty(conn, schemaVersionPropertyName, InvariantConvert.ToInvariantString(currentSchemaVersion));
								conn.CommitTransaction();
							}
							// ShrinkEntireCache runs after the commit because it opens its own
							// transaction and ends with a VACUUM, which SQLite does not allow
							// inside an open transaction.
							ShrinkEntireCache(conn);
							return true;
						}),
				conn =>
					{
						// Creates the schema without dropping anything first and records the
						// version in the same transaction.
						using (conn.BeginTransaction())
						{
							Log.Debug("Creating MapService DB");
							conn.ExecuteNonQuery(createSqlTables);
							SetProperty(conn, schemaVersionPropertyName, InvariantConvert.ToInvariantString(currentSchemaVersion));
							conn.CommitTransaction();
						}
					},
				SQLiteUtility.IsDatabaseCorrupt);

			m_connectorExecutor = new ConnectorExecutor(connectorProvider,
				(openConnector, exception) =>
					{
						// Extended result codes keep the primary code in the low byte, so masking
						// with 0xFF turns a value such as 0x10A into 10, IoErr, before the switch.
						var errorCode = (SQLiteErrorCode)(exception.ErrorCode & (int)SQLiteErrorCode.NonExtendedMask);
						switch (errorCode)
						{
							// Only a full disk is handled: tile, grid and legend data are wiped
							// and the failed call is run once more. Any other code returns false,
							// and the original exception is rethrown.
							case SQLiteErrorCode.Full:
								ShrinkEntireCache(openConnector);
								return true;
						}
						return false;
					});

			m_connectorExecutor.ExecuteNonQueryWithCleanup(connector =>
				{
					string databaseMaxSizeBytesAsString = GetProperty(connector, databaseMaxSizePropertyName);
					// A missing or unparsable stored value is replaced by the default, which is
					// written back so later runs read it. TryParse has already set the field to 0
					// on failure, so the assignment below is required.
					if (databaseMaxSizeBytesAsString == null || !long.TryParse(databaseMaxSizeBytesAsString, out m_databaseMaxSizeBytes))
					{
						SetProperty(connector, databaseMaxSizePropertyName, InvariantConvert.ToInvariantString(c_defaultDatabaseMaxSizeBytes));
						m_databaseMaxSizeBytes = c_defaultDatabaseMaxSizeBytes;
					}
				});
		}
		/// <summary>
		/// A null sequence adds nothing. Each reference is stored as serialized bytes plus its
		/// start and past-end sort keys, the columns that SearchForMapInfos compares and the index
		/// covers.
		/// </summary>
		private static void AddSearchReferencesForMap(IConnector openConnector, MapIdentifier map, IEnumerable<AtlasSearchReference> searchReferences)
		{
			if (openConnector == null)
				throw new ArgumentNullException("openConnector");

			if (map == null)
				throw new ArgumentNullException("map");

			if (searchReferences != null)
			{
				foreach (AtlasSearchReference searchReference in searchReferences)
				{
					openConnector.ExecuteNonQuery(
						@"
						insert into SearchReferences 
							(MapId, DataType, Reference, StartSortKey, PastEndSortKey, Priority)
						values
							(@MapId, @DataType, @Reference, @StartSortKey, @PastEndSortKey, @Priority)",
						"MapId", map.Id,
						"DataType", searchReference.Reference.DataType.Name,
						"Reference", searchReference.Reference.SaveToBytes(),
						"StartSortKey", searchReference.Reference.GetStartSortKey(),
						"PastEndSortKey", searchReference.Reference.GetPastEndSortKey(),
						"Priority", searchReference.Priority);
				}
			}
		}
		
		/// <summary>
		/// Empties the tile, grid, legend and legend image tables but keeps maps, key maps, search
		/// references and thumbnails. Maps therefore stay listed and searchable while tile and
		/// legend lookups miss until that data is added again.
		/// </summary>
		private static void ShrinkEntireCache(IConnector connector)
		{
			using (connector.BeginTransaction())
			{
				connector.ExecuteNonQuery(@"
delete from Tiles;
delete from Grids;
delete from Legends;
delete from LegendImages;

pragma incremental_vacuum;
");
				connector.CommitTransaction();
			}
			// The full vacuum rebuilds the file and returns the freed space to the file system.
			connector.ExecuteNonQuery(@"vacuum;");
		}

		/// <summary>
		/// Created in InitializeLocalFileDatabase; every database call goes through it.
		/// </summary>
		private ConnectorExecutor m_connectorExecutor;
		/// <summary>
		/// Byte limit for ShrinkCacheToLimit, loaded from PropertyBag at construction.
		/// </summary>
		private long m_databaseMaxSizeBytes;
		private static readonly Logger Log = LogManager.GetLogger("AtlasCache");
		/// <summary>
		/// Primary SQLite result codes, used to classify the DbException in the disk-full handler.
		/// </summary>
		private enum SQLiteErrorCode
		{
			/// <summary>
			/// Unknown error code
			/// </summary>
			Unknown = -1,
			/// <summary>
			/// Successful result
			/// </summary>
			Ok = 0,
			/// <summary>
			/// SQL error or missing database
			/// </summary>
			Error = 1,
			/// <summary>
			/// Internal logic error in SQLite
			/// </summary>
			Internal = 2,
			/// <summary>
			/// Access permission denied
			/// </summary>
			Perm = 3,
			/// <summary>
			/// Callback routine requested an abort
			/// </summary>
			Abort = 4,
			/// <summary>
			/// The database file is locked
			/// </summary>
			Busy = 5,
			/// <summary>
			/// A table in the database is locked
			/// </summary>
			Locked = 6,
			/// <summary>
			/// A malloc() failed
			/// </summary>
			NoMem = 7,
			/// <summary>
			/// Attempt to write a readonly database
			/// </summary>
			ReadOnly = 8,
			/// <summary>
			/// Operation terminated by sqlite3_interrupt()
			/// </summary>
			Interrupt = 9,
			/// <summary>
			/// Some kind of disk I/O error occurred
			/// </summary>
			IoErr = 10,
			/// <summary>
			/// The database disk image is malformed
			/// </summary>
			Corrupt = 11,
			/// <summary>
			/// (Not Used) Table or record not found
			/// </summary>
			NotFound = 12,
			/// <summary>
			/// Insertion failed because database is full
			/// </summary>
			Full = 13,
			/// <summary>
			/// Unable to open the database file
			/// </summary>
			CantOpen = 14,
			/// <summary>
			/// Database lock protocol error
			/// </summary>
			Protocol = 15,
			/// <summary>
			/// (Internal Only) Database table is empty
			/// </summary>
			Empty = 16,
			/// <summary>
			/// The database schema changed
			/// </summary>
			Schema = 17,
			/// <summary>
			/// Too much data for one row of a table
			/// </summary>
			TooBig = 18,
			/// <summary>
			/// Abort due to constraint violation
			/// </summary>
			Constraint = 19,
			/// <summary>
			/// Data type mismatch
			/// </summary>
			Mismatch = 20,
			/// <summary>
			/// Library used incorrectly
			/// </summary>
			Misuse = 21,
			/// <summary>
			/// OS features not supported on host
			/// </summary>
			NoLfs = 22,
			/// <summary>
			/// Authorization denied
			/// </summary>
			Auth = 23,
			/// <summary>
			/// Auxiliary database format error
			/// </summary>
			Format = 24,
			/// <summary>
			/// 2nd parameter to sqlite3_bind out of range
			/// </summary>
			Range = 25,
			/// <summary>
			/// File opened that is not a database file
			/// </summary>
			NotADb = 26,
			/// <summary>
			/// Notifications from sqlite3_log()
			/// </summary>
			Notice = 27,
			/// <summary>
			/// Warnings from sqlite3_log()
			/// </summary>
			Warning = 28,
			/// <summary>
			/// sqlite3_step() has another row ready
			/// </summary>
			Row = 100,
			/// <summary>
			/// sqlite3_step() has finished executing 
			/// </summary>
			Done = 101,
			/// <summary>
			/// Not a result code: the mask for the low byte that holds the primary code.
			/// </summary>
			NonExtendedMask = 0xFF,
		}

		/// <summary>
		/// 1024 * 1024 * 500 = 524,288,000 bytes, used when PropertyBag holds no valid limit.
		/// </summary>
		private const long c_defaultDatabaseMaxSizeBytes = (1024 * 1024) // bytes * KB
			* 500; // * number of MB

		private const string c_schemaVersionPropertyName = "SchemaVersionSetting";
		private const int c_currentSchemaVersion = 14;
		/// <summary>
		/// Number of distinct oldest LastAccessed values taken per deletion pass in
		/// ShrinkCacheToLimit.
		/// </summary>
		private const int c_maxDeletesPerBatch = 200;
		/// <summary>
		/// Runs each action on its own newly created and opened connector and disposes both
		/// afterwards. On a DbException it opens another connector for the handler. If the handler
		/// returns true, it runs the whole action once more on a third connector, and an exception
		/// from that retry propagates.
		/// </summary>
		private sealed class ConnectorExecutor : IDisposable
		{
			/// <summary>
			/// Receives an open connector and the exception; true means the cause was dealt with
			/// and a retry should follow.
			/// </summary>
			private readonly Func<IConnector, DbException, bool> m_handleException;
			private IConnectorProvider m_connectorProvider;

			public ConnectorExecutor(IConnectorProvider connectorProvider, Func<IConnector, DbException, bool> handleException)
			{
				if (connectorProvider == null)
					throw new ArgumentNullException("connectorProvider");
				if (handleException == null)
					throw new ArgumentNullException("handleException");

				m_connectorProvider = connectorProvider;
				m_handleException = handleException;
			}

			public void ExecuteNonQueryWithCleanup(Action<IConnector> nonQuery)
			{
				try
				{
					using (var connector = m_connectorProvider.CreateConnector())
					{
						using (connector.OpenConnection())
							nonQuery(connector);
					}
				}
				catch (DbException ex)
				{
					using (var connector = m_connectorProvider.CreateConnector())
					{
						using (connector.OpenConnection())
						{
							// throw rethrows the original exception with its stack trace intact.
							if (!m_handleException(connector, ex))
								throw;
						}
					}
					// The retried action starts from scratch, so anything it committed before
					// failing is not undone and it may run twice.
					using (var connector = m_connectorProvider.CreateConnector())
					{
						using (connector.OpenConnection())
							nonQuery(connector);
					}
				}
			}

			/// <summary>
			/// Same retry rule as ExecuteNonQueryWithCleanup, returning the result of whichever
			/// attempt succeeds.
			/// </summary>
			public T ExecuteQueryWithCleanup<T>(Func<IConnector, T> query)
			{
				try
				{
					using (var connector = m_connectorProvider.CreateConnector())
					{
						using (connector.OpenConnection())
							return query(connector);
					}
				}
				catch (DbException ex)
				{
					using (var connector = m_connectorProvider.CreateConnector())
					{
						using (connector.OpenConnection())
						{
							if (!m_handleException(connector, ex))
								throw;
						}
					}
					using (var connector = m_connectorProvider.CreateConnector())
					{
						using (connector.OpenConnection())
							return query(connector);
					}
				}
			}

			/// <summary>
			/// Releases the connector provider.
			/// </summary>
			public void Dispose()
			{
				DisposableUtility.Dispose(ref m_connectorProvider);
			}
		}
	}
}
