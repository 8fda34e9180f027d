namespace Sytato.DataTypes
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Numerals;

    /// <summary>
    /// <para>Represents an object that scores a piece of text to determine how good a match it is for one of ISBS's data types. For
    /// example, when ISBS matches citations, it is looking for text that is a good match for one of the data types described in
    /// <see cref="DataTypeInfo">DataTypeInfo</see>. The primary purpose of a <c>TextScorer</c> is to evaluate one bit of text and return a
    /// score indicating whether it matches. Inherited by various classes that can score text in different ways.</para>
    ///
    /// <para>Considering how versatile this object is (one TextScorer object might score text dealing with writings, other TextScorer objects
    /// might score text containing only numerals, still others might score text that looks like English proper names, etc.), creating
    /// TextScorer derivatives (and creating TextScorer objects from existing derivatives) can be a complicated endeavor. In fact,
    /// Sytato currently has no means of creating TextScorer objects beyond what's already present in the data tables supplied with
    /// Sytato, and since this object is so complex, it would probably take a few days of research into the inner workings of data
    /// tables to get anywhere close to making something that works properly. Hence, please do not call any methods in this object
    /// unless you truly know what you're doing because there may be better ways to get what you're looking for. If you have any questions,
    /// regarding this or regarding ISBS in general, please contact Sytato's Developers Relations department. Some more information can be
    /// found in ISBS's data table schema.</para>
    /// </summary>
    public abstract class TextScorer
    {
        /// <summary>
        /// <para>Scores a string of text to determine how well it matches a data type, and what data is associated with it.</para>
        ///
        /// <para>The <paramref name="strTextToScore">strTextToScore</paramref> parameter may be null. All other parameters must be non-null.</para>
        /// </summary>
        /// <param name="strTextToScore">The string to score.</param>
        /// <param name="culture">The culture to which <paramref name="strTextToScore">strTextToScore</paramref> belongs.</param>
        /// <param name="dictFields">A dictionary that maps field names to data values.
        /// <para>See the general description on data tables to see how ISBS uses this dictionary.</para></param>
        /// <param name="settings">Settings for interpreting <paramref name="strTextToScore">strTextToScore</paramref>.
        /// <para>Some TextScorers require more information, such as punctuation marks that indicate abbreviations.</para></param>
        /// <returns>
        /// If the scorer is unable to score <paramref name="strTextToScore">strTextToScore</paramref>, returns <c>null</c>. Otherwise, returns
        /// the score it gives to that text.
        /// <para>Possible scores can range from 0 to the largest value of a 32-bit integer.</para>
        /// <para>The text matches a data type better if there is a higher score.</para>
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="dictFields">dictFields</paramref> is <c>null</c>.</exception>
        public abstract int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings);

        /// <summary>
        /// <para>Standardizes the format of the text for comparison.</para>
        ///
        /// <para>Removes punctuation (other than in the first character) as well as extra spaces.
        /// It also normalizes the string to Unicode Canonical
        /// Decomposition form.</para>
        /// </summary>
        /// <param name="strTextToScore">The string to standardize.</param>
        /// <returns>A copy of <paramref name="strTextToScore">strTextToScore</paramref>
        /// with punctuation and all extra spaces removed.
        /// <para>The normalized string is returned in Unicode Canonical Decomposition form.</para></returns>
        /// <exception cref="ArgumentNullException"><paramref name="strTextToScore">strTextToScore</paramref> is <c>null</c>.</exception>
        public static string PrepareTextForScoring(string strTextToScore)
        {
            return PrepareTextForScoring(strTextToScore, PrepareTextOptions.None);
        }

        /// <summary>
        /// <para>Standardizes the format of the text for comparison.</para>
        /// </summary>
        /// <param name="strTextToScore">The string to standardize.</param>
        /// <param name="options">Options describing what operations to perform on
        /// <paramref name="strTextToScore">strTextToScore</paramref>.</param>
        /// <returns>A copy of <paramref name="strTextToScore">strTextToScore</paramref>
        /// with the operations specified in <paramref name="options">options</paramref> applied.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="strTextToScore">strTextToScore</paramref> is <c>null</c>.</exception>
        public static string PrepareTextForScoring(string strTextToScore, PrepareTextOptions options)
        {
            if (strTextToScore == null)
            {
                throw new ArgumentNullException("strTextToScore");
            }

            // Normalisation runs first so that composed and decomposed forms of the same letter
            // compare equal, and every later step works on the decomposed text.
            strTextToScore = StringUtility.NormalizeString(strTextToScore);
            // A no-break space becomes an ordinary space, so any separator that survives space
            // collapsing is always U+0020 rather than U+00A0.
            strTextToScore = strTextToScore.Replace('\u00A0', ' ');

            // Punctuation is removed before spaces are collapsed, because removing it can leave
            // new runs of spaces. For example, "a ( b" becomes "a  b" and then "a b".
            if ((options & PrepareTextOptions.KeepPunctuation) == 0)
            {
                strTextToScore = RemovePunctuation(strTextToScore);
            }

            // This step always runs, whatever the options are, so surrounding and repeated
            // whitespace never takes part in a comparison.
            strTextToScore = RemoveExtraSpaces(strTextToScore);

            return strTextToScore;
        }

        /// <summary>
        /// Remove punctuation.
        /// </summary>
        /// <param name="strText">The string to remove punctuation from.</param>
        /// <returns>The text with punctuation removed.</returns>
        private static string RemovePunctuation(string strText)
        {
            // This first pass only detects punctuation. When there is none, the input string is
            // returned as it is and no builder is allocated.
            bool fFoundPunctuation = false;
            for (int i = 0; i < strText.Length; i++)
            {
                UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(strText, i);
                switch (uc)
                {
                    // Only these six categories count as punctuation. Dashes (DashPunctuation) and
                    // symbols such as "+" or "$" are kept.
                    case UnicodeCategory.OpenPunctuation:
                    case UnicodeCategory.OtherPunctuation:
                    case UnicodeCategory.InitialQuotePunctuation:
                    case UnicodeCategory.FinalQuotePunctuation:
                    case UnicodeCategory.ClosePunctuation:
                    case UnicodeCategory.ConnectorPunctuation:
                        fFoundPunctuation = true;
                        break;
                }
                if (fFoundPunctuation)
                {
                    break;
                }
            }

            if (fFoundPunctuation)
            {
                // The result can never be longer than the input, so the input length is enough
                // capacity.
                StringBuilder sbNew = new StringBuilder(strText.Length);

                for (int i = 0; i < strText.Length; i++)
                {
                    UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(strText[i]);
                    switch (uc)
                    {
                        case UnicodeCategory.OpenPunctuation:
                        case UnicodeCategory.OtherPunctuation:
                        case UnicodeCategory.InitialQuotePunctuation:
                        case UnicodeCategory.FinalQuotePunctuation:
                        case UnicodeCategory.ClosePunctuation:
                        case UnicodeCategory.ConnectorPunctuation:
                            break;

                        default:
                            sbNew.Append(strText[i]);
                            break;
                    }
                }

                strText = sbNew.ToString();
            }
            return strText;
        }

        /// <summary>
        /// Remove leading and trailing whitespace and collapse runs of whitespace.
        /// </summary>
        /// <param name="strText">The string to remove extra spaces from.</param>
        /// <returns>The text with spaces removed.</returns>
        private static string RemoveExtraSpaces(string strText)
        {
            int nStart = 0;
            // For a string made only of whitespace, nStart ends at Length. For example, "   "
            // gives nStart 3 and nLast 2, so the Substring below returns an empty string.
            for (; nStart < strText.Length && char.IsWhiteSpace(strText, nStart); nStart++)
            {
            }

            int nLast = strText.Length - 1;
            // The loop stops at nStart, so nLast never drops below nStart unless the string is
            // empty or all whitespace.
            for (; nLast > nStart && char.IsWhiteSpace(strText, nLast); nLast--)
            {
            }

            bool fDuplicateSpacesFound = false;
            for (int i = nStart + 1; i < nLast - 1; i++)
            {
                if (char.IsWhiteSpace(strText, i) && char.IsWhiteSpace(strText, i + 1))
                {
                    fDuplicateSpacesFound = true;
                    break;
                }
            }

            if (fDuplicateSpacesFound)
            {
                // The capacity is the length of the trimmed span, which is an upper bound on the
                // collapsed result.
                StringBuilder sbNew = new StringBuilder((nLast - nStart) + 1);

                for (int i = nStart; i <= nLast; i++)
                {
                    // Within a run of whitespace only the last character is kept. For example, "a
                    // \t b" keeps the final space and gives "a b". A lone tab between words is
                    // kept as a tab.
                    if (!char.IsWhiteSpace(strText, i) || i == nLast || !char.IsWhiteSpace(strText, i + 1))
                    {
                        sbNew.Append(strText[i]);
                    }
                }

                return sbNew.ToString();
            }
            else if (nStart == 0 && nLast == strText.Length - 1)
            {
                // When nothing needs trimming or collapsing, the same string instance is returned.
                // An empty input also ends here, because nStart is 0 and nLast is -1.
                return strText;
            }
            else
            {
                // Only trimming is needed here, and the length is the inclusive span. For example,
                // nStart 1 and nLast 3 give a length of 3.
                return strText.Substring(nStart, (nLast - nStart) + 1);
            }
        }
    }

    /// <summary>
    /// Scores text that uses alphanumeric characters. This includes the English alphabet, but also includes other alphabets that are used in
    /// numerals.
    /// </summary>
    public sealed class TextScorerAlphabeticNumeral : TextScorer
    {
        /// <summary>
        /// Field in the IDictionary to be set when ScoreText matches this object
        /// </summary>
        private string m_strField;

        /// <summary>
        /// The score to return if ScoreText matches this object
        /// </summary>
        private int m_nScore;

        /// <summary>
        /// The default value in the case of an empty string to score
        /// </summary>
        private int? m_nDefaultValue;

        /// <summary>
        /// Initializes a new instance of the TextScorerAlphabeticNumeral.
        /// </summary>
        /// <param name="field">Field to access in the IDictionary passed to ScoreText.</param>
        /// <param name="score">Value to return from ScoreText.</param>
        /// <param name="defaultValue">Default number to assign if an empty string is passed to ScoreText.</param>
        public TextScorerAlphabeticNumeral(string field, int? score, int? defaultValue)
        {
            m_strField = field;
            // When no score is configured, a match returns 100.
            m_nScore = score ?? 100;
            m_nDefaultValue = defaultValue;
        }

        /// <summary>
        /// Score text that has been interpreted as alphabetic numerals according to AlphabeticNumerals.
        /// </summary>
        /// <param name="strTextToScore">Text to score.</param>
        /// <param name="culture">The culture to which <paramref name="strTextToScore">strTextToScore</paramref> belongs.</param>
        /// <param name="dictFields">IDictionary contains parameters to modify when ScoreText determines a match.</param>
        /// <param name="settings">Settings for interpreting the text.</param>
        /// <returns>m_nScore if match; null if no match.</returns>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
            {
                strTextToScore = PrepareTextForScoring(strTextToScore);
            }

            int value;

            // The default value applies only when the prepared text is null or empty. Without a
            // default, null or empty text is passed straight to ToInteger.
            if (string.IsNullOrEmpty(strTextToScore) && m_nDefaultValue != null)
            {
                value = m_nDefaultValue.Value;
            }
            else
            {
                value = Sytato.Utility.Numerals.AlphabeticNumerals.ToInteger(strTextToScore);

                // A result of 0 means no match, so zero can never be stored from text. It can only
                // come from m_nDefaultValue.
                if (0 == value)
                {
                    return null; // no match.
                }
            }

            // On a match any existing entry for the field is overwritten. On no match the
            // dictionary is left untouched.
            dictFields[m_strField] = value;
            return m_nScore; // match.
        }
    }

    /// <summary>
    /// Scores text that uses Chinese characters for numerals.
    /// </summary>
    public sealed class TextScorerChineseNumeral : TextScorer
    {
        private readonly string m_strField;
        private readonly int m_nScore;
        private readonly int? m_nDefaultValue;

        /// <summary>
        /// Initializes a new instance of the TextScorerChineseNumeral.
        /// </summary>
        /// <param name="field">Field within the dictionary passed to ScoreText.</param>
        /// <param name="score">Returned value of ScoreText if match is found.</param>
        /// <param name="defaultValue">Default value of the numeral if given an empty string to score.</param>
        public TextScorerChineseNumeral(string field, int? score, int? defaultValue)
        {
            m_strField = field;
            // When no score is configured, a match returns 100.
            m_nScore = score ?? 100;
            m_nDefaultValue = defaultValue;
        }

        /// <summary>
        /// Score text that has been interpreted as Chinese numerals according to ChineseNumerals.
        /// </summary>
        /// <param name="strTextToScore">Text to score.</param>
        /// <param name="culture">The culture to which <paramref name="strTextToScore">strTextToScore</paramref> belongs.</param>
        /// <param name="dictFields">IDictionary contains parameters to modify when ScoreText determines a match.</param>
        /// <param name="settings">Settings for interpreting the text.</param>
        /// <returns>m_nScore if match; null if no match.</returns>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
            {
                strTextToScore = PrepareTextForScoring(strTextToScore);
            }

            int value;

            // Null or empty text uses the default value only when one was configured. Otherwise
            // the converter decides, and a null result means no match.
            if (string.IsNullOrEmpty(strTextToScore) && m_nDefaultValue != null)
            {
                value = m_nDefaultValue.Value;
            }
            else
            {
                int? v = ChineseNumerals.ToInteger(strTextToScore);

                if (v == null)
                {
                    return null; // no match.
                }

                value = (int)v;
            }

            dictFields[m_strField] = value;
            return m_nScore; // match.
        }
    }

    /// <summary>
    /// Scores text that uses Native Korean characters for numerals.
    /// </summary>
    public sealed class TextScorerNativeKoreanNumeral : TextScorer
    {
        private readonly string m_strField;
        private readonly int m_nScore;
        private readonly int? m_nDefaultValue;

        /// <summary>
        /// Constructs a new instance of TextScorerNativeKoreanNumeral.
        /// </summary>
        /// <param name="field">Field within the dictionary passed to ScoreText.</param>
        /// <param name="score">Returned value of ScoreText if match is found.</param>
        /// <param name="defaultValue">Default value of the numeral if given an empty string to score.</param>
        public TextScorerNativeKoreanNumeral(string field, int? score, int? defaultValue)
        {
            m_strField = field;
            // When no score is configured, a match returns 100.
            m_nScore = score ?? 100;
            m_nDefaultValue = defaultValue;
        }

        /// <summary>
        /// Score text that has been interpreted as native Korean numerals according to NativeKoreanNumerals.
        /// </summary>
        /// <param name="strTextToScore">Text to score.</param>
        /// <param name="culture">The culture to which <paramref name="strTextToScore">strTextToScore</paramref> belongs.</param>
        /// <param name="dictFields">IDictionary contains parameters to modify when ScoreText determines a match.</param>
        /// <param name="settings">Settings for interpreting the text.</param>
        /// <returns>m_nScore if match; null if no match.</returns>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
            {
                strTextToScore = TextScorer.PrepareTextForScoring(strTextToScore);
            }

            int value;

            // Null or empty text uses the default value only when one was configured. Otherwise
            // the converter decides, and a null result means no match.
            if (string.IsNullOrEmpty(strTextToScore) && m_nDefaultValue != null)
            {
                value = m_nDefaultValue.Value;
            }
            else
            {
                int? v = Sytato.Utility.Numerals.NativeKoreanNumerals.ToInteger(strTextToScore);

                if (v == null)
                {
                    return null; // no match.
                }

                value = (int)v;
            }

            dictFields[m_strField] = value;
            return m_nScore; // match.
        }
    }

    /// <summary>
    /// Scores text that uses numbers prepended to ordinal numbers.
    /// </summary>
    public sealed class TextScorerNumberNumberLetterNumeral : TextScorer
    {
        private readonly string m_strField;
        private readonly int m_nScore;
        private readonly int? m_nDefaultValue;

        /// <summary>
        /// Constructs a new instance of TextScorerNumberNumberLetterNumeral.
        /// </summary>
        /// <param name="field">Field within the dictionary passed to ScoreText.</param>
        /// <param name="score">Returned value of ScoreText if match is found.</param>
        /// <param name="defaultValue">Default value of the numeral if given an empty string to score.</param>
        public TextScorerNumberNumberLetterNumeral(string field, int? score, int? defaultValue)
        {
            m_strField = field;
            m_nScore = score ?? 100;
            m_nDefaultValue = defaultValue;
        }

        /// <summary>
        /// Score text that has been interpreted as number-number-letter numerals according to NumberNumberLetterNumerals.
        /// </summary>
        /// <param name="strTextToScore">Text to score.</param>
        /// <param name="culture">The culture to which <paramref name="strTextToScore">strTextToScore</paramref> belongs.</param>
        /// <param name="dictFields">IDictionary contains parameters to modify when ScoreText determines a match.</param>
        /// <param name="settings">Settings for interpreting the text.</param>
        /// <returns>m_nScore if match; null if no match.</returns>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
            {
                // Punctuation is kept here, unlike in the other numeral scorers, so the converter
                // sees any marks between the number and its letters. Spaces are still trimmed and
                // collapsed.
                strTextToScore = TextScorer.PrepareTextForScoring(strTextToScore, PrepareTextOptions.KeepPunctuation);
            }

            int value;

            if (string.IsNullOrEmpty(strTextToScore) && m_nDefaultValue != null)
            {
                value = m_nDefaultValue.Value;
            }
            else
            {
                value = Sytato.Utility.Numerals.NumberNumberLetterNumerals.ToInteger(strTextToScore);

                // Only a negative result means no match, so 0 is a valid value here, unlike in the
                // alphabetic and Roman scorers.
                if (0 > value)
                {
                    return null; // no match.
                }
            }

            dictFields[m_strField] = value;
            return m_nScore; // match.
        }
    }

    /// <summary>
    /// Scores text that uses Roman characters for numerals.
    /// </summary>
    public sealed class TextScorerRomanNumeral : TextScorer
    {
        private readonly string m_strField;
        private readonly int m_nScore;

        /// <summary>
        /// Initializes a new instance of the TextScorerRomanNumeral.
        /// </summary>
        /// <param name="field">Field within the dictionary passed to ScoreText.</param>
        /// <param name="score">Returned value of ScoreText if match is found.</param>
        public TextScorerRomanNumeral(string field, int? score)
        {
            m_strField = field;
            // When no score is configured, a match returns 100.
            m_nScore = score ?? 100;
        }

        /// <summary>
        /// Score text that has been interpreted as Roman numerals according to RomanNumerals.
        /// </summary>
        /// <param name="strTextToScore">Text to score.</param>
        /// <param name="culture">The culture to which <paramref name="strTextToScore">strTextToScore</paramref> belongs.</param>
        /// <param name="dictFields">IDictionary contains parameters to modify when ScoreText determines a match.</param>
        /// <param name="settings">Settings for interpreting the text.</param>
        /// <returns>m_nScore if match; null if no match.</returns>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
            {
                strTextToScore = PrepareTextForScoring(strTextToScore);
            }

            // This scorer has no default value, so null or empty text is always passed to the
            // converter.
            int value = RomanNumerals.ToInteger(strTextToScore);

            // A result of 0 means no match, so this scorer never stores zero.
            if (0 == value)
            {
                return null; // no match.
            }

            dictFields[m_strField] = value;
            return m_nScore; // match.
        }
    }

    /// <summary>
    /// Scores text that uses Sino-Korean numerals.
    /// </summary>
    public sealed class TextScorerSinoKoreanNumeral : TextScorer
    {
        private readonly string m_strField;
        private readonly int m_nScore;
        private readonly int? m_nDefaultValue;

        /// <summary>
        /// Constructs a new instance of TextScorerSinoKoreanNumeral.
        /// </summary>
        /// <param name="field">Field within the dictionary passed to ScoreText.</param>
        /// <param name="score">Returned value of ScoreText if match is found.</param>
        /// <param name="defaultValue">Default value of the numeral if given an empty string to score.</param>
        public TextScorerSinoKoreanNumeral(string field, int? score, int? defaultValue)
        {
            m_strField = field;
            // When no score is configured, a match returns 100.
            m_nScore = score ?? 100;
            m_nDefaultValue = defaultValue;
        }

        /// <summary>
        /// Score text that has been interpreted as Sino-Korean numerals according to SinoKoreanNumerals.
        /// </summary>
        /// <param name="strTextToScore">Text to score.</param>
        /// <param name="culture">The culture to which <paramref name="strTextToScore">strTextToScore</paramref> belongs.</param>
        /// <param name="dictFields">IDictionary contains parameters to modify when ScoreText determines a match.</param>
        /// <param name="settings">Settings for interpreting the text.</param>
        /// <returns>m_nScore if match; null if no match.</returns>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            if (strTextToScore != null)
            {
                strTextToScore = TextScorer.PrepareTextForScoring(strTextToScore);
            }

            int value;

            // Null or empty text uses the default value only when one was configured. Otherwise
            // the converter decides, and a null result means no match.
            if (string.IsNullOrEmpty(strTextToScore) && m_nDefaultValue != null)
            {
                value = m_nDefaultValue.Value;
            }
            else
            {
                int? v = SinoKoreanNumerals.ToInteger(strTextToScore);

                if (v == null)
                {
                    return null; // no match.
                }

                value = (int)v;
            }

            dictFields[m_strField] = value;
            return m_nScore; // match.
        }
    }

    /// <summary>
    /// Scores text that is plain text.
    /// </summary>
    public sealed class TextScorerText : TextScorer
    {
        private string m_strText;
        private string m_strField;
        private string m_strValue;
        private int? m_nExactScore;
        private int? m_nAbbrScore;
        private int? m_nExtraScore;
        private int? m_nPartialScore;
        private int? m_nMinAbbrChars;
        private int? m_nMinPartialChars;

        /// <summary>
        /// Initializes a new instance of the TextScorerText.
        /// </summary>
        /// <param name="exactScore">Returned value of ScoreText if exact match is found.</param>
        /// <param name="abbrScore">Returned value of ScoreText if abbreviation match is found.</param>
        /// <param name="extraScore">Returned value of ScoreText if extra text match is found.</param>
        /// <param name="partialScore">Returned value of ScoreText if partial match is found.</param>
        /// <param name="minAbbrChars">Minimum number of characters in an abbreviation.</param>
        /// <param name="minPartialChars">Minimum number of characters in a partial match.</param>
        /// <param name="field">Field within the dictionary passed to ScoreText.</param>
        /// <param name="value">Value of the text scorer if matched.</param>
        /// <param name="text">The text this object hopes to find a match for.</param>
        public TextScorerText(int? exactScore, int? abbrScore, int? extraScore, int? partialScore, int? minAbbrChars, int? minPartialChars, string field, string value, string text)
        {
            m_nExactScore = exactScore;
            m_nAbbrScore = abbrScore;
            m_nExtraScore = extraScore;
            m_nPartialScore = partialScore;
            m_nMinAbbrChars = minAbbrChars;
            m_nMinPartialChars = minPartialChars;
            m_strField = field;
            m_strValue = value;
            // The target text goes through the same preparation as each scored string, so both
            // sides are compared in the same normalised form. A null text throws
            // ArgumentNullException here, at construction.
            m_strText = PrepareTextForScoring(text);
        }

        /// <summary>
        /// This method exists because the when StringComparer.Compare performs a "compare", it does not take
        /// into consideration string length. For example,
        ///
        /// StringComparer.Ordinal.Compare("a", "ab") == -1
        ///
        /// While this statement is logical, these functions return that the partial match has a complete match,
        /// since the desired value was only "a". Therefore, this method returns a desired comparison between str1 and str2.
        /// </summary>
        /// <param name="comparer">The comparer to use to compare the strings.</param>
        /// <param name="str1">First string to compare.</param>
        /// <param name="str2">Second string to compare.</param>
        /// <param name="length">The maximum number of characters to compare.</param>
        /// <returns>A 32-bit signed integer indicating the lexical relationship between the two comparands.</returns>
        private static int Compare(StringComparer comparer, string str1, string str2, int length)
        {
            // Both strings are cut to at most length characters, and Math.Min prevents Substring
            // from throwing on a shorter string. For example, with length 2, "Gent" and "Genesis"
            // both become "Ge" and compare equal, but "G" against "Ge" does not.
            return comparer.Compare(str1.Substring(0, Math.Min(length, str1.Length)), str2.Substring(0, Math.Min(length, str2.Length)));
        }

        /// <summary>
        /// Score the given text based on this TextScorerText's text. Depending upon the scoring criteria this
        /// object was constructed with, this object could look for an exact match, extra text match, abbreviation
        /// match, or partial match.
        /// </summary>
        /// <param name="strTextToScore">Text to score.</param>
        /// <param name="culture">The culture to which <paramref name="strTextToScore">strTextToScore</paramref> belongs.</param>
        /// <param name="dictFields">IDictionary to initialize with data if a match is found.</param>
        /// <param name="settings">Settings for interpreting the text.</param>
        /// <returns>Score of a match, or null if no match.</returns>
        public override int? ScoreText(string strTextToScore, Culture culture, IDictionary<string, object> dictFields, ScoreTextSettings settings)
        {
            // culture is used before the null check on the text, so it must be non-null even when
            // the text is null.
            CultureInfo formatCultureInfo = culture.FormatCultureInfo;

            if (strTextToScore == null)
            {
                return null;
            }

            // Scored text is prepared only after the null check, so null returns no match and
            // never throws.
            strTextToScore = PrepareTextForScoring(strTextToScore);

            // Check for an exact match
            int? nScore = null;
            // The tests run in a fixed order: exact, abbreviation, extra text, then partial. The
            // first test that is configured and passes decides the score. A null score switches
            // that test off.
            if (m_nExactScore != null &&
                0 == culture.StringComparerIgnoreCase.Compare(strTextToScore, m_strText))
            {
                nScore = m_nExactScore;
            }
            else if (
                // If no value has been assigned yet...
                null == nScore &&
                // Check for an abbreviation match...
                m_nAbbrScore != null &&
                strTextToScore.Length >= (m_nMinAbbrChars ?? 2) &&
                m_strText.StartsWith(strTextToScore, true, formatCultureInfo)
            )
            {
                nScore = m_nAbbrScore;
            }
            else if (
                // If no value has been assigned yet...
                null == nScore &&
                // Check for an extra text match...
                m_nExtraScore != null &&
                strTextToScore.StartsWith(m_strText, true, formatCultureInfo)
            )
            {
                nScore = m_nExtraScore;
            }
            else if (
                // If no value has been assigned yet...
                null == nScore &&
                // Check for a partial match...
                m_nPartialScore != null &&
                0 == Compare(culture.StringComparerIgnoreCase, strTextToScore, m_strText, m_nMinPartialChars ?? 2)
            )
            {
                nScore = m_nPartialScore;
            }

            // Fill in the dictionary?
            if (nScore != null && m_strField != null && m_strValue != null)
            {
                dictFields[m_strField] = m_strValue;
            }

            // This is null when no test matched.
            return nScore;
        }
    }
}
