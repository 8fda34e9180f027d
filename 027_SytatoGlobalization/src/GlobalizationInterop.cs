using System;
using System.Collections.Generic;
using static Sytato.Globalization.Icu;
using Sytato.Utility;

namespace Sytato.Globalization
{
    public sealed class TableUnicodeLookup : IUnicodeLookup
    {
        /// <summary>
        /// Maps code points to 16-bit values from two parallel sorted tables, one keyed by BMP
        /// chars and one by supplementary code points. Either pair may be null, in which case every
        /// lookup in that range yields the default value.
        /// </summary>
        public TableUnicodeLookup(ushort defaultValue, char[] achBmpKeys, ushort[] aBmpValues,
            int[] anSupplementaryKeys, ushort[] aSupplementaryValues)
        {
            // Keys and values must both be given or both be null; a half-supplied pair throws here
            // rather than failing at lookup time.
            if (achBmpKeys == null && aBmpValues != null)
                throw new ArgumentNullException("achBmpKeys");
            if (achBmpKeys != null && aBmpValues == null)
                throw new ArgumentNullException("aBmpValues");
            if (anSupplementaryKeys == null && aSupplementaryValues != null)
                throw new ArgumentNullException("anSupplementaryKeys");
            if (anSupplementaryKeys != null && aSupplementaryValues == null)
                throw new ArgumentNullException("aSupplementaryValues");
            // Lengths must match because a key's index from the binary search is used directly
            // into the values array.
            if (achBmpKeys != null && achBmpKeys.Length != aBmpValues.Length)
                throw new ArgumentException("Keys and values arrays must be the same length", "achBmpKeys");
            if (anSupplementaryKeys != null && anSupplementaryKeys.Length != aSupplementaryValues.Length)
                throw new ArgumentException("Keys and values arrays must be the same length", "anSupplementaryKeys");
            m_defaultValue = defaultValue;
            m_achBmpKeys = achBmpKeys;
            m_aBmpValues = aBmpValues;
            m_anSupplementaryKeys = anSupplementaryKeys;
            m_aSupplementaryValues = aSupplementaryValues;
        }

        public ushort GetUInt16(int codePoint)
        {
            ushort nValue = m_defaultValue;
            // Keys must be sorted ascending for Array.BinarySearch; unsorted tables silently miss
            // entries. Values below 0x10000 fit in a char, so the cast keeps every bit.
            if (codePoint < 0x10000 && m_achBmpKeys != null)
            {
                int nIndex = Array.BinarySearch(m_achBmpKeys, (char) codePoint);
                // A negative index means no exact match, and the default value stands.
                if (nIndex >= 0)
                    nValue = m_aBmpValues[nIndex];
            }
            else if (codePoint >= 0x10000 && m_anSupplementaryKeys != null)
            {
                int nIndex = Array.BinarySearch(m_anSupplementaryKeys, codePoint);
                if (nIndex >= 0)
                    nValue = m_aSupplementaryValues[nIndex];
            }
            return nValue;
        }

        private readonly ushort m_defaultValue;
        private readonly char[] m_achBmpKeys;
        private readonly ushort[] m_aBmpValues;
        private readonly int[] m_anSupplementaryKeys;
        private readonly ushort[] m_aSupplementaryValues;
    }

    abstract class TextBreakerImpl : IDisposable
    {
        public abstract int Next();
        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// On Android the shouldBreakOnCjk flag is accepted but not used; the same Java break
        /// iterator is used regardless. On the desktop it breaks CJK text per character.
        /// </summary>
        public static TextBreakerImpl Create(string str, LanguageName language, UBreakIteratorType type,
            bool shouldBreakOnCjk)
        {
#if __ANDROID__
			return new AndroidTextBreakerImpl(str, language, type);
#else
			// The desktop breaker: regular expressions over Unicode categories (no ICU here).
			return new RegexTextBreakerImpl(str, language, type, shouldBreakOnCjk);
#endif
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }

#if __ANDROID__
    sealed class AndroidTextBreakerImpl : TextBreakerImpl
    {
        internal AndroidTextBreakerImpl(string str, LanguageName language, UBreakIteratorType type)
        {
            // The length is captured so Next can report the end of text as a final break once the
            // Java iterator runs out.
            m_length = str.Length;
            switch (type)
            {
                case UBreakIteratorType.Character:
                    m_iterator = Java.Text.BreakIterator.GetCharacterInstance(new Java.Util.Locale(language.Language,
                        language.Region));
                    break;
                case UBreakIteratorType.Word:
                    m_iterator = Java.Text.BreakIterator.GetWordInstance(new Java.Util.Locale(language.Language,
                        language.Region));
                    break;
                case UBreakIteratorType.Line:
                    m_iterator = Java.Text.BreakIterator.GetLineInstance(new Java.Util.Locale(language.Language,
                        language.Region));
                    break;
                case UBreakIteratorType.Sentence:
                    m_iterator = Java.Text.BreakIterator.GetSentenceInstance(new Java.Util.Locale(language.Language,
                        language.Region));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
            m_iterator.SetText(str);
        }

        /// <summary>
        /// Returns each following break offset up to the string length, reporting the length once
        /// (even if the iterator reports -1 first), then -1 on every later call. For "ab cd" with a word iterator the sequence
        /// ends 5, then -1.
        /// </summary>
        public override int Next()
        {
            if (m_afterLast)
                return -1;
            int nResult = m_iterator.Next();
            if (nResult != -1)
            {
                if (nResult == m_length)
                    m_afterLast = true;
                return nResult;
            }
            // Set before returning the length so the end offset is reported only once.
            m_afterLast = true;
            return m_length;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposableUtility.DisposeObject(ref m_iterator);
            }
        }

