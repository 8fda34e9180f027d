namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for Bookmark Sync Item.
	/// </summary>
	public sealed class BookmarkContent : SyncItemContentBase<BookmarkContent>
	{
		/// <summary>
		/// Gets or sets the index of the bookmark.
		/// </summary>
		public int PositionIndex { get; set; }


		/// <summary>
		/// Gets or sets the app command used to identify the bookmarked location.
		/// </summary>
		public string AppCommand { get; set; }


		/// <summary>
		/// Gets or sets the resource ID of the bookmark.
		/// </summary>
		public string ResourceId { get; set; }
	}
}
