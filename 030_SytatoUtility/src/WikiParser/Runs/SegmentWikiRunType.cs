/*
 * Recognizes double-brace segments in run text and turns each into a SegmentWikiRun. ParseText
 * reads the optional prefix character after the opening braces and maps it to a style or to an
 * image, comment or substitution flag. A tilde sets the escape flag, and ParseText splits the text
 * into before, run and after. SegmentWikiRun.Write then takes a single path: image or media
 * output, a comment, an executable macro, or a span whose content is written as a substitution, as
 * literal text, or parsed again for nested runs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.Utility.WikiParser.Runs
{
    class SegmentWikiRunType : WikiRunType
    {
        public override string GetPattern()
        {
            return @"(?<!\{)(?<open>\{\{)(?!\{)(" +
                @"\u0020(?=\u0020*\{)|" +
                @"(?<escape>~)\s|" +
                @"(?<special>[\*/_%\$\^,#=])(?<escape>~)?\s|" +
                @"(?<special>[\*/_%\$\^,#=])?(?<escape>~)?" + WikiTextAttributes.Pattern + 
                @")?(?<content>.*?(" +
                @"((?<nest>" + EscapedCharacterPatterns.NotEscapedLookBehind + @"\{\{)|" +
                @"(?<-nest>" + EscapedCharacterPatterns.NotEscapedLookBehind + @"\}\})" +
                @").*?)*)(?<!\})" + EscapedCharacterPatterns.NotEscapedLookBehind + @"(?<close>\}\})(?!\})";
        }

        /// <summary>
        /// Removes one trailing space that follows a closing brace, matching the single space
        /// allowed after the opening braces. The closing }} may not follow another }, so "{{x}} }}"
        /// needs that space, and the content "{{x}} " is trimmed to "{{x}}".
        /// </summary>
        readonly Regex m_reClosingSpaces = new Regex(@"(?<=\}\u0020*)\u0020$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.RightToLeft | RegexOptions.CultureInvariant);
        public override WikiRunParseResult ParseText(StringSegment segText, Match match)
        {
            StringSegment segOpen = segText.Redirect(match.Groups["open"]);
            StringSegment segSpecial = segText.Redirect(match.Groups["special"]);
            StringSegment segContent = segText.Redirect(match.Groups["content"]);
            StringSegment segClose = segText.Redirect(match.Groups["close"]);

            Match matchSpaceclose = segContent.Match(m_reClosingSpaces);
            if (matchSpaceclose.Success)
                segContent = segContent.Redirect(segContent.Offset, segContent.Length - matchSpaceclose.Length);

            SegmentWikiRunFlags flags = SegmentWikiRunFlags.None;
            SegmentStyle style = SegmentStyle.Normal;
            // With no prefix character the run stays Normal with no flags. Image, comment and
            // substitution only add flags and leave the style Normal.
            if (segSpecial.Length != 0)
                switch (segSpecial[0])
                {
                    case '*':
                        style = SegmentStyle.Strong;
                        break;
                    case '%':
                        style = SegmentStyle.Code;
                        break;
                    case '/':
                        style = SegmentStyle.Emphasis;
                        break;
                    case '_':
                        style = SegmentStyle.Citation;
                        break;
                    case ',':
                        style = SegmentStyle.Subscript;
                        break;
                    case '^':
                        style = SegmentStyle.Superscript;
                        break;
                    case '$':
                        flags |= SegmentWikiRunFlags.Image;
                        break;
                    case '#':
                        flags |= SegmentWikiRunFlags.Comment;
                        break;
                    case '=':
                        flags |= SegmentWikiRunFlags.Substitution;
                        break;
                    // Reached only if the pattern's prefix class gains a character that has no
                    // case here; all nine current characters are covered.
                    default:
                        throw new InvalidOperationException();
                }

            // A tilde in any prefix form causes the content to be written as literal text instead
            // of being parsed again.
            if (match.Groups["escape"].Success)
                flags |= SegmentWikiRunFlags.Escape;

            StringSegment segTextBefore = segOpen.Before();
            WikiRun run = new SegmentWikiRun(segContent, style, flags, WikiTextAttributes.FromMatch(match));
            StringSegment segTextAfter = segClose.After();
            // The before and after pieces are intersected with segText, so what WikiRunParser
            // continues with stays inside the text it is parsing.
            return new WikiRunParseResult(segTextBefore.Intersect(segText), run, segTextAfter.Intersect(segText));
        }
    }

    class SegmentWikiRun : WikiRun
    {
        readonly StringSegment m_segContent;
        readonly SegmentStyle m_style;
        readonly SegmentWikiRunFlags m_flags;
        readonly WikiTextAttributes m_attributes;

        public SegmentWikiRun(StringSegment segContent, SegmentStyle style, SegmentWikiRunFlags flags, WikiTextAttributes attributes)
        {
            m_segContent = segContent;
            m_style = style;
            m_flags = flags;
            m_attributes = attributes;
        }

        /// <summary>
        /// Searching from the right, this matches whitespace, a parenthesized alt text and optional
        /// trailing whitespace at the end. For "pic.png (A cat)" the image becomes "pic.png" and
        /// the alt text "A cat".
        /// </summary>
        static readonly Regex s_reImageAltText = new Regex(@"\s+\((?<alt>.*?)\)\s*$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.RightToLeft | RegexOptions.CultureInvariant);
        public override void Write(WikiPageParserContext context)
        {
            if ((m_flags & SegmentWikiRunFlags.Image) != 0)
            {
                StringSegment segImageReference = m_segContent;
                string strImage = segImageReference.ToString();
                string strAltText = null;
                Match matchAltText = s_reImageAltText.Match(strImage);
                if (matchAltText.Success)
                {
                    strImage = strImage.Substring(0, matchAltText.Index);
                    strAltText = matchAltText.Groups["alt"].ToString();
                }

                // The name is trimmed and then split at the first "?". "media:photo?200x100" gives
                // name "photo" and dimensions "200x100", while "media:photo?" gives "photo" with
                // null dimensions.
                if (strImage.StartsWith("media:", StringComparison.Ordinal))
                {
                    string strMediaName = strImage.Substring("media:".Length).Trim();
                    string strDimensions = null;
                    int idxDimensions = strMediaName.IndexOf('?');
                    if (idxDimensions != -1)
                    {
                        if (idxDimensions + 1 < strMediaName.Length)
                            strDimensions = strMediaName.Substring(idxDimensions + 1);
                        strMediaName = strMediaName.Substring(0, idxDimensions);
                    }

                    // Alt text becomes a title macro on the surrounding page link, while the run's
                    // own attributes go to the media element.
                    WikiTextAttributes attributes = null;
                    if (strAltText != null)
                    {
                        attributes = new WikiTextAttributes();
                        attributes.Macros.Add(new WikiTextMacro("title((" + strAltText + "))"));
                    }

                    context.Output.StartMediaPageLink(strMediaName, attributes);
                    context.Output.WriteMedia(strMediaName, strDimensions, strAltText, m_attributes);
                    context.Output.EndMediaPageLink();
                }
                else
                {
                    context.Output.WriteImage(strImage, strAltText, m_attributes);
                }
            }
            else if ((m_flags & SegmentWikiRunFlags.Comment) != 0)
            {
                context.Output.WriteComment(m_segContent);
            }
            else
            {
                // An empty segment without attributes writes nothing.
                if (m_segContent.Length != 0 || m_attributes != null)
                {
                    WikiExecutableMacro emac = null;
                    // Only a Normal-style segment with exactly one macro is offered to the macro
                    // creator. When the creator returns a macro, that macro's output replaces
                    // everything else for this run.
                    if (m_attributes != null && m_style == SegmentStyle.Normal && m_attributes.Macros.Count == 1)
                        emac = context.GetExecutableMacro(m_attributes.Macros[0], m_segContent, m_attributes);

                    if (emac != null)
                    {
                        emac.Execute(context, WikiContentCategory.Run);
                        return;
                    }

                    // A span is opened for a non-Normal style, or for attributes that carry an id,
                    // a language, an explicit direction, styles or macros. Otherwise the content
                    // is written without a wrapper.
                    bool bNeedsSpan = m_style != SegmentStyle.Normal
                        || (m_attributes != null && (m_attributes.Id != null || m_attributes.Language != null || m_attributes.Direction != WikiTextDirection.Inherit || m_attributes.Styles.Count != 0 || m_attributes.Macros.Count != 0));
                    if (bNeedsSpan)
                        context.Output.StartSegment(m_style, m_attributes);

                    // Substitution is checked before escape, so a "=~" prefix is written as a
                    // substitution.
                    if ((m_flags & SegmentWikiRunFlags.Substitution) != 0)
                    {
                        context.Output.WriteSubstitution(m_segContent, WikiContentCategory.Run);
                    }
                    else if ((m_flags & SegmentWikiRunFlags.Escape) != 0)
                    {
                        context.Output.WriteText(m_segContent);
                    }
                    else
                    {
                        // Plain content goes back through the run parser, which is how runs nest
                        // inside segments.
                        context.PageParser.RunParser.WriteText(m_segContent, context);
                    }

                    if (bNeedsSpan)
                        context.Output.EndSegment();
                }
            }
        }
    }
}
