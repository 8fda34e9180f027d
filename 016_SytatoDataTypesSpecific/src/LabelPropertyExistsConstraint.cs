/*
 * Matches a label that has a property with a given name, and optionally requires that property to
 * be of one kind. The kind chosen at construction decides which property class the looked-up
 * property must be.
 */
using System;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    public sealed class LabelPropertyExistsConstraint : LabelConstraint
    {
        private readonly string m_propertyName;
        private readonly LabelPropertyType m_propertyType;

        public LabelPropertyExistsConstraint(string propertyName)
            : this(propertyName, LabelPropertyType.Any)
        {
        }

        public LabelPropertyExistsConstraint(string propertyName, LabelPropertyType propertyType)
        {
            if (propertyName == null)
            {
                throw new ArgumentNullException(nameof(propertyName));
            }
            // A null name has already been rejected above, so only non-null names reach this test.
            if (StringUtility.IsNullOrWhiteSpace(propertyName))
            {
                throw new ArgumentException("propertyName must not be empty.", nameof(propertyName));
            }

            m_propertyName = propertyName;
            m_propertyType = propertyType;
        }

        internal override bool IsMatch(LabelReference reference)
        {
            LabelProperty property = reference.GetProperty(m_propertyName);
            switch (m_propertyType)
            {
            case LabelPropertyType.String:
                return property is LabelStringProperty;
            case LabelPropertyType.Number:
                return property is LabelNumberProperty;
            case LabelPropertyType.Boolean:
                return property is LabelBooleanProperty;
            case LabelPropertyType.Reference:
                return property is LabelReferenceProperty;
            // Any, and any value outside the enum, needs only some property under the name; a null
            // property gives false here, and in each typed case too, since "is" rejects null.
            default:
                return property != null;
            }
        }
    }
}
