using System;
using System.Collections.Generic;
using System.Text;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Contains functions for the final user-facing display of text.
    /// </summary>
    /// <remarks>
    /// All text eventually displayed to the users should be run through
    /// these methods, to apply final conversion of the data.
    /// </remarks>
    public static class TextDisplayUtility
    {
        /// <summary>
        /// Prepares a string for user-data consumption.
        /// </summary>
        public static string PrepareForDisplay(string input)
        {
            // Throws on null input; the rich text overload passes an empty string in place of a
            // null run text.
            string strPrepared = input;

            // Most text in our system is already normalized into NFC.
            // The ToString()-Parse()-ToString() of many of our DataTypes 
            // may end up producing unnormalized text, however.
            //
            // So normalize the text if it isn't already.
            if (!strPrepared.IsNormalized(NormalizationForm.FormC))
                strPrepared = input.Normalize(NormalizationForm.FormC);

            // Strip out control/non-printable characters now
            strPrepared = PrepareForDisplayStripBadChars(strPrepared);

            return strPrepared;
        }

        public static string PrepareForDisplayInsertDirectionalMarkers(string input)
        {
            // Break input into runs of text that are printable in exactly one
            // direction, i.e. run A is all left-to-right and run B is all right-to-left.
            // Insert Left-to-Right markers before LTR runs and RTL markers before RTL runs.

            StringBuilder result = new StringBuilder();

            bool rtl = false;
            // Advances by whole characters, so surrogate pairs are copied intact and never split
            // by a marker.
            for (int i = 0; i < input.Length; )
            {
                TextScript script = input.GetCharacterScriptCode(i);

                // We want to insert a marker for the first char, and whenever there's 
                // a change in direction unless it's white space. That lets us
                // treat the text as a sequence of directional runs rather than en/disembed.
                bool char_rtl = script.IsRightToLeft()
                             || (rtl && script == TextScript.ClearInherited);

                // Whitespace never starts a new run; it stays in the run before it, so a space
                // between scripts gets no marker of its own.
                if (i == 0 || (rtl != char_rtl && !char.IsWhiteSpace(input, i)))
                {
                    rtl = char_rtl;
                    // U+200F is the right-to-left mark and U+200E the left-to-right mark.
                    result.Append(rtl ? '\u200F' : '\u200E');
                }

                int char_len = input.GetCharacterLength(i);
                for (int j = 0; j < char_len; j++)
                    result.Append(input[i + j]);
                i += char_len;
            }
            return result.ToString();
        }

        /// <summary>
        /// Strips any un-displayable characters from the text.
        /// </summary>
        public static string PrepareForDisplayStripBadChars(string strPrepared)
        {
            // Crawl the the text looking for any chars
            // which are directives to us that we don't want displayed to the user.

            bool fRemoveUnprintables = false;
            // First pass only checks; when nothing needs removing, the same string instance is
            // returned without copying.
            foreach (char ch in strPrepared)
            {
                // See if it's one of the things we want to remove before display
                switch (ch)
                {
                    case '\t':
                    case '\u200B': // zero-width space
                    case '\u2060': // word joiner - same as zero-width non-breaking space which is deprecated
                    case '\uFEFF': // zero-width no-break space
                        fRemoveUnprintables = true;
                        break;
                }
                if (fRemoveUnprintables) 
                    break;
            }

            if (fRemoveUnprintables)
            {
                // Since we are changing something, we'll need to do a copy to remove
                // the offending characters
                StringBuilder sb = new StringBuilder(strPrepared.Length);
                // The character set here must match the check above, or some characters would be
                // left in the text.
                foreach (char ch in strPrepared)
                {
                    switch (ch)
                    {
                        case '\t':
                        case '\u200B':
                        case '\u2060': // word joiner - same as zero-width non-breaking space which is deprecated
                        case '\uFEFF':
                            continue;
                    }
                    sb.Append(ch);
                }

                strPrepared = sb.ToString();
            }

            // Return prepared string
            return strPrepared;
        }

        public static IEnumerable<RichTextElement> PrepareForDisplay(IEnumerable<RichTextElement> seq)
        {
            foreach (RichTextElement elem in seq)
            {
                RichTextRun run = elem as RichTextRun;
                if (run != null)
                {
                    string strOriginal = run.Text ?? string.Empty;
                    string strPrepared = PrepareForDisplay(strOriginal);
                    // A run is cloned only when its text actually changed, so unchanged runs are
                    // yielded as the same instance and never modified in place.
                    if (!ReferenceEquals(strOriginal, strPrepared))
                    {
                        run = run.Clone();
                        run.Text = strPrepared;
                    }

                    yield return run;
                }
                else
                    yield return elem;
            }
        }
    }
}
