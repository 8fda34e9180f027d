using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Utility;
using Newtonsoft.Json.Linq;

namespace Lorvinix.Sync.Client.Sqlite
{
	/// <summary>
	/// A store that syncs an app's documents and their items straight from the app's own SQLite tables:
	/// each document and each item is a sync item (<see cref="DirectSyncItem"/>) of a kind registered by
	/// name, whose content the registered loaders read from the app's tables when it is submitted.
	/// </summary>
	/// <remarks>The store keeps one row per document and item in its table DirectSyncItems (made in the
	/// app's database when missing, beside the SyncInfo table): the app adds a row for each new document
	/// (Kind, LocalId = its row id) or item (also DocumentId = the row id of its document), and sets State to
	/// 1 when it changes one and IsDeleted to 1 when it deletes one. A sync gives new rows their sync ids,
	/// submits the changed rows with the content the loaders give and keeps the server's revisions;
	/// documents and items received from the server are kept with their content in the Json column for
	/// the app to take into its tables (it then clears the column and sets LocalId). Rows synced at a
	/// revision below the minimum sync revision that the given SQL selects are submitted again.</remarks>
	public sealed class DirectSqliteSyncClientRepository : SqliteSyncClientRepository<DirectSyncItem>
	{
		public DirectSqliteSyncClientRepository(IConnectorProvider db, string minimumSyncRevisionSql, Func<IConnector, long, object> loadDocument,
			Func<string, long?, SyncRevisionToken> tokenGenerator, Scoped<bool> deletingDocument)
		{
			m_db = db ?? throw new ArgumentNullException(nameof(db));
			m_minimumSyncRevisionSql = minimumSyncRevisionSql ?? throw new ArgumentNullException(nameof(minimumSyncRevisionSql));
			m_loadDocument = loadDocument ?? throw new ArgumentNullException(nameof(loadDocument));
			// the generator is a token source's TokenGenerator: its tokens follow submits and are let go on downloads
			m_tokenSource = tokenGenerator?.Target as SyncRevisionTokenSource;
			m_deletingDocument = deletingDocument ?? throw new ArgumentNullException(nameof(deletingDocument));
			m_documentKinds = new HashSet<string>();
			m_itemLoaders = new Dictionary<string, Func<IConnector, long, object, object>>();

			using (IConnector connector = db.CreateConnector())
			using (connector.OpenConnection())
			{
				connector.ExecuteNonQuery("create table if not exists " + c_tableName + " (SyncId text unique, Kind text not null, LocalId integer, DocumentId integer," +
					" State int not null default 1, Revision integer, IsDeleted int not null default 0, Json text);");
				if (connector.ExecuteScalar<long>("select count(*) from sqlite_master where type = 'table' and name = @Name", "Name", SyncInfoTableName) == 0)
					connector.CreateSyncInfoTable();
			}
		}

		/// <summary>
		/// Gives new documents and items readable sync ids (their kind and row id) instead of random ones.
		/// </summary>
		public bool UseIdsForTesting { get; set; }

		/// <summary>
		/// Registers a kind of document (named by its type), which the document loader reads.
		/// </summary>
		public void AddDocumentKind<T>()
		{
			m_documentKinds.Add(typeof(T).Name);
		}

		/// <summary>
		/// Registers a kind of item (of type <typeparamref name="T"/>) under a name, with the loader that reads
		/// an item by its row id from the app's tables (given the item's document); kinds may share a loader.
		/// </summary>
		public void AddItemKind<T>(string kindName, Func<IConnector, long, object, object> loadItem)
		{
			if (kindName == null)
				throw new ArgumentNullException(nameof(kindName));
			if (loadItem == null)
				throw new ArgumentNullException(nameof(loadItem));
			m_itemLoaders[kindName] = (connector, id, document) => (T) loadItem(connector, id, document);
		}

		protected override IConnector CreateConnector() => m_db.CreateConnector();

		protected override SqliteSyncClientRepositoryItemSchema ItemSchema => s_schema;

		protected override void BeginSyncCore()
		{
			using (BeginTransaction())
			{
				var newRows = new List<Tuple<long, string, long?>>();
				using (var reader = Connector.ExecuteReader("select rowid, Kind, LocalId from " + c_tableName + " where SyncId is null"))
				{
					while (reader.Read())
						newRows.Add(Tuple.Create(reader.GetInt64(0), reader.GetString(1), reader.IsDBNull(2) ? default(long?) : reader.GetInt64(2)));
				}
				foreach (var row in newRows)
				{
					string syncId = UseIdsForTesting ? SyncUtility.CreateLegalIdFromText(row.Item2 + "-" + row.Item3) : Guid.NewGuid().ToLowerNoDashString();
					Connector.ExecuteNonQuery("update " + c_tableName + " set SyncId = @SyncId where rowid = @RowId", "SyncId", syncId, "RowId", row.Item1);
				}

				long? minimumRevision = Connector.ExecuteScalar<long?>(m_minimumSyncRevisionSql);
				if (minimumRevision != null)
				{
					Connector.ExecuteNonQuery("update " + c_tableName + " set State = @Modified where State = @None and IsDeleted = 0 and Revision < @Minimum",
						"Modified", (int) SyncClientItemState.Modified, "None", (int) SyncClientItemState.None, "Minimum", minimumRevision.Value);
				}
				CommitTransaction();
			}
		}

