using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Invariant;

namespace Sytato.DataTypes
{
    /// <summary>
    /// A text scorer is used to assign a score to text.
    /// </summary>
    public abstract class TextScorer
    {
        /// <summary>
        /// Scores the text and converts it to a typed value.
        /// </summary>
        /// <param name="strTextToScore">The text to score.</param>
        /// <param name="culture">The culture of the text.</param>
        /// <param name="dictFields">The dictionary in which to record the typed value.  The key should be the name of the field.</param>
        /// <param name="settings">Settings that may apply to the scoring and conversion.</param>
        /// <returns>The score to assign to the text.</returns>
        public abstract int? ScoreText (string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings);

        /// <summary>
        /// Prepares text with punctuation removed. The overload below performs the steps.
        /// </summary>
        public static string PrepareTextForScoring (string strTextToScore)
        {
            return PrepareTextForScoring (strTextToScore, PrepareTextOptions.None);
        }

        /// <summary>
        /// The steps run in a fixed order: compose to Form C, turn non-breaking spaces into spaces,
        /// optionally strip punctuation, then trim and collapse whitespace. Punctuation goes before
        /// the whitespace pass so the gaps it leaves are collapsed too. For example, "1 . 2"
        /// becomes "1  2" and then "1 2".
        /// </summary>
        public static string PrepareTextForScoring (string strTextToScore, PrepareTextOptions options)
        {
            if (strTextToScore == null)
            {
                throw new ArgumentNullException ("strTextToScore");
            }

            // Check for characters that are in the FormC compatibility class
            if (!strTextToScore.IsNormalized (NormalizationForm.FormC))
            {
                // Normalize only when needed, so text that is already composed keeps the same
                // string instance.
                strTextToScore = strTextToScore.Normalize (NormalizationForm.FormC);
            }

            // Change non-breaking spaces to regular spaces
            strTextToScore = strTextToScore.Replace ('\u00A0', ' ');

            // Remove punctuation, if asked
            if ((options & PrepareTextOptions.KeepPunctuation) == 0)
            {
                // Only the six punctuation categories listed in RemovePunctuation are dropped.
                // DashPunctuation is not among them, so hyphens stay, as do symbols such as
                // currency signs.
                strTextToScore = RemovePunctuation (strTextToScore);
            }

            // Remove whitespace
            strTextToScore = RemoveExtraSpaces (strTextToScore);

            // Done
            return strTextToScore;
        }

        /// <summary>
        /// Null or empty returns null so callers can fall back with ??. NumberStyles.None accepts
        /// digits only. A sign, spaces or group separators throw FormatException, and a value above
        /// int.MaxValue throws OverflowException.
        /// </summary>
        protected static int? ParseAttributeValueInteger (string strValue)
        {
            int nValue;
            if (!string.IsNullOrEmpty(strValue))
            {
                nValue = int.Parse (strValue, NumberStyles.None, CultureInfo.InvariantCulture);
                return nValue;
            }

            return null;
        }

        /// <summary>
        /// Null or empty returns null. Any other text is passed to InvariantConvert.ParseDouble.
        /// </summary>
        protected static double? ParseAttributeValueDouble(string strValue)
        {
            double nValue;
            if (!string.IsNullOrEmpty(strValue))
            {
                nValue = InvariantConvert.ParseDouble(strValue);
                return nValue;
            }

            return null;
        }

