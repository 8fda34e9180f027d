/*
 * Classifies a single line by running one anchored regex built from all line types. The line goes
 * to the first type whose named group matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Sytato.Utility.WikiParser
{
    public sealed class WikiLineParser
    {
        readonly List<WikiLineType> m_listLineTypes;
        readonly Regex m_reLineParser;
        readonly Regex m_reTrimEnd;

        public WikiLineParser(IEnumerable<WikiLineType> enumLineTypes)
        {
            m_listLineTypes = new List<WikiLineType>(enumLineTypes);

            StringBuilder sbPattern = new StringBuilder();
            // For types A and B the pattern reads ^((?<z0>A)|(?<z1>B)). Each type's pattern is
            // compiled with ExplicitCapture and IgnorePatternWhitespace, so literal spaces in it
            // must be escaped.
            sbPattern.Append('^');
            sbPattern.Append('(');
            for (int iType = 0; iType < m_listLineTypes.Count; ++iType)
            {
                if (iType != 0)
                    sbPattern.Append('|');
                sbPattern.AppendFormat("(?<z{0}>", iType);
                sbPattern.Append(m_listLineTypes[iType].GetPattern());
                sbPattern.Append(')');
            }
            sbPattern.Append(')');
            m_reLineParser = new Regex(sbPattern.ToString(), RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

            // use a Regex with RightToLeft because Regex doesn't have the "last match" feature
            m_reTrimEnd = new Regex(@"[\u0020\t]+$", RegexOptions.RightToLeft | RegexOptions.CultureInvariant);
        }

        public WikiLine ParseText(StringSegment segText)
        {
            // Trailing spaces and tabs are dropped first, so "text \t" is classified and parsed as
            // "text".
            Match matchTrim = segText.Match(m_reTrimEnd);
            if (matchTrim.Success)
                segText = segText.Redirect(matchTrim).Before();

            Match match = segText.Match(m_reLineParser);
            for (int iType = 0; iType < m_listLineTypes.Count; ++iType)
                if (match.Groups[String.Format(System.Globalization.CultureInfo.InvariantCulture, "z{0}", iType)].Success)
                    return m_listLineTypes[iType].ParseText(segText, match);
            // Reached when no type matches, so the registered types together must accept every
            // line, including an empty one.
            throw new InvalidOperationException();
        }
    }
}
