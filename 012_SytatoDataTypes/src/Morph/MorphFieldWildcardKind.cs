namespace Sytato.DataTypes.Morph
{
    /// <summary>
    /// None is last (4), not 0, so the default value is Normal.
    /// </summary>
    public enum MorphFieldWildcardKind
    {
        Normal, Any, Includes, Excludes, None,

        // The names the syntax-query code gives Includes and Excludes.
        IncludeExplicit = Includes, ExcludeExplicit = Excludes
    }
}
