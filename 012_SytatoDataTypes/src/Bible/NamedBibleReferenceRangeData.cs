/*
 * Holds one named reference range: its NamedBibleReferenceRange name, a read-only list of
 * DataTypeReference values, and a hidden flag. All three are set once in the constructor and only
 * read afterwards.
 */
using System.Collections.ObjectModel;

namespace Sytato.DataTypes.Bible
{
    public class NamedBibleReferenceRangeData
    {
        private readonly NamedBibleReferenceRange m_name;
        private readonly ReadOnlyCollection<DataTypeReference> m_listReferences;
        private readonly bool m_bIsHidden;

        /// <summary>
        /// Stores the arguments as given, with no null checks and no copy of the list. References
        /// therefore returns the caller's ReadOnlyCollection, which still shows any later changes
        /// to the list it wraps.
        /// </summary>
        public NamedBibleReferenceRangeData(NamedBibleReferenceRange name, ReadOnlyCollection<DataTypeReference> listReferences, bool bIsHidden)
        {
            m_name = name;
            m_listReferences = listReferences;
            m_bIsHidden = bIsHidden;
        }

        public NamedBibleReferenceRange Name
        {
            get { return m_name; }
        }

        public ReadOnlyCollection<DataTypeReference> References
        {
            get { return m_listReferences; }
        }

        public bool IsHidden
        {
            get { return m_bIsHidden; }
        }
    }
}
