/*
 * Shortens text to at most maxLength characters by cutting only at word boundaries, from either
 * the start or the end. It first checks that exactly one end and the word-break mode are
 * requested. Both directions split the text into words with spaces and punctuation joined, then
 * take the boundary closest to the limit that still fits.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Sytato.Utility;

namespace Sytato.Globalization
{
	public static class TextUtility
	{
		public static string Truncate(string text, int maxLength, LanguageName language, TruncateOptions options)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			if (maxLength < 0)
				throw new ArgumentOutOfRangeException("maxLength");
			if (options.HasFlag(TruncateOptions.AtStart) == options.HasFlag(TruncateOptions.AtEnd))
				throw new ArgumentOutOfRangeException("options", "Exactly one of AtStart and AtEnd must be specified.");
			if (!options.HasFlag(TruncateOptions.AtWordBreaks))
				throw new ArgumentOutOfRangeException("options", "Exactly one text breaking location must be specified.");

			// Quickly return if the string already doesn't exceed `maxLength`
			if (maxLength >= text.Length)
				return text;

			if (options.HasFlag(TruncateOptions.AtStart))
			{
				var trimmedText = text.TrimStart();
				// Words are found in the trimmed text, so offset maps them back to the original.
				// For example, "  ab cd" with maxLength 3 gives candidates 2 and 5; the first that
				// is at least 3 is 5, which leaves "cd". When nothing fits, the result is empty.
				int offset = text.Length - trimmedText.Length;
				int startIndex = WordBreaker.GetWords(trimmedText, language, WordBreakerOptions.JoinSpacesAndPunctuation)
					.Select(ss => ss.Offset + offset)
					.FirstOrDefault(n => n >= text.Length - maxLength, text.Length);
				return text.Substring(startIndex);
			}
			else
			{
				int endIndex = WordBreaker.GetWords(text, language, WordBreakerOptions.JoinSpacesAndPunctuation)
					.Select(ss => ss.Offset + GetLengthWithoutTrailingWhiteSpace(ss))
					.LastOrDefault(n => n <= maxLength);
				return text.Substring(0, endIndex);
			}
		}

		public static string Truncate(this string text, int maxLength, [NotNull] Culture culture, TruncateOptions options)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");
			return Truncate(text, maxLength, culture.LanguageName, options);
		}

		private static int GetLengthWithoutTrailingWhiteSpace(StringSegment segment)
		{
			int length = segment.Length;
			while (length > 0 && segment.Owner.GetCharacterClass(segment.Offset + length - 1) == UnicodeCharacterClass.WhiteSpaceNeutral)
				length--;
			return length;
		}
	}
}
