/*
 * An immutable value that describes one downloadable resource: its id, version, published date, an
 * optional size and the list of download URIs. The URIs are copied into a read-only list when the
 * value is built.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Because this is a struct, default(ResourceDownloadInfo) bypasses the constructor and has a
    /// null Uris collection.
    /// </summary>
    public struct ResourceDownloadInfo
    {
        private readonly string m_strResourceId;
        private readonly string m_strVersion;
        private readonly DateTime m_dtPublished;
        private readonly ReadOnlyCollection<Uri> m_listUris;
        /// <summary>
        /// Size is nullable and is passed through as given, with no fallback value.
        /// </summary>
        private readonly long? m_nSize;

        public ResourceDownloadInfo(string strResourceId, string strVersion, DateTime dtPublished, long? nSize, IEnumerable<Uri> seqUris)
        {
            m_strResourceId = strResourceId;
            m_strVersion = strVersion;
            m_dtPublished = dtPublished;
            // Copying with ToList detaches the list from the source sequence, and a null seqUris
            // throws ArgumentNullException here.
            m_listUris = seqUris.ToList().AsReadOnly();
            m_nSize = nSize;
        }

        public string ResourceId
        {
            get { return m_strResourceId; }
        }

        public string Version
        {
            get { return m_strVersion; }
        }

        public ReadOnlyCollection<Uri> Uris
        {
            get { return m_listUris; }
        }

        public DateTime PublishedDate
        {
            get { return m_dtPublished; }
        }

        public long? Size
        {
            get { return m_nSize; }
        }
    }
}
