/*
 * Splits a string into segments at language-aware word breaks from TextBreaker, then regroups them
 * as the WordBreakerOptions flags ask. Break offsets come from TextBreaker.GetWordBreaks, either
 * directly or thinned by GetWordBreaksJoiningSpacesAndPunctuation so that trailing spaces and
 * punctuation stay with a word. A splitter then cuts at every offset, or rejoins hyphenated word
 * parts. Unless AllowNonWords is set, GetWordsOnly drops segments that hold no letter or number.
 * The joining and filtering methods are iterators, so their work runs only as the result is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.Globalization
{
    public static class WordBreaker
    {
        public static IEnumerable<StringSegment> GetWords(string str, LanguageName language)
        {
            return WordBreaker.GetWords(str, language, WordBreakerOptions.None);
        }

        public static IEnumerable<StringSegment> GetWords(this string str, [NotNull] Culture culture)
        {
            if (culture == null)
                throw new ArgumentNullException("culture");
            return WordBreaker.GetWords(str, culture.LanguageName);
        }

        /// <summary>
        /// The null check is in this plain method, so it throws at call time even though the
        /// segments are produced lazily.
        /// </summary>
        public static IEnumerable<StringSegment> GetWords(string str, LanguageName language, WordBreakerOptions options)
        {
            if (str == null)
                throw new ArgumentNullException("str");
            if ((options & WordBreakerOptions.AllowNonWords) == WordBreakerOptions.AllowNonWords)
                return GetWordsAndNonWords(str, language, options);
            else
                return GetWordsOnly(str, language, options);
        }

        public static IEnumerable<StringSegment> GetWords(this string str, [NotNull] Culture culture,
            WordBreakerOptions options)
        {
            if (culture == null)
                throw new ArgumentNullException("culture");
            return WordBreaker.GetWords(str, culture.LanguageName, options);
        }

        public static bool ContainsWordCharacter(StringSegment seg, LanguageName language)
        {
            return ContainsWordCharacter(seg.Owner, seg.Offset, seg.Offset + seg.Length);
        }

        /// <summary>
        /// Steps by whole code points, so a surrogate pair is classified once. It returns on the
        /// first Letter or Number, so a segment of spaces and punctuation alone yields false.
        /// </summary>
        static bool ContainsWordCharacter(string str, int startIndex, int endIndex)
        {
            for (int nIndex = startIndex; nIndex < endIndex; nIndex += UnicodeUtility.GetCharacterLength(str, nIndex))
            {
                UnicodeCharacterClass characterClass = UnicodeUtility.GetCharacterClass(str, nIndex);
                if (characterClass == UnicodeCharacterClass.Letter || characterClass == UnicodeCharacterClass.Number)
                    return true;
            }
            return false;
        }

        static IEnumerable<StringSegment> GetWordsAndNonWords(string str, LanguageName language,
            WordBreakerOptions options)
        {
            // Break the string into words with segment breaks determined by the language algorithm.
            return SplitOnTextBreaks(str, language, options, GetWordBreaks(str, language, options));
        }

        /// <summary>
        /// Non-word segments still come out of the splitter and are only dropped here.
        /// </summary>
        static IEnumerable<StringSegment> GetWordsOnly(string str, LanguageName language,
            WordBreakerOptions options)
        {
            IEnumerable<StringSegment> seqWords = SplitOnTextBreaks(str, language, options,
                GetWordBreaks(str, language, options));
            foreach (StringSegment seg in seqWords)
            {
                if (ContainsWordCharacter(seg, language))
                    yield return seg;
            }
        }

        static IEnumerable<StringSegment> SplitOnTextBreaks(string str, LanguageName language, WordBreakerOptions options,
            IEnumerable<int> seqBreaks)
        {
            // Break the string into words with segment breaks determined by the language algorithm.
            if ((options & WordBreakerOptions.SplitWordParts) == WordBreakerOptions.SplitWordParts)
                return TextBreaker.SplitOnTextBreaks(str, seqBreaks);
            else
                return SplitOnTextBreaksJoinWordParts(str, language, options, seqBreaks);
        }

        /// <summary>
        /// When a break is skipped with continue, nStartIndex is left unchanged, so the next
        /// segment reaches back over the skipped parts. With breaks 3, 4, 9 in "new-style", break 3
        /// sees a '-' followed by a letter and sets bSkipNextIndex. Break 4 clears the flag. Break
        /// 9 yields the whole "new-style" from offset 0.
        /// </summary>
        static IEnumerable<StringSegment> SplitOnTextBreaksJoinWordParts(string str, LanguageName language,
            WordBreakerOptions options, IEnumerable<int> seqBreaks)
        {
            int nStartIndex = 0;
            bool bSkipNextIndex = false;
            bool bJoinSpacesAndPuncutation =
                (options & WordBreakerOptions.JoinSpacesAndPunctuation) == WordBreakerOptions.JoinSpacesAndPunctuation;
            foreach (int nIndex in seqBreaks)
            {
                var seg = new StringSegment(str, nStartIndex, nIndex - nStartIndex);
                if (ContainsWordCharacter(seg, language))
                {
                    // Join words with an interior hyphen (such as new-style) together, taking advantage of
                    // the fact that the break finds such segments.
                    if (bSkipNextIndex)
                    {
                        // the hyphen following the previous word part
                        bSkipNextIndex = false;
                        // The segment here ends just after the hyphen, as in "new-", and is
                        // absorbed into the next word part.
                        continue;
                    }
                    else if (!bJoinSpacesAndPuncutation && nIndex + 1 < str.Length && str[nIndex] == '-' &&
                             ContainsWordCharacter(str, nIndex + 1, nIndex + 2))
                    {
                        // "new-style", with just two segments returned
                        bSkipNextIndex = true;
                        // The test is on the char at the break, so it only fires when the hyphen
                        // starts the next segment and a letter or number follows it.
                        continue;
                    }
                    else if (bJoinSpacesAndPuncutation && nIndex > 0 && nIndex < str.Length && str[nIndex - 1] == '-' &&
                             ContainsWordCharacter(str, nIndex, nIndex + 1))
                    {
                        // "new-style" when spaces and punctuation are already joined to the word
                        continue;
                    }
                    // In join mode the hyphen already ends the preceding segment ("new-"), so the
                    // third branch checks the char before the break instead.
                    yield return seg;
                }
                else
                    yield return seg;
                // Reached only for yielded segments. A segment that holds no letter or number,
                // such as a lone hyphen between spaces, is yielded as it stands.
                nStartIndex = nIndex;
            }
        }

        static IEnumerable<int> GetWordBreaks(string str, LanguageName language, WordBreakerOptions options)
        {
            bool bJoinSpacesAndPunctuation = ((options & WordBreakerOptions.JoinSpacesAndPunctuation) ==
                                               WordBreakerOptions.JoinSpacesAndPunctuation);
            TextBreakerOptions textBreakerOptions = GetTextBreakerOptions(options);

            return bJoinSpacesAndPunctuation ? GetWordBreaksJoiningSpacesAndPunctuation(str, language, textBreakerOptions) :
                TextBreaker.GetWordBreaks(str, language, textBreakerOptions);
        }

        /// <summary>
        /// Only the two CJK flags are passed on to TextBreaker; the other flags act only in this
        /// class.
        /// </summary>
        static TextBreakerOptions GetTextBreakerOptions(WordBreakerOptions options)
        {
            TextBreakerOptions textBreakerOptions = TextBreakerOptions.None;
            if ((options & WordBreakerOptions.SplitCjkCharacters) == WordBreakerOptions.SplitCjkCharacters)
                textBreakerOptions |= TextBreakerOptions.WordBreakOnCjkCharacters;
            if ((options & WordBreakerOptions.SplitCjkUserWords) == WordBreakerOptions.SplitCjkUserWords)
                textBreakerOptions |= TextBreakerOptions.WordBreakOnCjkUserWords;
            return textBreakerOptions;
        }

        /// <summary>
        /// Drops the breaks that would split trailing spaces and punctuation from a word. For "Hi,
        /// (there)" with breaks 2, 3, 4, 5, 10, 11, this yields 4 and 11, giving the segments "Hi,
        /// " and "(there)".
        /// </summary>
        static IEnumerable<int> GetWordBreaksJoiningSpacesAndPunctuation(string str, LanguageName language,
            TextBreakerOptions textBreakerOptions)
        {
            // Spaces and punctuation following a word are joined to that word; opening punctuation
            // is joined to the word that follows it.

            int nStartIndex = 0;
            // Starts true so that no break is emitted before the first word, which joins any
            // leading punctuation to that word.
            bool bWaitingForWord = true;
            foreach (int nIndex in TextBreaker.GetWordBreaks(str, language, textBreakerOptions))
            {
                var seg = new StringSegment(str, nStartIndex, nIndex - nStartIndex);
                if (ContainsWordCharacter(seg, language))
                {
                    // A word after a non-waiting state closes the previous word and its trailing
                    // text at this word's start.
                    if (!bWaitingForWord)
                        yield return nStartIndex;
                    else
                        bWaitingForWord = false;
                }
                else if (!bWaitingForWord && seg.Match(s_reIsOpenPunctuation).Success)
                {
                    // Open punctuation (opening quote, open paren, etc.) starts the next word.
                    bWaitingForWord = true;
                    // The break goes before the open punctuation. Setting the flag stops the
                    // following word from emitting a second break at its own start.
                    yield return nStartIndex;
                }
                // Non-word segments that are not open punctuation emit nothing here, so they stay
                // with the word before them.
                nStartIndex = nIndex;
            }
            // The end of text is always emitted as the last break.
            yield return str.Length;
        }

        /// <summary>
        /// Ps and Pi are the Unicode open-punctuation and initial-quote categories. The pattern has
        /// no anchors, so a segment matches if any one of its chars is in those categories.
        /// </summary>
        static readonly Regex s_reIsOpenPunctuation = new Regex(@"[\p{Ps}\p{Pi}]", RegexOptions.CultureInvariant);
    }
}
