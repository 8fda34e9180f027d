/*
 * Names what a parse is for: running a search, completing a query or a term, or converting a
 * query.
 */
namespace Sytato.SearchEngine.Parser
{
	public enum ParseKind
	{
		Search,
		QueryCompleter,
		TermCompleter,
		QueryConverter
	}
}
