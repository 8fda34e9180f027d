using Sytato.DigitalLibrary.Synchronization;

namespace Sytato.DigitalLibrary.Synchronization.Items
{
	/// <summary>
	/// Metadata for <see cref="SentenceDiagramMetadata"/> sync items.
	/// </summary>
	public sealed class SentenceDiagramMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 1 with no upgrades. This type lives in the Items namespace, unlike the other
		/// metadata types.
		/// </summary>
		const int c_nSchemaVersion = 1;
		/// <summary>
		/// The item type must match on every device for these items to pair up.
		/// </summary>
		const string c_strItemType = "SentenceDiagram";


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Duplicate keeps both diagrams when their edits conflict.
			get { return ConflictResolutionStrategy.Duplicate; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return SentenceDiagramMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return SentenceDiagramMetadata.c_nSchemaVersion; }
		}
	}
}
