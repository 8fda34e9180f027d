/*
 * Defines the contracts the common notes API runs on: a repository for notes, notebooks, markup,
 * tags, resource versions and anchors; a unit of work for reading and writing notes and sync
 * items; and a digital library service for rich text, references, text ranges and word numbers. A
 * caller opens a unit of work with StartUnitOfWorkAsync, makes its calls, and calls FinishAsync
 * before disposing it. Two extension methods cover callers that give no note filter. The tuple and
 * list types line up so that one call's results can feed another, from resource ids to versions to
 * SetCurrentResourceVersionsAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// The store of notes and notebooks that <see cref="CommonNotesApi"/> works on.
	/// </summary>
	public interface INotesCommonRepository
	{
		int UserId { get; }

		/// <summary>
		/// The caller owns the returned unit of work and must dispose it, normally with a using
		/// block; only a FinishAsync call made before that dispose keeps its changes.
		/// </summary>
		Task<INotesCommonUnitOfWork> StartUnitOfWorkAsync(CancellationToken cancellationToken);

		Task<FindNotesResponse> FindNotesAsync(FindNotesRequest request, CancellationToken cancellationToken);

		Task<GetNotebookResponse> GetNotebookAsync(string externalId, ICollection<NotebookField> fields, bool includeHidden, CancellationToken cancellationToken);

		Task<FindNotebooksResponse> FindNotebooksAsync(FindNotebooksRequest request, CancellationToken cancellationToken);

		Task<SyncItemDto> CreateNotebookSyncItemAsync(NotebookHeadingDto heading, CancellationToken cancellationToken);

		Task<GetSyncItemResponse> GetNotebookSyncItemAsync(long notebookId, SyncItemKind kind, CancellationToken cancellationToken);

		Task<bool> TryUpdateNotebookSyncItemAsync(SyncItemDto item, CancellationToken cancellationToken);

		/// <summary>
		/// The locale argument supplies AttemptUniqueTitle, which builds candidates such as "Plans
		/// (3)" for attempt 3 and returns the title unchanged for attempt 1 or below, and a
		/// StringComparer for its culture.
		/// </summary>
		Task<string> GetUniqueNotebookTitleAsync(long? notebookId, string notebookTitle, NotesApiLocale locale, CancellationToken cancellationToken);

		Task SetNotebookRevisionAsync(string externalId, string revision, CancellationToken cancellationToken);

		Task SetNotebookConnectionAsync(string externalId, RoleId roleId, CancellationToken cancellationToken);

		/// <summary>
		/// filterNoteIds is the last argument before the token; callers with no filter can use the
		/// shorter extension overload, which passes null.
		/// </summary>
		Task<GetNotesMarkupResponse> GetNotesMarkupForRangesAsync(string resourceId, string resourceVersion, int limit, int? next, ICollection<(int StartOffset, int EndOffset)> ranges, ICollection<NotesMarkupSource> sources, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, IReadOnlyList<string> filterNoteIds, CancellationToken cancellationToken);

		Task<GetNotesMarkupResponse> GetSubsequentNotesMarkupAsync(string resourceId, string resourceVersion, int limit, int? next, int startOffset, bool backward, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, IReadOnlyList<string> filterNoteIds, CancellationToken cancellationToken);

		/// <summary>
		/// Its argument order differs from the two markup calls above: backward and startOffset
		/// come before limit and next, and anchorSettings comes after the cancellation token, so
		/// positional calls must follow this order.
		/// </summary>
		Task<GetNotesMarkupResponse> GetNotesMarkupAsync(string resourceId, string resourceVersion, ICollection<NoteField> noteFields, IReadOnlyList<string> filterNoteIds, bool backward, int startOffset, int limit, int? next, CancellationToken cancellationToken, NoteAnchorSettings anchorSettings);

		Task<IReadOnlyList<NotesWithNoteStyle>> GetNotesWithNoteStylesAsync(IReadOnlyList<NoteStyleDto> styles, CancellationToken cancellationToken);

		/// <summary>
		/// Expects text that is already folded, as NotesApiLocale.FoldText produces by upper-casing
		/// and then lower-casing in the locale's culture.
		/// </summary>
		Task<IReadOnlyList<string>> AutocompletePlainTagsAsync(string foldedText, int limit, CancellationToken cancellationToken);

		Task<IReadOnlyList<string>> GetResourceIdsAsync(CancellationToken cancellationToken);

		/// <summary>
		/// The tuple shape matches the result of
		/// INotesDigitalLibraryService.GetResourceVersionsAsync, so that list can be passed
		/// straight in; the result is an int count.
		/// </summary>
		Task<int> SetCurrentResourceVersionsAsync(IReadOnlyList<(string ResourceId, string Version)> resourceTuples, CancellationToken cancellationToken);

		Task<IReadOnlyDictionary<string, long>> GetNoteRecordIdsAsync(IReadOnlyList<string> noteIds, CancellationToken cancellationToken);

		/// <summary>
		/// Takes long record ids, which GetNoteRecordIdsAsync yields as the values of its map from
		/// external note ids.
		/// </summary>
		Task<int> DetectAnchorsNeedingUpdateAsync(IReadOnlyList<long> noteIds, CancellationToken cancellationToken);

		Task<int> UpdateAnchorsAsync(UpdateAnchorsRepositorySettings settings, CancellationToken cancellationToken);
	}

	/// <summary>
	/// The calls of <see cref="INotesCommonRepository"/> that filter no notes.
	/// </summary>
	public static class NotesCommonRepositoryExtensions
	{
		/// <summary>
		/// C# uses an extension method only when no instance member fits the arguments, so a call
		/// without filterNoteIds binds here and passes every argument through in place, with null
		/// as the filter. The offset-based overload below calls GetNotesMarkupAsync, not
		/// GetSubsequentNotesMarkupAsync: it reorders the arguments into that method's order and
		/// passes null as the filter.
		/// </summary>
		public static Task<GetNotesMarkupResponse> GetNotesMarkupForRangesAsync(this INotesCommonRepository repository, string resourceId, string resourceVersion, int limit, int? next, ICollection<(int StartOffset, int EndOffset)> ranges, ICollection<NotesMarkupSource> sources, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, CancellationToken cancellationToken) =>
			repository.GetNotesMarkupForRangesAsync(resourceId, resourceVersion, limit, next, ranges, sources, noteFields, anchorSettings, null, cancellationToken);

		/// <summary>
		/// The markup after (or before) an offset: the repository's own paged text-range markup.
		/// </summary>
		public static Task<GetNotesMarkupResponse> GetSubsequentNotesMarkupAsync(this INotesCommonRepository repository, string resourceId, string resourceVersion, int limit, int? next, int startOffset, bool backward, ICollection<NoteField> noteFields, NoteAnchorSettings anchorSettings, CancellationToken cancellationToken) =>
			repository.GetNotesMarkupAsync(resourceId, resourceVersion, noteFields, null, backward, startOffset, limit, next, cancellationToken, anchorSettings);
	}

	/// <summary>
	/// A transaction on the notes of a <see cref="INotesCommonRepository"/>; disposing it without finishing rolls it back.
	/// </summary>
	public interface INotesCommonUnitOfWork : IDisposable
	{
		Task<IReadOnlyList<GetNoteResponse>> GetNotesAsync(IReadOnlyList<string> externalIds, ICollection<NoteField> fields, NoteAnchorSettings anchorSettings, bool includeHidden, CancellationToken cancellationToken);

		Task<SyncItemDto> CreateNoteSyncItemAsync(NoteHeadingDto heading, CancellationToken cancellationToken);

		Task<GetSyncItemResponse> GetNoteSyncItemAsync(long noteId, SyncItemKind kind, CancellationToken cancellationToken);

		/// <summary>
		/// Returns a bool instead of a new item, so the caller has to check the result.
		/// </summary>
		Task<bool> TryUpdateNoteSyncItemAsync(SyncItemDto item, CancellationToken cancellationToken);

		Task SetNoteRevisionAsync(string externalId, string revision, CancellationToken cancellationToken);

		/// <summary>
		/// Takes the notebook id as a string, unlike the long ids of the sync-item calls, and
		/// returns (docId, rank) pairs.
		/// </summary>
		Task<List<(long docId, long rank)>> GetNotebookNoteRanksAsync(string notebookId, CancellationToken cancellationToken);

		/// <summary>
		/// Must be the last call before Dispose for the unit of work's changes to be kept.
		/// </summary>
		Task FinishAsync(CancellationToken cancellationToken);
	}

	/// <summary>
	/// What the notes rules need from the digital library of the host (no implementation in the tree: the host hands it in).
	/// </summary>
	public interface INotesDigitalLibraryService
	{
		Task<ServiceResult> ValidateRichTextXmlAsync(string richTextXml, CancellationToken cancellationToken);

		Task<string> ConvertRichTextXmlToPlainTextAsync(string richTextXml, CancellationToken cancellationToken);

		Task<IReadOnlyList<(string ResourceId, string Version)>> GetResourceVersionsAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken);

		Task<DataTypePreferences> GetDataTypePreferencesAsync(CancellationToken cancellationToken);

		Task<IReadOnlyList<ReferenceMilestone>> GetReferenceMilestonesAsync(string reference, CancellationToken cancellationToken);

		/// <summary>
		/// bibleDataTypes has the type of DataTypePreferences.BibleDataTypes, and the byte[] key
		/// has the same type as the sort keys in ReferenceMilestone.
		/// </summary>
		Task<byte[]> GetReferenceSortKeyAsync(string reference, IReadOnlyList<string> bibleDataTypes, CancellationToken cancellationToken);

		/// <summary>
		/// The outer ServiceResult covers the whole batch and each inner one covers a single
		/// request; TextRangeRequest.InputId lets a caller tag its requests.
		/// </summary>
		Task<ServiceResult<IReadOnlyList<ServiceResult<TextRangeResponse>>>> GetTextRangeBatchAsync(IReadOnlyList<TextRangeRequest> requests, CancellationToken cancellationToken);

		Task<IReadOnlyDictionary<string, IReadOnlyList<string>>> GetWordNumberCorporaAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken);

		/// <summary>
		/// For the blob form in this program, WordNumberSet.Save writes four bytes per number, and
		/// WordNumberSet.TryLoad returns null for a null array or a length not divisible by four;
		/// for example, 8 bytes give two numbers.
		/// </summary>
		WordNumberSet TryLoadWordNumberSet(byte[] data);

		Task<IReadOnlyList<WordNumberSet>> GetWordNumbersForTextRangesAsync(IReadOnlyList<(string ResourceId, string Version, int Offset, int Length)> textRanges, CancellationToken cancellationToken);

		/// <summary>
		/// Returns one list of (int, int) pairs for each entry, a nesting that matches the list of
		/// sets passed in.
		/// </summary>
		Task<IReadOnlyList<IReadOnlyList<(int, int)>>> GetTextRangesForWordNumbersAsync(string resourceId, string resourceVersion, IReadOnlyList<WordNumberSet> wordNumberSets, CancellationToken cancellationToken);
	}
}
