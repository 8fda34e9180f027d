namespace Sytato.Utility.WikiParser.Runs
{
	using System.Text.RegularExpressions;
	
	/// <summary>
	/// Recognizes "[[...]]" links and turns them into HyperlinkWikiRun instances.
	/// </summary>
	class HyperlinkWikiRunType : WikiRunType
	{
		public override string GetPattern()
		{
			// open     = open [[]                                   ~ not preceded by unescaped [
			// txtattr  = [*!_/]!(#name,rel ...)                     ~ optional text attributes
			// content  = label                                    ~ leading whitespace, terminates before ]] or ]
			// dest     = >> destination                           ~ optional relative destination
			// close    = close ]]                                 ~ not preceded by unescaped ] and not followed by ]
																		            // (not-escaped)
						// open		               // txtattr           // content         // nest                                                 // close		
			return @"(?<!\[)(?<open>\[\[)(?!\[)(\u0020(?=\u0020*\[)|" + WikiTextAttributes.Pattern + @")?\s*(?<content>.*?(((?<nest>" + EscapedCharacterPatterns.NotEscapedLookBehind + @"\[\[)|(?<-nest>" + EscapedCharacterPatterns.NotEscapedLookBehind + @"\]\])).*?)*)(?<!\])" + EscapedCharacterPatterns.NotEscapedLookBehind + @"(?<close>\]\])(?!\])";
		}

		/// <summary>
		/// Matches the single space that ends the content after a "]". The lookbehind takes no
		/// width, so the match is one character: "[[x]] " loses one space.
		/// </summary>
		private static readonly Regex m_reClosingSpaces = new Regex(@"(?<=\]\u0020*)\u0020$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace | RegexOptions.RightToLeft);
		/// <summary>
		/// Right-to-left with a lazy capture, this finds the last " &gt;&gt; " in the content; "a
		/// &gt;&gt; b &gt;&gt; c" gives destination "c" and label "a &gt;&gt; b".
		/// </summary>
		private static readonly Regex m_reDestination = new Regex(@"\s+>>\s+(?<dest>.*?)$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace | RegexOptions.RightToLeft);
	
		public override WikiRunParseResult ParseText(StringSegment segText, Match match)
		{
			var segOpen = segText.Redirect(match.Groups["open"]);
			var segContent = segText.Redirect(match.Groups["content"]);
			var segClose = segText.Redirect(match.Groups["close"]);

			var segDest = StringSegment.Empty;
			
			var matchCloseSpaces = segContent.Match(m_reClosingSpaces);
			if (matchCloseSpaces .Success)
				segContent = segContent.Redirect(segContent.Offset, segContent.Length - matchCloseSpaces.Length);
			
			var matchDest = segContent.Match(m_reDestination);
			if (matchDest.Success)
			{
				// The label is cut before the destination separator; the separator's surrounding
				// whitespace is dropped.
				segContent = segContent.Redirect(segContent.Offset, segContent.Length - matchDest.Length);
				segDest =  segContent.Redirect(matchDest.Groups["dest"]);
			}
			
			var segPrior = segOpen.Before();
			// Attributes come from the same match, so they are the optional ones read right after
			// "[[".
			return new WikiRunParseResult(segPrior.Intersect(segText), new HyperlinkWikiRun(segContent, segDest, WikiTextAttributes.FromMatch(match)), segClose.After().Intersect(segText));
		}
	}
}
