using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.Globalization
{
	/// <summary>
	/// Finds the boundaries between words in text, through the platform's TextBreakerImpl.
	/// </summary>
	public static class TextBreaker
	{
		/// <summary>
		/// The end offset of each word, space run or punctuation character in turn; the last one is
		/// the length of the string. An empty string has no breaks.
		/// </summary>
		public static IEnumerable<int> GetWordBreaks(string str, LanguageName language, TextBreakerOptions options)
		{
			if (str == null)
				throw new ArgumentNullException("str");
			return GetBreaks(str, language, Icu.UBreakIteratorType.Word,
				(options & TextBreakerOptions.WordBreakOnCjkCharacters) == TextBreakerOptions.WordBreakOnCjkCharacters);
		}

		public static IEnumerable<int> GetWordBreaks(string str, [NotNull] Culture culture)
		{
			return GetWordBreaks(str, culture, TextBreakerOptions.None);
		}

		public static IEnumerable<int> GetWordBreaks(string str, [NotNull] Culture culture, TextBreakerOptions options)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");
			return GetWordBreaks(str, culture.LanguageName, options);
		}

		/// <summary>
		/// Cuts the string at each break, from the start of the string on.
		/// </summary>
		public static IEnumerable<StringSegment> SplitOnTextBreaks(string str, IEnumerable<int> seqBreaks)
		{
			if (str == null)
				throw new ArgumentNullException("str");
			if (seqBreaks == null)
				throw new ArgumentNullException("seqBreaks");
			int nStartIndex = 0;
			foreach (int nIndex in seqBreaks)
			{
				yield return new StringSegment(str, nStartIndex, nIndex - nStartIndex);
				nStartIndex = nIndex;
			}
		}

		private static IEnumerable<int> GetBreaks(string str, LanguageName language, Icu.UBreakIteratorType type, bool shouldBreakOnCjk)
		{
			using (TextBreakerImpl impl = TextBreakerImpl.Create(str, language, type, shouldBreakOnCjk))
			{
				int nPrevious = 0;
				int nBreak;
				while ((nBreak = impl.Next()) != -1)
				{
					// Only forward breaks count, so no empty segment is made.
					if (nBreak > nPrevious)
						yield return nBreak;
					nPrevious = Math.Max(nPrevious, nBreak);
				}
			}
		}
	}
}
