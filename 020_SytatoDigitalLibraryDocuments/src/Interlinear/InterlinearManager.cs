/*
 * Implements the read and write operations of an interlinear document store kept in an SQLite
 * database, covering segment values, merged segments, notes and document-level fields. Methods
 * that take an external id first turn it into a database document id with GetDocumentId. Every
 * method then opens its own connector and connection. Write methods make their changes inside a
 * transaction and call CommitTransaction only on the path that really changes something. Most
 * writes then mark the touched segment or document SyncState as Modified and call
 * RaiseSyncRequested, so a sync pass can pick the edit up. Query methods that take an IWorkState
 * return an empty collection when the work was canceled.
 */
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Lorvinix.InterlinearDocumentServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
    public sealed partial class InterlinearManager : DocumentKindManager
    {
        /// <summary>
        /// Finds every word number whose value on line lineId matches a value of the given word
        /// number, and returns them without duplicates. With no foldings the match is exact. With
        /// foldings, candidates are first narrowed by stored folded value and then checked with
        /// LuceneUtility.DoesTermMatch. The source word's own values match themselves, so the input
        /// word number is normally part of the result.
        /// </summary>
        internal ReadOnlyCollection<WordNumberReference> GetWordNumbersWithMatchingValues(
            string externalId,
            WordNumberReference wordNumber,
            int lineId,
            CaseSensitivity caseSensitivity,
            ReadOnlyCollection<StringFolding> stringFoldings,
            IWorkState state)
        {
            long documentId = GetDocumentId(externalId);

            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            {
                var wordNumbers = new List<WordNumberReference>();

                // A null or empty folding list selects the exact-text branch, which never reads
                // FoldedValue.
                if (EnumerableUtility.IsNullOrEmpty(stringFoldings))
                {
                    using (var reader = connector.ExecuteReader(
                        "select sd.Value from SegmentData sd join Segments s on sd.SegmentId = s.Id where s.DocumentId = @DocumentId and s.WordNumber = @WordNumber and sd.LineId = @LineId;",
                        "DocumentId",
                            documentId,
                            "WordNumber",
                            wordNumber.SaveToString(),
                            "LineId",
                            lineId))
                    {
                        // All values of the source segment are read before the per-value queries
                        // below run on the same connector. A segment can hold several values on
                        // one line, and each one adds its own matches.
                        var values = reader.DisposeAfter(
                            r => r.ReadToEnd(record => record.GetString(0)));

                        foreach (var value in values)
                        {
                            // This lookup filters only on Value and LineId, not on DocumentId, so
                            // any segment row with that exact value on the line is added.
                            wordNumbers.AddRange(
                                connector.ExecuteReader(
                                    "select s.WordNumber from SegmentData sd join Segments s on sd.SegmentId = s.Id where sd.Value = @Value and sd.LineId = @LineId;",
                                    "Value",
                                        value,
                                    "LineId",
                                        lineId)
                                .DisposeAfter(
                                    r => r.ReadToEnd(record => InterlinearDatabaseUtility.LoadWordNumberReference(record.GetString(0)))));
                        }
                    }
                }
                else
                {
                    using (var reader = connector.ExecuteReader(
                        "select sd.Value, sd.FoldedValue from SegmentData sd join Segments s on sd.SegmentId = s.Id where s.DocumentId = @DocumentId and s.WordNumber = @WordNumber and sd.LineId = @LineId;",
                        "DocumentId",
                            documentId,
                            "WordNumber",
                            wordNumber.SaveToString(),
                            "LineId",
                            lineId))
                    {
                        // FoldedValue is read with GetValue<string> rather than GetString, unlike
                        // the Value column.
                        var keys = reader.DisposeAfter(
                            r => r.ReadToEnd(
                                record => new
                                {
                                    Value = record.GetString(0),
                                    FoldedValue = record.GetValue<string>(1)
                                }));

                        // One cache serves every key in this call, so a candidate string found
                        // under several keys goes through GetAndFold each time but can reuse
                        // cached work.
                        var foldedStringCache = new FoldedStringCache(caseSensitivity, stringFoldings);

                        foreach (var key in keys)
                        {
                            // Equality on the stored FoldedValue only narrows the candidates. The
                            // final decision is made by DoesTermMatch below, which compares the
                            // key's raw and folded values with each candidate re-folded under the
                            // caller's case sensitivity and foldings.
                            using (var or = connector.ExecuteReader(
                                "select sd.Value, s.WordNumber from SegmentData sd join Segments s on sd.SegmentId = s.Id where sd.FoldedValue = @FoldedValue and sd.LineId = @LineId;",
                                "FoldedValue",
                                    key.FoldedValue,
                                "LineId",
                                    lineId))
                            {
                                var wordNumberStrings = or.DisposeAfter(
                                    r => r.ReadToEnd(
                                        record => new
                                        {
                                            FoldedValue = foldedStringCache.GetAndFold(record.GetString(0)),
                                            WordNumber = record.GetString(1)
                                        }));

                                wordNumbers.AddRange(
                                    wordNumberStrings
                                    .Where(x => LuceneUtility.DoesTermMatch(key.Value, key.FoldedValue, x.FoldedValue))
                                    .Select(x => InterlinearDatabaseUtility.LoadWordNumberReference(x.WordNumber)));
                            }
                        }
                    }
                }

                // Cancellation is checked only once, after all queries have run. A canceled call
                // still does the full work but returns an empty collection. Distinct removes a
                // word number that was reached through more than one value or key.
                return state.Canceled
                    ? ListUtility.CreateReadOnlyCollection<WordNumberReference>()
                    : wordNumbers.Distinct().ToReadOnlyCollection();
            }
        }

        /// <summary>
        /// Returns the input word numbers that have neither a SegmentData row nor a
        /// MergedSegmentData row on lineId in this document. Example: for inputs a, b and c, where
        /// a has a value on the line and c belongs to a merge on that line, the query returns a and
        /// c and the result is b. A word number with no Segments row at all also counts as without
        /// values.
        /// </summary>
        internal ReadOnlyCollection<WordNumberReference> GetWordNumbersWithoutValues(
            string externalId,
            ReadOnlyCollection<WordNumberReference> wordNumbers,
            int lineId)
        {
            long documentId = GetDocumentId(externalId);

            string wordNumberInClause;
            object[] parameters;
            // Builds the placeholder list for the in-clause and a flat array of alternating
            // parameter names and values, which the DocumentId and LineId pairs are appended to
            // below.
            InterlinearDatabaseUtility.GetValueInClauseAndParameters(
                wordNumbers,
                "WordNumber",
                w => w.SaveToString(),
                out wordNumberInClause,
                out parameters);

            // The left outer joins keep a segment when either table has a row on the line, because
            // the where clause accepts a LineId match from either side.
            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var reader = connector.ExecuteReader(
                @"
                select distinct WordNumber
                from Segments s
                left outer join SegmentData sd on s.Id = sd.SegmentId
                left outer join MergedSegmentData msd on s.Id = msd.SegmentId
                where s.DocumentId = @DocumentId and s.WordNumber in ({0}) and (sd.LineId = @LineId or msd.LineId = @LineId);
                ".FormatInvariant(wordNumberInClause),
                parameters
                    .Concat(
                        new object[]
                        {
                            "DocumentId",
                                documentId,
                            "LineId",
                                lineId
                        })
                    .ToArray()))
            {
                var validWordNumbers = reader.DisposeAfter(
                    r => r.ReadToEnd(
                        record => InterlinearDatabaseUtility.LoadWordNumberReference(record.GetString(0))));

                // Except is set-based, so the result also loses any duplicate word numbers that
                // were in the input.
                return wordNumbers
                    .Except(validWordNumbers)
                    .ToReadOnlyCollection();
            }
        }

        /// <summary>
        /// Counts how often each distinct value occurs on lineId across the given word numbers. The
        /// word numbers are queried in batches, and the per-batch counts are added up into one
        /// dictionary.
        /// </summary>
        internal ReadOnlyCollection<InterlinearCountedValue> GetCountedValues(
            string externalId,
            ReadOnlyCollection<WordNumberReference> wordNumbers,
            int lineId,
            IWorkState state)
        {
            long documentId = GetDocumentId(externalId);

            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            {
                // Ordinal comparison keeps values that differ only in case or culture-equivalent
                // characters as separate entries.
                var results = new Dictionary<string, int>(StringComparer.Ordinal);
                // Parameters are stored as name and value pairs, so this list holds two parameters
                // in four items.
                var extraParameters = new List<object>()
                {
                    "DocumentId",
                        documentId,
                    "LineId",
                        lineId
                };
                // Each batch leaves room for the two extra parameters. Example: if
                // DefaultMaxParameters were 100, each batch would hold 98 word numbers, keeping
                // the query at 100 parameters.
                var actualExtraParameters = extraParameters.Count / 2;
                foreach (var wordNumberBatch in wordNumbers.EnumerateBatches(SQLiteUtility.DefaultMaxParameters - actualExtraParameters))
                {
                    string wordNumberInClause;
                    object[] parameters;
                    InterlinearDatabaseUtility.GetValueInClauseAndParameters(
                        wordNumberBatch,
                        "WordNumber",
                        w => w.SaveToString(),
                        out wordNumberInClause,
                        out parameters);

                    using (var reader = connector.ExecuteReader(
                        @"
						select Value, Count(Value)
						from SegmentData sd join Segments s on sd.SegmentId = s.Id
						where s.DocumentId = @DocumentId and s.WordNumber in ({0}) and sd.LineId = @LineId
						group by Value;".FormatInvariant(wordNumberInClause),
                        parameters
                            .Concat(extraParameters)
                            .ToArray()))
                    {
                        // Cancellation stops reading rows of the current batch. Later batches are
                        // still queried, but their rows are skipped once Canceled is set, and the
                        // final check returns an empty collection.
                        while (reader.Read() && !state.Canceled)
                        {
                            var value = reader.GetString(0);
                            // SQLite returns Count as a 64-bit integer, which is narrowed to int
                            // here.
                            var count = (int)reader.GetValue<long>(1);
                            // The same value can appear in several batches, so counts are added up
                            // rather than overwritten. Example: "the" counted 3 in batch one and 2
                            // in batch two ends at 5.
                            if (results.ContainsKey(value))
                            {
                                results[value] = results[value] + count;
                            }
                            else
                            {
                                results[value] = count;
                            }
                        }
                    }
                }

                return state.Canceled
                    ? ListUtility.CreateReadOnlyCollection<InterlinearCountedValue>()
                    : results.Select(x => new InterlinearCountedValue(x.Key, x.Value)).ToReadOnlyCollection();
            }
        }

        /// <summary>
        /// Writes a new title only when it differs from the stored one, with an ordinal string
        /// comparison. RaiseSyncRequested runs even when nothing was written.
        /// </summary>
        internal void SetTitle(string externalId, string title)
        {
            long documentId = GetDocumentId(externalId);

            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                var originalTitle = connector.ExecuteScalar<string>(
                    "select Title from Documents where Id = @Id limit 1;",
                    "Id",
                        documentId);

                // An unchanged title leaves the transaction uncommitted and keeps SyncState and
                // ModifiedDate as they were.
                if (title != originalTitle)
                {
                    connector.ExecuteNonQuery(
                        @"
						update Documents
						set SyncState = @SyncState, ModifiedDate = @ModifiedDate, Title = @Title
						where Id = @Id;",
                        "SyncState",
                            SyncItemState.Modified,
                        "ModifiedDate",
                            DateTimeOffset.Now.ToIso8601(),
                        "Title",
                            title,
                        "Id",
                            documentId);
                    connector.CommitTransaction();
                }
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// Updates only the document's ResourceId. Unlike most other writers here, it neither marks
        /// the document Modified nor raises a sync request.
        /// </summary>
        internal void SetResource(string externalId, InterlinearDatabaseResource resource)
        {
            long documentId = GetDocumentId(externalId);

            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                connector.ExecuteNonQuery(
                    @"update Documents set ResourceId = @ResourceId where Id = @Id;",
                    "ResourceId",
                        resource.ResourceId,
                    "Id",
                        documentId);
                connector.CommitTransaction();
            }
        }

        /// <summary>
        /// Stores the references as one string, each saved with SaveToString and joined by
        /// semicolons. Like SetResource, it leaves SyncState untouched and raises no sync request.
        /// </summary>
        internal void SetReferenceRanges(string externalId, ReadOnlyCollection<DataTypeReference> references)
        {
            long documentId = GetDocumentId(externalId);

            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                connector.ExecuteNonQuery(
                    @"update Documents set ReferenceRanges = @ReferenceRanges where Id = @Id;",
                    "ReferenceRanges",
                        StringUtility.Join(references.Select(x => x.SaveToString()), ";"),
                    "Id",
                        documentId);
                connector.CommitTransaction();
            }
        }

        /// <summary>
        /// Sets IsStarted to 1, marks the document Modified with a fresh ModifiedDate, and raises a
        /// sync request after the commit.
        /// </summary>
        internal void SetIsStarted(string externalId)
        {
            long documentId = GetDocumentId(externalId);

            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                connector.ExecuteNonQuery(
                    @"
					update Documents
					set SyncState = @SyncState, ModifiedDate = @ModifiedDate, IsStarted = 1
					where Id = @Id;
					",
                    "SyncState",
                        SyncItemState.Modified,
                    "ModifiedDate",
                        DateTimeOffset.Now.ToIso8601(),
                    "Id",
                        documentId);
                connector.CommitTransaction();
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// Adds one value for a word on a line and returns the new SegmentData id, which
        /// EditSegmentData and DeleteSegmentData take later.
        /// </summary>
        internal long CreateSegmentData(
            string externalId,
            WordNumberReference wordNumber,
            int lineId,
            string value,
            string foldedValue)
        {
            long documentId = GetDocumentId(externalId);

            long segmentDataId;
            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                // Reuses the word's segment and marks it Modified, or creates the segment if it
                // does not exist yet, so the new data always has a parent segment in the same
                // transaction.
                var segmentId = GetSegmentIdAndSetSegmentSyncStateToModifiedOrAddSegment(connector, documentId, wordNumber);

                segmentDataId = DatabaseActions.InsertSegmentData(connector, segmentId, lineId, value, foldedValue);

                connector.CommitTransaction();
            }

            RaiseSyncRequested();

            return segmentDataId;
        }

        /// <summary>
        /// Resolves the owning segment first. An unknown id leaves the database unchanged and skips
        /// the commit, although RaiseSyncRequested still runs.
        /// </summary>
        internal void DeleteSegmentData(long segmentDataId)
        {
            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                var segmentId = DatabaseActions.GetSegmentIdForSegmentData(connector, segmentDataId);
                if (segmentId != null)
                {
                    DatabaseActions.DeleteSegmentData(connector, segmentDataId);

                    // The parent segment is marked Modified because the deleted row has no
                    // SyncState of its own to carry the change.
                    SetSegmentSyncStateToModified(connector, segmentId.Value);

                    connector.CommitTransaction();
                }
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// Follows the same lookup, change, mark-parent-Modified and commit sequence as
        /// DeleteSegmentData, and also does nothing to the database for an unknown id.
        /// </summary>
        internal void EditSegmentData(long segmentDataId, string value, string foldedValue)
        {
            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                var segmentId = DatabaseActions.GetSegmentIdForSegmentData(connector, segmentDataId);
                if (segmentId != null)
                {
                    DatabaseActions.UpdateSegmentData(connector, segmentDataId, value, foldedValue);

                    SetSegmentSyncStateToModified(connector, segmentId.Value);

                    connector.CommitTransaction();
                }
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// Merges the given word numbers on lineId under startSegmentWordNumber. The order of steps
        /// is fixed. First, existing merges involving these word numbers are re-pointed at the new
        /// start. Next, a segment is ensured for each word, and one MergedSegmentData row is
        /// inserted per segment. Finally, MoveExistingSegmentDatas and MoveExistingNotes run over
        /// the sorted segment ids. Everything happens in one transaction.
        /// </summary>
        internal void CreateMergedSegmentDatas(
            string externalId,
            int lineId,
            WordNumberReference startSegmentWordNumber,
            ReadOnlyCollection<WordNumberReference> wordNumbers)
        {
            long documentId = GetDocumentId(externalId);

            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                // This runs before any new rows are inserted, so it sees only the merge rows that
                // existed before this call.
                ChangeStartSegmentWordNumberForExistingMergedSegmentDatas(connector, lineId, startSegmentWordNumber, wordNumbers);

                var segmentIds = new List<long>();
                foreach (var wordNumber in wordNumbers)
                {
                    var segmentId = GetSegmentIdAndSetSegmentSyncStateToModifiedOrAddSegment(connector, documentId, wordNumber);

                    segmentIds.Add(segmentId);
                }
                // Segment ids are sorted ascending, so merged rows are inserted, and the move
                // helpers see the segments, in id order rather than in the caller's order.
                var sortedSegmentIds = segmentIds
                    .Order()
                    .ToReadOnlyCollection();

                // The start word number is stored as its saved string form, which is also the key
                // DeleteMergedSegmentDatas later searches by.
                var startSegmentWordString = startSegmentWordNumber.SaveToString();
                foreach (var segmentId in sortedSegmentIds)
                {
                    DatabaseActions.InsertMergedSegmentData(connector, segmentId, lineId, startSegmentWordString);
                }

                MoveExistingSegmentDatas(connector, documentId, lineId, startSegmentWordNumber, sortedSegmentIds);
                MoveExistingNotes(connector, documentId, lineId, startSegmentWordNumber, sortedSegmentIds);

                connector.CommitTransaction();
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// Removes every merged row on lineId whose start is startSegmentWordNumber and reports the
        /// word numbers those rows belonged to. The lookup does not filter by document, so it
        /// matches on line and start word number alone.
        /// </summary>
        internal void DeleteMergedSegmentDatas(
            int lineId,
            WordNumberReference startSegmentWordNumber,
            out ReadOnlyCollection<WordNumberReference> formerlyMergedWordNumbers)
        {
            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                // All matching rows are collected before any delete runs, and the same list later
                // supplies the out parameter.
                var data = connector.ExecuteReader(
                    @"
					select msd.Id, s.Id, s.WordNumber
					from MergedSegmentData msd join Segments s on msd.SegmentId = s.Id
					where msd.LineId = @LineId and msd.StartSegmentWordNumber = @StartSegmentWordNumber;
					",
                    "LineId",
                        lineId,
                    "StartSegmentWordNumber",
                        startSegmentWordNumber.SaveToString())
                    .DisposeAfter(
                        reader => reader.ReadToEnd(
                            record => new
                            {
                                MergedSegmentDataId = record.GetInt64(0),
                                SegmentId = record.GetInt64(1),
                                SegmentWordNumber = InterlinearDatabaseUtility.LoadWordNumberReference(record.GetString(2))
                            }));

                foreach (var row in data)
                {
                    DatabaseActions.DeleteMergedSegmentData(connector, row.MergedSegmentDataId);
                    // Each former member segment is marked Modified, so sync sees that its merge
                    // membership changed.
                    SetSegmentSyncStateToModified(connector, row.SegmentId);
                }

                connector.CommitTransaction();

                // The out value is filled from the rows read before deletion. It is empty when no
                // merge matched, and even then a sync request is still raised.
                formerlyMergedWordNumbers = data
                    .Select(x => x.SegmentWordNumber)
                    .ToReadOnlyCollection();
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// Attaches a rich-text note to a word on a line, creating the word's segment if needed.
        /// The note is stored in the string form produced by SerializeNote.
        /// </summary>
        internal void CreateNote(
            string externalId,
            WordNumberReference wordNumber,
            int lineId,
            ReadOnlyCollection<RichTextElement> value)
        {
            long documentId = GetDocumentId(externalId);

            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                var segmentId = GetSegmentIdAndSetSegmentSyncStateToModifiedOrAddSegment(connector, documentId, wordNumber);

                var noteContentString = SerializeNote(value);

                DatabaseActions.InsertNote(connector, segmentId, lineId, noteContentString);

                connector.CommitTransaction();
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// Re-serializes the note and marks its segment Modified. An unknown note id changes
        /// nothing in the database but still raises a sync request.
        /// </summary>
        internal void EditNote(long noteId, ReadOnlyCollection<RichTextElement> value)
        {
            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                var segmentId = DatabaseActions.GetSegmentIdForNote(connector, noteId);
                if (segmentId != null)
                {
                    var noteContentString = SerializeNote(value);

                    DatabaseActions.UpdateNote(connector, noteId, noteContentString);

                    SetSegmentSyncStateToModified(connector, segmentId.Value);

                    connector.CommitTransaction();
                }
            }

            RaiseSyncRequested();
        }

        /// <summary>
        /// Deletes a note only when its segment can be found, marking that segment Modified in the
        /// same transaction. Otherwise nothing is committed.
        /// </summary>
        internal void DeleteNote(long noteId)
        {
            using (var connector = m_database.CreateConnector())
            using (var scope = connector.OpenConnection())
            using (var transactionScope = connector.BeginTransaction())
            {
                var segmentId = DatabaseActions.GetSegmentIdForNote(connector, noteId);
                if (segmentId != null)
                {
                    DatabaseActions.DeleteNote(connector, noteId);

                    SetSegmentSyncStateToModified(connector, segmentId.Value);

                    connector.CommitTransaction();
                }
            }

            RaiseSyncRequested();
        }
    }
}