        readonly int m_length;
        Java.Text.BreakIterator m_iterator;
        bool m_afterLast;
    }
#endif
    [ObjectiveCVisible]
    public static class TextScriptUtility
    {
        /// <summary>
        /// Classifies the single code point at nIndex, reading a surrogate pair as one code point.
        /// Char.ConvertToUtf32 throws if nIndex falls on a lone or trailing surrogate.
        /// </summary>
        public static TextScript GetTextScript(string s, int nIndex)
        {
            int nCodePoint = Char.ConvertToUtf32(s, nIndex);
            TextScript script;
            bool bKnown;
            // Ranges are checked in order Latin, Greek, Hebrew; the first match wins, so a code
            // point in two lists takes the earlier script.
            if (nCodePoint >= 0x0000 && nCodePoint <= 0x024F        // Basic Latin - Latin Extended-B
                || nCodePoint >= 0x2C60 && nCodePoint <= 0x2C7F     // Latin Extended-C (32 code points)
                || nCodePoint >= 0xA720 && nCodePoint <= 0xA7FF     // Latin Extended-D
                || nCodePoint >= 0x1E00 && nCodePoint <= 0x1EFF     // Latin Extended Additional
                || nCodePoint >= 0xFB00 && nCodePoint <= 0xFB06     // Alphabetic Presentation Forms (7 code points)
                || nCodePoint >= 0xFF00 && nCodePoint <= 0xFF5E     // Halfwidth and Fullwidth Forms - Full Width ASCII Forms
                )
            {
                script = TextScript.Latin;
                bKnown = true;
            }
            else if (nCodePoint >= 0x0370 && nCodePoint <= 0x03FF   // Greek and Coptic (144 code points)
                     || nCodePoint >= 0x1F00 && nCodePoint <= 0x1FFF // Greek Extended
                     || nCodePoint >= 0x10140 && nCodePoint <= 0x1018F      // Ancient Greek Numbers
                    )
            {
                script = TextScript.Greek;
                bKnown = true;
            }
            else if (nCodePoint >= 0x0590 && nCodePoint <= 0x05FF   // Hebrew
                     || nCodePoint >= 0xFB1D && nCodePoint <= 0xFB4F    // Hebrew Presentation Forms
                    )
            {
                script = TextScript.Hebrew;
                bKnown = true;
            }
            else
            {
                script = TextScript.Unknown;
                bKnown = false;
            }
            if (!bKnown && script == TextScript.Unknown)
            {
                // Old South Arabian and Ugaritic are recognised only in these private-use ranges,
                // and only when no standard range above matched.
                if (nCodePoint >= 0xFF900 && nCodePoint <= 0xFF91C)     // Old South Arabian (private use)
                        script = TextScript.OldSouthArabian;
                    else if (nCodePoint >= 0xFFA30 && nCodePoint <= 0xFFE50)    // Ugaritic (private use)
                    {
                        // Each ulong in s_aUgariticCharacters covers 64 consecutive code points
                        // from 0xFFA30. For 0xFFA75 the offset is 0x45 = 69, so word 1 and bit 5
                        // are tested. A clear bit leaves the result Unknown even inside the range.
                        int nOffset = nCodePoint - 0xFFA30;
                        if ((s_aUgariticCharacters[nOffset / 64] & (1ul << (nOffset % 64))) != 0)
                            script = TextScript.Ugaritic;
                    }
            }
                return script;
        }

