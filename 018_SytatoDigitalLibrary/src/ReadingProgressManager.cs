/*
 * Keeps reading progress for library resources in a local SQLite database and answers queries
 * about how much of a resource, or of its sections, has been read. Progress is stored twice:
 * ResourceReadingProgress holds one row per sync item, keyed by SyncId and by resource plus
 * version, with ranges as JSON and sync bookkeeping; ReadingStatus holds one consolidated range
 * list and read fraction per resource. The nested repository lets a SyncClient create, read,
 * update and delete sync rows, and each update also folds the item's ranges into ReadingStatus.
 * Positions are integers from 0 to 1,000,000 across a resource's tracked range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Sytato.DigitalLibrary.ResourceTracking;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Lorvinix.Documents.Contracts.ReadingProgress;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary
{
	public sealed class ReadingProgressManager : DisposableService
	{
		/// <summary>
		/// Requires factory and resourceManager; serviceEndpointProvider is not checked here but is
		/// used by CreateSyncClient.
		/// </summary>
		public ReadingProgressManager(ConnectorProviderFactory factory, ResourceManager resourceManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			if (factory == null)
				throw new ArgumentNullException(nameof(factory));
			if (resourceManager == null)
				throw new ArgumentNullException(nameof(resourceManager));

			m_resourceManager = resourceManager;
			m_serviceEndpointProvider = serviceEndpointProvider;
			// Opens the database file with an upgrade callback (current version read from Info,
			// then UpgradeDatabase, with a backup hook), a creation callback for a new file, and a
			// corruption check.
			m_db = factory.GetProviderForPath("readingprogressmanager.db", SQLiteUtility.CreateDefaultConnection, x => LocalFileDatabaseUtility.UpgradeDatabase(x, c_nSchemaVersion, conn => (int) conn.ExecuteScalar<long>(c_strSqlGetInfo), UpgradeDatabase, version =>
			{
				// The backup is made only when the factory has a base path, because the file path
				// is built from it.
				if (factory.BasePath is not null)
					LocalFileDatabaseUtility.BackUpDatabaseFile(Path.Combine(factory.BasePath, "readingprogressmanager.db"), version.ToString(CultureInfo.InvariantCulture));
			}), conn =>
			{
				// Creation runs in one transaction, so the tables, the version row and the sync
				// info table appear together or not at all.
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(c_strSqlCreateTables);
					conn.ExecuteNonQuery(c_strSqlSetInfo, "Version", c_nSchemaVersion);
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
					conn.CommitTransaction();
				}
			}, SQLiteUtility.IsDatabaseCorrupt);
		}

		/// <summary>
		/// Returns a list with the percentage read with each resource id which a reading progress has been recorded for.  
		/// </summary>
		/// <param name="minPercentageRead">The minimum percentage the reader must have reached in order to count as 'reading'</param>
		/// <remarks>This list is used to determine if a resource should be recommended or if the user will be prompted if they would like to Keep it in their Library</remarks>
		public ReadOnlyCollection<ResourceIdWithPercentageRead> GetAllResourcesWithMinPercentageRead(double minPercentageRead = 0)
		{
			using (var conn = m_db.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					// The comparison is strict, so with the default of 0, resources recorded at
					// exactly 0 are left out: rows at 0 and 0.4 yield only 0.4.
					using (var reader = conn.ExecuteReader("select ResourceId, PercentageRead from ReadingStatus where PercentageRead >@PercentageRead", "PercentageRead", minPercentageRead))
					{
						return reader.ReadToEnd(record => new ResourceIdWithPercentageRead(record.GetValue<string>(0), record.GetValue<double>(1)));
					}
				}
			}
		}

		/// <summary>
		/// Returns a list with the percentage read with each resource id which a reading progress has been recorded for.  
		/// </summary>
		/// <param name="minPercentageRead">The maximum percentage the reader may have reached in order to be included</param>
		/// <remarks>This list is used to determine if a resource is not suitable for recommendation. After some threshold is passed it is not suitable.</remarks>
		public ReadOnlyCollection<ResourceIdWithPercentageRead> GetAllResourcesWithMaxPercentageRead(double minPercentageRead = 0)
		{
			// The parameter works as an inclusive upper bound: with 0.5, rows at 0.5 and below are
			// returned, including those at 0.
			using (var conn = m_db.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					using (var reader = conn.ExecuteReader("select ResourceId, PercentageRead from ReadingStatus where PercentageRead <=@PercentageRead", "PercentageRead", minPercentageRead))
					{
						return reader.ReadToEnd(record => new ResourceIdWithPercentageRead(record.GetValue<string>(0), record.GetValue<double>(1)));
					}
				}
			}
		}

		/// <summary>
		/// Returns the percentage of a resource that has been read.  Returns null if that resource's reading status 
		/// has not been recorded.
		/// </summary>
		public double? GetReadingStatusForResourceId(string resourceId)
		{
			using (var conn = m_db.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					return conn.ExecuteScalar<double?>(@"select PercentageRead from ReadingStatus where ResourceId = @ResourceId", "ResourceId", resourceId);
				}
			}
		}

		/// <summary>
		/// Returns the percentage of a resource that has been read for a collection of resource ids.
		/// Resources whose reading status has not been recorded are not included.
		/// </summary>
		/// <remarks>For performance, this method is batching query processing.</remarks>
		public IReadOnlyList<(string, double?)> GetReadingStatusesForResourceIds(IEnumerable<string> resourceIds)
		{
			using (var conn = m_db.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					var values = new List<(string, double?)>();

					// Ids are queried in batches of 10,000 so that each generated IN list stays
					// bounded.
					foreach (var batch in resourceIds.EnumerateBatches(10000))
					{
						// Ids are inlined as SQL string literals, with single quotes doubled by
						// EscapeString, so an id such as it's becomes 'it''s'.
						var commaSeparatedResourceIdStrings = string.Join(",", batch.Select(x => $"'{EscapeString(x)}'"));
						var sql = "select ResourceId, PercentageRead from ReadingStatus where ResourceId in (" + commaSeparatedResourceIdStrings + ")";

						using (var reader = conn.ExecuteReader(sql))
						{
							// Ids with no ReadingStatus row produce nothing, rows come back in
							// database order rather than input order, and an id repeated in two
							// batches is returned twice.
							values.AddRange(reader.ReadToEnd(r => (ResourceId: r.GetValue<string>(0), PercentageRead: r.GetValue<double?>(1))));
						}
					}

					return values;
				}
			}
		}

		/// <summary>
		/// Returns the percentage of each section that has been read.
		/// </summary>
		public IEnumerable<double?> GetReadingStatusForSections(IEnumerable<Tuple<int, int>> sectionOffsets, Resource resource)
		{
			// The section offsets are given in indexed offsets, so they are scaled against the
			// resource's effective tracking range, just as stored progress is.
			var effectiveRange = ResourceTrackingUtility.GetEffectiveTrackingRange(resource);
			var firstResourceOffset = effectiveRange.Item1;
			var resourceLength = effectiveRange.Item2;
			ReadOnlyCollection<ReadingProgressRange> readingStatusRanges;

			using (var conn = m_db.CreateConnector())
			{
				// The method is an iterator, so the ranges are read only when enumeration starts;
				// they are loaded once, and the connection is closed before any section is
				// yielded.
				using (conn.OpenConnection())
					readingStatusRanges = GetReadingStatusRanges(conn, resource.ResourceId);
			}

			foreach (var segment in sectionOffsets)
			{
				var sectionProgressRange = ConvertTrackedRecordToProgressRange(firstResourceOffset, resourceLength, new ReadingProgressSectionRead { IndexedOffsetStart = segment.Item1, IndexedOffsetEnd = segment.Item2 });

				// Adds up the overlap of each stored range with the section. Ranges that only
				// touch it at an endpoint add zero. Example: section 200000 to 400000 with stored
				// 100000 to 250000 and 300000 to 500000 gives 50000 + 100000 = 150000.
				var coveringLength = (readingStatusRanges.Where(x => x.EndPosition >= sectionProgressRange.StartPosition && x.StartPosition <= sectionProgressRange.EndPosition)
					.Select(x =>
						Math.Min(x.EndPosition, sectionProgressRange.EndPosition) - Math.Max(x.StartPosition, sectionProgressRange.StartPosition)))
					.Sum();

				// Yields null when nothing overlaps or the section has no width after clamping,
				// which also avoids dividing by zero; the example above yields 150000 / 200000 =
				// 0.75.
				if (coveringLength > 0 && sectionProgressRange.EndPosition - sectionProgressRange.StartPosition > 0)
				{
					yield return (double) coveringLength / (sectionProgressRange.EndPosition - sectionProgressRange.StartPosition);
				}
				else
					yield return default(double?);
			}
		}

		public SyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			// The repository subscribes to this manager's SyncRequested, so RaiseSyncRequested
			// reaches the sync client through it.
			var repo = new OurSyncClientRepository(this);

			var uri = m_serviceEndpointProvider.GetUri("ReadingProgressSyncBaseUri", "progress/sync");
			var service = new JsonSyncService<ReadingProgressSyncItem>(uri, repo.ClientId, webServiceRequestSettings);
			// Services whose host starts with "internal." send indented JSON.
			if (uri.Host.StartsWith("internal.", StringComparison.Ordinal))
				service.IndentsJson = true;

			return new SyncClient(repo, service, new SyncClientSettings
			{
				UserEventManager = userEventManager,
				UserEventName = "ReadingProgress",
			});
		}

		/// <summary>
		/// Raised through RaiseReadingProgressChanged with a resource string as the argument.
		/// </summary>
		public event EventHandler<GenericEventArgs<string>> ReadingProgressChanged;

		protected override void Dispose(Boolean disposing)
		{
			// The connector provider is disposed whatever the disposing flag is.
			DisposableUtility.Dispose(ref m_db);
		}

		/// <summary>
		/// A null section stands for the whole tracked range, which converts to 0 to 1,000,000.
		/// </summary>
		static ReadingProgressRange ConvertIndexedOffsetsToProgressRange(Resource resource, Tuple<int, int> section)
		{
			var streamTrackingRange = ResourceTrackingUtility.GetEffectiveTrackingRange(resource);
			var firstResourceOffset = streamTrackingRange.Item1;
			var resourceLength = streamTrackingRange.Item2;

			var trackedRecord = new ReadingProgressSectionRead
			{
				IndexedOffsetStart = section != null ? section.Item1 : firstResourceOffset,
				IndexedOffsetEnd = section != null ? section.Item2 : firstResourceOffset + resourceLength,
			};

			return ConvertTrackedRecordToProgressRange(firstResourceOffset, resourceLength, trackedRecord);
		}

		/// <summary>
		/// Offsets are made relative to the first tracked offset, divided by the length, clamped to
		/// 0 to 1 and scaled by a million. Example: first offset 100, length 400, section 150 to
		/// 300 gives 0.125 and 0.5, that is 125000 to 500000; offsets before the range clamp to 0.
		/// </summary>
		static ReadingProgressRange ConvertTrackedRecordToProgressRange(int firstResourceOffset, int resourceLength, ReadingProgressSectionRead segmentInfo)
		{
			var unclampedStartPos = segmentInfo.IndexedOffsetStart - firstResourceOffset;
			var unclampedEndPos = segmentInfo.IndexedOffsetEnd - firstResourceOffset;
			return new ReadingProgressRange
			{
				StartPosition = (int) (MathUtility.Clamp((double) unclampedStartPos / resourceLength, 0, 1) * 1000000),
				EndPosition = (int) (MathUtility.Clamp((double) unclampedEndPos / resourceLength, 0, 1) * 1000000),
			};
		}

		#region Split logic

		/// <summary>
		/// Returns the parts of a that b does not cover: two pieces when b lies strictly inside a
		/// (a 0 to 100, b 40 to 60 gives 0 to 40 and 60 to 100), one piece or a itself otherwise,
		/// and nothing when a lies strictly inside b, since no branch matches.
		/// </summary>
		static IEnumerable<ReadingProgressRange> DeleteRange(ReadingProgressRange a, ReadingProgressRange b)
		{
			if (b.StartPosition > a.StartPosition && b.EndPosition < a.EndPosition)
			{
				// b is completely contained within a
				yield return new ReadingProgressRange { StartPosition = a.StartPosition, EndPosition = b.StartPosition };
				yield return new ReadingProgressRange { StartPosition = b.EndPosition, EndPosition = a.EndPosition };
			}
			else if (a.StartPosition >= b.EndPosition || b.StartPosition >= a.EndPosition)
			{
				// a is to the left or right of b
				yield return a;
			}
			else if (a.StartPosition >= b.StartPosition && b.EndPosition <= a.EndPosition)
			{
				// part of a is after b, but the rest of it lies within b
				yield return new ReadingProgressRange { StartPosition = b.EndPosition, EndPosition = a.EndPosition };
			}
			else if (a.StartPosition <= b.StartPosition && a.EndPosition <= b.EndPosition)
			{
				// part of a is before b, but the rest of it lies within b
				yield return new ReadingProgressRange { StartPosition = a.StartPosition, EndPosition = b.StartPosition };
			}
		}

		/// <summary>
		/// The stored ranges for the resource are kept and the new ones appended before
		/// ConsolidateRanges runs, then the fraction is recomputed from the result and the row is
		/// rewritten.
		/// </summary>
		static void UpdateExistingReadingStatusForRanges(IConnector conn, string resourceId, IEnumerable<ReadingProgressRange> ranges)
		{
			var rangeList = ReadingProgressSyncItem.ConsolidateRanges(GetReadingStatusRanges(conn, resourceId).Concat(ranges));
			var percentageRead = GetPercentageFromReadingProgressRanges(rangeList);

			UpdateReadingStatus(conn, resourceId, rangeList.AsReadOnly(), percentageRead);
		}

		static double GetPercentageFromReadingProgressRanges(IEnumerable<ReadingProgressRange> readingProgressRanges)
		{
			// The result is a fraction from 0 to 1, not a percentage: ranges 0 to 250000 and
			// 500000 to 750000 give 500000 / 1,000,000 = 0.5. Any larger sum is capped at 1.
			return Math.Min(readingProgressRanges.Sum(x => (double) (x.EndPosition - x.StartPosition)) / 1000000.0, 1);
		}

		#endregion

		#region DB Helpers

		/// <summary>
		/// Inserts a placeholder row with an empty range list, an empty ModifiedDate and IsDeleted
		/// set to 1, and returns its row id from the same command. The unique indexes on SyncId and
		/// on ResourceId plus Version make a duplicate insert fail.
		/// </summary>
		static long CreateReadingProgressRecord(IConnector conn, string syncId, string resourceId, string version, SyncClientItemState syncState)
		{
			var rowId = conn.ExecuteScalar<long>(
				@"
					insert into ResourceReadingProgress
						(SyncId, ResourceId, Version, Ranges, ModifiedDate, SyncState, IsDeleted)
					values
						(@SyncId, @ResourceId, @Version, @Ranges, @ModifiedDate, @SyncState, 1);
					select last_insert_rowid();",
				"SyncId", syncId,
				"ResourceId", resourceId,
				"Version", version,
				"Ranges", new List<ReadingProgressRange>().ToJson(),
				"ModifiedDate", "",
				"SyncState", syncState);

			return rowId;
		}

		/// <summary>
		/// Returns null when no row has that SyncId.
		/// </summary>
		static long? GetRowIdForSyncId(IConnector conn, string syncId)
		{
			return conn.ExecuteScalar<long?>(
				@"select RowId from ResourceReadingProgress where SyncId = @SyncId",
				"SyncId", syncId);
		}

		/// <summary>
		/// Rewrites a row found by RowId, storing the date as ISO 8601 text and the ranges as JSON.
		/// </summary>
		static void UpdateReadingProgress(IConnector conn, long rowId, DateTimeOffset modifiedDate, List<ReadingProgressRange> ranges, SyncClientItemState syncState, bool isDeleted)
		{
			conn.ExecuteNonQuery(
				@"
						update ResourceReadingProgress set
							ModifiedDate = @ModifiedDate,
							Ranges = @Ranges,
							SyncState = @SyncState,
							IsDeleted = @IsDeleted
						where RowId = @RowId",
				"RowId", rowId,
				"ModifiedDate", modifiedDate.ToIso8601(),
				"Ranges", ranges.ToJson(),
				"SyncState", syncState,
				"IsDeleted", isDeleted);
		}

		/// <summary>
		/// Returns an empty collection when the resource has no ReadingStatus row, so callers can
		/// merge without a null check.
		/// </summary>
		static ReadOnlyCollection<ReadingProgressRange> GetReadingStatusRanges(IConnector conn, string resourceId)
		{
			return conn
				.ExecuteReader(@"select Ranges from ReadingStatus where ResourceId = @ResourceId", "ResourceId", resourceId)
				.DisposeAfter(reader =>
					reader.Read()
						? reader.GetValue<string>(0).FromJson<ReadOnlyCollection<ReadingProgressRange>>()
						: ListUtility.CreateReadOnlyCollection<ReadingProgressRange>());
		}

		/// <summary>
		/// ResourceId is unique, so insert or replace deletes any existing row for the resource and
		/// inserts a new one, which gets a new RowId.
		/// </summary>
		static void UpdateReadingStatus(IConnector conn, string resourceId, ReadOnlyCollection<ReadingProgressRange> ranges, double percentageRead)
		{
			conn.ExecuteNonQuery(
				@"
			insert or replace into ReadingStatus
				(ResourceId, Ranges, PercentageRead)
			values
				(@ResourceId, @Ranges, @PercentageRead)
			",
				"ResourceId", resourceId,
				"Ranges", ranges.ToJson(),
				"PercentageRead", percentageRead);
		}

		/// <summary>
		/// Returns the raw JSON text of the ranges, not parsed ranges.
		/// </summary>
		static string GetRangesForRowId(IConnector conn, long rowId)
		{
			return conn.ExecuteScalar<string>("select Ranges from ResourceReadingProgress where RowId = @RowId",
				"RowId", rowId);
		}

		#endregion

		void RaiseReadingProgressChanged(string resource)
		{
			ReadingProgressChanged.Raise(this, resource);
		}

		/// <summary>
		/// Returns true only after moving a version 1 database to version 2; any other version
		/// returns false and changes nothing.
		/// </summary>
		static bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			if (currentSchemaVersion == 1)
			{
				// Upgrade v1 to v2

				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(
						@"
						create table ReadingStatus(
							RowId integer primary key autoincrement,
							ResourceId text unique not null,
							Ranges text not null,
							PercentageRead double not null default 0);");

					// Only rows with IsDeleted = 0 are read, and the groups are keyed by
					// ResourceId, so every version of a resource adds to one ReadingStatus row.
					var rangesBySyncId =
						conn.ExecuteReader(
							@"
						select ResourceId, Ranges from ResourceReadingProgress where IsDeleted = 0")
							.DisposeAfter(reader => reader.ReadToEnd(
								record => new { ResourceId = record.GetValue<string>(0), Ranges = record.GetValue<string>(1).FromJson<ReadOnlyCollection<ReadingProgressRange>>() }))
							.GroupBy(x => x.ResourceId);

					foreach (var syncId in rangesBySyncId)
					{
						var ranges = new List<ReadingProgressRange>();
						
						foreach (var syncItem in syncId)
						{
							ranges.AddRange(syncItem.Ranges);
						}

						var rangeList = ReadingProgressSyncItem.ConsolidateRanges(ranges);

						var percentageRead = GetPercentageFromReadingProgressRanges(rangeList);
						
						conn.ExecuteNonQuery(
							@"
							insert into ReadingStatus
								(ResourceId, Ranges, PercentageRead)
							values
								(@ResourceId, @Ranges, @PercentageRead)
							",
							"ResourceId", syncId.Key,
							"Ranges", rangeList.ToJson(),
							"PercentageRead", percentageRead);
					}


					// The version is bumped inside the same transaction, so a failed upgrade
					// leaves both the data and the version at 1.
					conn.ExecuteNonQuery(@"update info set version = 2");
					conn.CommitTransaction();
				}

				return true;
			}

			return false;
		}

		#region OurSyncClientRepository

		/// <summary>
		/// Maps the generic sync repository operations onto ResourceReadingProgress rows and keeps
		/// ReadingStatus in step on updates.
		/// </summary>
		class OurSyncClientRepository : SqliteSyncClientRepository<ReadingProgressSyncItem>
		{
			readonly ReadingProgressManager m_manager;

			public OurSyncClientRepository(ReadingProgressManager manager)
		 	{
				m_manager = manager;

				// A sync request from the manager is reported as a modified item, which prompts
				// the sync client to act.
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				// The sync id encodes the resource and its version, which fill the new placeholder
				// row.
				var resourceVersionPair = ReadingProgressSyncItem.ConvertSyncIdToResourceVersionPair(itemId);
				CreateReadingProgressRecord(Connector, itemId, resourceVersionPair.Resource, resourceVersionPair.Version, itemState);
			}

			/// <summary>
			/// Returns null when no row has the given SyncId.
			/// </summary>
			protected override ReadingProgressSyncItem ReadItem(string itemId)
			{
				using (var reader = Connector.ExecuteReader(
					@"
						select ResourceId, Version, IsDeleted, SyncRevision, ModifiedDate, Ranges
						from ResourceReadingProgress
						where SyncId = @SyncId",
					"SyncId", itemId))
				{
					if (reader.Read())
					{
						var item = new ReadingProgressSyncItem();
						item.Id = itemId;
						item.ResourceId = reader.GetValue<string>(0);
						item.ResourceVersion = reader.GetValue<string>(1);
						item.IsDeleted = reader.GetValue<bool>(2);
						item.RevisionNumber = reader.GetValue<long?>(3);
						item.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(4));
						item.Ranges = reader.GetValue<string>(5).FromJson<ReadOnlyCollection<ReadingProgressRange>>();

						return item;
					}
				}

				return null;
			}

			/// <summary>
			/// ModifiedDate.Value throws when the item has no date, before anything is written.
			/// </summary>
			protected override void UpdateItem(ReadingProgressSyncItem item, SyncClientItemState itemState)
			{
				var rowsAffected = Connector.ExecuteNonQuery(
					@"update ResourceReadingProgress
						set IsDeleted = @IsDeleted,
							SyncRevision = @SyncRevision,
							ModifiedDate = @ModifiedDate,
							Ranges = @Ranges,
							SyncState = @SyncState
						where SyncId = @SyncId",
					"SyncId", item.Id,
					"IsDeleted", item.IsDeleted,
					"SyncRevision", item.RevisionNumber,
					"ModifiedDate", item.ModifiedDate.Value.ToIso8601(),
					"Ranges", item.Ranges.ToJson(),
					"SyncState", itemState);

				// Exactly one row must match the SyncId; zero rows means the item was never
				// created.
				if (rowsAffected != 1)
					throw new InvalidOperationException("Failed to update reading progress sync item");

				// Runs only after the row update succeeds, merging the item's ranges into the
				// resource's consolidated status.
				UpdateExistingReadingStatusForRanges(Connector, item.ResourceId, item.Ranges);
			}

			/// <summary>
			/// Removes only the sync row; ReadingStatus is left as it is.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				var rowsAffected = Connector.ExecuteNonQuery(
					"delete from ResourceReadingProgress where SyncId = @SyncId",
					"SyncId", itemId);

				if (rowsAffected != 1)
					throw new InvalidOperationException("Failed to delete reading progress sync item");
			}

			/// <summary>
			/// The repository shares the manager's connector provider, so both work on the same
			/// database file.
			/// </summary>
			protected override IConnector CreateConnector()
			{
				return m_manager.m_db.CreateConnector();
			}

			/// <summary>
			/// Tells the base repository which table and columns hold the id, deletion flag,
			/// revision and sync state.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema
					{
						IdColumnName = "SyncId",
						IsDeletedColumnName = "IsDeleted",
						RevisionNumberColumnName = "SyncRevision",
						TableName = "ResourceReadingProgress",
						StateColumnName = "SyncState",
					};
				}
			}
		}

		#endregion

		/// <summary>
		/// Private, so only the manager can raise it through RaiseSyncRequested; the repository is
		/// its subscriber.
		/// </summary>
		event EventHandler SyncRequested;

		void RaiseSyncRequested()
		{
			SyncRequested.Raise(this);
		}

		/// <summary>
		/// Must match the version UpgradeDatabase upgrades to.
		/// </summary>
		const Int32 c_nSchemaVersion = 2;

		/// <summary>
		/// ReadingStatus matches the table UpgradeDatabase creates for version 1 databases, so new
		/// and upgraded files share one layout.
		/// </summary>
		const String c_strSqlCreateTables = @"
			create table Info (
				Version integer not null
				);

			create table ResourceReadingProgress (
				RowId integer primary key autoincrement,
				SyncId text not null,
				ResourceId text not null,
				Version text not null,
				IsDeleted bool not null default 0,
				SyncRevision integer,
				ModifiedDate text,
				SyncState int not null,
				Ranges text not null
				);

			create table ReadingStatus(
				RowId integer primary key autoincrement,
				ResourceId text unique not null,
				Ranges text not null,
				PercentageRead double not null default 0
			);

			create unique index ResourceReadingProgress_SyncId on ResourceReadingProgress(SyncId);
			create unique index ResourceReadingProgress_ResourceId_Version on ResourceReadingProgress(ResourceId, Version);
			";

		const String c_strSqlGetInfo = @"
			select Version from Info;
			";

		const String c_strSqlSetInfo = @"
			insert into Info (Version) values (@Version);
			";

		/// <summary>
		/// Not readonly, because Dispose passes it by reference.
		/// </summary>
		IConnectorProvider m_db;
		readonly ResourceManager m_resourceManager;
		readonly IServiceEndpointProvider m_serviceEndpointProvider;

		/// <summary>
		/// Doubles single quotes so a value can be placed inside a single-quoted SQL literal.
		/// </summary>
		internal static string EscapeString(string value)
		{
			return value.Replace("'", "''");
		}

		static readonly Logger Log = LogManager.GetLogger("ReadingProgressManager");
	}
}
