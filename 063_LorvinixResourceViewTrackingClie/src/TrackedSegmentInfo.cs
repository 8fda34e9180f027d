using System;
using Sytato.Utility;

namespace Lorvinix.ResourceViewTracking.Client
{
  /// <summary>
  /// Represents a segment of a resource that was visible in the viewport.
  /// </summary>
  public sealed class TrackedSegmentInfo : IEquatable<TrackedSegmentInfo>
  {
    /// <summary>
    /// Initializes a new instance of <see cref="TrackedSegmentInfo"/>.
    /// </summary>
    /// <param name="offset">The offset in bytes from the beginning of the resource
    /// at which the segment begins.</param>
    /// <param name="length">The length in bytes of the segment.</param>
    public TrackedSegmentInfo(int offset, int length)
      : this(offset, length, new DateTimeOffset(DateTime.UtcNow))
    {
    }

    /// <summary>
    /// Initializes a new instance of <see cref="TrackedSegmentInfo"/>.
    /// </summary>
    /// <param name="offset">The offset in bytes from the beginning of the resource
    /// at which the segment begins.</param>
    /// <param name="length">The length in bytes of the segment.</param>
    /// <param name="date">The date and time in UTC at which the segment
    /// was fully visible.</param>
    public TrackedSegmentInfo(int offset, int length, DateTimeOffset date)
    {
      // Offset zero is allowed and means the segment starts at the first byte of the resource.
      if (offset < 0)
        throw new ArgumentOutOfRangeException("offset", "offset must be non-negative.");
      // A zero-length segment is rejected, so every stored segment covers at least one byte.
      if (length <= 0)
        throw new ArgumentOutOfRangeException("length", "length must be positive.");
      // DateTimeOffset.UtcDateTime always yields a UTC-kind value, so this check passes for any
      // offset, including a local time such as +02:00.
      if (date.UtcDateTime.Kind != DateTimeKind.Utc)
        throw new ArgumentOutOfRangeException("date", "date must be UTC.");

      m_offset = offset;
      m_length = length;
      // The stored value keeps its original offset; equality compares instants, so 10:00+02:00
      // equals 08:00Z.
      m_date = date;
    }

    /// <summary>
    /// Gets the offset in bytes from the beginning of the resource
    /// at which the segment begins.
    /// </summary>
    public int Offset
    {
      get { return m_offset; }
    }

    /// <summary>
    /// Gets the length in bytes of the segment.
    /// </summary>
    public int Length
    {
      get { return m_length; }
    }

    /// <summary>
    /// Gets the time at which the segment was viewed.
    /// </summary>
    public DateTimeOffset DateTimeOffset
    {
      get { return m_date; }
    }

    /// <summary/>
    public override bool Equals(object obj)
    {
      return Equals(obj as TrackedSegmentInfo);
    }

    /// <summary/>
    public bool Equals(TrackedSegmentInfo other)
    {
      // All three fields must match, so two views of the same bytes at different times count as
      // distinct segments.
      return other != null && other.m_offset == m_offset && other.m_length == m_length && other.m_date == m_date;
    }

    /// <summary/>
    public override int GetHashCode()
    {
      // Hashes the same three fields that Equals compares, which keeps equal segments in the same
      // hash bucket.
      return HashCodeUtility.CombineHashCodes(m_offset.GetHashCode(), m_length.GetHashCode(), m_date.GetHashCode());
    }

    /// <summary/>
    public override string ToString()
    {
      // Dates are written in ISO 8601 and formatted with invariant culture, so the text does not
      // depend on the machine's locale.
      return StringUtility.FormatInvariant("offset={0}, length={1}, date={2}", m_offset, m_length, m_date.ToIso8601());
    }

    /// <summary/>
    public static bool operator ==(TrackedSegmentInfo left, TrackedSegmentInfo right)
    {
      return ObjectImpl.OperatorEquality<TrackedSegmentInfo>(left, right);
    }

    /// <summary/>
    public static bool operator !=(TrackedSegmentInfo left, TrackedSegmentInfo right)
    {
      return ObjectImpl.OperatorInequality<TrackedSegmentInfo>(left, right);
    }

    readonly int m_offset;
    readonly int m_length;
    readonly DateTimeOffset m_date;
  }
}
