using Sytato.DataTypes.Core;

namespace Sytato.DataTypes.Date 
{
    /// <summary>
    /// Data type that holds a date range. A range consists of a start and end period.
    /// </summary>
    public abstract class DatePeriodRange : DatePeriod
    {
        /// <summary>
        /// Gets the start period for the range.
        /// </summary>
        public abstract DatePeriodPoint StartPeriod { get; }

        /// <summary>
        /// Gets the end period for the range.
        /// </summary>
        public abstract DatePeriodPoint EndPeriod { get; }

        /// <summary>
        /// Converts to a data structure that contains special date information unexpressable by a DATE_PERIOD.
        /// </summary>
        /// <returns>DateReferenceRangeData containing special flags</returns>
        public abstract DateReferenceRangeData ToRangeData();

    }
}
