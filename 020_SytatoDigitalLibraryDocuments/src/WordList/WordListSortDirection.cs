namespace Sytato.DigitalLibrary.Documents.WordList
{
	/// <summary>
	/// The direction of a word list's sort.
	/// </summary>
	public enum WordListSortDirection
	{
		Ascending,
		Descending,
	}
}
