/*
 * Converts pointed Hebrew text into a romanized transliteration, either as a plain string or as a
 * list of rich-text runs. Transliterate calls TransliterateSpecialHebrew, then splits its output
 * at <sup>…</sup> tags into plain and superscript runs. TransliterateSpecialHebrew splits the
 * input at spaces, keeps each word's leading and trailing digits and line breaks in place, and
 * passes the remaining text of each word to TransliterateSegment. That method prepares the word
 * and then chooses between the simple scheme (StripString then SimpleTransliteration) and the
 * rule-based ComplexTransliteration, depending on which marks the word carries and how they
 * cluster. The constants are regex alternation fragments meant to be combined into larger
 * patterns.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.RichText;
using Sytato.Utility.Logging;

using Newtonsoft.Json;

namespace Sytato.DigitalLibrary
{
	public static partial class HebrewTransliteration
	{
		#region Constants

		// quantifiers
		const string c_strConsonants = @"[א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;"; // \u005B\u005D
		const string c_strConsonantsSansWaw = @"[א-הז-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;"; // \u005B\u005D
		const string c_strConsonantsSansSilent = @"[א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;";
		const string c_strSilentConsonants = @"&qlph;|&qh;";
		const string c_strSilentAleph = @"&qlph;";
		const string c_strBegadKepat = @"[ב-דךכףפת]";
		const string c_strVowels = @"[ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;";
		const string c_strVowelsSansWaw = @"[ÂÊÔ<]|[ְֱֲֳִֵֶַָׇֹֻ]|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;";
		const string c_strVowelSansSilentShewa = @"[ÂÊÔ<]|[ְֱֲֳִֵֶַָֹֻ|ׇ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&vclshw;|&lnghrq;";
		const string c_strShortVowels = @"[ÂÊÔֱֲֳִֶַֻ]|&qmtshtph;";
		const string c_strHalfVowels = @"[ÂÊÔֱֲֳ]|&vclshw;";
		const string c_strLongVowels = @"[Ô<ָ|ֵֹ]|וּ|ׇ|ְ|&qmts;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;";
		const string c_strLongVowelsAndHireq = @"[Ô<ָ|ִֵֹ]|וּ|ׇ|ְ|&qmts;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;"; // for use in regex instead of c_strLongVowels
		const string c_strGutterals = @"[אעהח]|&hmppq;|&lphmppq;";
		const string c_strSilentShewa = @"&slntshw;";
		const string c_strVocalShewa = @"&vclshw;";
		const string c_strFullVowels = @"[Öִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;";
		const string c_strFullVowelsSansAClass = @"[Öִֵֶׇֹֻ]|וּ|&srq;|&hlmww;|&hrqydh;|&sglydh;|&tsrydh;|&hlm;|&lnghrq;";
		const string c_strVowelsSansShewa = @"[ÂÊÔÖ<ֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;";
		const string c_strVowelsSansShewaAndWaw = @"[ÂÊÔ<ֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;";
		/// <summary>
		/// The cantillation set is built into the "ambiguous vowel" and VMQM exception patterns in
		/// TransliterateSegment, so changing it changes which crowded words still go to
		/// ComplexTransliteration.
		/// </summary>
		const string c_strCantillations = @"[\u00fa\u00d7\u00d8\u00d9\u00da\u00db\u00e6\u00e7\u00e8\u00e9\u00ea\u00eb\u00ec\u00ed\u00ee\u00ef\u00f0\u00f1\u00f2\u00f3\u00f4\u00f5\u00f6\u00f7\u00f8\u00f9\u00dc\u00dd\u00de\u00df\u00e0\u00e1\u00e2\u00e3\u00e4\u00e5\u05c5\u0591-\u059f\u05a0-\u05af\u0307\u0308\u05c4]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;";
		const string c_strPrepositiveCantillations = @"[áí]|֚|֠";
		const string c_strPrepositiveCantillations3Books = @"[áíâØ]|֚|֠|֭|֖";
		const string c_strDehi = @"[âØ]||֭|֖";
		const string c_strCantillationsSansMetheg = @"[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֯̇̈ׄ]|\u200C֯|&ccnt;|&sllq;"; // \u005D\u005B
		const string c_strMarks = @"[¢ּֿ־ִ׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;"; // \u005B\u005D
		const string c_strMarksSansMaqqef = @"[¢ִּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;"; // \u005B\u005D
		const string c_strMarksSansDistinctors = @"[ֿ־]&mppq;";
		const string c_strMarksNoMove = @"[¢ּֿ־ִ׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&frtvptch;|&jhrq;"; // \u005B\u005D
		const string c_strMarksNoMoveWithSyllableBreak = @"[¢ּֿ־ִ׳״\u202C]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&frtvptch;|&jhrq;";// \u005B\u005D
		const string c_strMarksNoMoveSansMaqqef = @"[¢ִּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&frtvptch;|&jhrq;"; // \u005B\u005D
		/// <summary>
		/// Two verbatim strings are joined with an explicit "|", so the bracketed class and the
		/// single-character alternatives form one alternation.
		/// </summary>
		const string c_strJunk = @"[\u05c0\u002f\u00b7\u003d\u005f\u25cc\u25cb\u25a1\u200c-\u200f\u202c\u05c3\u0026\u00A4\u00A5\u00A3\u00A8\u00A9\u00AA\u00AB\u00AC\u00AE\u00AF\u00B0\u00B1\u00B2\u00B3\u00C5\u00C6\u00C7\u00C8\u00C9\u00CB\u00BE\u00BF\u00C0\u00C1\u00B4\u00B5\u00B6\u00B7\u00B8\u00B9\u00BA\u00BB\u00BC\u00BD\u00fa\u05af]" + "|" + @"\u05c6|\ufb1e|\ufb29|\u005b|\u005d|\u003c|\u003e|\u002c|\u003f|\u2026|\u0022|\u003b|\u0021|\u002e|\u002b|\u002d|\u002a|\u00f7|\u00d7|\u2013|\u05f2|\u05f1|\ufb1f|\u05f0|[\ufb20-\ufb28]|\ufb4f|\u05a2";
		const string c_strDagesh = @"&dgshln;|&dgshfrt;|\u200D?ֽ";
		const string c_strDageshForte = @"&dgshfrt;";
		const string c_strDageshLene = @"&dgshln;";
		const string c_strMetheg = @"&mthg;|\u200D?ֽ";
		const string c_strMarksCants = @"[¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;";
		const string c_strMarksCantsSansMaqqef = @"[¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;";
		const string c_strMarksCantsSansMaqqefAndDagesh = @"[¢׳ֿ׳״]|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;";
		const string c_strMarksCantsSansDistinctors = @"[ֿ־]&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;";
		const string c_strMarksCantsNoMove = @"[¢]|[׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;";
		const string c_strMarksCantsNoMoveSansMetheg = @"[¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200C֯|&ccnt;|&sllq;";

		
		const string c_strMarksCantsNoMoveWithSyllableBreak = @"[¢׳ּֿ־׳״\u202C]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;";
		const string c_strMarksCantsNoMoveSansMaqqef = @"[¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;";

		#endregion


		#region System-Wide Methods

		/// <summary>
		/// Converts special Hebrew text to a <see cref="ReadOnlyCollection"/> of one or more <see cref="RichTextElement"/>.
		/// </summary>
		/// <param name="strInput">The Hebrew text to be transliterated.</param>
		/// <param name="chosenFormat">The format of the output text.</param>
		/// <returns>A <see cref="ReadOnlyCollection"/> of one or more <see cref="RichTextElement"/>.</returns>
		public static ReadOnlyCollection<RichTextElement> Transliterate(string strInput,
			HebrewTransliterationFormat chosenFormat)
		{
			// The null check comes first because the null input would otherwise only fail deeper
			// in TransliterateSpecialHebrew, which repeats the same check.
			if (strInput == null) throw new ArgumentNullException("strInput");

			// Normal is always passed here, so the "Three Books" rules are never applied through
			// this entry point.
			string strTransliterated = TransliterateSpecialHebrew(strInput, chosenFormat,
				HebrewTransliterationOption.Normal);
			List<RichTextElement> lstText = new List<RichTextElement>();
			while (Regex.IsMatch(strTransliterated, @"<sup>(.*?)</sup>")) // break out superscripted text into separate runs
			{
				// Singleline lets the groups span line breaks that the transliteration keeps from
				// the input. The lazy first group stops at the earliest <sup>.
				Match mtch = Regex.Match(strTransliterated, @"^(.*?)<sup>(.*?)</sup>(.*)$", RegexOptions.Singleline);
				string strText = mtch.Groups[1].Value;
				string strTextSup = mtch.Groups[2].Value;
				strTransliterated = mtch.Groups[3].Value;
				// Text before the tag is added even when empty, for example when the string begins
				// with <sup>, so a run may have empty Text.
				lstText.Add(new RichTextRun { Text = strText });
				RichTextRun rtrSup = new RichTextRun();
				rtrSup.Text = strTextSup;
				rtrSup.FontVariant = RichTextFontVariant.Superscript;
				lstText.Add(rtrSup);
			}
			// The remainder after the last superscript, or the whole string if there was none,
			// always becomes the final run. The list therefore never comes back empty.
			lstText.Add(new RichTextRun { Text = strTransliterated });

			// Display as a list of RichText elements
			return lstText.AsReadOnly();
		}

		/// <summary>
		/// Transcribes/transliterates/romanizes special Hebrew text.
		/// </summary>
		/// <param name="strInput">The Hebrew text to be transliterated.</param>
		/// <param name="chosenFormat">The transliteration format to use.</param>
		/// <param name="options">Whether to use any special options.</param>
		/// <returns>The transliterated text.</returns>
		public static string TransliterateSpecialHebrew(string strInput, HebrewTransliterationFormat chosenFormat,
			HebrewTransliterationOption options)
		{
			if (strInput == null) throw new ArgumentNullException("strInput");

			// determine options
			bool bIsInThreeBooks = options == HebrewTransliterationOption.InsideThreeBooks;

			// Setup string variables
			string[] strSegments = strInput.Split(' '); // split at word breaks
			// The accent test runs once over the whole input, so every word receives the same
			// flag, including words that carry no accent of their own.
			bool bAccentFlag = Regex.IsMatch(strInput, @"[֑-ֽ֯׀]"); // determines if accented

			// Parse each segment
			StringBuilder strOutput = new StringBuilder();
			foreach (string strSegment in strSegments)
			{
				// Digits and line breaks are removed wherever they occur in the word, not only at
				// its edges. Only the leading and trailing runs are restored, so digits in the
				// middle of a word are lost.
				string strText = Regex.Replace(strSegment, @"[\n\r]|[0-9]", ""); // strip line breaks and verse numbers
				// The match starts at the first character of the trailing run of digits and line
				// breaks. For "word12" it is "12", and for a word with no such trail it is empty.
				string strTrail = Regex.Match(strSegment, @"[\n\r0-9]*$").Value; // keep verse numbers and line breaks
				string strLead = Regex.Match(strSegment, @"^[\n\r0-9]*").Value; // ditto

				// Handle blank lines (no text, just verse numbers or line breaks)
				if (strText == "")
				{
					// For a segment made only of digits and line breaks, strLead and strTrail are
					// both the whole segment. Appending just the lead keeps it from being written
					// twice. Example: "5\n" is written once as "5\n".
					strOutput.Append(strLead);
				}
				else
				{
					strOutput.Append(strLead
						+ TransliterateSegment(strText, bAccentFlag, bIsInThreeBooks, chosenFormat)
						+ strTrail);
				}
				// Spaces are re-inserted one per segment, so runs of spaces in the input survive
				// as empty segments joined by single spaces.
				strOutput.Append(" ");
			} // next segment

			// Output the result
			strOutput.Remove(strOutput.Length - 1, 1); // remove final trailing space
			// FormC composition merges base letters with combining marks that the transliteration
			// may emit separately, so callers get precomposed characters where Unicode defines
			// them.
			return strOutput.ToString().Normalize(NormalizationForm.FormC);
		}

		/// <summary>
		/// Replaces Hebrew text with pseudo-phonetic transliteration.
		/// </summary>
		/// <param name="strSegment">Hebrew consonants to be transliterated.</param>
		/// <param name="bAccentFlag">Whether the input text is accented.</param>
		/// <param name="bIsInThreeBooks">Whether the "Three Books" options are enforced.</param>
		/// <param name="tFormat">Transliteration scheme to be used.</param>
		/// <returns>string</returns>
		private static string TransliterateSegment(string strSegment, bool bAccentFlag, bool bIsInThreeBooks, HebrewTransliterationFormat tFormat)
		{
			// PrepareString can set this flag through the ref parameter. When it is true, the
			// simple scheme is chosen regardless of the marks present.
			bool bFullyComposed = false;
			string strTransliteration = "";
			string strPreparedString = PrepareString(strSegment, ref bFullyComposed);
			if (c_reVowelsSansShewa.IsMatch(strPreparedString))
			{
				if (bFullyComposed)
				{
					string strSimple = StripString(strPreparedString);
					strTransliteration = SimpleTransliteration(strSimple, tFormat);
				}
				else if (Regex.IsMatch(strPreparedString, @"(([ÂÊÔ<]|[ְֱֲֳִֵֶַָׇֹֻ]|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֯̇̈ׄ]|\u200C֯|&ccnt;|&sllq;){3,}.)"))
				{
					string strMarks = Regex.Match(strPreparedString, @"(([ÂÊÔ<]|[ְֱֲֳִֵֶַָׇֹֻ]|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֯̇̈ׄ]|\u200C֯|&ccnt;|&sllq;){3,}.)").Groups[1].Value;
					// A match here means the run is a pattach or qamets with a chiriq, with
					// cantillation before or after the chiriq, ending the segment. Such a word
					// stays with the rule-based path.
					if (Regex.IsMatch(strMarks, @"^([ַָ]ִ(" + c_strCantillations + @")|"
						+ @"[ַָ](" + c_strCantillations + @")ִ)(.|ם)$"))
					{ // ambiguous vowel pattern + chiriq + cantillation is chataf-pattach
						strTransliteration = ComplexTransliteration(strPreparedString, bAccentFlag, bIsInThreeBooks, tFormat);
					}
					else if (Regex.IsMatch(strMarks, @"(" + c_strCantillations + @")?[ַָ](" + c_strCantillations + @")?ְ(" + c_strCantillations + @")מ$"))
					{ // VMQM pattern is 50/50
						strTransliteration = ComplexTransliteration(strPreparedString, bAccentFlag, bIsInThreeBooks, tFormat);
					}
					else
					{ // too many adjacent marks: fall back to the simple scheme
						// Any other crowded run is logged with the original segment, and the word
						// is transliterated without the syllable rules.
						Log.Debug("Too many adjacent marks in " + strSegment);
						strMarks = StripString(strPreparedString);
						strTransliteration = SimpleTransliteration(strMarks, tFormat);
					}
				}
				else if (Regex.IsMatch(strPreparedString, @"([ÂÊÔ<]|[ְֱֲֳִֵֶַָׇֹֻ]|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֯̇̈ׄ]|\u200C֯|&ccnt;|&sllq;){3,}"))
				{
					string strSimple = StripString(strPreparedString);
					strTransliteration = SimpleTransliteration(strSimple, tFormat);
				}
				else if (Regex.IsMatch(strPreparedString, @"י([ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;|[¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*ה([ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;|[¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*ו([ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;|[¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200D?ֽ|\u200C֯|&ccnt;|&sllq;|&mthg;)*ה"))
				{ // the divine name (YHWH) is not run through the regular rules
					string strSimple = StripString(strPreparedString);
					strTransliteration = SimpleTransliteration(strSimple, tFormat);
				}
				else
				{
					// Only words that pass every test above reach the rule-based transliteration,
					// which also receives the accent and "Three Books" flags.
					strTransliteration = ComplexTransliteration(strPreparedString, bAccentFlag, bIsInThreeBooks, tFormat);
				}
			}
			else // requires no vowels to function, e.g. Ish-Baal
			{
				string strSimple = StripString(strPreparedString);
				strTransliteration = SimpleTransliteration(strSimple, tFormat);
			}
			// Every branch assigns the result, so the empty initial value is never what gets
			// returned.
			return strTransliteration;
		}
		#endregion

	} // end class HebrewTransliteration
} // end namespace Sytato.DigitalLibrary
