/*
 * Plain record of one notes document's identity, dates, sync state and deletion flag.
 */
namespace Sytato.DigitalLibrary.Documents.Notes
{
	internal sealed class NotesSyncUpgradeDocumentInfo
	{
		public string DocumentId;
		public string Title;
		public string CreatedDate;
		public string ImportId;
		public string SyncDate;
		public int SyncState;
		public bool IsDeleted;
	}
}
