/*
 * Rewrites a pointed Hebrew string through ordered regular-expression substitutions, replacing
 * letter-and-point combinations with named entity tokens so that each vowel letter, quiescent
 * letter and shewa gets one reading. Each method takes the partly processed string and returns a
 * new one. The patterns of one method look for tokens another produces: ProcessShewa matches
 * &qlph; and &qh; from ProcessQuiescent, and &hlmww; and the yod and vav tokens from ProcessHolem
 * and ProcessDiphthong. So the order of steps and calls matters. ProcessHolem and ProcessShewa
 * report leftover unhandled points by logging the input and setting the ref flag.
 */
using System;
using System.Text.RegularExpressions;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Hebrew transliteration.
	/// </summary>
	public static partial class HebrewTransliteration
	{
		#region Private Methods
		/// <summary>
		/// Resolves each vav carrying holem either to the &amp;hlmww; token or to a plain vav
		/// followed by &amp;hlm;. Final, suffixed and pre-maqaf cases run first. A holem vav after
		/// a vowel or vowel token is then marked as a consonant vav with &amp;hlm;. Only after that
		/// does one after a consonant become &amp;hlmww;, so vowel-preceded cases are claimed
		/// first. The flag is only ever set to true here, never cleared.
		/// </summary>
		private static string ProcessHolem(string strInitial, ref bool bError)
		{
			string strResult = strInitial;

			// Instance Regex objects are used where a replacement count is needed, because the
			// static Regex.Replace overloads take none. With a "$" anchor, a count of 1 can only
			// ever touch the single end-of-string match.
			Regex cRegex;

			//Final Vav with holem
			cRegex = new Regex("וֹ$");
			// A holem vav that is the last thing in the string becomes &hlmww;. Cases followed by
			// trailing marks are left to the next pattern.
			strResult = cRegex.Replace(strResult, "&hlmww;", 1);

			//Final holem vav with protected suffix
			cRegex = new Regex("וֹ(([\\u00fa\\u00d7\\u00d8\\u00d9\\u00da\\u00db\\u00e6\\u00e7\\u00e8\\u00e9\\u00ea\\u00eb\\u00ec\\u00ed\\u00ee\\u00ef\\u00f0\\u00f1\\u00f2\\u00f3\\u00f4\\u00f5\\u00f6\\u00f7\\u00f8\\u00f9\\u00dc\\u00dd\\u00de\\u00df\\u00e0\\u00e1\\u00e2\\u00e3\\u00e4\\u00e5\\u05c5\\u0591-\\u059f\\u05a0-\\u05af\\u0307\\u0308\\u05c4]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)$");
			// The "+" group requires at least one trailing mark, and "$1" puts those marks back
			// after the token so they survive. For example, holem vav followed by one accent at
			// the end of the string becomes &hlmww; plus that accent.
			strResult = cRegex.Replace(strResult, "&hlmww;$1", 1);

			//Holem vav before maqaf
			strResult = Regex.Replace(
				strResult,
				"וֹ(([\\u00fa\\u00d7\\u00d8\\u00d9\\u00da\\u00db\\u00e6\\u00e7\\u00e8\\u00e9\\u00ea\\u00eb\\u00ec\\u00ed\\u00ee\\u00ef\\u00f0\\u00f1\\u00f2\\u00f3\\u00f4\\u00f5\\u00f6\\u00f7\\u00f8\\u00f9\\u00dc\\u00dd\\u00de\\u00df\\u00e0\\u00e1\\u00e2\\u00e3\\u00e4\\u00e5\\u05c5\\u0591-\\u059f\\u05a0-\\u05af\\u0307\\u0308\\u05c4]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)*־)",
				"&hlmww;$1");

			//Vav after a vowel is a consonant with holem
			strResult = Regex.Replace(
				strResult,
				"(([ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;)([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*|([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)ּ?[ִ-ָ]([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*י([ֿ־]&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)וֹ",
				"$1ו&hlm;");

			//Holem vav after a consonant
			strResult = Regex.Replace(strResult,
				"(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)וֹ",
				"$1&hlmww;");

			//Two final holem vavs: the first is a consonant with holem
			cRegex = new Regex("&hlmww;(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*|)&hlmww;(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*|)$");
			// Two consecutive &hlmww; tokens at the end of the string come from the steps above.
			// The first is rewritten as vav plus &hlm;, and the marks between the two ($1) and
			// after the second ($3) are kept in place. For example, holem vav, holem vav at the
			// end becomes &hlm;ו&hlmww;.
			strResult = cRegex.Replace(strResult, "&hlm;ו$1&hlmww;$3", 1);

			// Any holem vav left at this point matched none of the rules, for example one with no
			// preceding consonant or vowel.
			if (Regex.IsMatch(strResult, "וֹ"))
			{
				// The log shows the original input, not the partly rewritten string. Processing
				// goes on after logging.
				Log.Debug("Unhandled wO in " + strInitial);
				bError = true;
			}

			//Move holem vav before the marks that precede it
			strResult = Regex.Replace(
				strResult,
				"(([\\u00fa\\u00d7\\u00d8\\u00d9\\u00da\\u00db\\u00e6\\u00e7\\u00e8\\u00e9\\u00ea\\u00eb\\u00ec\\u00ed\\u00ee\\u00ef\\u00f0\\u00f1\\u00f2\\u00f3\\u00f4\\u00f5\\u00f6\\u00f7\\u00f8\\u00f9\\u00dc\\u00dd\\u00de\\u00df\\u00e0\\u00e1\\u00e2\\u00e3\\u00e4\\u00e5\\u05c5\\u0591-\\u059f\\u05a0-\\u05af\\u0307\\u0308\\u05c4]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)&hlmww;",
				"&hlmww;$1");

			// By this point the last step has moved each &hlmww; ahead of the marks that came
			// before it, so the token sits directly after its consonant.
			return strResult;
		}

		/// <summary>
		/// Turns hiriq, segol, tsere, patah or qamats followed by yod into the tokens &amp;hrqydh;,
		/// &amp;sglydh;, &amp;tsrydh;, &amp;ptchydh; and &amp;qmtsydh;. It does the same for patah
		/// or qamats followed by vav, giving &amp;ptchww; and &amp;qmtsww;. Positions are handled
		/// in turn: end of string, before maqaf, then before a consonant. In each, the variant with
		/// marks between point and letter runs before the plain one. Any yod or vav still after
		/// those points afterwards becomes the consonant token &amp;ydh; or &amp;ww;.
		/// </summary>
		private static string ProcessDiphthong(string strInitial)
		{
			string strResult = strInitial;

			Regex cRegex;
			//Final vowel Yod with marks
			cRegex = new Regex("ִ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י$");
			// Marks captured in $1 are written after the token. For example, hiriq, meteg, yod at
			// the end of the string becomes &hrqydh; followed by the meteg.
			strResult = cRegex.Replace(strResult, "&hrqydh;$1", 1);
			cRegex = new Regex("ֶ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י$");
			strResult = cRegex.Replace(strResult, "&sglydh;$1", 1);
			cRegex = new Regex("ֵ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י$");
			strResult = cRegex.Replace(strResult, "&tsrydh;$1", 1);
			cRegex = new Regex("ַ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י$");
			strResult = cRegex.Replace(strResult, "&ptchydh;$1", 1);
			cRegex = new Regex("ָ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י$");
			strResult = cRegex.Replace(strResult, "&qmtsydh;$1", 1);

			// These plain forms cover the zero-mark case, since the patterns above need at least
			// one mark.
			cRegex = new Regex("ִי$");
			strResult = cRegex.Replace(strResult, "&hrqydh;", 1);
			cRegex = new Regex("ֶי$");
			strResult = cRegex.Replace(strResult, "&sglydh;", 1);
			cRegex = new Regex("ֵי$");
			strResult = cRegex.Replace(strResult, "&tsrydh;", 1);
			cRegex = new Regex("ַי$");
			strResult = cRegex.Replace(strResult, "&ptchydh;", 1);
			cRegex = new Regex("ָי$");
			strResult = cRegex.Replace(strResult, "&qmtsydh;", 1);

			// With a count of 1, each of these maqaf rules changes only the first matching maqaf
			// in the string.
			cRegex = new Regex("ִ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י־");
			strResult = cRegex.Replace(strResult, "&hrqydh;$1־", 1);
			cRegex = new Regex("ֶ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י־");
			strResult = cRegex.Replace(strResult, "&sglydh;$1־", 1);
			cRegex = new Regex("ֵ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י־");
			strResult = cRegex.Replace(strResult, "&tsrydh;$1־", 1);
			cRegex = new Regex("ַ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י־");
			strResult = cRegex.Replace(strResult, "&ptchydh;$1־", 1);
			cRegex = new Regex("ָ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+)י־");
			strResult = cRegex.Replace(strResult, "&qmtsydh;$1־", 1);

			// Plain point and yod directly before maqaf; the maqaf is written back after the
			// token.
			cRegex = new Regex("ִי־");
			strResult = cRegex.Replace(strResult, "&hrqydh;־", 1);
			cRegex = new Regex("ֶי־");
			strResult = cRegex.Replace(strResult, "&sglydh;־", 1);
			cRegex = new Regex("ֵי־");
			strResult = cRegex.Replace(strResult, "&tsrydh;־", 1);
			cRegex = new Regex("ַי־");
			strResult = cRegex.Replace(strResult, "&ptchydh;־", 1);
			cRegex = new Regex("ָי־");
			strResult = cRegex.Replace(strResult, "&qmtsydh;־", 1);

			//Medial vowel Yod with marks before a consonant
			strResult = Regex.Replace(strResult,
				"ִ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)י([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&hrqydh;$1$3");

			// Group 3 is the following consonant, because group 2 is the inner mark alternation.
			// "$1$3" keeps both the marks and that consonant.
			strResult = Regex.Replace(strResult,
				"ֶ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)י([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&sglydh;$1$3");
			strResult = Regex.Replace(strResult,
				"ֵ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)י([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&tsrydh;$1$3");
			strResult = Regex.Replace(strResult,
				"ַ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)י([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&ptchydh;$1$3");
			strResult = Regex.Replace(strResult,
				"ָ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)י([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&qmtsydh;$1$3");

			//Vowel Yod before a consonant
			strResult = Regex.Replace(strResult,
				"ִי([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&hrqydh;$1");

			// Plain point, yod, consonant. Unlike the anchored rules, these replace every
			// occurrence in the string.
			strResult = Regex.Replace(strResult,
				"ֶי([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&sglydh;$1");
			strResult = Regex.Replace(strResult,
				"ֵי([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&tsrydh;$1");
			strResult = Regex.Replace(strResult,
				"ַי([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&ptchydh;$1");
			// After this step, the default rule turns any yod still after one of the five points
			// into &ydh;. That covers positions the rules above did not match, such as a yod
			// before another point.
			strResult = Regex.Replace(strResult,
				"ָי([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&qmtsydh;$1");

			//Vowel Yod Default
			strResult = Regex.Replace(strResult,
				"([ִ-ָ]([¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)י",
				"$1&ydh;");

			//Final Vav With Patach
			cRegex = new Regex("ַ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)ו$");
			// Mirrors the yod rules for vav, with only patah and qamats. The trailing marks are
			// kept after &ptchww;.
			strResult = cRegex.Replace(strResult, "&ptchww;$1", 1);

			//Final Vav With Qamatz
			cRegex = new Regex("ָ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)ו$");
			strResult = cRegex.Replace(strResult, "&qmtsww;$1", 1);

			//Plain Final Vav With Patach
			cRegex = new Regex("ַו$");
			// A patah directly followed by a final vav with no marks between them.
			strResult = cRegex.Replace(strResult, "&ptchww;", 1);

			//Plain Final Vav With Qamatz
			cRegex = new Regex("ָו$");
			// A qamats directly followed by a final vav with no marks between them.
			strResult = cRegex.Replace(strResult, "&qmtsww;", 1);

			//Medial Vav With Patach
			strResult = Regex.Replace(strResult,
				"ַ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)ו([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&ptchww;$1$3");

			//Medial Vav With Qamatz
			strResult = Regex.Replace(strResult,
				"ָ(([¢׳ּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)+)ו([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&qmtsww;$1$3");

			//Plain Medial Vav With Patach
			strResult = Regex.Replace(strResult,
				"ַו([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&ptchww;$1");

			// After this, any vav still after patah or qamats becomes &ww;, and a hiriq followed
			// by meteg becomes &lnghrq;.
			strResult = Regex.Replace(strResult,
				"ָו([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)",
				"&qmtsww;$1");

			//Medial Vowel Vav Default
			strResult = Regex.Replace(strResult,
				"([ַָ]([¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)ו",
				"$1&ww;");

			//Hiriq with meteg is long
			strResult = Regex.Replace(strResult,
				"(ִ)(\u200d?\u05bd|&mthg;)",
				"&lnghrq;$2");

			// The hiriq rule runs last, so it only reaches hiriq points not already absorbed into
			// an &hrqydh; token.
			return strResult;
		}

		/// <summary>
		/// Marks aleph and he as quiescent or as carrying mappiq. A final aleph becomes the
		/// c_strSilentAleph constant and a final he becomes &amp;qh;. An aleph or he followed by
		/// U+05BC becomes &amp;lphmppq; or &amp;hmppq;. An aleph or he before maqaf becomes
		/// &amp;qlph; or &amp;qh;.
		/// </summary>
		private static string ProcessQuiescent(string strInitial, ref bool bError)
		{
			string strResult = strInitial;

			// The flag is cleared on entry and no step below sets it, so it is always false when
			// this method returns.
			bError = false;

			Regex cRegex;
			cRegex = new Regex("א$");
			// Only an aleph that is the very last character matches; an aleph followed by any mark
			// does not.
			strResult = cRegex.Replace(strResult, c_strSilentAleph, 1);

			cRegex = new Regex("אּ");
			// With a count of 1, only the first aleph with U+05BC in the string is converted.
			strResult = cRegex.Replace(strResult, "&lphmppq;", 1);

			//Aleph before maqaf is quiescent
			strResult = Regex.Replace(strResult, "א־", "&qlph;־");

			cRegex = new Regex("ה$");
			// This runs before the mappiq rule. A final he with U+05BC is therefore not last in
			// the string and falls to the next pattern, becoming &hmppq;.
			strResult = cRegex.Replace(strResult, "&qh;", 1);

			cRegex = new Regex("הּ");
			strResult = cRegex.Replace(strResult, "&hmppq;", 1);

			//He before maqaf is quiescent
			strResult = Regex.Replace(strResult, "ה־", "&qh;־");

			//Aleph after a vowel and before a consonant is quiescent
			strResult = Regex.Replace(strResult, "(([ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;)([\\u00fa\\u00d7\\u00d8\\u00d9\\u00da\\u00db\\u00e6\\u00e7\\u00e8\\u00e9\\u00ea\\u00eb\\u00ec\\u00ed\\u00ee\\u00ef\\u00f0\\u00f1\\u00f2\\u00f3\\u00f4\\u00f5\\u00f6\\u00f7\\u00f8\\u00f9\\u00dc\\u00dd\\u00de\\u00df\\u00e0\\u00e1\\u00e2\\u00e3\\u00e4\\u00e5\\u05c5\\u0591-\\u059f\\u05a0-\\u05af\\u0307\\u0308\\u05c4]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;|[¢ִּֿ׳״]|&dgshfrt;|&dgshln;|&mppq;)*)א([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)", "$1&qlph;$4");

			// The last step turns an aleph between a vowel, with optional marks, and a consonant
			// into &qlph;. Group 4 there is the following consonant, which is kept.
			return strResult;
		}

		/// <summary>
		/// Classifies each shewa point as &amp;slntshw; or &amp;vclshw;. Rules run in order and
		/// each consumes the point, so an earlier rule wins. Word-initial shewa and shewa after
		/// maqaf are vocal. Of two shewas in a row mid-word, the first is silent and the second
		/// vocal. A shewa is also vocal on a dagesh consonant after a vowel, after a long vowel,
		/// after a short vowel with meteg, or before &amp;qlph;. After a short vowel otherwise, it
		/// is silent.
		/// </summary>
		private static string ProcessShewa(string strInitial, ref bool bError)
		{
			string strResult = strInitial;

			Regex cRegex;

			//Rule 1: Two Final Shewas
			cRegex = new Regex("(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ(([\\u00fa\\u00d7\\u00d8\\u00d9\\u00da\\u00db\\u00e6\\u00e7\\u00e8\\u00e9\\u00ea\\u00eb\\u00ec\\u00ed\\u00ee\\u00ef\\u00f0\\u00f1\\u00f2\\u00f3\\u00f4\\u00f5\\u00f6\\u00f7\\u00f8\\u00f9\\u00dc\\u00dd\\u00de\\u00df\\u00e0\\u00e1\\u00e2\\u00e3\\u00e4\\u00e5\\u05c5\\u0591-\\u059f\\u05a0-\\u05af\\u0307\\u0308\\u05c4]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+|)$");
			// Two consonants, each optionally with dagesh and each with shewa, at the end of the
			// string both get &slntshw;. Any trailing marks ($7) are kept.
			strResult = cRegex.Replace(strResult, "$1&slntshw;$4&slntshw;$7", 1);
			// The same pair before maqaf, for every maqaf in the string.
			strResult = Regex.Replace(strResult, "(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ־", "$1&slntshw;$4&slntshw;־");
			cRegex = new Regex("(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ(([\\u00fa\\u00d7\\u00d8\\u00d9\\u00da\\u00db\\u00e6\\u00e7\\u00e8\\u00e9\\u00ea\\u00eb\\u00ec\\u00ed\\u00ee\\u00ef\\u00f0\\u00f1\\u00f2\\u00f3\\u00f4\\u00f5\\u00f6\\u00f7\\u00f8\\u00f9\\u00dc\\u00dd\\u00de\\u00df\\u00e0\\u00e1\\u00e2\\u00e3\\u00e4\\u00e5\\u05c5\\u0591-\\u059f\\u05a0-\\u05af\\u0307\\u0308\\u05c4]|\\u200d?\\u05bd|\\u200c\\u05af|&ccnt;|&sllq;|&mthg;)+|)$");
			// This runs after the two-shewa rule. If it ran first, the last shewa of a final pair
			// would be taken alone and the first would be left to later rules.
			strResult = cRegex.Replace(strResult, "$1&slntshw;$4", 1);
			
			//Rule -1: Vocal Sheva on First Letter
			cRegex = new Regex("^(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ");
			// A shewa on the first consonant of the string is vocal.
			strResult = cRegex.Replace(strResult, "$1&vclshw;", 1);
			// The same rule applies to the first consonant after each maqaf, which starts a new
			// word.
			strResult = Regex.Replace(strResult, "־(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ", "־$1&vclshw;");

			//Rule 2: Two Shewas in a row
			strResult = Regex.Replace(strResult, "(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ", "$1&slntshw;$4&vclshw;");

			//Rule 3: Sheva on a doubled consonant after a vowel
			strResult = Regex.Replace(strResult, "(([ÂÊÔ<ְֱֲֳִֵֶַָׇֹֻ]|וּ|&qmts;|&qmtshtph;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&slntshw;|&vclshw;|&lnghrq;)([¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)ְ", "$1$4$5&vclshw;");

			//Rule 3a: Qamats, then Sheva between Consonants
			cRegex = new Regex("(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?(ָ)([ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäå]|[ׅ֑-֯̇̈ׄ]|\u200c\u05af|&ccnt;|&sllq;)*)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)ְ([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)");
			// Each match consumes the consonant after the shewa ($7). A second shewa on that
			// consonant can therefore not match in the same pass, so the replace repeats. Every
			// pass removes at least one raw shewa, so the loop ends.
			while (cRegex.IsMatch(strResult)) {
				// $1 is the consonant with qamats and marks, $6 the consonant carrying the shewa,
				// and $7 the following consonant.
				strResult = cRegex.Replace(strResult, "$1$6&slntshw;$7");
			}

			//Rule 3b: Sheva after a long vowel is vocal
			strResult = Regex.Replace(strResult, "(([Ô<ָ|ֵֹ]|וּ|ׇ|ְ|&qmts;|&srq;|&hlmww;|&hrqydh;|&ptchydh;|&sglydh;|&qmtsydh;|&tsrydh;|&hlm;|&ptchww;|&qmtsww;|&lnghrq;)([¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)ְ", "$1$4&vclshw;");
			
			//Rule 4: Sheva after a short vowel: vocal with meteg, silent otherwise
			strResult = Regex.Replace(strResult, "(([ÂÊÔֱֲֳִֶַֻ]|&qmtshtph;)([¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200c\u05af|&ccnt;|&sllq;)*(&mthg;|\u200d?\u05bd)([¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200c\u05af|&ccnt;|&sllq;)*)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)ְ", "$1$6&vclshw;");
			// This pass runs after the meteg pass, so the short-vowel cases with meteg are already
			// vocal. The remaining short-vowel cases here become silent.
			strResult = Regex.Replace(strResult, "(([ÂÊÔֱֲֳִֶַֻ]|&qmtshtph;)([¢׳ּֿ־׳״]|&dgshfrt;|&dgshln;|&mppq;|&qlph;|&qh;|&frtvptch;|&jhrq;|[ú×ØÙÚÛæçèéêëìíîïðñòóôõö÷øùÜÝÞßàáâãäåׅ֑-֟֠-֯̇̈ׄ]|\u200d?\u05bd|\u200c\u05af|&ccnt;|&sllq;|&mthg;)*)([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)ְ", "$1$4&slntshw;");
			
			//Rule 5: Vocal Sheva before a quiescent aleph
			strResult = Regex.Replace(strResult, "(([א-יך-ת]|שׂ|שׁ|&ww;|&ydh;|&hmppq;|&lphmppq;|&qh;)(ּ|&dgshfrt;)?)ְ(&qlph;)", "$1&vclshw;$4");
			
			// Any raw shewa left matched no rule. The flag is only set here, never cleared.
			if (Regex.IsMatch(strResult, "ְ"))
			{
				// The log shows the original input for diagnosis.
				Log.Debug("Unhandled Shewa in " + strInitial);
				bError = true;
			}

			// Returns the string with all handled shewas replaced.
			return strResult;
		}
		#endregion
	}
}
