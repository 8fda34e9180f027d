/*
 * Checks how ResourceTodayUtility finds today's place in a dated book. TryGetDatePosition asks a
 * resource to load saved labels in turn, and TryGetDateMilestone searches a book's milestone index
 * for today's reference. DevotionalResource stands in for the resource: it records every label it
 * is asked to load, answers only its own label, and can throw FormatException for one chosen
 * label. DayPosition is the bare position it returns. The milestone test uses TextBible with a
 * day-of-year or year-month-day index instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class ResourceTodayTests
	{
		[Fact]
		public void TodaysPositionTriesTheDayThenTheHalfDay()
		{
			// The resource answers only "d0305PM", so the day label "d0305" misses and the
			// afternoon (15:00) half-day label is asked next.
			var resource = new DevotionalResource("d0305PM");

			Assert.Equal("d0305PM", ResourceTodayUtility.TryGetDatePosition(resource, new DateTime(2021, 3, 5, 15, 0, 0)));
			// Asked holds the labels in call order, so this checks the order of the attempts as
			// well as the result.
			Assert.Equal(new[] { "d0305", "d0305PM" }, resource.Asked);
		}

		[Theory]
		[InlineData(9, "d1224AM")]
		[InlineData(12, "d1224PM")]
		public void AMissingOrUnreadableDayFallsBackToTheHalfDayOrNothing(int hour, string asked)
		{
			// A null label matches no asked label, and "d1224" throws. The expected null result,
			// with a second entry in Asked, means the FormatException is treated as a miss rather
			// than passed on.
			var resource = new DevotionalResource(null) { ThrowFormatExceptionFor = "d1224" };

			Assert.Null(ResourceTodayUtility.TryGetDatePosition(resource, new DateTime(2021, 12, 24, hour, 0, 0)));
			// 9:00 gives the AM label, while 12:00 already gives the PM one.
			Assert.Equal(new[] { "d1224", asked }, resource.Asked);
		}

		// A devotional of half-day readings gives the afternoon's; one of dated readings (none of day-of-year) gives the
		// first reading of the next fourteen days.
		[Fact]
		public void TodaysMilestoneIsTheHalfDayOfTheYearOrTheNextDatedReading()
		{
			var halfDays = new TextBible("LLS:HALFDAYS", "dayofyear", new[] { "dayofyear.6.15.1", "dayofyear.6.15.2" }, new[] { "Morning", "Evening" });
			string[] dates = new[] { new DateTime(2021, 6, 10), new DateTime(2021, 6, 20), new DateTime(2021, 6, 25) }.Select(x => CommonDataTypes.YearMonthDay.CreateReference(x.Year, x.Month, x.Day).SaveToString()).ToArray();
			var dated = new TextBible("LLS:DATED", "ymd", dates, new[] { "Past", "Soon", "Later" });

			// At 15:00 on June 15, the second (afternoon) half of that day is expected.
			Assert.Equal("dayofyear.6.15.2", ResourceTodayUtility.TryGetDateMilestone(halfDays, new DateTime(2021, 6, 15, 15, 0, 0), WorkState.None).SaveToString());
			// June 10 is past, so June 20, five days on, is the first reading ahead; June 25 is
			// not reached.
			Assert.Equal(dates[1], ResourceTodayUtility.TryGetDateMilestone(dated, new DateTime(2021, 6, 15, 9, 0, 0), WorkState.None).SaveToString());
			// On June 26 every dated reading lies behind, so no milestone is found.
			Assert.Null(ResourceTodayUtility.TryGetDateMilestone(dated, new DateTime(2021, 6, 26), WorkState.None));
		}

		[Fact]
		public void ANullResourceIsRefused()
		{
			Assert.Throws<ArgumentNullException>(() => ResourceTodayUtility.TryGetDatePosition(null, DateTime.Now));
		}

		// A devotional that holds a position under one saved label.
		private sealed class DevotionalResource : Resource
		{
			public DevotionalResource(string label) { m_label = label; }
			public List<string> Asked { get; } = new List<string>();
			public string ThrowFormatExceptionFor { get; set; }
			public override string ResourceId { get { return "LLS:DEVOTIONAL"; } }
			public override string Version { get { return "1"; } }
			protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore() { return null; }
			protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore() { return null; }
			protected override ResourcePosition LoadPositionCore(string strSaved)
			{
				// The label is recorded before the throw, so a failing label still shows in Asked.
				Asked.Add(strSaved);
				if (strSaved == ThrowFormatExceptionFor)
					throw new FormatException();
				// All of DayPosition's fields are null, so only whether a position came back
				// matters.
				return strSaved == m_label ? new DayPosition(this) : null;
			}
			private readonly string m_label;
		}

		private sealed class DayPosition : ResourcePosition
		{
			public DayPosition(Resource resource) : base(resource) { }
			public override ResourceDisplayArticle DisplayArticle { get { return null; } }
			public override ResourceContentsEntry ContentsEntry { get { return null; } }
			public override ResourceTextRange TextRange { get { return null; } }
			public override int? IndexedOffset { get { return null; } }
			public override string SaveToString() { return ""; }
			public override bool Equals(ResourcePosition other) { return ReferenceEquals(this, other); }
			public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
			public override int GetHashCode() { return 0; }
			public override int CompareTo(ResourcePosition other) { return 0; }
		}
	}
}
