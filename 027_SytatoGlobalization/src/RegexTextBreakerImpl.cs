using System;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.Globalization
{
	internal sealed class RegexTextBreakerImpl : TextBreakerImpl
	{
		internal RegexTextBreakerImpl(string str, LanguageName language, Icu.UBreakIteratorType type,
			bool shouldBreakOnCjk = false)
		{
			string pattern;
			switch (type)
			{
			case Icu.UBreakIteratorType.Character:
				// Splits before each non-mark character so that combining marks stay attached to
				// their base character.
				pattern = @"(?=\P{M}\p{M}*)";
				break;
			case Icu.UBreakIteratorType.Line:
				// Splits before each word start, so whitespace and punctuation trail the preceding
				// word.
				pattern = @"\b(?=\w)";
				break;
			case Icu.UBreakIteratorType.Word:
				// Each word, each run of spaces and each other character is a part of its own.
				m_parts = SplitIntoMatches(str, shouldBreakOnCjk ? s_reWordsSplittingCjk : s_reWords);
				return;
			case Icu.UBreakIteratorType.Sentence:
				m_parts = SplitIntoMatches(str, s_reSentences);
				return;
			default:
				throw new NotImplementedException();
			}
			m_parts = Regex.Split(str, pattern, RegexOptions.Multiline);
		}

		private static string[] SplitIntoMatches(string str, Regex regex)
		{
			MatchCollection matches = regex.Matches(str);
			string[] parts = new string[matches.Count];
			for (int nIndex = 0; nIndex < parts.Length; nIndex++)
				parts[nIndex] = matches[nIndex].Value;
			return parts;
		}

		// A word is letters, marks, digits and connectors, joined across an apostrophe or a period
		// between letters ("don't", "e.g") and a comma or period between digits ("3,000.5").
		// Han and kana characters are words of their own when CJK is broken per character, else
		// one run of them is one word. Spaces stay together; a line break is a part of its own; any
		// other character (punctuation, symbols) is a part of its own, with the marks after it.
		const string c_cjk = @"\p{IsCJKUnifiedIdeographs}\p{IsCJKUnifiedIdeographsExtensionA}\p{IsHiragana}\p{IsKatakana}";
		const string c_wordCharacter = @"(?:[\p{L}\p{M}\p{N}\p{Pc}-[" + c_cjk + @"]]|[\uD800-\uDBFF][\uDC00-\uDFFF])";
		const string c_word = c_wordCharacter + @"+(?:(?:['\u2019.](?=" + c_wordCharacter + @")|(?<=\p{N})[,.](?=\p{N}))" + c_wordCharacter + "+)*";
		const string c_otherParts = @"|[^\S\r\n\u2028\u2029]+|\r\n|.\p{M}*";
		static readonly Regex s_reWords = new Regex(c_word + "|[" + c_cjk + "]+" + c_otherParts, RegexOptions.Singleline | RegexOptions.CultureInvariant);
		static readonly Regex s_reWordsSplittingCjk = new Regex(c_word + "|[" + c_cjk + "]" + c_otherParts, RegexOptions.Singleline | RegexOptions.CultureInvariant);

		// A sentence ends after terminal punctuation (with closing quotes and brackets and the
		// spaces after it) unless a lower-case letter follows, after a CJK full stop, after a line
		// or paragraph break, or at the end of the text.
		static readonly Regex s_reSentences = new Regex(@".+?(?:[.!?]+[""'\u2019\u201D)\]\u00BB]*(?:(?>\s+)(?!\p{Ll})|\z)|[\u3002\uFF01\uFF1F]+\s*|\r\n|[\r\n\u2028\u2029]|\z)",
			RegexOptions.Singleline | RegexOptions.CultureInvariant);

		/// <summary>
		/// Returns the end offset of each part in turn, then -1 once all parts are consumed.
		/// </summary>
		public override int Next()
		{
			if (m_currentPart >= m_parts.Length)
				return -1;
			m_characterIndex += m_parts[m_currentPart].Length;
			m_currentPart++;
			return m_characterIndex;
		}

		protected override void Dispose(bool disposing)
		{
		}

		private readonly string[] m_parts;
		private int m_currentPart;
		private int m_characterIndex;
	}
}
