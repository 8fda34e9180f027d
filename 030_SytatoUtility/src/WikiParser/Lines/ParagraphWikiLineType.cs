/*
 * Recognizes paragraph lines and keeps their content and attributes. A paragraph line is a
 * backslash, optionally followed by a space or attributes and then text.
 */
namespace Sytato.Utility.WikiParser.Lines {
	using System.Text.RegularExpressions;

	internal class ParagraphWikiLineType : WikiLineType {
		public override string GetPattern() {
			// A lone "\" also matches and leaves the content group unmatched. "\ Hello" gives
			// content "Hello", without the separating space.
			return @"\\((\u0020|" + WikiTextAttributes.Pattern + @")(?<content>.*))?$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match) {
			return new ParagraphWikiLine(segText,
				segText.Redirect(match.Groups["content"]),
				WikiTextAttributes.FromMatch(match));
		}
	}

	internal class ParagraphWikiLine : WikiLine {
		private readonly StringSegment m_segContent;
		private readonly WikiTextAttributes m_attributes;

		public ParagraphWikiLine(StringSegment segFullLine, StringSegment segContent, WikiTextAttributes attributes)
			: base(segFullLine) {
			m_segContent = segContent;
			m_attributes = attributes;
		}

		public StringSegment Content { get { return m_segContent; } }
		public WikiTextAttributes Attributes { get { return m_attributes; } }
	}
}
