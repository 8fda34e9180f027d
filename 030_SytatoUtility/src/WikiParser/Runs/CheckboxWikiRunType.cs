namespace Sytato.Utility.WikiParser.Runs
{
	using System.Text.RegularExpressions;
	
	class CheckboxWikiRunType : WikiRunType
	{
		public override string GetPattern()
		{
			// Matches "[X]", "[x]" or "[ ]"; the check group holds the single character.
			return @"\[(?<check>[Xx]|[ ])\]";
		}

		public override WikiRunParseResult ParseText(StringSegment segText, Match match)
		{
			var segMatch = segText.Redirect(match);

			// Only a space means unchecked, so both "X" and "x" produce '☑'.
			bool bIsChecked = (match.Groups["check"].Value != " ");
			char chReplacement = (bIsChecked) ? '☑' : '☐';
			
			var segPrior = segMatch.Before();
			// The result splits the text into the part before the match, the run, and the part
			// after, each clamped to segText.
			return new WikiRunParseResult(segPrior.Intersect(segText), new CharacterWikiRun(chReplacement), segMatch.After().Intersect(segText));
		}
	}
}
