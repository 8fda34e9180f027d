/*
 * Builds outgoing sermon sync items from the SQLite Documents and Blocks tables and records sync
 * progress in those tables and in the SyncInfo key/value table. SyncItemFactory reads rows whose
 * SyncState is Modified or Submitting, and SubmitError on request. It turns each row into a
 * heading or block item and marks the rows it read as Submitting, all inside one transaction.
 * After an upload, rows still tagged with that upload id can be flagged SubmitError per item, or
 * moved from Submitted back to Modified with the tag cleared. Instance helpers open their own
 * connector through CreateConnector, while static helpers work on the connector, and any
 * transaction, the caller passes in.
 */
using Sytato.DigitalLibrary.Documents;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;
using Lorvinix.SermonWriterApi;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
	public sealed partial class SermonManager : DocumentKindManager
	{
		private sealed partial class OurSyncClientRepository : DigitalLibrarySermonWriterSyncClientRepository
		{
			/// <summary>
			/// Marks the rows named by syncIds as SubmitError and returns how many rows changed.
			/// tableName and idColumnName are placed into the SQL text, while all values go in as
			/// parameters. fnGetIdColumnValue turns each SyncId into the value compared against
			/// idColumnName.
			/// </summary>
			private static int SetSyncStateToSubmitErrorForBlocks(IConnector conn, string tableName, string idColumnName, Func<SyncId, string> fnGetIdColumnValue, IEnumerable<SyncId> syncIds, string uploadId)
			{
				int count = 0;
				// Grouping by DocId means one document lookup per document rather than per item.
				// For example, three ids from document A and one from document B need two lookups.
				foreach (IGrouping<string, SyncId> group in syncIds.GroupBy((SyncId x) => x.DocId))
				{
					// The table rows are keyed by the document's internal Id, so the internal Id
					// is found through the document's heading sync id.
					SyncId headingId = SyncId.CreateHeadingId(group.Key);
					long? documentId = SermonManager.DatabaseActions.GetDocumentId(conn, headingId.Render());
					// If the document row cannot be found, every id in that group is skipped and
					// adds nothing to the count.
					if (!documentId.HasValue)
					{
						continue;
					}
					foreach (SyncId syncId in group)
					{
						string idColumnValue = fnGetIdColumnValue(syncId);
						// A row changes only if it was sent under this uploadId and is still
						// Submitting or Submitted. A row whose state is Modified, or which carries
						// another upload id, keeps its state.
						count += conn.ExecuteNonQuery(StringUtility.FormatInvariant("\n\t\t\t\t\t\t\tupdate {0}\n\t\t\t\t\t\t\tset SyncState = @SubmitError\n\t\t\t\t\t\t\twhere DocumentId = @DocumentId and {1} = @IdColumnValue and LastUploadId = @LastUploadId and (SyncState = @Submitting or SyncState = @Submitted);\n\t\t\t\t\t\t\t", tableName, idColumnName), "SubmitError", Lorvinix.Sync.V3.SyncItemState.SubmitError, "DocumentId", documentId.Value, "IdColumnValue", idColumnValue, "LastUploadId", uploadId, "Submitting", Lorvinix.Sync.V3.SyncItemState.Submitting, "Submitted", Lorvinix.Sync.V3.SyncItemState.Submitted);
					}
				}
				return count;
			}

			/// <summary>
			/// In every table listed in TableNames.AllWithSyncColumns, rows that are Submitted
			/// under this upload go back to Modified with LastUploadId cleared. Because the factory
			/// selects Modified rows, these rows are picked up again on the next pass. The result
			/// is the total row count across all tables, and rows still in Submitting are not
			/// touched.
			/// </summary>
			private static int ClearLastUploadIdAndSetSyncStateToModifiedIfSubmitted(IConnector conn, string uploadId)
			{
				int count = 0;
				foreach (string tableName in TableNames.AllWithSyncColumns)
				{
					count += conn.ExecuteNonQuery(StringUtility.FormatInvariant("\n\t\t\t\t\t\tupdate {0}\n\t\t\t\t\t\tset LastUploadId = null, SyncState = @Modified\n\t\t\t\t\t\twhere SyncState = @Submitted and LastUploadId = @LastUploadId;\n\t\t\t\t\t\t", tableName), "Modified", Lorvinix.Sync.V3.SyncItemState.Modified, "Submitted", Lorvinix.Sync.V3.SyncItemState.Submitted, "LastUploadId", uploadId);
				}
				return count;
			}

			/// <summary>
			/// Stores the server-assigned SyncId and Version on the row with this internal Id, in
			/// its own transaction. The affected-row count is ignored, so a missing Id changes
			/// nothing and raises nothing here.
			/// </summary>
			private void SetSyncIdForDocument(string tableName, long internalId, string syncId, long version)
			{
				using (IConnector connector = CreateConnector())
				{
					using (connector.OpenConnection())
					{
						using (connector.BeginTransaction())
						{
							connector.ExecuteNonQuery(StringUtility.FormatInvariant("\n\t\t\t\t\t\tupdate {0}\n\t\t\t\t\t\tset SyncId = @SyncId, Version = @Version\n\t\t\t\t\t\twhere Id = @Id;\n\t\t\t\t\t\t", tableName), "Id", internalId, "SyncId", syncId, "Version", version);
							connector.CommitTransaction();
						}
					}
				}
			}

			/// <summary>
			/// A single read with no transaction; limit 1 keeps the scalar to one row even if a key
			/// occurs more than once.
			/// </summary>
			private string GetSyncInfoValue(string key)
			{
				using (IConnector connector = CreateConnector())
				{
					using (connector.OpenConnection())
					{
						return connector.ExecuteScalar<string>("select Value from SyncInfo where Key = @Key limit 1;", "Key", key);
					}
				}
			}

			/// <summary>
			/// Insert or replace lets one statement both add a new key and overwrite an existing
			/// one, provided Key is unique in SyncInfo.
			/// </summary>
			private void SetSyncInfoValue(string key, string value)
			{
				using (IConnector connector = CreateConnector())
				{
					using (connector.OpenConnection())
					{
						using (connector.BeginTransaction())
						{
							connector.ExecuteNonQuery("insert or replace into SyncInfo (Key, Value) values (@Key, @Value);", "Key", key, "Value", value);
							connector.CommitTransaction();
						}
					}
				}
			}

			/// <summary>
			/// Each call returns a new connector from the manager's database, and every caller in
			/// this class disposes it through a using block.
			/// </summary>
			private IConnector CreateConnector()
			{
				return m_manager.m_database.CreateConnector();
			}

			/// <summary>
			/// Lists the sync ids of items whose last download failed; only the Documents table is
			/// queried.
			/// </summary>
			private static class DownloadErrorItemUtility
			{
				public static ReadOnlyCollection<SyncId> GetDownloadErrorItemIds(IConnector conn)
				{
					List<SyncId> list = new List<SyncId>(GetDownloadErrorDocumentItemIds(conn));
					return list.AsReadOnly();
				}

				private static ReadOnlyCollection<SyncId> GetDownloadErrorDocumentItemIds(IConnector conn)
				{
					return GetDownloadErrorItemIds(conn, "Documents");
				}

				private static ReadOnlyCollection<SyncId> GetDownloadErrorItemIds(IConnector conn, string tableName)
				{
					// Rows with a null SyncId are excluded. DisposeAfter closes the reader once
					// ReadToEnd has parsed every remaining row into a SyncId.
					return conn.ExecuteReader(StringUtility.FormatInvariant("\n\t\t\t\t\t\tselect SyncId\n\t\t\t\t\t\tfrom {0}\n\t\t\t\t\t\twhere SyncId is not null and SyncState = @SyncState;\n\t\t\t\t\t\t", tableName), "SyncState", Lorvinix.Sync.V3.SyncItemState.DownloadError).DisposeAfter((IDataReader reader) => reader.ReadToEnd((IDataRecord record) => SyncId.Parse(record.GetString(0))));
				}
			}

			private sealed partial class SyncItemFactory
			{
				/// <summary>
				/// The factory holds a delegate instead of an open connection, so each public call
				/// opens and disposes its own connector.
				/// </summary>
				private readonly Func<IConnector> m_fnCreateConnector;

				public SyncItemFactory(Func<IConnector> fnCreateConnector)
				{
					m_fnCreateConnector = fnCreateConnector;
				}

				/// <summary>
				/// Reading rows and marking them Submitting happen in one transaction, and
				/// CommitTransaction is reached only if both the heading pass and the block pass
				/// complete. In the returned list, headings come first and blocks follow.
				/// </summary>
				public ReadOnlyCollection<Lorvinix.Sync.V3.SyncItem> CreateSyncItemsAndSetSyncStateToSubmitting(bool includeErrorItems)
				{
					using (IConnector conn = CreateConnector())
					{
						using (conn.OpenConnection())
						{
							using (conn.BeginTransaction())
							{
								ReadOnlyCollection<Lorvinix.Sync.V3.SyncItem> documentHeadings = CreateDocumentHeadingsAndSetSyncStateToSubmitting(conn, includeErrorItems);
								ReadOnlyCollection<Lorvinix.Sync.V3.SyncItem> blocks = CreateBlocksAndSetSyncStateToSubmitting(conn, includeErrorItems);
								conn.CommitTransaction();
								List<Lorvinix.Sync.V3.SyncItem> list = new List<Lorvinix.Sync.V3.SyncItem>(documentHeadings);
								list.AddRange(blocks);
								return list.AsReadOnly();
							}
						}
					}
				}

				/// <summary>
				/// Builds items for specific ids with no transaction and no change of sync state.
				/// Ids for which CreateSyncItem yields null are dropped by WhereNotNull, so the
				/// result can be shorter than the input.
				/// </summary>
				public ReadOnlyCollection<Lorvinix.Sync.V3.SyncItem> CreateSyncItems(IEnumerable<SyncId> syncIds)
				{
					using (IConnector conn = CreateConnector())
					{
						using (conn.OpenConnection())
						{
							return syncIds.Select((SyncId syncId) => CreateSyncItem(conn, syncId)).WhereNotNull().ToReadOnlyCollection();
						}
					}
				}

				private static ReadOnlyCollection<Lorvinix.Sync.V3.SyncItem> CreateDocumentHeadingsAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					List<long> ids = new List<long>();
					List<Lorvinix.Sync.V3.SyncItem> items = new List<Lorvinix.Sync.V3.SyncItem>();
					string syncStateInClause = GetSyncStateInClause(includeErrorItems);
					// The reader stays open while items are built, and the state update at the end
					// of the method runs only after the reader has been disposed.
					using (IDataReader dataReader = conn.ExecuteReader(StringUtility.FormatInvariant("\n\t\t\t\t\t\tselect Id, SyncId, IsDeleted, Version, Epoch, SyncState, ModifiedDate, Title,\n\t\t\t\t\t\t\tAuthorName,\n\t\t\t\t\t\t\tAuthorUserId,\n\t\t\t\t\t\t\tChurchTitle,\n\t\t\t\t\t\t\tChurchGroupId,\n\t\t\t\t\t\t\tSeries,\n\t\t\t\t\t\t\tDate,\n\t\t\t\t\t\t\tTagsJson,\n\t\t\t\t\t\t\tAudienceJson,\n\t\t\t\t\t\t\tNotes,\n\t\t\t\t\t\t\tDescription,\n\t\t\t\t\t\t\tSlideGroupJson,\n\t\t\t\t\t\t\tNotebookId,\n\t\t\t\t\t\t\tIsTemplate,\n\t\t\t\t\t\t\tExportsJson,\n\t\t\t\t\t\t\tOccasionsJson,\n\t\t\t\t\t\t\tUiVersion,\n\t\t\t\t\t\t\tExtraPropertiesJson,\n\t\t\t\t\t\t\tAutoPublishDate,\n\t\t\t\t\t\t\tAutoPublishAuthorId,\n\t\t\t\t\t\t\tAutoPublishAuthorName,\n\t\t\t\t\t\t\tAutoPublishActive,\n\t\t\t\t\t\t\tLanguage,\n\t\t\t\t\t\t\tLectionaryResourceId,\n\t\t\t\t\t\t\tLectionaryReference,\n\t\t\t\t\t\t\tLectionaryDay,\n\t\t\t\t\t\t\tLectionarySeason,\n\t\t\t\t\t\t\tLectionaryYear\n\t\t\t\t\t\tfrom Documents\n\t\t\t\t\t\twhere SyncId is not null and SyncState in ({0});\n\t\t\t\t\t\t", syncStateInClause)))
					{
						while (dataReader.Read())
						{
							long id = dataReader.GetInt64(0);
							SyncId syncId = SyncId.Parse(dataReader.GetString(1));
							bool isDeleted = dataReader.GetBoolean(2);
							long? version = dataReader.GetValue<long?>(3);
							int? epoch = dataReader.GetValue<int?>(4);
							Lorvinix.Sync.V3.SyncItemState syncState = dataReader.GetValue<Lorvinix.Sync.V3.SyncItemState>(5);
							DateTimeOffset modifiedDate = DateTimeOffsetUtility.ParseIso8601(dataReader.GetString(6));
							string title = dataReader.GetString(7);
							string authorName = dataReader.GetValue<string>(8);
							int? authorUserId = dataReader.GetValue<int?>(9);
							string churchTitle = dataReader.GetValue<string>(10);
							int? churchGroupId = dataReader.GetValue<int?>(11);
							string series = dataReader.GetValue<string>(12);
							string dateText = dataReader.GetValue<string>(13);
							string tagsJson = dataReader.GetValue<string>(14);
							string audienceJson = dataReader.GetValue<string>(15);
							string notes = dataReader.GetValue<string>(16);
							string description = dataReader.GetValue<string>(17);
							string slideGroupJson = dataReader.GetValue<string>(18);
							string notebookId = dataReader.GetValue<string>(19);
							bool isTemplate = dataReader.GetValue<bool>(20);
							string exportsJson = dataReader.GetValue<string>(21);
							string occasionsJson = dataReader.GetValue<string>(22);
							int uiVersion = dataReader.GetValue<int>(23);
							string extraPropertiesJson = dataReader.GetValue<string>(24);
							string autoPublishDate = dataReader.GetValue<string>(25);
							int? autoPublishAuthorId = dataReader.GetValue<int?>(26);
							string autoPublishAuthorName = dataReader.GetValue<string>(27);
							bool autoPublishActive = dataReader.GetValue<bool>(28);
							string language = dataReader.GetValue<string>(29);
							string lectionaryResourceId = dataReader.GetValue<string>(30);
							string lectionaryReference = dataReader.GetValue<string>(31);
							string lectionaryDay = dataReader.GetValue<string>(32);
							string lectionarySeason = dataReader.GetValue<string>(33);
							string lectionaryYear = dataReader.GetValue<string>(34);
							// The title is passed through FixTooLongTitlesForSync, with the
							// connection and row id, before it is put into the item.
							title = FixTooLongTitlesForSync(conn, title, id);
							// The return value is ignored. When the text does not parse,
							// parsedDate keeps default(DateTime), and the next lines turn that
							// into a null date. For example, "2021-03-07" becomes midnight UTC on
							// that day, while null or any other format gives null.
							DateTime.TryParseExact(dateText, "yyyy'-'MM'-'dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime parsedDate);
							// Rows already in Submitting are still sent again but are left out of
							// the update, because their state would not change.
							if (syncState != Lorvinix.Sync.V3.SyncItemState.Submitting)
							{
								ids.Add(id);
							}
							// These two values are always null for items built here.
							int? deleteNextDays = null;
							Guid? fromAuthorUserId = null;
							// Author and church objects exist only when their names are non-empty.
							// A user id or group id without a name is dropped.
							AuthorInfo author = string.IsNullOrEmpty(authorName) ? null : new AuthorInfo(authorName, authorUserId);
							ChurchInfo church = string.IsNullOrEmpty(churchTitle) ? null : new ChurchInfo(churchTitle, churchGroupId);
							DateTime? date = parsedDate == default(DateTime) ? default(DateTime?) : parsedDate;
							// Lectionary is null only when all five fields are empty. If any one
							// field is set, the object is built with the other fields as read,
							// empty ones included.
							LectionaryInfo lectionary = StringUtility.IsNullOrEmpty(lectionaryResourceId) && StringUtility.IsNullOrEmpty(lectionaryReference) && StringUtility.IsNullOrEmpty(lectionaryDay) && StringUtility.IsNullOrEmpty(lectionarySeason) && StringUtility.IsNullOrEmpty(lectionaryYear) ? null : new LectionaryInfo(lectionaryResourceId, lectionaryReference, lectionaryDay, lectionarySeason, lectionaryYear);
							items.Add(new DocumentHeadingSyncItem(syncId, isDeleted, version, epoch, modifiedDate, title, deleteNextDays, fromAuthorUserId, author, church, series, date,
								SermonManager.MapTagInfo(SermonManager.ConvertJsonToTagInfo(tagsJson)), SermonManager.ConvertJsonToAudiences(audienceJson), notes, description,
								SermonManager.MapHeadingSlideGroup(SermonManager.ConvertJsonToSlideGroup(slideGroupJson)), notebookId, isTemplate, lectionary,
								SermonManager.MapExports(SermonManager.ConvertJsonToExports(exportsJson)), SermonManager.MapOccasions(SermonManager.ConvertJsonToOccasions(occasionsJson)),
								SermonManager.MapAutoPublishInfo(autoPublishDate, autoPublishAuthorId, autoPublishAuthorName, autoPublishActive), language, uiVersion, extraPropertiesJson));
						}
					}
					SetSyncStateToSubmitting(conn, "Documents", ids);
					return items.AsReadOnly();
				}

				/// <summary>
				/// Blocks are joined to their document, so only blocks of documents that have a
				/// SyncId are sent. The state filter applies to the block row, not the document
				/// row.
				/// </summary>
				private static ReadOnlyCollection<Lorvinix.Sync.V3.SyncItem> CreateBlocksAndSetSyncStateToSubmitting(IConnector conn, bool includeErrorItems)
				{
					List<long> ids = new List<long>();
					List<Lorvinix.Sync.V3.SyncItem> items = new List<Lorvinix.Sync.V3.SyncItem>();
					string syncStateInClause = GetSyncStateInClause(includeErrorItems);
					using (IDataReader dataReader = conn.ExecuteReader(StringUtility.FormatInvariant("\n\t\t\t\t\t\tselect d.SyncId, f.Id, f.BlockId, f.IsDeleted, f.Version, f.Epoch, f.SyncState, f.ModifiedDate,\n\t\t\t\t\t\t\tf.Kind,\n\t\t\t\t\t\t\tf.Question,\n\t\t\t\t\t\t\tf.Handout,\n\t\t\t\t\t\t\tf.Indent,\n\t\t\t\t\t\t\tf.Content,\n\t\t\t\t\t\t\tf.PassageJson,\n\t\t\t\t\t\t\tf.ClippingJson,\n\t\t\t\t\t\t\tf.EditablePassageJson,\n\t\t\t\t\t\t\tf.EditableClippingJson,\n\t\t\t\t\t\t\tf.Style,\n\t\t\t\t\t\t\tf.Rank,\n\t\t\t\t\t\t\tf.SlideGroupsJson,\n\t\t\t\t\t\t\tf.NeedsSlides,\n\t\t\t\t\t\t\tf.UiVersion,\n\t\t\t\t\t\t\tf.ExtraPropertiesJson\n\t\t\t\t\t\tfrom Blocks f join Documents d on f.DocumentId = d.Id\n\t\t\t\t\t\twhere d.SyncId is not null and f.SyncState in ({0});\n\t\t\t\t\t\t", syncStateInClause)))
					{
						while (dataReader.Read())
						{
							SyncId documentSyncId = SyncId.Parse(dataReader.GetString(0));
							long id = dataReader.GetInt64(1);
							string blockId = dataReader.GetString(2);
							// A block's sync id is not read from a column; it is derived from the
							// owning document's DocId and the block's BlockId.
							SyncId syncId = SyncId.CreateBlockId(documentSyncId.DocId, blockId);
							bool isDeleted = dataReader.GetBoolean(3);
							long? version = dataReader.GetValue<long?>(4);
							int? epoch = dataReader.GetValue<int?>(5);
							Lorvinix.Sync.V3.SyncItemState syncState = dataReader.GetValue<Lorvinix.Sync.V3.SyncItemState>(6);
							DateTimeOffset modifiedDate = DateTimeOffsetUtility.ParseIso8601(dataReader.GetString(7));
							string kind = dataReader.GetValue<string>(8);
							bool question = dataReader.GetValue<bool>(9);
							bool handout = dataReader.GetValue<bool>(10);
							int indent = dataReader.GetValue<int>(11);
							string content = dataReader.GetValue<string>(12);
							string passageJson = dataReader.GetValue<string>(13);
							string clippingJson = dataReader.GetValue<string>(14);
							string editablePassageJson = dataReader.GetValue<string>(15);
							string editableClippingJson = dataReader.GetValue<string>(16);
							string style = dataReader.GetValue<string>(17);
							long rank = dataReader.GetValue<long>(18);
							string slideGroupsJson = dataReader.GetValue<string>(19);
							bool needsSlides = dataReader.GetValue<bool>(20);
							int uiVersion = dataReader.GetValue<int>(21);
							string extraPropertiesJson = dataReader.GetValue<string>(22);
							if (syncState != Lorvinix.Sync.V3.SyncItemState.Submitting)
							{
								ids.Add(id);
							}
							Passage passage = SermonManager.MapPassage(SermonManager.ConvertJsonToPassage(passageJson));
							Clipping clipping = SermonManager.MapClipping(SermonManager.ConvertJsonToClipping(clippingJson));
							EditablePassage editablePassage = SermonManager.MapEditablePassage(SermonManager.ConvertJsonToEditablePassage(editablePassageJson));
							EditableClipping editableClipping = SermonManager.MapEditableClipping(SermonManager.ConvertJsonToEditableClipping(editableClippingJson));
							IEnumerable<SlideGroupInfo> slideGroups = SermonManager.MapSlideGroups(SermonManager.ConvertJsonToSlideGroups(slideGroupsJson));
							items.Add(new BlockSyncItem(syncId, isDeleted, version, epoch, modifiedDate, kind, question, handout, needsSlides, indent, content, style, passage, clipping, editablePassage, editableClipping, rank, slideGroups, uiVersion, extraPropertiesJson));
						}
					}
					// Runs after the reader above is disposed and inside the caller's transaction,
					// so it is committed together with the heading update.
					SetSyncStateToSubmitting(conn, "Blocks", ids);
					return items.AsReadOnly();
				}

				/// <summary>
				/// Updates rows in batches so that each statement stays within SQLite's parameter
				/// limit. The name/value pair in stateParameters counts as one parameter, so each
				/// batch holds at most DefaultMaxParameters minus 1 ids.
				/// </summary>
				private static void SetSyncStateToSubmitting(IConnector conn, string tableName, IEnumerable<long> ids)
				{
					object[] stateParameters = new object[2] { "Submitting", Lorvinix.Sync.V3.SyncItemState.Submitting };
					int stateParameterCount = stateParameters.Length / 2;
					int maxItemsPerInClause = SQLiteUtility.DefaultMaxParameters - stateParameterCount;
					foreach (ReadOnlyCollection<long> page in ids.EnumerateBatches(maxItemsPerInClause))
					{
						// Produces the placeholder list and its name/value parameter pairs for
						// this page of ids.
						SermonManager.DatabaseActions.GetValueInClauseAndParameters(page, "Id", (long id) => id, out string sql, out object[] parameters);
						// The Submitting parameter is placed ahead of the id parameters so that
						// every placeholder in the statement is bound.
						conn.ExecuteNonQuery(StringUtility.FormatInvariant("\n\t\t\t\t\t\t\tupdate {0}\n\t\t\t\t\t\t\tset SyncState = @Submitting\n\t\t\t\t\t\t\twhere Id in ({1});\n\t\t\t\t\t\t\t", tableName, sql), stateParameters.Concat(parameters).ToArray());
					}
				}

				/// <summary>
				/// The states go into the SQL as integer literals rather than parameters, so they
				/// take no parameter slots. SubmitError items are retried only when
				/// includeErrorItems is true.
				/// </summary>
				private static string GetSyncStateInClause(bool includeErrorItems)
				{
					if (!includeErrorItems)
					{
						return StringUtility.FormatInvariant("{0}, {1}", (int) Lorvinix.Sync.V3.SyncItemState.Modified, (int) Lorvinix.Sync.V3.SyncItemState.Submitting);
					}
					return StringUtility.FormatInvariant("{0}, {1}, {2}", (int) Lorvinix.Sync.V3.SyncItemState.Modified, (int) Lorvinix.Sync.V3.SyncItemState.Submitting, (int) Lorvinix.Sync.V3.SyncItemState.SubmitError);
				}

				/// <summary>
				/// Sync id kinds other than DocumentHeading and Block fall through the switch and
				/// yield null, which CreateSyncItems filters out.
				/// </summary>
				private static Lorvinix.Sync.V3.SyncItem CreateSyncItem(IConnector conn, SyncId syncId)
				{
					Lorvinix.Sync.V3.SyncItem result = null;
					switch (syncId.Kind)
					{
					case SyncItemKind.DocumentHeading:
						result = CreateDocumentSyncItem(conn, syncId);
						break;
					case SyncItemKind.Block:
						result = CreateBlockSyncItem(conn, syncId);
						break;
					}
					return result;
				}
			}
		}
	}
}
