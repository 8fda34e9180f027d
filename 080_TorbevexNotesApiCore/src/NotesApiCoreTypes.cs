using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Which program runs the notes rules: limits and tombstone handling differ.
	/// </summary>
	public enum NotesApiKind
	{
		Client,
		Desktop,
		Library,
		Server,
	}

	/// <summary>
	/// The role of the user in a notebook or note document, as stored.
	/// </summary>
	public enum RoleId
	{
		None = 0,
		Owner = 1,
		Editor = 2,
		Viewer = 3,
	}

	/// <summary>
	/// A date facet term: notes created or modified in the span.
	/// </summary>
	public enum DateFacet
	{
		Today,
		Last7Days,
		Last14Days,
		Last30Days,
	}

	/// <summary>
	/// An author facet term: notes by the user or by others.
	/// </summary>
	public enum AuthorFacet
	{
		User,
		NotUser,
	}

	/// <summary>
	/// The kind of an anchor of a note.
	/// </summary>
	public enum NoteAnchorKind
	{
		TextRange,
		Reference,
		Headword,
		Guide,
		Workflow,
		Wikipedia,
		Unanchored,
	}

	/// <summary>
	/// How much anchor data notes markup carries.
	/// </summary>
	public enum NoteAnchorPolicy
	{
		Minimal,
	}

	/// <summary>
	/// The format of notes markup.
	/// </summary>
	public enum NoteDataFormat
	{
		Html,
	}

	/// <summary>
	/// The clock of the notes API.
	/// </summary>
	public class NotesApiClock
	{
		/// <summary>
		/// The system clock.
		/// </summary>
		public static NotesApiClock Default { get; } = new NotesApiClock();

		/// <summary>
		/// The current UTC date-time, to the second (as the API renders it).
		/// </summary>
		public virtual DateTime GetDateTimeUtc()
		{
			var now = DateTime.UtcNow;
			return new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
		}
	}

	/// <summary>
	/// Settings of <see cref="UpdateAnchorsAsync"/> on the notes API.
	/// </summary>
	public sealed class UpdateAnchorsSettings
	{
		/// <summary>
		/// The notes to update; null for all that need it.
		/// </summary>
		public IReadOnlyList<string> NoteIds { get; set; }

		/// <summary>
		/// The partition of the notes to update, if partitioned.
		/// </summary>
		public int? PartitionIndex { get; set; }

		/// <summary>
		/// The number of partitions, if partitioned.
		/// </summary>
		public int? PartitionCount { get; set; }
	}

	/// <summary>
	/// Settings of an anchor update in the repository.
	/// </summary>
	public sealed class UpdateAnchorsRepositorySettings
	{
		/// <summary>
		/// The note records to update; null for all that need it.
		/// </summary>
		public IReadOnlyList<long> NoteIds { get; set; }

		/// <summary>
		/// The partition of the notes to update (note id modulo the count), if partitioned.
		/// </summary>
		public int? PartitionIndex { get; set; }

		/// <summary>
		/// The number of partitions, if partitioned.
		/// </summary>
		public int? PartitionCount { get; set; }
	}

	/// <summary>
	/// Which anchor fields a response fills.
	/// </summary>
	public sealed class NoteAnchorSettings
	{
		/// <summary>
		/// No extra anchor fields.
		/// </summary>
		public static NoteAnchorSettings None { get; } = new NoteAnchorSettings(false, false);

		/// <summary>
		/// The settings a request asks for.
		/// </summary>
		public static NoteAnchorSettings Create(NoteAnchorSettingsDto dto) =>
			dto == null ? None : new NoteAnchorSettings(dto.TextRangeReferenceField ?? false, dto.TextRangeTargetFields ?? false);

		private NoteAnchorSettings(bool textRangeReferenceField, bool textRangeTargetFields)
		{
			TextRangeReferenceField = textRangeReferenceField;
			TextRangeTargetFields = textRangeTargetFields;
		}

		/// <summary>
		/// Fill the reference of text range anchors.
		/// </summary>
		public bool TextRangeReferenceField { get; }

		/// <summary>
		/// Fill the offset, length and version of text range anchors in the current resource version.
		/// </summary>
		public bool TextRangeTargetFields { get; }

		/// <summary>
		/// The anchor data of notes markup (null for the default).
		/// </summary>
		public NoteAnchorPolicy? Policy { get; set; }

		/// <summary>
		/// Whether markup is HTML-encoded (null for the default).
		/// </summary>
		public bool? HtmlEncodeFormat { get; set; }

		/// <summary>
		/// The format of note data in markup (null for the default).
		/// </summary>
		public NoteDataFormat? NoteDataFormat { get; set; }
	}

	/// <summary>
	/// A note create or edit, validated.
	/// </summary>
	public sealed class EditNoteRequest
	{
		public NoteDto Note { get; set; }
		public ICollection<NoteField> FieldsToSet { get; set; }
		public IReadOnlyList<NoteAnchorDto> AnchorsToAdd { get; set; }
		public IReadOnlyList<NoteAnchorDto> AnchorsToRemove { get; set; }
		public IReadOnlyList<NoteTagDto> TagsToAdd { get; set; }
		public IReadOnlyList<NoteTagDto> TagsToRemove { get; set; }
		public NoteStyleDto StyleToApply { get; set; }
		public NoteMoveOperationDto NoteMove { get; set; }
	}

	/// <summary>
	/// A notebook create or edit, validated.
	/// </summary>
	public sealed class EditNotebookRequest
	{
		public NotebookDto Notebook { get; set; }
		public ICollection<NotebookField> FieldsToSet { get; set; }
	}

	/// <summary>
	/// A note as found by id.
	/// </summary>
	public sealed class GetNoteResponse
	{
		public bool IsNoteMissing { get; set; }
		public long? NoteId { get; set; }
		public NoteDto Note { get; set; }
	}

	/// <summary>
	/// A notebook as found by id.
	/// </summary>
	public sealed class GetNotebookResponse
	{
		public bool IsNotebookMissing { get; set; }
		public long? NotebookId { get; set; }
		public NotebookDto Notebook { get; set; }
	}

	/// <summary>
	/// A sync item of a document, with the user's access to the document.
	/// </summary>
	public sealed class GetSyncItemResponse
	{
		public bool IsDocMissing { get; set; }
		public bool IsUnauthorized { get; set; }
		public RoleId DocRole { get; set; }
		public SyncItemDto Item { get; set; }
	}

	/// <summary>
	/// The notes that have one of the styles asked for.
	/// </summary>
	public sealed class NotesWithNoteStyle
	{
		public NoteStyleDto Style { get; set; }
		public IReadOnlyList<string> NoteIds { get; set; }
	}

	/// <summary>
	/// The notes markup of a resource range.
	/// </summary>
	public sealed class GetNotesMarkupResponse
	{
		public IReadOnlyList<(int offset, int length, string noteId, bool startsBefore, bool endsAfter)> Markups { get; set; }
		public IReadOnlyList<NoteDto> Notes { get; set; }
		public bool Partial { get; set; }
		public int? Next { get; set; }
		public bool IsCanceled { get; set; }
	}

	/// <summary>
	/// A find-notes request, validated.
	/// </summary>
	public sealed class FindNotesRequest
	{
		public NoteSort? Sort { get; set; }
		public IReadOnlyList<NotesFilter> Filters { get; set; }
		public IReadOnlyList<string> FilterNoteIds { get; set; }
		public string Query { get; set; }
		public int NoteLimit { get; set; }
		public int? PreviousNoteLimit { get; set; }
		public NoteKey StartNoteKey { get; set; }
		public string StartNoteId { get; set; }
		public ICollection<NoteField> Fields { get; set; }
		public NoteAnchorSettings AnchorSettings { get; set; }
		public bool IsTrashed { get; set; }
		public IReadOnlyList<NotesFacetRequest> FacetRequests { get; set; }
		public TimeSpan TimeZoneOffset { get; set; }
		public string FacetFindText { get; set; }
		public bool IncludeNoteTotal { get; set; }
		public NotesApiLocale Locale { get; set; }
		public string ResourceId { get; set; }
		public string ResourceVersion { get; set; }
	}

	/// <summary>
	/// The notes found.
	/// </summary>
	public sealed class FindNotesResponse
	{
		public IReadOnlyList<NoteDto> Notes { get; set; }
		public bool MoreNotes { get; set; }
		public IReadOnlyList<NoteDto> PreviousNotes { get; set; }
		public bool? MorePreviousNotes { get; set; }
		public NoteKey FirstNoteKey { get; set; }
		public NoteKey NextNoteKey { get; set; }
		public int? NoteTotal { get; set; }
		public bool IsStartMissing { get; set; }
		public bool IsInvalidStartNoteKey { get; set; }
		public IReadOnlyList<NotesFacetResponse> FacetResponses { get; set; }
	}

	/// <summary>
	/// A find-notebooks request, validated.
	/// </summary>
	public sealed class FindNotebooksRequest
	{
		public NotebookSort? Sort { get; set; }
		public bool IsTrashed { get; set; }
		public int Limit { get; set; }
		public NotebookKey NextKey { get; set; }
		public ICollection<NotebookField> Fields { get; set; }
		public NotesApiLocale Locale { get; set; }
	}

	/// <summary>
	/// The notebooks found.
	/// </summary>
	public sealed class FindNotebooksResponse
	{
		public IReadOnlyList<NotebookDto> Notebooks { get; set; }
		public bool Partial { get; set; }
		public NotebookKey NextKey { get; set; }
		public bool IsInvalidNext { get; set; }
	}

	/// <summary>
	/// A paging key of found notes: where a page starts (the start, the end, or the sort values and id of a note), as a
	/// token (unpadded base64 of its JSON).
	/// </summary>
	public sealed class NoteKey
	{
		public bool IsStart { get; set; }
		public bool IsEnd { get; set; }
		public long? NoteId { get; set; }
		public string CreatedDate { get; set; }
		public string ModifiedDate { get; set; }
		public string NotebookId { get; set; }
		public long? Rank { get; set; }
		public byte[] ReferenceSortKey { get; set; }
		public int? TextRangeOffset { get; set; }
		public int? AnchorIndex { get; set; }

		/// <summary>
		/// The filter value that the sort key was taken under (a key made under another filter does not apply).
		/// </summary>
		public string SortKeyFilter { get; set; }

		public static NoteKey TryParse(string text)
		{
			var json = text == null ? null : NotesCoreUtility.TryDecodeToken(text);
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				return Newtonsoft.Json.JsonConvert.DeserializeObject<NoteKey>(json);
			}
			catch (Newtonsoft.Json.JsonException)
			{
				return null;
			}
		}

		public override string ToString() => NotesCoreUtility.EncodeToken(Newtonsoft.Json.JsonConvert.SerializeObject(this, s_jsonSettings));

		private static readonly Newtonsoft.Json.JsonSerializerSettings s_jsonSettings = new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore };
	}

	/// <summary>
	/// A paging key of found notebooks: the sort values and id of the last notebook of a page, as a token.
	/// </summary>
	public sealed class NotebookKey
	{
		public long NotebookId { get; set; }
		public string CreatedDate { get; set; }
		public string ModifiedDate { get; set; }
		public string SortTitle { get; set; }

		public static NotebookKey TryParse(string text)
		{
			var json = text == null ? null : NotesCoreUtility.TryDecodeToken(text);
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				return Newtonsoft.Json.JsonConvert.DeserializeObject<NotebookKey>(json);
			}
			catch (Newtonsoft.Json.JsonException)
			{
				return null;
			}
		}

		public override string ToString() => NotesCoreUtility.EncodeToken(Newtonsoft.Json.JsonConvert.SerializeObject(this, new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore }));
	}

	/// <summary>
	/// One term of a facet: its value, how many notes have it, and its label.
	/// </summary>
	public sealed class NotesFacetTerm<T>
	{
		public NotesFacetTerm(T value, int count, string label = null)
		{
			Value = value;
			Count = count;
			Label = label;
		}

		public T Value { get; }
		public int Count { get; }
		public string Label { get; }

		public NotesFacetTerm<T> WithLabel(string label) => new NotesFacetTerm<T>(Value, Count, label);
	}

	public static class NotesFacetTerm
	{
		public static NotesFacetTerm<T> Create<T>(T value, int count) => new NotesFacetTerm<T>(value, count);
	}

	/// <summary>
	/// The terms of one facet and whether more were left out.
	/// </summary>
	public sealed class NotesFacetTermResponse<T>
	{
		public NotesFacetTermResponse(IReadOnlyList<NotesFacetTerm<T>> terms, bool more)
		{
			Terms = terms ?? new NotesFacetTerm<T>[0];
			More = more;
		}

		public IReadOnlyList<NotesFacetTerm<T>> Terms { get; }
		public bool More { get; }
	}

	public static class NotesFacetTermResponse
	{
		public static NotesFacetTermResponse<T> Create<T>(IEnumerable<NotesFacetTerm<T>> terms, bool more) =>
			new NotesFacetTermResponse<T>(terms?.ToList(), more);
	}

	/// <summary>
	/// The response of one facet request; exactly one field is set.
	/// </summary>
	public sealed class NotesFacetResponse
	{
		public NotesFacetTermResponse<NoteKindId> NoteKind { get; set; }
		public NotesFacetTermResponse<DateFacet> Created { get; set; }
		public NotesFacetTermResponse<DateFacet> Modified { get; set; }
		public NotesFacetTermResponse<NoteAnchorKind> AnchorKind { get; set; }
		public NotesFacetTermResponse<string> AnchorDataType { get; set; }
		public NotesFacetTermResponse<string> AnchorLanguage { get; set; }
		public NotesFacetTermResponse<string> AnchorResource { get; set; }
		public NotesFacetTermResponse<string> AnchorBibleBook { get; set; }
		public NotesFacetTermResponse<string> AnchorGuideSection { get; set; }
		public NotesFacetTermResponse<string> Tag { get; set; }
		public NotesFacetTermResponse<string> Notebook { get; set; }
		public NotesFacetTermResponse<AuthorFacet> Author { get; set; }
	}

	/// <summary>
	/// A facet request: the term limit of the one facet asked for.
	/// </summary>
	public sealed class NotesFacetRequest
	{
		public int? NoteKindTermLimit { get; set; }
		public int? CreatedTermLimit { get; set; }
		public int? ModifiedTermLimit { get; set; }
		public int? AnchorKindTermLimit { get; set; }
		public int? AnchorDataTypeTermLimit { get; set; }
		public int? AnchorLanguageTermLimit { get; set; }
		public int? AnchorResourceTermLimit { get; set; }
		public int? AnchorBibleBookTermLimit { get; set; }
		public int? AnchorGuideSectionTermLimit { get; set; }
		public int? TagTermLimit { get; set; }
		public int? NotebookTermLimit { get; set; }
		public int? AuthorTermLimit { get; set; }

		/// <summary>
		/// Validates a facet request: a known field and a limit from 0 to 1000 (default 10).
		/// </summary>
		public static ServiceResult<NotesFacetRequest> TryCreate(NoteFacetRequestDto dto)
		{
			if (dto?.Field == null)
				return ServiceResult.Failure(ServiceErrors.CreateRequestFieldRequired("facets.field"));
			int limit = dto.Limit ?? 10;
			if (limit < 0 || limit > 1000)
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest("Invalid 'facets.limit'."));
			var request = new NotesFacetRequest();
			var field = dto.Field.Value;
			if (field == NoteFacetField.NoteKind) request.NoteKindTermLimit = limit;
			else if (field == NoteFacetField.Created) request.CreatedTermLimit = limit;
			else if (field == NoteFacetField.Modified) request.ModifiedTermLimit = limit;
			else if (field == NoteFacetField.AnchorKind) request.AnchorKindTermLimit = limit;
			else if (field == NoteFacetField.AnchorDataType) request.AnchorDataTypeTermLimit = limit;
			else if (field == NoteFacetField.AnchorLanguage) request.AnchorLanguageTermLimit = limit;
			else if (field == NoteFacetField.AnchorResource) request.AnchorResourceTermLimit = limit;
			else if (field == NoteFacetField.AnchorBibleBook) request.AnchorBibleBookTermLimit = limit;
			else if (field == NoteFacetField.AnchorGuideSection) request.AnchorGuideSectionTermLimit = limit;
			else if (field == NoteFacetField.Tag) request.TagTermLimit = limit;
			else if (field == NoteFacetField.Notebook) request.NotebookTermLimit = limit;
			else if (field == NoteFacetField.Author) request.AuthorTermLimit = limit;
			else
				return ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Unsupported facet field '{field}'."));
			return ServiceResult.Success(request);
		}
	}

	/// <summary>
	/// A find filter: a facet field and one of its term values, written "field:value" (the values a facet response gives).
	/// </summary>
	public sealed class NotesFilter
	{
		public NoteKindId? NoteKind { get; set; }
		public DateFacet? CreatedDateFacet { get; set; }
		public DateFacet? ModifiedDateFacet { get; set; }
		public NoteAnchorKind? AnchorKind { get; set; }
		public string AnchorDataType { get; set; }
		public string AnchorLanguage { get; set; }
		public string AnchorResource { get; set; }
		public string AnchorBibleBook { get; set; }
		public IReadOnlyList<string> AnchorGuideSections { get; set; }
		public IReadOnlyList<string> AnchorInputIds { get; set; }
		public string AnchorWorkflowTemplate { get; set; }
		public string AnchorWorkflowKey { get; set; }
		public string Tag { get; set; }
		public string NotebookId { get; set; }
		public AuthorFacet? AuthorFacet { get; set; }

		/// <summary>
		/// The narrower of two date facets (null is no filter).
		/// </summary>
		public static DateFacet? MergeDateFacets(DateFacet? first, DateFacet? second) =>
			first == null ? second : second == null ? first : (DateFacet) Math.Min((int) first.Value, (int) second.Value);

		/// <summary>
		/// Parses a filter.
		/// </summary>
		public static ServiceResult<NotesFilter> TryCreate(string text)
		{
			int colon = text?.IndexOf(':') ?? -1;
			if (colon <= 0 || colon == text.Length - 1)
				return Invalid(text);
			var field = new NoteFacetField(text.Substring(0, colon));
			string value = text.Substring(colon + 1);
			var filter = new NotesFilter();
			if (field == NoteFacetField.NoteKind)
			{
				var kind = new NoteKind(value);
				if (!kind.IsDefined())
					return Invalid(text);
				filter.NoteKind = kind.MapNoteKind();
			}
			else if (field == NoteFacetField.Created || field == NoteFacetField.Modified)
			{
				if (!Enum.TryParse(value, true, out DateFacet dateFacet) || !Enum.IsDefined(typeof(DateFacet), dateFacet))
					return Invalid(text);
				if (field == NoteFacetField.Created)
					filter.CreatedDateFacet = dateFacet;
				else
					filter.ModifiedDateFacet = dateFacet;
			}
			else if (field == NoteFacetField.AnchorKind)
			{
				if (!Enum.TryParse(value, true, out NoteAnchorKind anchorKind) || !Enum.IsDefined(typeof(NoteAnchorKind), anchorKind))
					return Invalid(text);
				filter.AnchorKind = anchorKind;
			}
			else if (field == NoteFacetField.Author)
			{
				if (!Enum.TryParse(value, true, out AuthorFacet authorFacet) || !Enum.IsDefined(typeof(AuthorFacet), authorFacet))
					return Invalid(text);
				filter.AuthorFacet = authorFacet;
			}
			else if (field == NoteFacetField.AnchorDataType) filter.AnchorDataType = value;
			else if (field == NoteFacetField.AnchorLanguage) filter.AnchorLanguage = value;
			else if (field == NoteFacetField.AnchorResource) filter.AnchorResource = value;
			else if (field == NoteFacetField.AnchorBibleBook) filter.AnchorBibleBook = value;
			else if (field == NoteFacetField.AnchorGuideSection) filter.AnchorGuideSections = new[] { value };
			else if (field == NoteFacetField.Tag) filter.Tag = value;
			else if (field == NoteFacetField.Notebook) filter.NotebookId = value;
			else
				return Invalid(text);
			return ServiceResult.Success(filter);
		}

		private static ServiceResult<NotesFilter> Invalid(string text) =>
			ServiceResult.Failure(ServiceErrors.CreateInvalidRequest($"Invalid filter '{text}'."));
	}

	/// <summary>
	/// Keeps the ranks of an ordered list strictly increasing with the fewest changes.
	/// </summary>
	public static class RankingUtility
	{
		/// <summary>
		/// The largest rank handed out, leaving room to add a gap without overflow.
		/// </summary>
		public const long MaximumRank = long.MaxValue / 2;

		/// <summary>
		/// True if the rank can be kept (positive and not past <see cref="MaximumRank"/>).
		/// </summary>
		public static bool IsValidRank(long rank) => rank > 0 && rank <= MaximumRank;

		/// <summary>
		/// The ranks the items should have, in their order: a valid rank above the one before it is kept; other items
		/// are spread evenly up to the next rank that leaves room for them, or placed a gap apart at the end.
		/// </summary>
		public static IReadOnlyList<long> FixRanks<T>(IList<T> items, Func<T, long> getRank, long rankGap)
		{
			var ranks = items.Select(getRank).ToList();
			var fixedRanks = new long[ranks.Count];
			long previous = 0;
			for (int index = 0; index < ranks.Count;)
			{
				if (IsValidRank(ranks[index]) && ranks[index] > previous)
				{
					previous = fixedRanks[index] = ranks[index];
					index++;
					continue;
				}

				int next = index + 1;
				while (next < ranks.Count && !(IsValidRank(ranks[next]) && ranks[next] - previous > next - index))
					next++;
				long step = next < ranks.Count ? (ranks[next] - previous) / (next - index + 1) : rankGap;
				for (; index < next; index++)
					previous = fixedRanks[index] = previous + step;
			}
			return fixedRanks;
		}
	}
}
