namespace Sytato.SearchEngine
{
    /// <summary>
    /// Used to converter localized tag names to tag identifiers.
    /// </summary>
    public interface IMediaTagTermConverter
    {
        /// <summary>
        /// Converts the tag name to an indexed tag identifier.
        /// </summary>
        /// <param name="localizedFieldTerm">The localized tag name.</param>
        /// <returns>The indexed tag identifier.</returns>
        string GetTagIdentifierFromLocalizedTag(string localizedFieldTerm);
    }
}
