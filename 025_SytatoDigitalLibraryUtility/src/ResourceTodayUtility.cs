using System;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;
using Lorvinix;

namespace Sytato.DigitalLibrary.Utility
{
	/// <summary>
	/// Contains functions to assist with composing a Resources Today experience.
	/// </summary>
	public static class ResourceTodayUtility
	{
		/// <summary>
		/// Number of days past "today" to include in our criteria for finding something to show for today.
		/// </summary>
		/// <remarks>
		/// This should be bigger than a week, so we always get something for the user.
		/// </remarks>
		public const int YmdForwardDayCount = 14;

		/// <summary>
		/// If the user has a resource which contains a position for a certain day,
		/// return that position. Otherwise return null.
		/// </summary>
		public static string TryGetDatePosition(Resource resource, DateTime date)
		{
			if (resource == null)
				throw new ArgumentNullException("resource");

			// Day-of-year positions are labelled with a zero-padded month and day, so 5 March
			// gives "d0305".
			string strDOY = StringUtility.FormatInvariant("d{0:00}{1:00}", date.Month, date.Day);
			ResourcePosition pos = null;
			// A FormatException from LoadPosition is treated the same as a null result, so either
			// kind of miss falls through to the AM/PM retry.
			try
			{
				// NOTE: LoadPosition returns null in most cases if missing.
				//       So, we're forced to use an exception.
				pos = resource.LoadPosition(strDOY);
			}
			catch (FormatException)
			{
			}

			// try again if not found with AM or PM notation
			if (pos == null)
			{
				// The retry appends a half-day suffix by local hour, so 5 March at 15:00 tries
				// "d0305PM"; the returned label includes whatever suffix matched.
				strDOY += (date.Hour < 12) ? "AM" : "PM";
				try
				{
					pos = resource.LoadPosition(strDOY);
				}
				catch (FormatException)
				{
				}
			}

			return (pos != null) ? strDOY : null;
		}

		/// <summary>
		/// If the user has a resource which contains a position for a certain day,
		/// return a <see cref="ResourceMilestone"/> for that position. Otherwise return null.
		/// </summary>
		/// <remarks>
		/// Day-of-year milestones are tried first; if none is found, the year/month/day milestones
		/// for the date and the following <see cref="YmdForwardDayCount"/> days are searched.
		/// </remarks>
		public static ResourceMilestone TryGetDateMilestone(Resource resource, DateTime date,
			IWorkState state)
		{
			// A day-of-year match always wins, and the dated search through the next
			// YmdForwardDayCount days runs only when none is found.
			return
				TryGetDateMilestoneDoy(resource, date, state)
				?? TryGetDateMilestoneYmd(resource, date, YmdForwardDayCount, state)
			;
		}

		/// <summary>
		/// If the user has a resource which contains a milestone for a certain day of the year
		/// (i.e. "dayofyear.6.15"), return the milestone. Otherwise return null.
		/// </summary>
		public static ResourceMilestone TryGetDateMilestoneDoy(Resource resource,
			DateTime date, IWorkState state)
		{
			if (resource == null)
				throw new ArgumentNullException("resource");

			ResourceMilestone milestone = null;
			// The half-day form is tried first, with 1 for hours before noon and 2 from noon on,
			// so 15 June at 09:00 gives "dayofyear.6.15.1".
			string strMilestoneReference = StringUtility.FormatInvariant("dayofyear.{0}.{1}.{2}",
				date.Month, date.Day, (date.Hour < 12) ? 1 : 2);
			DataTypeReference mConditionDateTime = DataTypeUtility.TryLoadReferenceOrRenderedAttribute(strMilestoneReference);
			if (mConditionDateTime != null)
				milestone =
					ResourceMilestoneUtility.FindMilestones(resource, mConditionDateTime, state).FirstOrDefault();
			// if above fails get the default milestone.
			if (milestone == null)
			{
				// The plain month and day form is the fallback, such as "dayofyear.6.15", and is
				// used when the half-day reference or its milestone is missing.
				strMilestoneReference = StringUtility.FormatInvariant("dayofyear.{0}.{1}",
					date.Month, date.Day);
				mConditionDateTime = DataTypeUtility.TryLoadReferenceOrRenderedAttribute(strMilestoneReference);
				if (mConditionDateTime != null)
					milestone = ResourceMilestoneUtility.FindMilestones(resource, mConditionDateTime, state).FirstOrDefault();
			}
			return milestone;
		}

		/// <summary>
		/// If the user has a resource which contains a milestone for a certain year/month/day
		/// combination on the same or the <paramref name="nDaysFromToday"/> immediately
		/// following days, return the milestone for the first one found. Otherwise return null.
		/// </summary>
		public static ResourceMilestone TryGetDateMilestoneYmd(Resource resource, DateTime date,
			int nDaysFromToday, IWorkState state)
		{
			if ( resource == null )
				throw new ArgumentNullException( "resource" );
			// Zero is accepted, and the search then tries no days at all and returns null.
			if ( nDaysFromToday < 0 )
				throw new ArgumentException( "day count may not be negative", "nDaysFromToday" );

			var dataType = CommonDataTypes.YearMonthDay;
			var index = resource.MilestoneIndexes.FirstOrDefault( x => x.DataType == dataType );

			// A resource without a year/month/day milestone index has no dated readings, so null
			// is returned without searching.
			if ( index == null )
				return null;

			return GetDateMilestoneFromMilestoneIndex( index, date, nDaysFromToday, state );
		}

		/// <summary>
		/// Gets the first milestone in this <paramref name="today"/> or the
		/// day following this date, up to plus <paramref name="nDaysFromDate"/>
		/// days. The <paramref name="index"/> is used as the source. If no date is found this
		/// <paramref name="today"/>, <see langword="null"/> is returned.
		/// </summary>
		/// <remarks>
		/// This is mostly useful for implementing a "next day" message pump
		/// within a composer: if there is no date found for <paramref name="today"/>,
		/// this method can be used to move through the next
		/// <paramref name="nDaysFromDate"/> days, until something is found.
		/// </remarks>
		public static ResourceMilestone GetDateMilestoneFromMilestoneIndex( ResourceMilestoneIndex index, DateTime today,
			int nDaysFromDate, IWorkState state )
		{
			// The cast assumes the index was chosen for the year/month/day data type; any other
			// index type throws here.
			var dataType = (YearMonthDayDataType)index.DataType;
			int i = 0;
			ResourceMilestone result = null;
			// The window starts at today and covers nDaysFromDate days, so a count of 14 tests
			// today through today plus 13. Cancellation stops early and returns null.
			while ( result == null && i < nDaysFromDate && !state.Canceled )
			{
				var testDate = today.AddDays( i );
				// The counter is advanced before the lookup so a failed lookup still moves the
				// loop to the next day.
				++i;

				var dataReference = dataType.CreateReference( testDate.Year, testDate.Month, testDate.Day );
				// Only the start of the first matching milestone's range is kept, and a day with
				// no match leaves result null so the loop goes on.
				result = index.FindMilestones( new ResourceMilestoneQuery( dataReference ) )
				     .FirstOrDefault()
				     .IfNotNull( m => m.Range.First );
			}

			return result;
		}
	}
}
