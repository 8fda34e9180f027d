using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Hebrew transliteration: the step that consumes one match, and the analysis passes for sureq,
	/// the sin/shin dots, metheg, dagesh and furtive patach, plus the simplified rendering.
	/// </summary>
	public static partial class HebrewTransliteration
	{
		/// <summary>
		/// Replaces the match of the pattern at the start of the remaining text (with the replacement,
		/// which may put characters back) and appends the transliteration to the output.
		/// </summary>
		private static void TranslitCharacter(ref string strRemaining, ref string strOutput, string strPattern, string strReplacement, string strTransliteration)
		{
			strRemaining = new Regex(strPattern).Replace(strRemaining, strReplacement, 1);
			strOutput += strTransliteration;
		}

		/// <summary>
		/// A vav with dagesh that follows a consonant without a vowel, or starts the word, is the vowel
		/// sureq (&amp;srq;); one that follows a vowel stays a consonant with dagesh. Every dagesh is first
		/// put right after its letter.
		/// </summary>
		private static string ProcessSureq(string strInitial, ref bool bError)
		{
			// the passes expect a dagesh right after its letter, before any vowel or accent
			string strResult = Regex.Replace(strInitial, "([\u05D0-\u05EA])([\u0591-\u05BB\u05BD\u05BF\u05C1\u05C2\u05C4\u05C5\u05C7]+)\u05BC", "$1\u05BC$2");
			strResult = Regex.Replace(strResult, "^וּ", "&srq;");
			strResult = Regex.Replace(strResult, "((" + c_strConsonants + ")(" + c_strPointMarks + ")*)וּ(?!" + c_strVowelSigns + ")", "$1&srq;");
			return strResult;
		}

		/// <summary>
		/// Puts a shin or sin dot right after its letter (before any other point), the order the later
		/// passes match; a dot on any other letter is an error.
		/// </summary>
		private static string ProcessSinShinDots(string strInitial, ref bool bError)
		{
			string strResult = Regex.Replace(strInitial, "ש([\u0591-\u05BD\u05BF\u05C4\u05C5\u05C7]+)([\u05C1\u05C2])", "ש$2$1");
			if (Regex.IsMatch(strResult, "[^ש][\u05C1\u05C2]|^[\u05C1\u05C2]"))
			{
				Log.Debug("Unhandled sin/shin dot in " + strInitial);
				bError = true;
			}
			return strResult;
		}

		/// <summary>
		/// Marks a metheg as &amp;mthg;; in accented text a metheg right after a vowel marks secondary
		/// stress and is kept, elsewhere (and in unaccented text) it is the same mark.
		/// </summary>
		private static string ProcessMetheg(string strInitial, bool bIsAccented, ref bool bError)
		{
			return Regex.Replace(strInitial, "\u200D?\u05BD", "&mthg;");
		}

		/// <summary>
		/// A dagesh in a begadkefat letter at the start of the word or after a closed syllable is a
		/// dagesh lene (&amp;dgshln;); any other dagesh doubles its letter (dagesh forte, written as the
		/// letter, a separator, the letter again and &amp;dgshfrt;); in a final he it is a mappiq.
		/// </summary>
		private static string ProcessDagesh(string strInitial, ref bool bError)
		{
			string strResult = Regex.Replace(strInitial, "ה((" + c_strPointMarks + ")*)ּ$", "&hmppq;$1");
			strResult = Regex.Replace(strResult, "ּ", "&dgshfrt;");
			strResult = Regex.Replace(strResult, "(^|־|&slntshw;(" + c_strPointMarks + ")*|(" + c_strConsonants + ")(" + c_strPointMarks + ")*)(" + c_strBegadKepat + ")&dgshfrt;", "$1$5&dgshln;");
			strResult = Regex.Replace(strResult, "(" + c_strConsonants + ")&dgshfrt;", "$1\u202C$1&dgshfrt;");
			if (strResult.Contains("ּ"))
			{
				Log.Debug("Unhandled dagesh in " + strInitial);
				bError = true;
			}
			return strResult;
		}

		/// <summary>
		/// A patah under a word-final het, ayin or he with mappiq is read before the letter
		/// (&amp;frtvptch;).
		/// </summary>
		private static string ProcessFurtivePatach(string strInitial)
		{
			return Regex.Replace(strInitial, "([חע]|&hmppq;)((" + c_strPointMarks + ")*)\u05B7((" + c_strPointMarks + ")*)$", "&frtvptch;$1$2$4");
		}

		/// <summary>
		/// The simplified rendering: the general-purpose one without diacritics or the signs for alef
		/// and ayin.
		/// </summary>
		private static string FinalTransliterationSimplified(string strInitial)
		{
			string strGeneral = FinalTransliterationSBLGeneral(strInitial).Normalize(NormalizationForm.FormD);
			var sb = new StringBuilder(strGeneral.Length);
			foreach (char ch in strGeneral.Where(ch => CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark && ch != '\u02BE' && ch != '\u02BF'))
				sb.Append(ch);
			return sb.ToString().Normalize(NormalizationForm.FormC);
		}

		/// <summary>
		/// The points and marks that may follow a consonant before its vowel.
		/// </summary>
		const string c_strPointMarks = @"[\u00A2\u05F3\u05BF\u05C1\u05C2\u05C4\u05C5\u0591-\u05AF\u0307\u0308]|&mppq;|&ccnt;|&sllq;|&mthg;";

		const string c_strVowelSigns = @"[\u05B0-\u05BB\u05C7]";
	}
}