		protected override void CreateItem(string itemId, SyncClientItemState itemState)
		{
			Connector.ExecuteNonQuery("insert into " + c_tableName + " (SyncId, Kind, State) values (@SyncId, '', @State)", "SyncId", itemId, "State", (int) itemState);
		}

		protected override DirectSyncItem ReadItem(string itemId)
		{
			string kind, json;
			long? localId, documentLocalId, revision;
			bool isDeleted;
			using (var reader = Connector.ExecuteReader("select Kind, LocalId, DocumentId, Revision, IsDeleted, Json from " + c_tableName + " where SyncId = @SyncId", "SyncId", itemId))
			{
				if (!reader.Read())
					return null;
				kind = reader.GetString(0);
				localId = reader.IsDBNull(1) ? default(long?) : reader.GetInt64(1);
				documentLocalId = reader.IsDBNull(2) ? default(long?) : reader.GetInt64(2);
				revision = reader.IsDBNull(3) ? default(long?) : reader.GetInt64(3);
				isDeleted = reader.GetInt64(4) != 0;
				json = reader.IsDBNull(5) ? null : reader.GetString(5);
			}

			// a received item that the app hasn't taken yet is read as it came
			if (json != null)
			{
				var received = JObject.Parse(json).ToObject<DirectSyncItem>();
				received.RevisionNumber = revision;
				return received;
			}

			var item = new DirectSyncItem { Id = itemId, Kind = kind, IsDeleted = isDeleted, RevisionNumber = revision, ModifiedDate = DateTimeOffset.UtcNow, IsLoaded = true };
			if (documentLocalId != null)
				item.DocumentId = GetDocumentSyncId(documentLocalId.Value);
			if (!isDeleted && localId != null)
			{
				object content;
				if (m_documentKinds.Contains(kind))
					content = m_loadDocument(Connector, localId.Value);
				else if (m_itemLoaders.TryGetValue(kind, out Func<IConnector, long, object, object> loadItem) && documentLocalId != null)
					content = loadItem(Connector, localId.Value, m_loadDocument(Connector, documentLocalId.Value));
				else
					throw new InvalidOperationException(StringUtility.FormatInvariant("No loader is registered for {0} ({1}).", itemId, kind));
				item.Content = content == null ? null : JToken.FromObject(content);
			}
			return item;
		}

		protected override void UpdateItem(DirectSyncItem item, SyncClientItemState itemState)
		{
			// content loaded from the app's tables stays there; the server's is kept for the app to take
			string json = item.IsLoaded || item.IsDeleted ? null : JObject.FromObject(item).ToString(Newtonsoft.Json.Formatting.None);
			Connector.ExecuteNonQuery("update " + c_tableName + " set Kind = @Kind, State = @State, Revision = @Revision, IsDeleted = @IsDeleted, Json = @Json where SyncId = @SyncId",
				"Kind", item.Kind ?? "", "State", (int) itemState, "Revision", item.RevisionNumber, "IsDeleted", item.IsDeleted ? 1 : 0, "Json", json, "SyncId", item.Id);
		}

		protected override void DeleteItem(string itemId)
		{
			// the row stays, deleted and synced, so that the app removes what it still holds
			using (m_deletingDocument.SetValue(true))
			{
				Connector.ExecuteNonQuery("update " + c_tableName + " set State = @None, IsDeleted = 1, Json = null where SyncId = @SyncId",
					"None", (int) SyncClientItemState.None, "SyncId", itemId);
			}
		}

		protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
		{
			m_tokenSource?.ResetTokens(changes.Select(x => x.ItemId).Distinct());
			base.ReportChangedItems(changes);
		}

		protected override void ReportNewRevisionNumbers(IEnumerable<SyncItemIdAndRevisionNumber> newRevisionNumbers)
		{
			m_tokenSource?.UpdateTokens(newRevisionNumbers);
		}

		private string GetDocumentSyncId(long documentLocalId)
		{
			using (var reader = Connector.ExecuteReader("select SyncId, Kind from " + c_tableName + " where LocalId = @LocalId", "LocalId", documentLocalId))
			{
				while (reader.Read())
				{
					if (m_documentKinds.Contains(reader.GetString(1)))
						return reader.IsDBNull(0) ? null : reader.GetString(0);
				}
			}
			return null;
		}

		const string c_tableName = "DirectSyncItems";

		static readonly SqliteSyncClientRepositoryItemSchema s_schema = new SqliteSyncClientRepositoryItemSchema
		{
			TableName = c_tableName,
			IdColumnName = "SyncId",
			StateColumnName = "State",
			RevisionNumberColumnName = "Revision",
			IsDeletedColumnName = "IsDeleted",
		};

		readonly IConnectorProvider m_db;
		readonly string m_minimumSyncRevisionSql;
		readonly Func<IConnector, long, object> m_loadDocument;
		readonly SyncRevisionTokenSource m_tokenSource;
		readonly Scoped<bool> m_deletingDocument;
		readonly HashSet<string> m_documentKinds;
		readonly Dictionary<string, Func<IConnector, long, object, object>> m_itemLoaders;
	}
}
