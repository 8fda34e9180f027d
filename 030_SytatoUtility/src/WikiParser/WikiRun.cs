namespace Sytato.Utility.WikiParser
{
	/// <summary>
	/// A parsed piece of wiki text that writes itself to the context's output.
	/// </summary>
	public abstract class WikiRun
	{
		public abstract void Write(WikiPageParserContext context);
	}
}
