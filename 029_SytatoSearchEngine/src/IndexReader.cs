/*
 * Builds read-only index readers and tracks a count of active file readers. Create opens read-only
 * parameters, picks a reader class from the file format version, and then lets IndexReaderCreated
 * subscribers swap the reader for another one. The active count is a static shared by all threads;
 * it is guarded by one lock and changed through AddActiveFileReader and
 * DecrementActiveFileReaders.
 */
namespace Sytato.SearchEngine {
    using System;

    internal static class IndexReader {
        public static EventHandler<IndexReaderCreatedEventArgs> IndexReaderCreated;

        private static readonly object s_lock = new object();
        private static int s_readerCount;

        /// <summary>
        /// Uses IndexCache.None, so this reader gets the non-caching caches.
        /// </summary>
        public static IIndexReader Create(IndexInfo info) {
            return Create(info, IndexCache.None);
        }

        public static IIndexReader Create(IndexInfo info, IndexCache cache) {
            if(info == null) {
                throw new ArgumentNullException("info");
            }

            if(cache == null) {
                throw new ArgumentNullException("cache");
            }

            //
            // Create a new IndexReader.
            //

            var parameters = IndexParameters.OpenReadOnly(info, cache);

            IIndexReader indexReader;
            int nVersion = parameters.IndexCapabilities.FileFormatVersion;

            // Versions 8 to 11 (the SkipList format new indexes are written in) share the skip-list postings reader, and 6 and 7 share the older
            // reader. Each constructor checks the version again.
            if(nVersion == 8 || nVersion == 9 || nVersion == 10 || nVersion == 11) {
                indexReader = new Version10IndexReader(parameters);
            }
            else if(nVersion == 6 || nVersion == 7) {
                indexReader = new Version7IndexReader(parameters);
            }
            else {
                // Versions outside 6 to 11 throw here, before any reader object is made.
                throw new ArgumentException("Index is an unsupported version.", "info");
            }            

            return IndexReader.GetFinalIndexReader(info, indexReader);
        }


        /// <summary>
        /// Read under the same lock as the updates, so the value seen always falls between whole
        /// increments and decrements.
        /// </summary>
        public static int ActiveFileReaderCount {
            get {
                lock(s_lock) {
                    return s_readerCount;
                }
            }
        }

        /// <summary>
        /// Each call raises the count by one and returns a new token.
        /// </summary>
        public static ActiveFileReaderToken AddActiveFileReader() {
            lock (s_lock) {
                // checked makes an increment past int.MaxValue throw OverflowException instead of
                // wrapping to a negative count; the lock is released as the exception leaves.
                checked {
                    ++s_readerCount;
                }
            }

            return new ActiveFileReaderToken();
        }

        internal static void DecrementActiveFileReaders() {
            lock (s_lock) {
                checked {
                    --s_readerCount;
                }
            }
        }

        /// <summary>
        /// Each handler gets its own args, whose OriginalIndexReader is the reader current so far,
        /// so it sees any replacement made by an earlier handler; a handler that leaves
        /// NewIndexReader null keeps the current reader. The handler list is copied to a local
        /// first, so a concurrent unsubscribe cannot set the field to null between the check and
        /// the calls.
        /// </summary>
        private static IIndexReader GetFinalIndexReader(IndexInfo indexInfo, IIndexReader indexReader) {
            EventHandler<IndexReaderCreatedEventArgs> eventHandler = IndexReaderCreated;
            if(eventHandler != null) {
                foreach(Delegate invocation in eventHandler.GetInvocationList()) {
                    var args = new IndexReaderCreatedEventArgs(indexInfo, indexReader);
                    // DynamicInvoke passes a null sender, and an exception thrown by a handler
                    // reaches the caller wrapped in a TargetInvocationException.
                    invocation.DynamicInvoke(null, args);
                    if(args.NewIndexReader != null) {
                        indexReader = args.NewIndexReader;
                    }
                }
            }

            return indexReader;
        }
    }

    internal sealed class IndexReaderCreatedEventArgs : EventArgs
    {
        private readonly IndexInfo m_indexInfo;
        private readonly IIndexReader m_indexReader;

        public IndexInfo IndexInfo {
            get { return m_indexInfo; }
        }

        public IIndexReader OriginalIndexReader {
            get { return m_indexReader; }
        }

        /// <summary>
        /// Set by a handler to replace the reader that Create returns.
        /// </summary>
        public IIndexReader NewIndexReader {
            get; set;
        }

        internal IndexReaderCreatedEventArgs(IndexInfo indexInfo, IIndexReader indexReader) {
            m_indexInfo = indexInfo;
            m_indexReader = indexReader;
        }
    }
}
