namespace Sytato.SearchEngine
{
    using Sytato.Utility;

    /// <summary>
    /// Used to resolve field aliases or field synonyms.
    /// </summary>
    public interface IFieldNameResolver
    {
        /// <summary>
        /// Resolves field aliases or a synonym into an canconical form
        /// </summary>
        /// <param name="fieldAlias">The field alias or synonym, which may contain mixed case.</param>
        /// <returns>The indexed field term, which is guaranteed to be a single lower-case token.</returns>
        string ResolveField(string fieldAlias);
    }
}
