/*
 * Builds upload sync items from the local Documents, Lines and Fragments tables and marks the rows
 * it picks up as Submitting. Each Create…AndSetSyncStateToSubmitting method selects rows that have
 * a sync id and a state in the set returned by GetSyncStateInClause. It skips rows that cannot be
 * sent, converts the rest into SyncItem objects, and writes the Submitting state before returning.
 * Line definitions also need the line-id-to-sync-id map and a group of static factory helpers,
 * which turn the stored kind, suggest and complete columns into the service's line definition
 * types.
 */
using System;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.DigitalLibrary.Resources.InterlinearDatabase;
using Sytato.Utility;
using Sytato.Utility.Data;
using Lorvinix.InterlinearDocumentServices;
using Lorvinix.InterlinearDocumentServices.Client.Sync;
using Lorvinix.InterlinearDocumentServices.ResourceLists;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.Interlinear
{
	public sealed partial class InterlinearManager : DocumentKindManager
	{
		private sealed partial class OurSyncClientRepository : Lorvinix.InterlinearDocumentServices.Client.Sync.SyncClientRepository
		{
			/// <summary>
			/// Creates the SyncItem for each uploadable item in the database.
			/// </summary>
			private sealed partial class SyncItemFactory
			{
				/// <summary>
				/// Opens a single connection and builds the line-id-to-sync-id map once, then
				/// reuses both for every requested sync id instead of rebuilding them per item;
				/// items that come back null are left out of the result.
				/// </summary>
				public ReadOnlyCollection<SyncItem> CreateSyncItems(IEnumerable<SyncId> syncIds)
				{
					using (var conn = CreateConnector())
					using (conn.OpenConnection())
					{
						ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap = CreateLineIdToSyncIdMap(conn);

						// The query is lazy, so it must be materialized by ToReadOnlyCollection
						// here, inside the using blocks; enumerating it after return would run
						// CreateSyncItem against a disposed connection.
						var result = syncIds.Select(syncId => CreateSyncItem(conn, syncId, lineIdToSyncIdMap))
						.WhereNotNull()
						.ToReadOnlyCollection();

						return result;
					}
				}

				/// <summary>
				/// Selects document rows whose state matches the clause. It returns one document
				/// sync item per row whose title fits, and marks those rows Submitting.
				/// </summary>
				private static ReadOnlyCollection<SyncItem> CreateDocumentHeadingsAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					List<long> ids = new List<long>();
					List<SyncItem> result = new List<SyncItem>();

					string syncStateInClause = GetSyncStateInClause(includeErrorItems);

					using (
						IDataReader reader = conn.ExecuteReader(
						StringUtility.FormatInvariant(@"
						select Id, SyncId, IsDeleted, Version, Epoch, SyncState, ModifiedDate, Title, ExtraPropertiesJson
						from Documents
						where SyncId is not null and SyncState in ({0});
						", syncStateInClause)
						)
					)
					{
						while (reader.Read())
						{
							long id = reader.GetInt64(0);
							string s = reader.GetString(1);
							SyncId syncId = SyncId.Parse(s);
							bool isDeleted = reader.GetBoolean(2);
							long? version = reader.GetValue<long?>(3);
							int? epoch = reader.GetValue<int?>(4);
							SyncItemState syncState = reader.GetValue<SyncItemState>(5);
							string modifiedDateString = reader.GetString(6);
							DateTimeOffset modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
							string title = reader.GetString(7);
							string extraPropertiesJson = reader.GetValue<string>(8);

							// Over-long titles are skipped before the id is collected, so such a
							// row is neither sent nor marked Submitting; it keeps its state and is
							// selected again on every later pass until the title is shortened.
							if (title.Length > DocumentHeadingSyncItem.MaxTitleLength)
							{
								continue;
							}

							// Rows already in Submitting are still sent but are left out of the
							// update, so the write touches only rows whose state actually changes.
							if (syncState != SyncItemState.Submitting)
							{
								ids.Add(id);
							}

							result.Add(
								CreateDocumentSyncItem(conn, syncId)
							);
						}
					}

					// We have to store changes to the database before we return from this method.
					// Otherwise, we can run into the situation where the serializer performs a query to figure
					// out which document headings are associated with the fragments it serializes, but
					// receives an out-of-date set of document heading because our changes have not been
					// stored in the database yet.
					SetSyncStateToSubmitting(conn, "Documents", ids);

					return result.AsReadOnly();
				}

				/// <summary>
				/// Reads line definitions and rebuilds each one's type, suggest and complete
				/// settings. Any reference to another line must be expressed as that line's sync id
				/// rather than the local row id.
				/// </summary>
				private static ReadOnlyCollection<SyncItem> CreateLineDefinitionsAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					List<long> ids = new List<long>();
					List<SyncItem> result = new List<SyncItem>();

					// The Suggest and Complete columns store local line ids, and the map
					// translates them into sync ids; a local line with no sync id has no entry in
					// the map.
					ReadOnlyDictionary<int, SyncId> lineIdToSyncIdMap = CreateLineIdToSyncIdMap(conn);

					string syncStateInClause = GetSyncStateInClause(includeErrorItems);

					using (
						IDataReader reader = conn.ExecuteReader(
						StringUtility.FormatInvariant(@"
						select Id, SyncId, IsDeleted, Version, Epoch, SyncState, ModifiedDate, Name, Kind, Language, DataTypeName, ListValues, GlossSource, Regex, SuggestLineId, SuggestResourceLineName, SuggestFoldings, CompleteAllWords, CompleteLineId, CompleteResourceLineName, CompleteOccurrenceCount, CompleteOccurrenceKind, CompleteMatchQuery, ExtraPropertiesJson
						from Lines
						where SyncId is not null and SyncState in ({0});
						", syncStateInClause)
						)
					)
					{
						while (reader.Read())
						{
							long id = reader.GetInt64(0);
							string s = reader.GetString(1);
							SyncId syncId = SyncId.Parse(s);
							bool isDeleted = reader.GetBoolean(2);
							long? version = reader.GetValue<long?>(3);
							int? epoch = reader.GetValue<int?>(4);
							SyncItemState syncState = reader.GetValue<SyncItemState>(5);
							string modifiedDateString = reader.GetString(6);
							DateTimeOffset modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);
							string name = reader.GetString(7);
							InterlinearLineKind lineKind = reader.GetValue<InterlinearLineKind>(8);
							string language = reader.GetValue<string>(9);
							string dataTypeName = reader.GetValue<string>(10);
							string listValuesString = reader.GetValue<string>(11);
							string glossSourceString = reader.GetValue<string>(12);
							string regex = reader.GetValue<string>(13);
							// The type is built from the kind column alone plus the columns that
							// kind uses; an unrecognized kind throws and aborts the whole read.
							var type = CreateLineDefinitionType(lineKind, listValuesString, dataTypeName, language, glossSourceString, regex);
							SyncId suggestSyncId = null;
							// The id is read as a nullable long and narrowed to int to match the
							// map's key type.
							int? suggestLineId = (int?) reader.GetValue<long?>(14);
							if (suggestLineId != null)
							{
								// If this document has a local suggest line that is *not*
								// assoc with a sync-line, then we omit this line from sync.
								suggestSyncId = lineIdToSyncIdMap.GetValueOrDefault(suggestLineId.Value);
								if (suggestSyncId == null)
								{
									// Skipping happens before the id is recorded, so the row is
									// not marked Submitting and will be reconsidered on the next
									// pass, once its suggest line has a sync id.
									continue;
								}
							}
							string suggestResourceLineName = reader.GetValue<string>(15);
							string suggestFoldingsString = reader.GetValue<string>(16);
							var suggest = CreateLineDefinitionSuggest(suggestSyncId, suggestResourceLineName, suggestFoldingsString);
							bool? completeAllWords = reader.GetValue<bool?>(17);
							SyncId completeSyncId = null;
							int? completeLineId = (int?) reader.GetValue<long?>(18);
							if (completeLineId != null)
							{
								// If this document has a local complete line that is *not*
								// assoc with a sync-line, then we omit this line from sync.
								completeSyncId = lineIdToSyncIdMap.GetValueOrDefault(completeLineId.Value);
								if (completeSyncId == null)
								{
									// Same rule as for the suggest line: an unsynced complete line
									// keeps the whole definition out of this upload and leaves its
									// state untouched.
									continue;
								}
							}
							string completeResourceLineName = reader.GetValue<string>(19);
							int? occurrenceCount = reader.GetValue<int?>(20);
							// The stored integer is cast straight to the enum; a value outside its
							// named members survives the cast and only fails later in
							// MapCompleteOccurrenceKind.
							InterlinearCompleteOccurrenceKind? completeOccurrenceKind = (InterlinearCompleteOccurrenceKind?) reader.GetValue<int?>(21);
							string matchQuery = reader.GetValue<string>(22);
							var complete = CreateLineDefinitionComplete(
								completeAllWords,
								completeSyncId,
								completeResourceLineName,
								occurrenceCount,
								completeOccurrenceKind,
								matchQuery);
							string extraPropertiesJson = reader.GetValue<string>(23);

							// Only rows not yet Submitting are collected for the state update.
							if (syncState != SyncItemState.Submitting)
							{
								ids.Add(id);
							}

							result.Add(
								new LineDefinitionSyncItem(
									syncId,
									isDeleted,
									version,
									epoch,
									modifiedDate,
									name,
									type,
									suggest,
									complete,
									extraPropertiesJson
								)
							);
						}
					}

					// We have to store changes to the database before we return from this method.
					// Otherwise, we can run into the situation where the serializer performs a query to figure
					// out which document headings are associated with the fragments it serializes, but
					// receives an out-of-date set of document heading because our changes have not been
					// stored in the database yet.
					SetSyncStateToSubmitting(conn, "Lines", ids);

					return result.AsReadOnly();
				}

				/// <summary>
				/// Dispatches on the line kind, and each case reads only its own columns. Text uses
				/// language, regex and the gloss source, where a null gloss column means no gloss
				/// source. List uses the semicolon-separated values. DataType uses the type name,
				/// and Number uses none.
				/// </summary>
				private static LineDefinitionType CreateLineDefinitionType(InterlinearLineKind lineKind, string listValuesString, string dataTypeName, string language, string glossSourceString, string regex)
				{
					switch (lineKind)
					{
						case InterlinearLineKind.Text:
							ResourceList glossSource = glossSourceString == null
								? null
								: ResourceList.LoadFromParametersDictionary(new ParametersDictionary(glossSourceString));
							var textType = new LineDefinitionTextType(language, glossSource, regex);
							return LineDefinitionType.CreateTextLine(textType);
						case InterlinearLineKind.Number:
							return LineDefinitionType.CreateNumberLine();
						case InterlinearLineKind.List:
							// A stored "a;b;c" yields three list values, and null yields none; an
							// empty string yields one empty value, because Split returns a single
							// element.
							var values = listValuesString != null
								? listValuesString.Split(';')
								: Enumerable.Empty<string>();
							return LineDefinitionType.CreateListLine(values);
						case InterlinearLineKind.DataType:
							return LineDefinitionType.CreateDataTypeLine(dataTypeName);
						default:
							throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown InterlinearLineKind: {0}", lineKind));
					}
				}

				/// <summary>
				/// Returns null when neither a document line sync id nor a resource line name is
				/// given, meaning the line has no suggest source. The document line wins when both
				/// are present.
				/// </summary>
				private static LineDefinitionSuggest CreateLineDefinitionSuggest(SyncId documentLineSyncId, string resourceLineName, string foldingsString)
				{
					LineDefinitionSuggest result = null;

					// Foldings share the semicolon-separated format of list values; null means no
					// foldings.
					var foldings = foldingsString == null
						? Enumerable.Empty<string>()
						: foldingsString.Split(';');

					if (documentLineSyncId != null)
					{
						// Only the LineId part of the sync id is passed on.
						result = LineDefinitionSuggest.CreateWithDocumentLine(documentLineSyncId.LineId, foldings);
					}
					else if (resourceLineName != null)
					{
						result = LineDefinitionSuggest.CreateWithResourceLine(resourceLineName, foldings);
					}

					return result;
				}

				/// <summary>
				/// Chooses one completion rule in priority order. A non-null allWords flag wins
				/// outright. Otherwise a document or resource line is required, with the document
				/// line preferred. An occurrence rule needs both count and kind, and a match query
				/// is used otherwise. If none of these apply, it returns null.
				/// </summary>
				private static LineDefinitionComplete CreateLineDefinitionComplete(
					bool? allWords,
					SyncId documentLineSyncId,
					string resourceLineName,
					int? occurrenceCount,
					InterlinearCompleteOccurrenceKind? completeOccurrenceKind,
					string matchQuery)
				{
					LineDefinitionComplete result = null;

					if (allWords != null)
					{
						result = new LineDefinitionComplete(allWords.Value);
					}
					else if (documentLineSyncId != null || resourceLineName != null)
					{
						var docOrRes = documentLineSyncId != null
							? DocumentOrResourceLine.CreateDocumentLine(documentLineSyncId.LineId)
							: DocumentOrResourceLine.CreateResourceLine(resourceLineName);

						// Example: count 3 with kind AtLeast becomes an Occurrence on the chosen
						// line with 3 and More; if only one of count or kind is set, the code
						// falls through to the match query.
						if (occurrenceCount != null && completeOccurrenceKind != null)
						{
							var occurrenceKind = MapCompleteOccurrenceKind(completeOccurrenceKind.Value);
							var occurrence = new Occurrence(docOrRes, occurrenceCount.Value, occurrenceKind);
							result = new LineDefinitionComplete(occurrence);
						}
						else if (matchQuery != null)
						{
							var match = new Match(docOrRes, matchQuery);
							result = new LineDefinitionComplete(match);
						}
					}

					return result;
				}

				/// <summary>
				/// Translates the local occurrence kind into the service's enum: AtLeast becomes
				/// More and AtMost becomes Less. Any other value throws rather than guessing a
				/// direction.
				/// </summary>
				private static OccurrenceKind MapCompleteOccurrenceKind(InterlinearCompleteOccurrenceKind completeOccurrenceKind)
				{
					switch (completeOccurrenceKind)
					{
						case InterlinearCompleteOccurrenceKind.AtLeast:
							return OccurrenceKind.More;
						case InterlinearCompleteOccurrenceKind.AtMost:
							return OccurrenceKind.Less;
						default:
							throw new InvalidOperationException(StringUtility.FormatInvariant("Unknown InterlinearCompleteOccurrenceKind: {0}", completeOccurrenceKind));
					}
				}

				/// <summary>
				/// Fragments have no stored sync id; each one is derived from its parent document's
				/// sync id, which the join supplies. Fragments whose document has no sync id are
				/// therefore never selected.
				/// </summary>
				private static ReadOnlyCollection<SyncItem> CreateFragmentsAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					List<long> ids = new List<long>();
					List<SyncItem> result = new List<SyncItem>();

					string syncStateInClause = GetSyncStateInClause(includeErrorItems);

					using (
						IDataReader reader = conn.ExecuteReader(
							StringUtility.FormatInvariant(@"
						select d.SyncId, f.Id, f.FirstWordNumber, f.IsDeleted, f.Version, f.Epoch, f.SyncState, f.ModifiedDate, f.Status, f.Translation, f.ExtraPropertiesJson
						from Fragments f join Documents d on f.DocumentId = d.Id
						where d.SyncId is not null and f.SyncState in ({0});
						", syncStateInClause)
						)
					)
					{
						while (reader.Read())
						{
							string docSyncIdString = reader.GetString(0);
							SyncId docSyncId = SyncId.Parse(docSyncIdString);
							long id = reader.GetInt64(1);
							string firstWordNumber = reader.GetString(2);
							// The first word number is encoded and combined with the document's
							// DocId, so a fragment's identity depends on both its document and its
							// starting word.
							string wordNumberCode32 = SyncIdUtility.EncodeWordNumber(firstWordNumber);
							SyncId syncId = SyncId.CreateFragmentId(docSyncId.DocId, wordNumberCode32);

							bool isDeleted = reader.GetBoolean(3);
							long? version = reader.GetValue<long?>(4);
							int? epoch = reader.GetValue<int?>(5);
							SyncItemState syncState = reader.GetValue<SyncItemState>(6);
							string modifiedDateString = reader.GetString(7);
							DateTimeOffset modifiedDate = DateTimeOffsetUtility.ParseIso8601(modifiedDateString);

							FragmentStatus status = reader.GetValue<FragmentStatus>(8);
							string translation = reader.GetValue<string>(9);

							// A null translation is allowed and sent as is. An over-long one skips
							// the row before its id is recorded, so that fragment stays in its
							// current state and is not uploaded.
							if (translation != null && translation.Length > FragmentSyncItem.MaxTranslationLength)
							{
								continue;
							}

							string extraPropertiesJson = reader.GetValue<string>(10);

							// As for the other tables, only fragments not already Submitting are
							// added to the ids passed to the state update.
							if (syncState != SyncItemState.Submitting)
							{
								ids.Add(id);
							}

							result.Add(
								new FragmentSyncItem(
									syncId,
									isDeleted,
									version,
									epoch,
									modifiedDate,
									status,
									translation,
									extraPropertiesJson
								)
							);
						}
					}

					// We have to store changes to the database before we return from this method.
					// Otherwise, we can run into the situation where the serializer performs a query to figure
					// out which document headings are associated with the fragments it serializes, but
					// receives an out-of-date set of document heading because our changes have not been
					// stored in the database yet.
					SetSyncStateToSubmitting(conn, "Fragments", ids);

					return result.AsReadOnly();
				}
			}
		}
	}
}
