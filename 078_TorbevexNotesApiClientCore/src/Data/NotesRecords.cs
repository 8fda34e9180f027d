using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore.Data
{
	/// <summary>
	/// A row of Notes. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class NoteRecord
	{
		public long NoteId { get; set; }
		public string ExternalId { get; set; }
		public string RevisionToken { get; set; }
		public string ImportId { get; set; }
		public string CreatedDate { get; set; }
		public string ModifiedDate { get; set; }
		public string CreatedBy { get; set; }
		public string ModifiedBy { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsTrashed { get; set; }
		public bool IsSyncing { get; set; }
		public NoteKindId Kind { get; set; }
		public string ContentRichText { get; set; }
		public string FoldedContent { get; set; }
		public int? NoteIndicatorId { get; set; }
		public int? NoteColorId { get; set; }
		public int? NoteStyleId { get; set; }
		public string AnchorsJson { get; set; }
		public int? AnchorDataTypeId { get; set; }
		public int? AnchorLanguageId { get; set; }
		public int? AnchorResourceIdId { get; set; }
		public int? AnchorBibleBook { get; set; }
		public int? AnchorWorkflowTemplateIdId { get; set; }
		public int? AnchorWorkflowKeyId { get; set; }
		public int? AnchorGuideSectionId { get; set; }
		public int? AnchorInputIdId { get; set; }
		public string TagsJson { get; set; }
		public string NotebookExternalId { get; set; }
		public long Rank { get; set; }
		public int Indent { get; set; }
		public string LabelsJson { get; set; }
		public string ClippingTitleRichText { get; set; }
		public string ClippingExcerptRichText { get; set; }
		public RoleId Role { get; set; }
	}

	/// <summary>
	/// A row of Notebooks. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class NotebookRecord
	{
		public long NotebookId { get; set; }
		public string ExternalId { get; set; }
		public string RevisionToken { get; set; }
		public string CreatedDate { get; set; }
		public string ModifiedDate { get; set; }
		public string CreatedBy { get; set; }
		public string ModifiedBy { get; set; }
		public bool IsDeleted { get; set; }
		public bool IsTrashed { get; set; }
		public bool IsSyncing { get; set; }
		public string Title { get; set; }
		public string ImportId { get; set; }
		public RoleId Role { get; set; }

		/// <summary>
		/// The title the user gave the notebook.
		/// </summary>
		public string CustomTitle => Title;

		/// <summary>
		/// The title of a notebook with none (client notebooks have no default title).
		/// </summary>
		public string DefaultTitle => null;

		/// <summary>
		/// Where the content of the notebook comes from (client notebooks are the user's own).
		/// </summary>
		public string ContentOrigin => null;
	}

	/// <summary>
	/// A row of SyncItems. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class SyncItemRecord
	{
		public long SyncItemId { get; set; }
		public long? NoteId { get; set; }
		public long? NotebookId { get; set; }
		public SyncItemKind Kind { get; set; }
		public string SyncDocId { get; set; }
		public string LastUploadId { get; set; }
		public bool IsDeleted { get; set; }
		public long? RevisionNumber { get; set; }
		public int? Epoch { get; set; }
		public int? LastEditorId { get; set; }
		public int SyncState { get; set; }
		public string ModifiedUtc { get; set; }
		public string ExtraJson { get; set; }
	}

	/// <summary>
	/// A row of SyncUploads. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class SyncUploadRecord
	{
		public long SyncUploadId { get; set; }
		public string UploadId { get; set; }
		public string UtcDateTime { get; set; }
	}

	/// <summary>
	/// A row of ResourceVersions. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class ResourceVersionRecord
	{
		public long ResourceVersionId { get; set; }
		public string ResourceId { get; set; }
		public string Version { get; set; }
		public bool IsCurrent { get; set; }
	}

	/// <summary>
	/// A row of NoteAnchorTextRanges. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class NoteAnchorTextRangeRecord
	{
		public long NoteAnchorTextRangeId { get; set; }
		public int ResourceIdId { get; set; }
		public long ResourceVersionId { get; set; }
		public int Offset { get; set; }
		public int PastEnd { get; set; }
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
		public int WordNumberCount { get; set; }
		public byte[] WordNumbers { get; set; }
	}

	/// <summary>
	/// A row of NoteAnchorReferences. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class NoteAnchorReferenceRecord
	{
		public long NoteAnchorReferenceId { get; set; }
		public int DataTypeId { get; set; }
		public byte[] StartSortKey { get; set; }
		public byte[] PastEndSortKey { get; set; }
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
	}

	/// <summary>
	/// A row of NoteAnchorHeadwords. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class NoteAnchorHeadwordRecord
	{
		public long NoteAnchorHeadwordId { get; set; }
		public int LanguageId { get; set; }
		public string FoldedHeadword { get; set; }
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
	}

	/// <summary>
	/// A row of NoteAnchorFacetReferences. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class NoteAnchorFacetReferenceRecord
	{
		public long NoteAnchorFacetReferenceId { get; set; }
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
		public int DataTypeId { get; set; }
		public int? BibleBook { get; set; }
		public byte[] SortKey { get; set; }
		public string Reference { get; set; }
	}

	/// <summary>
	/// An input id that a note is anchored to. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class NoteAnchorInputFacetRecord
	{
		public long NoteId { get; set; }
		public int AnchorIndex { get; set; }
		public int InputIdId { get; set; }
	}

	/// <summary>
	/// What the find query found for a note beside its row: the anchor it matched and the sort key or offset of that anchor. (The properties are the columns that the repository selects.)
	/// </summary>
	public sealed class FoundNoteInfo
	{
		public int? AnchorIndex { get; set; }
		public byte[] ReferenceSortKey { get; set; }
		public int? TextRangeOffset { get; set; }
	}
}
