/*
 * Stores user-defined resource collections in a SQLite file that sits beside a library catalog,
 * and turns any collection into a list of catalog record IDs sorted by title. A collection can be
 * stored, system (trait-based), or implicit (tag, rating or series). The constructor opens,
 * creates or upgrades the database and subscribes to catalog events. Create, modify and delete
 * write rows in a transaction, mark them Modified for sync, then call
 * WhenResourceCollectionsChanged. That method clears the lock-guarded result cache, bumps its
 * version, may restart background precomputation, and raises ResourceCollectionsChanged.
 * Evaluation recurses through included and excluded collections using a per-call memo, and stores
 * a result in the shared cache only if the version has not moved. A nested repository lets a sync
 * client read and write the same tables.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Text.RegularExpressions;

using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Invariant;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts.ResourceCollections;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;
using Lorvinix.Documents.Contracts;

using Myrt = System.Int64;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Use this class to manage resource collections within a <see cref="LibraryCatalog"/>.
	/// </summary>
	/// <remarks>
	/// Resource collections are meant to be used as a sidebar filter in library or search
	/// results presentation UI, allowing the user to subset resources in the library or
	/// search result.
	/// </remarks>
	public sealed class ResourceCollectionManager : DisposableService
	{
		/// <summary>
		/// The names of these enum members are formatted into SQL table, column and parameter
		/// names, so they must match the schema. For example, Included with Resource gives the
		/// table IncludedResources and the column IncludedResourceId.
		/// </summary>
		private enum FilterCondition { Included, Excluded }
		private enum FilterType { Resource, Collection }

		private static readonly Logger Log = LogManager.GetLogger("ResourceCollectionManager");

		/// <summary>
		/// A new database is created directly at this version. Older files are stepped forward by
		/// UpgradeDatabase: 6 to 7, 7 to 8, then 8 to 9.
		/// </summary>
		private const int c_nCurrentSchemaVersion = 9;
		/// <summary>
		/// ResourceCollections holds one row per collection, with its include and exclude query
		/// strings and its sync columns. The four association tables list explicitly included or
		/// excluded resources and collections. A resource row keeps both a record ID, which may be
		/// null, and the resource ID text, so the record ID can be resolved again later.
		/// </summary>
		private const string c_strSqlCreateDatabase = @"
CREATE TABLE Info (
	Version INTEGER NOT NULL,
	LibraryCatalogId TEXT NOT NULL
);

CREATE TABLE ResourceCollections (
	ResourceCollectionId GUID PRIMARY KEY,
	Title TEXT,
	IncludedLibraryCatalogQuery TEXT,
	ExcludedLibraryCatalogQuery TEXT,	
	SyncState int not null,	
	SyncDate text,
	IsDeleted int not null,
	ExcludeFromParallelResources int not null,
	SyncRevision Integer
);

CREATE INDEX ResourceCollections_Title ON ResourceCollections(Title);

CREATE TABLE IncludedResources (
	ResourceCollectionId GUID NOT NULL,
	IncludedRecordId INTEGER,
	IncludedResourceId TEXT NOT NULL
);

CREATE TABLE IncludedCollections (
	ResourceCollectionId GUID NOT NULL,
	IncludedCollectionId GUID NOT NULL
);

CREATE TABLE ExcludedResources (
	ResourceCollectionId GUID NOT NULL,
	ExcludedRecordId INTEGER,
	ExcludedResourceId TEXT NOT NULL
);

CREATE TABLE ExcludedCollections (
	ResourceCollectionId GUID NOT NULL,
	ExcludedCollectionId GUID NOT NULL
);";
		/// <summary>
		/// New rows always start with IsDeleted 0. CreateResourceCollection runs this through
		/// ExecuteNonQuery, so the trailing rowid select has no effect there.
		/// </summary>
		internal const string c_strSqlInsertCollection = @"
			INSERT INTO ResourceCollections (ResourceCollectionId, Title, ExcludeFromParallelResources, IncludedLibraryCatalogQuery, ExcludedLibraryCatalogQuery, SyncState, SyncDate, IsDeleted) 
				VALUES (@ResourceCollectionId, @Title, @ExcludeFromParallelResources, @IncludedLibraryCatalogQuery, @ExcludedLibraryCatalogQuery, @SyncState, @SyncDate, 0);
			SELECT last_insert_rowid();";
		/// <summary>
		/// Empties both query columns and deletes every association row owned by one collection. It
		/// keeps the row itself, its title and its sync columns. Callers run it before writing
		/// replacement rules and before a delete.
		/// </summary>
		internal const string c_strSqlClearCollectionRules = @"
UPDATE ResourceCollections SET IncludedLibraryCatalogQuery=NULL, ExcludedLibraryCatalogQuery=NULL WHERE ResourceCollectionId=@ResourceCollectionId;
DELETE FROM IncludedResources WHERE ResourceCollectionId=@ResourceCollectionId;
DELETE FROM IncludedCollections WHERE ResourceCollectionId=@ResourceCollectionId;
DELETE FROM ExcludedResources WHERE ResourceCollectionId=@ResourceCollectionId;
DELETE FROM ExcludedCollections WHERE ResourceCollectionId=@ResourceCollectionId;";
		internal const string c_strSqlAddAssociatedResourceIdFormat = "INSERT INTO {0}Resources (ResourceCollectionId, {0}RecordId,  {0}ResourceId) VALUES (@ResourceCollectionId, @{0}RecordId, @{0}ResourceId);";
		internal const string c_strSqlAddAssociatedCollectionFormat = "INSERT INTO {0}Collections (ResourceCollectionId, {0}CollectionId) VALUES (@ResourceCollectionId, @{0}CollectionId);";
		private const string c_strSqlSetInitialInfo = "INSERT INTO Info (Version, LibraryCatalogId) VALUES (@Version, @LibraryCatalogId);";
		private const string c_strSqlGetDatabaseInfo = "SELECT Version, LibraryCatalogId FROM Info;";
		/// <summary>
		/// A soft delete: the row stays with IsDeleted = 1 and is marked for sync. Every read query
		/// in this class filters on IsDeleted &lt;&gt; 1.
		/// </summary>
		private const string c_strSqlDeleteCollection = @"update ResourceCollections set IsDeleted = 1, SyncState = @SyncState, SyncDate = @SyncDate 
			WHERE ResourceCollectionId=@ResourceCollectionId";
		/// <summary>
		/// Removes this collection from the rules of other collections, so they no longer include
		/// or exclude it.
		/// </summary>
		private const string c_strSqlDeleteCollectionFromDependentRules = @"
DELETE FROM IncludedCollections WHERE IncludedCollectionId=@ResourceCollectionId;
DELETE FROM ExcludedCollections WHERE ExcludedCollectionId=@ResourceCollectionId;";
		private const string c_strSqlSetCollectionRules = @"UPDATE ResourceCollections SET Title=@Title, IncludedLibraryCatalogQuery=@IncludedLibraryCatalogQuery, ExcludedLibraryCatalogQuery=@ExcludedLibraryCatalogQuery, SyncState = @SyncState, SyncDate = @SyncDate WHERE ResourceCollectionId=@ResourceCollectionId;";
		private const string c_strSqlUpdateExcludeFromParallelResources = @"UPDATE ResourceCollections SET ExcludeFromParallelResources=@ExcludeFromParallelResources, SyncState = @SyncState, SyncDate = @SyncDate WHERE ResourceCollectionId=@ResourceCollectionId;";
		private const string c_strSqlGetExcludeFromParallelResources = @"SELECT ExcludeFromParallelResources FROM ResourceCollections WHERE ResourceCollectionId=@ResourceCollectionId;";
		private const string c_strSqlGetCollections = "SELECT ResourceCollectionId, Title, ExcludeFromParallelResources FROM ResourceCollections where IsDeleted <> 1;";
		private const string c_strSqlGetCollection = "SELECT ResourceCollectionId, Title, ExcludeFromParallelResources FROM ResourceCollections WHERE ResourceCollectionId=@ResourceCollectionId and IsDeleted <> 1;";
		/// <summary>
		/// When several live collections share a title, this returns the one with the greatest
		/// SyncDate text.
		/// </summary>
		private const string c_strSqlGetCollectionByTitle = "SELECT ResourceCollectionId, Title, ExcludeFromParallelResources FROM ResourceCollections WHERE Title=@Title and IsDeleted <> 1 ORDER BY SyncDate DESC LIMIT 1;";
		private const string c_strSqlGetCollectionDescription = "SELECT ResourceCollectionId, Title, IncludedLibraryCatalogQuery, ExcludedLibraryCatalogQuery FROM ResourceCollections WHERE ResourceCollectionId=@ResourceCollectionId AND IsDeleted <> 1;";
		private const string c_strSqlGetAssociatedResourcesFormat = "SELECT {0}RecordId, {0}ResourceId FROM {0}Resources WHERE ResourceCollectionId=@ResourceCollectionId;";
		/// <summary>
		/// The join drops referenced collections that are soft-deleted. The three selected columns
		/// come in the order ReadCollectionInfo expects: ID, title, flag.
		/// </summary>
		private const string c_strSqlGetAssociatedCollectionsFormat = "SELECT {0}Collections.{0}CollectionId, ResourceCollections.Title, ResourceCollections.ExcludeFromParallelResources FROM {0}Collections JOIN ResourceCollections ON {0}Collections.{0}CollectionId=ResourceCollections.ResourceCollectionId WHERE {0}Collections.ResourceCollectionId=@ResourceCollectionId and IsDeleted <> 1;";
		/// <summary>
		/// The update matches on resource ID only, so every row of that table holding the resource
		/// ID gets the record ID, whichever collection owns the row.
		/// </summary>
		private const string c_strSqlUpdateResourceRecordId = "update {0}Resources set {0}RecordId = @RecordId where {0}ResourceId = @ResourceId;";
		/// <summary>
		/// A value of 1 means the collection is excluded from parallel resources. New collections
		/// get this value, and it is also the answer when a collection's flag cannot be read.
		/// </summary>
		private const int c_nDefaultExcludeFromParallelResources = 1;
		/// <summary>
		/// Guards m_collectionRecordsCache and m_collectionRecordsCacheVersion, which the UI thread
		/// and the background cache work both touch.
		/// </summary>
		private readonly object m_lock;
		/// <summary>
		/// Holds evaluated results keyed by ResourceCollectionInfo.CacheId. Entries live until
		/// WhenResourceCollectionsChanged removes them.
		/// </summary>
		private readonly Dictionary<Guid, CollectionRecordIds> m_collectionRecordsCache; 
		/// <summary>
		/// SetSystemResourceCollections replaces this as a whole, without taking m_lock.
		/// </summary>
		private ReadOnlyCollection<ResourceCollectionInfo> m_systemCollections = ListUtility.CreateReadOnlyCollection<ResourceCollectionInfo>();
		/// <summary>
		/// Bumped on every invalidation. EvaluateAndCacheResourceFilter reads it before evaluating
		/// and caches only if it is unchanged afterwards, so a result built from data that changed
		/// mid-evaluation is not stored.
		/// </summary>
		private int m_collectionRecordsCacheVersion;
		/// <summary>
		/// A single shared empty result. It is returned on cancellation and used as a memo
		/// placeholder while a collection is being evaluated.
		/// </summary>
		private static readonly CollectionRecordIds s_emptyCollectionRecordIds = new CollectionRecordIds(ListUtility.CreateReadOnlyCollection<Myrt>());
		private LocalFileDatabase m_db;
		private LibraryCatalog m_catalog;
		private AsyncWorkGroup m_workGroup;
		private AsyncWorkItemController m_updateCacheController;
		/// <summary>
		/// Set by CacheCollectionInfo and never cleared in this class. Once it is on, each change
		/// schedules a background re-evaluation of all collections.
		/// </summary>
		private bool m_isBackgroundCollectionCachingEnabled;
		private static readonly TimeSpan s_shortDelay = TimeSpan.FromSeconds(1);

		#region Initialization

		/// <summary>
		/// Initializes a new instance of <see cref="ResourceCollectionManager"/>
		/// based on resource collections stored at the given path.
		/// </summary>
		/// <param name="strResourceCollectionManagerFolder">
		/// Path to existing folder where the resource collection data is stored, or will be
		/// stored if there are not collections yet.
		/// </param>
		/// <param name="catalog">
		/// <see cref="LibraryCatalog"/> used to discover matching resources from queries by
		/// this instance.  Alternatively, an existing <see cref="ResourceCollectionManager"/>
		/// can be got from <see cref="LibraryCatalog.GetResourceCollectionManager"/>.
		/// </param>
		public ResourceCollectionManager(string strResourceCollectionManagerFolder, LibraryCatalog catalog)
		{
			// The folder must already exist; only the database file inside it is created.
			if (strResourceCollectionManagerFolder == null)
				throw new ArgumentNullException("strResourceCollectionManagerFolder");
			if (catalog == null)
				throw new ArgumentNullException("catalog");

			DirectoryInfo albums = new DirectoryInfo(strResourceCollectionManagerFolder);
			if (!albums.Exists)
				throw new ArgumentException("Resource collection manager folder does not exist: " + strResourceCollectionManagerFolder, "strResourceCollectionManagerFolder");

			m_lock = new object();

			m_collectionRecordsCache = new Dictionary<Guid, CollectionRecordIds>();

			// The database lives in a fixed file name inside the given folder.
			string strPath = Path.Combine(albums.FullName, "ResourceCollectionManager.db");

			m_catalog = catalog;
			// Disposing the catalog disposes this manager. Any index change clears the whole
			// result cache. Dispose(bool) removes both handlers.
			m_catalog.Disposing += LibraryCatalog_Disposing;
			m_catalog.IndexModified += LibraryCatalog_IndexModified;

			// Set up the database
			m_db = SQLiteUtility.CreateLocalFileDatabase(strPath,
				conn => conn.UpgradeDatabase(c_nCurrentSchemaVersion, 
					c =>
					{
						// Reads the single Info row as (version, catalog ID) for the upgrade
						// helper. An empty table yields the default info value.
						using (var reader = c.ExecuteReader(c_strSqlGetDatabaseInfo))
						{
							if (reader.Read())
							{
								long nVersion;
								string strLibraryCatalogId;
								reader.GetValues(out nVersion, out strLibraryCatalogId);
								return LocalFileDatabaseInfo.Create((int) nVersion, strLibraryCatalogId);
							}
						}
						return default(LocalFileDatabaseInfo<string>);
					},
					UpgradeDatabase,
					existingSchemaVersion => LocalFileDatabaseUtility.BackUpDatabaseFile(strPath, existingSchemaVersion.ToString(Culture.Invariant.FormatCultureInfo)),
					existingLibraryCatalogId =>
					{
						// Anyone who had a library catalog ID of "" should have earlier been migrated to have an actual ID.
						// This conditional prevents clearing those shortcut IDs in the future.
						if (existingLibraryCatalogId != m_catalog.LibraryCatalogId)
						{
							// Record IDs are only meaningful for one catalog. When the stored
							// catalog ID differs, every cached record ID is nulled and the new ID
							// is saved. The resource ID text is kept, so UpdateRecordIds can
							// resolve fresh record IDs the next time a collection is evaluated.
							conn.ExecuteNonQuery(
								@"update IncludedResources set IncludedRecordId=null;
								update ExcludedResources set ExcludedRecordId=null;
								update Info set LibraryCatalogId=@LibraryCatalogId",
								"LibraryCatalogId", m_catalog.LibraryCatalogId);
						}
					}),

				conn =>
				{
					// Initialize the database if it didn't already exist
					conn.ExecuteNonQuery(c_strSqlCreateDatabase);

					// The Info row records the schema version and the catalog ID. These are the
					// values later read back at open and compared against the current catalog.
					conn.ExecuteNonQuery(c_strSqlSetInitialInfo,
						"Version", c_nCurrentSchemaVersion,
						"LibraryCatalogId", m_catalog.LibraryCatalogId);

					// Adds the table the sync client uses for its bookkeeping, so a fresh database
					// is ready for CreateSyncClient.
					conn.CreateSyncInfoTable();
				});

			// Owns background cache updates started by WhenResourceCollectionsChanged. OnDisposing
			// disposes it.
			m_workGroup = new AsyncWorkGroup();
		}

		/// <summary>
		/// Creates a sync client for the resource catalog collections
		/// </summary>
		/// <param name="webServiceRequestSettings"></param>
		/// <param name="userEventManager"></param>
		/// <returns></returns>
		public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			// The repository subscribes to this manager's SyncRequested, so local edits notify the
			// returned client.
			var repository = new OurSyncClientRepository(this);

			// The base URI comes from configuration under the given key, with "sync" as the second
			// argument.
			var serviceUri = ServiceEndpointUtility.GetConfigurationUri("ResourceCollectionsSyncBaseUri", "sync");
			var itemService = new JsonSyncService<ResourceCollectionSyncItem>(serviceUri,
				repository.ClientId, webServiceRequestSettings, null);
			// Hosts whose name begins with "internal." get indented JSON.
			if (serviceUri.Host.StartsWith("internal.", StringComparison.Ordinal))
				itemService.IndentsJson = true;

			var settings = new SyncClientSettings
			{
				UserEventManager = userEventManager,
				UserEventName = ResourceCollectionSyncItem.ServiceName
			};
			return new SyncClient(repository, itemService, settings);
		}

		/// <summary>
		/// Maps ResourceCollectionSyncItem to the same tables the manager uses. IsParallel is the
		/// inverse of ExcludeFromParallelResources (flag 1 means not parallel). IsDeleted is stored
		/// as 1 or 0. Item IDs are converted to and from the GUID key.
		/// </summary>
		private sealed class OurSyncClientRepository : SqliteSyncClientRepository<ResourceCollectionSyncItem>
		{
			private readonly ResourceCollectionManager m_manager;

			public OurSyncClientRepository(ResourceCollectionManager manager)
			{
				m_manager = manager;
				// Every RaiseSyncRequested from the manager's create, modify, delete and migration
				// paths becomes RaiseItemModified on this repository.
				m_manager.SyncRequested += (s, e) => this.RaiseItemModified();
			}

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				// Inserts a bare row marked deleted (IsDeleted 1) and excluded from parallel
				// resources. The manager's read queries skip it until UpdateItem writes the real
				// values. Exactly one row must be inserted.
				int rowsAffected = this.Connector.ExecuteNonQuery(@"insert into ResourceCollections (ResourceCollectionId, SyncState, IsDeleted, ExcludeFromParallelResources)
					values (@ResourceCollectionId, @SyncState, 1, 1)",
				"ResourceCollectionId", ConvertItemIdToDatabaseId(itemId),
				"SyncState", itemState);

				if (rowsAffected != 1)
					throw new InvalidOperationException("Failed to create resource collection sync item");
			}

			protected override ResourceCollectionSyncItem ReadItem(string itemId)
			{
				ResourceCollectionSyncItem item = null;
				Guid id = (Guid)this.ConvertItemIdToDatabaseId(itemId);
				// Reads the row whether or not it is soft-deleted, so a deleted collection is
				// still reported to sync with IsDeleted set.
				using (var reader = this.Connector.ExecuteReader(@"
						select Title, IncludedLibraryCatalogQuery, ExcludedLibraryCatalogQuery, SyncDate, ExcludeFromParallelResources, SyncRevision, IsDeleted
						from ResourceCollections
						where ResourceCollectionId = @ResourceCollectionId",
					"ResourceCollectionId", id))
				{
					if (reader.Read())
					{
						// SyncDate text becomes ModifiedDate. Any flag value other than 1 reads as
						// parallel, so both 0 and 2 give IsParallel = true.
						item = new ResourceCollectionSyncItem()
						{
							Id = itemId,
							Title = reader.GetValue<string>(0),
							IncludedQuery = reader.GetValue<string>(1),
							ExcludedQuery = reader.GetValue<string>(2),
							ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(3)),
							IsParallel = reader.GetValue<int>(4) != 1,
							RevisionNumber = reader.GetValue<long?>(5),
							IsDeleted = reader.GetValue<int>(6) == 1,
						};
					}
				}
				if (item != null)
				{
					// The four ID lists are filled from the association tables only when the row
					// exists; a missing row returns null.
					this.PopulateItemFromResourcesAndCollections(id, item);
					return item;
				}
				return null;
			}

			protected override void UpdateItem(ResourceCollectionSyncItem item, SyncClientItemState itemState)
			{
				var id = (Guid)this.ConvertItemIdToDatabaseId(item.Id);

				// Existing rules are cleared first, so the incoming lists replace the association
				// rows instead of adding to them.
				this.Connector.ExecuteNonQuery(c_strSqlClearCollectionRules, "ResourceCollectionId", id);
				// item.ModifiedDate must have a value; its .Value is read to fill SyncDate. The
				// deleted flag, parallel flag and revision all come from the incoming item.
				int rowsAffected = this.Connector.ExecuteNonQuery(
					@"update ResourceCollections
					set Title = @Title,
						IncludedLIbraryCatalogQuery = @IncludedQuery,
						ExcludedLIbraryCatalogQuery = @ExcludedQuery,
						SyncState = @SyncState,
						SyncDate = @SyncDate,
						IsDeleted = @IsDeleted,
						ExcludeFromParallelResources = @ExcludeFromParallelResources,
						SyncRevision = @SyncRevision
					where ResourceCollectionId = @Id",
					"Id", id,
					"Title", item.Title,
					"IncludedQuery", item.IncludedQuery,
					"ExcludedQuery", item.ExcludedQuery,
					"SyncState", itemState,
					"SyncDate", item.ModifiedDate.Value.ToIso8601(),
					"IsDeleted", item.IsDeleted ? 1 : 0,
					"ExcludeFromParallelResources", item.IsParallel ? 0 : 1,
					"SyncRevision", item.RevisionNumber);

				// Exactly one row must match the ID; otherwise the update is reported as failed.
				if (rowsAffected != 1)
					throw new InvalidOperationException("Failed to udpate item");

				// Deleted items get no association rows back, because
				// PopulateResourcesAndCollectionsFromItem returns early for them.
				this.PopulateResourcesAndCollectionsFromItem(id, item);
			}

			protected override void DeleteItem(string itemId)
			{
				Guid id = (Guid)this.ConvertItemIdToDatabaseId(itemId);
				// This is a hard delete, unlike the manager's soft delete: the collection's own
				// rules go first, then the row itself.
				this.Connector.ExecuteNonQuery(ResourceCollectionManager.c_strSqlClearCollectionRules, "ResourceCollectionId", id);

				int rowsAffected = this.Connector.ExecuteNonQuery(
						@"delete from ResourceCollections where ResourceCollectionId = @Id",
					"Id", id);

				if (rowsAffected != 1)
					throw new InvalidOperationException("Failed to delete item from database");
			}

			protected override IConnector CreateConnector()
			{
				// Sync uses connectors from the same database object as the manager.
				return m_manager.m_db.CreateConnector();
			}

			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					// Tells the base repository which columns hold the ID, deleted flag, revision
					// and sync state.
					return new SqliteSyncClientRepositoryItemSchema()
						{
							TableName = "ResourceCollections",
							IdColumnName = "ResourceCollectionId",
							IsDeletedColumnName = "IsDeleted",
							RevisionNumberColumnName = "SyncRevision",
							StateColumnName = "SyncState"
						};
				}
			}

			protected override bool IsItemDeleted(string itemId)
			{
				int isDeleted = this.Connector.ExecuteScalar<int>(@"select IsDeleted
					from ResourceCollections 
					where ResourceCollectionId = @Id",
					"Id", this.ConvertItemIdToDatabaseId(itemId));
				// Only a stored 1 counts as deleted.
				return isDeleted == 1;
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				return ResourceCollectionSyncItem.ConvertGuidToId((Guid)databaseId);
			}

			protected override object ConvertItemIdToDatabaseId(string itemId)
			{
				return ResourceCollectionSyncItem.ConvertIdToGuid(itemId);
			}

			protected override void ReportChangingItems(ReadOnlyCollection<string> changingItemIds)
			{
				m_manager.ResourceCollectionsSyncChanging.Raise(this);
			}

			protected override void ReportChangedItems(ReadOnlyCollection<string> changedItemIds)
			{
				// Sync writes bypass the public methods, so the whole cache is invalidated and
				// ResourceCollectionsChanged is raised before ResourceCollectionsSyncChanged.
				m_manager.WhenResourceCollectionsChanged();
				m_manager.ResourceCollectionsSyncChanged.Raise(this);
			}

			private void PopulateItemFromResourcesAndCollections(Guid resourceCollectionId,
				ResourceCollectionSyncItem item)
			{
				// DisposeAfter closes each reader once ReadToEnd has consumed it. Resource lists
				// are read as strings and collection lists as GUIDs.
				item.IncludedResourceIds = this
					.ReadCollectionOrResources(FilterCondition.Included, FilterType.Resource, resourceCollectionId)
					.DisposeAfter(d => d.ReadToEnd(r => r.GetValue<string>(0)));

				item.ExcludedResourceIds = this
					.ReadCollectionOrResources(FilterCondition.Excluded, FilterType.Resource, resourceCollectionId)
					.DisposeAfter(d => d.ReadToEnd(r => r.GetValue<string>(0))) ;

				item.IncludedCollectionIds = this
					.ReadCollectionOrResources(FilterCondition.Included, FilterType.Collection, resourceCollectionId)
					.DisposeAfter(d => d.ReadToEnd(r => r.GetValue<Guid>(0))) ;

				item.ExcludedCollectionIds = this
					.ReadCollectionOrResources(FilterCondition.Excluded, FilterType.Collection, resourceCollectionId)
					.DisposeAfter(d => d.ReadToEnd(r => r.GetValue<Guid>(0))) ;

			}

			private IDataReader ReadCollectionOrResources(FilterCondition condition, FilterType type, Guid id)
			{
				// Builds the table and column from the two enums. For example, (Excluded,
				// Collection) gives "select ExcludedCollectionId from ExcludedCollections where
				// ...".
				string sql = StringUtility.FormatInvariant(
					"select {0}{1}Id from {0}{1}s where ResourceCollectionId = @ResourceCollectionId", condition, type);
				return this.Connector.ExecuteReader(sql, "ResourceCollectionId", id);
			}

			private void PopulateResourcesAndCollectionsFromItem(Guid resourceCollectionId,
				ResourceCollectionSyncItem item)
			{
				// A deleted item keeps no rules, so nothing is written back.
				if (item.IsDeleted)
					return;
				
				this.AddResources(resourceCollectionId, item.IncludedResourceIds, FilterCondition.Included);
				this.AddResources(resourceCollectionId, item.ExcludedResourceIds, FilterCondition.Excluded);
				this.AddCollections(resourceCollectionId, item.IncludedCollectionIds, FilterCondition.Included);
				this.AddCollections(resourceCollectionId, item.ExcludedCollectionIds, FilterCondition.Excluded);
			}
			
			private void AddResources(Guid guidCollectionId, IEnumerable<string> seqResourceIds,
				FilterCondition filterCondition)
			{
				foreach (var id in seqResourceIds)
				{
					// Synced resources arrive without record IDs, so RecordId is stored null.
					// UpdateRecordIds fills it from the resource ID when the collection is next
					// evaluated.
					this.Connector.ExecuteNonQuery(
						StringUtility.FormatInvariant(ResourceCollectionManager.c_strSqlAddAssociatedResourceIdFormat, filterCondition),
						"ResourceCollectionId", guidCollectionId,
						StringUtility.FormatInvariant("{0}RecordId", filterCondition), null,
						StringUtility.FormatInvariant("{0}ResourceId", filterCondition), id);
				}
			}

			private void AddCollections(Guid guidCollectionId, IEnumerable<Guid> seqCollectionIds,
				FilterCondition filterCondition)
			{
				foreach (var id in seqCollectionIds)
				{
					this.Connector.ExecuteNonQuery(
						StringUtility.FormatInvariant(c_strSqlAddAssociatedCollectionFormat, filterCondition),
						"ResourceCollectionId", guidCollectionId,
						StringUtility.FormatInvariant("{0}CollectionId", filterCondition), id);
				}
			}
		}

		/// <summary>
		/// Raised when the contents of the collection have changed.
		/// </summary>
		public event EventHandler ResourceCollectionsChanged;

		/// <summary>
		/// Raised when sync is changing local resource collections.
		/// </summary>
		public event EventHandler ResourceCollectionsSyncChanging;

		/// <summary>
		/// Raised when sync has completed changing local resource collections.
		/// </summary>
		public event EventHandler ResourceCollectionsSyncChanged;

		/// <summary>
		/// Private event: the only subscriber is the sync repository, which turns it into an
		/// item-modified notice.
		/// </summary>
		private event EventHandler SyncRequested;
		private void RaiseSyncRequested()
		{
			this.SyncRequested.Raise(this);
		}

		#endregion Initialization

		#region Public Methods

		/// <summary>
		/// Gets the collection of user created resource collections.
		/// </summary>
		public ReadOnlyCollection<ResourceCollectionInfo> GetUserResourceCollections()
		{
			VerifyNotDisposed();

			// Opens a short-lived connection per call and returns only collections that are not
			// soft-deleted.
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader(c_strSqlGetCollections))
				return reader.ReadToEnd(r => ReadCollectionInfo(r));
		}

		/// <summary>
		/// Sets the collection of built-in resource collections.
		/// </summary>
		/// <param name="traitBasedResourceCollections"></param>
		public void SetSystemResourceCollections(IEnumerable<TraitBasedResourceCollectionMetadata> traitBasedResourceCollections)
		{
			VerifyNotDisposed();

			// A null sequence gives an empty list. Each item becomes a System-kind info whose
			// parameters carry Title, Trait and IsSystem = "true". GetResourceFilter later reads
			// the Trait, and GetResourceCollection uses IsSystem to recognise the kind.
			m_systemCollections = traitBasedResourceCollections.EmptyIfNull().Select(
				x =>
					new ResourceCollectionInfo(this, ResourceCollectionKind.System, new ParametersDictionary(new[]
		             	{
		             		"Title", x.Title,
		             		"Trait", x.Trait,
		             		"IsSystem", "true"
		             	}))).ToReadOnlyCollection();

			// Clears the whole cache, with a 1-second delay for any background recompute.
			WhenResourceCollectionsChanged(delay: s_shortDelay);
		}

		/// <summary>
		/// Gets the collection of built-in resource collections.
		/// </summary>
		public ReadOnlyCollection<ResourceCollectionInfo> GetSystemResourceCollections()
		{
			VerifyNotDisposed();

			return m_systemCollections;
		}

		/// <summary>
		/// Gets the collection of all resource collections, built-in, user created, or implicit
		/// (e.g., by-tag).
		/// </summary>
		public ReadOnlyCollection<ResourceCollectionInfo> GetResourceCollections()
		{
			VerifyNotDisposed();

			// Tag, rating and series collections are rebuilt from the catalog on every call; none
			// of them is stored in the database.
			var seqUserTags = m_catalog.GetUserTags();
			var seqAllTags = seqUserTags.Select(strTag => new ResourceCollectionInfo(this, ResourceCollectionKind.Tag, ParametersForImplicitTagCollection(strTag)));
			var seqUserRatings = m_catalog.GetUserRatings();
			var seqAllRatings = seqUserRatings.Select(fRating => new ResourceCollectionInfo(this, ResourceCollectionKind.Rating, ParametersForImplicitRatingCollection(fRating)));
			var seqSeries = m_catalog.GetAllSeries();
			var seqAllSeries = seqSeries.Select(strSeries => new ResourceCollectionInfo(this, ResourceCollectionKind.Series, ParametersForImplicitSeriesCollection(strSeries)));

			// The order is user, system, tags, ratings, then series. Duplicates between kinds are
			// not merged.
			return GetUserResourceCollections().Concat(GetSystemResourceCollections()).Concat(seqAllTags).Concat(seqAllRatings).Concat(seqAllSeries).ToList().AsReadOnly();
		}

		/// <summary>
		/// Gets the collection with the given logical name.
		/// </summary>
		/// <param name="strName">
		/// The logical name of the <see cref="ResourceCollectionInfo"/> to get, generated by
		/// the <see cref="ResourceCollectionInfo"/> constructor.
		/// </param>
		/// <param name="fallBackToTitle">
		/// If false, ids will be matched directly. Resource collection ids are only valid for the
		/// installation for which they were created. Therefor, when restoring collections from
		/// another machine, you will need to set this to true so that a name lookup will be attempted.
		/// </param>
		public ResourceCollectionInfo GetResourceCollection(string strName, bool fallBackToTitle = false)
		{
			VerifyNotDisposed();

			if (string.IsNullOrEmpty(strName))
				return null;

			// The logical name is parsed back into key/value parameters. Stored collections carry
			// a CollectionId (and a Title); implicit kinds carry Tag, Rating, Series or IsSystem.
			var parameters = new ParametersDictionary(strName);
			string strResourceCollectionId;
			if (parameters.TryGetValue("CollectionId", out strResourceCollectionId))
			{
				Guid guidCollectionId;
				// An unparsable ID, or a missing or deleted row, falls through to the optional
				// title lookup.
				if (GuidUtility.TryParse(strResourceCollectionId, out guidCollectionId))
				{
					using (var conn = m_db.CreateConnector())
					using (conn.OpenConnection())
					using (var reader = conn.ExecuteReader(c_strSqlGetCollection, "ResourceCollectionId", guidCollectionId))
						if (reader.Read())
							return ReadCollectionInfo(reader);
				}

				string title;
				// The title lookup runs only when the caller asks for it, and picks the most
				// recent live collection with that exact title.
				if (fallBackToTitle && parameters.TryGetValue("Title", out title))
				{
					using (var conn = m_db.CreateConnector())
					using (conn.OpenConnection())
					using (var reader = conn.ExecuteReader(c_strSqlGetCollectionByTitle, "Title", title))
						if (reader.Read())
							return ReadCollectionInfo(reader);
				}

				Log.Error("Could not open collection with specified name: {0}", strName);
				return null;
			}
			else
			{
				// Handle implicitly created tag and rating based resource collections
				string strTitle;
				// The well-known AllResources title returns the shared instance instead of a new
				// info.
				if (parameters.TryGetValue("Title", out strTitle) && strTitle.Equals(ResourceCollectionInfo.AllResources.Title))
					return ResourceCollectionInfo.AllResources;

				ResourceCollectionKind kind;
				// Keys are tested in order Tag, Rating, Series, IsSystem. A name holding both Tag
				// and Series is therefore treated as a tag collection.
				if (parameters.ContainsKey("Tag"))
					kind = ResourceCollectionKind.Tag;
				else if (parameters.ContainsKey("Rating"))
					kind = ResourceCollectionKind.Rating;
				else if (parameters.ContainsKey("Series"))
					kind = ResourceCollectionKind.Series;
				else if (parameters.GetValueOrDefault("IsSystem") == "true")
					kind = ResourceCollectionKind.System;
				else
				{
					Log.Error("Could not open collection with specified name: {0}", strName);
					return null;
				}

				// Implicit collections are built from the parameters alone, with no lookup to
				// confirm the tag, rating, series or trait exists.
				return new ResourceCollectionInfo(this, kind, parameters);
			}
		}

		/// <summary>
		/// Creates a user specified resource collection.
		/// </summary>
		/// <param name="strTitle">
		/// The title of the new collection, to be shown to the user.
		/// </param>
		/// <param name="filter">
		/// A filter describing the new collection.
		/// </param>
		/// <returns>
		/// The newly created collection.
		/// </returns>
		public ResourceCollectionInfo CreateResourceCollection(string strTitle, ResourceFilter filter)
		{
			VerifyNotDisposed();

			if (filter == null)
				throw new ArgumentNullException("filter");

			// Exclude rules are optional, but include rules must be present because their query is
			// written directly.
			if (filter.IncludeRules == null)
				throw new ArgumentException("IncludeRules cannot be null.");

			Guid guidNewCollectionId = Guid.NewGuid();

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// Written as Modified with the current time, so the next sync uploads it.
				conn.ExecuteNonQuery(c_strSqlInsertCollection,
					"ResourceCollectionId", guidNewCollectionId,
					"Title", strTitle,
					"ExcludeFromParallelResources", c_nDefaultExcludeFromParallelResources,
					"IncludedLibraryCatalogQuery", filter.IncludeRules.LibraryCatalogQuery,
					"ExcludedLibraryCatalogQuery", (filter.ExcludeRules != null) ? filter.ExcludeRules.LibraryCatalogQuery : null,
					"SyncDate", DateTimeOffset.Now.ToIso8601(),
					"SyncState", SyncClientItemState.Modified);

				// Association rows are written in the same transaction as the collection row. If
				// any insert throws, the commit is never reached.
				SetAssociatedFilterRules(FilterCondition.Included, filter.IncludeRules, guidNewCollectionId, conn);

				if (filter.ExcludeRules != null)
					SetAssociatedFilterRules(FilterCondition.Excluded, filter.ExcludeRules, guidNewCollectionId, conn);

				conn.CommitTransaction();
			}

			// Kick off an update of the cache
			WhenResourceCollectionsChanged(guidNewCollectionId);
			this.RaiseSyncRequested();

			// The flag is passed as true, matching the default value just written.
			return new ResourceCollectionInfo(this, guidNewCollectionId, strTitle, true);
		}

		/// <summary>
		/// Gets the current ExcludeFromParallelResources flag for the resource collection.
		/// </summary>
		/// <param name="info">
		/// The resource collection to get the ExcludeFromParallelResources flag for.
		/// </param>
		public bool GetExcludeFromParallelResources(ResourceCollectionInfo info)
		{
			VerifyNotDisposed();

			if (info == null)
				throw new ArgumentNullException("info");

			var guidId = info.CollectionId;

			int nExcludeFromParallelResources;
			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			{
				// A null scalar, meaning no matching row, becomes the default 1 and so true. This
				// query does not filter on IsDeleted.
				nExcludeFromParallelResources = conn.ExecuteScalar<int?>(
					c_strSqlGetExcludeFromParallelResources,
					"ResourceCollectionId", guidId).GetValueOrDefault(c_nDefaultExcludeFromParallelResources);
			}

			return nExcludeFromParallelResources == 1;
		}

		/// <summary>
		/// Updates the ExcludeFromParallelResources flag for the resource collection with the given name.
		/// </summary>
		public void UpdateExcludeFromParallelResources(string strResourceCollectionName, bool bExcludeFromParallelResources)
		{
			VerifyNotDisposed();

			// Unknown names return null and are ignored. InvalidOperationException from the lookup
			// or the update is swallowed.
			try
			{
				var info = GetResourceCollection(strResourceCollectionName);
				if (info != null)
					UpdateExcludeFromParallelResources(info, bExcludeFromParallelResources);
			}
			catch (InvalidOperationException)
			{
			}
		}

		/// <summary>
		/// Updates the ExcludeFromParallelResources flag for the resource collection.
		/// </summary>
		public void UpdateExcludeFromParallelResources(ResourceCollectionInfo info, bool bExcludeFromParallelResources)
		{
			VerifyNotDisposed();

			if (info == null)
				throw new ArgumentNullException("info");

			var guidId = info.CollectionId;
			int excludeFromParallelResources;
			if (bExcludeFromParallelResources)
			{
				excludeFromParallelResources = 1;
			}
			else
			{
				excludeFromParallelResources = 0;
			}

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(
					c_strSqlUpdateExcludeFromParallelResources,
					"ExcludeFromParallelResources", excludeFromParallelResources,
					"SyncState", SyncClientItemState.Modified,
					"SyncDate", DateTimeOffset.Now.ToIso8601(),
					"ResourceCollectionId", guidId);

				conn.CommitTransaction();

				// Invalidation and the sync request run after the commit, while the connection is
				// still held.
				this.WhenResourceCollectionsChanged(collectionId:guidId);
				this.RaiseSyncRequested();
			}
		}

		/// <summary>
		/// Modifies an existing resource collection.
		/// </summary>
		/// <param name="info">
		/// The resource collection to modify.
		/// </param>
		/// <param name="strTitle">
		/// The new title of the collection, to be shown to the user.
		/// </param>
		/// <param name="filterNew">
		/// The new filter.
		/// </param>
		/// <returns>
		/// The modified collection.
		/// </returns>
		public ResourceCollectionInfo ModifyResourceCollection(ResourceCollectionInfo info, string strTitle, ResourceFilter filterNew)
		{
			VerifyNotDisposed();

			if (info == null)
				throw new ArgumentNullException("info");

			if (filterNew == null)
				throw new ArgumentNullException("filterNew");

			if (filterNew.IncludeRules == null)
				throw new ArgumentException("IncludeRules cannot be null.");

			// System collections are rejected because their rules come from catalog traits, not
			// from database rows.
			if (info.Kind == ResourceCollectionKind.System)
				throw new ArgumentException("System collections cannot be modified.", "info");

			// Trim leading and trailing whitespace (to be consistent with earlier builds, and
			// dictionary search)
			if (strTitle != null)
				strTitle = strTitle.Trim();

			// Stays false when the UPDATE matches the row. Zero rows modified means no row with
			// this ID exists, so a new collection is created after this transaction.
			bool fCreateNewCollection = false;
			Guid guidId = info.CollectionId;

			using (var conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// Clear out existing rules
				conn.ExecuteNonQuery(c_strSqlClearCollectionRules, "ResourceCollectionId", guidId);

				// Update the collection title
				int nCollectionsModified = conn.ExecuteNonQuery(c_strSqlSetCollectionRules,
					"Title", strTitle,
					"ResourceCollectionId", guidId,
					"IncludedLibraryCatalogQuery", filterNew.IncludeRules.LibraryCatalogQuery,
					"ExcludedLibraryCatalogQuery", (filterNew.ExcludeRules != null) ? filterNew.ExcludeRules.LibraryCatalogQuery : null,
					"SyncState", SyncClientItemState.Modified,
					"SyncDate", DateTimeOffset.Now.ToIso8601());

				if (nCollectionsModified == 0)
					fCreateNewCollection = true;
				else
				{
					SetAssociatedFilterRules(FilterCondition.Included, filterNew.IncludeRules, guidId, conn);

					if (filterNew.ExcludeRules != null)
						SetAssociatedFilterRules(FilterCondition.Excluded, filterNew.ExcludeRules, guidId, conn);
				}

				// The commit happens even when no row matched; the clear statements were then
				// no-ops.
				conn.CommitTransaction();
			}

			if (fCreateNewCollection)
				return CreateResourceCollection(strTitle, filterNew);
			else
			{
				WhenResourceCollectionsChanged(collectionId:guidId);
				RaiseSyncRequested();
				// The returned info keeps the caller's flag instead of re-reading it from the
				// database.
				return new ResourceCollectionInfo(this, guidId, strTitle, info.ExcludeFromParallelResources);
			}
		}

		/// <summary>
		/// Deletes an existing resource collection.
		/// </summary>
		/// <param name="info">
		/// The <see cref="ResourceCollectionInfo"/> for the collection to delete, typically obtained
		/// from <see cref="GetResourceCollections"/>.
		/// </param>
		/// <returns>
		/// true if successful, false if no collection matched the guid (and no error was reported).
		/// </returns>
		public bool DeleteResourceCollection(ResourceCollectionInfo info)
		{
			VerifyNotDisposed();

			bool fSuccess;
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				// First drops references from other collections, then this collection's own rules,
				// then soft-deletes the row. All three are in one transaction.
				conn.ExecuteNonQuery(c_strSqlDeleteCollectionFromDependentRules, "ResourceCollectionId", info.CollectionId);
				conn.ExecuteNonQuery(c_strSqlClearCollectionRules, "ResourceCollectionId", info.CollectionId);
				int nResult = conn.ExecuteNonQuery(c_strSqlDeleteCollection, 
					"ResourceCollectionId", info.CollectionId,
					"SyncState", SyncClientItemState.Modified,
					"SyncDate", DateTimeOffset.Now.ToIso8601());
				// Success means the soft-delete matched at least one row. The events below fire
				// only then.
				fSuccess = nResult > 0;
				conn.CommitTransaction();
			}

			if (fSuccess)
			{
				WhenResourceCollectionsChanged(collectionId:info.CollectionId);
				this.RaiseSyncRequested();
			}

			return fSuccess;
		}

		/// <summary>
		/// Evaluates the filter on the <see cref="LibraryCatalog"/> that owns this
		/// <see cref="ResourceCollectionManager"/>, returning the <see cref="LibraryCatalog"/>
		/// record IDs of the matching resources.
		/// </summary>
		/// <param name="state">
		/// State object monitoring a process that could cancel this process.
		/// </param>
		/// <param name="filter">
		/// The filter to match on.  Can not be null.
		/// </param>
		public ReadOnlyCollection<Myrt> EvaluateResourceFilter(IWorkState state, ResourceFilter filter)
		{
			VerifyNotDisposed();

			if (state == null)
				throw new ArgumentNullException("state");

			if (filter == null)
				throw new ArgumentNullException();

			if (filter.IncludeRules == null)
				throw new ArgumentException("Filter include rules cannot be null.", "filter");

			// Uses a fresh memo and an empty tag map, so tag collections nested in this filter are
			// looked up in the catalog one by one. Nested stored collections can still hit the
			// shared cache.
			return this.EvaluateResourceFilter(state, filter, new Dictionary<Guid, CollectionRecordIds>(), new Dictionary<string, ReadOnlyCollection<long>>()).Collection;
		}

		#endregion Public Methods

		#region Temporary Migration Methods

		/// <summary>
		/// Migrates existing rating based collection filters from "rating:" searches to "myrating:" searches
		/// </summary>
		public void MigrateRatingToMyRating()
		{
			// The LIKE search is broad and also matches queries already using "myrating:". The
			// word-boundary regex below changes only a standalone "rating:". For example,
			// "rating:5 myrating:3" becomes "myrating:5 myrating:3", because "y" and "r" are both
			// word characters and leave no boundary before the second "rating". Running the
			// migration twice therefore changes nothing the second time.
			bool anyChanged = false;
			using (var conn = m_db.CreateConnector())
			using (conn.BeginTransaction())
			{
				var ids =
					conn.ExecuteReader("select ResourceCollectionId from ResourceCollections where IncludedLibraryCatalogQuery like '%rating%' or ExcludedLibraryCatalogQuery like '%rating%'")
						.ReadToEnd(record => record.GetGuid(0))
						.EmptyIfNull();

				if (ids.Any())
				{
					foreach (var id in ids)
					{
						// Each query column is read, rewritten and saved on its own. A row is
						// re-marked Modified for sync only when its text actually changed.
						var query = conn.ExecuteScalar<string>("select IncludedLibraryCatalogQuery from ResourceCollections where ResourceCollectionId = @ResourceCollectionId", "ResourceCollectionId", id);
						if (query != null)
						{
							var newQuery = Regex.Replace(query, @"\brating:", "myrating:");
							if (newQuery != query)
							{
								anyChanged = true;
								conn.ExecuteNonQuery("update ResourceCollections set IncludedLibraryCatalogQuery = @IncludedLibraryCatalogQuery, SyncState = @SyncState, SyncDate = @SyncDate where ResourceCollectionId = @ResourceCollectionId",
									"IncludedLibraryCatalogQuery", newQuery, "ResourceCollectionId", id,
									"SyncState", SyncClientItemState.Modified,
									"SyncDate", DateTimeOffset.Now.ToIso8601());
							}
						}

						query = conn.ExecuteScalar<string>("select ExcludedLibraryCatalogQuery from ResourceCollections where ResourceCollectionId = @ResourceCollectionId", "ResourceCollectionId", id);
						if (query != null)
						{
							var newQuery = Regex.Replace(query, @"\brating:", "myrating:");
							if (newQuery != query)
							{
								anyChanged = true;
								conn.ExecuteNonQuery("update ResourceCollections set ExcludedLibraryCatalogQuery = @ExcludedLibraryCatalogQuery, SyncState = @SyncState, SyncDate = @SyncDate where ResourceCollectionId = @ResourceCollectionId",
									"ExcludedLibraryCatalogQuery", newQuery, "ResourceCollectionId", id,
									"SyncState", SyncClientItemState.Modified,
									"SyncDate", DateTimeOffset.Now.ToIso8601());
							}
						}
					}
				}

				conn.CommitTransaction();
			}

			// Events fire only when at least one query was rewritten, so a run with no work sends
			// no change or sync notice.
			if (anyChanged)
			{
				WhenResourceCollectionsChanged();
				RaiseSyncRequested();
			}
		}

		#endregion Temporary Methods

		#region Internal Methods

		/// <summary>
		/// Gets the user <see cref="ResourceCollectionInfo"/>s for the current <see cref="LibraryCatalog"/>
		/// record ID, i.e., the resource collections in which the resource belongs.
		/// </summary>
		public ReadOnlyCollection<ResourceCollectionInfo> GetUserResourceCollectionsForResource(IWorkState workState, Myrt recordId)
		{
			// Evaluates every user collection through the shared cache and keeps those whose
			// record-ID set contains the record. One memo is shared across the loop, so a
			// collection nested in several others is evaluated once per call.
			var seqMatchingResourceCollections = new List<ResourceCollectionInfo>();
			var seqUserResourceCollections = this.GetUserResourceCollections();
			var dictCollectionRecordIdsCache = new Dictionary<Guid, CollectionRecordIds>();
			foreach (var info in seqUserResourceCollections.UntilCanceled<ResourceCollectionInfo>(workState))
			{
				var setCollectionRecordIds = this.EvaluateAndCacheResourceFilter(workState, info, dictCollectionRecordIdsCache, new Dictionary<string, ReadOnlyCollection<long>>()).Set;

				if (setCollectionRecordIds.Count != 0)
				{
					// On cancellation, returns an empty list instead of a partial match list.
					if (workState.Canceled)
						return ListUtility.CreateReadOnlyCollection<ResourceCollectionInfo>();

					if (setCollectionRecordIds.Contains(recordId))
						seqMatchingResourceCollections.Add(info);
				}
			}

			return seqMatchingResourceCollections.ToReadOnlyCollection();
		}

		/// <summary>
		/// Building collections may require evaluating series filters and tag filters.
		/// This method enables generating collections for tags and series asynchronously so that
		/// the calls on the UI thread will hit the cache more often.
		/// </summary>
		public void CacheCollectionInfo()
		{
			// Turns on background precomputation and starts a run after the short delay.
			m_isBackgroundCollectionCachingEnabled = true;
			WhenResourceCollectionsChanged(delay:s_shortDelay);
		}

		#endregion

		#region Disposal logic, LibraryCatalog event handlers

		/// <summary>
		/// Disposes resources in response to <see cref="IDisposable.Dispose"/> being called.
		/// </summary>
		protected override void OnDisposing()
		{
			// The work group is disposed here, which also covers any pending cache update. This
			// happens before the database and event cleanup in Dispose(bool).
			DisposableUtility.Dispose(ref m_workGroup);
			base.OnDisposing();
		}

		/// <summary>
		/// Provides the implementation of <see cref="IDisposable.Dispose"/>.
		/// </summary>
		/// <param name="disposing">
		/// Passed true if called from <see cref="IDisposable.Dispose"/>; passed
		/// false if called from the finalizer.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Unhooks both catalog handlers before the database is disposed.
					if (m_catalog != null)
					{
						m_catalog.IndexModified -= LibraryCatalog_IndexModified;
						m_catalog.Disposing -= LibraryCatalog_Disposing;
						m_catalog = null;
					}
					DisposableUtility.Dispose(ref m_db);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Internal entry point that clears the whole cache after a sync-driven change.
		/// </summary>
		internal void WhenResourceCollectionsChangedBySync()
		{
			this.WhenResourceCollectionsChanged();
		}

		/// <summary>
		/// This indicates that the <see cref="ResourceCollectionManager"/> is out of sync
		/// because either the <see cref="LibraryCatalog"/> has been modified or this
		/// <see cref="ResourceCollectionManager"/> has been modified.
		/// </summary>
		private void WhenResourceCollectionsChanged(Guid? collectionId = null, TimeSpan? delay = null)
		{
			// When a collection is named, its entry and those of the user collections (which can
			// include or exclude it) are removed; otherwise the whole cache is cleared, because a
			// catalog or sync change can affect any collection.
			lock (m_lock)
			{
				// invalidate
				if (collectionId == null)
					m_collectionRecordsCache.Clear();
				else
				{
					// Queries the database for the user collections while the lock is held.
					// Entries for system and implicit collections stay in the cache.
					m_collectionRecordsCache.Remove(collectionId.Value);
					foreach (var info in GetUserResourceCollections())
						m_collectionRecordsCache.Remove(info.CollectionId);
				}

				// Bumping the version stops any evaluation already in progress from caching its
				// result.
				m_collectionRecordsCacheVersion++;
			}

			// This is an async update of the built-in collections that tend to be used less often
			// than dictionary search UI, but UI performance for dictionary search is more critical
			if (m_isBackgroundCollectionCachingEnabled)
			{
				// The pending run is cancelled and restarted, so bursts of changes lead to one run
				// after the last change. For example, with the 20-second default, three changes 5
				// seconds apart give a single run 20 seconds after the third.
				if (m_updateCacheController != null)
					m_updateCacheController.Cancel();

				m_updateCacheController = AsyncWorker.Start(m_workGroup, UpdateCacheWork(this, delay ?? TimeSpan.FromSeconds(20)));
			}

			// Send notification
			ResourceCollectionsChanged.Raise(this);
		}

		/// <summary>
		/// Any catalog index change can alter query, tag or series results, so the whole cache is
		/// cleared.
		/// </summary>
		private void LibraryCatalog_IndexModified(object sender, EventArgs e)
		{
			WhenResourceCollectionsChanged();
		}

		private void LibraryCatalog_Disposing(object sender, EventArgs e)
		{
			// The catalog's disposal disposes this manager as well.
			Dispose();
		}

		#endregion

		#region Methods primarily to support ResourceCollectionInfo

		/// <summary>
		/// For stored collections, checks the shared cache and then the per-call memo. The memo is
		/// seeded with an empty placeholder before recursing, so a cycle ends instead of looping.
		/// For example, if A includes B and B includes A, evaluating A reaches A again, gets the
		/// empty placeholder, and B is computed without A's records. Implicit and system kinds are
		/// not memoized.
		/// </summary>
		private CollectionRecordIds EvaluateResourceFilter(IWorkState state, ResourceCollectionInfo info, Dictionary<Guid, CollectionRecordIds> dictResultCache, IReadOnlyDictionary<string, ReadOnlyCollection<long>> userTagRecordIds)
		{
			if (info.Exists)
			{
				CollectionRecordIds result;
				if (this.TryGetCollectionRecordIdsFromCache(info, out result))
					return result;

				if (dictResultCache.TryGetValue(info.CollectionId, out result))
					return result;

				dictResultCache.Add(info.CollectionId, s_emptyCollectionRecordIds);
			}

			// Because collections are being refreshed in a background thread, the catalog may become
			// canceled while evaluating this collection. If so, just returning empty, as this will
			// be re-initialized when the catalog us enabled again.
			if (state.Canceled)
				return s_emptyCollectionRecordIds;

			var filter = GetResourceFilter(info, userTagRecordIds);
			var evaluatedRecordIds = EvaluateResourceFilter(state, filter, dictResultCache, userTagRecordIds);
			// Replaces the placeholder with the real result, so later references in this
			// evaluation reuse it.
			if (info.Exists)
				dictResultCache[info.CollectionId] = evaluatedRecordIds;
			return evaluatedRecordIds;
		}

		/// <summary>
		/// Builds a set of matching IDs, then asks the catalog to sort those resources by title
		/// ascending. The result holds both the ordered list and a set of the same IDs. An empty
		/// set skips the catalog call.
		/// </summary>
		private CollectionRecordIds EvaluateResourceFilter(IWorkState state, ResourceFilter filter, Dictionary<Guid, CollectionRecordIds> dictResultCache, IReadOnlyDictionary<string, ReadOnlyCollection<long>> userTagRecordIds)
		{
			var setRecordIds = this.EvaluateResourceFilterToHashSet(state, filter, dictResultCache, userTagRecordIds);
			var seqMatchingRecordIds = (setRecordIds.Count != 0
				? m_catalog.GetSortedResourceInfos(new[] { new LibraryCatalogSortDescription(ResourceField.Title, LibraryCatalogSortDirection.Ascending) },
					setRecordIds.Select(n => m_catalog.GetResourceInfo(n)).ToList())
				.Select(info => info.RecordId).ToArray().AsReadOnly()
				: ListUtility.CreateReadOnlyCollection<long>());
			return new CollectionRecordIds(seqMatchingRecordIds);
		}

		/// <summary>
		/// Steps run in this order: add included collections, add the include query, subtract
		/// excluded collections, subtract the exclude query, add explicit include IDs, subtract
		/// explicit exclude IDs. For example, include query {1,2,3}, excluded collection {2},
		/// include IDs {2} and exclude IDs {3} give {1,3}, then {1,2,3}, then {1,2}. An explicit
		/// include survives exclusion rules, while an explicit exclude removes anything. Any
		/// cancellation check returns an empty set rather than a partial one.
		/// </summary>
		private HashSet<Myrt> EvaluateResourceFilterToHashSet(IWorkState state, ResourceFilter filter, Dictionary<Guid, CollectionRecordIds> dictResultCache, IReadOnlyDictionary<string, ReadOnlyCollection<long>> userTagRecordIds)
		{
			if (state.Canceled)
				return new HashSet<Myrt>();

			var setMatchingRecordIds = new HashSet<Myrt>();
			if (filter.IncludeRules.ResourceCollections != null)
			{
				foreach (var info in filter.IncludeRules.ResourceCollections.UntilCanceled<ResourceCollectionInfo>(state))
					setMatchingRecordIds.UnionWith(this.EvaluateResourceFilter(state, info, dictResultCache, userTagRecordIds).Set);
			}
			if (state.Canceled)
				return new HashSet<Myrt>();

			if (!string.IsNullOrEmpty(filter.IncludeRules.LibraryCatalogQuery))
				setMatchingRecordIds.UnionWith(m_catalog.GetResourcesMatchingQuery(state, filter.IncludeRules.LibraryCatalogQuery, ResourceFieldSet.None, LibraryCatalogQueryOptions.None).Select(info => info.RecordId));
			if (state.Canceled)
				return new HashSet<Myrt>();

			if (filter.ExcludeRules != null)
			{
				if (filter.ExcludeRules.ResourceCollections != null)
				{
					foreach (var info in filter.ExcludeRules.ResourceCollections.UntilCanceled<ResourceCollectionInfo>(state))
						setMatchingRecordIds.ExceptWith(this.EvaluateResourceFilter(state, info, dictResultCache, userTagRecordIds).Set);
				}
				if (state.Canceled)
					return new HashSet<Myrt>();

				if (!string.IsNullOrEmpty(filter.ExcludeRules.LibraryCatalogQuery))
					setMatchingRecordIds.ExceptWith(m_catalog.GetResourcesMatchingQuery(state, filter.ExcludeRules.LibraryCatalogQuery, ResourceFieldSet.None, LibraryCatalogQueryOptions.None).Select(info => info.RecordId));
			}

			if (state.Canceled)
				return new HashSet<Myrt>();

			if (filter.IncludeRules != null && filter.IncludeRules.RecordIds != null)
				setMatchingRecordIds.UnionWith(filter.IncludeRules.RecordIds);

			if (filter.ExcludeRules != null && filter.ExcludeRules.RecordIds != null)
				setMatchingRecordIds.ExceptWith(filter.ExcludeRules.RecordIds);

			return setMatchingRecordIds;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Expects three columns in the order ID, title, flag. Every query passed to this reader
		/// selects them in that order, and a flag of 1 means excluded from parallel resources.
		/// </summary>
		private ResourceCollectionInfo ReadCollectionInfo(IDataRecord reader)
		{
			Guid guidCollectionId;
			string strTitle;
			int nExcludeFromParallelResources;
			reader.GetValues(out guidCollectionId, out strTitle, out nExcludeFromParallelResources);
			return new ResourceCollectionInfo(this, guidCollectionId, strTitle, nExcludeFromParallelResources == 1);
		}

		/// <summary>
		/// Explicit record IDs are looked up in the catalog so each row stores both the record ID
		/// and the resource ID text. Unavailable resource IDs are written with a null record ID,
		/// but only inside the RecordIds branch, so they are stored only when RecordIds is also
		/// non-null.
		/// </summary>
		private void SetAssociatedFilterRules(FilterCondition filterCondition, ResourceFilterRules rules, Guid guidCollectionId, IConnector connection)
		{
			if (rules.RecordIds != null)
			{
				var resourceInfos = m_catalog.GetResourceInfos(rules.RecordIds, ResourceFieldSet.ResourceId);
				foreach (ResourceInfo info in resourceInfos)
				{
					connection.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlAddAssociatedResourceIdFormat, filterCondition),
						"ResourceCollectionId", guidCollectionId,
						StringUtility.FormatInvariant("{0}RecordId", filterCondition), info.RecordId,
						StringUtility.FormatInvariant("{0}ResourceId", filterCondition), info.ResourceId);
				}

				if (rules.UnavailableResourceIds != null)
				{
					foreach (string unavailableResourceId in rules.UnavailableResourceIds)
					{
						connection.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlAddAssociatedResourceIdFormat, filterCondition),
							"ResourceCollectionId", guidCollectionId,
							StringUtility.FormatInvariant("{0}RecordId", filterCondition), null,
							StringUtility.FormatInvariant("{0}ResourceId", filterCondition), unavailableResourceId);
					}
				}
			}

			// Add guidCollectionId records to association table
			if (rules.ResourceCollections != null)
			{
				var bindValue = StringUtility.FormatInvariant("{0}CollectionId", filterCondition);
				// Each referenced collection ID becomes one row in the included or excluded
				// collections table.
				SetAssociatedValues(bindValue, rules.ResourceCollections.Select(c => c.CollectionId),
					guidCollectionId, connection, StringUtility.FormatInvariant(c_strSqlAddAssociatedCollectionFormat, filterCondition));
			}
		}

		/// <summary>
		/// A lazy iterator: argument checks, catalog lookups and updates run only when the caller
		/// enumerates it. A row with a null record ID is looked up by resource ID; if found, the
		/// stored rows are updated and the resolved pair is yielded. Otherwise the pair passes
		/// through unchanged with its null, which callers treat as unavailable.
		/// </summary>
		IEnumerable<TupleStruct<Myrt?, string>> UpdateRecordIds(IEnumerable<TupleStruct<Myrt?, string>> seqResources, IConnector conn, FilterCondition condition)
		{
			if (seqResources == null)
				throw new ArgumentNullException("seqResources");
			if (conn == null)
				throw new ArgumentNullException("conn");

			foreach (var t in seqResources)
			{
				if (t.First == null)
				{
					var info = m_catalog.GetResourceInfo(t.Second, ResourceFieldSet.None);
					if (info != null)
					{
						conn.ExecuteNonQuery(StringUtility.FormatInvariant(c_strSqlUpdateResourceRecordId, condition), "RecordId", info.Value.RecordId, "ResourceId", t.Second);
						yield return TupleStruct.Create((Myrt?)info.Value.RecordId, t.Second);
						continue;
					}
				}
				yield return t;
			}
		}

		/// <summary>
		/// Gets the SQL that upgrades the database from the given schema version, or null if there is none.
		/// </summary>
		public static string GetUpgradeSql(int nCurrentVersion)
		{
			switch (nCurrentVersion)
			{
			case 6:
				return @"
					alter table ResourceCollections add column ExcludeFromParallelResources int not null default 1;
					update Info set Version = 7;";
			default:
				return null;
			}
		}

		/// <summary>
		/// Each call moves the schema up one step and returns true. It returns false when no step
		/// applies. Versions below 6 get null SQL and return false before committing, while 7 and 8
		/// are handled by the blocks below.
		/// </summary>
		private bool UpgradeDatabase(IConnector connector, int currentSchemaVersion)
		{
			if (currentSchemaVersion < 7)
			{
				using (connector.BeginTransaction())
				{
					string strUpgradeSql = GetUpgradeSql(currentSchemaVersion);
					if (strUpgradeSql == null)
						return false;

					connector.ExecuteNonQuery(strUpgradeSql);
					connector.CommitTransaction();
					return true;
				}
			}

			if (currentSchemaVersion == 7)
			{
				using (connector.BeginTransaction())
				{
					connector.ExecuteNonQuery("alter table ResourceCollections add column SyncRevision integer;");

					// Each collection gets a revision number derived from its SyncDate. The
					// largest one seeds the sync info table, which is given the fixed upgraded
					// server ID.
					long maxRevisionNumber = 0;
					using (var reader = connector.ExecuteReader("select ResourceCollectionId, SyncDate from ResourceCollections"))
					{
						while (reader.Read())
						{
							Guid id = reader.GetValue<Guid>(0);
							string syncDate = reader.GetValue<string>(1);
							long? revisionNumber = null;
							// Rows with no SyncDate are stamped with the current time and keep a
							// null revision.
							DateTimeOffset modifiedDate = DateTimeOffset.Now;
							if (syncDate != null)
							{
								DateTime syncDateTime = DateTimeUtility.ParseIso8601(syncDate);
								revisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(syncDateTime);
								maxRevisionNumber = Math.Max(maxRevisionNumber, revisionNumber.Value);
								modifiedDate = syncDateTime;
							}

							connector.ExecuteNonQuery(@"
								update ResourceCollections
								set SyncDate = @SyncDate, SyncRevision = @SyncRevision
								where ResourceCollectionId = @ResourceCollectionId",
								"ResourceCollectionId", id,
								"SyncDate", modifiedDate.ToIso8601(),
								"SyncRevision", revisionNumber);
						}
					}

					connector.ExecuteNonQuery("update Info set Version = @Version", "Version", 8);
					connector.CreateSyncInfoTableWithServerId(MigrationUtility.UpgradedSyncServerId, maxRevisionNumber);
					connector.CommitTransaction();
				}
				return true;
			}

			if (currentSchemaVersion == 8)
			{
				using (connector.BeginTransaction())
				{
					// Adds the title index that the create script already includes, then records
					// version 9.
					connector.ExecuteNonQuery(@"
							create index ResourceCollections_Title on ResourceCollections(Title);
							update Info set Version = @Version", "Version", 9);
					connector.CommitTransaction();
				}
				return true;
			}

			return false;
		}

		#endregion

		#region AsyncWorkItems

		/// <summary>
		/// Updates the system resource collection cache.
		/// </summary>
		private static IEnumerable<AsyncAction> UpdateCacheWork(ResourceCollectionManager self, TimeSpan delay)
		{
			yield return AsyncActions.SwitchToThreadPoolAfterDelay(delay);

			using (Log.TimedInfo("Updating collection cache."))
			{
				// Bypass caching in the UI thread for builtin collections that would need cached filters anyway.
				var evaluationCache = new Dictionary<Guid, CollectionRecordIds>();
				var userTagRecordIds = self.m_catalog.GetRecordIdsByUserTag();
				foreach (var info in self.GetResourceCollections().UntilCanceled<ResourceCollectionInfo>(AsyncWorkItem.Current))
					self.EvaluateAndCacheResourceFilter(AsyncWorkItem.Current, info, evaluationCache, userTagRecordIds);

				// Lets the cancellation from a newer scheduled run take effect once the loop has
				// finished.
				yield return AsyncActions.AllowCancel;
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Calls to this method are compiled only in DEBUG builds. It warns when the catalog
		/// returned fewer resources than the record IDs asked for.
		/// </summary>
		[Conditional("DEBUG")]
		private static void VerifyResources(IEnumerable<long> collRecordIds, IList<ResourceInfo> collResourceInfos)
		{
			if (collRecordIds.Count() != collResourceInfos.Count)
				Log.Warn("Not all specified RecordIds found in LibraryCatalog.");
		}

		private static ParametersDictionary ParametersForImplicitTagCollection(string strTag)
		{
			return new ParametersDictionary(new[]
			{
				"Title", strTag,
				"Tag", strTag,
			});
		}

		/// <summary>
		/// The title uses the current culture and the Rating parameter uses invariant text, which
		/// GetResourceFilter parses back invariantly. For example, 4.5 under a comma-decimal
		/// culture gives the title "4,5" and the Rating "4.5".
		/// </summary>
		private static ParametersDictionary ParametersForImplicitRatingCollection(double fRating)
		{
			return new ParametersDictionary(new[]
			{
				"Title", fRating.ToString(Culture.Current.FormatCultureInfo),
				"Rating", fRating.ToInvariantString(),
			});
		}

		private static ParametersDictionary ParametersForImplicitSeriesCollection(string strSeries)
		{
			return new ParametersDictionary(new[]
			{
				"Title", strSeries,
				"Series", strSeries,
			});
		}

		private static void SetAssociatedValues<T>(string strParameterName, IEnumerable<T> coll, Guid guidResourceCollectionId,
			IConnector conn, string strQuery)
		{
			// Null items are skipped. Each remaining value becomes one insert that binds the given
			// parameter name.
			foreach (var t in coll.Where(item => item != null))
				conn.ExecuteNonQuery(strQuery, "ResourceCollectionId", guidResourceCollectionId, strParameterName, t);
		}

		/// <summary>
		/// Holds the same record IDs twice: an ordered list for callers that need title order, and
		/// a set for membership tests and union or except steps.
		/// </summary>
		struct CollectionRecordIds
		{
			public CollectionRecordIds(ReadOnlyCollection<long> collection)
			{
				m_collection = collection;
				m_set = collection.ToSet();
			}

			public ReadOnlyCollection<long> Collection { get { return m_collection; } }
			public HashSet<long> Set { get { return m_set; } }

			readonly ReadOnlyCollection<long> m_collection;
			readonly HashSet<long> m_set;
		}

		/// <summary>
		/// Builds a filter from the collection kind. Tag, rating, series and system kinds become
		/// explicit include record IDs from the catalog. Stored collections read their queries and
		/// association rows from the database.
		/// </summary>
		internal ResourceFilter GetResourceFilter(ResourceCollectionInfo info, IReadOnlyDictionary<string, ReadOnlyCollection<long>> userTagRecordIds)
		{
			var result = new ResourceFilter();
			var parameters = new ParametersDictionary(info.Name);

			switch (info.Kind)
			{
			case ResourceCollectionKind.Tag:
			{
				var strTag = parameters["Tag"];
				ReadOnlyCollection<long> recordIds;
				// A tag map precomputed by the background work is used first. The empty map passed
				// by public entry points falls back to a catalog lookup per tag.
				if (userTagRecordIds == null || !userTagRecordIds.TryGetValue(strTag, out recordIds))
					recordIds = m_catalog.GetRecordIdsByUserTag(strTag);
				result.IncludeRules = new ResourceFilterRules { RecordIds = recordIds };
				break;
			}
			case ResourceCollectionKind.Rating:
			{
				// Convert string to double using Invariant culture rules, not this resource collections culture rules (i.e., don't use TryParse, and not Culture.Current)
				double fRating = InvariantConvert.ParseDouble(parameters["Rating"]);
				result.IncludeRules = new ResourceFilterRules { RecordIds = m_catalog.GetRecordIdsByRating(fRating) };
				break;
			}
			case ResourceCollectionKind.Series:
				// RecordIds is a lazy projection, so the catalog call's results are enumerated
				// only when the filter is evaluated.
				result.IncludeRules = new ResourceFilterRules { RecordIds = m_catalog.GetResourcesBySeries(parameters["Series"], ResourceFieldSet.None).Select(ri => ri.RecordId) };
				break;

			case ResourceCollectionKind.System:
				result.IncludeRules = new ResourceFilterRules { RecordIds = m_catalog.GetResourcesHavingTrait(parameters["Trait"], ResourceFieldSet.None).Select(ri => ri.RecordId) };
				break;
			default:
				// Any other kind must be a stored collection that exists.
				if (!info.Exists)
					throw new InvalidOperationException("Unhandled collection kind.");

				// A transaction is used because UpdateRecordIds may write resolved record IDs
				// while the rules are being read.
				using (var conn = m_db.CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					bool fFoundCollection;

					// Read the info for this collection
					using (var reader = conn.ExecuteReader(c_strSqlGetCollectionDescription,
						"ResourceCollectionId", info.CollectionId))
					{
						// A collection deleted since the caller's existence check produces empty
						// rules, so it evaluates to no records.
						if (fFoundCollection = reader.Read())
						{
							result.IncludeRules = new ResourceFilterRules { LibraryCatalogQuery = reader.GetValue<string>(2) };
							result.ExcludeRules = new ResourceFilterRules { LibraryCatalogQuery = reader.GetValue<string>(3) };
						}
						else
						{
							// Oops!  After checking for existence with ResourceCollectionInfo.Exists, it disappeared -- no biggie.  Just return empty results, but don't let on that something bad happened.
							Log.Warn("Collection for collection ID {0} no longer exists; returning empty list.", info.CollectionId);
							result.IncludeRules = new ResourceFilterRules();
							result.ExcludeRules = new ResourceFilterRules();
						}
					}

					// Read "included" resources
					if (fFoundCollection)
					{
						using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(c_strSqlGetAssociatedResourcesFormat, FilterCondition.Included),
							"ResourceCollectionId", info.CollectionId))
						{
							// ToList forces the lazy UpdateRecordIds, so its updates run inside
							// this transaction before the commit. Resolved rows become RecordIds
							// and still-null rows become UnavailableResourceIds.
							var includedResourceRecords = UpdateRecordIds(reader.ReadToEnd(rdr => TupleStruct.Create(rdr.GetValue<Myrt?>(0), rdr.GetValue<string>(1))), conn, FilterCondition.Included).ToList();
							result.IncludeRules.RecordIds = includedResourceRecords.Where(x => x.First != null).Select(x => x.First.Value);
							result.IncludeRules.UnavailableResourceIds = includedResourceRecords.Where(x => x.First == null).Select(x => x.Second);
						}

						using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(c_strSqlGetAssociatedCollectionsFormat, FilterCondition.Included),
							"ResourceCollectionId", info.CollectionId))
						{
							// Nested collections are read as infos. Soft-deleted ones are left out
							// by the join, so they drop out of the rules.
							result.IncludeRules.ResourceCollections = reader.ReadToEnd(ReadCollectionInfo);
						}

						// Read "excluded" resources
						using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(c_strSqlGetAssociatedResourcesFormat, FilterCondition.Excluded),
							"ResourceCollectionId", info.CollectionId))
						{
							var excludedResourceRecords = this.UpdateRecordIds(reader.ReadToEnd(rdr => TupleStruct.Create(rdr.GetValue<Myrt?>(0), rdr.GetValue<string>(1))), conn, FilterCondition.Excluded).ToList();
							result.ExcludeRules.RecordIds = excludedResourceRecords.Where(x => x.First != null).Select(x => x.First.Value);
							result.ExcludeRules.UnavailableResourceIds = excludedResourceRecords.Where(x => x.First == null).Select(x => x.Second);
						}

						using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(c_strSqlGetAssociatedCollectionsFormat, FilterCondition.Excluded),
							"ResourceCollectionId", info.CollectionId))
						{
							result.ExcludeRules.ResourceCollections = reader.ReadToEnd(ReadCollectionInfo);
						}
					}

					// No need to update filter -- underlying reads are flushed
					conn.CommitTransaction();
				}
				break;
			}

			return result;
		}

		internal ReadOnlyCollection<Myrt> EvaluateAndCacheResourceFilter(IWorkState state, ResourceCollectionInfo info)
		{
			// Internal entry point with a fresh memo and an empty tag map; it returns the
			// title-ordered list.
			return EvaluateAndCacheResourceFilter(state, info, new Dictionary<Guid, CollectionRecordIds>(), new Dictionary<string, ReadOnlyCollection<long>>()).Collection;
		}

		/// <summary>
		/// Checks the shared cache, notes the cache version, evaluates, and caches only if the
		/// version is unchanged and the work was not cancelled. For example, if version 4 is
		/// captured and the catalog changes during evaluation, the version becomes 5 and the result
		/// is returned but not stored.
		/// </summary>
		private CollectionRecordIds EvaluateAndCacheResourceFilter(IWorkState state, ResourceCollectionInfo info, Dictionary<Guid, CollectionRecordIds> dictResultCache, IReadOnlyDictionary<string, ReadOnlyCollection<long>> userTagRecordIds)
		{
			if (state == null)
				throw new ArgumentNullException("state");
			if (info == null)
				throw new ArgumentNullException("info");

			// Because collections are being refreshed in a background thread, the catalog may become
			// canceled while evaluating this collection. If so, just returning empty, as this will
			// be re-initialized when the catalog us enabled again.
			if (state.Canceled)
				return s_emptyCollectionRecordIds;

			var version = 0;
			CollectionRecordIds result;
			if (this.TryGetCollectionRecordIdsFromCache(info, out result))
				return result;

			lock (m_lock)
				version = m_collectionRecordsCacheVersion;

			result = EvaluateResourceFilter(state, info, dictResultCache, userTagRecordIds);

			// Cache the results only if the cache version is still current; otherwise just return them.
			lock (m_lock)
			{
				if (!state.Canceled && version == m_collectionRecordsCacheVersion)
				{
					// The shared cache is keyed by CacheId, while the per-call memo in
					// EvaluateResourceFilter is keyed by CollectionId.
					m_collectionRecordsCache[info.CacheId] = result;
				}
			}
			return result;
		}

		private bool TryGetCollectionRecordIdsFromCache(ResourceCollectionInfo info, out CollectionRecordIds result)
		{
			lock (m_lock)
				return m_collectionRecordsCache.TryGetValue(info.CacheId, out result);
		}
		#endregion
	}
}
