namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for bookmarks.
	/// </summary>
	public sealed class BookmarkMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 1 with no GetUpgrade override, so any other content version has no upgrade path.
		/// </summary>
		const int c_nSchemaVersion = 1;
		const string c_strItemType = "Bookmarks";


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Bookmarks use Overwrite, so on a conflict one side replaces the other rather than
			// both being kept.
			get { return ConflictResolutionStrategy.Overwrite; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return BookmarkMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return BookmarkMetadata.c_nSchemaVersion; }
		}
	}
}
