/*
 * Converts Hebrew text, written with named entities between "&" and ";", into Latin letters, and
 * marks whether ב, ג, ד, כ/ך, פ/ף and ת are hard or soft. A letter followed by ּ, by one of the
 * listed entities or by ֽ gives b, g, d, k, p or t. The bare letter, or the letter with ֿ, gives
 * ḇ, ḡ, ḏ, ḵ, p̄ or ṯ. Each rule calls TranslitCharacter with a start-anchored pattern, the text
 * to put back in front of the rest, and the Latin text to append. Unknown entities are dropped,
 * unknown characters are copied, and both are logged.
 */
#region "Headers"

using System;
using System.Text.RegularExpressions;

#endregion

namespace Sytato.DigitalLibrary
{
	public static partial class HebrewTransliteration
	{
		#region Conversion Routines
		
		/// <summary>
		/// Walks the input from the front, turning one recognized unit per pass into Latin and
		/// appending it to the result, until no input is left. The branches are tried in order, so
		/// a longer or more specific pattern must stay above any shorter one that would also match
		/// its start. Empty input gives an empty result. A null input throws at the first
		/// Regex.Replace.
		/// </summary>
		private static string FinalTransliterationSBLAcademicWithSpirantization(string strInitial)
		{
			// Starts empty, and each recognized unit appends its Latin text, so the result keeps
			// the order of the input.
			string final_transliteration;
			final_transliteration = "";

			// This working copy shrinks from the front on each pass, while strInitial stays
			// untouched so that the log lines can quote the whole input.
			string temp_string;
			temp_string = strInitial;

			// Remove well construct accent, so it will not confuse the rest of the transliteration.
			temp_string = Regex.Replace(temp_string, "&ccnt;", "");

			// The loop ends only because every branch consumes at least one character. A new
			// branch whose pattern can match nothing would loop forever.
			while (temp_string.Length != 0)
			{
				// Aleph gives ʾ on its own, and a vowel point after it is left for the next pass,
				// so "אַ" becomes "ʾa".
				if (Regex.IsMatch(temp_string, "^א"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^א", "", "ʾ");
				}
				else if (Regex.IsMatch(temp_string, "^&ww;"))
				{
					// These entities are matched before the catch-all entity rule near the end,
					// which would otherwise drop them with no output and a log line.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&ww;", "", "w");
				}
				else if (Regex.IsMatch(temp_string, "^&jhrq;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&jhrq;", "", "i");
				}
				else if (Regex.IsMatch(temp_string, "^־([בגדכפת])\u202C\\1&dgshfrt;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^־([בגדכפת])\u202C\\1&dgshfrt;", "$1ּ", "-");
				}
				else if (Regex.IsMatch(temp_string, "^־([אהווזחטילמנסעצקרש]|שׂ|שׁ|&(ww|ydh);)\u202C\\1&dgshfrt;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^־([אהווזחחטטילמנסעעצקרש]|שׂ|שׁ|&(ww|ydh);)\u202C\\1&dgshfrt;", "$1", "-");
				}
				else if (Regex.IsMatch(temp_string, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)"))
				{
					// These marks are consumed with an empty append. Matching them here, before
					// the catch-all entity rule, keeps them out of the log.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(&slntshw;|&dgshfrt;|&dgshln;|ֿ|&mppq;|&mthg;)", "", "");
				}
				else if (Regex.IsMatch(temp_string, "^&vclshw;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&vclshw;", "", "ĕ");
				}
				else if (Regex.IsMatch(temp_string, "^&frtvptch;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&frtvptch;", "", "a");
				}
				else if (Regex.IsMatch(temp_string, "^&hrqydh;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&hrqydh;", "", "î");
				}
				else if (Regex.IsMatch(temp_string, "^&ptchydh;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&ptchydh;", "", "ay");
				}
				else if (Regex.IsMatch(temp_string, "^[ֵֶ]י\u202Cי"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[ֵֶ]י\u202Cי", "", "êy");
				}
				else if (Regex.IsMatch(temp_string, "^(ִ|&lnghrq;)י\u202Cי"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(ִ|&lnghrq;)י\u202Cי", "", "îy");
				}
				else if (Regex.IsMatch(temp_string, "^&sglydh;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&sglydh;", "", "ê");
				}
				else if (Regex.IsMatch(temp_string, "^&tsrydh;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&tsrydh;", "", "ê");
				}
				else if (Regex.IsMatch(temp_string, "^&hlm;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&hlm;", "", "ō");
				}
				else if (Regex.IsMatch(temp_string, "^&ptchww;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&ptchww;", "", "ǎw");
				}
				else if (Regex.IsMatch(temp_string, "^&qmtsww;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&qmtsww;", "", "āw");
				}
				else if (Regex.IsMatch(temp_string, "^&qmtsydh;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&qmtsydh;", "", "āy");
				}
				else if (Regex.IsMatch(temp_string, "^(ָ|&qmts;)&qh;$"))
				{
					// The $ anchor limits this rule to the very end of the input, where "ָ&qh;"
					// gives "â".
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(ָ|&qmts;)&qh;$", "", "â");
				}
				else if (Regex.IsMatch(temp_string, "^(ָ|&qmts;)&qh;־"))
				{
					// Before ־ that sign is passed back, so "ָ&qh;־" gives "â" now and "-" on the
					// next pass.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(ָ|&qmts;)&qh;־", "־", "â");
				}
				else if (Regex.IsMatch(temp_string, "^&qmts;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&qmts;", "", "ā");
				}
				else if (Regex.IsMatch(temp_string, "^&qmtshtph;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&qmtshtph;", "", "o");
				}
				else if (Regex.IsMatch(temp_string, "^&srq;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&srq;", "", "û");
				}
				else if (Regex.IsMatch(temp_string, "^&hlmww;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&hlmww;", "", "ô");
				}
				else if (Regex.IsMatch(temp_string, "^(ֲ|Â)"))
				{
					// Each of these four rules accepts either the Hebrew point or the Latin
					// capital in its alternation, with the same output.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(ֲ|Â)", "", "ă");
				}
				else if (Regex.IsMatch(temp_string, "^(ֱ|Ê)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(ֱ|Ê)", "", "ĕ");
				}
				else if (Regex.IsMatch(temp_string, "^(ֳ|Ô)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(ֳ|Ô)", "", "ŏ");
				}
				else if (Regex.IsMatch(temp_string, "^(ׇ|Ö)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(ׇ|Ö)", "", "ǒ");
				}
				else if (Regex.IsMatch(temp_string, "^\u202C"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^\u202C", "", "");
				}
				else if (Regex.IsMatch(temp_string, "^&ydh;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&ydh;", "", "y");
				}
				else if (Regex.IsMatch(temp_string, "^&hmppq;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&hmppq;", "", "h");
				}
				else if (Regex.IsMatch(temp_string, "^&lphmppq;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&lphmppq;", "", "ʾ");
				}
				else if (Regex.IsMatch(temp_string, "^&qh;"))
				{
					// &qh; on its own appends nothing. After ָ or &qmts; it was already taken by
					// the "â" rules above.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&qh;", "", "");
				}
				else if (Regex.IsMatch(temp_string, "^&qlph;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&qlph;", "", "ʾ");
				}
				else if (Regex.IsMatch(temp_string, "^ב\u202Cב&dgshfrt;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ב\u202Cב&dgshfrt;", "", "bb");
				}
				else if (Regex.IsMatch(temp_string, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ב(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "b");
				}
				else if (Regex.IsMatch(temp_string, "^בּ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^בּ", "", "b");
				}
				else if (Regex.IsMatch(temp_string, "^בֿ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^בֿ", "", "ḇ");
				}
				else if (Regex.IsMatch(temp_string, "^ב"))
				{
					// Bare ב gives ḇ, so "בּ" gives "b" but "ב" gives "ḇ". The ג, ד, כ/ך, פ/ף and
					// ת groups below follow the same five-rule order.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ב", "", "ḇ");
				}
				else if (Regex.IsMatch(temp_string, "^ג\u202Cג&dgshfrt;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ג\u202Cג&dgshfrt;", "", "gg");
				}
				else if (Regex.IsMatch(temp_string, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ג(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "g");
				}
				else if (Regex.IsMatch(temp_string, "^גּ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^גּ", "", "g");
				}
				else if (Regex.IsMatch(temp_string, "^גֿ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^גֿ", "", "ḡ");
				}
				else if (Regex.IsMatch(temp_string, "^ג"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ג", "", "ḡ");
				}
				else if (Regex.IsMatch(temp_string, "^ד\u202Cד&dgshfrt;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ד\u202Cד&dgshfrt;", "", "dd");
				}
				else if (Regex.IsMatch(temp_string, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ד(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "d");
				}
				else if (Regex.IsMatch(temp_string, "^דּ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^דּ", "", "d");
				}
				else if (Regex.IsMatch(temp_string, "^דֿ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^דֿ", "", "ḏ");
				}
				else if (Regex.IsMatch(temp_string, "^ד"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ד", "", "ḏ");
				}
				else if (Regex.IsMatch(temp_string, "^ה"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ה", "", "h");
				}
				else if (Regex.IsMatch(temp_string, "^[וו](?!ּ)"))
				{
					// The lookahead rejects a vav followed by ּ, so that pair falls through to the
					// "^וּ" rule and gives "û". Without the lookahead it would give "w", and the
					// fallback would then copy the point unchanged.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[וו](?!ּ)", "", "w");
				}
				else if (Regex.IsMatch(temp_string, "^ז"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ז", "", "z");
				}
				else if (Regex.IsMatch(temp_string, "^[חח]"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[חח]", "", "ḥ");
				}
				else if (Regex.IsMatch(temp_string, "^[טט]"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[טט]", "", "ṭ");
				}
				else if (Regex.IsMatch(temp_string, "^י"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^י", "", "y");
				}
				else if (Regex.IsMatch(temp_string, "^[כך]\u202C[כך]&dgshfrt;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[כך]\u202C[כך]&dgshfrt;", "", "kk");
				}
				else if (Regex.IsMatch(temp_string, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[כך](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "k");
				}
				else if (Regex.IsMatch(temp_string, "^[כך]ּ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[כך]ּ", "", "k");
				}
				else if (Regex.IsMatch(temp_string, "^[ךכ]ֿ"))
				{
					// כ or ך, bare or with ֿ, gives ḵ. The class order inside the brackets does
					// not matter.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[ךכ]ֿ", "", "ḵ");
				}
				else if (Regex.IsMatch(temp_string, "^[כך]"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[כך]", "", "ḵ");
				}
				else if (Regex.IsMatch(temp_string, "^ל"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ל", "", "l");
				}
				else if (Regex.IsMatch(temp_string, "^[מם]"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[מם]", "", "m");
				}
				else if (Regex.IsMatch(temp_string, "^[נן]"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[נן]", "", "n");
				}
				else if (Regex.IsMatch(temp_string, "^ס"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ס", "", "s");
				}
				else if (Regex.IsMatch(temp_string, @"^[ע\u05e2]"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, @"^[ע\u05e2]", "", "ʿ");
				}
				else if (Regex.IsMatch(temp_string, "^[ףפ]\u202C[ףפ]&dgshfrt;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[ףפ]\u202C[ףפ]&dgshfrt;", "", "pp");
				}
				else if (Regex.IsMatch(temp_string, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[ףפ](&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "p");
				}
				else if (Regex.IsMatch(temp_string, "^[ףפ]ּ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[ףפ]ּ", "", "p");
				}
				else if (Regex.IsMatch(temp_string, "^[ףפ]ֿ"))
				{
					// p̄ is p plus a combining macron, so this append adds two characters.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[ףפ]ֿ", "", "p̄");
				}
				else if (Regex.IsMatch(temp_string, "^[ףפ]"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[ףפ]", "", "p̄");
				}
				else if (Regex.IsMatch(temp_string, "^[צץ]"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^[צץ]", "", "ṣ");
				}
				else if (Regex.IsMatch(temp_string, "^ק"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ק", "", "q");
				}
				else if (Regex.IsMatch(temp_string, "^ר"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ר", "", "r");
				}
				else if (Regex.IsMatch(temp_string, "^שׂ"))
				{
					// ש with ׂ or ׁ is checked before bare ש. If bare ש went first, no rule would
					// take the leftover point, and the fallback would copy it unchanged.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^שׂ", "", "ś");
				}
				else if (Regex.IsMatch(temp_string, "^שׁ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^שׁ", "", "š");
				}
				else if (Regex.IsMatch(temp_string, "^ש"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ש", "", "š");
				}
				else if (Regex.IsMatch(temp_string, "^ת\u202Cת&dgshfrt;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ת\u202Cת&dgshfrt;", "", "tt");
				}
				else if (Regex.IsMatch(temp_string, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ת(&dgshln;|&dgshfrt;|\u200D?ֽ)", "", "t");
				}
				else if (Regex.IsMatch(temp_string, "^תּ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^תּ", "", "t");
				}
				else if (Regex.IsMatch(temp_string, "^תֿ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^תֿ", "", "ṯ");
				}
				else if (Regex.IsMatch(temp_string, "^ת"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ת", "", "ṯ");
				}
				else if (Regex.IsMatch(temp_string, "^־"))
				{
					// A ־ not taken by the doubled-letter or &qh; rules above gives a plain
					// hyphen.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^־", "", "-");
				}

				else if (Regex.IsMatch(temp_string, "^ַ"))
				{
					// Vowel points come after all consonant rules. Each consonant rule consumes
					// only the letter and its own marks, so the vowel after it is read on the next
					// pass.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ַ", "", "a");
				}
				else if (Regex.IsMatch(temp_string, "^ֶ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ֶ", "", "e");
				}
				else if (Regex.IsMatch(temp_string, "^ִ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ִ", "", "i");
				}
				else if (Regex.IsMatch(temp_string, "^&lnghrq;"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^&lnghrq;", "", "i");
				}
				else if (Regex.IsMatch(temp_string, "^ָ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ָ", "", "ā");
				}
				else if (Regex.IsMatch(temp_string, "^ֻ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ֻ", "", "u");
				}
				else if (Regex.IsMatch(temp_string, "^ָ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ָ", "", "ā");
				}
				else if (Regex.IsMatch(temp_string, "^ֵ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ֵ", "", "ē");
				}
				else if (Regex.IsMatch(temp_string, "^ֹ"))
				{
					TranslitCharacter(ref temp_string, ref final_transliteration, "^ֹ", "", "ō");
				}
				else if (Regex.IsMatch(temp_string, "^וּ"))
				{
					// This rule is reached only because the vav rule above refuses a vav followed
					// by ּ.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^וּ", "", "û");
				}

				else if (Regex.IsMatch(temp_string, "^(&[^;]+;)")) {

					string match;
					// Value is the whole entity from "&" up to the first ";". Because [^;]+ needs
					// at least one character, "&;" does not match here; it falls to the last
					// branch and is copied one character at a time.
					match = Regex.Match(temp_string, "^(&[^;]+;)").Value;
					// Nothing is appended, so the unknown entity leaves no mark in the output.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(&[^;]+;)", "", "");
					// The message quotes the full input, not the working copy, so the entity can
					// be found in context.
					Log.Debug("Unhandled Character " + match + " in " + strInitial);
				}
				else
				{
					// Example: a space or a Latin letter has no rule, so it is appended as is and
					// logged.
					string match;
					// "." does not match a line break without Singleline, so the alternative lets
					// newlines pass through as well. Otherwise the loop could not consume them.
					match = Regex.Match(temp_string, "^(.|[\n\r])").Groups[1].Value;
					// An unrecognized character is copied to the output unchanged and logged, so
					// the conversion never stops on unknown input.
					TranslitCharacter(ref temp_string, ref final_transliteration, "^(.|[\n\r])", "", match);
					// Each unhandled character gets its own log entry, so a run of unknown text
					// produces one entry per character.
					Log.Debug("Unhandled character " + match + " in " + strInitial);
				}
			}
			// Input made only of &ccnt; or of marks that append nothing returns an empty string.
			return final_transliteration;
		}
		#endregion
	}
}
