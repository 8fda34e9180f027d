using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;

namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// Helpers of the notes API: date-times, ids, note kinds, defaults and single-note calls.
	/// </summary>
	public static class NotesApiUtility
	{
		/// <summary>The highlight of a note whose style sets none.</summary>
		public static readonly NoteHighlight DefaultNoteHighlight = NoteHighlight.None;

		/// <summary>The color of a note whose style sets none.</summary>
		public static readonly NoteColor DefaultNoteColor = NoteColor.Yellow;

		/// <summary>The indicator of a note whose style sets none.</summary>
		public static readonly NoteIndicator DefaultNoteIndicator = NoteIndicator.None;

		/// <summary>The kind of a note that sets none.</summary>
		public static readonly NoteKind DefaultNoteKind = NoteKind.Highlight;

		/// <summary>The kind used for a stored kind that this version doesn't know.</summary>
		public static readonly NoteKind NoteKindFallback = NoteKind.Highlight;

		/// <summary>The indicator used for a stored indicator that this version doesn't know.</summary>
		public static readonly NoteIndicator NoteIndicatorFallback = NoteIndicator.None;

		/// <summary>The markup style used for a stored style that this version doesn't know.</summary>
		public const string MarkupStyleFallback = "highlight";

		/// <summary>The gap between the ranks of neighbouring notes in a notebook.</summary>
		public const long DefaultNoteRankGap = 1000000;

		/// <summary>
		/// Renders a UTC date-time as the API does (ISO 8601, seconds, 'Z').
		/// </summary>
		public static string RenderDateTime(DateTime dateTime) =>
			dateTime.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture);

		/// <summary>
		/// Parses a date-time rendered by <see cref="RenderDateTime"/>.
		/// </summary>
		public static DateTime ParseDateTime(string text) =>
			DateTime.ParseExact(text, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

		/// <summary>
		/// True if the text is a date-time as the API renders it.
		/// </summary>
		public static bool IsValidDateTime(string text) =>
			text != null && DateTime.TryParseExact(text, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out _);

		/// <summary>
		/// True if the text is an account id (a positive decimal integer).
		/// </summary>
		public static bool IsValidAccountId(string text) => text != null && s_accountIdRegex.IsMatch(text);

		/// <summary>
		/// True if the text is an import id (1 to 100 characters, no control characters).
		/// </summary>
		public static bool IsValidImportId(string text) => !string.IsNullOrEmpty(text) && text.Length <= 100 && !text.Any(char.IsControl);

		/// <summary>
		/// Maps the API note kind to the stored note kind.
		/// </summary>
		public static NoteKindId MapNoteKind(this NoteKind noteKind) =>
			s_noteKinds.FirstOrDefault(x => x.Kind == noteKind).Id;

		/// <summary>
		/// Maps the stored note kind to the API note kind.
		/// </summary>
		public static NoteKind MapNoteKind(this NoteKindId noteKindId) =>
			s_noteKinds.Where(x => x.Id == noteKindId).Select(x => x.Kind).DefaultIfEmpty(NoteKindFallback).First();

		/// <summary>
		/// Gets one note.
		/// </summary>
		public static async Task<ServiceResult<NoteDto>> GetNoteAsync(INotesApi api, string noteId, IReadOnlyList<NoteField> noteFields = null, CancellationToken cancellationToken = default)
		{
			var result = await api.GetNotesAsync(new GetNotesRequestDto { Ids = new[] { noteId }, NoteFields = noteFields }, cancellationToken).ConfigureAwait(false);
			return result.IsFailure ? result.AsFailure() : SingleResult(result.Value.Results);
		}

		/// <summary>
		/// Creates one note.
		/// </summary>
		public static async Task<ServiceResult<NoteDto>> CreateNoteAsync(INotesApi api, NoteOperationDto operation, IReadOnlyList<NoteField> noteFields = null, CancellationToken cancellationToken = default)
		{
			var result = await api.CreateNotesAsync(new CreateNotesRequestDto { Operations = new[] { operation }, NoteFields = noteFields }, cancellationToken).ConfigureAwait(false);
			return result.IsFailure ? result.AsFailure() : SingleResult(result.Value.Results);
		}

		/// <summary>
		/// Edits one note.
		/// </summary>
		public static async Task<ServiceResult<NoteDto>> EditNoteAsync(INotesApi api, string noteId, NoteOperationDto operation, IReadOnlyList<NoteField> noteFields = null, CancellationToken cancellationToken = default)
		{
			var result = await api.EditNotesAsync(new EditNotesRequestDto { Ids = new[] { noteId }, Operation = operation, NoteFields = noteFields }, cancellationToken).ConfigureAwait(false);
			return result.IsFailure ? result.AsFailure() : SingleResult(result.Value.Results);
		}

		private static ServiceResult<T> SingleResult<T>(IReadOnlyList<ServiceResult<T>> results) =>
			results?.Count == 1 ? results[0] : ServiceResult.Failure(new ServiceErrorDto("InvalidResponse", "Expected one result."));

		private static readonly Regex s_accountIdRegex = new Regex(@"^[1-9][0-9]{0,18}$", RegexOptions.CultureInvariant);

		private static readonly (NoteKind Kind, NoteKindId Id)[] s_noteKinds =
		{
			(NoteKind.Highlight, NoteKindId.Highlight),
			(NoteKind.TextRange, NoteKindId.TextRange),
			(NoteKind.Reference, NoteKindId.Reference),
			(NoteKind.Headword, NoteKindId.Headword),
			(NoteKind.Unattached, NoteKindId.Unattached),
			(NoteKind.Response, NoteKindId.Response),
		};
	}
}
