using Lorvinix.AtlasServices;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Reactive.Linq;

using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Threading;
using Sytato.DigitalLibrary.Atlas.Services;

using Lorvinix.AtlasServices.Client;

namespace Sytato.DigitalLibrary.Atlas
{
    public sealed class AtlasManager : DisposableService, IAtlasManager
    {
        private static readonly Logger Log = LogManager.GetLogger("AtlasManager");

        private const int c_maxThreads = 8;
        
        #region Class AtlasThreadManager
        /// <summary>
        /// A fixed pool of worker threads that take queued tasks in turn and run each one
        /// synchronously. Tile images and legend images are fetched here.
        /// </summary>
        internal sealed class AtlasThreadManager : IDisposable
        {
            private const string c_workerThreadName = "AtlasManager";
            private readonly Thread[] m_workerThreads;
            private CancellationTokenSource m_disposedCancellationTokenSource;
            private BlockingCollection<Task> m_pendingTasks;
            private bool m_bIsDisposed = false;

            /// <summary>   Constructor. </summary>
            /// <param name="maxThreads">   The maximum number of threads. </param>
            public AtlasThreadManager(int maxThreads)
            {
                if (maxThreads < 1)
                {
                    throw new ArgumentOutOfRangeException("maxThreads");
                }

                m_pendingTasks = new BlockingCollection<Task>();
                m_workerThreads = new Thread[maxThreads];

                m_disposedCancellationTokenSource = new CancellationTokenSource();

                for (int i = 0; i < maxThreads; i++)
                {
                    m_workerThreads[i] = new Thread(RunPendingTasksThread)
                    {
                        Name = c_workerThreadName,
                    };

                    m_workerThreads[i].Start();
                }
            }

            /// <summary>   Adds a task to 'task'. </summary>
            /// <param name="task"> The task. </param>
            public void AddTask(Task task)
            {
                // Throws OperationCanceledException after Dispose has cancelled the token;
                // AddThreadManagerTaskForObservable turns that into ObjectDisposedException.
                m_pendingTasks.Add(task, m_disposedCancellationTokenSource.Token);
            }

            /// <summary>   Releases all the resources used by this object. </summary>
            public void Dispose()
            {
                // The flag is set before cancelling so that workers woken by the cancellation
                // leave the loop instead of waiting again.
                m_bIsDisposed = true;

                m_disposedCancellationTokenSource.Cancel();
                foreach (Thread thread in m_workerThreads)
                {
                    // Every worker is joined before the collection and token source are disposed,
                    // so no worker uses them after they are gone.
                    thread.Join();
                }

                DisposableUtility.Dispose(ref m_pendingTasks);
                DisposableUtility.Dispose(ref m_disposedCancellationTokenSource);
            }

            /// <summary>   Executes the pending tasks thread action. </summary>
            private void RunPendingTasksThread()
            {
                while (!m_bIsDisposed)
                {
                    Task task = null;

                    try
                    {
                        // Take blocks until a task arrives or Dispose cancels the token; on
                        // cancellation task stays null and the loop then checks the disposed flag
                        // again.
                        task = m_pendingTasks.Take(m_disposedCancellationTokenSource.Token);
                    }
                    catch (OperationCanceledException)
                    {
                    }

                    // Tasks that were cancelled before they started, for example through the
                    // caller token passed to the Task constructor, are skipped; RunSynchronously
                    // would throw on them.
                    if (task != null && !(task.IsCanceled || task.IsCompleted || task.IsFaulted))
                    {
                        try
                        {
                            // Runs on this worker thread, so at most maxThreads tasks run at once.
                            // An InvalidOperationException is swallowed because the task may
                            // change state between the check above and this call.
                            task.RunSynchronously();
                            task.Dispose();
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    }
                }
            }
        }
        #endregion Class AtlasThreadManager

        #region Properties

        /// <summary>
        /// Fires when AtlasManager is starting to synchronize maps with the atlas service.
        /// </summary>
        public event EventHandler<AtlasManagerSynchronizedEventArgs> SynchronizationStarted;

        /// <summary>
        /// Fires when AtlasManager has completed synchronizing maps with the atlas service.  The synchronized event args
        /// will indicate an error if synchronization was not successful.
        /// </summary>
        public event EventHandler<AtlasManagerSynchronizedEventArgs> SynchronizationCompleted;

        /// <summary>
        /// The current synchronization status of the AtlasManager.
        /// </summary>
        public AtlasManagerSynchronizationStatus SynchronizationStatus { get; private set; }

