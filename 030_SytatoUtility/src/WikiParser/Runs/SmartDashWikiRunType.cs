/*
 * Replaces hyphens with typographic dashes. Two hyphens become an en dash at the start before
 * whitespace, between whitespace, or between digits. A lone hyphen after a non-space character and
 * a space also becomes an en dash. Any other run of two or more hyphens becomes em dashes.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.Utility.WikiParser.Runs
{
    class SmartDashWikiRunType : WikiRunType
    {
        public override string GetPattern()
        {
            return @"^--(?=\s)|(?<=\s)--(?=\s|$)|(?<=\d)--(?=\d)|(?<em>--+)|(?<=\S\s)-(?=\s|$)";
        }

        public override WikiRunParseResult ParseText(StringSegment segText, Match match)
        {
            StringSegment segMatch = segText.Redirect(match);
            WikiRun run;
            Group groupEm = match.Groups["em"];
            if (groupEm.Success)
                run = new StringWikiRun(new string('—', groupEm.Length / 2));
            else
                run = new CharacterWikiRun('–');

            StringSegment segTextBefore = segMatch.Before();
            StringSegment segTextAfter = segMatch.After();
            return new WikiRunParseResult(segTextBefore.Intersect(segText), run, segTextAfter.Intersect(segText));
        }
    }
}
