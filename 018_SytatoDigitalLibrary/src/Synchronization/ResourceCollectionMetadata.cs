using System.Xml;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for Collection Sync Item.
	/// </summary>
	public sealed class ResourceCollectionMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Versions 1 and 2 both upgrade straight to 3 in one step.
		/// </summary>
		const int c_nSchemaVersion = 3;
		const string c_strItemType = "ResourceCollections";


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
			get { return ResourceCollectionMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return ResourceCollectionMetadata.c_nSchemaVersion; }
		}

		/// <summary>
		/// Gets the upgrade for content of an older schema version.
		/// </summary>
		public override SyncItemUpgrade GetUpgrade(XmlReader reader, int nContentSchemaVersion)
		{
			switch (nContentSchemaVersion)
			{
				// Shares the version 2 path. The XML passes through unchanged for both older
				// versions.
				case 1:
				case 2:
					return new SyncItemUpgrade(3, reader);
			}

			return null;
		}
	}
}
