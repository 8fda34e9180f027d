/*
 * Integrates notes documents with the sync engine by moving the note items of each document
 * between the local sqlite tables and the notes service. Before the engine integrates a submit
 * result or the latest server items, the pre hooks work out inside a committed transaction which
 * note item revisions are still needed. They then download those revisions in chunks outside the
 * transaction and pass each chunk to AddDownloadedNoteItemRevisions; the post hooks clear that
 * downloaded set unless the work was canceled. While modified documents are gathered, each one's
 * unsubmitted note items are uploaded in size- and count-limited batches, and each batch is marked
 * submitted in its own transaction. The rest maps local note enums and colors to and from the
 * service contract types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.Notes
{
    // Keeps all the sqlite and LorvinixDocsService interactions for sync together.
    public sealed partial class NotesManager
    {
        private sealed partial class OurSyncClientRepository : ManageableDocumentSyncClientRepository<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem>, Lorvinix.Sync.Client.ISyncSupportsExtendedMismatchReporting
        {
            #region Private Methods

            /// <summary>
            /// Works in two phases: a database phase that repairs local state from server errors
            /// and collects the conflicts needing note downloads, then a network phase that
            /// downloads those notes after the transaction has committed.
            /// </summary>
            protected override void PreIntegrateSubmitResult(Lorvinix.Sync.SyncSubmitResult<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem> result, Sytato.Utility.Threading.IWorkState state)
            {
                // Stays null when no conflict qualifies; in that case the list below is empty, so
                // GetServerNotesItems is never reached with null ids.
                Lorvinix.Sync.Server.SyncClientIds clientIds = null;
                // Filled inside the transaction and read after it, pairing each qualifying
                // conflict with the note item revisions it still needs from the server.
                List<KeyValuePair<Lorvinix.Sync.SyncConflict<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem>, HashSet<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionId>>> itemRevisionIdsBySyncConflict = new List<KeyValuePair<Lorvinix.Sync.SyncConflict<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem>, HashSet<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionId>>>();

                // Use a DB transaction to update the NotesDocuments.SyncState column and the
                // submitted items.
                using(OpenConnection())
                using(BeginTransaction())
                {
                    // Reset note items that the server doesn't have asking to be submitted.
                    foreach (var notesError in result.Errors.EmptyIfNull().Where(x => x.ErrorCode == "notesSubmitError" && x.Details != null))
                    {
                        // The error details name note item revisions the server reports as missing
                        // for the submitted document.
                        var errorDetails = Sytato.Utility.Json.JsonUtility.FromJToken<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesSubmitErrorDetails>(notesError.Details);
                        var anyItemsReset = false;
                        // A null list leaves the document untouched.
                        foreach (var id in Sytato.Utility.ListUtility.EmptyIfNull(errorDetails.MissingNotesItemRevisions))
                        {
                            // The affected-row count shows whether a local row matched; clearing
                            // IsSubmitted makes that revision eligible for upload again, since
                            // uploads only read rows with IsSubmitted = 0.
                            if (Connector.ExecuteNonQuery("update Notes set IsSubmitted = 0 where SyncId = @SyncId and Revision = @Revision",
                                "SyncId", id.Id,
                                "Revision", id.Revision) != 0)
                            {
                                anyItemsReset = true;
                            }
                        }

                        // The document is marked Stale only when at least one note row was
                        // actually reset, so an error listing unknown revisions changes nothing.
                        if (anyItemsReset)
                        {
                            // SubmittedItemId of the error is the document id, which is the key of
                            // NotesDocuments.
                            Connector.ExecuteNonQuery("update NotesDocuments set SyncState = @SyncState where DocumentId = @DocumentId",
                                "SyncState", Lorvinix.Sync.Client.SyncClientItemState.Stale,
                                "DocumentId", notesError.SubmittedItemId);
                        }
                    }

                    // Update the clients to the recommendations of the server.
                    var conflictedDocuments = new List<Lorvinix.Sync.SyncConflict<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem>>();
                    // Only ChooseOurs and ChooseTheirs recommendations are considered; every other
                    // resolution is left to the base class without downloading notes.
                    foreach (var conflict in result.Conflicts.EmptyIfNull())
                    {
                        if (conflict.Recommendation == Lorvinix.Sync.SyncConflictResolution.ChooseOurs ||
                            conflict.Recommendation == Lorvinix.Sync.SyncConflictResolution.ChooseTheirs)
                        {
                            // The recommended item is preferred, with the conflicting item as
                            // fallback; deleted or absent items have no notes to fetch.
                            var newItem = conflict.RecommendedItem ?? conflict.ConflictingItem;
                            if (newItem != null && !newItem.IsDeleted)
                            {
                                var currentItemState = GetItemState(conflict.SubmittedItemId);
                                // Only documents the client still has in the Uploading state are
                                // handled; a null state fails the comparison and is skipped.
                                if (currentItemState == Lorvinix.Sync.Client.SyncClientItemState.Uploading && currentItemState.HasValue)
                                {
                                    conflictedDocuments.Add(conflict);
                                }
                            }
                        }
                    }

                    if (conflictedDocuments.Count != 0)
                    {
                        // Client ids and the already-downloaded revision set are read once and
                        // shared by all conflicts in this result.
                        clientIds = GetSyncClientIds();
                        var downloadedItemRevisionIds = GetDownloadedNoteItemRevisionIds();
                        foreach (var document in conflictedDocuments)
                        {
                            // Same choice of server item as in the filter above, so the revisions
                            // computed match the item the base class will integrate.
                            var theirs = document.RecommendedItem ?? document.ConflictingItem;
                            // An empty set from DetermineNewItemRevisionIds means nothing needs
                            // downloading; the loop below skips such entries.
                            itemRevisionIdsBySyncConflict.Add(Sytato.Utility.DictionaryUtility.CreateKeyValuePair(document, DetermineNewItemRevisionIds(theirs, downloadedItemRevisionIds)));
                        }
                    }

                    // Committing before any download keeps the transaction from being held across
                    // network calls.
                    CommitTransaction();
                }

                foreach(var item in itemRevisionIdsBySyncConflict)
                {
                    if(item.Value.Count != 0)
                    {
                        // Cancellation stops before the next download; conflicts not yet processed
                        // keep their items.
                        if(state.Canceled)
                        {
                            return;
                        }

                        try
                        {
                            // Each downloaded chunk is handed to AddDownloadedNoteItemRevisions,
                            // which the post hook later clears.
                            GetServerNotesItems(clientIds, item.Value, state, AddDownloadedNoteItemRevisions);
                        }
                        catch(Lorvinix.Sync.Client.SyncClientException error)
                        {
                            NotesManager.Log.Error("Error downloading notes; generating submit error: " + error.Message);
                            // After a failed download both items are cleared, so this conflict
                            // carries no server item into the base integration, matching the
                            // submit error named in the log.
                            item.Key.RecommendedItem = null;
                            item.Key.ConflictingItem = null;
                        }
                    }
                }
            }

            /// <summary>
            /// Clears the downloaded revision set only when the work finished; after cancellation
            /// the set is left as it is.
            /// </summary>
            protected override void PostIntegrateSubmitResult(Sytato.Utility.Threading.IWorkState state)
            {
                // Note that the base class takes care of resetting the revision number on failure.
                if(!state.Canceled)
                {
                    ClearDownloadedNoteItemRevisions();
                }
            }

            /// <summary>
            /// Follows the same pattern as PreIntegrateSubmitResult for items fetched from the
            /// server: compute the needed revisions in a transaction, commit, then download outside
            /// it.
            /// </summary>
            protected override void PreIntegrateLatestItems(System.Collections.ObjectModel.ReadOnlyCollection<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem> items, Sytato.Utility.Threading.IWorkState state)
            {
                var nonDeletedItems = items.Where(x => !x.IsDeleted).ToReadOnlyCollection();
                // An empty list, or one holding only deleted items, opens no connection and
                // downloads nothing.
                if(nonDeletedItems.Count != 0)
                {
                    Lorvinix.Sync.Server.SyncClientIds clientIds;
                    var itemRevisionIdsByDocument = new List<KeyValuePair<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem, HashSet<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionId>>>();
                    using(OpenConnection())
                    using(BeginTransaction())
                    {
                        clientIds = GetSyncClientIds();
                        var downloadedItemRevisionIds = GetDownloadedNoteItemRevisionIds();
                        foreach(var item in nonDeletedItems)
                        {
                            // Returning here disposes the transaction without committing; nothing
                            // has been written, so no state is lost.
                            if(state.Canceled)
                            {
                                return;
                            }

                            itemRevisionIdsByDocument.Add(Sytato.Utility.DictionaryUtility.CreateKeyValuePair(item, DetermineNewItemRevisionIds(item, downloadedItemRevisionIds)));
                        }

                        CommitTransaction();
                    }

                    // Network phase, run after the transaction's connection has been disposed.
                    foreach(var item in itemRevisionIdsByDocument)
                    {
                        if(item.Value.Count != 0)
                        {
                            if(state.Canceled)
                            {
                                return;
                            }

                            try
                            {
                                GetServerNotesItems(clientIds, item.Value, state, AddDownloadedNoteItemRevisions);
                            }
                            catch(Lorvinix.Sync.Client.SyncClientException error)
                            {
                                NotesManager.Log.Error("Error downloading notes; generating download error: " + error.Message);
                                // Clearing the revision number on a download failure marks this
                                // document as not successfully downloaded, as the log's download
                                // error describes.
                                item.Key.RevisionNumber = null;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Mirrors PostIntegrateSubmitResult: the downloaded set is cleared only when the work
            /// was not canceled.
            /// </summary>
            protected override void PostIntegrateLatestItems(Sytato.Utility.Threading.IWorkState state)
            {
                if(!state.Canceled)
                {
                    ClearDownloadedNoteItemRevisions();
                }
            }

            /// <summary>
            /// Uploads happen as a side effect of the filter: each document's note items are sent,
            /// and only documents whose upload returned true go on to be submitted. For example,
            /// with three documents where the second has left the Uploading state, only the first
            /// and third are returned; UntilCanceled stops enumerating once the state is canceled.
            /// </summary>
            protected override IEnumerable<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem> PostGatherModifiedItems(Lorvinix.Sync.Client.SyncOptions options, System.Collections.ObjectModel.ReadOnlyCollection<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesDocumentSyncItem> items, Sytato.Utility.Threading.IWorkState state)
            {
                return items.UntilCanceled(state).Where(x => UploadNotesItemsRevisions(x.Id, state)).ToReadOnlyCollection();
            }

            protected override bool IsItemDeleted(string itemId)
            {
                // IsDeleted is stored as an integer, and only the value 1 counts as deleted.
                return Connector.ExecuteScalar<int>("select IsDeleted from NotesDocuments where DocumentId = @DocumentId", "DocumentId", itemId) == 1;
            }

            protected override void ReportChangingItems(System.Collections.ObjectModel.ReadOnlyCollection<string> modifiedItemIds)
            {
                foreach(var itemId in modifiedItemIds)
                {
                    // An integrating event is raised for each id before the engine changes it.
                    m_manager.RaiseSyncItemIntegrating(itemId);
                }
            }

            protected override void ReportChangedItems(System.Collections.ObjectModel.ReadOnlyCollection<string> modifiedItemIds)
            {
                // Tokens are reset before the change event is raised, so listeners reacting to it
                // see the reset tokens.
                m_manager.m_tokenSource.ResetTokens(modifiedItemIds);
                m_manager.RaiseDocumentsChanged(modifiedItemIds);
            }

            protected override void ReportNewRevisionNumbers(IEnumerable<Lorvinix.Sync.SyncItemIdAndRevisionNumber> newRevisionNumbers)
            {
                m_manager.m_tokenSource.UpdateTokens(newRevisionNumbers);
            }

            /// <summary>
            /// Marks every note unsubmitted so all items are uploaded again to the new server, then
            /// lets the base class reset document state, and finally resets the sync items that are
            /// patched.
            /// </summary>
            protected override void ResetAllItemsForNewServer()
            {
                Connector.ExecuteNonQuery("Update Notes set IsSubmitted = 0;");
                base.ResetAllItemsForNewServer();
                Lorvinix.Sync.Client.Sqlite.SqliteSyncClientRepositoryUtility.ResetSyncItemsToPatch(Connector);
            }

            protected override bool SupportsPatchingCore()
            {
                // Patching is always enabled for notes documents, which the reset above relies on.
                return true;
            }

            /// <summary>
            /// Downloads the requested revisions in chunks of at most 100 until all have arrived,
            /// passing each response to action. Because AllowPartial is set, the server may return
            /// fewer items than asked: with 250 ids, a first response of 60 leaves 190, and the
            /// next request again asks for 100 of those.
            /// </summary>
            private void GetServerNotesItems(Lorvinix.Sync.Server.SyncClientIds clientIds, System.Collections.Generic.IEnumerable<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionId> itemRevisionIds, Sytato.Utility.Threading.IWorkState state, Action<IEnumerable<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionData>, Sytato.Utility.Threading.IWorkState> action)
            {
                // Download in chunks since there may be a very large number of items.
                var remainingItemRevisionIds = new HashSet<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionId>(itemRevisionIds, Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionId.EquivalenceComparer);
                // Choosing 100 because it's probably a reasonable chunk size and it means there's a decent chance we'll be complete after a single download
                const int withinGetSize = 100;

                while(remainingItemRevisionIds.Count != 0)
                {
                    if(state.Canceled)
                    {
                        return;
                    }

                    // Taking from a HashSet yields no fixed order, so which ids go in each chunk
                    // is arbitrary.
                    var requestChunkIds = remainingItemRevisionIds.Take(withinGetSize).ToList();
                    try
                    {
                        Lorvinix.Documents.Contracts.NotesDocs.V1.NotesServiceClient.GetNotesItemsResponse result;
                        using(Sytato.Utility.Logging.LogUtility.TimedInfo(NotesManager.Log, "Downloading {0} of {1} remaining note items.", requestChunkIds.Count, remainingItemRevisionIds.Count))
                        {
                            result = m_notesServiceClient.GetNotesItems(new Lorvinix.Documents.Contracts.NotesDocs.V1.GetNotesItemsRequest(){ClientIds = clientIds, Items = requestChunkIds, AllowPartial = true}, state);
                        }

                        // A canceled request leaves the loop without calling action, so no partial
                        // response is stored.
                        if(state.Canceled)
                        {
                            break;
                        }

                        {
                            var items = result.OK.Items.EmptyIfNull().ToList();
                            // Without this throw an empty response would leave the remaining set
                            // unchanged and the loop would repeat forever.
                            if(items.Count == 0)
                            {
                                throw new Lorvinix.Sync.Client.SyncClientException("Failed to get notes items.");
                            }

                            // action runs before the ids are removed, so a cancellation raised
                            // during it leaves those ids counted as remaining.
                            action(items, state);
                            if(state.Canceled)
                            {
                                break;
                            }

                            // Removal uses the set's EquivalenceComparer; returned items that were
                            // not requested have no effect.
                            remainingItemRevisionIds.ExceptWith(items.Select(x => new Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionId(){Id = x.Id, Revision = x.Revision}));
                        }
                    }
                    catch(Sytato.Utility.Net.WebServiceException error)
                    {
                        // Web errors are wrapped as SyncClientException, the type both pre hooks
                        // catch to record the failure.
                        throw new Lorvinix.Sync.Client.SyncClientException("Failed to get notes items.", error);
                    }
                }
            }

            /// <summary>
            /// Returns false when the document is no longer Uploading or the work is canceled,
            /// which drops it from the submit; returns true after all unsubmitted note items have
            /// been uploaded, including when there were none.
            /// </summary>
            private bool UploadNotesItemsRevisions(string documentId, Sytato.Utility.Threading.IWorkState state)
            {
                Lorvinix.Sync.Server.SyncClientIds clientIds;
                System.Collections.ObjectModel.ReadOnlyCollection<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionData> items;
                long notesDocumentId;

                // Chunk the uploads based on size as well as count since this goes over the internet and we
                // want to avoid timeouts.
                using(OpenConnection())
                using(BeginTransaction())
                {
                    clientIds = GetSyncClientIds();
                    // A document with no NotesDocuments row gives id 0 instead of null.
                    notesDocumentId = NotesManager.NotesManagerSql.GetNotesDocumentIdFromDocumentId(Connector, documentId) ?? 0;

                    // Only upload while the document is still in the uploading state.
                    if (Connector.ExecuteScalar<Lorvinix.Sync.Client.SyncClientItemState>("select SyncState from NotesDocuments where Id = @Id", "Id", notesDocumentId) !=
                        Lorvinix.Sync.Client.SyncClientItemState.Uploading)
                    {
                        return false;
                    }
                    // Only rows with IsSubmitted = 0 are read, so items already sent in an
                    // earlier, interrupted pass are not uploaded again.
                    items = this.GetClientNotesItemRevisionDataForDocument(documentId, notesDocumentId, false);
                }

                if (items.Count != 0)
                {
                    int itemIndex = 0;
                    // A new batch starts once it would exceed 100 items or c_maxBytesPerSubmit
                    // bytes of serialized JSON per item.
                    var batchTracker = new Sytato.Utility.BatchTracker<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionData>
                    {
                        MaxCountPerBatch = 100,
                        MaxSizePerBatch = c_maxBytesPerSubmit,
                        ItemSizeGetter = x => Sytato.Utility.Json.JsonUtility.ToJsonByteCount(x),
                    };

                    foreach (var batch in items.EnumerateBatches(batchTracker.StartsNewBatch))
                    {
                        if (state.Canceled)
                        {
                            return false;
                        }

                        try
                        {
                            // For batches of 100 and 40 items, the log reports items 0-99 and then
                            // 100-139 of 140.
                            var batchStartIndex = itemIndex;
                            itemIndex += batch.Count;
                            using (Sytato.Utility.Logging.LogUtility.TimedInfo(NotesManager.Log, "Submitting items {0}-{1} of {2} note items for document {3}.", batchStartIndex, itemIndex - 1, items.Count, documentId))
                            {
                                m_notesServiceClient.CreateNotesItems(new Lorvinix.Documents.Contracts.NotesDocs.V1.CreateNotesItemsRequest(){ClientIds = clientIds, Items = batch}, state);
                            }
                        }
                        catch(Sytato.Utility.Net.WebServiceException error)
                        {
                            throw new Lorvinix.Sync.Client.SyncClientException("Failed to submit notes items.", error);
                        }

                        // Mark each batch as submitted in its own transaction so we don't hold the transaction
                        // lock for too long and another thread can modify the database.
                        if(state.Canceled)
                        {
                            // If canceled after an upload but before marking, those items keep
                            // IsSubmitted = 0 and are uploaded again on the next sync.
                            return false;
                        }

                        using(this.OpenConnection())
                        using(this.BeginTransaction())
                        {
                            foreach(var item in batch)
                            {
                                // Only the exact uploaded revision is marked, so a newer revision
                                // saved under the same SyncId stays unsubmitted.
                                Connector.ExecuteNonQuery("update Notes set IsSubmitted = 1 where SyncId = @SyncId and Revision = @Revision",
                                    "SyncId", item.Id,
                                    "Revision", item.Revision);
                            }

                            CommitTransaction();
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Reads a document's note rows as contract items, either all of them or only the
            /// unsubmitted ones.
            /// </summary>
            private System.Collections.ObjectModel.ReadOnlyCollection<Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionData> GetClientNotesItemRevisionDataForDocument(string documentId, long notesDocumentId, bool includeSubmittedNotes)
            {
                var queryText = @"select SyncId, Revision, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage, CompressedUserTitle, CompressedContent, IndicatorKind, Color, MarkupKind, MarkupStyleName, Created, Modified, ImportId, Level
					from Notes where NotesDocumentId = @NotesDocumentId";
                if(!includeSubmittedNotes)
                {
                    queryText += " and IsSubmitted = 0";
                }
                // Rows are returned in Rank order, with Created breaking ties.
                queryText += " order by Rank, Created";

                using(var reader = Connector.ExecuteReader(queryText, "NotesDocumentId", notesDocumentId))
                {
                    return reader.ReadToEnd(r =>
                    {
                        // Ordinals 0 to 18 follow the column order of the select list above, so
                        // changing the query means renumbering these reads.
                        var item = new Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemRevisionData()
                        {
                            Id = r.GetValue<System.Guid>(0),
                            Revision = r.GetValue<System.Guid>(1),
                            DocumentId = documentId,
                            Kind = ToItemKind((NoteKind)r.GetValue<int>(2)),
                            ResourceId = r.GetValue<string>(3),
                            TextRange = r.GetValue<string>(4),
                            DataTypeName = r.GetValue<string>(5),
                            DataTypeReference = r.GetValue<string>(6),
                            Headword = r.GetValue<string>(7),
                            HeadwordLanguage = r.GetValue<string>(8),
                            UserTitle = r.GetValue<byte[]>(9).Decompress(),
                            Content = r.GetValue<byte[]>(10).Decompress(),
                            IndicatorKind = ToItemIndicatorKind((NoteIndicatorKind)r.GetValue<int>(11)),
                            Color = ToItemColor(r.GetValue<int?>(12)),
                            MarkupKind = ToItemMarkupKind((NoteMarkupKind)r.GetValue<int>(13)),
                            MarkupStyleName = r.GetValue<string>(14),
                            CreatedDate = Sytato.Utility.DateTimeOffsetUtility.ParseIso8601(r.GetValue<string>(15)),
                            ModifiedDate = Sytato.Utility.DateTimeOffsetUtility.ParseIso8601(r.GetValue<string>(16)),
                            ImportId = r.GetValue<string>(17),
                            Level = r.GetValue<int>(18),
                        };
                        // Each item is validated as it is read, before it can be uploaded.
                        item.Validate();
                        return item;
                    });
                }
            }

            /// <summary>
            /// Pairs the server id with the local database id for the service requests.
            /// </summary>
            private Lorvinix.Sync.Server.SyncClientIds GetSyncClientIds()
            {
                return new Lorvinix.Sync.Server.SyncClientIds()
                {
                    ServerId = GetServerId(),
                    ClientId = GetDatabaseId(),
                };
            }

            /// <summary>
            /// Maps contract kinds to local kinds; any value not listed throws ArgumentException
            /// rather than storing an unknown kind.
            /// </summary>
            private static NoteKind ToNoteKind(Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemKind kind)
            {
                switch(kind)
                {
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemKind.TextRange:
                        return NoteKind.TextRange;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemKind.Headword:
                        return NoteKind.Headword;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemKind.Reference:
                        return NoteKind.Reference;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemKind.Unattached:
                        return NoteKind.Unattached;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemKind.None:
                        return NoteKind.None;
                    default:
                        throw new ArgumentException(Sytato.Utility.StringUtility.FormatInvariant("Unhandled kind: {0}", kind), "kind");
                }
            }

            /// <summary>
            /// Maps contract indicator kinds case by case; values not listed throw
            /// ArgumentException.
            /// </summary>
            private static NoteIndicatorKind ToNoteIndicatorKind(Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind kind)
            {
                switch(kind)
                {
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind.Box:
                        return NoteIndicatorKind.Box;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind.Circle:
                        return NoteIndicatorKind.Circle;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind.Exclamation:
                        return NoteIndicatorKind.Exclamation;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind.Hidden:
                        return NoteIndicatorKind.Hidden;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind.Question:
                        return NoteIndicatorKind.Question;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind.Star:
                        return NoteIndicatorKind.Star;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind.Triangle:
                        return NoteIndicatorKind.Triangle;
                    case Lorvinix.Documents.Contracts.NotesDocs.V1.NotesItemIndicatorKind.X:
                        return NoteIndicatorKind.X;
                    default:
                        throw new ArgumentException(Sytato.Utility.StringUtility.FormatInvariant("Unhandled kind: {0}", kind), "kind");
                }
            }

            /// <summary>
            /// Stores a color as its ARGB integer, keeping null as null, so the column can be
            /// nullable.
            /// </summary>
            private static int? ToNoteColor(Sytato.Utility.Color32? color)
            {
                if(color == null)
                {
                    return null;
                }
                return color.Value.ToArgb();
            }

            /// <summary>
            /// Inverse of ToNoteColor: a null column yields no color, and any other value is read
            /// back as ARGB.
            /// </summary>
            private static Sytato.Utility.Color32? ToItemColor(int? color)
            {
                if(color == null)
                {
                    return null;
                }
                return Sytato.Utility.Color32.FromArgb(color.Value);
            }

            #endregion Private Methods
        }
    }
}
