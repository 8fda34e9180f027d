/*
 * Matches a label by comparing the values in one of its properties with a set of values fixed at
 * construction. The non-generic base looks the property up by name and hands it to the typed
 * comparison. That comparison returns null when the property is missing or holds another element
 * type, and only NotEquals counts that null as a match. The subclasses fix the element type.
 */
using System;
using System.Collections.Generic;

using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    public abstract class LabelPropertyValueConstraint : LabelConstraint
    {
        private readonly string m_propertyName;
        private readonly LabelPropertyConstraintMatch m_match;

        protected LabelPropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match)
        {
            m_propertyName = propertyName;
            m_match = match;
        }

        /// <summary>
        /// A label without the property, or whose property holds values of another kind, matches only NotEquals.
        /// </summary>
        internal override bool IsMatch(LabelReference reference)
        {
            bool? isMatch = IsMatch(reference.GetProperty(m_propertyName), m_match);
            // Example: NotEquals on "color" with "red" matches a label lacking color, while
            // Equals, Intersects, Subset and Superset reject it.
            return isMatch ?? m_match == LabelPropertyConstraintMatch.NotEquals;
        }

        /// <summary>
        /// Compares the property's values with the constraint's, or null when the property is not of this kind.
        /// </summary>
        internal abstract bool? IsMatch(LabelProperty property, LabelPropertyConstraintMatch match);
    }

    public abstract class LabelPropertyValueConstraint<T> : LabelPropertyValueConstraint
    {
        /// <summary>
        /// Holds the constraint's values; each comparison calls a set operation on this set with
        /// the property's values as argument.
        /// </summary>
        private readonly ISet<T> m_values;

        protected LabelPropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match, IEnumerable<T> values)
            : this(propertyName, match, values.ToSet())
        {
        }

        protected LabelPropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match, ISet<T> values)
            : base(propertyName, match)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }
            m_values = values;
        }

        /// <summary>
        /// Equals: the same set of values; Intersects: a value in common; Subset: every property value is one of the
        /// constraint's; Superset: the property holds every value of the constraint's.
        /// </summary>
        internal override bool? IsMatch(LabelProperty property, LabelPropertyConstraintMatch match)
        {
            // A null property, or one holding another element type, fails this cast and yields
            // null rather than false.
            var typedProperty = property as LabelProperty<T>;
            if (typedProperty == null)
                return null;

            switch (match)
            {
            case LabelPropertyConstraintMatch.Equals:
                return m_values.SetEquals(typedProperty.Value);
            case LabelPropertyConstraintMatch.NotEquals:
                return !m_values.SetEquals(typedProperty.Value);
            case LabelPropertyConstraintMatch.Intersects:
                return m_values.Overlaps(typedProperty.Value);
            case LabelPropertyConstraintMatch.Subset:
                // Read from the property's side: with m_values {a, b, c}, a property holding {a,
                // b} matches, and so does an empty property.
                return m_values.IsSupersetOf(typedProperty.Value);
            case LabelPropertyConstraintMatch.Superset:
                // With m_values {a}, a property holding {a, b} matches; an empty constraint set
                // matches any property of this kind.
                return m_values.IsSubsetOf(typedProperty.Value);
            default:
                // Values outside the enum never match.
                return false;
            }
        }
    }

    public class LabelStringPropertyValueConstraint : LabelPropertyValueConstraint<string>
    {
        public LabelStringPropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match, params string[] values)
            : base(propertyName, match, values.ToSet(Culture.Current.StringComparerIgnoreCase))
        {
        }
    }

    public class LabelNumberPropertyValueConstraint : LabelPropertyValueConstraint<double>
    {
        public LabelNumberPropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match, params double[] values)
            : base(propertyName, match, values)
        {
        }
    }

    public class LabelBooleanPropertyValueConstraint : LabelPropertyValueConstraint<bool>
    {
        public LabelBooleanPropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match, params bool[] values)
            : base(propertyName, match, values)
        {
        }
    }

    public class LabelReferencePropertyValueConstraint : LabelPropertyValueConstraint<DataTypeReference>
    {
        public LabelReferencePropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match, params DataTypeReference[] values)
            : base(propertyName, match, values)
        {
        }
    }
}
