/*
 * Merges one incoming sync item into an existing Notes row, and creates the SQLite schema for a
 * new database. UpdateNoteAsync lets NotesDataUtility.UpdateNoteRecordAsync apply the item to the
 * in-memory record and report which columns changed. It then writes only those columns, refreshes
 * the anchor-update queue and the tag links, and stamps every notebook the change touched. Finally
 * it reports the changed columns to the caller's ChangeTracker. CreateDatabase runs on an empty
 * database: it creates every table and index, then records DatabaseVersion in Info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Utility;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// A repository implementation for notes and notebooks stored in a SQLite database.
	/// </summary>
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository, IFacilitySyncClientRepository3<SyncItemDto>, IFacilitySyncClientRepository2<SyncItemDto>, IFacilitySyncClientRepository<SyncItemDto>, INotesCommonRepository, IDisposable
	{
		/// <summary>
		/// Expects a note row with this NoteId to already exist, since every write targets it by
		/// NoteId. With integrate set, the fresh RevisionToken is still set on the record and
		/// reported to the tracker but is not written to the row. All writes go through the given
		/// connector, so they share whatever transaction the caller has open on it.
		/// </summary>
		private async Task UpdateNoteAsync(DbConnector connector, NoteRecord noteRecord, SyncItemKind kind, SyncItemDto item, ChangeTracker tracker, bool integrate, CancellationToken cancellationToken)
		{
			// NoteId is the key for every statement below, both the row update and the side
			// tables.
			var noteId = noteRecord.NoteId;
			// This mapper is passed to UpdateNoteRecordAsync and reused below to turn tag text
			// into tag ids, so both steps use the same connection.
			var mapper = CreateNotesDataMapper(connector);
			// The result gives the changed column names, which drive every conditional write
			// below, and the external ids of notebooks the change affected.
			var info = await NotesDataUtility.UpdateNoteRecordAsync(noteRecord, kind, item, m_userIdAsString, mapper, m_digitalLibraryService, Log, cancellationToken).ConfigureAwait(false);
			var columnNames = info.ColumnNames;
			// Every update gets a new random revision token, whether or not any column actually
			// changed.
			noteRecord.RevisionToken = NotesCoreUtility.CreateGuidString();
			tracker.AddColumnName(nameof(NoteRecord.RevisionToken));

			// Each name is both the Notes column and the SQL parameter name, which is why nameof
			// on the record's properties is used for both.
			var parameters = new List<(string Name, object? Value)>();

			// Only a local, non-integrating update stores the new token in the row.
			if (!integrate)
				parameters.Add((nameof(noteRecord.RevisionToken), noteRecord.RevisionToken));
			if (columnNames.Contains(nameof(noteRecord.ModifiedDate)))
				parameters.Add((nameof(noteRecord.ModifiedDate), noteRecord.ModifiedDate));
			if (columnNames.Contains(nameof(noteRecord.ModifiedBy)))
				parameters.Add((nameof(noteRecord.ModifiedBy), noteRecord.ModifiedBy));
			if (columnNames.Contains(nameof(noteRecord.IsDeleted)))
				parameters.Add((nameof(noteRecord.IsDeleted), noteRecord.IsDeleted));
			if (columnNames.Contains(nameof(noteRecord.IsTrashed)))
				parameters.Add((nameof(noteRecord.IsTrashed), noteRecord.IsTrashed));
			// Kind is stored as an int column, so the enum value is converted through
			// NoteKindIdMapper instead of being written directly.
			if (columnNames.Contains(nameof(noteRecord.Kind)))
				parameters.Add((nameof(noteRecord.Kind), NoteKindIdMapper.Map(noteRecord.Kind)));
			if (columnNames.Contains(nameof(noteRecord.ContentRichText)))
				parameters.Add((nameof(noteRecord.ContentRichText), noteRecord.ContentRichText));
			if (columnNames.Contains(nameof(noteRecord.FoldedContent)))
				parameters.Add((nameof(noteRecord.FoldedContent), noteRecord.FoldedContent));
			if (columnNames.Contains(nameof(noteRecord.NoteIndicatorId)))
				parameters.Add((nameof(noteRecord.NoteIndicatorId), noteRecord.NoteIndicatorId));
			if (columnNames.Contains(nameof(noteRecord.NoteColorId)))
				parameters.Add((nameof(noteRecord.NoteColorId), noteRecord.NoteColorId));
			if (columnNames.Contains(nameof(noteRecord.NoteStyleId)))
				parameters.Add((nameof(noteRecord.NoteStyleId), noteRecord.NoteStyleId));
			if (columnNames.Contains(nameof(noteRecord.AnchorsJson)))
				parameters.Add((nameof(noteRecord.AnchorsJson), noteRecord.AnchorsJson));
			if (columnNames.Contains(nameof(noteRecord.AnchorDataTypeId)))
				parameters.Add((nameof(noteRecord.AnchorDataTypeId), noteRecord.AnchorDataTypeId));
			if (columnNames.Contains(nameof(noteRecord.AnchorLanguageId)))
				parameters.Add((nameof(noteRecord.AnchorLanguageId), noteRecord.AnchorLanguageId));
			if (columnNames.Contains(nameof(noteRecord.AnchorResourceIdId)))
				parameters.Add((nameof(noteRecord.AnchorResourceIdId), noteRecord.AnchorResourceIdId));
			if (columnNames.Contains(nameof(noteRecord.AnchorWorkflowTemplateIdId)))
				parameters.Add((nameof(noteRecord.AnchorWorkflowTemplateIdId), noteRecord.AnchorWorkflowTemplateIdId));
			if (columnNames.Contains(nameof(noteRecord.AnchorWorkflowKeyId)))
				parameters.Add((nameof(noteRecord.AnchorWorkflowKeyId), noteRecord.AnchorWorkflowKeyId));
			if (columnNames.Contains(nameof(noteRecord.AnchorGuideSectionId)))
				parameters.Add((nameof(noteRecord.AnchorGuideSectionId), noteRecord.AnchorGuideSectionId));
			if (columnNames.Contains(nameof(noteRecord.AnchorInputIdId)))
				parameters.Add((nameof(noteRecord.AnchorInputIdId), noteRecord.AnchorInputIdId));
			if (columnNames.Contains(nameof(noteRecord.AnchorBibleBook)))
				parameters.Add((nameof(noteRecord.AnchorBibleBook), noteRecord.AnchorBibleBook));
			if (columnNames.Contains(nameof(noteRecord.TagsJson)))
				parameters.Add((nameof(noteRecord.TagsJson), noteRecord.TagsJson));
			if (columnNames.Contains(nameof(noteRecord.NotebookExternalId)))
				parameters.Add((nameof(noteRecord.NotebookExternalId), noteRecord.NotebookExternalId));
			if (columnNames.Contains(nameof(noteRecord.Indent)))
				parameters.Add((nameof(noteRecord.Indent), noteRecord.Indent));
			if (columnNames.Contains(nameof(noteRecord.Rank)))
				parameters.Add((nameof(noteRecord.Rank), noteRecord.Rank));
			if (columnNames.Contains(nameof(noteRecord.LabelsJson)))
				parameters.Add((nameof(noteRecord.LabelsJson), noteRecord.LabelsJson));
			if (columnNames.Contains(nameof(noteRecord.ClippingTitleRichText)))
				parameters.Add((nameof(noteRecord.ClippingTitleRichText), noteRecord.ClippingTitleRichText));
			if (columnNames.Contains(nameof(noteRecord.ClippingExcerptRichText)))
				parameters.Add((nameof(noteRecord.ClippingExcerptRichText), noteRecord.ClippingExcerptRichText));
			if (columnNames.Contains(nameof(noteRecord.Role)))
				parameters.Add((nameof(noteRecord.Role), noteRecord.Role));

			// The SET clause is built from the collected names. For example, with integrate set
			// and only ModifiedDate and IsTrashed changed, the statement is "update Notes set
			// ModifiedDate = @ModifiedDate, IsTrashed = @IsTrashed where NoteId = @NoteId". With
			// integrate set and nothing changed, the list is empty and no update runs, because an
			// empty SET clause would be invalid SQL.
			if (parameters.Count != 0)
			{
				// Append adds the NoteId parameter for the WHERE clause without putting it into
				// the SET list.
				connector.ExecuteNoCache(@"
					update Notes set " + StringUtility.Join(parameters.Select(x => x.Name + " = @" + x.Name), ", ") + @"
					where NoteId = @NoteId;", parameters.Append(("NoteId", noteId)));
			}

			// A change to the anchors queues the note for anchor reprocessing. The insert or
			// ignore creates the row with RefCount 0 only when NoteId, the table's primary key, is
			// absent, and the update then increments it. A first change leaves RefCount at 1; a
			// second change before processing leaves it at 2.
			if (columnNames.Contains(nameof(noteRecord.AnchorsJson)))
			{
				connector.Execute(@"
					insert or ignore into NeedsAnchorUpdateNotes (NoteId, RefCount) values (@NoteId, 0);
					update NeedsAnchorUpdateNotes set RefCount = RefCount + 1 where NoteId = @NoteId;
					", ("NoteId", noteId));
			}

			// Tag links are rebuilt from scratch rather than diffed: every existing NoteTags row
			// for the note is removed first.
			if (columnNames.Contains(nameof(noteRecord.TagsJson)))
			{
				connector.Execute(@"
					delete from NoteTags
					where NoteId = @NoteId;", ("NoteId", noteId));
				// A deleted note ends up with no tag links at all, because the delete above
				// already ran.
				if (!noteRecord.IsDeleted)
				{
					var noteTags = NotesDataUtility.MapToNoteTags(noteRecord);
					// A null result means the note has no tags, so nothing is inserted after the
					// delete.
					if (noteTags != null)
					{
						// The set removes duplicate ids. For example, two tags whose text resolves
						// to the same TagId produce one NoteTags row. NoteTags has no unique
						// index, so without the set the duplicate rows would be stored.
						var tagIds = new HashSet<int>();
						foreach (var tag in noteTags)
							tagIds.Add(NotesDataUtility.GetTagId(mapper, tag.Plain.Text));
						foreach (var tagId in tagIds)
						{
							connector.Execute(@"
								insert into NoteTags (NoteId, TagId)
								values (@NoteId, @TagId);", ("NoteId", noteId), ("TagId", tagId));
						}
					}
				}
			}

			// Each notebook the note's change affected gets the sync item's modification time and
			// its own fresh revision token, one per notebook. Rows are matched by ExternalId, not
			// by NotebookId.
			foreach (var modifiedNotebookId in info.ModifiedNotebookIds)
			{
				connector.Execute(@"update Notebooks set ModifiedDate = @ModifiedDate, ModifiedBy = @ModifiedBy, RevisionToken = @RevisionToken where ExternalId = @ModifiedNotebookId;",
					("ModifiedDate", item.Sync.Modified),
					("ModifiedBy", item.Sync.User == m_userIdAsString ? null : item.Sync.User),
					("RevisionToken", NotesCoreUtility.CreateGuidString()),
					("ModifiedNotebookId", modifiedNotebookId));
			}

			// The changed columns are reported only after all writes finish, adding to the
			// RevisionToken name recorded earlier.
			tracker.AddColumnNames(columnNames);
		}

		/// <summary>
		/// Creates the database tables for the specified database connector.
		/// </summary>
		public static void CreateDatabase(DbConnector connector)
		{
			// The create statements have no "if not exists", so this expects an empty database and
			// fails if any of these tables already exists. Notes and Notebooks use integer
			// autoincrement keys internally, with ExternalId as the identifier other code matches
			// on. SyncItems links to either a note or a notebook, and its unique (SyncDocId, Kind)
			// index allows only one row per document and kind. The Name, ResourceId and similar
			// lookup tables each map a text value to a compact integer id under a unique index,
			// and the Anchor...Id and NoteIndicatorId-style columns in Notes hold those ids.
			// NeedsAnchorUpdateNotes uses NoteId as its primary key, which is what lets
			// UpdateNoteAsync's insert or ignore work.
			connector.ExecuteNoCache(@"
				create table Info (
					Version int not null
				);

				create table Notes (
					NoteId integer primary key autoincrement,
					ExternalId text not null,
					RevisionToken text,
					ImportId text,
					CreatedDate text not null,
					ModifiedDate text,
					CreatedBy text,
					ModifiedBy text,
					IsDeleted bool not null default 0,
					IsTrashed bool not null default 0,
					IsSyncing bool not null default 0,
					Kind int not null,
					ContentRichText text,
					FoldedContent text,
					NoteIndicatorId int,
					NoteColorId int,
					NoteStyleId int,
					AnchorsJson text,
					AnchorDataTypeId int,
					AnchorLanguageId int,
					AnchorResourceIdId int,
					AnchorBibleBook int,
					AnchorWorkflowTemplateIdId int,
					AnchorWorkflowKeyId int,
					AnchorGuideSectionId int,
					AnchorInputIdId int,
					TagsJson text,
					NotebookExternalId text not null,
					Rank integer not null default 0,
					Indent int not null default 0,
					LabelsJson text,
					ClippingTitleRichText text,
					ClippingExcerptRichText text,
					Role int not null default 1
				);

				create index Notes_ExternalId_IsDeleted on Notes(ExternalId, IsDeleted);
				create index Notes_IsDeleted_IsTrashed_NotebookExternalId on Notes(IsDeleted, IsTrashed, NotebookExternalId);
				create index Notes_Kind on Notes(Kind);
				create index Notes_CreatedDate on Notes(CreatedDate);
				create index Notes_ModifiedDate on Notes(ModifiedDate);
				create index Notes_CreatedBy on Notes(CreatedBy);
				create index Notes_AnchorIds on Notes(AnchorGuideSectionId, AnchorDataTypeId, AnchorLanguageId, AnchorResourceIdId, AnchorWorkflowTemplateIdId, AnchorInputIdId);

				create table Notebooks (
					NotebookId integer primary key autoincrement,
					ExternalId text not null,
					RevisionToken text,
					CreatedDate text not null,
					ModifiedDate text,
					CreatedBy text,
					ModifiedBy text,
					IsDeleted bool not null default 0,
					IsTrashed bool not null default 0,
					IsSyncing bool not null default 0,
					Title text,
					ImportId text,
					Role int not null default 1
				);

				create index Notebooks_ExternalId_IsDeleted_IsTrashed on Notebooks(ExternalId, IsDeleted, IsTrashed);
				create index Notebooks_IsDeleted_IsTrashed on Notebooks(IsDeleted, IsTrashed);

				create table SyncItems (
					SyncItemId integer primary key autoincrement,
					NoteId integer,
					NotebookId integer,
					Kind int not null,
					SyncDocId text,
					LastUploadId text,
					IsDeleted bool not null default 0,
					RevisionNumber integer,
					Epoch int,
					LastEditorId int,
					SyncState int not null default 0,
					ModifiedUtc text,
					ExtraJson text
				);

				create unique index SyncItems_SyncDocId_Kind on SyncItems(SyncDocId, Kind);
				create index SyncItems_SyncState on SyncItems(SyncState);
				create index SyncItems_NoteId_Kind on SyncItems(NoteId, Kind);
				create index SyncItems_NotebookId_Kind on SyncItems(NotebookId, Kind);

				create table NoteTags (
					NoteId integer not null,
					TagId int not null
				);

				create index NoteTags_NoteId_TagId on NoteTags(NoteId, TagId);
				create index NoteTags_TagId_NoteId on NoteTags(TagId, NoteId);

				create table Tags (
					TagId integer primary key autoincrement,
					Text text not null,
					FoldedText text not null
				);

				create unique index Tags_Text on Tags(Text);

				create table NoteAnchorTextRanges (
					NoteAnchorTextRangeId integer primary key autoincrement,
					ResourceIdId int not null,
					ResourceVersionId integer not null,
					Offset int not null,
					PastEnd int not null,
					NoteId integer not null,
					AnchorIndex int not null,
					WordNumberCount int not null default -1,
					WordNumbers blob
				);

				create index NoteAnchorTextRanges_NoteId_ResourceIdId on NoteAnchorTextRanges(NoteId, ResourceIdId);
				create index NoteAnchorTextRanges_ResourceVersionId_Offset_PastEnd on NoteAnchorTextRanges(ResourceVersionId, Offset, PastEnd);

				create table NoteAnchorReferences (
					NoteAnchorReferenceId integer primary key autoincrement,
					DataTypeId int not null,
					StartSortKey blob not null,
					PastEndSortKey blob not null,
					NoteId integer not null,
					AnchorIndex int not null
				);

				create index NoteAnchorReferences_NoteId on NoteAnchorReferences(NoteId);
				create index NoteAnchorReferences_DataTypeId on NoteAnchorReferences(DataTypeId);

				create table NoteAnchorHeadwords (
					NoteAnchorHeadwordId integer primary key autoincrement,
					LanguageId int not null,
					FoldedHeadword text not null,
					NoteId integer not null,
					AnchorIndex int not null
				);

				create index NoteAnchorHeadwords_NoteId on NoteAnchorHeadwords(NoteId);
				create index NoteAnchorHeadwords_LanguageId on NoteAnchorHeadwords(LanguageId);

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

				create table NoteIndicators (
					NoteIndicatorId integer primary key autoincrement,
					Name text not null
				);

				create unique index NoteIndicators_Name on NoteIndicators(Name);

				create table NoteColors (
					NoteColorId integer primary key autoincrement,
					Name text not null
				);

				create unique index NoteColors_Name on NoteColors(Name);

				create table NoteStyles (
					NoteStyleId integer primary key autoincrement,
					Name text not null
				);

				create unique index NoteStyles_Name on NoteStyles(Name);

				create table DataTypes (
					DataTypeId integer primary key autoincrement,
					Name text not null
				);

				create unique index DataTypes_Name on DataTypes(Name);

				create table Languages (
					LanguageId integer primary key autoincrement,
					Name text not null
				);

				create unique index Languages_Name on Languages(Name);

				create table ResourceIds (
					ResourceIdId integer primary key autoincrement,
					ResourceId text not null
				);

				create unique index ResourceIds_ResourceId on ResourceIds(ResourceId);

				create table ResourceVersions (
					ResourceVersionId integer primary key autoincrement,
					ResourceId text not null,
					Version text not null,
					IsCurrent bool not null default 0
				);

				create unique index ResourceVersions_ResourceId_Version on ResourceVersions(ResourceId, Version);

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

				create table GuideSections (
					GuideSectionId integer primary key autoincrement,
					GuideSection text not null
				);

				create unique index GuideSections_GuideSection on GuideSections(GuideSection);

				create table InputIds (
					InputIdId integer primary key autoincrement,
					InputId text not null
				);

				create unique index InputIds_InputId on InputIds(InputId);

				create table NeedsAnchorUpdateNotes (
					NoteId integer primary key,
					RefCount int not null
				);

				create table SyncingNotes (
					NoteId integer not null
				);

				create table SyncingNotebooks (
					NotebookId integer not null
				);

				create table SyncProperties (
					SyncPropertyId integer primary key autoincrement,
					Key text not null,
					Value text not null
				);

				create unique index SyncProperties_Key on SyncProperties(Key);

				create table SyncUploads (
					SyncUploadId integer primary key autoincrement,
					UploadId text not null,
					UtcDateTime text not null
				);

				create table BibleDataTypeInfo (
					BibleDataTypeNames text not null
				);

				insert into BibleDataTypeInfo (BibleDataTypeNames) values ('');
				");
			// The version row is written in a separate statement after the schema, so a schema
			// creation that fails before this point leaves Info empty. Info holds the single row
			// that later version checks would read.
			connector.ExecuteNoCache(@"insert into Info (Version) values (@Version);", ("Version", DatabaseVersion));
		}
	}
}
