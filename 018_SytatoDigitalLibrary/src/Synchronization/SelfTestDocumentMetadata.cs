namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for Self Test Sync Item.
	/// </summary>
	public sealed class SelfTestDocumentMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 1 with no upgrades. The item type string differs from the class name.
		/// </summary>
		const int c_nSchemaVersion = 1;
		const string c_strItemType = "SelfTestDocumentInfo";


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Overwrite keeps only one self-test record when a conflict occurs.
			get { return ConflictResolutionStrategy.Overwrite; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return SelfTestDocumentMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return SelfTestDocumentMetadata.c_nSchemaVersion; }
		}
	}
}
