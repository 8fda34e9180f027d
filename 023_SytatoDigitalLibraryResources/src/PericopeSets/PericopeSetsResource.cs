namespace Sytato.DigitalLibrary.Resources.PericopeSets
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.IO;
	using System.Linq;
	using Sytato.DataTypes;
	using Sytato.DataTypes.Bible;
	using Sytato.DigitalLibrary.Resources.Core;
	using Sytato.Utility;
	using Sytato.Utility.Threading;


	/// <summary>
	/// A digital library resource holding information about pericope sets.
	/// </summary>
	public sealed class PericopeSetsResource : StandardResource
	{
		#region Public Properties
		/// <summary>
		/// Gets all pericope sets in the resource, whether thematic or not.
		/// </summary>
		/// <seealso cref="PericopeSet.IsThematic"/>
		public ReadOnlyCollection<PericopeSet> AllPericopeSets
		{
			get
			{
				// Every call into the core runs inside a keep-alive scope so the resource cannot
				// be collected while the core is reading from it.
				using ( new KeepAliveScope( this ) )
					return Core.GetAllPericopeSets( this );
			}
		}

		/// <summary>
		/// Gets all thematic Bible pericope sets.
		/// </summary>
		/// <seealso cref="PericopeSet.IsThematic"/>
		public ReadOnlyCollection<PericopeSet> ThematicBiblePericopeSets
		{
			get
			{
				using ( new KeepAliveScope( this ) )
					return Core.GetThematicBiblePericopeSets( this );
			}
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets a list of all the thematic pericope sets appropriate for the given data types.
		/// </summary>
		/// <param name="seqDataTypes">A collection of data types. This may be empty, but may not be null.</param>
		/// <returns>A list of all thematic pericope sets that have one of the given data types.</returns>
		public ReadOnlyCollection<PericopeSet> GetThematicPericopeSets( IEnumerable<DataType> seqDataTypes )
		{
			// Checked before entering the keep-alive scope, so a bad argument throws without
			// touching the core.
			if ( seqDataTypes == null )
				throw new ArgumentNullException( nameof( seqDataTypes ) );

			using ( new KeepAliveScope( this ) )
				return Core.GetThematicPericopeSets( this, seqDataTypes );
		}

		/// <summary>
		/// Returns all pericopes in the given pericope set.
		/// </summary>
		/// <param name="pericopeSet">The pericope set for which to return contents. This may not be null.</param>
		/// <returns>A sequence of pericopes in the pericope set.</returns>
		/// <remarks> This method does not include pericope set entries that are not available.</remarks>
		internal ReadOnlyCollection<Pericope> GetPericopes( PericopeSet pericopeSet )
		{
			if ( pericopeSet == null )
				throw new ArgumentNullException( nameof( pericopeSet ) );

			using ( new KeepAliveScope( this ) )
				return Core.GetPericopes( pericopeSet );
		}

		/// <summary>
		/// Finds pericopes according to the specified query.
		/// </summary>
		/// <param name="seqPericopeSets">A collection of pericope sets to consider. This may be empty, but may not be <c>null</c>.</param>
		/// <param name="pericopeQuery">Indicates the search algorithm to use. This may not be <c>null</c>.</param>
		/// <returns>A list of pericopes that are found. This list will never be <c>null</c>.</returns>
		/// <remarks><para> This method does not include pericope set entries that are not available.</para></remarks>
		public ReadOnlyCollection<Pericope> FindPericopes( IEnumerable<PericopeSet> seqPericopeSets, PericopeQuery pericopeQuery )
		{
			// Both arguments are checked before the query is validated, so a null query raises
			// ArgumentNullException rather than a validation error.
			if ( seqPericopeSets == null )
				throw new ArgumentNullException( nameof( seqPericopeSets ) );
			if ( pericopeQuery == null )
				throw new ArgumentNullException( nameof( pericopeQuery ) );

			string strErrorMessage;
			// The query validates itself; its error message becomes the ArgumentException text, so
			// an invalid query fails here before any search work starts.
			if ( !pericopeQuery.ValidateQuery( out strErrorMessage ) )
				throw new ArgumentException( strErrorMessage, nameof(pericopeQuery) );

			using ( new KeepAliveScope( this ) )
				return Core.FindPericopes( seqPericopeSets, pericopeQuery );
		}

		/// <summary>
		/// Expands a collection of references based on a Bible data type into a sequence only containing pericopes from a particular set.
		/// </summary>
		/// <param name="state">The <c>IWorkState</c> the process should report its progress to. This can be <c>null</c>.</param>
		/// <param name="pericopeSet">The pericope set for which to compute the list. This may not be null.</param>
		/// <param name="seqReferences">A list of references. This may be empty, but may not be null.</param>
		/// <returns>The sequence of pericopes and references that results from expanding these references to pericopes.</returns>
		/// <remarks>This function should always take roughly the same amount of time, regardless of the number of references it expands.</remarks>
		/// <exception cref="IOException">An IO error occurred while computing these references.</exception>
		public ReadOnlyCollection<PericopeOrReference> ExpandBibleReferencesToPericopes( PericopeSet pericopeSet, IEnumerable<DataTypeReference> seqReferences, IWorkState state )
		{
			if ( pericopeSet == null )
				throw new ArgumentNullException( nameof( pericopeSet ) );
			if ( seqReferences == null )
				throw new ArgumentNullException( nameof( seqReferences ) );
			// Only Bible sets can be expanded; the type test also rejects a set whose data type is
			// null.
			if ( !( pericopeSet.DataType is BibleDataType ) )
				throw new ArgumentException( "Must use a Bible pericope set", nameof( pericopeSet ) );

			using ( new KeepAliveScope( this ) )
				return Core.ExpandBibleReferencesToPericopes( pericopeSet, seqReferences, state );
		}
		#endregion

		#region Core methods
		/// <summary>
		/// Initializes the <c>PericopeSetsResource</c>.
		/// </summary>
		internal PericopeSetsResource( PericopeSetsResourceCore core )
		{
			// The core is stored without a null check, so every later member assumes a non-null
			// core.
			m_core = core;
		}

		private PericopeSetsResourceCore Core
		{
			get
			{
				return m_core;
			}
		}
		#endregion

		#region StandardResource Members
		/// <summary> Returns the unique ID for this library resource. </summary>
		public override string ResourceId
		{
			get
			{
				// Even simple identity values go through the keep-alive scope, keeping the rule
				// that every core access happens while the resource is held alive.
				using ( new KeepAliveScope( this ) )
					return m_core.ResourceId;
			}
		}

		/// <summary>
		/// Returns the version of this resource. The contract for this method is the same as 
		/// the Sytato DLS platform. For more information about what version numbers should
		/// be in what format, see the documentation for <see cref="IResourceVersioning.Version"/>.
		/// </summary>
		public override string Version
		{
			get
			{
				using ( new KeepAliveScope( this ) )
					return m_core.ResourceVersion;
			}
		}

		/// <summary>
		/// Opens a stream into the baggage within this resource, if it exists.
		/// </summary>
		/// <param name="strPath">The path (no '..', '/' or '\' characters) within the baggage.</param>
		/// <returns> The baggage, or <c>null</c> if no such baggage exists.</returns>
		/// <remarks><para>
		/// It is expected that strPath be non-null and not contain either ".." nor "\" nor "/".
		/// </para><para>
		/// As long as the returned stream has at least one reference (e.g. it hasn't been both disposed
		/// and garbage collected or had its Dispose method called) this instance will remain in memory.
		/// </para></remarks>
		protected override Stream OpenBaggageCore( string strPath )
		{
			// The stream is wrapped rather than opened in a keep-alive scope, because it outlives
			// this call; the wrapper holds the resource alive until the stream is released.
			return KeepAliveStream.Wrap( m_core.GetBaggageStream( strPath ), this );
		}

		/// <summary>
		/// Gets the metadata embedded in the resource itself.
		/// </summary>
		/// <returns>Returns all of the embedded resource metadata.</returns>
		protected override IResourceMetadata GetResourceMetadata()
		{
			using ( new KeepAliveScope( this ) )
				return m_core.GetResourceMetadata();
		}

		/// <summary>
		/// Returns the cover image for this resource, if it exists.
		/// </summary>
		/// <returns>The cover image, or <c>null</c> if no cover image exists.</returns>
		/// <remarks>The first call to this function may be slow.</remarks>
		protected override byte[] GetCoverImage()
		{
			using ( new KeepAliveScope( this ) )
				return Ldls3XmlMetadataResource.GetCoverImage( m_core.GetResourceDocumentXml, m_core.GetBaggageStream );
		}
		#endregion

		#region Private members
		private readonly PericopeSetsResourceCore m_core;
		#endregion
	}
}
