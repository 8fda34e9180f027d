namespace Sytato.Utility.WikiParser.PageWriters
{
	/// <summary>
	/// A writer that ignores every event; writers derive from it and handle only what they need.
	/// </summary>
	public class NullWikiPageWriter : WikiPageWriter
	{
	}
}
