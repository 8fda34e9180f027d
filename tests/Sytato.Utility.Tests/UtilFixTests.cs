using System.Linq;
using Newtonsoft.Json;
using Sytato.Utility.Json;
using Xunit;

namespace Sytato.Utility.Tests
{
	public class UtilFixTests
	{
		// 051 uploads sync items in batches capped by count and by total size; an item that would overflow starts the next batch.
		[Fact]
		public void BatchesSplitByCountAndSize()
		{
			var batch = new BatchTracker<int>(3, 10, new[] { 4, 4, 4, 12, 1, 1, 1, 1 }.AsEnumerable().GetEnumerator(), x => x);
			var batches = new System.Collections.Generic.List<int[]>();
			for (; batch.TrackedItems.Any(); batch = batch.GetNextBatch())
				batches.Add(batch.TrackedItems.ToArray());
			Assert.Equal(new[] { "4,4", "4", "12", "1,1,1", "1" }, batches.Select(x => string.Join(",", x)));
		}

		// 045's notes carry their color as "#AARRGGBB".
		[Fact]
		public void Color32AsJsonString()
		{
			Assert.Equal("[\"#80FF0000\",null]", JsonConvert.SerializeObject(new Color32?[] { Color32.FromArgb(128, 255, 0, 0), null }));
			Assert.Equal(Color32.FromRgb(0, 255, 0), JsonConvert.DeserializeObject<Color32?>("\"#00FF00\""));
		}

		// 048's change sets send only the properties that are set, a set null included.
		[Fact]
		public void OptionalAsBareValue()
		{
			Assert.Equal("{}", new Change().ToJson());
			Assert.Equal("{\"title\":null}", new Change { Title = (string) null }.ToJson());
			Assert.Equal("x", "{\"title\":\"x\"}".FromJson<Change>().Title.Value);
		}

		private sealed class Change
		{
			[JsonProperty("title", DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValueDefault(typeof(Optional<string>))]
			public Optional<string> Title { get; set; }
		}

		[Fact]
		public void ResourceIds()
		{
			Assert.True(ResourceIdUtility.IsLegalId("LLS:29.1.1202"));
			Assert.False(ResourceIdUtility.IsLegalId("LLS:"));
			Assert.False(ResourceIdUtility.IsLegalId("ESV"));
			Assert.False(ResourceIdUtility.IsLegalId("LLS:ES V"));
		}
	}
}
