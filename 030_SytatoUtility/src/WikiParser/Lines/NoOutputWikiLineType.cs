using System.Text.RegularExpressions;

namespace Sytato.Utility.WikiParser.Lines
{
	internal class NoOutputWikiLineType : WikiLineType
	{
		public override string GetPattern()
		{
			// NOTE: We accept any number of closing braces to support nested no-output crap.  This is not technically legal wiki syntax,
			// but it has shipped so we can't stop parsing it.
			return @"(?<!\{)(?<open>\{\{)\?set(?<content>.*?)(?<close>\}\})(?!\})$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match)
		{
			return new NoOutputWikiLine(segText);
		}
	}
}
