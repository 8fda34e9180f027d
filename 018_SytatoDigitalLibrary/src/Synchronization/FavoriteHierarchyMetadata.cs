using System.Xml;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for Favorites Sync Item type.
	/// </summary>
	public sealed class FavoriteHierarchyMetadata : SyncItemMetadata
	{
		const string c_strItemType = "Favorites";
		/// <summary>
		/// Raising this number needs a matching case in GetUpgrade, or older content stays
		/// un-upgraded.
		/// </summary>
		const int c_nSchemaVersion = 2;

		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return FavoriteHierarchyMetadata.c_nSchemaVersion; }
		}


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Overwrite applies to both favorites and folders, so only one side of a conflict
			// survives.
			get { return ConflictResolutionStrategy.Overwrite; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return FavoriteHierarchyMetadata.c_strItemType; }
		}

		/// <summary>
		/// Gets the upgrade for content of an older schema version.
		/// </summary>
		public override SyncItemUpgrade GetUpgrade(XmlReader reader, int nContentSchemaVersion)
		{
			switch (nContentSchemaVersion)
			{
				// Version 1 content is relabelled as version 2 without any change to the XML.
				case 1:
					return new SyncItemUpgrade(2, reader);
			}

			return null;
		}
	}
}
