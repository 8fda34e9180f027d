namespace Sytato.Utility.WikiParser.Runs
{
	using System;
	using System.Text.RegularExpressions;
	using Sytato.Utility;
	
	class EmphasisWikiRunType : WikiRunType
	{
		public override string GetPattern()
		{
			// open    = open *, _, /, or % (avoid ** since it could be a list item)
			// content = content                ~ terminates before another delimiter
			// close   = close repeated open    ~ possibly preceded by unescaped ~
									                          // (not-escaped)
			return @"(?<=^|[\s\p{Ps}\p{Pi}])(?<open>\*(?!\.)|_|/|%)(?!\k<open>|\s)(?<content>.*?)" + EscapedCharacterPatterns.NotEscapedLookBehind + @"(?<close>\k<open>)";
		}

		public override WikiRunParseResult ParseText(StringSegment segText, Match match)
		{
			var segOpen = segText.Redirect(match.Groups["open"]);
			var segContent = segText.Redirect(match.Groups["content"]);
			var segClose = segText.Redirect(match.Groups["close"]);

			EmphasisStyle emph;
			// The pattern only allows these four characters, so the default is unreachable for
			// matched input.
			switch (segOpen[0])
			{
				case '*': emph = EmphasisStyle.Strong;    break;
				case '/': emph = EmphasisStyle.Emphasis;  break;
				case '_': emph = EmphasisStyle.Citation;  break;
				case '%': emph = EmphasisStyle.Code;      break;
				default: throw new InvalidOperationException();
			}

			var segPrior = segOpen.Before();
			return new WikiRunParseResult(segPrior.Intersect(segText), new EmphasisWikiRun(emph, segContent), segClose.After().Intersect(segText));
		}
	}
}
