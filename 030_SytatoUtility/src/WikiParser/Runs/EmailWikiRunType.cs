namespace Sytato.Utility.WikiParser.Runs
{
	using System.Text.RegularExpressions;
	
	class EmailWikiRunType : WikiRunType
	{
		/// <summary>
		/// The "@" must not be escaped with "~". The host is either four dot-separated groups of 1
		/// to 3 digits, or labels that start with a letter and end with a letter or digit.
		/// </summary>
		public override string GetPattern()
		{
			// See http://en.wikipedia.org/wiki/EmailAddress and http://best.openoffice.org/regex/regdemo.html#Email%20Address
			// not-escaped [ local-part @ host ] at-end-of-word
						                                                      // (not-escaped)
							       // local-part // host // word ending
			return @"\w\S*" + EscapedCharacterPatterns.NotEscapedLookBehind + @"\@([0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}|([a-zA-Z]([a-zA-Z0-9\-]{0,62}[a-zA-Z0-9])?\.)+([a-zA-Z]([a-zA-Z0-9\-]{0,62}[a-zA-Z0-9])?))(?!\w)";
		}

		public override WikiRunParseResult ParseText(StringSegment segText, Match match)
		{
			// The whole match, local part included, becomes the address.
			var segMatch = segText.Redirect(match);
			
			var segPrior = segMatch.Before();
			return new WikiRunParseResult(segPrior.Intersect(segText), new EmailWikiRun(segMatch), segMatch.After().Intersect(segText));
		}
	}
}
