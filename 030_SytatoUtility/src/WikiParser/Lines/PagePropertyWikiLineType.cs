/*
 * Parses page property lines of the form "? name value" into a name segment and an optional value
 * segment.
 */
namespace Sytato.Utility.WikiParser.Lines {
	using System.Text.RegularExpressions;

	internal class PagePropertyWikiLineType : WikiLineType {
		public override string GetPattern() {
			// The lazy value followed by \s*$ leaves trailing whitespace out of the value: "?
			// title My Page  " gives name "title" and value "My Page".
			return @"\?\s+(?<name>[^\s+]*)(\s+(?<value>.*?))?\s*$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match) {
			return new PagePropertyWikiLine(segText,
				segText.Redirect(match.Groups["name"]),
				segText.Redirect(match.Groups["value"]));
		}
	}

	internal class PagePropertyWikiLine : WikiLine {
		private readonly StringSegment m_segName, m_segValue;

		public PagePropertyWikiLine(StringSegment segText, StringSegment segName, StringSegment segValue)
			: base(segText) {
			m_segName = segName;
			m_segValue = segValue;
		}

		public StringSegment Name { get { return m_segName; } }
		public StringSegment Value { get { return m_segValue; } }
	}
}
