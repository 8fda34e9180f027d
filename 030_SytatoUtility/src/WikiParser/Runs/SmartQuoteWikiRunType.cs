/*
 * Replaces straight quotes with curly ones, choosing the opening or closing form from the
 * neighboring characters.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.Utility.WikiParser.Runs
{
    class SmartQuoteWikiRunType : WikiRunType
    {
        public override string GetPattern()
        {
            // A quote opens when it follows the start, whitespace or opening punctuation and comes
            // before a character that is neither whitespace nor closing punctuation. In "don't"
            // the apostrophe becomes a closing ’.
            return @"(?<left>(?<![^\s\p{Ps}\p{Pi}])['""](?=[^\s\p{Pe}\p{Pf}]))|['""]";
        }

        public override WikiRunParseResult ParseText(StringSegment segText, Match match)
        {
            StringSegment segMatch = segText.Redirect(match);
            char chM = segMatch[0];
            bool bLeft = match.Groups["left"].Success;
            char chReplace = chM == '"' ? (bLeft ? '“' : '”') : (bLeft ? '‘' : '’');

            StringSegment segTextBefore = segMatch.Before();
            StringSegment segTextAfter = segMatch.After();
            return new WikiRunParseResult(segTextBefore.Intersect(segText), new CharacterWikiRun(chReplace), segTextAfter.Intersect(segText));
        }
    }
}
