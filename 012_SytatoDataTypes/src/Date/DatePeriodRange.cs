namespace Sytato.DataTypes.Date
{
  /// <summary>
  /// A set of 2 periods representing a date range without having to supply a normal reference representation:
  /// e.g. January 12, 1939 - March 1939 could be represented as Day Range vs. full 1/12/1939-3/1/1939.
  /// </summary>
  public abstract class DatePeriodRange : DatePeriod
  {
    public abstract DatePeriodPoint StartPeriod { get; }

    public abstract DatePeriodPoint EndPeriod { get; }

    /// <summary>
    /// Expands the compact form into full start and end point data.
    /// </summary>
    public abstract DateReferenceRangeData ToRangeData();
  }
}
