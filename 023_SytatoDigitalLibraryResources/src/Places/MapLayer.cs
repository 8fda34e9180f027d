/*
 * Represents one content layer of a map, identified by its baggage name in the maps resource core.
 * The constructor checks its arguments and infers the content type from the name's extension.
 * GetContentStream opens the named baggage under a keep-alive scope on the resource.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Places
{
    public sealed class MapLayer
    {
        #region Services
        /// <summary>
        /// Each call opens a new stream, which the caller is left to dispose.
        /// </summary>
        public Stream GetContentStream()
        {
            using (new KeepAliveScope(m_resource))
                return m_core.GetBaggageStream(m_strLayerName);
        }
        #endregion

        #region Properties
        public MapLayerContentType ContentType
        {
            get { return m_typeContent; }
        }

        /// <summary>
        /// Whatever collection was passed in, since the constructor does not null-check
        /// reservedRegions.
        /// </summary>
        public ReadOnlyCollection<BiblicalRegion> ReservedRegions
        {
            get { return m_reservedRegions; }
        }
        #endregion

        #region Privates/internals
        internal MapLayer(MapsResource resource, MapsResourceCore core, String strLayerName, ReadOnlyCollection<BiblicalRegion> reservedRegions)
        {
            if (resource == null) throw new ArgumentNullException("resource");
            if (core == null) throw new ArgumentNullException("core");
            if (strLayerName == null) throw new ArgumentNullException("strLayerName");
            // An empty name is rejected separately because it would match no baggage.
            if (strLayerName == "") throw new ArgumentException("strLayerName");

            m_resource = resource;
            m_core = core;
            m_strLayerName = strLayerName;
            m_reservedRegions = reservedRegions;
            // The comparison ignores case: "Base.XAML" gives Xaml, while "base.png" or a name
            // without an extension gives BinaryImage.
            m_typeContent = m_strLayerName.ToLowerInvariant().EndsWith(".xaml")
                ? MapLayerContentType.Xaml
                : MapLayerContentType.BinaryImage;
        }

        private readonly MapsResource m_resource;
        private readonly MapsResourceCore m_core;
        private readonly String m_strLayerName;
        private readonly ReadOnlyCollection<BiblicalRegion> m_reservedRegions;
        private readonly MapLayerContentType m_typeContent;
        #endregion
    }
}
