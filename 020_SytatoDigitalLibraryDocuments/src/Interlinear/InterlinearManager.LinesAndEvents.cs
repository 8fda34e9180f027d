/*
 * Stores interlinear line definitions and fill-segment data in the local database and answers
 * occurrence and morph queries over a set of word numbers. It also builds the document sync client
 * and raises change events that are keyed by an external document id. Each write opens its own
 * connector, connection and transaction from m_database. Rows are stamped Modified with the
 * current time as ISO 8601, and sync is requested only after the commit. Dispose releases
 * m_documentIdsLock and m_database and detaches the handlers from m_documentManager, so no other
 * member should run after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.SearchEngine;
using Lorvinix.Documents.Contracts;
using Lorvinix.InterlinearDocumentServices;
using Lorvinix.InterlinearDocumentServices.Client;
using Lorvinix.InterlinearDocumentServices.Client.Sync;
using Lorvinix.Sync;
using Lorvinix.Sync.Client;
using Lorvinix.UserEvents.Manager;

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	public sealed partial class InterlinearManager : DocumentKindManager
	{
		/// <summary>
		/// The info passed in becomes the new document's info; no database work happens here.
		/// </summary>
		public override Document CreateDocument(DocumentInfo info)
		{
			return new InterlinearDocument(info);
		}

		/// <summary>
		/// The external id is resolved to the internal document id before any connection opens.
		/// List values and suggest foldings are stored joined with semicolons, so ["a","b"] becomes
		/// "a;b", and a null or empty collection is stored as null. RaiseSyncRequested runs only
		/// after the transaction commits, so a failed insert requests no sync.
		/// </summary>
		internal void CreateLine(string externalId, string name, InterlinearLineKind kind, string language,
			string dataTypeName, ReadOnlyCollection<string> listValues, string glossSource,
			int? suggestLineId, string suggestResourceLineName, ReadOnlyCollection<string> suggestFoldings, string regex,
			bool? mustCompleteAllWords, int? completeLineId, string completeResourceLineName,
			int? completeOccurrenceCount, InterlinearCompleteOccurrenceKind? completeOccurrenceKind,
			string completeMatchQuery)
		{
			long documentId = GetDocumentId(externalId);
			using (IConnector conn = m_database.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					using (conn.BeginTransaction())
					{
						DatabaseActions.InsertLine(conn, documentId, SyncItemState.Modified,
							DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), name, kind, language, dataTypeName,
							listValues.IsNullOrEmpty() ? null : listValues.Join(";"), glossSource,
							suggestLineId, suggestResourceLineName, suggestFoldings.IsNullOrEmpty() ? null : suggestFoldings.Join(";"),
							regex, mustCompleteAllWords, completeLineId, completeResourceLineName, completeOccurrenceCount,
							completeOccurrenceKind, completeMatchQuery);
						conn.CommitTransaction();
					}
				}
			}
			RaiseSyncRequested();
		}

		/// <summary>
		/// The line row is not removed: it is flagged deleted and its last upload id is cleared,
		/// with state Modified and a fresh timestamp. The document's external id is read in the
		/// same transaction before the flag is set, so the later event can name the document.
		/// </summary>
		internal void DeleteLine(int lineId)
		{
			string externalId;
			using (IConnector conn = m_database.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					using (conn.BeginTransaction())
					{
						externalId = DatabaseActions.GetDocumentExternalIdForLine(conn, lineId);
						DatabaseActions.SetLineIsDeletedAndClearLastUploadId(conn, lineId, SyncItemState.Modified,
							DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now));
						conn.CommitTransaction();
					}
				}
			}
			// When no external id came back for the line, LinesChanged is skipped, but sync is
			// still requested.
			if (externalId != null)
				RaiseLinesChanged(externalId);
			RaiseSyncRequested();
		}

		/// <summary>
		/// Uses the same semicolon-or-null encoding as CreateLine and rewrites every column of the
		/// line. Its last upload id is cleared and the row is marked Modified.
		/// </summary>
		internal void EditLine(int lineId, string name, InterlinearLineKind kind, string language, string dataTypeName,
			ReadOnlyCollection<string> listValues, string glossSource, int? suggestLineId, string suggestResourceLineName,
			ReadOnlyCollection<string> suggestFoldings, string regex, bool? mustCompleteAllWords, int? completeLineId,
			string completeResourceLineName, int? completeOccurrenceCount,
			InterlinearCompleteOccurrenceKind? completeOccurrenceKind, string completeMatchQuery)
		{
			using (IConnector conn = m_database.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					using (conn.BeginTransaction())
					{
						DatabaseActions.UpdateLineAndClearLastUploadId(conn, lineId, SyncItemState.Modified,
							DateTimeOffsetUtility.ToIso8601(DateTimeOffset.Now), name, kind, language, dataTypeName,
							listValues.IsNullOrEmpty() ? null : listValues.Join(";"), glossSource,
							suggestLineId, suggestResourceLineName, suggestFoldings.IsNullOrEmpty() ? null : suggestFoldings.Join(";"),
							regex, mustCompleteAllWords, completeLineId, completeResourceLineName, completeOccurrenceCount,
							completeOccurrenceKind, completeMatchQuery);
						conn.CommitTransaction();
					}
				}
			}
			RaiseSyncRequested();
		}

		/// <summary>
		/// Requires a non-empty group and takes the word number from its first entry. Single values
		/// are the distinct non-null values. A merge is used only when there are none of those, and
		/// SingleOrDefault throws if more than one entry has a StartSegmentWordNumber. For example,
		/// values "a", "a" and "b" produce two SegmentData rows, "a" and "b", and no merge.
		/// </summary>
		private static void InsertFillSegmentDatas(IConnector conn, ReadOnlyCollection<InterlinearFillSegmentData> wordNumberGroup, long documentId, int lineId)
		{
			WordNumberReference wordNumber = wordNumberGroup[0].WordNumber;
			ReadOnlyCollection<InterlinearFillSegmentData> singleValues = wordNumberGroup.Where(x => x.Value != null).DistinctBy(x => x.Value).ToReadOnlyCollection();
			InterlinearFillSegmentData mergedValue = singleValues.Count == 0 ? wordNumberGroup.SingleOrDefault(x => x.StartSegmentWordNumber != null) : null;
			ReadOnlyCollection<InterlinearFillSegmentData> notes = wordNumberGroup.Where(x => x.Note != null).ToReadOnlyCollection();
			bool saveValues = singleValues.Count != 0 || mergedValue != null;
			bool saveNote = notes.Count != 0;
			string text = wordNumber.SaveToString();
			var segmentId = InterlinearManager.DatabaseActions.GetSegmentId(conn, documentId, text);
			// A newly added segment has no rows yet for this line, so its values and notes are
			// written without any check.
			if (segmentId == null)
				segmentId = AddSegment(conn, documentId, text);
			else
			{
				// On an existing segment, values are written only if this line has neither values
				// nor a merge there, and notes only if it has no notes, so existing data is never
				// overwritten. The segment is marked Modified only when something will actually be
				// written.
				if (saveValues)
					saveValues = !HasValuesOrIsMerged(conn, segmentId.Value, lineId);
				if (saveNote)
					saveNote = !HasNotes(conn, segmentId.Value, lineId);
				if (saveValues || saveNote)
					SetSegmentSyncStateToModified(conn, segmentId.Value);
			}

			if (saveValues)
			{
				foreach (var singleValue in singleValues)
					InterlinearManager.DatabaseActions.InsertSegmentData(conn, segmentId.Value, lineId, singleValue.Value, singleValue.FoldedValue);
				if (mergedValue != null)
					InterlinearManager.DatabaseActions.InsertMergedSegmentData(conn, segmentId.Value, lineId, mergedValue.StartSegmentWordNumber.SaveToString());
			}

			// All notes in the group are serialized and merged into one value, so each segment and
			// line gets at most one Notes row.
			if (!saveNote)
				return;
			ReadOnlyCollection<string> noteValues = notes.Select(note => SerializeNote(note.Note)).ToReadOnlyCollection();
			string mergedNoteValue = MergeNoteValues(noteValues);
			InterlinearManager.DatabaseActions.InsertNote(conn, segmentId.Value, lineId, mergedNoteValue);
		}

		private static bool HasValuesOrIsMerged(IConnector conn, long segmentId, int lineId)
		{
			// Values and a merge share one check, so a merged segment also blocks new single
			// values for the same line.
			return InterlinearManager.HasRows(conn, "SegmentData", segmentId, lineId) || InterlinearManager.HasRows(conn, "MergedSegmentData", segmentId, lineId);
		}

		private static bool HasNotes(IConnector conn, long segmentId, int lineId)
		{
			return InterlinearManager.HasRows(conn, "Notes", segmentId, lineId);
		}

		/// <summary>
		/// The table name is formatted into the SQL text while the ids are bound as parameters.
		/// "limit 1" stops at the first match, and Read returns true exactly when a row exists.
		/// </summary>
		private static bool HasRows(IConnector conn, string tableName, long segmentId, int lineId)
		{
			using (var dataReader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
				select 1
				from {0}
				where SegmentId = @SegmentId and LineId = @LineId
				limit 1;
				", tableName), "SegmentId", segmentId, "LineId", lineId))
			{
				return dataReader.Read();
			}
		}

		internal bool AnyOccur(string externalId, ReadOnlyCollection<WordNumberReference> wordNumbers, int lineId, int count, InterlinearCompleteOccurrenceKind kind)
		{
			long documentId = GetDocumentId(externalId);
			bool result = false;
			// Any kind other than AtMost compares with ">=".
			string compareOperator = kind == InterlinearCompleteOccurrenceKind.AtMost ? "<=" : ">=";
			string text;
			object[] objArray;
			// Builds the placeholder list for the IN clause along with its name and value
			// parameter pairs. The fixed parameters are appended after these.
			InterlinearDatabaseUtility.GetValueInClauseAndParameters(wordNumbers, "WordNumber", x => x.SaveToString(), out text, out objArray);
			using (IConnector conn = m_database.CreateConnector())
			{
				using (conn.OpenConnection())
				{
					using (IDataReader dataReader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
				select Count(Value) {0} @Count
				from SegmentData
				where LineId = @LineId and Value in
				(
					select sd.Value
					from SegmentData sd
					join Segments s on sd.SegmentId = s.Id
					where s.DocumentId = @DocumentId and s.WordNumber in ({1}) and sd.LineId = @LineId
				)
				group by Value;
				", compareOperator, text), objArray.Concat(new object[]
				{
					"Count",
					count,
					"DocumentId",
					documentId,
					"LineId",
					lineId
				}).ToArray()))
					{
						while (dataReader.Read())
						{
							if (dataReader.GetBoolean(0))
							{
								result = true;
								break;
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// When the query text yields no references, the method returns false without opening the
		/// database. Otherwise it reads the distinct values that lineId holds at the given word
		/// numbers, loads each one as a reference of dataType, and tests for any overlap with the
		/// query references.
		/// </summary>
		internal bool AnyMorphMatch(string externalId, ReadOnlyCollection<WordNumberReference> wordNumbers, int lineId, Sytato.DataTypes.Morph.MorphDataType dataType, string queryText)
		{
			bool result = false;
			var queryReferences = InterlinearDatabaseUtility.GetQueryReferences(dataType, queryText);
			if (queryReferences.Count != 0)
			{
				long documentId = GetDocumentId(externalId);
				string text;
				object[] objArray;
				InterlinearDatabaseUtility.GetValueInClauseAndParameters(wordNumbers, "WordNumber", x => x.SaveToString(), out text, out objArray);
				using (IConnector conn = m_database.CreateConnector())
				{
					using (conn.OpenConnection())
					{
						using (IDataReader dataReader = conn.ExecuteReader(StringUtility.FormatInvariant(@"
					select distinct Value
					from SegmentData sd
					join Segments s on sd.SegmentId = s.Id
					where s.DocumentId = @DocumentId and s.WordNumber in ({0}) and sd.LineId = @LineId;
					", text), objArray.Concat(new object[]
					{
						"DocumentId",
						documentId,
						"LineId",
						lineId
					}).ToArray()))
						{
							result = InterlinearDatabaseUtility.AnyIntersect(queryReferences, dataReader, record => DataTypeUtility.TryLoadReference(dataType, record.GetString(0)));
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// The handlers are detached only through InvokeIfDocumentManagerIsNotDisposing, and the
		/// manager reference is then cleared. The finally block makes base.Dispose run even if one
		/// of these steps throws.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					DisposableUtility.Dispose(ref m_documentIdsLock);
					DisposableUtility.Dispose(ref m_database);
					InvokeIfDocumentManagerIsNotDisposing(documentManager =>
					{
						documentManager.Disposing -= DocumentManager_Disposing;
						documentManager.DocumentChanged -= DocumentManager_DocumentChanged;
					});
					m_documentManager = null;
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// The rich text passes through s_noteFilter before it is written as XML, so the stored
		/// note holds only what the filter keeps.
		/// </summary>
		private static string SerializeNote(IEnumerable<RichTextElement> value)
		{
			IEnumerable<RichTextElement> source = s_noteFilter.Execute(value);
			return s_richTextSerializer.WriteRichTextToXml(source);
		}

		/// <summary>
		/// The base URI is read from the "InterlinearDocsBaseUri" configuration entry. The factory
		/// creates a new OurSyncClientRepository bound to this manager on each call. The new
		/// client's RaiseSyncUpRequested is subscribed to SyncRequested.
		/// </summary>
		private ISyncClient CreateDocumentSyncClient(WebServiceRequestSettings requestSettings, UserEventManager userEventManager)
		{
			var uri = ServiceEndpointUtility.GetConfigurationUri("InterlinearDocsBaseUri");
			Func<SyncClientRepository> func =
				() => new InterlinearManager.OurSyncClientRepository(this);
			var jsonWebServiceClientSettings = new InterlinearDocumentClient(uri,
				new Sytato.Utility.Json.Web.JsonWebServiceClientSettings
				{
					RequestSettings = requestSettings
				});
			var interlinearDocumentSyncClient =
				new InterlinearDocumentSyncClient(func, jsonWebServiceClientSettings, syncUploadDelay: null, userEventManager: userEventManager);
			SyncRequested += interlinearDocumentSyncClient.RaiseSyncUpRequested;
			return interlinearDocumentSyncClient;
		}

		private void RaiseSyncRequested()
		{
			EventHandlerUtility.Raise(oz, this);
		}

		private void RaiseLinesChanged(string externalId)
		{
			// All four Raise helpers follow the same pattern: when the external id converts to
			// null, no event is raised.
			string documentId = CreateExternalDocumentId(externalId);
			if (documentId != null)
			{
				var eventArgs = new InterlinearLinesChangedEventArgs(documentId);
				EventHandlerUtility.Raise(LinesChanged, this, eventArgs);
			}
		}

		private void RaiseFragmentChanged(string externalId, WordNumberReference firstWordNumberInFragment)
		{
			string documentId = CreateExternalDocumentId(externalId);
			if (documentId != null)
			{
				var eventArgs = new InterlinearFragmentChangedEventArgs(documentId, firstWordNumberInFragment);
				EventHandlerUtility.Raise(FragmentChanged, this, eventArgs);
			}
		}

		private void RaiseSegmentsChanged(string externalId, ReadOnlyCollection<WordNumberReference> segmentWordNumbers)
		{
			string documentId = CreateExternalDocumentId(externalId);
			if (documentId != null)
			{
				var eventArgs = new InterlinearSegmentsChangedEventArgs(documentId, segmentWordNumbers);
				EventHandlerUtility.Raise(SegmentsChanged, this, eventArgs);
			}
		}

		private void RaisePreferencesChanged(string externalId)
		{
			string documentId = CreateExternalDocumentId(externalId);
			if (documentId != null)
			{
				var eventArgs = new InterlinearPreferencesChangedEventArgs(documentId);
				EventHandlerUtility.Raise(PreferencesChanged, this, eventArgs);
			}
		}

		/// <summary>
		/// An empty external id maps to null. Any other id is parsed as a lowercase GUID without
		/// dashes and combined with the interlinear document kind's name to form the synced
		/// document id.
		/// </summary>
		private static string CreateExternalDocumentId(string externalId)
		{
			if (externalId.Length == 0)
				return null;

			Guid guid = GuidUtility.FromLowerNoDashString(externalId);
			return DocumentSyncUtility.ConvertGuidToDocumentId(InterlinearDocument.DocumentKind.Name, guid);
		}
	}
}
