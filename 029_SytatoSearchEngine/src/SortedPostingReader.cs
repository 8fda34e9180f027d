using System;
using System.Collections;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Provides read-only access to a sorted list of postings.
	/// </summary>
	internal sealed class SortedPostingReader : IEnumerator<Posting>
	{
		private IBitReader m_reader;
		private long m_nIndex;
		private readonly long m_nCount;
		private Posting m_posting;
		private int m_nWord;


		/// <summary>
		/// Initializes a new instance with the specified reader as input.
		/// </summary>
		/// <param name="reader">The reader.</param>
		public SortedPostingReader(IBitReader reader)
		{
			if (reader == null)
				throw new ArgumentNullException(nameof(reader));

			m_reader = reader;
			// The reader starts before the first posting, so Current throws until MoveNext
			// succeeds.
			m_nIndex = -1;
			// The count is stored as 10 high bits followed by 30 low bits, matching
			// SortedPostingWriter. That allows up to 2^40 - 1 postings.
			m_nCount = ((long)m_reader.ReadInt32(10) << 30) + m_reader.ReadInt32(30);
		}


		#region IDisposable Implementation

		public void Dispose()
		{
			DisposableUtility.Dispose(ref m_reader);
		}
		#endregion


		public long Count
		{
			get { return m_nCount; }
		}


		#region IEnumerator<Posting> Implementation

		/// <summary>
		/// Gets the current posting.
		/// </summary>
		public Posting Current
		{
			get
			{
				if (m_nIndex < 0 || m_nIndex >= m_nCount)
					throw new InvalidOperationException();
				return m_posting;
			}
		}

		/// <summary>
		/// Gets the current posting.
		/// </summary>
		object IEnumerator.Current
		{
			get
			{
				if (m_nIndex < 0 || m_nIndex >= m_nCount)
					throw new InvalidOperationException();
				return m_posting;
			}
		}

		/// <summary>
		/// Moves to the next item in the collection.
		/// </summary>
		public bool MoveNext()
		{
			if (++m_nIndex >= m_nCount)
				return false;

			// Term ID
			int nTermIdDelta = BitUtility.ReadDelta(m_reader) - 1;
			// Each field is read back exactly as SortedPostingWriter.Write wrote it, so the two
			// must change together. Deltas are stored plus one and reduced by one here. A new term
			// restarts document ids from zero.
			m_posting.TermId += nTermIdDelta;
			if (nTermIdDelta != 0)
				m_posting.DocumentId = 0;

			// Document ID
			int nDocumentIdDelta = BitUtility.ReadDelta(m_reader) - 1;
			m_posting.DocumentId += nDocumentIdDelta;
			// A new document restarts the offset and word counters, matching the writer's reset.
			if (nDocumentIdDelta != 0)
			{
				m_posting.Offset = 0;
				m_nWord = 0;
			}

			// Offset and Length
			int nOffsetDelta = BitUtility.ReadDelta(m_reader) - 1;
			m_posting.Offset += nOffsetDelta;
			m_posting.Length = PostingUtility.DecodeLength(BitUtility.ReadRice(m_reader, 1));

			// Word Offset and Length
			int nWordOffsetDelta = BitUtility.ReadDelta(m_reader) - 1;
			// Zero marks a posting with no word offset. Otherwise the value is the gap plus one: a
			// stored 4 after word 5 gives word 8.
			if (nWordOffsetDelta == 0)
			{
				m_posting.WordOffset = 0;
				m_posting.WordLength = 0;
			}
			else
			{
				m_nWord += nWordOffsetDelta - 1;
				m_posting.WordOffset = m_nWord;
				m_posting.WordLength = BitUtility.ReadUnary(m_reader);
			}

			// Other values
			m_posting.SubTermId = BitUtility.ReadRice(m_reader, 2) - 1;
			m_posting.Field = BitUtility.ReadGamma(m_reader) - 1;

			// Sub Offset, Length, Word Offset, Word Length
			if (m_reader.ReadBit() == 1)
			{
				m_posting.SubOffset = BitUtility.ReadDelta(m_reader) - 1;
				m_posting.SubLength = PostingUtility.DecodeLength(BitUtility.ReadRice(m_reader, 1));
				m_posting.SubWordOffset = BitUtility.ReadDelta(m_reader) - 1;
				// SubWordLength is present only when SubWordOffset is nonzero; otherwise it reads
				// back as 0.
				m_posting.SubWordLength = m_posting.SubWordOffset == 0 ? 0 : BitUtility.ReadUnary(m_reader);
			}
			else
			{
				m_posting.SubOffset = 0;
				m_posting.SubLength = 0;
				m_posting.SubWordOffset = 0;
				m_posting.SubWordLength = 0;
			}

			return true;
		}

		/// <summary>
		/// Resets the iterator.
		/// </summary>
		public void Reset()
		{
			// The bit stream can only be read forward.
			throw new NotSupportedException();
		}
		#endregion
	}
}
