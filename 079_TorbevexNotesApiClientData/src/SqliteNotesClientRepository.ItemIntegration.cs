/*
 * Applies a batch of server sync items to the local SQLite store inside one transaction. Each item
 * is matched to its SyncItems row by document id and kind. Items whose row is in conflict, failed
 * to upload, or is being uploaded by another upload are skipped. A deleted heading can remove the
 * whole note or notebook; any other item creates or updates its SyncItems row and applies its
 * fields to the Notes or Notebooks row, recording changed columns on change trackers. After
 * commit, anchors are recomputed for notes that received Block items, and then the trackers are
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Facility.Core;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;
using Newtonsoft.Json;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Notes client repository that uses a SQLite database as its local data store.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Integrates sync items (that is, items from the server) into the local repository.
		/// </summary>
		private async Task DoIntegrateItemsAsync(IEnumerable<SyncItemDto> syncItems, string? conflictUploadId, CancellationToken cancellationToken)
		{
			// GetNoteTracker and GetNotebookTracker receive this list, so every tracker obtained
			// during the loop collects here until the final dispose loop.
			var trackers = new List<ChangeTracker>();
			// Filled only for Block items; the same note id is added once per Block item, so it
			// can repeat.
			var noteIdsToUpdateAnchors = new List<long>();
			using (var connector = OpenConnector())
			{
				// All items share this one transaction, so a cancellation or an unexpected-kind
				// exception stops the batch before the commit.
				using (connector.BeginTransaction())
				{
					foreach (var syncItem in syncItems)
					{
						// Checked once per item, so a cancel partway through the batch also
						// prevents the commit.
						cancellationToken.ThrowIfCancellationRequested();
						// The parsed id supplies the DocId, Kind and DocKind that drive every
						// lookup and branch below.
						var syncId = SyncId.Parse(syncItem.Id);
						// The user is compared against m_userIdAsString and parsed as an integer
						// further down, so it must be present.
						Verify.IsNotNull(syncItem.Sync.User!);

						// try to retrieve the existing record
						var syncRecord = connector.QueryFirstOrDefault<SyncItemRecord>($@"
						select { s_syncItemColumnsSql }
						from SyncItems s
						where SyncDocId = @SyncDocId and Kind = @Kind;",
							("SyncDocId", syncId.DocId),
							("Kind", syncId.Kind));

						// skip the item if it is in conflict, failed to upload, or is currently being uploaded (unless we want to reset it due to conflict)
						var skipUpload = syncRecord is not null && (syncRecord.SyncState == SyncState.Conflict || syncRecord.SyncState == SyncState.UploadError || (syncRecord.SyncState == SyncState.Uploading && syncRecord.LastUploadId != conflictUploadId));
						// Items with no local row are never skipped. With conflictUploadId "u1",
						// an Uploading row whose LastUploadId is "u1" is processed and later set
						// to Conflict. With conflictUploadId null, every Uploading row is skipped.
						if (skipUpload)
							continue;

						var docKind = syncId.DocKind;
						// A missing IsDeleted flag counts as not deleted.
						var isDeleted = syncItem.Sync.IsDeleted.GetValueOrDefault();

						var didDelete = false;
						// A delete for an item with no local row removes nothing; it falls through
						// with isDeleted true, which skips every insert below.
						if (isDeleted && syncRecord is not null)
						{
							if (syncRecord.Kind is SyncItemKind.Heading or SyncItemKind.NotebookHeading)
							{
								// if deleting the heading and every associated sync item is either a heading or in the normal state, delete all associated sync items and the source item (note or notebook)
								var syncRecords = connector.Query<SyncItemRecord>($@"
									select { s_syncItemColumnsSql }
									from SyncItems s
									where SyncDocId = @SyncDocId;",
									("SyncDocId", syncId.DocId));

								// The cascade runs only when every non-heading row of the document
								// is Normal. For example, if one block row is Uploading, only this
								// heading's own row is removed, through the branch below.
								if (syncRecords.All(item => item.Kind is SyncItemKind.NotebookHeading or SyncItemKind.Heading || item.SyncState == SyncState.Normal))
								{
									// The id list is built from integers converted with the
									// invariant culture, and is never empty because it includes
									// the heading's own row.
									connector.ExecuteNoCache($@"
										delete from SyncItems
										where SyncItemId in ({string.Join(", ", syncRecords.Select(x => Invariant.InvariantConvert.ToInvariantString(x.SyncItemId)))});");
										
									switch (docKind)
									{
										case SyncDocKind.Note:
											{
												// ExternalId is read before the row is deleted so
												// the tracker can still be keyed by it afterwards.
												var externalId = connector.QueryFirstOrDefault<string>("select ExternalId from Notes where NoteId = @NoteId;", ("NoteId", syncRecord.NoteId));
												connector.Execute("delete from Notes where NoteId = @NoteId;", ("NoteId", syncRecord.NoteId));
												if (externalId is not null)
													GetNoteTracker(externalId, trackers).AddField(NoteField.IsDeleted);
											}
											break;
										case SyncDocKind.Notebook:
											{
												var externalId = connector.QueryFirstOrDefault<string>("select ExternalId from Notebooks where NotebookId = @NotebookId;", ("NotebookId", syncRecord.NotebookId));
												connector.Execute("delete from Notebooks where NotebookId = @NotebookId;", ("NotebookId", syncRecord.NotebookId));
												if (externalId is not null)
													GetNotebookTracker(externalId, trackers).AddField(NotebookField.IsDeleted);
											}
											break;
										default:
											// Heading kinds are only expected on note or notebook
											// documents.
											throw new InvalidOperationException($"Unexpected document kind: {docKind}");
									}
									didDelete = true;
								}
							}

							// Non-cascading delete: only this item's sync row goes, and the local
							// note or notebook stays.
							if (!didDelete)
							{
								connector.Execute($@"
									delete from SyncItems
									where SyncItemId = @SyncItemId;",
									("SyncItemId", syncRecord.SyncItemId));
							}
						}

						// This also runs after a non-cascading delete; isDeleted is then true, so
						// only the tracker and record updates below apply.
						if (!didDelete)
						{
							// update data using tracker
							if (docKind == SyncDocKind.Note)
							{
								// The item's own row is preferred. Otherwise the note id is
								// borrowed from any other row of the same document, so Block items
								// arriving after the heading attach to the existing note.
								var noteId = syncRecord?.NoteId ?? connector.QueryFirstOrDefault<SyncItemRecord>($@"
									select { s_syncItemColumnsSql }
									from SyncItems s
									where SyncDocId = @SyncDocId and NoteId is not null;",
									("SyncDocId", syncId.DocId))?.NoteId;
								var noteRecord = noteId is null ? null : connector.QueryFirstOrDefault<NoteRecord>($@"
									select { s_noteColumnsSql }
									from Notes n
									where NoteId = @NoteId;",
									("NoteId", noteId.Value));

								var didAddNote = false;
								if (!isDeleted)
								{
									// Only a Heading item with an external id can create the note
									// row; Block items for an unknown note never do.
									if (noteRecord is null && syncId.Kind == SyncItemKind.Heading && syncItem.NoteHeading.ExternalId is not null)
									{
										// CreatedBy is stored as null when it is the current user;
										// Kind starts at 0 and NotebookExternalId starts empty.
										connector.Execute(@"
											insert into Notes (CreatedDate, ExternalId, CreatedBy, ImportId, RevisionToken, Kind, NotebookExternalId, Role, IsSyncing)
											values (@CreatedDate, @ExternalId, @CreatedBy, @ImportId, @RevisionToken, 0, '', @Role, 1);",
											("CreatedDate", syncItem.NoteHeading.Created),
											("ExternalId", syncItem.NoteHeading.ExternalId),
											("CreatedBy", syncItem.NoteHeading.CreatedBy == m_userIdAsString ? null : syncItem.NoteHeading.CreatedBy),
											("ImportId", syncItem.NoteHeading.ImportId),
											("RevisionToken", NotesCoreUtility.CreateGuidString()),
											("Role", NotesCoreUtility.MapRole(syncItem.NoteHeading.Role)));
										// last_insert_rowid reads back the row just inserted on
										// this same connection.
										noteRecord = connector.QueryFirst<NoteRecord>($@"
											select { s_noteColumnsSql }
											from Notes n
											where NoteId = last_insert_rowid();");
										// Registers the new note in SyncingNotes alongside its
										// IsSyncing = 1 flag.
										connector.Execute("insert into SyncingNotes (NoteId) values (@NoteId);", ("NoteId", noteRecord.NoteId));
										didAddNote = true;
									}

									// A new sync row gets only Kind and DocId here; all its other
									// columns are set by the update that follows.
									if (syncRecord is null)
									{
										connector.Execute($@"
											insert into SyncItems (Kind, SyncDocId)
											values (@Kind, @SyncDocId);",
											("Kind", syncId.Kind),
											("SyncDocId", syncId.DocId));

										syncRecord = connector.QueryFirst<SyncItemRecord>($@"
											select { s_syncItemColumnsSql }
											from SyncItems s
											where SyncItemId = last_insert_rowid();");
									}

									// The sync row is still written, but the update below marks it
									// DownloadError.
									if (noteRecord is null)
									{
										// this can occur if the note heading failed to download for some reason
										Log.Warn("Missing note record for sync ID {0}; setting state to download error.", syncId);
									}

									// State choice: no note row gives DownloadError; otherwise a
									// null conflictUploadId gives Normal, and for example "u1"
									// gives Conflict. LastUploadId is always cleared. LastEditorId
									// is null for the current user and otherwise the user string
									// parsed as an integer.
									connector.Execute($@"
										update SyncItems set
											NoteId = @NoteId,
											LastUploadId = null,
											RevisionNumber = @RevisionNumber,
											IsDeleted = @IsDeleted,
											Epoch = @Epoch,
											SyncState = @SyncState,
											ModifiedUtc = @ModifiedUtc,
											LastEditorId = @LastEditorId,
											ExtraJson = @ExtraJson
										where SyncItemId = @SyncItemId;",
										("NoteId", noteRecord?.NoteId),
										("RevisionNumber", syncItem.Sync.RevisionNumber),
										("IsDeleted", isDeleted),
										("Epoch", syncItem.Sync.Epoch),
										("SyncState", noteRecord is null ? SyncState.DownloadError : conflictUploadId is null ? SyncState.Normal : SyncState.Conflict),
										("ModifiedUtc", syncItem.Sync.Modified),
										("LastEditorId", syncItem.Sync.User == m_userIdAsString ? default(int?) : Invariant.InvariantConvert.ParseInt32(syncItem.Sync.User)),
										("ExtraJson", syncItem.Sync.Extra is null ? null : ServiceJsonUtility.ToJson(syncItem.Sync.Extra)),
										("SyncItemId", syncRecord.SyncItemId));
								}

								// Runs for deleted items too when a note row was found, so
								// UpdateNoteAsync sees the deletion.
								if (noteRecord is not null)
								{
									var tracker = GetNoteTracker(noteRecord.ExternalId, trackers);
									// A freshly inserted note marks all its initial columns as
									// changed.
									if (didAddNote)
										tracker.AddColumnNames("ExternalId", "RevisionToken", "CreatedDate", "CreatedBy", "ModifiedDate", "ModifiedBy", "Kind");

									await UpdateNoteAsync(connector, noteRecord, syncId.Kind, syncItem, tracker, true, cancellationToken).ConfigureAwait(false);
									// Anchor updates are deferred until after the commit.
									if (syncId.Kind == SyncItemKind.Block)
										noteIdsToUpdateAnchors.Add(noteRecord.NoteId);
								}
							}
							else if (docKind == SyncDocKind.Notebook)
							{
								// Same lookup as for notes: own row first, then any row of the
								// document that has a NotebookId.
								var notebookId = syncRecord?.NotebookId ?? connector.QueryFirstOrDefault<SyncItemRecord>($@"
									select { s_syncItemColumnsSql }
									from SyncItems s
									where SyncDocId = @SyncDocId and NotebookId is not null;",
									("SyncDocId", syncId.DocId))?.NotebookId;
								var notebookRecord = notebookId is null ? null : connector.QueryFirstOrDefault<NotebookRecord>($@"
									select { s_notebookColumnsSql }
									from Notebooks nb
									where NotebookId = @NotebookId;",
									("NotebookId", notebookId.Value));

								var didAddNote = false;
								if (!isDeleted)
								{
									// Only a NotebookHeading item with an external id can create
									// the notebook row.
									if (notebookRecord is null && syncId.Kind == SyncItemKind.NotebookHeading && syncItem.NotebookHeading.ExternalId is not null)
									{
										connector.Execute(@"
											insert into Notebooks (CreatedDate, ExternalId, CreatedBy, ImportId, RevisionToken, Role, IsSyncing)
											values (@CreatedDate, @ExternalId, @CreatedBy, @ImportId, @RevisionToken, @Role, 1);",
											("CreatedDate", syncItem.NotebookHeading.Created),
											("ExternalId", syncItem.NotebookHeading.ExternalId),
											("CreatedBy", syncItem.NotebookHeading.CreatedBy == m_userIdAsString ? null : syncItem.NotebookHeading.CreatedBy),
											("ImportId", syncItem.NotebookHeading.ImportId),
											("RevisionToken", NotesCoreUtility.CreateGuidString()),
											("Role", NotesCoreUtility.MapRole(syncItem.NotebookHeading.Role)));
										notebookRecord = connector.QueryFirst<NotebookRecord>($@"
											select { s_notebookColumnsSql }
											from Notebooks nb
											where NotebookId = last_insert_rowid();");
										// Registers the new notebook in SyncingNotebooks, matching
										// IsSyncing = 1.
										connector.Execute("insert into SyncingNotebooks (NotebookId) values (@NotebookId);", ("NotebookId", notebookRecord.NotebookId));
										didAddNote = true;
									}

									if (syncRecord is null)
									{
										connector.Execute($@"
											insert into SyncItems (Kind, SyncDocId)
											values (@Kind, @SyncDocId);",
											("Kind", syncId.Kind),
											("SyncDocId", syncId.DocId));

										syncRecord = connector.QueryFirst<SyncItemRecord>($@"
											select { s_syncItemColumnsSql }
											from SyncItems s
											where SyncItemId = last_insert_rowid();");
									}

									if (notebookRecord is null)
									{
										// this can occur if the notebook heading failed to download for some reason
										Log.Warn("Missing note record for sync ID {0}; setting state to download error.", syncId);
									}

									// Same state rules as the note branch: DownloadError, then
									// Normal or Conflict.
									connector.Execute($@"
										update SyncItems set
											NotebookId = @NotebookId,
											LastUploadId = null,
											RevisionNumber = @RevisionNumber,
											IsDeleted = @IsDeleted,
											Epoch = @Epoch,
											SyncState = @SyncState,
											ModifiedUtc = @ModifiedUtc,
											LastEditorId = @LastEditorId,
											ExtraJson = @ExtraJson
										where SyncItemId = @SyncItemId;",
										("NotebookId", notebookRecord?.NotebookId),
										("RevisionNumber", syncItem.Sync.RevisionNumber),
										("IsDeleted", isDeleted),
										("Epoch", syncItem.Sync.Epoch),
										("SyncState", notebookRecord is null ? SyncState.DownloadError : conflictUploadId is null ? SyncState.Normal : SyncState.Conflict),
										("ModifiedUtc", syncItem.Sync.Modified),
										("LastEditorId", syncItem.Sync.User == m_userIdAsString ? default(int?) : Invariant.InvariantConvert.ParseInt32(syncItem.Sync.User)),
										("ExtraJson", syncItem.Sync.Extra is null ? null : ServiceJsonUtility.ToJson(syncItem.Sync.Extra)),
										("SyncItemId", syncRecord.SyncItemId));
								}

								// notebookRecord can be null if the notebook heading was not downloaded
								if (notebookRecord is not null)
								{
									var tracker = GetNotebookTracker(notebookRecord.ExternalId, trackers);
									if (didAddNote)
										tracker.AddColumnNames("ExternalId", "RevisionToken", "CreatedDate", "CreatedBy", "ModifiedDate", "ModifiedBy");

									// A notebook document carries only its heading item; any other
									// kind throws and aborts the whole batch.
									if (syncId.Kind == SyncItemKind.NotebookHeading)
									{
										// Each field below is copied and its column name tracked
										// only when the value actually differs.
										if (notebookRecord.IsDeleted != isDeleted)
										{
											notebookRecord.IsDeleted = isDeleted;
											tracker.AddColumnName("IsDeleted");
										}

										if (notebookRecord.IsTrashed != syncItem.NotebookHeading.IsTrashed.GetValueOrDefault())
										{
											notebookRecord.IsTrashed = syncItem.NotebookHeading.IsTrashed.GetValueOrDefault();
											tracker.AddColumnName("IsTrashed");
										}

										if (notebookRecord.Title != syncItem.NotebookHeading.Title)
										{
											notebookRecord.Title = syncItem.NotebookHeading.Title;
											tracker.AddColumnName("Title");
										}

										// The server role is mapped first so it is compared in the
										// same form as the stored value.
										var role = NotesCoreUtility.MapRole(syncItem.NotebookHeading.Role);
										if (notebookRecord.Role != role)
										{
											notebookRecord.Role = role;
											tracker.AddColumnName("Role");
										}
									}
									else
									{
										// no other fields could be modified
										throw new InvalidOperationException("Unexpected sync item ID: " + syncItem.Id);
									}

									// update the modified date and user if the server copy was modified more recently
									if (string.CompareOrdinal(notebookRecord.ModifiedDate, syncItem.Sync.Modified) < 0)
									{
										// Compared as ordinal strings, so the server time wins
										// only when it sorts after the local one; a null local
										// date sorts first. ModifiedBy changes only in that case.
										notebookRecord.ModifiedDate = syncItem.Sync.Modified;
										tracker.AddColumnName("ModifiedDate");
										string? lastEditor = syncItem.Sync.User == m_userIdAsString ? null : syncItem.Sync.User;
										if (notebookRecord.ModifiedBy != lastEditor)
										{
											notebookRecord.ModifiedBy = lastEditor;
											tracker.AddColumnName("ModifiedBy");
										}
									}

									// Every column is written regardless, while the tracker lists
									// only the columns that changed.
									connector.Execute(@"
										update Notebooks set
											ModifiedDate = @ModifiedDate,
											ModifiedBy = @ModifiedBy,
											IsTrashed = @IsTrashed,
											IsDeleted = @IsDeleted,
											Title = @Title,
											Role = @Role
										where NotebookId = @NotebookId;",
										("ModifiedDate", notebookRecord.ModifiedDate),
										("ModifiedBy", notebookRecord.ModifiedBy),
										("IsTrashed", notebookRecord.IsTrashed),
										("IsDeleted", notebookRecord.IsDeleted),
										("Title", notebookRecord.Title),
										("NotebookId", notebookRecord.NotebookId),
										("Role", notebookRecord.Role));
								}
							}
							else
							{
								// Reached only for a document kind that is neither note nor
								// notebook.
								throw new InvalidOperationException("Invalid doc kind: " + docKind.ToString());
							}
						}
					}

					// Commit happens only after every item has been applied.
					connector.CommitTransaction();
				}
			}

			// Runs after the commit and outside the transaction, through a separate repository
			// call.
			if (noteIdsToUpdateAnchors.Count != 0)
			{
				await UpdateAnchorsAsync(new UpdateAnchorsRepositorySettings { NoteIds = noteIdsToUpdateAnchors }, cancellationToken).ConfigureAwait(false);
			}

			// Trackers are disposed last, after the commit and after the anchor update.
			foreach (var tracker in trackers)
				tracker.Dispose();
		}
	}
}
