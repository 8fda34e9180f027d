/*
 * Indexes a timeline XML element for search by walking each event-group child with a
 * TimelineContentVisitor whose events feed this class. Text is buffered per language and broken
 * into word postings, while references are collected and posted after each group over the words
 * they span. Each event group gets its own section, whose character offsets start at the group's
 * index times 100000, while word numbers run on across groups starting at 1. Per-group state is
 * reset before each visit, and Index holds the open document that the event handlers post into.
 */
namespace Sytato.DigitalLibrary.Resources.Timelines
{
    using System.Collections.Generic;
    using System.Text;
    using System.Xml.Linq;
    using Sytato.DataTypes;
    using Sytato.Globalization;
    using Sytato.SearchEngine;
    using Sytato.Utility;
    using Sytato.Utility.Threading;

    internal sealed class TimelineResourceIndexer
    {
        /// <summary>
        /// A reference found by the visitor, with its offset relative to the current group's
        /// section; its posting is built only after the whole group is visited.
        /// </summary>
        private struct ReferencePosition
        {
            private readonly DataTypeReference m_reference;
            private readonly int m_nCharacterOffset;
            private readonly int m_nLength;

            public ReferencePosition(DataTypeReference reference, int nCharacterOffset, int nLength)
            {
                m_reference = reference;
                m_nCharacterOffset = nCharacterOffset;
                m_nLength = nLength;
            }

            public DataTypeReference Reference { get { return m_reference; } }
            public int CharacterOffset { get { return m_nCharacterOffset; } }
            public int Length { get { return m_nLength; } }
        }

        private const string c_strTimelineEventGroupName = "event-group";

        /// <summary>
        /// Links the group-relative character offset where a word starts to its running word
        /// number; entries are appended in text order, so the list stays sorted by Character for
        /// the binary search in Index.
        /// </summary>
        private struct CharacterWord
        {
            private readonly int m_nCharacter;
            private readonly int m_nWord;

            public CharacterWord(int nCharacter, int nWord)
            {
                m_nCharacter = nCharacter;
                m_nWord = nWord;
            }

            public int Character { get { return m_nCharacter; } }
            public int Word { get { return m_nWord; } }
        }

        private readonly XElement m_elemTimeline;
        private readonly string m_strResourceId;
        private readonly IIndexer m_indexer;
        private readonly IWorkState m_state;

        /// <summary>
        /// Open only while Index runs, so the handlers can post into it only during a visit.
        /// </summary>
        private IDocumentIndexer m_indexerDocument;
        private StringBuilder m_sbTextBuffer;
        private LanguageName? m_language;
        /// <summary>
        /// Group-relative offset of the first character in m_sbTextBuffer, which is also the count
        /// of characters already word-broken in the group.
        /// </summary>
        private int m_nFirstCharacterOffset;
        private int m_nCurrentSectionCharacterOffset;
        private int m_nWordOffset;
        private List<ReferencePosition> m_listReferences;
        private List<CharacterWord> m_listWordPositions;

        public TimelineResourceIndexer(XElement elemTimeline, string strResourceId, IIndexer indexer, IWorkState state)
        {
            m_elemTimeline = elemTimeline;
            m_strResourceId = strResourceId;
            m_indexer = indexer;
            m_state = state;
        }

