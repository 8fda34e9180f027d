/*
 * Shared helpers for metadata text: converting between MARC-8/ANSEL bytes and strings through
 * Marc8Encoding, mapping three-letter language codes to two-letter ones through a table built once
 * with the class, and trimming or cutting strings at given punctuation characters. MarcRecord
 * decodes field text through AnselToUnicode and, like the Dublin Core builder, cleans values with
 * the trim helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Sytato.DigitalLibrary.Metadata
{
    internal static class MetadataUtilityCommon
    {
        /// <summary>
        /// Built when the class initialises, so a duplicate key added to the table throws at type
        /// initialisation and leaves every member of this class unusable.
        /// </summary>
        static readonly Dictionary<string, string> s_dictLanguageCodeConversion = LoadLanguageCodeConversion();

        // Static Public Methods

        // Convert MARC8/ANSEL encoded bytes to a string.
        public static string AnselToUnicode(byte[] aInput, int nStart, int nLength)
        {
            Marc8Encoding encMarc8 = new Marc8Encoding();
            // Allocates the encoder's upper bound of characters for nLength bytes, then builds the
            // string from only the nUsed characters actually written.
            int nCharCount = encMarc8.GetMaxCharCount(nLength);
            char[] achBuffer = new char[nCharCount];

            int nUsed = encMarc8.GetChars(aInput, nStart, nLength,
                                          achBuffer, 0);

            return new string(achBuffer, 0, nUsed);
        }

        // Convert wide char string to MARC8/ANSEL encoded string. Caller gets back an array of
        //   bytes, sized to receive the result. The array is truncated to the length of the result.
        public static byte[] UnicodeToAnsel(string strInput)
        {
            Marc8Encoding encMarc8 = new Marc8Encoding();
            // The same pattern in reverse: encode into a worst-case buffer, then copy the nUsed
            // bytes into an array of exactly that size.
            int nByteCount = encMarc8.GetMaxByteCount(strInput.Length);
            byte[] abyBuffer = new byte[nByteCount];

            int nUsed = encMarc8.GetBytes(strInput.ToCharArray(), 0, strInput.Length,
                                          abyBuffer, 0);
            byte[] retVal = new byte[nUsed];
            Array.Copy(abyBuffer, 0, retVal, 0, nUsed);
            return retVal;
        }

        public static string GetIsoLangTwoLetterFromThreeLetter(string strIn)
        {
            string retVal;
            // Uses the default case-sensitive comparer, so capitalised variants need their own
            // keys, as "Afr" and "Eng" have; an unmapped code returns null, and a null input
            // throws from TryGetValue.
            if (!s_dictLanguageCodeConversion.TryGetValue(strIn, out retVal))
            {
                return null;
            }
            return retVal;
        }


        static Dictionary<string, string> LoadLanguageCodeConversion()
        {
            // 140 is only the initial capacity; several keys share one value, for example "jav"
            // and "jaw" both map to "jv". Keys must stay unique, since the initializer adds each
            // entry in turn.
            return new Dictionary<string, string>(140)
            {
                { "aar", "aa" },
                { "abk", "ab" },
                { "afr", "af" },
                { "amh", "am" },
                { "ara", "ar" },
                { "asm", "as" },
                { "aym", "ay" },
                { "aze", "az" },
                { "bak", "ba" },
                { "bel", "be" },
                { "bul", "bg" },
                { "bih", "bh" },
                { "bis", "bi" },
                { "ben", "bn" },
                { "tib", "bo" },
                { "bre", "br" },
                { "cat", "ca" },
                { "cos", "co" },
                { "cze", "cs" },
                { "wel", "cy" },
                { "dan", "da" },
                { "ger", "de" },
                { "dzo", "dz" },
                { "gre", "el" },
                { "eng", "en" },
                { "epo", "eo" },
                { "spa", "es" },
                { "est", "et" },
                { "baq", "eu" },
                { "per", "fa" },
                { "fin", "fi" },
                { "fij", "fj" },
                { "fao", "fo" },
                { "fre", "fr" },
                { "fry", "fy" },
                { "gle", "ga" },
                { "gla", "gd" },
                { "glg", "gl" },
                { "grn", "gn" },
                { "guj", "gu" },
                { "glv", "gv" },
                { "hau", "ha" },
                { "heb", "he" },
                { "hin", "hi" },
                { "scr", "hr" },
                { "hun", "hu" },
                { "arm", "hy" },
                { "ina", "ia" },
                { "ind", "id" },
                { "ile", "ie" },
                { "ipk", "ik" },
                { "ice", "is" },
                { "ita", "it" },
                { "iku", "iu" },
                { "jpn", "ja" },
                { "jav", "jv" },
                { "jaw", "jv" },
                { "geo", "ka" },
                { "kaz", "kk" },
                { "kal", "kl" },
                { "khm", "km" },
                { "kan", "kn" },
                { "kor", "ko" },
                { "kas", "ks" },
                { "kur", "ku" },
                { "cor", "kw" },
                { "kir", "ky" },
                { "lat", "la" },
                { "ltz", "lb" },
                { "lin", "ln" },
                { "lao", "lo" },
                { "lit", "lt" },
                { "lav", "lv" },
                { "mlg", "mg" },
                { "mao", "mi" },
                { "mac", "mk" },
                { "mal", "ml" },
                { "mon", "mn" },
                { "mol", "mo" },
                { "mar", "mr" },
                { "may", "ms" },
                { "mlt", "mt" },
                { "bur", "my" },
                { "nau", "na" },
                { "nep", "ne" },
                { "dut", "nl" },
                { "nor", "no" },
                { "oci", "oc" },
                { "orm", "om" },
                { "pan", "pa" },
                { "pol", "pl" },
                { "pus", "ps" },
                { "por", "pt" },
                { "que", "qu" },
                { "roh", "rm" },
                { "run", "rn" },
                { "rum", "ro" },
                { "rus", "ru" },
                { "kin", "rw" },
                { "san", "sa" },
                { "snd", "sd" },
                { "smi", "se" },
                { "sag", "sg" },
                { "sin", "si" },
                { "slo", "sk" },
                { "slv", "sl" },
                { "smo", "sm" },
                { "sna", "sn" },
                { "som", "so" },
                { "alb", "sq" },
                { "scc", "sr" },
                { "ssw", "ss" },
                { "sot", "st" },
                { "sun", "su" },
                { "swe", "sv" },
                { "swa", "sw" },
                { "tam", "ta" },
                { "tel", "te" },
                { "tgk", "tg" },
                { "tha", "th" },
                { "tuk", "tk" },
                { "tgl", "tl" },
                { "tsn", "tn" },
                { "tso", "ts" },
                { "tat", "tt" },
                { "twi", "tw" },
                { "uig", "ug" },
                { "ukr", "uk" },
                { "urd", "ur" },
                { "uzb", "uz" },
                { "vie", "vi" },
                { "vol", "vo" },
                { "wol", "wo" },
                { "xho", "xh" },
                { "yid", "yi" },
                { "zha", "za" },
                { "chi", "zh" },
                { "zul", "zu" },
                { "Afr", "af" },
                { "Eng", "en" },
                { "grc", "el" } // Ancient Greek (to 1453)
            };
        }

        internal static string StripTrailingCharacters(string str, string strPunctuation)
        {
            // Removes any run of the listed characters from the end, not a fixed suffix. Example:
            // "Title ;/" with " ;/" gives "Title".
            return str.TrimEnd(strPunctuation.ToCharArray());
        }

        internal static string StripLeadingCharacters(string str, string strPunctuation)
        {
            // Removes any run of the listed characters from the start. Example: " ,Name" with " ,"
            // gives "Name".
            return str.TrimStart(strPunctuation.ToCharArray());
        }

        // Strip all characters starting at the beginning of string until one of
        //	the characters in strCharacters is found
        internal static string StripUntilFirstInstanceOf(string str, string strCharacters)
        {
            // Keeps the found character: "abc/def" with "/" gives "/def"; the string is unchanged
            // when none of the characters occurs.
            int nPosition = str.IndexOfAny(strCharacters.ToCharArray());
            if (nPosition != -1)
            {
                str = str.Remove(0, nPosition);
            }
            return str;
        }

        // Strip all characters starting at the end of string until one of
        //	the characters in strCharacters is found
        internal static string StripBackwardsUntilFirstInstanceOf(string str, string strCharacters)
        {
            int nPosition = str.LastIndexOfAny(strCharacters.ToCharArray());
            // Keeps the last found character and drops what follows: "abc/def" with "/" gives
            // "abc/"; unchanged when none occurs or it is already the last character.
            if ((nPosition != -1) && ((nPosition + 1) < str.Length))
            {
                str = str.Remove(nPosition + 1);
            }
            return str;
        }
    }
}
