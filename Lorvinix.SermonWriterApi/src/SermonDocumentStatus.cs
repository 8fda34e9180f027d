namespace Lorvinix.SermonWriterApi
{
	/// <summary>
	/// Where a sermon stands, by its occasions: none (an idea), the next one within a week (in progress), within
	/// a month (upcoming), later (planned), or all past (delivered).
	/// </summary>
	public enum SermonDocumentStatus
	{
		Idea,
		InProgress,
		Upcoming,
		Planned,
		Delivered,
	}

	/// <summary>
	/// A field by which sermon documents are faceted.
	/// </summary>
	public enum SermonDocumentFacetField
	{
		/// <summary>The Bible books the sermons' reference tags name.</summary>
		KeyPassages,
	}
}
