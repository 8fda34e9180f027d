/*
 * Recognizes section lines, including sections that open and close on a single line. ParseText
 * reads the style from the special mark, sets Open, Close and Escape from whichever groups took
 * part, and counts the braces.
 */
namespace Sytato.Utility.WikiParser.Lines {
	using System;
	using System.Text.RegularExpressions;
	using Sytato.Utility.WikiParser.Runs;

	internal class SectionWikiLineType : WikiLineType {
		public override string GetPattern() {
			// There are three alternatives: an opener of three or more '{' with an optional mark
			// and attributes, a line of three or more '}' only, and a one-line section of exactly
			// "{{{" and "}}}" around content. Group names are shared across the alternatives, so
			// ParseText reads them the same way whichever branch matched.
			return
				@"(?<open>\{\{\{+)(?<special>%(?<escape>~)?|""|=)?" + WikiTextAttributes.Pattern + @"?$" +
				@"|(?<close>\}\}\}+)$" +
				@"|(?<open>\{\{\{)(?!\{)((?<special>(%(?<escape>~)?|""|=)\s)|\u0020(?=\u0020*\{)|(?<special>%(?<escape>~)?|""|=)?" + WikiTextAttributes.Pattern + @")?" +
				@"(?<content>.*?)(?<!\})" + EscapedCharacterPatterns.NotEscapedLookBehind + @"(?<close>\}\}\})$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match) {
			StringSegment segSpecial = segText.Redirect(match.Groups["special"]);
			SectionWikiLineStyle style = SectionWikiLineStyle.Normal;
			if (segSpecial.Length > 0) {
				switch (segSpecial[0]) {
					case '%': style = SectionWikiLineStyle.Code; break;
					case '"': style = SectionWikiLineStyle.BlockQuote; break;
					case '=': style = SectionWikiLineStyle.Substitution; break;
					default: throw new InvalidOperationException();
				}
			}

			SectionWikiLineFlags flags = SectionWikiLineFlags.None;
			if (match.Groups["open"].Success) {
				flags |= SectionWikiLineFlags.Open;
			}
			if (match.Groups["close"].Success) {
				flags |= SectionWikiLineFlags.Close;
			}
			if (match.Groups["escape"].Success) {
				flags |= SectionWikiLineFlags.Escape;
			}

			// Unmatched groups have length 0. So "{{{%~" gives count 3, style Code and flags Open
			// and Escape, while "{{{x}}}" gives count 6 with Open and Close.
			return new SectionWikiLine(segText, style, flags,
				match.Groups["open"].Length + match.Groups["close"].Length,
				segText.Redirect(match.Groups["content"]),
				WikiTextAttributes.FromMatch(match));
		}
	}

	internal class SectionWikiLine : WikiLine {
		private readonly SectionWikiLineStyle m_style;
		private readonly SectionWikiLineFlags m_flags;
		private readonly int m_nBracketCount;
		private readonly StringSegment m_segContent;
		private readonly WikiTextAttributes m_attributes;

		public SectionWikiLine(StringSegment segFullLine, SectionWikiLineStyle style, SectionWikiLineFlags flags, int nBracketCount,
			StringSegment segContent, WikiTextAttributes attributes)
			: base(segFullLine) {
			m_style = style;
			m_flags = flags;
			m_nBracketCount = nBracketCount;
			m_segContent = segContent;
			m_attributes = attributes;
		}

		public SectionWikiLineStyle Style { get { return m_style; } }
		public SectionWikiLineFlags Flags { get { return m_flags; } }
		public int BracketCount { get { return m_nBracketCount; } }

		public StringSegment Content { get { return m_segContent; } }
		public WikiTextAttributes Attributes { get { return m_attributes; } }
	}
}
