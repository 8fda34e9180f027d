/*
 * Describes Resources sync items: overwritten on conflict, schema version 1, and no upgrades.
 * ResourceSyncItemSource also uses the item type as its table name.
 */
namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Descriptor for resources.
	/// </summary>
	public sealed class ResourceMetadata : SyncItemMetadata
	{
		const int c_nSchemaVersion = 1;
		const string c_strItemType = "Resources";

		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			get { return ConflictResolutionStrategy.Overwrite; }
		}


		public override string ItemType
		{
			get { return ResourceMetadata.c_strItemType; }
		}


		public override int SchemaVersion
		{
			get { return ResourceMetadata.c_nSchemaVersion; }
		}
	}
}
