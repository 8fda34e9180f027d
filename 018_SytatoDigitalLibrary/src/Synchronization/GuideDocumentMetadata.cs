using System.Xml;

namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Metadata for Guide Document sync items.
	/// </summary>
	public sealed class GuideDocumentMetadata : SyncItemMetadata
	{
		/// <summary>
		/// Schema 3, reachable by upgrade only from version 2. Version 1 content returns null.
		/// </summary>
		const int c_nSchemaVersion = 3;
		const string c_strItemType = "GuideDocument";


		/// <summary>
		/// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
		/// </summary>
		public override ConflictResolutionStrategy ConflictResolutionStrategy
		{
			// Duplicate keeps both guide documents when their edits conflict.
			get { return ConflictResolutionStrategy.Duplicate; }
		}


		/// <summary>
		/// Gets the sync item type.
		/// </summary>
		public override string ItemType
		{
			get { return GuideDocumentMetadata.c_strItemType; }
		}


		/// <summary>
		/// Gets the sync item schema version.
		/// </summary>
		public override int SchemaVersion
		{
			get { return GuideDocumentMetadata.c_nSchemaVersion; }
		}


        /// <summary>
        /// Gets the upgrade for content of an older schema version.
        /// </summary>
        public override SyncItemUpgrade GetUpgrade(XmlReader reader, int nContentSchemaVersion)
		{
			switch (nContentSchemaVersion)
			{
				case 2:
					// The XML is passed through unchanged and only relabelled as version 3.
					return new SyncItemUpgrade(3, reader);
			}

			return null;
		}
	}
}
