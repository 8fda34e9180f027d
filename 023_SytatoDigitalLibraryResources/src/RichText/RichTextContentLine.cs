/*
 * Pairs a line kind with a read-only list of content unit references, both fixed at construction
 * and exposed unchanged.
 */
using System.Collections.ObjectModel;

using Sytato.Utility;
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Resources.RichText
{
	public class RichTextContentLine
	{
        private readonly RichTextContentLineKind m_lineKind;
        private readonly ReadOnlyCollection<RichTextContentUnitReference> m_listReferences;
        
        /// <summary>
        /// Neither argument is checked for null; the collection is stored as passed, so Kind and
        /// References return exactly what the caller supplied.
        /// </summary>
        public RichTextContentLine( RichTextContentLineKind lineKind, ReadOnlyCollection<RichTextContentUnitReference> listReferences )
		{
            m_lineKind = lineKind;
            m_listReferences = listReferences;
		}

        public RichTextContentLineKind Kind
        {
            get { return m_lineKind; }
        }
        
        public ReadOnlyCollection<RichTextContentUnitReference> References
        {
            get { return m_listReferences; }
        }
	}
}
