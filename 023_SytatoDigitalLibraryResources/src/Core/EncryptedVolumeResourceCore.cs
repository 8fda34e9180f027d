/*
 * Base for resource cores backed by an EncryptedVolume. It holds the volume, and from it builds
 * index info and one shared searcher for search. It also builds a pool of read-only SQLite
 * connectors for data. Subclasses call SetIndexName and SetDatabaseName once each: CreateSearcher
 * and CreateConnector throw InvalidOperationException unless the matching setter ran first.
 * Metadata and driver-specific XML are read as baggage streams from the volume. Dispose releases
 * the pool, searcher, index info and volume in that order, then calls the base disposal.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Xml;
using JetBrains.Annotations;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary.Resources.Core
{
    internal abstract class EncryptedVolumeResourceCore : ResourceCore
    {
        /// <summary>
        /// Guards the lazy creation of m_searcher so concurrent CreateSearcher calls build only one
        /// searcher.
        /// </summary>
        private readonly object m_searcherLock;
        /// <summary>
        /// Null until SetDatabaseName builds it; CreateConnector borrows from it.
        /// </summary>
        private ObjectPool<IConnector> m_poolConnectors;
        private EncryptedVolume m_volume;
        /// <summary>
        /// Null until SetIndexName; CreateSearcher needs it to build the searcher.
        /// </summary>
        private IndexInfo m_indexInfo;
        private Searcher m_searcher;

        protected EncryptedVolumeResourceCore()
        {
        }

        protected EncryptedVolumeResourceCore(EncryptedVolume volume)
        {
            // The volume is required here; the lock object is created alongside it.
            if (volume == null)
                throw new ArgumentNullException(nameof(volume));

            m_searcherLock = new object();
            m_volume = volume;
        }

        /// <summary>
        /// Opens the volume at the path under the licence manager for the driver, as the driver's own
        /// CreateResourceCore does: null unless the volume opens, the driver reads its driver name and
        /// version, and the id and version (where given) match.
        /// </summary>
        protected static EncryptedVolume OpenVolume(EncryptedVolumeResourceDriver driver, LicenseManager licenseManager, string strPath, string strResourceId, string strResourceVersion)
        {
            EncryptedVolume volume = EncryptedVolume.TryOpen(licenseManager, strPath);
            // A null id or version argument matches any volume. For example, an id argument of "A"
            // against a volume id of "B" fails the check.
            if (volume != null && driver.CanReadResourceVersion(volume) && (strResourceId == null || strResourceId == volume.ResourceId) &&
                (strResourceVersion == null || strResourceVersion == volume.ResourceVersion))
                return volume;

            // Disposes a volume that opened but failed a check, so only a matching volume is ever
            // returned open.
            DisposableUtility.Dispose(ref volume);
            return null;
        }

        internal string ResourceId
        {
            get
            {
                return m_volume.ResourceId;
            }
        }

        internal string ResourceVersion
        {
            get
            {
                return m_volume.ResourceVersion;
            }
        }

        [NotNull]
        internal IResourceMetadata GetResourceMetadata()
        {
            // Disposing the reader also closes the baggage stream, because the reader is created
            // with CloseInput set to true.
            using (XmlReader xr = GetResourceDocumentXml())
            {
                return StandardResourceMetadataUtility.MetadataFromXmlReader(ResourceId, xr);
            }
        }
        
        [NotNull]
        protected internal XmlReader GetResourceDocumentXml()
        {
            // A missing metadata file is a hard failure, unlike driver-specific.xml, whose absence
            // yields null.
            Stream sm = GetBaggageStream("this.metadata.xml");
            if (sm == null)
                throw new ResourceFailureException(ResourceId, "", "Failure opening 'this.metadata.xml'.");
            return XmlReader.Create(sm, new XmlReaderSettings { CloseInput = true, IgnoreWhitespace = true});
        }

        [CanBeNull]
        protected XmlReader GetDriverSpecificXml()
        {
            Stream sm = GetBaggageStream("driver-specific.xml");
            if (sm != null)
            {
                return XmlReader.Create(sm, new XmlReaderSettings { CloseInput = true, IgnoreWhitespace = true });
            }
            return null;
        }

        [CanBeNull]
        protected internal Stream GetBaggageStream(string strBaggagePath)
        {
            VerifyNotDisposed();
            Stream sm;
            // Returns whatever stream TryOpenStream produced; the callers in this class treat null
            // as "not present".
            Volume.TryOpenStream(strBaggagePath, out sm);
            return sm;
        }

        protected EncryptedVolume Volume
        {
            get
            {
                return m_volume;
            }
        }

        protected void SetIndexName(string name)
        {
            VerifyNotDisposed();
            // A second call throws, so the index info is never replaced once searchers may depend
            // on it.
            if (m_indexInfo != null)
                throw new InvalidOperationException("SetIndexName can only be called once.");
            m_indexInfo = new EncryptedVolumeIndexInfo(m_volume, name);
        }
        protected Searcher CreateSearcher()
        {
            if (m_indexInfo == null)
                throw new InvalidOperationException("SetIndexName must be called before CreateSearcher.");

            lock (m_searcherLock)
            {
                // The first call caches document metadata and builds the shared searcher under the
                // lock; later calls reuse it.
                if (m_searcher == null)
                {
                    SearchUtility.CacheDocumentMetadata(m_indexInfo);
                    m_searcher = new Searcher(m_indexInfo, CacheOptions.None);
                }
                // Callers receive a clone, never the shared instance, which stays with this object
                // until Dispose.
                return m_searcher.Clone();
            }
        }

        protected void SetDatabaseName(string strName)
        {
            VerifyNotDisposed();
            // Only one pool per core; a second call throws before any connection string is built.
            if (m_poolConnectors != null)
                throw new InvalidOperationException("SetDatabaseName can only be called once.");
            m_poolConnectors = CreateConnectorPool(strName);
            // The hook runs after the pool exists, so overrides can already call CreateConnector.
            OnSetDatabaseName(strName);
        }

        protected virtual void OnSetDatabaseName(string strName)
        {
        }

        protected string GetConnectionString(string strDatabaseName)
        {
            string strFileNameDataSource = m_volume.CreateCerodConnectionStringDataSource(strDatabaseName);
            // A null data source becomes a ResourceFailureException naming the database; otherwise
            // the string is made read-only.
            if (strFileNameDataSource == null)
                throw new ResourceFailureException(ResourceId, "", StringUtility.FormatInvariant("Failure opening {0}.", strDatabaseName));
            return strFileNameDataSource.CreateReadOnlyConnectionString();
        }

        protected ObjectPool<IConnector> CreateConnectorPool(string strDatabaseName)
        {
            string strConnectionString = GetConnectionString(strDatabaseName);

            // Each new pooled connector wraps its own SQLiteConnection on the same connection
            // string and is given the pool.
            ConnectorPoolableObjectFactory factory = new ConnectorPoolableObjectFactory(
                pool => new PoolableConnector(new SQLiteConnection(strConnectionString), pool)
                );

            // Up to 1000 connectors may be borrowed at once; a borrower beyond that blocks until
            // one comes back, and at most one idle connector is kept.
            ObjectPoolConfig config = new ObjectPoolConfig()
            {
                WhenExhaustedAction = Utility.WhenExhaustedAction.Block,
                MaxActive = 1000,
                MaxIdle = 1,
            };
            return new ObjectPool<IConnector>(factory, config);
        }

        protected IConnector CreateConnector()
        {
            if (m_poolConnectors == null)
                throw new InvalidOperationException("SetDatabaseName must be called before CreateConnector.");

            return m_poolConnectors.BorrowObject();
        }

        protected override void Dispose(bool bDisposing)
        {
            // The finally block makes base.Dispose run even if releasing one of the fields throws.
            try
            {
                if (bDisposing)
                {
                    DisposableUtility.Dispose(ref m_poolConnectors);
                    DisposableUtility.Dispose(ref m_searcher);
                    DisposableUtility.Dispose(ref m_indexInfo);
                    DisposableUtility.Dispose(ref m_volume);
                }
            }
            finally
            {
                base.Dispose(bDisposing);
            }
        }
    }
}
