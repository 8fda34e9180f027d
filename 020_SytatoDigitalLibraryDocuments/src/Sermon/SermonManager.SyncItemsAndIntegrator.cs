/*
 * Converts between local sermon database rows and sync items in both directions. SyncItemFactory
 * reads one Documents or Blocks row by its sync id and builds a heading or block item for upload,
 * cutting overlong titles in the database as it goes. SyncItemIntegrator applies downloaded items:
 * deleted ones are removed or flagged, and the rest are inserted or updated. Each of these changes
 * runs in its own connection and transaction, which first asks CanOverwriteItem whether local
 * edits would be lost. SyncStateManager supplies the sync state and upload id lookups and the
 * checks for leftover unsynced rows. The document manager hears of new or deleted documents only
 * after the connection scope has ended.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.SermonWriterApi;
using Lorvinix.SermonWriterApi.Client.Sync;
using Lorvinix.SermonWriterApi.Client.Sync.Dtos;
using Lorvinix.Sync.V3;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public sealed partial class SermonManager : DocumentKindManager
	{
		private sealed partial class OurSyncClientRepository : DigitalLibrarySermonWriterSyncClientRepository
        {
			/// <summary>
			/// Methods to create the items to sync (upload) when there are pending edits on the local
			/// client.
			/// </summary>
			private sealed partial class SyncItemFactory
			{
				/// <summary>
				/// Returns null when no Documents row has this sync id. Otherwise it maps the row's
				/// columns into a DocumentHeadingSyncItem and turns the JSON columns into their
				/// sync types through the Convert and Map helpers.
				/// </summary>
				private static SyncItem CreateDocumentSyncItem(IConnector conn, SyncId syncId)
				{
					// The ordinals read below follow this column order, with Id last at 34. Adding
					// or reordering a column means shifting every index after it.
					using (var dataReader = conn.ExecuteReader(@"
						select ExternalId, IsDeleted, Version, Epoch, ModifiedDate, GroupId, Title,
							AuthorName,
							AuthorUserId,
							ChurchTitle,
							ChurchGroupId,
							Series,
							Date,
							TagsJson,
							AudienceJson,
							Notes,
							Description,
							SlideGroupJson,
							NotebookId,
							IsTemplate,
							ExportsJson,
							OccasionsJson,
							UiVersion,
							ExtraPropertiesJson,
							AutoPublishDate,
							AutoPublishAuthorId,
							AutoPublishAuthorName,
							AutoPublishActive,
							Language,
							LectionaryResourceId,
							LectionaryReference,
							LectionaryDay,
							LectionarySeason,
							LectionaryYear,
							Id
						from Documents
						where SyncId = @SyncId
						limit 1;
						", "SyncId", syncId.Render()))
					{
						// A missing row is reported as null, not as an error, so callers must
						// handle an item that can't be built.
						if (!dataReader.Read())
							return null;
						// Columns read straight from the reader are treated as required. The
						// others go through GetValue, which uses nullable types where a null is
						// allowed.
						var externalId = GuidUtility.FromLowerNoDashString(dataReader.GetString(0));
						var isDeleted = dataReader.GetBoolean(1);
						var version = DataReaderUtility.GetValue<long?>(dataReader, 2);
						var epoch = DataReaderUtility.GetValue<int?>(dataReader, 3);
						// ModifiedDate is stored as ISO 8601 text and parsed back into a
						// DateTimeOffset.
						var modifiedDate = DateTimeOffsetUtility.ParseIso8601(dataReader.GetString(4));
						var groupId = DataReaderUtility.GetValue<int?>(dataReader, 5);
						var title = dataReader.GetString(6);
						var authorName = DataReaderUtility.GetValue<string>(dataReader, 7);
						var authorUserId = DataReaderUtility.GetValue<int?>(dataReader, 8);
						var churchTitle = DataReaderUtility.GetValue<string>(dataReader, 9);
						var churchGroupId = DataReaderUtility.GetValue<int?>(dataReader, 10);
						var series = DataReaderUtility.GetValue<string>(dataReader, 11);
						var date = DataReaderUtility.GetValue<string>(dataReader, 12);
						var tagsJson = DataReaderUtility.GetValue<string>(dataReader, 13);
						var audiencesJson = DataReaderUtility.GetValue<string>(dataReader, 14);
						var notes = DataReaderUtility.GetValue<string>(dataReader, 15);
						var description = DataReaderUtility.GetValue<string>(dataReader, 16);
						var slideGroupJson = DataReaderUtility.GetValue<string>(dataReader, 17);
						var notebookId = DataReaderUtility.GetValue<string>(dataReader, 18);
						var isTemplate = DataReaderUtility.GetValue<bool>(dataReader, 19);
						var exportsJson = DataReaderUtility.GetValue<string>(dataReader, 20);
						var occasionsJson = DataReaderUtility.GetValue<string>(dataReader, 21);
						var uiVersion = DataReaderUtility.GetValue<int>(dataReader, 22);
						var extraPropertiesJson = DataReaderUtility.GetValue<string>(dataReader, 23);
						var autoPublishDate = DataReaderUtility.GetValue<string>(dataReader, 24);
						var autoPublishAuthorId = DataReaderUtility.GetValue<int?>(dataReader, 25);
						var autoPublishAuthorName = DataReaderUtility.GetValue<string>(dataReader, 26);
						var autoPublishIsActive = DataReaderUtility.GetValue<bool>(dataReader, 27);
						var language = DataReaderUtility.GetValue<string>(dataReader, 28);
						var lectionaryResourceId = DataReaderUtility.GetValue<string>(dataReader, 29);
						var lectionaryReference = DataReaderUtility.GetValue<string>(dataReader, 30);
						var lectionaryDay = DataReaderUtility.GetValue<string>(dataReader, 31);
						var lectionarySeason = DataReaderUtility.GetValue<string>(dataReader, 32);
						var lectionaryYear = DataReaderUtility.GetValue<string>(dataReader, 33);
						// This is the local row id. It is used only to write a shortened title
						// back to the same row.
						var documentId = dataReader.GetInt64(34);
						// The title is cut before the item is built, so the uploaded heading never
						// exceeds MaxTitleLength.
						title = FixTooLongTitlesForSync(conn, title, documentId);
						// Author and church info are created when either of their two columns is
						// set. Date must be exactly yyyy-MM-dd and is read as UTC midnight.
						// LectionaryInfo is null only when all five lectionary strings are null or
						// empty.
						return
							new DocumentHeadingSyncItem(
								syncId,
								isDeleted,
								version,
								epoch,
								modifiedDate,
								title,
								groupId,
								externalId,
								authorName != null || authorUserId != null
									? new AuthorInfo(authorName, authorUserId)
									: null,
								churchTitle != null || churchGroupId != null
									? new ChurchInfo(churchTitle, churchGroupId)
									: null,
								series,
								date != null ? DateTime.ParseExact(date, "yyyy'-'MM'-'dd", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal) : null,
								MapTagInfo(ConvertJsonToTagInfo(tagsJson)),
								ConvertJsonToAudiences(audiencesJson),
								notes,
								description,
								MapHeadingSlideGroup(ConvertJsonToSlideGroup(slideGroupJson)),
								notebookId,
								isTemplate,
								lectionaryResourceId.IsNullOrEmpty() && lectionaryReference.IsNullOrEmpty()
									&& lectionaryDay.IsNullOrEmpty() && lectionarySeason.IsNullOrEmpty()
									&& lectionaryYear.IsNullOrEmpty()
								? null
								: new LectionaryInfo(lectionaryResourceId, lectionaryReference, lectionaryDay,
													 lectionarySeason, lectionaryYear),
								MapExports(ConvertJsonToExports(exportsJson)),
								MapOccasions(ConvertJsonToOccasions(occasionsJson)),
								MapAutoPublishInfo(autoPublishDate, autoPublishAuthorId, autoPublishAuthorName,
												   autoPublishIsActive),
								language,
								uiVersion,
								extraPropertiesJson
							);
					}
				}

				/// <summary>
				/// Block rows are keyed by the local DocumentId plus the BlockId, so the owning
				/// document is found first through the heading sync id built from syncId.DocId. If
				/// there is no heading row, the result is null.
				/// </summary>
				private static SyncItem CreateBlockSyncItem(IConnector conn, SyncId syncId)
				{
					var headingSyncId = SyncId.CreateHeadingId(syncId.DocId).Render();
					var documentId = DatabaseActions.GetDocumentId(conn, headingSyncId);
					if (!documentId.HasValue)
						return null;
					var blockId = syncId.BlockId;
					// The ordinals read below follow this column order, from IsDeleted at 0 to
					// ExtraPropertiesJson at 18.
					using (var dataReader = conn.ExecuteReader(@"
						select IsDeleted, Version, Epoch, ModifiedDate,
							Kind,
							Question,
							Handout,
							Indent,
							Content,
							PassageJson,
							ClippingJson,
							EditablePassageJson,
							EditableClippingJson,
							Style,
							Rank,
							SlideGroupsJson,
							NeedsSlides,
							UiVersion,
							ExtraPropertiesJson
						from Blocks
						where DocumentId = @DocumentId and BlockId = @BlockId
						limit 1;
						", "DocumentId", documentId.Value, "BlockId", blockId))
					{
						// A block that is missing from its document also yields null.
						if (!dataReader.Read())
							return null;
						var isDeleted = dataReader.GetBoolean(0);
						var version = DataReaderUtility.GetValue<long?>(dataReader, 1);
						var epoch = DataReaderUtility.GetValue<int?>(dataReader, 2);
						var modifiedDate = DateTimeOffsetUtility.ParseIso8601(dataReader.GetString(3));
						var rawKind = DataReaderUtility.GetValue<string>(dataReader, 4);
						var question = DataReaderUtility.GetValue<bool>(dataReader, 5);
						var handout = DataReaderUtility.GetValue<bool>(dataReader, 6);
						var indent = DataReaderUtility.GetValue<int>(dataReader, 7);
						var content = DataReaderUtility.GetValue<string>(dataReader, 8);
						var passageJson = DataReaderUtility.GetValue<string>(dataReader, 9);
						var clippingJson = DataReaderUtility.GetValue<string>(dataReader, 10);
						var editablePassageJson = DataReaderUtility.GetValue<string>(dataReader, 11);
						var editableClippingJson = DataReaderUtility.GetValue<string>(dataReader, 12);
						var style = DataReaderUtility.GetValue<long>(dataReader, 13);
						var rank = DataReaderUtility.GetValue<string>(dataReader, 14);
						var slideGroupsJson = DataReaderUtility.GetValue<string>(dataReader, 15);
						var needsSlides = DataReaderUtility.GetValue<bool>(dataReader, 16);
						var uiVersion = DataReaderUtility.GetValue<int>(dataReader, 17);
						var extraPropertiesJson = DataReaderUtility.GetValue<string>(dataReader, 18);
						// The constructor takes its arguments in its own order: needsSlides comes
						// before indent, and rank before the passage fields. This is not the
						// select order.
						return
							new BlockSyncItem(
								syncId,
								isDeleted,
								version,
								epoch,
								modifiedDate,
								rawKind,
								question,
								handout,
								needsSlides,
								indent,
								content,
								rank,
								MapPassage(ConvertJsonToPassage(passageJson)),
								MapClipping(ConvertJsonToClipping(clippingJson)),
								MapEditablePassage(ConvertJsonToEditablePassage(editablePassageJson)),
								MapEditableClipping(ConvertJsonToEditableClipping(editableClippingJson)),
								style,
								MapSlideGroups(ConvertJsonToSlideGroups(slideGroupsJson)),
								uiVersion,
								extraPropertiesJson
							);
					}
				}

				/// <summary>
				/// Returns the title unchanged when it fits. A longer title keeps only its first
				/// MaxTitleLength characters; for example, one five characters over loses its last
				/// five. The cut title is also written back to Documents.
				/// </summary>
				private static string FixTooLongTitlesForSync(IConnector conn, string title, long documentId)
				{
					if (title.Length > DocumentHeadingSyncItem.MaxTitleLength)
					{
						Log.Warn($"Title length {title.Length} exceeded max length {DocumentHeadingSyncItem.MaxTitleLength}. Fixing...");
						title = title.Substring(0, DocumentHeadingSyncItem.MaxTitleLength);
						// Writing the cut title back keeps the local title equal to the uploaded
						// one, so later reads don't truncate it again.
						conn.ExecuteNonQuery(@"
								update Documents
								set Title = @title
								where Id = @documentId;
								", "title", title, "documentId", documentId);
					}

					return title;
				}

				/// <summary>
				/// Builds connectors through this instance's factory delegate, whereas the static
				/// methods above use the connector their caller passes in.
				/// </summary>
				private Sytato.Utility.Data.IConnector CreateConnector()
				{
					return m_fnCreateConnector();
				}
			}

			/// <summary>
			/// Methods to integrate downloaded sync items into the db.
			/// </summary>
			private sealed partial class SyncItemIntegrator
			{
				/// <summary>
				/// The owning manager is used to reach the database, delete documents, raise events
				/// and talk to the document manager.
				/// </summary>
				private readonly SermonManager m_manager;

				public SyncItemIntegrator(SermonManager manager)
				{
					m_manager = manager;
				}

				/// <summary>
				/// Chooses delete or insert/update from the item's IsDeleted flag. With a null
				/// uploadId, updated rows become Synced; with a non-null one they become Edited,
				/// and CanOverwriteItem compares it with the row's stored upload id.
				/// </summary>
				public void Integrate(SyncItem item, string uploadId)
				{
					if (item.IsDeleted)
						DeleteItem(item, uploadId);
					else
						InsertOrUpdateItem(item, uploadId);
				}

				/// <summary>
				/// The sync id is parsed from its rendered form. Kinds other than Document and
				/// Block are silently ignored.
				/// </summary>
				private void DeleteItem(SyncItem item, string uploadId)
				{
					var syncId = SyncId.Parse(item.RenderedSyncId);
					switch (syncId.Kind)
					{
						case SyncItemKind.Document: // heading
							DeleteDocumentHeadingSyncItem(item, syncId, uploadId);
							break;

						case SyncItemKind.Block:
							DeleteBlockSyncItem(syncId, uploadId);
							break;
					}
				}

				/// <summary>
				/// Called to delete a block downloaded from the cloud.
				/// </summary>
				private void DeleteBlockSyncItem(SyncId syncId, string uploadId)
				{
					// Uses its own connection and transaction. If overwriting is refused, it
					// returns before any write and without committing.
					using (var conn = CreateConnector())
					{
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								if (!CanOverwriteItem(conn, syncId, uploadId))
									return;

								var headingSyncId = SyncId.CreateHeadingId(syncId.DocId).Render();
								var documentId = DatabaseActions.GetDocumentId(conn, headingSyncId);
								// With no heading row there is nothing to delete, and nothing is
								// committed.
								if (documentId != null)
								{
									var blockSyncId = syncId.BlockId;
									var blockId = DatabaseActions.GetBlockId(conn, documentId.Value, blockSyncId);
									if (blockId != null)
									{
										DatabaseActions.DeleteBlock(conn, blockId.Value);

										// After the block goes, the whole document is removed as
										// well, but only if it is flagged deleted and Synced and
										// no other table still holds unsynced rows for it.
										if (SyncStateManager.ShouldDeleteDocumentAndAssociatedData(conn, documentId.Value))
											m_manager.DeleteDocumentAndAssociatedData(conn, documentId.Value);
									}

									// This commit runs whenever the document exists, even when the
									// block was not found.
									conn.CommitTransaction();
								}
							}
						}
					}
				}

				/// <summary>
				/// Removes a heading the server reports as deleted. The document is kept only as a
				/// Synced, deleted marker while its other rows still hold unsynced data.
				/// </summary>
				private void DeleteDocumentHeadingSyncItem(SyncItem item, SyncId syncId, string uploadId)
				{
					// The external id is captured inside the transaction so the document manager
					// can be told after the connection closes.
					string externalDocumentId = null;
					using (var conn = CreateConnector())
					{
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								if (!CanOverwriteItem(conn, syncId, uploadId))
									return;

								var documentId = DatabaseActions.GetDocumentId(conn, syncId.Render());
								if (documentId != null)
								{
									externalDocumentId = DatabaseActions.GetDocumentExternalId(conn, documentId.Value);

									// The server's version, epoch and modified date are stored
									// with the deleted flag, so the row counts as Synced while
									// unsynced child rows stay in place.
									if (SyncStateManager.DocumentHasUnsyncedData(conn, documentId.Value))
									{
										DatabaseActions.SetDocumentIsDeleted(conn, documentId.Value,
																			 item.Version, item.Epoch, SyncItemState.Synced,
																			 DateTimeOffsetUtility.ToIso8601(item.ModifiedDate));
									}
									else
									{
										m_manager.DeleteDocumentAndAssociatedData(conn, documentId.Value);
									}

									conn.CommitTransaction();
								}
							}
						}
					}

					// This is reached with an id only when the heading row existed and the
					// overwrite was allowed.
					if (externalDocumentId != null)
						m_manager.DeleteDocumentInDocumentManager(externalDocumentId);
				}

				/// <summary>
				/// Each SermonWriterSyncItem is sent on by its sync id kind and cast to the
				/// matching item type. A kind that doesn't match the runtime type makes the cast
				/// throw InvalidCastException.
				/// </summary>
				private void InsertOrUpdateItem(SyncItem item, string uploadId)
				{
					var headingItem = item as SermonWriterSyncItem;
					if (headingItem != null)
					{
						switch (headingItem.SyncId.Kind)
						{
							case SyncItemKind.Document: // heading
								InsertOrUpdateDocumentHeadingSyncItem((DocumentHeadingSyncItem)headingItem, uploadId);
								break;

							case SyncItemKind.Block:
								InsertOrUpdateBlockSyncItem((BlockSyncItem)headingItem, uploadId);
								break;
						}
					}
					else if (item is InvalidSyncItem)
					{
						InsertOrUpdateInvalidItem((InvalidSyncItem)item);
					}
					else
					{
						// Any item type not handled above stops integration with an
						// InvalidOperationException.
						throw new InvalidOperationException(StringUtility.FormatInvariant(@"item type: {0} is not recognized", item));
					}
				}

				/// <summary>
				/// Inserts or updates a downloaded block, then tells the document manager when the
				/// update or insert reports a change worth announcing.
				/// </summary>
				private void InsertOrUpdateBlockSyncItem(BlockSyncItem item, string uploadId)
				{
					string externalDocumentId;
					bool documentOrFolderIsNew = false;
					using (var conn = CreateConnector())
					{
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								if (!CanOverwriteItem(conn, item.SyncId, uploadId))
									return;

								var documentHeadingSyncId = SyncId.CreateHeadingId(item.SyncId.DocId).Render();
								// A block can arrive before its heading. A placeholder document
								// row gives the block a DocumentId to refer to until the heading
								// is integrated.
								var documentId = GetDocumentIdOrCreatePlaceholder(conn, documentHeadingSyncId);
								var blockSyncId = item.SyncId.BlockId;
								var blockId = DatabaseActions.GetBlockId(conn, documentId, blockSyncId);
								if (blockId != null)
								{
									var syncState = uploadId == null ? SyncItemState.Synced : SyncItemState.Edited;
									// The update's return value decides whether the document
									// manager is notified after commit.
									documentOrFolderIsNew = DatabaseActions.UpdateBlockAndClearLastUploadIdIfModified(conn, blockId.Value, item.Version, item.Epoch, syncState,
																					DateTimeOffsetUtility.ToIso8601(item.ModifiedDate), item);
								}
								else
								{
									DatabaseActions.InsertBlock(conn, documentId, blockSyncId, item.Version, item.Epoch,
																SyncItemState.Synced,
																DateTimeOffsetUtility.ToIso8601(item.ModifiedDate), item);
									// A newly inserted block always leads to a notification.
									documentOrFolderIsNew = true;
								}

								// The external id is read inside the transaction because the
								// notification below runs after the connection has closed.
								externalDocumentId = DatabaseActions.GetDocumentExternalId(conn, documentId);

								conn.CommitTransaction();

								// This is raised after the commit, while the transaction scope is
								// still open.
								m_manager.RaiseBlockSyncStateModified(documentId);
							}
						}
					}

					if (documentOrFolderIsNew)
					{
						// CreateExternalDocumentId may return null, in which case no change is
						// announced.
						var fullDocumentId = CreateExternalDocumentId(externalDocumentId);
						if (fullDocumentId != null)
						{
							m_manager.InvokeIfDocumentManagerIsNotDisposing(documentManager => documentManager.RaiseDocumentsChanged(fullDocumentId));
						}
					}
				}

				/// <summary>
				/// Matches the heading by its sync id and inserts or updates it. For new or changed
				/// documents, it then registers the title with the document manager.
				/// </summary>
				private void InsertOrUpdateDocumentHeadingSyncItem(DocumentHeadingSyncItem item, string uploadId)
				{
					// ExternalId is required; Verify is called only when it is missing.
					if (item.ExternalId == null) Verify.IsNotNull(item.ExternalId);
					// It is stored as a lowercase GUID without dashes, the same form
					// CreateDocumentSyncItem parses back.
					var externalId = GuidUtility.ToLowerNoDashString(item.ExternalId.Value);
					bool documentOrFolderIsNew = false;
					using (var conn = CreateConnector())
					{
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								if (!CanOverwriteItem(conn, item.SyncId, uploadId))
									return;

								var headingSyncId = item.SyncId.Render();
								// The row is looked up by sync id, not by external id, so an
								// update can also rewrite the stored external id.
								var documentId = DatabaseActions.GetDocumentId(conn, headingSyncId);
								if (documentId != null)
								{
									var syncState = uploadId == null ? SyncItemState.Synced : SyncItemState.Edited;
									documentOrFolderIsNew = DatabaseActions.UpdateDocumentAndClearLastUploadIdIfModified(conn, documentId.Value, externalId,
																					  item.Version, item.Epoch, syncState,
																					  DateTimeOffsetUtility.ToIso8601(item.ModifiedDate),
																					  item.Title, item.GroupId, item);
								}
								else
								{
									// An inserted heading always counts as new, which replaces any
									// need to check the update result.
									documentOrFolderIsNew = true;
									DatabaseActions.InsertDocument(conn, externalId, headingSyncId, item.Version, item.Epoch,
																   SyncItemState.Synced,
																   DateTimeOffsetUtility.ToIso8601(item.ModifiedDate),
																   item.Title, item.GroupId, item);
								}

								conn.CommitTransaction();
							}
						}
					}

					if (documentOrFolderIsNew)
					{
						var externalDocumentId = CreateExternalDocumentId(externalId);
						if (externalDocumentId != null)
						{
							m_manager.InvokeIfDocumentManagerIsNotDisposing(documentManager =>
							{
								// The document is registered under the sermon kind with the item's
								// title, an empty read-only reference list and null for the last
								// argument.
								documentManager.CreateOrUpdate(SermonDocument.DocumentKind, externalDocumentId, item.Title, ListUtility.CreateReadOnlyCollection<Sytato.DataTypes.DataTypeReference>(), null);
							});
						}
					}
				}

				/// <summary>
				/// Returns the existing local document id, or inserts a placeholder row for this
				/// heading sync id and returns the new id.
				/// </summary>
				private static long GetDocumentIdOrCreatePlaceholder(IConnector conn, string syncId)
				{
					var documentId = DatabaseActions.GetDocumentId(conn, syncId);
					if (documentId == null)
						return DatabaseActions.InsertPlaceholderDocument(conn, syncId);
					else
						return documentId.GetValueOrDefault();
				}

				/// <summary>
				/// Refuses to apply a download over a row with pending local work: Edited, Pending,
				/// New, or UploadInProgress for a different upload. For example, UploadInProgress
				/// with stored upload id A and incoming uploadId A is allowed, because the item
				/// answers that same upload. A null uploadId is refused in that state. A row with
				/// no state, such as one not yet stored, can always be overwritten.
				/// </summary>
				private static bool CanOverwriteItem(IConnector conn, SyncId syncId, string uploadId)
				{
					SyncItemState? syncState;
					string uploadIdFromDb;
					SyncStateManager.GetSyncStateAndUploadId(conn, syncId, out syncState, out uploadIdFromDb);
					if (syncState != null)
					{
						// If we have local edits that we haven't sent up or started uploading, we can't
						// download a change or we could destroy those edits.
						if (syncState == SyncItemState.Edited || syncState == SyncItemState.Pending ||
							(syncState == SyncItemState.UploadInProgress && uploadIdFromDb != uploadId) ||
							syncState == SyncItemState.New)
							return false;
					}

					return true;
				}

				/// <summary>
				/// Integrator connectors come from the manager's database.
				/// </summary>
				private Sytato.Utility.Data.IConnector CreateConnector()
				{
					return m_manager.m_database.CreateConnector();
				}
			}

			private sealed partial class SyncStateManager
			{
				private readonly SermonManager m_manager;

				public SyncStateManager(SermonManager manager)
				{
					m_manager = manager;
				}

				/// <summary>
				/// Both kinds are found through the heading sync id, and blocks are then matched in
				/// Blocks by their BlockId column. The outputs are set to null first, so an unknown
				/// kind returns a null state, which CanOverwriteItem treats as overwritable.
				/// </summary>
				public static void GetSyncStateAndUploadId(IConnector conn, SyncId syncId, out SyncItemState? syncState, out string uploadId)
				{
					var headingSyncId = SyncId.CreateHeadingId(syncId.DocId).Render();
					syncState = null;
					uploadId = null;
					switch (syncId.Kind)
					{
						case SyncItemKind.Document: // heading
							GetDocumentSyncStateAndUploadId(conn, headingSyncId, out syncState, out uploadId);
							break;

						case SyncItemKind.Block:
							GetBlockSyncStateAndUploadId(conn, headingSyncId, "Blocks", "BlockId", syncId.BlockId, out syncState, out uploadId);
							break;
					}
				}

				/// <summary>
				/// True only when the document row is flagged deleted, is in the Synced state, and
				/// no other sync table still has unsynced rows for it.
				/// </summary>
				public static bool ShouldDeleteDocumentAndAssociatedData(IConnector conn, long documentId)
				{
					bool isSafeDelete;
					using (var reader = conn.ExecuteReader(@"
						select 1
						from Documents
						where Id = @Id and IsDeleted and SyncState = @Synced
						limit 1;
						", "Id", documentId, "Synced", SyncItemState.Synced))
						isSafeDelete = reader.Read();

					// The cheap single-row check runs first; the per-table scan happens only when
					// the document row qualifies.
					return isSafeDelete && !DocumentHasUnsyncedData(conn, documentId);
				}

				/// <summary>
				/// Checks every table with sync columns except Documents, looking for unsynced rows
				/// with this DocumentId. The document row's own state therefore doesn't count, and
				/// the check returns as soon as one table has unsynced data.
				/// </summary>
				public static bool DocumentHasUnsyncedData(IConnector conn, long documentId)
				{
					foreach (var tableName in TableNames.AllWithSyncColumns.Except("Documents"))
					{
						if (HasUnsyncedData(conn, tableName, "DocumentId", documentId))
							return true;
					}

					return false;
				}
			}
		}
	}
}
