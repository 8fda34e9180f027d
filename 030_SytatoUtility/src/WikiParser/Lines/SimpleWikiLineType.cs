/*
 * Line type whose pattern accepts any text. It splits the leading spaces from the rest into an
 * immutable SimpleWikiLine.
 */
namespace Sytato.Utility.WikiParser.Lines {
	using System.Text.RegularExpressions;

	internal class SimpleWikiLineType : WikiLineType {
		public override string GetPattern() {
			// Both groups may be empty, so even an empty line matches. "  text" gives indent "  "
			// and content "text".
			return @"(?<indent>\u0020*)(?<content>.*)$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match) {
			return new SimpleWikiLine(segText,
				segText.Redirect(match.Groups["indent"]),
				segText.Redirect(match.Groups["content"]));
		}
	}

	internal class SimpleWikiLine : WikiLine {
		private readonly StringSegment m_segIndent;
		private readonly StringSegment m_segContent;

		public SimpleWikiLine(StringSegment segFullLine, StringSegment segIndent, StringSegment segContent)
			: base(segFullLine) {
			m_segIndent = segIndent;
			m_segContent = segContent;
		}

		public StringSegment Indent { get { return m_segIndent; } }
		public StringSegment Content { get { return m_segContent; } }
	}
}
