using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using Sytato.RichText;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Transliterates Greek into Latin letters: the SBL style (η ē, ω ō, θ th, χ ch, rough breathing h,
	/// γ before γ κ ξ χ as n, υ as u in diphthongs) and a Spanish style (φ f, χ j, θ z, υ i, η e, ω o).
	/// Accents and smooth breathing are dropped.
	/// </summary>
	public static class GreekTransliterator
	{
		public static string TransliterateSbl(string strGreek)
		{
			return Transliterate(strGreek, false);
		}

		public static string TransliterateForSpanish(string strGreek)
		{
			return Transliterate(strGreek, true);
		}

		private static string Transliterate(string strGreek, bool bSpanish)
		{
			string str = strGreek.Normalize(NormalizationForm.FormD);
			var sb = new StringBuilder(str.Length);
			for (int i = 0; i < str.Length; i++)
			{
				char ch = str[i];
				char chLower = char.ToLowerInvariant(ch);
				string strLatin;
				if (!s_letters.TryGetValue(chLower, out strLatin))
				{
					if (ch == '\u0345')
						sb.Append('i');
					else if (CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark)
						sb.Append(ch);
					continue;
				}

				int nNext = NextLetter(str, i);
				char chNext = nNext < str.Length ? char.ToLowerInvariant(str[nNext]) : '\0';
				bool bRough = HasMark(str, i, '\u0314');
				int nPrevious = PreviousLetter(str, i);
				bool bWordStart = nPrevious < 0 || !IsGreekLetter(str[nPrevious]);

				if (chLower == 'γ' && (chNext == 'γ' || chNext == 'κ' || chNext == 'ξ' || chNext == 'χ'))
					strLatin = "n";
				else if (chLower == 'υ')
					strLatin = IsDiphthongFirst(PreviousLetterChar(str, i)) && !HasMark(str, i, '\u0308') ? "u" : (bSpanish ? "i" : "y");
				else if (bSpanish && s_spanish.ContainsKey(chLower))
					strLatin = s_spanish[chLower];

				// a rough breathing on the second vowel of an initial diphthong belongs to the word
				if (!bRough && IsVowel(chLower) && nNext < str.Length && (chNext == 'υ' || chNext == 'ι') && HasMark(str, nNext, '\u0314'))
					bRough = true;
				if (chLower == 'ρ' && bRough)
					strLatin = bSpanish ? "r" : "rh";
				else if (bRough && bWordStart)
					strLatin = (bSpanish ? "j" : "h") + strLatin;

				sb.Append(char.IsUpper(ch) ? char.ToUpperInvariant(strLatin[0]) + strLatin.Substring(1) : strLatin);
			}
			return sb.ToString().Normalize(NormalizationForm.FormC);
		}

		private static bool HasMark(string str, int nLetter, char chMark)
		{
			for (int i = nLetter + 1; i < str.Length && CharUnicodeInfo.GetUnicodeCategory(str[i]) == UnicodeCategory.NonSpacingMark; i++)
			{
				if (str[i] == chMark)
					return true;
			}
			return false;
		}

		private static int NextLetter(string str, int i)
		{
			i++;
			while (i < str.Length && CharUnicodeInfo.GetUnicodeCategory(str[i]) == UnicodeCategory.NonSpacingMark)
				i++;
			return i;
		}

		private static int PreviousLetter(string str, int i)
		{
			i--;
			while (i >= 0 && CharUnicodeInfo.GetUnicodeCategory(str[i]) == UnicodeCategory.NonSpacingMark)
				i--;
			return i;
		}

		private static char PreviousLetterChar(string str, int i)
		{
			int n = PreviousLetter(str, i);
			return n < 0 ? '\0' : char.ToLowerInvariant(str[n]);
		}

		private static bool IsGreekLetter(char ch)
		{
			return s_letters.ContainsKey(char.ToLowerInvariant(ch));
		}

		private static bool IsVowel(char ch)
		{
			return "αεηιουω".IndexOf(ch) >= 0;
		}

		private static bool IsDiphthongFirst(char ch)
		{
			return ch == 'α' || ch == 'ε' || ch == 'η' || ch == 'ο';
		}

		static readonly Dictionary<char, string> s_letters = new Dictionary<char, string>
		{
			{ 'α', "a" }, { 'β', "b" }, { 'γ', "g" }, { 'δ', "d" }, { 'ε', "e" }, { 'ζ', "z" }, { 'η', "ē" }, { 'θ', "th" },
			{ 'ι', "i" }, { 'κ', "k" }, { 'λ', "l" }, { 'μ', "m" }, { 'ν', "n" }, { 'ξ', "x" }, { 'ο', "o" }, { 'π', "p" },
			{ 'ρ', "r" }, { 'σ', "s" }, { 'ς', "s" }, { 'τ', "t" }, { 'υ', "y" }, { 'φ', "ph" }, { 'χ', "ch" }, { 'ψ', "ps" },
			{ 'ω', "ō" },
		};

		static readonly Dictionary<char, string> s_spanish = new Dictionary<char, string>
		{
			{ 'η', "e" }, { 'ω', "o" }, { 'θ', "z" }, { 'φ', "f" }, { 'χ', "j" },
		};
	}

	/// <summary>
	/// Beta Code, the ASCII encoding of polytonic Greek: letters as Latin letters (θ q, ξ c, ψ y, ω w,
	/// η h, χ x, φ f), capitals marked with *, then breathing ) (, accent / \ =, diaeresis + and iota
	/// subscript |.
	/// </summary>
	public static class BetaCodeUtility
	{
		public static string EncodeGreek(string strGreek)
		{
			string str = strGreek.Normalize(NormalizationForm.FormD);
			var sb = new StringBuilder(str.Length * 2);
			foreach (char ch in str)
			{
				char chLower = char.ToLowerInvariant(ch);
				int nIndex = c_strGreek.IndexOf(chLower);
				string strMark;
				if (nIndex >= 0)
				{
					if (ch != chLower)
						sb.Append('*');
					sb.Append(c_strBeta[nIndex]);
				}
				else if (s_marks.TryGetValue(ch, out strMark))
				{
					sb.Append(strMark);
				}
				else
				{
					sb.Append(ch);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Decodes Beta Code (either case) into Greek; * makes the next letter a capital (its marks may
		/// come before it), σ at the end of a word becomes ς.
		/// </summary>
		public static string DecodeGreek(string strBetaCode)
		{
			var sb = new StringBuilder(strBetaCode.Length);
			var sbPendingMarks = new StringBuilder();
			bool bCapital = false;
			for (int i = 0; i < strBetaCode.Length; i++)
			{
				char ch = char.ToLowerInvariant(strBetaCode[i]);
				int nIndex = c_strBeta.IndexOf(ch);
				string strMark = GetMark(ch);
				if (ch == '*')
				{
					bCapital = true;
				}
				else if (strMark != null)
				{
					(bCapital ? sbPendingMarks : sb).Append(strMark);
				}
				else if (nIndex >= 0)
				{
					char chGreek = c_strGreek[nIndex];
					if (chGreek == 'σ' && (i + 1 >= strBetaCode.Length || !char.IsLetter(strBetaCode[NextNonMark(strBetaCode, i + 1)])))
						chGreek = 'ς';
					sb.Append(bCapital ? char.ToUpperInvariant(chGreek) : chGreek).Append(sbPendingMarks);
					sbPendingMarks.Clear();
					bCapital = false;
				}
				else
				{
					sb.Append(strBetaCode[i]);
				}
			}
			return sb.ToString().Normalize(NormalizationForm.FormC);
		}

		/// <summary>
		/// Decodes Michigan-Claremont (Hebrew Beta Code, either case) into pointed Hebrew, with final
		/// forms at the end of a word.
		/// </summary>
		public static string DecodeHebrew(string strBetaCode)
		{
			string str = strBetaCode.ToUpperInvariant();
			var sb = new StringBuilder(str.Length);
			for (int i = 0; i < str.Length; i++)
			{
				string strTwo = i + 1 < str.Length ? str.Substring(i, 2) : null;
				string strHebrew;
				if (strTwo != null && s_hebrewPairs.TryGetValue(strTwo, out strHebrew))
				{
					sb.Append(strHebrew);
					i++;
				}
				else if (s_hebrew.TryGetValue(str[i], out strHebrew))
				{
					int nNext = i + 1;
					while (nNext < str.Length && c_strHebrewLetters.IndexOf(str[nNext]) == -1 && s_hebrew.ContainsKey(str[nNext]))
						nNext++;
					bool bWordEnd = nNext >= str.Length || !s_hebrew.ContainsKey(str[nNext]);
					string strFinal;
					sb.Append(bWordEnd && s_hebrewFinals.TryGetValue(str[i], out strFinal) ? strFinal : strHebrew);
				}
				else
				{
					sb.Append(str[i]);
				}
			}
			return sb.ToString();
		}

		private static string GetMark(char ch)
		{
			foreach (KeyValuePair<char, string> pair in s_marks)
			{
				if (pair.Value[0] == ch)
					return pair.Key.ToString();
			}
			return null;
		}

		private static int NextNonMark(string str, int i)
		{
			while (i < str.Length - 1 && GetMark(str[i]) != null)
				i++;
			return i;
		}

		static readonly Dictionary<char, string> s_hebrew = new Dictionary<char, string>
		{
			{ ')', "א" }, { 'B', "ב" }, { 'G', "ג" }, { 'D', "ד" }, { 'H', "ה" }, { 'W', "ו" }, { 'Z', "ז" }, { 'X', "ח" }, { '+', "ט" },
			{ 'Y', "י" }, { 'K', "כ" }, { 'L', "ל" }, { 'M', "מ" }, { 'N', "נ" }, { 'S', "ס" }, { '(', "ע" }, { 'P', "פ" }, { 'C', "צ" },
			{ 'Q', "ק" }, { 'R', "ר" }, { '$', "שׁ" }, { '&', "שׂ" }, { '#', "ש" }, { 'T', "ת" },
			{ 'A', "\u05B7" }, { 'F', "\u05B8" }, { 'E', "\u05B6" }, { '"', "\u05B5" }, { 'I', "\u05B4" }, { 'O', "\u05B9" },
			{ 'U', "\u05BB" }, { ':', "\u05B0" }, { '.', "\u05BC" }, { '-', "\u05BE" },
		};

		static readonly Dictionary<string, string> s_hebrewPairs = new Dictionary<string, string>
		{
			{ ":A", "\u05B2" }, { ":E", "\u05B1" }, { ":F", "\u05B3" },
		};

		static readonly Dictionary<char, string> s_hebrewFinals = new Dictionary<char, string>
		{
			{ 'K', "ך" }, { 'M', "ם" }, { 'N', "ן" }, { 'P', "ף" }, { 'C', "ץ" },
		};

		const string c_strHebrewLetters = ")BGDHWZX+YKLMNS(PCQR$&#T";

		const string c_strGreek = "αβγδεζηθικλμνξοπρσςτυφχψω";
		const string c_strBeta = "abgdezhqiklmncoprsstufxyw";

		static readonly Dictionary<char, string> s_marks = new Dictionary<char, string>
		{
			{ '\u0313', ")" }, { '\u0314', "(" }, { '\u0301', "/" }, { '\u0300', "\\" }, { '\u0342', "=" }, { '\u0308', "+" }, { '\u0345', "|" },
		};
	}

	/// <summary>
	/// Hands Hebrew transliteration on to <see cref="HebrewTransliteration"/>.
	/// </summary>
	public static class HebrewTransliterator
	{
		public static ReadOnlyCollection<RichTextElement> TransliterateToRichText(string strHebrew, HebrewTransliterationFormat format)
		{
			return HebrewTransliteration.Transliterate(strHebrew, format);
		}
	}

	/// <summary>
	/// The Syriac transliteration styles; each names the ICU transform "Syriac-Latin" + its name.
	/// </summary>
	public enum SyriacTransliterationFormat
	{
		SBLAcademic,
		SBLGeneral,
	}
}
