using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
    /// <summary>
    /// Thin wrapper over a core object: every member forwards to the core inside a keep-alive
    /// scope, so the resource is not released in the middle of a call.
    /// </summary>
    public sealed class GrammaticalRelationshipsResource : StandardResource, IGrammaticalRelationships
    {
        private readonly GrammaticalRelationshipsResourceCore m_core;

        public override string ResourceId
        {
            get
            {
                string strResourceId;

                // The scope is held only while the core is read, so the wrapper stays alive until
                // the value has been copied out.
                using (new KeepAliveScope(this))
                {
                    strResourceId = m_core.ResourceId;
                }

                return strResourceId;
            }
        }

        public override string Version
        {
            get
            {
                string strResourceVersion;

                using (new KeepAliveScope(this))
                {
                    strResourceVersion = m_core.ResourceVersion;
                }

                return strResourceVersion;
            }
        }

        protected override System.IO.Stream OpenBaggageCore(string strPath)
        {
            // The stream may be read after this method returns, so the wrapper ties this
            // resource's lifetime to the stream instead of using a scope.
            return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
        }

        protected override IResourceMetadata GetResourceMetadata()
        {
            IResourceMetadata dtrMetadata;

            using (new KeepAliveScope(this))
            {
                dtrMetadata = m_core.GetResourceMetadata();
            }

            return dtrMetadata;
        }

        protected override byte[] GetCoverImage()
        {
            byte[] arrCoverImage;

            using (new KeepAliveScope(this))
            {
                // Both core members are passed as delegates, so they are invoked inside the scope
                // below rather than here.
                arrCoverImage = Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
            }

            return arrCoverImage;
        }

        internal GrammaticalRelationshipsResource(GrammaticalRelationshipsResourceCore core)
        {
            m_core = core;
        }

        private GrammaticalRelationshipsResourceCore Core { get { return m_core; } }

        #region IGrammaticalRelationships Members

        /// <summary>
        /// Get all of the contexts within a reference range in which a lemma is used
        /// </summary>
        /// <param name="refLemma">The lemma whose contexts should be returned</param>
        /// <param name="referenceRange">The range within which to look for contexts</param>
        /// <param name="state">Interface used to trace the progress of the operation and allow for the cancellation of it</param>
        /// <returns>A list of contexts in which the lemma was found</returns>
        public ReadOnlyCollection<GrammaticalContext> GetLemmaHitsByContext(LemmaReference refLemma, ReferenceRange referenceRange, IWorkState state)
        {
            // The range is not checked here, so a null range goes through to the core unchanged.
            if (refLemma == null) throw new System.ArgumentNullException("refLemma");
            if (state == null) throw new System.ArgumentNullException("state");

            ReadOnlyCollection<GrammaticalContext> readOnlyCollection;

            using (new KeepAliveScope(this))
            {
                // The result is returned after the scope ends, so it must not depend on this
                // resource staying alive.
                readOnlyCollection = Core.GetLemmaHitsByContext(refLemma, referenceRange, state);
            }

            return readOnlyCollection;
        }

        /// <summary>
        /// Gets all of the constituents within a reference range in which a lemma is used
        /// </summary>
        /// <param name="refLemma">The lemma whose constituents should be retrieved</param>
        /// <param name="referenceRange">The range in which to look for the lemma</param>
        /// <param name="state">Interface used to trace the progress of the operation and allow for the cancellation of it</param>
        /// <returns>A list of constituents in the range containing the lemma</returns>
        public ReadOnlyCollection<GrammaticalConstituent> GetLemmaHitsByConstituent(LemmaReference refLemma, ReferenceRange referenceRange, IWorkState state)
        {
            // As with contexts, only the lemma and the work state are required; the range is
            // passed through as given.
            if (refLemma == null) throw new System.ArgumentNullException("refLemma");
            if (state == null) throw new System.ArgumentNullException("state");

            ReadOnlyCollection<GrammaticalConstituent> readOnlyCollection;

            using (new KeepAliveScope(this))
            {
                readOnlyCollection = Core.GetLemmaHitsByConstituent(refLemma, referenceRange, state);
            }

            return readOnlyCollection;
        }

        /// <summary>
        /// Gets all of the prepositions within a reference range in which a lemma is used
        /// </summary>
        /// <param name="refLemma">The lemma whose prepositions should be retrieved</param>
        /// <param name="referenceRange">The range in which to look for the lemma</param>
        /// <param name="state">Interface used to trace the progress of the operation and allow for the cancellation of it</param>
        /// <returns>A list of prepositions in the range containing the lemma</returns>
        public ReadOnlyCollection<GrammaticalPreposition> GetLemmaHitsByPreposition(LemmaReference refLemma, ReferenceRange referenceRange, IWorkState state)
        {
            // Same contract as the other lemma queries: a null lemma or null state throws before
            // the core is touched.
            if (refLemma == null) throw new System.ArgumentNullException("refLemma");
            if (state == null) throw new System.ArgumentNullException("state");

            ReadOnlyCollection<GrammaticalPreposition> readOnlyCollection;

            using (new KeepAliveScope(this))
            {
                readOnlyCollection = Core.GetLemmaHitsByPreposition(refLemma, referenceRange, state);
            }

            return readOnlyCollection;
        }

        /// <summary>
        /// Gets the analysis text for this resource.
        /// </summary>
        public string Analysis
        {
            get
            {
                string analysis;

                using (new KeepAliveScope(this))
                {
                    analysis = Core.Analysis;
                }

                return analysis;
            }
        }

        /// <summary>
        /// Gets the visualization resource associated with the grammatical relationships resource.
        /// </summary>
        public string GetAssociatedResourceId()
        {
            string visualizationResourceId;

            using (new KeepAliveScope(this))
            {
                // Returns the id of the linked visualization resource rather than the resource
                // itself, so callers must open it separately.
                visualizationResourceId = Core.GetAssociatedVisualizationResourceId();
            }

            return visualizationResourceId;
        }

        #endregion

    }
}
