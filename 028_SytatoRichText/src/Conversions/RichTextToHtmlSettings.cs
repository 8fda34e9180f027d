using System;

using Sytato.Utility;

namespace Sytato.RichText.Conversions
{
    /// <summary>
    /// Settings for RichText to HTML conversion.
    /// </summary>
    public sealed class RichTextToHtmlSettings
    {
        /// <summary>
        /// Backing field kept explicit because the setter has a side effect on the Word options.
        /// </summary>
        private bool m_bMicrosoftOffice;

        /// <summary>
        /// True iff computing HTML to be read by Microsoft Word--imagemaps (clickable pictures) are removed,
        /// and other html outputs that may reduce fidelity (such as internal hyperlinks relative hrefs)
        /// </summary>
        public bool MicrosoftOffice
        {
            get
            {
                return m_bMicrosoftOffice;
            }
            set
            {
                // The field is stored before the Word options are set, so the getter already
                // reports the new value while they are being switched on.
                m_bMicrosoftOffice = value;

                // Setting true switches on all three Word options; setting false leaves them as
                // they were, so clearing this does not reset them.
                if (m_bMicrosoftOffice)
                {
                    // Each Word option can still be changed afterwards; only this setter forces
                    // them on, and only when it receives true.
                    WordFormattedFootnotes = true;
                    WordNamedStyles = true;
                    WordTabStops = true;
                }
            }
        }

        /// <summary>
        /// If true, will validate richtext. If richtext is invalid, an exception will be thrown.
        /// </summary>
        public bool ValidateRichText
        {
            set;
            get;
        }

        /// <summary>
        /// Optional. Only used when MicrosoftOffice set to true. If true, exports formatted footnotes (rostrums, etc.).
        /// </summary>
        public bool WordFormattedFootnotes
        {
            get;
            set;
        }

        /// <summary>
        /// Optional. Only used when MicrosoftOffice set to true. If true, exports fancy styles
        /// with special styles names so that Word doesn't get confused.
        /// </summary>
        public bool WordNamedStyles
        {
            get;
            set;
        }

        /// <summary>
        /// Optional. Only used when MicrosoftOffice set to true. If true, exports tab stops
        /// with the characters that Word requires instead of the native tab format.
        /// </summary>
        public bool WordTabStops
        {
            get;
            set;
        }

        /// <summary>
        /// If true, omits HTML new line tags, tab widths generated from tab settings,
        /// as well as the trailing HTML break when a lower sequence number per follows
        /// a higher one.  This makes it possible to compare the output HTML of two
        /// RichText values for editor line equivalence.
        /// </summary>
        public bool OmitTabsAndNewLines
        {
            get;
            set;
        }

        /// <summary>
        /// Whether or not to omit the leading and trailing html:break tags that delimit a list.  This is useful
        /// when comparing the HTML output of two RichText values to determine if they are editors line equivalent.
        /// </summary>
        public bool OmitLineBreaksAroundLists
        {
            get;
            set;
        }

        /// <summary>
        /// Optional.  Converts a RichTextData instance into a resolvable Uri for the export, such as a picture URI, etc.
        /// </summary>
        public Func<RichTextData, Uri> DataToUriConverter
        {
            // Null when no converter is given; the property has no default.
            set;
            get;
        }

        /// <summary>
        /// An optional store of files references from the RichText object that is external to the main file store.
        /// </summary>
        public ExternalFileStore ExternalFileStore
        {
            // Null unless assigned, since no store is created here.
            get;
            set;
        }

        /// <summary>
        /// The default settings, which just exports to standard text.
        /// </summary>
        public static readonly RichTextToHtmlSettings Default = new RichTextToHtmlSettings();
    }
}
