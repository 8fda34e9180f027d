namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for Resource Priority's.
	/// </summary>
	public sealed class ResourcePriorityMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 1 with no upgrades. Priorities use Overwrite, so one side replaces the other.
		/// </summary>
		const int c_nSchemaVersion = 1;
		const string c_strItemType = "ResourcePriority";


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
			get { return ResourcePriorityMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return ResourcePriorityMetadata.c_nSchemaVersion; }
		}
	}
}
