namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for handout items.
	/// </summary>
	public sealed class HandoutMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 3 with no upgrades defined, so older handout content returns null.
		/// </summary>
		const int c_nSchemaVersion = 3;
		const string c_strItemType = "Handout";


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
			get { return HandoutMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return HandoutMetadata.c_nSchemaVersion; }
		}
	}
}
