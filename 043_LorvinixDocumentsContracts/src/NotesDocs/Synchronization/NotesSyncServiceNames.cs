namespace Lorvinix.Documents.Contracts.NotesDocs.Synchronization
{
	/// <summary>
	/// The name under which notes documents are synced (the service name of their sync items).
	/// </summary>
	public static class NotesSyncServiceNames
	{
		public const string NotesDocuments = "Notes";
	}
}
