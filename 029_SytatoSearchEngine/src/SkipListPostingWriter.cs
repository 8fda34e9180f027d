namespace Sytato.SearchEngine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Sytato.Utility;

    /// <summary>
    /// Provides a skip list posting writer.
    /// </summary>
    internal sealed class SkipListPostingWriter : IPostingWriter
    {
        #region Constants

        /// <summary>
        /// Gets the document term length is unknown value.
        /// </summary>
        private const int c_documentTermLengthUnknown = -1;

        /// <summary>
        /// Gets the document term length varies value.
        /// </summary>
        private const int c_documentTermLengthVaries = -2;

        /// <summary>
        /// Gets the maximum term length stored in an array.
        /// </summary>
        private const int c_maximumLengthStoredInArray = 15;

        #endregion

        #region Variables

        /// <summary>
        /// The term's postings stream.
        /// </summary>
        private Stream m_stream;

        /// <summary>
        /// The term's posting bit writer.
        /// </summary>
        private BitWriter m_writer;

        /// <summary>
        /// The event handler for file position set events.
        /// </summary>
        private EventHandler<FilePositionSetEventArgs> m_callback;

        /// <summary>
        /// The document metadata manager.
        /// </summary>
        private DocumentMetadataManager m_documentManager;

        /// <summary>
        /// The final field code manager.
        /// </summary>
        private IFinalFieldCodeManager m_fieldManager;

        /// <summary>
        /// The temporary stream used by the binary writer.
        /// </summary>
        private TemporaryStream m_temporaryStream;

        /// <summary>
        /// The temporary binary writer used to store postings.
        /// </summary>
        private BinaryWriter m_temporaryWriter;

        /// <summary>
        /// The last term id.
        /// </summary>
        private int m_lastTermId;

        /// <summary>
        /// The list of gaps between adjacent postings offset.
        /// </summary>
        private List<int> m_listOffsetGaps;

        /// <summary>
        /// The term sub frequency list.
        /// </summary>
        private List<int> m_listSubTermFrequency;

        /// <summary>
        /// The count of document sections the term spans.
        /// </summary>
        private int m_documentSectionCount;

        /// <summary>
        /// The last document section index.
        /// </summary>
        private int m_lastSectionIndex;

        /// <summary>
        /// The end of the last section.
        /// </summary>
        private int m_lastSectionEnd;

        /// <summary>
        /// The last document id.
        /// </summary>
        private int m_lastDocumentId;

        /// <summary>
        /// The last posting count.
        /// </summary>
        private int m_documentPostingCount;

        /// <summary>
        /// The document term length.
        /// </summary>
        private int m_documentTermLength;

        /// <summary>
        /// The document term length frequency up to a set maximum.
        /// </summary>
        private int[] m_documentTermLengthFrequency;

        /// <summary>
        /// The document term length frequency beyond the maximum.
        /// </summary>
        private Dictionary<int, int> m_additionalDocumentTermLengthFrequency;

        /// <summary>
        /// A bool indicating whether the current document has matching subinformation.
        /// </summary>
        private bool m_documentHasSubInfo;

        /// <summary>
        /// The maximum word length for current document.
        /// </summary>
        private int m_maxWordLength;

        /// <summary>
        /// The maximum sub word length for current document.
        /// </summary>
        private int m_maxSubWordLength;

        /// <summary>
        /// The last offset.
        /// </summary>
        private int m_lastOffset;

        /// <summary>
        /// The current count of postings with matching subinformation in the active subinformation run.
        /// </summary>
        private int m_currentSubInfoRunPostingCount;

        /// <summary>
        /// Document header queue.
        /// </summary>
        private Queue<DocumentHeader> m_documentHeaderQueue;

        /// <summary>
        /// Array for storing quantum header.
        /// </summary>
        private QuantumHeader[] m_quantumHeaders;

        /// <summary>
        /// Array for storing tower entries.
        /// </summary>
        private TowerEntry[] m_towerEntries;

        /// <summary>
        /// Array for storing tower entry lengths.
        /// </summary>
        private int[] m_towerLengths;

        /// <summary>
        /// Array for storing tower entry heights.
        /// </summary>
        private int[] m_towerHeights;

        /// <summary>
        /// The temporary stream used by the binary writer storing sub info run length.
        /// </summary>
        private TemporaryStream m_subInfoRunLengthStream;

        /// <summary>
        /// The temporary binary writer used to store run length.
        /// </summary>
        private BinaryWriter m_subInfoRunLengthWriter;

        /// <summary>
        /// The current type of sub info run.
        /// </summary>
        private SubInfoRunType m_currentSubInfoRunType;

        /// <summary>
        /// Flag indicating whether the writer has been finished writing (FinishWriting was called).
        /// </summary>
        private bool m_hasFinishedWriting;

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the SkipListPostingWriter class with the specified stream, callback, document manager and final field code manager.
        /// </summary>
        /// <param name="stream">The stream to write postings to.</param>
        /// <param name="callback">The callback function to be called after the posting list has been written.</param>
        /// <param name="documentManager">The document metadata manager.</param>
        /// <param name="fieldManager">The final field code manager who's values will be stored.</param>
        public SkipListPostingWriter(Stream stream, EventHandler<FilePositionSetEventArgs> callback, DocumentMetadataManager documentManager, IFinalFieldCodeManager fieldManager)
        {
            // Postings must arrive grouped by term id and then by document id, with offsets
            // ascending inside a document; Write compares each posting only against the previous
            // term, document and offset.
            m_stream = stream;
            m_callback = callback;
            // Every document must already have its minimum and maximum offsets, because Write
            // starts each document's offset deltas from the minimum and CloseTermDocuments derives
            // the term range from both.
            Verify.IsTrue(documentManager.HasMinimumDocumentOffsetValues);
            m_documentManager = documentManager;
            m_fieldManager = fieldManager;
            m_writer = new BitWriter(stream);
            m_temporaryStream = new TemporaryStream();
            m_temporaryWriter = new BinaryWriter(m_temporaryStream);

            // Sized for one header per document, the most one term can produce, so the queue does
            // not grow while a term is being written.
            m_documentHeaderQueue = new Queue<DocumentHeader>(documentManager.DocumentCount);
            m_subInfoRunLengthStream = new TemporaryStream();
            m_subInfoRunLengthWriter = new BinaryWriter(m_subInfoRunLengthStream);

            // One more header than quantums: a block holds at most 65536 postings, which is 1024
            // quantums of 64, and the extra slot holds the end sentinel written after the last
            // quantum.
            m_quantumHeaders = new QuantumHeader[1025];
            // Indexed by destination quantum number minus one, so 1024 entries cover every jump
            // within a block of 1024 quantums.
            m_towerEntries = new TowerEntry[1024];
            m_towerLengths = new int[1024];
            m_towerHeights = new int[1024];

            // -1 means no term has been started yet; Write then skips the closing of a previous
            // term and document.
            m_lastTermId = -1;
            m_listSubTermFrequency = new List<int>();
            // Slot 0 is never read when picking the most common length, and slots 1 to 15 match
            // c_maximumLengthStoredInArray; longer lengths go to the dictionary.
            m_documentTermLengthFrequency = new int[16];
            m_additionalDocumentTermLengthFrequency = new Dictionary<int, int>();
            // Brings the per-document state, including the offset gap list, into existence before
            // the first posting.
            ResetForNewDocument();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Writes the specified posting.
        /// </summary>
        /// <param name="posting">The posting to write.</param>
        public void Write(Posting posting)
        {
            // Closing happens before the new posting is recorded, so the headers and runs written
            // belong only to earlier postings.
            if (m_lastTermId != -1)
            {
                if (posting.TermId != m_lastTermId)
                {
                    // Closing the term also closes its last open document, so no separate
                    // CloseDocumentPostings call is needed here.
                    CloseTermDocuments();
                }
                else
                {
                    // Same term but a new document: only the document state is flushed; the term's
                    // header queue keeps growing.
                    if (posting.DocumentId != m_lastDocumentId)
                        CloseDocumentPostings();
                }
            }

            // Note: This cannot be in an else block.
            if (posting.TermId != m_lastTermId)
            {
                // Sub term frequencies are counted per term and reported through the callback, so
                // they restart with each term.
                m_lastTermId = posting.TermId;
                m_listSubTermFrequency.Clear();
            }

            // After a term closes, m_lastDocumentId is 0, so the first document of every term is
            // stored as an absolute id, and ids must ascend within a term for the checked delta to
            // stay non-negative.
            if (posting.DocumentId != m_lastDocumentId)
            {
                // The document id delta is stored first; CloseTermDocuments reads it back before
                // that document's postings.
                BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, checked(posting.DocumentId - m_lastDocumentId));
                m_lastDocumentId = posting.DocumentId;

                int minimumOffset;
                int maximumOffset;
                m_documentManager.GetMinimumMaximumDocumentOffset(m_lastDocumentId, out minimumOffset, out maximumOffset);
                // ResetForNewDocument must have run, or offsets would be measured from the
                // previous document.
                SearchInvariant.Assert(m_lastOffset == 0, "Invalid last offset.");
                // Offsets are relative to the document's minimum offset; a posting at the minimum
                // stores a delta of 0.
                m_lastOffset = minimumOffset;
            }

            // m_lastSectionEnd is 0 after a reset, so the first posting of each document always
            // counts a section; later ones count a section only when they pass its end.
            if (posting.Offset >= m_lastSectionEnd)
            {
                m_documentSectionCount = checked(m_documentSectionCount + 1);
                // m_lastSectionIndex is passed by reference so the next lookup can continue from
                // the section last found.
                m_lastSectionEnd = m_documentManager.GetDefaultDocumentSectionEndForOffset(posting.DocumentId, posting.Offset, ref m_lastSectionIndex);
            }

            // Lengths up to 15 are counted in the array and longer ones in the dictionary; a
            // negative length would throw in the array branch.
            if (posting.Length > c_maximumLengthStoredInArray)
            {
                m_additionalDocumentTermLengthFrequency[posting.Length] = checked(m_additionalDocumentTermLengthFrequency.GetValueOrDefault(posting.Length) + 1);
            }
            else
            {
                // A length of 0 is counted in slot 0, which the most common length search skips,
                // so such a posting never becomes the most common length.
                ++m_documentTermLengthFrequency[posting.Length];
            }

            // This is the same field order that WriteNextPosting reads back: offset delta, length,
            // word offset, word length, sub term id and field, then optional sub info.
            BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, checked(posting.Offset - m_lastOffset));
            BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.Length);
            BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.WordOffset);
            BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.WordLength);
            m_maxWordLength = Math.Max(posting.WordLength, m_maxWordLength);
            BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.SubTermId);
            IncreaseFrequency(posting.SubTermId);
            BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.Field);

            // Tracks whether every posting of the document has the same length; once set to
            // varies, it stays varies until the next document.
            if (m_documentTermLength == c_documentTermLengthUnknown)
            {
                m_documentTermLength = posting.Length;
            }
            else
            {
                if (m_documentTermLength != posting.Length)
                    m_documentTermLength = c_documentTermLengthVaries;
            }

            // If sub offset, length and word offset are all 0, there is no masking match.
            if (posting.SubOffset != 0 || posting.SubLength != 0 || posting.SubWordOffset != 0)
            {
                // All four sub values are written only on this path, so the reader must know from
                // the run lengths which postings carry them.
                m_documentHasSubInfo = true;

                BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.SubOffset);
                BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.SubLength);
                BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.SubWordOffset);
                BinaryUtility.Write7BitEncodedInt32(m_temporaryWriter, posting.SubWordLength);
                 m_maxSubWordLength = Math.Max(posting.SubWordLength, m_maxSubWordLength);
                  
                // Run lengths alternate, starting with a run without sub info. A document whose
                // first posting has sub info therefore records a leading run of length 0 here.
                if (m_currentSubInfoRunType == SubInfoRunType.NoSubInfo)
                {
                    // A document that never switches to sub info writes nothing here, which
                    // matches CloseDocumentPostings writing no final run for it.
                    BinaryUtility.Write7BitEncodedInt32(m_subInfoRunLengthWriter, m_currentSubInfoRunPostingCount);
                    m_currentSubInfoRunType = SubInfoRunType.HasSubInfo;
                    m_currentSubInfoRunPostingCount = 0;
                }
            }
            else
            {
                if (m_currentSubInfoRunType == SubInfoRunType.HasSubInfo)
                {
                    BinaryUtility.Write7BitEncodedInt32(m_subInfoRunLengthWriter, m_currentSubInfoRunPostingCount);
                    m_currentSubInfoRunType = SubInfoRunType.NoSubInfo;
                    m_currentSubInfoRunPostingCount = 0;
                }
            }

            // Counts the posting into the current run after any switch, so the new run starts at
            // 1.
            m_currentSubInfoRunPostingCount = checked(m_currentSubInfoRunPostingCount + 1);


            // Record the gap of this posting to the record list for this document posting list.
            m_listOffsetGaps.Add(checked(posting.Offset - m_lastOffset + 1));
            // Gaps are counted from the previous posting, or from the document minimum for the
            // first one. Example: minimum 100 with postings at 103 and 110 gives deltas 3 and 7
            // and recorded gaps 4 and 8.
            m_lastOffset = posting.Offset;
            // checked arithmetic makes an overflow throw instead of wrapping into a bad count.
            m_documentPostingCount = checked(m_documentPostingCount + 1);
        }

        /// <summary>
        /// Cancels the writing.
        /// </summary>
        public void Cancel()
        {
            // Marks the writer as finished so FinishWriting does not flush the open term; nothing
            // already written is undone.
            m_hasFinishedWriting = true;
        }

        /// <summary>
        /// Finishes writing.
        /// </summary>
        public void FinishWriting()
        {
            // Similar semantics with Dispose, in that it can be called multiple times.
            if (!m_hasFinishedWriting)
            {
                // Flushes the last term. This is the only place the final term is written, since
                // Write closes a term only when a different term arrives.
                if (m_lastTermId != -1)
                    CloseTermDocuments();
                // With -1 here, a later Write would start a new term without closing one again.
                m_lastTermId = -1;
                m_hasFinishedWriting = true;
            }
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Disposes of the object.
        /// </summary>
        public void Dispose()
        {
            // Null after the first call, so Dispose can be called repeatedly.
            if (m_stream != null)
            {
                // The bit writer is disposed before the stream it writes to.
                DisposableUtility.Dispose(ref m_writer);
                DisposableUtility.Dispose(ref m_stream);
                DisposableUtility.Dispose(ref m_temporaryWriter);
                DisposableUtility.Dispose(ref m_temporaryStream);
                DisposableUtility.Dispose(ref m_subInfoRunLengthWriter);
                DisposableUtility.Dispose(ref m_subInfoRunLengthStream);

                // Dropping the callback stops a closed writer from reporting positions.
                m_callback = null;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Closes the current document's postings.
        /// </summary>
        private void CloseDocumentPostings()
        {
            // Sorting lets the middle element be taken as the median. With gaps {4, 8, 2} sorted
            // to {2, 4, 8}, index 3 / 2 = 1 gives 4. A document with no postings would fail here,
            // so each close needs at least one posting.
            m_listOffsetGaps.Sort();
            // Every gap is at least 1 because it is offset difference plus one, so the later
            // division by it cannot be by zero.
            int medianOffsetGap = m_listOffsetGaps[m_listOffsetGaps.Count / 2];

            int mostCommonTermLength = 0;
            int mostCommonTermLengthFrequency = 0;

            // The scan starts at 1 and uses a strict greater-than, so on a tie the shorter length
            // wins; array lengths are checked before dictionary lengths.
            for (int i = 1; i < m_documentTermLengthFrequency.Length; ++i)
            {
                if (m_documentTermLengthFrequency[i] > mostCommonTermLengthFrequency)
                {
                    mostCommonTermLength = i;
                    mostCommonTermLengthFrequency = m_documentTermLengthFrequency[i];
                }
            }

            if (m_additionalDocumentTermLengthFrequency.Count != 0)
            {
                foreach (KeyValuePair<int, int> additionalDocumentTermLengthFrequency in m_additionalDocumentTermLengthFrequency)
                {
                    if (additionalDocumentTermLengthFrequency.Value > mostCommonTermLengthFrequency)
                    {
                        mostCommonTermLength = additionalDocumentTermLengthFrequency.Key;
                        mostCommonTermLengthFrequency = additionalDocumentTermLengthFrequency.Value;
                    }
                }
            }

            // Holds as long as at least one posting had a length of 1 or more.
            SearchInvariant.Assert(mostCommonTermLength != 0, "Invalid term length.");
            // Headers are queued in document order and dequeued in the same order when the term
            // closes.
            m_documentHeaderQueue.Enqueue(new DocumentHeader(m_documentPostingCount, m_documentTermLength, mostCommonTermLength, m_documentHasSubInfo, medianOffsetGap, m_maxWordLength, m_maxSubWordLength));

            // The final run is written only for documents that switched into sub info at least
            // once. Documents without it write nothing, and CloseTermDocuments reads no run for
            // them.
            if (m_documentHasSubInfo)
            {
                SearchInvariant.Assert(m_currentSubInfoRunPostingCount != 0, "Invalid sub info run posting count.");
                BinaryUtility.Write7BitEncodedInt32(m_subInfoRunLengthWriter, m_currentSubInfoRunPostingCount);
            }

            // Clears every per-document field, including offsets and the run state, before the
            // next document.
            ResetForNewDocument();
        }

        /// <summary>
        /// Resets for a new document.
        /// </summary>
        private void ResetForNewDocument()
        {
            m_documentPostingCount = 0;
            m_documentTermLength = c_documentTermLengthUnknown;
            Array.Clear(m_documentTermLengthFrequency, 0, m_documentTermLengthFrequency.Length);

            if (m_additionalDocumentTermLengthFrequency.Count != 0)
            {
                m_additionalDocumentTermLengthFrequency.Clear();
            }

            m_listOffsetGaps = new List<int>();
            m_maxWordLength = 0;
            m_maxSubWordLength = 0;
            m_lastOffset = 0;
            m_documentHasSubInfo = false;
            m_currentSubInfoRunType = SubInfoRunType.NoSubInfo;
            m_currentSubInfoRunPostingCount = 0;
            m_lastSectionIndex = 0;
            m_lastSectionEnd = 0;
        }

        /// <summary>
        /// Increases the specified id's frequency.
        /// </summary>
        /// <param name="subTermId">The sub term id whose frequency is increased.</param>
        private void IncreaseFrequency(int subTermId)
        {
            // Grows the list with zeros so that subTermId is a valid index. Ids 0 to 5 need Count
            // 6; growing from 2 adds 5 - 2 + 1 = 4 zeros. A negative id would fail when indexed.
            if (m_listSubTermFrequency.Count <= subTermId)
            {
                m_listSubTermFrequency.AddRange(new int[subTermId - m_listSubTermFrequency.Count + 1]);
            }

            ++m_listSubTermFrequency[subTermId];
        }

        /// <summary>
        /// Closes the term's documents.
        /// </summary>
        private void CloseTermDocuments()
        {
            // Flushes the term's last open document so its header joins the queue before the queue
            // is counted.
            CloseDocumentPostings();

            // The term's start position is taken before the first bit, so it must fall on a byte
            // boundary; the WriteCurrentByte call at the end of each term keeps it there.
            long streamStartPosition = m_stream.Position;
            int documentCount = m_documentHeaderQueue.Count;
            // A gamma code cannot represent 0; there is always at least one document, because a
            // term only exists once a posting has been written.
            BitUtility.WriteGamma(m_writer, documentCount);

            // Both temporary streams switch to reading here and back to writing at the end, so
            // they replay exactly what this term recorded.
            m_temporaryStream.ChangeMode(TemporaryStream.Mode.Read);
            BinaryReader reader = new BinaryReader(m_temporaryStream);
            m_subInfoRunLengthStream.ChangeMode(TemporaryStream.Mode.Read);
            BinaryReader subInfoRunLengthReader = new BinaryReader(m_subInfoRunLengthStream);

            // Rebuilds absolute ids from the stored deltas, since metadata lookups need the real
            // id.
            int currentDocumentId = 0;
            for (int documentNumber = 0; documentNumber < documentCount; ++documentNumber)
            {
                int documentIdDelta = BinaryUtility.Read7BitEncodedInt32(reader);
                currentDocumentId = checked(currentDocumentId + documentIdDelta);
                DocumentHeader header = m_documentHeaderQueue.Dequeue();

                // Write the document entry header.
                BitUtility.WriteDelta(m_writer, documentIdDelta);

                // Post count has to always be greater than 0
                BitUtility.WriteGamma(m_writer, header.PostingCount);

                // Write biswitch for whether maximum word length for document is greater than 1.
                m_writer.WriteBit(header.MaxWordLength > 1 ? 1 : 0);

                // A per-document flag that tells the reader whether run lengths and sub fields
                // follow in the postings.
                m_writer.WriteBit(header.HasSubInfo ? 1 : 0);

                // The flag for multi-letter sub words is present only when there is sub info.
                if (header.HasSubInfo)
                {
                    m_writer.WriteBit(header.MaxSubWordLength > 1 ? 1 : 0);
                }

                // A document with a single posting has one length by definition, so the flag bit
                // is omitted and only the most frequent length is written.
                bool hasCommonTermLength = true;
                if ((header.PostingCount > 1))
                {
                    if (header.TermLength == c_documentTermLengthVaries)
                    {
                        hasCommonTermLength = false;
                        m_writer.WriteBit(0);
                    }
                    else
                    {
                        m_writer.WriteBit(1);
                        // If all lengths matched, the single length is also the most common one,
                        // so the reader can use it for every posting.
                        SearchInvariant.Assert(header.TermLength == header.MostFrequentTermLength, "Invalid header term length.");
                    }
                }

                SearchInvariant.Assert(header.MostFrequentTermLength != 0, "Most frequent term length must not be 0.");
                BitUtility.WriteRice(m_writer, 1, PostingUtility.EncodeLength(header.MostFrequentTermLength));

                int minimumOffset;
                int maximumOffset;
                m_documentManager.GetMinimumMaximumDocumentOffset(currentDocumentId, out minimumOffset, out maximumOffset);
                // Inclusive range. Offsets 100 to 199 give 100.
                int totalTermRange = checked(maximumOffset - minimumOffset + 1);

                int medianOffsetGap = header.MedianOffsetGap;
                // Quantum count is the range divided by the median gap, at least 1. A range of 100
                // with a gap of 8 gives 12 quantums.
                int quantumCount = Math.Max(1, totalTermRange / medianOffsetGap);
                // The gap is recomputed from the rounded count, so the reader can get the same
                // value from the range and quantum count. 100 / 12 gives 8.
                medianOffsetGap = Math.Max(1, totalTermRange / quantumCount);

                // Write quantum count (always at least 1).
                BitUtility.WriteGamma(m_writer, quantumCount);

                // Reads the first run length, which may be 0 when the document starts with sub
                // info. WriteNextPosting treats 0 as "read the next run and flip type".
                int subInfoRunLength = header.HasSubInfo ? BinaryUtility.Read7BitEncodedInt32(subInfoRunLengthReader) : 0;
                // Runs restart as no sub info for each document, so the first flip in
                // WriteNextPosting moves to sub info.
                m_currentSubInfoRunType = SubInfoRunType.NoSubInfo;

                // Offsets start at the document minimum, matching the base the deltas were stored
                // against.
                int offset = minimumOffset;                
                int lastWord = 0;

                // Fewer than 32 postings are written inline with no blocks, quantums or towers.
                if (header.PostingCount < 32)
                {
                    for (int postingNumber = 0; postingNumber < header.PostingCount; ++postingNumber)
                    {
                        WriteNextPosting(reader, m_writer, header, postingNumber, medianOffsetGap, hasCommonTermLength, subInfoRunLengthReader, ref offset, ref subInfoRunLength, ref lastWord);
                    }
                }
                else
                {
                    // Write the quantums.
                    // Note that the last block has restricted capacity (it may have fewer than 65536 postings).
                    int lastQuantumCapacity = header.PostingCount % 65536;
                    // Start of the last, partial block. 70000 postings give 70000 % 65536 = 4464
                    // and an end of 65536. An exact multiple gives 0 remaining, so no block is
                    // partial.
                    int regularQuantumOffsetEnd = checked(header.PostingCount - lastQuantumCapacity);
                    // Number of blocks, rounded up. 70000 gives 2 and 65536 gives 1.
                    int firstChunkPostingCount = checked(((header.PostingCount - 1) / 65536) + 1);

                    // Chance that an offset in the range holds a posting, capped at 1. It scales
                    // the skip predictions, and the cap keeps it from exceeding certainty.
                    double termAppearanceProbability = Math.Min((double)header.PostingCount / totalTermRange, 1d);

                    for (int firstChunkNumber = 0; firstChunkNumber < firstChunkPostingCount; ++firstChunkNumber)
                    {
                        int firstChunkIndex = checked(firstChunkNumber * 65536);
                        // Every block is full except the last. 70000 postings give 65536 and 4464.
                        int firstChunkPostingLength = Math.Min(checked(header.PostingCount - firstChunkIndex), 65536);
                        bool isBlockDefective = firstChunkPostingLength != 65536;

                        SearchInvariant.Assert(isBlockDefective == (firstChunkIndex >= regularQuantumOffsetEnd), "Unexpected defective block.");

                        // Quantums of 64 postings, rounded up. 4464 gives 70; 65536 gives 1024,
                        // the capacity of the header arrays.
                        int secondChunkPostingCount = checked(((firstChunkPostingLength - 1) / 64) + 1);
                        int averageQuantumLength;
                        byte[] quantumArray;
                        int postingBitLength;
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (BitWriter bitWriter = new BitWriter(memoryStream))
                            {
                                for (int postingOffset = 0; postingOffset < firstChunkPostingLength; ++postingOffset)
                                {
                                    int postingNumber = checked(firstChunkIndex + postingOffset);

                                    // Records each quantum's bit position, first posting number,
                                    // offset and word before its postings. Towers use these as
                                    // targets and predictors.
                                    if (postingOffset % 64 == 0)
                                    {
                                        int quantumNumber = postingOffset / 64;
                                        m_quantumHeaders[quantumNumber] = new QuantumHeader(bitWriter.BitPosition, postingNumber, offset, lastWord);
                                    }

                                    // Offset, word and sub-run state carry across blocks, so each
                                    // block continues from where the previous one ended.
                                    WriteNextPosting(reader, bitWriter, header, postingNumber, medianOffsetGap, hasCommonTermLength, subInfoRunLengthReader, ref offset, ref subInfoRunLength, ref lastWord);
                                }

                                // A sentinel header one past the last quantum, so the final
                                // quantum's length and jumps to the block end can be computed like
                                // any other.
                                m_quantumHeaders[secondChunkPostingCount] = new QuantumHeader(bitWriter.BitPosition, checked(firstChunkIndex + firstChunkPostingLength), offset, lastWord);
                                postingBitLength = checked((int)bitWriter.BitPosition);
                                // The average is taken over all quantums, including a short last
                                // one.
                                averageQuantumLength = postingBitLength / secondChunkPostingCount;

                                bitWriter.Flush();
                                quantumArray = memoryStream.ToArray();
                            }
                        }

                        // Tables are cleared per block so that entries left from a larger earlier
                        // block do not leak into a smaller one.
                        Array.Clear(m_towerEntries, 0, m_towerEntries.Length);
                        Array.Clear(m_towerLengths, 0, m_towerLengths.Length);
                        Array.Clear(m_towerHeights, 0, m_towerHeights.Length);
                        int averageTowerEntryLength;
                        int towerEntriesBitLength;
                        // The towers need the bit average of quantums and their own average, so
                        // they are built after the postings are buffered and before anything is
                        // written.
                        CreateSkipTowers(secondChunkPostingCount, averageQuantumLength, firstChunkPostingLength, isBlockDefective, termAppearanceProbability, out averageTowerEntryLength, out towerEntriesBitLength);

                        long firstPostingBitPosition;
                        using (MemoryStream memoryStream = new MemoryStream(quantumArray, false))
                        {
                            using (BitReader bitReader = new BitReader(memoryStream))
                            {
                                // Write the average quantum length.
                                BitUtility.WriteGolomb(m_writer, 700, SkipListUtility.EncodeAsPositiveInteger(checked(1750 - averageQuantumLength)));

                                // Write biswitch for whether index is defective.
                                if (averageTowerEntryLength == 0)
                                {
                                    // An average of 0 means no tower entries beyond the first
                                    // tower, so the entry average is left out.
                                    m_writer.WriteBit(0);
                                }
                                else
                                {
                                    m_writer.WriteBit(1);

                                    // Write the average tower entry length as a Golomb value right after it.
                                    BitUtility.WriteGolomb(m_writer, 16, SkipListUtility.EncodeAsPositiveInteger(checked(44 - averageTowerEntryLength)));
                                }

                                // Everything written after this point must equal the buffered
                                // posting bits plus the tower bits exactly, as the assertion below
                                // checks.
                                firstPostingBitPosition = m_writer.BitPosition;

                                // Write tower entries and quantums back to back.
                                WriteTowersAndPostings(secondChunkPostingCount, bitReader);
                            }
                        }

                        long lastPostingBitPosition = m_writer.BitPosition;
                        SearchInvariant.Assert(checked(lastPostingBitPosition - firstPostingBitPosition == checked(postingBitLength + towerEntriesBitLength)), "Invalid number of written bits.");
                    }
                }
            }

            // Pads the term to a whole byte so the next term starts on a byte boundary at its
            // reported position.
            m_writer.WriteCurrentByte();

            long streamEndPosition = m_stream.Position - streamStartPosition;
            // The term's byte size must fit in an int because the callback takes it as one.
            Verify.IsTrue(streamEndPosition == checked((int)streamEndPosition));

            if (m_callback != null)
            {
                // Reports the term id, start position, byte size, section count and sub term
                // frequencies. The list is given read-only, but it is the same list and is cleared
                // when the next term starts.
                m_callback(this, new FilePositionSetEventArgs(m_lastTermId, streamStartPosition, checked((int)streamEndPosition), m_documentSectionCount, m_listSubTermFrequency.AsReadOnly()));
            }

            // Reset the temporary stream for the next round.
            m_temporaryStream.ChangeMode(TemporaryStream.Mode.Write);
            m_subInfoRunLengthStream.ChangeMode(TemporaryStream.Mode.Write);
            // Clearing the last id makes the next term's first document id absolute.
            m_lastDocumentId = 0;
            m_documentSectionCount = 0;
            m_currentSubInfoRunType = SubInfoRunType.NoSubInfo;
        }

        /// <summary>
        /// Writes the next posting.
        /// </summary>
        /// <param name="reader">The reader containing posting data.</param>
        /// <param name="bitWriter">The bit writer.</param>
        /// <param name="header">The document header.</param>
        /// <param name="postingNumber">This posting's number.</param>
        /// <param name="medianOffsetGap">The approximate gap between offsets.</param>
        /// <param name="hasCommonLength">True if postings document has one common term length.</param>
        /// <param name="subInfoRunLengthReader">The reader containing run length data for sub info.</param>
        /// <param name="offset">The last offset (will be updated to hold this posting's offset).</param>
        /// <param name="subInfoRunLength">The number of postings in this postings group that have match information.</param>
        /// <param name="lastWord">The last word.</param>
        private void WriteNextPosting(BinaryReader reader, BitWriter bitWriter, DocumentHeader header, int postingNumber, int medianOffsetGap, bool hasCommonLength,
            BinaryReader subInfoRunLengthReader, ref int offset, ref int subInfoRunLength, ref int lastWord)
        {
            // Sub info run lengths are split at 64-posting boundaries so that each quantum can be
            // decoded on its own after a skip.
            const int c_subInfoQuantumLength = 64;
            // Write sub run length
            if (header.HasSubInfo)
            {
                bool writeRunLengthAndBiswitch = false;
                // Numbers are counted within the term and blocks are multiples of 64, so quantum
                // boundaries match block-local quantums.
                bool quantumBoundary = postingNumber % c_subInfoQuantumLength == 0;
                // A run is used up; the next run length is read and the run type flips. A stored
                // leading run of 0 would trip the assertion, so the first run length for a
                // document starting with sub info cannot land here.
                if (subInfoRunLength == 0)
                {
                    subInfoRunLength = BinaryUtility.Read7BitEncodedInt32(subInfoRunLengthReader);
                    SearchInvariant.Assert(subInfoRunLength != 0, "Invalid sub info run length.");
                    m_currentSubInfoRunType = (m_currentSubInfoRunType == SubInfoRunType.NoSubInfo) ? SubInfoRunType.HasSubInfo : SubInfoRunType.NoSubInfo;
                    writeRunLengthAndBiswitch = true;
                }
                else if (quantumBoundary)
                {
                    // A run that crosses a quantum boundary is repeated at the start of the new
                    // quantum so the reader does not need earlier quantums.
                    writeRunLengthAndBiswitch = true;
                }

                if (writeRunLengthAndBiswitch)
                {
                    int lengthFromQuantumStart = postingNumber % c_subInfoQuantumLength;
                    int lengthToQuantumEnd = checked(c_subInfoQuantumLength - lengthFromQuantumStart);
                    // Only the part of the run that fits in this quantum is written. A run of 100
                    // starting at posting 60 writes 4 here and 64 at posting 64.
                    int lengthToWrite = Math.Min(subInfoRunLength, lengthToQuantumEnd);
                    SearchInvariant.Assert((checked(postingNumber + lengthToWrite) <= header.PostingCount), "Invalid posting count.");

                    // The last posting's run is always 1, so the reader can infer it; only its
                    // type needs a bit, and only at a boundary.
                    if (postingNumber == checked(header.PostingCount - 1))
                    {
                        SearchInvariant.Assert(subInfoRunLength == 1, "Sub info run length should be 1.");
                        SearchInvariant.Assert(lengthToWrite == 1, "Sub info run length in quantum should be 1.");

                        // Only need a biswitch for the last posting if we're on a quantum boundary.
                        if (quantumBoundary && header.PostingCount > 1)
                        {
                            bitWriter.WriteBit(m_currentSubInfoRunType == SubInfoRunType.HasSubInfo ? 1 : 0);
                        }
                    }
                    else
                    {
                        // A full 64-posting run at a boundary is written as 0 followed by its type
                        // bit.
                        if (quantumBoundary && lengthToWrite == c_subInfoQuantumLength)
                        {
                            // We encode run lengths of 64 as one bit - saves some space in the all match and all non match cases.
                            bitWriter.WriteBit(0);
                            bitWriter.WriteBit((m_currentSubInfoRunType == SubInfoRunType.NoSubInfo) ? 0 : 1);
                        }
                        else
                        {
                            int codeDelta = 0;
                            if (quantumBoundary)
                            {
                                // A 1 marks a partial run at a boundary. The gamma code that
                                // follows also carries the run type.
                                bitWriter.WriteBit(1);
                                if (m_currentSubInfoRunType == SubInfoRunType.HasSubInfo)
                                {
                                    // Sub info has a run length of 0 at the start of the quantum, so write a another 1 to code 0 into our gamma representation.
                                    BitUtility.WriteGamma(bitWriter, 1);
                                }
                                else
                                {
                                    // If there is no sub info at the start of the quantum, the gamma code can be coded up one - saves us a bit to encode that we're done.
                                    codeDelta = 1;
                                }
                            }

                            // Outside a boundary the type is known from alternation, so only the
                            // length is written; gamma needs a value of at least 1, which
                            // lengthToWrite always is.
                            BitUtility.WriteGamma(bitWriter, checked(lengthToWrite + codeDelta));
                        }
                    }
                }
            }

            int offsetDifference = BinaryUtility.Read7BitEncodedInt32(reader);
            int length = BinaryUtility.Read7BitEncodedInt32(reader);
            int wordOffset = BinaryUtility.Read7BitEncodedInt32(reader);
            int wordLength = BinaryUtility.Read7BitEncodedInt32(reader);
            int subTermId = BinaryUtility.Read7BitEncodedInt32(reader);
            int field = BinaryUtility.Read7BitEncodedInt32(reader);

            // The offset delta plus one is skewed Golomb coded around the median gap, because a
            // delta of 0 is valid for the first posting at the minimum.
            BitUtility.WriteSkewedGolomb(bitWriter, medianOffsetGap, checked(offsetDifference + 1));
            offset = checked(offset + offsetDifference);

            // With a shared length only the document header holds it; otherwise each length is
            // coded relative to the most frequent one.
            if (!hasCommonLength)
                BitUtility.WriteGamma(bitWriter, PostingUtility.EncodeLength(length, header.MostFrequentTermLength));

            int wordOffsetDifference = 0;
            // A word offset of 0 is stored as 0 and does not move lastWord. Other offsets are
            // stored as the difference plus one, so they never collide with 0.
            if (wordOffset != 0)
            {
                wordOffsetDifference = checked(wordOffset - lastWord + 1);
            }

            // Delta codes need values of at least 1, so one more is added.
            BitUtility.WriteDelta(bitWriter, checked(wordOffsetDifference + 1));

            if (wordOffsetDifference != 0)
            {
                lastWord = wordOffset;
            }

            // Write word length
            if (wordLength > 0 && header.MaxWordLength > 1)
            {
                BitUtility.WriteUnary(bitWriter, wordLength);
            }

            // Sub term ids start at 0, so they are shifted by one for the Rice code.
            BitUtility.WriteRice(bitWriter, 2, checked(subTermId + 1));

            // Fields are written as a three way switch: a zero bit means field 0,
            // a one bit followed by a zero bit means field 1, and two one bits are
            // followed by a gamma code for larger fields.
            field = m_fieldManager.GetFinalFieldCode(field);
            if (field == 0)
            {
                bitWriter.WriteBit(0);
            }
            else if (field == 1)
            {
                bitWriter.WriteBit(1);
                bitWriter.WriteBit(0);
            }
            else
            {
                bitWriter.WriteBit(1);
                bitWriter.WriteBit(1);
                // Fields of 2 or more are gamma coded as field minus one, so 2 becomes 1, the
                // smallest gamma value.
                BitUtility.WriteGamma(bitWriter, checked(field - 1));
            }

            // Only postings in a sub info run carry sub info.
            if (header.HasSubInfo && m_currentSubInfoRunType == SubInfoRunType.HasSubInfo)
            {
                int subOffset = BinaryUtility.Read7BitEncodedInt32(reader);
                int subLength = BinaryUtility.Read7BitEncodedInt32(reader);
                int subWordOffset = BinaryUtility.Read7BitEncodedInt32(reader);
                int subWordLength = BinaryUtility.Read7BitEncodedInt32(reader);

                // Sub offsets and sub word offsets may be 0, so one is added for the delta code.
                BitUtility.WriteDelta(bitWriter, checked(subOffset + 1));
                BitUtility.WriteRice(bitWriter, 1, PostingUtility.EncodeLength(subLength));
                BitUtility.WriteDelta(bitWriter, checked(subWordOffset + 1));

                // Write word length
                if (subWordLength > 0 && header.MaxSubWordLength > 1)
                {
                    BitUtility.WriteUnary(bitWriter, subWordLength);
                }
            }

            // Decrement the remaining run length since this posting was accounted for when writing the run length.
            if (header.HasSubInfo)
            {
                subInfoRunLength = checked(subInfoRunLength - 1);
            }
        }

        /// <summary>
        /// Creates the skip towers.
        /// </summary>
        /// <param name="quantumCount">The quantum count.</param>
        /// <param name="averageQuantumLength">The average quantum length.</param>
        /// <param name="lastPostingIndex">The last posting index.</param>
        /// <param name="isBlockDefective">A value indicating whether the block is defective.</param>
        /// <param name="termAppearanceProbability">The term appearance probability.</param>
        /// <param name="averageTowerEntryLength">The average tower entry length.</param>
        /// <param name="towerEntriesBitLength">The tower entry bit length.</param>
        private void CreateSkipTowers(int quantumCount, int averageQuantumLength, int lastPostingIndex, bool isBlockDefective, double termAppearanceProbability, out int averageTowerEntryLength, out int towerEntriesBitLength)
        {
            // Number of full quantums. A partial last quantum is left out when the block's posting
            // count is not a multiple of 64. 4464 postings give 70 quantums, all full.
            int quantumsA = checked(quantumCount - (lastPostingIndex % 64 == 0 ? 0 : 1));

            int previousAverageTowerEntryLength = 0;
            int olderAverageTowerEntryLength = 0;
            averageTowerEntryLength = 0;

            // Tower entries are coded around the average tower entry length, but that average
            // comes from the coded sizes. Towers are rebuilt until it settles, and
            // olderAverageTowerEntryLength stops it flipping between two values.
            do
            {
                previousAverageTowerEntryLength = averageTowerEntryLength;

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (BitWriter towerWriter = new BitWriter(memoryStream))
                    {
                        int towerEntryCount = 0;
                        int firstTowerHeight = 0;
                        towerEntriesBitLength = 0;

                        // Build the towers.
                        // We loop from the end of the array to the beginning because an entry
                        // needs to know its length to determine its skipPostingCounts.
                        for (int quantumNumber = checked(quantumCount - 1); quantumNumber >= 0; --quantumNumber)
                        {
                            // We base the height on the bits (lower bits give greater heights)
                            int unboundedTowerHeight = SkipListUtility.LeastSignificantBit(quantumNumber);

                            // Block defect addittion:
                            // If the block is defective given that we round the second level up... then
                            // index on the largest number of quanta in power of two fashion (6, 4, 2, 1, 0)
                            int unboundedDefectiveTowerHeight = isBlockDefective ? SkipListUtility.MostSignificantBit(checked(quantumsA - quantumNumber)) : int.MaxValue;

                            int towerHeight = checked(Math.Min(10, Math.Min(unboundedTowerHeight, unboundedDefectiveTowerHeight)) + 1);

                            // A height one past the lowest bit is cut back down by one. Quantum 0
                            // has no set bits, and its height depends on the block.
                            bool isNormalTowerBit = towerHeight <= SkipListUtility.LeastSignificantBit(quantumNumber);
                            bool isDefectiveTopTower = false;
                            if (!isNormalTowerBit)
                            {
                                towerHeight = checked(towerHeight - 1);
                            }
                            else
                            {
                                // In a block whose last quantum is partial, quantum 0 gets one
                                // more level whose top entry points to the block end.
                                if (isBlockDefective && (quantumNumber == 0) && quantumCount != quantumsA)
                                {
                                    // The defective block tower is heavily biased toward
                                    // the fewest quanta.
                                    towerHeight = checked(towerHeight + 1);
                                    isDefectiveTopTower = true;
                                }
                            }

                            if (quantumNumber == 0)
                            {
                                firstTowerHeight = towerHeight;
                            }

                            if (towerHeight != 0)
                            {
                                // This quantum has a tower, so write the tower.
                                m_towerHeights[quantumNumber] = towerHeight;
                                // Entries are built from the top level down. Each level is
                                // predicted from the level above, or from the entry just written.
                                QuantumHeader quantumHeader = m_quantumHeaders[quantumNumber];
                                int previousOffsetDifference = 0;
                                long previousBitPositionDifference = 0L;
                                int previousWordOffsetDifference = 0;

                                long towerStartBitPosition = towerWriter.BitPosition;
                                bool nextLevelUpIsValid = true;
                                for (int towerNumber = checked(towerHeight - 1); towerNumber >= 0; --towerNumber)
                                {
                                    // Find the number of quantums this tower skips.
                                    int quantumsSkipped = isDefectiveTopTower ? quantumCount : 1 << towerNumber;

                                    // Get the destination 
                                    int quantumNumberOfDestination = checked(quantumNumber + quantumsSkipped);
                                    SearchInvariant.Assert(quantumNumberOfDestination > 0 && (quantumNumberOfDestination <= quantumCount), "Invalid destination quantum index.");
                                    QuantumHeader destinationHeader = m_quantumHeaders[quantumNumberOfDestination];

                                    int skippedPostingCount = checked(quantumsSkipped * 64);
                                    SearchInvariant.Assert((quantumNumberOfDestination == quantumCount) || (destinationHeader.PostingIndex == checked(quantumHeader.PostingIndex + skippedPostingCount)), "Invalid skippedPostingCount.");

                                    // The Golomb parameter grows with the expected spread of the
                                    // offset jump. More skipped postings or a lower appearance
                                    // chance give a larger parameter.
                                    double numberOfStandardDeviations = Math.Sqrt(skippedPostingCount * (1d - termAppearanceProbability)) / termAppearanceProbability;
                                    // Rounded to the nearest integer and at least 1, since a
                                    // Golomb parameter of 0 is invalid.
                                    int pParam = Math.Max(checked((int)(2.212 * numberOfStandardDeviations + 0.5)), 1);

                                    int offsetDifferenceMedian;
                                    if (nextLevelUpIsValid)
                                    {
                                        // Get the offset difference prediction from the level above
                                        int nextLevelUpQuantumNumber = checked(quantumNumber + quantumsSkipped * 2);
                                        // Past the full quantums there is no real header to
                                        // compare against, so the prediction falls back to the
                                        // skipped postings divided by the appearance chance. 64
                                        // postings at chance 0.5 give 128.
                                        if (nextLevelUpQuantumNumber > quantumsA)
                                        {
                                            offsetDifferenceMedian = checked((int)(skippedPostingCount / termAppearanceProbability));
                                        }
                                        else
                                        {
                                            QuantumHeader nextLevelUpHeader = m_quantumHeaders[nextLevelUpQuantumNumber];
                                            // Half the offset jump of a skip twice as long
                                            // predicts the jump of this skip.
                                            offsetDifferenceMedian = checked(nextLevelUpHeader.PreviousOffset - quantumHeader.PreviousOffset) / 2;
                                        }
                                    }
                                    else
                                    {
                                        // If we don't have a previous offset use the previous tower's offset predictions
                                        offsetDifferenceMedian = previousOffsetDifference / 2;
                                    }

                                    // Actual offset jump to the destination; the entry stores its
                                    // folded difference from the prediction.
                                    previousOffsetDifference = checked(destinationHeader.PreviousOffset - quantumHeader.PreviousOffset);
                                    int offsetDifferenceBias = checked(offsetDifferenceMedian - previousOffsetDifference);
                                    int encodedOffsetDifference = SkipListUtility.EncodeAsPositiveInteger(offsetDifferenceBias);

                                    long bitPositionDifferenceMedian;
                                    if (nextLevelUpIsValid)
                                    {
                                        // Get the bit position prediction from the level above
                                        bitPositionDifferenceMedian = checked(((quantumsSkipped - towerNumber - 1) * averageTowerEntryLength) + quantumsSkipped * averageQuantumLength);
                                    }
                                    else
                                    {
                                        // If we don't have a previous offset use the previous tower's bit position prediction
                                        bitPositionDifferenceMedian = checked(previousBitPositionDifference - (towerNumber * averageTowerEntryLength)) / 2;
                                    }

                                    // The bit distance also covers the tower bits of quantums in
                                    // between, since towers sit inline with postings. This relies
                                    // on the lengths of later towers, which the loop has already
                                    // built.
                                    int totalLengthOfSkippedEntries = m_towerLengths.Skip(quantumNumber + 1).Take(quantumsSkipped - 2).Sum();
                                    previousBitPositionDifference = checked(destinationHeader.BitPosition - quantumHeader.BitPosition + totalLengthOfSkippedEntries);

                                    int bitPositionDifferenceBias = checked((int)(bitPositionDifferenceMedian - previousBitPositionDifference));
                                    int encodedBitPositionDifference = SkipListUtility.EncodeAsPositiveInteger(bitPositionDifferenceBias);

                                    int wordOffsetDifferenceMedian;
                                    if (nextLevelUpIsValid)
                                    {
                                        // Use the previous calculated offset difference to get the next level's word difference estimate.
                                        wordOffsetDifferenceMedian = checked(((int)(previousOffsetDifference / 5.5f)));
                                    }
                                    else
                                    {
                                        // If we don't have a previous offset use the previous tower's word difference estimate
                                        wordOffsetDifferenceMedian = previousWordOffsetDifference / 2;
                                    }

                                    previousWordOffsetDifference = checked(destinationHeader.PreviousWordOffset - quantumHeader.PreviousWordOffset);
                                    int wordOffsetDifferenceBias = checked(wordOffsetDifferenceMedian - previousWordOffsetDifference);
                                    int encodedWordOffsetDifference = SkipListUtility.EncodeAsPositiveInteger(wordOffsetDifferenceBias);

                                    TowerEntry towerEntry = new TowerEntry(encodedOffsetDifference, pParam, checked((int)previousBitPositionDifference), encodedBitPositionDifference, encodedWordOffsetDifference);
                                    // Stored by destination quantum minus one, the same index
                                    // WriteTowersAndPostings uses to fetch entries by quantum and
                                    // level.
                                    m_towerEntries[checked((isDefectiveTopTower ? 1 << towerNumber : quantumNumberOfDestination) - 1)] = towerEntry;
                                    WriteTowerEntry(towerWriter, towerEntry);

                                    // We wrote so we can only use this logic at most once more
                                    nextLevelUpIsValid = false;

                                    // If we are creating a defective tower, the tower will be wholly dependent on this first prediction so no need to loop any more
                                    isDefectiveTopTower = false;
                                }

                                // Store the length of the tower's serialization
                                int towerLength = checked((int)towerWriter.BitPosition - (int)towerStartBitPosition);
                                // Lengths are stored by quantum so the offsets of earlier towers
                                // can include them, and so WriteTowersAndPostings can check what
                                // it writes.
                                m_towerLengths[quantumNumber] = towerLength;

                                towerEntryCount = checked(towerEntryCount + towerHeight);
                                towerEntriesBitLength = checked(towerEntriesBitLength + towerLength);
                            }
                        }

                        // The tower heights together must equal the quantum count, which shows the
                        // skip layout is complete.
                        SearchInvariant.Assert(towerEntryCount == quantumCount, "Invalid tower entry count.");
                        SearchInvariant.Assert(checked((int)towerWriter.BitPosition) == towerEntriesBitLength, "Invalid writer bit position.");
                        // The first tower is excluded from the average because its top entry skips
                        // the whole block. With no other towers the average is 0.
                        int newAverageTowerEntryLength = (checked(towerEntryCount - firstTowerHeight) == 0 ? 0 : (towerEntriesBitLength - m_towerLengths[0]) / checked(towerEntryCount - firstTowerHeight));

                        if (newAverageTowerEntryLength != olderAverageTowerEntryLength)
                        {
                            averageTowerEntryLength = newAverageTowerEntryLength;
                            olderAverageTowerEntryLength = previousAverageTowerEntryLength;
                        }
                    }
                }
            }
            while (averageTowerEntryLength != previousAverageTowerEntryLength);
        }

        /// <summary>
        /// Writes the towers and postings.
        /// </summary>
        /// <param name="quantumCount">The quantum count.</param>
        /// <param name="postingBitReader">The memory storage location for the postings with a reader attached.</param>
        private void WriteTowersAndPostings(int quantumCount, BitReader postingBitReader)
        {
            // Positions are collected so every tower's bit distance can be checked after writing.
            // The extra slot holds the end position.
            long[] towerBitPositions = new long[quantumCount + 1];
            long[] postingBitPositions = new long[quantumCount + 1];
            for (int quantumNumber = 0; quantumNumber < quantumCount; ++quantumNumber)
            {
                postingBitPositions[quantumNumber] = m_writer.BitPosition;

                // Write the tower
                for (int towerNumber = checked(m_towerHeights[quantumNumber] - 1); towerNumber >= 0; --towerNumber)
                {
                    // Entries are fetched by destination quantum minus one, matching how
                    // CreateSkipTowers stored them.
                    int postingNumber = checked(quantumNumber + (1 << towerNumber) - 1);
                    TowerEntry towerEntry = m_towerEntries[postingNumber];
                    WriteTowerEntry(m_writer, towerEntry);
                }

                // Check the length of the tower's serialization
                long towerLength = checked(m_writer.BitPosition - postingBitPositions[quantumNumber]);
                SearchInvariant.Assert(towerLength == m_towerLengths[quantumNumber], "Invalid tower length.");

                long quantumStartPosition = m_quantumHeaders[quantumNumber].BitPosition;
                towerBitPositions[quantumNumber] = m_writer.BitPosition;
                postingBitReader.BitPosition = quantumStartPosition;
                // Postings are copied from the buffer, one quantum at a time, right after that
                // quantum's tower, using the header positions for the start and end.
                BitUtility.CopyBits(m_writer, postingBitReader, checked(m_quantumHeaders[quantumNumber + 1].BitPosition - quantumStartPosition));
            }

            // Write a fake starting position at the end for easier bit position difference calculation.
            postingBitPositions[quantumCount] = m_writer.BitPosition;
            towerBitPositions[quantumCount] = m_writer.BitPosition;

            // Verify the bit position deltas of the tower entries.
            for (int quantumNumber = 0; quantumNumber < quantumCount; ++quantumNumber)
            {
                long towerStartBitPosition = towerBitPositions[quantumNumber];
                for (int towerNumber = checked(m_towerHeights[quantumNumber] - 1); towerNumber >= 0; --towerNumber)
                {
                    int towerEntryIndex = checked(quantumNumber + (1 << towerNumber) - 1);
                    TowerEntry towerEntry = m_towerEntries[towerEntryIndex];

                    SearchInvariant.Assert(quantumNumber != towerEntryIndex + 1, "Invalid quantum index.");
                    // A defective top entry from quantum 0 is stored at an index past the last
                    // quantum, so its target is the end position.
                    int quantumIndex = quantumNumber == 0 && towerEntryIndex >= quantumCount ? quantumCount : towerEntryIndex + 1;
                    long actualDelta = checked(postingBitPositions[quantumIndex] - towerStartBitPosition);
                    SearchInvariant.Assert(actualDelta == towerEntry.BitPositionDelta, "Invalid actual delta.");
                }
            }
        }

        /// <summary>
        /// Writes the tower entry.
        /// </summary>
        /// <param name="writer">The writer to write the entry to.</param>
        /// <param name="towerEntry">The tower entry.</param>
        private static void WriteTowerEntry(BitWriter writer, TowerEntry towerEntry)
        {
            // The reader must decode these three values in this same order.
            BitUtility.WriteGolomb(writer, towerEntry.OffsetGolombParameter, towerEntry.EncodedOffsetDifference);
            BitUtility.WriteDelta(writer, towerEntry.EncodedBitPositionDifference);
            BitUtility.WriteDelta(writer, towerEntry.EncodedWordOffsetDifference);
        }
        #endregion

        /// <summary>
        /// The document header.
        /// </summary>
        private struct DocumentHeader
        {
            /// <summary>
            /// The document posting count.
            /// </summary>
            private readonly int m_postingCount;

            /// <summary>
            /// The term length.
            /// </summary>
            private readonly int m_termLength;

            /// <summary>
            /// The most frequent term length.
            /// </summary>
            private readonly int m_mostFrequentTermLength;

            /// <summary>
            /// A value indicating whether the document has sub info.
            /// </summary>
            private readonly bool m_hasSubInfo;

            /// <summary>
            /// The median offset gap.
            /// </summary>
            private readonly int m_medianOffsetGap;

            /// <summary>
            /// Maximum word length in this document.
            /// </summary>
            private readonly int m_maxWordLength;

            /// <summary>
            /// Maximum sub word length in this document.
            /// </summary>
            private readonly int m_maxSubWordLength;

            /// <summary>
            /// Initializes a new instance of the DocumentHeader struct with the specified posting count, hit length, and has sub info.
            /// </summary>
            /// <param name="postingCount">The document posting count.</param>
            /// <param name="termLength">The term length.</param>
            /// <param name="mostFrequentTermLength">The most frequent term length.</param>
            /// <param name="hasSubInfo">A value indicating whether the document has sub info.</param>
            /// <param name="medianOffsetGap">The average gap.</param>
            /// <param name="maxWordLength">Longest document word length.</param>
            /// <param name="maxSubWordLength">Longest document sub word length.</param>
            public DocumentHeader(int postingCount, int termLength, int mostFrequentTermLength, bool hasSubInfo, int medianOffsetGap, int maxWordLength, int maxSubWordLength)
            {
                m_postingCount = postingCount;
                m_termLength = termLength;
                m_mostFrequentTermLength = mostFrequentTermLength;
                m_hasSubInfo = hasSubInfo;
                m_medianOffsetGap = medianOffsetGap;
                m_maxWordLength = maxWordLength;
                m_maxSubWordLength = maxSubWordLength;
            }

            /// <summary>
            /// Gets the document posting count.
            /// </summary>
            public int PostingCount
            {
                get { return m_postingCount; }
            }

            /// <summary>
            /// Gets the term length.
            /// </summary>
            public int TermLength
            {
                get { return m_termLength; }
            }

            /// <summary>
            /// Gets the term's most frequently occurring length.
            /// </summary>
            public int MostFrequentTermLength
            {
                get { return m_mostFrequentTermLength; }
            }

            /// <summary>
            /// Gets a value indicating whether the document has sub info.
            /// </summary>
            public bool HasSubInfo
            {
                get { return m_hasSubInfo; }
            }

            /// <summary>
            /// Gets the median offset gap.
            /// </summary>
            public int MedianOffsetGap
            {
                get { return m_medianOffsetGap; }
            }

            /// <summary>
            /// Gets the maximum word length.
            /// </summary>
            public int MaxWordLength
            {
                get { return m_maxWordLength; }
            }

            /// <summary>
            /// Gets the maximum sub word length.
            /// </summary>
            public int MaxSubWordLength
            {
                get { return m_maxSubWordLength; }
            }
        }

        /// <summary>
        /// The quantum header.
        /// </summary>
        private struct QuantumHeader
        {
            /// <summary>
            /// The quantum bit position.
            /// </summary>
            private readonly long m_bitPosition;

            /// <summary>
            /// The index of this posting.
            /// </summary>
            private readonly int m_postingIndex;

            /// <summary>
            /// The previous offset within the document's posting list.
            /// </summary>
            private readonly int m_previousOffset;

            /// <summary>
            /// The previous word's offset within the document's posting list.
            /// </summary>
            private readonly int m_previousWordOffset;

            /// <summary>
            /// Initializes an instance of the QuantumHeader struct with the specified bit position, posting index, previous offset and previous word offset.
            /// </summary>
            /// <param name="bitPosition">The bit position of the posting list.</param>
            /// <param name="postingIndex">The index of this posting.</param>
            /// <param name="previousOffset">The offset just before this posting..</param>
            /// <param name="previousWordOffset">The previous word offset.</param>
            public QuantumHeader(long bitPosition, int postingIndex, int previousOffset, int previousWordOffset)
            {
                m_bitPosition = bitPosition;
                m_postingIndex = postingIndex;
                m_previousOffset = previousOffset;
                m_previousWordOffset = previousWordOffset;
            }

            /// <summary>
            /// Gets the bit position.
            /// </summary>
            public long BitPosition
            {
                get { return m_bitPosition; }
            }

            /// <summary>
            /// Gets the posting index.
            /// </summary>
            public int PostingIndex
            {
                get { return m_postingIndex; }
            }

            /// <summary>
            /// Gets the previous offset.
            /// </summary>
            public int PreviousOffset
            {
                get { return m_previousOffset; }
            }
            
            /// <summary>
            /// Gets the previous word offset.
            /// </summary>
            public int PreviousWordOffset
            {
                get { return m_previousWordOffset; }
            }
        }

        /// <summary>
        /// The tower entry struct.
        /// </summary>
        private struct TowerEntry
        {
            /// <summary>
            /// The encoded offset difference.
            /// </summary>
            private readonly int m_encodedOffsetDifference;

            /// <summary>
            /// The offsetDifference golomb coding parameter.
            /// </summary>
            private readonly int m_offsetGolombParameter;

            /// <summary>
            /// The bit position delta.
            /// </summary>
            private readonly int m_bitPositionDelta;

            /// <summary>
            /// The encoded bitPositionDifference.
            /// </summary>
            private readonly int m_encodedBitPositionDifference;

            /// <summary>
            /// The encoded wordOffsetDifference.
            /// </summary>
            private readonly int m_encodedWordOffsetDifference;

            /// <summary>
            /// Initializes an instance of the TowerEntry struct with the specified encodedOffsetDifference, pParam, encodedBitPositionDifference and encodedWordOffsetDifference.
            /// </summary>
            /// <param name="encodedOffsetDifference">The encoded offset difference.</param>
            /// <param name="offsetGolombParameter">The offset golomb parameter.</param>
            /// <param name="bitPositionDelta">The decoded bit position.</param>
            /// <param name="encodedBitPositionDifference">The encoded bit position difference</param>
            /// <param name="encodedWordOffsetDifference">The encoded word offset difference.</param>
            public TowerEntry(int encodedOffsetDifference, int offsetGolombParameter, int bitPositionDelta, int encodedBitPositionDifference, int encodedWordOffsetDifference)
            {
                m_encodedOffsetDifference = encodedOffsetDifference;
                m_offsetGolombParameter = offsetGolombParameter;
                m_bitPositionDelta = bitPositionDelta;
                m_encodedBitPositionDifference = encodedBitPositionDifference;
                m_encodedWordOffsetDifference = encodedWordOffsetDifference;
            }

            /// <summary>
            /// Gets the encoded offset difference.
            /// </summary>
            public int EncodedOffsetDifference
            {
                get { return m_encodedOffsetDifference; }
            }

            /// <summary>
            /// Gets the offset golomb parameter.
            /// </summary>
            public int OffsetGolombParameter
            {
                get { return m_offsetGolombParameter; }
            }

            /// <summary>
            /// Gets the bit position delta.
            /// </summary>
            public int BitPositionDelta
            {
                get { return m_bitPositionDelta; }
            }

            /// <summary>
            /// Gets the encoded bit position difference.
            /// </summary>
            public int EncodedBitPositionDifference
            {
                get { return m_encodedBitPositionDifference; }
            }

            /// <summary>
            /// Gets the encoded word difference.
            /// </summary>
            public int EncodedWordOffsetDifference
            {
                get { return m_encodedWordOffsetDifference; }
            }
        }
    }
}
