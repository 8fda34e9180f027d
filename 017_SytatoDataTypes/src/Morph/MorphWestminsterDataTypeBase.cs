/*
 * Abstract base for "lls"-analysis types that normalizes Westminster-style codes in three places.
 * SeparateBaseAndSecondaryData splits raw text at the first 'X', '{' or '}' into base codes and
 * secondary data, rewriting old-style markers. FixCodes then repairs the field layout of 'n', 'p'
 * and 'v' base codes and rewrites the 'E' ending group in the secondary data.
 * FixCodesLoadedFromBytes applies a parallel ending rewrite to stored code strings, finding the
 * ending code with CountCodes and the per-part-of-speech table. The regexes and the table are
 * static, read-only and shared by all instances.
 */
namespace Sytato.DataTypes.Morph
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text.RegularExpressions;
    using Utility;

    internal abstract class MorphWestminsterDataTypeBase : MorphDataType
    {
        /// <summary>
        /// Every '0' in the raw data becomes '-' before any splitting, so zeros never reach the
        /// marker search.
        /// </summary>
        private static readonly Regex s_ZeroToNone = new Regex("0", RegexOptions.CultureInvariant);

        /// <summary>
        /// Zero-width match before each 'C' or 'J', so Replace inserts an 'I' there; for example,
        /// "EaCJ" becomes "EaICIJ".
        /// </summary>
        private static readonly Regex s_NeedImperfectTypeLetter = new Regex(@"(?=[CJ])", RegexOptions.CultureInvariant);

        // We need to fix code strings that contain these.
        private static readonly Regex s_OldStylePerfect = new Regex(@"\{2\}$", RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches "{1}" only when exactly two characters follow it to the end of the string. The
        /// perfect pattern above matches "{2}" only as the last three characters.
        /// </summary>
        private static readonly Regex s_OldStyleImperfect = new Regex(@"\{1\}(?=..$)", RegexOptions.CultureInvariant);
        /// <summary>
        /// An 'X' followed by a digit 1 to 3 becomes 'S'. The ending pattern below turns an 'X'
        /// followed by '-' or a lowercase letter into 'E'. The two lookaheads never match the same
        /// 'X'.
        /// </summary>
        private static readonly Regex s_OldStyleSuffix = new Regex("X(?=[1-3])", RegexOptions.CultureInvariant);
        private static readonly Regex s_OldStyleEnding = new Regex("X(?=[-a-z])", RegexOptions.CultureInvariant);

        internal MorphWestminsterDataTypeBase(string strName, LanguageName language)
           : base(strName, "lls", language)
        {

        }

        /// <summary>
        /// Example: "nX3ms" splits into base "n" and secondary "X3ms", which becomes "S3ms".
        /// Another example: "abc{2}" gives base "abc" and secondary "Vv".
        /// </summary>
        protected override void SeparateBaseAndSecondaryData(ref string strData, ref string strSecondary)
        {
            strData = s_ZeroToNone.Replace(strData, '-'.ToString());
            strSecondary = string.Empty;

            // The cut is made at the first marker, so everything after it, even characters that
            // look like base codes, goes to the secondary part.
            int nStart = strData.IndexOfAny(new char[] { 'X', '{', '}' });
            if (nStart != -1)
            {
                strSecondary = strData.Substring(nStart);
                strData = strData.Substring(0, nStart);

                if (strSecondary.IndexOf('{') != -1)
                {
                    // The perfect rewrite runs first: a trailing "{2}" becomes "Vv", then "{1}"
                    // with two characters after it becomes "I", so "{1}ab" turns into "Iab".
                    strSecondary = s_OldStyleImperfect.Replace(s_OldStylePerfect.Replace(strSecondary, "Vv"), "I");
                }

                if (strSecondary.IndexOf('X') != -1)
                {
                    strSecondary = s_OldStyleSuffix.Replace(s_OldStyleEnding.Replace(strSecondary, "E"), "S");
                }
            }

            // The exact base string "Pp+Pa" collapses to the single code "Pb". Any other base
            // containing '+' is kept.
            if (strData == "Pp+Pa")
            {
                strData = "Pb";
            }

            // Secondary is still empty only when no marker was found, and in that case the base
            // class does the split itself.
            if (StringUtility.IsNullOrEmpty(strSecondary))
            {
                base.SeparateBaseAndSecondaryData(ref strData, ref strSecondary);
            }
        }

        /// <summary>
        /// Only 'n', 'p' and 'v' base codes are parsed and rearranged. For every code except 'x',
        /// the ending group after the first 'E' in the secondary data is then rewritten. A parse
        /// failure skips the field step but not the ending step.
        /// </summary>
        protected override void FixCodes(ref string strData, ref string strSecondary, ref string strError)
        {
            char ch = strData[0];
            switch (ch)
            {
            case 'n': case 'p': case 'v':
                List<MorphDataTypeUtility.ParsedMorphField> listParts = MorphDataTypeUtility.ShortFormParse(strData, ref strError);
                if (null != listParts)
                {
                    bool fMustMakeDifferent = false;
                    int nNumParts = listParts.Count;

                    switch (ch)
                    {
                    case 'n':
                        // If the second field is exactly "g", an empty field is inserted at index
                        // 2. This is skipped when a third field exists that is not a code, or that
                        // contains one of m, f, b, c, M, F or '-'. A "g" with no third field
                        // always gets the insert.
                        if (nNumParts > 1)
                        {
                            MorphDataTypeUtility.ParsedMorphField field = listParts[1];
                            char[] rgchCodes = field.Chars;
                            if (rgchCodes.Length == 1 && rgchCodes[0] == 'g')
                            {
                                bool fKeepTags = false;
                                if (nNumParts > 2)
                                {
                                    field = listParts[2];
                                    rgchCodes = field.Chars;
                                    if (field.Type != MorphDataTypeUtility.MorphFieldType.Code ||
                                       ListUtility.FindIndex(rgchCodes, (char c) => { return "mfbcMF".IndexOf(c) != -1 || c == '-'; }) != -1)
                                    {
                                        fKeepTags = true;
                                    }
                                }

                                if (!fKeepTags)
                                {
                                    listParts.Insert(2, MorphDataTypeUtility.ParsedMorphFieldNone);
                                }
                            }
                        }
                        break;

                    case 'p':
                        // Apart from the exact code "pi", a second field that is just 'i' is
                        // removed, so a 3-field 'p' code drops to 2 fields.
                        if (strData != "pi" && nNumParts >= 2)
                        {
                            MorphDataTypeUtility.ParsedMorphField field = listParts[1];
                            char[] rgchCodes = field.Chars;
                            if (rgchCodes.Length == 1 && rgchCodes[0] == 'i')
                            {
                                listParts.RemoveAt(1);
                            }
                        }
                        break;

                    case 'v':
                        // 'I' is added before every 'C' and 'J' only when the secondary data has
                        // no 'I' yet, so repeated calls do not stack them.
                        if (strSecondary.IndexOf('I') == -1)
                            strSecondary = s_NeedImperfectTypeLetter.Replace(strSecondary, "I");

                        // With more than 5 fields, a last field starting with 'h' moves to the
                        // secondary data as "ICf", and one starting with 'j' moves as "Ea".
                        // Because nNumParts is decremented too, the count test at the end would
                        // miss this change, which is why fMustMakeDifferent is set.
                        if (listParts.Count > 5)
                        {
                            char[] rgchCodes = listParts[nNumParts - 1].Chars;
                            char chLast = rgchCodes.Length == 0 ? '\0' : rgchCodes[0];
                            if (chLast == 'h' || chLast == 'j')
                            {
                                strSecondary += (chLast == 'h' ? "ICf" : "Ea");
                                listParts.RemoveAt(nNumParts - 1);
                                --nNumParts;
                                fMustMakeDifferent = true;
                            }
                        }

                        // This uses the count after any trailing field was removed. If the third
                        // field starts with 'P', 'v' or 's' and the fourth is a code with no digit
                        // 1 to 3 and no '-', an empty field goes in at index 3, so 5 fields become
                        // 6.
                        if (nNumParts == 5 || nNumParts == 6)
                        {
                            char[] rgchCodes = listParts[2].Chars;
                            char chMood = rgchCodes.Length == 0 ? '\0' : rgchCodes[0];
                            if (chMood == 'P' || chMood == 'v' || chMood == 's')
                            {
                                MorphDataTypeUtility.ParsedMorphField field = listParts[3];
                                if (field.Type == MorphDataTypeUtility.MorphFieldType.Code)
                                {
                                    rgchCodes = field.Chars;
                                    if (ListUtility.FindIndex(rgchCodes, (char c) => { return ('1' <= c && c <= '3') || c == '-'; }) == -1)
                                    {
                                        listParts.Insert(3, MorphDataTypeUtility.ParsedMorphFieldNone);
                                    }
                                }
                            }
                        }
                        break;
                    }

                    // Insertions and the 'p' removal change the count. The 'v' trailing-field move
                    // does not, so it needs the flag.
                    if (nNumParts != listParts.Count || fMustMakeDifferent)
                    {
                        strData = MorphDataTypeUtility.ConvertToCodes(listParts);
                    }
                }
                break;
            }

            if (ch != 'x')
            {
                bool fVerb = ch == 'v';
                // Verbs whose secondary data already has an 'A' field are left alone. nSuffixIndex
                // is the first 'E', and nothing happens unless at least one character follows it.
                if (!fVerb || strSecondary.IndexOf('A') == -1)
                {
                    int nSuffixIndex = strSecondary.IndexOf('E');
                    if (nSuffixIndex != -1 && strSecondary.Length > nSuffixIndex + 1)
                    { // if there are codes besides E...
                        char chSuffixCode = strSecondary[nSuffixIndex + 1];
                        if (chSuffixCode == '[')
                        {
                            if (strSecondary.Length != nSuffixIndex + 2)
                            {
                                int nEnd = strSecondary.IndexOf(']', nSuffixIndex + 2);
                                if (nEnd != -1)
                                {
                                    // A '^' right after '[' marks the group as negated.
                                    // nAfterGroup is the first 'a' after the '[', which may lie
                                    // past ']', so only a value below nEnd means the group
                                    // contains 'a'.
                                    bool fNegate = strSecondary[nSuffixIndex + 2] == '^';
                                    int nAfterGroup = strSecondary.IndexOf('a', nSuffixIndex + 2);
                                    if (nAfterGroup == -1)
                                    {
                                        // We could eliminate group, converting it to true or false.
                                        if (fVerb)
                                        {
                                            int nLength = nEnd - nSuffixIndex - (fNegate ? 1 : 0);
                                            // nLength counts from 'E' to ']' without the '^'. For
                                            // "E[^dehn]", nEnd is 7, and 7 - 0 - 1 is 6, so "Aa"
                                            // is appended after it. Any other verb group gets "A?"
                                            // only when more text follows ']'.
                                            if (nLength == 6 && fNegate)
                                            {
                                                strSecondary = strSecondary.Insert(nEnd + 1, "Aa");
                                            }
                                            else if (strSecondary.Length != nEnd + 1)
                                            {
                                                // We know it can't eliminate this group. Make sure we have an A field with some nonempty string.
                                                strSecondary = strSecondary.Insert(nEnd + 1, "A?");
                                            }
                                        }
                                    }
                                    else if (nAfterGroup < nEnd)
                                    {
                                        // Do not eliminate group.
                                        string strAfter = fVerb ? fNegate ? "A-" : "Aa" : "";
                                        string strGrouped = strSecondary.Substring(nEnd + 1);
                                        // A group holding only 'a', such as "E[a]", has its 'a' at
                                        // E+2 (E+3 if negated) and just before ']'. It becomes
                                        // "E[dehn]" if negated, otherwise "E?" for verbs or "E-"
                                        // for others. Any other group only loses its 'a', so the
                                        // verb "E[ab]X" becomes "E[b]AaX". Verbs then get "A-" if
                                        // negated, otherwise "Aa".
                                        strSecondary = strSecondary.Substring(0, nSuffixIndex) + (nAfterGroup == nSuffixIndex + (fNegate ? 3 : 2) && nAfterGroup == nEnd - 1 ? fNegate ? "E[dehn]" : fVerb ? "E?" : "E-" : strSecondary.Substring(nSuffixIndex, nAfterGroup - nSuffixIndex) + strSecondary.Substring(nAfterGroup + 1, nEnd - nAfterGroup)) + strAfter + strGrouped;
                                    }
                                }
                            }
                        }
                        else if (chSuffixCode == 'a')
                        {
                            // An 'a' right after 'E' stays for verbs, which get "-A" inserted
                            // before it, so "Ea" becomes "E-Aa". For other parts of speech the 'a'
                            // is replaced, so "Ea" becomes "E-".
                            if (fVerb) { strSecondary = strSecondary.Insert(nSuffixIndex + 1, "-A"); }
                            else { strSecondary = strSecondary.Substring(0, nSuffixIndex + 1) + "-" + strSecondary.Substring(nSuffixIndex + 2); }
                        }
                        else if (fVerb)
                        {
                            if (strSecondary.Length != nSuffixIndex + 2)
                            {
                                // Another single ending code on a verb gets an 'A' field after it,
                                // but only when more text follows. That field is "A?" after '?' or
                                // '*' and "A-" otherwise, so "E?X" becomes "E?A?X".
                                strSecondary = strSecondary.Insert(nSuffixIndex + 2, (chSuffixCode == '?' || chSuffixCode == '*') ? "A?" : "A-");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stored codes keep the ending inline, with no 'E' or 'A' letters, so the ending is found
        /// by position. Codes starting with 'x', codes too short to reach the ending position, and
        /// verbs with exactly 15 codes are returned unchanged.
        /// </summary>
        protected override void FixCodesLoadedFromBytes(ref string strCodes)
        {
            if (strCodes[0] == 'x')
                return;

            int nEndingCodeIndex;
            int nEndingCodeGroupEndIndex;
            int nNumCodes = CountCodes(strCodes, out nEndingCodeIndex, out nEndingCodeGroupEndIndex);

            if (nEndingCodeIndex < 0)
                return;

            bool fVerb = strCodes[0] == 'v';
            if (fVerb && nNumCodes == 15)
                return;

            char chEnding = strCodes[nEndingCodeIndex];
            if (chEnding == '[')
            {
                bool fNegate = strCodes[nEndingCodeIndex + 1] == '^';
                int nAfterGroup = strCodes.IndexOf('a', nEndingCodeIndex + 1);
                if (nAfterGroup == -1)
                {
                    // We could eliminate group, converting it to true or false.
                    if (fVerb)
                    {
                        // Here the group starts at '[' with no 'E' before it, so "[^dehn]" gives 6
                        // - 1 = 5 and gets "a" after ']'. Any other verb group without 'a' gets
                        // "?", even at the end of the string.
                        if (nEndingCodeGroupEndIndex - nEndingCodeIndex - (fNegate ? 1 : 0) == 5 && fNegate)
                        {
                            strCodes = strCodes.Insert(nEndingCodeGroupEndIndex + 1, "a");
                        }
                        else
                        {
                            strCodes = strCodes.Insert(nEndingCodeGroupEndIndex + 1, "?");
                        }
                    }
                }
                else if (nAfterGroup < nEndingCodeGroupEndIndex)
                {
                    // Do not eliminate group.
                    string strAfter = fVerb ? (fNegate ? "-" : "a") : "";
                    string strGrouped = strCodes.Substring(nEndingCodeGroupEndIndex + 1);
                    int nGroupLength = nEndingCodeGroupEndIndex - nEndingCodeIndex - (fNegate ? 1 : 0) - 1;
                    // nGroupLength is the number of letters inside the brackets. A lone 'a'
                    // becomes "[dehn]" if negated, otherwise "?" for verbs or "-" for others. Two
                    // non-negated letters lose both 'a' and the brackets, so "[ab]" becomes "b".
                    // Longer groups keep their brackets and lose the 'a', so "[abc]" becomes
                    // "[bc]". Verbs then get '-' if negated, otherwise 'a'.
                    strCodes = strCodes.Substring(0, nEndingCodeIndex) + (nGroupLength == 1 ? fNegate ? "[dehn]" : fVerb ? "?" : "-" : (nGroupLength == 2 && !fNegate ? strCodes.Substring(nEndingCodeIndex + 1, nAfterGroup - nEndingCodeIndex - 1) + strCodes.Substring(nAfterGroup + 1, nEndingCodeGroupEndIndex - nAfterGroup - 1) : strCodes.Substring(nEndingCodeIndex, nAfterGroup - nEndingCodeIndex) + strCodes.Substring(nAfterGroup + 1, nEndingCodeGroupEndIndex - nAfterGroup))) + strAfter + strGrouped;
                }
            }
            else if (chEnding == 'a')
            {
                // For verbs, '-' is inserted in front of the 'a' ending, so "a" becomes "-a". For
                // other parts of speech the 'a' is replaced by '-'.
                if (fVerb) strCodes = strCodes.Insert(nEndingCodeIndex, "-");
                else strCodes = strCodes.Substring(0, nEndingCodeIndex) + "-" + strCodes.Substring(nEndingCodeIndex + 1);
            }
            else if (fVerb)
            {
                // Any other verb ending gets a second code after it: '?' when the ending is '?',
                // otherwise '-'.
                strCodes = strCodes.Insert(nEndingCodeIndex + 1, chEnding == '?' ? "?" : "-");
            }
        }

        /// <summary>
        /// The first character must be a key of the table below, or the lookup throws. Counting
        /// starts at 1 for the part-of-speech character, and each bracketed group counts as one
        /// code. For 'P' (5) and "Pabcd[ef]g", the ending index is 5, the group end is 8, and the
        /// return value is 7.
        /// </summary>
        private static int CountCodes(string strCodes, out int nEndingCodeIndex, out int nEndingCodeGroupEndIndex)
        {
            int nCodesBeforeEnding = s_partOfSpeechToCodesBeforeEndingCodeCount[strCodes[0]];

            nEndingCodeIndex = -1;
            nEndingCodeGroupEndIndex = -1;
            int nCount = 1;
            for (int nIndex = 1; nIndex < strCodes.Length; ++nIndex)
            {
                // The ending code is the one reached when nCodesBeforeEnding codes, including the
                // part-of-speech character, have already been counted.
                if (nCount == nCodesBeforeEnding) nEndingCodeIndex = nIndex;

                if (strCodes[nIndex] == '[')
                {
                    // The index jumps to the closing ']', so the loop's increment resumes just
                    // past the group.
                    nIndex = strCodes.IndexOf(']', nIndex + 1);
                    if (nCount == nCodesBeforeEnding) nEndingCodeGroupEndIndex = nIndex;
                }
                ++nCount;
            }
            return nCount;
        }

        // Key is part of speech code, value is number of codes before the one indicating the type of ending.
        private static readonly ReadOnlyDictionary<char, int> s_partOfSpeechToCodesBeforeEndingCodeCount = DictionaryUtility.AsReadOnly(new Dictionary<char, int>
        {
            { 'a', 7 },
            { 'f', 7 },
            { 'n', 8 },
            { 'p', 7 },
            { 'P', 5 },
            { 'u', 8 },
            { 'v', 10 }
        });
    }
}
