namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Whether the library index can be searched.
	/// </summary>
	public enum LibraryIndexState
	{
		None,
		Building,
		Available,
	}

	/// <summary>
	/// How the library index is brought up to date: add new resources to the supplemental index, merge
	/// the supplemental index into the main one, or rebuild it.
	/// </summary>
	public enum LibraryReindexType
	{
		AddNew,
		MergeIndexes,
		RebuildIndex,
	}

	public enum LibraryIndexCreationResult
	{
		Success,
		Canceled,
		InsufficientDiskSpace,
	}
}
