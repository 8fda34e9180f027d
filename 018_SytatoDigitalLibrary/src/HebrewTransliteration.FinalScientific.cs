/*
 * Turns Hebrew text, given as raw letters and points mixed with &name; tokens, into a scientific
 * Latin transliteration, one leading piece at a time. The single private method keeps a working
 * copy of the input and tests an ordered chain of anchored regular expressions against its start.
 * The first pattern that matches is passed to TranslitCharacter along with the Latin text to add
 * to the output. Order in the chain matters: longer patterns come before the shorter patterns they
 * begin with. Input that no pattern handles is copied through or dropped, and it is logged at
 * debug level.
 */
using System;
using System.Text.RegularExpressions;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
    /// <summary>Makes transliteration of Hebrew.</summary>
    public static partial class HebrewTransliteration
    {
        /// <summary>
        /// Returns the transliteration of strInitial built left to right. An empty input skips the
        /// loop and returns "". A null input throws NullReferenceException on the first Length
        /// check.
        /// </summary>
        private static String FinalTransliterationScientific(String strInitial)
        {
            // strHold is consumed as the loop runs, while strInitial stays untouched so each debug
            // message can show the whole source string.
            String strHold = strInitial;
            String strOutput = "";

            // Ends only when every character has been consumed. Each branch relies on
            // TranslitCharacter removing the matched prefix from strHold. Any branch that failed
            // to do so would match again on the next pass and the loop would never end. The final
            // else branch matches any single character, so some branch always applies.
            while (strHold.Length != 0)
            {
                // Each branch checks with IsMatch and then passes the same pattern to
                // TranslitCharacter. The two strings must stay identical, or the text consumed
                // would differ from the text that was tested.
                if (Regex.IsMatch(strHold, "^א"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^א", "", "ʾ");
                }
                else if (Regex.IsMatch(strHold, "^&ww;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^&ww;", "", "w");
                }
                else if (Regex.IsMatch(strHold, "^&jhrq;ם&ccnt;"))
                {
                    // This three-token pattern must come before the bare &jhrq; branch below,
                    // which would otherwise take only its first token. It adds nothing by itself.
                    // Instead, what is appended depends on the end of the output built so far.
                    TranslitCharacter(ref strHold, ref strOutput, "^&jhrq;ם&ccnt;", "", "");
                    // Checks whether the output ends in "la", then a combining macron or caron,
                    // then "·". Example: output "…lā·" matches, the trailing "·" is dropped and
                    // "ʹ·[y]im" is added, giving "…lāʹ·[y]im". Output such as "…ḇā" does not match
                    // and becomes "…ḇā[y]imʹ".
                    if (Regex.IsMatch(strOutput, "la(̄|̌)·$"))
                    {
                        Regex r = new Regex("·$");
                        // The pattern is anchored at the end, so at most one "·" can match. The
                        // count of 1 therefore removes exactly the final dot and leaves any
                        // earlier dots in place.
                        strOutput = r.Replace(strOutput, "", 1);
                        strOutput += "ʹ·[y]im";
                    }
                    else strOutput += "[y]imʹ";
                }
                else if (Regex.IsMatch(strHold, "^&jhrq;")) TranslitCharacter(ref strHold, ref strOutput, "^&jhrq;", "", "[y]i");
                else if (Regex.IsMatch(strHold, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)"))
                {
                    // These tokens and a standalone rafe point are consumed with empty output. A
                    // rafe that follows ב, ג, ד, כ/ך, פ/ף or ת never reaches here: the letter
                    // comes first in strHold, and its own branch consumes letter and rafe
                    // together.
                    TranslitCharacter(ref strHold, ref strOutput, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)", "", "");
                }
                else if (Regex.IsMatch(strHold, "^&ccnt;"))
                {
                    // A standalone &ccnt; becomes "ʹ". The one-line branches that follow map vowel
                    // tokens to fixed Latin text, for example &qmts; to "ā" and &hlmww; to "ô".
                    // Each token is matched whole, so their order among themselves does not
                    // matter.
                    TranslitCharacter(ref strHold, ref strOutput, "^&ccnt;", "", "ʹ");
                }
                else if (Regex.IsMatch(strHold, "^&vclshw;")) TranslitCharacter(ref strHold, ref strOutput, "^&vclshw;", "", "<sup>e</sup>");
                else if (Regex.IsMatch(strHold, "^&frtvptch;")) TranslitCharacter(ref strHold, ref strOutput, "^&frtvptch;", "", "<sup>a</sup>");
                else if (Regex.IsMatch(strHold, "^&hrqydh;")) TranslitCharacter(ref strHold, ref strOutput, "^&hrqydh;", "", "î");
                else if (Regex.IsMatch(strHold, "^&ptchydh;")) TranslitCharacter(ref strHold, ref strOutput, "^&ptchydh;", "", "ǎy");
                else if (Regex.IsMatch(strHold, "^&sglydh;")) TranslitCharacter(ref strHold, ref strOutput, "^&sglydh;", "", "ê");
                else if (Regex.IsMatch(strHold, "^&tsrydh;")) TranslitCharacter(ref strHold, ref strOutput, "^&tsrydh;", "", "ê");
                else if (Regex.IsMatch(strHold, "^&hlm;")) TranslitCharacter(ref strHold, ref strOutput, "^&hlm;", "", "ō");
                else if (Regex.IsMatch(strHold, "^&ptchww;")) TranslitCharacter(ref strHold, ref strOutput, "^&ptchww;", "", "ǎw");
                else if (Regex.IsMatch(strHold, "^&qmtsww;")) TranslitCharacter(ref strHold, ref strOutput, "^&qmtsww;", "", "āw");
                else if (Regex.IsMatch(strHold, "^&qmtsydh;")) TranslitCharacter(ref strHold, ref strOutput, "^&qmtsydh;", "", "āy");
                else if (Regex.IsMatch(strHold, "^&qmts;")) TranslitCharacter(ref strHold, ref strOutput, "^&qmts;", "", "ā");
                else if (Regex.IsMatch(strHold, "^&qmtshtph;")) TranslitCharacter(ref strHold, ref strOutput, "^&qmtshtph;", "", "ǒ");
                else if (Regex.IsMatch(strHold, "^&srq;")) TranslitCharacter(ref strHold, ref strOutput, "^&srq;", "", "û");
                else if (Regex.IsMatch(strHold, "^&hlmww;")) TranslitCharacter(ref strHold, ref strOutput, "^&hlmww;", "", "ô");
                else if (Regex.IsMatch(strHold, "^(ֲ|Â)"))
                {
                    // The Hebrew hataf point and the Latin letter Â are treated as the same input.
                    // Both produce the same superscript vowel. The next three branches pair Ê, Ô
                    // and Ö in the same way.
                    TranslitCharacter(ref strHold, ref strOutput, "^(ֲ|Â)", "", "<sup>ǎ</sup>");
                }
                else if (Regex.IsMatch(strHold, "^(ֱ|Ê)"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^(ֱ|Ê)", "", "<sup>ě</sup>");
                }
                else if (Regex.IsMatch(strHold, "^(ֳ|Ô)"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^(ֳ|Ô)", "", "<sup>ǒ</sup>");
                }
                else if (Regex.IsMatch(strHold, "^(ׇ|Ö)"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^(ׇ|Ö)", "", "ǒ");
                }
                else if (Regex.IsMatch(strHold, "^\u202C"))
                {
                    // A lone U+202C character is written as a middle dot "·". Some later output
                    // depends on that dot: the [y]im rule above looks for it at the end of the
                    // output.
                    TranslitCharacter(ref strHold, ref strOutput, "^\u202C", "", "·");
                }
                else if (Regex.IsMatch(strHold, "^&ydh;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^&ydh;", "", "y");
                }
                else if (Regex.IsMatch(strHold, "^&hmppq;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^&hmppq;", "", "h");
                }
                else if (Regex.IsMatch(strHold, "^&lphmppq;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^&lphmppq;", "", "ʾ");
                }
                else if (Regex.IsMatch(strHold, "^&qh;"))
                {
                    // &qh; and &qlph; give the letter inside parentheses, while &hmppq; and
                    // &lphmppq; above give it bare.
                    TranslitCharacter(ref strHold, ref strOutput, "^&qh;", "", "(h)");
                }
                else if (Regex.IsMatch(strHold, "^&qlph;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^&qlph;", "", "(ʾ)");
                }

                else if (Regex.IsMatch(strHold, "^ב&ccnt;\u202Cב&dgshfrt;"))
                {
                    // Each of ב, ג, ד, כ/ך, פ/ף and ת has its own block, ordered from longest to
                    // shortest pattern. First comes letter, &ccnt;, U+202C, letter with &dgshfrt;,
                    // then the same without &ccnt;. Next comes the letter with a hardening mark,
                    // and last the bare letter. Moving the bare ^ב branch higher would consume
                    // only the first letter, so "b·b" would become "ḇ" plus further output.
                    TranslitCharacter(ref strHold, ref strOutput, "^ב&ccnt;\u202Cב&dgshfrt;", "", "bʹ·b");
                }
                else if (Regex.IsMatch(strHold, "^ב\u202Cב&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ב\u202Cב&dgshfrt;", "", "b·b");
                }
                else if (Regex.IsMatch(strHold, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)"))
                {
                    // Takes the letter together with &dgshln;, &dgshfrt;, or a meteg point
                    // optionally preceded by a zero-width joiner, and gives the plain "b". The
                    // mark is consumed here, so it never reaches the mark-dropping branch.
                    TranslitCharacter(ref strHold, ref strOutput, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "b");
                }
                else if (Regex.IsMatch(strHold, "^בּ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^בּ", "", "b");
                }
                else if (Regex.IsMatch(strHold, "^בֿ"))
                {
                    // With a rafe, or with no mark at all in the next branch, the letter gets its
                    // line-under form "ḇ". The same pattern is used for ג, ד, כ and ת, while פ
                    // gets "p̄".
                    TranslitCharacter(ref strHold, ref strOutput, "^בֿ", "", "ḇ");
                }
                else if (Regex.IsMatch(strHold, "^ב"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ב", "", "ḇ");
                }
                else if (Regex.IsMatch(strHold, "^ג&ccnt;\u202Cג&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ג&ccnt;\u202Cג&dgshfrt;", "", "gʹ·g");
                }
                else if (Regex.IsMatch(strHold, "^ג\u202Cג&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ג\u202Cג&dgshfrt;", "", "g·g");
                }
                else if (Regex.IsMatch(strHold, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "g");
                }
                else if (Regex.IsMatch(strHold, "^גּ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^גּ", "", "g");
                }
                else if (Regex.IsMatch(strHold, "^גֿ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^גֿ", "", "ḡ");
                }
                else if (Regex.IsMatch(strHold, "^ג"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ג", "", "ḡ");
                }
                else if (Regex.IsMatch(strHold, "^ד&ccnt;\u202Cד&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ד&ccnt;\u202Cד&dgshfrt;", "", "dʹ·d");
                }
                else if (Regex.IsMatch(strHold, "^ד\u202Cד&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ד\u202Cד&dgshfrt;", "", "d·d");
                }
                else if (Regex.IsMatch(strHold, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "d");
                }
                else if (Regex.IsMatch(strHold, "^דּ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^דּ", "", "d");
                }
                else if (Regex.IsMatch(strHold, "^דֿ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^דֿ", "", "ḏ");
                }
                else if (Regex.IsMatch(strHold, "^ד"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ד", "", "ḏ");
                }
                else if (Regex.IsMatch(strHold, "^ה"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ה", "", "h");
                }
                else if (Regex.IsMatch(strHold, "^ו(?!\u05BC)"))
                {
                    // The negative lookahead does not consume anything, so it refuses a vav
                    // directly followed by U+05BC. That pair falls through every letter and vowel
                    // branch to the later וּ branch near the end, which gives "û" instead of "w".
                    TranslitCharacter(ref strHold, ref strOutput, "^ו(?!\u05BC)", "", "w");
                }
                else if (Regex.IsMatch(strHold, "^ז"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ז", "", "z");
                }
                else if (Regex.IsMatch(strHold, "^ח"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ח", "", "ḥ");
                }
                else if (Regex.IsMatch(strHold, "^ט"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ט", "", "ṭ");
                }
                else if (Regex.IsMatch(strHold, "^י"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^י", "", "y");
                }

                else if (Regex.IsMatch(strHold, "^[כך]&ccnt;\u202C[כך]&dgshfrt;"))
                {
                    // Final and non-final forms share one character class, so ך and כ
                    // transliterate identically. The doubled pattern even allows one form on each
                    // side of U+202C.
                    TranslitCharacter(ref strHold, ref strOutput, "^[כך]&ccnt;\u202C[כך]&dgshfrt;", "", "kʹ·k");
                }
                else if (Regex.IsMatch(strHold, "^[כך]\u202C[כך]&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[כך]\u202C[כך]&dgshfrt;", "", "k·k");
                }
                else if (Regex.IsMatch(strHold, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "k");
                }
                else if (Regex.IsMatch(strHold, "^[כך]ּ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[כך]ּ", "", "k");
                }
                else if (Regex.IsMatch(strHold, "^[כך]ֿ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[כך]ֿ", "", "ḵ");
                }
                else if (Regex.IsMatch(strHold, "^[כך]"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[כך]", "", "ḵ");
                }
                else if (Regex.IsMatch(strHold, "^ל"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ל", "", "l");
                }
                else if (Regex.IsMatch(strHold, "^[םמ]"))
                {
                    // The final and regular forms of mem give "m", and the next branch does the
                    // same for nun. For these letters, no mark is consumed with the letter.
                    TranslitCharacter(ref strHold, ref strOutput, "^[םמ]", "", "m");
                }
                else if (Regex.IsMatch(strHold, "^[ןנ]"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[ןנ]", "", "n");
                }
                else if (Regex.IsMatch(strHold, "^ס"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ס", "", "s");
                }
                else if (Regex.IsMatch(strHold, "^ע"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ע", "", "ʿ");
                }

                else if (Regex.IsMatch(strHold, "^[ףפ]&ccnt;\u202C[ףפ]&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[ףפ]&ccnt;\u202C[ףפ]&dgshfrt;", "", "pʹ·p");
                }
                else if (Regex.IsMatch(strHold, "^[ףפ]\u202C[ףפ]&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[ףפ]\u202C[ףפ]&dgshfrt;", "", "p·p");
                }
                else if (Regex.IsMatch(strHold, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "p");
                }
                else if (Regex.IsMatch(strHold, "^[ףפ]ּ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[ףפ]ּ", "", "p");
                }
                else if (Regex.IsMatch(strHold, "^[ףפ]ֿ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[ףפ]ֿ", "", "p̄");
                }
                else if (Regex.IsMatch(strHold, "^[ףפ]"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[ףפ]", "", "p̄");
                }

                else if (Regex.IsMatch(strHold, "^[צץ]"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^[צץ]", "", "ṣ");
                }
                else if (Regex.IsMatch(strHold, "^ק"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ק", "", "q");
                }
                else if (Regex.IsMatch(strHold, "^ר"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ר", "", "r");
                }
                else if (Regex.IsMatch(strHold, "^שׂ"))
                {
                    // The sin dot gives "ś" and the shin dot gives "š". A ש with neither dot falls
                    // to the bare branch and is also read as "š".
                    TranslitCharacter(ref strHold, ref strOutput, "^שׂ", "", "ś");
                }
                else if (Regex.IsMatch(strHold, "^שׁ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^שׁ", "", "š");
                }
                else if (Regex.IsMatch(strHold, "^ש"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ש", "", "š");
                }

                else if (Regex.IsMatch(strHold, "^ת&ccnt;\u202Cת&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ת&ccnt;\u202Cת&dgshfrt;", "", "tʹ·t");
                }
                else if (Regex.IsMatch(strHold, "^ת\u202Cת&dgshfrt;"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ת\u202Cת&dgshfrt;", "", "t·t");
                }
                else if (Regex.IsMatch(strHold, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "t");
                }
                else if (Regex.IsMatch(strHold, "^תּ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^תּ", "", "t");
                }
                else if (Regex.IsMatch(strHold, "^תֿ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^תֿ", "", "ṯ");
                }
                else if (Regex.IsMatch(strHold, "^ת"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ת", "", "ṯ");
                }
                else if (Regex.IsMatch(strHold, "^־"))
                {
                    // The maqaf becomes an ASCII hyphen, so hyphenated compounds stay joined in
                    // the output.
                    TranslitCharacter(ref strHold, ref strOutput, "^־", "", "-");
                }

                else if (Regex.IsMatch(strHold, "^ַ"))
                {
                    // Raw Unicode vowel points are handled after all the letter branches. This
                    // only matters for points that follow a letter, because each letter branch
                    // consumes just its own pattern and leaves the vowel point for the next pass.
                    TranslitCharacter(ref strHold, ref strOutput, "^ַ", "", "ǎ");
                }
                else if (Regex.IsMatch(strHold, "^ֶ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ֶ", "", "ě");
                }
                else if (Regex.IsMatch(strHold, "^ִ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ִ", "", "i");
                }
                else if (Regex.IsMatch(strHold, "^&lnghrq;"))
                {
                    // The &lnghrq; token and the raw hiriq point both give a plain "i".
                    TranslitCharacter(ref strHold, ref strOutput, "^&lnghrq;", "", "i");
                }
                else if (Regex.IsMatch(strHold, "^ָ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ָ", "", "ā");
                }
                else if (Regex.IsMatch(strHold, "^ֻ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ֻ", "", "ǔ");
                }
                else if (Regex.IsMatch(strHold, "^ָ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ָ", "", "ā");
                }
                else if (Regex.IsMatch(strHold, "^ֵ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ֵ", "", "ē");
                }
                else if (Regex.IsMatch(strHold, "^ֹ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^ֹ", "", "ō");
                }
                else if (Regex.IsMatch(strHold, "^וּ"))
                {
                    TranslitCharacter(ref strHold, ref strOutput, "^וּ", "", "û");
                }
                else if (Regex.IsMatch(strHold, "^(&[^;]+;)"))
                {
                    // Any other &…; token that no earlier branch knows is dropped with no output.
                    // It is logged along with the full input so the gap can be traced.
                    String unTranslitedBuff1 = Regex.Match(strHold, "^(&[^;]+;)").Value;
                    TranslitCharacter(ref strHold, ref strOutput, "^(&[^;]+;)", "", "");
                    Log.Debug("Unhandled Character " + unTranslitedBuff1 + " in " + strInitial);
                }
                else
                {
                    // Last resort: takes one character and appends it unchanged, so spaces,
                    // punctuation and unknown marks pass through. The pattern lists \n and \r
                    // alongside "." because "." does not match \n. Without that, a newline would
                    // match nothing, and Groups[1] would be empty.
                    String unTranslitedBuff1 = Regex.Match(strHold, "^(.|[\n\r])").Groups[1].Value;
                    TranslitCharacter(ref strHold, ref strOutput, "^(.|[\n\r])", "", unTranslitedBuff1);
                    Log.Debug("Unhandled character " + unTranslitedBuff1 + " in " + strInitial);
                }
            }
            // Holds the concatenation of every branch's output, in source order, including
            // characters copied through unchanged.
            return strOutput;
        }
    }
}
