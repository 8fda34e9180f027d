using System.Collections.Generic;
using Torbevex.FacilitySync;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.ClientCore
{
	/// <summary>
	/// Event arguments for a change of data in notes or notebooks.
	/// </summary>
	public sealed class NotesApiDataChangeEventArgs : FacilitySyncItemChangeEventArgs
	{
		/// <summary>
		/// Constructs a <see cref="NotesApiDataChangeEventArgs"/>.
		/// </summary>
		/// <param name="noteId">The changed note ID.</param>
		/// <param name="noteFields">The note fields that were changed.</param>
		/// <param name="isLocal">If true, the change was local (not due to sync).</param>
		/// <param name="isSync">If true, the change was due to sync.</param>
		public NotesApiDataChangeEventArgs(string noteId, HashSet<NoteField> noteFields, bool isLocal = false, bool isSync = false)
			: base(isLocal, isSync)
		{
			// Only the note pair is set, leaving NotebookId and NotebookFields null. A handler can
			// tell a note change from a notebook change by which ID is non-null.
			NoteId = noteId;
			NoteFields = noteFields;
		}

		/// <summary>
		/// Constructs a <see cref="NotesApiDataChangeEventArgs"/>.
		/// </summary>
		/// <param name="notebookId">The changed notebook ID.</param>
		/// <param name="notebookFields">The notebook fields that were changed.</param>
		/// <param name="isLocal">If true, the change was local (not due to sync).</param>
		/// <param name="isSync">If true, the change was due to sync.</param>
		public NotesApiDataChangeEventArgs(string notebookId, HashSet<NotebookField> notebookFields, bool isLocal = false, bool isSync = false)
			: base(isLocal, isSync)
		{
			// Only the notebook pair is set, leaving NoteId and NoteFields null.
			NotebookId = notebookId;
			NotebookFields = notebookFields;
		}

		/// <summary>
		/// The changed note ID.
		/// </summary>
		public string NoteId { get; }

		/// <summary>
		/// The note fields that were changed.
		/// </summary>
		public HashSet<NoteField> NoteFields { get; }

		/// <summary>
		/// The changed notebook ID.
		/// </summary>
		public string NotebookId { get; }

		/// <summary>
		/// The notebook fields that were changed.
		/// </summary>
		public HashSet<NotebookField> NotebookFields { get; }
	}
}
