using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.Excerpts
{
	/// <summary>
	/// Represents a resource containing excerpts.
	/// </summary>
	public sealed class ExcerptResource : StandardResource
	{
		/// <summary>
		/// Every public member routes through this core inside a KeepAliveScope so the resource
		/// stays usable for the duration of the call.
		/// </summary>
		private readonly ExcerptResourceCore m_core;

		internal ExcerptResource(ExcerptResourceCore core)
		{
			m_core = core;
		}

		private ExcerptResourceCore Core
		{
			get { return m_core; }
		}

		/// <summary>
		/// Gets the ids of all excerpts in this resource.
		/// </summary>
		/// <returns>
		/// A list of excerpt-IDs.
		/// </returns>
		public ReadOnlyCollection<String> GetExcerptIds()
		{
			using (new KeepAliveScope(this))
			{
				return this.Core.GetExcerptIds();
			}
		}

        /// <summary>
        /// Returns the ids of the excerpts whose references match the reference list provided.
        /// </summary>
        /// <param name="seqReferences">The list of references to match.</param>
        /// <returns>The ids of the excerpts that match the provided list.</returns>
        public ReadOnlyCollection<string> GetExcerptIds(IEnumerable<DataTypeReference> seqReferences)
        {
            // Only null is rejected here; an empty sequence is passed to the core unchanged.
            if (seqReferences == null)
            {
                throw new ArgumentNullException("seqReferences");
            }

            using (new KeepAliveScope(this))
            {
                return this.Core.GetExcerptIds(seqReferences);
            }
        }

	    /// <summary>
		/// Gets a specific excerpt.
		/// </summary>
		/// <param name="resourceManager">The resource manager.</param>
		/// <param name="strExcerptId">The id of the excerpt to create.</param>
		/// <returns>The requested excerpt.</returns>
		public Excerpt GetExcerptFromExcerptId(ResourceManager resourceManager, string strExcerptId)
		{
			using (new KeepAliveScope(this))
			{
				return this.Core.GetExcerptFromExcerptId(resourceManager, strExcerptId);
			}
		}

		/// <summary>
        /// Searches for excerpts that match the given reference.
        /// </summary>
        /// <param name="catalog">The catalog to search within.</param>
        /// <param name="resourceManager">The resource manager.</param>
		/// <param name="reference">The reference to search for.</param>
		/// <param name="nMaxResults">The max number of results to return.</param>
		/// <returns>The list of matching excerpts.</returns>
        public ReadOnlyCollection<Excerpt> GetExcerpts(LibraryCatalog catalog, ResourceManager resourceManager, DataTypeReference reference, int nMaxResults)
		{
            // ResourceManager is not checked here; only catalog and reference are required before
            // the core is reached.
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }
            
            using (new KeepAliveScope(this))
			{
			    return this.Core.GetExcerpts(catalog, resourceManager, reference, nMaxResults);
			}
		}

        /// <summary>
        /// Searches for excerpts that match the given full-text query.
        /// </summary>
        /// <param name="catalog">The catalog to search within.</param>
        /// <param name="resourceManager">The resource manager.</param>
        /// <param name="strQuery">The query to search for.</param>
        /// <param name="nMaxResults">The max number of results to return.</param>
        /// <param name="workState">The object to keep up with the progress of the search.</param>
        /// <returns>The list of matching excerpts.</returns>
        public ReadOnlyCollection<Excerpt> GetExcerptsByFullText(
            LibraryCatalog catalog, 
            ResourceManager resourceManager, 
            string strQuery,
            int nMaxResults,
            IWorkState workState)
        {
            if (catalog == null)
            {
                throw new ArgumentNullException("catalog");
            }

            // Both null and empty queries are rejected; nMaxResults and workState are passed
            // through unchecked.
            if (String.IsNullOrEmpty(strQuery))
            {
                throw new ArgumentException("Query must be provided.", "strQuery");
            }
            
            using (new KeepAliveScope(this))
            {
                return this.Core.GetExcerptsByFullText(catalog, resourceManager, strQuery, nMaxResults, workState);
            }
        }

		public override string ResourceId
		{
			get
			{
				using (new KeepAliveScope(this))
				{
					return m_core.ResourceId;
				}
			}
		}

		public override string Version
		{
			get
			{
				using (new KeepAliveScope(this))
				{
					return m_core.ResourceVersion;
				}
			}
		}

		/// <summary>
		/// The stream outlives this call, so it is wrapped to keep the resource alive until the
		/// caller disposes the stream, rather than using a scope that would end on return.
		/// </summary>
		protected override Stream OpenBaggageCore( String strPath )
		{
			return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			using (new KeepAliveScope(this))
			{
				return m_core.GetResourceMetadata();
			}
		}

		/// <summary>
		/// Method groups are passed so the cover is read lazily from the resource XML and baggage,
		/// all inside the same keep-alive scope.
		/// </summary>
		protected override byte[] GetCoverImage()
        {
			using (new KeepAliveScope(this))
            {
                return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
            }
        }
	}
}
