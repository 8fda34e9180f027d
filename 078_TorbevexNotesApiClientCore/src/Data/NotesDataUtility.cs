/*
 * Turns rows of the notes database into notes API objects and back. On the read side, a caller
 * first uses AddNoteRecordColumnsForFields and AddNoteRecordColumnsForNoteKey to choose the
 * columns to select, then uses GetNoteFromRecordAsync, the sync item builders and the key builders
 * to turn each loaded record into DTOs, sync items or page keys. On the write side,
 * UpdateNoteRecordAsync and UpdateNotebookRecordAsync apply an incoming sync item to a record in
 * place and report only the columns whose values changed. Anchors, tags and labels pass through
 * JSON text by way of ToJson and FromJson, where null stands both for an empty list and for no
 * value. Lookup ids come from the INotesDataMapper that is handed in, and the only shared state is
 * the read-only map from note fields to columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sytato.Utility.Invariant;
using Sytato.Utility.Logging;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// The columns a note record update changed and the notebooks it touched.
	/// </summary>
	public sealed class NoteRecordUpdateInfo
	{
		/// <summary>
		/// Filled by the set helper in UpdateNoteRecordAsync, which adds a column only when the new
		/// value differs from the old one.
		/// </summary>
		public HashSet<string> ColumnNames { get; } = new HashSet<string>();
		/// <summary>
		/// Holds the old and new notebook ids of a placement change, with empty ids left out and
		/// each id listed once.
		/// </summary>
		public List<string> ModifiedNotebookIds { get; } = new List<string>();
	}

	/// <summary>
	/// Maps the rows of the notes database to the notes API and back: note and notebook DTOs from records, sync items
	/// from records (one item per part of a note: heading, content, style, anchors, tags, placement, labels, clipping),
	/// record updates from sync items, paging keys and lookup ids. Anchors, tags and labels are stored as JSON.
	/// </summary>
	public static class NotesDataUtility
	{
		#region lookup ids

		/// <summary>
		/// The Try forms pass false to the mapper and return its nullable id unchanged, so a name
		/// the mapper does not know comes back as null.
		/// </summary>
		public static int? TryGetDataTypeId(INotesDataMapper mapper, string name) => mapper.TryGetDataTypeId(name, false);
		public static int? TryGetLanguageId(INotesDataMapper mapper, string name) => mapper.TryGetLanguageId(name, false);
		public static int? TryGetResourceIdId(INotesDataMapper mapper, string resourceId) => mapper.TryGetResourceIdId(resourceId, false);
		public static int? TryGetWorkflowTemplateIdId(INotesDataMapper mapper, string templateId) => mapper.TryGetWorkflowTemplateIdId(templateId, false);
		public static int? TryGetWorkflowKeyId(INotesDataMapper mapper, string key) => mapper.TryGetWorkflowKeyId(key, false);
		public static int? TryGetGuideSectionId(INotesDataMapper mapper, string section) => mapper.TryGetGuideSectionId(section, false);
		public static int? TryGetInputIdId(INotesDataMapper mapper, string inputId) => mapper.TryGetInputIdId(inputId, false);
		public static int? TryGetTagId(INotesDataMapper mapper, string text) => mapper.TryGetTagId(text, false);
		/// <summary>
		/// A null version returns null without asking the mapper at all; the resource id itself is
		/// not checked here.
		/// </summary>
		public static long? TryGetResourceVersionId(INotesDataMapper mapper, string resourceId, string version) =>
			version == null ? null : mapper.TryGetResourceVersionId(resourceId, version, false);

		/// <summary>
		/// The Get forms pass true and unwrap the result with .Value, so if the mapper still
		/// returns null, the call throws InvalidOperationException instead of returning a null id.
		/// </summary>
		public static int GetDataTypeId(INotesDataMapper mapper, string name) => mapper.TryGetDataTypeId(name, true).Value;
		public static int GetLanguageId(INotesDataMapper mapper, string name) => mapper.TryGetLanguageId(name, true).Value;
		public static int GetResourceIdId(INotesDataMapper mapper, string resourceId) => mapper.TryGetResourceIdId(resourceId, true).Value;
		public static int GetWorkflowTemplateIdId(INotesDataMapper mapper, string templateId) => mapper.TryGetWorkflowTemplateIdId(templateId, true).Value;
		public static int GetWorkflowKeyId(INotesDataMapper mapper, string key) => mapper.TryGetWorkflowKeyId(key, true).Value;
		public static int GetGuideSectionId(INotesDataMapper mapper, string section) => mapper.TryGetGuideSectionId(section, true).Value;
		public static int GetInputIdId(INotesDataMapper mapper, string inputId) => mapper.TryGetInputIdId(inputId, true).Value;
		public static int GetTagId(INotesDataMapper mapper, string text) => mapper.TryGetTagId(text, true).Value;
		/// <summary>
		/// Unlike the Try form, this one has no null-version shortcut, so the version goes to the
		/// mapper as it stands.
		/// </summary>
		public static long GetResourceVersionId(INotesDataMapper mapper, string resourceId, string version) => mapper.TryGetResourceVersionId(resourceId, version, true).Value;

		#endregion

		/// <summary>
		/// The start of the span of a date facet: midnight of today (in the time zone of the offset), less 7, 14 or 30
		/// days, as UTC.
		/// </summary>
		public static DateTime GetDateFacetStart(DateFacet dateFacet, TimeSpan timeZoneOffset)
		{
			// Shifting UTC by the offset and taking .Date gives midnight of the local calendar
			// day. For example, UTC 23:30 with an offset of +2h is local 01:30 on the next day, so
			// the result is that next day at 00:00.
			var localToday = (DateTime.UtcNow + timeZoneOffset).Date;
			// Today subtracts nothing. Any DateFacet value not listed throws before the clock
			// value is used.
			int days = dateFacet switch
			{
				DateFacet.Today => 0,
				DateFacet.Last7Days => 7,
				DateFacet.Last14Days => 14,
				DateFacet.Last30Days => 30,
				_ => throw new ArgumentOutOfRangeException(nameof(dateFacet)),
			};
			// Subtracting the offset turns local midnight back into a UTC instant. Tracing the
			// example above with Last7Days: local midnight minus 7 days, then minus 2h, gives
			// 22:00 UTC on the day before that local day.
			return DateTime.SpecifyKind(localToday.AddDays(-days) - timeZoneOffset, DateTimeKind.Utc);
		}

		#region columns and keys

		/// <summary>
		/// Adds the Notes columns that the fields are read from.
		/// </summary>
		public static void AddNoteRecordColumnsForFields(ISet<string> columns, IEnumerable<NoteField> fields)
		{
			// A null field list adds nothing. A field with no entry in s_noteFieldColumns, such as
			// AnchorIndex, also adds nothing, because its value comes from FoundNoteInfo and not
			// from a column.
			foreach (var field in fields ?? Enumerable.Empty<NoteField>())
			{
				// UnionWith keeps the set free of duplicates when several fields share or repeat
				// columns.
				if (s_noteFieldColumns.TryGetValue(field, out var fieldColumns))
					columns.UnionWith(fieldColumns);
			}
		}

		/// <summary>
		/// Adds the Notes columns that a paging key of the sort is made from.
		/// </summary>
		public static void AddNoteRecordColumnsForNoteKey(ISet<string> columns, NoteSort? sort)
		{
			// NoteId is always needed because CreateNoteKey offsets it. Reference, TextRange and a
			// null sort add nothing more, since their key parts come from FoundNoteInfo.
			columns.Add(nameof(NoteRecord.NoteId));
			if (sort == NoteSort.CreatedAsc || sort == NoteSort.CreatedDesc)
				columns.Add(nameof(NoteRecord.CreatedDate));
			else if (sort == NoteSort.ModifiedAsc || sort == NoteSort.ModifiedDesc)
				columns.Add(nameof(NoteRecord.ModifiedDate));
			else if (sort == NoteSort.Placement)
				columns.UnionWith(new[] { nameof(NoteRecord.NotebookExternalId), nameof(NoteRecord.Rank) });
		}

		/// <summary>
		/// The key of a page that starts at the note.
		/// </summary>
		public static NoteKey CreateNoteKeyForNoteRecord(NoteRecord record, FoundNoteInfo foundNoteInfo, NoteSort? sort, string sortKeyFilter) =>
			CreateNoteKey(record, foundNoteInfo, sort, sortKeyFilter, 0);

		/// <summary>
		/// The key of the page after the note (the forward conditions include their key, so the key is one step past
		/// the note: the next note id in the order of the sort).
		/// </summary>
		public static NoteKey CreateNextNoteKeyForNoteRecord(NoteRecord record, FoundNoteInfo foundNoteInfo, NoteSort? sort, string sortKeyFilter) =>
			CreateNoteKey(record, foundNoteInfo, sort, sortKeyFilter, sort == NoteSort.CreatedDesc || sort == NoteSort.ModifiedDesc ? -1 : 1);

		/// <summary>
		/// The step is added to the note id: 0 for a key at the note, and ±1 for the next key. For
		/// example, note 42 under CreatedDesc gives 41, and under CreatedAsc gives 43. Placement,
		/// Reference, TextRange and a null sort all step by +1.
		/// </summary>
		private static NoteKey CreateNoteKey(NoteRecord record, FoundNoteInfo foundNoteInfo, NoteSort? sort, string sortKeyFilter, int step)
		{
			// AnchorIndex is copied for every sort and is null when the note was found without
			// FoundNoteInfo.
			var key = new NoteKey { NoteId = record.NoteId + step, SortKeyFilter = sortKeyFilter, AnchorIndex = foundNoteInfo?.AnchorIndex };
			if (sort == NoteSort.CreatedAsc || sort == NoteSort.CreatedDesc)
				key.CreatedDate = record.CreatedDate;
			else if (sort == NoteSort.ModifiedAsc || sort == NoteSort.ModifiedDesc)
				key.ModifiedDate = record.ModifiedDate;
			else if (sort == NoteSort.Placement)
			{
				// Placement pages by notebook and rank together, matching the two columns that
				// AddNoteRecordColumnsForNoteKey adds for that sort.
				key.NotebookId = record.NotebookExternalId;
				key.Rank = record.Rank;
			}
			else if (sort == NoteSort.Reference)
				key.ReferenceSortKey = foundNoteInfo?.ReferenceSortKey;
			else if (sort == NoteSort.TextRange)
				key.TextRangeOffset = foundNoteInfo?.TextRangeOffset;
			return key;
		}

		/// <summary>
		/// The key of the page after the notebook.
		/// </summary>
		public static NotebookKey CreateNextNotebookKeyForNotebookRecord(NotebookRecord record, NotebookSort? sort) => new NotebookKey
		{
			NotebookId = record.NotebookId,
			CreatedDate = record.CreatedDate,
			ModifiedDate = record.ModifiedDate,
			SortTitle = sort == NotebookSort.Title ? Notebooks.GetTitleSortKey(record.CustomTitle ?? record.DefaultTitle, record.ExternalId) : null,
		};

		#endregion

		#region records to DTOs

		/// <summary>
		/// Passes a null FoundNoteInfo, so a requested AnchorIndex stays null.
		/// </summary>
		public static Task<NoteDto> GetNoteFromRecordAsync(NoteRecord record, int userId, ICollection<NoteField> fields, INotesDataMapper mapper, CancellationToken cancellationToken) =>
			GetNoteFromRecordAsync(record, null, userId, fields, mapper, cancellationToken);

		/// <summary>
		/// The note with the requested fields (the record holds their columns).
		/// </summary>
		public static Task<NoteDto> GetNoteFromRecordAsync(NoteRecord record, FoundNoteInfo foundNoteInfo, int userId, ICollection<NoteField> fields, INotesDataMapper mapper, CancellationToken cancellationToken)
		{
			// A null field list means every field except AnchorIndex. AnchorIndex is set only when
			// it is named in the list (see the last check below).
			bool has(NoteField field) => fields == null || fields.Contains(field);
			// Used as the creator and editor when the record's CreatedBy or ModifiedBy column is
			// null. UpdateNoteRecordAsync stores null when the editor is the current user, so that
			// user is read back here.
			string userIdText = InvariantConvert.ToInvariantString(userId);
			var note = new NoteDto();
			if (has(NoteField.Id))
				note.Id = record.ExternalId;
			if (has(NoteField.Revision))
				note.Revision = record.RevisionToken;
			if (has(NoteField.Created))
				note.Created = record.CreatedDate;
			if (has(NoteField.CreatedBy))
				note.CreatedBy = record.CreatedBy ?? userIdText;
			if (has(NoteField.Modified))
				note.Modified = record.ModifiedDate;
			if (has(NoteField.ModifiedBy))
				note.ModifiedBy = record.ModifiedBy ?? userIdText;
			// IsDeleted and IsTrashed are set only when true; a false flag leaves the DTO property
			// unset.
			if (has(NoteField.IsDeleted) && record.IsDeleted)
				note.IsDeleted = true;
			if (has(NoteField.IsTrashed) && record.IsTrashed)
				note.IsTrashed = true;
			if (has(NoteField.NoteKind))
				note.NoteKind = record.Kind.MapNoteKind();
			// A record with null rich text yields no Content object at all, rather than an empty
			// one.
			if (has(NoteField.Content) && record.ContentRichText != null)
				note.Content = new NoteContentDto { RichText = record.ContentRichText };
			if (has(NoteField.Style))
				note.Style = GetNoteStyle(record, mapper);
			if (has(NoteField.Anchors))
				note.Anchors = MapToNoteAnchors(record.AnchorsJson);
			if (has(NoteField.Tags))
				note.Tags = MapToNoteTags(record);
			// An empty notebook id means no placement. UpdateNoteRecordAsync writes "" when a
			// placement is removed, so a removed placement reads back as none.
			if (has(NoteField.Placement) && !string.IsNullOrEmpty(record.NotebookExternalId))
				note.Placement = new NotePlacementDto { NotebookId = record.NotebookExternalId, Rank = record.Rank, Indent = record.Indent };
			// FromJson turns a null or empty column into a null list, not an empty one.
			if (has(NoteField.Labels))
				note.Labels = FromJson<List<NoteLabelDto>>(record.LabelsJson);
			if (has(NoteField.Clipping) && (record.ClippingTitleRichText != null || record.ClippingExcerptRichText != null))
				note.Clipping = new NoteClippingDto { TitleRichText = record.ClippingTitleRichText, ExcerptRichText = record.ClippingExcerptRichText };
			if (has(NoteField.ImportId))
				note.ImportId = record.ImportId;
			if (has(NoteField.Role))
				note.Role = NotesCoreUtility.MapRole(record.Role);
			// This check is done apart from has(), so a null field list never sets AnchorIndex.
			if (fields != null && fields.Contains(NoteField.AnchorIndex))
				note.AnchorIndex = foundNoteInfo?.AnchorIndex;
			// All work is synchronous, and the result is returned as an already completed task.
			return Task.FromResult(note);
		}

		/// <summary>
		/// The notebook with the requested fields.
		/// </summary>
		public static Task<NotebookDto> GetNotebookFromRecordAsync(NotebookRecord record, int userId, ICollection<NotebookField> fields, CancellationToken cancellationToken)
		{
			// Same rule as for notes: a null list selects every notebook field.
			bool has(NotebookField field) => fields == null || fields.Contains(field);
			string userIdText = InvariantConvert.ToInvariantString(userId);
			var notebook = new NotebookDto();
			if (has(NotebookField.Id))
				notebook.Id = record.ExternalId;
			if (has(NotebookField.Revision))
				notebook.Revision = record.RevisionToken;
			if (has(NotebookField.Created))
				notebook.Created = record.CreatedDate;
			// Falls back to the caller's user id under the same rule as for notes.
			if (has(NotebookField.CreatedBy))
				notebook.CreatedBy = record.CreatedBy ?? userIdText;
			if (has(NotebookField.Modified))
				notebook.Modified = record.ModifiedDate;
			if (has(NotebookField.ModifiedBy))
				notebook.ModifiedBy = record.ModifiedBy ?? userIdText;
			if (has(NotebookField.IsDeleted) && record.IsDeleted)
				notebook.IsDeleted = true;
			if (has(NotebookField.IsTrashed) && record.IsTrashed)
				notebook.IsTrashed = true;
			// Title is the record's only title; CustomTitle on the record returns the same value.
			if (has(NotebookField.Title))
				notebook.Title = record.Title;
			if (has(NotebookField.ImportId))
				notebook.ImportId = record.ImportId;
			if (has(NotebookField.Role))
				notebook.Role = NotesCoreUtility.MapRole(record.Role);
			return Task.FromResult(notebook);
		}

		/// <summary>
		/// Null or empty JSON gives a null list. Malformed JSON throws from Json.NET.
		/// </summary>
		public static IReadOnlyList<NoteAnchorDto> MapToNoteAnchors(string anchorsJson) => FromJson<List<NoteAnchorDto>>(anchorsJson);

		/// <summary>
		/// Extension form, so a record can be mapped with record.MapToNoteAnchors().
		/// </summary>
		public static IReadOnlyList<NoteAnchorDto> MapToNoteAnchors(this NoteRecord record) => MapToNoteAnchors(record.AnchorsJson);

		/// <summary>
		/// Tags follow the same JSON rule as anchors: a null or empty column gives a null list.
		/// </summary>
		public static IReadOnlyList<NoteTagDto> MapToNoteTags(NoteRecord record) => FromJson<List<NoteTagDto>>(record.TagsJson);

		/// <summary>
		/// Returns null when none of the three style ids is set, so an unstyled note carries no
		/// Style object.
		/// </summary>
		private static NoteStyleDto GetNoteStyle(NoteRecord record, INotesDataMapper mapper)
		{
			if (record.NoteIndicatorId == null && record.NoteColorId == null && record.NoteStyleId == null)
				return null;
			var style = new NoteStyleDto();
			// Each id is turned into its name through the mapper, which owns the lookup tables.
			if (record.NoteIndicatorId is int indicatorId)
				style.Indicator = new NoteIndicator(mapper.GetNoteIndicatorName(indicatorId));
			if (record.NoteColorId is int colorId)
				style.Color = new NoteColor(mapper.GetNoteColorName(colorId));
			if (record.NoteStyleId is int styleId)
			{
				var name = mapper.GetNoteStyleName(styleId);
				// The stored style name is split at its first colon. The part before the colon is
				// parsed case-insensitively as a NoteHighlight, falling back to the default
				// highlight; the part after it becomes MarkupStyle. A name with no colon is parsed
				// whole and leaves MarkupStyle unset. UpdateNoteRecordAsync builds this name with
				// NotesCoreUtility.GetInternalNoteStyleName.
				int colon = name.IndexOf(':');
				style.Highlight = Enum.TryParse(colon < 0 ? name : name.Substring(0, colon), true, out NoteHighlight highlight) ? highlight : NotesApiUtility.DefaultNoteHighlight;
				if (colon >= 0)
					style.MarkupStyle = name.Substring(colon + 1);
			}
			return style;
		}

		#endregion

		#region sync items

		/// <summary>
		/// The sync item of the row, as the local notes API sees it (its id names the note record).
		/// </summary>
		public static Task<SyncItemDto> MapToSyncItemAsync(SyncItemRecord syncItem, NoteRecord note, int userId, INotesDataMapper mapper, CancellationToken cancellationToken) =>
			Task.FromResult(CreateNoteItem(NotesCoreUtility.CreateSyncId(note.NoteId, syncItem.Kind).ToString(), syncItem, note, userId, mapper));

		/// <summary>
		/// The sync item of the row, as the local notes API sees it (its id names the notebook record).
		/// </summary>
		public static Task<SyncItemDto> MapToSyncItemAsync(SyncItemRecord syncItem, NotebookRecord notebook, int userId, INotesDataMapper mapper, CancellationToken cancellationToken) =>
			Task.FromResult(CreateNotebookItem(new SyncId(InvariantConvert.ToInvariantString(notebook.NotebookId), syncItem.Kind).ToString(), syncItem, notebook, userId));

		/// <summary>
		/// The sync item of the row as it goes to the server (its id names the server document; a document not yet
		/// created takes the id made from the note's external id).
		/// </summary>
		public static SyncItemDto CreateNoteSyncItem(SyncItemRecord syncItem, NoteRecord note, int userId, SyncItemPurpose purpose, INotesDataMapper mapper) =>
			CreateNoteItem(new SyncId(syncItem.SyncDocId ?? GetDocId(note.ExternalId), syncItem.Kind).ToString(), syncItem, note, userId, mapper, purpose == SyncItemPurpose.Create);

		/// <summary>
		/// The notebook's sync item as it goes to the server.
		/// </summary>
		public static SyncItemDto CreateNotebookSyncItem(SyncItemRecord syncItem, NotebookRecord notebook, int userId, SyncItemPurpose purpose) =>
			CreateNotebookItem(new SyncId(syncItem.SyncDocId ?? GetDocId(notebook.ExternalId), syncItem.Kind).ToString(), syncItem, notebook, userId, purpose == SyncItemPurpose.Create);

		/// <summary>
		/// Only when SyncDocId is null. An external id in the 32-hex-digit "N" Guid form is mapped
		/// to a document id through NotesCoreUtility and written back in "N" form; any other
		/// external id is used as the document id unchanged.
		/// </summary>
		private static string GetDocId(string externalId) =>
			Guid.TryParseExact(externalId, "N", out _) ? NotesCoreUtility.CreateDocumentIdFromExternalId(externalId).ToString("N") : externalId;

		/// <summary>
		/// isNew is true only for the Create purpose, and it drops the revision and epoch from the
		/// sync data.
		/// </summary>
		private static SyncItemDto CreateNoteItem(string id, SyncItemRecord syncItem, NoteRecord note, int userId, INotesDataMapper mapper, bool isNew = false)
		{
			var item = new SyncItemDto { Id = id, Sync = CreateSyncData(syncItem, userId, isNew) };
			// A deleted part carries only its sync data. A deleted Note item still carries its
			// heading, so the server gets the note's identity along with the deletion.
			if (syncItem.IsDeleted && syncItem.Kind != SyncItemKind.Note)
				return item;
			string userIdText = InvariantConvert.ToInvariantString(userId);
			switch (syncItem.Kind)
			{
			// The heading holds the note's identity and its flags; the note's other parts travel
			// as separate items.
			case SyncItemKind.Note:
				item.NoteHeading = new NoteHeadingDto
				{
					ExternalId = note.ExternalId,
					Created = note.CreatedDate,
					CreatedBy = note.CreatedBy ?? userIdText,
					ImportId = note.ImportId,
					NoteKind = note.Kind.MapNoteKind(),
					IsTrashed = note.IsTrashed,
					Role = NotesCoreUtility.MapRole(note.Role),
				};
				break;
			case SyncItemKind.Content:
				// Null rich text sends a null part, matching what GetNoteFromRecordAsync returns
				// for the same record.
				item.NoteContent = note.ContentRichText == null ? null : new NoteContentDto { RichText = note.ContentRichText };
				break;
			case SyncItemKind.Style:
				item.NoteStyle = GetNoteStyle(note, mapper);
				break;
			case SyncItemKind.Anchors:
				// Anchors, tags and labels always get a wrapper object, even when their JSON
				// column is empty and Items is null.
				item.NoteAnchors = new NoteAnchorsDto { Items = MapToNoteAnchors(note.AnchorsJson) };
				break;
			case SyncItemKind.Tags:
				item.NoteTags = new NoteTagsDto { Items = MapToNoteTags(note) };
				break;
			case SyncItemKind.Placement:
				// Unlike GetNoteFromRecordAsync, this sends the placement even when the notebook
				// id is empty.
				item.NotePlacement = new NotePlacementDto { NotebookId = note.NotebookExternalId, Rank = note.Rank, Indent = note.Indent };
				break;
			case SyncItemKind.Labels:
				item.NoteLabels = new NoteLabelsDto { Items = FromJson<List<NoteLabelDto>>(note.LabelsJson) };
				break;
			case SyncItemKind.Clipping:
				item.NoteClipping = new NoteClippingDto { TitleRichText = note.ClippingTitleRichText, ExcerptRichText = note.ClippingExcerptRichText };
				break;
			}
			// A kind not listed here, such as Notebook, leaves the item with only its id and sync
			// data.
			return item;
		}

		/// <summary>
		/// Only the Notebook kind gets a heading, and it gets one even when deleted, because there
		/// is no IsDeleted check here.
		/// </summary>
		private static SyncItemDto CreateNotebookItem(string id, SyncItemRecord syncItem, NotebookRecord notebook, int userId, bool isNew = false)
		{
			var item = new SyncItemDto { Id = id, Sync = CreateSyncData(syncItem, userId, isNew) };
			if (syncItem.Kind == SyncItemKind.Notebook)
			{
				item.NotebookHeading = new NotebookHeadingDto
				{
					ExternalId = notebook.ExternalId,
					Created = notebook.CreatedDate,
					CreatedBy = notebook.CreatedBy ?? InvariantConvert.ToInvariantString(userId),
					ImportId = notebook.ImportId,
					Title = notebook.Title,
					IsTrashed = notebook.IsTrashed,
					Role = NotesCoreUtility.MapRole(notebook.Role),
				};
			}
			return item;
		}

		/// <summary>
		/// Revision and epoch are left null for items being created. The user is the last editor if
		/// one is recorded, otherwise the caller's id. Extra is parsed as a JSON object, so text
		/// holding any other JSON value throws.
		/// </summary>
		private static SyncDataDto CreateSyncData(SyncItemRecord syncItem, int userId, bool isNew) => new SyncDataDto
		{
			IsDeleted = syncItem.IsDeleted,
			RevisionNumber = isNew ? null : syncItem.RevisionNumber,
			Epoch = isNew ? null : syncItem.Epoch,
			Modified = syncItem.ModifiedUtc,
			User = InvariantConvert.ToInvariantString(syncItem.LastEditorId ?? userId),
			Extra = syncItem.ExtraJson == null ? null : JObject.Parse(syncItem.ExtraJson),
		};

		#endregion

		/// <summary>
		/// Notes markup for ranges of a resource version: the text range anchors that overlap each range (a range whose
		/// end comes before its start is read backward from its start), paged by limit with next as the offset into
		/// them, as the repository's markup from an offset pages its rows.
		/// </summary>
		public static async Task<GetNotesMarkupResponse> GetNotesMarkupForRangesAsync(INotesDataMapper mapper, string resourceId, string resourceVersion, int limit, int? next,
			ICollection<(int StartOffset, int EndOffset)> ranges, ICollection<NotesMarkupSource> sources = null, ICollection<NoteField> noteFields = null,
			NoteAnchorSettings anchorSettings = null, IReadOnlyList<string> filterNoteIds = null, CancellationToken cancellationToken = default)
		{
			// Collects anchors from every range, in range order. Nothing here removes an anchor
			// that two ranges both return.
			var anchors = new List<(int Offset, int PastEnd, NoteRecord Note)>();
			// Asking for other sources only, or naming an unknown resource version, leaves the
			// list empty. That gives a response with no markups, Partial false and Next null.
			if ((sources == null || sources.Contains(NotesMarkupSource.TextRange)) && TryGetResourceVersionId(mapper, resourceId, resourceVersion) is long resourceVersionId)
			{
				// NoteId is used to group the page into notes and ExternalId goes into each
				// markup, so both are selected whatever fields are asked for.
				var columns = new HashSet<string> { nameof(NoteRecord.NoteId), nameof(NoteRecord.ExternalId) };
				AddNoteRecordColumnsForFields(columns, noteFields);
				foreach (var (startOffset, endOffset) in ranges)
				{
					cancellationToken.ThrowIfCancellationRequested();
					// The mapper always gets the low offset first, plus a flag for a reversed
					// range. For example, the range (50, 20) queries 20 to 50 with the flag set to
					// true.
					anchors.AddRange(mapper.GetTextRangeAnchors(resourceVersionId, Math.Min(startOffset, endOffset), Math.Max(startOffset, endOffset),
						endOffset < startOffset, columns, filterNoteIds));
				}
			}

			// One row past the page tells whether more follow.
			var page = anchors.Skip(next ?? 0).Take(limit + 1).ToList();
			// For example, with limit 10 and next 20: skip 20, take 11. If 11 come back, Partial
			// is true, the page is cut to 10, and Next becomes 30.
			var partial = page.Count > limit;
			page = page.Take(limit).ToList();
			// A null field list means only markups are returned; each note is loaded once (no user is handed in, so
			// the records' own CreatedBy and ModifiedBy stand).
			List<NoteDto> notes = null;
			if (noteFields != null)
			{
				notes = new List<NoteDto>();
				// Several anchors of one note on the page still yield one NoteDto: the first
				// record seen for each NoteId.
				foreach (var record in page.Select(x => x.Note).GroupBy(x => x.NoteId).Select(x => x.First()))
					notes.Add(await GetNoteFromRecordAsync(record, 0, noteFields, mapper, cancellationToken).ConfigureAwait(false));
			}
			// Each markup holds the start offset, the length (PastEnd minus Offset, so 100 and 112
			// give 12), and the note's external id.
			return new GetNotesMarkupResponse
			{
				Markups = page.Select(x => (x.Offset, x.PastEnd - x.Offset, x.Note.ExternalId, false, false)).ToList(),
				Notes = notes,
				Next = partial ? (next ?? 0) + limit : (int?) null,
				Partial = partial,
			};
		}

		#region record updates

		/// <summary>
		/// Applies a sync item to the note record in place; reports the changed columns and the notebooks whose notes
		/// changed (those the note left and joined).
		/// </summary>
		public static async Task<NoteRecordUpdateInfo> UpdateNoteRecordAsync(NoteRecord record, SyncItemKind kind, SyncItemDto item, string userIdText, INotesDataMapper mapper,
			INotesDigitalLibraryService digitalLibraryService, Logger logger, CancellationToken cancellationToken)
		{
			// Only columns whose value actually changes are written and reported, so a repeat of
			// the same item reports no columns.
			var info = new NoteRecordUpdateInfo();
			// EqualityComparer compares strings by value, so setting equal text is not a change.
			void set<T>(string column, T oldValue, T newValue, Action<T> setValue)
			{
				if (!EqualityComparer<T>.Default.Equals(oldValue, newValue))
				{
					setValue(newValue);
					info.ColumnNames.Add(column);
				}
			}

			// A missing Sync block counts as not deleted.
			bool isDeleted = item.Sync?.IsDeleted ?? false;
			set(nameof(NoteRecord.ModifiedDate), record.ModifiedDate, item.Sync?.Modified ?? record.ModifiedDate, x => record.ModifiedDate = x);
			// The current user is stored as null, and readers put userIdText back in its place.
			// For example, with userIdText "5", a User of "5" stores null, while "7" stores "7". A
			// missing Sync block also stores null.
			var modifiedBy = item.Sync?.User == userIdText ? null : item.Sync?.User;
			set(nameof(NoteRecord.ModifiedBy), record.ModifiedBy, modifiedBy, x => record.ModifiedBy = x);

			switch (kind)
			{
			// Only the Note kind writes IsDeleted. For the other kinds, deletion clears their own
			// columns.
			case SyncItemKind.Note:
				set(nameof(NoteRecord.IsDeleted), record.IsDeleted, isDeleted, x => record.IsDeleted = x);
				// With no heading, the trashed flag, kind and role are left as they are. A heading
				// with a null IsTrashed stores false.
				if (item.NoteHeading is NoteHeadingDto heading)
				{
					set(nameof(NoteRecord.IsTrashed), record.IsTrashed, heading.IsTrashed ?? false, x => record.IsTrashed = x);
					if (heading.NoteKind is NoteKind noteKind)
						set(nameof(NoteRecord.Kind), record.Kind, noteKind.MapNoteKind(), x => record.Kind = x);
					if (heading.Role != null)
						set(nameof(NoteRecord.Role), record.Role, NotesCoreUtility.MapRole(heading.Role), x => record.Role = x);
				}
				break;

			case SyncItemKind.Content:
				var richText = isDeleted ? null : item.NoteContent?.RichText;
				// FoldedContent is recomputed only when the rich text changes, which keeps the two
				// columns in step. Null content folds to null without calling the library service.
				if (richText != record.ContentRichText)
				{
					set(nameof(NoteRecord.ContentRichText), record.ContentRichText, richText, x => record.ContentRichText = x);
					var folded = richText == null ? null : await NotesCoreUtility.GetFoldedContentAsync(richText, digitalLibraryService, logger, cancellationToken).ConfigureAwait(false);
					set(nameof(NoteRecord.FoldedContent), record.FoldedContent, folded, x => record.FoldedContent = x);
				}
				break;

			case SyncItemKind.Style:
				// Each absent part maps to a null id. A style with no Highlight clears NoteStyleId
				// even when a MarkupStyle is given.
				var style = isDeleted ? null : item.NoteStyle;
				set(nameof(NoteRecord.NoteIndicatorId), record.NoteIndicatorId, style?.Indicator is NoteIndicator indicator ? mapper.GetNoteIndicatorId(indicator.ToString()) : default(int?), x => record.NoteIndicatorId = x);
				set(nameof(NoteRecord.NoteColorId), record.NoteColorId, style?.Color is NoteColor color ? mapper.GetNoteColorId(color.ToString()) : default(int?), x => record.NoteColorId = x);
				set(nameof(NoteRecord.NoteStyleId), record.NoteStyleId, style?.Highlight is NoteHighlight highlight ? mapper.GetNoteStyleId(NotesCoreUtility.GetInternalNoteStyleName(highlight, style.MarkupStyle)) : default(int?), x => record.NoteStyleId = x);
				break;

			case SyncItemKind.Anchors:
				set(nameof(NoteRecord.AnchorsJson), record.AnchorsJson, isDeleted ? null : ToJson(item.NoteAnchors?.Items), x => record.AnchorsJson = x);
				break;

			case SyncItemKind.Tags:
				set(nameof(NoteRecord.TagsJson), record.TagsJson, isDeleted ? null : ToJson(item.NoteTags?.Items), x => record.TagsJson = x);
				break;

			case SyncItemKind.Placement:
				var placement = isDeleted ? null : item.NotePlacement;
				// Taken before set overwrites the column, so the notebook the note left can still
				// be reported.
				var oldNotebookId = record.NotebookExternalId;
				set(nameof(NoteRecord.NotebookExternalId), record.NotebookExternalId, placement?.NotebookId ?? "", x => record.NotebookExternalId = x);
				set(nameof(NoteRecord.Rank), record.Rank, placement?.Rank ?? 0, x => record.Rank = x);
				set(nameof(NoteRecord.Indent), record.Indent, placement?.Indent ?? 0, x => record.Indent = x);
				// For example, a move from notebook A to B reports A and B, while a rank change
				// within A reports A once. Nothing is reported when no placement column changed.
				foreach (var notebookId in new[] { oldNotebookId, record.NotebookExternalId }.Where(x => !string.IsNullOrEmpty(x)).Distinct())
				{
					if (info.ColumnNames.Contains(nameof(NoteRecord.NotebookExternalId)) || info.ColumnNames.Contains(nameof(NoteRecord.Rank)) || info.ColumnNames.Contains(nameof(NoteRecord.Indent)))
						info.ModifiedNotebookIds.Add(notebookId);
				}
				break;

			case SyncItemKind.Labels:
				set(nameof(NoteRecord.LabelsJson), record.LabelsJson, isDeleted ? null : ToJson(item.NoteLabels?.Items), x => record.LabelsJson = x);
				break;

			case SyncItemKind.Clipping:
				// A deleted clipping clears both rich-text columns.
				var clipping = isDeleted ? null : item.NoteClipping;
				set(nameof(NoteRecord.ClippingTitleRichText), record.ClippingTitleRichText, clipping?.TitleRichText, x => record.ClippingTitleRichText = x);
				set(nameof(NoteRecord.ClippingExcerptRichText), record.ClippingExcerptRichText, clipping?.ExcerptRichText, x => record.ClippingExcerptRichText = x);
				break;

			default:
				// ModifiedDate and ModifiedBy were already applied before the switch, so an
				// unknown kind can still report those two columns.
				logger?.Warn("Sync item of unsupported kind {0} left out of note {1}.", kind, record.ExternalId);
				break;
			}

			return info;
		}

		/// <summary>
		/// Applies a notebook's sync item to its record in place; reports the changed columns.
		/// </summary>
		public static Task<ICollection<string>> UpdateNotebookRecordAsync(NotebookRecord record, SyncItemDto item, string userIdText, INotesDataMapper mapper, Logger logger, CancellationToken cancellationToken)
		{
			// No kind is passed: every item sets the deleted flag from Sync, and only an item with
			// a NotebookHeading touches the trashed flag and the title.
			var columns = new HashSet<string>();
			void set<T>(string column, T oldValue, T newValue, Action<T> setValue)
			{
				if (!EqualityComparer<T>.Default.Equals(oldValue, newValue))
				{
					setValue(newValue);
					columns.Add(column);
				}
			}

			set(nameof(NotebookRecord.ModifiedDate), record.ModifiedDate, item.Sync?.Modified ?? record.ModifiedDate, x => record.ModifiedDate = x);
			set(nameof(NotebookRecord.ModifiedBy), record.ModifiedBy, item.Sync?.User == userIdText ? null : item.Sync?.User, x => record.ModifiedBy = x);
			set(nameof(NotebookRecord.IsDeleted), record.IsDeleted, item.Sync?.IsDeleted ?? false, x => record.IsDeleted = x);
			// A heading with a null Title clears the stored title.
			if (item.NotebookHeading is NotebookHeadingDto heading)
			{
				set(nameof(NotebookRecord.IsTrashed), record.IsTrashed, heading.IsTrashed ?? false, x => record.IsTrashed = x);
				set(nameof(NotebookRecord.Title), record.Title, heading.Title, x => record.Title = x);
			}
			// The work is synchronous, so the result is returned as an already completed task.
			return Task.FromResult<ICollection<string>>(columns);
		}

		#endregion

		/// <summary>
		/// Empty and null lists both become null, so readers get a null list back rather than an
		/// empty one.
		/// </summary>
		private static string ToJson<T>(IReadOnlyList<T> items) => items == null || items.Count == 0 ? null : ServiceJsonUtility.ToJson(items);

		/// <summary>
		/// Null and empty text both give null. Malformed JSON throws from Json.NET.
		/// </summary>
		private static T FromJson<T>(string json) where T : class => string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<T>(json);

		/// <summary>
		/// Lists the columns that GetNoteFromRecordAsync reads for each field. Style and Placement
		/// span several columns, and AnchorIndex has no entry. A field whose columns are not
		/// selected reads back as the record's default values.
		/// </summary>
		private static readonly Dictionary<NoteField, string[]> s_noteFieldColumns = new Dictionary<NoteField, string[]>
		{
			[NoteField.Id] = new[] { nameof(NoteRecord.ExternalId) },
			[NoteField.Revision] = new[] { nameof(NoteRecord.RevisionToken) },
			[NoteField.Created] = new[] { nameof(NoteRecord.CreatedDate) },
			[NoteField.CreatedBy] = new[] { nameof(NoteRecord.CreatedBy) },
			[NoteField.Modified] = new[] { nameof(NoteRecord.ModifiedDate) },
			[NoteField.ModifiedBy] = new[] { nameof(NoteRecord.ModifiedBy) },
			[NoteField.IsDeleted] = new[] { nameof(NoteRecord.IsDeleted) },
			[NoteField.IsTrashed] = new[] { nameof(NoteRecord.IsTrashed) },
			[NoteField.NoteKind] = new[] { nameof(NoteRecord.Kind) },
			[NoteField.Content] = new[] { nameof(NoteRecord.ContentRichText) },
			[NoteField.Style] = new[] { nameof(NoteRecord.NoteIndicatorId), nameof(NoteRecord.NoteColorId), nameof(NoteRecord.NoteStyleId) },
			[NoteField.Anchors] = new[] { nameof(NoteRecord.AnchorsJson) },
			[NoteField.Tags] = new[] { nameof(NoteRecord.TagsJson) },
			[NoteField.Placement] = new[] { nameof(NoteRecord.NotebookExternalId), nameof(NoteRecord.Rank), nameof(NoteRecord.Indent) },
			[NoteField.Labels] = new[] { nameof(NoteRecord.LabelsJson) },
			[NoteField.Clipping] = new[] { nameof(NoteRecord.ClippingTitleRichText), nameof(NoteRecord.ClippingExcerptRichText) },
			[NoteField.ImportId] = new[] { nameof(NoteRecord.ImportId) },
			[NoteField.Role] = new[] { nameof(NoteRecord.Role) },
		};
	}
}
