/*
 * Recognizes list items, which may be indented with spaces and are marked with '*' or "#.". It
 * records their style, indentation, content and attributes in an immutable ListItemWikiLine.
 */
namespace Sytato.Utility.WikiParser.Lines {
	using System;
	using System.Text.RegularExpressions;

	internal class ListItemWikiLineType : WikiLineType {
		public override string GetPattern() {
			// The ordered mark is the two characters "#.", so "  #. item" gives indent "  ", mark
			// "#." and content "item".
			return @"(?<indent>\u0020*)(?<mark>\*|\#\.)((\u0020|" + WikiTextAttributes.Pattern + @")(?<content>.*))?$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match) {
			StringSegment segMark = segText.Redirect(match.Groups["mark"]);
			ListItemWikiLineStyle style;

			// Only the first mark character decides the style. The pattern admits only '*' or '#'
			// here, so the default branch is reached only if the pattern and this switch disagree.
			switch (segMark[0]) {
				case '#': style = ListItemWikiLineStyle.Ordered; break;
				case '*': style = ListItemWikiLineStyle.Unordered; break;
				default: throw new InvalidOperationException();
			}

			return new ListItemWikiLine(segText,
				style,
				segText.Redirect(match.Groups["indent"]),
				segText.Redirect(match.Groups["content"]),
				WikiTextAttributes.FromMatch(match));
		}
	}

	internal class ListItemWikiLine : WikiLine {
		private readonly ListItemWikiLineStyle m_style;
		private readonly StringSegment m_segIndent;
		private readonly StringSegment m_segContent;
		private readonly WikiTextAttributes m_attributes;

		public ListItemWikiLine(StringSegment segFullLine,
			ListItemWikiLineStyle style, StringSegment segIndent, StringSegment segContent, WikiTextAttributes attributes)
			: base(segFullLine) {
			m_style = style;
			m_segIndent = segIndent;
			m_segContent = segContent;
			m_attributes = attributes;
		}

		public ListItemWikiLineStyle Style { get { return m_style; } }

		public StringSegment Indent { get { return m_segIndent; } }
		public StringSegment Content { get { return m_segContent; } }
		public WikiTextAttributes Attributes { get { return m_attributes; } }
	}
}
