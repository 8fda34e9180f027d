/*
 * Holds a name and an optional value, compared by value. Two properties are equal only when both
 * strings match under ordinal comparison, and a null value equals only another null value.
 */
using System;

namespace Sytato.Utility.WikiParser
{
    public struct WikiPageProperty : IEquatable<WikiPageProperty>
    {
        readonly string m_strName, m_strValue;

        public WikiPageProperty(string strName) : this(strName, null)
        {
        }

        public WikiPageProperty(string strName, string strValue)
        {
            // The name is required; the value may be null.
            if (strName == null)
                throw new ArgumentNullException("strName");
            m_strName = strName;
            m_strValue = strValue;
        }

        public string Name
        {
            get { return m_strName; }
        }

        public string Value
        {
            get { return m_strValue; }
        }

        public bool Equals(WikiPageProperty other)
        {
            return m_strName == other.m_strName && m_strValue == other.m_strValue;
        }

        public override bool Equals(object obj)
        {
            return obj is WikiPageProperty && Equals((WikiPageProperty)obj);
        }

        public override int GetHashCode()
        {
            // Both parts come from the same strings that Equals compares, so equal properties
            // always produce equal hash codes. A null value adds nothing to the hash.
            return m_strName.GetHashCode() | (m_strValue == null ? 0 : m_strValue.GetHashCode());
        }

        public static bool operator ==(WikiPageProperty x, WikiPageProperty y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(WikiPageProperty x, WikiPageProperty y)
        {
            return !x.Equals(y);
        }
    }
}
