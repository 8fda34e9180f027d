namespace Lorvinix.Sync
{
	/// <summary>
	/// The revision number the server gave to an item.
	/// </summary>
	public sealed class SyncItemIdAndRevisionNumber
	{
		public SyncItemIdAndRevisionNumber(string itemId, long revisionNumber)
		{
			ItemId = itemId;
			RevisionNumber = revisionNumber;
		}

		public string ItemId { get; }

		public long RevisionNumber { get; }
	}
}
