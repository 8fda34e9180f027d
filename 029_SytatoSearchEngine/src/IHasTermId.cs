namespace Sytato.SearchEngine
{
    /// <summary>
    /// Implemented by query nodes that return hit lists.
    /// </summary>
    public interface IHasTermId
    {
        /// <summary>
        /// Gets the internal term ID.
        /// </summary>
        int TermId { get; }
    }
}
