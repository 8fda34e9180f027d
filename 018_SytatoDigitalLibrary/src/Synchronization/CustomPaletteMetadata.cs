namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Metadata for custom palette items.
    /// </summary>
    public class CustomPaletteMetadata : SyncItemMetadata
    {
        /// <summary>
        /// Not sealed, unlike the other metadata types. Schema 1, so there are no upgrades.
        /// </summary>
        const int c_nSchemaVersion = 1;
        const string c_strItemType = "CustomPalette";

        /// <summary>
        /// In the event of a sync conflict, this is the strategy <see cref="SyncAction"/>s must use to resolve it.
        /// </summary>
        public override ConflictResolutionStrategy ConflictResolutionStrategy
        {
            // Overwrite means only one palette version survives a conflict.
            get { return ConflictResolutionStrategy.Overwrite; }
        }

        /// <summary>
        /// Gets the sync item type.
        /// </summary>
        public override string ItemType
        {
            get { return CustomPaletteMetadata.c_strItemType; }
        }

        /// <summary>
        /// Gets the sync item schema version.
        /// </summary>
        public override int SchemaVersion
        {
            get { return CustomPaletteMetadata.c_nSchemaVersion; }
        }
    }
}
