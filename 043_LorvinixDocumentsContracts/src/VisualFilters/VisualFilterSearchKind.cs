namespace Lorvinix.Documents.Contracts.VisualFilters
{
	/// <summary>
	/// Where a visual filter searches: the whole work, or the filter's reference range.
	/// </summary>
	public enum VisualFilterSearchKind
	{
		WholeWork,
		ReferenceRange,
	}
}
