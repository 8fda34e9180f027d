using System;

namespace Sytato.RichText.Conversions
{
    /// <summary>
    /// Indicates what destination(s) should contain the footnote reference for RTF instead of the placeholder.  Note that
    /// these values may specify the destination's behavior in various places under various contexts.  For more information
    /// see Specification of the Rich Text Format (RTF) Version 1.9.1, March 2001, Microsoft Corporation.  For information
    /// specific to version 8 and later, see http://www.microsoft.com/downloads/details.aspx?familyid=132493de-4b75-46f7-8722-c83e5362e260&displaylang=en
    /// Note that these values are order-specific, so please only add new values at the end unless
    /// the corresponding ObjC library has also been updated.
    /// </summary>
    [Flags]
    public enum RichTextToRtfFootnoteDestinations
    {
        /// <summary>
        /// No readable destination contains the reference.
        /// </summary>
        None = 0,

        /// <summary>
        /// The body includes the reference.
        /// </summary>
        Body = 1 << 0,

        /// <summary>
        /// The footnote includes the reference.
        /// </summary>
        Footnote = 1 << 1,

        /// <summary>
        /// A deprecated picture includes the reference.
        /// </summary>
        DeprecatedPicture = 1 << 2
    }
}
