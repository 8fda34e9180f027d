/*
 * Provides the local-database side of SermonWriter sync for sermons. OurSyncClientRepository
 * overrides the base repository's Core methods to read and write sync state, sync ids, upload
 * records and sync-info values in the Documents, Blocks and SyncUploadInfo tables. It hands item
 * creation, integration and synced-state updates to three helpers built in its constructor, and
 * opens a new connector for each call. Most multi-step state changes run in one transaction, and
 * the manager's block or sync-id notifications are raised after the commit. The remaining members
 * convert extras to and from JSON, keep a locked document-id cache, guard calls into a document
 * manager that may be disposing, and render server DTOs into JSON strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Lorvinix.DocumentSharing;
using Lorvinix.Documents.Contracts;
using Lorvinix.DocumentSharing.Client;
using Lorvinix.Sync;
using Lorvinix.Sync.V3;
using Lorvinix.SermonWriterApi;
using Lorvinix.SermonWriterApi.Client;
using Lorvinix.SermonWriterApi.Client.Dtos;
using Lorvinix.SermonWriterApi.Client.Sync;
using Lorvinix.SermonWriterApi.Client.Sync.Dtos;
using Newtonsoft.Json.Linq;
using JsonInputSettings = Sytato.Utility.Json.JsonInputSettings;
using SyncId = Lorvinix.SermonWriterApi.SyncId;
using SyncItem = Lorvinix.Sync.V3.SyncItem;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public sealed partial class SermonManager : DocumentKindManager
	{
		private event EventHandler SyncRequested;
		/// <summary>
		/// Each call builds a new repository whose helpers are bound to this manager, so two
		/// repositories share only the manager and its database.
		/// </summary>
		private SermonWriterSyncClientRepository CreateSyncClient() => new OurSyncClientRepository(this);

		private sealed partial class OurSyncClientRepository : DigitalLibrarySermonWriterSyncClientRepository
		{
			/// <summary>
			/// Target for RaiseBlockSyncStateModified and RaiseSyncIdSet notifications, and the
			/// manager the integrator and state manager are built on.
			/// </summary>
			private readonly SermonManager m_manager;
			private readonly SyncItemFactory m_syncItemFactory;
			private readonly SyncItemIntegrator m_syncItemIntegrator;
			private readonly SyncStateManager m_syncStateManager;

			public OurSyncClientRepository(SermonManager manager)
			{
				m_manager = manager;
				// The factory gets the repository's CreateConnector as a delegate rather than a
				// connection, so it opens its own connections the same way this class does.
				m_syncItemFactory = new SyncItemFactory(CreateConnector);
				m_syncItemIntegrator = new SyncItemIntegrator(manager);
				m_syncStateManager = new SyncStateManager(manager);
			}

			#region GatherItemsSubmit

			/// <summary>
			/// Takes the items from the factory. If any are block items, it resolves one Documents
			/// row id per distinct DocId through that document's heading sync id and raises one
			/// block notification per document. For example, block items from documents A, A and B
			/// give two lookups and two notifications.
			/// </summary>
			protected override IEnumerable<SyncItem> GatherItemsToSubmitCore(bool includeErrorItems)
			{
				var itemsToUpload = m_syncItemFactory.CreateSyncItemsAndSetSyncStateToSubmitting(includeErrorItems);
				var blockItemsToUpload = itemsToUpload.OfType<BlockSyncItem>().AsReadOnlyList();

				if (blockItemsToUpload.Count != 0)
				{
					var sermonDocumentRowIds = new List<long>();
					using (var conn = CreateConnector())
					{
						using (conn.OpenConnection())
						{
							// DistinctBy on DocId keeps the heading lookup to one per document,
							// however many of its blocks are uploaded.
							foreach (var headingSyncId in blockItemsToUpload
								.Select(x => x.SyncId)
								.DistinctBy(x => x.DocId))
								sermonDocumentRowIds.Add(DatabaseActions.GetDocumentId(conn, SyncId.CreateHeadingId(headingSyncId.DocId).Render()).Value);
						}
					}

					// Notifications are raised only after the connection is disposed, so handlers
					// never run while this method holds it open.
					foreach (var sermonDocumentRowId in sermonDocumentRowIds)
						m_manager.RaiseBlockSyncStateModified(sermonDocumentRowId);
				}

				return itemsToUpload;
			}

			/// <summary>
			/// The returned collection is built while the connection is open; the connection is
			/// disposed only after the return value exists.
			/// </summary>
			protected override ReadOnlyCollection<Lorvinix.SermonWriterApi.SyncId> GetDownloadErrorItemSyncIdsCore()
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
						return DownloadErrorItemUtility.GetDownloadErrorItemIds(conn);
				}
			}

			protected override ReadOnlyCollection<SyncItem> GetRequestedItemsCore(IEnumerable<Lorvinix.SermonWriterApi.SyncId> syncIds)
			{
				return m_syncItemFactory.CreateSyncItems(syncIds);
			}

			#endregion GatherItemsSubmit

			#region SetItemsAsSubmitError

			/// <summary>
			/// Groups the ids by kind inside one transaction. Document ids are marked row by row.
			/// Block ids go to the block helper, and only when that helper reports a nonzero count
			/// are the owning document row ids collected for notification. Kinds other than
			/// Document and Block match no case and are ignored.
			/// </summary>
			protected override void SetItemsAsSubmitErrorCore(IEnumerable<Lorvinix.SermonWriterApi.SyncId> syncIds, string uploadId)
			{
				var documentIdsAffectedByUpdate = new List<long>();

				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							foreach (var syncIdGroup in syncIds.GroupBy(x => x.Kind))
							{
								var syncItemKind = syncIdGroup.Key;

								switch (syncItemKind)
								{
									case Lorvinix.SermonWriterApi.SyncItemKind.Document:
										SetSyncStateToSubmitErrorForDocuments(
											conn,
											"Documents",
											syncIdGroup,
											uploadId);
										break;
									case Lorvinix.SermonWriterApi.SyncItemKind.Block:
										if (
											SetSyncStateToSubmitErrorForBlocks(
												conn,
												"Blocks",
												"BlockId",
												syncId => syncId.BlockId,
												syncIdGroup,
												uploadId) != 0)
										{
											// The Select is an identity projection; DistinctBy on
											// DocId makes each affected document appear once in
											// the notification list.
											foreach (var headingSyncId in syncIdGroup.Select(x => x).DistinctBy(x => x.DocId))
												documentIdsAffectedByUpdate.Add(DatabaseActions.GetDocumentId(conn, SyncId.CreateHeadingId(headingSyncId.DocId).Render()).Value);
										}
										break;
								}
							}

							conn.CommitTransaction();
						}
					}
				}

				// Raised after commit and disposal, so listeners that reread the tables see the
				// SubmitError state.
				foreach (var sermonDocumentRowId in documentIdsAffectedByUpdate)
					m_manager.RaiseBlockSyncStateModified(sermonDocumentRowId);
			}

			#endregion SetItemsAsSubmitError

			#region SetItemsAsModified

			/// <summary>
			/// Resets sync progress for rows whose Epoch is greater than the given epoch, or for
			/// every row when epoch is null. For example, with epoch 5 a row at Epoch 6 is reset
			/// and a row at Epoch 5 is not. SyncId is cleared in Documents only. The Modified state
			/// is written to both Documents and Blocks, and only to rows that were Submitted or
			/// Synced; rows in any other state keep their state.
			/// </summary>
			protected override void SetItemsAsModifiedAfterEpochCore(int? epoch)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							// One parameter array serves every statement below; when epoch is null
							// the Epoch entry is passed but the chosen SQL never references it.
							var parameters = new object[]
							{
								"Modified", SyncItemState.Modified,
								"Submitted", SyncItemState.Submitted,
								"Synced", SyncItemState.Synced,
								"Epoch", epoch,
							};

							// Clearing the SyncId and resetting the state share one transaction,
							// so readers never see a document with its id cleared but its state
							// still Synced.
							var clearSyncIdSql = epoch.HasValue ?
								"update {0} set SyncId = null where Epoch > @Epoch;" :
								"update {0} set SyncId = null;";
							conn.ExecuteNonQuery(StringUtility.FormatInvariant(clearSyncIdSql, "Documents"), parameters);

							var setModifiedSql = epoch.HasValue ?
								"update {0} set SyncState = @Modified where SyncState in (@Submitted, @Synced) and Epoch > @Epoch;" :
								"update {0} set SyncState = @Modified where SyncState in (@Submitted, @Synced);";
							conn.ExecuteNonQuery(StringUtility.FormatInvariant(setModifiedSql, "Documents"), parameters);
							var blockUpdateCount = conn.ExecuteNonQuery(StringUtility.FormatInvariant(setModifiedSql, "Blocks"), parameters);

							conn.CommitTransaction();

							// A null argument is passed because the reset can span every document
							// instead of one row id.
							if (blockUpdateCount != 0)
								m_manager.RaiseBlockSyncStateModified(null);
						}
					}
				}
			}

			#endregion SetItemsAsModified

			#region IntegrateItems

			/// <summary>
			/// Checks each table in TableNames.AllWithSyncColumns in turn and returns true at the
			/// first table holding a row in the given state. It returns false only after every
			/// table returns no row, which includes the case of an empty table list.
			/// </summary>
			protected override bool HasItemsWithStateCore(SyncItemState state)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						foreach (var tableName in TableNames.AllWithSyncColumns)
						{
							using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(
								@"
							select 1
							from {0}
							where SyncState = @SyncState
							limit 1;
							",
								tableName), new object[] { "SyncState", state }))
							{
								if (reader.Read())
									return true;
							}
						}
					}
				}

				return false;
			}

			/// <summary>
			/// True only when a Documents row carries this document's rendered heading sync id and
			/// that row's state is not Deleted. A missing row and a Deleted row both give false.
			/// </summary>
			protected override bool HasDocumentCore(string docId)
			{
				var heading = SyncId.CreateHeadingId(docId);
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (var reader = conn.ExecuteReader(@"select SyncState from Documents where SyncId = @SyncId limit 1;",
							new object[] { "SyncId", heading.Render() }))
						{
							var result = false;
							if (reader.Read())
								result = reader.GetValue<SyncItemState>(0) != SyncItemState.Deleted;

							return result;
						}
					}
				}
			}

			protected override void IntegrateItemCore(SyncItem item, string uploadId)
			{
				m_syncItemIntegrator.Integrate(item, uploadId);
			}

			#endregion IntegrateItems

			#region SetSyncId

			/// <summary>
			/// Lists non-deleted documents that have no SyncId yet, pairing each local row Id with
			/// its ExternalId parsed from the lowercase, dash-free Guid text.
			/// </summary>
			protected override ReadOnlyCollection<CreateDocumentRequestItem> GetDocumentsWithoutIdCore()
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (var reader = conn.ExecuteReader(@"
					select Id, ExternalId
					from Documents
					where SyncId is null and not IsDeleted;
					"))
						{
							return reader.ReadToEnd(record =>
							{
								var internalId = (int)record.GetInt64(0);
								var externalId = GuidUtility.FromLowerNoDashString(record.GetString(1));
								return new CreateDocumentRequestItem(internalId, externalId);

							});
						}
					}
				}
			}

			/// <summary>
			/// Only document ids are accepted. The id is stored with its version through
			/// SetSyncIdForDocument before the manager is notified. Any other kind throws before
			/// anything is written.
			/// </summary>
			protected override void SetSyncIdForItemCore(long internalId, Lorvinix.SermonWriterApi.SyncId syncId, long version)
			{
				var stringSyncId = syncId.Render();

				if (syncId.Kind == Lorvinix.SermonWriterApi.SyncItemKind.Document)
				{
					SetSyncIdForDocument("Documents", internalId, stringSyncId, version);

					m_manager.RaiseSyncIdSet(internalId);
				}
				else
					throw new InvalidOperationException("The server only sets sync ids for documents.");

			}

			#endregion SetSyncId

			#region SetAsSynced

			/// <summary>
			/// The state manager returns the item's sync state, which is why this method returns a
			/// value instead of only writing one.
			/// </summary>
			protected override SyncItemState SetItemAsSyncedCore(Lorvinix.SermonWriterApi.SyncId syncId, long version, int epoch, string uploadId)
			{
				return m_syncStateManager.GetSyncStateAndSetToSyncedIfSubmitted(syncId, version, epoch, uploadId);
			}

			#endregion SetAsSynced

			#region UploadInfo

			/// <summary>
			/// In one transaction, records the upload with its time as ISO 8601 text. For each kind
			/// it then moves rows still in Submitting to Submitted and stamps them with this upload
			/// id. Kinds other than Document and Block are skipped. The document row ids reported
			/// by the block helper are notified after commit.
			/// </summary>
			protected override void StoreUploadCore(string uploadId, IEnumerable<SyncId> syncIds, DateTimeOffset time)
			{
				var documentIdsAffectedByUpdate = new List<long>();
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							conn.ExecuteNonQuery("insert into SyncUploadInfo (Id, Date) values (@Id, @Date);",
								new object[] { "Id", uploadId, "Date", DateTimeOffsetUtility.ToIso8601(time) });

							foreach (var syncIdGroup in syncIds.GroupBy(x => x.Kind))
							{
								var syncItemKind = syncIdGroup.Key;
								switch (syncItemKind)
								{
									case Lorvinix.SermonWriterApi.SyncItemKind.Document:
										SetLastUploadIdAndSetSyncStateToSubmittedForDocuments(
											conn,
											"Documents",
											uploadId,
											syncIdGroup);
										break;
									case Lorvinix.SermonWriterApi.SyncItemKind.Block:
										documentIdsAffectedByUpdate.AddRange(
											SetLastUploadIdAndSetSyncStateToSubmittedForBlocks(
												conn,
												"Blocks",
												"BlockId",
												syncId => syncId.BlockId,
												uploadId,
												syncIdGroup));
										break;
								}
							}
							conn.CommitTransaction();
						}
					}
				}

				// Distinct removes repeated row ids so each document is notified once.
				foreach (var sermonDocumentId in documentIdsAffectedByUpdate.Distinct())
					m_manager.RaiseBlockSyncStateModified(sermonDocumentId);
			}

			private static void SetLastUploadIdAndSetSyncStateToSubmittedForDocuments(
				IConnector conn, string tableName, string uploadId, IEnumerable<SyncId> syncIds)
			{

				foreach (var syncId in syncIds)
				{
					conn.ExecuteNonQuery(
						StringUtility.FormatInvariant(
							@"
						update {0}
						set LastUploadId = @LastUploadId, SyncState = @Submitted
						where SyncId = @SyncId and SyncState = @Submitting;
						", tableName),
						new object[]
						{
							"LastUploadId", uploadId,
							"Submitted", SyncItemState.Submitted,
							"SyncId", syncId.Render(),
							"Submitting", SyncItemState.Submitting,
						});
				}
			}

			/// <summary>
			/// Groups the block ids by DocId and resolves each group's heading row once. A group
			/// whose heading row is not found is skipped entirely: it gets no update and is not
			/// reported. For example, (A,b1), (A,b2) and (B,b3) give two lookups, three updates and
			/// the list [rowA, rowB] when both rows exist. A row id is reported even when none of
			/// its blocks matched.
			/// </summary>
			private static IReadOnlyList<long> SetLastUploadIdAndSetSyncStateToSubmittedForBlocks(
				IConnector conn, string tableName, string idColumnName, Func<SyncId, string> fnGetIdColumnValue, string uploadId, IEnumerable<SyncId> syncIds)
			{
				var documentIdsAffectedByUpdate = new List<long>();

				foreach (var docIdGroup in syncIds.GroupBy(x => x.DocId))
				{
					var headingSyncId = SyncId.CreateHeadingId(docIdGroup.Key);
					var documentId = DatabaseActions.GetDocumentId(conn, headingSyncId.Render());
					if (documentId != null)
					{
						documentIdsAffectedByUpdate.Add(documentId.Value);

						foreach (var syncId in docIdGroup)
						{
							// The table and column names are formatted into the SQL text, while
							// the id value itself goes in as a parameter.
							var idColumnValue = fnGetIdColumnValue.Invoke(syncId);

							conn.ExecuteNonQuery(
								StringUtility.FormatInvariant(
									@"
							update {0}
							set LastUploadId = @LastUploadId, SyncState = @Submitted
							where DocumentId = @DocumentId and {1} = @IdColumnValue and SyncState = @Submitting;
							", tableName, idColumnName),
								new object[]
								{
									"LastUploadId", uploadId,
									"Submitted", SyncItemState.Submitted,
									"DocumentId", documentId.Value,
									"IdColumnValue", idColumnValue,
									"Submitting", SyncItemState.Submitting,
								});
						}
					}
				}

				return documentIdsAffectedByUpdate;
			}

			/// <summary>
			/// A row becomes SubmitError only when its SyncId matches, its LastUploadId equals this
			/// upload id, and it is Submitting or Submitted. A row stamped by another upload, or
			/// not stamped yet, keeps its state.
			/// </summary>
			private static void SetSyncStateToSubmitErrorForDocuments(
				IConnector conn, string tableName, IEnumerable<SyncId> syncIds, string uploadId)
			{
				foreach (var syncId in syncIds)
				{
					conn.ExecuteNonQuery(
						StringUtility.FormatInvariant(
							@"
						update {0}
						set SyncState = @SubmitError
						where SyncId = @SyncId and LastUploadId = @LastUploadId and (SyncState = @Submitting or SyncState = @Submitted);
						"
							, tableName),
						new object[]
						{
							"SubmitError", SyncItemState.SubmitError,
							"SyncId", syncId.Render(),
							"LastUploadId", uploadId,
							"Submitting", SyncItemState.Submitting,
							"Submitted", SyncItemState.Submitted,
						});

				}
			}

			/// <summary>
			/// Removes the upload record and passes the upload id to the clearing helper in the
			/// same transaction. The manager is notified, with no argument, after commit and only
			/// when the helper's returned count is nonzero.
			/// </summary>
			protected override void DeleteUploadCore(string uploadId)
			{
				var blockUpdateCount = 0;
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							conn.ExecuteNonQuery(
								"delete from SyncUploadInfo where Id = @Id;",
								new object[] { "Id", uploadId });

							blockUpdateCount = ClearLastUploadIdAndSetSyncStateToModifiedIfSubmitted(conn, uploadId);

							conn.CommitTransaction();
						}
					}
				}

				if (blockUpdateCount != 0)
					m_manager.RaiseBlockSyncStateModified();
			}

			/// <summary>
			/// With a value, only uploads whose stored Date text is less than the value's ISO 8601
			/// text are returned; with null the filter is empty, giving "select Id from
			/// SyncUploadInfo;".
			/// </summary>
			protected override ReadOnlyCollection<string> GetUploadsCore(DateTimeOffset? olderThan)
			{
				string whereOlderThan;
				object[] parameters;
				if (olderThan != null)
				{
					whereOlderThan = " where Date < @Date";
					parameters = new object[] { "Date", DateTimeOffsetUtility.ToIso8601(olderThan.Value) };
				}
				else
				{
					whereOlderThan = "";
					parameters = new object[] { };
				}

				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (var reader = conn.ExecuteReader(StringUtility.FormatInvariant(
							"select Id from SyncUploadInfo{0};", whereOlderThan), parameters))
						{
							return reader.ReadToEnd(record =>
								{
									return record.GetString(0);
								});
						}
					}
				}
			}

			#endregion UploadInfo

			#region SyncInfo

			/// <summary>
			/// Each sync-info property maps to one fixed key string through GetSyncInfoValue and
			/// SetSyncInfoValue, so the getter and setter of a pair must keep the same key.
			/// </summary>
			protected override string GetServerIdCore()
			{
				return GetSyncInfoValue("ServerId");
			}

			protected override void SetServerIdCore(string serverId)
			{
				SetSyncInfoValue("ServerId", serverId);
			}

			protected override string GetClientIdCore()
			{
				return GetSyncInfoValue("ClientId");
			}

			protected override void SetClientIdCore(string clientId)
			{
				SetSyncInfoValue("ClientId", clientId);
			}

			protected override string GetMilestoneCore()
			{
				return GetSyncInfoValue("Milestone");
			}

			protected override void SetMilestoneCore(string milestone)
			{
				SetSyncInfoValue("Milestone", milestone);
			}

			protected override string GetServerRevisionCore()
			{
				return GetSyncInfoValue("ServerRevision");
			}

			protected override void SetServerRevisionCore(string serverRevision)
			{
				SetSyncInfoValue("ServerRevision", serverRevision);
			}

			#endregion SyncInfo

			#region ExportsRepair (two methods!)

			/// <summary>
			/// Finds documents flagged as possibly missing exports that already have a SyncId and
			/// are not deleted. A NULL ExternalId is read as a null string. Only ids that
			/// IsPlaceholderId rejects are parsed into Guids.
			/// </summary>
			public override ReadOnlyCollection<Guid> GetDocumentsWithMissingExports()
			{
				var documentIds = new List<Guid>();
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (var reader = conn.ExecuteReader(
							@"select ExternalId from Documents where ExportsJsonPossiblyMissing and SyncId is not null and not IsDeleted;"))
						{
							while (reader.Read())
							{
								var id = reader.IsDBNull(0) ? null : reader.GetString(0);
								if (!IsPlaceholderId(id))
									documentIds.Add(GuidUtility.FromLowerNoDashString(id));
							}
						}
					}
				}
				return documentIds.ToReadOnlyCollection();
			}

			/// <summary>
			/// Parsing the server DocumentId and rendering it again gives the lowercase, dash-free
			/// text that ExternalId is matched against. Each update stores the converted exports
			/// JSON and clears the possibly-missing flag. The updates are not wrapped in a
			/// transaction, and a DocumentId with no matching row updates nothing.
			/// </summary>
			public override void SetMissingExports(ReadOnlyCollection<DocumentExportsWithoutExtrasDto> missingExports)
			{
				using (var conn = CreateConnector())
				{
					using (conn.OpenConnection())
					{
						foreach (var document in missingExports)
						{
							var externalId = GuidUtility.ToLowerNoDashString(GuidUtility.FromLowerNoDashString(document.DocumentId));
							var exports = ConvertExportsToJson(ConvertSyncExportsToExports(document.Exports));
							conn.ExecuteNonQuery(
								@"
							update Documents
							set ExportsJson = @ExportsJson, ExportsJsonPossiblyMissing = false
							where ExternalId = @ExternalId",
								new object[] { "ExternalId", externalId, "ExportsJson", exports });
						}
					}
				}
			}

			#endregion ExportsRepair (two methods!)
		}

		/// <summary>
		/// A null result from the converter gives a null string rather than JSON text.
		/// </summary>
		private static string ConvertExtraDtoToJson<T>(T extra) where T : class
		{
			var converted = SyncItemUtility.ConvertExtraDtoToJObject(extra);
			if (converted == null)
				return null;
			else
				return JsonUtility.ToJson(converted);
		}

		/// <summary>
		/// A null json string is passed to the converter as a null JObject; T needs a parameterless
		/// constructor to satisfy the converter's constraint.
		/// </summary>
		private static T ConvertExtraJsonToDto<T>(string json) where T : class, new()
		{
			var jsonAsJObject = json == null ? null : JsonUtility.FromJson<JObject>(json);
			return SyncItemUtility.ConvertExtraJObjectToDto<T>(jsonAsJObject);
		}

		private long GetDocumentRowId(string documentId)
		{
			// The read lock lets lookups run together while DeleteDocumentAndAssociatedData holds
			// the write lock.
			using (m_documentIdsLock.AcquireReadLock())
			{
				return m_documentIds[documentId];
			}
		}

		/// <summary>
		/// Deletes the database rows first, then, under the write lock, removes every cache key
		/// that maps to the deleted row id.
		/// </summary>
		private void DeleteDocumentAndAssociatedData(IConnector conn, long documentRowId)
		{
			DatabaseActions.DeleteDocumentAndAssociatedData(conn, documentRowId);

			using (m_documentIdsLock.AcquireWriteLock())
			{
				// ToList copies the matching keys before any removal, so the dictionary is not
				// modified while it is being enumerated.
				foreach (var documentIdKey in m_documentIds.Where(x => x.Value == documentRowId).Select(x => x.Key).ToList())
				{
					m_documentIds.Remove(documentIdKey);
				}
			}
		}

		/// <summary>
		/// The callback runs while the lock is held, so DocumentManager_Disposing cannot set
		/// m_documentManager to null partway through the callback.
		/// </summary>
		private void InvokeIfDocumentManagerIsNotDisposing(Action<DocumentManager> fnToInvoke)
		{
			// We do a lock-free check first since the common case is that the document manager is not disposing.
			if (!m_isDocumentManagerDisposing)
			{
				// Conditionally lock
				lock (m_isDocumentManagerDisposingLock)
				{
					// Check again in case the document manager started disposing after the very first lock-free check.
					if (!m_isDocumentManagerDisposing)
						fnToInvoke.Invoke(m_documentManager);
				}
			}
		}

		private void DocumentManager_Disposing(object sender, EventArgs e)
		{
			// We lock so that we never attempt to use the document manager after it has been disposed.
			lock (m_isDocumentManagerDisposingLock)
			{
				// Once the flag is set, InvokeIfDocumentManagerIsNotDisposing never calls back
				// again, and unsubscribing keeps this handler from running twice.
				m_isDocumentManagerDisposing = true;
				m_documentManager.Disposing -= DocumentManager_Disposing;
				m_documentManager = null;
			}
		}

		/// <summary>
		/// A null converted id means nothing is deleted.
		/// </summary>
		private void DeleteDocumentInDocumentManager(string externalId)
		{
			// If the document manager is not disposing then we conditionally lock and attempt to delete.
			var documentId = CreateExternalDocumentId(externalId);
			if (documentId != null)
			{
				InvokeIfDocumentManagerIsNotDisposing(documentManager =>
				{
					var document = documentManager.GetDocumentInfo(documentId);
					if (document != null)
					{
						// Setting the flag during DeleteDocument makes
						// DocumentManager_DocumentChanged skip the Deleted event this call raises,
						// so this deletion is not marked Modified and does not request a sync.
						using (m_isDeletingDocumentInDocumentManager.SetValue(true))
							m_documentManager.DeleteDocument(document);
					}
				});
			}
		}


		public static readonly long DefaultRankGap = 1000000000L; //default 1 byish for ranks

		/// <summary>Receives any SermonWriter documents which are deleted inside DocumentManager.</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DocumentChangedEventArgs"/> instance containing the event data.</param>
		private void DocumentManager_DocumentChanged(object sender, DocumentChangedEventArgs e)
		{
			// document is deleted and being deleted by action not programmatically then we want to mark it as deleted
			if (!m_isDeletingDocumentInDocumentManager.Value && e.DocumentInfo.Kind == SermonDocument.DocumentKind && e.Operation == DocumentChangedOperation.Deleted)
			{
				// Converts the document id to the lowercase, dash-free Guid text used in
				// ExternalId, and writes the deletion with the current local time in its own
				// transaction.
				using (var conn = m_database.CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (conn.BeginTransaction())
						{
							var documentExternalId = e.DocumentInfo.DocumentId.ConvertDocumentIdToGuid().ToLowerNoDashString();
							// mark as deleted with a modified sync state.
							DatabaseActions.SetDocumentIsDeleted(conn, documentExternalId, SyncItemState.Modified, DateTimeOffset.Now.ToIso8601());
							conn.CommitTransaction();
						}
					}
				}

				// Requested only after the commit, so a sync that starts in response already sees
				// the deleted, Modified row.
				RaiseSyncRequested();
			}
		}

		private static readonly JsonInputSettings s_jsonInputSettings = new JsonInputSettings() { IgnoresExtraProperties = true };

		/// <summary>
		/// Renders a block DTO once into JSON or rich-text strings at construction. ModifiedDate is
		/// the construction time, not a value taken from the DTO.
		/// </summary>
		private sealed class SermonContentBlockJsonContainer
		{
			public string ModifiedDate { get; }

			public string Content { get; }

			public string Passage { get; }

			public string Clipping { get; }

			public string EditablePassage { get; }

			public string EditableClipping { get; }

			public string SlideGroups { get; }

			public SermonContentBlockJsonContainer(SermonBlockDto block)
			{
				ModifiedDate = DateTimeOffset.Now.ToIso8601();
				Content = RenderRichTextContent(block.Content);
				Passage = ConvertPassageToJson(block.Passage);
				Clipping = ConvertClippingToJson(block.Clipping);
				EditablePassage = ConvertEditablePassageToJson(block.EditablePassage);
				EditableClipping = ConvertEditableClippingToJson(block.EditableClipping);
				SlideGroups = ConvertSlideGroupsToJson(block.SlideGroups);
			}
		}

		private static readonly Logger Log = LogManager.GetLogger("SermonManager");

		/// <summary>
		/// Every member reads info through ?., so a null info sends null to each converter while
		/// ModifiedDate is still set to the current time. AutoPublish?.Date is null when either
		/// AutoPublish or info is null.
		/// </summary>
		private sealed class SermonMetadataJsonContainer
		{
			public string ModifiedDate { get; }

			public string Tags { get; }

			public string Audience { get; }

			public string Notes { get; }

			public string Description { get; }

			public string SlideGroup { get; }

			public string Exports { get; }

			public string Occasions { get; }

			public string AutoPublishDate { get; }

			public SermonMetadataJsonContainer(SermonInfoDto info)
			{
				ModifiedDate = DateTimeOffset.Now.ToIso8601();
				Tags = ConvertTagsToJson(info?.TagsInfo);
				Audience = ConvertAudiencesToJson(info?.Audiences);
				Notes = RenderRichTextBlocks(info?.Notes);
				Description = RenderRichTextBlocks(info?.Description);
				SlideGroup = ConvertSlideGroupToJson(info?.SlideGroup);
				Exports = ConvertExportsToJson(info?.Exports);
				Occasions = ConvertOccasionsToJson(info?.Occasions);
				AutoPublishDate = ConvertAutoPublishDateToString(info?.AutoPublish?.Date);
			}
		}
	}
}
