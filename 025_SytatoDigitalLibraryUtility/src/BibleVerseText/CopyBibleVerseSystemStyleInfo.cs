/*
 * Immutable holder that pairs a Guid identifier with a title and a format specification string.
 * All three are set once in the constructor and exposed through read-only properties, and no
 * argument is checked, so null strings are kept as given.
 */
using System;

namespace Sytato.DigitalLibrary.Utility.BibleVerseText
{
    /// <summary>
    /// Contains information about a system style.
    /// </summary>
    sealed internal class CopyBibleVerseSystemStyleInfo
    {
        public CopyBibleVerseSystemStyleInfo(Guid id, string title, string formatSpec)
        {
            m_id = id;
            m_title = title;
            m_formatSpec = formatSpec;
        }

        public Guid Id
        {
            get { return m_id; }
        }

        public string Title
        {
            get { return m_title; }
        }

        public string FormatSpec
        {
            get { return m_formatSpec; }
        }

        readonly private Guid m_id;
        readonly private string m_title;
        readonly private string m_formatSpec;
    }
}
