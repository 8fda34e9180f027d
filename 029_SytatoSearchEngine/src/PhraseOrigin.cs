namespace Sytato.SearchEngine
{
	/// <summary>
	/// Explicit is zero and therefore the default origin.
	/// </summary>
	public enum PhraseOrigin
	{
		Explicit = 0,
		Implicit,
		Wildcard,
		// A phrase a search builds from a title's words (the guides' collections), not one the user quoted.
		Search = Implicit,
		// The illustrations' names: a phrase built from the words of a topic or headword.
		Text = Implicit,
		Word = Implicit
	}
}
