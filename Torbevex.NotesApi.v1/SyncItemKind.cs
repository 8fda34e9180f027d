namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// The kind of a sync item: a document kind (its heading) or one part of a document. The numbers of the first nine
	/// and of the parts of a note are the ones the client database stores in SyncItems.Kind and reads back as this type.
	/// </summary>
	public enum SyncItemKind
	{
		Note = 0,
		AfterNote = 1,
		AfterNoteEvaluationContextModifier = 2,
		AfterNoteMemberReference = 3,
		AfterNoteEvaluationContextImage = 4,
		ReferenceTrail = 5,
		Notebook = 6,
		ReferenceTrailEntry = 7,
		SharedNote = 8,
		Content = 9,
		Style = 10,
		Anchors = 11,
		Tags = 12,
		Placement = 13,
		Labels = 14,
		Clipping = 15,
		Block = 16,

		// the heading of a note or notebook is its document item
		Doc = Note,
		Heading = Note,
		NoteHeading = Note,
		NotebookHeading = Notebook,
		NoteStyle = Style,
	}

	/// <summary>
	/// The kind of a note as the client database stores it (Notes.Kind).
	/// </summary>
	public enum NoteKindId
	{
		Highlight = 0,
		TextRange = 1,
		Reference = 2,
		Headword = 3,
		Unattached = 4,
		Response = 5,
	}
}
