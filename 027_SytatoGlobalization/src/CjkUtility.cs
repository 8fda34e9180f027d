using System;

namespace Sytato.Globalization
{
	/// <summary>
	/// Chinese, Japanese and Korean characters, which search indexes by single characters and
	/// overlapping pairs instead of by words.
	/// </summary>
	public static class CjkUtility
	{
		/// <summary>
		/// Whether the code point at nIndex is a CJK ideograph, kana or Hangul, or CJK punctuation.
		/// </summary>
		public static bool IsCjk(string str, int nIndex)
		{
			int nCodePoint = char.ConvertToUtf32(str, nIndex);
			return nCodePoint >= 0x2E80 && nCodePoint <= 0x2FDF      // CJK Radicals, Kangxi Radicals
				|| nCodePoint >= 0x3000 && nCodePoint <= 0x30FF     // CJK Symbols and Punctuation, Hiragana, Katakana
				|| nCodePoint >= 0x3100 && nCodePoint <= 0x31FF     // Bopomofo, Hangul Compatibility Jamo, Katakana Extensions
				|| nCodePoint >= 0x3400 && nCodePoint <= 0x4DBF     // CJK Extension A
				|| nCodePoint >= 0x4E00 && nCodePoint <= 0x9FFF     // CJK Unified Ideographs
				|| nCodePoint >= 0xF900 && nCodePoint <= 0xFAFF     // CJK Compatibility Ideographs
				|| nCodePoint >= 0xFF61 && nCodePoint <= 0xFF9F     // Halfwidth Katakana
				|| nCodePoint >= 0x20000 && nCodePoint <= 0x2FFFF   // CJK Extensions B and later
				|| IsHangul(nCodePoint);
		}

		public static bool IsHangul(string str, int nIndex)
		{
			return IsHangul(char.ConvertToUtf32(str, nIndex));
		}

		/// <summary>
		/// Whether two neighbouring terms can be indexed as a pair: both are CJK, and not Hangul,
		/// which Korean writes in words between spaces.
		/// </summary>
		public static bool CanIndexBigram(string strFirst, string strSecond)
		{
			if (string.IsNullOrEmpty(strFirst) || string.IsNullOrEmpty(strSecond))
				return false;
			int nLast = strFirst.Length - (strFirst.Length > 1 && char.IsLowSurrogate(strFirst[strFirst.Length - 1]) ? 2 : 1);
			return IsCjk(strFirst, nLast) && !IsHangul(strFirst, nLast) && IsCjk(strSecond, 0) && !IsHangul(strSecond, 0);
		}

		private static bool IsHangul(int nCodePoint)
		{
			return nCodePoint >= 0x1100 && nCodePoint <= 0x11FF     // Hangul Jamo
				|| nCodePoint >= 0x3130 && nCodePoint <= 0x318F     // Hangul Compatibility Jamo
				|| nCodePoint >= 0xA960 && nCodePoint <= 0xA97F     // Hangul Jamo Extended-A
				|| nCodePoint >= 0xAC00 && nCodePoint <= 0xD7FF     // Hangul Syllables, Jamo Extended-B
				|| nCodePoint >= 0xFFA0 && nCodePoint <= 0xFFDC;    // Halfwidth Hangul
		}
	}
}
