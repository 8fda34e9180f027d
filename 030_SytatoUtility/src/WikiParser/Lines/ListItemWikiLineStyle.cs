/*
 * Unordered, ordered or no list style for a list item line; None, being zero, is the default.
 */
namespace Sytato.Utility.WikiParser.Lines
{
	public enum ListItemWikiLineStyle
	{
		None,
		Unordered,
		Ordered,
	}
}
