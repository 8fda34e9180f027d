using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sytato.Utility;
using Torbevex.NotesApi.ClientCore.Data;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository
	{
		/// <summary>
		/// The notes anchored in ranges of a resource version (FindNotesAsync's resource filter): the text range anchors
		/// that overlap a range, of notes of the kind (any if null) that are not deleted, trashed or in a hidden
		/// notebook, up to the limit. Reference and headword anchors match through milestones, which the notes
		/// database does not hold, so only text range anchors are found.
		/// </summary>
		private async Task<GetNotesMarkupResponse> GetNotesMarkupForRangesAsync(string resourceId, string resourceVersion, int noteLimit, NoteKindId? noteKindId,
			IReadOnlyCollection<(int StartIndex, int Length)> ranges, IReadOnlyList<NotesMarkupSource> sources, IReadOnlyCollection<NoteField> noteFields,
			NoteAnchorSettings anchorSettings, IReadOnlyList<string> filterNoteIds, CancellationToken cancellationToken)
		{
			using (var connector = OpenConnector())
			{
				var mapper = CreateNotesDataMapper(connector);
				var markups = new List<(int Offset, int Length, NoteRecord Note)>();
				if (sources.Contains(NotesMarkupSource.TextRange) && NotesDataUtility.TryGetResourceVersionId(mapper, resourceId, resourceVersion) is long resourceVersionId)
				{
					var columns = new HashSet<string> { nameof(NoteRecord.NoteId), nameof(NoteRecord.ExternalId) };
					NotesDataUtility.AddNoteRecordColumnsForFields(columns, noteFields);
					var filterNotesSql = CreateAndFilterNoteIdsSql(filterNoteIds, connector);
					foreach (var (startIndex, length) in ranges)
					{
						cancellationToken.ThrowIfCancellationRequested();
						markups.AddRange(connector.Enumerate<(int Offset, int PastEnd, NoteRecord Note)>($@"
							select tr.Offset, tr.PastEnd, {columns.Select(x => "n." + x).Join(", ")}
							from NoteAnchorTextRanges tr
							inner join Notes n on tr.NoteId = n.NoteId
							where tr.ResourceVersionId = @ResourceVersionId and tr.Offset < @PastEnd and tr.PastEnd > @Offset and
								n.IsDeleted = 0 and n.IsTrashed = 0 and (@Kind is null or n.Kind = @Kind) and
								n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0){filterNotesSql}
							order by tr.Offset;",
							("ResourceVersionId", resourceVersionId), ("Offset", startIndex), ("PastEnd", (long) startIndex + length),
							("Kind", noteKindId.HasValue ? NoteKindIdMapper.Map(noteKindId.Value) : default(int?)))
							.Select(x => (x.Offset, x.PastEnd - x.Offset, x.Note)));
					}
				}

				var records = markups.Select(x => x.Note).GroupBy(x => x.NoteId).Select(x => x.First()).Take(noteLimit).ToList();
				var notes = new List<NoteDto>();
				foreach (var record in records)
					notes.Add(await NotesDataUtility.GetNoteFromRecordAsync(record, m_userId, noteFields?.ToList(), mapper, cancellationToken).ConfigureAwait(false));
				var noteIds = records.Select(x => x.NoteId).ToSet();
				return new GetNotesMarkupResponse
				{
					Markups = markups.Where(x => noteIds.Contains(x.Note.NoteId)).Select(x => (x.Offset, x.Length, x.Note.ExternalId, false, false)).ToList(),
					Notes = notes,
					Partial = markups.Select(x => x.Note.NoteId).Distinct().Count() > records.Count,
				};
			}
		}
	}
}
