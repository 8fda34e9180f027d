/*
 * Reads the note markup for one resource version as anchored text ranges, one page at a time, and
 * turns them into a markup response. It also resolves notebook titles for facet labels. The markup
 * method opens a connector and resolves the resource version id. Next it queries the anchored
 * ranges joined with their live notes. It then loads each distinct note once, when fields are
 * requested, and applies text range lookups if the anchor settings call for them. Paging asks for
 * one row beyond the limit, so it can tell whether more rows follow without running a separate
 * count query.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.Data;
using Torbevex.NotesApi.ClientCore;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Sytato.Globalization;
using Sytato.Utility;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository : INotesClientRepository
	{
		async Task<GetNotesMarkupResponse> INotesCommonRepository.GetNotesMarkupAsync(string resourceId, string resourceVersion,
			ICollection<NoteField> noteFields, IReadOnlyList<string> filterNoteIds, bool backward, int startOffset, int limit, int? next,
			CancellationToken cancellationToken, NoteAnchorSettings anchorSettings)
		{
			using (var connector = OpenConnector())
			{
				// The second tuple element arrives as the range's end offset, but is rewritten
				// below into a length before any entry is built.
				var ranges = new List<(int Offset, int PastEnd, NoteRecord Note)>();
				var mapper = CreateNotesDataMapper(connector);
				var resourceVersionId = NotesDataUtility.TryGetResourceVersionId(mapper, resourceId, resourceVersion);
				// When the resource version cannot be resolved, ranges stays empty, so the
				// response has no markups, an empty or null note list, no Next, and Partial false.
				if (resourceVersionId is { } validResourceVersionId)
				{
					// NoteId and ExternalId are always selected whatever fields were requested,
					// because the loop below keys notes by NoteId and emits ExternalId in each
					// entry.
					var noteColumns = new HashSet<string> { "NoteId", "ExternalId" };
					NotesDataUtility.AddNoteRecordColumnsForFields(noteColumns, noteFields);
					var noteColumnsSql = noteColumns.Select(x => $"n.{x}").Join(", ");
					var andFilterNoteIdsSql = CreateAndFilterNoteIdsSql(filterNoteIds, connector);

					// Backward paging takes ranges that end before the start offset, newest first;
					// forward paging takes ranges starting at or after it. Notes whose notebook
					// external id is empty count as having no notebook and are kept. Only notes in
					// a notebook that is neither deleted nor trashed are also kept. The query asks
					// for Limit + 1 rows, skipping the number of rows given by next.
					var rangesResult = connector.Enumerate<(int Offset, int PastEnd, NoteRecord Note)>($@"
					select tr.Offset, tr.PastEnd, {noteColumnsSql}
					from NoteAnchorTextRanges tr
					inner join Notes n on tr.NoteId = n.NoteId
					where tr.ResourceVersionId = @ResourceVersionId and
						{(backward ? "tr.PastEnd < @StartOffset" : "tr.Offset >= @StartOffset")} and
						n.IsDeleted = 0 and
						n.IsTrashed = 0 and
						n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0){andFilterNoteIdsSql}
					order by tr.Offset {(backward ? "desc" : "asc")}
					limit @Limit offset @Offset;",
						("ResourceVersionId", validResourceVersionId),
						("StartOffset", startOffset),
						("Limit", limit+1),
						("Offset", next ?? 0));
					// Converts each end offset into a length, for example Offset 10 and PastEnd 25
					// become Offset 10 and length 15.
					ranges.AddRange(rangesResult.Select(markup => (markup.Offset, PastEnd: markup.PastEnd - markup.Offset, markup.Note)));
				}

				cancellationToken.ThrowIfCancellationRequested();
				// A null noteFields means the caller wants markup only, so no notes are loaded and
				// Notes stays null.
				var notesById = noteFields == null ? null : new Dictionary<long, NoteDto>();
				var entries = new List<(int Offset, int PastEnd, string NoteExternalId, bool IsIndirect, bool IsStale)>();
				// Take(limit) drops the extra probe row so it is never returned.
				foreach (var markup in ranges.Take(limit))
				{
					// Several ranges can belong to the same note, and each note is converted only
					// once.
					if (notesById != null && !notesById.ContainsKey(markup.Note.NoteId))
						notesById[markup.Note.NoteId] = await NotesDataUtility.GetNoteFromRecordAsync(markup.Note, m_userId, noteFields, mapper, cancellationToken).ConfigureAwait(false);

					entries.Add((markup.Offset, markup.PastEnd, NoteExternalId: markup.Note.ExternalId, IsIndirect: false, IsStale: false));
				}
				if (notesById != null && NotesCoreUtility.ShouldGetTextRangeLookupsForNotes(noteFields, anchorSettings))
				{
					var textRangeLookupsByNoteId = new Dictionary<long, List<(int Offset, NoteAnchorTextRangeLookupDto TextRange)>>();
					GetTextRangeLookupsForNotes(connector, notesById.Keys.ToSet(), textRangeLookupsByNoteId, anchorSettings);
					foreach (var note in notesById)
						NotesCoreUtility.ApplyTextRangeLookupsForNotes(textRangeLookupsByNoteId, note.Key, note.Value);
				}
				// The probe row signals another page. For example, with next null and limit 50, a
				// query that returns 51 rows gives Partial true and Next 50.
				var partial = ranges.Count > limit;
				return new GetNotesMarkupResponse { Markups = entries, Notes = notesById?.Values.ToList(), Next = partial ? (next ?? 0) + limit : (int?) null, Partial = partial };
			}
		}

		/// <summary>
		/// Builds ", part1, part2" from the parts, or an empty string when there are none, so the
		/// result can be appended straight into a select list.
		/// </summary>
		private static string GetFoundNoteInfoSql(List<(string, string)> foundNoteInfoSqls, Func<IEnumerable<(string, string)>, IEnumerable<string>> getParts) =>
			foundNoteInfoSqls.Count != 0 ? ", " + getParts(foundNoteInfoSqls).Join(", ") : "";

		private static NotesFacetTerm<string> GetGuideSection(INotesDataMapper mapper, (int Section, long Count) x) => NotesFacetTerm.Create(mapper.GetGuideSection(x.Section), (int)x.Count);

		private async Task<Dictionary<string, string>> GetNotebookTitlesAsync(DbConnector connector, FindNotesRequest request,
			HashSet<string> notebookIds, CancellationToken ct)
		{
			var result = new Dictionary<string, string>();
			// The empty id stands for notes outside any notebook and gets a localized label
			// instead of a database title.
			if (notebookIds.Contains(""))
				result[""] = request.Locale.GetNoNotebookFacetLabel();

			if (notebookIds.Any(x => x.Length != 0))
			{
				var timer = Stopwatch.StartNew();
				// Only non-empty ids are escaped and placed in the in-list, so the query never
				// runs with an empty list.
				foreach (var x in connector.EnumerateNoCache<NotebookRecord>($@"
							select ExternalId, Title
							from Notebooks
							where ExternalId in ({notebookIds.Where(x => x.Length != 0).Select(EscapeSqlString).Join(", ")});"))
					result[x.ExternalId] = x.Title;
				Log.Info("Got {0} notebook titles. ({1}ms)", notebookIds.Count, timer.ElapsedMilliseconds);
			}

			return result;
		}
	}
}
