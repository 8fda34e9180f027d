namespace Sytato.SearchEngine
{
	/// <summary>
	/// Explicit numbers fix each position's value, so it stays the same if members are reordered.
	/// </summary>
	public enum WordPosition
	{
		Unknown = 0,

		WordBeforePhrase = 1,

		WordInPhrase = 2,

		WordAdjoinsPhrase = 3,

		SubWordAfterPhrase = 4,

		WordAfterPhrase = 5,

		CheckSubWord = 6,

		// The phrase reader's case for a word that opens a phrase; it is handled as a word in the phrase.
		WordStartsPhrase = 7
	}
}
