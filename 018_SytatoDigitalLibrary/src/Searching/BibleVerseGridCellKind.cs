namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// The content of a cell of the Bible verse grid: the verse is absent from the resource, present, or present with a hit.
	/// </summary>
	public enum BibleVerseGridCellKind
	{
		Absent,
		Present,
		Hit,
	}
}
