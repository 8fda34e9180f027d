using JetBrains.Annotations;
using Sytato.Utility;
using System;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
  /// <summary>
  /// A region on a map representing a biblical geographic place.
  /// </summary>
  [ObjectiveCVisible]
  public sealed class BiblicalRegion : IEquatable<BiblicalRegion>
  {
    /// <summary>
    /// The north west corner of the region.
    /// </summary>
    [NotNull]
    public Geocoordinate NorthWestCorner
    {
      get { return m_northWestCorner; }
    }

    /// <summary>
    /// The south east corner of the region.
    /// </summary>
    [NotNull]
    public Geocoordinate SouthEastCorner
    {
      get { return m_southEastCorner; }
    }

    /// <summary>
    /// The center of the region.
    /// </summary>
    [NotNull]
    public Geocoordinate Center
    {
      get { return m_center; }
    }

    /// <summary>
    /// Is a point region.
    /// </summary>
    public bool IsPoint
    {
      get { return m_isPoint; }
    }

    /// <summary>
    /// Is this a probable location.
    /// </summary>
    public bool IsProbable
    {
      get { return m_isProbable; }
    }

    /// <inheritdoc />
    public bool Equals(BiblicalRegion other)
    {
      // The center is left out because it is derived from the corners. Equals(object, object)
      // calls Geocoordinate.Equals, so corners compare by value.
      return other != null && Equals(m_northWestCorner, other.m_northWestCorner) && Equals(m_southEastCorner, other.m_southEastCorner)
        && m_isPoint == other.m_isPoint && m_isProbable == other.m_isProbable;
    }

    /// <inheritdoc/>
    public override bool Equals(object obj)
    {
      return Equals(obj as BiblicalRegion);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
      return HashCodeUtility.CombineHashCodes(m_northWestCorner.GetHashCode(), m_southEastCorner.GetHashCode(), m_isPoint.GetHashCode(), m_isProbable.GetHashCode());
    }

    /// <inheritdoc/>
    public override string ToString()
    {
      return StringUtility.FormatInvariant("BiblicalRegion{{NorthWestCorner={0}, SouthEastCorner={1}, IsPoint={2}, IsProbable={3}}}",
                                           m_northWestCorner, m_southEastCorner, m_isPoint, m_isProbable);
    }

    /// <summary>
    /// Creates a new <see cref="BiblicalRegion"/> object.
    /// </summary>
    /// <param name="northWestCorner">North West corner.</param>
    /// <param name="southEastCorner">South East corner.</param>
    /// <param name="isPoint">Whether this is a point region.</param>
    /// <param name="isProbable">Is this a probable position.</param>
    internal BiblicalRegion([NotNull] Geocoordinate northWestCorner, [NotNull] Geocoordinate southEastCorner, bool isPoint, bool isProbable)
    {
      // Corner orientation and the point flag are not checked against each other, so any two valid
      // coordinates are accepted.
      if (northWestCorner == null)
        throw new ArgumentNullException("northWestCorner");
      if (southEastCorner == null)
        throw new ArgumentNullException("southEastCorner");

      m_northWestCorner = northWestCorner;
      m_southEastCorner = southEastCorner;
      m_isPoint = isPoint;
      m_isProbable = isProbable;
      // Center is the arithmetic mean of the corners, passed longitude first. For example, corners
      // at longitude 34, latitude 33 and longitude 36, latitude 31 give a center at longitude 35,
      // latitude 32. Each mean lies between two valid values, so the Geocoordinate constructor
      // accepts it.
      m_center = new Geocoordinate((northWestCorner.Longitude + southEastCorner.Longitude) / 2d, (northWestCorner.Latitude + southEastCorner.Latitude) / 2d);
    }

    private readonly Geocoordinate m_northWestCorner;
    private readonly Geocoordinate m_southEastCorner;
    private readonly Geocoordinate m_center;
    private readonly bool m_isPoint;
    private readonly bool m_isProbable;
  }
}
