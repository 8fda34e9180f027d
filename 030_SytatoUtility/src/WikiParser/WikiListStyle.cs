/*
 * The same three list styles, in the same order, as ListItemWikiLineStyle.
 */
namespace Sytato.Utility.WikiParser
{
	public enum WikiListStyle
	{
		None,
		Unordered,
		Ordered
	}
}
