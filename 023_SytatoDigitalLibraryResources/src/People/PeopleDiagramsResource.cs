/*
 * Public face of a people-diagrams resource: it holds a PeopleDiagramsResourceCore and passes
 * requests for diagram names, diagrams, diagram info and titles to it. Public members check their
 * string arguments, then run the core call inside a KeepAliveScope on this resource for the length
 * of the call. Resource id, version, metadata, baggage streams and the cover image also come from
 * the core. Instances are created internally from a core, and the data itself is produced there.
 */
namespace Sytato.DigitalLibrary.Resources.People
{
	using Sytato.DataTypes;
	using Sytato.DataTypes.Specific;
	using Sytato.DigitalLibrary.Resources.Core;
	using Sytato.Globalization;
	using Sytato.Utility;
	using Sytato.Utility.Threading;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.IO;
	using System.Linq;

	public sealed class PeopleDiagramsResource : StandardResource
	{
		#region Private Fields

		private readonly PeopleDiagramsResourceCore m_core;

		#endregion Private Fields

		#region Public Methods

		[Obsolete ( "Use GetDiagramNames(string, IEnumerable<string>)" )]
		public ReadOnlyCollection<string> GetDiagramNames ( string strPersonId )
		{
			if ( strPersonId == null )
				throw new ArgumentNullException ( "strPersonId" );

			// Passes null tags to the core, while the newer overload requires a tag list.
			using ( new KeepAliveScope ( this ) )
				return Core.GetDiagrams ( strPersonId, null ).ToList ().AsReadOnly ();
		}

		public ReadOnlyCollection<string> GetDiagramNames ( string strPersonId, IEnumerable<string> tags )
		{
			if ( strPersonId == null )
				throw new ArgumentNullException ( "strPersonId" );

			if ( tags == null )
				throw new ArgumentNullException ( "tags" );

			using ( new KeepAliveScope ( this ) )
				return Core.GetDiagrams ( strPersonId, tags.ToReadOnlyCollection () ).ToReadOnlyCollection ();
		}

		/// <summary>
		/// The diagram with its nodes, none of them the current person's (the handouts draw a diagram for no one
		/// person).
		/// </summary>
		public BiblicalDiagramModel GetDiagram ( string strDiagram, Culture culture, Func<BibleKnowledgebaseReference, string> getPreferredName, IWorkState state )
		{
			// Forwards with a null current person and bIncludeNodes true, so the full overload
			// below does the null check and opens the scope.
			return GetDiagram ( strDiagram, culture, getPreferredName, state, null, true );
		}

		public BiblicalDiagramModel GetDiagram ( string strDiagram, Culture culture, Func<BibleKnowledgebaseReference, string> getPreferredName, IWorkState state, string strCurrentPerson )
		{
			using ( new KeepAliveScope ( this ) )
				return GetDiagram ( strDiagram, culture, getPreferredName, state, strCurrentPerson, true );
		}

		public BiblicalDiagramModel GetDiagram ( string strDiagram, Culture culture, Func<BibleKnowledgebaseReference, string> getPreferredName, IWorkState state, string strCurrentPerson, bool bIncludeNodes )
		{
			if ( strDiagram == null )
				throw new ArgumentNullException ( "strDiagram" );

			// Only strDiagram is required; strCurrentPerson, culture, the name callback and the
			// state reach the core unchecked.
			using ( new KeepAliveScope ( this ) )
				return Core.GetDiagram ( strDiagram, culture, getPreferredName, state, strCurrentPerson, bIncludeNodes );
		}

		public BiblicalPeopleDiagramInfo GetDiagramInfo ( string strDiagram, Culture culture, IWorkState state )
		{
			if ( strDiagram == null )
				throw new ArgumentNullException ( "strDiagram" );

			using ( new KeepAliveScope ( this ) )
				return Core.GetDiagramInfo ( strDiagram, culture, state );
		}

		public string GetDiagramTitle ( string strDiagram, Culture culture, IWorkState state )
		{
			if ( strDiagram == null )
				throw new ArgumentNullException ( "strDiagram" );

			using ( new KeepAliveScope ( this ) )
				return Core.GetDiagramTitle ( strDiagram, culture, state );
		}

		#endregion Public Methods

		#region Public Overridden Properties

		public override string ResourceId
		{
			get { using ( new KeepAliveScope ( this ) ) return m_core.ResourceId; }
		}

		public override string Version
		{
			get
			{
				using ( new KeepAliveScope ( this ) ) return m_core.ResourceVersion;
			}
		}

		#endregion Public Overridden Properties

		#region Protected Overridden Methods

		protected override Stream OpenBaggageCore ( string strPath )
		{
			// The stream outlives this call, so it is wrapped with KeepAliveStream in place of a
			// scope that would end when the method returns.
			return KeepAliveStream.Wrap ( m_core.GetBaggageStream ( strPath ), this );
		}

		protected override IResourceMetadata GetResourceMetadata ()
		{
			using ( new KeepAliveScope ( this ) )
				return m_core.GetResourceMetadata ();
		}

		protected override byte[] GetCoverImage ()
		{
			using ( new KeepAliveScope ( this ) )
				return Resources.Core.Ldls3XmlMetadataResource.GetCoverImage ( m_core.GetResourceDocumentXml, m_core.GetBaggageStream );
		}

		#endregion Protected Overridden Methods

		#region Non-Public Members

		/// <summary>
		/// Same object as m_core; the public methods go through this property, the overrides use
		/// the field directly.
		/// </summary>
		private PeopleDiagramsResourceCore Core { get { return m_core; } }

		#endregion Non-Public Members

		#region Internal Constructors

		internal PeopleDiagramsResource ( PeopleDiagramsResourceCore core )
		{
			m_core = core;
		}

		#endregion Internal Constructors
	}
}
