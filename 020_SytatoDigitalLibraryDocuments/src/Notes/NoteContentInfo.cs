using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	/// <summary>
	/// Represents the content of a Note within a Publication.
	/// </summary>
	public sealed class NoteContentInfo
	{
		readonly ReadOnlyCollection<RichTextElement> m_collContent;
		readonly string m_strDocumentId;

		/// <summary>
		/// Create a new instance of a <see cref="NoteContentInfo"/> object.
		/// </summary>
		/// <param name="strDocumentId">The identifier for the Note to which this content belongs.</param>
		/// <param name="strRichTextContent">The note content.</param>
		public NoteContentInfo(string strDocumentId, string strRichTextContent)
		{
			m_strDocumentId = strDocumentId;
			// The XML is parsed once at construction, so malformed content fails here rather than
			// when Content is read.
			m_collContent = DigitalLibrary.RichText.DigitalLibraryRichText.Serializer.ReadRichTextFromXml(strRichTextContent);
		}

		/// <summary>
		/// The document identifier of the Note document.
		/// </summary>
		public string DocumentId { get { return m_strDocumentId; } }
		/// <summary>
		/// The content of the Note.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> Content { get { return m_collContent; } }
	}
}
