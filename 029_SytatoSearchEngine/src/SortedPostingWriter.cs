using System;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Provides write-only access to a sorted list of postings.
	/// </summary>
	internal sealed class SortedPostingWriter : IDisposable
	{
		private BitWriter m_writer;
		private long m_nWritten;
		private readonly long m_nCount;
		private Posting m_posting;
		private bool m_bCanceled;


		/// <summary>
		/// Initializes a new instance with the specified writer as a target output.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="nCount">The number of postings that will be written.</param>
		public SortedPostingWriter(BitWriter writer, long nCount)
		{
			m_writer = writer;
			m_nCount = nCount;

			// Write the posting count.
			Verify.IsTrue(nCount < 1099511627776L); // the count is stored in 40 bits
			// Example: 2^30 + 5 postings write 1 in the high 10 bits and 5 in the low 30 bits.
			m_writer.Write((int)(nCount >> 30), 10);
			m_writer.Write((int)(nCount & 1073741823), 30);
		}


		/// <summary>
		/// Writes a posting to the writer.
		/// </summary>
		/// <param name="posting">The posting to write.</param>
		public void Write(Posting posting)
		{
			// The counter is incremented before the check, so call number nCount + 1 fails.
			m_nWritten++;

			// Make sure we're not trying to write more than we expected.
			Verify.IsTrue(m_nWritten <= m_nCount);

			// Term ID
			int nTermIdDelta = posting.TermId - m_posting.TermId;
			// Postings must arrive sorted by term, then document, then offset, so each delta is
			// zero or positive. Every delta is written plus one.
			m_posting.TermId = posting.TermId;
			if (nTermIdDelta != 0)
				m_posting.DocumentId = 0;
			BitUtility.WriteDelta(m_writer, nTermIdDelta + 1);

			// Document ID
			int nDocumentIdDelta = posting.DocumentId - m_posting.DocumentId;
			m_posting.DocumentId = posting.DocumentId;
			// A new document restarts the offset and word-offset bases, as the reader does.
			if (nDocumentIdDelta != 0)
			{
				m_posting.Offset = 0;
				m_posting.WordOffset = 0;
			}
			BitUtility.WriteDelta(m_writer, nDocumentIdDelta + 1);

			// Offset and Length
			int nOffsetDelta = posting.Offset - m_posting.Offset;
			BitUtility.WriteDelta(m_writer, nOffsetDelta + 1);
			m_posting.Offset = posting.Offset;
			BitUtility.WriteRice(m_writer, 1, PostingUtility.EncodeLength(posting.Length));


			// Word offsets may only grow within a document. A gap of g is written as g + 2,
			// leaving 1 for "no word offset". For example, word 5 followed by word 8 writes 5.
			int nWordOffsetDelta = 0;

			// Word Offset and Length
			if (posting.WordOffset != 0)
			{
				nWordOffsetDelta = posting.WordOffset - m_posting.WordOffset;
				if (nWordOffsetDelta < 0) throw new InvalidOperationException(StringUtility.FormatInvariant("The two postings (T={0}, D={1}, O={2}, W={3}) and (T={0}, D={1}, O={4}, W={5}) have conflicting character and word offsets.", posting.TermId, posting.DocumentId, posting.Offset - nOffsetDelta, m_posting.WordOffset, posting.Offset, posting.WordOffset));
				// Zero is reserved for postings without a word offset.
				nWordOffsetDelta += 1;
			}
			BitUtility.WriteDelta(m_writer, nWordOffsetDelta + 1);
			// The base word offset moves only when a word offset is written, keeping it in step
			// with the reader's counter.
			if (nWordOffsetDelta != 0)
				m_posting.WordOffset = posting.WordOffset;
			if (posting.WordOffset != 0)
				BitUtility.WriteUnary(m_writer, posting.WordLength);

			// Other values
			BitUtility.WriteRice(m_writer, 2, posting.SubTermId + 1);
			BitUtility.WriteGamma(m_writer, posting.Field + 1);

			// Sub Offset, Length, Word Offset, Word Length
			if (posting.SubOffset == 0 && posting.SubLength == 0 && posting.SubWordOffset == 0)
				m_writer.WriteBit(0);
			else
			{
				// The flag is 1 when SubOffset, SubLength or SubWordOffset is nonzero.
				// SubWordLength is written only when SubWordOffset is positive.
				m_writer.WriteBit(1);
				BitUtility.WriteDelta(m_writer, posting.SubOffset + 1);
				BitUtility.WriteRice(m_writer, 1, PostingUtility.EncodeLength(posting.SubLength));
				BitUtility.WriteDelta(m_writer, posting.SubWordOffset + 1);
				if (posting.SubWordOffset > 0)
					BitUtility.WriteUnary(m_writer, posting.SubWordLength);
			}
		}


		/// <summary>
		/// Writes the range of postings to the writer, using the given count.
		/// </summary>
		/// <param name="aPostings">Postings to write.</param>
		/// <param name="nCount">Number of items to write.</param>
		public void Write(Posting[] aPostings, int nCount)
		{
			for (int i = 0; i < nCount; ++i)
				Write(aPostings[i]);
		}


		/// <summary>
		/// Flags the write operation as canceled so it will not be completed.
		/// </summary>
		public void Cancel()
		{
			// A second call to Cancel fails this check.
			Verify.IsFalse(m_bCanceled);
			m_bCanceled = true;
		}

		#region IDisposable Implementation

		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_writer);
		}
		#endregion
	}
}
