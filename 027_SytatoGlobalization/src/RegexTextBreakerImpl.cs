using System;
using System.Text.RegularExpressions;
using Sytato.Utility;

namespace Sytato.Globalization
{
	internal sealed class RegexTextBreakerImpl : TextBreakerImpl
	{
		internal RegexTextBreakerImpl(string str, LanguageName language, Icu.UBreakIteratorType type)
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
			default:
				throw new NotImplementedException();
			}
			m_parts = Regex.Split(str, pattern, RegexOptions.Multiline);
		}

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
