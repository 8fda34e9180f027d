using Lorvinix.InterlinearDocumentServices;
using Lorvinix.InterlinearDocumentServices.Client.Sync;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Utility;
using Sytato.Utility.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	public sealed partial class InterlinearManager
	{
		#region OurSyncClientRepository

		// Acts like an adapter between the Lorvinix service library and our database
		private sealed partial class OurSyncClientRepository : Lorvinix.InterlinearDocumentServices.Client.Sync.SyncClientRepository
		{
			private sealed partial class SyncItemIntegrator
			{
				private void InsertOrUpdateItem(SyncItem item, string uploadId)
				{
					// Item kinds not listed here fall through without any change to the database
					// and without a notification.
					switch(item.SyncId.Kind)
					{
						case SyncItemKind.DocumentHeading:
							InsertOrUpdateDocumentHeadingSyncItem((DocumentHeadingSyncItem)item, uploadId);
							break;
						case SyncItemKind.LineDefinition:
							InsertOrUpdateLineDefinitionSyncItem((LineDefinitionSyncItem)item, uploadId);
							break;
						case SyncItemKind.Fragment:
							InsertOrUpdateFragmentSyncItem((FragmentSyncItem)item, uploadId);
							break;
						case SyncItemKind.Word:
							InsertOrUpdateWordSyncItem((WordSyncItem)item, uploadId);
							break;
						case SyncItemKind.Preferences:
							InsertOrUpdatePreferencesSyncItem((PreferencesSyncItem)item, uploadId);
							break;
					}
				}

				/// <summary>
				/// Applies one word (segment) item. Its values, merges and notes for every line are
				/// replaced as a whole rather than merged with what is stored. Nothing is written
				/// or raised when a local edit is in progress.
				/// </summary>
				private void InsertOrUpdateWordSyncItem(WordSyncItem item, string uploadId)
				{
					string externalId;
					// Collects the word itself and every word it merges with, so the change
					// notification covers all affected words.
					var wordNumbers = new List<string>();
					using(var conn = CreateConnector())
					using(conn.OpenConnection())
					using(conn.BeginTransaction())
					{
						// We want to avoid overwriting local changes in the middle of edits
						if(!CanOverwriteItem(conn, item.SyncId, uploadId))
							return;

						// The document row is keyed by the heading's sync id. A word that arrives
						// before its heading therefore attaches to the same row that the heading
						// item later fills in.
						string documentKey = SyncId.CreateHeadingId(item.SyncId.DocId).Render();
						long documentId = GetDocumentIdOrCreatePlaceholder(conn, documentKey);

						string wordNumber = SyncIdUtility.DecodeWordNumber(item.SyncId.WordId);
						wordNumbers.Add(wordNumber);
						long? segmentId = DatabaseActions.GetSegmentId(conn, documentId, wordNumber);
						// An existing segment is marked UploadSucceeded when this apply confirms
						// our own upload (uploadId set). Otherwise it stays NotSynced. A new
						// insert is always NotSynced.
						if(segmentId.HasValue)
						{
							// First, update the existing segment
							var syncState = uploadId == null ? SyncItemState.NotSynced : SyncItemState.UploadSucceeded;
							DatabaseActions.UpdateSegmentAndClearLastUploadId(conn, segmentId.Value, item.Version, item.Epoch, syncState, item.ModifiedDate.ToIso8601(), item.ExtraPropertiesJson);

							// Clear the existing segment datas and merged segment datas and notes for all the lines
							DeleteSegmentDatasAndMergedSegmentDatasAndNotesForAllLines(conn, documentId, segmentId.Value);
						}
						else
						{
							// This is the first time this word has been seen, so insert it
							segmentId = DatabaseActions.InsertSegment(conn, documentId, wordNumber, item.Version, item.Epoch, SyncItemState.NotSynced, item.ModifiedDate.ToIso8601(), item.ExtraPropertiesJson);
						}

						// Insert segment datas and merged segment datas and notes
						foreach(var kvp in item.Lines)
						{
							string rawLineId = kvp.Key.Render();
							LineInfo lineInfo = kvp.Value;
							bool hasLanguage;
							// The placeholder line may be created here, so the line row exists
							// before any segment data refers to it.
							int lineId = GetLineIdOrCreatePlaceholder(conn, documentId, rawLineId, out hasLanguage);
							foreach(string value in lineInfo.Values.EmptyIfNull())
							{
								// Folded values are stored only for lines with a language. A
								// placeholder line has none yet, so its values get a null folding.
								string foldedValue = hasLanguage ? s_indexFolder.Fold(value) : null;
								DatabaseActions.InsertSegmentData(conn, segmentId.Value, lineId, value, foldedValue);
							}
							if(lineInfo.Merge != null)
							{
								DatabaseActions.InsertMergedSegmentData(conn, segmentId.Value, lineId, lineInfo.Merge);
								// The merge target is a word number, so it is reported as changed
								// alongside this word.
								wordNumbers.Add(lineInfo.Merge);
							}
							if(lineInfo.Note != null)
								DatabaseActions.InsertNote(conn, segmentId.Value, lineId, lineInfo.Note);
						}

						// Read inside the transaction so the id matches the committed state. The
						// notification below is raised only after commit and is skipped when the
						// item was not applied.
						externalId = DatabaseActions.GetDocumentExternalId(conn, documentId);
						conn.CommitTransaction();
					}

					ReadOnlyCollection<WordNumberReference> wordNumberReferences = wordNumbers.Select(InterlinearDatabaseUtility.LoadWordNumberReference).ToReadOnlyCollection();
					m_manager.RaiseSegmentsChanged(externalId, wordNumberReferences);
				}

				/// <summary>
				/// Must run before the new values are inserted, or the fresh rows would be deleted
				/// too.
				/// </summary>
				private static void DeleteSegmentDatasAndMergedSegmentDatasAndNotesForAllLines(IConnector conn, long documentId, long segmentId)
				{
					// Fetch all the lines in the document
					// Note that new lines (in this batch of changes) will have already been inserted at this point
					ReadOnlyCollection<int> lineIds = DatabaseActions.GetLineIds(conn, documentId);

					// Delete the segment datas and merged segment datas and notes for all the lines
					foreach(int lineId in lineIds)
					{
						DatabaseActions.DeleteSegmentDatas(conn, segmentId, lineId);
						DatabaseActions.DeleteMergedSegmentData(conn, segmentId, lineId);
						DatabaseActions.DeleteNote(conn, segmentId, lineId);
					}
				}

				/// <summary>
				/// Applies one fragment item. The fragment is keyed by the word number decoded from
				/// the fragment id, so there is one fragment row per word number in a document.
				/// </summary>
				private void InsertOrUpdateFragmentSyncItem(FragmentSyncItem item, string uploadId)
				{
					string externalId;
					WordNumberReference reference;
					using(var conn = CreateConnector())
					using(conn.OpenConnection())
					using(conn.BeginTransaction())
					{
						// We want to avoid overwriting local changes in the middle of edits
						if(!CanOverwriteItem(conn, item.SyncId, uploadId))
							return;

						string documentKey = SyncId.CreateHeadingId(item.SyncId.DocId).Render();
						long documentId = GetDocumentIdOrCreatePlaceholder(conn, documentKey);

						string wordNumber = SyncIdUtility.DecodeWordNumber(item.SyncId.FragmentId);
						long? fragmentId = DatabaseActions.GetFragmentId(conn, documentId, wordNumber);

						// An unknown status throws here, before CommitTransaction is reached, so
						// nothing from this item is committed.
						InterlinearStatus status = MapStatus(item.Status);

						if(fragmentId.HasValue)
						{
							// UploadSucceeded only when this apply confirms our own upload.
							// Otherwise NotSynced, as with a fresh insert.
							SyncItemState syncState = uploadId == null ? SyncItemState.NotSynced : SyncItemState.UploadSucceeded;
							DatabaseActions.UpdateFragmentAndClearLastUploadId(conn, fragmentId.Value, item.Version, item.Epoch, syncState, item.ModifiedDate.ToIso8601(), status, item.Translation, item.ExtraPropertiesJson);
						}
						else
						{
							DatabaseActions.InsertFragment(conn, documentId, wordNumber, item.Version, item.Epoch, SyncItemState.NotSynced, item.ModifiedDate.ToIso8601(), status, item.Translation, item.ExtraPropertiesJson);
						}

						externalId = DatabaseActions.GetDocumentExternalId(conn, documentId);
						reference = InterlinearDatabaseUtility.LoadWordNumberReference(wordNumber);
						conn.CommitTransaction();
					}

					// Raised outside the transaction, after commit, so listeners read committed
					// data.
					m_manager.RaiseFragmentChanged(externalId, reference);
				}

				/// <summary>
				/// The mapping must stay one-to-one with the service enum. Any new service value
				/// throws rather than being stored under a wrong status.
				/// </summary>
				private static InterlinearStatus MapStatus(FragmentStatus fragmentStatus)
				{
					switch(fragmentStatus)
					{
						case FragmentStatus.NotStarted:
							return InterlinearStatus.NotStarted;
						case FragmentStatus.InProgress:
							return InterlinearStatus.InProgress;
						case FragmentStatus.Complete:
							return InterlinearStatus.Complete;
						case FragmentStatus.Approved:
							return InterlinearStatus.Approved;
						default:
							throw new InvalidOperationException("Unknown FragmentStatus: {0}".FormatInvariant(fragmentStatus));
					}
				}

				/// <summary>
				/// Applies one line definition, creating a placeholder document and placeholder
				/// lines for any suggest or complete source line it names.
				/// </summary>
				private void InsertOrUpdateLineDefinitionSyncItem(LineDefinitionSyncItem item, string uploadId)
				{
					string externalId = null;

					using(var conn = CreateConnector())
					using(conn.OpenConnection())
					using(conn.BeginTransaction())
					{
						// We want to avoid overwriting local changes in the middle of edits
						var canOverwrite = CanOverwriteItem(conn, item.SyncId, uploadId);
						if(!canOverwrite)
							return;

						// Compute the placeholder document ID and insert the line definition's type and suggest/complete information
						var docId = SyncId.CreateHeadingId(item.SyncId.DocId).Render();
						long documentId = GetDocumentIdOrCreatePlaceholder(conn, docId);
						InterlinearLineKind kind;
						string language, listValues, glossSource, regex, suggestResourceLineName, suggestFoldings, completeResourceLineName, completeMatchQuery;
						long? suggestLineId;
						long? completeLineId;
						int? completeOccurrenceCount;
						Nullable<InterlinearCompleteOccurrenceKind> completeOccurrenceKind;
						bool? completeAllWords;
						// Mapping may insert placeholder lines, so it must run inside this
						// transaction and before this line is looked up.
						MapDatabaseValues(conn, documentId, item, out kind, out language, out listValues, out glossSource, out regex, out suggestLineId, out suggestResourceLineName, out suggestFoldings, out completeAllWords, out completeLineId, out completeResourceLineName, out completeOccurrenceCount, out completeOccurrenceKind, out completeMatchQuery);

						// Insert the line
						string lineKey = item.SyncId.Render();
						int? lineId = DatabaseActions.GetLineId(conn, lineKey);
						if(lineId.HasValue)
						{
							// Update the line and clear the last upload ID
							SyncItemState syncState = uploadId == null ? SyncItemState.NotSynced : SyncItemState.UploadSucceeded;
							DatabaseActions.UpdateLineAndClearLastUploadId(conn, lineId.Value, item.IsDeleted, item.Version, item.Epoch, syncState, item.ModifiedDate.ToIso8601(), item.Title, kind, language, item.Type.DataType, listValues, glossSource, suggestLineId, suggestResourceLineName, suggestFoldings, regex, completeAllWords, completeLineId, completeResourceLineName, completeOccurrenceCount, completeOccurrenceKind, completeMatchQuery, item.ExtraPropertiesJson);
						}
						else
						{
							// Insert the line
							DatabaseActions.InsertLine(conn, documentId, lineKey, item.IsDeleted, item.Version, item.Epoch, SyncItemState.NotSynced, item.ModifiedDate.ToIso8601(), item.Title, kind, language, item.Type.DataType, listValues, glossSource, suggestLineId, suggestResourceLineName, suggestFoldings, regex, completeAllWords, completeLineId, completeResourceLineName, completeOccurrenceCount, completeOccurrenceKind, completeMatchQuery, item.ExtraPropertiesJson);
						}

						// Check if we should delete the document and all of its associated data rather than adding it or updating it
						var shouldDeleteDocument = SyncStateManager.ShouldDeleteDocumentAndAssociatedData(conn, documentId);
						if(shouldDeleteDocument)
						{
							DatabaseActions.DeleteDocumentAndAssociatedData(conn, documentId);
						}
						else
						{
							externalId = DatabaseActions.GetDocumentExternalId(conn, documentId);
						}

						// Commit the transaction
						conn.CommitTransaction();
					}

					// Notify the client of the pertinent events
					if(externalId != null)
						m_manager.RaiseLinesChanged(externalId);
				}

				private static void MapDatabaseValues(IConnector conn, long documentId, LineDefinitionSyncItem lineDefinitionSyncItem, out InterlinearLineKind kind, out string language, out string listValues, out string glossSource, out string regex, out long? suggestLineId, out string suggestResourceLineName, out string suggestFoldings, out bool? completeAllWords, out long? completeLineId, out string completeResourceLineName, out int? completeOccurrenceCount, out Nullable<InterlinearCompleteOccurrenceKind> completeOccurrenceKind, out string completeMatchQuery)
				{
					kind = MapLineKind(lineDefinitionSyncItem.Type.Kind);
					// List values are stored joined with ";". Null or empty lists are stored as
					// null, not as an empty string.
					listValues = lineDefinitionSyncItem.Type.List.IsNullOrEmpty() ? null : lineDefinitionSyncItem.Type.List.Join(";");
					MapTextLineDatabaseValues(lineDefinitionSyncItem, out language, out glossSource, out regex); // text lines have an additional language, gloss source, and regex
					MapLineSuggestDatabaseValues(conn, documentId, lineDefinitionSyncItem, out suggestLineId, out suggestResourceLineName, out suggestFoldings);
					MapLineCompleteDatabaseValues(conn, documentId, lineDefinitionSyncItem, out completeAllWords, out completeLineId, out completeResourceLineName, out completeOccurrenceCount, out completeOccurrenceKind, out completeMatchQuery);
				}

				/// <summary>
				/// Only text lines carry language, regex and gloss source. Other kinds leave all
				/// three null.
				/// </summary>
				private static void MapTextLineDatabaseValues(LineDefinitionSyncItem item, out string language, out string glossSource, out string regex)
				{
					language = null;
					glossSource = null;
					regex = null;
					if(item.Type.Text != null)
					{
						language = item.Type.Text.Language;
						regex = item.Type.Text.Regex;
						if(item.Type.Text.GlossSource != null)
							glossSource = item.Type.Text.GlossSource.ToParametersDictionary().ToString();
					}
				}

				private static void MapLineSuggestDatabaseValues(IConnector conn, long documentId, LineDefinitionSyncItem lineDefinitionSyncItem, out long? suggestLineId, out string suggestResourceLineName, out string suggestFoldings)
				{
					// Set the defaults (in case suggest is not specified)
					suggestLineId = null;
					suggestResourceLineName = null;
					suggestFoldings = null;

					// If suggest is not specified, return early
					if(lineDefinitionSyncItem.Suggest == null)
						return;

					// If there's a document line to suggest against
					if(lineDefinitionSyncItem.Suggest.DocumentLine != null)
					{
						// Compute its ID
						var rawLineId = SyncId.CreateLineId(lineDefinitionSyncItem.SyncId.DocId, lineDefinitionSyncItem.Suggest.DocumentLine).Render();

						// Get that line ID or create a placeholder line to get it
						suggestLineId = GetLineIdOrCreatePlaceholder(conn, documentId, rawLineId);
					}

					// Store the resource line's name
					suggestResourceLineName = lineDefinitionSyncItem.Suggest.ResourceLine;

					// Store the suggest's foldings
					suggestFoldings = lineDefinitionSyncItem.Suggest.Foldings.IsNullOrEmpty() ? null : lineDefinitionSyncItem.Suggest.Foldings.Join(";");
				}

				private static void MapLineCompleteDatabaseValues(IConnector conn, long documentId, LineDefinitionSyncItem lineDefinitionSyncItem, out bool? completeAllWords, out long? completeLineId, out string completeResourceLineName, out int? completeOccurrenceCount, out Nullable<InterlinearCompleteOccurrenceKind> completeOccurrenceKind, out string completeMatchQuery)
				{
					completeAllWords = null;
					completeLineId = null;
					completeResourceLineName = null;
					completeOccurrenceCount = null;
					completeOccurrenceKind = null;
					completeMatchQuery = null;

					if(lineDefinitionSyncItem.Complete == null)
						return;

					var occurrence = lineDefinitionSyncItem.Complete.Occurrence;
					var match = lineDefinitionSyncItem.Complete.Match;

					// The occurrence's source wins over the match's source when both are present.
					var source = occurrence != null ? occurrence.Source : match != null ? match.Source : null;
					if(source != null)
					{
						// A document line takes precedence; the resource line name is kept only
						// when no document line is given.
						if(source.DocumentLine != null)
						{
							var rawLineId = SyncId.CreateLineId(lineDefinitionSyncItem.SyncId.DocId, source.DocumentLine).Render();
							completeLineId = GetLineIdOrCreatePlaceholder(conn, documentId, rawLineId);
						}
						else if(source.ResourceLine != null)
							completeResourceLineName = source.ResourceLine;
					}

					// Exactly one of occurrence, match or all-words is stored, in that priority
					// order. The others stay null.
					if(occurrence != null)
					{
						// Occurrence
						completeOccurrenceCount = occurrence.Count;
						completeOccurrenceKind = MapCompleteOccurrenceKind(occurrence.Kind);
					}
					else if(match != null)
						// Match
						completeMatchQuery = match.Query;
					else
						// All Words
						completeAllWords = lineDefinitionSyncItem.Complete.AllWords;
				}

				/// <summary>
				/// Converted service line kind to our line kind
				/// </summary>
				private static InterlinearLineKind MapLineKind(LineDefinitionTypeKind lineDefinitionTypeKind)
				{
					switch(lineDefinitionTypeKind)
					{
						case LineDefinitionTypeKind.Text:
							return InterlinearLineKind.Text;
						case LineDefinitionTypeKind.Number:
							return InterlinearLineKind.Number;
						case LineDefinitionTypeKind.List:
							return InterlinearLineKind.List;
						case LineDefinitionTypeKind.DataType:
							return InterlinearLineKind.DataType;
						default:
							throw new InvalidOperationException("Unknown LineDefinitionTypeKind: {0}".FormatInvariant(lineDefinitionTypeKind));
					}
				}

				/// <summary>
				/// Converted service occurrence kind to our line complete occurrence kind
				/// </summary>
				private static InterlinearCompleteOccurrenceKind MapCompleteOccurrenceKind(OccurrenceKind occurrenceKind)
				{
					switch(occurrenceKind)
					{
						case OccurrenceKind.More:
							return InterlinearCompleteOccurrenceKind.AtLeast;
						case OccurrenceKind.Less:
							return InterlinearCompleteOccurrenceKind.AtMost;
						default:
							throw new InvalidOperationException("Unknown OccurrenceKind: {0}".FormatInvariant(occurrenceKind));
					}
				}

				private void InsertOrUpdateDocumentHeadingSyncItem(DocumentHeadingSyncItem item, string uploadId)
				{
					// A heading must carry an external id; the stored form is lowercase without
					// dashes.
					Verify.IsNotNull(item.ExternalId);
					string documentExternalId = item.ExternalId.Value.ToLowerNoDashString();
					string documentKey;

					using(var conn = CreateConnector())
					using(conn.OpenConnection())
					using(conn.BeginTransaction())
					{
						// We want to avoid overwriting local changes in the middle of edits
						var canOverwrite = CanOverwriteItem(conn, item.SyncId, uploadId);
						if(!canOverwrite)
							return;

						// Insert the document
						documentKey = item.SyncId.Render();
						// Looks up by sync key, so a placeholder made by an earlier word, line or
						// preferences item is updated here rather than duplicated.
						long? id = DatabaseActions.GetDocumentId(conn, documentKey);
						if(id != null)
						{
							// Update the document and clear the last upload ID
							var syncState = uploadId == null ? SyncItemState.NotSynced : SyncItemState.UploadSucceeded;
							DatabaseActions.UpdateDocumentAndClearLastUploadId(conn, id.Value, documentExternalId, item.Version, item.Epoch, syncState, item.ModifiedDate.ToIso8601(), item.Title, item.GroupId, item.ResourceId, item.References.Join(";"), item.ExtraPropertiesJson);
						}
						else
						{
							// Insert the document
							DatabaseActions.InsertDocument(conn, documentExternalId, documentKey, item.Version, item.Epoch, SyncItemState.NotSynced, item.ModifiedDate.ToIso8601(), item.Title, item.GroupId, item.ResourceId, item.References.Join(";"), item.ExtraPropertiesJson);
						}

						// Commit the transaction
						conn.CommitTransaction();
					}

					// Notify the client of the pertinent events
					string externalDocumentId = CreateExternalDocumentId(documentExternalId);
					// No document manager update happens when no external document id can be
					// formed from the stored id.
					if(externalDocumentId != null)
						m_manager.InvokeIfDocumentManagerIsNotDisposing((documentManager) => documentManager.CreateOrUpdate(InterlinearDocument.DocumentKind, externalDocumentId, item.Title, ListUtility.CreateReadOnlyCollection<DataTypeReference>(), null));
				}

				/// <summary>
				/// Applies the single preferences record of a document, creating a placeholder
				/// document when the heading has not arrived yet.
				/// </summary>
				private void InsertOrUpdatePreferencesSyncItem(PreferencesSyncItem item, string uploadId)
				{
					string externalId;

					using(var conn = CreateConnector())
					using(conn.OpenConnection())
					using(conn.BeginTransaction())
					{
						// We want to avoid overwriting local changes in the middle of edits
						var canOverwrite = CanOverwriteItem(conn, item.SyncId, uploadId);
						if(!canOverwrite)
							return;

						string documentKey = SyncId.CreateHeadingId(item.SyncId.DocId).Render();
						long documentId = GetDocumentIdOrCreatePlaceholder(conn, documentKey);

						long? prefsId = DatabaseActions.GetPreferencesId(conn, documentId);

						if(prefsId.HasValue)
						{
							var syncState = uploadId == null ? SyncItemState.NotSynced : SyncItemState.UploadSucceeded;
							DatabaseActions.UpdatePreferencesAndClearLastUploadId(conn, prefsId.Value, item.Version, item.Epoch, syncState, item.ModifiedDate.ToIso8601(), item.Values, item.ExtraPropertiesJson);
						}
						else
						{
							DatabaseActions.InsertPreferences(conn, documentId, item.Version, item.Epoch, SyncItemState.NotSynced, item.ModifiedDate.ToIso8601(), item.Values, item.ExtraPropertiesJson);
						}

						externalId = DatabaseActions.GetDocumentExternalId(conn, documentId);
						conn.CommitTransaction();
					}

					m_manager.RaisePreferencesChanged(externalId);
				}

				/// <summary>
				/// Returns the existing row id, or inserts a placeholder row under the same key.
				/// Callers rely on always getting a usable id.
				/// </summary>
				private static long GetDocumentIdOrCreatePlaceholder(IConnector conn, string syncId)
				{
					long? documentId = DatabaseActions.GetDocumentId(conn, syncId);
					if(documentId == null)
					{
						// The line definition sync item must have come before the document heading
						// We'll need to create/update this later
						return DatabaseActions.InsertPlaceholderDocument(conn, syncId);
					}
					else
					{
						return documentId.Value;
					}
				}

				private static int GetLineIdOrCreatePlaceholder(IConnector conn, long documentId, string syncId)
				{
					int? lineId = DatabaseActions.GetLineId(conn, syncId);
					if(lineId == null)
					{
						// The segment or line definition sync item must have come before this line definition
						// We'll need to create the line later, if one is not already created
						return DatabaseActions.InsertPlaceholderLine(conn, documentId, syncId);
					}
					else
					{
						return lineId.Value;
					}
				}

				/// <summary>
				/// Same as the overload above, but also reports whether the line has a language. A
				/// newly made placeholder never has one.
				/// </summary>
				private static int GetLineIdOrCreatePlaceholder(IConnector conn, long documentId, string syncId, out bool hasLanguage)
				{
					// Get the line ID
					int? lineId = DatabaseActions.GetLineId(conn, syncId);

					// Get the "hasLanguage" flag
					if(lineId != null)
					{
						// Fetch the language
						var lineLanguage = conn.ExecuteScalar<string>("select Language from Lines where Id = @Id limit 1;", "Id", lineId.Value);

						// Determine if we have a language
						hasLanguage = lineLanguage != null;
					}
					else
					{
						// We must have a placeholder line and therefore do not have language yet
						lineId = DatabaseActions.InsertPlaceholderLine(conn, documentId, syncId);
						hasLanguage = false;
					}

					// Return the line ID
					return lineId.Value;
				}
			}
		}

		#endregion
	}
}
