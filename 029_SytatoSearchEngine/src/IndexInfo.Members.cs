using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// The public half of IndexInfo: each member checks its arguments and hands on to the abstract
    /// core; it also keeps the document metadata that SearchUtility.CacheDocumentMetadata caches.
    /// </summary>
    public abstract partial class IndexInfo
    {
        protected IndexInfo()
        {
        }

        /// <summary>For storages that keep the base name here (a clone passes its original).</summary>
        protected IndexInfo(string strBaseName)
        {
            m_strBaseName = strBaseName ?? throw new ArgumentNullException("strBaseName");
        }

        protected IndexInfo(IndexInfo info)
            : this(info.BaseName)
        {
        }

        /// <summary>A short name of the index, used in messages and exceptions.</summary>
        public virtual string BaseName
        {
            get { return m_strBaseName; }
        }

        public IndexInfo Clone()
        {
            return CloneCore();
        }

        public Scope TryLockRead(out bool bLocked)
        {
            return TryLockReadCore(out bLocked);
        }

        public Scope TryLockWrite(out bool bLocked)
        {
            return TryLockWriteCore(out bLocked, false);
        }

        public Scope TryLockWrite(out bool bLocked, bool bForceCreate)
        {
            return TryLockWriteCore(out bLocked, bForceCreate);
        }

        public Stream OpenStream(IndexComponent component, IndexMode mode)
        {
            if (component == null)
                throw new ArgumentNullException("component");
            return OpenStreamCore(component, mode);
        }

        public IDbConnection OpenConnection(IndexComponent component, IndexMode mode)
        {
            if (component == null)
                throw new ArgumentNullException("component");
            return OpenConnectionCore(component, mode);
        }

        /// <summary>
        /// A shared read-only view of a component, or null when this kind of index has none.
        /// </summary>
        public virtual SafeBuffer GetMemoryMappedFileView(IndexComponent component, IndexMode mode)
        {
            return null;
        }

        /// <summary>
        /// Deletes the index, unless a reader or writer holds it.
        /// </summary>
        public bool Delete()
        {
            bool bLocked;
            using (TryLockWrite(out bLocked))
            {
                if (!bLocked)
                    return false;
                Dispose(true);
                return UnsafeDeleteCore();
            }
        }

        /// <summary>
        /// True when the index exists and its metadata can be read.
        /// </summary>
        public bool IsValid()
        {
            if (!Exists)
                return false;
            try
            {
                IndexMetadata.Read(this);
                return true;
            }
            catch (CorruptIndexException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }

        internal void UnsafeCacheDocumentMetadata()
        {
            if (m_cachedDocumentMetadata == null)
                m_cachedDocumentMetadata = new DocumentMetadataManager(IndexParameters.OpenReadOnly(this));
        }

        internal IDocumentMetadataManager UnsafeGetCachedDocumentMetadata()
        {
            return m_cachedDocumentMetadata;
        }

        internal void UnsafeFreeDocumentMetadata()
        {
            DisposableUtility.DisposeObject(ref m_cachedDocumentMetadata);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                UnsafeFreeDocumentMetadata();
        }

        IDocumentMetadataManager m_cachedDocumentMetadata;
        readonly string m_strBaseName;
    }
}
