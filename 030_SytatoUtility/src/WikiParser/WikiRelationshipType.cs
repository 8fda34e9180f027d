/*
 * Describes a kind of relationship through its name, value type, RdfType, description and page. It
 * is a struct whose equality and hash code cover all five fields, so two types with the same name
 * but different descriptions are distinct.
 */
using System;

namespace Sytato.Utility.WikiParser
{
    public struct WikiRelationshipType : IEquatable<WikiRelationshipType>
    {
        readonly string m_strName;
        readonly WikiRelationshipValueType m_valueType;
        readonly string m_strRdfType;
        readonly string m_strDescription;
        readonly string m_strPage;

        /// <summary>
        /// This form leaves the value type Unknown and the other strings null. It therefore differs
        /// from the type that DefaultWikiRelationshipTypeResolver builds for the same name, which
        /// uses Page.
        /// </summary>
        public WikiRelationshipType(string strName)
        {
            m_strName = strName;
            m_valueType = WikiRelationshipValueType.Unknown;
            m_strRdfType = null;
            m_strDescription = null;
            m_strPage = null;
        }

        public WikiRelationshipType(string strName, WikiRelationshipValueType valueType, string strRdfType, string strDescription, string strPage)
        {
            m_strName = strName;
            m_valueType = valueType;
            m_strRdfType = strRdfType;
            m_strDescription = strDescription;
            m_strPage = strPage;
        }

        public string Name
        {
            get { return m_strName; }
        }

        public WikiRelationshipValueType ValueType
        {
            get { return m_valueType; }
        }

        public string RdfType
        {
            get { return m_strRdfType; }
        }

        public string Description
        {
            get { return m_strDescription; }
        }

        public string Page
        {
            get { return m_strPage; }
        }

        public bool Equals(WikiRelationshipType other)
        {
            // Strings compare ordinally and with case, so names that differ only in case give
            // unequal types.
            return m_strName == other.m_strName && m_valueType == other.m_valueType && m_strRdfType == other.m_strRdfType && m_strDescription == other.m_strDescription && m_strPage == other.m_strPage;
        }

        public override bool Equals(object obj)
        {
            return obj is WikiRelationshipType && Equals((WikiRelationshipType)obj);
        }

        public override int GetHashCode()
        {
            // The hash combines the same five fields that Equals compares, so equal types hash
            // alike.
            return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_strName), m_valueType.GetHashCode(), ObjectUtility.GetHashCode(m_strRdfType), ObjectUtility.GetHashCode(m_strDescription), ObjectUtility.GetHashCode(m_strPage));
        }

        public static bool operator ==(WikiRelationshipType x, WikiRelationshipType y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(WikiRelationshipType x, WikiRelationshipType y)
        {
            return !x.Equals(y);
        }
    }
}
