/*
 * Checks timeline dates and converters: TimelineDate parses spans and circa points and counts
 * their years and months, BiblicalDate converts to and from Julian dates, DistanceToDateConverter
 * maps pixels to dates and back, and the event query builder's SQL runs against an in-memory
 * SQLite database that holds one event. The tests share no state.
 */
using System.Data.SQLite;
using Sytato.DataTypes;
using Sytato.DataTypes.Date;
using Sytato.DigitalLibrary.Resources.Timelines.DisplayControl;
using Sytato.DigitalLibrary.Resources.UniversalTimeline;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Tests
{
	public sealed class TimelineTests
	{
		[Fact]
		public void SpanParsesBothEndsAndDropsTheMissingYearZero()
		{
			var date = new TimelineDate("5 BC - 5 AD");

			Assert.False(date.IsPoint);
			Assert.Equal(-5, date.StartDate.Year);
			Assert.Equal(5, date.EndDate.Year);
			// From 5 BC to AD 5 is 9 years: there is no year 0.
			Assert.Equal(9, date.GetNumYears(date.GetPartialDates()));
			// ToString keeps the BC marker on the start year but writes the AD end year bare.
			Assert.Equal("5 BC - 5", date.ToString());
		}

		[Fact]
		public void SpanEndingOnAnEarlierDayOfTheSameMonthCountsElevenMonthsAndEqualsNothingElse()
		{
			var date = new TimelineDate("1/15/2000 - 1/5/2001");

			// From 15 January 2000 to 5 January 2001 the last month is incomplete, because day 5
			// comes before day 15, so 11 months are counted rather than 12.
			Assert.Equal(11, date.GetNumMonths(date.GetPartialDates()));
			Assert.False(date.Equals((object) null));
			Assert.False(date.Equals("1/15/2000"));
		}

		[Fact]
		public void CircaPointAndTheJulianDateOfAKnownDay()
		{
			var point = new TimelineDate("c. 1446 BC");
			Assert.True(point.IsPoint);
			Assert.True(point.StartDate.IsCirca);
			Assert.Equal("c. 1446 BC", point.ToString());

			// Noon of 1 January 2000 is Julian date 2451545; and the date at a Julian date reads back.
			Assert.Equal(2451545.0, new BiblicalDate("1/1/2000 12:00").JulianDate);
			var back = new BiblicalDate(2451545.0);
			Assert.Equal(new[] { 2000, 1, 1, 12, 0 }, new[] { back.Year, back.Month, back.Day, back.Hour, back.Minute });
			Assert.Throws<System.FormatException>(() => new TimelineDate("no date"));
		}

		[Fact]
		public void DistanceConvertsToADateAndBack()
		{
			var converter = new DistanceToDateConverter { DaysPerPixel = 2, IgnorableDistance = 50 };
			Assert.Null(converter.Convert(150));

			converter.FirstJDate = 1000;
			BiblicalDate date = converter.Convert(150);

			// The expected value fits 1000 + (150 − 50) × 2 = 1200: the ignorable distance comes
			// off before scaling by days per pixel, and ConvertBack returns the 150 it started
			// from.
			Assert.Equal(1200, date.JulianDate, 6);
			Assert.Equal(150, converter.ConvertBack(date), 6);
			// An empty date converts back to a distance of 0.
			Assert.Equal(0, converter.ConvertBack(new BiblicalDate { IsEmpty = true }));
		}

		// The date range of the events up to a given one breaks a tie on the title, so the range query joins the titles too.
		[Fact]
		public void DateRangeUpToAnEventRunsOverItsTitle()
		{
			var date = (DateReference) DataTypeManager.Instance.LoadReference("date.2001");
			var query = new UniversalTimelineEventQuery { SearchType = UniversalTimelineEventQueryType.BeforeEventInclusive, Event = new UniversalTimelineEventInfo(1, "e", "Exodus", null, 5, date, false, false) };
			// Both SQL texts come back through out parameters; only the latest one is run below.
			EventInfoQueryBuilder.GetDateRangeQueries(query, new Sytato.Utility.LanguageName("en"), null, null, out string earliest, out string latest);
			using (var connection = new SQLiteConnection("Data Source=:memory:"))
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					// Only the columns the query reads are created. Both sort keys hold the start
					// key of date.2001, and the title matches the query's event, so the query
					// returns the row's DateReference blob.
					command.CommandText = "create table Events (Id, DateReference, DateStartSortKey, DatePastEndSortKey, Importance); create table EventTitles (EventId, Language, Title);" +
						"insert into Events values (1, x'01', @Key, @Key, 5); insert into EventTitles values (1, 'en', 'Exodus');";
					var key = command.CreateParameter();
					key.ParameterName = "@Key";
					key.Value = date.GetStartSortKey();
					command.Parameters.Add(key);
					command.ExecuteNonQuery();
					command.CommandText = latest;
					Assert.Equal(new byte[] { 1 }, command.ExecuteScalar());
				}
			}
		}
	}
}
