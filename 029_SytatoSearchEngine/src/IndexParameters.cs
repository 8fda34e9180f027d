/*
 * Bundles what an index component needs to open its files: the IndexInfo, the mode, the
 * capabilities and the cache. The static factories fix the mode. CreateNew derives capabilities
 * from a file format and stores no cache, OpenForMerge takes capabilities from the caller, and
 * OpenReadOnly reads them from the index's stored metadata. Stream, view and connection requests
 * are forwarded to IndexInfo together with the stored mode.
 */
namespace Sytato.SearchEngine {
    using System;
    using System.Data;
    using System.IO;
    using System.Runtime.InteropServices;

    internal sealed class IndexParameters {
        private readonly IndexInfo m_info;
        private readonly IndexMode m_mode;
        private readonly IndexCapabilities m_capabilities;
        private readonly IndexCache m_cache;

        public IndexInfo IndexInfo {
            get { return m_info; }
        }

        public IndexMode IndexMode {
            get { return m_mode; }
        }

        public IndexCapabilities IndexCapabilities {
            get { return m_capabilities; }
        }

        public IndexCache IndexCache {
            get { return m_cache; }
        }

        public Stream OpenStream(IndexComponent component) {
            return m_info.OpenStream(component, m_mode);
        }

        /// <summary>
        /// Memory-mapped views are handed out only for read-only parameters; any other mode throws
        /// before IndexInfo is asked.
        /// </summary>
        internal SafeBuffer GetMemoryMappedFileView(IndexComponent component) {
            if(m_mode != IndexMode.ReadOnly) {
                throw new NotSupportedException("IndexMode must be ReadOnly.");
            }

            return m_info.GetMemoryMappedFileView(component, m_mode);
        }

        public IDbConnection OpenConnection(IndexComponent component) {
            return m_info.OpenConnection(component, m_mode);
        }

        public static IndexParameters CreateNew(IndexInfo info, IndexFileFormat fileFormat) {
            return new IndexParameters(info, IndexMode.Create, IndexCapabilities.FromFileFormat(fileFormat),
                null);
        }

        public static IndexParameters OpenForMerge(IndexInfo info, IndexCapabilities capabilities) {
            return new IndexParameters(info, IndexMode.Merge, capabilities, Sytato.SearchEngine.IndexCache.None);
        }

        /// <summary>
        /// Capabilities are read from the stored metadata, so the file format version describes the
        /// existing index rather than a chosen format.
        /// </summary>
        public static IndexParameters OpenReadOnly(IndexInfo info) {
            return new IndexParameters(info, IndexMode.ReadOnly, IndexMetadata.ReadCapabilities(info), Sytato.SearchEngine.IndexCache.None);
        }

        public static IndexParameters OpenReadOnly(IndexInfo info, IndexCache cache) {
            return new IndexParameters(info, IndexMode.ReadOnly, IndexMetadata.ReadCapabilities(info), cache);
        }

        /// <summary>
        /// Writes fresh metadata for the given format through Create-mode parameters, then returns
        /// ReadOnly parameters that share the same capabilities and cache. A test can therefore
        /// open an index it has just initialized.
        /// </summary>
        internal static IndexParameters Test_OpenReadOnly(IndexInfo info, IndexFileFormat fileFormat) {
            var capabilities = IndexCapabilities.FromFileFormat(fileFormat);
            IndexCache cache = Sytato.SearchEngine.IndexCache.None;
            IndexMetadata.WriteNew(new IndexParameters(info, IndexMode.Create, capabilities, cache));
            return new IndexParameters(info, IndexMode.ReadOnly, capabilities, cache);
        }

        /// <summary>
        /// Rejects a null info, a null capabilities and any mode other than Create, ReadOnly or
        /// Merge. The cache is not checked, and CreateNew stores null in it.
        /// </summary>
        private IndexParameters(IndexInfo info, IndexMode mode, IndexCapabilities capabilities,
            IndexCache cache) {
            if(info == null) {
                throw new ArgumentNullException("info");
            }

            if(mode != IndexMode.Create && mode != IndexMode.ReadOnly && mode != IndexMode.Merge) {
                throw new ArgumentOutOfRangeException("mode");
            }

            if(capabilities == null) {
                throw new ArgumentNullException("capabilities");
            }

            m_info = info;
            m_mode = mode;
            m_capabilities = capabilities;
            m_cache = cache;
        }
    }
}
