/*
 * Converts Hebrew text, which may mix Hebrew letters and points with named &...; tokens, into a
 * Latin transliteration. It does this by repeatedly matching the front of the remaining text
 * against an ordered chain of anchored patterns. Each branch passes the pattern it tested and its
 * Latin output to TranslitCharacter, along with the working text and the result by reference.
 * Those two strings are the only state carried from one iteration to the next. Because the first
 * matching branch wins, longer forms such as doubled letters are tested before single letters.
 * Tokens and characters that match no listed form are logged along with the whole input.
 */
using Sytato.Utility.Logging;
using System;
using System.Text.RegularExpressions;

namespace Sytato.DigitalLibrary
{
	public static partial class HebrewTransliteration
	{
		/// <summary>
		/// Returns the transliteration built up in strTranslit. An empty input, or one made only of
		/// &amp;ccnt; tokens, skips the loop and returns "". A null input makes Regex.Replace throw
		/// before any work is done.
		/// </summary>
		static string FinalTransliterationSBLGeneral (string strInitial)
		{
			string strWorking = strInitial;
			// Starts empty and only grows through the ref argument of each TranslitCharacter call.
			string strTranslit = "";
			// Strips every &ccnt; token up front, so no branch in the loop has to handle it. The
			// debug logging below still reports strInitial, which keeps these tokens.
			strWorking = Regex.Replace (strWorking, "&ccnt;", "");
			// The loop ends only when strWorking is empty, so every branch must shorten it through
			// TranslitCharacter. A branch that matched without consuming anything would repeat
			// forever.
			while (strWorking.Length > 0) {
				// Branches are tested top to bottom and only the first match runs, so a more
				// specific pattern must stay above any shorter one that shares its start. א is
				// consumed with no Latin output.
				if (Regex.IsMatch (strWorking, "^א")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^א", "", "");
				}
				else if (Regex.IsMatch (strWorking, "^&ww;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&ww;", "", "w");
				}
				else if (Regex.IsMatch (strWorking, "^&jhrq;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&jhrq;", "", "i");
				}
				else if (Regex.IsMatch (strWorking, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)", "", "");
				}
				else if (Regex.IsMatch (strWorking, "^&vclshw;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&vclshw;", "", "e");
				}
				else if (Regex.IsMatch (strWorking, "^&frtvptch;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&frtvptch;", "", "a");
				}
				else if (Regex.IsMatch (strWorking, "^&hrqydh;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&hrqydh;", "", "i");
				}
				else if (Regex.IsMatch (strWorking, "^&ptchydh;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&ptchydh;", "", "ay");
				}
				else if (Regex.IsMatch (strWorking, "^&sglydh;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&sglydh;", "", "ey");
				}
				else if (Regex.IsMatch (strWorking, "^&tsrydh;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&tsrydh;", "", "e");
				}
				else if (Regex.IsMatch (strWorking, "^&hlm;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&hlm;", "", "o");
				}
				else if (Regex.IsMatch (strWorking, "^&ptchww;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&ptchww;", "", "aw");
				}
				else if (Regex.IsMatch (strWorking, "^&qmtsww;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&qmtsww;", "", "aw");
				}
				else if (Regex.IsMatch (strWorking, "^&qmtsydh;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&qmtsydh;", "", "ay");
				}
				else if (Regex.IsMatch (strWorking, @"^(&qmts;|ָ)ה$")) {
					TranslitCharacter (ref strWorking, ref strTranslit, @"^(&qmts;|ָ)ה$", "", "ah");
				}
				else if (Regex.IsMatch (strWorking, "^&qmts;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&qmts;", "", "a");
				}
				else if (Regex.IsMatch (strWorking, "^&qmtshtph;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&qmtshtph;", "", "o");
				}
				else if (Regex.IsMatch (strWorking, "^&srq;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&srq;", "", "u");
				}
				else if (Regex.IsMatch (strWorking, "^&hlmww;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&hlmww;", "", "o");
				}
				else if (Regex.IsMatch (strWorking, "^(ֲ|Â)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^(ֲ|Â)", "", "a");
				}
				else if (Regex.IsMatch (strWorking, "^(ֱ|Ê)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^(ֱ|Ê)", "", "e");
				}
				else if (Regex.IsMatch (strWorking, "^(ֳ|Ô)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^(ֳ|Ô)", "", "o");
				}
				else if (Regex.IsMatch (strWorking, "^(ׇ|Ö)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^(ׇ|Ö)", "", "o");
				}
				else if (Regex.IsMatch (strWorking, "^\u202C")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^\u202C", "", "");
				}
				else if (Regex.IsMatch (strWorking, "^&ydh;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&ydh;", "", "y");
				}
				else if (Regex.IsMatch (strWorking, "^&hmppq;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&hmppq;", "", "h");
				}
				else if (Regex.IsMatch (strWorking, "^&lphmppq;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&lphmppq;", "", "");
				}
				else if (Regex.IsMatch (strWorking, "^&qh;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&qh;", "", "h");
				}
				else if (Regex.IsMatch (strWorking, "^&qlph;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&qlph;", "", "");
				}
				else if (Regex.IsMatch (strWorking, "^ב\u202Cב&dgshfrt;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ב\u202Cב&dgshfrt;", "", "bb");
				}
				else if (Regex.IsMatch (strWorking, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "b");
				}
				else if (Regex.IsMatch (strWorking, "^בּ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^בּ", "", "b");
				}
				else if (Regex.IsMatch (strWorking, "^בֿ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^בֿ", "", "v");
				}
				else if (Regex.IsMatch (strWorking, "^ב")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ב", "", "v");
				}
				else if (Regex.IsMatch (strWorking, "^ג\u202Cג&dgshfrt;")) {
					// Every ג and ד branch outputs the same consonant. The split only decides how
					// many following characters are consumed together with the letter.
					TranslitCharacter (ref strWorking, ref strTranslit, "^ג\u202Cג&dgshfrt;", "", "gg");
				}
				else if (Regex.IsMatch (strWorking, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "g");
				}
				else if (Regex.IsMatch (strWorking, "^גּ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^גּ", "", "g");
				}
				else if (Regex.IsMatch (strWorking, "^גֿ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^גֿ", "", "g");
				}
				else if (Regex.IsMatch (strWorking, "^ג")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ג", "", "g");
				}
				else if (Regex.IsMatch (strWorking, "^ד\u202Cד&dgshfrt;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ד\u202Cד&dgshfrt;", "", "dd");
				}
				else if (Regex.IsMatch (strWorking, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "d");
				}
				else if (Regex.IsMatch (strWorking, "^דּ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^דּ", "", "d");
				}
				else if (Regex.IsMatch (strWorking, "^דֿ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^דֿ", "", "d");
				}
				else if (Regex.IsMatch (strWorking, "^ד")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ד", "", "d");
				}
				else if (Regex.IsMatch (strWorking, "^ה")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ה", "", "h");
				}
				else if (Regex.IsMatch (strWorking, "^ו(?!\u05BC)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ו", "", "w");
				}
				else if (Regex.IsMatch (strWorking, "^ז")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ז", "", "z");
				}
				else if (Regex.IsMatch (strWorking, "^ח")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ח", "", "h");
				}
				else if (Regex.IsMatch (strWorking, "^ט")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ט", "", "t");
				}
				else if (Regex.IsMatch (strWorking, "^י")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^י", "", "y");
				}
				else if (Regex.IsMatch (strWorking, "^[ךכ]\u202C[ךכ]&dgshfrt;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ךכ]\u202C[ךכ]&dgshfrt;", "", "kk");
				}
				else if (Regex.IsMatch (strWorking, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "k");
				}
				else if (Regex.IsMatch (strWorking, "^[ךכ]ּ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ךכ]ּ", "", "k");
				}
				else if (Regex.IsMatch (strWorking, "^[ךכ]ֿ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ךכ]ֿ", "", "kh");
				}
				else if (Regex.IsMatch (strWorking, "^[ךכ]")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ךכ]", "", "kh");
				}
				else if (Regex.IsMatch (strWorking, "^ל")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ל", "", "l");
				}
				else if (Regex.IsMatch (strWorking, "^[מם]")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[מם]", "", "m");
				}
				else if (Regex.IsMatch (strWorking, "^[נן]")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[נן]", "", "n");
				}
				else if (Regex.IsMatch (strWorking, "^ס")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ס", "", "s");
				}
				else if (Regex.IsMatch (strWorking, "^ע")) {
					// ע is consumed with no Latin output, as א is.
					TranslitCharacter (ref strWorking, ref strTranslit, "^ע", "", "");
				}
				else if (Regex.IsMatch (strWorking, "^[ףפ]\u202C[ףפ]&dgshfrt;")) {
					// Same layout as ך/כ: the doubled pair gives "pp", the next two forms give
					// "p", and the rest give "f".
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ףפ]\u202C[ףפ]&dgshfrt;", "", "pp");
				}
				else if (Regex.IsMatch (strWorking, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "p");
				}
				else if (Regex.IsMatch (strWorking, "^[ףפ]ּ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ףפ]ּ", "", "p");
				}
				else if (Regex.IsMatch (strWorking, "^[ףפ]ֿ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ףפ]ֿ", "", "f");
				}
				else if (Regex.IsMatch (strWorking, "^[ףפ]")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ףפ]", "", "f");
				}
				else if (Regex.IsMatch (strWorking, "^[ץצ]\u202C[ץצ](&dgshln;|&dgshfrt;|\u200D?ֽ)*")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ץצ]\u202C[ץצ](&dgshln;|&dgshfrt;|\u200D?ֽ)*", "", "ts");
				}
				else if (Regex.IsMatch (strWorking, "^[ץצ]")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^[ץצ]", "", "ts");
				}
				else if (Regex.IsMatch (strWorking, "^ק")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ק", "", "q");
				}
				else if (Regex.IsMatch (strWorking, "^ר")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ר", "", "r");
				}
				else if (Regex.IsMatch (strWorking, "^שׂ")) {
					// Only this form of ש yields "s". The doubled form, the other marked form and
					// bare ש all yield "sh", and the doubled form gives "sh" once rather than
					// twice.
					TranslitCharacter (ref strWorking, ref strTranslit, "^שׂ", "", "s");
				}
				else if (Regex.IsMatch (strWorking, "^שׁ\u202Cשׁ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^שׁ\u202Cשׁ", "", "sh");
				}
				else if (Regex.IsMatch (strWorking, "^שׁ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^שׁ", "", "sh");
				}
				else if (Regex.IsMatch (strWorking, "^ש")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ש", "", "sh");
				}
				else if (Regex.IsMatch (strWorking, "^ת\u202Cת&dgshfrt;")) {
					// Same layout as ב: the doubled pair gives "tt", the next two forms give "t",
					// and the rest give "th".
					TranslitCharacter (ref strWorking, ref strTranslit, "^ת\u202Cת&dgshfrt;", "", "tt");
				}
				else if (Regex.IsMatch (strWorking, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "t");
				}
				else if (Regex.IsMatch (strWorking, "^תּ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^תּ", "", "t");
				}
				else if (Regex.IsMatch (strWorking, "^תֿ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^תֿ", "", "th");
				}
				else if (Regex.IsMatch (strWorking, "^ת")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ת", "", "th");
				}
				else if (Regex.IsMatch (strWorking, "^־")) {
					// The joining mark ־ becomes an ASCII hyphen.
					TranslitCharacter (ref strWorking, ref strTranslit, "^־", "", "-");
				}
				else if (Regex.IsMatch (strWorking, "^ַ")) {
					// Bare vowel points reach these branches only when no token branch above has
					// matched at the head.
					TranslitCharacter (ref strWorking, ref strTranslit, "^ַ", "", "a");
				}
				else if (Regex.IsMatch (strWorking, "^ֶ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ֶ", "", "e");
				}
				else if (Regex.IsMatch (strWorking, "^ִ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ִ", "", "i");
				}
				else if (Regex.IsMatch (strWorking, "^&lnghrq;")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^&lnghrq;", "", "i");
				}
				else if (Regex.IsMatch (strWorking, "^ָ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ָ", "", "a");
				}
				else if (Regex.IsMatch (strWorking, "^ֻ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ֻ", "", "u");
				}
				else if (Regex.IsMatch (strWorking, "^ָ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ָ", "", "a");
				}
				else if (Regex.IsMatch (strWorking, "^ֵ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ֵ", "", "e");
				}
				else if (Regex.IsMatch (strWorking, "^ֹ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^ֹ", "", "o");
				}
				else if (Regex.IsMatch (strWorking, "^וּ")) {
					TranslitCharacter (ref strWorking, ref strTranslit, "^וּ", "", "u");
				}
				else if (Regex.IsMatch (strWorking, "^(&[^;]+;)")) {
					// Unknown Character
					var sTemp = Regex.Match (strWorking, "^(&[^;]+;)").Value;
					// Any &...; token not listed above is dropped from the output. Matching up to
					// the first semicolon removes the whole token at once rather than one
					// character per iteration.
					TranslitCharacter (ref strWorking, ref strTranslit, "^(&[^;]+;)", "", "");
					// Logs the dropped token together with the full original input, so the
					// surrounding text can be found.
					Log.Debug ("Unhandled Character " + sTemp + " in " + strInitial);
				}
				else {
					// In .NET, . does not match \n by default, so the [\n\r] alternative is what
					// lets a newline at the head match. Any character that reaches this branch is
					// passed through as its own output, so unknown text is kept rather than
					// dropped.
					var sTemp = Regex.Match (strWorking, @"^(.|[\n\r])").Groups [1].Value;
					TranslitCharacter (ref strWorking, ref strTranslit, @"^(.|[\n\r])", "", sTemp);
					// Logged at debug level only; the character still appears unchanged in the
					// result.
					Log.Debug ("Unhandled character " + sTemp + " in " + strInitial);
				}
			}
			// Holds the concatenated output once every character of strWorking has been consumed.
			return (strTranslit);
		}
	}
}
