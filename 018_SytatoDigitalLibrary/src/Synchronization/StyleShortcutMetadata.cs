namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Container object representing User Text Markup Style Shortcut metadata.
    /// </summary>
    public sealed class StyleShortcutMetadata : SyncItemMetadata
    {
        #region Private member data
        /// <summary>
        /// No GetUpgrade override here; this is the metadata the style shortcut source uses, and
        /// its schema number goes into every uploaded item.
        /// </summary>
        private const int c_nSchemaVersion = 1;
        private const string c_strItemType = "StyleShortcut";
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
            // Overwrite is required: the entity for this type throws from UpdateFromConflict.
            get { return ConflictResolutionStrategy.Overwrite; }
        }

        /// <summary>
        /// Gets the component item type.
        /// </summary>
        /// <remarks>
        /// This value should never change once the component is published.
        /// </remarks>
        public override string ItemType
        {
            // The style shortcut entity also uses this string as its table name, so changing it
            // affects both sync and storage.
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
    }
}
