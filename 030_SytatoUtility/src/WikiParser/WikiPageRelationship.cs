/*
 * Models a page relationship as a relationship type plus a value. The subclass also places the
 * relationship inside a complex relationship that has its own type and an optional id. Equality
 * requires equal relationship types, which compare all their fields, and treats values and ids
 * without regard to case. Hash codes are built to agree with that equality. DisplayName gives the
 * text shown for the relationship.
 */
using System;

namespace Sytato.Utility.WikiParser
{
    public class WikiPageRelationship : IEquatable<WikiPageRelationship>
    {
        readonly WikiRelationshipType m_relationshipType;
        readonly string m_strValue;

        public WikiPageRelationship(WikiRelationshipType relationshipType, string strValue)
        {
            m_relationshipType = relationshipType;
            m_strValue = strValue;
        }

        public WikiRelationshipType RelationshipType
        {
            get { return m_relationshipType; }
        }

        public string Name
        {
            // Name and ValueType read through to the relationship type. ValueType is wrapped as
            // nullable but always has a value here.
            get { return RelationshipType.Name; }
        }

        public string Value
        {
            get { return m_strValue; }
        }

        public WikiRelationshipValueType? ValueType
        {
            get { return RelationshipType.ValueType; }
        }

        public virtual string DisplayName
        {
            get { return m_relationshipType.Name; }
        }

        public bool Equals(WikiPageRelationship other)
        {
            if (other == null)
                return false;

            // Types must match on every field, not only the name, while values compare with
            // OrdinalIgnoreCase. So "Red" and "RED" are equal, but two relationships whose types
            // differ only in description are not.
            return m_relationshipType == other.m_relationshipType && String.Compare(m_strValue, other.m_strValue, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as WikiPageRelationship);
        }

        public override int GetHashCode()
        {
            // The value is lowercased before hashing, so values that Equals treats as equal
            // despite differing in case hash the same.
            return HashCodeUtility.CombineHashCodes(m_relationshipType.GetHashCode(), m_strValue == null ? 0 : m_strValue.ToLowerInvariant().GetHashCode());
        }

        public static bool operator ==(WikiPageRelationship x, WikiPageRelationship y)
        {
            return ObjectImpl.OperatorEquality(x, y);
        }

        public static bool operator !=(WikiPageRelationship x, WikiPageRelationship y)
        {
            return ObjectImpl.OperatorInequality(x, y);
        }
    }

    public class WikiComplexPageRelationship : WikiPageRelationship, IEquatable<WikiComplexPageRelationship>
    {
        readonly WikiRelationshipType m_complexRelationshipType;
        readonly string m_strComplexId;

        public WikiComplexPageRelationship(WikiRelationshipType complexRelationshipType, string strComplexId, WikiRelationshipType relationshipType, string strValue)
            : base(relationshipType, strValue)
        {
            m_complexRelationshipType = complexRelationshipType;
            m_strComplexId = strComplexId;
        }

        public WikiRelationshipType ComplexRelationshipType
        {
            get { return m_complexRelationshipType; }
        }

        public string ComplexName
        {
            get { return m_complexRelationshipType.Name; }
        }

        public string ComplexId
        {
            get { return m_strComplexId; }
        }

        /// <summary>
        /// Joins the complex name, the optional id and the name. Complex "part", id "2" and name
        /// "size" give "part:2::size"; with a null or empty id the result is "part::size".
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string strName = m_complexRelationshipType.Name;
                if (!String.IsNullOrEmpty(m_strComplexId))
                    strName = strName + ":" + m_strComplexId;
                strName = strName + "::" + Name;
                return strName;
            }
        }

        public bool Equals(WikiComplexPageRelationship other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality requires the base relationship to be equal, plus the same complex type and,
            // ignoring case, the same complex id.
            return base.Equals(other) && m_complexRelationshipType == other.m_complexRelationshipType && String.Compare(m_strComplexId, other.m_strComplexId, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An object that is not a WikiComplexPageRelationship gives null from the cast and so
            // compares unequal.
            return Equals(obj as WikiComplexPageRelationship);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication by 397 wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                int result = base.GetHashCode();
                result = (result * 397) ^ m_complexRelationshipType.GetHashCode();
                // The id hashes with case ignored, so that it agrees with Equals.
                result = (result * 397) ^ (m_strComplexId != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(m_strComplexId) : 0);
                return result;
            }
        }

        public static bool operator ==(WikiComplexPageRelationship left, WikiComplexPageRelationship right)
        {
            // The static object.Equals returns true for two nulls and false when only one side is
            // null. Otherwise it calls the virtual Equals of left.
            return Equals(left, right);
        }

        public static bool operator !=(WikiComplexPageRelationship left, WikiComplexPageRelationship right)
        {
            return !Equals(left, right);
        }
    }
}
