/*
 * Wraps a token stream so that consuming and seeking stop at a fixed maximum index, and lookahead
 * past that index reports end of input. Marking and rewinding pass straight through.
 */
using System;
using Antlr.Runtime;
using IToken = Antlr.Runtime.IToken;

namespace Sytato.DataTypes.Date
{
	internal class LimitingTokenStream : ITokenStream
	{
		readonly ITokenStream m_internalStream;
		readonly int m_maxIndex;

		public LimitingTokenStream(ITokenStream internalStream, int maxIndex)
		{
			m_maxIndex = maxIndex;
			m_internalStream = internalStream;
		}

		public void Consume()
		{
			if (m_internalStream.Index < m_maxIndex)
				m_internalStream.Consume();
		}

		public int LA(int i)
		{
			// At index 3 with maximum 4, LA(2) checks 5 > 4 and returns -1; LT likewise returns a
			// token of type -1.
			return (i + m_internalStream.Index > m_maxIndex) ? -1 : m_internalStream.LA(i);
		}

		public int Mark()
		{
			return m_internalStream.Mark();
		}

		public void Rewind(int marker)
		{
			m_internalStream.Rewind(marker);
		}

		public void Seek(int index)
		{
			m_internalStream.Seek(index > m_maxIndex ? m_maxIndex : index);
		}

		public int Index
		{
			get { return m_internalStream.Index; }
		}

		public int Count
		{
			get { return Math.Min(m_internalStream.Count, m_maxIndex); }
		}

		public string SourceName
		{
			get { return m_internalStream.SourceName; }
		}

		public IToken LT(int k)
		{
			return (k + m_internalStream.Index > m_maxIndex) ? new CommonToken(-1) : m_internalStream.LT(k);
		}
	}
}
