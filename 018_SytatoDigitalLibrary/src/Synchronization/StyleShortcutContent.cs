namespace Sytato.DigitalLibrary.Synchronization
{
    /// <summary>
    /// Container object representing style shortcut content items.
    /// </summary>
    public sealed class StyleShortcutContent : SyncItemContentBase<StyleShortcutContent>
    {
        #region Public properties
        /// <summary>
        /// Key is also the local row key and, with a prefix, the sync id.
        /// </summary>
        public string Key { get; set; }

        public string StyleId { get; set; }
        #endregion
    }
}
