/*
 * Reads one term's postings back as hits from a bit stream. The block starts with a gamma-coded
 * document count; each document then has a Delta-coded id gap and a header that
 * SkipListPostingReaderImpl decodes with the document's offset bounds, after which it yields that
 * document's hits. MoveNext drains the current document and reads the next header only when its
 * hits run out.
 */
using System;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	internal sealed class SkipListTermPostingReader : IPostingReader, IDisposable
	{
		public SkipListTermPostingReader(IBitReader reader, int termId, ISimpleDocumentMetadataManager documentManager)
			: this(reader, termId, documentManager, false)
		{
		}

		/// <summary>
		/// The first header is read at once, so the stream must hold at least one document.
		/// </summary>
		internal SkipListTermPostingReader(IBitReader reader, int termId, ISimpleDocumentMetadataManager documentManager, bool validateSkipLists)
		{
			m_reader = reader;
			m_documentManager = documentManager;
			m_postingReader = new SkipListPostingReaderImpl { ValidateSkipLists = validateSkipLists };

			m_documentCount = BitUtility.ReadGamma(reader);
			m_posting = new Posting { TermId = termId };
			ReadNextDocumentHeader();
		}

		public Posting Current
		{
			// Fills the reused posting from the hit reader; term and document ids are already set
			// there.
			get
			{
				m_posting.Offset = m_postingReader.Offset;
				m_posting.Length = m_postingReader.Length;
				m_posting.WordOffset = m_postingReader.WordOffset;
				m_posting.WordLength = m_postingReader.WordLength;
				m_posting.SubOffset = m_postingReader.SubOffset;
				m_posting.SubLength = m_postingReader.SubLength;
				m_posting.SubWordOffset = m_postingReader.SubWordOffset;
				m_posting.SubWordLength = m_postingReader.SubWordLength;
				m_posting.SubTermId = m_postingReader.SubTermId;
				m_posting.Field = m_postingReader.Field;
				return m_posting;
			}
		}

		public bool MoveNext()
		{
			// The index counts headers read and becomes count+1 at the end, e.g. with 2 documents
			// it is 1 after construction, 2 after the second header and 3 after the last hit,
			// after which every call returns false.
			if (m_documentIndex > m_documentCount)
				return false;

			// hits left in current document?
			if (m_postingReader.ReadNext())
				return true;

			// read all hits in a document
			SearchInvariant.Assert(m_postingReader.HasReadAllHits, "Unexpected unread hits.");

			// no hits in current document
			// if last document, set 'm_documentIndex' to sentinal and fail
			if (m_documentIndex == m_documentCount)
			{
				m_documentIndex = checked(m_documentIndex + 1);
				return false;
			}

			// read next document header; we just read some hits so there better be one
			ReadNextDocumentHeader();
			return m_postingReader.ReadNext();
		}

		private void ReadNextDocumentHeader()
		{
			SearchInvariant.Assert(m_documentIndex < m_documentCount, "Invalid document index.");
			// Document ids are summed from gaps starting at 0.
			int nDocumentIdDelta = BitUtility.ReadDelta(m_reader);
			m_posting.DocumentId = checked(m_posting.DocumentId + nDocumentIdDelta);

			int nMinimumDocumentOffset;
			int nMaximumDocumentOffset;
			m_documentManager.GetMinimumMaximumDocumentOffset(m_posting.DocumentId, out nMinimumDocumentOffset, out nMaximumDocumentOffset);

			m_postingReader.ReadNextHeader(m_reader, nMinimumDocumentOffset, nMaximumDocumentOffset);
			m_documentIndex = checked(m_documentIndex + 1);
		}

		public void Dispose()
		{
			// Disposes the bit reader passed in, so this object owns it.
			m_reader.Dispose();
		}

		private readonly IBitReader m_reader;
		private readonly ISimpleDocumentMetadataManager m_documentManager;
		private SkipListPostingReaderImpl m_postingReader;
		private readonly int m_documentCount;
		private int m_documentIndex;
		private Posting m_posting;
	}
}
