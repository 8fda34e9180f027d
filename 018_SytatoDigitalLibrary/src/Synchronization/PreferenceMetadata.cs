namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for preferences.
	/// </summary>
	public sealed class PreferenceMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 1 with no upgrades. Preferences use Overwrite, so one device's values win in a
		/// conflict.
		/// </summary>
		const int c_nSchemaVersion = 1;
		const string c_strItemType = "Preferences";


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			get { return ConflictResolutionStrategy.Overwrite; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return PreferenceMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return PreferenceMetadata.c_nSchemaVersion; }
		}
	}
}
