namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for prayer lists.
	/// </summary>
	public sealed class PrayerListMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 2 with no GetUpgrade override, so version 1 prayer list content has no upgrade
		/// path.
		/// </summary>
		const int c_nSchemaVersion = 2;
		const string c_strItemType = "PrayerList";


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
			get { return PrayerListMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return PrayerListMetadata.c_nSchemaVersion; }
		}
	}
}
