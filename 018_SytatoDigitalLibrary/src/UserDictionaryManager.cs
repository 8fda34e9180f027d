/*
 * Stores a user's custom dictionary words per language in a local SQLite file and keeps them in
 * step with a server through a custom dictionary sync client. The public calls add, list and
 * delete words: each write marks the row Modified and then raises a private event that clients
 * built by CreateSyncClient subscribe to. The sync client works through OurSyncClientRepository,
 * which passes each operation to SyncV3RepositoryHelper. The helper moves each row's SyncState
 * through Modified, Submitting, Submitted and Synced, or into SubmitError or DownloadError, and
 * keeps upload records and key–value sync metadata in their own tables. Deletion is soft until the
 * server confirms it, and the constructor supplies both the fresh schema and the step that
 * upgrades a version 1 file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq;
using System.Text;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Windows;
using Lorvinix.CustomDictionaryServices;
using Lorvinix.CustomDictionaryServices.Client;
using Lorvinix.CustomDictionaryServices.Client.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.V3;
using Lorvinix.UserEvents.Manager;
using SyncId = Lorvinix.CustomDictionaryServices.SyncId;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Every member opens its own connector from m_database, so separate calls never share a
	/// connection or a transaction.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class UserDictionaryManager : DisposableService, IUserDictionaryManager
	{
		public UserDictionaryManager(string dataPath)
		{
			// The file lives at dataPath/UserDictionaryManager/UserDictionaries.db.
			var databaseName = Path.Combine("UserDictionaryManager", "UserDictionaries.db");
			var databasePath = Path.Combine(dataPath, databaseName);
			// The first callback upgrades an existing file: it reads Info.Version, runs
			// UpgradeDatabase toward CurrentSchemaVersion, and can back up the file under the old
			// version number as invariant text. The second callback builds a new file from
			// scratch.
			m_database = new DispatcherPriorityConnectorProvider(
				SQLiteUtility.CreateLocalFileDatabase(
					databasePath,
					conn => LocalFileDatabaseUtility.UpgradeDatabase(
						conn,
						CurrentSchemaVersion,
						c => c.ExecuteScalar<int>($"select Version from {cInfoTableName};"),
						UpgradeDatabase,
						version => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToStringInvariant())),
					conn =>
					{
						// The new-file schema is the same one the version 1 upgrade ends with.
						// SyncId is unique and each word is unique per language. The index on
						// SyncState serves the state scans in SyncV3RepositoryHelper. The Info row
						// is seeded through @Version, which is bound to CurrentSchemaVersion (2).
						conn.ExecuteNonQuery(
							$@"
							create table {cInfoTableName} (
								{cVersionColumnName} int not null
							);

							create table {cSyncInfoTableName} (
								{cKeyColumnName} text primary key not null,
								{cValueColumnName} text
							);

							create table {cSyncUploadInfoTableName} (
								{cIdColumnName} text primary key not null,
								{cDateColumnName} text not null
							);

							create table {cWordsTableName}(
								{cIdColumnName} integer PRIMARY KEY AUTOINCREMENT,
								{cWordColumnName} TEXT NOT NULL,
								{cLanguageColumnName} TEXT NOT NULL,
								{cIsDeletedColumnName} bool NOT NULL DEFAULT 0,
								{cSyncIdColumnName} text NOT NULL UNIQUE,
								{cLastUploadIdColumnName} text,
								{cVersionColumnName} integer,
								{cEpochColumnName} int,
								{cModifiedDateColumnName} text NOT NULL,
								{cSyncStateColumnName} int NOT NULL,
								UNIQUE({cWordColumnName}, {cLanguageColumnName})
							);

							create index Words_SyncState on {cWordsTableName}({cSyncStateColumnName});
							insert into {cInfoTableName} ({cVersionColumnName}) values (@Version);",
							cVersionColumnName, CurrentSchemaVersion);
					}));
		}

		/// <summary>
		/// Builds a sync client for the word table. Each call also adds that client's
		/// RaiseSyncUpRequested to SyncRequested, so every later AddWord or DeleteWord asks it to
		/// sync up.
		/// </summary>
		public ISyncClient CreateSyncClient(WebServiceRequestSettings webServiceRequestSettings, UserEventManager userEventManager)
		{
			// The server base address is read from configuration under the key
			// CustomDictionarySyncBaseUri.
			var customDictionarySyncBaseUri = ServiceEndpointUtility.GetConfigurationUri("CustomDictionarySyncBaseUri");
			// The factory builds a fresh repository each time it is invoked. Every repository
			// reads and writes this manager's database.
			var syncRepoFactory = new Func<SyncClientRepository>(() => new OurSyncClientRepository(this));
			var documentClient = new CustomDictionaryDocumentClient(customDictionarySyncBaseUri, new JsonWebServiceClientSettings
			{
				RequestSettings = webServiceRequestSettings
			});

			var client = new CustomDictionarySyncClient(syncRepoFactory, documentClient, null, userEventManager);
			SyncRequested += client.RaiseSyncUpRequested;
			return client;
		}

		/// <summary>
		/// Adds a word, or brings back a deleted one, and leaves it Modified so the next upload
		/// carries it. A null word throws ArgumentNullException, and a word of only whitespace
		/// throws ArgumentException.
		/// </summary>
		public void AddWord(string word, LanguageName language)
		{
			if (word == null)
				throw new ArgumentNullException(nameof(word));
			if (word.IsNullOrWhiteSpace())
				throw new ArgumentException("word must not be only whitespace", nameof(word));

			var languageString = language.ToString();
			// Bytes that need encoding are written with '_' as their prefix rather than '%'. The
			// result becomes the word part of the sync id.
			var hashedWord = UrlEncoding.Encode(
				word,
				new UrlEncodingSettings {EncodedBytePrefixChar = '_'});
			// The sync id is built only from the language and the encoded word. The same word in
			// the same language therefore always maps to the same row, including a soft-deleted
			// one.
			var syncId = SyncId.CreateTruncatedSyncId(languageString, hashedWord).Render();
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				// The row is looked up first because a plain INSERT would break the UNIQUE SyncId
				// constraint when the word was added earlier and later deleted.
				var wordId = conn.ExecuteScalar<long?>(
					$"SELECT {cIdColumnName} FROM {cWordsTableName} WHERE {cSyncIdColumnName}=@{cSyncIdColumnName}",
					cSyncIdColumnName, syncId);
				if (wordId.HasValue)
				{
					// An existing row is un-deleted and reset to Modified. Its Version, Epoch and
					// LastUploadId stay as they are. The parameter named from
					// SyncItemState.Modified binds the state value, and ModifiedDate is a separate
					// parameter.
					conn.ExecuteNonQuery(
						$@"
						UPDATE {cWordsTableName} SET
							{cIsDeletedColumnName} = 0,
							{cWordColumnName} = @Word,
							{cModifiedDateColumnName} = @{cModifiedDateColumnName},
							{cSyncStateColumnName} = @{SyncItemState.Modified}
						WHERE {cIdColumnName} = @{cIdColumnName};
						",
						cWordColumnName, word,
						cIdColumnName, wordId.Value,
						cModifiedDateColumnName, DateTimeOffset.Now.ToIso8601(),
						SyncItemState.Modified.ToString(), SyncItemState.Modified);
				}
				else
				{
					// A new row starts with no Version, Epoch or LastUploadId, since the server
					// has never seen it.
					conn.ExecuteNonQuery(
						$@"
						INSERT INTO {cWordsTableName}
							({cWordColumnName}, {cLanguageColumnName}, {cSyncIdColumnName}, {cModifiedDateColumnName}, {cSyncStateColumnName})
						VALUES
							(@{cWordColumnName}, @{cLanguageColumnName}, @{cSyncIdColumnName}, @{cModifiedDateColumnName}, @{SyncItemState.Modified});
						",
						cWordColumnName, word,
						cLanguageColumnName, languageString,
						cSyncIdColumnName, syncId,
						cModifiedDateColumnName, DateTimeOffset.Now.ToIso8601(),
						SyncItemState.Modified.ToString(), SyncItemState.Modified);
				}
				// The commit comes before the event is raised, so a sync triggered by the event
				// sees the new row.
				conn.CommitTransaction();
			}
			RaiseSyncRequested();
		}

		/// <summary>
		/// Returns the non-deleted words of one language. There is no ORDER BY, so the order is
		/// whatever SQLite returns.
		/// </summary>
		public ReadOnlyCollection<string> GetWords(LanguageName language)
		{
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (var reader = conn.ExecuteReader($@"
					SELECT {cWordColumnName} FROM {cWordsTableName} WHERE {cLanguageColumnName} = @{cLanguageColumnName} AND {cIsDeletedColumnName}=0;
					", cLanguageColumnName, language.ToString()))
				return reader.ReadToEnd(record => record.GetValue<string>(0));
		}

		/// <summary>
		/// Deletes a word softly: the row stays with IsDeleted set and state Modified, so the
		/// deletion is uploaded. The row is removed only in SetItemAsSynced, once the server
		/// confirms it.
		/// </summary>
		public void DeleteWord(string word, LanguageName language)
		{
			var hashedWord = word == null ? null : UrlEncoding.Encode(
				word,
				new UrlEncodingSettings {EncodedBytePrefixChar = '_'});
			// The row is found through the same sync id that AddWord builds. If no row matches,
			// nothing changes, but SyncRequested is still raised. This is a single statement, so
			// it runs without an explicit transaction.
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
				conn.ExecuteNonQuery(
					$@"
					UPDATE {cWordsTableName} SET
						{cIsDeletedColumnName} = 1,
						{cSyncStateColumnName} = @{SyncItemState.Modified},
						{cModifiedDateColumnName} = @{cModifiedDateColumnName}
					WHERE {cSyncIdColumnName} = @{cSyncIdColumnName};
					",
					cSyncIdColumnName, SyncId.CreateTruncatedSyncId(language.ToString(), hashedWord).Render(),
					SyncItemState.Modified.ToString(), SyncItemState.Modified,
					cModifiedDateColumnName, DateTimeOffset.Now.ToIso8601());
			RaiseSyncRequested();
		}

		private void RaiseSyncRequested()
		{
			SyncRequested.Raise(this);
		}

		/// <summary>
		/// Its only subscribers are the clients added in CreateSyncClient.
		/// </summary>
		private event EventHandler SyncRequested;

		/// <summary>
		/// Only version 1 has an upgrade step, and it returns true. Any other version returns false
		/// and leaves the database untouched.
		/// </summary>
		private static bool UpgradeDatabase(IConnector conn, int schemaVersion)
		{
			switch (schemaVersion)
			{
			case 1:
				using (conn.BeginTransaction())
				{
					// The version 2 Words table is built under a temporary name, because the old
					// Words table still has to be read.
					conn.ExecuteNonQuery($@"
						create table Words_Destination(
							{cIdColumnName} integer PRIMARY KEY AUTOINCREMENT,
							{cWordColumnName} TEXT NOT NULL,
							{cLanguageColumnName} TEXT NOT NULL,
							{cIsDeletedColumnName} bool NOT NULL DEFAULT 0,
							{cSyncIdColumnName} text NOT NULL UNIQUE,
							{cLastUploadIdColumnName} text,
							{cVersionColumnName} integer,
							{cEpochColumnName} int,
							{cModifiedDateColumnName} text NOT NULL,
							{cSyncStateColumnName} int NOT NULL,
							UNIQUE({cWordColumnName}, {cLanguageColumnName})
						); 
					");

					// Version 1 kept languages in a separate table referenced by LangId. Here each
					// live word is paired with its language name, and words already marked deleted
					// are not carried over.
					var words = conn
						.ExecuteReader($"SELECT {cWordColumnName}, {cLanguageColumnName} FROM {cWordsTableName} JOIN {cLanguagesTableName} ON {cWordsTableName}.{cLangIdColumnName} = {cLanguagesTableName}.{cIdColumnName} WHERE {cIsDeletedColumnName} = 0")
						.DisposeAfter(reader => reader.ReadToEnd(record => new {Word = record.GetValue<string>(0), Language = record.GetValue<string>(1)}));
					// One timestamp is taken for the whole upgrade, so every migrated row has the
					// same ModifiedDate.
					var now = DateTimeOffset.Now.ToIso8601();
					foreach (var w in words)
					{
						// Each migrated word gets the same sync id that AddWord would build for
						// it. It is stored with the literal state 1 and no Version, which leaves
						// it looking like it has never reached the server.
						conn.ExecuteNonQuery($@"
							insert into Words_Destination
								({cWordColumnName}, {cLanguageColumnName}, {cSyncIdColumnName}, {cModifiedDateColumnName}, {cSyncStateColumnName})
							values
								(@{cWordColumnName}, @{cLanguageColumnName}, @{cSyncIdColumnName}, @{cModifiedDateColumnName}, 1)
							",
							cWordColumnName, w.Word, cLanguageColumnName, w.Language, cSyncIdColumnName, SyncId.CreateTruncatedSyncId(w.Language, UrlEncoding.Encode(w.Word, new UrlEncodingSettings {EncodedBytePrefixChar = '_'})).Render(), cModifiedDateColumnName, now);
					}

					// The old tables are dropped, the new one is renamed into place and indexed
					// like a fresh schema, and the version is set to 2. All of this happens inside
					// the one transaction committed below.
					conn.ExecuteNonQuery($@"
						drop table {cWordsTableName};
						drop table {cLanguagesTableName};
						alter table Words_Destination rename to {cWordsTableName};
						create index Words_SyncState on {cWordsTableName}({cSyncStateColumnName});
						update {cInfoTableName} set {cVersionColumnName} = 2");

					conn.CommitTransaction();
				}
				return true;

			default:
				return false;
			}
		}

		private SyncClientRepository GetSyncClientRepository()
		{
			return new OurSyncClientRepository(this);
		}

		private readonly IConnectorProvider m_database;

		/// <summary>
		/// Runs the sync bookkeeping for any table described by a SyncV3TableSchema. Every public
		/// method opens its own connector through m_createConnector and, where it writes, its own
		/// transaction.
		/// </summary>
		private sealed class SyncV3RepositoryHelper
		{
			public SyncV3RepositoryHelper(ReadOnlyCollection<SyncV3TableSchema> tableSchemas, Func<IConnector> createConnector)
			{
				m_tableSchemas = tableSchemas;
				m_createConnector = createConnector;
			}

			/// <summary>
			/// Collects the rows that are due for upload and marks each one Submitting in the same
			/// transaction. Rows that are already Submitting are collected again, so an upload that
			/// was cut short gets retried.
			/// </summary>
			public IEnumerable<SyncItem> GatherItemsToSubmit(bool includeErrorItems)
			{
				using (var conn = m_createConnector())
				{
					using (conn.OpenConnection())
					using (conn.BeginTransaction())
					{
						var syncItems = new List<SyncItem>();

						// The ids for every table are read in full before any UPDATE runs, so no
						// reader is left open while rows are being changed.
						var syncIdsForAllTables = new Dictionary<SyncV3TableSchema, ReadOnlyCollection<string>>();
						foreach (var syncV3TableSchema in m_tableSchemas)
						{
							var syncIds = conn
								.ExecuteReader($@"
									SELECT {syncV3TableSchema.SyncId}
									FROM {syncV3TableSchema.TableName}
									WHERE {syncV3TableSchema.SyncState} in ({GetSyncStateInClause(includeErrorItems)})
									")
								.DisposeAfter(reader => reader.ReadToEnd(record => record.GetValue<string>(0)));
							syncIdsForAllTables.Add(syncV3TableSchema, syncIds);
						}

						foreach (var pair in syncIdsForAllTables)
						{
							var tableSchema = pair.Key;
							foreach (var syncId in pair.Value)
							{
								// The item is built before its state changes, so the copy sent to
								// the server is the row as it was gathered.
								syncItems.Add(pair.Key.GetSyncItemWithId(conn, syncId));

								conn.ExecuteNonQuery(
									$"UPDATE {tableSchema.TableName} SET {tableSchema.SyncState}=@SyncState WHERE {tableSchema.SyncId}=@{nameof(SyncId)}",
									nameof(SyncId), syncId, "SyncState", SyncItemState.Submitting);
							}
						}

						conn.CommitTransaction();

						return syncItems;
					}
				}
			}

			/// <summary>
			/// Only ids claimed by a table's IsSyncIdForThisTable reach that table, and ids that no
			/// table claims are dropped. A claimed id with no row gives a null entry, because
			/// GetSyncItemWithId returns null for a missing row.
			/// </summary>
			public ReadOnlyCollection<SyncItem> GetRequestedItems(IEnumerable<string> syncIds)
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
					return m_tableSchemas.SelectMany(ts => syncIds.Where(id => ts.IsSyncIdForThisTable(id)).Select(id => ts.GetSyncItemWithId(conn, id))).ToReadOnlyCollection();
			}

			/// <summary>
			/// Lists the sync ids of rows in DownloadError across every table. Rows with a null
			/// sync id are skipped.
			/// </summary>
			public ReadOnlyCollection<string> GetDownloadErrorItemIds()
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				{
					var result = new List<string>();
					foreach (var tableSchema in m_tableSchemas)
					{
						result.AddRange(conn
							.ExecuteReader($@"
							SELECT {tableSchema.SyncId}
							FROM {tableSchema.TableName}
							WHERE {tableSchema.SyncId} is not null AND {tableSchema.SyncState} = @{nameof(SyncItemState.DownloadError)};
							",
								nameof(SyncItemState.DownloadError), SyncItemState.DownloadError)
							.DisposeAfter(reader => reader.ReadToEnd(record => record.GetString(0))));
					}
					return result.ToReadOnlyCollection();
				}
			}

			/// <summary>
			/// Marks rows SubmitError only if they still belong to this uploadId and are Submitting
			/// or Submitted. A row edited again since then is Modified and is left alone.
			/// </summary>
			public void SetItemsAsSubmitError(IEnumerable<string> syncIds, string uploadId)
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					// The ids are copied once because the loop below goes through them again for
					// each table.
					var syncIdsToUpdate = syncIds.ToReadOnlyCollection();
					foreach (var table in m_tableSchemas)
						foreach (
							var syncId in
								syncIdsToUpdate.Where(x => table.IsSyncIdForThisTable(x)))
							conn.ExecuteNonQuery(
								$@"
							UPDATE {table.TableName}
							SET {table.SyncState} = @{nameof(SyncItemState.SubmitError)}
							WHERE {table.SyncId} = @{nameof(SyncId)} AND {table.LastUploadId} = @{nameof(uploadId)} AND ({table.SyncState} = @{nameof(SyncItemState.Submitting)} OR {table.SyncState} = @{nameof(SyncItemState.Submitted)});
							",
								nameof(SyncItemState.SubmitError), SyncItemState.SubmitError, nameof(SyncId), syncId,
								nameof(uploadId), uploadId, nameof(SyncItemState.Submitting), SyncItemState.Submitting,
								nameof(SyncItemState.Submitted), SyncItemState.Submitted);
					conn.CommitTransaction();
				}
			}

			/// <summary>
			/// Sends Submitted and Synced rows back to Modified so they are uploaded again. With a
			/// null epoch every such row is reset. Otherwise only rows whose Epoch is greater than
			/// the argument are reset.
			/// </summary>
			public void SetItemsAsModifiedAfterEpoch(int? epoch)
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					// The doubled braces survive interpolation as {0}, {1} and {2}, which
					// FormatInvariant later fills with the table, SyncState and Epoch names.
					// Example: with epoch 5, a Synced row with Epoch 6 becomes Modified. A row
					// with Epoch 5, or with a NULL Epoch, does not, because NULL > 5 is not true
					// in SQL.
					var updateSql = epoch == null ? $"UPDATE {{0}} SET {{1}} = @{nameof(SyncItemState.Modified)} WHERE {{1}} IN (@{nameof(SyncItemState.Submitted)}, @{nameof(SyncItemState.Synced)});"
						: $"UPDATE {{0}} SET {{1}} = @{nameof(SyncItemState.Modified)} WHERE {{1}} IN (@{nameof(SyncItemState.Submitted)}, @{nameof(SyncItemState.Synced)}) AND {{2}} > @{cEpochColumnName};";

					var updateParams = new List<object>
					{
						nameof(SyncItemState.Modified), SyncItemState.Modified,
						nameof(SyncItemState.Submitted), SyncItemState.Submitted,
						nameof(SyncItemState.Synced), SyncItemState.Synced
					};
					// The Epoch parameter is added only when the SQL refers to it.
					if (epoch != null)
					{
						updateParams.Add(cEpochColumnName);
						updateParams.Add(epoch.Value);
					}

					foreach (var tableSchema in m_tableSchemas)
						conn.ExecuteNonQuery(updateSql.FormatInvariant(tableSchema.TableName, tableSchema.SyncState, tableSchema.Epoch), updateParams.ToArray());
					conn.CommitTransaction();
				}
			}

			/// <summary>
			/// Stops at the first table that has a matching row. LIMIT 1 keeps each query to a
			/// single row.
			/// </summary>
			public bool HasItemsWithStateCore(SyncItemState state)
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
					foreach (var tableSchema in m_tableSchemas)
						using (var reader = conn.ExecuteReader($@"
							SELECT 1
							FROM {tableSchema.TableName}
							WHERE {tableSchema.SyncState} = @{nameof(tableSchema.SyncState)}
							LIMIT 1;
							", nameof(tableSchema.SyncState), state))
							if (reader.Read())
								return true;

				return false;
			}

			/// <summary>
			/// Applies one item coming from the server. A deletion removes the local row, and
			/// anything else inserts it or overwrites it.
			/// </summary>
			public void IntegrateItem(SyncItem item, string uploadId)
			{
				if (item.IsDeleted)
					DeleteItem(item, uploadId);
				else
					InsertOrUpdateItem(item, uploadId);
			}

			/// <summary>
			/// Completes the upload of one item. A row that is Submitted under this same uploadId
			/// becomes Synced with the server's version and epoch. If it is marked deleted, it is
			/// removed instead.
			/// </summary>
			public SyncItemState SetItemAsSynced(string syncId, long version, int epoch, string uploadId)
			{
				var existingSyncState = default(SyncItemState);
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					// Single throws if no table claims the id, or if more than one does.
					var tableSchema = m_tableSchemas.Single(x => x.IsSyncIdForThisTable(syncId));

					var info = GetSyncInfoDbEntities(conn, syncId, tableSchema);
					if (info != null)
					{
						// A row that was edited after it was gathered is Modified, not Submitted,
						// so it keeps its local change and is uploaded again.
						if (info.SyncState == SyncItemState.Submitted && info.UploadId == uploadId)
						{
							if (!info.IsDeleted)
								SetSyncStateToSyncedAndClearLastUploadId(conn, tableSchema, info.SyncId, version, epoch);
							else
								conn.ExecuteNonQuery($"DELETE FROM {tableSchema.TableName} WHERE {tableSchema.SyncId} = @{cSyncIdColumnName}", cSyncIdColumnName, syncId);
						}

						// The return value is the state the row had before this call. When there
						// is no row, it is default(SyncItemState).
						existingSyncState = info.SyncState;
					}
					conn.CommitTransaction();
				}
				return existingSyncState;
			}

			/// <summary>
			/// Records an upload and links the gathered rows to it. Only rows still in Submitting
			/// move to Submitted with LastUploadId set, so rows edited after gathering stay
			/// Modified.
			/// </summary>
			public void StoreUpload(string uploadId, IEnumerable<string> syncIds, DateTimeOffset time)
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery($@"
						INSERT INTO {cSyncUploadInfoTableName} ({cIdColumnName}, {cDateColumnName}) VALUES (@{cIdColumnName}, @{cDateColumnName});
						",
						cIdColumnName, uploadId,
						cDateColumnName, time.ToIso8601());

					foreach (var tableSchema in m_tableSchemas)
						foreach (var syncId in syncIds.Where(x => tableSchema.IsSyncIdForThisTable(x)))
							StoreUploadInfoAndSetSyncStateToSubmitted(conn, tableSchema, syncId, uploadId);
					conn.CommitTransaction();
				}
			}

			/// <summary>
			/// Cancels an upload record. Rows still Submitted under that id go back to Modified,
			/// which makes the next gather pick them up again.
			/// </summary>
			public void DeleteUpload(string uploadId)
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					conn.ExecuteNonQuery($"DELETE FROM {cSyncUploadInfoTableName} where {cIdColumnName} = @{cIdColumnName};", cIdColumnName, uploadId);
					ClearLastUploadIdAndSetSyncStateToModifiedIfSubmitted(conn, uploadId);
					conn.CommitTransaction();
				}
			}

			/// <summary>
			/// With a cutoff, the stored Date text is compared with the ISO 8601 text of olderThan.
			/// With no cutoff, every upload id is returned.
			/// </summary>
			public ReadOnlyCollection<string> GetUploads(DateTimeOffset? olderThan)
			{
				var where = olderThan != null ? $" WHERE {cDateColumnName} < @{cDateColumnName}" : "";
				var queryParams = olderThan != null ? new object[] { cDateColumnName, olderThan.Value.ToIso8601() } : new object[] { };

				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (var reader = conn.ExecuteReader($"SELECT {cIdColumnName} FROM {cSyncUploadInfoTableName}{where};", queryParams))
					return reader.ReadToEnd(record => record.GetString(0));
			}

			/// <summary>
			/// These server, client, milestone and revision values are plain key–value pairs in the
			/// SyncInfo table.
			/// </summary>
			public string GetServerId()
			{
				return GetSyncInfoValue(SyncInfoKeys.ServerId);
			}

			public void SetServerId(string serverId)
			{
				SetSyncInfoValue(SyncInfoKeys.ServerId, serverId);
			}

			public string GetClientId()
			{
				return GetSyncInfoValue(SyncInfoKeys.ClientId);
			}

			public void SetClientId(string clientId)
			{
				SetSyncInfoValue(SyncInfoKeys.ClientId, clientId);
			}

			public string GetMilestone()
			{
				return GetSyncInfoValue(SyncInfoKeys.Milestone);
			}

			public void SetMilestone(string milestone)
			{
				SetSyncInfoValue(SyncInfoKeys.Milestone, milestone);
			}

			public string GetServerRevision()
			{
				return GetSyncInfoValue(SyncInfoKeys.ServerRevision);
			}

			public void SetServerRevision(string serverRevision)
			{
				SetSyncInfoValue(SyncInfoKeys.ServerRevision, serverRevision);
			}

			/// <summary>
			/// Writes an item from the server only if no local row exists or CanOverwriteItem
			/// allows it. Either way the row ends up Synced with no upload id, so a pending local
			/// edit is never silently replaced.
			/// </summary>
			private void InsertOrUpdateItem(SyncItem item, string uploadId)
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					var tableSchema = m_tableSchemas.Single(x => x.IsSyncIdForThisTable(item.RenderedSyncId));

					var info = GetSyncInfoDbEntities(conn, item.RenderedSyncId, tableSchema);
					if (info == null || CanOverwriteItem(info.SyncState, info.UploadId, uploadId))
					{
						if (info == null)
							tableSchema.InsertItem(conn, item);
						else
							tableSchema.UpdateItem(conn, item);

						// This overrides whatever state InsertItem or UpdateItem wrote, and clears
						// LastUploadId.
						ClearUploadIdAndSetSyncStateToSynced(conn, tableSchema, item.RenderedSyncId);
					}
					conn.CommitTransaction();
				}
			}

			/// <summary>
			/// Removes a row that the server reports as deleted, using the same overwrite rule as
			/// InsertOrUpdateItem.
			/// </summary>
			private void DeleteItem(SyncItem item, string uploadId)
			{
				using (var conn = m_createConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					var tableSchema = m_tableSchemas.Single(x => x.IsSyncIdForThisTable(item.RenderedSyncId));

					var info = GetSyncInfoDbEntities(conn, item.RenderedSyncId, tableSchema);
					if (info == null || CanOverwriteItem(info.SyncState, info.UploadId, uploadId))
					{
						tableSchema.DeleteItemWithId(conn, item.RenderedSyncId);

						// This runs only when the delete was allowed, so a locally Modified or
						// SubmitError row keeps its state and is still uploaded.
						ClearUploadIdAndSetSyncStateToSynced(conn, tableSchema, item.RenderedSyncId);
					}
					conn.CommitTransaction();
				}
			}

			private static class SyncInfoKeys
			{
				public const string ClientId = "ClientId";
				public const string Milestone = "Milestone";
				public const string ServerId = "ServerId";
				public const string ServerRevision = "ServerRevision";
			}

			/// <summary>
			/// Holds the sync columns of one row, as read by GetSyncInfoDbEntities.
			/// </summary>
			private class SyncInfoDbEntity
			{
				public string SyncId { get; set; }
				public bool IsDeleted { get; set; }
				public long? Version { get; set; }
				public int? Epoch { get; set; }
				public string ModifiedDate { get; set; }
				public SyncItemState SyncState { get; set; }
				public string UploadId { get; set; }
			}

			/// <summary>
			/// Decides whether an incoming server item may replace the local row. Modified,
			/// Submitting and SubmitError rows have local changes still to send, so they win. A
			/// Submitted row yields only to an item from its own upload. Example: a row Submitted
			/// under upload A is overwritten by an item from A, but not by one from B. Any other
			/// state, such as Synced or DownloadError, is overwritten.
			/// </summary>
			private static bool CanOverwriteItem(SyncItemState syncState, string existingUploadId, string uploadId)
			{
				switch (syncState)
				{
					case SyncItemState.Modified:
					case SyncItemState.Submitting:
						return false;

					case SyncItemState.SubmitError:
						return false;

					case SyncItemState.Submitted:
						return existingUploadId == uploadId;

					default:
						return true;
				}
			}

			private string GetSyncInfoValue(string key)
			{
				using (var connector = m_createConnector.Invoke())
				using (connector.OpenConnection())
					return connector.ExecuteScalar<string>($"SELECT Value FROM SyncInfo WHERE Key = @{nameof(key)}", nameof(key), key);
			}

			/// <summary>
			/// INSERT OR REPLACE relies on Key being the primary key of SyncInfo, so setting a key
			/// twice keeps only the latest value.
			/// </summary>
			private void SetSyncInfoValue(string key, string value)
			{
				using (var connector = m_createConnector.Invoke())
				using (connector.OpenConnection())
				using (connector.BeginTransaction())
				{
					connector.ExecuteNonQuery($"INSERT OR REPLACE INTO SyncInfo (Key, Value) VALUES (@{nameof(key)}, @{nameof(value)});", nameof(key), key, nameof(value), value);
					connector.CommitTransaction();
				}
			}

			/// <summary>
			/// Returns null when no row has the sync id. The reader indexes follow the SELECT
			/// column order, so the two must change together.
			/// </summary>
			private static SyncInfoDbEntity GetSyncInfoDbEntities(IConnector conn, string syncId, SyncV3TableSchema tableSchema)
			{
				return conn
					.ExecuteReader($@"
					SELECT {tableSchema.IsDeleted}, {tableSchema.Version}, {tableSchema.Epoch}, {tableSchema.ModifiedDate}, {tableSchema.SyncState}, {tableSchema.SyncId}, {tableSchema.LastUploadId}
					FROM {tableSchema.TableName}
					WHERE {tableSchema.SyncId} = @SyncId limit 1;
					", "SyncId", syncId)
					.DisposeAfter(reader => reader
						.ReadToEnd(record => new SyncInfoDbEntity
						{
							IsDeleted = record.GetBoolean(0),
							Version = record.GetValue<long?>(1),
							Epoch = record.GetValue<int?>(2),
							ModifiedDate = record.GetString(3),
							SyncState = record.GetValue<SyncItemState>(4),
							SyncId = record.GetValue<string>(5),
							UploadId = record.GetValue<string>(6)
						})
						.SingleOrDefault());
			}

			/// <summary>
			/// Stores the version and epoch confirmed by the server and ends the row's tie to its
			/// upload.
			/// </summary>
			private static void SetSyncStateToSyncedAndClearLastUploadId(IConnector conn, SyncV3TableSchema tableSchema, string syncId, long version, int epoch)
			{
				conn.ExecuteNonQuery(
					$@"
					update {tableSchema.TableName}
					set {tableSchema.LastUploadId} = null, {tableSchema.Version} = @Version, {tableSchema.Epoch} = @Epoch, {tableSchema.SyncState} = @SyncState
					where {tableSchema.SyncId} = @SyncId;
					",
					"SyncId", syncId, "Version", version, "Epoch", epoch, "SyncState", SyncItemState.Synced);
			}

			private static void StoreUploadInfoAndSetSyncStateToSubmitted(IConnector conn, SyncV3TableSchema tableSchema, string syncId, string uploadId)
			{
				conn.ExecuteNonQuery(
					$@"
					update {tableSchema.TableName}
					set {tableSchema.LastUploadId} = @LastUploadId, {tableSchema.SyncState} = @Submitted
					where {tableSchema.SyncId} = @SyncId and {tableSchema.SyncState} = @Submitting;
					",
					nameof(tableSchema.LastUploadId), uploadId, nameof(SyncItemState.Submitting), SyncItemState.Submitting, nameof(SyncItemState.Submitted), SyncItemState.Submitted, "SyncId", syncId);
			}

			/// <summary>
			/// Runs over every table because an upload id is not tied to any one table.
			/// </summary>
			private void ClearLastUploadIdAndSetSyncStateToModifiedIfSubmitted(IConnector conn, string uploadId)
			{
				foreach (var tableSchema in m_tableSchemas)
				{
					conn.ExecuteNonQuery(
						$@"
						update {tableSchema.TableName}
						set {tableSchema.LastUploadId} = null, {tableSchema.SyncState} = @Modified
						where {tableSchema.SyncState} = @Submitted and {tableSchema.LastUploadId} = @LastUploadId;
						",
						nameof(SyncItemState.Modified), SyncItemState.Modified, nameof(SyncItemState.Submitted), SyncItemState.Submitted, "LastUploadId", uploadId);
				}
			}

			private void ClearUploadIdAndSetSyncStateToSynced(IConnector conn, SyncV3TableSchema tableSchema, string syncId)
			{
				conn.ExecuteNonQuery(
					$@"
						update {tableSchema.TableName}
						set {tableSchema.LastUploadId} = null, {tableSchema.SyncState} = @Synced
						where {tableSchema.SyncId} = @SyncId;
						",
					nameof(SyncItemState.Synced), SyncItemState.Synced, "SyncId", syncId);
			}

			/// <summary>
			/// The state numbers are written straight into the IN list instead of being bound as
			/// parameters. SubmitError rows are added only when includeErrorItems is true.
			/// </summary>
			private static string GetSyncStateInClause(bool includeErrorItems)
			{
				return
					includeErrorItems ?
						$"{(int) SyncItemState.Modified}, {(int) SyncItemState.Submitting}, {(int) SyncItemState.SubmitError}" :
						$"{(int) SyncItemState.Modified}, {(int) SyncItemState.Submitting}";
			}

			private readonly Func<IConnector> m_createConnector;

			private readonly ReadOnlyCollection<SyncV3TableSchema> m_tableSchemas;
		}

		/// <summary>
		/// Lists the column names and row operations for one synced table, so
		/// SyncV3RepositoryHelper needs no knowledge of the Words schema. IsSyncIdForThisTable
		/// sends each sync id to its table.
		/// </summary>
		private sealed class SyncV3TableSchema
		{
			public string TableName { get; set; }
			public string SyncId { get; set; }
			public string IsDeleted { get; set; }
			public string Version { get; set; }
			public string Epoch { get; set; }
			public string ModifiedDate { get; set; }
			public string SyncState { get; set; }
			public string LastUploadId { get; set; }
			public Func<string, bool> IsSyncIdForThisTable { get; set; }
			public Func<IConnector, string, SyncItem> GetSyncItemWithId { get; set; }
			public Action<IConnector, string> DeleteItemWithId { get; set; }
			public Action<IConnector, SyncItem> InsertItem { get; set; }
			public Action<IConnector, SyncItem> UpdateItem { get; set; }
		}

		/// <summary>
		/// Connects the sync client to the Words table. Each override converts SyncId values to
		/// rendered strings and passes the work to SyncV3RepositoryHelper.
		/// </summary>
		private sealed class OurSyncClientRepository : CustomDictionarySyncClientRepository
		{
			#region Constructors

			/// <summary>
			/// There is only one table schema, so every id that SyncId.TryParse accepts is sent to
			/// Words.
			/// </summary>
			public OurSyncClientRepository(UserDictionaryManager manager)
			{
				m_manager = manager;
				m_syncV3Helper = new SyncV3RepositoryHelper(
					new[] { new SyncV3TableSchema
					{
						TableName = cWordsTableName,
						SyncId = cSyncIdColumnName,
						IsDeleted = cIsDeletedColumnName,
						Version = cVersionColumnName,
						Epoch = cEpochColumnName,
						ModifiedDate = cModifiedDateColumnName,
						SyncState = cSyncStateColumnName,
						LastUploadId = cLastUploadIdColumnName,
						IsSyncIdForThisTable = x => SyncId.TryParse(x) != null,
						GetSyncItemWithId = GetSyncItemForSyncId,
						DeleteItemWithId = DeleteItemWithId,
						InsertItem = InsertItem,
						UpdateItem = UpdateItem
					}}.ToReadOnlyCollection(),
					CreateConnector);
			}

			#endregion

			#region CustomDictionarySyncClientRepository implementation

			/// <summary>
			/// Rebuilds the item from the row. The language is not a column here; it comes from the
			/// parsed sync id. A missing row gives null.
			/// </summary>
			private SyncItem GetSyncItemForSyncId(IConnector conn, string syncId)
			{
				return conn
					.ExecuteReader($@"
					SELECT IsDeleted, Version, Word, ModifiedDate
					FROM Words
					WHERE SyncId = @SyncId
					", "SyncId", syncId)
					.DisposeAfter(reader => reader
						.ReadToEnd(record => new WordSyncItem(
							SyncId.Parse(syncId),
							record.GetValue<bool>(0),
							record.GetValue<long?>(1),
							record.GetValue<string>(2),
							null,
							DateTimeOffsetUtility.ParseIso8601(record.GetValue<string>(3))))
						.SingleOrDefault());
			}

			private static void DeleteItemWithId(IConnector conn, string syncId)
			{
				conn.ExecuteNonQuery("DELETE FROM Words where SyncId = @SyncId", "SyncId", syncId);
			}

			/// <summary>
			/// A WordSyncItem is stored as a Synced row, with its language taken from the sync id.
			/// An InvalidSyncItem is stored as a deleted placeholder: the Word column holds the
			/// sync id's HashedWord and the state is DownloadError. Any other item type throws.
			/// </summary>
			private static void InsertItem(IConnector conn, SyncItem syncItem)
			{
				var wordSyncItem = syncItem as WordSyncItem;
				if (wordSyncItem != null)
				{
					conn.ExecuteNonQuery(
						$@"
					INSERT INTO Words
						({cWordColumnName}, {cLanguageColumnName}, {cSyncIdColumnName}, {cVersionColumnName}, {cEpochColumnName}, {cModifiedDateColumnName}, {cSyncStateColumnName})
					VALUES
						(@{cWordColumnName}, @{cLanguageColumnName}, @{cSyncIdColumnName}, @{cVersionColumnName}, @{cEpochColumnName}, @{cModifiedDateColumnName}, @{cSyncStateColumnName});
					",
						cWordColumnName, wordSyncItem.Word,
						cLanguageColumnName, SyncId.Parse(wordSyncItem.RenderedSyncId).Language,
						cSyncIdColumnName, wordSyncItem.RenderedSyncId,
						cVersionColumnName, wordSyncItem.Version,
						cEpochColumnName, wordSyncItem.Epoch,
						cModifiedDateColumnName, wordSyncItem.ModifiedDate.ToIso8601(),
						cSyncStateColumnName, SyncItemState.Synced);
					return;
				}

				var invalid = syncItem as InvalidSyncItem;
				if (invalid != null)
				{
					var syncId = SyncId.Parse(syncItem.RenderedSyncId);
					conn.ExecuteNonQuery(
						$@"
					INSERT INTO Words
						({cWordColumnName}, {cLanguageColumnName}, {cSyncIdColumnName}, {cVersionColumnName}, {cEpochColumnName}, {cModifiedDateColumnName}, {cSyncStateColumnName}, {cIsDeletedColumnName})
					VALUES
						(@{cWordColumnName}, @{cLanguageColumnName}, @{cSyncIdColumnName}, @{cVersionColumnName}, @{cEpochColumnName}, @{cModifiedDateColumnName}, @{cSyncStateColumnName}, 1);
					",
						cWordColumnName, syncId.HashedWord,
						cLanguageColumnName, syncId.Language,
						cSyncIdColumnName, syncId.Render(),
						cVersionColumnName, syncItem.Version,
						cEpochColumnName, syncItem.Epoch,
						cModifiedDateColumnName, syncItem.ModifiedDate.ToIso8601(),
						cSyncStateColumnName, SyncItemState.DownloadError);
					return;
				}

				throw new InvalidOperationException("item type {0} unknown or unexpected".FormatInvariant(syncItem));
			}

			/// <summary>
			/// A WordSyncItem overwrites the word, version, epoch and date and clears IsDeleted.
			/// SyncId and Language are left as they are. An InvalidSyncItem changes only the state
			/// to DownloadError, and any other type throws.
			/// </summary>
			private static void UpdateItem(IConnector conn, SyncItem syncItem)
			{
				var wordSyncItem = syncItem as WordSyncItem;
				if (wordSyncItem != null)
				{
					conn.ExecuteNonQuery(
						$@"
					UPDATE Words SET
						{cWordColumnName} = @{cWordColumnName},
						{cVersionColumnName} = @{cVersionColumnName},
						{cIsDeletedColumnName} = 0,
						{cEpochColumnName} = @{cEpochColumnName},
						{cModifiedDateColumnName} = @{cModifiedDateColumnName},
						{cSyncStateColumnName} = @{cSyncStateColumnName}
					WHERE
						{cSyncIdColumnName} = @{cSyncIdColumnName}
					",
						cSyncIdColumnName, wordSyncItem.RenderedSyncId,
						cWordColumnName, wordSyncItem.Word,
						cVersionColumnName, wordSyncItem.Version,
						cEpochColumnName, wordSyncItem.Epoch,
						cModifiedDateColumnName, wordSyncItem.ModifiedDate.ToIso8601(),
						cSyncStateColumnName, SyncItemState.Synced);
					return;
				}

				var invalid = syncItem as InvalidSyncItem;
				if (invalid != null)
				{
					conn.ExecuteNonQuery(
						$@"
					UPDATE Words SET
						{cSyncStateColumnName} = @{cSyncStateColumnName}
					WHERE
						{cSyncIdColumnName} = @{cSyncIdColumnName}
					",
						cSyncIdColumnName, syncItem.RenderedSyncId,
						cSyncStateColumnName, SyncItemState.DownloadError);
					return;
				}

				throw new InvalidOperationException("item type {0} unknown or unexpected".FormatInvariant(syncItem));
			}

			/// <summary>
			/// Reaches the outer manager's provider, so sync writes go to the same file as AddWord
			/// and DeleteWord.
			/// </summary>
			private IConnector CreateConnector()
			{
				return m_manager.m_database.CreateConnector();
			}

			protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems)
			{
				return m_syncV3Helper.GatherItemsToSubmit(includeErrorItems);
			}

			protected override ReadOnlyCollection<SyncId> GetDownloadErrorItemSyncIdsCore()
			{
				// Each stored id is parsed with SyncId.Parse, so a value that fails to parse
				// throws here.
				return m_syncV3Helper.GetDownloadErrorItemIds().Select(SyncId.Parse).ToReadOnlyCollection();
			}

			protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<SyncId> syncIds)
			{
				return m_syncV3Helper.GetRequestedItems(syncIds.Select(x => x.Render()));
			}

			protected override void SetItemsAsSubmitErrorCore(IEnumerable<SyncId> syncIds, string uploadId)
			{
				m_syncV3Helper.SetItemsAsSubmitError(syncIds.Select(x => x.Render()), uploadId);
			}

			protected override void SetItemsAsModifiedAfterEpochCore(int? epoch)
			{
				m_syncV3Helper.SetItemsAsModifiedAfterEpoch(epoch);
			}

			protected override bool HasItemsWithStateCore(SyncItemState state)
			{
				return m_syncV3Helper.HasItemsWithStateCore(state);
			}

			protected override void IntegrateItemCore(SyncItem item, string uploadId)
			{
				m_syncV3Helper.IntegrateItem(item, uploadId);
			}

			/// <summary>
			/// Rows in this store get their sync id when they are written, in AddWord and in the
			/// upgrade, so assigning one afterwards is refused.
			/// </summary>
			protected override void SetSyncIdForItemCore(long internalId, SyncId syncId, long version)
			{
				throw new NotSupportedException();
			}

			protected override SyncItemState SetItemAsSyncedCore(SyncId syncId, long version, int epoch, string uploadId)
			{
				return m_syncV3Helper.SetItemAsSynced(syncId.Render(), version, epoch, uploadId);
			}

			protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time)
			{
				m_syncV3Helper.StoreUpload(uploadId, syncIds.Select(x => x.Render()), time);
			}

			protected override void DeleteUploadCore(string uploadId)
			{
				m_syncV3Helper.DeleteUpload(uploadId);
			}

			protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan)
			{
				return m_syncV3Helper.GetUploads(olderThan);
			}

			protected override string GetServerIdCore()
			{
				return m_syncV3Helper.GetServerId();
			}

			protected override void SetServerIdCore(string serverId)
			{
				m_syncV3Helper.SetServerId(serverId);
			}

			protected override string GetClientIdCore()
			{
				return m_syncV3Helper.GetClientId();
			}

			protected override void SetClientIdCore(string clientId)
			{
				m_syncV3Helper.SetClientId(clientId);
			}

			protected override string GetMilestoneCore()
			{
				return m_syncV3Helper.GetMilestone();
			}

			protected override void SetMilestoneCore(string milestone)
			{
				m_syncV3Helper.SetMilestone(milestone);
			}

			protected override string GetServerRevisionCore()
			{
				return m_syncV3Helper.GetServerRevision();
			}

			protected override void SetServerRevisionCore(string serverRevision)
			{
				m_syncV3Helper.SetServerRevision(serverRevision);
			}

			#endregion

			#region Fields

			private readonly UserDictionaryManager m_manager;
			private readonly SyncV3RepositoryHelper m_syncV3Helper;

			#endregion
		}

		#region Private data

		/// <summary>
		/// These names are shared by every SQL string in this class, including the fresh schema and
		/// the version 1 upgrade. Languages and LangId appear only in the version 1 layout read by
		/// the upgrade.
		/// </summary>
		private const string cInfoTableName = "Info";
		private const string cLanguagesTableName = "Languages";
		private const string cSyncInfoTableName = "SyncInfo";
		private const string cSyncUploadInfoTableName = "SyncUploadInfo";
		private const string cWordsTableName = "Words";
		private const string cIdColumnName = "Id";
		private const string cVersionColumnName = "Version";
		private const string cWordColumnName = "Word";
		private const string cLanguageColumnName = "Language";
		private const string cIsDeletedColumnName = "IsDeleted";
		private const string cSyncIdColumnName = "SyncId";
		private const string cLastUploadIdColumnName = "LastUploadId";
		private const string cEpochColumnName = "Epoch";
		private const string cModifiedDateColumnName = "ModifiedDate";
		private const string cSyncStateColumnName = "SyncState";
		private const string cLangIdColumnName = "LangId";
		private const string cKeyColumnName = "Key";
		private const string cValueColumnName = "Value";
		private const string cDateColumnName = "Date";

		/// <summary>
		/// This must match the version that UpgradeDatabase writes after its last step, because a
		/// new file is seeded with this value.
		/// </summary>
		private const int CurrentSchemaVersion = 2;

		#endregion
	}
}
