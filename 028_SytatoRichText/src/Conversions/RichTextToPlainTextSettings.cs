namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Settings for converting from rich text to plain text.
	/// </summary>
	public sealed class RichTextToPlainTextSettings
	{
		/// <summary>
		/// Gets a singleton instance containing the default conversion settings.
		/// </summary>
		public static readonly RichTextToPlainTextSettings Default = new RichTextToPlainTextSettings();

		/// <summary>
		/// Gets a value indicating whether the rich text to convert should be validated.
		/// </summary>
		/// <value>True if the rich text should be validated; false otherwise.</value>
		public bool ValidateRichText
		{
			get { return m_fValidateRichText; }
		}

		/// <summary>
		/// Gets a value indicating whether new-lines should be converted to spaces.
		/// </summary>
		/// <value>True if new-lines should be converted to spaces; false if they should be removed.</value>
		public bool NewLinesAsSpaces
		{
			get { return m_fNewLinesAsSpaces; }
			set { m_fNewLinesAsSpaces = value; }
		}

		/// <summary>
		/// Gets a value indicating whether footnote text should be included in the output.
		/// </summary>
		/// <value>True if footnote text should be included in the output; false if it should be excluded.</value>
		public bool EmitFootnotes
		{
			get { return m_fEmitFootnotes; }
		}

		/// <summary>
		/// Only NewLinesAsSpaces can be set; the other getters return false, including on Default.
		/// </summary>
		bool m_fValidateRichText;
		bool m_fNewLinesAsSpaces;
		bool m_fEmitFootnotes;
	}
}
