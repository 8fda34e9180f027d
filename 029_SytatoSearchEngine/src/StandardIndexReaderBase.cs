/*
 * Shared core of the versioned index readers. The constructor checks that the parameters are
 * read-only and that the file format version is one the subclass lists, then gets a document
 * metadata manager and builds a FieldManager and a Lexicon. Postings are read through a bit reader
 * over either a memory-mapped view of the postings file or a newly opened stream, and the subclass
 * wraps that bit reader in a posting reader or a search-result reader. Dispose releases the
 * members, disposing the document metadata manager only when this reader created it.
 */
namespace Sytato.SearchEngine {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    using Sytato.Utility;

    internal abstract class StandardIndexReaderBase : IIndexReader {
        /// <summary>
        /// Records whether the document metadata manager was created here (Own) or borrowed from
        /// the cache in IndexInfo (DoNotOwn); Dispose relies on it.
        /// </summary>
        private readonly Ownership m_ownsDocumentMetadataManager;
        private IndexParameters m_parameters;
        private IDocumentMetadataManager m_documentManager;
        private FieldManager m_fieldManager;
        private Lexicon m_lexicon;

        public void Dispose() {
            DisposableUtility.Dispose(ref m_lexicon);

            // A manager borrowed from the cache is left open for its other users; the field is
            // cleared in both cases.
            if (m_ownsDocumentMetadataManager == Ownership.Own) {
                DisposableUtility.DisposeObject(ref m_documentManager);
            }
            m_documentManager = null;

            DisposableUtility.Dispose(ref m_fieldManager);

            m_parameters = null;
        }

        public IDocumentMetadataManager DocumentMetadataManager {
            get { return m_documentManager; }
        }

        public FieldManager FieldManager {
            get { return m_fieldManager; }
        }

        public Lexicon Lexicon {
            get { return m_lexicon; }
        }

        /// <summary>
        /// Opens a bit reader at the term's offset and hands it to the version-specific reader.
        /// </summary>
        public IPostingReader OpenTermPostings(int termId, long fileOffset) {
            IBitReader bitReader = OpenBitReader(termId, fileOffset);
            return OpenTermPostingsCore(termId, bitReader);
        }

        /// <summary>
        /// fileOffset is a byte offset into the postings file.
        /// </summary>
        public IBitReader OpenBitReader(int termId, long fileOffset) {
            SafeBuffer sharedMemoryView = m_parameters.IndexInfo.GetMemoryMappedFileView(IndexComponent.PostingsFile,
                IndexMode.ReadOnly);

            if(sharedMemoryView != null) {
                // The memory-mapped reader is positioned in bits, so the byte offset is multiplied
                // by 8: offset 100 gives bit 800. checked throws OverflowException instead of
                // wrapping for offsets above long.MaxValue / 8.
                long nBitPosition = checked(fileOffset * 8L);
                return new MemoryMappedBitReader(sharedMemoryView) { BitPosition = nBitPosition };
            }

            // When there is no shared view, each call opens its own stream, and the BitReader it
            // is passed to takes ownership of it.
            Stream stream = m_parameters.OpenStream(IndexComponent.PostingsFile);
            try {
                stream.Position = fileOffset;
            }
            catch(ArgumentOutOfRangeException e) {
                throw new CorruptIndexException("Couldn't set BitReader stream position.", e);
            }

            return new BitReader(stream, Ownership.Owns);
        }

        /// <summary>
        /// An EndOfStreamException raised while the subclass builds the reader is rethrown as a
        /// CorruptIndexException.
        /// </summary>
        public SearchResultReader CreateSearchResultReader(int queryTermId, IBitReader bitReader,
            int defaultDocumentSectionCount, QueryProcessor.Options options, HashSet<int> setSubTermIds,
            FieldMatcher fieldMatcher, float defaultWeight, MarkupMatcher markupMatcher) {
            try {
                return CreateSearchResultReaderCore(queryTermId, bitReader, defaultDocumentSectionCount, options,
                    setSubTermIds, fieldMatcher, defaultWeight, markupMatcher);
            }
            catch(EndOfStreamException ex) {
                // the reader was not taken over, so its stream is closed here
                bitReader.Dispose();
                throw new CorruptIndexException("Couldn't create SearchResultReader.", ex);
            }
        }

        protected IDocumentMetadataManager DocumentManager {
            get { return m_documentManager; }
        }

        protected StandardIndexReaderBase(IndexParameters parameters, params int[] supportedVersions) {
            if(parameters.IndexMode != IndexMode.ReadOnly) {
                throw new ArgumentException("parameters.IndexMode must be IndexMode.ReadOnly", "parameters");
            }

            int nFileFormatVersion = parameters.IndexCapabilities.FileFormatVersion;
            if(!supportedVersions.Contains(nFileFormatVersion)) {
                throw new InvalidOperationException(StringUtility.FormatInvariant(
                    "FileFormatVersion {0} cannot be read by {1}", nFileFormatVersion, GetType().Name));
            }

            m_parameters = parameters;

            //
            // Get the DocumentMetadataManager.
            //

            IDocumentMetadataManager unsafeCachedDocumentMetadata = parameters.IndexInfo.UnsafeGetCachedDocumentMetadata();
            // A manager cached on IndexInfo is shared and not owned; otherwise a new one is built
            // from the parameters and is owned.
            if(unsafeCachedDocumentMetadata != null) {
                m_documentManager = unsafeCachedDocumentMetadata;
                m_ownsDocumentMetadataManager = Ownership.DoNotOwn;
            }
            else {
                m_documentManager = new DocumentMetadataManager(parameters);
                m_ownsDocumentMetadataManager = Ownership.Own;
            }

            //
            // Create the other IndexReader members.
            //

            m_fieldManager = new FieldManager(parameters);
            m_lexicon = new Lexicon(parameters);
        }

        protected abstract IPostingReader OpenTermPostingsCore(int termId, IBitReader bitReader);

        protected abstract SearchResultReader CreateSearchResultReaderCore(int queryTermId, IBitReader bitReader,
            int defaultDocumentSectionCount, QueryProcessor.Options options, HashSet<int> setSubTermIds,
            FieldMatcher fieldMatcher, float defaultWeight, MarkupMatcher markupMatcher);
    }
}
