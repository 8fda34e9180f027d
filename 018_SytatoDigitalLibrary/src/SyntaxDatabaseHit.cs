/*
 * Represents one hit of a syntax query result, identified by its index into that result. Each
 * property is computed on first access and then cached. The reference is parsed from the result's
 * hit label. Rich text and the hit and focus word numbers come from one ConvertResults call on the
 * result, which fills all three together.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.RichText;

namespace Sytato.DigitalLibrary
{
    public class SyntaxDatabaseHit
    {
        public DataTypeReference Reference
        {
            get
            {
                if ( m_dtr == null )
                {
                    // The label at this hit's index is parsed once, and m_dtr is returned after
                    // that.
                    string strRef = m_result.HitLabels[m_nIndex];
                    // Occasionally, a single syntax query hit will correspond to
                    // 2 (or more) references because the syntax database stores
                    // references in a more abbreviated form. For example, the
                    // reference
                    //
                    //      Jn3:8bb
                    //
                    // represents:
                    //
                    //      Jn3:8ab Jn3:8ba
                    //
                    // To resolve, we simply must merge all such references together into a single, unified reference.
                    if ( strRef.Contains( " " ) )
                    {
                        // Each space-separated part is loaded as its own reference. The parts are
                        // then sorted and merged using the first part's data type.
                        string[] rgstrRefs = m_result.HitLabels[m_nIndex].Split( " ".ToCharArray() );
                        var rgRefs = rgstrRefs.Select( strPartRef =>
                        {
                            return DataTypeManager.Instance.LoadReference( strPartRef );
                        }).ToList();
                        // Get the data type to use in order to merge the references together
                        var dt = rgRefs.First().DataType;
                        var mergedCollection = dt.MergeReferences( rgRefs.OrderBy( r => r ) );
                        // If merging yields several references, only the first is kept.
                        m_dtr = mergedCollection.First();
                    }
                    else
                    {
                        m_dtr = DataTypeManager.Instance.LoadReference( strRef );
                    }
                }

                return m_dtr;
            }
        }

        public ReadOnlyCollection<RichTextElement> RichText
        {
            get
            {
                if ( m_collRichText == null )
                {
                    // Reading any of the three collection properties triggers the conversion,
                    // which sets all three fields at once, so later reads of the others use the
                    // cached values.
                    ConvertResults();
                }
                return m_collRichText;
            }
        }

        public ReadOnlyCollection<WordNumberReference> HitWordNumbers
        {
            get
            {
                if ( m_collHitWordNumbers == null )
                {
                    ConvertResults();
                }
                return m_collHitWordNumbers;
            }
        }

        public ReadOnlyCollection<WordNumberReference> FocusWordNumbers
        {
            get
            {
                if ( m_collFocusWordNumbers == null )
                {
                    ConvertResults();
                }
                return m_collFocusWordNumbers;
            }
        }

        internal SyntaxDatabaseHit( SyntaxDatabaseQueryResult result, int nIndex )
        {
            m_result = result;
            // The result must stay usable for as long as this hit's properties are read, since
            // every lazy value is fetched from it.
            m_nIndex = nIndex;
        }

        private void ConvertResults()
        {
            m_result.ConvertResults( m_nIndex, out m_collRichText, out m_collHitWordNumbers, out m_collFocusWordNumbers );
        }

        private DataTypeReference m_dtr;
        ReadOnlyCollection<RichTextElement> m_collRichText;
        ReadOnlyCollection<WordNumberReference> m_collHitWordNumbers;
        ReadOnlyCollection<WordNumberReference> m_collFocusWordNumbers;

        private readonly SyntaxDatabaseQueryResult m_result;
        private readonly int m_nIndex;
    }
}
