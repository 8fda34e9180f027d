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
    }
}