        /// <summary>
        /// Returns the exception of the last synchronization.  This will be null if there is no synchornization
        /// exception.
        /// </summary>
        /// <remarks>
        /// This property is only valid if the SynchronizationStatus is
        /// set to FailedSynchronization.
        /// </remarks>
        public AtlasException LastSynchronizationException { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructs an AtlasManager.
        /// </summary>
        /// <param name="atlasServiceUri">
        /// The uri for the atlas service.  This is used to ensure that the versions returned
        /// by synchronization are compatible with the application.
        /// </param>
        /// <param name="dbConnectorProviderFactory">
        /// The connector provider for the database process.
        /// </param>
        /// <param name="webServiceRequestSettings">
        /// The settings to use to make web requests.
        /// </param>
        /// <param name="dataFolder">
        /// The root folder for any map data that is synchronized from the atlas service.  Specifically,
        /// maps whose styles have the need-resource-path-to-local-path-mapping parameter set to '1'.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If atlasServiceUri or dataFolder are null.
        /// </exception>
        public AtlasManager(Uri atlasServiceUri, IConnectorProviderFactory dbConnectorProviderFactory,
            WebServiceRequestSettings webServiceRequestSettings, string dataFolder, IBibleKnowledgebaseEntityTitleProvider bibleKnowledgebaseEntityTitleProvider)
            : this(dbConnectorProviderFactory,
                new AtlasServiceClient(new AtlasClient(atlasServiceUri, new JsonWebServiceClientSettings()
                {
                    JsonInputSettings = new JsonInputSettings() { IgnoresExtraProperties = true },
                    RequestSettings = webServiceRequestSettings,
                })),
                new AtlasSearchIndex(dataFolder, bibleKnowledgebaseEntityTitleProvider),
                 bibleKnowledgebaseEntityTitleProvider)
        {
            
        }

        /// <summary>
        /// Constructs an AtlasManager for use by an application with admin capabilities.
        /// </summary>
        /// <param name="atlaserviceUri">
        /// The uri for the atlas service.  This is used to ensure that the versions returned
        /// by synchronization are compatible with the application.
        /// </param>
        /// <param name="dbConnectorProviderFactory">
        /// The connector provider for the database process.
        /// </param>
        /// <param name="webServiceRequestSettings">
        /// The settings to use to make web requests.
        /// </param>
        /// <param name="dataFolder">
        /// The root folder for any map data that is synchronized from the atlas service.  Specifically,
        /// maps whose styles have the need-resource-path-to-local-path-mapping parameter set to '1'.
        /// </param>
        public AtlasManager(Uri atlaserviceUri, IConnectorProviderFactory dbConnectorProviderFactory,
            WebServiceRequestSettings webServiceRequestSettings, string atlasMapConfig, string dataFolder, IBibleKnowledgebaseEntityTitleProvider bibleKnowledgebaseEntityTitleProvider)
            : this(dbConnectorProviderFactory,
                new AtlasServiceClient(AtlasClient.CreateAdminAtlasClient(atlaserviceUri,
                new JsonWebServiceClientSettings()
                {
                    JsonInputSettings = new JsonInputSettings() { IgnoresExtraProperties = true },
                    RequestSettings = webServiceRequestSettings,
                },
                atlasMapConfig)),
                new AtlasSearchIndex(dataFolder, bibleKnowledgebaseEntityTitleProvider),
                bibleKnowledgebaseEntityTitleProvider)
        {
            
        }

        /// <summary>
        /// Constructs an AtlasManager.
        /// </summary>
        /// <param name="connectorProviderFactory">The connector provider for the database process.</param>
        /// <param name="atlasClient">The client used to connect to an atlas service.  This can either directly access
        /// an atlas service that is running in-process, or can access one over a network connection.</param>
        /// <param name="atlasSearchIndex">The object used during map searches.</param>
        public AtlasManager(IConnectorProviderFactory connectorProviderFactory, IAtlasClient atlasClient, 
            IAtlasSearchIndex atlasSearchIndex, IBibleKnowledgebaseEntityTitleProvider bibleKnowledgebaseEntityTitleProvider = null)
        {
            if (connectorProviderFactory == null)
                throw new ArgumentNullException("connectorProviderFactory");
            if (atlasClient == null)
                throw new ArgumentNullException("atlasClient");
            if (atlasSearchIndex == null)
                throw new ArgumentNullException("atlasSearchIndex");

            m_synchronizationStatusLock = new Object();
            m_workOnlineLock = new Object();
            m_isShrinkingCacheLock = new Object();
            m_indexingLock = new Object();

            m_atlasClient = atlasClient;
            m_atlasSearchIndex = atlasSearchIndex;
            m_atlasCache = new AtlasCache(connectorProviderFactory);

            m_asyncWorkGroup = new AsyncWorkGroup();
            // The worker threads are created only when the first tile or legend-image task is
            // queued, so an instance that never serves images starts no threads.
            m_lazyAtlasThreadManager = new LazyObject<AtlasThreadManager>(() => new AtlasThreadManager(c_maxThreads));
            m_webRequestsCancellationTokenSource = new CancellationTokenSource();
            m_disposedCancellationTokenSource = new CancellationTokenSource();
            // Start cancelled so that CallClientMethodWithHandling rejects every request with
            // NotOnline until GoOnline swaps in a fresh, uncancelled source.
            m_webRequestsCancellationTokenSource.Cancel();
            m_indexingCancellationTokenSource = new CancellationTokenSource();

            m_isWorkingOnline = false;

            m_bibleKnowledgebaseEntityTitleProvider = bibleKnowledgebaseEntityTitleProvider;


            SynchronizationStatus = AtlasManagerSynchronizationStatus.Offline;

            // The AtlasSearchIndex may already be valid if a maps process is already running and in the process
            // of synchronizing and indexing maps.  For example, the admin UI program creates a maps process and
            // starts to synchronize and index maps before it is necessary for the AtlasManager to be constructed.
            // Note that we check on validity here because the AtlasManager may not stay online to always keep the
            // index up-to-date.
            if (!atlasSearchIndex.IsIndexValid())
            {
                // Rebuilding is started only when the existing index is invalid, because another
                // process may already be keeping it up to date.
                AsyncWorker.Start(m_asyncWorkGroup, IndexMaps(atlasSearchIndex));
            }

            // Trims the cache once at startup, in the background.
            AsyncWorker.Start(m_asyncWorkGroup, ShrinkCacheToLimit());
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Wakes-up the AtlasManager to an online state.  In the online state it will make
        /// requests to the service to update its data.
        /// </summary>
        /// <exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        public void GoOnline()
        {
            VerifyNotDisposed();

            // Don't allow concurrent calls to GoOnline.
            lock (m_workOnlineLock)
            {
                // Only go online if we are not already working online.
                if (m_isWorkingOnline)
                {
                    return;
                }
                else
                {
                    m_isWorkingOnline = true;
                }
            }

            // Make a new cancellation token to allow for client requests.
            DisposableUtility.Dispose(ref m_webRequestsCancellationTokenSource);
            // Replacing the source is what turns web requests on: CallClientMethodWithHandling
            // checks the current source both before and after each call, so requests made before
            // this point fail with NotOnline.
            m_webRequestsCancellationTokenSource = new CancellationTokenSource();
            SynchronizeLocalCachedMapsWithService();
        }

        /// <summary>
        /// Gets an AtlasMapItem corresponding to the specified map id.
        /// </summary>
        /// <param name="mapId">The unique id by which to look-up the map item.</param>
        /// <returns>An AtlasMapItem corresponding to mapId, or null if the mapId is not found to exist.</returns>
        public AtlasMapItem GetMapItem(string mapId)
        {
            if (StringUtility.IsNullOrEmpty(mapId))
                throw new ArgumentNullException("mapId");

            VerifyNotDisposed();

            AtlasMapInfo mapInfo = GetMapInfo(mapId);
            if (mapInfo != null)
                return new AtlasMapItem(this, mapInfo);

            return null;
        }

        /// <summary>
        /// Returns a collection of MapItems for the currently downloaded maps.
        /// </summary>
        public AtlasMapItemCollection GetMapItemCollection()
        {
            VerifyNotDisposed();

            return new AtlasMapItemCollection(this, m_atlasSearchIndex, m_atlasCache.GetMapInfos());
        }

        /// <summary>
        /// Gets an AtlasMap for the specified map id.
        /// </summary>
        /// <param name="mapId">The non-null, non-empty id of a map.</param>
        /// <returns>An AtlasMap for mapId, or null if no map with mapId can be found.</returns>
        /// <exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        /// <exception cref="ArgumentNullException">If mapId is null or an empty string.</exception>
        public AtlasMap GetMap(string mapId)
        {
            VerifyNotDisposed();
            if (StringUtility.IsNullOrEmpty(mapId))
                throw new ArgumentNullException("mapId");

            AtlasMap map = null;

            AtlasMapInfo mapInfo = GetMapInfo(mapId);
            if (mapInfo != null)
            {
                AtlasMapInfo basemapMapInfo = (mapInfo.BaseMapId == null) ? null : GetMapInfo(mapInfo.BaseMapId);
                map = new AtlasMap(this, mapInfo, basemapMapInfo);
            }
            return map;
        }

        /// <summary>
        /// Gets map item thumbnail
        /// </summary>
        /// <param name="mapIdentifier">The non-null identifier of the base map item for which we want a thumbnail image.</param>
        /// <param name="callerCancellationToken">Cancellation token specified by the caller.</param>
        /// <returns>Map thumbnail, or null if an image cannot be found.</returns>
        /// <exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        /// <exception cref="ArgumentNullException">If mapIdentifier is null.</exception>
        /// <exception cref="AtlasException">The request for the map image was not successfull.</exception>
        public byte[] GetMapThumbnail(MapIdentifier mapIdentifier, CancellationToken callerCancellationToken)
        {
            byte[] image;
            bool cacheImage;
            VerifyNotDisposed();

            if (mapIdentifier == null)
                throw new ArgumentNullException("mapIdentifier");

            // A null thumbnail stored in the cache is treated as a cache hit, so the service is
            // not asked again for a thumbnail it has already said is missing.
            if (!m_atlasCache.TryGetMapThumbnail(mapIdentifier, out image))
            {
                cacheImage = false;
                try
                {
                    using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(callerCancellationToken, m_disposedCancellationTokenSource.Token))
                    {
                        image = CallClientMethodWithHandling(() =>
                            m_atlasClient.GetMapThumbnail(mapIdentifier, WorkState.FromCancellationToken(linkedTokenSource.Token)));
                    }
                    // A null result is never cached here, and CallClientMethodWithHandling turns
                    // null into BadData anyway. A cancelled request caches nothing and returns
                    // null.
                    cacheImage = image != null;
                }
                catch (OperationCanceledException)
                {
                }
                catch (AtlasException e)
                {
                    // The map exists but has no thumbnail; a null image is cached so this result
                    // is remembered.
                    if (e.Reason == AtlasExceptionReason.MapExistsItemNotFound)
                    {
                        // Remember that that we couldn't find a thumbnail for this map.
                        cacheImage = true;
                    }
                    else
                    {
                        throw;
                    }
                }

                if (cacheImage)
                {
                    m_atlasCache.AddMapThumbnail(mapIdentifier, image);
                }
            }

            return image;
        }

        /// <summary>
        /// Asynchronously retrieves any data (metadata and map data) that the atlas service
        /// has for atlases that are already cached locally.  If any new data was retrieved, will also cause the search index
        /// to be re-built.
        /// </summary>
        /// <remarks>
        /// Note that this method is a no-op if synchronization is already taking place.
        /// </remarks>
        public void SynchronizeLocalCachedMapsWithService()
        {
            VerifyNotDisposed();
            AsyncWorker.Start(m_asyncWorkGroup, DoSynchronizeMapsAsync());
        }

        protected override void Dispose(Boolean disposing)
        {
            try
            {
                if (disposing)
                {
                    m_disposedCancellationTokenSource.Cancel();
                    // Cancels any indexing run in progress before the search index it writes to is
                    // disposed.
                    m_indexingCancellationTokenSource.Cancel();

                    // The work group is disposed before the thread manager, search index and cache
                    // that its running work uses.
                    DisposableUtility.Dispose(ref m_asyncWorkGroup);

                    DisposableUtility.Dispose(ref m_lazyAtlasThreadManager);
                    DisposableUtility.Dispose(ref m_atlasSearchIndex);
                    DisposableUtility.Dispose(ref m_atlasCache);
                    DisposableUtility.Dispose(ref m_webRequestsCancellationTokenSource);
                    DisposableUtility.Dispose(ref m_indexingCancellationTokenSource);
                    DisposableUtility.Dispose(ref m_disposedCancellationTokenSource);
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        public void ClearCache()
        {
            m_atlasCache.ClearCache();
        }
        #endregion Methods

        #region Internal methods

        internal IBibleKnowledgebaseEntityTitleProvider BibleKnowledgebaseEntityTitleProvider
        {
            get { return m_bibleKnowledgebaseEntityTitleProvider; }
        }

        /// <summary>
        /// Gets the FeatureKeyMap that goes with a map (downloading it if necessary).
        /// </summary>
        /// <param name="mapIdentifier">The id of the map for which the keymap is to be retrieved.</param>
        /// <param name="styleKind">The non-null style kind of the map.</param>
        /// <returns>The FeatureKeyMap for the specified map.</returns>
        internal MapFeatureKeyMap GetFeatureKeyMap(MapIdentifier mapIdentifier, string styleKind)
        {
            VerifyNotDisposed();
            if (mapIdentifier == null)
                throw new ArgumentNullException("mapIdentifier");
            if (StringUtility.IsNullOrEmpty(styleKind))
                throw new ArgumentNullException("styleKind");

            MapFeatureKeyMap featureKeyMap;
            if (!m_atlasCache.TryGetFeatureKeyMap(mapIdentifier, styleKind, out featureKeyMap))
                return null;

            return featureKeyMap;
        }

        /// <summary>
        /// Gets the legend for the specified map version.  Get it from the AtlasCache if possible.
        /// </summary>
        /// <param name="mapIdentifier">The map identifier for which to get map legend.</param>
        /// <param name="styleKind">The non-null style kind for which to get a legend.</param>
        /// <param name="callerCancellationToken">Cancellation token specified by the caller.</param>
        /// <returns>The layer-grouped MapLegend instance, or null if one could not be retrieved</returns>
        /// <exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        /// <exception cref="ArgumentNullException">If mapIdentifier is null.</exception>
        /// <exception cref="ArgumentNullException">If styleKind is null or an empty string.</exception>
        internal MapLegend GetLegend(MapIdentifier mapIdentifier, string styleKind,
            CancellationToken callerCancellationToken)
        {
            MapLegend mapLegend;

            VerifyNotDisposed();
            if (mapIdentifier == null)
                throw new ArgumentNullException("mapIdentifier");
            if (StringUtility.IsNullOrEmpty(styleKind))
                throw new ArgumentNullException("styleKind");

            // If the request is cancelled, nothing is cached and null is returned.
            if (!m_atlasCache.TryGetLegend(mapIdentifier, styleKind, out mapLegend))
            {
                try
                {
                    using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(callerCancellationToken, m_disposedCancellationTokenSource.Token))
                    {
                        mapLegend = CallClientMethodWithHandling(() =>
                            m_atlasClient.GetLegend(mapIdentifier, styleKind, 
                            WorkState.FromCancellationToken(linkedTokenSource.Token)));
                    }

                    m_atlasCache.AddLegend(mapLegend);
                }
                catch (OperationCanceledException)
                {
                }
            }

            return mapLegend;
        }

        /// <summary>
        /// Gets an iobservable MapLegendImage from an image key.  MapLegendIamge may contain no data if
        /// the image cannot be found or if we we're operating offline.
        /// </summary>
        /// <param name="mapIdentifier">The map identifier for which to get an image.</param>
        /// <param name="styleKind">The non-null style kind for which to get an image.</param>
        /// <param name="imageKeys">The non-null collection of image keys for which to get an image.</param>
        /// <param name="callerCancellationToken">The cancellation token specified by the caller.</param>
        /// <exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        ///<exception cref="ArgumentNullException">
        /// If imageKeys is null.
        /// If styleKind is null.
        /// If map identifier is null.
        /// </exception>
        internal IObservable<MapLegendImage> GetLegendImagesAsync(MapIdentifier mapIdentifier, string styleKind,
            ReadOnlyCollection<string> imageKeys, CancellationToken callerCancellationToken)
        {
            VerifyNotDisposed();
            if (mapIdentifier == null)
                throw new ArgumentNullException("mapIdentifier");
            if (styleKind == null)
                throw new ArgumentNullException("styleKind");
            if (imageKeys == null)
                throw new ArgumentNullException("imageKeys");

            // Synchronize serializes the OnNext, OnError and OnCompleted calls that come from
            // several worker threads at the same time.
            return Observable.Synchronize(Observable.Create<MapLegendImage>(derivedObserver =>
            {
                // Assume we're done when the remaining task reaches zero.
                int remainingTasks = imageKeys.Count;
                // With no keys no task would ever decrement the counter, so the sequence is
                // completed here right away.
                if (remainingTasks == 0)
                {
                    derivedObserver.OnCompleted();
                }
                else
                {
                    foreach (string key in imageKeys)
                    {
                        // A copy for the lambda, so each queued task keeps its own key.
                        string keyReference = key;
                        AddThreadManagerTaskForObservable(derivedObserver,
                            () => DoGetLegendImage(mapIdentifier, styleKind, keyReference, callerCancellationToken),
                            () => Interlocked.Decrement(ref remainingTasks) == 0,
                            callerCancellationToken);
                    }
                }

                return () => { };
            }));
        }

        /// <summary>
        /// Gets an iobservable of tile images for the requested tiles.  The cache is also asked to shrink
        /// to its limit.
        /// </summary>
        /// <param name="mapTileIds">The non-null collection of requested tiles.</param>
        /// <param name="layerType">The layer type of the requested tiles.</param>
        /// <param name="callerCancellationToken">The cancellation token specified by the caller.</param>
        /// <exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        /// <exception cref="ArgumentNullException">If mapTileIds is null.</exception>
        internal IObservable<MapTileImage> GetImagesAsync(ReadOnlyCollection<MapTileIdentifier> mapTileIds,
            AtlasMap.LayerType layerType, CancellationToken callerCancellationToken)
        {
            VerifyNotDisposed();
            if (mapTileIds == null)
                throw new ArgumentNullException("mapTileIds");

            // Each batch of tile requests also starts a cache trim; ShrinkCacheToLimit does
            // nothing if a trim is already running.
            DispatcherAsyncWorker.Start(m_asyncWorkGroup, ShrinkCacheToLimit());

            return Observable.Synchronize(Observable.Create<MapTileImage>(observer =>
            {
                DispatcherAsyncWorker.Start(m_asyncWorkGroup,
                    ProcessTileRequests(observer, mapTileIds, layerType, callerCancellationToken));

                return () => { };
            }));
        }

        /// <summary>
        /// Gets the tile-tile grid hotspots from the cache.  Note that it is your job
        /// to figure out whether the AtlasMap has any hotspots.  If it does, the you will
        /// need to wait until the atlas has downloaded the features for the map, and then
        /// ask this manager to get those hotspot tiles.
        /// </summary>
        /// <param name="mapTileId">The MapTileIdentifier for which to get a hotspot grid.</param>
        /// <returns>The grid of tile-to-tile feature hotspot Ids for the specified map.</returns>
        internal MapTileHotSpotGrid GetMapTileHotSpotGrid(MapTileIdentifier mapTileId)
        {
            VerifyNotDisposed();

            if (mapTileId == null)
                throw new ArgumentNullException("mapTileId");

            MapHotSpotGrid hotSpotGrid;
            MapTileHotSpotGrid mapTileHotSpotGrid = null;
            if (m_atlasCache.TryGetHotSpotGrid(mapTileId, out hotSpotGrid))
            {
                mapTileHotSpotGrid = new MapTileHotSpotGrid(mapTileId, hotSpotGrid);
            }

            return mapTileHotSpotGrid;
        }

        /// <summary>
        /// Asynchronously processes requests for tiles.  This will still result in some synchronous code
        /// execution, because it will query the various tile grids that are available in the atlas cache,
        /// but it will eventually hit either the web or the disk to fetch non-cached tile images, and that
        /// is why it is run in the background.
        /// </summary>
        /// <remarks>
        /// Note also that by the time this method returns on the IObservable, we will have fetched
        /// the tile grids for all the tiles in mapTileIds.
        /// </remarks>
        /// <param name="observer">The observer on which to call OnNext as each tile is fetched.</param>
        /// <param name="mapTileIds">The requested tiles.</param>
        /// <param name="callerCancellationToken">The cancellation token specified by the caller.</param>
        private IEnumerable<AsyncAction> ProcessTileRequests(IObserver<MapTileImage> observer,
            ReadOnlyCollection<MapTileIdentifier> mapTileIds, AtlasMap.LayerType layerType,
            CancellationToken callerCancellationToken)
        {
            AtlasCache cache = m_atlasCache;
            IAtlasClient atlasClient = m_atlasClient;
            // An empty request is completed at once, before any thread switch.
            if (mapTileIds.Count == 0)
            {
                observer.OnCompleted();
                yield break;
            }

            var asyncActionWorkItem = AsyncActions.SwitchToThreadPool;
            yield return asyncActionWorkItem;

            // First go through the cache to see if the tiles we need are already cached locally.
            // For all tiles (hotspot and bitmap) that are in the cache, immmediately return them
            // to the client (via the observer).  Otherwise, store the tiles that are not in
            // the cache in uncachedTiles and continue until we've proceesed all the tiles in
            // mapTileIds.
            var uncachedTiles = new List<MapTileIdentifier>();
            foreach (MapTileIdentifier mapTileId in mapTileIds)
            {
                yield return AsyncActions.AllowCancel;

                if (callerCancellationToken.IsCancellationRequested)
                {
                    observer.OnCompleted();
                    yield break;
                }

                byte[] image;
                MapHotSpotGrid mapHotSpotGrid;
                // Hotspot tiles come from the cached grid and are drawn locally; bitmap tiles come
                // from cached image bytes.
                if (mapTileId.IsHotSpotTile && cache.TryGetHotSpotGrid(mapTileId, out mapHotSpotGrid))
                {
                    observer.OnNext(DoGetHotSpotImage(mapTileId, new MapTileHotSpotGrid(mapTileId, mapHotSpotGrid)));
                }
                else if (!mapTileId.IsHotSpotTile && cache.TryGetImage(mapTileId, out image))
                {
                    observer.OnNext(new MapTileImage(mapTileId, image));
                }
                else
                {
                    // Unable to get the tile from the local cache; add it to the list of tiles
                    // to get from the service.
                    uncachedTiles.Add(mapTileId);
                }
            }

            // If every tile was found in the cache, no service call is made and the sequence ends
            // here.
            if (callerCancellationToken.IsCancellationRequested || uncachedTiles.Count == 0)
            {
                observer.OnCompleted();
                yield break;
            }

            yield return AsyncActions.AllowCancel;

            // Now first call the service (over the web or although memory) for those imags that are still left, with
            // a call to fetch the grid/hotspot and image uri for each tile.
            ReadOnlyCollection<TileGridAndImageUri> tilesGridAndImageUris;
            try
            {
                using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(callerCancellationToken, m_disposedCancellationTokenSource.Token))
                {
                    tilesGridAndImageUris = CallClientMethodWithHandling(() =>
                        atlasClient.GetTileGridAndImageUris(uncachedTiles.AsReadOnly(), WorkState.FromCancellationToken(linkedTokenSource.Token)));
                }
            }
            catch (AtlasException ex)
            {
                observer.OnError(ex);
                yield break;
            }
            catch (ObjectDisposedException ex)
            {
                observer.OnError(ex);
                yield break;
            }
            catch (OperationCanceledException)
            {
                observer.OnCompleted();
                yield break;
            }

            // The countdown is the number of results the service returned, not the number
            // requested, since only returned tiles get tasks.
            int uncachedTileCount = tilesGridAndImageUris.Count;

            foreach (var tileGridAndImageUri in tilesGridAndImageUris)
            {
                yield return AsyncActions.AllowCancel;

                if (callerCancellationToken.IsCancellationRequested)
                {
                    observer.OnCompleted();
                    yield break;
                }

                var innerTileImageId = tileGridAndImageUri.MapTileIdentifier;
                var imageUri = tileGridAndImageUri.ImageUri;
                MapTileHotSpotGrid grid = null;
                // Hotspot grids are cached only when hotspot layers are requested; with other
                // layer types grid stays null.
                if (layerType == AtlasMap.LayerType.All || layerType == AtlasMap.LayerType.HotSpot)
                {
                    grid = new MapTileHotSpotGrid(innerTileImageId, tileGridAndImageUri.MapHotSpotGrid);
                    cache.AddHotSpotGrid(grid);
                }

                AddThreadManagerTaskForObservable(observer,
                    () => innerTileImageId.IsHotSpotTile ?
                        DoGetHotSpotImage(innerTileImageId, grid) :
                        DoGetImage(innerTileImageId, imageUri, callerCancellationToken),
                    () => Interlocked.Decrement(ref uncachedTileCount) == 0,
                    callerCancellationToken);
            }
        }

        /// <summary>
        /// Asynchronously creates an index of the search information in the atlas.
        /// </summary>
        private IEnumerable<AsyncAction> IndexMaps(IAtlasSearchIndex atlasSearchIndex)
        {
            // The map list is read before the switch to the thread pool, so the index is built
            // from the maps as they were when this run was started.
            var mapInfos = m_atlasCache.GetMapInfos();

            var asyncActionWorkItem = AsyncActions.SwitchToThreadPool;
            yield return asyncActionWorkItem;

            // Cancel any currently-running index creations and set up the cancellation token for this index creation..
            CancellationToken callerCancellationToken;
            // A newer indexing run cancels and replaces the token of the one in progress, so only
            // the latest run finishes with the latest map list.
            lock (m_indexingLock)
            {
                if (m_indexingCancellationTokenSource != null)
                {
                    m_indexingCancellationTokenSource.Cancel();
                    DisposableUtility.Dispose(ref m_indexingCancellationTokenSource);
                }

                m_indexingCancellationTokenSource = new CancellationTokenSource();
                callerCancellationToken = m_indexingCancellationTokenSource.Token;
            }
            atlasSearchIndex.IndexMaps(mapInfos, WorkState.FromCancellationToken(callerCancellationToken));
        }

        /// <summary>
        /// Gets the AtlasMapInfo for mapId.
        /// </summary>
        /// <param name="mapId">The non-null map id for which to get map info.</param>
        /// <returns>The AtlasMapInfo for mapId, or null if nothing was found.</returns>
        private AtlasMapInfo GetMapInfo(string mapId)
        {
            VerifyNotDisposed();
            if (StringUtility.IsNullOrEmpty(mapId))
                throw new ArgumentNullException("mapId");

            return m_atlasCache.GetMapInfo(mapId);
        }

        /// <summary>
        /// Gets an iobservable MapLegendImage from an image key.  MapLegendIamge may contain no data if
        /// the image cannot be found or if we're operating offline.
        /// </summary>
        /// <param name="mapIdentifier">The map identifier for which to get an image.</param>
        /// <param name="styleKind">The non-null style kind for which to get an image.</param>
        /// <param name="key">The non-null image key for which to get an image.</param>
        /// <exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        /// <exception cref="ArgumentNullException">If map identifier or key is null."</exception>
        private MapLegendImage DoGetLegendImage(MapIdentifier mapIdentifier, string styleKind,
            string key, CancellationToken callerCancellationToken)
        {
            MapLegendImage mapLegendImage;
            VerifyNotDisposed();
            if (mapIdentifier == null)
                throw new ArgumentNullException("mapIdentifier");
            if (key == null)
                throw new ArgumentNullException("key");

            byte[] cachedImage;
            if (m_atlasCache.TryGetLegendImage(mapIdentifier, styleKind, key, out cachedImage))
            {
                mapLegendImage = new MapLegendImage(mapIdentifier, styleKind, key, cachedImage);
            }
            else
            {
                byte[] image;
                using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(callerCancellationToken, m_disposedCancellationTokenSource.Token))
                {
                    image = CallClientMethodWithHandling(() =>
                        m_atlasClient.GetLegendImage(mapIdentifier, styleKind, key, WorkState.FromCancellationToken(linkedTokenSource.Token)));
                }
                mapLegendImage = new MapLegendImage(mapIdentifier, styleKind, key, image);
                m_atlasCache.AddLegendImage(mapLegendImage);
            }

            return mapLegendImage;
        }

        /// <summary>
        /// Gets a tile image for the specifed MapTileIdentifier.  This method assumes you are asking for a hotspot tile.
        /// </summary>
        /// <param name="mapTileId">Non-null MapTileIdentifier for the tile that is being fetched.</param>
        /// <param name="mapTileHotSpotGrid">The hotspot grid from which the image is generated.</param>
        /// <exception cref="InvalidOperationException">If mapTileId is not a hotspot tile.</exception>
        private MapTileImage DoGetHotSpotImage(MapTileIdentifier mapTileId, MapTileHotSpotGrid mapTileHotSpotGrid)
        {
            // Checked so that a bitmap tile is never drawn from a hotspot grid. A tile with no
            // cached grid would pass null here.
            if (!mapTileId.IsHotSpotTile)
            {
                throw new InvalidOperationException("Cannot get hotspot image for non-hotspot tile");
            }

            var hotSpotImage = HotSpotImageUtility.GenerateHotSpotImage(mapTileHotSpotGrid.Grid);
            return new MapTileImage(mapTileId, hotSpotImage);
        }

        private MapTileImage DoGetImage(MapTileIdentifier mapTileId, Uri imageUri, CancellationToken callerCancellationToken)
        {
            VerifyNotDisposed();

            if (mapTileId == null)
                throw new ArgumentNullException("mapTileId");

            byte[] image;
            using (CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(callerCancellationToken, m_disposedCancellationTokenSource.Token))
            {
                image = CallClientMethodWithHandling(() =>
                    m_atlasClient.GetImage(imageUri, WorkState.FromCancellationToken(linkedTokenSource.Token)));
            }
            var mapTileImage = new MapTileImage(mapTileId, image);
            m_atlasCache.AddImage(mapTileImage);
            return mapTileImage;
        }

        /// <summary>
        /// Asynchronously shrinks the cache to its limit.
        /// </summary>
        private IEnumerable<AsyncAction> ShrinkCacheToLimit()
        {
            var atlasCache = m_atlasCache;
            var cancellationToken = m_asyncWorkGroup.CancellationToken;

            var asyncActionWorkItem = AsyncActions.SwitchToThreadPool;
            yield return asyncActionWorkItem;

            // Only one trim runs at a time; a call that arrives while a trim is in progress
            // returns without waiting.
            lock (m_isShrinkingCacheLock)
            {
                if (m_isShrinkingCache)
                {
                    yield break;
                }
                m_isShrinkingCache = true;
            }
            // The lock is not held during the trim itself, so other callers are not blocked while
            // it runs.
            atlasCache.ShrinkCacheToLimit(cancellationToken);
            lock (m_isShrinkingCacheLock)
            {
                m_isShrinkingCache = false;
            }
        }

        /// <summary>
        /// Adds one thread manager (thread pool) task for an observable.  The thread pool task will call 
        /// the onNextFn against the specified observer.  The checkCompletionFn is called after each Next
        /// call to see if the next is complete (e.g. countdown from number of tasks until it reaches zero).
        /// </summary>
        /// <typeparam name="TOut">The type value being passed to the observer on Next calls</typeparam>
        /// <param name="observer">The observer object on which to call Next and OnComplete methods.</param>
        /// <param name="onNextFn">The function to call which will return the TOut that will be passed to the observer Next function.</param>
        /// <param name="checkCompletionFn">The function to call from the observer context to see if the observer OnComplete function should be called.</param>
        /// <param name="callerCancellationToken">A cancellation token specified by the caller.</param>
        /// <exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        private void AddThreadManagerTaskForObservable<TOut>(IObserver<TOut> observer, Func<TOut> onNextFn,
            Func<bool> checkCompletionFn, CancellationToken callerCancellationToken) where TOut : class
        {
            try
            {
                // If the caller has already cancelled, nothing is queued and the countdown is not
                // decremented, so OnCompleted is never raised for that item.
                if (!callerCancellationToken.IsCancellationRequested)
                {
                    try
                    {
                        var atlasThreadManager = m_lazyAtlasThreadManager.Value;
                        atlasThreadManager.AddTask(new Task(
                            () =>
                            {
                                try
                                {
                                    observer.OnNext(onNextFn());
                                }
                                catch (OperationCanceledException)
                                {
                                    // no-op
                                }
                                catch (AtlasException error)
                                {
                                    observer.OnError(error);
                                }
                                catch (ObjectDisposedException error)
                                {
                                    observer.OnError(error);
                                }
                                finally
                                {
                                    // The countdown runs in finally, so every task counts toward
                                    // completion whether it succeeded, failed or was cancelled.
                                    // For 3 keys, OnCompleted fires when the third task finishes,
                                    // whatever order they finish in.
                                    if (checkCompletionFn())
                                    {
                                        observer.OnCompleted();
                                    }
                                }
                            },
                            callerCancellationToken));
                    }
                    catch (ObjectDisposedException)
                    {
                        // A task that could not be queued still counts, so the countdown can still
                        // reach zero and complete the observer.
                        if (checkCompletionFn())
                        {
                            observer.OnCompleted();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Adding a task fails with a cancellation only after the thread manager has been
                // disposed, so this is reported to the caller as the manager being disposed.
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>
        /// Makes a call to a method via the client, unified translating exceptions to manager-level exceptions.  If
        /// the service returns CompleteAndMissingData, then we verify that the service has that data, or convert the
        /// result to an exception.
        /// </summary>
        ///<remarks>
        /// Note that this calls T fn() is not necessarily wrapped in a lock, so you must ensure
        /// that your T method is thread-safe with respect to the AtlasServiceClient,
        /// AtlasCache, WebServiceRequestSettings, IAtlasClient, IClientConnector and IDbWebServiceConnector.
        /// </remarks>
        ///<exception cref="AtlasException">
        /// On conversion of exceptions as documented on the client class.
        ///</exception>
        ///<exception cref="OperationCanceledException">
        /// If caller canceled.
        ///</exception>
        ///<exception cref="ObjectDisposedException">If this instance has been disposed.</exception>
        private T CallClientMethodWithHandling<T>(Func<T> fn) where T : class
        {
            // A cancelled web-requests source means the manager is offline, so the request is
            // refused before any client work is done.
            if (m_webRequestsCancellationTokenSource.IsCancellationRequested)
            {
                throw new AtlasException(AtlasExceptionReason.NotOnline);
            }

            T retData;
            try
            {
                retData = fn();
            }
            catch (OperationCanceledException)
            {
                // If the manager was disposed, the cancellation is reported as
                // ObjectDisposedException instead; otherwise it is passed on to the caller as a
                // cancellation.
                VerifyNotDisposed();
                throw;
            }
            catch (WebException e)
            {
                if (e.Status == WebExceptionStatus.Timeout)
                {
                    throw new AtlasException(AtlasExceptionReason.WebRequestTimeout, null, e);
                }
                // Only timeouts are turned into AtlasException; every other WebException status
                // goes up unchanged.
                throw;
            }
            catch (WebServiceException e)
            {
                throw new AtlasException(AtlasExceptionReason.WebServiceUnavailable, null, e);
            }

            VerifyNotDisposed();
            // Checked again after the call, because a result fetched while the manager was still
            // online is not passed on if the manager went offline during the call.
            if (m_webRequestsCancellationTokenSource.IsCancellationRequested)
            {
                throw new AtlasException(AtlasExceptionReason.NotOnline);
            }

            // A null result is treated as bad data, so callers never get null back from this
            // method and only see the exception.
            if (retData == null)
            {
                throw new AtlasException(AtlasExceptionReason.BadData);
            }

            return retData;
        }

        /// <summary>
        /// Synchronizes the locally-cached map data/metadata with getting anything we don't have from the service.
        /// If the service returns data that doesn't match what we have locally it will replace our data.
        /// </summary>
        private IEnumerable<AsyncAction> DoSynchronizeMapsAsync()
        {
            var atlasCache = m_atlasCache;
            var atlasClient = m_atlasClient;
            // The token is captured once, so this whole synchronization pass keeps the token of
            // the source that was current when it started, even if GoOnline replaces the source
            // later.
            var webRequestsCancellationToken = m_webRequestsCancellationTokenSource.Token;
            var atlasSearchIndex = m_atlasSearchIndex;

            var synchronizeAsyncWorkItem = AsyncActions.SwitchToThreadPool;
            yield return synchronizeAsyncWorkItem;

            // Stop if we're not working online.
            if (!m_isWorkingOnline)
            {
                SendSynchronizationCompleted(new AtlasException(AtlasExceptionReason.NotOnline));
                yield break;
            }

            // Set the synchronization status if not already synchronized.
            lock (m_synchronizationStatusLock)
            {
                if (SynchronizationStatus == AtlasManagerSynchronizationStatus.Synchronizing)
                {
                    // This early exit comes before the try block, so the run already in progress
                    // keeps its Synchronizing status and no completed event is raised for this
                    // call.
                    yield break;
                }
                SynchronizationStatus = AtlasManagerSynchronizationStatus.Synchronizing;
            }

            // Send info that we're synchronizing.
            EventHandlerUtility.Raise(SynchronizationStarted, this, new AtlasManagerSynchronizedEventArgs(
                AtlasManagerSynchronizationStatus.Synchronizing, null));

            // Begin the synchronization.
            AtlasException syncMapsException = null;
            bool addedOrRemovedMaps = false;
            try
            {
                List<MapIdentifier> localMapIdentifiers = new List<MapIdentifier>(
                    atlasCache.GetMapIdentifiers());
                List<MapIdentifier> serverMapIdentifiers = null;
                try
                {
                    serverMapIdentifiers = new List<MapIdentifier>(atlasClient.GetMapIdentifiers(
                        WorkState.FromCancellationToken(webRequestsCancellationToken)));
                }
                catch (AtlasException serviceError)
                {
                    Log.Error("Synchronizing maps [fetching server MapIdentifiers]: AtlasException, reason: " +
                        serviceError.Reason);
                    syncMapsException = serviceError;
                }
                catch (OperationCanceledException)
                {
                    // Cancelling the web-requests token means the manager went offline, so this is
                    // reported as a NotOnline failure. Any other cancellation is passed on.
                    if (webRequestsCancellationToken.IsCancellationRequested)
                    {
                        Log.Error("Synchronizing maps [fetching server MapIdentifiers]: Operation Cancelled");
                        syncMapsException = new AtlasException(AtlasExceptionReason.NotOnline);
                    }
                    else
                    {
                        throw;
                    }
                }

                if (syncMapsException == null)
                {
                    // Go through the server's list and get new or updated maps.
                    foreach (var serverMapIdentifier in serverMapIdentifiers)
                    {
                        yield return AsyncActions.AllowCancel;

                        // Maps are matched by Id only. Any difference in Version, newer or older,
                        // replaces the local copy.
                        MapIdentifier localMapIdentifier = localMapIdentifiers.FirstOrDefault(
                            x => x.Id == serverMapIdentifier.Id);

                        if (localMapIdentifier == null)
                        {
                            addedOrRemovedMaps = true;

                            // This is a map that we don't yet know about.
                            AtlasException addMapException;
                            if (!TryAddMapToCache(atlasClient, atlasCache, webRequestsCancellationToken,
                                serverMapIdentifier, out addMapException))
                            {
                                syncMapsException = addMapException;
                                // Stops at the first failed map. The removal of maps the service
                                // no longer has is then skipped for this pass, because it only
                                // runs when no error occurred.
                                break;
                            }
                        }
                        else if (localMapIdentifier.Version != serverMapIdentifier.Version)
                        {
                            // The versions don't match; updat the one on disk to be the one the server has any time the version differs.
                            addedOrRemovedMaps = true;

                            // The old version is deleted before the new one is fetched, so if
                            // fetching fails the map is left missing from the cache until the next
                            // synchronization.
                            atlasCache.DeleteMap(localMapIdentifier.Id);
                            AtlasException addMapException;
                            if (!TryAddMapToCache(atlasClient, atlasCache, webRequestsCancellationToken,
                                serverMapIdentifier, out addMapException))
                            {
                                syncMapsException = addMapException;
                                break;
                            }
                        }

                        // Remove it from the list of local maps so that what's left after we iterate the service map identifiers
                        // are those maps that are only on disk and not on the service any more.
                        localMapIdentifiers.Remove(localMapIdentifier);
                    }

                    // After a failed map, the local maps not yet compared are kept.
                    if (syncMapsException != null)
                    {
                        localMapIdentifiers.Clear();
                    }

                    // Go through our list and remove the servermap items that don't exist on the
                    // service.
                    if (localMapIdentifiers.Count > 0)
                    {
                        addedOrRemovedMaps = true;
                    }
                    // Whatever is left is cached locally but no longer listed by the service, so
                    // it is deleted.
                    foreach (MapIdentifier localMapIdentifier in localMapIdentifiers)
                    {
                        atlasCache.DeleteMap(localMapIdentifier.Id);
                    }
                }

                // Now recreate the search index if necessary.
                if (addedOrRemovedMaps)
                {
                    AsyncWorkItem workItem;
                    yield return AsyncActions.Execute(IndexMaps(atlasSearchIndex), out workItem);
                    // Verify raises any indexing failure; finally still reports completion. The
                    // failure then goes up to the caller, and the event's error stays null.
                    workItem.Verify();
                }
            }
            finally
            {
                // Runs however the body ends, so the status always leaves Synchronizing and later
                // synchronizations are not blocked.
                SendSynchronizationCompleted(syncMapsException);
            }
        }

        #region private static methods

        /// <summary>
        /// Adds a map to the atlas cache, it also gets the map metadata and keymaps from the service.
        /// </summary>
        /// <param name="atlasClient">The atlas client.</param>
        /// <param name="atlasCache">The atlas cache.</param>
        /// <param name="webRequestsCancellationToken">The web requests cancellation token.</param>
        /// <param name="mapIdentifier">The map identifier of the map to add.</param>
        /// <returns>True if the map was added, false if not.</returns>
        private static bool TryAddMapToCache(IAtlasClient atlasClient, AtlasCache atlasCache,
            CancellationToken webRequestsCancellationToken, MapIdentifier mapIdentifier, out AtlasException addMapException)
        {
            addMapException = null;
            try
            {
                AtlasMapInfo mapInfo = atlasClient.GetMapInfo(mapIdentifier,
                    WorkState.FromCancellationToken(webRequestsCancellationToken));
                var featureKeyMaps = new List<MapFeatureKeyMap>();
                // One feature keymap is fetched for each style kind, and the map goes into the
                // cache only after all of them arrive, so the cache never holds a map without its
                // keymaps.
                foreach (string styleKind in mapInfo.StyleKinds)
                {
                    featureKeyMaps.Add(atlasClient.GetFeatureKeyMap(mapIdentifier, styleKind, 
                        WorkState.FromCancellationToken(webRequestsCancellationToken)));
                }
                atlasCache.AddMap(mapInfo, featureKeyMaps.AsReadOnly());
            }
            catch (AtlasException serviceError)
            {
                Log.Error("Synchronizing maps [fetching keymap]: AtlasException, reason: " +
                    serviceError.Reason);
                addMapException = serviceError;
            }
            catch (OperationCanceledException)
            {
                if (webRequestsCancellationToken.IsCancellationRequested)
                {
                    Log.Error("Synchronizing maps [fetching keymap]: Operation Cancelled");
                    addMapException = new AtlasException(AtlasExceptionReason.NotOnline);
                }
                else
                {
                    throw;
                }
            }
            
            return addMapException == null;
        }

        #endregion private static methods

        private void SendSynchronizationCompleted(AtlasException syncException)
        {
            var syncStatus = syncException == null ? AtlasManagerSynchronizationStatus.SynchronizationComplete :
                AtlasManagerSynchronizationStatus.FailedSynchronization;
            // Set before the status changes, so a reader that sees FailedSynchronization also sees
            // its exception.
            LastSynchronizationException = syncException;

            lock (m_synchronizationStatusLock)
            {
                SynchronizationStatus = syncStatus;
            }

            EventHandlerUtility.Raise(SynchronizationCompleted, this,
                new AtlasManagerSynchronizedEventArgs(syncStatus, syncException));
        }

        #endregion Methods

        #region Fields

        private readonly IAtlasClient m_atlasClient;
        private readonly Object m_synchronizationStatusLock;
        private readonly Object m_workOnlineLock;
        private readonly Object m_isShrinkingCacheLock;
        private readonly Object m_indexingLock;

        private readonly IBibleKnowledgebaseEntityTitleProvider m_bibleKnowledgebaseEntityTitleProvider;

        private IAtlasSearchIndex m_atlasSearchIndex;
        private AsyncWorkGroup m_asyncWorkGroup;
        private AtlasCache m_atlasCache;
        private LazyObject<AtlasThreadManager> m_lazyAtlasThreadManager;
        private CancellationTokenSource m_webRequestsCancellationTokenSource;
        private CancellationTokenSource m_disposedCancellationTokenSource;
        private CancellationTokenSource m_indexingCancellationTokenSource;

        private bool m_isWorkingOnline;
        private bool m_isShrinkingCache;

        #endregion Fields
    }
}
