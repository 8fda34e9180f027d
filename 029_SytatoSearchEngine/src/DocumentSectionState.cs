namespace Sytato.SearchEngine
{
    /// <summary>
    /// Indicates the state of the registered section.
    /// </summary>
    internal enum DocumentSectionState
    {
        /// <summary>
        /// Section is closed, no longer in scope.
        /// </summary>
        Closed,

        /// <summary>
        /// Section is open, still in scope.
        /// </summary>
        Open,
    }
}
