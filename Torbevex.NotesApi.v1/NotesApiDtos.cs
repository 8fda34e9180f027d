// The generated notes API data transfer objects (Torbevex.NotesApi.v1), written from their callers in 076-080 and 018.
using System.Collections.Generic;
using Facility.Core;
using Newtonsoft.Json.Linq;

#pragma warning disable 1591

namespace Torbevex.NotesApi.v1
{
	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteDto : ServiceDto<NoteDto>
	{
		public string Id { get; set; }
		public string Revision { get; set; }
		public string Created { get; set; }
		public string CreatedBy { get; set; }
		public string Modified { get; set; }
		public string ModifiedBy { get; set; }
		public bool? IsDeleted { get; set; }
		public bool? IsTrashed { get; set; }
		public NoteKind? NoteKind { get; set; }
		public NoteContentDto Content { get; set; }
		public NoteStyleDto Style { get; set; }
		public IReadOnlyList<NoteAnchorDto> Anchors { get; set; }
		public IReadOnlyList<NoteTagDto> Tags { get; set; }
		public NotePlacementDto Placement { get; set; }
		public IReadOnlyList<NoteLabelDto> Labels { get; set; }
		public NoteClippingDto Clipping { get; set; }
		public string ImportId { get; set; }
		public Role? Role { get; set; }
		public int? AnchorIndex { get; set; }

		public override bool IsEquivalentTo(NoteDto other)
		{
			return other != null
				&& Id == other.Id
				&& Revision == other.Revision
				&& Created == other.Created
				&& CreatedBy == other.CreatedBy
				&& Modified == other.Modified
				&& ModifiedBy == other.ModifiedBy
				&& IsDeleted == other.IsDeleted
				&& IsTrashed == other.IsTrashed
				&& NoteKind == other.NoteKind
				&& ServiceDataUtility.AreEquivalentFieldValues(Content, other.Content)
				&& ServiceDataUtility.AreEquivalentFieldValues(Style, other.Style)
				&& ServiceDataUtility.AreEquivalentFieldValues(Anchors, other.Anchors)
				&& ServiceDataUtility.AreEquivalentFieldValues(Tags, other.Tags)
				&& ServiceDataUtility.AreEquivalentFieldValues(Placement, other.Placement)
				&& ServiceDataUtility.AreEquivalentFieldValues(Labels, other.Labels)
				&& ServiceDataUtility.AreEquivalentFieldValues(Clipping, other.Clipping)
				&& ImportId == other.ImportId
				&& Role == other.Role
				&& AnchorIndex == other.AnchorIndex;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NotebookDto : ServiceDto<NotebookDto>
	{
		public string Id { get; set; }
		public string Revision { get; set; }
		public string Created { get; set; }
		public string CreatedBy { get; set; }
		public string Modified { get; set; }
		public string ModifiedBy { get; set; }
		public bool? IsDeleted { get; set; }
		public bool? IsTrashed { get; set; }
		public string Title { get; set; }
		public string ImportId { get; set; }
		public int? NoteCount { get; set; }
		public Role? Role { get; set; }
		public string DocumentId { get; set; }

		public override bool IsEquivalentTo(NotebookDto other)
		{
			return other != null
				&& Id == other.Id
				&& Revision == other.Revision
				&& Created == other.Created
				&& CreatedBy == other.CreatedBy
				&& Modified == other.Modified
				&& ModifiedBy == other.ModifiedBy
				&& IsDeleted == other.IsDeleted
				&& IsTrashed == other.IsTrashed
				&& Title == other.Title
				&& ImportId == other.ImportId
				&& NoteCount == other.NoteCount
				&& Role == other.Role
				&& DocumentId == other.DocumentId;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteContentDto : ServiceDto<NoteContentDto>
	{
		public string RichText { get; set; }

		public override bool IsEquivalentTo(NoteContentDto other)
		{
			return other != null
				&& RichText == other.RichText;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteStyleDto : ServiceDto<NoteStyleDto>
	{
		public NoteIndicator? Indicator { get; set; }
		public NoteColor? Color { get; set; }
		public NoteHighlight? Highlight { get; set; }
		public string MarkupStyle { get; set; }

		public override bool IsEquivalentTo(NoteStyleDto other)
		{
			return other != null
				&& Indicator == other.Indicator
				&& Color == other.Color
				&& Highlight == other.Highlight
				&& MarkupStyle == other.MarkupStyle;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorDto : ServiceDto<NoteAnchorDto>
	{
		public NoteAnchorReferenceDto Reference { get; set; }
		public NoteAnchorTextRangeDto TextRange { get; set; }
		public NoteAnchorHeadwordDto Headword { get; set; }
		public NoteAnchorGuideDto Guide { get; set; }
		public NoteAnchorWorkflowDto Workflow { get; set; }
		public NoteAnchorWikipediaDto Wikipedia { get; set; }
		public JObject Extra { get; set; }

		public override bool IsEquivalentTo(NoteAnchorDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Reference, other.Reference)
				&& ServiceDataUtility.AreEquivalentFieldValues(TextRange, other.TextRange)
				&& ServiceDataUtility.AreEquivalentFieldValues(Headword, other.Headword)
				&& ServiceDataUtility.AreEquivalentFieldValues(Guide, other.Guide)
				&& ServiceDataUtility.AreEquivalentFieldValues(Workflow, other.Workflow)
				&& ServiceDataUtility.AreEquivalentFieldValues(Wikipedia, other.Wikipedia)
				&& ServiceDataUtility.AreEquivalentFieldValues(Extra, other.Extra);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorTextRangeDto : ServiceDto<NoteAnchorTextRangeDto>
	{
		public string ResourceId { get; set; }
		public string Version { get; set; }
		public int? Offset { get; set; }
		public int? Length { get; set; }
		public string Saved { get; set; }
		public string InputId { get; set; }
		public string Reference { get; set; }
		public NoteAnchorTextRangeLookupDto Lookup { get; set; }

		public override bool IsEquivalentTo(NoteAnchorTextRangeDto other)
		{
			return other != null
				&& ResourceId == other.ResourceId
				&& Version == other.Version
				&& Offset == other.Offset
				&& Length == other.Length
				&& Saved == other.Saved
				&& InputId == other.InputId
				&& Reference == other.Reference
				&& ServiceDataUtility.AreEquivalentFieldValues(Lookup, other.Lookup);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorTextRangeLookupDto : ServiceDto<NoteAnchorTextRangeLookupDto>
	{
		public string Version { get; set; }
		public int? Offset { get; set; }
		public int? Length { get; set; }
		public string Reference { get; set; }

		public override bool IsEquivalentTo(NoteAnchorTextRangeLookupDto other)
		{
			return other != null
				&& Version == other.Version
				&& Offset == other.Offset
				&& Length == other.Length
				&& Reference == other.Reference;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorHeadwordDto : ServiceDto<NoteAnchorHeadwordDto>
	{
		public string Language { get; set; }
		public string Text { get; set; }

		public override bool IsEquivalentTo(NoteAnchorHeadwordDto other)
		{
			return other != null
				&& Language == other.Language
				&& Text == other.Text;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorReferenceDto : ServiceDto<NoteAnchorReferenceDto>
	{
		public string Raw { get; set; }

		public override bool IsEquivalentTo(NoteAnchorReferenceDto other)
		{
			return other != null
				&& Raw == other.Raw;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorGuideDto : ServiceDto<NoteAnchorGuideDto>
	{
		public JObject Info { get; set; }
		public string Section { get; set; }

		public override bool IsEquivalentTo(NoteAnchorGuideDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Info, other.Info)
				&& Section == other.Section;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorWorkflowDto : ServiceDto<NoteAnchorWorkflowDto>
	{
		public string TemplateId { get; set; }
		public string WorkflowKey { get; set; }
		public string ResponseId { get; set; }

		public override bool IsEquivalentTo(NoteAnchorWorkflowDto other)
		{
			return other != null
				&& TemplateId == other.TemplateId
				&& WorkflowKey == other.WorkflowKey
				&& ResponseId == other.ResponseId;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorWikipediaDto : ServiceDto<NoteAnchorWikipediaDto>
	{
		public string Id { get; set; }
		public string Version { get; set; }
		public int? Offset { get; set; }
		public int? Length { get; set; }

		public override bool IsEquivalentTo(NoteAnchorWikipediaDto other)
		{
			return other != null
				&& Id == other.Id
				&& Version == other.Version
				&& Offset == other.Offset
				&& Length == other.Length;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorsDto : ServiceDto<NoteAnchorsDto>
	{
		public IReadOnlyList<NoteAnchorDto> Items { get; set; }

		public override bool IsEquivalentTo(NoteAnchorsDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteTagDto : ServiceDto<NoteTagDto>
	{
		public NoteTagPlainDto Plain { get; set; }
		public JObject Extra { get; set; }

		public override bool IsEquivalentTo(NoteTagDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Plain, other.Plain)
				&& ServiceDataUtility.AreEquivalentFieldValues(Extra, other.Extra);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteTagPlainDto : ServiceDto<NoteTagPlainDto>
	{
		public string Text { get; set; }

		public override bool IsEquivalentTo(NoteTagPlainDto other)
		{
			return other != null
				&& Text == other.Text;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteTagsDto : ServiceDto<NoteTagsDto>
	{
		public IReadOnlyList<NoteTagDto> Items { get; set; }

		public override bool IsEquivalentTo(NoteTagsDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteLabelDto : ServiceDto<NoteLabelDto>
	{
		public string Name { get; set; }
		public IReadOnlyList<NoteLabelAttributeDto> Attributes { get; set; }

		public override bool IsEquivalentTo(NoteLabelDto other)
		{
			return other != null
				&& Name == other.Name
				&& ServiceDataUtility.AreEquivalentFieldValues(Attributes, other.Attributes);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteLabelAttributeDto : ServiceDto<NoteLabelAttributeDto>
	{
		public string Name { get; set; }
		public string Type { get; set; }
		public bool? IsRequired { get; set; }
		public string ValidValues { get; set; }
		public IReadOnlyList<string> Values { get; set; }

		public override bool IsEquivalentTo(NoteLabelAttributeDto other)
		{
			return other != null
				&& Name == other.Name
				&& Type == other.Type
				&& IsRequired == other.IsRequired
				&& ValidValues == other.ValidValues
				&& ServiceDataUtility.AreEquivalentFieldValues(Values, other.Values);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteLabelsDto : ServiceDto<NoteLabelsDto>
	{
		public IReadOnlyList<NoteLabelDto> Items { get; set; }

		public override bool IsEquivalentTo(NoteLabelsDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteClippingDto : ServiceDto<NoteClippingDto>
	{
		public string TitleRichText { get; set; }
		public string ExcerptRichText { get; set; }

		public override bool IsEquivalentTo(NoteClippingDto other)
		{
			return other != null
				&& TitleRichText == other.TitleRichText
				&& ExcerptRichText == other.ExcerptRichText;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NotePlacementDto : ServiceDto<NotePlacementDto>
	{
		public string NotebookId { get; set; }
		public long? Rank { get; set; }
		public int? Indent { get; set; }

		public override bool IsEquivalentTo(NotePlacementDto other)
		{
			return other != null
				&& NotebookId == other.NotebookId
				&& Rank == other.Rank
				&& Indent == other.Indent;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteStyleChangeDto : ServiceDto<NoteStyleChangeDto>
	{
		public NoteStyleDto Old { get; set; }
		public NoteStyleDto New { get; set; }

		public override bool IsEquivalentTo(NoteStyleChangeDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Old, other.Old)
				&& ServiceDataUtility.AreEquivalentFieldValues(New, other.New);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteStyleStatusDto : ServiceDto<NoteStyleStatusDto>
	{
		public NoteStyleDto Style { get; set; }
		public int? NoteCount { get; set; }

		public override bool IsEquivalentTo(NoteStyleStatusDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Style, other.Style)
				&& NoteCount == other.NoteCount;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteOperationDto : ServiceDto<NoteOperationDto>
	{
		public NoteDto Note { get; set; }
		public IReadOnlyList<NoteField> FieldsToSet { get; set; }
		public IReadOnlyList<NoteAnchorDto> AnchorsToAdd { get; set; }
		public IReadOnlyList<NoteAnchorDto> AnchorsToRemove { get; set; }
		public IReadOnlyList<NoteTagDto> TagsToAdd { get; set; }
		public IReadOnlyList<NoteTagDto> TagsToRemove { get; set; }
		public NoteStyleDto StyleToApply { get; set; }
		public NoteMoveOperationDto Move { get; set; }

		public override bool IsEquivalentTo(NoteOperationDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Note, other.Note)
				&& ServiceDataUtility.AreEquivalentFieldValues(FieldsToSet, other.FieldsToSet)
				&& ServiceDataUtility.AreEquivalentFieldValues(AnchorsToAdd, other.AnchorsToAdd)
				&& ServiceDataUtility.AreEquivalentFieldValues(AnchorsToRemove, other.AnchorsToRemove)
				&& ServiceDataUtility.AreEquivalentFieldValues(TagsToAdd, other.TagsToAdd)
				&& ServiceDataUtility.AreEquivalentFieldValues(TagsToRemove, other.TagsToRemove)
				&& ServiceDataUtility.AreEquivalentFieldValues(StyleToApply, other.StyleToApply)
				&& ServiceDataUtility.AreEquivalentFieldValues(Move, other.Move);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteMoveOperationDto : ServiceDto<NoteMoveOperationDto>
	{
		public string NotebookId { get; set; }
		public string BeforeNoteId { get; set; }
		public string AfterNoteId { get; set; }
		public bool? ToStart { get; set; }
		public bool? ToEnd { get; set; }
		public int? Indent { get; set; }

		public override bool IsEquivalentTo(NoteMoveOperationDto other)
		{
			return other != null
				&& NotebookId == other.NotebookId
				&& BeforeNoteId == other.BeforeNoteId
				&& AfterNoteId == other.AfterNoteId
				&& ToStart == other.ToStart
				&& ToEnd == other.ToEnd
				&& Indent == other.Indent;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NotebookOperationDto : ServiceDto<NotebookOperationDto>
	{
		public NotebookDto Notebook { get; set; }
		public IReadOnlyList<NotebookField> FieldsToSet { get; set; }

		public override bool IsEquivalentTo(NotebookOperationDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Notebook, other.Notebook)
				&& ServiceDataUtility.AreEquivalentFieldValues(FieldsToSet, other.FieldsToSet);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteHeadingDto : ServiceDto<NoteHeadingDto>
	{
		public string ExternalId { get; set; }
		public string Created { get; set; }
		public string CreatedBy { get; set; }
		public string ImportId { get; set; }
		public NoteKind? NoteKind { get; set; }
		public bool? IsTrashed { get; set; }
		public Role? Role { get; set; }

		public override bool IsEquivalentTo(NoteHeadingDto other)
		{
			return other != null
				&& ExternalId == other.ExternalId
				&& Created == other.Created
				&& CreatedBy == other.CreatedBy
				&& ImportId == other.ImportId
				&& NoteKind == other.NoteKind
				&& IsTrashed == other.IsTrashed
				&& Role == other.Role;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NotebookHeadingDto : ServiceDto<NotebookHeadingDto>
	{
		public string ExternalId { get; set; }
		public string Created { get; set; }
		public string CreatedBy { get; set; }
		public string ImportId { get; set; }
		public string Title { get; set; }
		public bool? IsTrashed { get; set; }
		public Role? Role { get; set; }

		public override bool IsEquivalentTo(NotebookHeadingDto other)
		{
			return other != null
				&& ExternalId == other.ExternalId
				&& Created == other.Created
				&& CreatedBy == other.CreatedBy
				&& ImportId == other.ImportId
				&& Title == other.Title
				&& IsTrashed == other.IsTrashed
				&& Role == other.Role;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteFacetResponseDto : ServiceDto<NoteFacetResponseDto>
	{
		public NoteFacetField? Field { get; set; }
		public string Label { get; set; }
		public IReadOnlyList<NoteFacetTermDto> Terms { get; set; }
		public bool? More { get; set; }

		public override bool IsEquivalentTo(NoteFacetResponseDto other)
		{
			return other != null
				&& Field == other.Field
				&& Label == other.Label
				&& ServiceDataUtility.AreEquivalentFieldValues(Terms, other.Terms)
				&& More == other.More;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteFacetTermDto : ServiceDto<NoteFacetTermDto>
	{
		public string Value { get; set; }
		public string Label { get; set; }
		public int? Count { get; set; }

		public override bool IsEquivalentTo(NoteFacetTermDto other)
		{
			return other != null
				&& Value == other.Value
				&& Label == other.Label
				&& Count == other.Count;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteFacetRequestDto : ServiceDto<NoteFacetRequestDto>
	{
		public NoteFacetField? Field { get; set; }
		public int? Limit { get; set; }
		public IReadOnlyList<string> Terms { get; set; }

		public override bool IsEquivalentTo(NoteFacetRequestDto other)
		{
			return other != null
				&& Field == other.Field
				&& Limit == other.Limit
				&& ServiceDataUtility.AreEquivalentFieldValues(Terms, other.Terms);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NotesMarkupDto : ServiceDto<NotesMarkupDto>
	{
		public string NoteId { get; set; }
		public int? Offset { get; set; }
		public int? Length { get; set; }
		public NotesMarkupOverflow? Overflow { get; set; }

		public override bool IsEquivalentTo(NotesMarkupDto other)
		{
			return other != null
				&& NoteId == other.NoteId
				&& Offset == other.Offset
				&& Length == other.Length
				&& Overflow == other.Overflow;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteAnchorSettingsDto : ServiceDto<NoteAnchorSettingsDto>
	{
		public bool? TextRangeReferenceField { get; set; }
		public bool? TextRangeTargetFields { get; set; }

		public override bool IsEquivalentTo(NoteAnchorSettingsDto other)
		{
			return other != null
				&& TextRangeReferenceField == other.TextRangeReferenceField
				&& TextRangeTargetFields == other.TextRangeTargetFields;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class FindNotesStartDto : ServiceDto<FindNotesStartDto>
	{
		public string NoteId { get; set; }
		public string NoteKey { get; set; }

		public override bool IsEquivalentTo(FindNotesStartDto other)
		{
			return other != null
				&& NoteId == other.NoteId
				&& NoteKey == other.NoteKey;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NoteResourceDto : ServiceDto<NoteResourceDto>
	{
		public string Id { get; set; }
		public string Version { get; set; }

		public override bool IsEquivalentTo(NoteResourceDto other)
		{
			return other != null
				&& Id == other.Id
				&& Version == other.Version;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class NotesMarkupRangeDto : ServiceDto<NotesMarkupRangeDto>
	{
		public int? Offset { get; set; }
		public int? Length { get; set; }

		public override bool IsEquivalentTo(NotesMarkupRangeDto other)
		{
			return other != null
				&& Offset == other.Offset
				&& Length == other.Length;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncDataDto : ServiceDto<SyncDataDto>
	{
		public bool? IsDeleted { get; set; }
		public long? RevisionNumber { get; set; }
		public int? Epoch { get; set; }
		public string Modified { get; set; }
		public string User { get; set; }
		public JObject Extra { get; set; }

		public override bool IsEquivalentTo(SyncDataDto other)
		{
			return other != null
				&& IsDeleted == other.IsDeleted
				&& RevisionNumber == other.RevisionNumber
				&& Epoch == other.Epoch
				&& Modified == other.Modified
				&& User == other.User
				&& ServiceDataUtility.AreEquivalentFieldValues(Extra, other.Extra);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotesRequestDto : ServiceDto<GetNotesRequestDto>
	{
		public IReadOnlyList<string> Ids { get; set; }
		public IReadOnlyList<NoteField> NoteFields { get; set; }
		public NoteAnchorSettingsDto AnchorSettings { get; set; }

		public override bool IsEquivalentTo(GetNotesRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Ids, other.Ids)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteFields, other.NoteFields)
				&& ServiceDataUtility.AreEquivalentFieldValues(AnchorSettings, other.AnchorSettings);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotesResponseDto : ServiceDto<GetNotesResponseDto>
	{
		public IReadOnlyList<ServiceResult<NoteDto>> Results { get; set; }

		public override bool IsEquivalentTo(GetNotesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class FindNotesRequestDto : ServiceDto<FindNotesRequestDto>
	{
		public string Query { get; set; }
		public IReadOnlyList<string> Filters { get; set; }
		public IReadOnlyList<string> FilterNoteIds { get; set; }
		public NoteResourceDto Resource { get; set; }
		public bool? IsTrashed { get; set; }
		public NoteSort? Sort { get; set; }
		public FindNotesStartDto Start { get; set; }
		public int? NoteLimit { get; set; }
		public int? PreviousNoteLimit { get; set; }
		public IReadOnlyList<NoteField> NoteFields { get; set; }
		public bool? NoteTotalField { get; set; }
		public IReadOnlyList<NoteFacetRequestDto> Facets { get; set; }
		public string FacetFindText { get; set; }
		public NoteAnchorSettingsDto AnchorSettings { get; set; }
		public int? TzoMinutes { get; set; }
		public string UserLanguage { get; set; }

		public override bool IsEquivalentTo(FindNotesRequestDto other)
		{
			return other != null
				&& Query == other.Query
				&& ServiceDataUtility.AreEquivalentFieldValues(Filters, other.Filters)
				&& ServiceDataUtility.AreEquivalentFieldValues(FilterNoteIds, other.FilterNoteIds)
				&& ServiceDataUtility.AreEquivalentFieldValues(Resource, other.Resource)
				&& IsTrashed == other.IsTrashed
				&& Sort == other.Sort
				&& ServiceDataUtility.AreEquivalentFieldValues(Start, other.Start)
				&& NoteLimit == other.NoteLimit
				&& PreviousNoteLimit == other.PreviousNoteLimit
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteFields, other.NoteFields)
				&& NoteTotalField == other.NoteTotalField
				&& ServiceDataUtility.AreEquivalentFieldValues(Facets, other.Facets)
				&& FacetFindText == other.FacetFindText
				&& ServiceDataUtility.AreEquivalentFieldValues(AnchorSettings, other.AnchorSettings)
				&& TzoMinutes == other.TzoMinutes
				&& UserLanguage == other.UserLanguage;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class FindNotesResponseDto : ServiceDto<FindNotesResponseDto>
	{
		public IReadOnlyList<NoteDto> Notes { get; set; }
		public IReadOnlyList<NoteDto> PreviousNotes { get; set; }
		public bool? MoreNotes { get; set; }
		public bool? MorePreviousNotes { get; set; }
		public string NextNoteKey { get; set; }
		public string FirstNoteKey { get; set; }
		public int? NoteTotal { get; set; }
		public bool? IsStartMissing { get; set; }
		public IReadOnlyList<NoteFacetResponseDto> Facets { get; set; }
		public string UserLanguage { get; set; }

		public override bool IsEquivalentTo(FindNotesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Notes, other.Notes)
				&& ServiceDataUtility.AreEquivalentFieldValues(PreviousNotes, other.PreviousNotes)
				&& MoreNotes == other.MoreNotes
				&& MorePreviousNotes == other.MorePreviousNotes
				&& NextNoteKey == other.NextNoteKey
				&& FirstNoteKey == other.FirstNoteKey
				&& NoteTotal == other.NoteTotal
				&& IsStartMissing == other.IsStartMissing
				&& ServiceDataUtility.AreEquivalentFieldValues(Facets, other.Facets)
				&& UserLanguage == other.UserLanguage;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreateNotesRequestDto : ServiceDto<CreateNotesRequestDto>
	{
		public IReadOnlyList<NoteDto> Notes { get; set; }
		public IReadOnlyList<NoteOperationDto> Operations { get; set; }
		public IReadOnlyList<NoteField> NoteFields { get; set; }
		public NoteAnchorSettingsDto AnchorSettings { get; set; }

		public override bool IsEquivalentTo(CreateNotesRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Notes, other.Notes)
				&& ServiceDataUtility.AreEquivalentFieldValues(Operations, other.Operations)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteFields, other.NoteFields)
				&& ServiceDataUtility.AreEquivalentFieldValues(AnchorSettings, other.AnchorSettings);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreateNotesResponseDto : ServiceDto<CreateNotesResponseDto>
	{
		public IReadOnlyList<ServiceResult<NoteDto>> Results { get; set; }

		public override bool IsEquivalentTo(CreateNotesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class EditNotesRequestDto : ServiceDto<EditNotesRequestDto>
	{
		public IReadOnlyList<string> Ids { get; set; }
		public NoteOperationDto Operation { get; set; }
		public IReadOnlyList<NoteField> NoteFields { get; set; }
		public NoteAnchorSettingsDto AnchorSettings { get; set; }

		public override bool IsEquivalentTo(EditNotesRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Ids, other.Ids)
				&& ServiceDataUtility.AreEquivalentFieldValues(Operation, other.Operation)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteFields, other.NoteFields)
				&& ServiceDataUtility.AreEquivalentFieldValues(AnchorSettings, other.AnchorSettings);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class EditNotesResponseDto : ServiceDto<EditNotesResponseDto>
	{
		public IReadOnlyList<ServiceResult<NoteDto>> Results { get; set; }

		public override bool IsEquivalentTo(EditNotesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotebooksRequestDto : ServiceDto<GetNotebooksRequestDto>
	{
		public IReadOnlyList<string> Ids { get; set; }
		public IReadOnlyList<string> DocumentIds { get; set; }
		public IReadOnlyList<NotebookField> NotebookFields { get; set; }

		public override bool IsEquivalentTo(GetNotebooksRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Ids, other.Ids)
				&& ServiceDataUtility.AreEquivalentFieldValues(DocumentIds, other.DocumentIds)
				&& ServiceDataUtility.AreEquivalentFieldValues(NotebookFields, other.NotebookFields);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotebooksResponseDto : ServiceDto<GetNotebooksResponseDto>
	{
		public IReadOnlyList<ServiceResult<NotebookDto>> Results { get; set; }

		public override bool IsEquivalentTo(GetNotebooksResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class FindNotebooksRequestDto : ServiceDto<FindNotebooksRequestDto>
	{
		public bool? IsTrashed { get; set; }
		public NotebookSort? Sort { get; set; }
		public int? Limit { get; set; }
		public string Next { get; set; }
		public IReadOnlyList<NotebookField> NotebookFields { get; set; }
		public string UserLanguage { get; set; }

		public override bool IsEquivalentTo(FindNotebooksRequestDto other)
		{
			return other != null
				&& IsTrashed == other.IsTrashed
				&& Sort == other.Sort
				&& Limit == other.Limit
				&& Next == other.Next
				&& ServiceDataUtility.AreEquivalentFieldValues(NotebookFields, other.NotebookFields)
				&& UserLanguage == other.UserLanguage;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class FindNotebooksResponseDto : ServiceDto<FindNotebooksResponseDto>
	{
		public IReadOnlyList<NotebookDto> Notebooks { get; set; }
		public bool? More { get; set; }
		public string Next { get; set; }

		public override bool IsEquivalentTo(FindNotebooksResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Notebooks, other.Notebooks)
				&& More == other.More
				&& Next == other.Next;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreateNotebooksRequestDto : ServiceDto<CreateNotebooksRequestDto>
	{
		public IReadOnlyList<NotebookDto> Notebooks { get; set; }
		public IReadOnlyList<NotebookOperationDto> Operations { get; set; }
		public IReadOnlyList<NotebookField> NotebookFields { get; set; }
		public string UserLanguage { get; set; }

		public override bool IsEquivalentTo(CreateNotebooksRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Notebooks, other.Notebooks)
				&& ServiceDataUtility.AreEquivalentFieldValues(Operations, other.Operations)
				&& ServiceDataUtility.AreEquivalentFieldValues(NotebookFields, other.NotebookFields)
				&& UserLanguage == other.UserLanguage;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreateNotebooksResponseDto : ServiceDto<CreateNotebooksResponseDto>
	{
		public IReadOnlyList<ServiceResult<NotebookDto>> Results { get; set; }

		public override bool IsEquivalentTo(CreateNotebooksResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class EditNotebooksRequestDto : ServiceDto<EditNotebooksRequestDto>
	{
		public IReadOnlyList<string> Ids { get; set; }
		public NotebookOperationDto Operation { get; set; }
		public IReadOnlyList<NotebookField> NotebookFields { get; set; }
		public string UserLanguage { get; set; }

		public override bool IsEquivalentTo(EditNotebooksRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Ids, other.Ids)
				&& ServiceDataUtility.AreEquivalentFieldValues(Operation, other.Operation)
				&& ServiceDataUtility.AreEquivalentFieldValues(NotebookFields, other.NotebookFields)
				&& UserLanguage == other.UserLanguage;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class EditNotebooksResponseDto : ServiceDto<EditNotebooksResponseDto>
	{
		public IReadOnlyList<ServiceResult<NotebookDto>> Results { get; set; }

		public override bool IsEquivalentTo(EditNotebooksResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotesMarkupRequestDto : ServiceDto<GetNotesMarkupRequestDto>
	{
		public NoteResourceDto Resource { get; set; }
		public IReadOnlyList<NotesMarkupRangeDto> Ranges { get; set; }
		public IReadOnlyList<NotesMarkupSource> Sources { get; set; }
		public int? StartOffset { get; set; }
		public bool? Backward { get; set; }
		public int? Limit { get; set; }
		public string Next { get; set; }
		public bool? ExcludeMilestones { get; set; }
		public IReadOnlyList<NoteField> NoteFields { get; set; }
		public NoteAnchorSettingsDto AnchorSettings { get; set; }

		public override bool IsEquivalentTo(GetNotesMarkupRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Resource, other.Resource)
				&& ServiceDataUtility.AreEquivalentFieldValues(Ranges, other.Ranges)
				&& ServiceDataUtility.AreEquivalentFieldValues(Sources, other.Sources)
				&& StartOffset == other.StartOffset
				&& Backward == other.Backward
				&& Limit == other.Limit
				&& Next == other.Next
				&& ExcludeMilestones == other.ExcludeMilestones
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteFields, other.NoteFields)
				&& ServiceDataUtility.AreEquivalentFieldValues(AnchorSettings, other.AnchorSettings);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNotesMarkupResponseDto : ServiceDto<GetNotesMarkupResponseDto>
	{
		public IReadOnlyList<NotesMarkupDto> Markups { get; set; }
		public IReadOnlyList<NoteDto> Notes { get; set; }
		public bool? More { get; set; }
		public string Next { get; set; }

		public override bool IsEquivalentTo(GetNotesMarkupResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Markups, other.Markups)
				&& ServiceDataUtility.AreEquivalentFieldValues(Notes, other.Notes)
				&& More == other.More
				&& Next == other.Next;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNoteStyleStatusesRequestDto : ServiceDto<GetNoteStyleStatusesRequestDto>
	{
		public IReadOnlyList<NoteStyleDto> Styles { get; set; }

		public override bool IsEquivalentTo(GetNoteStyleStatusesRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Styles, other.Styles);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetNoteStyleStatusesResponseDto : ServiceDto<GetNoteStyleStatusesResponseDto>
	{
		public IReadOnlyList<NoteStyleStatusDto> Statuses { get; set; }

		public override bool IsEquivalentTo(GetNoteStyleStatusesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Statuses, other.Statuses);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ChangeNoteStylesRequestDto : ServiceDto<ChangeNoteStylesRequestDto>
	{
		public IReadOnlyList<NoteStyleChangeDto> Changes { get; set; }

		public override bool IsEquivalentTo(ChangeNoteStylesRequestDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Changes, other.Changes);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class ChangeNoteStylesResponseDto : ServiceDto<ChangeNoteStylesResponseDto>
	{
		public IReadOnlyList<NoteStyleStatusDto> Statuses { get; set; }

		public override bool IsEquivalentTo(ChangeNoteStylesResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Statuses, other.Statuses);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class AutocompleteTagsRequestDto : ServiceDto<AutocompleteTagsRequestDto>
	{
		public string Text { get; set; }
		public int? Limit { get; set; }

		public override bool IsEquivalentTo(AutocompleteTagsRequestDto other)
		{
			return other != null
				&& Text == other.Text
				&& Limit == other.Limit;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class AutocompleteTagsResponseDto : ServiceDto<AutocompleteTagsResponseDto>
	{
		public IReadOnlyList<NoteTagDto> Tags { get; set; }

		public override bool IsEquivalentTo(AutocompleteTagsResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Tags, other.Tags);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncServerInfoRequestDto : ServiceDto<GetSyncServerInfoRequestDto>
	{
		public string ClientId { get; set; }
		public int? Schema { get; set; }

		public override bool IsEquivalentTo(GetSyncServerInfoRequestDto other)
		{
			return other != null
				&& ClientId == other.ClientId
				&& Schema == other.Schema;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncServerInfoResponseDto : ServiceDto<GetSyncServerInfoResponseDto>
	{
		public string ServerId { get; set; }
		public int? Schema { get; set; }

		public override bool IsEquivalentTo(GetSyncServerInfoResponseDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& Schema == other.Schema;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncItemsRequestDto : ServiceDto<GetSyncItemsRequestDto>
	{
		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public int? Schema { get; set; }
		public IReadOnlyList<string> ItemIds { get; set; }

		public override bool IsEquivalentTo(GetSyncItemsRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& Schema == other.Schema
				&& ServiceDataUtility.AreEquivalentFieldValues(ItemIds, other.ItemIds);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class GetSyncItemsResponseDto : ServiceDto<GetSyncItemsResponseDto>
	{
		public IReadOnlyList<SyncItemDto> Items { get; set; }

		public override bool IsEquivalentTo(GetSyncItemsResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreateSyncItemsRequestDto : ServiceDto<CreateSyncItemsRequestDto>
	{
		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public int? Schema { get; set; }
		public IReadOnlyList<SyncItemDto> Items { get; set; }

		public override bool IsEquivalentTo(CreateSyncItemsRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& Schema == other.Schema
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class CreateSyncItemsResponseDto : ServiceDto<CreateSyncItemsResponseDto>
	{
		public IReadOnlyList<ServiceResult<SyncItemDto>> Results { get; set; }

		public override bool IsEquivalentTo(CreateSyncItemsResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncUpRequestDto : ServiceDto<SyncUpRequestDto>
	{
		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public int? Schema { get; set; }
		public IReadOnlyList<SyncItemDto> Items { get; set; }

		public override bool IsEquivalentTo(SyncUpRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& Schema == other.Schema
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncUpResponseDto : ServiceDto<SyncUpResponseDto>
	{
		public IReadOnlyList<ServiceResult<SyncItemDto>> Results { get; set; }

		public override bool IsEquivalentTo(SyncUpResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Results, other.Results);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncDownRequestDto : ServiceDto<SyncDownRequestDto>
	{
		public string ServerId { get; set; }
		public string ClientId { get; set; }
		public int? Schema { get; set; }
		public string Since { get; set; }

		public override bool IsEquivalentTo(SyncDownRequestDto other)
		{
			return other != null
				&& ServerId == other.ServerId
				&& ClientId == other.ClientId
				&& Schema == other.Schema
				&& Since == other.Since;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncDownResponseDto : ServiceDto<SyncDownResponseDto>
	{
		public IReadOnlyList<SyncItemDto> Items { get; set; }
		public string Next { get; set; }
		public bool? More { get; set; }

		public override bool IsEquivalentTo(SyncDownResponseDto other)
		{
			return other != null
				&& ServiceDataUtility.AreEquivalentFieldValues(Items, other.Items)
				&& Next == other.Next
				&& More == other.More;
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	public sealed partial class SyncItemDto : ServiceDto<SyncItemDto>
	{
		public string Id { get; set; }
		public SyncDataDto Sync { get; set; }
		public NoteHeadingDto NoteHeading { get; set; }
		public NotebookHeadingDto NotebookHeading { get; set; }
		public NoteContentDto NoteContent { get; set; }
		public NoteStyleDto NoteStyle { get; set; }
		public NoteAnchorsDto NoteAnchors { get; set; }
		public NoteTagsDto NoteTags { get; set; }
		public NotePlacementDto NotePlacement { get; set; }
		public NoteLabelsDto NoteLabels { get; set; }
		public NoteClippingDto NoteClipping { get; set; }

		public override bool IsEquivalentTo(SyncItemDto other)
		{
			return other != null
				&& Id == other.Id
				&& ServiceDataUtility.AreEquivalentFieldValues(Sync, other.Sync)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteHeading, other.NoteHeading)
				&& ServiceDataUtility.AreEquivalentFieldValues(NotebookHeading, other.NotebookHeading)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteContent, other.NoteContent)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteStyle, other.NoteStyle)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteAnchors, other.NoteAnchors)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteTags, other.NoteTags)
				&& ServiceDataUtility.AreEquivalentFieldValues(NotePlacement, other.NotePlacement)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteLabels, other.NoteLabels)
				&& ServiceDataUtility.AreEquivalentFieldValues(NoteClipping, other.NoteClipping);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NoteFieldJsonConverter))]
	public readonly struct NoteField : System.IEquatable<NoteField>
	{
		private readonly string m_value;

		public NoteField(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NoteField other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NoteField && Equals((NoteField) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NoteField left, NoteField right) => left.Equals(right);
		public static bool operator !=(NoteField left, NoteField right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NoteField> GetValues() => s_values;

		public static readonly NoteField Id = new NoteField("id");
		public static readonly NoteField Revision = new NoteField("revision");
		public static readonly NoteField Created = new NoteField("created");
		public static readonly NoteField CreatedBy = new NoteField("createdBy");
		public static readonly NoteField Modified = new NoteField("modified");
		public static readonly NoteField ModifiedBy = new NoteField("modifiedBy");
		public static readonly NoteField IsDeleted = new NoteField("isDeleted");
		public static readonly NoteField IsTrashed = new NoteField("isTrashed");
		public static readonly NoteField NoteKind = new NoteField("noteKind");
		public static readonly NoteField Content = new NoteField("content");
		public static readonly NoteField Style = new NoteField("style");
		public static readonly NoteField Anchors = new NoteField("anchors");
		public static readonly NoteField Tags = new NoteField("tags");
		public static readonly NoteField Placement = new NoteField("placement");
		public static readonly NoteField Labels = new NoteField("labels");
		public static readonly NoteField Clipping = new NoteField("clipping");
		public static readonly NoteField ImportId = new NoteField("importId");
		public static readonly NoteField Role = new NoteField("role");
		public static readonly NoteField AnchorIndex = new NoteField("anchorIndex");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NoteField> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NoteField>(new[] { Id, Revision, Created, CreatedBy, Modified, ModifiedBy, IsDeleted, IsTrashed, NoteKind, Content, Style, Anchors, Tags, Placement, Labels, Clipping, ImportId, Role, AnchorIndex });

		public sealed class NoteFieldJsonConverter : ServiceEnumJsonConverter<NoteField>
		{
			protected override NoteField CreateCore(string value) => new NoteField(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NotebookFieldJsonConverter))]
	public readonly struct NotebookField : System.IEquatable<NotebookField>
	{
		private readonly string m_value;

		public NotebookField(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NotebookField other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NotebookField && Equals((NotebookField) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NotebookField left, NotebookField right) => left.Equals(right);
		public static bool operator !=(NotebookField left, NotebookField right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NotebookField> GetValues() => s_values;

		public static readonly NotebookField Id = new NotebookField("id");
		public static readonly NotebookField Revision = new NotebookField("revision");
		public static readonly NotebookField Created = new NotebookField("created");
		public static readonly NotebookField CreatedBy = new NotebookField("createdBy");
		public static readonly NotebookField Modified = new NotebookField("modified");
		public static readonly NotebookField ModifiedBy = new NotebookField("modifiedBy");
		public static readonly NotebookField IsDeleted = new NotebookField("isDeleted");
		public static readonly NotebookField IsTrashed = new NotebookField("isTrashed");
		public static readonly NotebookField Title = new NotebookField("title");
		public static readonly NotebookField ImportId = new NotebookField("importId");
		public static readonly NotebookField NoteCount = new NotebookField("noteCount");
		public static readonly NotebookField Role = new NotebookField("role");
		public static readonly NotebookField DocumentId = new NotebookField("documentId");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NotebookField> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NotebookField>(new[] { Id, Revision, Created, CreatedBy, Modified, ModifiedBy, IsDeleted, IsTrashed, Title, ImportId, NoteCount, Role, DocumentId });

		public sealed class NotebookFieldJsonConverter : ServiceEnumJsonConverter<NotebookField>
		{
			protected override NotebookField CreateCore(string value) => new NotebookField(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NoteFacetFieldJsonConverter))]
	public readonly struct NoteFacetField : System.IEquatable<NoteFacetField>
	{
		private readonly string m_value;

		public NoteFacetField(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NoteFacetField other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NoteFacetField && Equals((NoteFacetField) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NoteFacetField left, NoteFacetField right) => left.Equals(right);
		public static bool operator !=(NoteFacetField left, NoteFacetField right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NoteFacetField> GetValues() => s_values;

		public static readonly NoteFacetField NoteKind = new NoteFacetField("noteKind");
		public static readonly NoteFacetField Created = new NoteFacetField("created");
		public static readonly NoteFacetField Modified = new NoteFacetField("modified");
		public static readonly NoteFacetField AnchorKind = new NoteFacetField("anchorKind");
		public static readonly NoteFacetField AnchorDataType = new NoteFacetField("anchorDataType");
		public static readonly NoteFacetField AnchorLanguage = new NoteFacetField("anchorLanguage");
		public static readonly NoteFacetField AnchorResource = new NoteFacetField("anchorResource");
		public static readonly NoteFacetField AnchorBibleBook = new NoteFacetField("anchorBibleBook");
		public static readonly NoteFacetField AnchorGuideSection = new NoteFacetField("anchorGuideSection");
		public static readonly NoteFacetField Tag = new NoteFacetField("tag");
		public static readonly NoteFacetField Notebook = new NoteFacetField("notebook");
		public static readonly NoteFacetField Author = new NoteFacetField("author");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NoteFacetField> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NoteFacetField>(new[] { NoteKind, Created, Modified, AnchorKind, AnchorDataType, AnchorLanguage, AnchorResource, AnchorBibleBook, AnchorGuideSection, Tag, Notebook, Author });

		public sealed class NoteFacetFieldJsonConverter : ServiceEnumJsonConverter<NoteFacetField>
		{
			protected override NoteFacetField CreateCore(string value) => new NoteFacetField(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NoteIndicatorJsonConverter))]
	public readonly struct NoteIndicator : System.IEquatable<NoteIndicator>
	{
		private readonly string m_value;

		public NoteIndicator(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NoteIndicator other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NoteIndicator && Equals((NoteIndicator) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NoteIndicator left, NoteIndicator right) => left.Equals(right);
		public static bool operator !=(NoteIndicator left, NoteIndicator right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NoteIndicator> GetValues() => s_values;

		public static readonly NoteIndicator None = new NoteIndicator("none");
		public static readonly NoteIndicator Hidden = new NoteIndicator("hidden");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NoteIndicator> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NoteIndicator>(new[] { None, Hidden });

		public sealed class NoteIndicatorJsonConverter : ServiceEnumJsonConverter<NoteIndicator>
		{
			protected override NoteIndicator CreateCore(string value) => new NoteIndicator(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NoteColorJsonConverter))]
	public readonly struct NoteColor : System.IEquatable<NoteColor>
	{
		private readonly string m_value;

		public NoteColor(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NoteColor other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NoteColor && Equals((NoteColor) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NoteColor left, NoteColor right) => left.Equals(right);
		public static bool operator !=(NoteColor left, NoteColor right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NoteColor> GetValues() => s_values;

		public static readonly NoteColor Yellow = new NoteColor("yellow");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NoteColor> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NoteColor>(new[] { Yellow });

		public sealed class NoteColorJsonConverter : ServiceEnumJsonConverter<NoteColor>
		{
			protected override NoteColor CreateCore(string value) => new NoteColor(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NoteSortJsonConverter))]
	public readonly struct NoteSort : System.IEquatable<NoteSort>
	{
		private readonly string m_value;

		public NoteSort(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NoteSort other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NoteSort && Equals((NoteSort) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NoteSort left, NoteSort right) => left.Equals(right);
		public static bool operator !=(NoteSort left, NoteSort right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NoteSort> GetValues() => s_values;

		public static readonly NoteSort CreatedAsc = new NoteSort("createdAsc");
		public static readonly NoteSort CreatedDesc = new NoteSort("createdDesc");
		public static readonly NoteSort ModifiedAsc = new NoteSort("modifiedAsc");
		public static readonly NoteSort ModifiedDesc = new NoteSort("modifiedDesc");
		public static readonly NoteSort Placement = new NoteSort("placement");
		public static readonly NoteSort Reference = new NoteSort("reference");
		public static readonly NoteSort TextRange = new NoteSort("textRange");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NoteSort> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NoteSort>(new[] { CreatedAsc, CreatedDesc, ModifiedAsc, ModifiedDesc, Placement, Reference, TextRange });

		public sealed class NoteSortJsonConverter : ServiceEnumJsonConverter<NoteSort>
		{
			protected override NoteSort CreateCore(string value) => new NoteSort(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NotebookSortJsonConverter))]
	public readonly struct NotebookSort : System.IEquatable<NotebookSort>
	{
		private readonly string m_value;

		public NotebookSort(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NotebookSort other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NotebookSort && Equals((NotebookSort) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NotebookSort left, NotebookSort right) => left.Equals(right);
		public static bool operator !=(NotebookSort left, NotebookSort right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NotebookSort> GetValues() => s_values;

		public static readonly NotebookSort CreatedAsc = new NotebookSort("createdAsc");
		public static readonly NotebookSort CreatedDesc = new NotebookSort("createdDesc");
		public static readonly NotebookSort ModifiedAsc = new NotebookSort("modifiedAsc");
		public static readonly NotebookSort ModifiedDesc = new NotebookSort("modifiedDesc");
		public static readonly NotebookSort Title = new NotebookSort("title");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NotebookSort> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NotebookSort>(new[] { CreatedAsc, CreatedDesc, ModifiedAsc, ModifiedDesc, Title });

		public sealed class NotebookSortJsonConverter : ServiceEnumJsonConverter<NotebookSort>
		{
			protected override NotebookSort CreateCore(string value) => new NotebookSort(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NoteKindJsonConverter))]
	public readonly struct NoteKind : System.IEquatable<NoteKind>
	{
		private readonly string m_value;

		public NoteKind(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NoteKind other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NoteKind && Equals((NoteKind) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NoteKind left, NoteKind right) => left.Equals(right);
		public static bool operator !=(NoteKind left, NoteKind right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NoteKind> GetValues() => s_values;

		public static readonly NoteKind Highlight = new NoteKind("highlight");
		public static readonly NoteKind TextRange = new NoteKind("textRange");
		public static readonly NoteKind Reference = new NoteKind("reference");
		public static readonly NoteKind Headword = new NoteKind("headword");
		public static readonly NoteKind Unattached = new NoteKind("unattached");
		public static readonly NoteKind Response = new NoteKind("response");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NoteKind> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NoteKind>(new[] { Highlight, TextRange, Reference, Headword, Unattached, Response });

		public sealed class NoteKindJsonConverter : ServiceEnumJsonConverter<NoteKind>
		{
			protected override NoteKind CreateCore(string value) => new NoteKind(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(RoleJsonConverter))]
	public readonly struct Role : System.IEquatable<Role>
	{
		private readonly string m_value;

		public Role(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(Role other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is Role && Equals((Role) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(Role left, Role right) => left.Equals(right);
		public static bool operator !=(Role left, Role right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<Role> GetValues() => s_values;

		public static readonly Role None = new Role("none");
		public static readonly Role Viewer = new Role("viewer");
		public static readonly Role Editor = new Role("editor");
		public static readonly Role Owner = new Role("owner");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<Role> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<Role>(new[] { None, Viewer, Editor, Owner });

		public sealed class RoleJsonConverter : ServiceEnumJsonConverter<Role>
		{
			protected override Role CreateCore(string value) => new Role(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NotesMarkupSourceJsonConverter))]
	public readonly struct NotesMarkupSource : System.IEquatable<NotesMarkupSource>
	{
		private readonly string m_value;

		public NotesMarkupSource(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NotesMarkupSource other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NotesMarkupSource && Equals((NotesMarkupSource) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NotesMarkupSource left, NotesMarkupSource right) => left.Equals(right);
		public static bool operator !=(NotesMarkupSource left, NotesMarkupSource right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NotesMarkupSource> GetValues() => s_values;

		public static readonly NotesMarkupSource TextRange = new NotesMarkupSource("textRange");
		public static readonly NotesMarkupSource Reference = new NotesMarkupSource("reference");
		public static readonly NotesMarkupSource Headword = new NotesMarkupSource("headword");
		public static readonly NotesMarkupSource Corresponding = new NotesMarkupSource("corresponding");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NotesMarkupSource> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NotesMarkupSource>(new[] { TextRange, Reference, Headword, Corresponding });

		public sealed class NotesMarkupSourceJsonConverter : ServiceEnumJsonConverter<NotesMarkupSource>
		{
			protected override NotesMarkupSource CreateCore(string value) => new NotesMarkupSource(value);
		}
	}

	[System.CodeDom.Compiler.GeneratedCode("fsdgencsharp", "")]
	[Newtonsoft.Json.JsonConverter(typeof(NotesMarkupOverflowJsonConverter))]
	public readonly struct NotesMarkupOverflow : System.IEquatable<NotesMarkupOverflow>
	{
		private readonly string m_value;

		public NotesMarkupOverflow(string value) => m_value = value;
		public override string ToString() => m_value ?? "";
		public bool Equals(NotesMarkupOverflow other) => string.Equals(ToString(), other.ToString(), System.StringComparison.OrdinalIgnoreCase);
		public override bool Equals(object obj) => obj is NotesMarkupOverflow && Equals((NotesMarkupOverflow) obj);
		public override int GetHashCode() => System.StringComparer.OrdinalIgnoreCase.GetHashCode(ToString());
		public static bool operator ==(NotesMarkupOverflow left, NotesMarkupOverflow right) => left.Equals(right);
		public static bool operator !=(NotesMarkupOverflow left, NotesMarkupOverflow right) => !left.Equals(right);
		public bool IsDefined() => s_values.Contains(this);
		public static IReadOnlyList<NotesMarkupOverflow> GetValues() => s_values;

		public static readonly NotesMarkupOverflow Start = new NotesMarkupOverflow("start");
		public static readonly NotesMarkupOverflow End = new NotesMarkupOverflow("end");
		public static readonly NotesMarkupOverflow Both = new NotesMarkupOverflow("both");

		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<NotesMarkupOverflow> s_values = new System.Collections.ObjectModel.ReadOnlyCollection<NotesMarkupOverflow>(new[] { Start, End, Both });

		public sealed class NotesMarkupOverflowJsonConverter : ServiceEnumJsonConverter<NotesMarkupOverflow>
		{
			protected override NotesMarkupOverflow CreateCore(string value) => new NotesMarkupOverflow(value);
		}
	}

}
