/*
 * Buffers one term's postings at a time and, when the term changes or writing finishes, re-encodes
 * them as a bit-packed block on the output stream. Write stores each posting's fields as 7-bit
 * integers in a temporary stream and queues one DocumentHeader per document; a side stream holds
 * run lengths of postings without sub info. CloseTermDocuments replays both streams with the
 * header queue, picks codes from each header, and reports the block's position, size, section
 * count and sub-term frequencies through the callback. Ids and offsets are delta-coded, so
 * postings must arrive grouped by term, then by document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
	internal sealed class GroupedPostingWriter : IPostingWriter
	{
		/// <summary>
		/// The BitWriter writes straight to the output stream, while the two temporary streams hold
		/// only the open term until it is flushed; the header queue is sized for every document
		/// containing the term, and a last term id of -1 marks that no posting has arrived yet.
		/// </summary>
		public GroupedPostingWriter(Stream stream, EventHandler<FilePositionSetEventArgs> callback, DocumentMetadataManager documentManager, IFinalFieldCodeManager fieldManager)
		{
			m_stream = stream;
			m_callback = callback;
			// Offset bounds are looked up per document when a term is flushed, so they must
			// already be filled in here.
			Verify.IsTrue(documentManager.HasMinimumDocumentOffsetValues);
			m_documentManager = documentManager;
			m_fieldManager = fieldManager;

			m_writer = new BitWriter(stream);
			m_stmTemp = new TemporaryStream();
			m_bwTemp = new BinaryWriter(m_stmTemp);
			m_qDocumentHeaders = new Queue<DocumentHeader>(documentManager.DocumentCount);

			m_streamOffsetsWithoutSubInfo = new TemporaryStream();
			m_writerOffsetsWithoutSubInfo = new BinaryWriter(m_streamOffsetsWithoutSubInfo);

			m_nLastTermId = -1;
			m_listSubTermFrequency = new List<int>();
			ResetForNewDocument();
		}

		public void Write(Posting posting)
		{
			// Before the first posting there is nothing to close; after it, a new term closes the
			// whole term block including its last document, while a new document within the same
			// term closes only the previous document.
			if (m_nLastTermId != -1)
			{
				if (posting.TermId != m_nLastTermId)
					CloseTermDocuments();
				else if (posting.DocumentId != m_nLastDocumentId)
					CloseDocumentPostings();
			}
			if (posting.TermId != m_nLastTermId)
			{
				m_nLastTermId = posting.TermId;
				// Sub-term frequencies are counted per term and handed to the callback when the
				// term closes.
				m_listSubTermFrequency.Clear();
			}
			// Document ids are stored as the gap from the previous document of this term, and
			// m_nLastDocumentId restarts at 0 when a term closes.
			if (posting.DocumentId != m_nLastDocumentId)
			{
				BinaryUtility.Write7BitEncodedInt32(m_bwTemp, checked(posting.DocumentId - m_nLastDocumentId));
				m_nLastDocumentId = posting.DocumentId;
			}
			// A posting at or past the current section end counts one more section for the term
			// and fetches the next end, with m_nLastSectionIndex as a cursor reset per document;
			// the end starts at 0, so each document's first posting counts a section.
			if (posting.Offset >= m_nLastSectionEnd)
			{
				m_nDocumentSectionCount = checked(m_nDocumentSectionCount + 1);
				m_nLastSectionEnd = m_documentManager.GetDefaultDocumentSectionEndForOffset(posting.DocumentId, posting.Offset, ref m_nLastSectionIndex);
			}
			// Offsets are deltas within a document. The record order written here (offset delta,
			// length, word offset, word length, sub-term id, field, then optionally four sub
			// values) must match the read order in CloseTermDocuments.
			BinaryUtility.Write7BitEncodedInt32(m_bwTemp, checked(posting.Offset - m_nLastOffset));
			BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.Length);
			BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.WordOffset);
			BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.WordLength);
			m_nMaxWordLength = Math.Max(posting.WordLength, m_nMaxWordLength);
			BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.SubTermId);
			IncreaseFrequency(posting.SubTermId);
			BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.Field);
			// The term length stays one value while every posting shares it and becomes
			// DocumentTermLengthVaries after a mismatch, e.g. lengths 4,4,4 keep 4 while 4,5 give
			// -2.
			if (m_nDocumentTermLength == -1)
				m_nDocumentTermLength = posting.Length;
			else if (m_nDocumentTermLength != posting.Length)
				m_nDocumentTermLength = DocumentTermLengthVaries;
			// Each posting with sub info writes to the side stream how many postings without it
			// came before it, then restarts that run; e.g. postings A and B plain, C with sub
			// info, D plain write 2, and 1 more when the document closes.
			if (posting.SubOffset != 0 || posting.SubLength != 0 || posting.SubWordOffset != 0)
			{
				m_bDocumentHasSubInfo = true;
				BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.SubOffset);
				BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.SubLength);
				BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.SubWordOffset);
				BinaryUtility.Write7BitEncodedInt32(m_bwTemp, posting.SubWordLength);
				m_nMaxSubWordLength = Math.Max(posting.SubWordLength, m_nMaxSubWordLength);
				BinaryUtility.Write7BitEncodedInt32(m_writerOffsetsWithoutSubInfo, m_nOffsetsWithoutSubInfo);
				m_nOffsetsWithoutSubInfo = 0;
			}
			else
			{
				m_nOffsetsWithoutSubInfo = checked(m_nOffsetsWithoutSubInfo + 1);
			}
			// Gaps are stored as delta+1, so two postings at the same offset give 1; their median
			// later sets the skew for offset coding.
			m_listOffsetGaps.Add(checked(posting.Offset - m_nLastOffset + 1));
			m_nLastOffset = posting.Offset;
			m_nDocumentPostingCount = checked(m_nDocumentPostingCount + 1);
		}

		/// <summary>
		/// Only sets the flag, so FinishWriting and Dispose neither close nor write the pending
		/// term; blocks already flushed stay on the stream.
		/// </summary>
		public void Cancel()
		{
			m_bCanceled = true;
		}

		public void FinishWriting()
		{
			// The flag is set after the flush, so repeated calls, including the one from Dispose,
			// write nothing more.
			if (!m_bCanceled)
			{
				if (m_nLastTermId != -1)
					CloseTermDocuments();
				m_nLastTermId = -1;
				m_bCanceled = true;
			}
		}

		public void Dispose()
		{
			if (m_stream != null)
			{
				// The pending term is flushed before the bit writer and output stream are
				// disposed, since flushing writes through them.
				FinishWriting();
				DisposableUtility.Dispose(ref m_writer);
				DisposableUtility.Dispose(ref m_stream);
				DisposableUtility.Dispose(ref m_bwTemp);
				DisposableUtility.Dispose(ref m_stmTemp);
				DisposableUtility.Dispose(ref m_writerOffsetsWithoutSubInfo);
				DisposableUtility.Dispose(ref m_streamOffsetsWithoutSubInfo);
				m_callback = null;
			}
		}

		/// <summary>
		/// Ends the current document: queues its header in the same order as its records in the
		/// temporary stream, writes any trailing run of postings without sub info, and clears
		/// per-document state.
		/// </summary>
		private void CloseDocumentPostings()
		{
			m_listOffsetGaps.Sort();
			// Median by sorting and taking index Count / 2, e.g. gaps 9,1,5,3 sort to 1,3,5,9 and
			// give 5; the list holds at least one gap because a document is closed only after a
			// posting.
			int nMedianOffsetGap = m_listOffsetGaps[m_listOffsetGaps.Count / 2];
			m_qDocumentHeaders.Enqueue(new DocumentHeader(m_nDocumentPostingCount, m_nDocumentTermLength, m_bDocumentHasSubInfo, nMedianOffsetGap, m_nMaxWordLength, m_nMaxSubWordLength));
			// The trailing run lets the reader's run counter cover the last postings of the
			// document.
			if (m_nOffsetsWithoutSubInfo != 0)
				BinaryUtility.Write7BitEncodedInt32(m_writerOffsetsWithoutSubInfo, m_nOffsetsWithoutSubInfo);
			ResetForNewDocument();
		}

		/// <summary>
		/// Term-wide values and m_nLastDocumentId are kept, so the next document's id is a gap from
		/// this one.
		/// </summary>
		private void ResetForNewDocument()
		{
			m_nDocumentPostingCount = 0;
			m_nDocumentTermLength = DocumentTermLengthUnknown;
			m_bDocumentHasSubInfo = false;
			m_listOffsetGaps = new List<int>();
			m_nMaxWordLength = 0;
			m_nMaxSubWordLength = 0;
			m_nLastOffset = 0;
			m_nOffsetsWithoutSubInfo = 0;
			m_nLastSectionIndex = 0;
			m_nLastSectionEnd = 0;
		}

		/// <summary>
		/// Pads with zeros so the id is a valid index, e.g. 2 entries and id 4 add 3 zeros, then
		/// counts the occurrence.
		/// </summary>
		private void IncreaseFrequency(int nSubTermId)
		{
			if (m_listSubTermFrequency.Count <= nSubTermId)
				m_listSubTermFrequency.AddRange(new int[checked((nSubTermId - m_listSubTermFrequency.Count) + 1)]);
			m_listSubTermFrequency[nSubTermId] = checked(m_listSubTermFrequency[nSubTermId] + 1);
		}

		/// <summary>
		/// Re-encodes the whole term at the current output position; the temporary records,
		/// side-stream runs and header queue must share document and posting order, and each is
		/// read in full.
		/// </summary>
		private void CloseTermDocuments()
		{
			CloseDocumentPostings();

			long nStartPosition = m_stream.Position;
			int nDocumentCount = m_qDocumentHeaders.Count;
			// The block starts with the gamma-coded document count; the Golomb parameter for id
			// gaps depends on how many of the index's documents contain the term.
			BitUtility.WriteGamma(m_writer, nDocumentCount);
			int nDocumentGolombParameter = PostingUtility.CalculateDocumentGolombParameter(nDocumentCount, m_documentManager.DocumentCount);
			m_stmTemp.ChangeMode(TemporaryStream.Mode.Read);
			BinaryReader reader = new BinaryReader(m_stmTemp);
			m_streamOffsetsWithoutSubInfo.ChangeMode(TemporaryStream.Mode.Read);
			BinaryReader offsetReader = new BinaryReader(m_streamOffsetsWithoutSubInfo);
			int nTempDocumentId = 0;
			for (int nDocument = 0; nDocument < nDocumentCount; ++nDocument)
			{
				// The stored gap is Golomb-coded into the output and also summed into
				// nTempDocumentId to look up the document's offset bounds.
				int documentIdDeltaForGolomb = BinaryUtility.Read7BitEncodedInt32(reader);
				nTempDocumentId = checked(nTempDocumentId + documentIdDeltaForGolomb);
				DocumentHeader header = m_qDocumentHeaders.Dequeue();
				BitUtility.WriteGolomb(m_writer, nDocumentGolombParameter, documentIdDeltaForGolomb);
				BitUtility.WriteGamma(m_writer, header.PostingCount);
				// Header bits: any word length above 1, any sub info, and only then any sub word
				// length above 1; they gate the unary length codes below.
				m_writer.WriteBit(header.MaxWordLength > 1 ? 1 : 0);
				m_writer.WriteBit(header.HasSubInfo ? 1 : 0);
				if (header.HasSubInfo)
					m_writer.WriteBit(header.MaxSubWordLength > 1 ? 1 : 0);
				bool bWriteTermLengthPerPosting = false;
				// With several postings, bit 1 and one Rice-coded length mean all share that
				// length and per-posting lengths are left out; bit 0 means they vary. A single
				// posting writes no bit and always writes its length per posting.
				if (header.PostingCount > 1)
				{
					if (header.TermLength == DocumentTermLengthVaries)
					{
						m_writer.WriteBit(0);
					}
					else
					{
						bWriteTermLengthPerPosting = true;
						m_writer.WriteBit(1);
						BitUtility.WriteRice(m_writer, 1, PostingUtility.EncodeLength(header.TermLength));
					}
				}

				// this is the skew to use when writing offsets
				int nMinimumDocumentOffset;
				int nMaximumDocumentOffset;
				m_documentManager.GetMinimumMaximumDocumentOffset(nTempDocumentId, out nMinimumDocumentOffset, out nMaximumDocumentOffset);
				// E.g. maximum offset 1000 and median gap 30 give 33 sections and skip 1000/33 =
				// 30; median 2000 gives 0 sections, raised to 1 with skip 1000; maximum 0 gives 1
				// section and skip 1.
				int nSkip = header.MedianOffsetGap;
				int nSectionCount = Math.Max(1, nMaximumDocumentOffset / nSkip);
				nSkip = Math.Max(1, nMaximumDocumentOffset / nSectionCount);
				BitUtility.WriteGamma(m_writer, nSectionCount);

				int nTempOffset = 0;
				// Starts at 0 so the first posting of each document reads a run from the side
				// stream.
				int nOffsetsWithoutSubInfo = 0;
				for (int nPosting = 0; nPosting < header.PostingCount; ++nPosting)
				{
					// When the counter reaches 0 the next run is read, and a posting has sub info
					// exactly when that run is 0; with runs 2,1, A reads 2, B sees 1, C sees 0 and
					// has sub info, D reads 1.
					if (nOffsetsWithoutSubInfo-- == 0)
					{
						nOffsetsWithoutSubInfo = BinaryUtility.Read7BitEncodedInt32(offsetReader);
						// Runs are written only for documents with sub info and several postings,
						// as gamma(run+1) so 0 fits; at the last posting the run covers only that
						// posting, so one bit holds its 0 or 1.
						if (header.HasSubInfo && header.PostingCount != 1)
						{
							if (nPosting == checked(header.PostingCount - 1))
								m_writer.WriteBit(nOffsetsWithoutSubInfo);
							else
								BitUtility.WriteGamma(m_writer, nOffsetsWithoutSubInfo + 1);
						}
					}

					int offsetDeltaForSkew = BinaryUtility.Read7BitEncodedInt32(reader);
					int length = BinaryUtility.Read7BitEncodedInt32(reader);
					int nWordOffset = BinaryUtility.Read7BitEncodedInt32(reader);
					int wordLength = BinaryUtility.Read7BitEncodedInt32(reader);
					int subTermId = BinaryUtility.Read7BitEncodedInt32(reader);
					int field = BinaryUtility.Read7BitEncodedInt32(reader);
					int subOffset = 0;
					int subLength = 0;
					int subWordOffset = 0;
					int subWordLength = 0;
					bool bHasSubInfo = (nOffsetsWithoutSubInfo == 0);
					if (bHasSubInfo)
					{
						subOffset = BinaryUtility.Read7BitEncodedInt32(reader);
						subLength = BinaryUtility.Read7BitEncodedInt32(reader);
						subWordOffset = BinaryUtility.Read7BitEncodedInt32(reader);
						subWordLength = BinaryUtility.Read7BitEncodedInt32(reader);
					}

					// Delta+1 keeps a zero offset gap encodable; the length follows unless the
					// header already holds it.
					BitUtility.WriteSkewedGolomb(m_writer, nSkip, offsetDeltaForSkew + 1);
					if (!bWriteTermLengthPerPosting)
						BitUtility.WriteRice(m_writer, 1, PostingUtility.EncodeLength(length));

					// write layout delta
					int layoutDelta = 0;
					// Word offset 0 writes layout delta 0 and keeps the base; otherwise the delta
					// is from the base plus 1, e.g. base 0 and word offset 5 give 6, coded as
					// Delta(7), and 5 becomes the base.
					if (nWordOffset != 0)
						layoutDelta = nWordOffset - nTempOffset + 1;
					BitUtility.WriteDelta(m_writer, layoutDelta + 1);
					if (layoutDelta != 0)
						nTempOffset = nWordOffset;

					if (wordLength > 0 && header.MaxWordLength > 1)
						BitUtility.WriteUnary(m_writer, wordLength);
					BitUtility.WriteRice(m_writer, 2, subTermId + 1);
					// The mapped field is coded as 0 for field 0, 10 for field 1, and 11 plus
					// gamma(field-1) otherwise, e.g. field 3 is 11 then gamma(2).
					field = m_fieldManager.GetFinalFieldCode(field);
					if (field == 0)
						m_writer.WriteBit(0);
					else if (field == 1)
					{
						m_writer.WriteBit(1);
						m_writer.WriteBit(0);
					}
					else
					{
						m_writer.WriteBit(1);
						m_writer.WriteBit(1);
						BitUtility.WriteGamma(m_writer, field - 1);
					}
					if (bHasSubInfo)
					{
						BitUtility.WriteDelta(m_writer, subOffset + 1);
						BitUtility.WriteRice(m_writer, 1, PostingUtility.EncodeLength(subLength));
						BitUtility.WriteDelta(m_writer, subWordOffset + 1);
						if (subWordLength > 0 && header.MaxSubWordLength > 1)
							BitUtility.WriteUnary(m_writer, subWordLength);
					}
				}
			}
			// Pads the last partial byte so the block ends on a byte boundary and its byte count
			// is exact.
			m_writer.WriteCurrentByte();

			long nFileByteCount = m_stream.Position - nStartPosition;
			// The callback takes the size as an int, so the block must fit that range.
			Verify.IsTrue(nFileByteCount == checked((int)nFileByteCount));
			if (m_callback != null)
				m_callback(this, new FilePositionSetEventArgs(m_nLastTermId, nStartPosition, checked((int)nFileByteCount), m_nDocumentSectionCount, m_listSubTermFrequency.AsReadOnly()));

			// Both temporary streams return to write mode for the next term, and document id and
			// section counting restart.
			m_stmTemp.ChangeMode(TemporaryStream.Mode.Write);
			m_streamOffsetsWithoutSubInfo.ChangeMode(TemporaryStream.Mode.Write);
			m_nLastDocumentId = 0;
			m_nDocumentSectionCount = 0;
		}

		private Stream m_stream;
		private BitWriter m_writer;
		private EventHandler<FilePositionSetEventArgs> m_callback;
		private readonly DocumentMetadataManager m_documentManager;
		private readonly IFinalFieldCodeManager m_fieldManager;
		/// <summary>
		/// -1 marks a document with no posting yet; -2 marks postings of differing lengths.
		/// </summary>
		private const int DocumentTermLengthUnknown = -1;
		private const int DocumentTermLengthVaries = -2;

		// data that goes in the temporary stream
		private TemporaryStream m_stmTemp;
		private BinaryWriter m_bwTemp;

		// data that applies to all documents
		private int m_nLastTermId;
		/// <summary>
		/// Occurrences of the open term per sub-term id, indexed by id.
		/// </summary>
		private readonly List<int> m_listSubTermFrequency;
		/// <summary>
		/// Sections touched by the open term across all its documents, reported through the
		/// callback.
		/// </summary>
		private int m_nDocumentSectionCount;

		// state about last document section
		private int m_nLastSectionIndex;
		private int m_nLastSectionEnd;

		// data that applies per-document
		private int m_nLastDocumentId;
		private int m_nDocumentPostingCount;
		private int m_nDocumentTermLength;
		private bool m_bDocumentHasSubInfo;
		private int m_nMaxWordLength;
		private int m_nMaxSubWordLength;

		// data that applies per-term-document segment
		private List<int> m_listOffsetGaps;
		private int m_nLastOffset;
		/// <summary>
		/// Postings without sub info since the last one that had it, in the current document.
		/// </summary>
		private int m_nOffsetsWithoutSubInfo;

		// data that's reset between term documents since we need it individually in data structures
		private readonly Queue<DocumentHeader> m_qDocumentHeaders;
		/// <summary>
		/// Run lengths read back in step with the temporary stream when the term is written.
		/// </summary>
		private TemporaryStream m_streamOffsetsWithoutSubInfo;
		private BinaryWriter m_writerOffsetsWithoutSubInfo;
		/// <summary>
		/// Set by Cancel or once FinishWriting has run; stops any further flush.
		/// </summary>
		private bool m_bCanceled;

		/// <summary>
		/// Summary built when a document closes and consumed when its term is written; the document
		/// id is not kept here but read from the temporary stream.
		/// </summary>
		private struct DocumentHeader
		{
			public DocumentHeader(int nPostingCount, int nTermLength, bool bHasSubInfo, int nMedianOffsetGap, int nMaxWordLength, int nMaxSubWordLength)
			{
				m_nPostingCount = nPostingCount;
				m_nTermLength = nTermLength;
				m_bHasSubInfo = bHasSubInfo;
				m_nMedianOffsetGap = nMedianOffsetGap;
				m_nMaxWordLength = nMaxWordLength;
				m_nMaxSubWordLength = nMaxSubWordLength;
			}

			public int PostingCount
			{
				get { return m_nPostingCount; }
			}

			public int TermLength
			{
				get { return m_nTermLength; }
			}

			public bool HasSubInfo
			{
				get { return m_bHasSubInfo; }
			}

			public int MedianOffsetGap
			{
				get { return m_nMedianOffsetGap; }
			}

			public int MaxWordLength
			{
				get { return m_nMaxWordLength; }
			}

			public int MaxSubWordLength
			{
				get { return m_nMaxSubWordLength; }
			}

			private readonly int m_nPostingCount;
			private readonly int m_nTermLength;
			private readonly bool m_bHasSubInfo;
			private readonly int m_nMedianOffsetGap;
			private readonly int m_nMaxWordLength;
			private readonly int m_nMaxSubWordLength;
		}
	}
}
