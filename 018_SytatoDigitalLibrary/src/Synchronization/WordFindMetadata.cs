namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Container object representing Word Find metadata.
    /// </summary>
    public sealed class WordFindMetadata : SyncItemMetadata
    {
        #region Private member data
        private const int c_nSchemaVersion = 4;
        private const string c_strItemType = "WordFind";
        #endregion

        #region Properties
        /// <summary>
        /// Gets the component conflict resolution strategy.
        /// </summary>
        /// <remarks>
        /// This value should never change once the component is published.
        /// </remarks>
        public override ConflictResolutionStrategy ConflictResolutionStrategy
        {
            // Conflicting word finds are kept as duplicates rather than overwritten.
            get { return ConflictResolutionStrategy.Duplicate; }
        }

        /// <summary>
        /// Gets the component item type.
        /// </summary>
        /// <remarks>
        /// This value should never change once the component is published.
        /// </remarks>
        public override string ItemType
        {
            get { return c_strItemType; }
        }

        /// <summary>
        /// Gets the component schema version.
        /// </summary>
        /// <remarks>
        /// This value should never change once the component is published.
        /// </remarks>
        public override int SchemaVersion
        {
            get { return c_nSchemaVersion; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Only schema 3 content upgrades, to the current schema 4, keeping the same reader. Older
        /// versions return null and TryUpgrade reports a failure. Newer versions never reach this
        /// method because TryUpgrade rejects them first.
        /// </summary>
        public override SyncItemUpgrade GetUpgrade(System.Xml.XmlReader reader, int nContentSchemaVersion)
        {
            switch (nContentSchemaVersion)
            {
                case 3:
                    return new SyncItemUpgrade(SchemaVersion, reader);
                default:
                    return null;
            }
        }
        #endregion
    }
}
