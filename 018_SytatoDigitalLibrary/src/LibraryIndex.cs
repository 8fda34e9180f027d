/*
 * Maintains a full-text search index over the library's resources, kept on disk as a main index
 * and a supplemental index beside a SQLite database. The database tracks each resource's version,
 * its indexing status and which index holds it. UpdateFromResourceManager pulls revisions from the
 * resource manager in batches into the Resources table and then classifies every changed resource.
 * BuildAfterUpdate then starts a background job that rebuilds the main index, rebuilds the
 * supplemental index, or builds the supplemental index and merges it into the main one. Searchers
 * are created lazily and cloned for each caller; they are dropped, together with the cached field
 * and data-type lists, whenever a cross-process state-changed event fires.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Sytato.DataTypes;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Microsoft.Win32;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// An index of libraries in the Library.
    /// </summary>
    [ObjectiveCVisible]
    public class LibraryIndex : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LibraryIndex"/> class.
        /// </summary>
        /// <param name="strLibraryIndexFolder">The library index folder.</param>
        public LibraryIndex(string strLibraryIndexFolder)
            : this(strLibraryIndexFolder, "LibraryIndex", SearchProcessors.Library)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LibraryIndex" /> class.
        /// </summary>
        /// <param name="strLibraryIndexFolder">The library index folder.</param>
        /// <param name="strLogName">The logger name.</param>
        /// <param name="processor">The search processor to use in Search.</param>
        protected LibraryIndex(string strLibraryIndexFolder, string strLogName, SearchProcessors processor)
        {
            // A null folder throws ArgumentNullException and a folder that does not exist throws
            // InvalidOperationException, both before any field is set. The constructor never
            // creates the folder; the database file and both named indexes live inside it.
            if (strLibraryIndexFolder == null)
                throw new ArgumentNullException("strLibraryIndexFolder");

            DirectoryInfo di = new DirectoryInfo(strLibraryIndexFolder);
            if (!di.Exists)
                throw new InvalidOperationException("Library index folder does not exist: " + strLibraryIndexFolder);

            m_strLibraryIndexFolder = strLibraryIndexFolder;
            m_processor = processor;

            // The minimum free space is 1073741824 bytes, which the low-space warning would report
            // as 1,024 MB. IsInsufficientDiskSpace compares against this value, and
            // SetMinimumFreeDiskSpace can replace it.
            m_minimumFreeDiskSpace = 1073741824L;

            Log = LogManager.GetLogger(strLogName);

            // Separate lock objects guard the resource-map cache, the data-type cache, whole
            // indexing jobs, the disk-space latch, pending index deletion and the shared
            // searchers, so these paths do not block one another.
            m_objResourceIndexLock = new object();
            m_objDataTypesLock = new object();
            m_objIndexerLock = new object();
            m_lockDiskSpaceCheck = new object();
            m_lockDeleteExistingIndex = new object();
            m_lockSearchers = new object();

            // The worker thread runs IndexResources(IPausableWorkState, LibraryIndexWorkState) at
            // the lowest priority. BuildAfterUpdate cancels any running job on this owner before
            // it starts another.
            m_threadOwner = new WorkStateThreadOwner<LibraryIndexWorkState>(IndexResources, "LibraryIndexer", ThreadPriority.Lowest);

            // The event name includes the index folder, so every process that opens the same
            // folder shares one event. Raising it after indexing makes each instance, this one
            // included, drop its cached searchers, resource map and data types in
            // StateChanged_EventRaised.
            m_cpeStateChanged = new CrossProcessEvent(CommonPaths.LorvinixModuleName + ".StateChanged:" + strLibraryIndexFolder);
            m_cpeStateChanged.EventRaised += StateChanged_EventRaised;

            // Opens LibraryIndex.db or creates it. The first callback upgrades an existing file,
            // using its Info row to find the stored schema version. The second callback builds the
            // tables from scratch when no file exists.
            m_db = SQLiteUtility.CreateLocalFileDatabase(
                Path.Combine(m_strLibraryIndexFolder, "LibraryIndex.db"),
                conn =>
                    {
                        // The target schema version 18 must match the Version that the creation
                        // callback inserts below. Older files are brought up to it with the SQL
                        // from LibraryIndexSql.GetUpgradeSql.
                        return LocalFileDatabaseUtility.UpgradeDatabase(conn,
                            18,
                            @"
			select Version, ResourceManagerId, LatestRevision, IndexState
			from Info
			limit 1;
			",
                            delegate(IDataReader reader)
                            {
                                int nIndexRevision;
                                string strResourceManagerId;
                                long? lastRevision;
                                int nIndexState;
                                // The four Info columns are read in select order. The stored
                                // version decides which upgrade steps run, and the other three
                                // values are passed to LocalFileDatabaseInfo.Create in an
                                // anonymous object.
                                reader.GetValues(out nIndexRevision, out strResourceManagerId, out lastRevision, out nIndexState);
                                return LocalFileDatabaseInfo.Create(nIndexRevision,
                                    new { m_strResourceManagerId = strResourceManagerId, m_lastRevision = lastRevision, m_nIndexState = nIndexState });
                            },
                            LibraryIndexSql.GetUpgradeSql,
                            data =>
                            {
                            });
                    },
                conn =>
                    {
                        Log.Info("Creating new library index database; Version={0}.", 18);

                        // Resources holds one row per resource with its current version and
                        // status. IndexedResources holds at most one row per resource and index
                        // type (0 main, 1 supplemental), enforced by the unique index. Each row
                        // records the version committed to that index and the version currently
                        // being built.
                        conn.ExecuteNonQuery(@"
			create table Info
			(
				Version int not null,
				ResourceManagerId text,
				LatestRevision integer,
				IndexState int not null,
				IndexRevision int not null
			);

			create table Resources
			(
				ResourceId text not null primary key,
				Version text,
				Status int not null
			);

			create table IndexedResources
			(
				IndexType int not null,
				ResourceId text not null,
				IndexedVersion text,
				IndexBuildVersion text
			);

			create unique index IndexedResources_ResourceIdIndexType on IndexedResources(ResourceId, IndexType);
			");

                        // A new database stores no ResourceManagerId and no LatestRevision, so the
                        // first UpdateFromResourceManager call reads revisions from 0.
                        // IndexRevision starts at 2, the value every revision check compares
                        // against, so no revision upgrade runs on a fresh file.
                        conn.ExecuteNonQuery(@"
			insert into Info(Version, IndexState, IndexRevision)
			values(@Version, 0, @IndexRevision);
			", "Version", 18, "IndexRevision", 2);
                    });
        }

        /// <summary>
        /// Starts with an empty handler, so the delegate is not null before anyone subscribes.
        /// </summary>
        public event EventHandler StateChanged = delegate { };

        /// <summary>
        /// Routes the lookup to the index the resource map assigns: supplemental when the split
        /// leaves the main list empty, otherwise main. A resource missing from the map lands in
        /// neither list, so it is looked up in the supplemental index.
        /// </summary>
        public ReadOnlyCollection<string> GetResourceFields(string strResourceId)
        {
            IList<string> listMainResourceIds;
            IList<string> listSupplementalResourceIds;
            SplitResourceList(new[] { strResourceId }, out listMainResourceIds, out listSupplementalResourceIds);

            using (Searcher searcher = listMainResourceIds.Count == 0 ? CreateSupplementalSearcher() : CreateMainSearcher())
            {
                return searcher.GetResourceFields(strResourceId);
            }
        }

        public ReadOnlyCollection<string> GetCombinedResourceFields(IList<string> listResourceIds)
        {
            IList<string> listMainResourceIds;
            IList<string> listSupplementalResourceIds;
            SplitResourceList(listResourceIds, out listMainResourceIds, out listSupplementalResourceIds);

            ReadOnlyCollection<string> resultsMain = null;
            if (listMainResourceIds.Count > 0)
            {
                using (Searcher searcher = CreateMainSearcher())
                {
                    resultsMain = searcher.GetCombinedResourceFields(listMainResourceIds);
                }
            }

            ReadOnlyCollection<string> resultsSupplemental = null;
            if (listSupplementalResourceIds.Count > 0)
            {
                using (Searcher searcher = CreateSupplementalSearcher())
                {
                    resultsSupplemental = searcher.GetCombinedResourceFields(listSupplementalResourceIds);
                }
            }

            // A null result means that side had no resources. With neither side, an empty
            // collection is returned; with one, that side is returned unchanged. With both, Union
            // removes duplicates: main {Title, Author} and supplemental {Author, Date} give
            // {Title, Author, Date}.
            if (resultsSupplemental == null)
                return resultsMain ?? ListUtility.CreateReadOnlyCollection<string>();
            if (resultsMain == null)
                return resultsSupplemental;

            return resultsMain.Union(resultsSupplemental).ToList().AsReadOnly();
        }

        public ReadOnlyCollection<string> GetAllResourceFields()
        {
            ReadOnlyCollection<string> results;
            using (Searcher searcher = CreateMainSearcher())
            {
                results = searcher.GetAllResourceFields();
            }

            // The supplemental index is consulted only when the database records current
            // supplemental entries and its files are valid. After a successful merge, therefore,
            // only the main index is read.
            if (GetExtendedState().HasSupplementalIndex)
            {
                using (Searcher searcher = CreateSupplementalSearcher())
                {
                    results = results.Union(searcher.GetAllResourceFields()).ToList().AsReadOnly();
                }
            }

            return results;
        }

        public ReadOnlyCollection<string> GetAllCombinedResourceFields()
	    {
			ReadOnlyCollection<string> results;
	        using (Searcher searcher = CreateMainSearcher())
	        {
	            results = searcher.GetCombinedResourceFields();
	        }

            // Uses the same rule as GetAllResourceFields for adding the supplemental index's
            // combined fields.
            if (GetExtendedState().HasSupplementalIndex)
            {
                using (Searcher searcher = CreateSupplementalSearcher())
                {
                    results = results.Union(searcher.GetCombinedResourceFields()).ToList().AsReadOnly();
                }
            }

	        return results;
	    }

        public string GetResourceIndexedVersion(string strResourceId)
        {
            VerifyNotDisposed();

            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                // max() folds the main and supplemental rows into one value, the greatest version
                // string of the two. A resource with no rows yields null.
                return conn.ExecuteScalar<string>(@"
			select max(IndexedVersion)
			from IndexedResources
			where ResourceId = @ResourceId
			limit 1;
			", "@ResourceId", strResourceId);
            }
        }

        /// <summary>
        /// Determines whether the main index can be re-built; i.e. the supplemental index exists,
        /// indexing is not disabled for some reason, and the main index is not in the process of being built. 
        /// </summary>
        public bool CanRebuildMainIndex()
        {
            // Once ForceReindex has run on this instance, this returns false; nothing in this
            // class resets the flag.
            if (m_bScheduledReindexing)
                return false;

            LibraryIndexState state = GetState();
            // Building comes from Info.IndexState being Indexing. GetResourcesToIndex and
            // MergeIndexes set that value while a build runs.
            if ((state & LibraryIndexState.Building) != 0)
                return false;

            if (!GetExtendedState().HasSupplementalIndex)
                return false;

            return true;
        }

        /// <summary>
        /// Indicates that the library index is out-of-date and should be re-indexed.
        /// </summary>
        /// <param name="type">Type of re-indexing to perform.</param>
        public void ForceReindex(LibraryReindexType type)
        {
            Log.Info("Forcing reindexing (of type {0}).", type);

            m_bScheduledReindexing = true;

            using (IConnector conn = m_db.CreateConnector())
            using (conn.BeginTransaction())
            {
                // Maps the request onto Info.IndexState: RebuildIndex becomes ShouldFullyReindex,
                // MergeIndexes becomes ShouldMergeIndexes, and any other type becomes
                // ShouldReindex. UpdateResourceStatus and IndexResources read this value on the
                // next run.
                conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", type == LibraryReindexType.RebuildIndex ? LibraryIndexSql.IndexState.ShouldFullyReindex : type == LibraryReindexType.MergeIndexes ? LibraryIndexSql.IndexState.ShouldMergeIndexes : LibraryIndexSql.IndexState.ShouldReindex);

                conn.CommitTransaction();
            }

            // For a full rebuild, the index files are removed immediately rather than at the next
            // build. If deletion leaves files behind, the flag stays set and IndexNextResource
            // retries before each resource.
            if (type == LibraryReindexType.RebuildIndex)
            {
                using (IConnector conn = m_db.CreateConnector())
                using (conn.OpenConnection())
                {
                    m_bDeleteExistingIndex = true;
                    TryDeleteExistingIndex(conn);
                }
            }
        }

        /// <summary>
        /// Indicates that a single resource is out of date and should be re-indexed.
        /// </summary>
        /// <param name="resourceId">The resource that needs to be re-indexed.</param>
        public void ReindexResource(string resourceId)
        {
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                // Only rows not marked NonIndexable change. The index-wide state drops to
                // Unindexed only when a row actually changed, so an unknown or non-indexable id
                // has no effect.
                if (conn.ExecuteNonQuery(@"update Resources
					set Status = @StatusNeedsIndexing
					where ResourceId = @ResourceId and Status != @StatusNonIndexable;",
                    "StatusNeedsIndexing", LibraryIndexSql.ResourceStatus.NeedsIndexing,
                    "StatusNonIndexable", LibraryIndexSql.ResourceStatus.NonIndexable,
                    "ResourceId", resourceId) != 0)
                {
                    conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", LibraryIndexSql.IndexState.Unindexed);

                    Log.Info("Forcing reindexing for {0}.", resourceId);
                }
            }
        }

        /// <summary>
        /// Raised when a corrupt index is detected by SearchEngine.
        /// </summary>
        public event EventHandler<CorruptIndexEventArgs> CorruptIndexDetected;

        /// <summary>
        /// Creates the main searcher.
        /// </summary>
        /// <returns>A cloned instance of the main searcher.</returns>
        [Obsolete("Use either CreateMainSearcher or CreateSupplementalSearcher.")]
        public Searcher CreateSearcher()
        {
            return CreateMainSearcher();
        }

        /// <summary>
        /// Creates the main searcher.
        /// </summary>
        /// <returns>A cloned instance of the main searcher.</returns>
        public Searcher CreateMainSearcher()
        {
            // Shares the main searcher field; see DoCreateSearcher for how instances are cached
            // and cloned.
            return DoCreateSearcher(c_strIndexName, ref m_mainSearcher);
        }

        /// <summary>
        /// Creates the supplemental searcher.
        /// </summary>
        /// <returns>A cloned instance of the supplemental seacher.</returns>
        public Searcher CreateSupplementalSearcher()
        {
            return DoCreateSearcher(c_strSupplementalIndexName, ref m_supplementalSearcher);
        }

        /// <summary>
        /// Gets the search processor to use in Search.
        /// </summary>
        public SearchProcessors SearchProcessor
        {
            get { return m_processor; }
        }

        /// <summary>
        /// Do the work of creating a searcher of a specified type.
        /// </summary>
        /// <param name="name">The name of the index on disk.</param>
        /// <param name="searcher">A reference to either the main searcher or the supplemental searcher.</param>
        /// <returns>A searcher cloned from the supplied member variable.</returns>
        private Searcher DoCreateSearcher(string name, ref Searcher searcher)
        {
            VerifyNotDisposed();

            Searcher results;
            // One shared searcher per index is created under m_lockSearchers, and each caller
            // receives its own Clone to dispose. StateChanged_EventRaised disposes the shared
            // instance under the same lock, so the next call reopens the index files.
            lock (m_lockSearchers)
            {
                if (searcher == null)
                {
                    // The shared instance caches all postings. Its corruption reports are
                    // forwarded through CorruptIndexDetected by OnSearcherCorruptIndexDetected.
                    searcher = new Searcher(CreateIndexInfo(name), CacheOptions.AllPostings);
                    searcher.CorruptIndexDetected += OnSearcherCorruptIndexDetected;
                }
                results = searcher.Clone();
            }
            return results;
        }

        /// <summary>
        /// Gets the state of this index.
        /// </summary>
        public LibraryIndexState GetState()
        {
            VerifyNotDisposed();

            // The flags combine, so Building and Available can both be set, for example while a
            // supplemental build runs next to a valid main index.
            LibraryIndexState state = LibraryIndexState.None;

            if (GetIndexState() == LibraryIndexSql.IndexState.Indexing)
                state |= LibraryIndexState.Building;

            // Available depends only on the main index files on disk, not on the database.
            if (IsIndexValid(c_strIndexName))
                state |= LibraryIndexState.Available;

            return state;
        }

        /// <summary>
        /// Splits a resource list into two parts: one for the main index and one for the supplemental index.
        /// </summary>
        /// <param name="listResourceIds">The resource list to split; or null to split all resources.</param>
        /// <param name="listMainResourceIds">The list containing resources that should be searched in the main index.</param>
        /// <param name="listSupplementalResourceIds">The list containing resources that should be searched in the supplemental index.</param>
        public void SplitResourceList(IList<string> listResourceIds, out IList<string> listMainResourceIds, out IList<string> listSupplementalResourceIds)
        {
            var dictIndexedResources = GetIndexedResources();

            // With a null input, the outputs depend on the extended state. If the main index holds
            // resources whose indexed version is stale, both lists are filled explicitly from the
            // map. Otherwise main is null, meaning the whole index, and supplemental is null when
            // a supplemental index exists or an empty collection when none does.
            if (listResourceIds == null)
            {
                var state = GetExtendedState();
                if (state.MainIndexHasExtraResources)
                {
                    listMainResourceIds = new List<string>(dictIndexedResources.Where(kvp => kvp.Value == 0).Select(kvp => kvp.Key));
                    listSupplementalResourceIds = new List<string>(dictIndexedResources.Where(kvp => kvp.Value == 1).Select(kvp => kvp.Key));
                }
                else
                {
                    listMainResourceIds = null;
                    listSupplementalResourceIds = state.HasSupplementalIndex ? null : ListUtility.CreateReadOnlyCollection<string>();
                }
            }
            else
            {
                // The map gives each indexed resource its index type (0 main, 1 supplemental). Ids
                // missing from the map, such as non-indexed resources, appear in neither output
                // list.
                listMainResourceIds = new List<string>(listResourceIds.Where(r => dictIndexedResources.GetValueOrDefault(r, -1) == 0));
                listSupplementalResourceIds = new List<string>(listResourceIds.Where(r => dictIndexedResources.GetValueOrDefault(r, -1) == 1));
            }
        }

        public ReadOnlyCollection<DataType> GetDataTypes(IWorkState state)
        {
            VerifyNotDisposed();

            ReadOnlyCollection<DataType> listDataTypes;
            // The cached list is read under the lock but built outside it, so concurrent callers
            // may each build a list, and the last one stored replaces the others.
            lock (m_objDataTypesLock)
                listDataTypes = m_listDataTypes;

            if (listDataTypes == null)
            {
                // A HashSet collapses data-type names found in both indexes, so each name is
                // resolved only once.
                var addedDataTypes = new HashSet<string>();

                if (state.Canceled) // Don't run the query if we've been cancelled.
                    return ListUtility.CreateReadOnlyCollection<DataType>();

                using (Searcher searcher = CreateMainSearcher())
                {
                    addedDataTypes.AddRange(searcher.GetDataTypes(state));
                }

                if (state.Canceled) // Don't run the query if we've been cancelled.
                    return ListUtility.CreateReadOnlyCollection<DataType>();

                using (Searcher searcher = CreateSupplementalSearcher())
                {
                    addedDataTypes.AddRange(searcher.GetDataTypes(state));
                }

                if (state.Canceled) // Don't run the query if we've been cancelled.
                    return ListUtility.CreateReadOnlyCollection<DataType>();

                // Each name is resolved through DataTypeManager's table. The cancellation check
                // after this step keeps a list built during a cancel from being cached or
                // returned.
                listDataTypes =
                    addedDataTypes.Select(str => DataTypeManager.Instance.DataTypes[str])
                        .UntilCanceled()
                        .ToList()
                        .AsReadOnly();

                if (state.Canceled) // Don't run the query if we've been cancelled.
                    return ListUtility.CreateReadOnlyCollection<DataType>();

                // The list stays cached until StateChanged_EventRaised clears it.
                lock (m_objDataTypesLock)
                    m_listDataTypes = listDataTypes;
            }

            return m_listDataTypes;
        }

        /// <summary>
        /// Closes this search engine object.
        /// </summary>
        public void Dispose()
        {
            // Disposes the searchers first, then the worker thread owner and the cross-process
            // event, and the database last.
            DisposableUtility.Dispose(ref m_supplementalSearcher);
            DisposableUtility.Dispose(ref m_mainSearcher);

            DisposableUtility.Dispose(ref m_threadOwner);
            DisposableUtility.Dispose(ref m_cpeStateChanged);

            DisposableUtility.Dispose(ref m_db);
        }
        
        private LibraryIndexSql.IndexState GetIndexState()
        {
            // Info holds a single row, so limit 1 returns that row's state.
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                return conn.ExecuteScalar<LibraryIndexSql.IndexState>(@"
			select IndexState
			from Info
			limit 1;
			");
            }
        }

        private void VerifyNotDisposed()
        {
            // A null m_db is the disposal marker for every method that calls this check.
            if (m_db == null)
                throw new ObjectDisposedException(GetType().Name);
        }

        private IndexInfo CreateIndexInfo(string strIndexName)
        {
            // Every index name resolves to a FileSystemIndexInfo under the library index folder;
            // IsIndexCorrupt relies on this when it casts.
            return new FileSystemIndexInfo(m_strLibraryIndexFolder, strIndexName);
        }

        private bool IsIndexValid(string strIndexName)
        {
            // Opens and disposes an IndexInfo only to ask whether the named index on disk is
            // valid, so each call touches the file system.
            using (var info = CreateIndexInfo(strIndexName))
            {
                return info.IsValid();
            }
        }

        private void StateChanged_EventRaised(object sender, EventArgs e)
        {
            // Any new index state invalidates our resource index map.
            lock (m_objResourceIndexLock)
                m_dictResourceIndex = null;

            // Any new index state invalidates our data types.
            lock (m_objDataTypesLock)
                m_listDataTypes = null;

            // The shared searchers are disposed under the lock DoCreateSearcher uses, so no clone
            // is taken while disposal is in progress. Clones already handed out remain with their
            // callers.
            lock (m_lockSearchers)
            {
                DisposableUtility.Dispose(ref m_mainSearcher);
                DisposableUtility.Dispose(ref m_supplementalSearcher);
            }

            // Subscribers are notified only after all caches are cleared, so a handler that
            // queries the index sees fresh data.
            StateChanged.Raise(this);
        }

        /// <summary>
        /// Gets the list of resources to be searched in the supplemental index.
        /// </summary>
        private ReadOnlyCollection<string> GetSupplementalResources()
        {
            // Returns every resource with a supplemental row, whatever its version. MergeIndexes
            // uses this set to choose which documents come from the small index.
            using (var conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (IDataReader reader = conn.ExecuteReader(@"select ResourceId from IndexedResources where IndexType = 1;"))
            {
                return reader.ReadToEnd(x => x.GetString(0));
            }
        }

        /// <summary>
        /// Gets a dictionary linking resource IDs to the index in which they are located, with the main
        /// index being index zero.
        /// </summary>
        private IDictionary<string, int> GetIndexedResources()
        {
            Dictionary<string, int> dictResults;
            // Uses the same cache pattern as GetDataTypes: read under the lock, built outside it,
            // and cleared by StateChanged_EventRaised.
            lock (m_objResourceIndexLock)
                dictResults = m_dictResourceIndex;

            if (dictResults == null)
            {
                dictResults = new Dictionary<string, int>();

                using (var conn = m_db.CreateConnector())
                using (conn.OpenConnection())
                using (IDataReader reader = conn.ExecuteReader(@"
			select r.ResourceId, r.Version, i.IndexType, i.IndexedVersion
			from Resources r join IndexedResources i on r.ResourceId = i.ResourceId
			where r.Version is not null
			order by r.ResourceId, i.IndexType;
			"))
                {
                    string lastResource = null, lastVersion = null;
                    string lastGoodIndexVersion = null;

                    while (reader.Read())
                    {
                        string resourceId, version, indexedVersion;
                        int indexType;
                        reader.GetValues(out resourceId, out version, out indexType, out indexedVersion);
                        // A resource's first row claims it. A later row takes over only when the
                        // earlier one is not current and this one matches the current version or
                        // is ordinally newer. Example: version B, main indexed A, supplemental B.
                        // The first row sets main, with lastVersion B and lastGood A; the second
                        // row sees B != A and B == B, so the resource maps to 1. Had main held B,
                        // it would stay 0.
                        if (resourceId == lastResource)
                        {
                            // If the last version of the primary index is a good version, we use it,
                            // even if the supplemental data is more recent (equal or greater in comparison).
                            if (lastVersion != lastGoodIndexVersion)
                            {
                                // If the indexed version is newer OR we don't have any good version yet, switch to this one.
                                if (version == indexedVersion || string.CompareOrdinal(indexedVersion, lastGoodIndexVersion) > 0)
                                {
                                    dictResults[resourceId] = indexType;
                                    lastVersion = version;
                                    lastGoodIndexVersion = indexedVersion;
                                }
                            }
                        }
                        else
                        {
                            // Add runs only once per resource, because the sort groups all of a
                            // resource's rows together.
                            dictResults.Add(resourceId, indexType);
                            lastResource = resourceId;
                            lastVersion = version;
                            lastGoodIndexVersion = indexedVersion;
                        }
                    }
                }

                lock (m_objResourceIndexLock)
                    m_dictResourceIndex = dictResults;
            }

            return dictResults;
        }

        public bool NeedsUpdateFromResourceManager(ResourceManager resman)
        {
            if (resman == null)
                throw new ArgumentNullException("resman");

            using (var conn = m_db.CreateConnector())
            using (conn.BeginTransaction())
            {
                using (IDataReader reader = conn.ExecuteReader(@"
			select Version, ResourceManagerId, LatestRevision, IndexState, IndexRevision
			from Info
			limit 1;
			"))
                {
                    Verify.IsTrue(reader.Read());
                    int nIndexVersion;
                    string strResourceManagerId;
                    long? lastRevision;
                    LibraryIndexSql.IndexState indexState;
                    int nIndexRevision;
                    reader.GetValues(out nIndexVersion, out strResourceManagerId, out lastRevision, out indexState, out nIndexRevision);

                    // Any mismatch means work is needed: a different resource manager, a different
                    // latest revision, any index state other than Indexed, an index revision other
                    // than 2, or main index files that are missing or invalid. The checks
                    // short-circuit, so the file check runs only when the database looks current.
                    return resman.ResourceManagerId != strResourceManagerId ||
                        lastRevision != resman.GetLatestRevisionNumber() ||
                        indexState != LibraryIndexSql.IndexState.Indexed ||
                        nIndexRevision != 2 ||
                        !IsIndexValid(c_strIndexName);
                }
            }
        }

        public void BuildAfterUpdate(ResourceManager resman, ReverseInterlinearManager reverseInterlinearManager, LibraryCatalog libraryCatalog, IPausableWorkState state, IIndexerProgress indexerProgress, Action<LibraryIndexCreationResult> fnDone)
        {
            if (resman == null)
                throw new ArgumentNullException("resman");

            if (reverseInterlinearManager == null)
                throw new ArgumentNullException("reverseInterlinearManager");

            if (state == null)
                throw new ArgumentNullException("state");

            // Any job running on the owner is canceled before the new one starts. If the caller's
            // state is already canceled, fnDone is invoked synchronously with Canceled and no
            // thread starts.
            m_threadOwner.Cancel();
            if (!state.Canceled)
                m_threadOwner.Start(new LibraryIndexWorkState(state, resman, reverseInterlinearManager, libraryCatalog, m_db.CreateConnector, indexerProgress ?? new NullIndexerProgress(), fnDone));
            else
            {
                Log.Info("Indexing was canceled; not starting thread.");
                fnDone(LibraryIndexCreationResult.Canceled);
            }
        }

        public void UpdateFromResourceManager(LibraryCatalog libraryCatalog, ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager, IWorkState state, out int indexableResourceCount, out int mergeSourceResourceCount)
        {
            if (libraryCatalog == null)
                throw new ArgumentNullException("libraryCatalog");

            if (resourceManager == null)
                throw new ArgumentNullException("resourceManager");

            if (reverseInterlinearManager == null)
                throw new ArgumentNullException("reverseInterlinearManager");

            if (state == null)
                throw new ArgumentNullException("state");

            // Each pass reads up to c_nRevisionBatchSize (50) revisions after the stored
            // LatestRevision and commits them in one transaction. The loop ends on cancel or when
            // a pass reads none. Example: 120 new revisions are read as 50, 50, 20 and then 0.
            for (; ; )
            {
                state.WaitWhilePaused();
                if (state.Canceled)
                    break;

                using (IConnector conn = m_db.CreateConnector())
                using (conn.BeginTransaction())
                {
                    string strResourceManagerId;
                    long lastRevision;
                    LibraryIndexSql.IndexState indexState;
                    int nIndexRevision;
                    using (IDataReader reader = conn.ExecuteReader(@"
			select Version, ResourceManagerId, LatestRevision, IndexState, IndexRevision
			from Info
			limit 1;
			"))
                    {
                        Verify.IsTrue(reader.Read());
                        int nIndexVersion;
                        long? latestRevision;
                        reader.GetValues(out nIndexVersion, out strResourceManagerId, out latestRevision, out indexState, out nIndexRevision);
                        // A NULL LatestRevision, as in a fresh database, starts from revision 0.
                        lastRevision = latestRevision.GetValueOrDefault();
                    }

                    // The revision upgrade runs inside the same transaction as the sync. It
                    // advances one step per pass, 0 to 1 and then 1 to 2, because the revision is
                    // read again on each pass or on the next call.
                    if (nIndexRevision != 2)
                        UpgradeIndexRevision(libraryCatalog, conn, nIndexRevision);

                    // A different resource manager invalidates everything stored. The revision
                    // counter restarts at 0 and the supplemental rows and files are dropped, so
                    // all resources are re-read from the beginning.
                    if (resourceManager.ResourceManagerId != strResourceManagerId)
                    {
                        lastRevision = 0;
                        conn.ExecuteNonQuery(@"
			update Info set ResourceManagerId = @ResourceManagerId
			", "@ResourceManagerId", resourceManager.ResourceManagerId);
                        conn.ExecuteNonQuery(@"
			update Info set LatestRevision = @Revision
			", "@Revision", lastRevision);

                        DeleteSupplementalIndex(conn);
                    }

                    ReadOnlyCollection<ResourceManagerRevision> revisions = resourceManager.GetRevisions(lastRevision, c_nRevisionBatchSize);
                    foreach (ResourceManagerRevision revision in revisions)
                    {
                        if (state.Canceled)
                            break;

                        // lastRevision tracks the last revision actually processed, so the next
                        // pass resumes right after it.
                        lastRevision = revision.Revision;
                        bool bResourceExists = false;
                        string strResourceVersion = null;
                        using (IDataReader reader = conn.ExecuteReader(@"
			select Version
			from Resources
			where ResourceId = @ResourceId
			limit 1;
			", "@ResourceId", revision.ResourceId))
                        {
                            if (reader.Read())
                            {
                                bResourceExists = true;
                                strResourceVersion = reader.GetValue<string>(0);
                            }
                        }

                        // Only a version change matters. A new or changed resource is written with
                        // status Unknown so that UpdateResourceStatus re-examines it, and an
                        // Indexed state drops to Unindexed. A revision that repeats the stored
                        // version changes nothing.
                        if (strResourceVersion != revision.ResourceVersion)
                        {
                            if (!bResourceExists)
                            {
                                if (indexState == LibraryIndexSql.IndexState.Indexed)
                                    indexState = LibraryIndexSql.IndexState.Unindexed;

                                conn.ExecuteNonQuery(@"
			insert into Resources(ResourceId, Version, Status)
			values(@ResourceId, @Version, @Status)
			", "@ResourceId", revision.ResourceId, "@Version", revision.ResourceVersion, "@Status", LibraryIndexSql.ResourceStatus.Unknown);
                            }
                            else
                            {
                                if (indexState == LibraryIndexSql.IndexState.Indexed)
                                    indexState = LibraryIndexSql.IndexState.Unindexed;

                                conn.ExecuteNonQuery(@"
			update Resources
			set Version = @Version, Status = @Status
			where ResourceId = @ResourceId
			", "@ResourceId", revision.ResourceId, "@Version", revision.ResourceVersion, "@Status", LibraryIndexSql.ResourceStatus.Unknown);
                            }
                        }
                    }

                    // If we were canceled, we can't commit since "lastRevision" may not reflect the actual revision.
                    if (state.Canceled)
                        break;

                    // Missing or invalid main index files also force Unindexed, even if no
                    // resource changed.
                    if (!IsIndexValid(c_strIndexName))
                        indexState = LibraryIndexSql.IndexState.Unindexed;

                    conn.ExecuteNonQuery(@"
			update Info set LatestRevision = @Revision
			", "@Revision", lastRevision);
                    conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", indexState);

                    conn.CommitTransaction();

                    // The break comes after the commit, so the final empty pass still stores the
                    // revision and the state.
                    if (revisions.Count == 0)
                        break;
                }
            }

            // Both counts stay 0 when canceled. Otherwise UpdateResourceStatus fills them after
            // classifying the Unknown resources.
            indexableResourceCount = 0;
            mergeSourceResourceCount = 0;
            if (!state.Canceled)
                UpdateResourceStatus(libraryCatalog, resourceManager, reverseInterlinearManager, state, out indexableResourceCount, out mergeSourceResourceCount);
        }

        /// <summary>
        /// Gets information about the state of both library indexes.
        /// </summary>
        public LibraryIndexExtendedState GetExtendedState()
        {
            VerifyNotDisposed();

            bool bHasMainIndex, bMainHasExtraResources, bHasSupplementalIndex;
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection()) // Opening the conenction is important so it doesn't have to be opened for every query.
            {
                // Looks for any main-index row whose indexed version no longer matches a Resources
                // row, meaning a resource changed or vanished since the main build. A single such
                // row sets MainHasExtraResources.
                using (IDataReader reader = conn.ExecuteReader(@"
			select i.ResourceId from IndexedResources i
			where i.IndexType = 0 and i.ResourceId not in
				(select r.ResourceId from Resources r
				where r.ResourceId = i.ResourceId and r.Version = i.IndexedVersion)
			limit 1;
			", "StatusIndexed", LibraryIndexSql.ResourceStatus.Indexed))
                {
                    bMainHasExtraResources = reader.Read();
                }

                // This query and the next are identical except for the index type. Each reports
                // whether any resource with a current version has a committed indexed version in
                // that index.
                using (IDataReader reader = conn.ExecuteReader(@"
			select r.ResourceId, r.Version, i.IndexedVersion
			from Resources r join IndexedResources i on r.ResourceId = i.ResourceId
			where r.Version is not null and i.IndexType = @IndexType and i.IndexedVersion is not null;", "IndexType", 0))
                {
                    bHasMainIndex = reader.Read();
                }

                using (IDataReader reader = conn.ExecuteReader(@"
			select r.ResourceId, r.Version, i.IndexedVersion
			from Resources r join IndexedResources i on r.ResourceId = i.ResourceId
			where r.Version is not null and i.IndexType = @IndexType and i.IndexedVersion is not null;", "IndexType", 1))
                {
                    bHasSupplementalIndex = reader.Read();
                }
            }

            // Database rows alone are not enough; the files on disk must also be valid, so a
            // deleted index folder reads as absent.
            bHasMainIndex = bHasMainIndex && IsIndexValid(c_strIndexName);
            bHasSupplementalIndex = bHasSupplementalIndex && IsIndexValid(c_strSupplementalIndexName);

            return new LibraryIndexExtendedState(bHasMainIndex, bMainHasExtraResources, bHasSupplementalIndex);
        }

        internal IConnector CreateConnector()
        {
            // Gives other classes in the assembly connectors to the same LibraryIndex.db.
            return m_db.CreateConnector();
        }

        internal void CountIndexableResources(out long nUnindexedResourceCount, out long nSupplementalIndexCount, out long nIndexableResourceCount)
        {
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                CountIndexableResources(conn, out nUnindexedResourceCount, out nSupplementalIndexCount, out nIndexableResourceCount);
            }
        }

        private static void CountIndexableResources(IConnector connector, out long nUnindexedResourceCount, out long nSupplementalIndexCount, out long nIndexableResourceCount)
        {
            // Returns three counts in one row: resources waiting for indexing, resources with a
            // supplemental row, and all resources not marked NonIndexable. IndexResources uses the
            // first two to decide whether any work remains.
            using (connector.OpenConnection())
            using (IDataReader reader = connector.ExecuteReader(@"
			select
				(select count(*) from Resources where Status = @StatusNeedsIndexing),
				(select distinct count(r.ResourceId) from Resources r left outer join IndexedResources i on r.ResourceId = i.ResourceId where i.IndexType = 1),
				(select count(*) from Resources where Status != @StatusNonIndexable);",
                "StatusNeedsIndexing", LibraryIndexSql.ResourceStatus.NeedsIndexing,
                "StatusNonIndexable", LibraryIndexSql.ResourceStatus.NonIndexable))
            {
                Verify.IsTrue(reader.Read());
                reader.GetValues(out nUnindexedResourceCount, out nSupplementalIndexCount, out nIndexableResourceCount);
            }
        }

        internal int CountNonIndexedResources()
        {
            // Counts every resource whose status is neither Indexed nor NonIndexable, such as
            // NeedsIndexing or Unknown ones.
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            using (IDataReader reader = conn.ExecuteReader(@"select count(*) from Resources where Status != @StatusIndexed and Status != @StatusNonIndexable;",
                "StatusIndexed", LibraryIndexSql.ResourceStatus.Indexed,
                "StatusNonIndexable", LibraryIndexSql.ResourceStatus.NonIndexable))
            {
                Verify.IsTrue(reader.Read());
                return reader.GetInt32(0);
            }
        }

        private void UpdateResourceStatus(LibraryCatalog libraryCatalog, ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager, IWorkState state, out int indexableResourceCount, out int mergeSourceResourceCount)
        {
            LibraryIndexSql.IndexState indexState = GetIndexState();

            // The stored state sets the baseline. ShouldReindex or ShouldFullyReindex rebuild
            // everything, and only ShouldFullyReindex also deletes the existing files.
            bool bReindexAllResources = indexState == LibraryIndexSql.IndexState.ShouldReindex || indexState == LibraryIndexSql.IndexState.ShouldFullyReindex;
            bool bDeleteExistingIndex = indexState == LibraryIndexSql.IndexState.ShouldFullyReindex;

            if (bDeleteExistingIndex)
                Log.Info("Full re-index (and deletion of existing index) requested.");
            else if (bReindexAllResources)
                Log.Info("Re-index requested.");

            // Reverse interlinears are fetched once, so each changed resource is only checked
            // against this list.
            ReadOnlyCollection<string> listReverseInterlinears = reverseInterlinearManager.GetAllReverseInterlinears();
            using (IConnector conn = m_db.CreateConnector())
            using (conn.OpenConnection())
            {
                ReadOnlyCollection<ResourceIndexVersion> listResourcesToUpdate = GetUnknownResources(conn, state);
                UpdateStatusOfResources(conn, libraryCatalog, resourceManager, reverseInterlinearManager, listResourcesToUpdate, listReverseInterlinears, state);

                // After classification, indexableResourceCount is the number still to index and
                // mergeSourceResourceCount the number already indexed. Example: 10 NeedsIndexing,
                // 2 Unknown, 500 Indexed and 30 NonIndexable give 12 and 500.
                indexableResourceCount = (int)conn.ExecuteScalar<long>(@"select count(*) from Resources where Status != @StatusIndexed and Status != @StatusNonIndexable;",
                    "StatusIndexed", LibraryIndexSql.ResourceStatus.Indexed,
                    "StatusNonIndexable", LibraryIndexSql.ResourceStatus.NonIndexable);

                mergeSourceResourceCount = (int)conn.ExecuteScalar<long>(@"select count(*) from Resources where Status = @StatusIndexed;",
                    "StatusIndexed", LibraryIndexSql.ResourceStatus.Indexed);

                if (indexableResourceCount == 0)
                    Log.Info("No resources need to be indexed.");
                else
                    Log.Info("{0:n0} resources need to be indexed, and will be merged into an index of {1:n0} resources.", indexableResourceCount, mergeSourceResourceCount);
            }

            // If the index we have is corrupt, we must reindex so that we don't "merge" it.
            if (!bDeleteExistingIndex && IsIndexCorrupt(state))
            {
                bReindexAllResources = true;
                bDeleteExistingIndex = true;
                Log.Info("Re-indexing because the existing index is corrupt or missing.");
            }


            // If the index we have is too old to merge, we must re-index it.
            if (!bReindexAllResources && IsMainIndexTooObsoleteToMerge())
            {
                // An obsolete main index makes the build cover every resource, but it does not
                // force deletion of the existing files first.
                bReindexAllResources = true;
                Log.Info("Re-indexing because the existing index uses an old format.");
            }

            // Deletion runs now so the files are gone before IndexResources starts. If it is
            // incomplete, m_bDeleteExistingIndex stays true and later calls retry.
            if (bDeleteExistingIndex)
            {
                m_bDeleteExistingIndex = true;
                using (IConnector conn = m_db.CreateConnector())
                using (conn.OpenConnection())
                {
                    TryDeleteExistingIndex(conn);
                }
            }

            if (bReindexAllResources)
            {
                // Instead of "merging" a now-invalid main index with a supplemental index, we just combine the counts here to represetn all resources.
                indexableResourceCount += mergeSourceResourceCount;

                // Always "indexing" all resources when we're in this state since we will re-index all resources completely.
                // It's possible that there aren't very many resources to index but that they're all in the supplemental index.
                // In such a case, most of the logic around "merging" indexes would be false, and we wouldn't end up
                // re-indexing the supplemental index. This resolves that problem.
                mergeSourceResourceCount = 0;

                // We won't be merging after all since we need to build a new index from all resources.
                Log.Info("Final count: {0:n0} resources need to be indexed; no merge necessary.", indexableResourceCount);
                // The Info state is rewritten so IndexResources reaches the same decision, even
                // when only the corrupt or obsolete check triggered it here.
                using (IConnector conn = m_db.CreateConnector())
                using (conn.OpenConnection())
                {
                    // If we're re-indexing the main index, then delete the supplemental index, too. The main index will then regenerate it.
                    DeleteSupplementalIndex(conn);
                    conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", bDeleteExistingIndex ? LibraryIndexSql.IndexState.ShouldFullyReindex : LibraryIndexSql.IndexState.ShouldReindex);
                }
            }
            else if (indexState == LibraryIndexSql.IndexState.ShouldMergeIndexes)
            {
                // A merge was requested without a rebuild. The count grows by the Indexed
                // resources that are not current in the main index; these sit in the supplemental
                // index and are counted again during the merge. Example: 12 to index plus 40 such
                // resources reports 52.
                using (IConnector conn = m_db.CreateConnector())
                using (conn.OpenConnection())
                {
                    // If we are indexing the supplemental index, we must update the indexable resource count to contain the number
                    // of resources that are in the supplemental index, since we count everything in the supplemental index during the index process.
                    int nSupplementalIndexCount = (int)conn.ExecuteScalar<long>(@"
			select count(r.ResourceId) from Resources r
			where r.ResourceId not in
				(select i.ResourceId from IndexedResources i
				where i.ResourceId = r.ResourceId and i.IndexedVersion = r.Version and i.IndexType = 0)
			and r.Status = @StatusIndexed;", "StatusIndexed", LibraryIndexSql.ResourceStatus.Indexed);

                    indexableResourceCount += nSupplementalIndexCount;
                    Log.Info("{0:n0} resources in the supplemental index need to be merged into an index of {1:n0} resources.", nSupplementalIndexCount, mergeSourceResourceCount);
                }
            }
        }

        private void IndexResources(IPausableWorkState threadOwnerWorkState, LibraryIndexWorkState state)
        {
            // Links the thread owner's cancellation and pause into the job state before any work,
            // so every later check sees both the caller's and the owner's cancellation.
            state.SetThreadOwnerWorkState(threadOwnerWorkState);
            
            lock (m_objIndexerLock)
            {
                // The indexer lock serializes whole jobs on this instance. The failure flag is
                // reset at the start of each job so an earlier failure does not carry over.
                m_bIndexingFailed = false;
                LibraryIndexSql.IndexState indexState = GetIndexState();

                // These flags follow the same rule as UpdateResourceStatus, which rewrote the
                // state so both places agree.
                bool bReindexAllResources = indexState == LibraryIndexSql.IndexState.ShouldReindex || indexState == LibraryIndexSql.IndexState.ShouldFullyReindex;
                bool bDeleteExistingIndex = indexState == LibraryIndexSql.IndexState.ShouldFullyReindex;

                // We've been scheduled for re-indexing, but we go ahead and verify that we really have indexable resources.
                if (!state.Canceled)
                {
                    long nUnindexedResourceCount, nSupplementalIndexCount, nIndexableResourceCount;

                    using (IConnector conn = state.CreateConnector())
                    using (conn.OpenConnection())
                        CountIndexableResources(conn, out nUnindexedResourceCount, out nSupplementalIndexCount, out nIndexableResourceCount);

                    Log.Info("{0} unindexed resources out of {1} indexable resources; supplemental index count is {2}.", nUnindexedResourceCount, nIndexableResourceCount, nSupplementalIndexCount);

                    // A requested full reindex deletes the files here as well, in case an earlier
                    // attempt left them in place.
                    if (bDeleteExistingIndex)
                    {
                        m_bDeleteExistingIndex = true;
                        using (IConnector conn = state.CreateConnector())
                        using (conn.OpenConnection())
                        {
                            TryDeleteExistingIndex(conn);
                        }
                    }

                    // If there are no un-indexed resource and the main index contains all resources
                    // AND there is no supplemental index, then we don't have to do anything; our indexes are up-to-date.
                    if (!bReindexAllResources && nUnindexedResourceCount == 0 && nSupplementalIndexCount == 0)
                    {
                        // With nothing waiting and no supplemental rows, the main index is
                        // complete, so only the state flag changes and no build runs.
                        Log.Info("All indexable resources are indexed in a single main index; marking index up-to-date.");
                        using (IConnector conn = state.CreateConnector())
                        using (conn.OpenConnection())
                        {
                            conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", LibraryIndexSql.IndexState.Indexed);
                        }
                    }
                    // If the main index needs to be fully re-built, "merging" would just be a waste of time. Instead,
                    // we simply ignore the supplemental index and build a new, main index that contains all resources at once.
                    else if (bReindexAllResources)
                    {
                        using (IConnector conn = state.CreateConnector())
                        using (conn.OpenConnection())
                        {
                            // Every indexable resource is queued again, including ones already
                            // Indexed, because the new main index is built from nothing.
                            conn.ExecuteNonQuery(@"update Resources set Status = @StatusNeedsIndexing where Status != @StatusNonIndexable;",
                                "StatusNeedsIndexing", LibraryIndexSql.ResourceStatus.NeedsIndexing,
                                "StatusNonIndexable", LibraryIndexSql.ResourceStatus.NonIndexable);
                        }

                        // Index type 0 makes IndexNextResource record build versions in the main
                        // rows. BuildIndex writes to a separate build folder and then swaps it in
                        // over the main index.
                        state.SetIndexType(0);
                        if (BuildIndex(state, c_strIndexName))
                        {
                            // Since the main index contains ALL resources, remove the supplemental index if we built successfully.
                            Log.Info("Main index is built; deleting supplemental index.");
                            using (IConnector conn = state.CreateConnector())
                            using (conn.OpenConnection())
                            {
                                // If we built the main index successfully, we don't need the supplemental index anymore,
                                // since the main index contains all resources.
                                DeleteSupplementalIndex(conn);
                            }
                        }
                    }
                    else
                    {
                        // If there are resources to be merged into the supplemental index or the supplemental is too old to merge, we update it.
                        if (nUnindexedResourceCount > 0 || IsSupplementalIndexObsolete())
                        {
                            using (IConnector conn = state.CreateConnector())
                            using (conn.OpenConnection())
                            {
                                // Resources already in the supplemental index are queued again
                                // along with the NeedsIndexing ones, because the supplemental
                                // index is rebuilt whole rather than extended.
                                conn.ExecuteNonQuery(@"update Resources set Status = @StatusNeedsIndexing where Status != @StatusNonIndexable and ResourceId in (select ResourceId from IndexedResources where IndexType = 1);",
                                    "StatusNeedsIndexing", LibraryIndexSql.ResourceStatus.NeedsIndexing,
                                    "StatusNonIndexable", LibraryIndexSql.ResourceStatus.NonIndexable);
                            }

                            // The merge below depends only on whether supplemental files exist
                            // afterwards, not on the result of this build.
                            state.SetIndexType(1);
                            BuildIndex(state, c_strSupplementalIndexName);
                        }

                        // If there is an index to merge the supplemental index into, the build was successful and the supplemental index
                        // exists, merge them now.
                        bool bSupplementalIndexExists;
                        // File existence, not database rows, decides whether a merge runs.
                        using (IndexInfo supplementalIndexInfo = CreateIndexInfo(c_strSupplementalIndexName))
                            bSupplementalIndexExists = supplementalIndexInfo.Exists;

                        if (bSupplementalIndexExists)
                        {
                            Log.Info("Merging supplemental index into main index.");
                            // The merge writes to index type 0. MergeIndexes reads the set of
                            // supplemental resources from the database itself.
                            state.SetIndexType(0);
                            if (MergeIndexes(state, c_strIndexName, c_strSupplementalIndexName, c_strIndexName))
                            {
                                // Once we've merged the supplemental index into the main index, remove the supplemental index.
                                Log.Info("Main index is updated; deleting supplemental index.");
                                using (IConnector conn = state.CreateConnector())
                                using (conn.OpenConnection())
                                {
                                    DeleteSupplementalIndex(conn);
                                }
                            }
                        }
                    }
                }

                // If we've canceled, then no work has been done, the index wasn't built properly [and couldn't be],
                // or there wasn't sufficient disk space, we need to go back to old state after the thread exits.
                if (state.Canceled || IsInsufficientDiskSpace() || m_bIndexingFailed)
                    ForceReindex(bDeleteExistingIndex || m_bIndexingFailed ? LibraryReindexType.RebuildIndex : bReindexAllResources ? LibraryReindexType.AddNew : LibraryReindexType.MergeIndexes);
            }

            // The state-changed event fires after the lock is released and after any ForceReindex
            // rollback, so every process reloads its searchers against the final files. The
            // rollback picks RebuildIndex after a failure or requested deletion, AddNew after a
            // plain rebuild, and MergeIndexes otherwise.
            m_cpeStateChanged.RaiseEvent();
            // Low disk space takes precedence over cancel or failure in the reported result. The
            // flag latches, so every later job on this instance also reports it.
            state.Done(IsInsufficientDiskSpace() ? LibraryIndexCreationResult.InsufficientDiskSpace : state.Canceled || m_bIndexingFailed ? LibraryIndexCreationResult.Canceled : LibraryIndexCreationResult.Success);
        }

        private void UpdateStatusOfResources(IConnector conn, LibraryCatalog libraryCatalog, ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager, ReadOnlyCollection<ResourceIndexVersion> resourcesToUpdate, ReadOnlyCollection<string> listReverseInterlinears, IWorkState state)
        {
            Log.Info("Checking {0} resources that may have changed since they were last indexed.", resourcesToUpdate.Count);

            // Each resource still marked Unknown is opened, given a final status and written back.
            // If the loop stops early on cancel, the remaining rows stay Unknown for the next run.
            foreach (ResourceIndexVersion unknownResource in resourcesToUpdate.UntilCanceled(state))
            {
                string strResourceId = unknownResource.ResourceId;
                var listOtherResourcesToUpdate = new List<string>();

                LibraryIndexSql.ResourceStatus status;
                // The resource is open only while its type, version and dependents are read; the
                // database writes happen after the scope closes.
                using (Scope scope = resourceManager.OpenResource(strResourceId, out Resource r))
                {
                    if (r is IIndexable && IncludeResource(strResourceId, libraryCatalog, reverseInterlinearManager))
                    {
                        // The status is Indexed when either index already holds the resource's
                        // current version, otherwise NeedsIndexing. Example: main holds v3,
                        // supplemental holds v4 and the resource is v4, so it is Indexed.
                        status = unknownResource.IndexedVersion == r.Version ||
                                 unknownResource.SupplementalIndexedVersion == r.Version ?
                            LibraryIndexSql.ResourceStatus.Indexed :
                            LibraryIndexSql.ResourceStatus.NeedsIndexing;

                        Log.Debug("Resource '{0}' has status {1}.", strResourceId, status);
                    }
                    else
                    {
                        Log.Debug("Resource '{0}' is not indexable or is up to date.", strResourceId);
                        // Resources that are not IIndexable, or that IncludeResource rejects,
                        // become NonIndexable and are excluded by later count and build queries.
                        status = LibraryIndexSql.ResourceStatus.NonIndexable;
                    }

                    // Datatypes can be accessed by other resources (Biblical Events, for example); resources of the
                    // map type need reindexing when any of these datatype resources change.
                    if (strResourceId == "DB:BIBLICAL-PEOPLE" || strResourceId == "DB:BIBLICAL-PLACES" || 
                        strResourceId == "DB:BIBLICAL-THINGS" || strResourceId == "DB:BIBLICAL-EVENTS")
                    {
                        // When any of the four listed data-type resources changes, every resource
                        // of the listed map resource type is also flagged for reindexing.
                        listOtherResourcesToUpdate.AddRange(libraryCatalog.GetResourcesByResourceType("zenmevio.biblicalplacesmaps", ResourceFieldSet.ResourceId).Select(x => x.ResourceId));
                    }

                    if (listReverseInterlinears.Contains(strResourceId))
                    {
                        // A changed reverse interlinear flags its associated resource, when it has
                        // one.
                        string strAssociatedResource = reverseInterlinearManager.GetAssociatedResourceForReverseInterlinear(strResourceId);
                        if (strAssociatedResource != null)
                            listOtherResourcesToUpdate.Add(strAssociatedResource);
                    }
                }

                // Every branch above assigns a concrete status, so Unknown here fails the
                // verification.
                Verify.IsTrue(status != LibraryIndexSql.ResourceStatus.Unknown);

                using (conn.OpenConnection())
                {
                    conn.ExecuteNonQuery(@"
			update Resources
			set Status = @Status
			where ResourceId = @ResourceId;
			", "Status", status, "ResourceId", strResourceId);
                }

                foreach (string strOtherResourceId in listOtherResourcesToUpdate)
                {
                    // Dependent resources must also pass IncludeResource, so unavailable or
                    // private ones are not flagged.
                    if (IncludeResource(strOtherResourceId, libraryCatalog, reverseInterlinearManager))
                    {
                        Log.Debug("Resource '{0}' needs indexing because resource '{1}' changed.", strOtherResourceId, strResourceId);
                        using (conn.OpenConnection())
                        {
                            conn.ExecuteNonQuery(@"
			update Resources
			set Status = @Status
			where ResourceId = @ResourceId;
			", "Status", LibraryIndexSql.ResourceStatus.NeedsIndexing, "ResourceId", strOtherResourceId);
                        }
                    }
                }
            }
        }

        private static ReadOnlyCollection<ResourceIndexVersion> GetUnknownResources(IConnector conn, IWorkState state)
        {
            // Each row holds the resource id and the indexed versions from its main and
            // supplemental rows, null where no row exists. UpdateStatusOfResources compares both
            // against the resource's current version.
            using (conn.OpenConnection())
            using (IDataReader reader = conn.ExecuteReader(@"
			select r.ResourceId,
				(select IndexedVersion from IndexedResources i where i.ResourceId = r.ResourceId and i.IndexType = 0),
				(select IndexedVersion from IndexedResources i where i.ResourceId = r.ResourceId and i.IndexType = 1)
			from Resources r where Status = 0;
			"))
            {
                // Enumerate only Unknown status resources (which were added or updated since the last time we ran).
                return reader.ReadToEnd(state, delegate(IDataRecord record)
                {
                    return
                    new ResourceIndexVersion(record.GetValue<string>(0), record.GetValue<string>(1), record.GetValue<string>(2));
                });
            }
        }        

        /// <summary>
        /// If the current index revision is less than the current revision, upgrade.
        /// </summary>
        private void UpgradeIndexRevision(LibraryCatalog libraryCatalog, IConnector conn, int currentIndexRevision)
        {
            // Advances exactly one revision per call. The only caller skips revision 2, and any
            // other value throws.
            switch (currentIndexRevision)
            {
                case 0:
                    // Revision 0 to 1 runs the overridable cleanup, then records revision 1 on the
                    // same connection and transaction.
                    RemovePersonalBiblesFromBibleIndex(libraryCatalog, conn);
                    conn.ExecuteNonQuery("update Info set IndexRevision = @IndexRevision", "IndexRevision", 1);
                    break;
                case 1:
                    // Revision 1 to 2 follows the same pattern with the second overridable
                    // cleanup.
                    RemoveLorvinixResourcesFromPersonalBookIndex(libraryCatalog, conn);
                    conn.ExecuteNonQuery("update Info set IndexRevision = @IndexRevision", "IndexRevision", 2);
                    break;
                default:
                    throw new InvalidOperationException(StringUtility.FormatInvariant("Can't upgrade from index revision {0}.", currentIndexRevision));
            }
        }

        /// <summary>
        /// Remove personal (report) bibles from our bible index. It's more obvious to users that
        /// "the ones they put in there" aren't showing up, so we automatically update the index.
        /// The user can always force a reindex of all resources if necessary.
        /// </summary>
        protected virtual void RemovePersonalBiblesFromBibleIndex(LibraryCatalog libraryCatalog, IConnector conn)
        {
        }

        /// <summary>
        /// Remove resource content like BibleResourcesWithNewFootnotes that would have been extracted as part of personal books,
        /// but should actually appear as standalone resources. The user can always force a reindex of all resources if necessary.
        /// </summary>
        protected virtual void RemoveLorvinixResourcesFromPersonalBookIndex(LibraryCatalog libraryCatalog, IConnector conn)
        {
        }

        protected virtual bool IncludeResource(string resourceId, LibraryCatalog libraryCatalog, ReverseInterlinearManager reverseInterlinearManager)
        {
            // Admits resources that the catalog reports as available and that are not private
            // personal books; subclasses can override this rule.
            return LibraryCatalogUtility.IsResourceAvailable(libraryCatalog, resourceId) && !LibraryCatalogUtility.IsPrivatePersonalBook(libraryCatalog, resourceId);
        }

        /// <summary>
        /// Remove the listed resources from our resource tables without ever removing the entries from our tables.
        /// That allows us to properly handle any updates to those resources, if they happen at any point in the future.
        /// </summary>
        protected void RemoveResourcesFromIndex(IConnector conn, IEnumerable<string> resourceIds)
        {
            // Marking a resource NonIndexable keeps its Resources row, so later revisions are
            // still compared against it. Deleting its IndexedResources rows removes it from both
            // indexes' bookkeeping; this method does not touch the index files.
            foreach (string resourceId in resourceIds)
            {
                conn.ExecuteNonQuery("update Resources set Status = @NonIndexable where ResourceId = @ResourceId",
                    "NonIndexable", LibraryIndexSql.ResourceStatus.NonIndexable, "ResourceId", resourceId);

                conn.ExecuteNonQuery("delete from IndexedResources where ResourceId = @ResourceId",
                    "ResourceId", resourceId);
            }
        }

        private bool IsIndexCorrupt(IWorkState state)
        {
            // Checks both indexes together. The supplemental info is cast to FileSystemIndexInfo,
            // which is the type CreateIndexInfo returns.
            using (IndexInfo main = CreateIndexInfo(c_strIndexName))
            using (IndexInfo supplemental = CreateIndexInfo(c_strSupplementalIndexName))
            {
                return Indexer.IsIndexCorrupt(main, (FileSystemIndexInfo) supplemental, state);
            }
        }

        private bool IsMainIndexTooObsoleteToMerge()
        {
            using (IndexInfo main = CreateIndexInfo(c_strIndexName))
            {
                // A main index that fails this check cannot be merged into, so
                // UpdateResourceStatus schedules a rebuild of every resource.
                return Indexer.IsIndexTooObsoleteToMerge(main);
            }
        }

        private bool IsSupplementalIndexObsolete()
        {
            using (IndexInfo supplemental = CreateIndexInfo(c_strSupplementalIndexName))
            {
                // Uses the same test as the main index. A supplemental index that fails it is
                // rebuilt from its resources rather than merged as it is.
                return Indexer.IsIndexTooObsoleteToMerge(supplemental);
            }
        }

        private bool BuildIndex(LibraryIndexWorkState state, string strIndexName)
        {
            // The default is up to 3 helper threads besides the calling one. An integer
            // MaxIndexingThreads value under the current user's registry key caps the total, so
            // the helper count becomes that value minus 1, clamped to 0 through 3. Example: 2
            // gives 1 helper, 1 or 0 give none, and 10 still gives 3.
            int nMaxAdditionalThreads = 3;
            using (RegistryKey lorvinix4 = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Lorvinix4"))
            {
                if (lorvinix4 != null)
                {
                    object objMaxIndexingThreads = lorvinix4.GetValue("MaxIndexingThreads");
                    if (objMaxIndexingThreads is int)
                    {
                        nMaxAdditionalThreads = Math.Max(0, Math.Min(nMaxAdditionalThreads, (int)objMaxIndexingThreads - 1));
                        Log.Info("Setting additional indexing thread count to {0} from registry.", nMaxAdditionalThreads);
                    }
                }
            }

            // SetResourcesToIndex fills the work state's queue and returns its length, which sizes
            // the progress. GetResourcesToIndex has already marked the index Indexing.
            return DoBuildIndex(state, state.SetResourcesToIndex(GetResourcesToIndex(state)), strIndexName, nMaxAdditionalThreads);
        }

        internal static IEnumerable<string> GetResourcesToIndex(ILibraryIndexWorkState state)
        {
            // Sets Info.IndexState to Indexing first, so GetState reports Building. It then reads
            // every NeedsIndexing id, and ReadToEnd collects them before the reader closes.
            using (IConnector conn = state.CreateConnector())
            using (conn.OpenConnection())
            {
                conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", LibraryIndexSql.IndexState.Indexing);

                using (IDataReader reader = conn.ExecuteReader(@"select ResourceId from Resources where Status = @StatusNeedsIndexing;",
                    "StatusNeedsIndexing", LibraryIndexSql.ResourceStatus.NeedsIndexing))
                {
                    return reader.ReadToEnd(r => r.GetValue<string>(0));
                }
            }
        }

        internal bool DoBuildIndex(ILibraryIndexWorkState state, int nResourceCount, string strIndexName, int nMaxAdditionalThreads)
        {
            var sw = Stopwatch.StartNew();

            // Builds into a separate "-build" folder so the live index stays readable;
            // ReplaceIndex swaps it in later.
            string strNewIndexName = strIndexName + "-build";

            using (FileSystemIndexInfo info = new FileSystemIndexInfo(m_strLibraryIndexFolder, strNewIndexName))
            using (Indexer indexer = new Indexer(info, state.IndexerProgress))
            {
                Log.Info("Creating a new library index '{0}' (type {1}) in {2}", strNewIndexName, state.IndexType, info.Folder);

                var listAdditionalThreads = new List<Thread>();

                // Helpers are also limited to the processor count minus one. Example: 4 cores with
                // a cap of 3 give 3 helpers, 2 cores give 1, and one core gives 0. Progress is
                // initialized for the helpers plus the calling thread.
                int nAdditionalThreadCount = Math.Min(nMaxAdditionalThreads, Environment.ProcessorCount - 1);
                state.IndexerProgress.Initialize(nResourceCount, nAdditionalThreadCount + 1);

                // For a supplemental build, the new index is seeded from the main index's lexicon
                // and prepared as a compatible supplement. A corrupt main index sets the failure
                // flag, which skips indexing and later schedules a full rebuild.
                if (state.IndexType == 1)
                {
                    // We're indexing the supplemental index, so delete all postings for objects in the index.
                    try
                    {
                        using (FileSystemIndexInfo mainInfo = new FileSystemIndexInfo(m_strLibraryIndexFolder, c_strIndexName))
                        {
                            indexer.ReplaceLexicon(mainInfo, state);
                            indexer.PrepareForCompatibleSupplement(mainInfo, state);
                        }
                    }
                    catch (CorruptIndexException ex)
                    {
                        ApplicationUtility.LogException(ex, "Failed to prepare supplemental index; will reindex.");
                        m_bIndexingFailed = true;
                    }
                }

                // Signals all processes after the database already reads Indexing, so searchers
                // reload and GetState shows Building.
                m_cpeStateChanged.RaiseEvent();

                if (!m_bIndexingFailed)
                {
                    // The helper threads and the calling thread pull ids from the same locked
                    // queue until it is empty, canceled, out of disk space or failed. The joins
                    // wait for every helper before postings are written.
                    for (int i = 0; i < nAdditionalThreadCount; ++i)
                    {
                        Thread thr = new Thread(SecondaryIndexThread)
                        {
                            Name = StringUtility.FormatInvariant("LibraryIndexer{0}", i + 1),
                            Priority = ThreadPriority.Lowest
                        };
                        listAdditionalThreads.Add(thr);
                        ThreadData data = new ThreadData(state, indexer);
                        thr.Start(data);
                    }
                    IndexResources(state, indexer);

                    Log.Info("Waiting for background threads to finish.");
                    foreach (var thr in listAdditionalThreads)
                    {
                        thr.Join();
                    }
                }

                // A pause holds here before the choice between writing postings and canceling the
                // indexer.
                state.WaitWhilePaused();

                if (!state.Canceled && !IsInsufficientDiskSpace() && !m_bIndexingFailed)
                {
                    Log.Info("Finished indexing resources (in {0}); writing postings.", TimeSpanUtility.FormatForLogging(sw.Elapsed));
                    indexer.WritePostings(state);
                }
                else
                {
                    indexer.Cancel();
                }
            }

            // The swap is skipped only on failure. ReplaceIndex receives the work state and the
            // disk-space check to handle cancel and low space.
            if (!m_bIndexingFailed)
            {
                ReplaceIndex(state, strIndexName, strNewIndexName);
            }

            state.WaitWhilePaused();

            // On success, one transaction marks the index Indexed and promotes each build version
            // of this index type to its indexed version. It also drops rows whose resource
            // produced no version and turns every NeedsIndexing status into Indexed.
            if (!state.Canceled && !IsInsufficientDiskSpace() && !m_bIndexingFailed)
            {
                using (IConnector conn = state.CreateConnector())
                using (conn.OpenConnection())
                using (conn.BeginTransaction())
                {
                    conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", LibraryIndexSql.IndexState.Indexed);

                    conn.ExecuteNonQuery(@"
			update IndexedResources set IndexedVersion = IndexBuildVersion where IndexType = @IndexType;
			delete from IndexedResources where IndexedVersion is null and IndexType = @IndexType;
			", "IndexType", state.IndexType);

                    conn.ExecuteNonQuery(@"update Resources set Status = @StatusNew where Status = @StatusOld;",
                        "StatusOld", LibraryIndexSql.ResourceStatus.NeedsIndexing,
                        "StatusNew", LibraryIndexSql.ResourceStatus.Indexed);

                    conn.CommitTransaction();
                }

                sw.Stop();
                Log.Info("Library indexing completed in {0}.", TimeSpanUtility.FormatForLogging(sw.Elapsed));

                return true;
            }
            else
            {
                // If canceled, we must remove all state information for the resources we've added to the index.
                // This way, when indexing starts again, the process will start over as if the index was fresh.

                using (IConnector conn = state.CreateConnector())
                using (conn.OpenConnection())
                {
                    // Resetting to Unindexed clears the Building flag and makes
                    // NeedsUpdateFromResourceManager report that an update is needed.
                    conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", LibraryIndexSql.IndexState.Unindexed);
                }

                Log.Info("Library indexing canceled, failed, or ran out of storage space; deleting temporary files.");

                // Only the partial "-build" folder is deleted; the live index folder is left as it
                // was.
                using (IndexInfo info = CreateIndexInfo(strNewIndexName))
                    info.Delete();

                return false;
            }
        }

        internal bool MergeIndexes(ILibraryIndexWorkState state, string strBigIndexName, string strSmallIndexName, string strNewIndexName)
        {
            Stopwatch sw = Stopwatch.StartNew();

            // The merge writes to "-build" beside the target and is swapped over it afterwards, as
            // in DoBuildIndex.
            string strOutputIndexName = strNewIndexName + "-build";

            Log.Info("Merging indexes '{0}' and '{1}' into {2} in {3}", strBigIndexName, strSmallIndexName, strNewIndexName, m_strLibraryIndexFolder);

            using (IConnector conn = state.CreateConnector())
            using (conn.OpenConnection())
            {
                // Marks Indexing for the duration of the merge, so GetState reports Building.
                conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", LibraryIndexSql.IndexState.Indexing);
            }

            // Resources with a supplemental row tell the merge which documents to take from the
            // small index. The set is read once, before merging begins.
            var setSupplementalResourceIds = GetSupplementalResources().ToSet();

            using (IndexInfo outputInfo = CreateIndexInfo(strOutputIndexName))
            using (Indexer indexer = new Indexer(outputInfo, state.IndexerProgress))
            using (FileSystemIndexInfo bigInfo = new FileSystemIndexInfo(m_strLibraryIndexFolder, strBigIndexName))
            using (FileSystemIndexInfo smallInfo = new FileSystemIndexInfo(m_strLibraryIndexFolder, strSmallIndexName))
            {
                // For IndexType == 1, we should only index those resources that belong to that index.
                try
                {
                    // IsInsufficientDiskSpace is passed as a callback so the merge can stop when
                    // space runs low. A corrupt input sets the failure flag, which later schedules
                    // a full rebuild.
                    indexer.MergeIndexes(bigInfo, smallInfo, state, state.IndexerProgress, setSupplementalResourceIds, IsInsufficientDiskSpace);
                }
                catch (CorruptIndexException ex)
                {
                    ApplicationUtility.LogException(ex, "Failed to merge indexes; will reindex.");
                    m_bIndexingFailed = true;
                }
            }

            if (!m_bIndexingFailed)
                ReplaceIndex(state, strNewIndexName, strOutputIndexName);

            sw.Stop();

            // Success requires no cancel, no low disk space and no failure; only then does the
            // database record the merged state.
            bool bSuccessful = !state.Canceled && !IsInsufficientDiskSpace() && !m_bIndexingFailed;
            if (bSuccessful)
			{
                Log.Info("Library index merge completed in {0}.", sw.Elapsed);

                using (IConnector conn = state.CreateConnector())
                using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
                    // We need to remove resources indexed together in one type from being indexed in the other type as well
                    conn.ExecuteNonQuery(@"
			delete from IndexedResources where IndexType = 0 and ResourceId in (select ResourceId from IndexedResources where IndexType = 1);
			update IndexedResources set IndexType = 0 where IndexType = 1;");

                    conn.ExecuteNonQuery(@"
			update Info
			set IndexState = @IndexState;
			", "@IndexState", LibraryIndexSql.IndexState.Indexed);

                    // All rows are type 0 by now, so promoting build versions covers every row,
                    // including those just moved from the supplemental index.
                    conn.ExecuteNonQuery(@"
			update IndexedResources set IndexedVersion = IndexBuildVersion where IndexType = @IndexType;
			delete from IndexedResources where IndexedVersion is null and IndexType = @IndexType;
			", "IndexType", c_nIndexTypeMain);

                    conn.CommitTransaction();
				}
			}

			return bSuccessful;
		}

		internal void SetMinimumFreeDiskSpace(long minimumFreeDiskSpace)
		{
			// Changes the threshold for later checks only; a low-space result that has already
			// latched stays latched.
			m_minimumFreeDiskSpace = minimumFreeDiskSpace;
		}

        private void DeleteSupplementalIndex(IConnector conn)
        {
            // Rows are removed before the files, so the database stops pointing at the
            // supplemental index even when deleting the files fails and only a warning is logged.
            using (conn.OpenConnection())
            {
                conn.ExecuteNonQuery(@"delete from IndexedResources where IndexType = 1;");
            }

            using (IndexInfo info = CreateIndexInfo(c_strSupplementalIndexName))
            {
                if (info.Exists && !info.Delete())
                {
                    Log.Warn("Supplemental index couldn't be deleted.");
                }
            }
        }

        private void ReplaceIndex(ILibraryIndexWorkState state, string strIndexName, string strNewIndexName)
        {
            // Moves the built folder over the target in the same library index folder; the new
            // name is the source and the index name is the destination.
            FileSystemIndexInfoUtility.ReplaceIndex(state, IsInsufficientDiskSpace, Log, m_strLibraryIndexFolder, strNewIndexName, m_strLibraryIndexFolder, strIndexName);
        }

        private void SecondaryIndexThread(object objState)
        {
            Log.Info("Starting additional library indexing thread.");
            // Entry point for each helper thread, which runs the same loop as the calling thread
            // on the shared indexer.
            ThreadData data = (ThreadData)objState;
            IndexResources(data.WorkState, data.Indexer);
            if (!data.WorkState.Canceled)
                Log.Info("No more resources to index; stopping thread.");
            else
                Log.Info("Indexing was canceled; stopping thread.");
        }

        private void IndexResources(ILibraryIndexWorkState state, Indexer indexer)
        {
            // This try-catch around the thread makes sure that the thread does not blow up and kill USER processes.
            try
            {
                // Every thread stops once any thread sets m_bIndexingFailed, because the loop
                // rechecks the shared flag before each resource. Exceptions other than the two
                // caught types are not handled here.
                while (!m_bIndexingFailed)
                {
                    if (!IndexNextResource(state, indexer))
                        break;
                }
            }
            catch (CorruptIndexException ex)
            {
                ApplicationUtility.LogException(ex, "Failure during indexing; will reindex.");
                m_bIndexingFailed = true;
            }
            catch (IndexingException ex)
            {
                ApplicationUtility.LogException(ex, "Failure during indexing; will reindex.");
                m_bIndexingFailed = true;
            }
        }

		private bool IndexNextResource(ILibraryIndexWorkState state, Indexer indexer)
		{
			state.WaitWhilePaused();

			// If we were canceled, don't process any resources.
			if (state.Canceled)
				return false;

			// Each thread retries a pending deletion of the old index before taking a resource.
			// TryDeleteExistingIndex clears the flag once both folders are gone.
			if (m_bDeleteExistingIndex)
			{
                using (IConnector conn = state.CreateConnector())
				using (conn.OpenConnection())
				{
                    TryDeleteExistingIndex(conn);
				}
			}

            // Stop indexing if disk space has run out.
            if (IsInsufficientDiskSpace())
                return false;

            // Get the resource ID safely, so only one thread at a time can update our list.
            string strResourceId = state.GetNextResourceId();

            // If we were canceled, don't process any resources, anymore.
            state.WaitWhilePaused();
            if (state.Canceled || strResourceId == null)
                return false;

            Resource resource;

            // The resource stays open while its content is fed to the shared indexer, and a timed
            // log entry records how long it took.
            using (Scope logScope = LogUtility.TimedInfo(Log, "Indexing {0}", strResourceId))
            using (Scope scope = state.ResourceManager.OpenResource(strResourceId, out resource))
			{
				// If there's no resource version string, the resource is not indexable and we will
				// never make the null -> non-null transition (since the version of the resource is
				// not likely to change).
				string strResourceVersion = null;
                // A resource that is not IIndexable still gets an IndexedResources row with a null
                // build version, which a later successful build deletes.
                if (resource is IIndexable indexable)
				{
					strResourceVersion = resource.Version;
					try
					{
						if (!state.Canceled)
						{
                            indexable.IndexContent(indexer, state.ResourceManager, state.ReverseInterlinearManager, state.LibraryCatalog, state);
                        }
                    }
					catch (ResourceFailureException ex)
					{
                        // A failure in one resource is logged, and the resource is still recorded
                        // with its version, so a single bad resource does not stop the build.
                        Log.Error("Error while indexing '{0}': {1}", strResourceId, ex.Message);
					}
				}

				state.WaitWhilePaused();

                if (state.Canceled)
                    return false;

                // NOTE: Don't cancel while this transaction is open. This always needs to commit.
                using (IConnector conn = state.CreateConnector())
                using (conn.OpenConnection())
                using (conn.BeginTransaction())
                {
                    // A first-time resource gets a row with a null IndexedVersion; an existing row
                    // only has its build version updated. IndexedVersion changes only when
                    // DoBuildIndex or MergeIndexes commits.
                    string strResult = conn.ExecuteScalar<string>(@"select ResourceId from IndexedResources where ResourceId = @ResourceId and IndexType = @IndexType;",
                        "IndexType", state.IndexType,
                        "ResourceId", strResourceId);

                    if (strResult == null)
                    {
                        conn.ExecuteNonQuery(@"
			insert into IndexedResources(ResourceId, IndexType, IndexedVersion, IndexBuildVersion)
			values(@ResourceId, @IndexType, null, @IndexBuildVersion);",
                            "@ResourceId", strResourceId,
                            "@IndexBuildVersion", strResourceVersion,
                            "IndexType", state.IndexType);
                    }
                    else
                    {
                        conn.ExecuteNonQuery(@"update IndexedResources set IndexBuildVersion = @IndexBuildVersion where ResourceId = @ResourceId and IndexType = @IndexType;",
                            "@ResourceId", strResourceId,
                            "@IndexBuildVersion", strResourceVersion,
                            "IndexType", state.IndexType);
                    }

                    conn.CommitTransaction();
                }

                // Returning true asks the caller's loop for the next resource; every false return
                // ends this thread's loop.
                return true;
            }
        }

        private bool IsInsufficientDiskSpace()
        {
            // Once low space is detected, the flag latches and later calls skip the file-system
            // query. The lock serializes the check across indexer threads. Example: with the
            // default threshold, 900 MB free trips it and logs 900 MB.
            lock (m_lockDiskSpaceCheck)
            {
                if (!m_bInsufficientDiskSpace)
                {
                    long lFreeBytes = DirectoryUtility.GetAvailableFreeSpace(m_strLibraryIndexFolder);
                    if (lFreeBytes < m_minimumFreeDiskSpace)
                    {
                        Log.Warn("Insufficient disk space ({0:n0} MB free in '{1}'); stopping library indexing.", lFreeBytes / 1024 / 1024, m_strLibraryIndexFolder);
                        m_bInsufficientDiskSpace = true;
                    }
                }
                return m_bInsufficientDiskSpace;
            }
        }

        private void TryDeleteExistingIndex(IConnector conn)
        {
            lock (m_lockDeleteExistingIndex)
            {
                // Does nothing unless a deletion is pending.
                if (!m_bDeleteExistingIndex)
                    return;

                // Removes the supplemental rows and files first, then the main files.
                DeleteSupplementalIndex(conn);

                using (IndexInfo indexInfo = CreateIndexInfo(c_strIndexName))
                using (IndexInfo supplementalIndexInfo = CreateIndexInfo(c_strSupplementalIndexName))
                {
                    if (indexInfo.Exists)
                        indexInfo.Delete();

                    // The flag stays set while either folder still exists, so the next call tries
                    // again.
                    m_bDeleteExistingIndex = indexInfo.Exists || supplementalIndexInfo.Exists;
                }
            }
        }

        private void OnSearcherCorruptIndexDetected(object sender, CorruptIndexEventArgs e)
        {
            // Forwards corruption reports from the shared searchers, with this index as the
            // sender.
            CorruptIndexDetected.Raise(this, e);
        }

        /// <summary>
        /// The folder names of the two indexes within the library index folder; builds use the same
        /// names with a "-build" suffix.
        /// </summary>
        private const string c_strIndexName = "index";
        private const string c_strSupplementalIndexName = "supplemental";
        /// <summary>
        /// The IndexType column values: 0 marks main rows and 1 supplemental rows, matching the
        /// literals in the SQL above.
        /// </summary>
        private const int c_nIndexTypeMain = 0;
        private const int c_nIndexTypeSupplemental = 1;
        /// <summary>
        /// The number of revisions read per transaction in UpdateFromResourceManager.
        /// </summary>
        private const int c_nRevisionBatchSize = 50;

        private readonly string m_strLibraryIndexFolder;
        private readonly SearchProcessors m_processor;
        private readonly object m_objIndexerLock;
        private readonly object m_lockDiskSpaceCheck;
        /// <summary>
        /// Latched to true by IsInsufficientDiskSpace; nothing in this class clears it.
        /// </summary>
        private bool m_bInsufficientDiskSpace;
        private CrossProcessEvent m_cpeStateChanged;

        private LocalFileDatabase m_db;
        private WorkStateThreadOwner<LibraryIndexWorkState> m_threadOwner;

        private readonly object m_objResourceIndexLock;
        private readonly object m_objDataTypesLock;
        /// <summary>
        /// Caches built by GetIndexedResources and GetDataTypes; null means not yet built or
        /// invalidated by a state change.
        /// </summary>
        private Dictionary<string, int> m_dictResourceIndex;
        private ReadOnlyCollection<DataType> m_listDataTypes;
        /// <summary>
        /// Set by ForceReindex, after which CanRebuildMainIndex returns false.
        /// </summary>
        private bool m_bScheduledReindexing;
        private long m_minimumFreeDiskSpace;
        /// <summary>
        /// Shared by all indexer threads of a job. Any thread that sets it stops the others, turns
        /// the result into Canceled and schedules a full rebuild.
        /// </summary>
        private bool m_bIndexingFailed;

        private readonly object m_lockDeleteExistingIndex;
        /// <summary>
        /// True while old index files remain to be deleted; read and cleared under
        /// m_lockDeleteExistingIndex.
        /// </summary>
        private bool m_bDeleteExistingIndex;

        private readonly object m_lockSearchers;
        /// <summary>
        /// The shared searchers that callers receive clones of, guarded by m_lockSearchers.
        /// </summary>
        private Searcher m_mainSearcher;
        private Searcher m_supplementalSearcher;
        private readonly Logger Log;

        /// <summary>
        /// Holds data per-thread so we don't have a significant number of per-thread member variables.
        /// </summary>
        private sealed class ThreadData
        {
            /// <summary>
            /// Bundles the work state and the shared indexer into the single object that
            /// Thread.Start accepts.
            /// </summary>
            public ThreadData(ILibraryIndexWorkState workState, Indexer indexer)
            {
                m_workState = workState;
                m_indexer = indexer;
            }

            public ILibraryIndexWorkState WorkState
            {
                get { return m_workState; }
            }

            public Indexer Indexer
            {
                get { return m_indexer; }
            }

            private readonly ILibraryIndexWorkState m_workState;
            private readonly Indexer m_indexer;
        }

        /// <summary>
        /// What the build, merge and per-resource steps need from a job: the index type being
        /// written, the managers and catalog for opening resources, a connector factory, a
        /// thread-shared queue of ids and progress reporting.
        /// </summary>
        public interface ILibraryIndexWorkState : IPausableWorkState
        {
            int IndexType { get; }
            ResourceManager ResourceManager { get; }
            ReverseInterlinearManager ReverseInterlinearManager { get; }
            LibraryCatalog LibraryCatalog { get; }
            IConnector CreateConnector();
            string GetNextResourceId();
            IIndexerProgress IndexerProgress { get; }
        }

        /// <summary>
        /// Job state handed to the worker thread. It combines the caller's cancellation and pause
        /// with the thread owner's, and holds the queue of ids that all indexer threads draw from.
        /// </summary>
        private class LibraryIndexWorkState : ILibraryIndexWorkState, IDisposable
        {
            public LibraryIndexWorkState(IPausableWorkState stateParent, ResourceManager resourceManager, ReverseInterlinearManager reverseInterlinearManager, LibraryCatalog libraryCatalog, Func<IConnector> createConnector, IIndexerProgress progress, Action<LibraryIndexCreationResult> fnDone)
            {
                m_lock = new object();
                m_stateParent = stateParent;
                m_resourceManager = resourceManager;
                m_reverseInterlinearManager = reverseInterlinearManager;
                m_libraryCatalog = libraryCatalog;
                m_createConnector = createConnector;
                m_progress = progress;
                m_fnDone = fnDone;
                // Until SetThreadOwnerWorkState runs, cancellation follows only the caller's
                // token. WaitWhilePaused requires that call first, because the owner state is
                // still null.
                m_cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(m_stateParent.CancellationToken);
            }

            public void SetThreadOwnerWorkState(IPausableWorkState state)
            {
                m_stateThreadOwner = state;

                // Replaces the old linked source with one linked to both tokens, so canceling
                // either the caller or the thread owner cancels the job.
                m_cancellationTokenSource.Dispose();
                // Doing it this way disregards any cancellation token passed to the scoped connector or WaitWhilePaused handled for us by the thread owner.
                m_cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(m_stateParent.CancellationToken, m_stateThreadOwner.CancellationToken);
            }

            public void SetIndexType(int nIndexType)
            {
                m_nIndexType = nIndexType;
            }

            public int SetResourcesToIndex(IEnumerable<string> listResourceIds)
            {
                // Can be called once per work state; a second call fails Verify.IsNull. Each job
                // calls BuildIndex at most once, and merging does not refill the queue.
                Verify.IsNull(m_queueResourceIds);
                m_queueResourceIds = new Queue<string>(listResourceIds);
                return m_queueResourceIds.Count;
            }

            public bool Canceled { get { return m_cancellationTokenSource.IsCancellationRequested; } }

            public void WaitWhilePaused()
            {
                // Blocks while either the caller's state or the thread owner's state is paused,
                // waiting on the caller first.
                m_stateParent.WaitWhilePaused();
                m_stateThreadOwner.WaitWhilePaused();
            }

            public int IndexType { get { return m_nIndexType; } }
            public ResourceManager ResourceManager { get { return m_resourceManager; } }
            public ReverseInterlinearManager ReverseInterlinearManager { get { return m_reverseInterlinearManager; } }
            public LibraryCatalog LibraryCatalog { get { return m_libraryCatalog; } }

            public IConnector CreateConnector()
            {
                return m_createConnector();
            }

            public string GetNextResourceId()
            {
                string result;
                lock (m_lock)
                    result = m_queueResourceIds.Count == 0 ? null : m_queueResourceIds.Dequeue();
                return result;
            }

            public IIndexerProgress IndexerProgress
            {
                get { return m_progress; }
            }

            public void Done(LibraryIndexCreationResult result)
            {
                // Runs the completion callback on the thread that calls Done, which is the worker
                // thread in IndexResources.
                m_fnDone(result);
            }

            public CancellationToken CancellationToken { get { return m_cancellationTokenSource.Token; } }

            public void Dispose()
            {
                m_cancellationTokenSource.Dispose();
            }

            private readonly object m_lock;
            private readonly IPausableWorkState m_stateParent;
            private readonly ResourceManager m_resourceManager;
            private readonly ReverseInterlinearManager m_reverseInterlinearManager;
            private readonly LibraryCatalog m_libraryCatalog;
            private readonly Func<IConnector> m_createConnector;
            private readonly IIndexerProgress m_progress;
            private readonly Action<LibraryIndexCreationResult> m_fnDone;
            private IPausableWorkState m_stateThreadOwner;
            private int m_nIndexType;
            private Queue<string> m_queueResourceIds;
            private CancellationTokenSource m_cancellationTokenSource;
        }

        /// <summary>
        /// A snapshot of one Unknown resource's id and the versions recorded for it in the main and
        /// supplemental indexes; either version is null when that index has no row.
        /// </summary>
        private struct ResourceIndexVersion
        {
            public ResourceIndexVersion(string strResourceId, string strIndexedVersion, string strSupplementalIndexedVersion)
            {
                m_strResourceId = strResourceId;
                m_strIndexedVersion = strIndexedVersion;
                m_strSupplementalIndexedVersion = strSupplementalIndexedVersion;
            }

            public string ResourceId
            {
                get { return m_strResourceId; }
            }

            public string IndexedVersion
            {
                get { return m_strIndexedVersion; }
            }

            public string SupplementalIndexedVersion
            {
                get { return m_strSupplementalIndexedVersion; }
            }

            private readonly string m_strResourceId;
            private readonly string m_strIndexedVersion;
            private readonly string m_strSupplementalIndexedVersion;
        }
    }
}
