/*
 * Extension helpers that build a revision id from a note revision and detect V3-only data.
 */
using System.Linq;
using Sytato.Utility;
using Lorvinix.Sync;

namespace Lorvinix.Documents.Contracts.NotesDocs.V3
{
	public static class NotesItemRevisionDataUtility
	{
		public static NotesItemRevisionId GetRevisionId(this NotesItemRevisionData data)
		{
			return new NotesItemRevisionId
			{
				Id = data.Id,
				Revision = data.Revision,
				HasV3Data = data.HasV3Data()
			};
		}

		/// <summary>
		/// True when labels or tags are present, even if empty, when there are two or more
		/// attachments, or when any attachment is of the Wikipedia kind. A single text-range
		/// attachment alone gives false.
		/// </summary>
		public static bool HasV3Data(this NotesItemRevisionData data)
		{
			return data.Labels != null ||
				data.Tags != null ||
				data.AttachmentPoints.EmptyIfNull().CountIsAtLeast(2) ||
				data.AttachmentPoints.EmptyIfNull().Any(attachmentPoint => attachmentPoint.Kind == NotesItemKind.Wikipedia);
		}
	}
}
