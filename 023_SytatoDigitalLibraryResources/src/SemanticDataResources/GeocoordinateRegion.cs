namespace Sytato.DigitalLibrary.Resources.SemanticDataResources {
	/// <summary>
	/// One row of a GeocoordinateRegions table: the kind of region and its bounds, in decimal degrees.
	/// </summary>
	public sealed class GeocoordinateRegion {
		public GeocoordinateRegion( GeocoordinateRegionKind kind, double boundWest, double boundNorth, double boundEast, double boundSouth, bool isLocationProbable ) {
			m_kind = kind;
			m_boundWest = boundWest;
			m_boundNorth = boundNorth;
			m_boundEast = boundEast;
			m_boundSouth = boundSouth;
			m_isLocationProbable = isLocationProbable;
		}

		public GeocoordinateRegionKind Kind { get { return m_kind; } }
		public double BoundWest { get { return m_boundWest; } }
		public double BoundNorth { get { return m_boundNorth; } }
		public double BoundEast { get { return m_boundEast; } }
		public double BoundSouth { get { return m_boundSouth; } }

		/// <summary>True if the location is probable rather than certain.</summary>
		public bool IsLocationProbable { get { return m_isLocationProbable; } }

		private readonly GeocoordinateRegionKind m_kind;
		private readonly double m_boundWest;
		private readonly double m_boundNorth;
		private readonly double m_boundEast;
		private readonly double m_boundSouth;
		private readonly bool m_isLocationProbable;
	}
}