        /// <summary>
        /// Finds the one script of the whole string. Common means no script-bearing character was
        /// seen; Universal means the string mixes scripts or holds a listed Latin or combining
        /// character outside the script that allows it. An empty string yields Common.
        /// </summary>
        public static TextScript GetTextScript(this string s)
        {
            if (s == null)
                throw new ArgumentNullException("s");
            TextScript script = TextScript.Common;
            for (int nIndex = 0; nIndex < s.Length; nIndex += UnicodeUtility.GetCharacterLength(s, nIndex))
            {
                // Rare Latin letters, modifier letters and combining marks are only accepted
                // together with certain scripts.
                int nCodePoint = Char.ConvertToUtf32(s, nIndex);
                // The per-script lists below are checked against the script seen so far, so
                // whether a mark is allowed depends on which script-bearing characters come before
                // it.
                if (nCodePoint >= 0x0180 && nCodePoint <= 0x01CC
                    || nCodePoint >= 0x01DD && nCodePoint <= 0x01F9
                    || nCodePoint >= 0x0200 && nCodePoint <= 0x02FF
                    || nCodePoint == 0x0302
                    || nCodePoint >= 0x0304 && nCodePoint <= 0x0307
                    || nCodePoint >= 0x0309 && nCodePoint <= 0x037D
                    || nCodePoint >= 0x1E00 && nCodePoint <= 0x1E9F
                    )
                {
                    bool bMatchesCommon = false;
                    switch (script)
                    {
                        // Common shares the Greek list, so these marks are also accepted before
                        // any script has been seen.
                        case TextScript.Common:
                        case TextScript.Greek:
                            if (nCodePoint == 0x2BC        // modifier letter apostrophe
                                || nCodePoint == 0x304     // combining macron
                                || nCodePoint == 0x305     // combining overline
                                || nCodePoint == 0x306     // combining breve
                                || nCodePoint == 0x30C     // combining caron
                                || nCodePoint == 0x313     // combining comma above
                                || nCodePoint == 0x314     // combining reversed comma above
                                || nCodePoint == 0x33F     // combining double overline
                                || nCodePoint >= 0x342 && nCodePoint <= 0x345      // combining marks for Greek letters
                                || nCodePoint == 0x35E     // Double macron
                                || nCodePoint == 0x374     // Greek numeral sign
                                )
                                bMatchesCommon = true;
                            break;
                        case TextScript.Coptic:
                            if (nCodePoint == 0x304 || nCodePoint == 0x305)
                                bMatchesCommon = true;
                            break;
                        case TextScript.Syriac:
                            if (nCodePoint == 0x303 || nCodePoint == 0x304
                                || nCodePoint == 0x307 || nCodePoint == 0x308
                                || nCodePoint == 0x30A
                                || nCodePoint == 0x320 || nCodePoint == 0x323 || nCodePoint == 0x324
                                || nCodePoint == 0x325 || nCodePoint == 0x32D || nCodePoint == 0x330
                                || nCodePoint == 0x331 )
                                bMatchesCommon = true;
                            break;
                        case TextScript.Hebrew:
                            if (nCodePoint == 0x304 || nCodePoint == 0x305
                                || nCodePoint == 0x307 || nCodePoint == 0x308
                                || nCodePoint == 0x30A
                                || nCodePoint == 0x320 || nCodePoint == 0x323 || nCodePoint == 0x324
                                || nCodePoint == 0x325 || nCodePoint == 0x331 || nCodePoint == 0x332
                                || nCodePoint == 0x333 || nCodePoint == 0x336
                                )
                                bMatchesCommon = true;
                            break;
                    }
                    // Returning at once skips the rest of the string; one disallowed mark makes
                    // the whole string Universal.
                    if (!bMatchesCommon)
                        return TextScript.Universal;
                }

                TextScript charScript = GetTextScript(s, nIndex);

                // The very quick three cases below:
                // 1) if it is a character with no script (diacriticals, punctuation marks, accents),
                // 2) if it has a Common script (dashes, quotation marks, numbers), or
                // 3) if the script is the one we are already on,
                // just move on.

                if (charScript <= TextScript.Common || script == charScript)
                    continue;

				// The first character with a real script sets the script for the rest of the
				// string.
				if (script == TextScript.Common)
				{
					script = charScript;
					continue;
				}

                // Latin is considered a wild card -- it adopts the other script of the text.

                if (charScript == TextScript.Latin)
                    continue;
                // Latin seen first is replaced by a later non-Latin script, so "abc αβγ" yields
                // Greek, not Universal.
                if (script == TextScript.Latin)
                    script = charScript;
                else
                    return TextScript.Universal;
            }
            return script;
        }

