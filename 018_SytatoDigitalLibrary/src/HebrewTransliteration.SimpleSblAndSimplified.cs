/*
 * Converts pointed Hebrew text into Latin letters in three styles, one method per style, all built
 * the same way. Each method reads the input from the front and tests a chain of regular
 * expressions anchored with ^; the first one that fits is passed, with the running remainder and
 * the output by reference, to TranslitCharacter along with its replacement text. The three methods
 * share the same patterns, test order and fallback handling, and differ only in the letters they
 * emit. Numeric character references are dropped, and characters with no rule are copied through
 * unchanged; both cases are written to Log.Debug together with the whole original input.
 */
using System.Text.RegularExpressions;
using System.Diagnostics;
using Sytato.Globalization;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
    public static partial class HebrewTransliteration
    {
        /// <summary>
        /// General style, plain ASCII only: alef and ayin both become an apostrophe, he and het
        /// both become h, tet and tav both t, samek and sin both s, tsadi becomes ts, and shin
        /// becomes sh. Because several letters share one output, the result cannot be mapped back
        /// to the Hebrew. Example: "שׁלם" gives "sh" for the dotted shin, "l" for lamed and "m" for
        /// the final mem, so the result is "shlm".
        /// </summary>
        static string SimpleTransliterationSBLGeneral(string strInitial)
        {
            // strRunning is the part still to be read, and strInitial is never changed, so every
            // log entry can quote the full input. A null argument throws at the Length check
            // below, before any rule runs.
            string strRunning = strInitial;
            // Output is built up only through the ref argument to TranslitCharacter; an empty
            // input never enters the loop and returns "".
            string strReturn = "";

            // The loop stops only when strRunning is empty, so each branch depends on
            // TranslitCharacter taking at least the matched text off the front. Because the last
            // branch accepts any single character, every pass takes some branch. Within a letter,
            // the forms with a following mark are tested before the bare letter so that letter and
            // mark are consumed as one unit. If the bare ש were tested first, "שׂ" would emit
            // "sh", and its dot, which has no rule of its own, would reach the fallback. It would
            // then be copied into the output and logged. Of the pointing marks, only those in the
            // "others" group are removed; any other vowel point falls through to the last branch.
            while (strRunning.Length > 0)
            {
                // alef
                if (Regex.IsMatch(strRunning, @"^א")) TranslitCharacter(ref strRunning, ref strReturn, @"^א", "", @"'");

                // bet
                else if (Regex.IsMatch(strRunning, @"^בּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^בּ", "", "b");
                else if (Regex.IsMatch(strRunning, @"^בֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^בֿ", "", "b");
                else if (Regex.IsMatch(strRunning, @"^ב")) TranslitCharacter(ref strRunning, ref strReturn, @"^ב", "", "b");

                // gimel
                else if (Regex.IsMatch(strRunning, @"^גּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^גּ", "", @"g");
                else if (Regex.IsMatch(strRunning, @"^גֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^גֿ", "", @"g");
                else if (Regex.IsMatch(strRunning, @"^ג")) TranslitCharacter(ref strRunning, ref strReturn, @"^ג", "", @"g");

                // dalet
                else if (Regex.IsMatch(strRunning, @"^דּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^דּ", "", @"d");
                else if (Regex.IsMatch(strRunning, @"^דֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^דֿ", "", @"d");
                else if (Regex.IsMatch(strRunning, @"^ד")) TranslitCharacter(ref strRunning, ref strReturn, @"^ד", "", @"d");

                // he
                else if (Regex.IsMatch(strRunning, @"^ה")) TranslitCharacter(ref strRunning, ref strReturn, @"^ה", "", @"h");

                // vav
                else if (Regex.IsMatch(strRunning, @"^[וו]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[וו]", "", @"w");

                // zayin
                else if (Regex.IsMatch(strRunning, @"^ז")) TranslitCharacter(ref strRunning, ref strReturn, @"^ז", "", @"z");

                // het
                else if (Regex.IsMatch(strRunning, @"^[חח]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[חח]", "", @"h");

                // tet
                else if (Regex.IsMatch(strRunning, @"^[טט]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[טט]", "", @"t");

                // yod
                else if (Regex.IsMatch(strRunning, @"^י")) TranslitCharacter(ref strRunning, ref strReturn, @"^י", "", @"y");

                // kaf
                else if (Regex.IsMatch(strRunning, @"^[ךכ]ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ךכ]ּ", "", @"k");
                else if (Regex.IsMatch(strRunning, @"^[כך]ֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[כך]ֿ", "", @"k");
                else if (Regex.IsMatch(strRunning, @"^[כך]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[כך]", "", @"k");

                // lamed
                else if (Regex.IsMatch(strRunning, @"^ל")) TranslitCharacter(ref strRunning, ref strReturn, @"^ל", "", @"l");

                // mem
                else if (Regex.IsMatch(strRunning, @"^[מם]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[מם]", "", @"m");

                // nun
                else if (Regex.IsMatch(strRunning, @"^[נן]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[נן]", "", @"n");

                // samek
                else if (Regex.IsMatch(strRunning, @"^ס")) TranslitCharacter(ref strRunning, ref strReturn, @"^ס", "", @"s");

                // ayin
                else if (Regex.IsMatch(strRunning, @"^[ע" + "\u05e2" + "]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ע" + "\u05e2" + "]", "", @"'");

                // pe
                else if (Regex.IsMatch(strRunning, @"^[ףפ]ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]ּ", "", @"p");
                else if (Regex.IsMatch(strRunning, @"^[ףפ]ֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]ֿ", "", @"p");
                else if (Regex.IsMatch(strRunning, @"^[ףפ]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]", "", @"p");

                // tsadi
                else if (Regex.IsMatch(strRunning, @"^[צץ]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[צץ]", "", @"ts");

                // qof
                else if (Regex.IsMatch(strRunning, @"^ק")) TranslitCharacter(ref strRunning, ref strReturn, @"^ק", "", @"q");

                // resh
                else if (Regex.IsMatch(strRunning, @"^ר")) TranslitCharacter(ref strRunning, ref strReturn, @"^ר", "", @"r");

                // shin
                else if (Regex.IsMatch(strRunning, @"^שׂ")) TranslitCharacter(ref strRunning, ref strReturn, @"^שׂ", "", @"s");
                else if (Regex.IsMatch(strRunning, @"^שׁ")) TranslitCharacter(ref strRunning, ref strReturn, @"^שׁ", "", @"sh");
                else if (Regex.IsMatch(strRunning, @"^ש")) TranslitCharacter(ref strRunning, ref strReturn, @"^ש", "", @"sh");

                // tau
                else if (Regex.IsMatch(strRunning, @"^תּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^תּ", "", "t");
                else if (Regex.IsMatch(strRunning, @"^תֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^תֿ", "", "t");
                else if (Regex.IsMatch(strRunning, @"^ת")) TranslitCharacter(ref strRunning, ref strReturn, @"^ת", "", @"t");

                // others
                else if (Regex.IsMatch(strRunning, @"^־")) TranslitCharacter(ref strRunning, ref strReturn, @"^־", "", @"-");
                else if (Regex.IsMatch(strRunning, @"^ְ")) TranslitCharacter(ref strRunning, ref strReturn, @"^ְ", "", "");
                else if (Regex.IsMatch(strRunning, @"^ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^ּ", "", "");

                else if (Regex.IsMatch(strRunning, @"^(&#[0-9]+;)"))
                {
                    // The whole reference is captured before it is consumed, because it is needed
                    // for the log. For example, "&#123;" is taken as one unit, not as six
                    // characters.
                    string strControl = Regex.Match(strRunning, @"^(&#[0-9]+;)").Value;
                    // The replacement is empty, so the whole reference disappears from the output.
                    // For example, "ל&#65;" yields just "l".
                    TranslitCharacter(ref strRunning, ref strReturn, @"^(&#[0-9]+;)", "", "");
                    // One entry is written for each reference found, each quoting the complete
                    // input, so a string with many references logs many times.
                    Log.Debug("Unhandled Simple translit character " + strControl + " in " + strInitial);
                }

                else
                {
                    // By default . does not match \n, so the alternation is needed to let the
                    // fallback accept line breaks as well. Group 1 holds exactly one UTF-16 char,
                    // so a character outside the Basic Multilingual Plane is handled as two
                    // separate passes.
                    string strClip = Regex.Match(strRunning, @"^(.|[\n\r])").Groups[1].Value;
                    // The pattern and its replacement are the same character, so it passes through
                    // unchanged. This covers spaces, punctuation, Latin text and any vowel point
                    // that has no rule above.
                    TranslitCharacter(ref strRunning, ref strReturn, @"^(.|[\n\r])", "", strClip);
                    // Ordinary spaces also reach this branch, so every space in normal text
                    // produces its own debug entry.
                    Log.Debug("Unhandled Simple Translit character " + strClip + " in " + strInitial);
                }
            }

            // The string holds the pieces in input order: the replacement for each matched rule,
            // or the original character for each unmatched one.
            return strReturn;
        }

        /// <summary>
        /// Academic style marks the letters that General merges by adding diacritics: ʾ for alef, ʿ
        /// for ayin, ḥ for het, ṭ for tet, ṣ for tsadi, ś for sin and š for shin. This keeps he and
        /// het, and samek and sin, apart. The output contains non-ASCII characters, so callers must
        /// handle Unicode text. Example: "שׁלם" becomes "šlm", while "חלם" becomes "ḥlm".
        /// </summary>
        static string SimpleTransliterationSBLAcademic(string strInitial)
        {
            // Like the General method, the input is kept whole in strInitial for logging, and the
            // remainder shrinks as rules match.
            string strRunning = strInitial;
            string strReturn = "";

            // Test order follows the General method, with marked forms before bare letters. A shin
            // with no dot gives š, the same as a shin with the right-hand dot, so undotted text is
            // always read as shin and never as sin.
            while (strRunning.Length > 0)
            {
                // alef
                if (Regex.IsMatch(strRunning, @"^א")) TranslitCharacter(ref strRunning, ref strReturn, @"^א", "", @"ʾ");

                // bet
                else if (Regex.IsMatch(strRunning, @"^בּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^בּ", "", "b");
                else if (Regex.IsMatch(strRunning, @"^בֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^בֿ", "", "b");
                else if (Regex.IsMatch(strRunning, @"^ב")) TranslitCharacter(ref strRunning, ref strReturn, @"^ב", "", "b");

                // gimel
                else if (Regex.IsMatch(strRunning, @"^גּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^גּ", "", @"g");
                else if (Regex.IsMatch(strRunning, @"^גֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^גֿ", "", @"g");
                else if (Regex.IsMatch(strRunning, @"^ג")) TranslitCharacter(ref strRunning, ref strReturn, @"^ג", "", @"g");

                // dalet
                else if (Regex.IsMatch(strRunning, @"^דּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^דּ", "", @"d");
                else if (Regex.IsMatch(strRunning, @"^דֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^דֿ", "", @"d");
                else if (Regex.IsMatch(strRunning, @"^ד")) TranslitCharacter(ref strRunning, ref strReturn, @"^ד", "", @"d");

                // he
                else if (Regex.IsMatch(strRunning, @"^ה")) TranslitCharacter(ref strRunning, ref strReturn, @"^ה", "", @"h");

                // vav
                else if (Regex.IsMatch(strRunning, @"^[וו]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[וו]", "", @"w");

                // zayin
                else if (Regex.IsMatch(strRunning, @"^ז")) TranslitCharacter(ref strRunning, ref strReturn, @"^ז", "", @"z");

                // het
                else if (Regex.IsMatch(strRunning, @"^[חח]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[חח]", "", @"ḥ");

                // tet
                else if (Regex.IsMatch(strRunning, @"^[טט]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[טט]", "", @"ṭ");

                // yod
                else if (Regex.IsMatch(strRunning, @"^י")) TranslitCharacter(ref strRunning, ref strReturn, @"^י", "", @"y");

                // kaf
                else if (Regex.IsMatch(strRunning, @"^[כך]ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[כך]ּ", "", @"k");
                else if (Regex.IsMatch(strRunning, @"^[כך]ֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[כך]ֿ", "", @"k");
                else if (Regex.IsMatch(strRunning, @"^[כך]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[כך]", "", @"k");

                // lamed
                else if (Regex.IsMatch(strRunning, @"^ל")) TranslitCharacter(ref strRunning, ref strReturn, @"^ל", "", @"l");

                // mem
                else if (Regex.IsMatch(strRunning, @"^[מם]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[מם]", "", @"m");

                // nun
                else if (Regex.IsMatch(strRunning, @"^[נן]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[נן]", "", @"n");

                // samek
                else if (Regex.IsMatch(strRunning, @"^ס")) TranslitCharacter(ref strRunning, ref strReturn, @"^ס", "", @"s");

                // ayin
                else if (Regex.IsMatch(strRunning, @"^[ע" + "\u05e2" + "]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ע" + "\u05e2" + "]", "", @"ʿ");

                // pe
                else if (Regex.IsMatch(strRunning, @"^[ףפ]ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]ּ", "", @"p");
                else if (Regex.IsMatch(strRunning, @"^[ףפ]ֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]ֿ", "", @"p");
                else if (Regex.IsMatch(strRunning, @"^[ףפ]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]", "", @"p");

                // tsadi
                else if (Regex.IsMatch(strRunning, @"^[צץ]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[צץ]", "", @"ṣ");

                // qof
                else if (Regex.IsMatch(strRunning, @"^ק")) TranslitCharacter(ref strRunning, ref strReturn, @"^ק", "", @"q");

                // resh
                else if (Regex.IsMatch(strRunning, @"^ר")) TranslitCharacter(ref strRunning, ref strReturn, @"^ר", "", @"r");

                // shin
                else if (Regex.IsMatch(strRunning, @"^שׂ")) TranslitCharacter(ref strRunning, ref strReturn, @"^שׂ", "", @"ś");
                else if (Regex.IsMatch(strRunning, @"^שׁ")) TranslitCharacter(ref strRunning, ref strReturn, @"^שׁ", "", @"š");
                else if (Regex.IsMatch(strRunning, @"^ש")) TranslitCharacter(ref strRunning, ref strReturn, @"^ש", "", @"š");

                // tau
                else if (Regex.IsMatch(strRunning, @"^תּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^תּ", "", "t");
                else if (Regex.IsMatch(strRunning, @"^תֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^תֿ", "", "t");
                else if (Regex.IsMatch(strRunning, @"^ת")) TranslitCharacter(ref strRunning, ref strReturn, @"^ת", "", @"t");

                // others
                else if (Regex.IsMatch(strRunning, @"^־")) TranslitCharacter(ref strRunning, ref strReturn, @"^־", "", @"-");
                else if (Regex.IsMatch(strRunning, @"^ְ")) TranslitCharacter(ref strRunning, ref strReturn, @"^ְ", "", "");
                else if (Regex.IsMatch(strRunning, @"^ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^ּ", "", "");

                else if (Regex.IsMatch(strRunning, @"^(&#[0-9]+;)"))
                {
                    // The match is read before TranslitCharacter runs because strRunning has
                    // already lost the reference once that call returns.
                    string strControl = Regex.Match(strRunning, @"^(&#[0-9]+;)").Value;
                    // The reference is removed with no output, just as in the General style.
                    TranslitCharacter(ref strRunning, ref strReturn, @"^(&#[0-9]+;)", "", "");
                    // The message text is the same as in the other two methods, so log entries do
                    // not show which style produced them.
                    Log.Debug("Unhandled Simple translit character " + strControl + " in " + strInitial);
                }

                else
                {
                    // The \n and \r alternatives let a line break pass through here, since . alone
                    // would not match it.
                    string strClip = Regex.Match(strRunning, @"^(.|[\n\r])").Groups[1].Value;
                    // Any character without a rule is copied unchanged into the output; in this
                    // style that includes unmarked vowel points.
                    TranslitCharacter(ref strRunning, ref strReturn, @"^(.|[\n\r])", "", strClip);
                    // One entry is written per unmatched character, with the full input attached.
                    Log.Debug("Unhandled Simple Translit character " + strClip + " in " + strInitial);
                }
            }

            // The result may mix the academic letters with unconverted characters copied through
            // by the fallback.
            return strReturn;
        }

        /// <summary>
        /// Simplified style matches the General style letter for letter except for het, which
        /// becomes "ch", so he (h) and het can be told apart. Alef and ayin still both become an
        /// apostrophe, and tet and tav both become t. Example: "חלם" becomes "chlm" here, but "hlm"
        /// in the General style.
        /// </summary>
        static string SimpleTransliterationSimplified(string strInitial)
        {
            // The input is held unchanged for the log messages while the copy in strRunning is
            // shortened.
            string strRunning = strInitial;
            string strReturn = "";

            // The loop ends only when every character has been consumed by some branch, with the
            // single-character fallback at the end. Marked forms are tested before bare letters,
            // so a letter and its mark leave the input together.
            while (strRunning.Length > 0)
            {
                // alef
                if (Regex.IsMatch(strRunning, @"^א")) TranslitCharacter(ref strRunning, ref strReturn, @"^א", "", @"'");

                // bet
                else if (Regex.IsMatch(strRunning, @"^בּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^בּ", "", "b");
                else if (Regex.IsMatch(strRunning, @"^בֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^בֿ", "", "b");
                else if (Regex.IsMatch(strRunning, @"^ב")) TranslitCharacter(ref strRunning, ref strReturn, @"^ב", "", "b");

                // gimel
                else if (Regex.IsMatch(strRunning, @"^גּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^גּ", "", @"g");
                else if (Regex.IsMatch(strRunning, @"^גֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^גֿ", "", @"g");
                else if (Regex.IsMatch(strRunning, @"^ג")) TranslitCharacter(ref strRunning, ref strReturn, @"^ג", "", @"g");

                // dalet
                else if (Regex.IsMatch(strRunning, @"^דּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^דּ", "", @"d");
                else if (Regex.IsMatch(strRunning, @"^דֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^דֿ", "", @"d");
                else if (Regex.IsMatch(strRunning, @"^ד")) TranslitCharacter(ref strRunning, ref strReturn, @"^ד", "", @"d");

                // he
                else if (Regex.IsMatch(strRunning, @"^ה")) TranslitCharacter(ref strRunning, ref strReturn, @"^ה", "", @"h");

                // vav
                else if (Regex.IsMatch(strRunning, @"^[וו]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[וו]", "", @"w");

                // zayin
                else if (Regex.IsMatch(strRunning, @"^ז")) TranslitCharacter(ref strRunning, ref strReturn, @"^ז", "", @"z");

                // het
                else if (Regex.IsMatch(strRunning, @"^[חח]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[חח]", "", @"ch");

                // tet
                else if (Regex.IsMatch(strRunning, @"^[טט]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[טט]", "", @"t");

                // yod
                else if (Regex.IsMatch(strRunning, @"^י")) TranslitCharacter(ref strRunning, ref strReturn, @"^י", "", @"y");

                // kaf
                else if (Regex.IsMatch(strRunning, @"^[כך]ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[כך]ּ", "", @"k");
                else if (Regex.IsMatch(strRunning, @"^[כך]ֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[כך]ֿ", "", @"k");
                else if (Regex.IsMatch(strRunning, @"^[כך]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[כך]", "", @"k");

                // lamed
                else if (Regex.IsMatch(strRunning, @"^ל")) TranslitCharacter(ref strRunning, ref strReturn, @"^ל", "", @"l");

                // mem
                else if (Regex.IsMatch(strRunning, @"^[מם]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[מם]", "", @"m");

                // nun
                else if (Regex.IsMatch(strRunning, @"^[נן]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[נן]", "", @"n");

                // samek
                else if (Regex.IsMatch(strRunning, @"^ס")) TranslitCharacter(ref strRunning, ref strReturn, @"^ס", "", @"s");

                // ayin
                else if (Regex.IsMatch(strRunning, @"^[ע" + "\u05e2" + "]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ע" + "\u05e2" + "]", "", "'");

                // pe
                else if (Regex.IsMatch(strRunning, @"^[ףפ]ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]ּ", "", @"p");
                else if (Regex.IsMatch(strRunning, @"^[ףפ]ֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]ֿ", "", @"p");
                else if (Regex.IsMatch(strRunning, @"^[ףפ]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[ףפ]", "", @"p");

                // tsadi
                else if (Regex.IsMatch(strRunning, @"^[צץ]")) TranslitCharacter(ref strRunning, ref strReturn, @"^[צץ]", "", @"ts");

                // qof
                else if (Regex.IsMatch(strRunning, @"^ק")) TranslitCharacter(ref strRunning, ref strReturn, @"^ק", "", @"q");

                // resh
                else if (Regex.IsMatch(strRunning, @"^ר")) TranslitCharacter(ref strRunning, ref strReturn, @"^ר", "", @"r");

                // shin
                else if (Regex.IsMatch(strRunning, @"^שׂ")) TranslitCharacter(ref strRunning, ref strReturn, @"^שׂ", "", @"s");
                else if (Regex.IsMatch(strRunning, @"^שׁ")) TranslitCharacter(ref strRunning, ref strReturn, @"^שׁ", "", @"sh");
                else if (Regex.IsMatch(strRunning, @"^ש")) TranslitCharacter(ref strRunning, ref strReturn, @"^ש", "", @"sh");

                // tau
                else if (Regex.IsMatch(strRunning, @"^תּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^תּ", "", "t");
                else if (Regex.IsMatch(strRunning, @"^תֿ")) TranslitCharacter(ref strRunning, ref strReturn, @"^תֿ", "", "t");
                else if (Regex.IsMatch(strRunning, @"^ת")) TranslitCharacter(ref strRunning, ref strReturn, @"^ת", "", @"t");

                // others
                else if (Regex.IsMatch(strRunning, @"^־")) TranslitCharacter(ref strRunning, ref strReturn, @"^־", "", @"-");
                else if (Regex.IsMatch(strRunning, @"^ְ")) TranslitCharacter(ref strRunning, ref strReturn, @"^ְ", "", "");
                else if (Regex.IsMatch(strRunning, @"^ּ")) TranslitCharacter(ref strRunning, ref strReturn, @"^ּ", "", "");

                else if (Regex.IsMatch(strRunning, @"^(&#[0-9]+;)"))
                {
                    // The reference is captured first, since the call on the next line removes it
                    // from strRunning.
                    string strControl = Regex.Match(strRunning, @"^(&#[0-9]+;)").Value;
                    // An empty replacement means the reference leaves no trace in the output.
                    TranslitCharacter(ref strRunning, ref strReturn, @"^(&#[0-9]+;)", "", "");
                    // The full input is attached so that the log entry can be traced back to its
                    // source text.
                    Log.Debug("Unhandled Simple translit character " + strControl + " in " + strInitial);
                }

                else
                {
                    // The alternation is there so the fallback also matches newline and carriage
                    // return, which . skips by default.
                    string strClip = Regex.Match(strRunning, @"^(.|[\n\r])").Groups[1].Value;
                    // The captured character is written back as its own replacement, keeping text
                    // that has no rule unchanged.
                    TranslitCharacter(ref strRunning, ref strReturn, @"^(.|[\n\r])", "", strClip);
                    // Each unmatched character gets its own entry, including spaces and vowel
                    // points without a rule.
                    Log.Debug("Unhandled Simple Translit character " + strClip + " in " + strInitial);
                }
            }

            // This method's output differs from the General method's only where a het occurs.
            return strReturn;
        }
    }
}
