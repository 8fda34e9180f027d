namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
	/// <summary>
	/// How the count of a line-completion check compares: the lines occur together at least that many times, or at most.
	/// </summary>
	public enum InterlinearCompleteOccurrenceKind
	{
		CountOrMore,
		Fewer,
		AtLeast = CountOrMore,
		AtMost = Fewer,
	}
}
