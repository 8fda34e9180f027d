using System;

namespace Sytato.DigitalLibrary.Documents
{
	/// <summary>
	/// Event which is raised when <see cref="Document.Title"/> is changed.
	/// </summary>
	public sealed class DocumentTitleChangedEventArgs : EventArgs
	{
		private readonly string m_documentId;
		private readonly string m_newTitle;

		/// <summary>
		/// Either value is stored as given and is not checked for null.
		/// </summary>
		public DocumentTitleChangedEventArgs(string documentId, string newTitle)
		{
			m_documentId = documentId;
			m_newTitle = newTitle;
		}

		public string DocumentId { get { return m_documentId; } }

		public string NewTitle { get { return m_newTitle; } }
	}
}
