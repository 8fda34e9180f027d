/*
 * Holds one built-in style as an immutable id, display title and format specification, all set
 * once in the constructor and exposed through read-only properties.
 */
using System;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.RichText
{
    /// <summary>
    /// Hard-coded system style in the database.
    /// </summary>
    internal sealed class CopyBibleVerseSystemStyleInfo
    {
        /// <summary>
        /// Stores the arguments as given, with no null checks, so a null title or spec passes
        /// through unchanged.
        /// </summary>
        public CopyBibleVerseSystemStyleInfo(Guid id, string title, string formatSpec)
        {
            m_id = id;
            m_title = title;
            m_formatSpec = formatSpec;
        }

        readonly Guid m_id;
        readonly string m_title;
        readonly string m_formatSpec;

        public Guid Id { get { return m_id; } }
        public string Title { get { return m_title; } }
        public string FormatSpec { get { return m_formatSpec; } }
    }
}
