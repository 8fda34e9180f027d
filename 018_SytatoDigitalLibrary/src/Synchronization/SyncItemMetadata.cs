using System.Xml;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Base class for the metadata of a sync item type.
	/// </summary>
	public abstract class SyncItemMetadata
	{
		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public abstract ConflictResolutionStrategy ConflictResolutionStrategy { get; }


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public abstract string ItemType { get; }


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public abstract int SchemaVersion { get; }


		/// <summary>
		/// Gets the upgrade for content of the specified schema version, or null if there is none.
		/// </summary>
		public virtual SyncItemUpgrade GetUpgrade(XmlReader reader, int nSchemaVersion)
		{
			// Default for types with no older schema. Content of an unknown version gets no
			// upgrade.
			return null;
		}
	}
}
