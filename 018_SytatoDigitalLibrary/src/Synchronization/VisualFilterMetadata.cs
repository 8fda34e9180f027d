namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Container object representing visual filters metadata.
    /// </summary>
    public sealed class VisualFilterMetadata : SyncItemMetadata
    {
        #region Private member data
        private const int c_nSchemaVersion = 2;
        private const string c_strItemType = "VisualFilter";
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
            // Conflicting visual filters are kept as duplicates rather than overwritten.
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
        /// Only schema 1 content upgrades, to the current schema 2, keeping the same reader. Other
        /// versions return null, ending TryUpgrade with a failure. Adding a schema 3 means adding a
        /// case that steps each older version one version forward.
        /// </summary>
        public override SyncItemUpgrade GetUpgrade(System.Xml.XmlReader reader, int nContentSchemaVersion)
        {
            switch (nContentSchemaVersion)
            {
                case 1:
                    return new SyncItemUpgrade(SchemaVersion, reader);
                default:
                    return null;
            }
        }
        #endregion
    }
}
