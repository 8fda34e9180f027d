/*
 * Keeps the interlinear manager's local database and the document manager in step, and rewrites
 * segment-level rows when segments are merged. A lock-free event accessor and a disposing flag
 * guard the shared state. Deletions started here are flagged so the resulting DocumentChanged
 * callback ignores them, while deletions made elsewhere mark the local Documents row deleted and
 * call RaiseSyncRequested. The static helpers share one pattern: read the matching rows into a
 * list, then update them, or delete them and reinsert them under a destination segment, so the
 * segments that receive rows are left Modified.
 */
#pragma warning disable 1591
namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using Sytato.DataTypes;
    using Sytato.DataTypes.Specific;
    using Sytato.DigitalLibrary.Documents;
    using Sytato.DigitalLibrary.Interlinear;
    using Sytato.DigitalLibrary.Resources;
    using Sytato.DigitalLibrary.RichText;
    using Sytato.Globalization;
    using Sytato.RichText;
    using Sytato.Utility;
    using Sytato.Utility.Data;
    using Sytato.Utility.Json;
    using Sytato.Utility.Logging;
    using Lorvinix.Documents.Contracts;
    using Lorvinix.InterlinearDocumentServices;
    using Lorvinix.InterlinearDocumentServices.Client;
    using Lorvinix.InterlinearDocumentServices.Client.Sync;
    using Newtonsoft.Json;

    #endregion
    
    public sealed partial class InterlinearManager : DocumentKindManager
    {
        /// <summary>
        /// Custom add and remove need no lock. Each reads oz, builds a new combined or reduced
        /// delegate, and swaps it in with Interlocked.CompareExchange only if oz still holds the
        /// delegate that was read. If another thread changed it in between, the loop retries with
        /// the newer value.
        /// </summary>
        private event EventHandler SyncRequested
        {
            add
            {
                EventHandler current = oz;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler combined = (EventHandler) Delegate.Combine(original, value);
                    // CompareExchange returns what oz held before the call, which equals original
                    // only when the swap happened.
                    current = Interlocked.CompareExchange(ref oz, combined, original);
                }
                while (!ReferenceEquals(current, original));
            }
            remove
            {
                EventHandler current = oz;
                EventHandler original;
                do
                {
                    original = current;
                    EventHandler removed = (EventHandler) Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref oz, removed, original);
                }
                while (!ReferenceEquals(current, original));
            }
        }
        
        private static readonly LemmaDataType s_lemmaDataType = CommonDataTypes.Lemma;
        private static readonly RichTextInterlinearNoteFilter s_noteFilter = new RichTextInterlinearNoteFilter();
        /// <summary>
        /// Used by MergeNoteValues to produce the serialized markup of an empty section and of an
        /// end element, which it strips from note values.
        /// </summary>
        private static readonly RichTextSerializer s_richTextSerializer = DigitalLibraryRichText.Serializer;
        private static readonly StringFolder s_indexFolder = StringFolder.Index;
        
        private long GetDocumentId(string externalId)
        {
            using (ReaderWriterLockSlimUtility.AcquireReadLock(m_documentIdsLock))
            {
                return m_documentIds[externalId];
            }
        }

        /// <summary>
        /// Runs the callback with m_documentManager only while the manager has not started
        /// disposing. The unlocked check is just a fast exit. The second check, under
        /// m_isDocumentManagerDisposingLock, is the one that matters, because
        /// DocumentManager_Disposing sets the flag and nulls the field under the same lock. So the
        /// callback never receives a null manager, and disposal waits until the callback returns.
        /// </summary>
        private void InvokeIfDocumentManagerIsNotDisposing(Action<DocumentManager> fnToInvoke)
        {
            if (m_isDocumentManagerDisposing)
            {
                return;
            }
            lock (m_isDocumentManagerDisposingLock)
            {
                if (m_isDocumentManagerDisposing)
                {
                    return;
                }
                fnToInvoke(m_documentManager);
            }
        }
        
        /// <summary>
        /// Once the document manager starts disposing, this sets the flag, which turns
        /// InvokeIfDocumentManagerIsNotDisposing into a no-op, and unsubscribes itself.
        /// </summary>
        private void DocumentManager_Disposing(object sender, EventArgs e)
        {
            lock (m_isDocumentManagerDisposingLock)
            {
                m_isDocumentManagerDisposing = true;
                m_documentManager.Disposing -= this.DocumentManager_Disposing;
                m_documentManager = null;
            }
        }
        
        /// <summary>
        /// Deletes the document-manager copy of an interlinear document. It does nothing when
        /// CreateExternalDocumentId gives null or when the manager no longer knows the document.
        /// </summary>
        private void DeleteDocumentInDocumentManager(string externalId)
        {
            string documentId = CreateExternalDocumentId(externalId);
            if (documentId == null)
            {
                return;
            }
            InvokeIfDocumentManagerIsNotDisposing(documentManager =>
            {
                var documentInfo = documentManager.GetDocumentInfo(documentId);
                if (documentInfo == null)
                {
                    return;
                }
                // The flag is set around the delete so that DocumentManager_DocumentChanged,
                // raised by this delete, returns early instead of marking the local row deleted
                // and requesting another sync.
                using (m_isDeletingDocumentInDocumentManager.SetValue(true))
                {
                    m_documentManager.DeleteDocument(documentInfo);
                }
            });
        }

        /// <summary>
        /// Reacts only to deletions of interlinear documents not made by
        /// DeleteDocumentInDocumentManager. It marks the matching Documents row deleted and
        /// Modified with the current ISO 8601 time in one transaction, then calls
        /// RaiseSyncRequested.
        /// </summary>
        private void DocumentManager_DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            if (m_isDeletingDocumentInDocumentManager.Value)
            {
                return;
            }
            if (e.DocumentInfo.Kind != InterlinearDocument.DocumentKind)
            {
                return;
            }
            if (e.Operation != DocumentChangedOperation.Deleted)
            {
                return;
            }
            using (var conn = m_database.CreateConnector())
            {
                using (conn.OpenConnection())
                {
                    using (conn.BeginTransaction())
                    {
                        // The document manager's id is converted to a GUID and rendered lowercase
                        // without dashes to match the local document id.
                        string documentId = DocumentSyncUtility.ConvertDocumentIdToGuid(e.DocumentInfo.DocumentId).ToLowerNoDashString();
                        DatabaseActions.SetDocumentIsDeleted(conn, documentId, SyncItemState.Modified, DateTimeOffset.Now.ToIso8601());
                        conn.CommitTransaction();
                    }
                }
            }
            RaiseSyncRequested();
        }

        private static long AddSegment(IConnector conn, long documentId, string wordNumber)
        {
            return DatabaseActions.InsertSegment(conn, documentId, wordNumber, SyncItemState.Modified, DateTimeOffset.Now.ToIso8601());
        }

        private static void SetSegmentSyncStateToModified(IConnector conn, long segmentId)
        {
            DatabaseActions.UpdateSegmentAndClearLastUploadId(conn, segmentId, SyncItemState.Modified, DateTimeOffset.Now.ToIso8601());
        }

        /// <summary>
        /// Finds or creates the segment keyed by document id and the word number's saved string,
        /// and returns its id. Either way the segment ends in the Modified state, so rows attached
        /// to it are treated as a change.
        /// </summary>
        private static long GetSegmentIdAndSetSegmentSyncStateToModifiedOrAddSegment(IConnector conn, long documentId, WordNumberReference wordNumber)
        {
            string wordNumberString = wordNumber.SaveToString();
            long? segmentId = DatabaseActions.GetSegmentId(conn, documentId, wordNumberString);
            if (segmentId.HasValue)
            {
                SetSegmentSyncStateToModified(conn, segmentId.Value);
            }
            else
            {
                segmentId = AddSegment(conn, documentId, wordNumberString);
            }
            return segmentId.Value;
        }

        private sealed class SegmentIdAndWordNumber
        {
            private readonly long m_segmentId;
            private readonly WordNumberReference m_wordNumber;

            public SegmentIdAndWordNumber(long segmentId, WordNumberReference wordNumber)
            {
                m_segmentId = segmentId;
                m_wordNumber = wordNumber;
            }

            public long SegmentId
            {
                get { return m_segmentId; }
            }

            public WordNumberReference WordNumber
            {
                get { return m_wordNumber; }
            }
        }

        /// <summary>
        /// Repoints every MergedSegmentData row on the line whose StartSegmentWordNumber is one of
        /// the old values to the new start word number, and marks each affected segment Modified.
        /// </summary>
        private static void ChangeStartSegmentWordNumberForExistingMergedSegmentDatas(IConnector conn, int lineId, WordNumberReference newStartSegmentWordNumber, IEnumerable<WordNumberReference> oldStartSegmentWordNumbers)
        {
            // -- Get the MergedSegmentData records that need updating.
            string inClause;
            object[] inClauseParameters;
            // Builds the IN-list placeholders and matching name/value parameter pairs from the
            // word numbers' saved strings. They follow the LineId pair, so the flat array keeps
            // its name, value order.
            InterlinearDatabaseUtility.GetValueInClauseAndParameters(oldStartSegmentWordNumbers, "StartSegmentWordNumber", x => x.SaveToString(), out inClause, out inClauseParameters);
            var queryParameters = new object[] { "LineId", lineId }.Concat(inClauseParameters).ToArray();
            IDataReader reader = conn.ExecuteReader(
                StringUtility.FormatInvariant(@"
				select Id, SegmentId
				from MergedSegmentData
				where LineId = @LineId and StartSegmentWordNumber in ({0})
				", inClause),
                queryParameters);
            // All rows are read into a list and the reader is disposed before any update runs, so
            // no reader is open on the connection during the writes.
            var mergedSegmentDatas = reader.DisposeAfter(o => o.ReadToEnd(record => new { Id = record.GetInt64(0), SegmentId = record.GetInt64(1) }));

            // -- Update those records.
            string newStartSegmentWordNumberString = newStartSegmentWordNumber.SaveToString();
            foreach (var mergedSegmentData in mergedSegmentDatas)
            {
                DatabaseActions.UpdateMergedSegmentData(conn, mergedSegmentData.Id, newStartSegmentWordNumberString);
                SetSegmentSyncStateToModified(conn, mergedSegmentData.SegmentId);
            }
        }

        /// <summary>
        /// Moves every SegmentData row on the line from the source segments to the destination
        /// segment. It deletes each row and inserts a copy with the same Value and FoldedValue
        /// under the destination id, in SegmentId then Id order.
        /// </summary>
        private static void MoveExistingSegmentDatas(IConnector conn, long documentId, int lineId, WordNumberReference destinationSegmentWordNumber, IEnumerable<long> sourceSegmentIds)
        {
            // -- Get the existing SegmentData records from the old segment records.
            string sourceSegmentIdsString = StringUtility.Join(sourceSegmentIds.Select(x => x.ToString(CultureInfo.InvariantCulture)), ",");
            IDataReader reader = conn.ExecuteReader(
                StringUtility.FormatInvariant(@"
				select Id, Value, FoldedValue
				from SegmentData
				where SegmentId in ({0}) and LineId = @LineId
				order by SegmentId, Id;
				", sourceSegmentIdsString),
                "LineId", lineId);
            var segmentDatas = reader.DisposeAfter(receiver => receiver.ReadToEnd(record =>
                                                                          {
                                                                              long segmentDataId = record.GetInt64(0);
                                                                              string value = record.GetString(1);
                                                                              string foldedValue = record.GetValue<string>(2);
                                                                              return new { Id = segmentDataId, Value = value, FoldedValue = foldedValue };
                                                                          }));
            // With nothing to move, the method returns before the destination segment is looked
            // up, so no segment is created or marked Modified.
            if (segmentDatas.Count == 0)
            {
                return;
            }

            // -- Move those SegmentData records to the new segment record.
            long destinationSegmentId = GetSegmentIdAndSetSegmentSyncStateToModifiedOrAddSegment(conn, documentId, destinationSegmentWordNumber);
            foreach (var segmentData in segmentDatas)
            {
                DatabaseActions.DeleteSegmentData(conn, segmentData.Id);
                DatabaseActions.InsertSegmentData(conn, destinationSegmentId, lineId, segmentData.Value, segmentData.FoldedValue);
            }
        }

        /// <summary>
        /// Does the same move as MoveExistingSegmentDatas but for Notes, except that the note
        /// values are merged into the destination's single note instead of being copied row by row.
        /// </summary>
        private static void MoveExistingNotes(IConnector conn, long documentId, int lineId, WordNumberReference destinationSegmentWordNumber, IEnumerable<long> sourceSegmentIds)
        {
            // -- Get the existing Note records from the old segment records.
            string sourceSegmentIdsString = StringUtility.Join(sourceSegmentIds.Select(x => x.ToString(CultureInfo.InvariantCulture)), ",");
            IDataReader reader = conn.ExecuteReader(
                StringUtility.FormatInvariant(@"
				select Id, Value
				from Notes
				where SegmentId in ({0}) and LineId = @LineId;
				", sourceSegmentIdsString),
                "LineId", lineId);
            var notes = reader.DisposeAfter(receiver => receiver.ReadToEnd(record =>
                                                           {
                                                               long noteId = record.GetInt64(0);
                                                               string value = record.GetString(1);
                                                               return new { Id = noteId, Value = value };
                                                           }));
            if (notes.Count == 0)
            {
                return;
            }

            // The source notes are deleted before MergeNotes runs. If the destination is also one
            // of the sources, its old note is therefore already in the list and is not read back
            // and merged a second time.
            foreach (var note in notes)
            {
                DatabaseActions.DeleteNote(conn, note.Id);
            }

            // -- Merge the existing Note records with the destination segment.
            long segmentId = GetSegmentIdAndSetSegmentSyncStateToModifiedOrAddSegment(conn, documentId, destinationSegmentWordNumber);
            MergeNotes(conn, segmentId, lineId, notes.Select(x => x.Value).ToReadOnlyCollection());
        }

        /// <summary>
        /// Combines the given note values into the one note for this segment and line. Only the
        /// first matching row is read. If it exists, its value is placed first and that row is
        /// updated; otherwise a new note is inserted.
        /// </summary>
        private static void MergeNotes(IConnector conn, long segmentId, int lineId, ReadOnlyCollection<string> noteValues)
        {
            // -- Get the existing Note record, if any.
            IDataReader reader = conn.ExecuteReader(@"
				select Id, Value
				from Notes
				where SegmentId = @SegmentId and LineId = @LineId
				limit 1;
				", "SegmentId", segmentId, "LineId", lineId);
            var note = reader.DisposeAfter(o =>
                                           {
                                               if (o.Read())
                                               {
                                                   long id = o.GetInt64(0);
                                                   string value = o.GetString(1);
                                                   return new { Id = id, Value = value };
                                               }
                                               return null;
                                           });

            // -- Merge the Note records.
            if (note != null)
            {
                var newNoteValues = MergeNoteValues(noteValues.Prepend(note.Value).ToReadOnlyCollection());
                DatabaseActions.UpdateNote(conn, note.Id, newNoteValues);
            }
            else
            {
                string mergedNoteValue = MergeNoteValues(noteValues);
                DatabaseActions.InsertNote(conn, segmentId, lineId, mergedNoteValue);
            }
        }

        /// <summary>
        /// Concatenates note bodies into one value, and returns a single value untouched. Otherwise
        /// each value is unwrapped. A value wrapped in &lt;s&gt;…&lt;/s&gt; loses those tags:
        /// &lt;s&gt;abc&lt;/s&gt;, of length 10, becomes Substring(3, 3), which is abc. A value
        /// wrapped in the serializer's empty-section and end-element markup loses both. Any other
        /// value has &lt;s /&gt; and the am_display_end anchor removed. The results are joined with
        /// no separator.
        /// </summary>
        private static string MergeNoteValues(ReadOnlyCollection<string> noteValues)
        {
            if (noteValues.Count == 1)
            {
                return noteValues[0];
            }
            string richTextSectionXml = s_richTextSerializer.WriteRichTextToXml(new[] { new RichTextSection() });
            string richTextEndXml = s_richTextSerializer.WriteRichTextToXml(new[] { new RichTextEndElement() });
            return noteValues.Select(
                x =>
                x.StartsWith("<s>", StringComparison.Ordinal) && x.EndsWith("</s>", StringComparison.Ordinal)
                    ? x.Substring(3, x.Length - 7)
                    : x.StartsWith(richTextSectionXml, StringComparison.Ordinal) && x.EndsWith(richTextEndXml, StringComparison.Ordinal)
                          ? x.Substring(richTextSectionXml.Length, x.Length - richTextSectionXml.Length - richTextEndXml.Length)
                          : x.Replace("<s />", "").Replace(@"<a id=""am_display_end"" />", "")
                ).Join("");
        }
    }
}