        /// <summary>
        /// Removes punctuation from language before scoring.
        /// </summary>
        /// <param name="strText">The text from which to remove punctuation.</param>
        /// <returns>The text with all punctuation removed.</returns>
        /// <remarks>
        /// Right now we only need to worry about English, Spanish, French, Russian, and Chinese, but 
        /// we should at least try to remove punctuation from other Western languages.
        /// </remarks>
        static string RemovePunctuation (string strText)
        {
            // First, look for any extra characters that we want to remove, and
            // don't perform the string switch unless it's necessary.
            bool fExtraCharacters = false;
            // The scan stops at the first punctuation character. When there is none, the input
            // string is returned as is and no builder is allocated.
            for (int ich = 0; ich < strText.Length; ich++)
            {
                switch (Char.GetUnicodeCategory (strText, ich))
                {
                    case UnicodeCategory.ConnectorPunctuation:
                    case UnicodeCategory.OtherPunctuation:
                    case UnicodeCategory.InitialQuotePunctuation:
                    case UnicodeCategory.FinalQuotePunctuation:
                    case UnicodeCategory.ClosePunctuation:
                    case UnicodeCategory.OpenPunctuation:
                        fExtraCharacters = true;
                        break;
                }
                if (fExtraCharacters)
                    break;
            }



            if (fExtraCharacters)
            {
                StringBuilder sb = new StringBuilder (strText.Length);

                for (int ich = 0; ich < strText.Length; ich++)
                {
                    switch (Char.GetUnicodeCategory (strText [ich]))
                    {
                        // Skip these characters.
                        case UnicodeCategory.ConnectorPunctuation:
                        case UnicodeCategory.OtherPunctuation:
                        case UnicodeCategory.InitialQuotePunctuation:
                        case UnicodeCategory.FinalQuotePunctuation:
                        case UnicodeCategory.ClosePunctuation:
                        case UnicodeCategory.OpenPunctuation:
                            break;

                        default:
                            sb.Append (strText [ich]);
                            break;
                    }
                }

                return sb.ToString ();
            }
            else
            {
                return strText;
            }
        }

        /// <summary>
        /// Removes double spaces from the text.
        /// </summary>
        /// <param name="strText">The text from which to remove the extra spaces.</param>
        /// <returns>The text with redundant spaces removed.</returns>
        static string RemoveExtraSpaces (string strText)
        {
            // Get rid of whitespace at the beginnings of lines.
            int ichFirst = 0;
            // A string of only whitespace ends with ichFirst equal to Length, and the Substring
            // below then yields an empty string.
            while (ichFirst < strText.Length && Char.IsWhiteSpace (strText, ichFirst))
                ichFirst++;

            // Get rid of whitespace at the ends of lines.
            int ichLast = strText.Length - 1;
            while (ichLast > ichFirst && Char.IsWhiteSpace (strText, ichLast))
                ichLast--;

            // Look for extra whitespace characters, and don't perform the modification
            // unless it's necessary.
            bool fExtraSpaces = false;
            // Both ends now sit on non-whitespace, so only interior pairs need checking. A single
            // space or tab between words never triggers a rebuild.
            for (int ich = ichFirst + 1; ich < ichLast - 1; ich++)
            {
                if (Char.IsWhiteSpace (strText, ich) && Char.IsWhiteSpace (strText, ich + 1))
                {
                    fExtraSpaces = true;
                    break;
                }
            }

            if (fExtraSpaces)
            {
                StringBuilder sb = new StringBuilder (ichLast - ichFirst + 1);
                // Each whitespace run keeps only its last character. For example, "a \t b" becomes
                // "a b" and "a  \tb" becomes "a\tb".
                for (int ich = ichFirst; ich <= ichLast; ich++)
                {
                    // Only add whitespace if the next character isn't whitespace.
                    if (!Char.IsWhiteSpace (strText, ich) || ich == ichLast || !Char.IsWhiteSpace (strText, ich + 1))
                    {
                        sb.Append (strText [ich]);
                    }
                }

                return sb.ToString ();
            }
            else
            {
                // No extra spaces exist, but some leading or ending white space might so
                // create a substring that does not have that white space.

                if (ichFirst == 0 && ichLast == strText.Length - 1)
                {
                    // Empty input also arrives here, with ichLast at -1.
                    return strText;
                }
                else
                {
                    // For example, " 12 " gives ichFirst 1 and ichLast 2, so the result is "12".
                    return strText.Substring(ichFirst, ichLast - ichFirst + 1);
                }
            }
        }
    }
}
