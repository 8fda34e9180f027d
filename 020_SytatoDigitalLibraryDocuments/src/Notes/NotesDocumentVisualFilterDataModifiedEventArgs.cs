using System;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// Provides data for <see cref="NotesDocumentVisualFilter.DataModified"/> event.
	/// </summary>
	public sealed class NotesDocumentVisualFilterDataModifiedEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the document id.
		/// </summary>
		/// <value>Document id.</value>
		public string DocumentId
		{
			// Identifies the document whose filtered visual data changed.
			get { return m_documentId; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NotesDocumentVisualFilterDataModifiedEventArgs"/> class.
		/// </summary>
		/// <param name="documentId">The document id.</param>
		public NotesDocumentVisualFilterDataModifiedEventArgs(string documentId)
		{
			m_documentId = documentId;
		}

		readonly string m_documentId;
	}
}
