namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for Guide Template sync items.
	/// </summary>
	public sealed class GuideTemplateMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 2 with no GetUpgrade override, so version 1 template content has no upgrade path.
		/// </summary>
		const int c_nSchemaVersion = 2;
		const string c_strItemType = "GuideTemplate";


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Overwrite means the losing side of a template conflict is discarded.
			get { return ConflictResolutionStrategy.Overwrite; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return GuideTemplateMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return GuideTemplateMetadata.c_nSchemaVersion; }
		}
	}
}
