using System.Xml;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Metadata for Custom Style Sync items.
    /// </summary>
    public sealed class CustomStyleMetadata : SyncItemMetadata
    {
        /// <summary>
        /// Current schema is 3, but an upgrade exists only from version 2.
        /// </summary>
        const int c_nSchemaVersion = 3;
        const string c_strItemType = "CustomStyle";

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
            get { return CustomStyleMetadata.c_strItemType; }
        }


        /// <summary>
        /// Gets the sync item schema version.
        /// </summary>
        public override int SchemaVersion
        {
            get { return CustomStyleMetadata.c_nSchemaVersion; }
        }


        public override SyncItemUpgrade GetUpgrade(XmlReader reader, int nContentSchemaVersion)
        {
            switch (nContentSchemaVersion)
            {
                // Version 1 content gets no upgrade and returns null, as do versions above 3.
                case 2:
                    // Passes the reader through unchanged and only raises the version to 3.
                    return new SyncItemUpgrade(3, reader);
            }

            return null;
        }
    }
}
