/*
 * Converts Hebrew text, written with named entities between "&" and ";", into Latin letters by
 * matching the start of the remaining input against an ordered chain of regular expressions, one
 * unit per pass. Each hit calls TranslitCharacter with the pattern, the text to put back in front
 * of the rest, and the Latin text to append. A letter gives the same Latin output whether it is
 * bare or carries ּ, ֿ or one of the listed entities; only the doubled-letter rules give two
 * letters, such as "bb". Unknown entities and characters are reported through Log.Debug and never
 * stop the conversion.
 */
using System.Text.RegularExpressions;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Provides logic for translating any Hebrew text into different forms of transliteration.
    /// </summary>
    public static partial class HebrewTransliteration
    {
        /// <summary>
        /// This method returns the SBL Academic Transliteration of a Biblica Hebrew string
        /// </summary>
        /// <param name="strInitial">The Biblica Hebrew string to translteriate.</param>
        private static string FinalTransliterationSBLAcademic(string strInitial)
        {
            // The output is built in order as each matched piece appends its Latin form.
            string strFinal = "";
            // The input is consumed from the front and never modified, so strInitial is still
            // available for the log messages below. A null input fails at the Regex.Replace call.
            string strRemainder = strInitial;

            // remove the cantillation marks
            strRemainder = Regex.Replace(strRemainder, "&ccnt;", "");

            // The loop ends only when the remainder is empty, so every branch must shorten
            // strRemainder by at least one character. A rule whose pattern can match zero
            // characters would make this loop spin forever.
            while (strRemainder.Length != 0)
            {
                if (Regex.IsMatch(strRemainder, "^א")) TranslitCharacter(ref strRemainder, ref strFinal, "^א", "", "ʾ");
                else if (Regex.IsMatch(strRemainder, "^&ww;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&ww;", "", "w");
                else if (Regex.IsMatch(strRemainder, "^&jhrq;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&jhrq;", "", "i");

                // explicit dageshes are sometimes between two copies of consonant, so the Regex has to handle that
                else if (Regex.IsMatch(strRemainder, "^־([בגדכפת])\u202C\\1&dgshfrt;")) TranslitCharacter(ref strRemainder, ref strFinal, "^־([בגדכפת])\u202C\\1&dgshfrt;", "$1ּ", "-");
                else if (Regex.IsMatch(strRemainder, "^־([אהווזחחטטילמנסעעצקרשׂשׁש]|&(ww|ydh);)\u202C\\1&dgshfrt;")) TranslitCharacter(ref strRemainder, ref strFinal, "^־([אהווזחחטטילמנסעעצקרשׂשׁש]|&(ww|ydh);)\u202C\\1&dgshfrt;", "$1", "-");

                // some characters that have no effect
                else if (Regex.IsMatch(strRemainder, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)")) TranslitCharacter(ref strRemainder, ref strFinal, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)", "", "");
                else if (Regex.IsMatch(strRemainder, "^&vclshw;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&vclshw;", "", "ĕ");
                else if (Regex.IsMatch(strRemainder, "^&frtvptch;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&frtvptch;", "", "a");
                else if (Regex.IsMatch(strRemainder, "^&hrqydh;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&hrqydh;", "", "î");
                else if (Regex.IsMatch(strRemainder, "^&ptchydh;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&ptchydh;", "", "ay");
                else if (Regex.IsMatch(strRemainder, "^[ֵֶ]י\u202Cי")) TranslitCharacter(ref strRemainder, ref strFinal, "^[ֵֶ]י\u202Cי", "", "êy");
                else if (Regex.IsMatch(strRemainder, "^(ִ|&lnghrq;)י\u202Cי")) TranslitCharacter(ref strRemainder, ref strFinal, "^(ִ|&lnghrq;)י\u202Cי", "", "îy");
                else if (Regex.IsMatch(strRemainder, "^&sglydh;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&sglydh;", "", "ê");
                else if (Regex.IsMatch(strRemainder, "^&tsrydh;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&tsrydh;", "", "ê");
                else if (Regex.IsMatch(strRemainder, "^&hlm;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&hlm;", "", "ō");
                else if (Regex.IsMatch(strRemainder, "^&ptchww;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&ptchww;", "", "ǎw");
                else if (Regex.IsMatch(strRemainder, "^&qmtsww;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&qmtsww;", "", "āw");
                else if (Regex.IsMatch(strRemainder, "^&qmtsydh;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&qmtsydh;", "", "āy");
                else if (Regex.IsMatch(strRemainder, "^(ָ|&qmts;)&qh;$")) TranslitCharacter(ref strRemainder, ref strFinal, "^(ָ|&qmts;)&qh;$", "", "â");
                else if (Regex.IsMatch(strRemainder, "^(ָ|&qmts;)&qh;־")) TranslitCharacter(ref strRemainder, ref strFinal, "^(ָ|&qmts;)&qh;־", "־", "â");
                else if (Regex.IsMatch(strRemainder, "^&qmts;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&qmts;", "", "ā");
                else if (Regex.IsMatch(strRemainder, "^&qmtshtph;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&qmtshtph;", "", "o");
                else if (Regex.IsMatch(strRemainder, "^&srq;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&srq;", "", "û");
                else if (Regex.IsMatch(strRemainder, "^&hlmww;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&hlmww;", "", "ô");
                else if (Regex.IsMatch(strRemainder, "^(ֲ|Â)")) TranslitCharacter(ref strRemainder, ref strFinal, "^(ֲ|Â)", "", "ă");
                else if (Regex.IsMatch(strRemainder, "^(ֱ|Ê)")) TranslitCharacter(ref strRemainder, ref strFinal, "^(ֱ|Ê)", "", "ĕ");
                else if (Regex.IsMatch(strRemainder, "^(ֳ|Ô)")) TranslitCharacter(ref strRemainder, ref strFinal, "^(ֳ|Ô)", "", "ŏ");
                else if (Regex.IsMatch(strRemainder, "^(ׇ|Ö)")) TranslitCharacter(ref strRemainder, ref strFinal, "^(ׇ|Ö)", "", "ǒ");
                else if (Regex.IsMatch(strRemainder, "^\u202C")) TranslitCharacter(ref strRemainder, ref strFinal, "^\u202C", "", "");
                else if (Regex.IsMatch(strRemainder, "^&ydh;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&ydh;", "", "y");
                else if (Regex.IsMatch(strRemainder, "^&hmppq;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&hmppq;", "", "h");
                else if (Regex.IsMatch(strRemainder, "^&lphmppq;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&lphmppq;", "", "ʾ");
                else if (Regex.IsMatch(strRemainder, "^&qh;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&qh;", "", "");
                else if (Regex.IsMatch(strRemainder, "^&qlph;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&qlph;", "", "ʾ");

                else if (Regex.IsMatch(strRemainder, "^ב\u202Cב&dgshfrt;")) TranslitCharacter(ref strRemainder, ref strFinal, "^ב\u202Cב&dgshfrt;", "", "bb");
                else if (Regex.IsMatch(strRemainder, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)")) TranslitCharacter(ref strRemainder, ref strFinal, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "b");
                else if (Regex.IsMatch(strRemainder, "^בּ")) TranslitCharacter(ref strRemainder, ref strFinal, "^בּ", "", "b");
                else if (Regex.IsMatch(strRemainder, "^בֿ")) TranslitCharacter(ref strRemainder, ref strFinal, "^בֿ", "", "b");
                else if (Regex.IsMatch(strRemainder, "^ב")) TranslitCharacter(ref strRemainder, ref strFinal, "^ב", "", "b");

                else if (Regex.IsMatch(strRemainder, "^ג\u202Cג&dgshfrt;")) TranslitCharacter(ref strRemainder, ref strFinal, "^ג\u202Cג&dgshfrt;", "", "gg");
                else if (Regex.IsMatch(strRemainder, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)")) TranslitCharacter(ref strRemainder, ref strFinal, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "g");
                else if (Regex.IsMatch(strRemainder, "^גּ")) TranslitCharacter(ref strRemainder, ref strFinal, "^גּ", "", "g");
                else if (Regex.IsMatch(strRemainder, "^גֿ")) TranslitCharacter(ref strRemainder, ref strFinal, "^גֿ", "", "g");
                else if (Regex.IsMatch(strRemainder, "^ג")) TranslitCharacter(ref strRemainder, ref strFinal, "^ג", "", "g");


                else if (Regex.IsMatch(strRemainder, "^ד\u202Cד&dgshfrt;")) TranslitCharacter(ref strRemainder, ref strFinal, "^ד\u202Cד&dgshfrt;", "", "dd");
                else if (Regex.IsMatch(strRemainder, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)")) TranslitCharacter(ref strRemainder, ref strFinal, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "d");
                else if (Regex.IsMatch(strRemainder, "^דּ")) TranslitCharacter(ref strRemainder, ref strFinal, "^דּ", "", "d");
                else if (Regex.IsMatch(strRemainder, "^דֿ")) TranslitCharacter(ref strRemainder, ref strFinal, "^דֿ", "", "d");
                else if (Regex.IsMatch(strRemainder, "^ד")) TranslitCharacter(ref strRemainder, ref strFinal, "^ד", "", "d");

                else if (Regex.IsMatch(strRemainder, "^ה")) TranslitCharacter(ref strRemainder, ref strFinal, "^ה", "", "h");
                else if (Regex.IsMatch(strRemainder, "^[וו]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[וו]", "", "w");
                else if (Regex.IsMatch(strRemainder, "^ז")) TranslitCharacter(ref strRemainder, ref strFinal, "^ז", "", "z");
                else if (Regex.IsMatch(strRemainder, "^[חח]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[חח]", "", "ḥ");
                else if (Regex.IsMatch(strRemainder, "^[טט]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[טט]", "", "ṭ");
                else if (Regex.IsMatch(strRemainder, "^י")) TranslitCharacter(ref strRemainder, ref strFinal, "^י", "", "y");


                else if (Regex.IsMatch(strRemainder, "^[כך]\u202C[כך]&dgshfrt;")) TranslitCharacter(ref strRemainder, ref strFinal, "^[כך]\u202C[כך]&dgshfrt;", "", "kk");
                else if (Regex.IsMatch(strRemainder, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)")) TranslitCharacter(ref strRemainder, ref strFinal, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "k");
                else if (Regex.IsMatch(strRemainder, "^[כך]ּ")) TranslitCharacter(ref strRemainder, ref strFinal, "^[כך]ּ", "", "k");
                else if (Regex.IsMatch(strRemainder, "^[ךכ]ֿ")) TranslitCharacter(ref strRemainder, ref strFinal, "^[ךכ]ֿ", "", "k");
                else if (Regex.IsMatch(strRemainder, "^[כך]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[כך]", "", "k");


                else if (Regex.IsMatch(strRemainder, "^ל")) TranslitCharacter(ref strRemainder, ref strFinal, "^ל", "", "l");
                else if (Regex.IsMatch(strRemainder, "^[מם]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[מם]", "", "m");
                else if (Regex.IsMatch(strRemainder, "^[נן]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[נן]", "", "n");
                else if (Regex.IsMatch(strRemainder, "^ס")) TranslitCharacter(ref strRemainder, ref strFinal, "^ס", "", "s");
                else if (Regex.IsMatch(strRemainder, "^[ע\\u05e2]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[ע\\u05e2]", "", "ʿ");
                else if (Regex.IsMatch(strRemainder, "^[ףפ]\u202C[ףפ]&dgshfrt;")) TranslitCharacter(ref strRemainder, ref strFinal, "^[ףפ]\u202C[ףפ]&dgshfrt;", "", "pp");
                else if (Regex.IsMatch(strRemainder, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)")) TranslitCharacter(ref strRemainder, ref strFinal, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "p");
                else if (Regex.IsMatch(strRemainder, "^[ףפ]ּ")) TranslitCharacter(ref strRemainder, ref strFinal, "^[ףפ]ּ", "", "p");
                else if (Regex.IsMatch(strRemainder, "^[ףפ]ֿ")) TranslitCharacter(ref strRemainder, ref strFinal, "^[ףפ]ֿ", "", "p");
                else if (Regex.IsMatch(strRemainder, "^[ףפ]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[ףפ]", "", "p");

                else if (Regex.IsMatch(strRemainder, "^[צץ]")) TranslitCharacter(ref strRemainder, ref strFinal, "^[צץ]", "", "ṣ");
                else if (Regex.IsMatch(strRemainder, "^ק")) TranslitCharacter(ref strRemainder, ref strFinal, "^ק", "", "q");
                else if (Regex.IsMatch(strRemainder, "^ר")) TranslitCharacter(ref strRemainder, ref strFinal, "^ר", "", "r");
                else if (Regex.IsMatch(strRemainder, "^שׂ")) TranslitCharacter(ref strRemainder, ref strFinal, "^שׂ", "", "ś");
                else if (Regex.IsMatch(strRemainder, "^שׁ")) TranslitCharacter(ref strRemainder, ref strFinal, "^שׁ", "", "š");
                else if (Regex.IsMatch(strRemainder, "^ש")) TranslitCharacter(ref strRemainder, ref strFinal, "^ש", "", "š");

                else if (Regex.IsMatch(strRemainder, "^ת\u202Cת&dgshfrt;")) TranslitCharacter(ref strRemainder, ref strFinal, "^ת\u202Cת&dgshfrt;", "", "tt");
                else if (Regex.IsMatch(strRemainder, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)")) TranslitCharacter(ref strRemainder, ref strFinal, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "t");
                else if (Regex.IsMatch(strRemainder, "^תּ")) TranslitCharacter(ref strRemainder, ref strFinal, "^תּ", "", "t");
                else if (Regex.IsMatch(strRemainder, "^תֿ")) TranslitCharacter(ref strRemainder, ref strFinal, "^תֿ", "", "t");
                else if (Regex.IsMatch(strRemainder, "^ת")) TranslitCharacter(ref strRemainder, ref strFinal, "^ת", "", "t");

                else if (Regex.IsMatch(strRemainder, "^־")) TranslitCharacter(ref strRemainder, ref strFinal, "^־", "", "-");
                else if (Regex.IsMatch(strRemainder, "^ַ")) TranslitCharacter(ref strRemainder, ref strFinal, "^ַ", "", "a");
                else if (Regex.IsMatch(strRemainder, "^ֶ")) TranslitCharacter(ref strRemainder, ref strFinal, "^ֶ", "", "e");
                else if (Regex.IsMatch(strRemainder, "^ִ")) TranslitCharacter(ref strRemainder, ref strFinal, "^ִ", "", "i");
                else if (Regex.IsMatch(strRemainder, "^&lnghrq;")) TranslitCharacter(ref strRemainder, ref strFinal, "^&lnghrq;", "", "i");
                else if (Regex.IsMatch(strRemainder, "^ָ")) TranslitCharacter(ref strRemainder, ref strFinal, "^ָ", "", "ā");
                else if (Regex.IsMatch(strRemainder, "^ֻ")) TranslitCharacter(ref strRemainder, ref strFinal, "^ֻ", "", "u");
                else if (Regex.IsMatch(strRemainder, "^ָ")) TranslitCharacter(ref strRemainder, ref strFinal, "^ָ", "", "ā");
                else if (Regex.IsMatch(strRemainder, "^ֵ")) TranslitCharacter(ref strRemainder, ref strFinal, "^ֵ", "", "ē");
                else if (Regex.IsMatch(strRemainder, "^ֹ")) TranslitCharacter(ref strRemainder, ref strFinal, "^ֹ", "", "ō");
                else if (Regex.IsMatch(strRemainder, "^וּ")) TranslitCharacter(ref strRemainder, ref strFinal, "^וּ", "", "û");

                else if (Regex.IsMatch(strRemainder, "^(&[^;]+;)"))
                {
                    // Piece of Unicode Biblica I have never seen
                    string useless = Regex.Match(strRemainder, "^(&[^;]+;)").Value;
                    // An entity that no rule above recognises is dropped with no output, so later
                    // text still transliterates. The whole entity, from "&" to the next ";", is
                    // consumed in one step so its letters are not read as separate characters.
                    TranslitCharacter(ref strRemainder, ref strFinal, "^(&[^;]+;)", "", "");
                    // The log line carries the full original input, so the unknown entity can be
                    // found in context.
                    Log.Debug("Unhandled Character " + useless + " in " + strInitial);
                }
                else
                {
                    // Shouldn't be here if everything we've seen so far is transliterable...
                    string useless = Regex.Match(strRemainder, "^(.|[\n\r])").Groups[1].Value;
                    // The last resort consumes exactly one character and passes it through
                    // unchanged. This keeps the loop advancing on any input, and unknown text
                    // stays visible in the result instead of vanishing. "." does not match "\n",
                    // so the alternation is needed for line breaks to be consumed here too.
                    TranslitCharacter(ref strRemainder, ref strFinal, "^(.|[\n\r])", "", useless);
                    // Each unrecognised character is logged separately, so a run of foreign text
                    // produces one entry per character.
                    Log.Debug("Unhandled character " + useless + " in " + strInitial);
                }
            }

            // Empty input, or input made only of cantillation marks or silent marks, returns an
            // empty string.
            return strFinal;
        }

    }
}
