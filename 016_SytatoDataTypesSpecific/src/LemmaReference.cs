/*
 * Represents a lemma as analysis, language, text and homograph, bound to the LemmaDataType that
 * made it, with equality, ordering, sort keys and two string forms. FromData and ToData handle the
 * dotted storage form, while Parse reads the slash-separated form; both hand the parts to the data
 * type, which may refuse them. Text starting with '/' is a regex, and text with '*', '?', '[' or,
 * for Greek and Hebrew, any Latin transliteration character is a wildcard. Intersects turns such
 * text into an anchored regex in Greek or Hebrew script and tests the other lemma's text against
 * it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    [ObjectiveCVisible]
    public sealed class LemmaReference : AnalyzedTextReferenceBase, IEquatable<LemmaReference>, IComparable<LemmaReference>
    {
        public LemmaDataType DataType
        {
            get { return m_dt; }
        }

        /// <summary>
        /// Equality needs the very same LemmaDataType instance, then equal analysis, language, text
        /// and homograph; GetHashCode uses those four fields, so equal references hash alike.
        /// </summary>
        public bool Equals(LemmaReference other)
        {
            if (other == null || !ReferenceEquals(DataType, other.DataType))
                return false;

            return Analysis == other.Analysis && Language == other.Language && Text == other.Text && Homograph == other.Homograph;
        }

        public override bool Equals(DataTypeReference other)
        {
            return Equals(other as LemmaReference);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LemmaReference);
        }

        public override int GetHashCode()
        {
            return AnalyzedTextUtility.GetHashCode(Analysis, Language, Text, Homograph);
        }

        /// <summary>
        /// A null other sorts first (this returns 1) and a reference from another data type
        /// instance throws; otherwise s_comparison orders by analysis, then language, then text,
        /// then homograph.
        /// </summary>
        public int CompareTo(LemmaReference other)
        {
            if (other == null)
                return 1;
            if (!ReferenceEquals(DataType, other.DataType))
                throw new WrongDataTypeException(null, "other");

            return s_comparison(this, other);
        }

        public override int CompareTo(DataTypeReference other)
        {
            return CompareTo(DataType.CastReference(other, "other"));
        }

        public override int CompareTo(object obj)
        {
            return CompareTo(obj as DataTypeReference);
        }

        /// <summary>
        /// A lemma reference is a single point, so the range comparison just wraps the plain one; a
        /// non-lemma other becomes null and compares as 1.
        /// </summary>
        public sealed override RangeCompare CompareToRange(DataTypeReference other)
        {
            return new RangeCompare(CompareTo(other as LemmaReference));
        }

        /// <summary>
        /// After analysis and language match, a wildcard on one side is matched against the other
        /// side's literal text and homographs are ignored; two wildcards never intersect, and two
        /// literals intersect only when text and homograph are both equal.
        /// </summary>
        public override bool Intersects(DataTypeReference other)
        {
            if (other == null)
                return false;
            if (!ReferenceEquals(DataType, other.DataType))
                throw new WrongDataTypeException(null, "other");

            LemmaReference lemmaOther = (LemmaReference) other;
            if (Analysis != lemmaOther.Analysis)
                return false;
            if (Language != lemmaOther.Language)
                return false;

            if (HasWildcard)
            {
                if (lemmaOther.HasWildcard)
                    return false;
                return WildcardIntersect(lemmaOther);
            }

            if (other.HasWildcard)
                return lemmaOther.WildcardIntersect(this);

            return Text == lemmaOther.Text && Homograph == lemmaOther.Homograph;
        }

        /// <summary>
        /// Sort key, start key and saved bytes all come from the same four fields; as the reference
        /// is not a range, its start key is its plain key.
        /// </summary>
        public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
        {
            return AnalyzedTextUtility.GetSortKey(aby, nOffset, Analysis, Language, Text, Homograph);
        }

        public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
        {
            return GetSortKey(aby, nOffset);
        }

        public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
        {
            return AnalyzedTextUtility.SaveToBytes(aby, nOffset, Analysis, Language, Text, Homograph);
        }

        public override bool IsRange
        {
            get { return false; }
        }

        /// <summary>
        /// Empty text is never a wildcard, and this check also keeps IsRegex from reading Text[0]
        /// of an empty string.
        /// </summary>
        public override bool HasWildcard
        {
            get
            {
                if (Text.Length == 0)
                    return false;
                return IsRegex() || IsStandardWildcard();
            }
        }

        /// <summary>
        /// Not a range, so both ends are the reference itself.
        /// </summary>
        public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
        {
            refStart = this;
            refEnd = this;
        }

        public override int ComparePastEndTo(DataTypeReference other)
        {
            return ComparePastEndTo(other as LemmaReference);
        }

        /// <summary>
        /// The past-end position of a reference lies just after it, so an exact match reports 1
        /// instead of 0; any other result passes through.
        /// </summary>
        public int ComparePastEndTo(LemmaReference other)
        {
            int result = CompareTo(other);
            return result != 0 ? result : 1;
        }

        public override int ComparePastEndToPastEnd(DataTypeReference other)
        {
            return ComparePastEndToPastEnd(other as LemmaReference);
        }

        /// <summary>
        /// Both sides are shifted past their ends alike, so the plain order holds.
        /// </summary>
        public int ComparePastEndToPastEnd(LemmaReference other)
        {
            return CompareTo(other);
        }

        public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
        {
            return AnalyzedTextUtility.GetPastEndSortKey(aby, nOffset, Analysis, Language, Text, Homograph);
        }

        public override string SaveToString()
        {
            return DataType.SaveReferenceToString(this);
        }

        public static bool operator ==(LemmaReference left, LemmaReference right)
        {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(LemmaReference left, LemmaReference right)
        {
            return ObjectImpl.OperatorInequality(left, right);
        }

        protected sealed override DataType DataTypeCore
        {
            get { return DataType; }
        }

        internal LemmaReference(LemmaDataType dt, string strAnalysis, LanguageName language, string strText, string strHomograph)
            : base(strAnalysis, language, strText, strHomograph)
        {
            m_dt = dt;
        }

        /// <summary>
        /// Reads the form written by ToData and throws FormatException when it does not fit.
        /// Splitting into at most three parts keeps later dots in the text: "a.el.x_y.2" gives
        /// analysis "a", language "el" and text "x_y.2", from which homograph "2" is cut and '_'
        /// becomes a space, giving text "x y".
        /// </summary>
        internal static LemmaReference FromData(LemmaDataType dt, string strData)
        {
            string[] parts = strData.Split(new[] { '.' }, 3, StringSplitOptions.None);
            if (parts.Length != 3)
                throw CreateInvalidFormatException(strData);

            string analysis = parts[0];
            string language = parts[1];
            string text = parts[2];
            string homograph = string.Empty;

            // Text starting with '/' is a regex and is not searched for a homograph separator.
            if (text.Length == 0 || text[0] != '/')
            {
                int homographSeparator = text.IndexOf('.');
                if (homographSeparator != -1)
                {
                    // A trailing dot would give an empty homograph, so "a.el.lorvinix." is rejected.
                    if (homographSeparator == text.Length - 1)
                        throw CreateInvalidFormatException(strData);
                    homograph = text.Substring(homographSeparator + 1);
                    text = text.Substring(0, homographSeparator);
                }
            }

            // ToData stores dots in the text as '·', so a dot still present here marks the string
            // as malformed.
            if (text.IndexOf('.') != -1)
                throw CreateInvalidFormatException(strData);

            text = text.Replace('·', '.').Replace('_', ' ');

            // A refusal by the data type is reported as a format error too.
            LemmaReference reference = dt.TryCreateReference(analysis, language, text, homograph);
            if (reference == null)
                throw CreateInvalidFormatException(strData);
            return reference;
        }

        internal static LemmaReference Parse(LemmaDataType dt, string strData)
        {
            string[] parts = strData.Split(new[] { '/' }, 3, StringSplitOptions.None);
            if (parts.Length != 3)
                return null;

            string analysis = parts[0];
            string language = parts[1];
            string text = parts[2];
            string homograph = string.Empty;

            if (text.Length == 0 || text[0] != '/')
            {
                int homographSeparator = text.IndexOf(':');
                if (homographSeparator != -1)
                {
                    if (homographSeparator == text.Length - 1)
                        return null;
                    homograph = text.Substring(homographSeparator + 1);
                    text = text.Substring(0, homographSeparator);
                }
            }

            return dt.TryCreateReference(analysis, language, text, homograph);
        }

        /// <summary>
        /// Writes analysis, language code, text and, when present, a dot and the homograph; dots
        /// and spaces in the text become '·' and '_' so FromData can split on dots, e.g. text "x y"
        /// with homograph "2" under "a" and "el" gives "a.el.x_y.2".
        /// </summary>
        internal string ToData()
        {
            bool hasHomograph = Homograph.Length != 0;
            return Analysis + "." + Language.Language + "." + Text.Replace('.', '·').Replace(' ', '_') +
                (hasHomograph ? "." + Homograph : string.Empty);
        }

        private static FormatException CreateInvalidFormatException(string strData)
        {
            return new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));
        }

        private bool WildcardIntersect(LemmaReference lemmaOther)
        {
            if (IsRegex())
            {
                string strPattern;
                string strOptions;
                int lastSlash = Text.LastIndexOf('/');
                if (lastSlash != 0)
                {
                    strPattern = Text.Substring(1, lastSlash - 1);
                    strOptions = Text.Substring(lastSlash + 1);
                }
                else
                {
                    strPattern = Text.Substring(1);
                    strOptions = string.Empty;
                }
                return WildcardIntersectPattern(lemmaOther, strPattern, strOptions);
            }

            if (IsStandardWildcard())
            {
                // Hebrew uses a variant that does not treat a bracket group ending in 'S' as a
                // character group: for "[S]" only the lone '[' matches, and both it and the ']'
                // end up escaped.
                Regex regexWildcard = GetLemmaLanguage() == LemmaLanguage.Hebrew ? s_regexWildcardHebrew : s_regexWildcard;
                string strPattern = regexWildcard.Replace(Text, WildcardReplacement);
                return WildcardIntersectPattern(lemmaOther, strPattern, string.Empty);
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Turns one wildcard token into regex text: '*' becomes any number of base characters each
        /// with its trailing nonspacing marks, '?' exactly one such character, a group like "[ab]"
        /// stays a group, a lone '[' becomes a literal, and other metacharacters such as '.' or '+'
        /// are escaped.
        /// </summary>
        private static string WildcardReplacement(Match match)
        {
            string strMatch = match.ToString();
            char ch = strMatch[0];
            switch (ch)
            {
            case '*':
                return @"(?:\P{Mn}\p{Mn}*(?!\p{Mn}))*";
            case '?':
                return @"\P{Mn}\p{Mn}*(?!\p{Mn})";
            case '[':
                if (strMatch.Length <= 2)
                    return @"\[";
                return "[" + strMatch.Substring(1, strMatch.Length - 2) + "]";
            default:
                return "\\" + ch;
            }
        }

        /// <summary>
        /// Callers must ensure Text is non-empty, as HasWildcard does.
        /// </summary>
        private bool IsRegex()
        {
            return Text[0] == '/';
        }

        /// <summary>
        /// For Greek and Hebrew, any character of the transliteration set also counts, so text like
        /// "logos" under "el" becomes a pattern of Greek letters; other languages have no such set.
        /// </summary>
        private bool IsStandardWildcard()
        {
            if (Text.IndexOf('*') != -1 || Text.IndexOf('?') != -1 || Text.IndexOf('[') != -1)
                return true;

            Regex regexUntransliterated = s_dictUntransliteratedCharacterRegex.GetValueOrDefault(GetLemmaLanguage());
            return regexUntransliterated != null && regexUntransliterated.IsMatch(Text);
        }

        /// <summary>
        /// The ^(?: )$ wrapper forces a match of the whole text, and a pattern that Regex rejects
        /// with ArgumentException counts as no match.
        /// </summary>
        private bool WildcardIntersectPattern(LemmaReference lemmaOther, string strPattern, string strOptions)
        {
            strPattern = PreprocessPattern(strPattern, strOptions);
            strPattern = "^(?:" + strPattern + ")$";
            try
            {
                return Regex.IsMatch(lemmaOther.Text, strPattern, RegexOptions.CultureInvariant);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Tokenizes the pattern with s_regexRegex, rewrites each token for the lemma language,
        /// then normalizes the whole pattern string.
        /// </summary>
        private string PreprocessPattern(string strPattern, string strOptions)
        {
            LemmaLanguage lemmaLanguage = GetLemmaLanguage();
            strPattern = s_regexRegex.Replace(strPattern, match => PreprocessPatternSegment(match, lemmaLanguage, strOptions));
            strPattern = StringUtility.NormalizeString(strPattern);
            return strPattern;
        }

        /// <summary>
        /// Maps the language code: "el" is Greek, "he" and "arc" are Hebrew, and anything else gets
        /// no transliteration.
        /// </summary>
        private LemmaLanguage GetLemmaLanguage()
        {
            switch (Language.Language)
            {
            case "el":
                return LemmaLanguage.Greek;
            case "he":
            case "arc":
                return LemmaLanguage.Hebrew;
            default:
                return LemmaLanguage.Other;
            }
        }

        /// <summary>
        /// Grouping and quantifier punctuation, including openers like "(?:", passes through;
        /// escapes go whole to the transliteration function, which returns unknown ones such as
        /// \P{Mn} unchanged; bracket groups are rewritten member by member, and plain runs
        /// character by character.
        /// </summary>
        private static string PreprocessPatternSegment(Match match, LemmaLanguage lemmaLanguage, string strOptions)
        {
            string strMatch = match.ToString();
            switch (strMatch[0])
            {
            case '(':
            case ')':
            case ']':
            case '{':
            case '}':
                return strMatch;
            case '\\':
                Func<string, string> fnUntransliterateCharacter = s_dictUntransliterateCharacter.GetValueOrDefault(lemmaLanguage);
                return fnUntransliterateCharacter != null ? fnUntransliterateCharacter(strMatch) : strMatch;
            case '[':
                return PreprocessPatternSegmentCharacterGroup(strMatch, lemmaLanguage, strOptions);
            default:
                return PreprocessPatternSegmentText(strMatch, lemmaLanguage, strOptions);
            }
        }

        private static string PreprocessPatternSegmentText(string strMatch, LemmaLanguage lemmaLanguage, string strOptions)
        {
            Regex regexUntransliterated = s_dictUntransliteratedCharacterRegex.GetValueOrDefault(lemmaLanguage);
            Func<string, string> fnUntransliterateCharacter = s_dictUntransliterateCharacter.GetValueOrDefault(lemmaLanguage);
            if (regexUntransliterated == null || fnUntransliterateCharacter == null)
                return strMatch;

            // For Greek, the run "lo" becomes the Greek letters for l and o, while characters
            // outside the transliteration set, such as '*', stay as they are.
            return regexUntransliterated.Replace(strMatch, match => fnUntransliterateCharacter(match.ToString()));
        }

        /// <summary>
        /// Rewrites the inside of a bracket group; a transliteration that is itself a group loses
        /// its brackets so it merges into this one, e.g. Greek "[as]" becomes one group of alpha
        /// and both sigma forms. Escaped members are kept unchanged.
        /// </summary>
        private static string PreprocessPatternSegmentCharacterGroup(string strMatch, LemmaLanguage lemmaLanguage, string strOptions)
        {
            Func<string, string> fnUntransliterateCharacter = s_dictUntransliterateCharacter.GetValueOrDefault(lemmaLanguage);
            if (fnUntransliterateCharacter == null || strMatch.Length < 2)
                return strMatch;

            string strGroup = s_regexCharacterGroup.Replace(strMatch.Substring(1, strMatch.Length - 2), match =>
            {
                string strCharacter = match.ToString();
                if (strCharacter[0] == '\\')
                    return strCharacter;

                string strUntransliterated = fnUntransliterateCharacter(match.ToString());
                if (strUntransliterated[0] != '[' || strUntransliterated.Length <= 2)
                    return strUntransliterated;
                return strUntransliterated.Substring(1, strUntransliterated.Length - 2);
            });
            return "[" + strGroup + "]";
        }

        /// <summary>
        /// Maps one Greek transliteration token, bare or escaped, to a Greek letter, a combining
        /// mark or a small group of alternatives; unlisted tokens are returned unchanged.
        /// </summary>
        private static string UntransliterateGreekCharacter(string str)
        {
            switch (str)
            {
            case "\\\\":
                return "̀";
            case "/":
            case "\\/":
                return "́";
            case "=":
            case "\\=":
            case "~":
            case "\\~":
                return "[̃̑͂]";
            case "]":
            case "\\]":
                return "̓";
            case "[":
            case "\\[":
                return "̔";
            case "j":
                return "[ͺͅ]";
            case "A":
                return "Α";
            case "B":
                return "Β";
            case "G":
                return "Γ";
            case "D":
                return "Δ";
            case "E":
                return "Ε";
            case "Z":
                return "Ζ";
            case "H":
                return "Η";
            case "Q":
                return "Θ";
            case "I":
                return "Ι";
            case "K":
                return "Κ";
            case "L":
                return "Λ";
            case "M":
                return "Μ";
            case "N":
                return "Ν";
            case "X":
                return "Ξ";
            case "O":
                return "Ο";
            case "P":
                return "Π";
            case "R":
                return "Ρ";
            case "S":
                return "Σ";
            case "T":
                return "Τ";
            case "U":
                return "Υ";
            case "F":
                return "Φ";
            case "C":
                return "Χ";
            case "Y":
                return "Ψ";
            case "W":
                return "Ω";
            case "a":
                return "α";
            case "b":
                return "β";
            case "g":
                return "γ";
            case "d":
                return "δ";
            case "e":
                return "ε";
            case "z":
                return "ζ";
            case "h":
                return "η";
            case "q":
                return "θ";
            case "i":
                return "ι";
            case "k":
                return "κ";
            case "l":
                return "λ";
            case "m":
                return "μ";
            case "n":
                return "ν";
            case "x":
                return "ξ";
            case "o":
                return "ο";
            case "p":
                return "π";
            case "r":
                return "ρ";
            case "v":
            case "s":
                return "[ςσ]";
            case "t":
                return "τ";
            case "u":
                return "υ";
            case "f":
                return "φ";
            case "c":
                return "χ";
            case "y":
                return "ψ";
            case "w":
                return "ω";
            default:
                return str;
            }
        }

        /// <summary>
        /// Maps one Hebrew transliteration token, bare or escaped, to a Hebrew letter, point or
        /// mark, or to a group of alternatives; unlisted tokens are returned unchanged.
        /// </summary>
        private static string UntransliterateHebrewCharacter(string str)
        {
            switch (str)
            {
            case ",":
            case "\\,":
            case "<":
            case "\\<":
                return "ְ";
            case "D":
                return "ֱ";
            case "L":
                return "ֲ";
            case "Z":
                return "ֳ";
            case "i":
            case "I":
                return "ִ";
            case "E":
                return "ֵ";
            case "e":
                return "ֶ";
            case "a":
                return "ַ";
            case "A":
            case "o":
                return "[ָׇ]";
            case "O":
                return "[ֹֺ]";
            case "u":
                return "ֻ";
            case "\\.":
            case ">":
            case "\\>":
                return "ּ";
            case "-":
            case "\\-":
                return "־";
            case "\\]":
                return "ׁ";
            case "\\[":
                return "ׂ";
            case "'":
            case "\\'":
                return "א";
            case "b":
                return "ב";
            case "g":
                return "ג";
            case "d":
                return "ד";
            case "h":
                return "ה";
            case "w":
            case "v":
                return "ו";
            case "z":
                return "ז";
            case "H":
            case "j":
                return "ח";
            case "f":
            case "T":
                return "ט";
            case "y":
                return "י";
            case "K":
                return "ך";
            case "k":
                return "כ";
            case "l":
                return "ל";
            case "M":
                return "ם";
            case "m":
                return "מ";
            case "N":
                return "ן";
            case "n":
                return "נ";
            case "s":
                return "ס";
            case "`":
            case "\\`":
            case "\"":
            case "\\\"":
                return "ע";
            case "P":
                return "ף";
            case "p":
                return "פ";
            case "C":
                return "ץ";
            case "c":
                return "צ";
            case "q":
                return "ק";
            case "r":
                return "ר";
            case "S":
                return "ש";
            case "t":
                return "ת";
            default:
                return str;
            }
        }

        private enum LemmaLanguage
        {
            Other = 0,
            Greek = 1,
            Hebrew = 2,
        }

        /// <summary>
        /// Per-language transliteration functions; LemmaLanguage.Other has no entry, so its
        /// patterns stay as written.
        /// </summary>
        static readonly SortedList<LemmaLanguage, Func<string, string>> s_dictUntransliterateCharacter = new SortedList<LemmaLanguage, Func<string, string>>
        {
            { LemmaLanguage.Greek, UntransliterateGreekCharacter },
            { LemmaLanguage.Hebrew, UntransliterateHebrewCharacter },
        };

        /// <summary>
        /// Per-language sets of transliteration characters, used both to decide whether text is a
        /// wildcard and to find the characters to rewrite.
        /// </summary>
        static readonly SortedList<LemmaLanguage, Regex> s_dictUntransliteratedCharacterRegex = new SortedList<LemmaLanguage, Regex>
        {
            { LemmaLanguage.Greek, new Regex(@"[a-zA-Z\\/=~\[\]]", RegexOptions.CultureInvariant) },
            { LemmaLanguage.Hebrew, new Regex(@"[a-zA-Z,\.<>\-\[\]'`""]", RegexOptions.CultureInvariant) },
        };

        /// <summary>
        /// Tokenizer for a .NET regex pattern: each match is one escape sequence, bracket group,
        /// brace quantifier, group opener such as "(?:" or "(?&lt;name&gt;", run of ordinary
        /// characters or leftover single character, so transliteration never splits an escape or
        /// touches syntax.
        /// </summary>
        static readonly Regex s_regexRegex = new Regex(
            "\n" +
            "(?:\n" +
            "\t\\\\ # backslash\n" +
            "    (?:\n" +
            "\t[0-9][0-9]?[0-9]? # backreference or octal\n" +
            "\t|\n" +
            "\tx[0-9a-fA-F]{2} # hex ASCII\n" +
            "\t|\n" +
            "\tc[a-zA-Z] # ASCII control character\n" +
            "\t|\n" +
            "\tk<[^>]+> # backreference\n" +
            "\t|\n" +
            "\tk'[^']+' # backreference\n" +
            "\t|\n" +
            "\tu[0-9a-fA-F]{4} # hex Unicode\n" +
            "\t|\n" +
            "\t[pP]\\{[^\\}]+\\} # Unicode general category\n" +
            "\t|\n" +
            "\t. # special or escaped character\n" +
            "\t)\n" +
            "|\n" +
            "\t\\[(?:\\\\.|(?:\\[(?:\\\\.|.)*?\\])|.)*?\\] # character groups\n" +
            "|\n" +
            "\t\\{(?:\\\\.|.)*?\\} # character groups\n" +
            "|\n" +
            "\t\\(\\? # special group\n" +
            "\t(?:\n" +
            "\t[:=!>] # miscellaneous\n" +
            "\t|\n" +
            "\t<[=!] # miscellaneous\n" +
            "\t|\n" +
            "\t<[^>]+> # subexpression\n" +
            "\t|\n" +
            "\t'[^']+' # subexpression\n" +
            "\t|\n" +
            "\t[a-z]+(?:-[a-z]+)?:? # options\n" +
            "\t|\n" +
            "\t-[a-z]+:? # options\n" +
            "\t)?\n" +
            "|\n" +
            "\t[^\\\\\\[\\]\\{\\}\\(\\)]+ # runs of anything else\n" +
            "|\n" +
            "\t. # single character if we must\n" +
            ")\n",
            RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Tokenizer for the inside of a bracket group: one escape sequence or one single character
        /// per match.
        /// </summary>
        static readonly Regex s_regexCharacterGroup = new Regex(
            "\n" +
            "(?:\n" +
            "\t\\\\ # backslash\n" +
            "    (?:\n" +
            "\t[0-9][0-9]?[0-9]? # backreference or octal\n" +
            "\t|\n" +
            "\tx[0-9a-fA-F]{2} # hex ASCII\n" +
            "\t|\n" +
            "\tc[a-zA-Z] # ASCII control character\n" +
            "\t|\n" +
            "\tu[0-9a-fA-F]{4} # hex Unicode\n" +
            "\t|\n" +
            "\t[pP]\\{[^\\}]+\\} # Unicode general category\n" +
            "\t|\n" +
            "\t. # special or escaped character\n" +
            "\t)\n" +
            "|\n" +
            "\t. # single character\n" +
            ")\n",
            RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// Matches a wildcard metacharacter, a bracket group with at least one member, or a lone
        /// '[', each handed to WildcardReplacement.
        /// </summary>
        static readonly Regex s_regexWildcard = new Regex(@"[\\\(\)\{\}\]\.\+\*\?]|\[([^\[]+?)\]|\[", RegexOptions.CultureInvariant);

        static readonly Regex s_regexWildcardHebrew = new Regex(@"[\\\(\)\{\}\]\.\+\*\?]|\[([^\[]*?)[^S\[]\]|\[", RegexOptions.CultureInvariant);

        /// <summary>
        /// Each step of the chain runs only when all earlier ones tie; text is compared by code
        /// point, the other parts ordinally or by language.
        /// </summary>
        static readonly Func<LemmaReference, LemmaReference, int> s_comparison = ComparisonUtility.CreateChainedComparison<LemmaReference>(
            (left, right) => string.CompareOrdinal(left.Analysis, right.Analysis),
            (left, right) => left.Language.CompareTo(right.Language),
            (left, right) => StringUtility.CompareByCodePoint(left.Text, right.Text),
            (left, right) => string.CompareOrdinal(left.Homograph, right.Homograph));

        /// <summary>
        /// The data type that created this reference; Equals, CompareTo and Intersects require this
        /// same instance.
        /// </summary>
        readonly LemmaDataType m_dt;
    }
}
