namespace Sytato.Utility.WikiParser.Runs
{
	using System.Text.RegularExpressions;
	
	class LineBreakWikiRunType : WikiRunType
	{
		public override string GetPattern()
		{
			// A "\\" counts only at the line start or after a space. It must be followed by the
			// line end, a space, or text attributes.
			return @"(^|\x20)\\\\($|\x20|" + WikiTextAttributes.Pattern + @")";
		}

		public override WikiRunParseResult ParseText(StringSegment segText, Match match)
		{
			// The match includes the surrounding spaces, so "a \\ b" leaves prior text "a" and
			// remaining text "b".
			var segMatch = segText.Redirect(match);
			
			var segPrior = segMatch.Before();
			return new WikiRunParseResult(segPrior.Intersect(segText), new LineBreakWikiRun(WikiTextAttributes.FromMatch(match)), segMatch.After().Intersect(segText));
		}
	}
}
