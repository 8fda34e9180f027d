/*
 * Serves place data from a Bible knowledge base: the Kind override marks it as the Location kind,
 * and its methods hand requests for place points, regions and nearby locations to the core inside
 * a KeepAliveScope. Place references are checked for null and passed to ValidateKind before the
 * core is queried.
 */
namespace Sytato.DigitalLibrary.Resources.Places
{
	using JetBrains.Annotations;
	using Sytato.DataTypes.Specific;
	using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
	using Sytato.Globalization;
	using Sytato.Utility;
	using System;
	using System.Collections.ObjectModel;

	public sealed class PlacesResource : BibleKnowledgebaseResource
	{
		#region Private Overridden Properties

		protected override BibleKnowledgebaseKind Kind { get { return BibleKnowledgebaseKind.Location; } }

		#endregion Private Overridden Properties

		#region Public Methods

		[NotNull]
		public ReadOnlyCollection<BiblicalPlacePoint> GetPlacePoints ()
		{
			// Uses the current culture; the internal overload takes a culture explicitly and
			// rejects null.
			return GetPlacePoints ( Culture.Current );
		}

		[NotNull]
		internal ReadOnlyCollection<BiblicalPlacePoint> GetPlacePoints ( [NotNull] Culture culture )
		{
			if ( culture == null )
				throw new ArgumentNullException ( "culture" );

			using ( new KeepAliveScope ( this ) )
				return Core.GetPlacePoints ( culture );
		}

		[NotNull]
		public ReadOnlyCollection<BiblicalRegion> GetRegions ( [NotNull] BibleKnowledgebaseReference placeId )
		{
			if ( placeId == null )
				throw new ArgumentNullException ( "placeId" );

			// Null is rejected first, then the reference's kind goes to ValidateKind before any
			// core call.
			ValidateKind ( placeId.Kind );

			using ( new KeepAliveScope ( this ) )
				return Core.GetRegions ( placeId );
		}

		[NotNull]
		public ReadOnlyCollection<BibleKnowledgebaseReference> GetNearbyLocations ( [NotNull] BibleKnowledgebaseReference placeId )
		{
			if ( placeId == null )
				throw new ArgumentNullException ( "placeId" );

			ValidateKind ( placeId.Kind );

			using ( new KeepAliveScope ( this ) )
				return Core.GetNearbyLocations ( placeId );
		}

		#endregion Public Methods

		#region Construction

		internal PlacesResource ( BibleKnowledgebaseResourceCore core )
			: base ( core )
		{
		}

		#endregion Construction
	}
}
