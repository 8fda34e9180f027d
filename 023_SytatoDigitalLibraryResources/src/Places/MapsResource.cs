using System;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.RichText;
using Sytato.Utility;
using Sytato.RichText;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;

namespace Sytato.DigitalLibrary.Resources.Places
{
    /// <summary>
    /// The maps resource.
    /// </summary>
    public sealed class MapsResource : StandardResource
    {
        #region Constants
        /// <summary>
        /// Key of one specific map, for callers that open it directly with GetMap.
        /// </summary>
        public static readonly String BiblicalWorldReliefMapId = "BiblicalWorldRelief";
        #endregion

        #region Private fields
        private readonly MapsResourceCore m_core;
        #endregion

        #region Constructors
        internal MapsResource(MapsResourceCore core)
        {
            m_core = core;
        }
        #endregion

        #region Properties
        private MapsResourceCore Core { get { return m_core; } }

        /// <summary>
        /// Indicates if the current user language is supported by this resource.
        /// </summary>
        public Boolean SupportsCurrentUserLanguage { get { return m_core.SupportsCurrentUserLanguage; } }

        /// <summary>
        /// Indicates if the current user language is supported but is also a fallback language.
        /// </summary>
        /// <remarks>
        /// This indicates that the current user language is not true language of the returned
        /// information.
        /// </remarks>
        public Boolean CurrentUserLanguageIsFallback { get { return m_core.CurrentUserLanguageIsFallback; } }

        /// <summary>
        /// Indicates if this resource's fallback language is english. This controls if the english language
        /// is considered a fallback.
        /// </summary>
        public Boolean FallbackIsEnglish { get { return m_core.FallbackIsEnglish; } }
        #endregion

        #region Services
        /// <summary>
        /// Gets the map with the specified id.
        /// </summary>
        public Map GetMap(String strMapId)
        {
            // Only null is rejected here. An empty id is passed on to the core, unlike
            // GetMapPlaces and GetMapReferences, which also reject "".
            if (strMapId == null) throw new ArgumentNullException("strMapId");

            // Each core call runs inside a KeepAliveScope over this resource, including the
            // ResourceId and Version getters below.
            using (new KeepAliveScope(this))
                return Core.GetMap(strMapId);
        }

        /// <summary>
        /// Gets the map title with the specified id.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> GetMapTitle(String strMapId)
        {
            if (strMapId == null) throw new ArgumentNullException("strMapId");

            using (new KeepAliveScope(this))
                return Core.GetMapTitle(strMapId);
        }

        /// <summary>
        /// Gets the Ids of maps associated with the given place's Key.
        /// </summary>
        public ReadOnlyCollection<String> GetMapIds(String strPlaceId)
        {
            // An empty place id is not rejected and reaches the core as-is.
            if (strPlaceId == null) throw new ArgumentNullException("strPlaceId");

            using (new KeepAliveScope(this))
                return Core.GetMapIds(strPlaceId);
        }

        /// <summary>
        /// Gets the Ids of maps associated with the given DataTypeReference.
        /// </summary>
        public ReadOnlyCollection<String> GetMapIds(DataTypeReference reference)
        {
            if (reference == null) throw new ArgumentNullException("reference");

            using (new KeepAliveScope(this))
                return Core.GetMapIds(reference);
        }

        /// <summary>
        /// Gets places associated with a given Map's Key.
        /// </summary>
        public ReadOnlyCollection<String> GetMapPlaces(String strMapId)
        {
            if (strMapId == null) throw new ArgumentNullException("strMapId");
            if (strMapId == "") throw new ArgumentException("strMapId");

            using (new KeepAliveScope(this))
                return Core.GetMapPlaces(strMapId);
        }

        /// <summary>
        /// Gets references associated with a given Map's Key.
        /// </summary>
        public ReadOnlyCollection<DataTypeReference> GetMapReferences(String strMapId)
        {
            if (strMapId == null) throw new ArgumentNullException("strMapId");
            if (strMapId == "") throw new ArgumentException("strMapId");

            using (new KeepAliveScope(this))
                return Core.GetMapReferences(strMapId);
        }
        #endregion

        #region Private/protected methods
        public override string ResourceId { get { using (new KeepAliveScope(this)) return m_core.ResourceId; } }
        public override string Version { get { using (new KeepAliveScope(this)) return m_core.ResourceVersion; } }
        /// <summary>
        /// The returned stream is used after this method returns, so it is wrapped together with
        /// this resource instead of being guarded by a scope that ends on return.
        /// </summary>
        protected override Stream OpenBaggageCore(String strPath)
        {
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }
        protected override IResourceMetadata GetResourceMetadata()
        {
            using (new KeepAliveScope(this))
                return m_core.GetResourceMetadata();
        }

        /// <summary>
        /// The helper receives delegates, so it reads the document XML and the baggage through this
        /// core while the scope is held.
        /// </summary>
        protected override byte[] GetCoverImage()
        {
            using (new KeepAliveScope(this))
                return Ldls3XmlMetadataResource.GetCoverImage(this.m_core.GetResourceDocumentXml, this.m_core.GetBaggageStream);
        }

        #endregion
    }
}
