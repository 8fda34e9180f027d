using System;
using JetBrains.Annotations;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
	/// <summary>
	/// A latitude and longitude coordinate of a place that may be displayed on a map.
	/// </summary>
	public sealed class BiblicalPlacePoint
	{
		private readonly BibleKnowledgebaseReference m_placeId;
		private readonly double m_rank;
		private readonly string m_name;
		private readonly BiblicalRegion m_region;

		/// <summary>
		/// The ID of this place.
		/// </summary>
		[NotNull] public BibleKnowledgebaseReference PlaceId { get { return m_placeId; } }

		/// <summary>
		/// The rank of this point.
		/// 
		/// <para>A higher value indicates a higher level of accuracy.</para>
		/// </summary>
		public double Rank { get { return m_rank; } }

		/// <summary>
		/// The name of the biblical place.
		/// </summary>
		[NotNull] public string Name { get { return m_name; } }

		/// <summary>
		/// The region of the point.
		/// </summary>
		[NotNull] public BiblicalRegion Region { get { return m_region; } }

		internal BiblicalPlacePoint(
			[NotNull] BibleKnowledgebaseReference placeId,
			double rank,
			[NotNull] string name,
			[NotNull] BiblicalRegion region)
		{
			// The ID, name and region are all required. A map point without a region or a label
			// cannot be placed or shown.
			if(placeId == null) throw new ArgumentNullException("placeId");
			if(name == null) throw new ArgumentNullException("name");
			if(region == null) throw new ArgumentNullException("region");

			m_placeId = placeId;
			// The rank is stored unvalidated and may be any double, including negative values.
			// Only relative comparison between points has meaning: the higher rank is the more
			// accurate location. Several points may share one PlaceId with different ranks.
			m_rank = rank;
			m_name = name;
			m_region = region;
		}
	}
}
