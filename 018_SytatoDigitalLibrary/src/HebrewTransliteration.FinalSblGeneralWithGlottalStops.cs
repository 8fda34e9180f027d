/*
 * Converts pointed Hebrew text, in which some letters, points and spacing markers are written as
 * &name; entities, into Latin-letter transliteration. The single method first strips the &ccnt;
 * entity. It then tests the front of the remaining text against an ordered chain of anchored
 * patterns and hands the first match to TranslitCharacter, along with the Latin text to emit.
 * Because the first matching branch wins, specific patterns (doubled letters, letters with dagesh
 * or raphe, qamets-he at the end) sit ahead of the bare letter they begin with. Text that no
 * branch names is logged through Log.Debug and is either dropped (unknown entities) or copied
 * through.
 */
using System;
using System.Text.RegularExpressions;

namespace Sytato.DigitalLibrary
{
    public static partial class HebrewTransliteration
    {
        /// <summary>
        /// Walks the input from left to right. s holds the text not yet consumed and result holds
        /// the Latin output so far, and both are passed by ref to TranslitCharacter, whose last
        /// argument is the text emitted for the matched prefix. Aleph and ayin are both written as
        /// an apostrophe.
        /// </summary>
        private static string FinalTransliterationSBLGeneralWithGlottalStops(string strInitial)
        {
            string s = strInitial;
            // Starts empty, so an input that is empty, or that holds nothing but &ccnt; entities,
            // returns an empty string without entering the loop.
            string result = "";
            // &ccnt; is removed everywhere before matching begins, so no branch below needs to
            // handle it. A null strInitial makes Regex.Replace throw ArgumentNullException.
            s = Regex.Replace(s, "&ccnt;", "");
            // The loop ends only when s is empty, so each branch relies on its call shortening s,
            // which is why every pattern is anchored with ^. The final else matches any single
            // character, so some branch always applies.
            while (s.Length > 0)
            {
                if (Regex.IsMatch(s, "^א"))
                {
                    TranslitCharacter(ref s, ref result, "^א", "", "'");
                }
                else if (Regex.IsMatch(s, "^&ww;")) // alternate form of vav
                {
                    TranslitCharacter(ref s, ref result, "^&ww;", "", "w");
                }
                else if (Regex.IsMatch(s, "^&jhrq;"))
                {
                    TranslitCharacter(ref s, ref result, "^&jhrq;", "", "i");
                }
                else if (Regex.IsMatch(s, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)"))
                {
                    // Silent marks are discarded here. This also catches markers left behind by
                    // letters whose branches do not absorb them. For example, ל followed by
                    // &dgshfrt; gives "l" from the lamed branch, and on the next pass this branch
                    // drops the marker, so no doubling is written.
                    TranslitCharacter(ref s, ref result, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)", "", "");
                }
                else if (Regex.IsMatch(s, "^&vclshw;"))
                {
                    TranslitCharacter(ref s, ref result, "^&vclshw;", "", "e");
                }
                else if (Regex.IsMatch(s, "^&frtvptch;")) // spacing marker for furtive patach
                {
                    TranslitCharacter(ref s, ref result, "^&frtvptch;", "", "a");
                }
                else if (Regex.IsMatch(s, "^&hrqydh;")) // spacing marker for hireq-yodh
                {
                    TranslitCharacter(ref s, ref result, "^&hrqydh;", "", "i");
                }
                else if (Regex.IsMatch(s, "^&ptchydh;")) // spacing marker for patach-yodh
                {
                    TranslitCharacter(ref s, ref result, "^&ptchydh;", "", "ay");
                }
                else if (Regex.IsMatch(s, "^&sglydh;")) // spacing marker for segol-yodh
                {
                    TranslitCharacter(ref s, ref result, "^&sglydh;", "", "ey");
                }
                else if (Regex.IsMatch(s, "^&tsrydh;")) // spacing marker for tsere-yodh
                {
                    TranslitCharacter(ref s, ref result, "^&tsrydh;", "", "e");
                }
                else if (Regex.IsMatch(s, "^&hlm;")) // spacing marker for holem
                {
                    TranslitCharacter(ref s, ref result, "^&hlm;", "", "o");
                }
                else if (Regex.IsMatch(s, "^&ptchww;")) // spacing marker for patach-vav
                {
                    TranslitCharacter(ref s, ref result, "^&ptchww;", "", "aw");
                }
                else if (Regex.IsMatch(s, "^&qmtsww;")) // spacing marker for qamets-vav
                {
                    TranslitCharacter(ref s, ref result, "^&qmtsww;", "", "aw");
                }
                else if (Regex.IsMatch(s, "^&qmtsydh;")) // spacing marker for qamets-yodh
                {
                    TranslitCharacter(ref s, ref result, "^&qmtsydh;", "", "ay");
                }
                else if (Regex.IsMatch(s, "^(&qmts;|ָ)ה$")) // qamets-he in final word position
                {
                    // Must precede the plain &qmts; test, or that branch would take the qamets and
                    // leave ה to become "h". Because $ applies to the whole remaining text, this
                    // fires only when qamets-he closes the input or sits just before a final
                    // newline. A qamets-he inside a longer string is handled as a separate qamets
                    // and he. Example: remaining "&qmts;ה" emits "ah".
                    TranslitCharacter(ref s, ref result, "^(&qmts;|ָ)ה$", "", "ah");
                }
                else if (Regex.IsMatch(s, "^&qmts;")) // spacing marker for qamets
                {
                    TranslitCharacter(ref s, ref result, "^&qmts;", "", "a");
                }
                else if (Regex.IsMatch(s, "^&qmtshtph;")) // spacing marker for qamets hatuph
                {
                    TranslitCharacter(ref s, ref result, "^&qmtshtph;", "", "o");
                }
                else if (Regex.IsMatch(s, "^&srq;")) // spacing marker for shureq
                {
                    TranslitCharacter(ref s, ref result, "^&srq;", "", "u");
                }
                else if (Regex.IsMatch(s, "^&hlmww;")) // spacing marker for holem-vav
                {
                    TranslitCharacter(ref s, ref result, "^&hlmww;", "", "o");
                }
                else if (Regex.IsMatch(s, "^(ֲ|Â)")) // hateph patah
                {
                    // Each hateph vowel and qamets qatan is accepted either as the Hebrew point or
                    // as the accented Latin letter in the alternation, and both forms give the
                    // same vowel.
                    TranslitCharacter(ref s, ref result, "^(ֲ|Â)", "", "a");
                }
                else if (Regex.IsMatch(s, "^(ֱ|Ê)")) // hateph segol
                {
                    TranslitCharacter(ref s, ref result, "^(ֱ|Ê)", "", "e");
                }
                else if (Regex.IsMatch(s, "^(ֳ|Ô)")) // hateph qamets
                {
                    TranslitCharacter(ref s, ref result, "^(ֳ|Ô)", "", "o");
                }
                else if (Regex.IsMatch(s, "^(ׇ|Ö)")) // qamets qatan
                {
                    TranslitCharacter(ref s, ref result, "^(ׇ|Ö)", "", "o");
                }
                else if (Regex.IsMatch(s, "^\u202C")) // pop directional formatting control character
                {
                    TranslitCharacter(ref s, ref result, "^\u202C", "", "");
                }
                else if (Regex.IsMatch(s, "^&ydh;")) // spacing marker for yodh
                {
                    TranslitCharacter(ref s, ref result, "^&ydh;", "", "y");
                }
                else if (Regex.IsMatch(s, "^&hmppq;")) // spacing marker for mappiq he
                {
                    TranslitCharacter(ref s, ref result, "^&hmppq;", "", "h");
                }
                else if (Regex.IsMatch(s, "^&lphmppq;")) // spacing marker for non-mappiq he
                {
                    // &lphmppq; and &qlph; produce no output, while &hmppq; and &qh; produce "h".
                    TranslitCharacter(ref s, ref result, "^&lphmppq;", "", "");
                }
                else if (Regex.IsMatch(s, "^&qh;"))
                {
                    TranslitCharacter(ref s, ref result, "^&qh;", "", "h");
                }
                else if (Regex.IsMatch(s, "^&qlph;"))
                {
                    TranslitCharacter(ref s, ref result, "^&qlph;", "", "");
                }
                else if (Regex.IsMatch(s, "^ב\u202Cב&dgshfrt;")) // bet doubled
                {
                     TranslitCharacter(ref s, ref result, "^ב\u202Cב&dgshfrt;", "", "bb");
                }
                else if (Regex.IsMatch(s, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)")) // bet dagesh
                {
                    TranslitCharacter(ref s, ref result, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "b");
                }
                else if (Regex.IsMatch(s, "^בּ")) // bet dagesh
                {
                    TranslitCharacter(ref s, ref result, "^בּ", "", "b");
                }
                else if (Regex.IsMatch(s, "^בֿ")) // bet raphe
                {
                    // Bet with raphe and bare bet both give "v"; only the dagesh forms above give
                    // "b".
                    TranslitCharacter(ref s, ref result, "^בֿ", "", "v");
                }
                else if (Regex.IsMatch(s, "^ב")) // bet
                {
                    TranslitCharacter(ref s, ref result, "^ב", "", "v");
                }
                else if (Regex.IsMatch(s, "^ג\u202Cג&dgshfrt;")) // gimel doubled
                {
                    TranslitCharacter(ref s, ref result, "^ג\u202Cג&dgshfrt;", "", "gg");
                }
                else if (Regex.IsMatch(s, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)")) // gimel dagesh
                {
                    TranslitCharacter(ref s, ref result, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "g");
                }
                else if (Regex.IsMatch(s, "^גּ")) // gimel dagesh
                {
                    TranslitCharacter(ref s, ref result, "^גּ", "", "g");
                }
                else if (Regex.IsMatch(s, "^גֿ")) // gimel raphe
                {
                    // Gimel and dalet give the same Latin letter whether or not a dagesh or raphe
                    // is present, but the separate branches still consume that mark together with
                    // the letter.
                    TranslitCharacter(ref s, ref result, "^גֿ", "", "g");
                }
                else if (Regex.IsMatch(s, "^ג")) // gimel
                {
                    TranslitCharacter(ref s, ref result, "^ג", "", "g");
                }
                else if (Regex.IsMatch(s, "^ד\u202Cד&dgshfrt;")) // dalet doubled
                {
                    TranslitCharacter(ref s, ref result, "^ד\u202Cד&dgshfrt;", "", "dd");
                }
                else if (Regex.IsMatch(s, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)")) // dalet dagesh
                {
                    TranslitCharacter(ref s, ref result, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "d");
                }
                else if (Regex.IsMatch(s, "^דּ")) // dalet dagesh
                {
                    TranslitCharacter(ref s, ref result, "^דּ", "", "d");
                }
                else if (Regex.IsMatch(s, "^דֿ")) // dalet raphe
                {
                    TranslitCharacter(ref s, ref result, "^דֿ", "", "d");
                }
                else if (Regex.IsMatch(s, "^ד")) // dalet
                {
                    TranslitCharacter(ref s, ref result, "^ד", "", "d");
                }
                else if (Regex.IsMatch(s, "^ה")) // he with and without mappiq
                {
                    // Consumes only the letter ה itself, so any point written after it is matched
                    // on a later pass.
                    TranslitCharacter(ref s, ref result, "^ה", "", "h");
                }
                else if (Regex.IsMatch(s, "^ו(?!\u05BC)")) // vav
                {
                    // The negative lookahead rejects vav followed by U+05BC. Such a vav falls
                    // through to the shureq branch near the end and becomes "u" instead of "w".
                    TranslitCharacter(ref s, ref result, "^ו(?!\u05BC)", "", "w");
                }
                else if (Regex.IsMatch(s, "^ז")) // zayin
                {
                    TranslitCharacter(ref s, ref result, "^ז", "", "z");
                }
                else if (Regex.IsMatch(s, "^ח")) // het
                {
                    TranslitCharacter(ref s, ref result, "^ח", "", "h");
                }
                else if (Regex.IsMatch(s, "^ט")) // tet
                {
                    TranslitCharacter(ref s, ref result, "^ט", "", "t");
                }
                else if (Regex.IsMatch(s, "^י")) // yod
                {
                    TranslitCharacter(ref s, ref result, "^י", "", "y");
                }
                else if (Regex.IsMatch(s, "^[ךכ]\u202C[ךכ]&dgshfrt;")) // kaf doubled
                {
                    // Final and non-final kaf are interchangeable in each character class, so a
                    // doubled pair may mix the two forms. The pe and tsade patterns behave the
                    // same way.
                    TranslitCharacter(ref s, ref result, "^[ךכ]\u202C[ךכ]&dgshfrt;", "", "kk");
                }
                else if (Regex.IsMatch(s, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)")) // kaf dagesh
                {
                    TranslitCharacter(ref s, ref result, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "k");
                }
                else if (Regex.IsMatch(s, "^[ךכ]ּ")) // kaf dagesh
                {
                    TranslitCharacter(ref s, ref result, "^[ךכ]ּ", "", "k");
                }
                else if (Regex.IsMatch(s, "^[ךכ]ֿ")) // kaf raphe
                {
                    TranslitCharacter(ref s, ref result, "^[ךכ]ֿ", "", "kh");
                }
                else if (Regex.IsMatch(s, "^[ךכ]")) // kaf without dagesh or raphe
                {
                    // Bare kaf, like kaf with raphe, gives "kh"; only the dagesh forms above give
                    // "k".
                    TranslitCharacter(ref s, ref result, "^[ךכ]", "", "kh");
                }
                else if (Regex.IsMatch(s, "^ל")) // lamed
                {
                    TranslitCharacter(ref s, ref result, "^ל", "", "l");
                }
                else if (Regex.IsMatch(s, "^[מם]")) // final and non-final mem
                {
                    TranslitCharacter(ref s, ref result, "^[מם]", "", "m");
                }
                else if (Regex.IsMatch(s, "^[נן]")) // final and non-final nun
                {
                    TranslitCharacter(ref s, ref result, "^[נן]", "", "n");
                }
                else if (Regex.IsMatch(s, "^ס")) // samek
                {
                    TranslitCharacter(ref s, ref result, "^ס", "", "s");
                }
                else if (Regex.IsMatch(s, "^ע")) // ayin
                {
                    TranslitCharacter(ref s, ref result, "^ע", "", "'");
                }
                else if (Regex.IsMatch(s, "^[ףפ]\u202C[ףפ]&dgshfrt;")) // pe doubled
                {
                    TranslitCharacter(ref s, ref result, "^[ףפ]\u202C[ףפ]&dgshfrt;", "", "pp");
                }
                else if (Regex.IsMatch(s, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)")) // pe dagesh
                {
                    TranslitCharacter(ref s, ref result, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "p");
                }
                else if (Regex.IsMatch(s, "^[ףפ]ּ")) // pe dagesh
                {
                    TranslitCharacter(ref s, ref result, "^[ףפ]ּ", "", "p");
                }
                else if (Regex.IsMatch(s, "^[ףפ]ֿ")) // final and non-final pe raphe
                {
                    TranslitCharacter(ref s, ref result, "^[ףפ]ֿ", "", "f");
                }
                else if (Regex.IsMatch(s, "^[ףפ]")) // final and non-final pe
                {
                    TranslitCharacter(ref s, ref result, "^[ףפ]", "", "f");
                }
                else if (Regex.IsMatch(s, "^[ץצ]\u202C[ץצ](&dgshln;|&dgshfrt;|\u200D?ֽ)*")) // tsade doubled
                {
                    // Unlike the other doubled letters, the trailing dagesh group here may repeat
                    // or be absent, and the pair emits a single "ts".
                    TranslitCharacter(ref s, ref result, "^[ץצ]\u202C[ץצ](&dgshln;|&dgshfrt;|\u200D?ֽ)*", "", "ts");
                }
                else if (Regex.IsMatch(s, "^[ץצ]")) // tsade
                {
                    TranslitCharacter(ref s, ref result, "^[ץצ]", "", "ts");
                }
                else if (Regex.IsMatch(s, "^ק")) // qop
                {
                    TranslitCharacter(ref s, ref result, "^ק", "", "q");
                }
                else if (Regex.IsMatch(s, "^ר")) // resh
                {
                    TranslitCharacter(ref s, ref result, "^ר", "", "r");
                }
                else if (Regex.IsMatch(s, "^שׂ")) // sin
                {
                    // Sin is tested before the shin branches, so a letter carrying the sin dot
                    // never reaches them.
                    TranslitCharacter(ref s, ref result, "^שׂ", "", "s");
                }
                else if (Regex.IsMatch(s, "^שׁ\u202Cשׁ")) // shin doubled
                {
                    // A doubled shin emits a single "sh".
                    TranslitCharacter(ref s, ref result, "^שׁ\u202Cשׁ", "", "sh");
                }
                else if (Regex.IsMatch(s, "^שׁ")) // shin
                {
                    TranslitCharacter(ref s, ref result, "^שׁ", "", "sh");
                }
                else if (Regex.IsMatch(s, "^ש")) // shin without shin or sin dot
                {
                    // A ש carrying neither dot is treated as shin.
                    TranslitCharacter(ref s, ref result, "^ש", "", "sh");
                }
                else if (Regex.IsMatch(s, "^ת\u202Cת&dgshfrt;")) // tav doubled
                {
                    TranslitCharacter(ref s, ref result, "^ת\u202Cת&dgshfrt;", "", "tt");
                }
                else if (Regex.IsMatch(s, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)")) // tav dagesh
                {
                    TranslitCharacter(ref s, ref result, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "t");
                }
                else if (Regex.IsMatch(s, "^תּ")) // tav dagesh
                {
                    TranslitCharacter(ref s, ref result, "^תּ", "", "t");
                }
                else if (Regex.IsMatch(s, "^תֿ")) // tav raphe
                {
                    // Tav with raphe and bare tav both give "th"; only the dagesh forms above give
                    // "t".
                    TranslitCharacter(ref s, ref result, "^תֿ", "", "th");
                }
                else if (Regex.IsMatch(s, "^ת")) // tav
                {
                    TranslitCharacter(ref s, ref result, "^ת", "", "th");
                }
                else if (Regex.IsMatch(s, "^־")) // maqaf
                {
                    TranslitCharacter(ref s, ref result, "^־", "", "-");
                }
                else if (Regex.IsMatch(s, "^ַ")) // patah
                {
                    TranslitCharacter(ref s, ref result, "^ַ", "", "a");
                }
                else if (Regex.IsMatch(s, "^ֶ")) // segol
                {
                    TranslitCharacter(ref s, ref result, "^ֶ", "", "e");
                }
                else if (Regex.IsMatch(s, "^ִ")) // hireq
                {
                    TranslitCharacter(ref s, ref result, "^ִ", "", "i");
                }
                else if (Regex.IsMatch(s, "^&lnghrq;")) // long hireq
                {
                    TranslitCharacter(ref s, ref result, "^&lnghrq;", "", "i");
                }
                else if (Regex.IsMatch(s, "^ָ")) // qamets
                {
                    TranslitCharacter(ref s, ref result, "^ָ", "", "a");
                }
                else if (Regex.IsMatch(s, "^ֻ")) // qibbus
                {
                    TranslitCharacter(ref s, ref result, "^ֻ", "", "u");
                }
                else if (Regex.IsMatch(s, "^ָ")) // qamets
                {
                    TranslitCharacter(ref s, ref result, "^ָ", "", "a");
                }
                else if (Regex.IsMatch(s, "^ֵ")) // tsere
                {
                    TranslitCharacter(ref s, ref result, "^ֵ", "", "e");
                }
                else if (Regex.IsMatch(s, "^ֹ")) // holem
                {
                    TranslitCharacter(ref s, ref result, "^ֹ", "", "o");
                }
                else if (Regex.IsMatch(s, "^וּ")) // shureq
                {
                    // Reached only by a vav followed by U+05BC, since the vav branch above rejects
                    // that sequence. The whole pair becomes "u".
                    TranslitCharacter(ref s, ref result, "^וּ", "", "u");
                }
                else if (Regex.IsMatch(s, "^(&[^;]+;)"))
                {
                    // The entity text is read before the call, because s is passed by ref and the
                    // log message needs the entity as it stood.
                    string chars = Regex.Match(s, "^(&[^;]+;)").Value;
                    TranslitCharacter(ref s, ref result, "^(&[^;]+;)", "", "");
                    Log.Debug("Unhandled Character " + chars + " in " + strInitial);
                }
                else // absorb whatever it is that's left
                {
                    // '.' does not match \n, so the alternation adds line breaks. Together they
                    // match exactly one UTF-16 character of any kind, which is copied unchanged to
                    // the output. Example: a space or a Latin letter passes through as itself and
                    // is also logged.
                    string chars = Regex.Match(s, "^(.|[\n\r])").Groups[1].Value;
                    TranslitCharacter(ref s, ref result, "^(.|[\n\r])", "", chars);
                    Log.Debug("Unhandled character " + chars + " in " + strInitial);
                }
            }
            // Holds the output of every branch taken, joined in input order.
            return result;
        }
    }
}
