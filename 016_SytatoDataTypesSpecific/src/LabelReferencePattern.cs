using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    /// <summary>
    /// Patterns describe acceptable data type references.
    /// </summary>
    /// <remarks>
    /// For example, a hyperlink which may target "any bible verse" would use a different
    /// pattern than one which only allowed verses from the new testament.
    /// </remarks>
    public sealed class LabelReferencePattern : DataTypeReferencePattern
    {
        private readonly LabelDataType m_dt;
        private readonly ReadOnlyCollection<LabelConstraint> m_constraints;

        private readonly ILabelReferenceLocalizer m_localizer;

        /// <summary>
        /// Patterns built through this constructor carry no localizer.
        /// </summary>
        internal LabelReferencePattern(LabelDataType dt, IEnumerable<LabelConstraint> constraints)
            : this(dt, constraints, null)
        {
        }

        private LabelReferencePattern(LabelDataType dt, IEnumerable<LabelConstraint> constraints, ILabelReferenceLocalizer localizer)
        {
            m_dt = dt;
            // Copied into a read-only collection so the constraints cannot be changed through this
            // pattern; a null sequence is not checked here.
            this.m_constraints = constraints.ToReadOnlyCollection();
            m_localizer = localizer;
        }

        /// <summary>
        /// The label data type whose references the pattern describes.
        /// </summary>
        public override DataType DataType
        {
            get { return m_dt; }
        }

        /// <summary>
        /// A label of this data type that satisfies every constraint.
        /// </summary>
        public override bool IsMatch(DataTypeReference reference)
        {
            var label = reference as LabelReference;
            return label != null && label.DataType == m_dt && m_constraints.All(constraint => constraint.IsMatch(label));
        }
    }
}
