/*
 * Matches a horizontal rule, made of four or more hyphens with optional trailing attributes, and
 * records only those attributes.
 */
namespace Sytato.Utility.WikiParser.Lines {
	using System.Text.RegularExpressions;

	internal class HorizontalRuleWikiLineType : WikiLineType {
		public override string GetPattern() {
			// "----" and "-------" qualify but "---" does not, and no text may follow the
			// attributes.
			return @"-{4,}" + WikiTextAttributes.Pattern + @"?$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match) {
			return new HorizontalRuleWikiLine(segText, WikiTextAttributes.FromMatch(match));
		}
	}

	internal class HorizontalRuleWikiLine : WikiLine {
		private readonly WikiTextAttributes m_attributes;

		public HorizontalRuleWikiLine(StringSegment segFullLine, WikiTextAttributes attributes)
			: base(segFullLine) {
			m_attributes = attributes;
		}

		public WikiTextAttributes Attributes { get { return m_attributes; } }
	}
}
