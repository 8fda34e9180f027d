namespace Sytato.RichText.Conversions
{
    /// <summary>
    /// Conversion options for the top level type of the RTF.
    /// </summary>
    public enum RichTextTopLevel
    {
        /// <summary>
        /// Determine the top level argument based on the content
        /// </summary>
        Auto,

        /// <summary>
        /// Top level is a block
        /// </summary>
        Block,

        /// <summary>
        /// Top level is inline
        /// </summary>
        Inline,

        /// <summary>
        /// Top level is a whole document
        /// </summary>
        Document,

        /// <summary>
        /// Top level is a fragment of a document
        /// </summary>
        Fragment,

        /// <summary>
        /// Top level is rich text as it comes
        /// </summary>
        RichText,

        /// <summary>
        /// Top level is a rich text section
        /// </summary>
        RichTextSection,

        /// <summary>
        /// Top level is a rich text block
        /// </summary>
        RichTextBlock,

        /// <summary>
        /// Top level is a paragraph
        /// </summary>
        Paragraph
    }
}
