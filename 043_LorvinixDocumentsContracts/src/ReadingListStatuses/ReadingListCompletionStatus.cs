namespace Lorvinix.Documents.Contracts.ReadingListStatuses
{
	/// <summary>
	/// How far the user has got through a reading list; stored and sent as its number.
	/// </summary>
	public enum ReadingListCompletionStatus
	{
		NotStarted = 0,
		InProgress = 1,
		Completed = 2,
	}
}
