namespace Sytato.Utility.WikiParser
{
	using System.Text.RegularExpressions;
	using Sytato.Utility;
	
	/// <summary>
	/// A run type pairs a regex pattern with a method that splits matched text into prior text, a
	/// run and remaining text.
	/// </summary>
	public abstract class WikiRunType
	{
		public abstract string GetPattern();

		public abstract WikiRunParseResult ParseText(StringSegment segText, Match match);
	}
}
