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
        Inline
    }
}
