using System;
using System.Collections.Generic;
using System.Globalization;
using Sytato.Utility;

namespace Sytato.Globalization
{
	/// <summary>
	/// Reads text by code point: lengths of surrogate pairs, character classes and scripts.
	/// </summary>
	public static class UnicodeUtility
	{
		/// <summary>
		/// 2 at the start of a surrogate pair, otherwise 1 (a lone surrogate counts as one character).
		/// </summary>
		public static int GetCharacterLength(this string str, int nIndex)
		{
			if (str == null)
				throw new ArgumentNullException("str");
			return char.IsHighSurrogate(str[nIndex]) && nIndex + 1 < str.Length && char.IsLowSurrogate(str[nIndex + 1]) ? 2 : 1;
		}

		/// <summary>
		/// The class of the code point at nIndex; white space control characters (tab, line breaks)
		/// count as separators, and '?' and '*' as wildcards.
		/// </summary>
		public static UnicodeCharacterClass GetCharacterClass(this string str, int nIndex)
		{
			if (str == null)
				throw new ArgumentNullException("str");
			if (char.IsWhiteSpace(str[nIndex]))
				return UnicodeCharacterClass.Separator;
			if (str[nIndex] == '?' || str[nIndex] == '*')
				return UnicodeCharacterClass.Wildcard;
			return GetCharacterClassFromCategory(CharUnicodeInfo.GetUnicodeCategory(str, nIndex));
		}

		public static UnicodeCharacterClass GetCharacterClassFromCategory(UnicodeCategory category)
		{
			switch (category)
			{
			case UnicodeCategory.UppercaseLetter:
			case UnicodeCategory.LowercaseLetter:
			case UnicodeCategory.TitlecaseLetter:
			case UnicodeCategory.ModifierLetter:
			case UnicodeCategory.OtherLetter:
				return UnicodeCharacterClass.Letter;
			case UnicodeCategory.NonSpacingMark:
			case UnicodeCategory.SpacingCombiningMark:
			case UnicodeCategory.EnclosingMark:
				return UnicodeCharacterClass.Mark;
			case UnicodeCategory.DecimalDigitNumber:
			case UnicodeCategory.LetterNumber:
			case UnicodeCategory.OtherNumber:
				return UnicodeCharacterClass.Number;
			case UnicodeCategory.OpenPunctuation:
				return UnicodeCharacterClass.OpenGroup;
			case UnicodeCategory.ClosePunctuation:
				return UnicodeCharacterClass.CloseGroup;
			case UnicodeCategory.ConnectorPunctuation:
			case UnicodeCategory.DashPunctuation:
			case UnicodeCategory.InitialQuotePunctuation:
			case UnicodeCategory.FinalQuotePunctuation:
			case UnicodeCategory.OtherPunctuation:
				return UnicodeCharacterClass.Punctuation;
			case UnicodeCategory.MathSymbol:
			case UnicodeCategory.CurrencySymbol:
			case UnicodeCategory.ModifierSymbol:
			case UnicodeCategory.OtherSymbol:
				return UnicodeCharacterClass.Symbol;
			case UnicodeCategory.SpaceSeparator:
			case UnicodeCategory.LineSeparator:
			case UnicodeCategory.ParagraphSeparator:
				return UnicodeCharacterClass.Separator;
			default:
				return UnicodeCharacterClass.Other;
			}
		}

		/// <summary>
		/// The script of the whole string (see <see cref="TextScriptUtility.GetTextScript(string)"/>).
		/// </summary>
		public static TextScript GetTextScriptCode(string str)
		{
			return TextScriptUtility.GetTextScript(str);
		}

		/// <summary>
		/// The script of the code point at nIndex (see <see cref="TextScriptUtility.GetTextScript(string, int)"/>).
		/// </summary>
		public static TextScript GetCharacterScriptCode(this string str, int nIndex)
		{
			return TextScriptUtility.GetTextScript(str, nIndex);
		}

		public static IEnumerable<LanguageName> GetLanguages(TextScript script)
		{
			return TextScriptUtility.GetLanguages(script);
		}
	}
}
