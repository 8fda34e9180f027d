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

        /// <summary>
        /// Neither argument is validated here, so a null property name is accepted.
        /// </summary>
        protected LabelPropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match)
        {
            m_propertyName = propertyName;
            m_match = match;
        }
    }

    public abstract class LabelPropertyValueConstraint<T> : LabelPropertyValueConstraint
    {
        /// <summary>
        /// A set, so duplicate values passed in are stored only once.
        /// </summary>
        private readonly ISet<T> m_values;

        /// <summary>
        /// values.ToSet() is called before the null check in the chained constructor runs.
        /// </summary>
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
    }

    public class LabelStringPropertyValueConstraint : LabelPropertyValueConstraint<string>
    {
        /// <summary>
        /// String values are compared ignoring case under the culture that is current at
        /// construction, so "Abc" and "abc" are one value.
        /// </summary>
        public LabelStringPropertyValueConstraint(string propertyName, LabelPropertyConstraintMatch match, params string[] values)
            : base(propertyName, match, values.ToSet(Culture.Current.StringComparerIgnoreCase))
        {
        }
    }

    public class LabelNumberPropertyValueConstraint : LabelPropertyValueConstraint<double>
    {
        /// <summary>
        /// Double values fall into the set under default equality, so 1.0 passed twice is stored
        /// once.
        /// </summary>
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
