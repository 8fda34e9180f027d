/*
 * Stores visual filter documents in a per-kind SQLite database, one VisualFilters row per document
 * GUID holding a compressed JSON sync item, plus a StyleAssociations table listing the style paths
 * each filter uses. Save and Load serve local edits. OurSyncClientRepository lets a SyncClient
 * read and write the same rows and pushes server changes back into the DocumentManager. The rename
 * provider rewrites style paths across filters when markup styles are renamed, finding affected
 * filters by joining on StyleAssociations, so Save, UpdateItem, the upgrader and the rename path
 * all update those rows alongside the JSON. The private SyncRequested event links local writes to
 * the repository's RaiseItemModified, and a lock-guarded flag stops callbacks from touching the
 * DocumentManager once it starts disposing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Net;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.Highlighting;
using Lorvinix.Documents.Contracts.VisualFilters;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Database;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.Sync.WebService;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.VisualFilter
{
	public sealed class VisualFilterManager : DocumentKindManager
	{
		private const string c_strCreateDatabase =
			@"
			create table Info (
				Version int not null
			);

			create table VisualFilters (
				Id integer primary key autoincrement,
				DocumentGuid guid not null,
				Title text,
				CompressedJson blob not null,
				SyncState int not null,	
				ModifiedDate text,
				IsDeleted bool not null default 0,
				SyncRevision integer
			);
			create index VisualFilters_DocumentGuid on VisualFilters(DocumentGuid);

			create table StyleAssociations (
				DocumentGuid guid not null,
				StylePath text not null
			);
			create unique index StyleAssociations_DocumentGuid_StylePath on StyleAssociations(DocumentGuid, StylePath);

			insert into Info (Version) values (@Version);
			";

			/// <summary>
			/// Written into Info on creation and after each upgrade step; the upgrader handles
			/// stored versions below 1000, exactly 9 and exactly 1009, and moves each straight to
			/// this value.
			/// </summary>
			private const int c_schemaVersion = 1010;

		#region Some helper classes

		/// <summary>
		/// Holds one row read in UpdateMarkupStyleNames so the whole result can be buffered and the
		/// reader disposed before updates run on the same connection.
		/// </summary>
		private class IdSyncItemPair
		{
			public Guid DocumentGuid { get; set; }
			public byte[] CompressedJson { get; set; }
		}

		/// <summary>
		/// Called with the stored schema version; returns true when it carried out an upgrade step
		/// and false when it has nothing for that version.
		/// </summary>
		private static class VisualFilterUpgrader
		{
			public static bool UpgradeDatabase(IConnector conn, int currentSchemaVersion, DocumentManager documentManager)
			{
				string documentKind = VisualFilterDocument.DocumentKind.Name;
				// Versions below 1000 are first offered to the shared simple-document upgrader,
				// and if it reports success this method returns at once without trying the steps
				// below.
				if (currentSchemaVersion < 1000)
				{
					if (SimpleDocumentContentManagerBase.UpgradeDatabase(documentKind, conn, currentSchemaVersion))
					{
						return true;
					}
				}

				// Version 9 keeps filters as XML in a single VisualFilter table keyed by document
				// id; this step copies them into the new tables, drops the old one and sets up
				// sync bookkeeping, all inside one transaction.
				if (currentSchemaVersion == 9)
				{
					using (var conTrans = conn.BeginTransaction())
					{
						conn.ExecuteNonQuery(@"
						create table VisualFilters (
							Id integer primary key autoincrement,
							DocumentGuid guid not null,
							Title text,
							CompressedJson blob not null,
							SyncState int not null,	
							ModifiedDate text,
							IsDeleted bool not null default 0,
							SyncRevision integer);
						create index VisualFilters_DocumentGuid on VisualFilters(DocumentGuid);

						create table StyleAssociations (
							DocumentGuid guid not null,
							StylePath text not null
						);
						create unique index StyleAssociations_DocumentGuid_StylePath on StyleAssociations(DocumentGuid, StylePath)");

						// Highest revision derived from any row's sync date, seeded into the sync
						// info table afterwards; stays 0 if no row has a sync date.
						long newRevisionNumber = 0;
						// Titles come from the DocumentManager's records keyed by DocumentId; a
						// row with no matching document gets an empty title.
						var documentInfoLookup = documentManager
							.GetDocuments(VisualFilterDocument.DocumentKind)
							.ToDictionary(docInfo => docInfo.DocumentId);
						// Name-to-path cache shared across all migrated rows so each style name is
						// looked up at most once when it resolves.
						var styleIdToStylePath = new Dictionary<string,string>();
						using (var r = conn.ExecuteReader("select DocumentId, Content, SyncState, SyncDate, IsDeleted from VisualFilter"))
						{
							while (r.Read())
							{
								string documentId;
								string content;
								int syncState;
								string syncDate;
								int isDeleted;
								r.GetValues(out documentId, out content, out syncState, out syncDate, out isDeleted);

								// Rows with null content are not copied, and they are lost when
								// the old table is dropped below.
								if (content != null)
								{
									long? syncItemRevisionNumber = null;
									// Without a sync date the migrated row gets the current time
									// and a null SyncRevision, so it carries no server revision.
									DateTimeOffset modifiedDate = DateTimeOffset.Now;
									if (syncDate != null)
									{
										DateTime date = DateTimeUtility.ParseIso8601(syncDate);
										syncItemRevisionNumber = MigrationUtility.CreateRevisionNumberFromSyncDate(date);
										newRevisionNumber = Math.Max(newRevisionNumber, syncItemRevisionNumber.Value);
										modifiedDate = date;
									}

									DocumentInfo documentInfo;
									string title = documentInfoLookup.TryGetValue(documentId, out documentInfo) ? documentInfo.Title : string.Empty;
									Guid documentGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);

									// LoadFromXml maps each style name to a path through the
									// callback; when it returns null the row is skipped.
									var syncItem = VisualFiltersUtility.LoadFromXml(content, x => GetStylePathFromName(x, styleIdToStylePath, documentManager.VisualMarkupManager));
									if (syncItem != null)
									{
										conn.ExecuteNonQuery(@"insert into
									VisualFilters(DocumentGuid, Title, CompressedJson, SyncState, ModifiedDate, IsDeleted, SyncRevision)
									Values (@DocumentGuid, @Title, @CompressedJson, @SyncState, @ModifiedDate, @IsDeleted, @SyncRevision)",
											"DocumentGuid", documentGuid,
											"Title", title,
											"CompressedJson", JsonUtility.ToCompressedJson(syncItem),
											"SyncState", syncState,
											"ModifiedDate", DateTimeOffsetUtility.ToIso8601(modifiedDate),
											"IsDeleted", isDeleted == 1,
											"SyncRevision", syncItemRevisionNumber);

										// Rebuilds this document's StyleAssociations rows from the
										// style paths in the item just inserted.
										UpdateUsedStylePaths(conn, syncItem, documentGuid);
									}
								}
							}
						}
						// Dropped only after every row has been read, because the reader above
						// iterates this table.
						conn.ExecuteNonQuery("drop table VisualFilter;");

						SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, newRevisionNumber);
						VisualMarkup.VisualMarkupRenameProvider.CreateRenameOperationsTable(conn);
						// Jumps directly to the current version, skipping any intermediate
						// numbers.
						conn.ExecuteNonQuery("update Info set Version = @Version", "Version", c_schemaVersion);
						conn.CommitTransaction();
					}

					return true;
				}

				// Version 1009 may hold style names where paths are expected; each item is
				// converted and rewritten only if the conversion changed something.
				if (currentSchemaVersion == 1009)
				{
					using (var conTrans = conn.BeginTransaction())
					{
						using (var reader = conn.ExecuteReader("select DocumentGuid, CompressedJson from VisualFilters"))
						{
							// All rows are buffered and the reader disposed before any update is
							// issued on the same connection.
							var items = reader.ReadToEnd(r =>
							{
								var compressedJson = r.GetValue<byte[]>(1);
								return new
								{
									DocGuid = r.GetValue<Guid>(0),
									SyncItem = compressedJson == null ? null : JsonUtility.FromCompressedJson<VisualFilterSyncItem>(compressedJson)
								};
							});
							reader.Dispose();

							foreach (var item in items.Where(x => x.SyncItem != null))
							{
								// ReSharper disable once AssignNullToNotNullAttribute
								var oldSyncItem = item.SyncItem.Clone();
								FixStylePathsForSyncItem(oldSyncItem, documentManager.VisualMarkupManager);

								// Only changed items are written, and they are marked
								// HasLocalChanges with a fresh ModifiedDate so the corrected paths
								// get uploaded.
								if (!oldSyncItem.IsEquivalentTo(item.SyncItem))
								{
									conn.ExecuteNonQuery(@"update VisualFilters
										set CompressedJson = @CompressedJson,
											SyncState = @SyncState,
											ModifiedDate = @ModifiedDate
										where DocumentGuid = @DocumentGuid",
										"DocumentGuid", item.DocGuid,
										"CompressedJson", JsonUtility.ToCompressedJson(oldSyncItem),
										"SyncState", SyncClientItemState.HasLocalChanges,
										"ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

									UpdateUsedStylePaths(conn, oldSyncItem, item.DocGuid);
								}
							}
						}


						conn.ExecuteNonQuery("update Info set Version = @Version", "Version", c_schemaVersion);
						conn.CommitTransaction();
					}

					return true;
				}

				// Any other version is reported as not handled.
				return false;
			}

			/// <summary>
			/// Returns null for a null or empty name. A cached name returns its path; a system
			/// style name maps to itself; otherwise the user style with that name supplies its
			/// path. Example: a name with no matching style yields null and is not cached, so the
			/// next row asking for it looks it up again.
			/// </summary>
			private static string GetStylePathFromName(string styleName, Dictionary<string, string> stylePaths, VisualMarkupManager visualMarkupManager)
			{
				string stylePath = null;
				if (!styleName.IsNullOrEmpty())
				{
					if (!stylePaths.TryGetValue(styleName, out stylePath))
					{
						stylePath = VisualFiltersUtility.IsSystemStyleName(styleName) ? styleName : visualMarkupManager.GetStyleByName(styleName).IfNotNull(x => x.GetStylePath());
						if (!stylePath.IsNullOrEmpty())
						{
							stylePaths[styleName] = stylePath;
						}
					}
				}
				return stylePath;
			}

			/// <summary>
			/// Deletes this document's associations, then inserts one row per distinct non-empty
			/// style taken from the query styles and the selection styles.
			/// </summary>
			private static void UpdateUsedStylePaths(IConnector conn, VisualFilterSyncItem syncItem, Guid documentGuid)
			{
				conn.ExecuteNonQuery(@"delete from StyleAssociations where DocumentGuid = @DocumentGuid", "DocumentGuid", documentGuid);

				var usedStylePaths =
					new HashSet<string>(
						(syncItem.Queries.EmptyIfNull().Select(x => x.Style).Where(x => !x.IsNullOrEmpty()))
							.Union((syncItem.Selection.IfNotNull(x => x.Styles)).EmptyIfNull().Where(x => !x.IsNullOrEmpty())));

				foreach (string usedStylePath in usedStylePaths.Where(usedStylePath => !usedStylePath.IsNullOrEmpty()))
				{
					conn.ExecuteNonQuery(
						@"insert into StyleAssociations (DocumentGuid, StylePath)
								values (@DocumentGuid, @StylePath)", "DocumentGuid", documentGuid, "StylePath", usedStylePath);
				}
			}

			/// <summary>
			/// Replaces Queries with new query objects, dropping null queries, and converts each
			/// selection style; a name that matches no style comes back as null.
			/// </summary>
			private static void FixStylePathsForSyncItem(VisualFilterSyncItem syncItem,
				VisualMarkupManager visualMarkupManager)
			{
				syncItem.Queries =
					syncItem.Queries.WhereNotNull().Select(query =>
						new Lorvinix.Documents.Contracts.VisualFilters.VisualFilterQuery()
						{
							Text = query.Text,
							Style = query.Style.IfNotNull(x => CheckOrUpdatePossibleStylePath(x, visualMarkupManager))
						}
					).ToReadOnlyCollection();
				if (syncItem.Selection != null)
				{
					syncItem.Selection.Styles =
						syncItem.Selection.Styles.IfNotNull(
							styles =>
								styles.Select(x => CheckOrUpdatePossibleStylePath(x, visualMarkupManager)).ToReadOnlyCollection());
				}
			}

			/// <summary>
			/// System style names and strings already recognised as style paths pass through
			/// unchanged; anything else is treated as a style name and resolved to that style's
			/// path, or null when none exists.
			/// </summary>
			private static string CheckOrUpdatePossibleStylePath(string supposedStylePath, VisualMarkupManager visualMarkupManager)
			{
				if (VisualFiltersUtility.IsSystemStyleName(supposedStylePath) || HighlightingUtility.IsStylePath(supposedStylePath))
				{
					return supposedStylePath;
				}

				return visualMarkupManager.GetStyleByName(supposedStylePath).IfNotNull(style => style.GetStylePath());
			}
		}

		/// <summary>
		/// Adapts the VisualFilters table to the generic sync repository; the base constructor gets
		/// a converter from sync item id to document id.
		/// </summary>
		private class OurSyncClientRepository : ManageableDocumentSyncClientRepository<VisualFilterSyncItem>
		{
			private readonly VisualFilterManager m_manager;

			public OurSyncClientRepository(VisualFilterManager manager)
				: base(manager.m_documentManager, itemId => DocumentSyncUtility.ConvertGuidToDocumentId(VisualFilterDocument.DocumentKind.Name, VisualFilterSyncItem.ConvertIdToGuid(itemId)))
			{
				m_manager = manager;
				// Local saves, deletes and renames raise SyncRequested, which this turns into an
				// item-modified signal for the sync client.
				m_manager.SyncRequested += (s, e) => RaiseItemModified();
			}

			/// <summary>
			/// Sync item ids are strings and the table keys on GUIDs; VisualFilterSyncItem converts
			/// between the two forms.
			/// </summary>
			protected override object ConvertItemIdToDatabaseId(string id)
			{
				return VisualFilterSyncItem.ConvertIdToGuid(id);
			}

			protected override string ConvertDatabaseIdToItemId(object databaseId)
			{
				return VisualFilterSyncItem.ConvertGuidToId((Guid)databaseId);
			}

			/// <summary>
			/// Inserts a placeholder row (IsDeleted 1, empty JSON) in the given state; UpdateItem
			/// can only succeed after a row exists.
			/// </summary>
			protected override void CreateItem(string itemId, SyncClientItemState itemState)
			{
				CreateRecord(Connector, (Guid)ConvertItemIdToDatabaseId(itemId), itemState);
			}

			/// <summary>
			/// Values stored in columns override those in the JSON, and Id is set from the
			/// argument; returns null when no row matches.
			/// </summary>
			protected override VisualFilterSyncItem ReadItem(string itemId)
			{
				using (IDataReader reader = Connector.ExecuteReader(@"
						select CompressedJson, Title, ModifiedDate, IsDeleted, SyncRevision
						from VisualFilters
						where DocumentGuid = @DocumentGuid", "DocumentGuid", ConvertItemIdToDatabaseId(itemId)))
				{
					if (reader.Read())
					{
						var syncItem = JsonUtility.FromCompressedJson<VisualFilterSyncItem>(reader.GetValue<byte[]>(0));
						syncItem.Title = reader.GetValue<string>(1);
						syncItem.ModifiedDate = DateTimeOffsetUtility.ParseIso8601(reader.GetValue<string>(2));
						syncItem.IsDeleted = reader.GetValue<bool>(3);
						syncItem.RevisionNumber = reader.GetValue<long?>(4);
						syncItem.Id = itemId;
						return syncItem;
					}
				}

				return null;
			}

			/// <summary>
			/// Requires an existing row and a non-null ModifiedDate (reading .Value on a null
			/// throws); anything other than exactly one updated row raises
			/// InvalidOperationException.
			/// </summary>
			protected override void UpdateItem(VisualFilterSyncItem item, SyncClientItemState itemState)
			{
				Guid documentGuid = (Guid)ConvertItemIdToDatabaseId(item.Id);
				int rowsChanged = Connector.ExecuteNonQuery(@"update VisualFilters
						set CompressedJson = @CompressedJson,
							Title = @Title,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted,
							SyncRevision = @SyncRevision,
							SyncState = @SyncState
						where DocumentGuid = @DocumentGuid",
					"DocumentGuid", documentGuid,
					"CompressedJson", JsonUtility.ToCompressedJson(item),
					"Title", item.Title,
					"ModifiedDate", DateTimeOffsetUtility.ToIso8601(item.ModifiedDate.Value),
					"IsDeleted", item.IsDeleted,
					"SyncRevision", item.RevisionNumber,
					"SyncState", itemState);

				if (rowsChanged != 1)
				{
					throw new InvalidOperationException("Failed to update visual filter sync item");
				}

				// The association rows are rebuilt after the update so later renames find this
				// filter by its current styles.
				var usedStylePaths = VisualFilterManager.GetUsedStylePaths(item);

				Connector.ExecuteNonQuery(
					@"delete from StyleAssociations
					where DocumentGuid = @DocumentGuid", "DocumentGuid", documentGuid);

				foreach (string usedStylePath in usedStylePaths)
				{
					Connector.ExecuteNonQuery(
						@"insert into StyleAssociations (DocumentGuid, StylePath)
						values (@DocumentGuid, @StylePath)", "DocumentGuid", documentGuid, "StylePath", usedStylePath);
				}
			}

			/// <summary>
			/// Unlike a local delete, which only flags the row, this removes it outright and throws
			/// unless exactly one row went.
			/// </summary>
			protected override void DeleteItem(string itemId)
			{
				Guid documentGuid = (Guid)ConvertItemIdToDatabaseId(itemId);
				int rowsChanged = Connector.ExecuteNonQuery(@"delete from VisualFilters where DocumentGuid = @DocumentGuid", "DocumentGuid", documentGuid);

				if (rowsChanged != 1)
				{
					throw new InvalidOperationException("Failed to delete visual filter sync item");
				}

				Connector.ExecuteNonQuery(
					@"delete from StyleAssociations
					where DocumentGuid = @DocumentGuid", "DocumentGuid", documentGuid);
			}

			protected override IConnector CreateConnector()
			{
				return m_manager.m_database.CreateConnector();
			}

			/// <summary>
			/// Tells the base class which columns hold the id, deletion flag, revision and sync
			/// state.
			/// </summary>
			protected override SqliteSyncClientRepositoryItemSchema ItemSchema
			{
				get
				{
					return new SqliteSyncClientRepositoryItemSchema()
						   {
							   IdColumnName = "DocumentGuid",
							   IsDeletedColumnName = "IsDeleted",
							   RevisionNumberColumnName = "SyncRevision",
							   StateColumnName = "SyncState",
							   TableName = "VisualFilters",
						   };
				}
			}

			/// <summary>
			/// Mirrors server-side changes into the DocumentManager: added or updated items create
			/// or update a document with the stored title and no data type references, deleted
			/// items remove the document, then one DocumentsChanged event covers every changed id.
			/// </summary>
			protected override void ReportChangedItems(ReadOnlyCollection<SyncItemChange> changes)
			{
				using (OpenConnection())
				{
					foreach (var change in changes)
					{
						string documentId = m_manager.ConvertGuidItemIdToDocumentId((Guid)ConvertItemIdToDatabaseId(change.ItemId));
						switch (change.Kind)
						{
							case SyncItemChangeKind.ItemAdded:
							case SyncItemChangeKind.ItemUpdated:
								string title = Connector.ExecuteScalar<string>(@"select Title from VisualFilters where DocumentGuid = @DocumentGuid",
									"DocumentGuid", ConvertItemIdToDatabaseId(change.ItemId));
								// Skipped once the DocumentManager has begun disposing, so a late
								// sync cannot touch it.
								m_manager.GuardAgainstDisposal(() =>
									m_manager.m_documentManager.CreateOrUpdate(VisualFilterDocument.DocumentKind, documentId, title, ListUtility.CreateReadOnlyCollection<DataTypeReference>(), null));
								break;
							
							case SyncItemChangeKind.ItemDeleted:
								// DeleteDocument sets m_deletingDocument, so OnDocumentChanged
								// does not answer this server deletion by marking the row deleted
								// again.
								m_manager.GuardAgainstDisposal(() =>
									m_manager.DeleteDocument(documentId));
								break;
						}
					}

					m_manager.GuardAgainstDisposal(() => m_manager.m_documentManager.RaiseDocumentsChanged(changes.Select(x => m_manager.ConvertGuidItemIdToDocumentId((Guid)ConvertItemIdToDatabaseId(x.ItemId)))));
				}
			}
		}

		/// <summary>
		/// Collects the document ids touched by every rename operation in a run, then requests a
		/// sync and raises one change notification on completion.
		/// </summary>
		private sealed class VisualFilterManagerVisualMarkupRenameProvider : VisualMarkupRenameProvider
		{
			private readonly VisualFilterManager m_manager;
			private readonly HashSet<string> m_affectedDocumentIds;

			internal VisualFilterManagerVisualMarkupRenameProvider(VisualFilterManager manager, Guid operationId)
				: base(operationId)
			{
				m_manager = manager;
				m_affectedDocumentIds = new HashSet<string>();
			}

			/// <summary>
			/// Restores a stored status so an interrupted rename run can continue.
			/// </summary>
			internal void SetResumedOperationStatus(VisualMarkupRenameOperationStatus resumingStatus)
			{
				ResumeOperation(resumingStatus);
			}

			protected override IConnector GetConnector()
			{
				return m_manager.m_database.CreateConnector();
			}

			protected override void PerformRenameOperationsCore(IConnector conn, ReadOnlyCollection<VisualMarkupRenameOperation> renameOperations, IWorkState state)
			{
				// Stops between operations when the work state is canceled; ids from operations
				// already done stay collected.
				foreach (var renameOperation in renameOperations.UntilCanceled(state))
				{
					ReadOnlyCollection<string> affectedDocumentIds = VisualFilterManager.UpdateMarkupStyleNames(conn, renameOperation.OldMarkupStylePath, renameOperation.NewMarkupStylePath);
					m_affectedDocumentIds.AddRange(affectedDocumentIds);
				}
			}

			protected override void OnRenameOperationsCompleted()
			{
				m_manager.RaiseSyncRequested();
				// The collected ids are lowercase dashless GUID strings produced by
				// UpdateMarkupStyleNames, turned back into GUIDs and then into document ids.
				m_manager.RaiseDocumentsChanged(m_affectedDocumentIds.Select(x => m_manager.ConvertGuidItemIdToDocumentId(VisualFilterSyncItem.ConvertIdToGuid(x))));
			}
		}
		#endregion Some helper classes

		/// <summary>
		/// Subscribed only by OurSyncClientRepository; raised after local writes that need
		/// uploading.
		/// </summary>
		private event EventHandler SyncRequested;
		private readonly object m_isDocumentManagerDisposingLock = new object();

		private DocumentManager m_documentManager;
		private LocalFileDatabase m_database;
		/// <summary>
		/// True while this manager itself deletes a document, so the resulting DocumentChanged
		/// callback is ignored.
		/// </summary>
		private readonly Scoped<bool> m_deletingDocument = new Scoped<bool>();
		/// <summary>
		/// Once set, GuardAgainstDisposal skips its actions; it is set by the disposing handler or
		/// when subscribing in the constructor hits an already disposed manager.
		/// </summary>
		private bool m_isDocumentManagerDisposing;

		public VisualFilterManager(DocumentManager documentManager)
		{
			m_documentManager = documentManager;
			
			string documentKind = VisualFilterDocument.DocumentKind.Name;
			// The database lives at DocumentManagerFolder/kind/kind.db, with kind the visual
			// filter document kind name.
			string databasePath = PathUtility.Combine(documentManager.DocumentManagerFolder, documentKind, documentKind + ".db");
			m_database = SQLiteUtility.CreateLocalFileDatabase(databasePath, conn =>
				conn.UpgradeDatabase(c_schemaVersion,
					c =>
					{
						// A missing Info row counts as version 0.
						int? version = c.ExecuteScalar<int?>("select Version from Info");
						return version ?? 0;
					},
					(c, v) => VisualFilterUpgrader.UpgradeDatabase(c, v, m_documentManager), version => LocalFileDatabaseUtility.BackUpDatabaseFile(databasePath, version.ToString(Culture.Invariant.FormatCultureInfo))), conn =>
					{
						// Callback for a new file: creates the schema with the current version,
						// then the sync info and rename-operations tables.
						conn.ExecuteNonQuery(c_strCreateDatabase, "Version", c_schemaVersion);
						SqliteSyncClientRepositoryUtility.CreateSyncInfoTable(conn);
						VisualMarkup.VisualMarkupRenameProvider.CreateRenameOperationsTable(conn);
					});

			// Subscribing throws ObjectDisposedException if the DocumentManager is already
			// disposed; the flag is then set so guarded callbacks never run.
			try
			{
				m_documentManager.Disposing += OnDocumentManagerDisposing;
				m_documentManager.DocumentChanged += OnDocumentChanged;
			}
			catch (ObjectDisposedException)
			{
				m_isDocumentManagerDisposing = true;
			}
		}

		public override Document CreateDocument(DocumentInfo info)
		{
			return new VisualFilterDocument(info);
		}

		public override IEnumerable<SyncClient> CreateSyncClients(WebServiceRequestSettings requestSettings,
			UserEventManager userEventManager, IServiceEndpointProvider serviceEndpointProvider)
		{
			yield return CreateDocumentSyncClient(requestSettings, userEventManager);
		}

		/// <summary>
		/// Outputs null title and item when no row matches; rows flagged as deleted are returned
		/// like any other.
		/// </summary>
		public void Load(string documentId, out string title, out VisualFilterSyncItem syncItem)
		{
			Guid docGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);
			using (IConnector conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader("select Title, CompressedJson from VisualFilters where DocumentGuid = @DocumentGuid", "DocumentGuid", docGuid))
			{
				if (reader.Read())
				{
					title = reader.GetValue<string>(0);
					syncItem = JsonUtility.FromCompressedJson<VisualFilterSyncItem>(reader.GetValue<byte[]>(1));
				}
				else
				{
					title = null;
					syncItem = null;
				}
			}
		}

		/// <summary>
		/// In one transaction creates a placeholder row when none exists, overwrites JSON and
		/// title, marks the row HasLocalChanges and not deleted, and rebuilds style associations;
		/// SyncRevision is left untouched.
		/// </summary>
		public void Save(string documentId, VisualFilterSyncItem item, string title)
		{
			using (IConnector conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				Guid docGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(documentId);

				long? syncItemId = conn.ExecuteScalar<long?>("select Id from VisualFilters where DocumentGuid = @DocumentGuid", "DocumentGuid", docGuid);
				if (syncItemId == null)
				{
					CreateRecord(conn, docGuid, SyncClientItemState.ItemAdded);
				}

				conn.ExecuteNonQuery(
					@"update VisualFilters
						set CompressedJson = @CompressedJson,
							Title = @Title,
							SyncState = @SyncState,
							ModifiedDate = @ModifiedDate,
							IsDeleted = @IsDeleted
						where DocumentGuid = @DocumentGuid",
						"DocumentGuid", docGuid,
						"CompressedJson", JsonUtility.ToCompressedJson(item),
						"Title", title,
						"SyncState", SyncClientItemState.HasLocalChanges,
						"ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
						"IsDeleted", false);

				IEnumerable<string> usedStylePaths = GetUsedStylePaths(item);

				conn.ExecuteNonQuery(
					@"delete from StyleAssociations
					where DocumentGuid = @DocumentGuid", "DocumentGuid", docGuid);

				foreach (string usedStylePath in usedStylePaths)
				{
					conn.ExecuteNonQuery(
						@"insert into StyleAssociations (DocumentGuid, StylePath)
						values (@DocumentGuid, @StylePath)", "DocumentGuid", docGuid, "StylePath", usedStylePath);
				}

				conn.CommitTransaction();
			}

			// Raised only after the commit, so the sync client sees the saved row.
			RaiseSyncRequested();
		}

		/// <summary>
		/// Inserts a placeholder flagged deleted with empty JSON, which the caller must fill;
		/// throws unless exactly one row was inserted.
		/// </summary>
		private static void CreateRecord(IConnector connector, Guid documentGuid, SyncClientItemState itemState)
		{
			// compressedJson isn't actually nullable but "sedish" doesn't support direct insertion of empty byte[] apparently
			int rowsChanged = connector.ExecuteNonQuery(
				@"
				insert into VisualFilters (DocumentGuid, SyncState, IsDeleted, CompressedJson)
				values (@DocumentGuid, @SyncState, 1, @CompressedJson)",
				"DocumentGuid", documentGuid,
				"SyncState", itemState,
				"CompressedJson", new byte[0]);

			if (rowsChanged != 1)
			{
				throw new InvalidOperationException("Unable to create item.");
			}
		}

		public VisualMarkupRenameProvider GetNewRenameProvider(Guid operationId)
		{
			return new VisualFilterManagerVisualMarkupRenameProvider(this, operationId);
		}

		/// <summary>
		/// Looks up the stored status of the operation; when none exists the returned provider is
		/// the same as a new one.
		/// </summary>
		public VisualMarkupRenameProvider GetPendingRenameProvider(Guid operationId)
		{
			VisualMarkupRenameOperationStatus? status;
			using (var conn = m_database.CreateConnector())
			using (conn.OpenConnection())
			{
				status = VisualMarkupRenameProvider.GetOperationStatus(conn, operationId);
			}

			var provider = new VisualFilterManagerVisualMarkupRenameProvider(this, operationId);
			if (status != null)
			{
				provider.SetResumedOperationStatus(status.Value);
			}
			return provider;
		}

		/// <summary>
		/// Finds filters associated with the old path by join, buffers them and disposes the
		/// reader, swaps exact matches in selection styles and query styles, marks each row
		/// HasLocalChanges and renames its association row. Example: old "A" and new "B" turn query
		/// styles ["A", "C"] into ["B", "C"].
		/// </summary>
		private static ReadOnlyCollection<string> UpdateMarkupStyleNames(IConnector conn, string oldMarkupStyleName, string newMarkupStyleName)
		{
			var dataReader = conn.ExecuteReader(
					@"
					select vf.CompressedJson, vf.DocumentGuid
						from VisualFilters vf
						join StyleAssociations sa on vf.DocumentGuid = sa.DocumentGuid
					where sa.StylePath = @OldMarkupStyle", "OldMarkupStyle", oldMarkupStyleName);
			ReadOnlyCollection<IdSyncItemPair> dataToUpdate = dataReader.ReadToEnd(x =>
				new IdSyncItemPair()
					{
						DocumentGuid = x.GetValue<Guid>(1),
						CompressedJson = x.GetValue<byte[]>(0)
					});
			dataReader.Dispose();
			foreach (var item in dataToUpdate)
			{
				var syncItem = JsonUtility.FromCompressedJson<VisualFilterSyncItem>(item.CompressedJson);
				if (syncItem.Selection != null && syncItem.Selection.Styles != null)
				{
					syncItem.Selection.Styles =
						syncItem.Selection.Styles
							.Select(x => x == oldMarkupStyleName ? newMarkupStyleName : x)
							.ToReadOnlyCollection();
				}
				if (syncItem.Queries != null)
				{
					syncItem.Queries =
						syncItem.Queries.Select(
							x =>
								{
									if (x.Style == oldMarkupStyleName)
									{
										return new Lorvinix.Documents.Contracts.VisualFilters.VisualFilterQuery() {Style = newMarkupStyleName, Text = x.Text};
									}
									return x;
								}).ToReadOnlyCollection();
				}

				conn.ExecuteNonQuery(
				@"
						update VisualFilters
						set CompressedJson = @CompressedJson,
						ModifiedDate = @ModifiedDate,
						SyncState = @SyncState
						where DocumentGuid = @DocumentGuid",
						"CompressedJson", JsonUtility.ToCompressedJson(syncItem),
						"ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now),
						"SyncState", SyncClientItemState.HasLocalChanges,
						"DocumentGuid", item.DocumentGuid);

				conn.ExecuteNonQuery(
					@"
						update StyleAssociations
						set StylePath = @NewStylePath
						where DocumentGuid = @DocumentGuid
						and StylePath = @OldStylePath", "NewStylePath", newMarkupStyleName, "DocumentGuid", item.DocumentGuid, "OldStylePath", oldMarkupStyleName);
			}
			// Returns the affected GUIDs as lowercase dashless strings, the form
			// OnRenameOperationsCompleted converts back.
			return dataToUpdate.Select(x => x.DocumentGuid.ToLowerNoDashString()).ToReadOnlyCollection();
		}

		public VisualMarkupNamedStyle GetStyleByStylePath(string stylePath)
		{
			return m_documentManager.VisualMarkupManager.GetStyleByStylePath(stylePath);
		}

		public VisualMarkupNamedStyle GetStyleByName(string styleName)
		{
			return m_documentManager.VisualMarkupManager.GetStyleByName(styleName);
		}

		/// <summary>
		/// Distinct non-empty styles from queries and the selection; example: query styles ["p1",
		/// null, "p2"] and selection ["p2", ""] give {"p1", "p2"}.
		/// </summary>
		private static IEnumerable<string> GetUsedStylePaths(VisualFilterSyncItem syncItem)
		{
			var usedStylePaths =
				new HashSet<string>(
					(syncItem.Queries.EmptyIfNull().Select(x => x.Style).Where(x => !x.IsNullOrEmpty()))
						.Union((syncItem.Selection.IfNotNull(x => x.Styles)).EmptyIfNull().Where(x => !x.IsNullOrEmpty())));
			return usedStylePaths;
		}

		/// <summary>
		/// The database is released first; unsubscribing is guarded because the disposing handler
		/// may already have cleared m_documentManager.
		/// </summary>
		protected override void Dispose(bool bDisposing)
		{
			try
			{
				if (bDisposing)
				{
					DisposableUtility.Dispose(ref m_database);
					this.GuardAgainstDisposal(() =>
						{
							m_documentManager.DocumentChanged -= OnDocumentChanged;
							m_documentManager.Disposing -= OnDocumentManagerDisposing;
						});
					m_documentManager = null;
				}
			}
			finally
			{
				base.Dispose(bDisposing);
			}
		}

		/// <summary>
		/// Checks the flag once without the lock, then again under it, and runs the action while
		/// holding the lock, so OnDocumentManagerDisposing cannot clear m_documentManager
		/// mid-action.
		/// </summary>
		private void GuardAgainstDisposal(Action action)
		{
			if (!m_isDocumentManagerDisposing)
			{
				lock (m_isDocumentManagerDisposingLock)
				{
					if (!m_isDocumentManagerDisposing)
					{
						action();
					}
				}
			}
		}

		/// <summary>
		/// Under the same lock as GuardAgainstDisposal, so no guarded action is still running when
		/// the reference is cleared.
		/// </summary>
		private void OnDocumentManagerDisposing(object sender, EventArgs e)
		{
			lock (m_isDocumentManagerDisposingLock)
			{
				m_isDocumentManagerDisposing = true;
				m_documentManager.Disposing -= OnDocumentManagerDisposing;
				m_documentManager = null;
			}
		}

		/// <summary>
		/// Does nothing for an unknown id; the scoped flag marks the delete as coming from this
		/// manager for OnDocumentChanged.
		/// </summary>
		private void DeleteDocument(string documentId)
		{
			DocumentInfo docInfo = m_documentManager.GetDocumentInfo(documentId);
			if (docInfo != null)
			{
				using (m_deletingDocument.SetValue(true))
				{
					m_documentManager.DeleteDocument(docInfo);
				}
			}

		}

		private SyncClient CreateDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager)
		{
			ISyncClientRepository repository = new OurSyncClientRepository(this);
			// The sync URI comes from the VisualFiltersSyncUri setting or the visualfilters/sync
			// default; hosts starting with "internal." get indented JSON.
			Uri serviceUri = ServiceEndpointUtility.GetConfigurationUri("VisualFiltersSyncUri", "visualfilters/sync");
			JsonSyncService<VisualFilterSyncItem> service = new JsonSyncService<VisualFilterSyncItem>(
				serviceUri,
				repository.ClientId,
				requestSettings) { CompressesRequestContent = true };
			if (serviceUri.Host.StartsWith("internal.", StringComparison.Ordinal))
			{
				service.IndentsJson = true;
			}
			return new SyncClient(repository, service, new SyncClientSettings()
			{
				UserEventManager = userEventManager,
				UserEventName = VisualFilterSyncItem.ServiceName
			});

		}

		private void RaiseSyncRequested()
		{
			SyncRequested.Raise(this);
		}

		private void RaiseDocumentsChanged(IEnumerable<string> documentIds)
		{
			m_documentManager.RaiseDocumentsChanged(documentIds);
		}

		/// <summary>
		/// Acts only on deletions of visual filter documents not started by this manager: flags the
		/// row deleted, marks it HasLocalChanges, clears its associations and requests a sync,
		/// which still happens if no row matched.
		/// </summary>
		private void OnDocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			if (!m_deletingDocument.Value && e.DocumentInfo.Kind == VisualFilterDocument.DocumentKind && e.Operation == DocumentChangedOperation.Deleted)
			{
				using (IConnector conn = m_database.CreateConnector())
				using (conn.OpenConnection())
				using (conn.BeginTransaction())
				{
					Guid itemGuid = DocumentSyncUtility.ConvertDocumentIdToGuid(e.DocumentInfo.DocumentId);

					conn.ExecuteNonQuery(
						@"
						update VisualFilters
							set IsDeleted = 1, SyncState = @SyncState, ModifiedDate = @ModifiedDate where DocumentGuid = @DocumentGuid
						",
						"DocumentGuid", itemGuid,
						"SyncState", SyncClientItemState.HasLocalChanges,
						"ModifiedDate", DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));

					conn.ExecuteNonQuery(
						@"delete from StyleAssociations
					where DocumentGuid = @DocumentGuid", "DocumentGuid", itemGuid);

					conn.CommitTransaction();
				}

				RaiseSyncRequested();
			}
		}

		private string ConvertGuidItemIdToDocumentId(Guid itemId)
		{
			return DocumentSyncUtility.ConvertGuidToDocumentId(VisualFilterDocument.DocumentKind.Name, itemId);
		}
	}
}
