/*
 * Collects locally changed interlinear words and document preferences as sync items for
 * submission, and marks the collected rows as Submitting. Both entry points read rows in New or
 * Modified state (plus Error when asked), but only for documents that have a SyncId. A word item
 * is built per segment from its per-line data, merged-segment starts and notes. Local line ids
 * become line sync ids through one map built per call. A segment with an unmappable line, or an
 * overlong merge start or note, yields no item and keeps its state. Rows already in Error are
 * returned again but their state is not changed.
 */
namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Globalization;
	using JetBrains.Annotations;
	using Sytato.Utility;
	using Sytato.Utility.Data;
	using Sytato.Utility.SQLite;
	using Lorvinix.InterlinearDocumentServices;
	using Lorvinix.InterlinearDocumentServices.Client;
	using Lorvinix.InterlinearDocumentServices.Client.Sync;
	using Lorvinix.UserEvents;
	using Lorvinix.UserEvents.Manager;
	using RichText;
	using Sytato.DigitalLibrary.Interlinear;

	/// <summary>
	/// Interlinear document specific manager API.
	/// </summary>
	public sealed partial class InterlinearManager : DocumentKindManager
	{
		private sealed partial class OurSyncClientRepository : SyncClientRepository
		{
			private sealed partial class SyncItemFactory
			{
				/// <summary>
				/// The reader is fully consumed and disposed before the per-segment queries run, so
				/// the later queries never overlap an open reader on this connection.
				/// </summary>
				private static ReadOnlyCollection<SyncItem> CreateWordsAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					var syncStateInClause = GetSyncStateInClause(includeErrorItems);
					var queryResult = conn.ExecuteReader(
						$@"
						select d.SyncId, s.Id, s.WordNumber, s.IsDeleted, s.Version, s.Epoch, s.SyncState, s.ModifiedDate, s.ExtraPropertiesJson
						from Segments s join Documents d on s.DocumentId = d.Id
						where d.SyncId is not null and s.SyncState in ({syncStateInClause});
						").DisposeAfter(reader => reader.ReadToEnd(
						record =>
						{
							var syncIdString = record.GetString(0);
							var syncId = SyncId.Parse(syncIdString);
							var segmentId = record.GetInt64(1);
							var wordNumber = record.GetString(2);
							// The word's sync id combines the document's DocId with the encoded
							// word number, so a word is identified within its document rather than
							// by the local segment row id.
							var paddedWordNumber = SyncIdUtility.EncodeWordNumber(wordNumber);
							var wordId = SyncId.CreateWordId(syncId.DocId, paddedWordNumber);
							var isDeleted = record.GetBoolean(3);
							var version = record.GetValue<long?>(4);
							var epoch = record.GetValue<int?>(5);
							var syncState = record.GetValue<SyncItemState>(6);
							var modifiedDateString = record.GetString(7);
							// ModifiedDate is stored as ISO 8601 text and must parse; a malformed
							// value throws and aborts the whole collection.
							var modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
							var extraPropertiesJson = record.GetValue<string>(8);
							return new
							{
								SegmentId = segmentId,
								SyncId = wordId,
								IsDeleted = isDeleted,
								Version = version,
								Epoch = epoch,
								SyncState = syncState,
								ModifiedDate = modifiedDate,
								ExtraPropertiesJson = extraPropertiesJson
							};
						}));
					// Built once and shared by every segment in this call, instead of being
					// rebuilt per segment.
					var lineIdToSyncIdMap = CreateLineIdToSyncIdMap(conn);
					// A null WordSyncItem means the segment failed a check; such segments are
					// dropped here, so they are neither submitted nor marked Submitting.
					var segmentSyncItems = queryResult
						.Select(segment =>
							new
							{
								Segment = segment,
								WordSyncItem = CreateWordSyncItem(
									conn,
									segment.SegmentId,
									segment.SyncId,
									segment.IsDeleted,
									segment.Version,
									segment.Epoch,
									segment.ModifiedDate,
									lineIdToSyncIdMap,
									segment.ExtraPropertiesJson)
							})
						.Where(x => x.WordSyncItem != null)
						.ToList();
					// Error-state segments are still returned for resubmission, but they are left
					// out of the update so they stay in Error. This sequence is lazy and runs
					// inside SetSyncStateToSubmitting.
					var segmentIds = segmentSyncItems
						.Where(x => x.Segment.SyncState != SyncItemState.Error)
						.Select(x => x.Segment.SegmentId);
					SetSyncStateToSubmitting(conn, "Segments", segmentIds);
					return segmentSyncItems.Select(x => x.WordSyncItem).ToReadOnlyCollection();
				}

				/// <summary>
				/// Unlike words, every matching preferences row becomes an item with no per-line
				/// validation, and its sync id is derived only from the document's DocId.
				/// </summary>
				private static ReadOnlyCollection<SyncItem> CreatePreferencesAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					var segmentIds = new List<long>();
					var syncItems = new List<SyncItem>();
					var syncStateInClause = GetSyncStateInClause(includeErrorItems);
					using (var reader = conn.ExecuteReader(
						$@"
						select d.SyncId, p.Id, p.IsDeleted, p.Version, p.Epoch, p.SyncState, p.ModifiedDate, p.Value, p.ExtraPropertiesJson
						from Preferences p join Documents d on p.DocumentId = d.Id
						where d.SyncId is not null and p.SyncState in ({syncStateInClause});
						"))
					{
						while (reader.Read())
						{
							var syncIdString = reader.GetString(0);
							var docSyncId = SyncId.Parse(syncIdString);
							var syncId = SyncId.CreatePreferencesId(docSyncId.DocId);
							var preferencesId = reader.GetInt64(1);
							var isDeleted = reader.GetBoolean(2);
							var version = reader.GetValue<long?>(3);
							var epoch = reader.GetValue<int?>(4);
							var syncState = reader.GetValue<SyncItemState>(5);
							var modifiedDateString = reader.GetString(6);
							var modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
							var value = reader.GetString(7);
							var extraPropertiesJson = reader.GetValue<string>(8);
							// Despite its name, this list holds Preferences row ids; Error rows
							// are excluded so their state is not overwritten.
							if (syncState != SyncItemState.Error)
								segmentIds.Add(preferencesId);
							syncItems.Add(new PreferencesSyncItem(
								syncId,
								isDeleted,
								version,
								epoch,
								modifiedDate,
								value,
								extraPropertiesJson));
						}
					}
					SetSyncStateToSubmitting(conn, "Preferences", segmentIds);
					return syncItems.AsReadOnly();
				}

				private static void SetSyncStateToSubmitting(IConnector conn, string tableName, IEnumerable<long> ids)
				{
					// Holds one name/value pair for the @Submitting parameter, so its length
					// divided by two gives the count of parameters it uses.
					var syncStateParams = new object[] { "Submitting", SyncItemState.Submitting };
					var neededPageSize = syncStateParams.Length / 2;
					// Each batch leaves room for the @Submitting parameter. With two entries,
					// neededPageSize is 1, so a batch holds at most DefaultMaxParameters minus one
					// ids.
					var maxPageSize = SQLiteUtility.DefaultMaxParameters - neededPageSize;
					var batchRanges = ids.EnumerateBatches(maxPageSize);
					foreach (var batchRange in batchRanges)
					{
						string valueInClause;
						object[] valueParams;
						InterlinearDatabaseUtility.GetValueInClauseAndParameters(batchRange, "Id", id => id, out valueInClause, out valueParams);
						// The table name is interpolated into the SQL; the callers in this class
						// pass only "Segments" or "Preferences".
						conn.ExecuteNonQuery(
							$@"
							update {tableName}
							set SyncState = @Submitting
							where Id in ({valueInClause});
							", syncStateParams.Concat(valueParams).ToArray());
					}
				}

				/// <summary>
				/// Returns null when any of the three per-line reads clears canSync. Because
				/// canSync is passed by ref and checked after each read, a failure skips the
				/// remaining reads.
				/// </summary>
				[CanBeNull]
				private static SyncItem CreateWordSyncItem(IConnector conn, long segmentId, SyncId syncId, bool isDeleted, long? version, int? epoch,
					DateTimeOffset modifiedDate, ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap, string extraPropertiesJson)
				{
					var canSync = true;
					var datasByLine = GetSegmentDatasByLine(conn, segmentId, ref canSync, lineIdToSyncIdMap);
					if (!canSync)
						return null;
					var startSegmentWordNumbersByLine = GetMergedSegmentDataStartSegmentWordNumberByLine(
						conn, segmentId, ref canSync, lineIdToSyncIdMap);
					if (!canSync)
						return null;
					var notesByLine = GetSegmentNoteByLine(conn, segmentId, ref canSync, lineIdToSyncIdMap);
					if (!canSync)
						return null;
					var linesByLineSyncId = new Dictionary<SyncId, LineInfo>();
					// Takes the union of lines found in data, merge starts and notes, so each line
					// gets exactly one LineInfo.
					var lineSyncIds = datasByLine.Keys.Concat(startSegmentWordNumbersByLine.Keys).Concat(notesByLine.Keys)
						.Distinct().ToList();
					foreach (var lineSyncId in lineSyncIds)
					{
						string note;
						notesByLine.TryGetValue(lineSyncId, out note);
						ReadOnlyCollection<string> datas;
						// Data takes precedence over a merge start for the same line. A note is
						// attached in every case and is null when the line has none. For example,
						// a line with only a note gets new LineInfo(note).
						if (datasByLine.TryGetValue(lineSyncId, out datas))
						{
							linesByLineSyncId[lineSyncId] = new LineInfo(datas, note);
						}
						else
						{
							string startSegmentWordNumber;
							if (startSegmentWordNumbersByLine.TryGetValue(lineSyncId, out startSegmentWordNumber))
								linesByLineSyncId[lineSyncId] = new LineInfo(startSegmentWordNumber, note);
							else
								linesByLineSyncId[lineSyncId] = new LineInfo(note);
						}
					}
					return new WordSyncItem(syncId, isDeleted, version, epoch, modifiedDate, linesByLineSyncId.AsReadOnly(), extraPropertiesJson);
				}

				/// <summary>
				/// Groups SegmentData values per line sync id in reader order, so a line with
				/// several rows keeps all of them as a list.
				/// </summary>
				private static ReadOnlyDictionary<SyncId, ReadOnlyCollection<string>> GetSegmentDatasByLine(IConnector conn, long segmentId,
					ref bool canSync, ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap)
				{
					Dictionary<SyncId, List<string>> map = new Dictionary<SyncId, List<string>>();
					using (var reader = conn.ExecuteReader("select LineId, Value from SegmentData where SegmentId = @SegmentId;", "SegmentId", segmentId))
					{
						// Checking canSync in the condition also stops reading at once if the
						// caller passes it in as false; the method then returns null.
						while (reader.Read() && canSync)
						{
							// The line id is read as a 64-bit value but narrowed to int because
							// the map is keyed by int.
							var lineId = (int)reader.GetInt64(0);
							var syncId = lineIdToSyncIdMap.GetValueOrDefault(lineId);
							// A line id missing from the map clears canSync, which makes the whole
							// word unsyncable.
							if (syncId == null)
							{
								canSync = false;
								break;
							}
							var value = reader.GetString(1);
							map.GetOrAddValue(syncId, () => new List<string>()).Add(value);
						}
					}
					return canSync
						? map.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.AsReadOnly()).AsReadOnly()
						: null;
				}

				/// <summary>
				/// Unlike the data reader, this keeps one start word number per line; a later row
				/// for the same line overwrites an earlier one.
				/// </summary>
				private static ReadOnlyDictionary<SyncId, string> GetMergedSegmentDataStartSegmentWordNumberByLine(IConnector conn,
					long segmentId, ref bool canSync, ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap)
				{
					Dictionary<SyncId, string> map = new Dictionary<SyncId, string>();
					using (var reader = conn.ExecuteReader("select LineId, StartSegmentWordNumber from MergedSegmentData where SegmentId = @SegmentId;", "SegmentId", segmentId))
					{
						while (reader.Read() && canSync)
						{
							var lineId = (int)reader.GetInt64(0);
							var syncId = lineIdToSyncIdMap.GetValueOrDefault(lineId);
							if (syncId == null)
							{
								canSync = false;
								break;
							}
							var startSegmentWordNumber = reader.GetString(1);
							// A start word number longer than LineInfo.MaxMergeLength rejects the
							// whole word rather than being truncated.
							if (startSegmentWordNumber.Length > LineInfo.MaxMergeLength)
							{
								canSync = false;
								break;
							}
							map[syncId] = startSegmentWordNumber;
						}
					}
					return canSync ? map.AsReadOnly() : null;
				}

				private static ReadOnlyDictionary<SyncId, string> GetSegmentNoteByLine(IConnector conn, long segmentId, ref bool canSync, ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap)
				{
					Dictionary<SyncId, string> map = new Dictionary<SyncId, string>();
					using (var reader = conn.ExecuteReader("select LineId, Value from Notes where SegmentId = @SegmentId;", "SegmentId", segmentId))
					{
						while (reader.Read() && canSync)
						{
							var lineId = (int)reader.GetInt64(0);
							var syncId = lineIdToSyncIdMap.GetValueOrDefault(lineId);
							if (syncId == null)
							{
								canSync = false;
								break;
							}
							var value = reader.GetString(1);
							// A note longer than LineInfo.MaxNoteLength likewise rejects the whole
							// word instead of being shortened.
							if (value.Length > LineInfo.MaxNoteLength)
							{
								canSync = false;
								break;
							}
							map[syncId] = value;
						}
					}
					return canSync ? map.AsReadOnly() : null;
				}

				private static string GetSyncStateInClause(bool includeErrorItems)
				{
					// Produces the integer enum values joined by commas, formatted with the
					// invariant culture so the SQL IN list never depends on the current culture.
					var syncStateInClause = includeErrorItems
						? StringUtility.FormatInvariant("{0}, {1}, {2}", (int) SyncItemState.New, (int) SyncItemState.Modified, (int) SyncItemState.Error)
						: StringUtility.FormatInvariant("{0}, {1}", (int) SyncItemState.New, (int) SyncItemState.Modified);
					return syncStateInClause;
				}

				/// <summary>This method get the sync item. </summary>
				/// <remarks>The item could be of any type (line, fragment, word, html).</remarks>
				/// <remarks>If the item cannot be found, then null object is returned.</remarks>
				/// <param name="conn">The db connection.</param>
				/// <param name="syncId">The item to get.</param>
				/// <param name="lineIdToSyncIdMap">The map of line id to sync id</param>
				/// <returns>The sync item.</returns>
				[CanBeNull]
				private static SyncItem CreateSyncItem(IConnector conn, SyncId syncId, ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap)
				{
					// Any kind without a case here leaves syncItem null, so the caller gets null
					// just as it does for an item that cannot be found.
					SyncItem syncItem = null;
					switch (syncId.Kind)
					{
						case SyncItemKind.Word:
							syncItem = CreateWordSyncItem(conn, syncId, lineIdToSyncIdMap);
							break;
						case SyncItemKind.Fragment:
							syncItem = CreateFragmentSyncItem(conn, syncId);
							break;
						case SyncItemKind.Line:
							syncItem = CreateLineSyncItem(conn, syncId, lineIdToSyncIdMap);
							break;
						case SyncItemKind.WordDocument:
							syncItem = CreateDocumentSyncItem(conn, syncId);
							break;
						case SyncItemKind.Preferences:
							syncItem = CreatePreferencesSyncItem(conn, syncId);
							break;
					}
					return syncItem;
				}
			}
		}
	}
}