        /// <summary>
        /// The script a language is written in: the first entry for the full tag, else for its
        /// language part ("en-US" takes "en"); Unknown for a language not listed.
        /// </summary>
        public static TextScript GetLanguageScript(this LanguageName language)
        {
            foreach (string strTag in new[] { language.FullName, language.Language })
            {
                foreach (var pair in s_aLanguageScripts)
                {
                    if (string.Equals(pair.First, strTag, StringComparison.OrdinalIgnoreCase))
                        return pair.Second;
                }
            }
            return TextScript.Unknown;
        }

        /// <summary>
        /// Every listed language written in the script, in table order.
        /// </summary>
        public static IEnumerable<LanguageName> GetLanguages(this TextScript script)
        {
            foreach (var pair in s_aLanguageScripts)
            {
                if (pair.Second == script)
                    yield return new LanguageName(pair.First);
            }
        }

        public static bool IsRightToLeft(this TextScript script)
        {
            switch (script)
            {
                case TextScript.Arabic:
                case TextScript.Hebrew:
                case TextScript.Syriac:
                case TextScript.EstrangeloSyriac:
                case TextScript.WesternSyriac:
                case TextScript.EasternSyriac:
                case TextScript.Thaana:
                case TextScript.Nko:
                case TextScript.Samaritan:
                case TextScript.Mandaean:
                case TextScript.ImperialAramaic:
                case TextScript.Phoenician:
                case TextScript.OldSouthArabian:
                case TextScript.OldNorthArabian:
                case TextScript.Nabataean:
                case TextScript.Palmyrene:
                case TextScript.Avestan:
                case TextScript.InscriptionalPahlavi:
                case TextScript.InscriptionalParthian:
                case TextScript.PsalterPahlavi:
                case TextScript.BookPahlavi:
                case TextScript.Kharoshthi:
                case TextScript.Cypriot:
                case TextScript.Lydian:
                case TextScript.Manichaean:
                case TextScript.Meroitic:
                case TextScript.MeroiticCursive:
                case TextScript.Mende:
                case TextScript.Orkhon:
                case TextScript.OldHungarian:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsRightToLeft(this LanguageName language)
        {
            return language.GetLanguageScript().IsRightToLeft();
        }

        /// <summary>
        /// Pairs language tags with scripts; "cop" is listed twice, so a search by tag can yield
        /// Coptic or Greek depending on whether it takes the first or every match.
        /// </summary>
        static readonly TupleStruct<string, TextScript>[] s_aLanguageScripts =
            {
                TupleStruct.Create<string, TextScript>("ar", TextScript.Arabic),
                TupleStruct.Create<string, TextScript>("zh", TextScript.Han),
                TupleStruct.Create<string, TextScript>("zh-Hans", TextScript.Han),
                TupleStruct.Create<string, TextScript>("zh-Hant", TextScript.Han),
                TupleStruct.Create<string, TextScript>("ko", TextScript.Hangul),
                TupleStruct.Create<string, TextScript>("he", TextScript.Hebrew),
                TupleStruct.Create<string, TextScript>("arc", TextScript.Hebrew),
                TupleStruct.Create<string, TextScript>("el", TextScript.Greek),
                TupleStruct.Create<string, TextScript>("cop", TextScript.Coptic),
                TupleStruct.Create<string, TextScript>("cop", TextScript.Greek),
                TupleStruct.Create<string, TextScript>("en", TextScript.Latin),
                TupleStruct.Create<string, TextScript>("es", TextScript.Latin),
                TupleStruct.Create<string, TextScript>("de", TextScript.Latin),
                TupleStruct.Create<string, TextScript>("fr", TextScript.Latin),
                TupleStruct.Create<string, TextScript>("la", TextScript.Latin),
                TupleStruct.Create<string, TextScript>("x-tl", TextScript.Latin),
                TupleStruct.Create<string, TextScript>("syr", TextScript.Syriac),
                TupleStruct.Create<string, TextScript>("uga", TextScript.Ugaritic),
            };

        /// <summary>
        /// One bit per code point from 0xFFA30, 17 words covering 1088 code points, at least the
        /// span to 0xFFE50 tested above.
        /// </summary>
        static readonly ulong[] s_aUgariticCharacters =
            {
                0x0000_0003_000f_0001, 0x0001_0000_0001_0000, 0x0000_0001_000f_0001, 0x0001_0001_0007_0007,
                0x0000_0001_0000_0000, 0x0001_001f_001f_001f, 0x0000_0007_0001_0003, 0x0000_0000_0007_0000,
                0x0000_0000_0000_0000, 0x0000_0000_0000_0000, 0x0000_0000_0000_0000, 0x0001_0003_0001_0000,
                0x0000_0000_0000_0000, 0x0003_0000_0000_0000, 0x0000_0000_0000_0000, 0x03fc_03f0_000e_0000,
                0x0000_0001_0000_03fe
            };
    }
}
