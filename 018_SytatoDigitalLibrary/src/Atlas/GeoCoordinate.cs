/*
 * Holds an immutable latitude/longitude pair that is equal by value: two coordinates are equal
 * when both doubles compare equal with ==, and the hash combines the hashes of both parts.
 */
using System;
using System.Diagnostics;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// A latitude/longitude pair in degrees.
	/// </summary>
	[DebuggerDisplay("Latitude={Latitude}, Longitude={Longitude}")]
	public sealed class GeoCoordinate : IEquatable<GeoCoordinate>
	{
		#region constructor

		/// <summary>
		/// No range is checked, so values outside ±90 or ±180 are kept as given.
		/// </summary>
		public GeoCoordinate(Double latitude, Double longitude)
		{
			m_latitude = latitude;
			m_longitude = longitude;
		}

		#endregion

		#region public properties

		public Double Latitude
		{
			get { return m_latitude; }
		}

		public Double Longitude
		{
			get { return m_longitude; }
		}

		#endregion

		#region public methods

		public bool Equals(GeoCoordinate other)
		{
			return other != null && m_latitude == other.m_latitude && m_longitude == other.m_longitude;
		}

		public override bool Equals(object obj)
		{
			// Any object that is not a GeoCoordinate, or null, becomes null through as and so
			// compares unequal.
			return Equals(obj as GeoCoordinate);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.CombineHashCodes(m_latitude.GetHashCode(), m_longitude.GetHashCode());
		}

		#endregion

		#region private fields

		private readonly Double m_latitude;
		private readonly Double m_longitude;

		#endregion
	}
}
