namespace Sytato.Utility.WikiParser.Runs
{
	using System.Text.RegularExpressions;
	using Sytato.Utility;

	/// <summary>
	/// Recognizes "[[name::value]]" relationships. They may have a display label before " &gt;&gt;
	/// " and a complex name with an optional id. For "[[Address:2::City::Paris]]", the complex name
	/// is "Address", the id is "2", the name is "City" and the value is "Paris".
	/// </summary>
	class RelationshipWikiRunType : WikiRunType
	{
		public override string GetPattern()
		{
			// open        = open [[]                                                                ~ not preceded by unescaped [
			// display     = label >> ...                                                            ~ optional display label
			// complexName = ComplexName:                                                            ~ optional complex name
			// complexId   = complex-name-id::                                                       ~ optional complex name id
			// name        = name::                                                                  ~ relationship name (alphanumeric)
			// value       = value                                                                   ~ relationship value (arbitrary), terminates before ]] or ]
			// close       = close ]]                                                                ~ not preceded by unescaped ] and not followed by ]

			return @"(?<!\[)(?<open>\[\[)(?!\[)(?:(?<display>.*?)\s+>>\s+)?(?:(?<complexName>\w[\d\w\s]*?)(?::(?<complexId>[\d\w]+))?(?:::))?(?<name>\w[\d\w\s]*?)(?:::)(?<value>.*?)(?<!\])" + EscapedCharacterPatterns.NotEscapedLookBehind + @"(?<close>\]\])(?!\])";
		}
		
		/// <summary>
		/// Matches one trailing space that follows a "]", the same rule HyperlinkWikiRunType uses.
		/// </summary>
		private readonly Regex m_reClosingSpaces = new Regex(@"(?<=\]\u0020*)\u0020$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace | RegexOptions.RightToLeft);

		public override WikiRunParseResult ParseText(StringSegment segText, Match match)
		{
			var segOpen = segText.Redirect(match.Groups["open"]);
			var segComplexName = segText.Redirect(match.Groups["complexName"]);
			var segComplexId = segText.Redirect(match.Groups["complexId"]);
			var segName = segText.Redirect(match.Groups["name"]);
			var segValue = segText.Redirect(match.Groups["value"]);
			var segClose = segText.Redirect(match.Groups["close"]);

			var segDisplay = segText.Redirect(match.Groups["display"]);

			// The display label is left untrimmed; the other captured parts each lose one space
			// that follows a "]".
			segComplexName = StripClosingSpaces(segComplexName);
			segComplexId = StripClosingSpaces(segComplexId);
			segName = StripClosingSpaces(segName);
			segValue = StripClosingSpaces(segValue);
 
			var segPrior = segOpen.Before();
			return new WikiRunParseResult(segPrior.Intersect(segText), new RelationshipWikiRun(segName, segValue, segDisplay, segComplexName, segComplexId, WikiTextAttributes.FromMatch(match)), segClose.After().Intersect(segText));
		}

		/// <summary>
		/// Returns the segment shortened by the matched space, or unchanged when no match is found.
		/// </summary>
		private StringSegment StripClosingSpaces(StringSegment segContent)
		{
			var matchCloseSpaces = segContent.Match(m_reClosingSpaces);
			if (matchCloseSpaces.Success)
				segContent = segContent.Redirect(segContent.Offset, segContent.Length - matchCloseSpaces.Length);
			return segContent;
		}
	}
}
