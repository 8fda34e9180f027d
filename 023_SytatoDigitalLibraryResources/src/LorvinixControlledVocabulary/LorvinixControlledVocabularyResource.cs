/*
 * Public face of a controlled-vocabulary resource that forwards each request to a shared core
 * object. Every call into the core except the baggage stream is made inside a KeepAliveScope on
 * this wrapper. The baggage stream is instead returned wrapped by KeepAliveStream together with
 * this wrapper.
 */
using System.Collections.ObjectModel;
using System.IO;
using JetBrains.Annotations;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public sealed class LorvinixControlledVocabularyResource : StandardResource
	{
		internal LorvinixControlledVocabularyResource(LorvinixControlledVocabularyResourceCore core)
		{
			m_core = core;
		}

		public override string ResourceId
		{
			get
			{
				using (new KeepAliveScope(this))
					return m_core.ResourceId;
			}
		}

		public override string Version
		{
			get
			{
				using (new KeepAliveScope(this))
					return m_core.ResourceVersion;
			}
		}

		protected override Stream OpenBaggageCore(string strPath)
		{
			// The stream outlives this call, so it is wrapped with this wrapper instead of using a
			// KeepAliveScope.
			return KeepAliveStream.Wrap(m_core.GetBaggageStream(strPath), this);
		}

		protected override IResourceMetadata GetResourceMetadata()
		{
			using (new KeepAliveScope(this))
			{
				return m_core.GetResourceMetadata();
			}
		}

		protected override byte[] GetCoverImage()
		{
			using (new KeepAliveScope(this))
			{
				// The core's methods are passed as delegates, so the shared
				// Ldls3XmlMetadataResource helper reads the document XML and baggage on demand.
				return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
			}
		}

		private LorvinixControlledVocabularyResourceCore Core
		{
			get { return m_core;}
		}

		[CanBeNull]
		public Concept GetConcept(string strId)
		{
			return GetConcept(strId, Globalization.Culture.Current);
		}

		/// <summary>
		/// Returns null when the core finds no concept; strId must be non-null.
		/// </summary>
		[CanBeNull]
		public Concept GetConcept(string strId, Culture culture)
		{
			if(strId == null)
			{
				throw new System.ArgumentNullException("strId");
			}
			using (new KeepAliveScope(this))
				return Core.GetConcept(strId, culture);
		}

		/// <summary>
		/// state must be non-null; if it is already canceled, an empty collection is returned
		/// without querying the core.
		/// </summary>
		public ReadOnlyCollection<ConceptQueryResult> FindConcepts(ConceptQuery query, IWorkState state)
		{
			if (query == null)
				throw new System.ArgumentNullException("query");
			using (new KeepAliveScope(this))
				return state.Canceled ? ListUtility.CreateReadOnlyCollection<ConceptQueryResult>() : Core.FindConcepts(query, state);
		}

		private readonly LorvinixControlledVocabularyResourceCore m_core;
	}
}
