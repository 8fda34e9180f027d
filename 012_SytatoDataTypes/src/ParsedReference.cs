/*
 * Records a reference found in text together with the start index and length of the text it came
 * from; all three values are fixed at construction and exposed read-only.
 */
using System;
using Sytato.RichText;
using Wintellect.PowerCollections;
using Sytato.Utility;

namespace Sytato.DataTypes
{
	[Serializable]
	[ObjectiveCVisible]
	public sealed class ParsedReference
	{
		public ParsedReference( DataTypeReference reference, int nTextIndex, int nTextLength )
		{
			m_reference = reference;
			m_nTextIndex = nTextIndex;
			m_nTextLength = nTextLength;
		} // ParsedReference

		public DataTypeReference Reference { get { return m_reference; } }

		public int TextIndex { get { return m_nTextIndex; } }

		public int TextLength { get { return m_nTextLength; } }

		readonly DataTypeReference m_reference;

		readonly int m_nTextIndex;

		readonly int m_nTextLength;
	} // class ParsedReference
} // namespace Sytato.DataTypes
