/*
 * Splits run text into inline runs and plain text. The constructor joins every run type's pattern
 * into one unanchored alternation. WriteText repeatedly finds the leftmost run, writes the text
 * before it as plain text, and lets the run write itself. It then continues with the text after
 * the run. Run types such as segments call WriteText again on their content, so parsing recurses.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System;

namespace Sytato.Utility.WikiParser
{
    public sealed class WikiRunParser
    {
        readonly List<WikiRunType> m_listRunTypes;
        readonly Regex m_reRunParser;

        public WikiRunParser(IEnumerable<WikiRunType> enumLineTypes)
        {
            m_listRunTypes = new List<WikiRunType>(enumLineTypes);

            StringBuilder sbPattern = new StringBuilder();
            sbPattern.Append('(');
            for (int iType = 0; iType < m_listRunTypes.Count; ++iType)
            {
                if (iType != 0)
                    sbPattern.Append('|');
                // At a given position the first listed alternative wins, so the order of run types
                // decides which type claims ambiguous text. Groups z0, z1 and so on identify the
                // type, so run patterns must not use those names.
                sbPattern.AppendFormat("(?<z{0}>", iType);
                sbPattern.Append(m_listRunTypes[iType].GetPattern());
                sbPattern.Append(')');
            }
            sbPattern.Append(')');
            m_reRunParser = new Regex(sbPattern.ToString(), RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);
        }

        public void WriteText(StringSegment segText, WikiPageParserContext context)
        {
            WikiRunParseResult result;
            // Each result's TextAfter must begin past the point where the search started, or this
            // loop never advances. For "a -- b" the dash type gives before "a ", an en dash run,
            // and after " b".
            while ((result = FindRunInText(segText)) != null)
            {
                WritePlainText(result.TextBefore, context);

                result.Run.Write(context);

                segText = result.TextAfter;
            }

            WritePlainText(segText, context);
        }

        internal WikiRunParseResult FindRunInText(StringSegment segText)
        {
            Match matchParse = segText.Match(m_reRunParser);
            for (int iType = 0; iType < m_listRunTypes.Count; ++iType)
                if (matchParse.Groups[String.Format(System.Globalization.CultureInfo.InvariantCulture, "z{0}", iType)].Success)
                    return m_listRunTypes[iType].ParseText(segText, matchParse);
            // Null means no run type matched anywhere, which ends the WriteText loop.
            return null;
        }

        static void WritePlainText(StringSegment segText, WikiPageParserContext context)
        {
            // Plain text is tagged with the current page relationship only while one is pushed on
            // the context; otherwise no attributes are passed.
            WikiTextAttributes attributes = context.PageRelationship != null ? new WikiTextAttributes { PageRelationship = context.PageRelationship } : null;
            context.Output.WriteText(segText, attributes);
        }
    }

    public sealed class WikiRunParseResult
    {
        readonly StringSegment m_segBefore;
        readonly WikiRun m_run;
        readonly StringSegment m_segAfter;

        public WikiRunParseResult(StringSegment segBefore, WikiRun run, StringSegment segAfter)
        {
            m_segBefore = segBefore;
            m_run = run;
            m_segAfter = segAfter;
        }

        public StringSegment TextBefore
        {
            get { return m_segBefore; }
        }

        public WikiRun Run
        {
            get { return m_run; }
        }

        public StringSegment TextAfter
        {
            get { return m_segAfter; }
        }
    }
}
