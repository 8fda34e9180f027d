/*
 * Keeps guided learning sync bookkeeping in a local SQLite database and builds the items that are
 * uploaded to the sync server. The repository keeps the server id, client id, milestone and server
 * revision as rows in a SyncInfo key/value table. It also lists upload ids, and moves Plan,
 * PlanSchedule and PlanProgress rows through their sync states, matching rows by the plan's SyncId
 * and by the upload id stamped on them. The nested factory reads rows that are pending upload,
 * turns each into a heading, schedule or progress item, and marks them Submitting within one
 * transaction. Instance methods open a connection of their own through the manager's database,
 * while the static helpers work on a connection the caller passes in.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Torbevex.GuidedLearningApi.Sync.v1;
using Torbevex.GuidedLearningApi.Sync.v1.Client;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.SQLite;
using Lorvinix.Sync.V3;
using Newtonsoft.Json;


namespace Sytato.DigitalLibrary.GuidedLearning
{
	public sealed partial class GuidedLearningManager : IGuidedLearningManager, IDisposable
	{
		private sealed partial class OurSyncClientRepository : GuidedLearningSyncClientRepository
		{
			/// <summary>
			/// Returns the Id of every SyncUploadInfo row, or, when olderThan is given, only rows
			/// whose Date is earlier than it.
			/// </summary>
			protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan)
			{
				string whereOlderThanClause;
				object[] whereOlderThanParameters;
				// Parameters are passed as alternating name/value entries, so the filter adds
				// exactly one pair ("Date", ISO 8601 text); with no filter both the clause and the
				// parameter array are empty.
				if (olderThan != null)
				{
					whereOlderThanClause = " where Date < @Date";
					whereOlderThanParameters = new object[]
					{
						"Date", DateTimeOffsetUtility.ToIso8601(olderThan.Value)
					};
				}
				else
				{
					whereOlderThanClause = "";
					whereOlderThanParameters = new object[0];
				}

				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant("select Id from SyncUploadInfo{0};", whereOlderThanClause), whereOlderThanParameters))
					return reader.ReadToEnd(record => record.GetString(0));
			}

			/// <summary>
			/// The four identity and progress values below are plain strings in SyncInfo; each
			/// getter or setter opens its own connection.
			/// </summary>
			protected override string? GetServerIdCore() => GetSyncInfoValue(SyncInfoKeys.ServerId);

			protected override void SetServerIdCore(string? serverId) => SetSyncInfoValue(SyncInfoKeys.ServerId, serverId);

			protected override string? GetClientIdCore() => GetSyncInfoValue(SyncInfoKeys.ClientId);

			protected override void SetClientIdCore(string? clientId) => SetSyncInfoValue(SyncInfoKeys.ClientId, clientId);

			protected override string? GetMilestoneCore() => GetSyncInfoValue(SyncInfoKeys.Milestone);

			protected override void SetMilestoneCore(string? milestone) => SetSyncInfoValue(SyncInfoKeys.Milestone, milestone);

			protected override string? GetServerRevisionCore() => GetSyncInfoValue(SyncInfoKeys.ServerRevision);

			protected override void SetServerRevisionCore(string? serverRevision) => SetSyncInfoValue(SyncInfoKeys.ServerRevision, serverRevision);

			/// <summary>
			/// For each SyncId, stamps the upload id on the Plan row and moves it from Submitting
			/// to Submitted. A row that is no longer Submitting is left unchanged, so it is not
			/// recorded as part of this upload.
			/// </summary>
			private static void SetLastUploadIdAndSetSyncStateToSubmittedForPlans(IConnector conn, string uploadId, IEnumerable<SyncId> syncIds)
			{
				foreach (var syncId in syncIds)
					conn.ExecuteNonQuery(@"
						update Plan
						set LastUploadId = @LastUploadId, SyncState = @Submitted
						where SyncId = @DocId and SyncState = @Submitting;",
						"LastUploadId", uploadId,
						"Submitted", SyncItemState.Submitted,
						"DocId", syncId.DocId,
						"Submitting", SyncItemState.Submitting);
			}

			/// <summary>
			/// Does the same for a child table: tableName and planColumnName are formatted into the
			/// SQL, and the updated row is the one whose Id is held in that column of the matching
			/// Plan, for example PlanSchedule through PlanScheduleId.
			/// </summary>
			private static void SetLastUploadIdAndSetSyncStateToSubmittedForPlanItems(IConnector conn, string tableName, string planColumnName, string uploadId, IEnumerable<SyncId> syncIds)
			{
				foreach (var syncId in syncIds)
					conn.ExecuteNonQuery(StringUtility.FormatInvariant(@"
						update {0}
						set LastUploadId = @LastUploadId, SyncState = @Submitted
						where Id = (select {1} from Plan where SyncId = @DocId) and SyncState = @Submitting;
						", tableName, planColumnName),
						"LastUploadId", uploadId,
						"Submitted", SyncItemState.Submitted,
						"DocId", syncId.DocId,
						"Submitting", SyncItemState.Submitting);
			}

			/// <summary>
			/// Flags a Plan row as SubmitError only when its LastUploadId is this upload and it is
			/// still Submitting or Submitted. A row stamped by another upload or already changed to
			/// another state keeps its state.
			/// </summary>
			private static void SetSyncStateToSubmitErrorForPlans(IConnector conn, IEnumerable<SyncId> syncIds, string uploadId)
			{
				foreach (var syncId in syncIds)
					conn.ExecuteNonQuery(@"
						update Plan
						set SyncState = @SubmitError
						where SyncId = @DocId and LastUploadId = @LastUploadId and (SyncState = @Submitting or SyncState = @Submitted);",
						"SubmitError", SyncItemState.SubmitError,
						"DocId", syncId.DocId,
						"LastUploadId", uploadId,
						"Submitting", SyncItemState.Submitting,
						"Submitted", SyncItemState.Submitted);
			}

			/// <summary>
			/// Child-table form of the error marking, selecting the row through the given Plan
			/// column as in the submitted helper above.
			/// </summary>
			private static void SetSyncStateToSubmitErrorForPlanItems(IConnector conn, string tableName, string planColumnName, IEnumerable<SyncId> syncIds, string uploadId)
			{
				foreach (var syncId in syncIds)
					conn.ExecuteNonQuery(StringUtility.FormatInvariant(@"
						update {0}
						set SyncState = @SubmitError
						where Id = (select {1} from Plan where SyncId = @DocId) and LastUploadId = @LastUploadId and (SyncState = @Submitting or SyncState = @Submitted);
						", tableName, planColumnName),
						"SubmitError", SyncItemState.SubmitError,
						"DocId", syncId.DocId,
						"LastUploadId", uploadId,
						"Submitting", SyncItemState.Submitting,
						"Submitted", SyncItemState.Submitted);
			}

			/// <summary>
			/// Goes through every table that has sync columns and returns rows still Submitted for
			/// this upload to Modified with LastUploadId cleared. Modified is one of the states the
			/// factory selects, so these rows are sent again on the next upload.
			/// </summary>
			private static void ClearLastUploadIdAndSetSyncStateToModifiedIfSubmitted(IConnector conn, string uploadId)
			{
				foreach (var tableName in TableNames.AllWithSyncColumns)
				{
					var rowsAffected = conn.ExecuteNonQuery(StringUtility.FormatInvariant(@"
						update {0}
						set LastUploadId = null, SyncState = @Modified
						where SyncState = @Submitted and LastUploadId = @LastUploadId;
						", tableName),
						"Modified", SyncItemState.Modified,
						"Submitted", SyncItemState.Submitted,
						"LastUploadId", uploadId);
					// A nonzero count means rows of this upload were never confirmed; it is logged
					// once per table.
					if (rowsAffected != 0)
						Log.Info("{0} rows in {1} still submitted; setting to modified.", rowsAffected, tableName);
				}
			}

			/// <summary>
			/// Writes the server doc id and version onto the Plan row found by its internal Id, in
			/// a transaction of its own.
			/// </summary>
			private void SetDocIdForPlan(long internalId, string docId, long version)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
						update Plan
						set SyncId = @DocId, Version = @Version
						where Id = @Id;
						",
						"Id", internalId,
						"DocId", docId,
						"Version", version);
					conn.CommitTransaction();
				}
			}

			private string? GetSyncInfoValue(string key)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
					return conn.ExecuteScalar<string>("select Value from SyncInfo where Key = @Key limit 1;", "Key", key);
			}

			private void SetSyncInfoValue(string key, string? value)
			{
				using (var conn = CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					// insert or replace lets one statement both create and overwrite the value for
					// a key, with no separate read first.
					conn.ExecuteNonQuery("insert or replace into SyncInfo (Key, Value) values (@Key, @Value);", "Key", key, "Value", value);
					conn.CommitTransaction();
				}
			}

			private IConnector CreateConnector() => m_manager.m_database!.CreateConnector();

			/// <summary>
			/// Child items are attached through their Plan row, so a doc id without a Plan stops
			/// the operation with InvalidOperationException rather than creating an orphan.
			/// </summary>
			private static long GetPlanIdOrThrowExceptionIfNotExists(IConnector conn, string docId)
			{
				var id = DatabaseActions.GetPlanIdFromDocId(conn, docId);
				if (id == null)
					throw new InvalidOperationException("Plan should already exist before syncing down other items.");
				return id.Value;
			}

			private sealed partial class SyncItemFactory
			{
				/// <summary>
				/// The database is kept for the schedule path, which loads session tuples through
				/// it.
				/// </summary>
				public SyncItemFactory(GuidedLearningDatabase database) => m_database = database;

				/// <summary>
				/// Reading the rows and marking them Submitting happen in one transaction for all
				/// three tables. If any read or update throws, the commit is skipped, so the
				/// returned items always match the rows that were switched to Submitting.
				/// </summary>
				public ReadOnlyCollection<SyncItem> CreateSyncItemsAndSetSyncStateToSubmitting(bool includeErrorItems)
				{
					using (var conn = CreateConnector())
					using (conn.OpenConnection())
					using (conn.BeginTransaction())
					{
						var headerSyncItems = CreateHeadingsAndSetSyncStateToSubmitting(conn, includeErrorItems);
						var scheduleSyncItems = CreateSchedulesAndSetSyncStateToSubmitting(conn, includeErrorItems);
						var progressSyncItems = CreateProgressesAndSetSyncStateToSubmitting(conn, includeErrorItems);
						conn.CommitTransaction();
						// Items come back in a fixed order: headings first, then schedules, then
						// progress.
						return headerSyncItems.Concat(scheduleSyncItems).Concat(progressSyncItems).ToReadOnlyCollection();
					}
				}

				/// <summary>
				/// Builds items for specific ids without changing any sync state. Ids with no
				/// matching row, an unhandled kind, or a title that is too long yield null and are
				/// dropped. The result is materialized before the connection is disposed, which the
				/// lazy Select needs.
				/// </summary>
				public ReadOnlyCollection<SyncItem> CreateSyncItems(IEnumerable<SyncId> syncIds)
				{
					using (var conn = CreateConnector())
					using (conn.OpenConnection())
						return syncIds.Select(syncId => CreateSyncItem(conn, syncId)).WhereNotNull().ToReadOnlyCollection();
				}

				/// <summary>
				/// Reads pending Plan rows that already have a SyncId and turns each into a heading
				/// item whose sync id is built from the plan's doc id.
				/// </summary>
				private static ReadOnlyCollection<SyncItem> CreateHeadingsAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					var internalIdsToUpdate = new List<long>();
					var headingSyncItems = new List<SyncItem>();

					var syncStateInClause = GetSyncStateInClause(includeErrorItems);
					using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
						select Id, SyncId, IsDeleted, Version, Epoch, SyncState, ModifiedDate,
							Title,
							ExtraPropertiesJson
						from Plan
						where SyncId is not null and SyncState in ({0});
						", syncStateInClause)))
					{
						while (reader.Read())
						{
							var id = reader.GetInt64(0);
							var syncId = SyncId.CreateHeadingId(reader.GetString(1));
							var isDeleted = reader.GetBoolean(2);
							var version = reader.GetValue<long?>(3);
							var epoch = reader.GetValue<int?>(4);
							var syncState = reader.GetValue<SyncItemState>(5);
							var modifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetString(6));
							var title = reader.GetString(7);
							var extraPropertiesJson = reader.GetValue<string>(8);

							// An over-long title skips the row completely: no item is built and
							// its id is not queued, so it keeps its current state and is read
							// again on the next pass.
							if (title.Length > HeadingSyncItem.MaxTitleLength)
							{
								continue;
							}

							// Rows already Submitting, for example left over from an earlier
							// attempt, are sent again but need no state update.
							if (syncState != SyncItemState.Submitting)
								internalIdsToUpdate.Add(id);

							// The three nulls fill the template token, template version and
							// external id slots, which only the single-item path reads from the
							// row.
							headingSyncItems.Add(new HeadingSyncItem(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson, null, null, null, title));
						}
					}

					// State updates run after the reader is disposed and on the same connection
					// and transaction.
					SetSyncStateToSubmitting(conn, TableNames.Plan, internalIdsToUpdate);
					return headingSyncItems.AsReadOnly();
				}

				/// <summary>
				/// Schedule rows have no SyncId of their own: each is found through the Plan whose
				/// PlanScheduleId points at it, and its sync id is the plan's doc id in schedule
				/// form. The method is not static because it loads sessions through m_database.
				/// </summary>
				private ReadOnlyCollection<SyncItem> CreateSchedulesAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					var internalIdsToUpdate = new List<long>();
					var scheduleSyncItems = new List<SyncItem>();

					var syncStateInClause = GetSyncStateInClause(includeErrorItems);
					using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
						select ps.Id, p.SyncId, ps.IsDeleted, ps.Version, ps.Epoch, ps.SyncState, ps.ModifiedDate,
							ps.SettingsKind,
							ps.SettingsSkip,
							ps.SettingsDaysJson,
							ps.ExtraPropertiesJson
						from PlanSchedule ps
						join Plan p on p.PlanScheduleId = ps.Id
						where p.SyncId is not null and ps.SyncState in ({0});
						", syncStateInClause)))
					{
						while (reader.Read())
						{
							var id = reader.GetInt64(0);
							var syncId = SyncId.CreateScheduleId(reader.GetString(1));
							var isDeleted = reader.GetBoolean(2);
							var version = reader.GetValue<long?>(3);
							var epoch = reader.GetValue<int?>(4);
							var syncState = reader.GetValue<SyncItemState>(5);
							var modifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetString(6));
							// Schedule settings are stored across three columns (kind, skip count
							// and a days JSON) and are loaded together before being mapped to a
							// session recurrence.
							var scheduleSettings = GuidedLearningDatabase.TryLoadScheduleSettings(
								reader.GetValue<string>(7),
								reader.GetValue<int?>(8),
								reader.GetValue<string>(9));
							var sessionRecurrence = TryMapScheduleSettingsToSessionRecurrence(scheduleSettings);
							IEnumerable<Session>? scheduleSessions = null;
							// Sessions are fetched per schedule on the same open connection while
							// the outer reader is still active; when none are returned the item
							// gets null sessions.
							var sessionTuples = m_database.GetSessionTuples(conn, id);
							if (sessionTuples != null)
							{
								scheduleSessions = sessionTuples.Select(x => new Session(x.Item1, x.Item2));
							}
							var extraPropertiesJson = reader.GetValue<string>(10);

							if (syncState != SyncItemState.Submitting)
								internalIdsToUpdate.Add(id);

							scheduleSyncItems.Add(new ScheduleSyncItem(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson, sessionRecurrence, scheduleSessions));
						}
					}

					SetSyncStateToSubmitting(conn, TableNames.PlanSchedule, internalIdsToUpdate);
					return scheduleSyncItems.AsReadOnly();
				}

				/// <summary>
				/// Progress rows are found through the Plan whose PlanProgressId points at them, in
				/// the same way as schedules.
				/// </summary>
				private ReadOnlyCollection<SyncItem> CreateProgressesAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					var internalIdsToUpdate = new List<long>();
					var progressSyncItems = new List<SyncItem>();

					var syncStateInClause = GetSyncStateInClause(includeErrorItems);
					using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
						select pp.Id, p.SyncId, pp.IsDeleted, pp.Version, pp.Epoch, pp.SyncState, pp.ModifiedDate,
							pp.CurrentScreenIndex,
							pp.CompletedScreenIndexes,
							pp.ElapsedSeconds,
							pp.ExtraPropertiesJson
						from PlanProgress pp
						join Plan p on p.PlanProgressId = pp.Id
						where p.SyncId is not null and pp.SyncState in ({0});
						", syncStateInClause)))
					{
						while (reader.Read())
						{
							var id = reader.GetInt64(0);
							var syncId = SyncId.CreateProgressId(reader.GetString(1));
							var isDeleted = reader.GetBoolean(2);
							var version = reader.GetValue<long?>(3);
							var epoch = reader.GetValue<int?>(4);
							var syncState = reader.GetValue<SyncItemState>(5);
							var modifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetString(6));
							var currentScreenIndex = reader.GetValue<int?>(7);
							// Completed screen indexes are stored as one text value and parsed
							// back into a collection here.
							var completedScreenIndexes = GuidedLearningDatabase.GetCompletedScreenIndexes(reader.GetValue<string>(8), null);
							var elapsedSeconds = reader.GetValue<int?>(9);
							var extraPropertiesJson = reader.GetValue<string>(10);

							if (syncState != SyncItemState.Submitting)
								internalIdsToUpdate.Add(id);

							progressSyncItems.Add(new ProgressSyncItem(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson, currentScreenIndex, completedScreenIndexes, elapsedSeconds));
						}
					}

					SetSyncStateToSubmitting(conn, TableNames.PlanProgress, internalIdsToUpdate);
					return progressSyncItems.AsReadOnly();
				}

				private static void SetSyncStateToSubmitting(IConnector conn, string tableName, IEnumerable<long> ids)
				{
					object[] stateParameters = { "Submitting", SyncItemState.Submitting };
					var numberOfParametersPerQuery = stateParameters.Length / 2;
					var batchSize = SQLiteUtility.DefaultMaxParameters - numberOfParametersPerQuery;
					foreach (var idBatch in EnumerableUtility.EnumerateBatches(ids, batchSize))
					{
						// Produces the in-list text and its matching name/value id parameters for
						// this batch; they are appended after the Submitting pair.
						DatabaseActions.GetValueInClauseAndParameters(idBatch, "Id", id => id, out string inClause, out object[] idParameters);

						conn.ExecuteNonQuery(StringUtility.FormatInvariant(@"
							update {0}
							set SyncState = @Submitting
							where Id in ({1});
							", tableName, inClause), stateParameters.Concat(idParameters).ToArray());
					}
				}

				/// <summary>
				/// States are written into the SQL as their integer values. Without error items the
				/// clause is "Modified, Submitting"; with them, SubmitError is added, so rows whose
				/// earlier upload failed are retried.
				/// </summary>
				private static string GetSyncStateInClause(bool includeErrorItems)
				{
					if (!includeErrorItems)
					{
						return StringUtility.FormatInvariant("{0}, {1}", (int) SyncItemState.Modified, (int) SyncItemState.Submitting);
					}
					return StringUtility.FormatInvariant("{0}, {1}, {2}",
						(int) SyncItemState.Modified, (int) SyncItemState.Submitting, (int) SyncItemState.SubmitError);
				}

				/// <summary>
				/// Dispatches on the id's kind; any kind not listed leaves the result null.
				/// </summary>
				private SyncItem? CreateSyncItem(IConnector conn, SyncId syncId)
				{
					SyncItem? syncItem = null;

					switch (syncId.Kind)
					{
						case SyncItemKind.Heading:
							syncItem = CreateHeadingSyncItem(conn, syncId);
							break;
						case SyncItemKind.Schedule:
							syncItem = CreateScheduleSyncItem(conn, syncId);
							break;
						case SyncItemKind.Progress:
							syncItem = CreateProgressSyncItem(conn, syncId);
							break;
					}

					return syncItem;
				}

				/// <summary>
				/// Looks up a single Plan by doc id and, unlike the batch path, also reads
				/// ExternalId and the template token and version. ExternalId is stored as lowercase
				/// GUID text without dashes. It returns null when no row exists or when the title
				/// exceeds the heading limit.
				/// </summary>
				private static SyncItem? CreateHeadingSyncItem(IConnector conn, SyncId syncId)
				{
					using (var reader = conn.ExecuteReader(@"
						select ExternalId, IsDeleted, Version, Epoch, ModifiedDate,
							Title,
							TemplateToken,
							TemplateVersion,
							ExtraPropertiesJson
						from Plan
						where SyncId = @DocId
						limit 1;
						", "DocId", syncId.DocId))
					{
						if (!reader.Read())
							return null;

						var externalId = GuidUtility.FromLowerNoDashString(reader.GetString(0));
						var isDeleted = reader.GetBoolean(1);
						var version = reader.GetValue<long?>(2);
						var epoch = reader.GetValue<int?>(3);
						var modifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetString(4));
						var title = reader.GetString(5);
						var templateToken = reader.GetString(6);
						var templateVersion = reader.GetString(7);
						var extraPropertiesJson = reader.GetValue<string>(8);

						if (title.Length > HeadingSyncItem.MaxTitleLength)
						{
							return null;
						}

						return new HeadingSyncItem(syncId, isDeleted, version, epoch, modifiedDate, extraPropertiesJson, templateToken, templateVersion, externalId, title);
					}
				}

				/// <summary>
				/// Set once by the constructor; used to load schedule sessions.
				/// </summary>
				private readonly GuidedLearningDatabase m_database;
			}
		}
	}
}
