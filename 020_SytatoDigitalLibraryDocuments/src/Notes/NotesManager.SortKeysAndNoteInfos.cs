/*
 * Turns stored note rows into notes and note infos, builds the byte-array sort keys that order
 * notes, and keeps those keys and note ranks current in the database. Each note gets a reference
 * sort key from its effective data type reference or, failing that, from its headword's collation
 * key, plus a position sort key from a text range's relative position. Notes documents flagged as
 * lacking valid sort keys are repaired lazily: missing keys are computed from the note columns,
 * written back, and the flag is set. Headword keys depend on culture collation, so each culture's
 * compare string version is recorded and persisted in the background. Deletions of notes documents
 * made through the document manager are mirrored into the notes tables and followed by a sync
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	public sealed partial class NotesManager : DocumentKindManager
	{
		/// <summary>
		/// Raises the event once per ID, in the order given; an empty sequence raises nothing.
		/// </summary>
		internal void RaiseNotesDocumentVisualFilterDataModified(IEnumerable<String> affectedDocumentIds)
		{
			foreach (String documentId in affectedDocumentIds)
				RaiseNotesDocumentVisualFilterDataModified(documentId);
		}

		internal void RaiseNotesDocumentVisualFilterDataModified(String documentId)
			=> EventHandlerUtility.Raise(NotesDocumentVisualFilterDataModified, this, new NotesDocumentVisualFilterDataModifiedEventArgs(documentId));

		/// <summary>
		/// Stores every known compare string version as one serialized value under a single
		/// Properties key, with versions formatted in the invariant culture. Insert or replace
		/// overwrites the previous value, so the whole dictionary is written each time.
		/// </summary>
		private void WriteCompareStringVersions(IConnector conn)
		{
			ParametersDictionary versions = new ParametersDictionary(m_compareStringVersions.Select(x => new KeyValuePair<String, String>(x.Key, x.Value.ToString(CultureInfo.InvariantCulture))));
			conn.ExecuteNonQuery("insert or replace into Properties(Key, Value) values(@Key, @Value)", "@Key", "CompareStringVersion", "@Value", versions.ToString());
		}

		/// <summary>
		/// Reads six consecutive columns starting at index, in the order ResourceId,
		/// SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage; callers
		/// must select them in that order. Repeated identifiers and language names are shared
		/// through the string cache.
		/// </summary>
		private static NoteData ReadNoteData(StringCache stringCache, IDataRecord record, int index)
		{
			return new NoteData
			{
				ResourceId = stringCache.GetOrAdd(record.GetValue<String>(index)),
				SavedTextRange = record.GetValue<String>(index + 1),
				DataTypeName = stringCache.GetOrAdd(record.GetValue<String>(index + 2)),
				DataTypeReference = record.GetValue<String>(index + 3),
				Headword = record.GetValue<String>(index + 4),
				HeadwordLanguage = stringCache.GetOrAdd(record.GetValue<String>(index + 5)),
			};
		}

		private void RaiseDocumentsChanged(IEnumerable<String> documentIds)
		{
			// The sequence is collected once because it feeds both the visual-filter events and
			// the document manager.
			ReadOnlyCollection<String> documentIdList = EnumerableUtility.ToReadOnlyCollection(documentIds);
			RaiseNotesDocumentVisualFilterDataModified(documentIdList);
			m_documentManager.RaiseDocumentsChanged(documentIdList);
		}

	    /// <summary>
	    /// Does nothing when the document manager has no info for the ID.
	    /// </summary>
	    private void DeleteDocument(String documentId)
		{
			var info = m_documentManager.GetDocumentInfo(documentId);

			if (info != null)
			{
				// The flag stays set for the whole delete, so DocumentManager_DocumentsChanged
				// skips the deletion event that this call triggers.
				using (m_deletingDocument.SetValue(true))
					m_documentManager.DeleteDocument(info);
			}
		}

	    /// <summary>
	    /// Mirrors notes-document deletions into the notes tables. Deletions started by
	    /// DeleteDocument, while the flag is set, and deletions that come from sync are skipped.
	    /// </summary>
	    private void DocumentManager_DocumentsChanged(Object sender, DocumentChangedEventArgs e)
		{
			VerifyNotDisposed();

			if (!m_deletingDocument.Value && e.DocumentInfo.Kind == NotesDocument.DocumentKind && e.Operation == DocumentChangedOperation.Deleted && e.ChangedBy != DocumentChangedBy.Sync)
			{
				using (IConnector conn = m_db.CreateConnector())
				using (conn.BeginTransaction())
				{
					var notesDocumentId = NotesManagerSql.GetNotesDocumentIdFromDocumentId(conn, e.DocumentInfo.DocumentId);

					// The transaction is committed only when a matching notes document exists;
					// otherwise it is disposed without a commit.
					if (notesDocumentId != null)
					{
						var longOperationSql = NotesManagerSql.SetNotesDocumentIsDeleted(notesDocumentId.Value);
						conn.ExecuteNonQuery(longOperationSql.Text, longOperationSql.ParameterNamesAndValues);

						conn.CommitTransaction();
					}
				}

				// A sync is requested for every qualifying deletion, even when no notes document
				// row was found.
				RaiseSyncRequested();
			}
		}

		/// <summary>
		/// Inserts the note's content and attributes with the given sort keys and rank, passing the
		/// current time and a new GUID, and returns the helper's result.
		/// </summary>
		private static long AddNote(IConnector conn, long notesDocumentId, Note note, NoteSortKeyData sortKeyData, long rank)
		{
			RichTextContainer userTitleValueContainer = note.GetUserTitleValueContainer();
			RichTextContainer contentContainer = note.GetContentContainer();

			return NotesManagerSql.AddNoteToNotesDocument(
				conn,
				notesDocumentId,
				note.SyncId,
				note.Kind,
				note.GetDataValue(),
				sortKeyData,
				userTitleValueContainer,
				contentContainer,
				rank,
				note.Level,
				note.IndicatorKind,
				note.GetColorValue(),
				note.MarkupKind,
				note.MarkupStylePath,
				note.Created,
				DateTimeOffset.Now,
				note.ImportId,
				Guid.NewGuid(),
				false);
		}

		/// <summary>
		/// Rebuilds a note of the stored kind. Each kind requires its own data columns to be
		/// non-null and throws InvalidOperationException otherwise; an unknown kind throws
		/// ArgumentException.
		/// </summary>
		internal Note CreateNote(Int64? nId, NoteKind kind, NoteProperties noteProperties, NoteData data)
		{
			switch (kind)
			{
				case NoteKind.Unattached:
					return new UnattachedNote(nId, noteProperties);

				case NoteKind.Reference:
					if (data.DataTypeName == null || data.DataTypeReference == null)
						throw new InvalidOperationException("DataTypeName and DataTypeReference cannot be null.");

					DataTypeReference dataTypeReference = DataTypeUtility.TryLoadReference(data.DataTypeReference);
					// A reference that can't be loaded is logged, and the note becomes an
					// unattached note instead of failing the whole load.
					if (dataTypeReference == null)
					{
						Log.Error("Data type reference could not be loaded; treating note as unattached: " + data.DataTypeReference);
						return new UnattachedNote(nId, noteProperties);
					}

					// The stored type name must match the data type of the parsed reference, so
					// rows where they disagree are rejected.
					if (dataTypeReference.DataType.Name != data.DataTypeName)
						throw new InvalidOperationException("DataTypeName does not match the loaded reference's data type's name.");

					return new DataTypeReferenceNote(nId, noteProperties, dataTypeReference);

				case NoteKind.Headword:
					if (data.Headword == null || data.HeadwordLanguage == null)
						throw new InvalidOperationException("Headword and HeadwordLanguage cannot be null.");

					var language = new LanguageName(data.HeadwordLanguage);
					return new HeadwordNote(nId, noteProperties, data.Headword, language);

				case NoteKind.TextRange:
					if (data.ResourceId == null || data.SavedTextRange == null)
						throw new InvalidOperationException("ResourceId and SavedTextRange cannot be null.");

					// The range is not loaded here; the note receives the resource ID, the saved
					// range and the resource manager.
					return TextRangeNote.CreateDeferredTextRangeNote(nId, noteProperties, data.ResourceId, data.SavedTextRange, m_resourceManager);

				default:
					throw new ArgumentException(StringUtility.FormatInvariant("Unsupported NoteKind: {0}.", kind), "kind");
			}
		}

		/// <summary>
		/// Finds the notes document by its document ID and throws ArgumentException when none
		/// exists. If the document is flagged as lacking valid sort keys, the keys are recomputed
		/// first, so callers can rely on them before they query in sort order.
		/// </summary>
		private long FindNotesDocumentAndValidateSortKeys(IConnector conn, String documentId)
		{
			long notesDocumentId;
			Boolean hasValidSortKeys;
			using (IDataReader reader = conn.ExecuteReader("select Id, HasValidSortKeys from NotesDocuments where DocumentId = @DocumentId", "DocumentId", documentId))
			{
				if (!reader.Read())
					throw new ArgumentException("documentId is not a valid document ID", "documentId");

				notesDocumentId = reader.GetValue<long>(0);
				hasValidSortKeys = reader.GetValue<Boolean>(1);
			}

			if (!hasValidSortKeys)
				UpdateSortKeysForNotesDocument(conn, notesDocumentId);

			return notesDocumentId;
		}

		/// <summary>
		/// Performs the same check by notes document ID; returns true only when keys were
		/// recomputed.
		/// </summary>
		private Boolean UpdateSortKeysIfNecessary(IConnector conn, long notesDocumentId)
		{
			Boolean hasValidSortKeys;
			using (IDataReader reader = conn.ExecuteReader("select HasValidSortKeys from NotesDocuments where Id = @NotesDocumentId", "NotesDocumentId", notesDocumentId))
			{
				if (!reader.Read())
					throw new ArgumentException("notesDocumentId is not a valid document ID", "notesDocumentId");

				hasValidSortKeys = reader.GetValue<Boolean>(0);
			}

			if (!hasValidSortKeys)
			{
				UpdateSortKeysForNotesDocument(conn, notesDocumentId);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Computes keys for this document's notes that have neither key and are not unattached,
		/// then marks the document as valid. Because only keyless notes are selected, a rerun
		/// touches only notes whose keys are still null.
		/// </summary>
		private void UpdateSortKeysForNotesDocument(IConnector conn, long notesDocumentId)
		{
			var sortKeys = new List<NoteSortKey>();
			StringCache stringCache = new StringCache();
			using (IDataReader reader = conn.ExecuteReader(
				@"select Id, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage
					from Notes
					where NotesDocumentId = @NotesDocumentId and ReferenceSortKey is null and PositionSortKey is null and Kind != @UnattachedKind",
				"NotesDocumentId", notesDocumentId, "UnattachedKind", NoteKind.Unattached))
			{
				// All keys are collected before any update, so the reader is disposed before the
				// update commands run on the same connection.
				while (reader.Read())
				{
					long noteId = reader.GetValue<long>(0);
					var kind = (NoteKind)reader.GetValue<int>(1);
					// The columns starting at index 2 line up with the order that ReadNoteData
					// expects.
					var noteData = ReadNoteData(stringCache, reader, 2);
					NoteSortKeyData noteSortKeys = CreateNoteSortKeys(kind, noteData);

					sortKeys.Add(new NoteSortKey(noteId, noteSortKeys.ReferenceSortKey, noteSortKeys.PositionSortKey));
				}
			}

			foreach (NoteSortKey key in sortKeys)
			{
				conn.ExecuteNonQuery("update Notes set ReferenceSortKey = @ReferenceSortKey, PositionSortKey = @PositionSortKey where Id = @NoteId",
					"ReferenceSortKey", key.ReferenceSortKey, "PositionSortKey", key.PositionSortKey, "NoteId", key.Id);
			}

			// The flag is set even if some notes still got null keys, so those notes aren't
			// retried until the flag is cleared again.
			conn.ExecuteNonQuery("update NotesDocuments set HasValidSortKeys = 1 where Id = @NotesDocumentId", "NotesDocumentId", notesDocumentId);
		}

		/// <summary>
		/// Reference notes get their stored reference parsed directly. Text-range notes get a
		/// reference computed from the loaded range, which also comes back through textRange. If
		/// the resource can't be opened or the range can't be loaded, the result is null, and every
		/// other kind also returns null.
		/// </summary>
		private DataTypeReference LoadReferenceFromNoteData(NoteKind noteKind, NoteData noteData, out ResourceTextRange textRange)
		{
			textRange = null;

			switch (noteKind)
			{
				case NoteKind.Reference:
					return DataTypeUtility.TryLoadReference(noteData.DataTypeReference);

				case NoteKind.TextRange:
					Resource resource = m_resourceManager.OpenResource(noteData.ResourceId);
					textRange = (resource != null) ? ResourceUtility.TryLoadTextRange(resource, noteData.SavedTextRange) : null;
					return (textRange != null) ? TextRangeNote.ComputeEffectiveReference(textRange) : null;

				default:
					return null;
			}
		}

		/// <summary>
		/// When the data types differ, both references must be Bible references that convert to the
		/// same common Bible type; otherwise the cast or the Verify checks fail.
		/// </summary>
		private static int CompareReferences(DataTypeReference left, DataTypeReference right)
		{
			if (left.DataType != right.DataType)
			{
				left = ConvertToCommonBibleReference((BibleReference)left);
				Sytato.Utility.Verify.IsNotNull(left);

				right = ConvertToCommonBibleReference((BibleReference)right);
				Sytato.Utility.Verify.IsNotNull(right);

				Sytato.Utility.Verify.IsTrue(left.DataType == right.DataType);
			}

			// Ranges sort by beginning. On equal beginnings the ending comparison takes its
			// arguments in reverse order, so endings sort in the opposite direction.
			if (left.DataType is IRangedDataType)
			{
				DataTypeReference leftBeginning, leftEnding, rightBeginning, rightEnding;
				left.SplitRange(out leftBeginning, out leftEnding);
				right.SplitRange(out rightBeginning, out rightEnding);

				int result = leftBeginning.CompareTo(rightBeginning);
				if (result == 0)
					result = rightEnding.ComparePastEndToPastEnd(leftEnding);

				return result;
			}

			return left.CompareTo(right);
		}

		/// <summary>
		/// Renumbers ranks in the notes document so there is room between the preceding and
		/// succeeding ranks, and returns their new values through the ref parameters. Both must
		/// have values on entry.
		/// </summary>
		private static void AdjustRanks(IConnector conn, long notesDocumentId, ref long? precedingNoteRank, ref long? succeedingNoteRank)
		{
			Sytato.Utility.Verify.IsTrue(precedingNoteRank.HasValue && succeedingNoteRank.HasValue);

			// Notes with equal rank are ordered by creation time, which keeps their sequence
			// stable.
			var noteRanks = conn.ExecuteReader("select Id, Rank from Notes where NotesDocumentId = @NotesDocumentId order by Rank, Created", "NotesDocumentId", notesDocumentId)
				.DisposeAfter(reader => reader.ReadToEnd(r => new { NoteId = r.GetValue<long>(0), Rank = r.GetValue<long>(1), })).ToList();

			long rank = succeedingNoteRank.Value;
			// A placeholder with NoteId -1 goes before the first note that holds the succeeding
			// rank. If no note has that rank, placeholders are appended at the end instead.
			// Placeholders are skipped when ranks are written back.
			int rankListInsertionPoint = noteRanks.FindIndex(nr => nr.Rank == rank);
			if (rankListInsertionPoint != -1)
				noteRanks.Insert(rankListInsertionPoint, new { NoteId = -1L, Rank = 0L });
			else
			{
				noteRanks.Add(new { NoteId = -1L, Rank = 0L });
				noteRanks.Add(new { NoteId = -1L, Rank = succeedingNoteRank.Value });
			}

			// The adjusted ranks are indexed the same way as noteRanks.
			IList<long> adjustedRanks = noteRanks.FixRanks(n => n.Rank, DefaultRankGap);

			long? precedingNoteNewRank = null;
			long? succeedingNoteNewRank = null;
			for (int i = 0; i < adjustedRanks.Count; ++i)
			{
				long oldRank = noteRanks[i].Rank;
				long newRank = adjustedRanks[i];
				if (oldRank != newRank)
				{
					// Only the first changed entry whose old rank equals each given rank is
					// recorded.
					if (!precedingNoteNewRank.HasValue && oldRank == precedingNoteRank.Value)
						precedingNoteNewRank = newRank;
					else if (!succeedingNoteNewRank.HasValue && oldRank == succeedingNoteRank.Value)
						succeedingNoteNewRank = newRank;

					long noteId = noteRanks[i].NoteId;
					if (noteId != -1)
						conn.ExecuteNonQuery("update Notes set Rank = @Rank where Id = @NoteId", "Rank", newRank, "NoteId", noteId);
				}
			}

			// A rank that FixRanks left unchanged keeps its original value.
			precedingNoteRank = precedingNoteNewRank ?? precedingNoteRank;
			succeedingNoteRank = succeedingNoteNewRank ?? succeedingNoteRank;
		}

		/// <summary>
		/// Uses the effective reference when there is one; otherwise a headword note gets a
		/// headword key and any other note gets none. Only text-range notes with a loaded range get
		/// a position key.
		/// </summary>
		private NoteSortKeyData CreateNoteSortKeys(Note note)
		{
			Byte[] referenceSortKey;
			DataTypeReference reference = note.GetEffectiveReference();
			if (reference != null)
			{
				referenceSortKey = CreateReferenceSortKey(reference);
			}
			else
			{
				HeadwordNote headwordNote = note as HeadwordNote;
				referenceSortKey = (headwordNote != null) ? CreateReferenceSortKey(headwordNote.HeadwordLanguage, headwordNote.Headword) : null;
			}

			TextRangeNote textRangeNote = note as TextRangeNote;
			Byte[] positionSortKey = (textRangeNote != null && textRangeNote.TextRange != null) ? CreatePositionSortKey(textRangeNote.TextRange) : null;
			return new NoteSortKeyData(referenceSortKey, positionSortKey);
		}

		/// <summary>
		/// In this row-based variant, a headword key is built whenever no reference loaded and
		/// HeadwordLanguage is present, whatever the kind.
		/// </summary>
		private NoteSortKeyData CreateNoteSortKeys(NoteKind kind, NoteData noteData)
		{
			ResourceTextRange textRange;
			DataTypeReference reference = LoadReferenceFromNoteData(kind, noteData, out textRange);

			Byte[] referenceSortKey = null;
			if (reference != null)
				referenceSortKey = CreateReferenceSortKey(reference);
			else if (noteData.HeadwordLanguage != null)
				referenceSortKey = CreateReferenceSortKey(new LanguageName(noteData.HeadwordLanguage), noteData.Headword);

			Byte[] positionSortKey = (textRange != null) ? CreatePositionSortKey(textRange) : null;
			return new NoteSortKeyData(referenceSortKey, positionSortKey);
		}

		/// <summary>
		/// Clamps the relative position to the range 0 to 100, scales it by one million with
		/// rounding, and writes the result as four big-endian bytes, so byte order follows numeric
		/// order. For example, 12.5 becomes 12,500,000, stored as 00 BE BC 20; the maximum, 100,
		/// becomes 100,000,000, which fits in an int. Returns null when there is no relative
		/// position.
		/// </summary>
		private static Byte[] CreatePositionSortKey(ResourceTextRange textRange)
		{
			float? position = textRange.Position.RelativeResourcePosition;
			if (position.HasValue)
			{
				position = Math.Max(Math.Min(position.Value, 100f), 0f);
				int scaledPosition = (int)(position.Value * 1000000f + 0.5f);
				return new Byte[] { (Byte)(scaledPosition >> 24), (Byte)((scaledPosition >> 16) & 0xFF), (Byte)((scaledPosition >> 8) & 0xFF), (Byte)(scaledPosition & 0xFF) };
			}

			return null;
		}

		/// <summary>
		/// Runs the query on its own connection and builds a NoteInfo from columns 0 to 5 of each
		/// row. Column 6 is handed to setNoteAttachment, so the caller decides how the attachment
		/// is read.
		/// </summary>
		private ReadOnlyCollection<NoteInfo> ReadNoteInfos(IWorkState state, SqlQuery query, Action<NoteInfo, String> setNoteAttachment)
		{
			StringCache stringCache = new StringCache();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader(query.Text, query.ParameterNamesAndValues))
			{
				return reader.ReadToEnd(state, r =>
				{
					var noteInfo = new NoteInfo(
						documentId: stringCache.GetOrAdd(r.GetValue<String>(0)),
						syncId: r.GetValue<Guid>(1),
						noteIndicatorKind: (NoteIndicatorKind)r.GetValue<Int32>(2),
						color: r.GetValue<Int32?>(3),
						markupKind: (NoteMarkupKind)r.GetValue<Int32>(4),
						markupStylePath: stringCache.GetOrAdd(r.GetValue<String>(5)));

					setNoteAttachment(noteInfo, r.GetValue<String>(6));

					return noteInfo;
				});
			}
		}

		/// <summary>
		/// Works like ReadNoteInfos, but column 6 is a saved text range and column 7 is a resource
		/// ID. The attachment is set only when the resource opens and the range loads.
		/// </summary>
		private ReadOnlyCollection<NoteInfo> ReadTextRangeNoteInfos(IWorkState state, SqlQuery query)
		{
			StringCache stringCache = new StringCache();
			using (IConnector conn = m_db.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader(query.Text, query.ParameterNamesAndValues))
			{
				return reader.ReadToEnd(state, r =>
				{
					var noteInfo = new NoteInfo(
						documentId: stringCache.GetOrAdd(r.GetValue<String>(0)),
						syncId: r.GetValue<Guid>(1),
						noteIndicatorKind: (NoteIndicatorKind)r.GetValue<Int32>(2),
						color: r.GetValue<Int32?>(3),
						markupKind: (NoteMarkupKind)r.GetValue<Int32>(4),
						markupStylePath: stringCache.GetOrAdd(r.GetValue<String>(5)));
					Dictionary<String, Resource> cachedResources = new Dictionary<String, Resource>();
					Resource resource = cachedResources.GetOrAddValue(r.GetValue<String>(7), cachedResource => m_resourceManager.OpenResource(cachedResource));
					var savedTextRange = r.GetValue<String>(6);
					if ((resource != null) && !String.IsNullOrEmpty(savedTextRange))
					{
						var textRange = ResourceUtility.TryLoadTextRange(resource, savedTextRange);
						if (textRange != null)
							noteInfo.SetAttachment(savedTextRange, textRange);
					}
					return noteInfo;
				});
			}
		}

		/// <summary>
		/// Gets a System.Globalization.CompareInfo corresponding to a given language.
		/// </summary>
		/// <param name="language">The language for which we should provide a CompareInfo.</param>
		/// <remarks>Completing <see cref="m_loadCompareStringVersionsWorkItemController"/> must precede this method.</remarks>
		private CompareInfo GetCompareInfo(LanguageName language)
		{
			// Without this wait, a culture whose version is stored but not yet loaded would look
			// new and be recorded again.
			m_loadCompareStringVersionsWorkItemController.AsyncWorkItem.Wait();

			CompareInfo compareInfo = CultureInfoUtility.CreateSpecificCulture(language).CompareInfo;

			Boolean isNewCompareInfo = false;
			// The check and the add happen together under the lock, so concurrent callers record
			// each culture once; the background write starts outside the lock.
			lock (m_lock)
			{
				if (!m_compareStringVersions.ContainsKey(compareInfo.Name))
				{
					m_compareStringVersions.Add(compareInfo.Name, CompareInfoUtility.GetCompareStringVersion(compareInfo));
					isNewCompareInfo = true;
				}
			}

			if (isNewCompareInfo)
				AsyncWorker.Start(m_workGroup, WriteCompareStringVersionsWork());

			return compareInfo;
		}

		/// <summary>
		/// The key is a 0xC0 prefix, the language name in UTF-8, a zero separator, and then the
		/// collation key. The collation ignores case, non-spacing marks and symbols, so headwords
		/// that differ only in those get the same key.
		/// </summary>
		private Byte[] CreateReferenceSortKey(LanguageName language, String headword)
		{
			SortKey sortKey = GetCompareInfo(language).GetSortKey(headword, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace | CompareOptions.IgnoreSymbols);
			List<GetBytesHandler> bytesHandlers = new List<GetBytesHandler>
			{
				GetBytesUtility.CreateHandler(new Byte[] { 0xC0 }),
				GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(language.ToString())),
				GetBytesUtility.CreateHandler(new Byte[] { 0 }),
				GetBytesUtility.CreateHandler(sortKey.KeyData),
			};
			return JoinBytes(bytesHandlers);
		}

		/// <summary>
		/// The key is a one-byte group prefix, an identifying segment and the reference's start
		/// sort key. Bible references that convert to a common type use 0x01 plus that type's list
		/// index and no name. Other Bible references use 0x20 and the type name minus its first six
		/// characters, and non-Bible references use 0x80 and the full type name; names are ended by
		/// a zero byte.
		/// </summary>
		private static Byte[] CreateReferenceSortKey(DataTypeReference reference)
		{
			var bytesHandlers = new List<GetBytesHandler>();

			BibleReference bibleReference = reference as BibleReference;
			if (bibleReference != null)
			{
				BibleReference bibleConversion = ConvertToCommonBibleReference(bibleReference);
				if (bibleConversion != null)
				{
					bytesHandlers.Add(GetBytesUtility.CreateHandler(new Byte[] { (byte)(0x01 + s_commonBibleDataTypes.IndexOf(bibleConversion.DataType)) }));
					bytesHandlers.Add(bibleConversion.GetStartSortKey);
				}
				else
				{
					bytesHandlers.Add(GetBytesUtility.CreateHandler(new Byte[] { 0x20 }));
					bytesHandlers.Add(GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(bibleReference.DataType.Name.Substring(6))));
					bytesHandlers.Add(GetBytesUtility.CreateHandler(new Byte[] { 0 }));
					bytesHandlers.Add(bibleReference.GetStartSortKey);
				}
			}
			else
			{
				bytesHandlers.Add(GetBytesUtility.CreateHandler(new Byte[] { unchecked((Byte)0x80) }));
				bytesHandlers.Add(GetBytesUtility.CreateHandler(Encoding.UTF8.GetBytes(reference.DataType.Name)));
				bytesHandlers.Add(GetBytesUtility.CreateHandler(new Byte[] { 0 }));
				bytesHandlers.Add(reference.GetStartSortKey);
			}

			return JoinBytes(bytesHandlers);
		}

		/// <summary>
		/// Returns the reference unchanged if its type is already a common one. Otherwise it takes
		/// the first result from the first common type, in list order, whose conversion yields at
		/// least one result, and returns null if none does.
		/// </summary>
		private static BibleReference ConvertToCommonBibleReference(BibleReference bibleReference)
		{
			foreach (BibleDataType bibleDataType in s_commonBibleDataTypes)
			{
				if (bibleReference.DataType == bibleDataType)
					return bibleReference;
				if (bibleReference.CanConvertTo(bibleDataType))
				{
					ReadOnlyCollection<DataTypeReference> bibleConversion = bibleReference.ConvertTo(bibleDataType);
					if (bibleConversion.Any())
						return (BibleReference)bibleConversion[0];
				}
			}
			return null;
		}

		/// <summary>
		/// The joiner is called twice: first without a buffer to learn the total length, then to
		/// fill an array of exactly that size.
		/// </summary>
		private static byte[] JoinBytes(List<GetBytesHandler> getBytesHandlers)
		{
			var getBytesResult = GetBytesUtility.JoinBytes(null, 0, null, null, null, getBytesHandlers);
			var joinedBytes = new byte[getBytesResult.Length];
			GetBytesUtility.JoinBytes(joinedBytes, 0, null, null, null, getBytesHandlers);
			return joinedBytes;
		}

		private EventHandler m_syncRequested;

		/// <summary>
		/// Add and remove use a compare-and-swap loop instead of a lock. The combined delegate is
		/// stored only if the field still holds the value it was built from; otherwise the loop
		/// retries with the current value.
		/// </summary>
		private event EventHandler SyncRequested
		{
			add
			{
				EventHandler original;
				EventHandler current = m_syncRequested;
				do
				{
					original = current;
					current = Interlocked.CompareExchange(ref m_syncRequested, (EventHandler)Delegate.Combine(original, value), original);
				}
				while (current != original);
			}
			remove
			{
				EventHandler original;
				EventHandler current = m_syncRequested;
				do
				{
					original = current;
					current = Interlocked.CompareExchange(ref m_syncRequested, (EventHandler)Delegate.Remove(original, value), original);
				}
				while (current != original);
			}
		}

		private void RaiseSyncRequested() => EventHandlerUtility.Raise(m_syncRequested, this);
	}
}
