namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for code items.
	/// </summary>
	public sealed class CodeMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 1 with no upgrades. Code items resolve conflicts by keeping both copies.
		/// </summary>
		const int c_nSchemaVersion = 1;
		const string c_strItemType = "Code";


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Duplicate keeps both conflicting versions instead of letting one win.
			get { return ConflictResolutionStrategy.Duplicate; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return CodeMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return CodeMetadata.c_nSchemaVersion; }
		}
	}
}
