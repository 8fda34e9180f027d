/*
 * Reads the text range anchors of one resource version that overlap a half-open range, each with
 * the note columns asked for. Notes that are deleted or trashed are left out, and so are notes
 * whose notebook is deleted or trashed. Results are ordered by offset, ascending or descending, so
 * a caller can read forward or backward.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Torbevex.NotesApi.ClientCore.Data;

namespace Torbevex.NotesApi.ClientData
{
	public sealed partial class SqliteNotesClientRepository
	{
		private sealed partial class SqliteNotesDataMapper
		{
			/// <summary>
			/// The text range anchors overlapping a range, read as the repository's other markup queries read them
			/// (NotesDataUtility.GetNotesMarkupForRangesAsync pages them).
			/// </summary>
			public IReadOnlyList<(int Offset, int PastEnd, NoteRecord Note)> GetTextRangeAnchors(long resourceVersionId, int offset, int pastEnd, bool backward,
				IReadOnlyCollection<string> noteColumns, IReadOnlyList<string> filterNoteIds)
			{
				// Overlap is strict at both ends: an anchor at 5–10 matches the range 8–20 because
				// 5 < 20 and 10 > 8, but an anchor ending at 8 does not. Note columns are spliced
				// into the SQL text, while the version id and bounds go in as parameters.
				return m_connector.Enumerate<(int Offset, int PastEnd, NoteRecord Note)>($@"
					select tr.Offset, tr.PastEnd, {noteColumns.Select(x => "n." + x).Join(", ")}
					from NoteAnchorTextRanges tr
					inner join Notes n on tr.NoteId = n.NoteId
					where tr.ResourceVersionId = @ResourceVersionId and tr.Offset < @PastEnd and tr.PastEnd > @Offset and
						n.IsDeleted = 0 and n.IsTrashed = 0 and
						n.NotebookExternalId in (select '' union all select ExternalId from Notebooks where IsDeleted = 0 and IsTrashed = 0){CreateAndFilterNoteIdsSql(filterNoteIds, m_connector)}
					order by tr.Offset {(backward ? "desc" : "asc")};",
					("ResourceVersionId", resourceVersionId), ("Offset", offset), ("PastEnd", (long) pastEnd)).ToList();
			}
		}
	}
}
