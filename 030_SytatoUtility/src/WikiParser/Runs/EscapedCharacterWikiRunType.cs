namespace Sytato.Utility.WikiParser.Runs
{
	using System.Text.RegularExpressions;
	using Sytato.Utility;
	
	/// <summary>
	/// Holds the escape character and a lookbehind shared by other run patterns.
	/// </summary>
	static class EscapedCharacterPatterns
	{
		public static string EscapeCharacter		{ get { return "~"; } }					// U+007E
		/// <summary>
		/// A position counts as unescaped when it follows a non-"~" character and an even number of
		/// "~". So "a~~[" leaves "[" unescaped and "a~[" escapes it. Because [^~] needs a
		/// character, the very start of the text never qualifies.
		/// </summary>
		public static string NotEscapedLookBehind	{ get { return @"(?<=[^~](~~)*)"; } }	// (not-escaped)
	}

	class EscapedCharacterWikiRunType : WikiRunType
	{
		public override string GetPattern()
		{
							    // forced           // (char class)
			return "(?<escape>" + EscapedCharacterPatterns.EscapeCharacter + @")(?<char>[!""#$%&'()*+,\-./:;<=>?@\[\\\]\^_`{|}~])";
		}

		public override WikiRunParseResult ParseText(StringSegment segText, Match match)
		{
			var segEscape = segText.Redirect(match.Groups["escape"]);
			var segChar = segText.Redirect(match.Groups["char"]);

			var segPrior = segEscape.Before();
			return new WikiRunParseResult(segPrior.Intersect(segText), new EscapedCharacterWikiRun(segChar), segChar.After().Intersect(segText));
		}
	}
}
