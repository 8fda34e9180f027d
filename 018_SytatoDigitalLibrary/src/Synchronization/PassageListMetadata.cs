namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for passage lists.
	/// </summary>
	public sealed class PassageListMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 1 with no upgrades. Conflicting passage lists are kept side by side as
		/// duplicates.
		/// </summary>
		const int c_nSchemaVersion = 1;
		const string c_strItemType = "PassageList";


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
			get { return PassageListMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return PassageListMetadata.c_nSchemaVersion; }
		}
	}
}
