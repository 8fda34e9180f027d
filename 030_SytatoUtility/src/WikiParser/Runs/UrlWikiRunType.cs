/*
 * Detects bare URLs in run text and renders each one as an external link whose visible text is the
 * URL as written.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace Sytato.Utility.WikiParser.Runs
{
    class UrlWikiRunType : WikiRunType
    {
        public override string GetPattern()
        {
            return @"(?<!\w)((https?|ftp|mailto|file|svn|news|nntp|smb|afp|sytatodls|lorvinix[a-z0-9]+):|www\.)(" +
                @"(?<ocp>[\p{Ps}\p{Pe}\p{Pf}\p{Pi}]+)|" +
                @"[^\s>\p{Ps}\p{Pe}\p{Pf}\p{Pi}]*" +
                @")*(" +
                @"/+|" +
                @"(?(ocp)[\p{Ps}\p{Pe}\p{Pf}\p{Pi}]+|(?!))|" +
                @"[^\s>\p{P}]+" +
                @")";
        }

        public override WikiRunParseResult ParseText(StringSegment segText, Match match)
        {
            StringSegment segMatch = segText.Redirect(match);
            StringSegment segTextBefore = segMatch.Before();
            StringSegment segTextAfter = segMatch.After();
            return new WikiRunParseResult(segTextBefore.Intersect(segText), new UrlWikiRun(segMatch),
                segTextAfter.Intersect(segText));
        }
    }

    class UrlWikiRun : WikiRun
    {
        readonly StringSegment m_segUrl;

        public UrlWikiRun(StringSegment segUrl)
        {
            m_segUrl = segUrl;
        }

        public override void Write(WikiPageParserContext context)
        {
            string strHref = m_segUrl.ToString();
            if (strHref.StartsWith("www.", StringComparison.Ordinal))
                strHref = "http://" + strHref;

            context.Output.StartExternalLink(strHref, null);
            context.Output.WriteText(m_segUrl);
            context.Output.EndExternalLink();
        }
    }
}
