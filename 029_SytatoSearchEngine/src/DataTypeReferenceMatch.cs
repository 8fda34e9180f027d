namespace Sytato.SearchEngine
{
    /// <summary>
    /// Indicates how the reference is matched.
    /// </summary>
    public enum DataTypeReferenceMatch
    {
        /// <summary>
        /// The reference exactly matches the query reference.
        /// </summary>
        Equal,

        /// <summary>
        /// The reference intersects the query reference.
        /// </summary>
        Intersect,

        /// <summary>
        /// The reference intersects the query reference with respect to the highest semantic resolution.
        /// </summary>
        NarrowIntersect,

        /// <summary>
        /// The reference is a valid subset of the query reference.
        /// </summary>
        Subset,

        /// <summary>
        /// The reference is a valid superset of the query reference.
        /// </summary>
        Superset,

        /// <summary>
        /// LessThan
        /// </summary>
        LessThan,

        /// <summary>
        /// LessThanEqual
        /// </summary>
        LessThanEqual,

        /// <summary>
        /// GreaterThan
        /// </summary>
        GreaterThan,

        /// <summary>
        /// GreaterThanEqual
        /// </summary>
        GreaterThanEqual,
        // The lemma term's names: a reference with a wildcard matches any it intersects, one without only the narrower ones.
        General = Intersect,
        Specific = NarrowIntersect,
        EqualTo = Equal,
        ExactRange = Equal,
        GreaterThanOrEqualTo = GreaterThanEqual,
        // A reference search finds the references inside the one asked for.
        ContainsReference = Subset,
        // The media search's name: media whose references intersect the one asked for.
        Inclusive = Intersect,
        // The guides' collections: articles whose references meet the passage, the reference in its context.
        Context = Intersect,
        // The sermon archives' name: sermons whose references meet the one asked for.
        Default = Intersect,
        // The word study's names: the lemma itself (the index holds each word's lemma reference as it is).
        ExactMatch = Equal,
        OnlyDataType = Equal,
    }
}
