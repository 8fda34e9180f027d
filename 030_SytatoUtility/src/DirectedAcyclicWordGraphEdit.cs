/*
 * Immutable pair of a word string and an edit distance, both stored exactly as passed to the
 * constructor.
 */
namespace Sytato.Utility
{
    public class DirectedAcyclicWordGraphEdit
    {
        private readonly string m_strWordEdit;
        private readonly int m_nEditDistance;

        public DirectedAcyclicWordGraphEdit(string wordEdit, int editDistance)
        {
            m_strWordEdit = wordEdit;
            m_nEditDistance = editDistance;
        }

        public string WordEdit
        {
            get
            {
                return m_strWordEdit;
            }
        }

        public int EditDistance
        {
            get
            {
                return m_nEditDistance;
            }
        }
    }
}
