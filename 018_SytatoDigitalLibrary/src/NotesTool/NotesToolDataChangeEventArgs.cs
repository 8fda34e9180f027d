using System;
using System.Collections.Generic;
using Torbevex.NotesApi.v1;

namespace Sytato.DigitalLibrary.NotesTool
{
	/// <summary>
	/// Describes one change to notes or notebooks; the sets list which fields changed.
	/// </summary>
	public sealed class NotesToolDataChangeEventArgs : EventArgs
	{
		public HashSet<NoteField> NoteFields { get; } = [];

		public HashSet<NotebookField> NotebookFields { get; } = [];

		/// <summary>
		/// Gets a value indicating whether this change orginated locally.
		/// </summary>
		public bool IsLocal { get; set; }
	}
}
