namespace Sytato.SearchEngine
{
	/// <summary>
	/// Explicit is zero and therefore the default origin.
	/// </summary>
	public enum PhraseOrigin
	{
		Explicit = 0,
		Implicit,
		Wildcard
	}
}
