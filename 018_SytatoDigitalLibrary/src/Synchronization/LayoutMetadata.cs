namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for Layout sync items.
	/// </summary>
	public sealed class LayoutMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 1 with no upgrades. Layouts resolve conflicts by keeping both copies.
		/// </summary>
		const int c_nSchemaVersion = 1;
		const string c_strItemType = "Layouts";


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			get { return ConflictResolutionStrategy.Duplicate; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return LayoutMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return LayoutMetadata.c_nSchemaVersion; }
		}
	}
}
