using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	public sealed class ResourceTodayTests
	{
		[Fact]
		public void TodaysPositionTriesTheDayThenTheHalfDay()
		{
			var resource = new DevotionalResource("d0305PM");

			Assert.Equal("d0305PM", ResourceTodayUtility.TryGetDatePosition(resource, new DateTime(2021, 3, 5, 15, 0, 0)));
			Assert.Equal(new[] { "d0305", "d0305PM" }, resource.Asked);
		}

		[Theory]
		[InlineData(9, "d1224AM")]
		[InlineData(12, "d1224PM")]
		public void AMissingOrUnreadableDayFallsBackToTheHalfDayOrNothing(int hour, string asked)
		{
			var resource = new DevotionalResource(null) { ThrowFormatExceptionFor = "d1224" };

			Assert.Null(ResourceTodayUtility.TryGetDatePosition(resource, new DateTime(2021, 12, 24, hour, 0, 0)));
			Assert.Equal(new[] { "d1224", asked }, resource.Asked);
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
				Asked.Add(strSaved);
				if (strSaved == ThrowFormatExceptionFor)
					throw new FormatException();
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
