using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
	/// <summary>
    /// The DateReferenceUtility class is a simple utility class for DateReferences.
	/// </summary>
	[ObjectiveCVisibleAttribute]
	public static class DateReferenceUtility
	{
		/// <summary>
		/// Create a new DateReferencePoint that has the supplied year.
		/// </summary>
		/// <param name="year">The year to include in the date reference point.</param>
		/// <returns>A new DateReferencePoint.</returns>
		public static DateReferencePoint CreateDateReferencePoint(long year)
		{
			// Only Year is set, so precision and month and day keep their DateReferencePointData
			// defaults. The year is a long, so values outside the DateTime range are not rejected
			// here.
			return new DateReferencePoint(DateDataType.Instance, new DateReferencePointData()
			                                                                    	{
			                                                                    		Year = year
			                                                                    	});
		}


		/// <summary>
		/// Create a new DateReferencePoint that has the supplied year, month, and day, and a precision of <see cref="DateReferencePrecisionUnit.Day"/>.
		/// </summary>
		/// <param name="year">The year to include in the date reference point.</param>
		/// <param name="month">The month to include in the date reference point.</param>
		/// <param name="day">The day to include in the date reference point.</param>
		/// <returns>A new DateReferencePoint.</returns>
		public static DateReferencePoint CreateDateReferencePoint(long year, int month, int day)
		{
			// Month and day are passed through unchecked, so any range rule for them is left to
			// DateReferencePoint or its data. Setting PrecisionUnit to Day marks the point as
			// exact to the day, unlike the year-only overload.
			return new DateReferencePoint(DateDataType.Instance, new DateReferencePointData()
			                                                                    	{
																						PrecisionUnit = DateReferencePrecisionUnit.Day,
			                                                                    		Year = year,
			                                                                    		Month = month,
			                                                                    		Day = day
			                                                                    	});
		}
	}
}
