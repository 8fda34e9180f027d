/*
 * Upgrades the notes SQLite database one schema step per call, keyed on the version number stored
 * in the Info table. Versions up to 15 run a script supplied by NotesManagerSql; later versions
 * each run a hand-written step that rebuilds tables, backfills new columns and writes the next
 * version into Info. Most steps run inside one transaction and commit only after the new version
 * is written, so a step that throws before CommitTransaction does not reach its commit. The method
 * returns true when a step matched and false when no step applies or no script exists for an old
 * version.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Windows;
using Lorvinix.Documents.Contracts;
using Lorvinix.Documents.Contracts.NotesDocs.V1;
using Lorvinix.InterlinearDocumentServices.Client;
using Lorvinix.Sync.Client;
using Lorvinix.Sync.Client.Sqlite;
using Lorvinix.UserEvents;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// Manages all user notes documents.
	/// </summary>
	public sealed partial class NotesManager : DocumentKindManager
	{
		#region Schema upgrades
		/// <summary>
		/// Handles one step per call: the caller passes the version currently stored in Info, and
		/// the matching branch writes the following version before returning. Most branches return
		/// true as soon as they finish. The 1017 and 1019 branches set retVal and fall through, but
		/// the later equality tests cannot match the same value, so true is still returned. A
		/// version with no branch, such as 18 or 1033, yields false.
		/// </summary>
		private bool UpgradeDatabase(IConnector conn, int currentSchemaVersion)
		{
			// Every version from 0 to 15 is handled by a script chosen by NotesManagerSql. This
			// path opens no transaction of its own.
			if (currentSchemaVersion <= 15)
			{
				string sql = NotesManagerSql.GetUpgradeSql(currentSchemaVersion);

				// A null script means no upgrade is known for this version, so nothing is executed
				// and the caller is told no step was taken.
				if (sql == null)
					return false;

				conn.ExecuteNonQuery(sql);

				return true;
			}

			// Version 17 only needs its number moved into the 1000 range. It jumps straight to
			// 1017 and skips the 1016 step that version 16 goes through.
			if (currentSchemaVersion == 17)
			{
				conn.ExecuteNonQuery("update Info set version = 1017");
				return true;
			}

			// Moves per-document sync metadata onto NotesDocuments and per-note revision data onto
			// Notes, then builds the sync info table. Version 16 ends up at 1016, and the next
			// call continues at 1016.
			if (currentSchemaVersion == 16)
			{
				using (var t = conn.BeginTransaction())
				{
					// The legacy per-document info (title, import id, sync state, deleted flag)
					// comes from the document manager, not from this database.
					var notesDocInfo = m_documentManager.GetNotesSyncUpgradeDocumentInfo();

					// All seven new columns start out null for existing rows. Only rows whose
					// DocumentId appears in notesDocInfo are filled in by the loop below.
					conn.ExecuteNonQuery($@"
						alter table NotesDocuments add column Title text;
						alter table NotesDocuments add column ImportId text;
						alter table NotesDocuments add column CreatedDate text;
						alter table NotesDocuments add column ModifiedDate text;
						alter table NotesDocuments add column SyncRevision integer;
						alter table NotesDocuments add column SyncState int;
						alter table NotesDocuments add column IsDeleted int;");

					// Tracks the highest revision number across all documents. It becomes the
					// starting revision of the sync info table created at the end of this step.
					long maxSyncRevision = 0;

					foreach (var docInfo in notesDocInfo)
					{
						// A document that has no NotesDocuments row yet gets one created here.
						// Every document then has an id to query its notes with and a row for the
						// update below.
						long? maybeNotesDocumentId = NotesManagerSql.GetNotesDocumentIdFromDocumentId(conn, docInfo.DocumentId);

						if (!maybeNotesDocumentId.HasValue)
						{
							SqlQuery query = NotesManagerSql.CreateNotesDocumentForDocumentId(docInfo.DocumentId, docInfo.Title);

							maybeNotesDocumentId = conn.ExecuteScalar<long>(query.Text, query.ParameterNamesAndValues);
						}

						// minCreated can only move down from MiniumumSyncDate, and maxModified can
						// only move up from it. So for a document with no notes, both dates stay
						// at MiniumumSyncDate.
						DateTimeOffset minCreated = MigrationUtility.MiniumumSyncDate;
						DateTimeOffset maxModified = MigrationUtility.MiniumumSyncDate;
						// Stays null unless at least one note carries a sync date. A null value
						// produces revision 0 below.
						DateTime? maxSyncDate = null;
						bool itemNeedsSubmitted = docInfo.SyncState != (int) ObsoleteSyncState.Synced; // assume notes that've never been downloaded (i.e. our towel file) haven't been submitted yet

						using (var reader = conn.ExecuteReader("select Created, Modified, SyncDate, SyncState from Notes where NotesDocumentId = @NotesDocumentId", "NotesDocumentId", maybeNotesDocumentId))
						{
							while (reader.Read())
							{
								string created = reader.GetValue<string>(0);
								// A note that was never modified falls back to its creation time,
								// so both parses below always receive a string from the row.
								string modified = reader.GetValue<string>(1) ?? created;

								DateTimeOffset c = DateTimeOffsetUtility.ParseIso8601(created);
								DateTimeOffset m = DateTimeOffsetUtility.ParseIso8601(modified);

								minCreated = DateTimeOffsetUtility.Min(minCreated, c);
								maxModified = DateTimeOffsetUtility.Max(maxModified, m);

								string syncDate = reader.GetValue<string>(2);
								var syncState = (ObsoleteSyncState) reader.GetValue<int>(3);

								if (syncDate != null)
								{
									DateTime d = DateTimeUtility.ParseIso8601(syncDate);

									// Before the first sync date is seen, the fallback is
									// default(DateTime), which is DateTime.MinValue. That means
									// the first parsed date always wins the comparison.
									maxSyncDate = DateTimeUtility.Max(d, maxSyncDate ?? default(DateTime));
								}

								if (syncDate == null || syncState != ObsoleteSyncState.Synced)
								{
									// there's an out-of-sync item in this document, so make sure it's submitted
									itemNeedsSubmitted = true;
									// Pushing the modified date to now makes the document's
									// ModifiedDate newer than any stored note date. This happens
									// whenever any note in it is unsynced.
									maxModified = DateTimeOffset.Now;
								}
							}
						}

						// Example: a document whose latest synced note has sync date d gets
						// CreateRevisionNumberFromSyncDate(d). A document with no synced notes
						// gets 0, which cannot raise maxSyncRevision.
						long rev = maxSyncDate.HasValue ? MigrationUtility.CreateRevisionNumberFromSyncDate(maxSyncDate.Value) : 0;

						maxSyncRevision = Math.Max(maxSyncRevision, rev);

						// SyncState becomes ModifiedLocally if the legacy document state was not
						// Synced or any of its notes was unsynced. Otherwise it becomes Synced.
						conn.ExecuteNonQuery("update NotesDocuments set Title = @Title, ImportId = @ImportId, CreatedDate = @CreatedDate, ModifiedDate = @ModifiedDate, SyncRevision = @SyncRevision, SyncState = @SyncState, IsDeleted = @IsDeleted where DocumentId = @DocumentId",
							"Title", docInfo.Title,
							"ImportId", docInfo.ImportId,
							"CreatedDate", minCreated.ToIso8601(),
							"ModifiedDate", maxModified.ToIso8601(),
							"SyncRevision", rev,
							"SyncState", itemNeedsSubmitted ? SyncClientItemState.ModifiedLocally : SyncClientItemState.Synced,
							"IsDeleted", docInfo.IsDeleted ? 1 : 0,
							"DocumentId", docInfo.DocumentId);
					}

					// These columns are added only after the document loop, because that loop
					// reads the old SyncDate and SyncState columns and does not need the new ones.
					conn.ExecuteNonQuery(@"
						alter table Notes add column Revision guid;
						alter table Notes add column IsSubmitted bool;");

					// migrate the notes, use the old sync date to create a revision guid
					var notes = DisposableUtility.DisposeAfter(conn.ExecuteReader("select Id, SyncDate, SyncState from Notes"),
						reader => reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), SyncDate = r.GetValue<string>(1), SyncState = (ObsoleteSyncState) r.GetValue<int>(2) }));

					foreach (var kv in notes)
					{
						Guid revisionGuid;
						bool isSubmitted;

						// A synced note gets a revision derived from the import namespace and its
						// sync date string, and is marked submitted. Any other note gets a fresh
						// random revision and is marked not submitted, so it is treated as still
						// pending.
						if (kv.SyncDate != null && kv.SyncState == ObsoleteSyncState.Synced)
						{
							revisionGuid = GuidUtility.Create(NotesItemRevisionData.NotesItemRevisionImportNamespace, kv.SyncDate);
							isSubmitted = true;
						}
						else
						{
							revisionGuid = Guid.NewGuid();
							isSubmitted = false;
						}

						conn.ExecuteNonQuery("update Notes set Revision = @Revision, IsSubmitted = @IsSubmitted where Id = @Id", "Revision", revisionGuid, "IsSubmitted", isSubmitted, "Id", kv.Id);
					}

					// The sync info table records the upgraded server id and the highest document
					// revision found above.
					SqliteSyncClientRepositoryUtility.CreateSyncInfoTableWithServerId(conn, MigrationUtility.UpgradedSyncServerId, maxSyncRevision);

					// The version is written inside the transaction, so it commits together with
					// the data changes.
					conn.ExecuteNonQuery("update Info set Version = 1016");

					conn.CommitTransaction();
				}

				return true;
			}

#pragma warning disable 612,618  // Notes migration code needs to access obsolete notes code
			if (currentSchemaVersion == 1016)
			{
				using (var t = conn.BeginTransaction())
				{
					// The old table is renamed rather than dropped so its rows can be read back
					// and re-inserted one by one. Its indexes are dropped first so the same index
					// names can be reused on the new table later.
					conn.ExecuteNonQuery(@"
						drop index Notes_NotesDocumentId;
						drop index Notes_ImportId;
						alter table Notes rename to Notes_Old;

						create table Notes (
							Id integer primary key autoincrement,
							NotesDocumentId integer not null,
							Kind int not null,
							ResourceId text,
							SavedTextRange text,
							DataTypeName text,
							DataTypeReference text,
							Headword text,
							HeadwordLanguage text,
							UserTitle text,
							RichTextContent text not null,
							Position int not null,
							Level int not null,
							Color int,
							MarkupKind int not null,
							MarkupStyleName text,
							Created text not null,
							Modified text not null,
							SyncId guid not null,
							Revision guid not null,
							ImportId text,
							IsSubmitted bool not null
						);");

					// Only rows with IsDeleted = 0 are read, so deleted notes are not carried into
					// the new table.
					using (IDataReader oldReader = conn.ExecuteReader(@"select NotesDocumentId, Kind, Data, UserTitle, RichTextContent, Position, Level, Color,
																			MarkupKind, MarkupStyleName, Created, Modified, SyncId, ImportId, Revision, IsSubmitted from Notes_Old where IsDeleted = 0"))
					{
						while (oldReader.Read())
						{
							// Kind is read as a 64-bit value and narrowed to int only when cast
							// for the switch and the insert.
							var data = new NoteSchemaMigrationData
									   {
										   NotesDocumentId = oldReader.GetValue<long>(0),
										   Kind64 = oldReader.GetValue<long>(1),
										   Data = oldReader.GetValue<string>(2),
										   UserTitle = oldReader.GetValue<string>(3),
										   RichTextContent = oldReader.GetValue<string>(4),
										   Position = oldReader.GetValue<int>(5),
										   Level = oldReader.GetValue<int>(6),
										   Color = oldReader.GetValue<int?>(7),
										   MarkupKind = oldReader.GetValue<int>(8),
										   MarkupStyleName = oldReader.GetValue<string>(9),
										   Created = oldReader.GetValue<string>(10),
										   Modified = oldReader.GetValue<string>(11),
										   SyncId = oldReader.GetValue<Guid>(12),
										   ImportId = oldReader.GetValue<string>(13),
										   NullableRevision = oldReader.GetValue<Guid?>(14),
										   NullableIsSubmitted = oldReader.GetValue<bool?>(15)
									   };

							string resourceId = null, savedTextRange = null, dataTypeName = null, dataTypeReference = null,
								   headword = null, headwordLanguage = null;

							// Each kind fills a different subset of the new columns, and the rest
							// stay null. For example, a Reference note sets DataTypeReference to
							// the raw Data string and DataTypeName to the loaded reference's type
							// name. An Unattached note fills none of them.
							switch ((NoteKind) data.Kind64)
							{
								case NoteKind.TextRange:
									TextRangeNote.ReadDataValue(data.Data, out resourceId, out savedTextRange);
									break;
								case NoteKind.Reference:
									dataTypeReference = data.Data;
									DataTypeReference reference = DataTypeManager.Instance.LoadReference(dataTypeReference);
									dataTypeName = reference.DataType.Name;
									break;
								case NoteKind.Headword:
									{
										LanguageName language;
										HeadwordNote.ReadDataValue(data.Data, out headword, out language);
										headwordLanguage = language.ToString();
									}
									break;
								case NoteKind.Unattached:
									break;
								default:
									// A kind outside the listed ones throws here, which ends the
									// step before CommitTransaction.
									throw new InvalidOperationException("Unrecognized kind: {0}".FormatInvariant((NoteKind)data.Kind64));
							}

							// MarkupKind is forced to None and the style name cleared for every
							// kind other than Highlight.
							if (data.Kind64 != (int) NoteKind.Highlight)
							{
								// only the Highlight kind has markup - the MarkupKind field was independently introduced later
								data.MarkupKind = (int) NoteMarkupKind.None;
								data.MarkupStyleName = null;
							}

							// The new table declares Modified, Revision and IsSubmitted not null.
							// The insert therefore substitutes Created, a new random Guid and
							// false when the old row had nulls.
							conn.ExecuteNonQuery(@"insert into Notes (NotesDocumentId, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference,
										Headword, HeadwordLanguage, UserTitle, RichTextContent, Position, Level, Color, MarkupKind, MarkupStyleName, Created, Modified,
										SyncId, Revision, ImportId, IsSubmitted) Values (@NotesDocumentId, @Kind, @ResourceId, @SavedTextRange,
										@DataTypeName, @DataTypeReference, @Headword, @HeadwordLanguage, @UserTitle, @RichTextContent, @Position, @Level,
										@Color, @MarkupKind, @MarkupStyleName, @Created, @Modified, @SyncId, @Revision, @ImportId, @IsSubmitted)",
								"NotesDocumentId", data.NotesDocumentId,
								"Kind", (int) data.Kind64,
								"ResourceId", resourceId,
								"SavedTextRange", savedTextRange,
								"DataTypeName", dataTypeName,
								"DataTypeReference", dataTypeReference,
								"Headword", headword,
								"HeadwordLanguage", headwordLanguage,
								"UserTitle", data.UserTitle,
								"RichTextContent", data.RichTextContent,
								"Position", data.Position,
								"Level", data.Level,
								"Color", data.Color,
								"MarkupKind", data.MarkupKind,
								"MarkupStyleName", data.MarkupStyleName,
								"Created", data.Created,
								"Modified", data.Modified ?? data.Created,
								"SyncId", data.SyncId,
								"Revision", data.NullableRevision ?? Guid.NewGuid(),
								"ImportId", data.ImportId,
								"IsSubmitted", data.NullableIsSubmitted ?? false);
						}
					}

					// The old table and the per-kind side tables are dropped only after every row
					// has been copied. Indexes are then rebuilt, including new ones on SyncId,
					// ResourceId, DataTypeName and HeadwordLanguage.
					conn.ExecuteNonQuery(@"
						drop table Notes_Old;
						drop table NoteKinds;
						drop table ResourceNotes;
						drop table ReferenceNotes;
						drop table HeadwordNotes;

						create index Notes_NotesDocumentId on Notes(NotesDocumentId);
						create index Notes_ImportId on Notes(ImportId);
						create index Notes_SyncId on Notes(SyncId);
						create index Notes_ResourceId on Notes(ResourceId);
						create index Notes_DataTypeName on Notes(DataTypeName);
						create index Notes_HeadwordLanguage on Notes(HeadwordLanguage);

						update Info set Version = 1017;");

					conn.CommitTransaction();
				}
#pragma warning restore 612,618

				return true;
			}

			// Set only by the 1017 and 1019 branches, which do not return directly. An unmatched
			// version leaves it false.
			bool retVal = false;
			// Adds the not-null IndicatorKind column by rebuilding Notes, with every existing note
			// getting Box. Ids are copied explicitly, so note ids are preserved. The step goes
			// straight to 1019.
			if (currentSchemaVersion == 1017)
			{
				using (var t = conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
drop index Notes_NotesDocumentId;
drop index Notes_ImportId;
drop index Notes_SyncId;
drop index Notes_ResourceId;
drop index Notes_DataTypeName;
drop index Notes_HeadwordLanguage;

alter table Notes rename to Notes_Old;

create table Notes (
	Id integer primary key autoincrement,
	NotesDocumentId integer not null,
	Kind int not null,
	ResourceId text,
	SavedTextRange text,
	DataTypeName text,
	DataTypeReference text,
	Headword text,
	HeadwordLanguage text,
	UserTitle text,
	RichTextContent text not null,
	Position int not null,
	Level int not null,
	IndicatorKind int not null,
	Color int,
	MarkupKind int not null,
	MarkupStyleName text,
	Created text not null,
	Modified text not null,
	SyncId guid not null,
	Revision guid not null,
	ImportId text,
	IsSubmitted bool not null
);

insert into Notes
	(Id, NotesDocumentId, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage, UserTitle,
		RichTextContent, Position, Level, IndicatorKind, Color, MarkupKind, MarkupStyleName, Created, Modified, SyncId, Revision, ImportId, IsSubmitted)
select
	Id, NotesDocumentId, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage, UserTitle,
		RichTextContent, Position, Level, @IndicatorKind, Color, MarkupKind, MarkupStyleName, Created, Modified, SyncId, Revision, ImportId, IsSubmitted
from Notes_Old;

drop table Notes_Old;

create index Notes_NotesDocumentId on Notes(NotesDocumentId);
create index Notes_ImportId on Notes(ImportId);
create index Notes_SyncId on Notes(SyncId);
create index Notes_ResourceId on Notes(ResourceId);
create index Notes_DataTypeName on Notes(DataTypeName);
create index Notes_HeadwordLanguage on Notes(HeadwordLanguage);

update Info set Version = 1019;", "IndicatorKind", NoteIndicatorKind.Box);

					conn.CommitTransaction();

					retVal = true;
				}
			}
			else if (currentSchemaVersion == 1018)
			{
				// At 1018 the IndicatorKind column already exists, so every row is just set to
				// Box. Unlike most steps, these two statements run without an explicit
				// transaction.
				conn.ExecuteNonQuery("update Notes set IndicatorKind = @IndicatorKind", "IndicatorKind", NoteIndicatorKind.Box);

				conn.ExecuteNonQuery("update Info set Version = 1019");

				return true;
			}

			// Rewrites stored colors and markup style names into their newer forms. It also adds
			// the rename-operations table and the style-name index. The version jumps from 1019 to
			// 1022.
			if (currentSchemaVersion == 1019)
			{
				using (var t = conn.BeginTransaction())
				{
					ReadOnlyCollection<int> usedColors;
					// The distinct colors are read in full and the reader closed before any update
					// runs. Null colors are excluded, so they stay null.
					using (IDataReader reader = conn.ExecuteReader("select distinct Color from Notes where Color is not null"))
						usedColors = reader.ReadToEnd(r => r.GetValue<int>(0));

					foreach (int oldColor in usedColors)
					{
						// Each distinct old value is remapped with one bulk update covering all
						// notes that use it.
						int newColor = NotesMigrationUtility.MapOldColorValueToNewColorValue(oldColor);

						conn.ExecuteNonQuery("update Notes set Color = @NewColor where Color = @OldColor",
							"NewColor", newColor,
							"OldColor", oldColor);
					}

					ReadOnlyCollection<string> usedStyles;
					using (IDataReader reader = conn.ExecuteReader("select distinct MarkupStyleName from Notes where MarkupStyleName is not null"))
						usedStyles = reader.ReadToEnd(r => r.GetValue<string>(0));

					foreach (string name in usedStyles)
					{
						Guid styleId;

						// A name is treated as a custom style only if it contains a pipe or parses
						// as a Guid. Every other name is logged and left unchanged.
						if (!name.Contains("|") && !GuidUtility.TryParse(name, out styleId))
						{
							// probably a system style name, which we can ignore
							Log.Info("Skipping probable system style {0}", name);
							continue;
						}

						VisualMarkupNamedStyle customStyle = m_documentManager.VisualMarkupManager.GetStyleByName(name);

						string customStylePath;
						NoteMarkupKind markupKind;

						// A known custom style is stored by its path with MarkupKind Custom. An
						// unknown one is turned into a plain Highlight with no style path, so
						// those notes keep a highlight but lose the named style.
						if (customStyle != null)
						{
							customStylePath = customStyle.GetStylePath();
							markupKind = NoteMarkupKind.Custom;
						}
						else
						{
							Log.Warn("Unrecognized custom style {0}; reverting to \"Highlight with Note Color\".", name);

							customStylePath = null;
							markupKind = NoteMarkupKind.Highlight;
						}

						// The update matches on the old name. This rewrites every note sharing
						// that name in one statement.
						conn.ExecuteNonQuery("update Notes set MarkupKind = @MarkupKind, MarkupStyleName = @StylePath where MarkupStyleName = @StyleName",
							"MarkupKind", markupKind,
							"StylePath", customStylePath,
							"StyleName", name);
					}

					VisualMarkupRenameProvider.CreateRenameOperationsTable(conn);

					conn.ExecuteNonQuery("create index Notes_MarkupStyleName on Notes(MarkupStyleName);");

					conn.ExecuteNonQuery("update Info set Version = 1022");

					conn.CommitTransaction();

					retVal = true;
				}
			}

			// Replaces the Position column with a sparse Rank column, then separates any notes in
			// the same document that ended up with equal ranks.
			if (currentSchemaVersion == 1022)
			{
				using (var t = conn.BeginTransaction())
				{
					// Rank is computed as (Position + 1) * DefaultRankGap. For example, positions
					// 0, 1 and 2 become 1, 2 and 3 times the gap, which leaves room to insert
					// notes between neighbours. Ids are copied, so note ids are preserved.
					conn.ExecuteNonQuery(@"
alter table Notes rename to Notes_Old;

create table Notes (
	Id integer primary key autoincrement,
	NotesDocumentId integer not null,
	Kind int not null,
	ResourceId text,
	SavedTextRange text,
	DataTypeName text,
	DataTypeReference text,
	Headword text,
	HeadwordLanguage text,
	UserTitle text,
	RichTextContent text not null,
	Rank integer not null,
	Level int not null,
	IndicatorKind int not null,
	Color int,
	MarkupKind int not null,
	MarkupStyleName text,
	Created text not null,
	Modified text not null,
	SyncId guid not null,
	Revision guid not null,
	ImportId text,
	IsSubmitted bool not null
);

insert into Notes
	(Id, NotesDocumentId, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage, UserTitle,
		RichTextContent, Rank, Level, IndicatorKind, Color, MarkupKind, MarkupStyleName, Created, Modified, SyncId, Revision, ImportId, IsSubmitted)
select
	Id, NotesDocumentId, Kind, ResourceId, SavedTextRange, DataTypeName, DataTypeReference, Headword, HeadwordLanguage, UserTitle,
		RichTextContent, (Position + 1) * @DefaultRankGap, Level, IndicatorKind, Color, MarkupKind, MarkupStyleName, Created, Modified, SyncId, Revision, ImportId, IsSubmitted
from Notes_Old;

drop table Notes_Old;

create index Notes_NotesDocumentIdRank on Notes(NotesDocumentId, Rank);
create index Notes_ImportId on Notes(ImportId);
create index Notes_SyncId on Notes(SyncId);
create index Notes_ResourceId on Notes(ResourceId);
create index Notes_DataTypeName on Notes(DataTypeName);
create index Notes_HeadwordLanguage on Notes(HeadwordLanguage);

update Info set Version = 1023;", "DefaultRankGap", DefaultRankGap);

					ReadOnlyCollection<long> duplicatedRank;
					// Grouping by document and rank finds every document in which two or more
					// notes share a Rank. This happens, for example, when their old Positions were
					// equal.
					using (IDataReader reader = conn.ExecuteReader("select distinct NotesDocumentId from Notes group by NotesDocumentId, Rank having count(*) > 1"))
						duplicatedRank = reader.ReadToEnd(r => r.GetValue<long>(0));

					foreach (long id in duplicatedRank)
					{
						// we messed up, so fix it
						var notes = DisposableUtility.DisposeAfter(conn.ExecuteReader("select Id, Rank from Notes where NotesDocumentId = @NotesDocumentId order by Rank, Created", "NotesDocumentId", id),
							reader => reader.ReadToEnd(r => new { NoteId = r.GetValue<long>(0), Rank = r.GetValue<long>(1) }));

						// newRanks lines up index for index with notes. Only rows whose rank
						// actually changed are written back.
						var newRanks = notes.FixRanks(n => n.Rank, DefaultRankGap);

						for (int i = 0; i < newRanks.Count; i++)
						{
							if (notes[i].Rank != newRanks[i])
								conn.ExecuteNonQuery("update Notes set Rank = @Rank where Id = @NoteId", "Rank", newRanks[i], "NoteId", notes[i].NoteId);
						}
					}

					conn.CommitTransaction();
				}

				return true;
			}

			// Adds the two sort-key columns and their indexes to Notes. It also rebuilds
			// NotesDocuments to add HasValidSortKeys, set to 0 for every existing document because
			// no sort keys have been computed yet.
			if (currentSchemaVersion == 1023)
			{
				using (var t = conn.BeginTransaction())
				{
					conn.ExecuteNonQuery(@"
alter table Notes add column ReferenceSortKey blob;
alter table Notes add column PositionSortKey blob;

create index Notes_ReferenceSortKey on Notes(NotesDocumentId, ReferenceSortKey);
create index Notes_PositionSortKey on Notes(NotesDocumentId, ResourceId, PositionSortKey);

drop index if exists Notes_Rank;

alter table NotesDocuments rename to NotesDocuments_Old;

create table NotesDocuments (
	Id integer primary key autoincrement,
	DocumentId text not null,
	Title text,
	ImportId text,
	CreatedDate text,
	ModifiedDate text,
	SyncRevision integer,
	SyncState int,
	IsDeleted int,
	HasValidSortKeys bool
);

insert into NotesDocuments
	(Id, DocumentId, Title, ImportId, CreatedDate, ModifiedDate, SyncRevision, SyncState, IsDeleted, HasValidSortKeys)
select
	Id, DocumentId, Title, ImportId, CreatedDate, ModifiedDate, SyncRevision, SyncState, IsDeleted, 0
from NotesDocuments_Old;

drop table NotesDocuments_Old;

create index NotesDocuments_DocumentId on NotesDocuments(DocumentId);

update Info set Version = 1024;");

					conn.CommitTransaction();
				}

				return true;
			}

			if (currentSchemaVersion == 1024)
			{
				using (var t = conn.BeginTransaction())
				{
					// Creates the sync client's items-to-patch table. The table layout is defined
					// by the sync library.
					SqliteSyncClientRepositoryUtility.CreateSyncItemsToPatchTable(conn);

					conn.ExecuteNonQuery("update Info set Version = 1025;");

					conn.CommitTransaction();
				}

				return true;
			}

			if (currentSchemaVersion == 1025)
			{
				using (var t = conn.BeginTransaction())
				{
					// there was a bug where the toweling process favored document items from the device over differing items from the server,
					// so we're going to force more items into the patch table
					var docIds = DisposableUtility.DisposeAfter(conn.ExecuteReader("select DocumentId from NotesDocuments where SyncState = @SyncedSyncState and IsDeleted = 0",
						"SyncedSyncState", SyncClientItemState.Synced), reader => reader.ReadToEnd(r => r.GetValue<string>(0)));

					foreach (string docId in docIds)
					{
						// if it already has items to patch, don't worry about it for now, because it will the next time the document gets updated
						if (SqliteSyncClientRepositoryUtility.HasItemToPatch(conn, docId))
							continue;

						// The document's current sync item is read from this database and queued
						// for patching.
						NotesDocumentSyncItem item = NotesManagerSql.ReadItem(conn, docId);

						SqliteSyncClientRepositoryUtility.UpdateItemToPatch(conn, item);
					}

					conn.ExecuteNonQuery("update Info set Version = 1026;");
					conn.CommitTransaction();
				}

				return true;
			}

			// For notes that are not TextRange notes but carry a style name, clears the style and
			// sets MarkupKind to Highlight. It marks them unsubmitted with a new revision and
			// flags their documents as locally modified.
			if (currentSchemaVersion == 1026)
			{
				using (var t = conn.BeginTransaction())
				{
					// We're going to mess around with your notes and mark them as being changed, so we'll take this time to force a sync
					// of all the notes, not just the ones we make changes to
					ReadOnlyCollection<long> affectedDocuments;
					// The affected document ids must be collected before the update. Afterwards
					// these notes no longer have a style name, so this query would no longer find
					// them.
					using (IDataReader reader = conn.ExecuteReader("select distinct NotesDocumentId from Notes where MarkupStyleName is not null and Kind != @Kind", "Kind", NoteKind.TextRange))
						affectedDocuments = reader.ReadToEnd(r => r.GetValue<long>(0));

					// if a note has a style, it must not be a highlight note or the style would be null
					conn.ExecuteNonQuery("update Notes set MarkupStyleName = @MarkupStyleName, MarkupKind = @MarkupKind, IsSubmitted = 0, Revision = @Revision where MarkupStyleName is not null and Kind != @Kind",
						"Kind", NoteKind.TextRange,
						"MarkupKind", NoteMarkupKind.Highlight,
						"MarkupStyleName", null,
						"Revision", Guid.NewGuid());

					// One timestamp is taken so that every affected document records the same
					// ModifiedDate.
					DateTimeOffset now = DateTimeOffset.Now;

					foreach (long id in affectedDocuments)
					{
						conn.ExecuteNonQuery("update NotesDocuments set ModifiedDate = @ModifiedDate, SyncState = @SyncState where Id = @Id",
							"Id", id,
							"ModifiedDate", now.ToIso8601(),
							"SyncState", SyncClientItemState.ModifiedLocally);
					}

					conn.ExecuteNonQuery("update Info set Version = 1027");

					conn.CommitTransaction();
				}

				return true;
			}

			// Merges NotesDocuments rows that share a DocumentId and then makes DocumentId unique.
			if (currentSchemaVersion == 1027)
			{
				using (var t = conn.BeginTransaction())
				{
					// for some reason it's possible to have multiple NotesDocuments with the same DocumentId
					ReadOnlyCollection<string> duplicateDocs;
					using (IDataReader reader = conn.ExecuteReader("select DocumentId from NotesDocuments group by DocumentId having count(*) > 1"))
						duplicateDocs = reader.ReadToEnd(r => r.GetValue<string>(0));

					foreach (string docId in duplicateDocs)
					{
						// give them to Notes file that's downloaded
						long goodId = conn.ExecuteScalar<long>("select Id from NotesDocuments where DocumentId = @DocumentId", "DocumentId", docId);

						ReadOnlyCollection<long> wrongIds;
						using (IDataReader reader = conn.ExecuteReader("select Id from NotesDocuments where DocumentId = @DocumentId and Id != @Id", "DocumentId", docId, "Id", goodId))
							wrongIds = reader.ReadToEnd(r => r.GetValue<long>(0));

						foreach (long wrongId in wrongIds)
						{
							// Notes are moved to the surviving document before their old document
							// row is deleted, so no note is left pointing at a removed row.
							conn.ExecuteNonQuery("update Notes set NotesDocumentId = @GoodId where NotesDocumentId = @WrongId", "GoodId", goodId, "WrongId", wrongId);
							conn.ExecuteNonQuery("delete from NotesDocuments where Id = @WrongId", "WrongId", wrongId);
						}
					}

					// The unique index can only be created once the duplicates are gone. If any
					// remained, the create statement would fail.
					conn.ExecuteNonQuery(@"drop index NotesDocuments_DocumentId;
						create unique index NotesDocuments_DocumentId on NotesDocuments(DocumentId);");

					conn.ExecuteNonQuery("update Info set Version = 1028");

					conn.CommitTransaction();
				}

				return true;
			}

			if (currentSchemaVersion == 1028)
			{
				using (var t = conn.BeginTransaction())
				{
					// Stores downloaded note JSON keyed by the pair of SyncId and Revision, so
					// each revision of a note appears at most once.
					conn.ExecuteNonQuery(@"
create table DownloadedNotes (
	SyncId guid not null,
	Revision guid not null,
	Json text not null,
	primary key (SyncId, Revision)
);

update Info set Version = 1029;");

					conn.CommitTransaction();
				}

				return true;
			}

			if (currentSchemaVersion == 1029)
			{
				using (var t = conn.BeginTransaction())
				{
					// Rebuilds Notes to store the user title and rich text content as compressed
					// blobs instead of text. Every index is dropped first so the names can be
					// recreated on the new table.
					conn.ExecuteNonQuery(@"
drop index Notes_NotesDocumentIdRank;
drop index Notes_ImportId;
drop index Notes_SyncId;
drop index Notes_ResourceId;
drop index Notes_DataTypeName;
drop index Notes_HeadwordLanguage;
drop index if exists Notes_MarkupStyleName; -- upgrade to 1023 failed to create this index
drop index Notes_ReferenceSortKey;
drop index Notes_PositionSortKey;

alter table Notes rename to Notes_Old;

create table Notes (
	Id integer primary key autoincrement,
	NotesDocumentId integer not null,
	Kind int not null,
	ResourceId text,
	SavedTextRange text,
	DataTypeName text,
	DataTypeReference text,
	Headword text,
	HeadwordLanguage text,
	CompressedUserTitle blob,
	CompressedContent blob not null,
	Rank integer not null,
	Level int not null,
	Color int,
	MarkupKind int not null,
	MarkupStyleName text,
	IndicatorKind int not null,
	Created text not null,
	Modified text not null,
	SyncId guid not null,
	Revision guid not null,
	ImportId text,
	IsSubmitted bool not null,
	ReferenceSortKey blob,
	PositionSortKey blob
);");

					// Rows are copied one at a time through C#, because compression happens in
					// code, not in SQL.
					using (var notes = conn.ExecuteReader(@"select NotesDocumentId, Kind, ResourceId, SavedTextRange,
						DataTypeName, DataTypeReference, Headword, HeadwordLanguage, UserTitle, RichTextContent, Rank, Level, Color,
						MarkupKind, MarkupStyleName, IndicatorKind, Created, Modified, SyncId, Revision, ImportId, IsSubmitted, ReferenceSortKey, PositionSortKey
						from Notes_Old"))
					{
						while (notes.Read())
						{
							var data = new NoteSchemaMigrationData
							{
								NotesDocumentId = notes.GetValue<long>(0),
								Kind = notes.GetValue<int>(1),
								ResourceId = notes.GetValue<string>(2),
								SavedTextRange = notes.GetValue<string>(3),
								DataTypeName = notes.GetValue<string>(4),
								DataTypeReference = notes.GetValue<string>(5),
								Headword = notes.GetValue<string>(6),
								HeadwordLanguage = notes.GetValue<string>(7),
								UserTitle = notes.GetValue<string>(8),
								RichTextContent = notes.GetValue<string>(9),
								Rank = notes.GetValue<long>(10),
								Level = notes.GetValue<int>(11),
								Color = notes.GetValue<int?>(12),
								MarkupKind = notes.GetValue<int>(13),
								MarkupStyleName = notes.GetValue<string>(14),
								IndicatorKind = notes.GetValue<int>(15),
								Created = notes.GetValue<string>(16),
								Modified = notes.GetValue<string>(17),
								SyncId = notes.GetValue<Guid>(18),
								Revision = notes.GetValue<Guid>(19),
								ImportId = notes.GetValue<string>(20),
								IsSubmitted = notes.GetValue<bool>(21),
								ReferenceSortKey = notes.GetValue<byte[]>(22),
								PositionSortKey = notes.GetValue<byte[]>(23)
							};

							// Id is not in the insert column list, so copied notes get new
							// autoincrement ids. NotesDocumentId and SyncId are carried over
							// unchanged.
							conn.ExecuteNonQuery(@"insert into Notes (NotesDocumentId, Kind, ResourceId, SavedTextRange,
								DataTypeName, DataTypeReference, Headword, HeadwordLanguage, CompressedUserTitle, CompressedContent, Rank, Level, Color,
								MarkupKind, MarkupStyleName, IndicatorKind, Created, Modified, SyncId, Revision, ImportId, IsSubmitted, ReferenceSortKey, PositionSortKey)
								Values (@NotesDocumentId, @Kind, @ResourceId, @SavedTextRange,
								@DataTypeName, @DataTypeReference, @Headword, @HeadwordLanguage, @CompressedUserTitle, @CompressedContent, @Rank, @Level, @Color,
								@MarkupKind, @MarkupStyleName, @IndicatorKind, @Created, @Modified, @SyncId, @Revision, @ImportId, @IsSubmitted, @ReferenceSortKey, @PositionSortKey)",
								"NotesDocumentId", data.NotesDocumentId,
								"Kind", data.Kind,
								"ResourceId", data.ResourceId,
								"SavedTextRange", data.SavedTextRange,
								"DataTypeName", data.DataTypeName,
								"DataTypeReference", data.DataTypeReference,
								"Headword", data.Headword,
								"HeadwordLanguage", data.HeadwordLanguage,
								"CompressedUserTitle", data.UserTitle.Compress(),
								"CompressedContent", data.RichTextContent.Compress(),
								"Rank", data.Rank,
								"Level", data.Level,
								"Color", data.Color,
								"MarkupKind", data.MarkupKind,
								"MarkupStyleName", data.MarkupStyleName,
								"IndicatorKind", data.IndicatorKind,
								"Created", data.Created,
								"Modified", data.Modified,
								"SyncId", data.SyncId,
								"Revision", data.Revision,
								"ImportId", data.ImportId,
								"IsSubmitted", data.IsSubmitted,
								"ReferenceSortKey", data.ReferenceSortKey,
								"PositionSortKey", data.PositionSortKey);
						}
					}

					// The old table is dropped only after every row has been copied. The indexes
					// are then recreated, including the style-name index.
					conn.ExecuteNonQuery(@"
drop table Notes_Old;

create index Notes_NotesDocumentIdRank on Notes(NotesDocumentId, Rank);
create index Notes_ImportId on Notes(ImportId);
create index Notes_SyncId on Notes(SyncId);
create index Notes_ResourceId on Notes(ResourceId);
create index Notes_DataTypeName on Notes(DataTypeName);
create index Notes_HeadwordLanguage on Notes(HeadwordLanguage);
create index Notes_MarkupStyleName on Notes(MarkupStyleName);
create index Notes_ReferenceSortKey on Notes(NotesDocumentId, ReferenceSortKey);
create index Notes_PositionSortKey on Notes(NotesDocumentId, ResourceId, PositionSortKey);

update Info set Version = 1030;");

					conn.CommitTransaction();
				}

				return true;
			}

			if (currentSchemaVersion == 1030)
			{
				using (var t = conn.BeginTransaction())
				{
					// DownloadedNotes is dropped and recreated with a compressed JSON column, so
					// any previously downloaded rows are discarded.
					conn.ExecuteNonQuery(@"
drop table DownloadedNotes;

create table DownloadedNotes (
	SyncId guid not null,
	Revision guid not null,
	CompressedJson blob not null,
	primary key (SyncId, Revision)
);

update Info set Version = 1031;");
					conn.CommitTransaction();
				}

				return true;
			}

			if (currentSchemaVersion == 1031)
			{
				using (var t = conn.BeginTransaction())
				{
					// A key/value table in which the unique index allows at most one row per key.
					conn.ExecuteNonQuery(@"
create table Properties
(
	Key text not null,
	Value text not null
);

create unique index Properties_Key on Properties(Key);

update Info set Version = 1032;");

					conn.CommitTransaction();
				}

				return true;
			}

			if (currentSchemaVersion == 1032)
			{
				using (var t = conn.BeginTransaction())
				{
					// This step only advances the version number and changes no schema.
					conn.ExecuteNonQuery(@"update Info set Version = 1033;");
					conn.CommitTransaction();
				}

				return true;
			}

			// Reached only after the 1017 or 1019 branch, or when no branch matched the version.
			return retVal;
		}
		#endregion
	}
}
