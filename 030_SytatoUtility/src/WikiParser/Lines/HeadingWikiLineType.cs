/*
 * Recognizes heading lines and wraps the matched parts in an immutable HeadingWikiLine. A heading
 * line is a run of '!' followed by either an ellipsis or optional attributes and text.
 */
namespace Sytato.Utility.WikiParser.Lines {
    using System.Text.RegularExpressions;

    internal class HeadingWikiLineType : WikiLineType {
        public override string GetPattern() {
            // Everything after the marks is optional, so "!" alone matches. "!! Title" gives
            // heading "!!" and content "Title", while "!!..." or "!!…" fills Ellipsis instead of
            // Content.
            return @"(?<heading>!+)((?<ellipsis>\.\.\.|\u2026)|(\u0020|" + WikiTextAttributes.Pattern + @")(?<content>.*))?$";
        }

        public override WikiLine ParseText(StringSegment segText, Match match) {
            return new HeadingWikiLine(segText,
                segText.Redirect(match.Groups["heading"]),
                segText.Redirect(match.Groups["ellipsis"]),
                segText.Redirect(match.Groups["content"]),
                WikiTextAttributes.FromMatch(match));
        }
    }

    internal class HeadingWikiLine : WikiLine {
        private readonly StringSegment m_segHeading, m_segEllipsis, m_segContent;
        private readonly WikiTextAttributes m_attributes;

        public HeadingWikiLine(StringSegment segText,
            StringSegment segHeading, StringSegment segEllipsis, StringSegment segContent, WikiTextAttributes attributes)
            : base(segText) {
            m_segHeading = segHeading;
            m_segEllipsis = segEllipsis;
            m_segContent = segContent;
            m_attributes = attributes;
        }

        /// <summary>
        /// The whole run of marks is kept, so its length stays available.
        /// </summary>
        public StringSegment Heading { get { return m_segHeading; } }
        public StringSegment Ellipsis { get { return m_segEllipsis; } }
        public StringSegment Content { get { return m_segContent; } }
        public WikiTextAttributes Attributes { get { return m_attributes; } }
    }
}
