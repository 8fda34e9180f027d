using JetBrains.Annotations;
using Sytato.Utility;
using System;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
  /// <summary>
  /// Data type that stores latitude and longitude.
  /// </summary>
  [ObjectiveCVisible]
  public sealed class Geocoordinate : IEquatable<Geocoordinate>
  {
    /// <summary>
    /// Creates a new <see cref="Geocoordinate"/> object.
    /// </summary>
    /// <param name="longitude">Longitude, in decimal degrees, of the new <see cref="Geocoordinate"/> object.</param>
    /// <param name="latitude">Latitude, in decimal degrees, of the new <see cref="Geocoordinate"/> object.</param>
    public Geocoordinate(double longitude, double latitude)
    {
      // Parameters come longitude first and latitude second. A swapped pair still passes when both
      // values lie within plus or minus 90.
      if (!IsValidLongitude(longitude))
        throw new ArgumentOutOfRangeException("longitude", StringUtility.FormatInvariant("Invalid longitude: {0}", longitude));

      if (!IsValidLatitude(latitude))
        throw new ArgumentOutOfRangeException("latitude", StringUtility.FormatInvariant("Invalid latitude: {0}", latitude));

      m_latitude = latitude;
      m_longitude = longitude;
    }

    /// <summary>
    /// Tests whether a value is a valid value for <see cref="Longitude"/> of a <see cref="Geocoordinate"/> object.
    /// </summary>
    /// <param name="longitude">The longitude value to be tested, in decimal degrees</param>
    /// <returns><see langword="true"/> if the value is valid; otherwise, <see langword="false"/>.</returns>
    public static bool IsValidLongitude(double longitude)
    {
      // Bounds are inclusive, so exactly 180 and -180 pass. NaN fails every comparison and is
      // rejected, as are the infinities.
      return longitude <= 180 && longitude >= -180;
    }

    /// <summary>
    /// Tests whether a value is a valid value for <see cref="Latitude"/> of a <see cref="Geocoordinate"/> object.
    /// </summary>
    /// <param name="latitude">The latitude value to be tested, in decimal degrees</param>
    /// <returns><see langword="true"/> if the value is valid; otherwise, <see langword="false"/>.</returns>
    public static bool IsValidLatitude(double latitude)
    {
      // Bounds are inclusive, so 90 and -90 pass, while NaN and the infinities do not.
      return latitude <= 90 && latitude >= -90;
    }

    /// <summary>
    /// Gets the latitude value, in decimal degrees, of this location.
    /// </summary>
    /// <value>Returns a <see cref="double"/> that represents the latitude value, in decimal degrees, of this location.</value>
    public double Latitude
    {
      get { return m_latitude; }
    }

    /// <summary>
    /// Gets the longitude value, in decimal degrees, of this location.
    /// </summary>
    /// <value>Returns a <see cref="double"/> that represents the longitude value, in decimal degrees, of this location.</value>
    public double Longitude
    {
      get { return m_longitude; }
    }

    /// <inheritdoc/>
    public bool Equals(Geocoordinate other)
    {
      // This is an exact double comparison with no tolerance, so values that differ only in the
      // last bit after separate arithmetic are unequal.
      return other != null && m_longitude == other.m_longitude && m_latitude == other.m_latitude;
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
      return Equals(obj as Geocoordinate);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
      // Hashes the same two values that Equals compares, longitude first.
      return HashCodeUtility.CombineHashCodes(m_longitude.GetHashCode(), m_latitude.GetHashCode());
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      return StringUtility.FormatInvariant("Geocoordinate{{Longitude={0}, Latitude={1}}}", m_longitude, m_latitude);
    }

    readonly double m_longitude;
    readonly double m_latitude;
  }
}
