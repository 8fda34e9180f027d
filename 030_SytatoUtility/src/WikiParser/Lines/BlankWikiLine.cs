/*
 * Line kind for an empty line, holding only its text.
 */
namespace Sytato.Utility.WikiParser.Lines
{
	internal class BlankWikiLine : WikiLine
	{
		public BlankWikiLine(StringSegment segFullLine)
			: base(segFullLine)
		{

		}
	}
}
