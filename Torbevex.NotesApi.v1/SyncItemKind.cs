namespace Torbevex.NotesApi.v1
{
	/// <summary>
	/// The kind of a sync item: a document kind (its heading) or one part of a document. The numbers of the first nine
	/// are the ones the client database stores in SyncItems.Kind and reads back as this type.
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
		Heading = 9,
		NotebookHeading = 10,
		Content = 11,
		Style = 12,
		Anchors = 13,
		Tags = 14,
		Placement = 15,
		Labels = 16,
		Clipping = 17,
		Block = 18,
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
