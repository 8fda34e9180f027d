namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// A constraint used for label queries. Can be positive or negative.
    /// </summary>
    public abstract class LabelConstraint
    {
        /// <summary>
        /// Protected so only derived constraint types can be created.
        /// </summary>
        protected LabelConstraint()
        {
        }

        /// <summary>
        /// Whether the label satisfies this constraint.
        /// </summary>
        internal abstract bool IsMatch(LabelReference reference);
    }
}
