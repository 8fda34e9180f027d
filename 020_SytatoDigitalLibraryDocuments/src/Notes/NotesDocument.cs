using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Lorvinix.Sync.Client.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// Represents a notes document.
	/// </summary>
	public sealed class NotesDocument : Document
	{
		#region Public Fields

		/// <summary>
		/// The <see cref="DocumentKind"/> associated with <see cref="NotesDocument"/>s.
		/// </summary>
		public static readonly DocumentKind DocumentKind =
			new StandardDocumentKind("Notes", documentManager => new NotesManager(documentManager))
				{
					ObsoleteSyncItemTypes = new[] { "Notes" }
				};

		/// <summary>
		/// Name of the <see cref="Notes"/> property.
		/// </summary>
		public static readonly string NotesProperty =
            ExpressionUtility.GetPropertyName<NotesDocument, ReadOnlyCollection<Note>>(doc => doc.Notes);

		#endregion

		#region Public Properties

		/// <summary>
		/// The notes in the document. DO NOT USE THIS PROPERTY TO MANIPULATE THE NOTES COLLECTION IN ANY WAY.
		/// INSTEAD, USE THE SPECIFIC DOCUMENT METHODS (<see cref="InsertNote"/>, <see cref="DeleteNote"/>,
		/// <see cref="UndeleteNote"/>, <see cref="MoveNoteToIndex(int, int)"/>).
		/// </summary>
		public ReadOnlyCollection<Note> Notes
		{
			get { return m_collNotes; }
		}

		#endregion

		#region Public Methods

		public int GetNoteInsertPosition(Note note)
		{
			// The stored position can point past the end of the notes currently held, so it is
			// capped at Count. That keeps the result valid for InsertNote.
			var insertPosition = NotesManager.GetNoteInsertPosition(m_recordId, note);

			// Clamp it to the current collection.

			if (insertPosition > m_collNotes.Count)
				insertPosition = m_collNotes.Count;

			return insertPosition;
		}

		/// <summary>
		/// Inserts a note before the note at the given index.
		/// </summary>
		/// <param name="index">The index to insert the note at.</param>
		/// <param name="note">The note to insert.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is not a valid index to insert at.</exception>
		/// <exception cref="ArgumentException">The note is not a new note.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="note"/> is null.</exception>
		public void InsertNote(int index, Note note)
		{
			// index is valid
			if (index < 0 || index > m_collNotes.Count)
				throw new ArgumentOutOfRangeException("index");

			// note is not null
			if (note == null)
				throw new ArgumentNullException("note");

			// note is new
			if (!note.IsNew)
				throw new ArgumentException("Cannot add an existing note to a note document.");

			// Each change builds a new list and swaps the reference, so a caller still enumerating
			// the old Notes collection never sees it change underneath them.
			var notes = m_collNotes.ToList();
			notes.Insert(index, note);
			this.m_collNotes = notes.AsReadOnly();
			note.Document = this;

			SetModified();
			RaisePropertyChanged(NotesProperty);
		}

		/// <summary>
		/// Deletes an existing note from the document.
		/// </summary>
		/// <param name="note">The note to delete.</param>
		/// <exception cref="ArgumentNullException"><paramref name="note"/> is null.</exception>
		public void DeleteNote(Note note)
		{
			// note is not null
			if (note == null)
				throw new ArgumentNullException("note");

			var notes = m_collNotes.ToList();

			if (notes.Remove(note))
			{
				note.Document = null;
				// The note is kept until the next save so SaveCore can delete it from storage and
				// UndeleteNote can still bring it back.
				m_listPendingDeletes.Add(note);
				this.m_collNotes = notes.AsReadOnly();

				SetModified();
				RaisePropertyChanged(NotesProperty);
			}
		}

		/// <summary>
		/// Undeletes a previously deleted note. This only works if the document has not been saved since the note
		/// was deleted.
		/// </summary>
		/// <param name="nIndex">The index to insert the note at.</param>
		/// <param name="note">The note to undelete.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="nIndex"/> is not a valid index to insert at.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="note"/> is null.</exception>
		public void UndeleteNote(int nIndex, Note note)
		{
			// note is not null
			if (note == null)
				throw new ArgumentNullException("note");

			// index is valid
			if (nIndex < 0 || nIndex > m_collNotes.Count)
				throw new ArgumentOutOfRangeException("nIndex");

			var notes = m_collNotes.ToList();
			// Taking the note out of the pending deletes stops the next save from deleting it.
			// Marking it edited makes the save write it through UpdateOrResurrectNote.
			m_listPendingDeletes.Remove(note);
			note.IsEdited = true;
			
			// resurrection could change what we filter
			if (note.NoteKindAffectsFilter)
				note.NeedsFilterRefresh = true;

			notes.Insert(nIndex, note);
			this.m_collNotes = notes.AsReadOnly();
			note.Document = this;

			SetModified();
			RaisePropertyChanged(NotesProperty);
		}

		/// <summary>
		/// Moves a note from one index to another.
		/// </summary>
		/// <param name="nNoteToMove">The index of the note to move.</param>
		/// <param name="nTargetIndex">The index to move the note to.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="nNoteToMove"/> is not a valid index.</exception>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="nTargetIndex"/> is not a valid index.</exception>
		public void MoveNoteToIndex(int nNoteToMove, int nTargetIndex)
		{
			// nNoteToMove is in range
			if (nNoteToMove < 0 || nNoteToMove >= m_collNotes.Count)
				throw new ArgumentOutOfRangeException("nNoteToMove");

			// nTargetIndex is valid
			if (nTargetIndex < 0 || nTargetIndex >= m_collNotes.Count)
				throw new ArgumentOutOfRangeException("nTargetIndex");

			// trivial case
			if (nNoteToMove == nTargetIndex)
				return;

			var noteToMove = m_collNotes[nNoteToMove];

			var notes = m_collNotes.ToList();
			notes.RemoveAt(nNoteToMove);
			// nTargetIndex is a position in the list after the removal, which is why it must be
			// below Count. For example, moving index 0 to 2 in [A,B,C] gives [B,C,A].
			notes.Insert(nTargetIndex, noteToMove);
			this.m_collNotes = notes.AsReadOnly();

			SetModified();
			RaisePropertyChanged(NotesProperty);
		}

		/// <summary>
		/// Rebuilds the order from a permutation: the note at new position i is the one previously
		/// at index seqIndexes[i]. Every read comes from the untouched m_collNotes, so earlier
		/// writes never feed later ones. For example, [A,B,C] with {2,0,1} becomes [C,A,B]. If
		/// fewer indexes than notes are given, the tail keeps its current order.
		/// </summary>
		public void ReorderNotes(IEnumerable<int> seqIndexes)
		{
			var notes = m_collNotes.ToList();
			int i = 0;
			foreach (var index in seqIndexes)
				notes[i++] = m_collNotes[index];
			this.m_collNotes = notes.AsReadOnly();

			SetModified();
			RaisePropertyChanged(NotesProperty);
		}

		/// <summary>
		/// Inverse of ReorderNotes for the same sequence: the note now at position i goes back to
		/// index seqIndexes[i]. For example, [C,A,B] with {2,0,1} returns to [A,B,C].
		/// </summary>
		public void UndoReorderNotes(IEnumerable<int> seqIndexes)
		{
			var notes = m_collNotes.ToList();
			int i = 0;
			foreach (var index in seqIndexes)
				notes[index] = m_collNotes[i++];
			this.m_collNotes = notes.AsReadOnly();

			SetModified();
			RaisePropertyChanged(NotesProperty);
		}

		/// <summary>
		/// Gets the rich content of the note at <paramref name="nIndex"/>.
		/// </summary>
		/// <param name="nIndex">The index of the note.</param>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="nIndex"/> is not a valid index.</exception>
		public ReadOnlyCollection<RichTextElement> GetNoteContent(int nIndex)
		{
			// index is valid
			if (nIndex < 0 || nIndex >= m_collNotes.Count)
				throw new ArgumentOutOfRangeException("nIndex");

			return m_collNotes[nIndex].Content;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Initializes a new instance of the <see cref="NotesDocument"/> class.
		/// </summary>
		/// <param name="info">The <see cref="DocumentInfo"/> representing this document.</param>
		public NotesDocument(DocumentInfo info)
			: base(info)
		{
			m_collNotes = ListUtility.CreateReadOnlyCollection<Note>();
			m_listPendingDeletes = new List<Note>();
		}

		protected override void LoadCore(IWorkState state)
		{
			// The old notes are detached and the pending deletes dropped before the reload,
			// because the loaded collection replaces them.
			foreach (var note in m_collNotes)
				note.Document = null;
			m_listPendingDeletes.Clear();

			SyncRevisionToken token;
			token = NotesManager.LoadNotesDocument(Info.DocumentId, Title, state, out m_recordId, out m_collNotes);

			if (state.Canceled)
				return;

			// The revision token is only replaced when the load was not canceled.
			this.m_token = token;

			foreach (var note in m_collNotes)
				note.Document = this;

			// Notes loaded with unsaved edits leave the document modified, so they still get
			// saved.
			if (m_collNotes.Any(n => n.IsEdited))
				SetModifiedWhileLoading();

			RaisePropertyChanged(NotesProperty);
		}

		protected override void SaveCore()
		{
			bool needsSearchIndexRebuild = false;

			using (var saver = NotesManager.StartSaveDocument(m_token, m_recordId, Title))
			{
				// Notes that were never stored have nothing to delete on the server.
				foreach (var note in m_listPendingDeletes.Where(n => !n.IsNew))
				{
					saver.DeleteNote(note);

					if (note.NoteKindAffectsFilter)
						needsSearchIndexRebuild = true;
				}
				m_listPendingDeletes.Clear();

				// Ranks are fixed after the deletes and over the current order, so they follow the
				// positions set by inserts, moves and reorders. Only notes whose rank differs from
				// the fixed one need an update.
				var fixedRanks = RankingUtility.FixRanks(m_collNotes, n => n.Rank, NotesManager.DefaultRankGap);

				for (int i = 0; i < m_collNotes.Count; ++i)
				{
					var note = m_collNotes[i];
					var rank = fixedRanks[i];

					if (note.NeedsFilterRefresh)
						needsSearchIndexRebuild = true;
					// The flag is cleared even if the note is not written, because the rebuild
					// decision is taken once for the whole save.
					note.NeedsFilterRefresh = false;

					if (note.IsNew)
					{
						note.NoteId = saver.AddNote(note, rank);

						// setting the rank to the new rank maintains ordering locally rather than having to refetch from the database.
						note.Rank = rank;
					}
					else if (note.IsEdited || note.ShouldUpdateDataValue || note.Rank != rank)
					{
						saver.UpdateOrResurrectNote(note, rank);
						// setting the rank to the new rank maintains ordering locally rather than having to refetch from the database.
						note.Rank = rank;
						note.IsEdited = false;
					}
				}
				saver.Commit();
			}

			// The event is raised only after the saver has committed and been disposed, so
			// listeners see stored data.
			if (needsSearchIndexRebuild)
				NotesManager.RaiseNotesDocumentVisualFilterDataModified(Info.DocumentId);
		}

		protected override void IndexCore(Indexer indexer, IWorkState state)
		{
			// order and pass are shared by the title and all notes, so word positions run on from
			// the title through every note.
			int order = 0, pass = 1;
			var language = Culture.Current.LanguageName;
			
			using (var documentIndexer = indexer.BeginDocument(Info.DocumentId))
			{
				// index title
				DocumentIndexerUtility.IndexWords(documentIndexer, Title, language, "title", ref order, ref pass);

				// Stops indexing partway through when the work state is canceled.
				foreach (var note in Notes.UntilCanceled(state))
				{
					note.Index(documentIndexer, ref order, ref pass);
				}
			}
		}

		#endregion

		#region Private Methods

		private NotesManager NotesManager
		{
			get { return (NotesManager)Info.DocumentManager.GetDocumentKindManager(DocumentKind); }
		}

		#endregion

		#region Internal Methods

		internal void Note_PropertyChanged()
		{
			SetModified();
		}

		#endregion

		#region Private Fields

		private readonly List<Note> m_listPendingDeletes;
		private SyncRevisionToken m_token;
		private long m_recordId;
		private ReadOnlyCollection<Note> m_collNotes;
		
		#endregion
	}
}
