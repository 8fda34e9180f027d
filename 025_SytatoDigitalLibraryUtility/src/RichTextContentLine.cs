/*
 * Immutable pairing of a line kind with a read-only list of content unit references, both set once
 * by the constructor.
 */
using System.Collections.ObjectModel;

using Sytato.DigitalLibrary.Documents;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Utility
{
	public class RichTextContentLine
	{
        private readonly RichTextContentLineKind m_lineKind;
        private readonly ReadOnlyCollection<RichTextContentUnitReference> m_listReferences;

		public RichTextContentLine(RichTextContentLineKind lineKind, ReadOnlyCollection<RichTextContentUnitReference> listReferences)
		{
			m_lineKind = lineKind;
			// The collection is kept as given, not copied, so it may be null.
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
