/*
 * Upgrades the local SQLite notes database one schema version at a time, using the version number
 * the caller reads from the Info table. Each branch of UpgradeDatabase matches exactly one
 * starting version, changes tables, indexes or stored JSON, then writes the next version into Info
 * and commits. A call applies at most one step and reports whether it did, so moving across
 * several versions takes repeated calls, each reading the version the previous call left behind.
 * Some steps read rich text through the digital library service and block on its asynchronous
 * calls. Others use SqliteNotesDataMapper to look up or create lookup-table ids while they rewrite
 * anchor JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Facility.Core;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;
using Sytato.Utility.Json;
using Newtonsoft.Json.Linq;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Notes repository implemented in a local SQLite database.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Applies the single upgrade step for databaseVersion and returns true, or returns false
		/// when no branch matches that version. The version update sits inside the same transaction
		/// as the step's changes, so both are committed together. For example, a database at 9 gets
		/// the workflow tables and Info set to 10 in one commit, and the next call with 10 applies
		/// the following step. digitalLibraryService is used only by the steps starting at 5, 8 and
		/// 25, which recompute folded note content.
		/// </summary>
		public static bool UpgradeDatabase(DbConnector connector, int databaseVersion, INotesDigitalLibraryService digitalLibraryService)
		{
			// Version 2 to 3: turns NULL Kind values into 0 and fills in missing revision tokens.
			if (databaseVersion == 2)
			{
				// Both updates, the token fill and the version write commit together or not at
				// all.
				using (var transaction = connector.BeginTransaction())
				{
					// The column "Kind" does not exist in previous schemas. Existing records leave the value as a database NULL.
					// These should be considered records of SyncItemKind.Note, which is equivalent to an int value of 0.
					// In this code below, we need NULL to become 0.
					connector.ExecuteNoCache(
						@"
						update Notes set Kind = 0 where Kind is null;
						update SyncItems set Kind = 0 where Kind is null;
						");

					// proactively set the revision tokens on notes and notebooks so upgraded clients who haven't downloaded
					// the `revisionToken` won't need to re-download.
					connector.ExecuteNoCache(
						@"
						update Notes set RevisionToken = @RevisionToken where RevisionToken is null;
						update Notebooks set RevisionToken = @RevisionToken where RevisionToken is null;
						",
						("RevisionToken", NotesCoreUtility.CreateGuidString()));

					// The version is written only after both backfills, so Info never reports 3
					// while NULL kinds remain inside this commit.
					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 3));

					connector.CommitTransaction();
				}

				// True reports that one step ran; the caller has to call again to go beyond
				// version 3.
				return true;
			}

			// Version 3 to 4 only adds nullable AuthorId columns, so existing rows read NULL
			// there.
			if (databaseVersion == 3)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// Both alter statements run as one batch in the same transaction as the
					// version write.
					connector.ExecuteNoCache(
						@"
						alter table Notes add column AuthorId text;
						alter table Notebooks add column AuthorId text;
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 4));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 4 to 5: clears AuthorId, adds CreatedBy, and moves note modified dates
			// forward from sync items.
			if (databaseVersion == 4)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// For the ModifiedDate update, the subquery picks the latest
					// SyncItems.ModifiedUtc for the note that is after a fixed cutoff and later
					// than the note's current ModifiedDate. If no sync item qualifies, max()
					// yields NULL and ifnull keeps the existing date. For example, a note dated
					// earlier than its newest qualifying sync item takes that sync item's time,
					// and a note already newer stays as it is. The comparisons are textual, so
					// they rely on the timestamps sharing one sortable format.
					connector.ExecuteNoCache(
						@"
						update Notes set AuthorId = null;
						update Notebooks set AuthorId = null;

						alter table Notes add column CreatedBy text;
						alter table Notebooks add column CreatedBy text;

						update Notes set ModifiedDate = ifnull(
							(select max(ModifiedUtc) from SyncItems where SyncItems.NoteId = Notes.NoteId and SyncItems.ModifiedUtc > '2018-04-09' and SyncItems.ModifiedUtc > Notes.ModifiedDate),
							(select Notes.ModifiedDate));
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 5));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 5 to 6 adds FoldedContent and fills it for every note that has rich text.
			if (databaseVersion == 5)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// The column must exist before the loop below writes to it.
					connector.ExecuteNoCache(
						@"alter table Notes add column FoldedContent text;");

					// Notes without rich text are skipped here and keep a NULL FoldedContent.
					foreach (var note in connector.EnumerateNoCache<NoteRecord>(
						@"select NoteId, ContentRichText from Notes where ContentRichText is not null;"))
					{
						// The service call is asynchronous but is waited on synchronously, because
						// this whole method is synchronous and must finish each note before the
						// commit.
						var plainText = digitalLibraryService.ConvertRichTextXmlToPlainTextAsync(note.ContentRichText, CancellationToken.None).GetAwaiter().GetResult();
						// The plain text is case-folded before storage, so FoldedContent holds a
						// case-insensitive form of the note text.
						var foldedPlainText = StringUtility.FoldCase(plainText);
						connector.ExecuteNoCache(
							"update Notes set FoldedContent = @FoldedContent where NoteId = @NoteId;",
							("FoldedContent", foldedPlainText),
							("NoteId", note.NoteId));
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 6));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 6 to 7 gives every sync item the NoteId of its sync document group.
			if (databaseVersion == 6)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// The correlated subquery takes the largest NoteId among rows with the same
					// SyncDocId. Rows with a NULL NoteId thereby pick up the value from a sibling.
					// For example, a group with NoteIds NULL and 42 ends with 42 on both rows. A
					// group where every NoteId is NULL stays NULL, because max() ignores NULLs.
					connector.ExecuteNoCache(@"update SyncItems set NoteId = (select max(NoteId) from SyncItems s where s.SyncDocId = SyncItems.SyncDocId);");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 7));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 7 to 8 adds ModifiedBy to notes and notebooks and LastEditorId to sync
			// items, all nullable.
			if (databaseVersion == 7)
			{
				using (var transaction = connector.BeginTransaction())
				{
					connector.ExecuteNoCache(
						@"
						alter table Notes add column ModifiedBy text;
						alter table Notebooks add column ModifiedBy text;
						alter table SyncItems add column LastEditorId int;
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 8));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 8 to 9 recomputes FoldedContent for every note with rich text, using
			// NotesCoreUtility.GetFoldedContentAsync in place of the direct plain-text conversion
			// used in the version 5 step.
			if (databaseVersion == 8)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// Every matching note is rewritten unconditionally. The version 25 step later
					// compares first and writes only notes whose value changed.
					foreach (var note in connector.EnumerateNoCache<NoteRecord>(
						@"select NoteId, ContentRichText from Notes where ContentRichText is not null;"))
					{
						// No logger is passed, and the call is waited on synchronously so the
						// update below uses the finished value.
						var foldedContent = NotesCoreUtility.GetFoldedContentAsync(note.ContentRichText, digitalLibraryService, logger: null, cancellationToken: CancellationToken.None).GetAwaiter().GetResult();
						connector.ExecuteNoCache(
							"update Notes set FoldedContent = @FoldedContent where NoteId = @NoteId;",
							("FoldedContent", foldedContent),
							("NoteId", note.NoteId));
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 9));

					connector.CommitTransaction();
				}

				return true;
			}

			if (databaseVersion == 9)
			{
				// move workflow anchors out of the anchor extra data into the normalized tables.
				using (var transaction = connector.BeginTransaction())
				{
					// Adds the two anchor id columns and the WorkflowTemplateIds and WorkflowKeys
					// lookup tables. Their unique indexes allow at most one id per text value.
					// They must exist before the mapper calls in the loop below create entries in
					// them.
					connector.ExecuteNoCache(
						@"
						alter table Notes add column AnchorWorkflowTemplateIdId int;
						alter table Notes add column AnchorWorkflowKeyId int;
						create table WorkflowTemplateIds (
							WorkflowTemplateIdId integer primary key autoincrement,
							WorkflowTemplateId text not null
						);
						create unique index WorkflowTemplateIds_WorkflowTemplateId on WorkflowTemplateIds(WorkflowTemplateId);
						create table WorkflowKeys (
							WorkflowKeyId integer primary key autoincrement,
							WorkflowKey text not null
						);
						create unique index WorkflowKeys_WorkflowKey on WorkflowKeys(WorkflowKey);
						");

					// Only notes with stored anchor JSON are visited; notes without anchors keep
					// NULL in the new columns.
					foreach (var note in connector.EnumerateNoCache<NoteRecord>(
						@"select AnchorsJson, NoteId from Notes where AnchorsJson is not null;"))
					{
						// The anchor list is rebuilt into newAnchors, so anchors without workflow
						// data are carried over unchanged and in their original order.
						var anchors = note.MapToNoteAnchors();
						var newAnchors = new List<NoteAnchorDto>();
						var changedAnchors = false;
						foreach (var anchor in anchors)
						{
							// The "workflow" entry is a JSON token inside the anchor's free-form
							// extra data; anchors with no extra data, or without that key, take
							// the else branch.
							if (anchor.Extra?["workflow"] is JToken workflowToken)
							{
								var workflow = JsonUtility.FromJToken<NoteAnchorWorkflowDto>(workflowToken);
								// createIfMissing lets the mapper insert a new lookup row the
								// first time a template id or workflow key is seen, so this
								// upgrade grows the lookup tables as it goes.
								var workflowTemplateIdId = SqliteNotesDataMapper.TryGetWorkflowTemplateIdId(workflow.TemplateId, createIfMissing: true, connector: connector);
								var workflowKeyId = SqliteNotesDataMapper.TryGetWorkflowKeyId(workflow.WorkflowKey, createIfMissing: true, connector: connector);
								// Removing the key before building the new anchor keeps the
								// workflow from being stored twice, once typed and once in the
								// extra data.
								anchor.Extra.Remove("workflow");
								// When nothing else is left in the extra data, Extra is stored as
								// null, so an anchor whose only extra was "workflow" serializes
								// without an empty extra object.
								newAnchors.Add(new NoteAnchorDto
								{
									Workflow = workflow,
									Extra = anchor.Extra.Count == 0 ? null : anchor.Extra as JObject,
								});
								changedAnchors = true;
								// This runs once for each workflow anchor, so if a note has
								// several, the note's columns end up with the ids of the last one
								// in the list.
								connector.ExecuteNoCache(
									@"update Notes set AnchorWorkflowTemplateIdId = @WorkflowTemplateIdId, AnchorWorkflowKeyId = @WorkflowKeyId where NoteId = @NoteId",
									("WorkflowTemplateIdId", workflowTemplateIdId),
									("WorkflowKeyId", workflowKeyId),
									("NoteId", note.NoteId));
							}
							else
							{
								newAnchors.Add(anchor);
							}
						}

						// AnchorsJson is rewritten only when at least one anchor changed, which
						// avoids touching notes that had no workflow data.
						if (changedAnchors)
						{
							var anchorsJson = JsonUtility.ToJson(newAnchors);
							connector.ExecuteNoCache(
								@"update Notes set AnchorsJson = @AnchorsJson where NoteId = @NoteId",
								("AnchorsJson", anchorsJson),
								("NoteId", note.NoteId));
						}
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 10));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 10 to 11 makes no schema or data change; it only moves the stored version
			// forward.
			if (databaseVersion == 10)
			{
				using (var transaction = connector.BeginTransaction())
				{

					// nothing to do

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 11));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 11 to 12 empties NoteAnchorTextRanges and fills it again from the anchor
			// JSON of live notes.
			if (databaseVersion == 11)
			{
				// database version 11 was not properly populating NoteAnchorTextRanges
				using (var transaction = connector.BeginTransaction())
				{
					// All existing rows are deleted before the rebuild, so the inserts below
					// cannot leave duplicates beside older rows. FailedUtc is added nullable, so
					// the rebuilt rows leave it NULL.
					connector.ExecuteNoCache(
						@"
						delete from NoteAnchorTextRanges;
						alter table NoteAnchorTextRanges add column FailedUtc text;
						");

					// Deleted and trashed notes get no text range rows.
					foreach (var note in connector.EnumerateNoCache<NoteRecord>(
						@"select NoteId, AnchorsJson from Notes n where IsDeleted = 0 and IsTrashed = 0;"))
					{
						var anchors = note.MapToNoteAnchors();
						if (anchors != null)
						{
							// AnchorIndex records each anchor's position in the note's anchor
							// list; anchors without a text range are skipped but still take up an
							// index. For example, in [guide, range, range] the two rows get
							// indexes 1 and 2.
							for (var i = 0; i < anchors.Count; i++)
							{
								var textRange = anchors[i].TextRange;
								if (textRange != null)
								{
									// Missing values are filled with fixed defaults: a missing
									// version uses a fixed default version string, a missing
									// offset becomes -1, and a missing length becomes 0. PastEnd
									// is Offset plus Length, so offset 10 and length 5 store 10
									// and 15. With both missing, Offset and PastEnd are both -1.
									connector.ExecuteNoCache(
										@"
										insert into NoteAnchorTextRanges (ResourceVersionId, Offset, PastEnd, NoteId, AnchorIndex)
										values (@ResourceVersionId, @Offset, @PastEnd, @NoteId, @AnchorIndex);",
										("ResourceVersionId", SqliteNotesDataMapper.TryGetResourceVersionId(textRange.ResourceId, textRange.Version ?? "1970-01-01T00:00:00Z", createIfMissing: true, connector: connector)),
										("Offset", textRange.Offset ?? -1),
										("PastEnd", (textRange.Offset ?? -1) + (textRange.Length ?? 0)),
										("NoteId", note.NoteId),
										("AnchorIndex", i));
								}
							}
						}
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 12));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 12 to 13 adds an IsSyncing flag defaulting to 0 and two tables listing notes
			// and notebooks by id.
			if (databaseVersion == 12)
			{
				// The Notes and Notebooks tables now initialize IsSyncing to 0.
				using (var transaction = connector.BeginTransaction())
				{
					// With "not null default 0", SQLite fills the new column with 0 for every
					// existing row.
					connector.ExecuteNoCache(
						@"
						alter table Notes add column IsSyncing bool not null default 0;
						alter table Notebooks add column IsSyncing bool not null default 0;

						create table SyncingNotes (
							NoteId integer not null
						);

						create table SyncingNotebooks (
							NotebookId integer not null
						);
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 13));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 13 creates the NeedsAnchorUpdateNotes queue and writes version 15 directly,
			// so a database at 13 never passes through the version 14 branch.
			if (databaseVersion == 13)
			{
				// queue notes that need their anchors updated
				using (var transaction = connector.BeginTransaction())
				{
					// NoteId is the primary key, so a note can appear in the queue at most once;
					// RefCount counts how many times it has been queued.
					connector.ExecuteNoCache(
						@"
						create table NeedsAnchorUpdateNotes (
							NoteId integer primary key,
							RefCount int not null
						);");

					// A note is queued when its anchor has a resource but either no data type or
					// the note is trashed. Each queued note starts with a RefCount of 1.
					connector.ExecuteNoCache(
						@"
						insert into NeedsAnchorUpdateNotes
						select NoteId, 1
						from Notes
						where AnchorResourceIdId is not null and (AnchorDataTypeId is null or IsTrashed = 1);");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 15));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 14 to 15 builds the same queue table as the version 13 branch, this time
			// filled from the AnchorsNeedUpdate flag on Notes.
			if (databaseVersion == 14)
			{
				// This upgrade gets everyone back to the state where this is an anchors queue.
				using (var transaction = connector.BeginTransaction())
				{
					connector.ExecuteNoCache(
						@"
						create table NeedsAnchorUpdateNotes (
							NoteId integer primary key,
							RefCount int not null
						);");

					// Every flagged note gets one queue row with a RefCount of 1.
					connector.ExecuteNoCache(
						@"
						insert into NeedsAnchorUpdateNotes
						select NoteId, 1
						from Notes
						where AnchorsNeedUpdate = 1;");

					// The flag is cleared only after the queue is filled inside this transaction,
					// so flagged notes end up in the queue rather than being dropped.
					connector.ExecuteNoCache(
						"update Notes set AnchorsNeedUpdate = 0;");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 15));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 15 to 16 adds a Role column and moves each sharing role out of the heading
			// sync items' extra JSON.
			if (databaseVersion == 15)
			{
				// This migration introduces the Role flag and also migrates existing shares to the new Role flag.
				using (var transaction = connector.BeginTransaction())
				{
					// New columns default to 1, which is the Role every note and notebook keeps
					// unless a heading sync item carries a "role" value.
					connector.ExecuteNoCache(
						@"
						alter table Notes add column Role int not null default 1;
						alter table Notebooks add column Role int not null default 1;
						");

					// Only NoteHeading and NotebookHeading sync items with extra JSON are read;
					// the kinds are passed as parameters rather than written into the SQL.
					foreach (var syncItem in connector.EnumerateNoCache<SyncItemRecord>(
						@"
						select SyncItemId, Kind, NoteId, NotebookId, ExtraJson from SyncItems
						where Kind in (@NoteHeading, @NotebookHeading) and ExtraJson is not null;",
						("NoteHeading", SyncItemKind.NoteHeading),
						("NotebookHeading", SyncItemKind.NotebookHeading)))
					{
						// The null-forgiving operator relies on the query above, which excludes
						// NULL ExtraJson.
						var extra = JsonUtility.FromJson<JObject>(syncItem.ExtraJson)!;
						if (extra["role"] is JToken roleToken)
						{
							extra.Remove("role");
							// The role token is read as the API Role type and converted by MapRole
							// into the value stored in the Role column.
							var role = NotesCoreUtility.MapRole(JsonUtility.FromJToken<Role>(roleToken));
							// Any kind other than NoteHeading updates Notebooks, which is the only
							// other kind the query can return.
							if (syncItem.Kind == SyncItemKind.NoteHeading)
							{
								connector.ExecuteNoCache(
									@"update Notes set Role = @Role where NoteId = @NoteId;",
									("Role", role),
									("NoteId", syncItem.NoteId));
							}
							else
							{
								connector.ExecuteNoCache(
									@"update Notebooks set Role = @Role where NotebookId = @NotebookId;",
									("Role", role),
									("NotebookId", syncItem.NotebookId));
							}

							// The role key is removed and the remaining extra JSON is saved again,
							// or set to NULL when the role was the only entry.
							connector.ExecuteNoCache(
								@"update SyncItems set ExtraJson = @ExtraJson where SyncItemId = @SyncItemId",
								("SyncItemId", syncItem.SyncItemId),
								("ExtraJson", extra.Count == 0 ? null : JsonUtility.ToJson(extra)));
						}
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 16));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 16 to 17 rebuilds NoteTags as a two-column table with a composite index.
			if (databaseVersion == 16)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// SQLite cannot change an existing table's definition in place, so rows are
					// copied into a new table, the old one is dropped and the new one renamed.
					// Only NoteId and TagId are copied, so other columns, constraints or indexes
					// of the old table don't carry over. The index on (NoteId, TagId) is created
					// after the rename so it is attached to the final table name.
					connector.ExecuteNoCache(
						@"
						create table NoteTags_New (
							NoteId integer not null,
							TagId int not null
						);
						insert into NoteTags_New select NoteId, TagId from NoteTags order by NoteId, TagId;
						drop table NoteTags;
						alter table NoteTags_New rename to NoteTags;
						create index NoteTags_NoteId_TagId on NoteTags(NoteId, TagId);
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 17));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 17 to 18 runs the NULL-to-0 Kind update again on Notes only; SyncItems is
			// not touched in this step.
			if (databaseVersion == 17)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// The column "Kind" does not exist in previous schemas. Existing records may not have not had a value set.
					// These should be considered records of SyncItemKind.Note, which is equivalent to an int value of 0.
					// In this code below, we need NULL to become 0.
					connector.ExecuteNoCache(
						@"update Notes set Kind = 0 where Kind is null;");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 18));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 18 to 19 removes duplicate notes and notebooks that share an ExternalId and
			// have no sync item.
			if (databaseVersion == 18)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// there's a chance more than one note w/ the given external id can exist at a time.
					// delete the one w/o a sync item if one exists and there's a duplicate that has a sync item.
					foreach (var it in connector.EnumerateNoCache<(long, string)>(
						@"
						select n.NoteId, n.ExternalId from Notes n
						left outer join SyncItems s on n.NoteId = s.NoteId
						where s.SyncItemId is null;"))
					{
						var (noteId, externalId) = it;
						// The count is queried again for each candidate, so deletions made earlier
						// in the loop change it. For example, two notes without sync items that
						// share an ExternalId give a count of 2 for the first, which is deleted,
						// and then 1 for the second, which is kept.
						var count = connector.QueryFirstNoCache<long>(
							@"select count(*) from Notes where ExternalId = @ExternalId;",
							("ExternalId", externalId));
						if (count > 1)
						{
							connector.ExecuteNoCache(
								"delete from Notes where NoteId = @NoteId;",
								("NoteId", noteId));
						}
					}

					// there's a chance more than one notebook w/ the given external id can exist at a time.
					// delete the one w/o a sync item if one exists and there's a duplicate that has a sync item.
					foreach (var it in connector.EnumerateNoCache<(long, string)>(
						@"
						select nb.NotebookId, nb.ExternalId from Notebooks nb
						left outer join SyncItems s on nb.NotebookId = s.NotebookId
						where s.SyncItemId is null;"))
					{
						var (notebookId, externalId) = it;
						var count = connector.QueryFirstNoCache<long>(
							@"select count(*) from Notebooks where ExternalId = @ExternalId;",
							("ExternalId", externalId));
						if (count > 1)
						{
							connector.ExecuteNoCache(
								"delete from Notebooks where NotebookId = @NotebookId;",
								("NotebookId", notebookId));
						}
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 19));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 19 to 20 only writes the new version number. This single update runs without
			// an explicit transaction.
			if (databaseVersion == 19)
			{
				connector.ExecuteNoCache(
					"update Info set Version = @DatabaseVersion;",
					("DatabaseVersion", 20));

				return true;
			}

			// Version 20 to 21 adds word number columns to text range rows.
			if (databaseVersion == 20)
			{
				// add word number columns to NoteAnchorTextRanges

				using (var transaction = connector.BeginTransaction())
				{
					// Existing rows get -1 in WordNumberCount and NULL in WordNumbers; the blob
					// column allows NULL.
					connector.ExecuteNoCache(
						@"
						alter table NoteAnchorTextRanges add column WordNumberCount int not null default -1;
						alter table NoteAnchorTextRanges add column WordNumbers blob;
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 21));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 21 to 22 queues anchor updates for notes that have text ranges on a fixed
			// list of affected resources.
			if (databaseVersion == 21)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// The IN list is built by joining each escaped resource id with commas and
					// placing it in the SQL text. "distinct" returns each note once, even when it
					// has several matching ranges.
					foreach (var noteId in connector.QueryNoCache<long>(
						@"
						select distinct tr.NoteId from NoteAnchorTextRanges tr
						inner join ResourceVersions rv on tr.ResourceVersionId = rv.ResourceVersionId
						where rv.ResourceId in (" + StringUtility.Join(Core.Bugs.BadTextRangeUpgradeBug.AffectedResourceIds20190114.Select(x => EscapeSqlString(x)), ", ") + ");"))
					{
						// "insert or ignore" creates a queue row with RefCount 0 only when the
						// note is not queued yet, and the update then adds one. A new note
						// therefore ends at 1, and a note already queued with 1 goes to 2.
						connector.ExecuteNoCache(
							@"
							insert or ignore into NeedsAnchorUpdateNotes (NoteId, RefCount) values (@NoteId, 0);
							update NeedsAnchorUpdateNotes set RefCount = RefCount + 1 where NoteId = @NoteId;
							",
							("NoteId", noteId));
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 22));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 22 to 23 only moves the stored version forward.
			if (databaseVersion == 22)
			{
				using (var transaction = connector.BeginTransaction())
				{
					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 23));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 23 to 24 likewise changes nothing but the version.
			if (databaseVersion == 23)
			{
				using (var transaction = connector.BeginTransaction())
				{
					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 24));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 24 to 25 creates the BibleDataTypeInfo table with one column and inserts
			// exactly one row into it.
			if (databaseVersion == 24)
			{
				using (var transaction = connector.BeginTransaction())
				{
					connector.ExecuteNoCache(
						@"
						create table BibleDataTypeInfo (
							BibleDataTypeNames text not null
						);

						insert into BibleDataTypeInfo (BibleDataTypeNames) values ('');
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 25));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 25 to 26 recomputes folded content and writes it only where it differs from
			// the stored value.
			if (databaseVersion == 25)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// FoldedContent is selected too, so the comparison below can see the current
					// stored value.
					foreach (var noteRecord in connector.EnumerateNoCache<NoteRecord>(
						@"select NoteId, ContentRichText, FoldedContent from Notes where ContentRichText is not null;"))
					{
						// Only update the the notes where the search string has changed
						var foldedContent = NotesCoreUtility.GetFoldedContentAsync(noteRecord.ContentRichText, digitalLibraryService, logger: null, cancellationToken: CancellationToken.None).GetAwaiter().GetResult();

						// The string comparison skips writes for notes whose folded content is
						// unchanged. A NULL stored value differs from any non-null result and is
						// written.
						if (foldedContent != noteRecord.FoldedContent)
						{
							connector.ExecuteNoCache(
								"update Notes set FoldedContent = @FoldedContent where NoteId = @NoteId;",
								("FoldedContent", foldedContent),
								("NoteId", noteRecord.NoteId));
						}
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 26));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 26 to 27 adds a second NoteTags index with TagId first, alongside the
			// existing (NoteId, TagId) index from the version 17 step.
			if (databaseVersion == 26)
			{
				// create index for NoteTags on TagId
				using (var transaction = connector.BeginTransaction())
				{
					connector.ExecuteNoCache(
						@"create index NoteTags_TagId_NoteId on NoteTags(TagId, NoteId);");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 27));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 27 to 28 adds ResourceIdId to text range rows and fills it from the resource
			// version rows.
			if (databaseVersion == 27)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// The column is added before the backfill below and starts NULL for every row.
					connector.ExecuteNoCache(
						@"alter table NoteAnchorTextRanges add column ResourceIdId int;");

					// Only insert missing ResourceIds.
					connector.ExecuteNoCache(
						@"
						insert into ResourceIds (ResourceId)
						select distinct rv.ResourceId
						from NoteAnchorTextRanges tr
						inner join ResourceVersions rv on tr.ResourceVersionId = rv.ResourceVersionId
						left outer join ResourceIds ri on rv.ResourceId = ri.ResourceId
						where ri.ResourceIdId is null;");

					// Note ResourceVersionIds aren't the join key of ResourceIds and ResourceVersions, ResourceId is.
					connector.ExecuteNoCache(
						@"
						update NoteAnchorTextRanges set ResourceIdId = (
							select ri.ResourceIdId
							from ResourceIds ri
							inner join ResourceVersions rv on rv.ResourceId = ri.ResourceId
							where rv.ResourceVersionId = NoteAnchorTextRanges.ResourceVersionId);
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 28));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 28 to 29 creates NoteAnchorFacetReferences and queues every note for an
			// anchor update.
			if (databaseVersion == 28)
			{
				// add NoteAnchorFacetReferences table

				using (var transaction = connector.BeginTransaction())
				{
					// The queue is emptied before inserting every note with a RefCount of 1. This
					// avoids primary-key conflicts on NoteId and resets any existing counts to 1.
					connector.ExecuteNoCache(
						@"
						create table NoteAnchorFacetReferences (
							NoteAnchorFacetReferenceId integer primary key autoincrement,
							NoteId integer not null,
							AnchorIndex int not null,
							DataTypeId int not null,
							BibleBook int,
							SortKey blob not null,
							Reference text not null
						);

						create index NoteAnchorFacetReferences_NoteId on NoteAnchorFacetReferences(NoteId);

						delete from NeedsAnchorUpdateNotes;
						insert into NeedsAnchorUpdateNotes select NoteId, 1 from Notes;
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 29));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 29 to 30 moves anchor guide data from the extra JSON into a GuideSections
			// lookup and a new Notes column.
			if (databaseVersion == 29)
			{
				// anchor guides
				using (var transaction = connector.BeginTransaction())
				{

					// The GuideSections table and its unique index must exist before
					// TryGetGuideSectionId creates rows in the loop.
					connector.ExecuteNoCache(
						@"
						alter table Notes add column AnchorGuideSectionId int;
						create table GuideSections (
							GuideSectionId integer primary key autoincrement,
							GuideSection text not null
						);
						create unique index GuideSections_GuideSection on GuideSections(GuideSection);
						");

					// Anchors are rebuilt the same way as the workflow migration in the version 9
					// step, using the "guide" key and the Guide property.
					foreach (var note in connector.EnumerateNoCache<NoteRecord>(
						@"select AnchorsJson, NoteId from Notes where AnchorsJson is not null;"))
					{
						var anchors = note.MapToNoteAnchors();
						var newAnchors = new List<NoteAnchorDto>();
						var changedAnchors = false;
						foreach (var anchor in anchors)
						{
							// Anchors without extra data or without a "guide" key are carried over
							// unchanged.
							if (anchor.Extra?["guide"] is JToken guideToken)
							{
								var guide = JsonUtility.FromJToken<NoteAnchorGuideDto>(guideToken);
								// createIfMissing adds a GuideSections row the first time a
								// section value appears.
								var guideSectionId = SqliteNotesDataMapper.TryGetGuideSectionId(guide.Section, createIfMissing: true, connector: connector);
								anchor.Extra.Remove("guide");
								// Extra becomes null when "guide" was its only entry.
								newAnchors.Add(new NoteAnchorDto
								{
									Guide = guide,
									Extra = anchor.Extra.Count == 0 ? null : anchor.Extra as JObject,
								});
								changedAnchors = true;
								// If a note has several guide anchors, the column keeps the
								// section id of the last one processed.
								connector.ExecuteNoCache(
									@"update Notes set AnchorGuideSectionId = @GuideSectionId where NoteId = @NoteId",
									("GuideSectionId", guideSectionId),
									("NoteId", note.NoteId));
							}
							else
							{
								newAnchors.Add(anchor);
							}
						}

						// Notes with no guide anchors keep their original AnchorsJson.
						if (changedAnchors)
						{
							var anchorsJson = JsonUtility.ToJson(newAnchors);
							connector.ExecuteNoCache(
								@"update Notes set AnchorsJson = @AnchorsJson where NoteId = @NoteId",
								("AnchorsJson", anchorsJson),
								("NoteId", note.NoteId));
						}
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 30));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 30 to 31 moves the note indicator from NoteStyle sync item extra JSON into
			// Notes.NoteIndicatorId.
			if (databaseVersion == 30)
			{
				// move the note indicator from the extra data into the Notes table
				using var transaction = connector.BeginTransaction();

				// The inner joins return only NoteStyle sync items whose note has an indicator
				// row, and each comes with that indicator's name.
				foreach (var style in connector.EnumerateNoCache<(long NoteId, string Name, long SyncItemId, string ExtraJson)>(
					@"
						select note.NoteId, noteIndicator.Name, syncItem.SyncItemId, syncItem.ExtraJson
						from SyncItems syncItem
						inner join Notes note on note.NoteId = syncItem.NoteId
						inner join NoteIndicators noteIndicator on noteIndicator.NoteIndicatorId = note.NoteIndicatorId
						where syncItem.Kind = @NoteStyle and syncItem.ExtraJson is not null;",
					("NoteStyle", SyncItemKind.NoteStyle)))
				{
					(long noteId, string indicatorName, long syncItemId, string extraJson) = style;
					// The null-forgiving operator relies on the query above, which excludes NULL
					// ExtraJson.
					var extra = JsonUtility.FromJson<JObject>(extraJson)!;
					// Items without an "indicator" key are left as they are, both in Notes and in
					// ExtraJson.
					if (extra["indicator"] is JToken indicatorToken)
					{
						// The token is read as the API NoteIndicator type and its ToString form
						// becomes the name stored in NoteIndicators.
						string indicator = ServiceJsonUtility.FromJToken<NoteIndicator>(indicatorToken).ToString();
						extra.Remove("indicator");

						// The note's indicator is replaced only when it still holds the fallback
						// name, so a note that already has another indicator keeps it.
						if (indicatorName == NotesApiUtility.NoteIndicatorFallback.ToString())
						{
							// No other indicator is set
							int? noteIndicatorId = (int?) connector.QueryFirstOrDefault<long?>(
								@"select NoteIndicatorId from NoteIndicators where Name = @Name;",
								("Name", indicator));

							// If the name is not found, a row is inserted and its new id is read
							// with last_insert_rowid in the same command. Both paths end with an
							// int id.
							noteIndicatorId = noteIndicatorId is not null ? noteIndicatorId.GetValueOrDefault() : (int)connector.QueryFirstNoCache<long>(
								@"insert into NoteIndicators (Name) values (@Name); select last_insert_rowid();",
								("Name", indicator));

							connector.ExecuteNoCache(
								@"update Notes set NoteIndicatorId = @NoteIndicatorId where NoteId = @NoteId;",
								("NoteIndicatorId", noteIndicatorId),
								("NoteId", noteId));
						}

						// Don't store this if it has no extra values
						connector.ExecuteNoCache(
							@"update SyncItems set ExtraJson = @ExtraJson where SyncItemId = @SyncItemId",
							("SyncItemId", syncItemId),
							("ExtraJson", extra.Count == 0 ? null : JsonUtility.ToJson(extra)));
					}
				}

				connector.ExecuteNoCache(
					"update Info set Version = @DatabaseVersion;",
					("DatabaseVersion", 31));

				// The transaction comes from a using declaration and is disposed when the method
				// returns, after this commit.
				connector.CommitTransaction();

				return true;
			}

			// Version 31 to 32 does two migrations inside one transaction: response note kinds
			// move into Notes.Kind, and anchor input ids move into an InputIds lookup.
			if (databaseVersion == 31)
			{
				// response note kinds move from the extra data into the Notes table; anchor text ranges now have inputId

				using var transaction = connector.BeginTransaction();

				// Only NoteHeading sync items with extra JSON are read, together with the current
				// Kind of their note.
				foreach (var heading in connector.EnumerateNoCache<(long NoteId, int Kind, long SyncItemId, string ExtraJson)>(
					@"
						select note.NoteId, note.Kind, syncItem.SyncItemId, syncItem.ExtraJson
						from SyncItems syncItem
						inner join Notes note on note.NoteId = syncItem.NoteId
						where syncItem.Kind = @NoteHeading and syncItem.ExtraJson is not null;",
					("NoteHeading", SyncItemKind.NoteHeading)))
				{
					(long noteId, int noteKind, long syncItemId, string extraJson) = heading;
					var extra = JsonUtility.FromJson<JObject>(extraJson)!;
					// Only a "isResponseNoteKind" token that casts to true is handled; a false
					// value leaves the key in the extra JSON.
					if (extra["isResponseNoteKind"] is JToken isResponseNoteKindToken && (bool) isResponseNoteKindToken)
					{
						extra.Remove("isResponseNoteKind");

						// Kind is set to Response only when the note still holds the mapped
						// fallback kind, so any other kind already stored is kept.
						if (noteKind == (int) NotesApiUtility.MapNoteKind(NotesApiUtility.NoteKindFallback))
						{
							connector.ExecuteNoCache(
								@"update Notes set Kind = @NoteKindId where NoteId = @NoteId;",
								("NoteKindId", NoteKindId.Response),
								("NoteId", noteId));
						}

						// Don't store this if it has no extra values
						connector.ExecuteNoCache(
							@"update SyncItems set ExtraJson = @ExtraJson where SyncItemId = @SyncItemId",
							("SyncItemId", syncItemId),
							("ExtraJson", extra.Count == 0 ? null : JsonUtility.ToJson(extra)));
					}
				}

				// This runs after the heading loop but in the same transaction. It adds
				// AnchorInputIdId and the InputIds table with a unique index, and both must exist
				// before TryGetInputIdId below.
				connector.ExecuteNoCache(
					@"
						alter table Notes add column AnchorInputIdId int;
						create table InputIds (
							InputIdId integer primary key autoincrement,
							InputId text not null
						);
						create unique index InputIds_InputId on InputIds(InputId);
						");

				foreach (var note in connector.EnumerateNoCache<NoteRecord>(
								   @"select AnchorsJson, NoteId from Notes where AnchorsJson is not null;"))
				{
					var anchors = note.MapToNoteAnchors();
					var newAnchors = new List<NoteAnchorDto>();
					var changedAnchors = false;
					foreach (var anchor in anchors)
					{
						// An "inputId" is moved only when the anchor also has a text range;
						// otherwise the anchor, including its inputId extra, is copied unchanged.
						if (anchor.Extra?["inputId"] is JToken inputIdToken && anchor.TextRange is not null)
						{
							// The token is cast to a string, so the lookup row and the new InputId
							// property store the same text.
							string inputId = (string)inputIdToken;
							var inputIdId = SqliteNotesDataMapper.TryGetInputIdId(inputId, createIfMissing: true, connector: connector);
							anchor.Extra.Remove("inputId");
							var textRange = anchor.TextRange;
							// A new text range is built, copying the existing fields and adding
							// InputId, so the typed property replaces the extra entry.
							var newTextRange = new NoteAnchorTextRangeDto
							{
								ResourceId = textRange.ResourceId,
								Version = textRange.Version,
								Offset = textRange.Offset,
								Length = textRange.Length,
								Saved = textRange.Saved,
								InputId = inputId,
							};
							// Extra becomes null when "inputId" was its only entry.
							newAnchors.Add(new NoteAnchorDto
							{
								TextRange = newTextRange,
								Extra = anchor.Extra.Count == 0 ? null : anchor.Extra as JObject,
							});
							changedAnchors = true;
							// With several qualifying anchors on a note, the column keeps the
							// InputIdId of the last one.
							connector.ExecuteNoCache(
								@"update Notes set AnchorInputIdId = @InputIdId where NoteId = @NoteId",
								("InputIdId", inputIdId),
								("NoteId", note.NoteId));
						}
						else
						{
							newAnchors.Add(anchor);
						}
					}

					// Notes where no anchor changed keep their original AnchorsJson.
					if (changedAnchors)
					{
						var anchorsJson = JsonUtility.ToJson(newAnchors);
						connector.ExecuteNoCache(
							@"update Notes set AnchorsJson = @AnchorsJson where NoteId = @NoteId",
							("AnchorsJson", anchorsJson),
							("NoteId", note.NoteId));
					}
				}

				connector.ExecuteNoCache(
					"update Info set Version = @DatabaseVersion;",
					("DatabaseVersion", 32));

				connector.CommitTransaction();

				return true;
			}

			// Version 32 to 33 replaces the NoteId text range index with one on (NoteId,
			// ResourceIdId).
			if (databaseVersion == 32)
			{
				// update NoteAnchorTextRanges index

				using (var transaction = connector.BeginTransaction())
				{
					// Drop and create run in one transaction, so the table is not left without
					// either index after the commit.
					connector.ExecuteNoCache(
						@"
						drop index NoteAnchorTextRanges_NoteId;
						create index NoteAnchorTextRanges_NoteId_ResourceIdId on NoteAnchorTextRanges(NoteId, ResourceIdId);
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 33));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 33 to 34 adds indexes on the Notes columns used for sorting and on the
			// combined anchor id columns.
			if (databaseVersion == 33)
			{
				// index sort columns
				using (var transaction = connector.BeginTransaction())
				{
					connector.ExecuteNoCache(
						@"
						create index Notes_Kind on Notes(Kind);
						create index Notes_CreatedDate on Notes(CreatedDate);
						create index Notes_ModifiedDate on Notes(ModifiedDate);
						create index Notes_CreatedBy on Notes(CreatedBy);
						create index Notes_AnchorIds on Notes(AnchorGuideSectionId, AnchorDataTypeId, AnchorLanguageId, AnchorResourceIdId, AnchorWorkflowTemplateIdId, AnchorInputIdId);
						");

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 34));

					connector.CommitTransaction();
				}

				return true;
			}

			// Version 34 to 35 moves a custom markup style from NoteStyle sync item extra JSON
			// into Notes.NoteStyleId.
			if (databaseVersion == 34)
			{
				using (var transaction = connector.BeginTransaction())
				{
					// The inner join with NoteStyles supplies each note's current style name, and
					// the query keeps only items that have extra JSON.
					foreach (var style in connector.EnumerateNoCache<(long NoteId, string Name, long SyncItemId, string ExtraJson)>(
						@"
						select note.NoteId, style.Name, syncItem.SyncItemId, syncItem.ExtraJson
						from SyncItems syncItem
						inner join Notes note on note.NoteId = syncItem.NoteId
						inner join NoteStyles style on style.NoteStyleId = note.NoteStyleId
						where syncItem.Kind = @NoteStyle and syncItem.ExtraJson is not null;",
						("NoteStyle", SyncItemKind.NoteStyle)))
					{
						(long noteId, string styleName, long syncItemId, string extraJson) = style;
						var extra = JsonUtility.FromJson<JObject>(extraJson)!;
						// Items without a "markupStyle" key are left unchanged.
						if (extra["markupStyle"] is JToken markupStyleToken)
						{
							extra.Remove("markupStyle");
							// The style is replaced only when the note still has the custom style
							// built from the fallback markup style; notes with any other style
							// keep it.
							if (styleName == NotesCoreUtility.GetInternalNoteStyleName(NoteHighlight.Custom, NotesApiUtility.MarkupStyleFallback))
							{
								// The internal style name is built from the Custom highlight and
								// the markup style string, and GetNoteStyleId returns the matching
								// NoteStyles id.
								int noteStyleId = SqliteNotesDataMapper.GetNoteStyleId(NotesCoreUtility.GetInternalNoteStyleName(NoteHighlight.Custom, (string)markupStyleToken), connector);
								connector.ExecuteNoCache(
									@"update Notes set NoteStyleId = @NoteStyleId where NoteId = @NoteId;",
									("NoteStyleId", noteStyleId),
									("NoteId", noteId));
							}

							// Don't store this if it has no extra values
							connector.ExecuteNoCache(
								@"update SyncItems set ExtraJson = @ExtraJson where SyncItemId = @SyncItemId",
								("SyncItemId", syncItemId),
								("ExtraJson", extra.Count == 0 ? null : JsonUtility.ToJson(extra)));
						}
					}

					connector.ExecuteNoCache(
						"update Info set Version = @DatabaseVersion;",
						("DatabaseVersion", 35));

					connector.CommitTransaction();
				}

				return true;
			}

			// No branch matched, so nothing was changed. This covers a database already at the
			// latest version handled here, as well as any version these branches do not list.
			return false;
		}
	}
}
