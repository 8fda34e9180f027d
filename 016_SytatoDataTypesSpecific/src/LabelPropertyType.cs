namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// The possible types of property values that are available to label expressions.
    /// </summary>
    public enum LabelPropertyType
    {
        /// <summary>
        /// Any lets an exists constraint accept a property of any value type.
        /// </summary>
        Any,
        String,
        Number,
        Boolean,
        Reference,
    }
}
