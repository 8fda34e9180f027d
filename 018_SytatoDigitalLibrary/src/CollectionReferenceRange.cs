/*
 * Builds a titled reference range from a fixed list of references. The range carries either a
 * named Bible range or a user-defined flag, depending on which Create overload is used. Equality
 * and hashing combine the title kept by SimpleReferenceRangeBase with this class's own fields.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Represents a collection of references that may or may not share a common data type.
	/// </summary>
    public sealed class CollectionReferenceRange : SimpleReferenceRangeBase
    {
        private readonly ReadOnlyCollection<DataTypeReference> m_listSavedReferences;
        private readonly bool m_bUserDefined;
        private readonly NamedBibleReferenceRange? m_name;

        public override bool IsUserDefined { get { return m_bUserDefined; } }

        public override NamedBibleReferenceRange? Name
        {
            get { return m_name; }
        }

        public override ReadOnlyCollection<DataTypeReference> SavedReferences
        {
            get { return m_listSavedReferences; }
        }

        /// <summary>
        /// Named ranges are always created with IsUserDefined set to false.
        /// </summary>
        public static ReferenceRange Create(string strTitle, ReadOnlyCollection<DataTypeReference> listReferences, NamedBibleReferenceRange name)
        {
            return new CollectionReferenceRange(strTitle, listReferences, name, false);
        }

        /// <summary>
        /// Ranges built from a plain list have no name.
        /// </summary>
        public static ReferenceRange Create(string strTitle, ReadOnlyCollection<DataTypeReference> listReferences, bool bUserDefined)
        {
            return new CollectionReferenceRange(strTitle, listReferences, null, bUserDefined);
        }

        public override bool Equals(ReferenceRange obj)
        {
            var rhs = obj as CollectionReferenceRange;

            // Only another CollectionReferenceRange can be equal. It must have the same title,
            // flag and name, and the same references in the same order.
            return rhs != null
                && IsEqualTo(rhs)
                && m_bUserDefined == rhs.m_bUserDefined
                && m_name == rhs.m_name
                && m_listSavedReferences.SequenceEqual(rhs.m_listSavedReferences);
        }

        /// <summary>
        /// The hash uses each reference and then the title, but not the name or the flag. Equal
        /// objects still hash alike because they share the list and the title.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(m_listSavedReferences.Select(r => r.GetHashCode()).Concat(GetHashCodeData()).ToArray());
        }

        private CollectionReferenceRange(string strTitle, ReadOnlyCollection<DataTypeReference> listReferences, NamedBibleReferenceRange? name, bool bUserDefined)
            : base(strTitle)
        {
            if (listReferences == null) 
                throw new System.ArgumentNullException("listReferences");
            // The list is kept exactly as passed in and returned from SavedReferences.
            m_listSavedReferences = listReferences;
            m_name = name;
            m_bUserDefined = bUserDefined;
        }
    }
}
