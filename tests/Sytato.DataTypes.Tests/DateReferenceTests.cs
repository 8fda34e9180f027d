using Sytato.DataTypes.Date;
using Sytato.Globalization;
using Xunit;

namespace Sytato.DataTypes.Tests
{
	/// <summary>
	/// Date periods at their edges: cardinal years at the BC/AD boundary, twelve o'clock, months that carry into years
	/// and BC year ranges.
	/// </summary>
	public class DateReferenceTests
	{
		static DataTypeReference Load(string str) => DataTypeManager.Instance.LoadReference(str);

		static DataTypeFormatInfo English(DataType dt) => dt.GetFormatInfo(Culture.EnglishUS);

		static string Next(string saved) => ((DateReferencePoint) Load(saved)).GetNextPointByPeriod()?.SaveToString();

		// The cardinal year runs step on up to the BC/AD boundary in order: the 100s BC and their second half are followed
		// by the 0s BC and its first half; the second half of the 0s BC is followed by the 0s AD, whose year 0 has no
		// saved form.
		[Fact]
		public void CardinalYearsStepOnToTheLastBcRun()
		{
			Assert.Equal("date.b99+100", Next("date.b199+100"));
			Assert.Equal("date.b99+50", Next("date.b149+50"));
			Assert.Null(Next("date.b49+50"));
		}

		// Job 11: twelve with a.m. is midnight and with p.m. noon, and noon renders and parses back to itself.
		[Fact]
		public void TwelveOClockParses()
		{
			var info = English(CommonDataTypes.Date);
			Assert.Equal("date.2001.3.5.0", info.ParseReference("March 5, 2001 12 am")?.SaveToString());
			Assert.Equal("date.2001.3.5.12.30", info.ParseReference("March 5, 2001 12:30 pm")?.SaveToString());
			Assert.Equal("date.2001.3.5.12", info.ParseReference(info.RenderReference(Load("date.2001.3.5.12"), DataTypeRenderStyle.Long))?.SaveToString());
		}

		// Two ordinals joined by "and" after a modifier, then a month and year, make a day range.
		[Fact]
		public void ModifiedOrdinalDayRangeParses()
		{
			Assert.Equal("date.2001.5.5-2001.5.6", English(CommonDataTypes.Date).ParseReference("about the 5th and 6th May 2001")?.SaveToString());
		}

		// December plus twelve months is December of the next year.
		[Fact]
		public void MonthsCarryIntoYears()
		{
			var data = new DateReferencePointData { Year = 2001, Month = 12, Day = 1, PrecisionUnit = DateReferencePrecisionUnit.Month, PrecisionLength = 1 };
			data.Add(12, DateReferencePrecisionUnit.Month);
			Assert.Equal(new long[] { 2002, 12 }, new[] { data.Year, data.Month });
		}

		// A BC year range whose unmarked start has more digits than its end is less sure, however the range is written.
		[Fact]
		public void BcYearRangeScore()
		{
			var info = English(CommonDataTypes.Date);
			foreach (string text in new[] { "from 1500 to 300 BC", "between 1500-300 BC", "the years 1500-300 BC" })
			{
				Assert.Equal("date.b1500-b300", info.ParseReference(text, out int nScore)?.SaveToString());
				Assert.Equal(80, nScore);
			}
		}
	}
}
