using System;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// A non-inverted label determines which labels are, potentially, matches. An
    /// inverted label determines which labels are certainly not matches.
    /// </summary>
    public sealed class InvertedLabelConstraint : LabelConstraint
    {
        private readonly LabelConstraint m_baseConstraint;

        /// <summary>
        /// Rejects null so an inverted constraint always wraps a real constraint; nesting one
        /// inverted constraint inside another is allowed.
        /// </summary>
        public InvertedLabelConstraint(LabelConstraint baseConstraint)
        {
            if (baseConstraint == null)
            {
                throw new ArgumentNullException(nameof(baseConstraint));
            }

            m_baseConstraint = baseConstraint;
        }

        internal override bool IsMatch(LabelReference reference)
        {
            return !m_baseConstraint.IsMatch(reference);
        }
    }
}
