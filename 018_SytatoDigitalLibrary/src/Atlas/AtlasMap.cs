namespace Sytato.DigitalLibrary.Atlas
{
    using System;
    using Lorvinix.AtlasServices;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;

    using Sytato.DataTypes;
    using Sytato.DataTypes.Specific;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Threading;
    using Sytato.Utility.Windows.Threading;

    public sealed class AtlasMap : IDisposable
    {
        #region Enumerations

        public enum LayerType
        {
            Story = 0,
            Base = 1,
            HotSpot = 2,
            All = 3
        };

        #endregion

        #region Fields

        private const int c_defaultPaddingTiles = 1; // add one tile padding around where we calculated we needed

        private readonly ReadOnlyCollection<string> m_supportedStyleKinds;
        private readonly Dictionary<int, TileBounds> m_storyTileBounds;
        private readonly Dictionary<int, TileBounds> m_baseTileBounds;

        private readonly AtlasManager m_atlasManager;
        private readonly AtlasMapInfo m_storyMapInfo;
        private readonly AtlasMapInfo m_baseMapInfo;

        private readonly object m_tileImageCancellationTokenSourceLock;
        private readonly object m_legendImageCancellationTokenSourceLock;
        private readonly object m_legendCancellationTokenSourceLock;

        private CancellationTokenSource m_legendCancellationTokenSource;
        private CancellationTokenSource m_legendImageCancellationTokenSource;
        private CancellationTokenSource m_tileImageCancellationTokenSource;

        private MapTileHotSpotGrid m_currentMapTileHotSpotGrid;
        private MapTileIdentifier m_currentGridRequestId;

        private AsyncWorkGroup m_asyncWorkGroup;
        private bool m_isDisposed;
        private AsyncWorkToken m_gridWorkToken;
        private ReadOnlyDictionary<string, MapFeatureKeyMap> m_keymaps;

        #endregion

        public AtlasMapInfo StoryMapInfo
        {
            get { return m_storyMapInfo; }
        }

        public AtlasMapInfo BaseMapInfo
        {
            get { return m_baseMapInfo; }
        }

        public ReadOnlyCollection<string> SupportedStyleKinds
        {
            get { return m_supportedStyleKinds; }
        }

        /// <summary>
        /// Indicates whether or not everything has been loaded and the map (and features, hotspots, etc) are ready to be used.
        /// </summary>
        public event EventHandler Loaded;

        public List<MapTileIdentifier> GetTileIdentifiers(LayerType layerType, MapPixelEnvelope envelope, int zoomLevel, string styleKind)
        {
            AtlasMapInfo mapInfo;
            Dictionary<int, TileBounds> tileBounds;

            switch (layerType)
            {
                case LayerType.Story:
                case LayerType.HotSpot:
                    // Hotspot tiles belong to the story map, so they use its info and bounds.
                    mapInfo = StoryMapInfo;
                    tileBounds = m_storyTileBounds;
                    break;
                case LayerType.Base:
                    mapInfo = BaseMapInfo;
                    tileBounds = m_baseTileBounds;
                    break;
                default:
                    throw new ArgumentException("layerType");
            }

            // A null map info (no base map) or a zoom outside the map's range gives an empty list
            // rather than an exception.
            if (mapInfo == null || zoomLevel < mapInfo.MinZoomLevel || zoomLevel > mapInfo.MaxZoomLevel)
            {
                return new List<MapTileIdentifier>();
            }
            
            var tileIds = new List<MapTileIdentifier>();
            var requestBounds = TileBounds.CalculateTileBounds(envelope, mapInfo.TileWidthHeight, c_defaultPaddingTiles);
            // The padded request can reach past the map or below zero; intersecting with the
            // precomputed per-zoom bounds keeps only tiles that exist. If the two do not overlap,
            // the minimum exceeds the maximum and the loops below add nothing. The zoom range
            // check above keeps this lookup from missing a key.
            var actualBounds = TileBounds.Intersection(requestBounds, tileBounds[zoomLevel]);

            for (int i = actualBounds.MinX; i <= actualBounds.MaxX; i++)
            {
                for (int j = actualBounds.MinY; j <= actualBounds.MaxY; j++)
                {
                    var tileCoordinate = new MapTileCoordinate(i, j);

                    // We want to avoid asking for base map tiles where there are story map tiles since
                    // story map tiles are always on top, so we will filter those out based on what tiles are
                    // known to have a story map tile when we request base map tiles.
                    if (layerType != LayerType.Base ||
                        m_storyTileBounds.TryGetValue(zoomLevel, out TileBounds storyMapTileBounds) == false ||
                        storyMapTileBounds.Contains(tileCoordinate) == false)
                    {
                        // HotSpot requests share the story map's info and bounds and differ only
                        // by this flag.
                        tileIds.Add(new MapTileIdentifier(mapInfo.MapIdentifier, styleKind, new MapTileCoordinate(i, j), zoomLevel, layerType == LayerType.HotSpot));
                    }
                }
            }

            return tileIds;
        }

        public void CancelAllImageRequests()
        {
            lock (m_tileImageCancellationTokenSourceLock)
            {
                if (m_tileImageCancellationTokenSource != null)
                {
                    m_tileImageCancellationTokenSource.Cancel();
                    // Cancelling ends every request that holds the old token. A new source
                    // replaces it so later requests are not cancelled at birth.
                    DisposableUtility.Dispose(ref m_tileImageCancellationTokenSource); // we create a brand new token source, so the old one is completely finished with once cancel is done
                }

                // create a new one, since we just killed all tha tasks that used the old on
                m_tileImageCancellationTokenSource = new CancellationTokenSource();
            }
        }

        public void CancelAllLegendImageRequests()
        {
            lock (m_legendImageCancellationTokenSourceLock)
            {
                if (m_legendImageCancellationTokenSource != null)
                {
                    m_legendImageCancellationTokenSource.Cancel();
                    DisposableUtility.Dispose(ref m_legendImageCancellationTokenSource); // we create a brand new token source, so the old one is completely finished with once cancel is done
                }

                 // create a new one, since we just killed all tha tasks that used the old on
                m_legendImageCancellationTokenSource = new CancellationTokenSource();
            }
        }

        public IObservable<MapTileImage> GetImagesAsync(LayerType layerType, ReadOnlyCollection<MapTileIdentifier> requestedMapTileIds)
        {
            if (requestedMapTileIds == null)
            {
                throw new ArgumentNullException("requestedMapTileIds");
            }

            CancellationToken cancellationToken;
            lock (m_tileImageCancellationTokenSourceLock)
            {
                // Only the token is read under the lock. A later cancel affects requests made
                // before it, never ones made after.
                cancellationToken = m_tileImageCancellationTokenSource.Token;
            }

            return m_atlasManager.GetImagesAsync(requestedMapTileIds, layerType, cancellationToken);
        }

        public IEnumerable<AsyncAction> GetLegend(string styleKind)
        {
            CancellationToken cancellationToken;
            lock (m_legendCancellationTokenSourceLock)
            {
                if (m_legendCancellationTokenSource != null)
                {
                    // Each legend request cancels the one before it, so only the latest style
                    // kind's legend is loaded.
                    m_legendCancellationTokenSource.Cancel();
                    DisposableUtility.Dispose(ref m_legendCancellationTokenSource);
                }

                // create a new one, since we just killed all tha tasks that used the old one
                m_legendCancellationTokenSource = new CancellationTokenSource();
                cancellationToken = m_legendCancellationTokenSource.Token;
            }

            MapIdentifier mapIdentifier = m_storyMapInfo.MapIdentifier;

            // The legend fetch runs on the thread pool. The token is taken before this switch,
            // while the lock is held.
            yield return AsyncActions.SwitchToThreadPool;
            MapLegend legend = m_atlasManager.GetLegend(mapIdentifier, styleKind, cancellationToken);
            yield return AsyncActions.Return(legend);
        }

        public IObservable<MapLegendImage> GetLegendImagesAsync(MapLegend legend)
        {
            if (legend == null)
            {
                throw new ArgumentNullException("legend");
            }

            CancellationToken cancellationToken;
            lock (m_legendImageCancellationTokenSourceLock)
            {
                cancellationToken = m_legendImageCancellationTokenSource.Token;
            }

            return m_atlasManager.GetLegendImagesAsync(StoryMapInfo.MapIdentifier, legend.StyleKind, MapLegend.GetLegendImageKeys(legend.RichText), cancellationToken);
        }

        /// <summary>
        /// If result is true, the map has loaded all the relevant information about what references are at the given coordinate and with the given styleKind.
        /// If result is false, this means that the map needs to grab that feature data from the server, and 'Loaded' will be fired when the request finished.  
        /// </summary>
        public bool TryGetFeature(MapPixelCoordinate queryPixelCoordinate, int zoomLevel, string styleKind, out ReadOnlyCollection<DataTypeReference> references)
        {
            if(queryPixelCoordinate == null)
            {
                throw new ArgumentNullException("queryPixelCoordinate");
            }
            if(styleKind == null)
            {
                throw new ArgumentNullException("styleKind");
            }

            references = null;

            MapFeatureKeyMap currentKeymap;

            // We don't have needed data for the current style kind
            if(!(SupportedStyleKinds.Contains(styleKind) && m_keymaps != null && m_keymaps.TryGetValue(styleKind, out currentKeymap)))
            {
                return false;
            }

            // We don't have needed data for the current zoom
            if(zoomLevel < m_storyMapInfo.MinZoomLevel || zoomLevel > m_storyMapInfo.MaxZoomLevel)
            {
                return false; // Note that we don't bother updating m_currentGridRequestId since we did not actually request anything
            }

            MapTileCoordinate currentTileCoordinate = MapCoordinateUtility.ToTileCoordinate(queryPixelCoordinate, StoryMapInfo.TileWidthHeight);
            
            // Our coordinate is outside of the displayable area for story map
            if(!m_storyTileBounds[zoomLevel].Contains(currentTileCoordinate))
            {
                return false; // Note that we don't bother updating m_currentGridRequestId since we did not actually request anything
            }

            MapTileIdentifier tileId = new MapTileIdentifier(StoryMapInfo.MapIdentifier, styleKind, currentTileCoordinate, zoomLevel);

            // If we have needed data already, try and find it. If we don't, update m_currentGridRequestId and request it.
            // Note that if we already requested the needed information and it's being worked on, we can ignore this since
            // we will be notified of success/failure asynchonously later.
            if(m_currentMapTileHotSpotGrid != null && m_currentMapTileHotSpotGrid.TileIdentifier.Equals(tileId) && m_currentMapTileHotSpotGrid.Grid.GridSize > 0)
            {
                string referenceKey;
                // Integer division: with 256-pixel tiles and a grid size of 32, each grid cell
                // covers 8 pixels. The GridSize > 0 check above keeps this from dividing by zero.
                int pixelsPerGridCell = StoryMapInfo.TileWidthHeight / m_currentMapTileHotSpotGrid.Grid.GridSize;
                // The modulo turns the absolute pixel into a position inside its tile, e.g. x =
                // 600 with 256-pixel tiles becomes 88.
                if(m_currentMapTileHotSpotGrid.Grid.TryGetHotSpotKey(queryPixelCoordinate.X % StoryMapInfo.TileWidthHeight, queryPixelCoordinate.Y % StoryMapInfo.TileWidthHeight, pixelsPerGridCell, out referenceKey) &&
                    currentKeymap.TryGetFeatureByKey(referenceKey, out references))
                {
                    return references != null;
                }
            }
            else if(!tileId.Equals(m_currentGridRequestId))
            {
                m_currentGridRequestId = tileId;
                if(!m_asyncWorkGroup.IsDisposed)
                {
                    if(m_gridWorkToken != null)
                    {
                        // Only the newest grid request is kept; an older one still running is
                        // cancelled so a stale grid cannot replace the current one.
                        m_gridWorkToken.Cancel();
                    }

                    DispatcherAsyncWorker.Start(m_asyncWorkGroup, DoGetMapTileHotSpotGridAsync(this, tileId), ref m_gridWorkToken);
                }
            }

            return false;
        }

        public ReadOnlyCollection<AtlasHotspotSearchReference> FindHotspotsMatchingText(string text, string styleKind)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            MapFeatureKeyMap map;
            if (StringUtility.IsNullOrWhiteSpace(text) == false && m_keymaps != null && m_keymaps.TryGetValue(styleKind, out map))
            {
                return map.FindHotspotsMatchingText(text);
            }
            else
            {
                return ListUtility.CreateReadOnlyCollection<AtlasHotspotSearchReference>();
            }
        }

        public AtlasHotspotSearchReference FindHotspotMatchingReference(DataTypeReference reference, string styleKind)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            MapFeatureKeyMap map;
            if (m_keymaps != null && m_keymaps.TryGetValue(styleKind, out map))
            {
                return map.FindHotspotMatchingReference(reference);
            }
            else
            {
                return null;
            }
        }

        public void Dispose()
        {
            // Set first so grid work already in flight sees the flag and does not store a result.
            m_isDisposed = true;

            lock (m_tileImageCancellationTokenSourceLock)
            {
                if (m_tileImageCancellationTokenSource != null)
                {
                    m_tileImageCancellationTokenSource.Cancel();
                    DisposableUtility.Dispose(ref m_tileImageCancellationTokenSource);
                }
            }

            lock (m_legendCancellationTokenSourceLock)
            {
                if (m_legendCancellationTokenSource != null)
                {
                    m_legendCancellationTokenSource.Cancel();
                    DisposableUtility.Dispose(ref m_legendCancellationTokenSource);
                }
            }

            lock (m_legendImageCancellationTokenSourceLock)
            {
                if (m_legendImageCancellationTokenSource != null)
                {
                    m_legendImageCancellationTokenSource.Cancel();
                    DisposableUtility.Dispose(ref m_legendImageCancellationTokenSource);
                }
            }

            // After this the work group reports itself disposed, and TryGetFeature stops starting
            // grid requests.
            DisposableUtility.Dispose(ref m_asyncWorkGroup);
        }

        internal AtlasMap(AtlasManager atlasManager, AtlasMapInfo storyMapInfo, AtlasMapInfo baseMapInfo)
        {
            if (atlasManager == null)
            {
                throw new ArgumentNullException("atlasManager");
            }
            if (storyMapInfo == null)
            {
                throw new ArgumentNullException("storyMapInfo");
            }

            m_tileImageCancellationTokenSourceLock = new object();
            m_legendCancellationTokenSourceLock = new object();
            m_legendImageCancellationTokenSourceLock = new object();

            m_atlasManager = atlasManager;
            m_storyMapInfo = storyMapInfo;
            m_baseMapInfo = baseMapInfo;

            m_asyncWorkGroup = new AsyncWorkGroup();

            m_tileImageCancellationTokenSource = new CancellationTokenSource();
            m_legendCancellationTokenSource = new CancellationTokenSource();
            m_legendImageCancellationTokenSource = new CancellationTokenSource();

            if (baseMapInfo == null)
            {
                m_supportedStyleKinds = storyMapInfo.StyleKinds;
            }
            else
            {
                // With a base map, only style kinds both maps offer are supported. If none are
                // shared, construction fails.
                m_supportedStyleKinds = storyMapInfo.StyleKinds.Intersect(baseMapInfo.StyleKinds).ToReadOnlyCollection();
            }
            if (m_supportedStyleKinds.Count == 0)
            {
                throw new InvalidOperationException("Story Map and Base Map do not have any shared styleKinds");
            }

            m_storyTileBounds = new Dictionary<int, TileBounds>();
            
            for(int zoomLevel = storyMapInfo.MinZoomLevel; zoomLevel <= storyMapInfo.MaxZoomLevel; zoomLevel++)
            {
                // For the story map, we want exact bounds
                m_storyTileBounds[zoomLevel] = TileBounds.CalculateTileBounds(StoryMapInfo.Bounds, zoomLevel, StoryMapInfo.TileWidthHeight);
            }

            if (baseMapInfo != null)
            {
                m_baseTileBounds = new Dictionary<int, TileBounds>();

                for(int zoomLevel = baseMapInfo.MinZoomLevel; zoomLevel <= baseMapInfo.MaxZoomLevel; zoomLevel++)
                {
                    m_baseTileBounds[zoomLevel] = TileBounds.CalculateTileBounds(baseMapInfo.Bounds, zoomLevel, baseMapInfo.TileWidthHeight);
                }
            }

            // Loading starts as soon as the map is built; Loaded is raised once the keymaps are in
            // place.
            DispatcherAsyncWorker.Start(m_asyncWorkGroup, DoGetFeatureKeyMapsAsync(this, storyMapInfo.MapIdentifier));
        }

        private static IEnumerable<AsyncAction> DoGetFeatureKeyMapsAsync(AtlasMap map, MapIdentifier mapIdentifier)
        {
            if(map == null)
            {
                throw new ArgumentNullException("map");
            }
            if(mapIdentifier == null)
            {
                throw new ArgumentNullException("mapIdentifier");
            }

            yield return AsyncActions.SwitchToThreadPool;

            var tempKeymaps = new Dictionary<string, MapFeatureKeyMap>();
            foreach(var styleKind in map.SupportedStyleKinds)
            {
                // Note that the server can provide a map without keymaps and just log a error in that case, so we check for null
                var keymap = map.m_atlasManager.GetFeatureKeyMap(mapIdentifier, styleKind);
                if(keymap != null)
                {
                    // Search references are built locally only when the keymap has entries but
                    // came without them, and only when both a language and a title provider are
                    // available.
                    if(!keymap.IsEmpty && keymap.HotspotSearchReferences.Count == 0)
                    {
                        // If the service has not provided HotspotSearhReferences (they exist for new versions of the service)
                        // create them client side as well.
                        var language = map.StoryMapInfo.Language;
                        if(language != null && map.m_atlasManager.BibleKnowledgebaseEntityTitleProvider != null)
                        {
                            keymap = new MapFeatureKeyMap(keymap.MapIdentifier, keymap.StyleKind, keymap.KeyMap, GetHotspotSearchReferencesFromKeymap(map.m_atlasManager.BibleKnowledgebaseEntityTitleProvider, keymap, Culture.Create(language.Value)));
                        }
                    }
                    tempKeymaps[styleKind] = keymap;
                }
            }

            yield return AsyncActions.SwitchToSyncContext;

            // The dictionary is built on the thread pool and published only after returning to the
            // sync context, so readers on that context never see a partly filled map.
            map.m_keymaps = tempKeymaps.AsReadOnly();
            map.Loaded.Raise(map);
        }

        private static IEnumerable<AsyncAction> DoGetMapTileHotSpotGridAsync(AtlasMap map, MapTileIdentifier tileId)
        {
            if(map == null)
            {
                throw new ArgumentNullException("map");
            }
            
            if(!map.m_isDisposed)
            {
                var atlasManager = map.m_atlasManager;

                yield return AsyncActions.SwitchToThreadPool;

                var currentMapTileHotSpotGrid = atlasManager.GetMapTileHotSpotGrid(tileId);

                yield return AsyncActions.SwitchToSyncContext;

                // The map may have been disposed while the grid was fetched on the thread pool;
                // the check runs again after switching back. A null grid leaves the previous one
                // in place.
                if(!map.m_isDisposed && currentMapTileHotSpotGrid != null)
                {
                    map.m_currentMapTileHotSpotGrid = currentMapTileHotSpotGrid;
                }
            }
        }

        private static ReadOnlyCollection<AtlasHotspotSearchReference> GetHotspotSearchReferencesFromKeymap(IBibleKnowledgebaseEntityTitleProvider bibleKnowledgebaseEntityTitleProvider, MapFeatureKeyMap keymap, Culture language)
        {
            if(bibleKnowledgebaseEntityTitleProvider == null)
            {
                throw new ArgumentNullException("bibleKnowledgebaseEntityTitleProvider");
            }
            if(keymap == null)
            {
                throw new ArgumentNullException("keymap");
            }

            var searchReferences = new List<AtlasHotspotSearchReference>();
            // One reference can sit under several keys, so Distinct keeps each from being searched
            // twice. Only knowledgebase references can get titles; others are skipped, as are ones
            // with no title.
            foreach(var reference in keymap.KeyMap.Values.SelectMany(x => x).Distinct().OfType<BibleKnowledgebaseReference>())
            {
                var title = bibleKnowledgebaseEntityTitleProvider.GetEntityTitle(reference, language);
                if(title != null)
                {
                    searchReferences.Add(new AtlasHotspotSearchReference(reference, title, null));
                }
            }

            return searchReferences.AsReadOnly();
        }

        internal sealed class TileBounds
        {
            #region Fields

            private readonly int m_minX, m_maxX, m_minY, m_maxY;

            #endregion

            public TileBounds(int minX, int maxX, int minY, int maxY)
            {
                m_minX = minX;
                m_maxX = maxX;
                m_minY = minY;
                m_maxY = maxY;
            }

            #region Properties

            public int MinX
            {
                get { return m_minX; }
            }

            public int MaxX
            {
                get { return m_maxX; }
            }

            public int MinY
            {
                get { return m_minY; }
            }

            public int MaxY
            {
                get { return m_maxY; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// The result can be empty, with a minimum above its maximum, when the inputs do not
            /// overlap. Callers then get no tiles.
            /// </summary>
            public static TileBounds Intersection(TileBounds bounds1, TileBounds bounds2)
            {
                if (bounds1 == null)
                {
                    throw new ArgumentNullException("bounds1");
                }
                if (bounds2 == null)
                {
                    throw new ArgumentNullException("bounds2");
                }

                return new TileBounds(
                    Math.Max(bounds1.MinX, bounds2.MinX),
                    Math.Min(bounds1.MaxX, bounds2.MaxX),
                    Math.Max(bounds1.MinY, bounds2.MinY),
                    Math.Min(bounds1.MaxY, bounds2.MaxY));
            }

            public bool Contains(MapTileCoordinate tile)
            {
                return tile.X >= MinX && tile.X <= MaxX && tile.Y >= MinY && tile.Y <= MaxY;
            }

            /// <summary>
            /// Geographic bounds are first turned into pixel bounds at the given zoom, then into
            /// tile ranges.
            /// </summary>
            public static TileBounds CalculateTileBounds(GeoEnvelope envelope, int zoomLevel, int tileWidthHeight, int padding = 0)
            {
                var pixelEnvelope = MapCoordinateUtility.ToPixelEnvelope(envelope, zoomLevel, tileWidthHeight);
                return CalculateTileBounds(pixelEnvelope, tileWidthHeight, padding);
            }

            public static TileBounds CalculateTileBounds(MapPixelEnvelope envelope, int tileWidthHeight, int padding = 0)
            {
                MapTileCoordinate topLeft = MapCoordinateUtility.ToTileCoordinate(envelope.TopLeft, tileWidthHeight);
                MapTileCoordinate bottomRight = MapCoordinateUtility.ToTileCoordinate(envelope.BottomRight, tileWidthHeight);

                // If the coordinate is directly on a tile's corner, we don't need the information from that tile (just from the tile left/above it)
                // and we return one too many tiles. Thus, we have to correct for this case (which we do by assuming that if you number at the corner
                // of a tile you want the tiles that occupy that number, not the ones after the border that pretty much intrude on that number.
                //
                // ie. for tiles of width/height 256, (0,256) is the corner of five tiles, and we assume you want (0,256) and (0,512), but not (256,256) or (256,512)-- 
                // the same vertically
                if (bottomRight.X * tileWidthHeight == envelope.BottomRight.X)
                {
                    // An envelope edge that falls exactly on a tile border would otherwise pull in
                    // the next tile. With 256-pixel tiles and a right edge at x = 512,
                    // ToTileCoordinate gives tile 2, but only tiles 0 and 1 hold pixels left of
                    // 512, so the maximum drops to 1. Y is handled the same way below.
                    bottomRight = new MapTileCoordinate(bottomRight.X - 1, bottomRight.Y);
                }
                if (bottomRight.Y * tileWidthHeight == envelope.BottomRight.Y)
                {
                    bottomRight = new MapTileCoordinate(bottomRight.X, bottomRight.Y - 1);
                }

                // Padding widens every side equally. With padding 1, bounds 2..4 become 1..5. The
                // result is not clamped, so callers intersect it with the map's own bounds before
                // use.
                return new TileBounds(topLeft.X - padding, bottomRight.X + padding, topLeft.Y - padding, bottomRight.Y + padding);
            }

            #endregion
        }
    }
}
