namespace Sytato.DigitalLibrary.Documents.VisualFilter
{
	/// <summary>
	/// What a visual filter searches (the sync contract's VisualFilterSearchKind by name).
	/// </summary>
	public enum SearchKindEnum
	{
		WholeWork,
		ReferenceRange,
	}
}