        public void Index()
        {
            using (m_indexerDocument = m_indexer.BeginDocument(m_strResourceId))
            {
                var visitor = new TimelineContentVisitor();

                visitor.FoundText += TimelineTextVisitor_FoundText;
                visitor.FoundReference += TimelineTextVisitor_FoundReference;
                visitor.FoundContentEnd += TimelineTextVisitor_FoundContentEnd;

                // Counts all 'event group' elements.
                int nIndex = 0;

                // Word numbers start at 1 and keep counting across all event groups.
                m_nWordOffset = 1;

                // Go through each 'event group' element.
                foreach (var elemEventGroup in m_elemTimeline.Elements(c_strTimelineEventGroupName).UntilCanceled(m_state))
                {
                    // Calculate section offsets for each 'event group'.
                    m_nCurrentSectionCharacterOffset = nIndex * 100000;

                    // Fresh per-group state keeps offsets and word positions of one group out of
                    // the next.
                    m_sbTextBuffer = new StringBuilder();
                    m_nFirstCharacterOffset = 0;
                    m_listReferences = new List<ReferencePosition>();
                    m_listWordPositions = new List<CharacterWord>();

                    m_indexerDocument.AddDefaultSectionStart(m_nCurrentSectionCharacterOffset);

                    visitor.Visit(elemEventGroup, m_state);

                    // A cancelled group may be only partly visited, so its references and section
                    // end are not posted.
                    if (m_state.Canceled)
                    {
                        break;
                    }

                    // The content-end handler flushes the buffer, so no text should remain
                    // unindexed here.
                    Verify.IsTrue(m_sbTextBuffer.Length == 0);

                    // Build postings for the references.
                    foreach (var r in m_listReferences)
                    {
                        int nCharacter;

                        // The binary search relies on word positions being appended in ascending
                        // character order; nCharacter receives the entry index from which the
                        // covered words are scanned.
                        var nIndexFound = m_listWordPositions.BinarySearchForKey(r.CharacterOffset, (cw, n) => cw.Character.CompareTo(n), out nCharacter);

                        if (nIndexFound == 0)
                        {
                            nCharacter--;
                        }

                        var wordFirst = m_listWordPositions[nCharacter];
                        var nFirstWord = wordFirst.Word;
                        var nLastWord = nFirstWord;

                        // Determine the words that the postings covers.
                        while (nCharacter < m_listWordPositions.Count)
                        {
                            var w = m_listWordPositions[nCharacter];

                            // A word starting at or after the reference end lies outside it; for a
                            // reference at offset 10 with length 5, only words starting before 15
                            // are covered.
                            if (w.Character >= r.CharacterOffset + r.Length)
                            {
                                break;
                            }

                            nLastWord = w.Word;

                            nCharacter++;
                        }

                        // For example, a first word of 8 and a last word of 10 give a count of 3.
                        var nWordCount = (nLastWord - nFirstWord) + 1;

                        // The reference posting uses the same section-based character offset as
                        // the word postings.
                        m_indexerDocument.AddPosting(r.Reference, m_nCurrentSectionCharacterOffset + r.CharacterOffset, r.Length, nFirstWord, nWordCount, "", 0, 0, 0, 0);
                    }

                    // m_nFirstCharacterOffset now equals the number of characters indexed in the
                    // group, so the section ends just after its last character.
                    m_indexerDocument.AddDefaultSectionEnd(m_nCurrentSectionCharacterOffset + m_nFirstCharacterOffset);

                    Verify.IsTrue(m_nCurrentSectionCharacterOffset / 100000 == nIndex);

                    nIndex++;

                    // Add one more to account for the extra word that was added at the end of each event group.
                    m_nWordOffset++;
                }
            }
        }

        private void TimelineTextVisitor_FoundContentEnd(object sender, FoundContentEventArgs e)
        {
            // Flushing here posts the group's last words before Index builds the reference
            // postings.
            IndexBuffer();

            // Add an extra increment of the word offset at the end of event group.
            m_nWordOffset++;
        }

        private void TimelineTextVisitor_FoundText(object sender, FoundContentEventArgs e)
        {
            AddTextToBuffer(e.Offset, e.Text, e.Language);
        }

        private void TimelineTextVisitor_FoundReference(object sender, FoundContentEventArgs e)
        {
            // References are only collected here because their word spans need every word position
            // of the group.
            m_listReferences.Add(new ReferencePosition(e.Reference, e.Offset, e.Length));
        }

        /// <summary>
        /// Flushes the buffer before appending when the language changes, so each word-breaking run
        /// uses a single language; the first text of an empty buffer sets the language.
        /// </summary>
        private void AddTextToBuffer(int nOffset, string strText, LanguageName language)
        {
            if (m_language != null)
            {
                if (m_language != language)
                {
                    IndexBuffer();
                }
            }

            if (m_language == null)
            {
                m_language = language;
            }

            // Text must arrive without gaps: with 40 characters indexed and 12 buffered, the next
            // text must start at offset 52.
            Verify.IsTrue(m_nFirstCharacterOffset + m_sbTextBuffer.Length == nOffset);

            m_sbTextBuffer.Append(strText);
        }

        /// <summary>
        /// Word-breaks the buffered text in its language, ignoring punctuation, posts each word
        /// with its section-based offset and next word number, and records its position for
        /// reference lookup. The buffer's length is then added to m_nFirstCharacterOffset, and the
        /// language is cleared so the next text sets it again.
        /// </summary>
        private void IndexBuffer()
        {
            if (m_sbTextBuffer.Length == 0)
            {
                return;
            }

            foreach (var s in WordBreaker.GetWords(m_sbTextBuffer.ToString(), m_language.Value, WordBreakerOptions.IgnorePunctuation))
            {
                // s.Offset is relative to the buffer; adding m_nFirstCharacterOffset makes it
                // relative to the group.
                var nOffset = m_nFirstCharacterOffset + s.Offset;

                m_indexerDocument.AddPosting(s.ToString(), m_language.Value, m_nCurrentSectionCharacterOffset + nOffset, s.Length, m_nWordOffset, 1, "", 0, 0, 0, 0);

                m_listWordPositions.Add(new CharacterWord(nOffset, m_nWordOffset));
                m_nWordOffset++;
            }

            m_nFirstCharacterOffset += m_sbTextBuffer.Length;
            m_sbTextBuffer.Length = 0;

            m_language = null;
        }
    }
}
