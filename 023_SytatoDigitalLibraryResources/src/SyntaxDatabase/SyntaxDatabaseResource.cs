/*
 * Exposes a syntax database as a resource by forwarding every query, term, template, monad-range,
 * id, version and metadata request to the core object passed to its internal constructor. Each
 * forwarded call runs inside a KeepAliveScope on this resource. The exception is baggage: the
 * stream returned from the core is passed to KeepAliveStream.Wrap along with this resource,
 * because the stream is still in use after the method returns.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.Syntax;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.SyntaxDatabase
{
	public sealed class SyntaxDatabaseResource : StandardResource
	{
		readonly SyntaxDatabaseResourceCore m_core;

		/// <summary>
		/// The resource itself and the running-query callback are passed unchanged to the core,
		/// which receives the MQL text as given.
		/// </summary>
		public SyntaxDatabaseQueryResult ExecuteQuery(string strMql, Action<SyntaxDatabaseRunningQuery> fnSetRunningQuery)
		{
			using (new KeepAliveScope(this))
			{
				return Core.ExecuteQuery(this, strMql, fnSetRunningQuery);
			}
		}

		public ReadOnlyCollection<string> GetTermList(string strFeature, string strTermType, IWorkState state)
		{
			using (new KeepAliveScope(this))
			{
				return Core.GetTermList(strFeature, strTermType, state);
			}
		}

		public SyntaxQueryOptions GetSyntaxQueryOptions()
		{
			using (new KeepAliveScope(this))
			{
				return Core.GetSyntaxQueryOptions();
			}
		}

		public ReadOnlyCollection<SyntaxQueryTemplate> GetSyntaxQueryTemplates()
		{
			using (new KeepAliveScope(this))
			{
				return Core.GetSyntaxQueryTemplates();
			}
		}

		public ReadOnlyCollection<string> GetMonadRanges(ReadOnlyCollection<DataTypeReference> references)
		{
			using (new KeepAliveScope(this))
			{
				return Core.GetMonadRanges(references);
			}
		}
		
		/// <summary>
		/// The start and end values are passed unchanged to the core's GetReferencesFromMonadRange.
		/// </summary>
		public ReadOnlyCollection<DataTypeReference> GetReferencesForMonadRange(int startRange, int endRange)
		{
			using (new KeepAliveScope(this))
			{
				return Core.GetReferencesFromMonadRange(startRange, endRange);
			}
		}

		public string GetAssociatedResourceId()
		{
			using (new KeepAliveScope(this))
			{
				return Core.GetAssociatedResourceId();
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

		protected override Stream OpenBaggageCore(string strPath)
		{
			// No scope is used here, because a scope would end on return while the caller is still
			// reading the stream.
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
				// The core's document-XML and baggage-stream methods are passed as delegates, so
				// the shared cover-image helper reads them through this core.
				return Ldls3XmlMetadataResource.GetCoverImage(m_core.GetResourceDocumentXml, m_core.GetBaggageStream);
			}
		}

		internal SyntaxDatabaseResource(SyntaxDatabaseResourceCore core)
		{
			m_core = core;
		}

		/// <summary>
		/// This returns the same object as m_core. Some members use the property and others use the
		/// field, with no difference in behaviour.
		/// </summary>
		SyntaxDatabaseResourceCore Core
		{
			get { return m_core; }
		}
	}
}
