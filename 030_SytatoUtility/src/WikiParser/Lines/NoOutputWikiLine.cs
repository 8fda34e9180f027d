/*
 * Line kind for a no-output directive, holding only its text.
 */
namespace Sytato.Utility.WikiParser.Lines
{
	internal class NoOutputWikiLine : WikiLine
	{
		public NoOutputWikiLine(StringSegment segFullLine)
			: base(segFullLine)
		{
		}
	}
}
