/*
 * Stores a text span as start and past-end offsets, deriving Length from them.
 */
using System.Diagnostics;

namespace Sytato.DigitalLibrary
{
	[DebuggerDisplay("O: {Offset}, L: {Length}")]
	public struct ArticleImageTextRange
	{
		public ArticleImageTextRange(int offset, int length)
		{
			m_offset = offset;
			m_pastEndOffset = offset + length;
		}

		public int Offset { get { return m_offset; } }
		public int Length { get { return m_pastEndOffset - m_offset; } }

		public bool Intersects(ArticleImageTextRange other)
		{
			// Half-open ends: (0,5) and (5,3) only touch, so 5 > 5 fails and this returns false.
			return m_offset < other.m_pastEndOffset && m_pastEndOffset > other.m_offset;
		}

		private readonly int m_offset;
		private readonly int m_pastEndOffset;
	}
}
