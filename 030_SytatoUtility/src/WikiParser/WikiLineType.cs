/*
 * Defines a line kind as a regex pattern plus a factory building the line.
 */
using System.Text.RegularExpressions;

namespace Sytato.Utility.WikiParser
{
	public abstract class WikiLineType
	{
		public abstract string GetPattern();

		public abstract WikiLine ParseText(StringSegment segText, Match match);
	}
}
