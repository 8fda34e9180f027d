/*
 * An immutable verse range given by a start and an end verse, each with an addition number. It is
 * serialized as four Int32 values, and Read and Write must keep them in the same order.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
	[SuppressMessage("Microsoft.Naming", "CA1720:IdentifierContainsTypeName", Justification = "Part of a group of related types")]
	public sealed class BibleVerseRange
	{
		public BibleVerseRange(int nStartVerse, int nStartAddition, int nEndVerse, int nEndAddition)
		{
			// When both verses are zero, the additions are special-verse codes, and the two must
			// match. For example, 0/30 to 0/30 passes the check, and 0/30 to 0/35 fails it.
			if (nStartVerse == 0 && nEndVerse == 0)
			{
				Verify.IsTrue(nStartAddition == nEndAddition);
			}

			m_nStartVerse = nStartVerse;
			m_nStartAddition = nStartAddition;
			m_nEndVerse = nEndVerse;
			m_nEndAddition = nEndAddition;
		}

		public int StartVerse
		{
			get { return m_nStartVerse; }
		}

		public int StartAddition
		{
			get { return m_nStartAddition; }
		}

		public int EndVerse
		{
			get { return m_nEndVerse; }
		}

		public int EndAddition
		{
			get { return m_nEndAddition; }
		}

		internal static BibleVerseRange Read(BinaryReader reader)
		{
			// The field order here must mirror Write exactly; a mismatch shifts every later value
			// in the stream.
			int nStart = reader.ReadInt32();
			int nStartAddition = reader.ReadInt32();
			int nEnd = reader.ReadInt32();
			int nEndAddition = reader.ReadInt32();

			// Going through the constructor means that data read from a stream also passes the
			// zero-verse check.
			return new BibleVerseRange(nStart, nStartAddition, nEnd, nEndAddition);
		}

		/// <summary>
		/// Writes the range in the layout that Read reads.
		/// </summary>
		internal void Write(BinaryWriter writer)
		{
			writer.Write(m_nStartVerse);
			writer.Write(m_nStartAddition);
			writer.Write(m_nEndVerse);
			writer.Write(m_nEndAddition);
		}

		private readonly int m_nStartVerse;
		private readonly int m_nStartAddition;
		private readonly int m_nEndVerse;
		private readonly int m_nEndAddition;
	}
}
