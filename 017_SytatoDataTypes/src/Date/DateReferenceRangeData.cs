using System;
using Sytato.DataTypes.Date.DataSource;

namespace Sytato.DataTypes.Date
{
	/// <summary>
	/// Represents a reference to a range of time, defined by a start and end date.
	/// </summary>
	public class DateReferenceRangeData
	{
		private readonly DateReferencePointData m_start;
		private readonly DateReferencePointData m_end;

		/// <summary>
		/// Constructs a DateReferenceRangeData object.
		/// </summary>
		/// <param name="start">The start date of the range.</param>
		/// <param name="end">The end date of the range. May be null, to represent an open-ended range.</param>
		public DateReferenceRangeData(DateReferencePointData start, DateReferencePointData end)
		{
			// Only the start is required. A null end is stored as given and marks an open-ended
			// range, so readers of End must handle null.
			if (start == null) throw new ArgumentNullException("start");

			m_start = start;
			m_end = end;
		}

		/// <summary>
		/// Gets the start date of the range.
		/// </summary>
		public DateReferencePointData Start
		{
			get { return m_start; }
		}

		/// <summary>
		/// Gets the end date of the range. May be null
		/// to represent an open-ended range.
		/// </summary>
		public DateReferencePointData End
		{
			get { return m_end; }
		}
	}
}
