/*
 * Read-only summary of a stored note: its document id, sync id, indicator, color and markup
 * settings, plus at most one attachment. The attachment is a data type reference, a text range
 * with its saved string, or a headword with its language. It is set once through one of the
 * SetAttachment overloads, and VerifyNotAttached rejects any second call, whichever overload made
 * the first.
 */
using System;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.Notes
{
	#region NoteInfo

	public sealed class NoteInfo
	{
		#region Fields

		private readonly string m_strDocumentId;
		private readonly Guid m_noteId;
		private readonly NoteIndicatorKind m_indicatorKind;
		private readonly Color32 m_color;
		private readonly NoteMarkupKind m_markupKind;
		private readonly string m_strMarkupStylePath;

		private DataTypeReference m_dtr;
		private string m_savedTextRange;
		private ResourceTextRange m_textRange;
		private LanguageName? m_headwordLanguage;
		private string m_strHeadword;

		#endregion

		#region Public Properties

		public string DocumentId
		{
			get { return m_strDocumentId; }
		}

		/// <summary>
		/// Returns the sync id passed to the constructor, not the storage id of the Note.
		/// </summary>
		public Guid Id
		{
			get { return m_noteId; }
		}

		public NoteIndicatorKind IndicatorKind
		{
			get { return m_indicatorKind; }
		}

		public Color32 Color
		{
			get { return m_color; }
		}

		public NoteMarkupKind MarkupKind
		{
			get { return m_markupKind; }
		}

		public string MarkupStylePath
		{
			get { return m_strMarkupStylePath; }
		}

		public DataTypeReference DataTypeReference
		{
			get { return m_dtr; }
		}

		public string SavedTextRange
		{
			get { return m_savedTextRange; }
		}

		public ResourceTextRange TextRange
		{
			get { return m_textRange; }
		}

		public LanguageName? HeadwordLanguage
		{
			get { return m_headwordLanguage; }
		}

		public string Headword
		{
			get { return m_strHeadword; }
		}

		#endregion

		#region Internal Methods

		internal NoteInfo(string documentId, Guid syncId, NoteIndicatorKind noteIndicatorKind, int? color, NoteMarkupKind markupKind, string markupStylePath)
		{
			m_strDocumentId = documentId;
			m_noteId = syncId;
			m_indicatorKind = noteIndicatorKind;
			// A stored null color becomes Note.DefaultColor, matching Note.Color.
			m_color = color.HasValue ? Color32.FromArgb(color.Value) : Note.DefaultColor;
			m_markupKind = markupKind;
			m_strMarkupStylePath = markupStylePath;
		}

		internal void SetAttachment(DataTypeReference reference)
		{
			// The attached check runs before the argument checks, so an already attached instance
			// throws InvalidOperationException even when the argument is null.
			VerifyNotAttached();

			if (reference == null)
				throw new ArgumentNullException("reference");

			m_dtr = reference;
		}

		internal void SetAttachment(string savedTextRange, ResourceTextRange textRange)
		{
			VerifyNotAttached();

			if (savedTextRange == null)
				throw new ArgumentNullException("savedTextRange");
			if (textRange == null)
				throw new ArgumentNullException("textRange");

			m_savedTextRange = savedTextRange;
			m_textRange = textRange;
		}

		internal void SetAttachment(LanguageName language, string headword)
		{
			VerifyNotAttached();

			if (headword == null)
				throw new ArgumentNullException("headword");

			// The language parameter is not nullable, so after this call m_headwordLanguage holds
			// a value and any later SetAttachment call fails.
			m_headwordLanguage = language;
			m_strHeadword = headword;
		}

		#endregion

		#region Private Methods

		private void VerifyNotAttached()
		{
			// m_savedTextRange is not tested here, but it is only ever set together with a
			// non-null m_textRange.
			if (m_dtr != null || m_textRange != null || m_headwordLanguage != null || m_strHeadword != null)
			{
				throw new InvalidOperationException("Cannot set attachment for an already attached NoteInfo.");
			}
		}

		#endregion
	}

	#endregion
}
