namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Says how a property's values are compared with the constraint's value set.
    /// </summary>
    public enum LabelPropertyConstraintMatch
    {
        Equals,
        NotEquals,
        Intersects,
        Subset,
        Superset,

        // The query parser's names: "~" and an intersecting reference give Contains, a subset reference
        // ReferenceContains, a superset reference ExactReferenceContains.
        Contains = Intersects,
        ReferenceContains = Subset,
        ExactReferenceContains = Superset,
    }
}
