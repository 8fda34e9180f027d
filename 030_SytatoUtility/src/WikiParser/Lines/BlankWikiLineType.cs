/*
 * Supplies the end-of-input pattern $ to detect blank lines, wrapping the text in BlankWikiLine.
 */
using System.Text.RegularExpressions;

namespace Sytato.Utility.WikiParser.Lines
{
	internal class BlankWikiLineType : WikiLineType
	{
		public override string GetPattern()
		{
			return @"$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match)
		{
			return new BlankWikiLine(segText);
		}
	}
}
