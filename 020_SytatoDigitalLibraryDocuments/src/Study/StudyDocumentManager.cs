/*
 * Links StudyDocument to storage and synchronization: the constructor registers a
 * StudyDocumentSyncItemSource for each database, DocumentKind returns the study kind, and
 * CreateDocument makes a new StudyDocument for each DocumentInfo.
 */
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Synchronization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Documents.Study
{
	public sealed class StudyDocumentManager : SimpleDocumentContentManagerBase
	{
		public StudyDocumentManager(DocumentManager documentManager)
			: base(documentManager)
		{
			Initialize((database) => new StudyDocumentSyncItemSource(this, database));
		}

		public override DocumentKind DocumentKind
		{
			get { return StudyDocument.DocumentKind; }
		}

		public override Document CreateDocument(DocumentInfo info)
		{
			return new StudyDocument(info);
		}
	}
}
