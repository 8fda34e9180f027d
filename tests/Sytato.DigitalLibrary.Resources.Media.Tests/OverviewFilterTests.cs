/*
 * Checks that media item previews match a user title filter by their title or their description:
 * three items are each filtered by the text, and their match flags are compared with the expected
 * ones. The test expects an empty text to match every item.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Sytato.DigitalLibrary.Resources.Media.Display;
using Sytato.RichText;
using Sytato.Utility.Windows;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Media.Tests
{
	public class OverviewFilterTests
	{
		[Theory]
		[InlineData("", true, true, true)]
		[InlineData("lion", true, true, false)]
		[InlineData("city", false, false, true)]
		public void OverviewItemsMatchTheFilterByTitleOrDescription(string text, bool first, bool second, bool third)
		{
			// The models are bound to the thread's dispatcher, as on the display's thread.
			System.Windows.Threading.Dispatcher.CurrentDispatcher.VerifyAccess();
			// With "lion", the first item matches by its title despite the case and the second by
			// its description; "city" matches only the third item's description.
			var items = new[] { Tuple.Create("Lion of Judah", ""), Tuple.Create("Sunset", "a lion sleeping"), Tuple.Create("Jerusalem", "the city") }
				.Select(x => new MediaItemPreviewModel(null, Article(), null, null, null, null, null, null, null, new Size(10, 10), MediaItemType.Image, null, TimeSpan.Zero, x.Item1, x.Item2))
				.ToList();
			var filter = new UserTitleFilter { Text = text };

			items.ForEach(x => x.Filter(filter));

			Assert.Equal(new[] { first, second, third }, items.Select(x => x.MatchesFilter).ToArray());
			// Filtering clears each item's pending update, whether or not it matched.
			Assert.All(items, x => Assert.False(x.FilterNeedsUpdate));
		}

		// Only the item's filter is tested: an article without its resource stands for the item's article.
		static ResourceDisplayArticle Article() => (ResourceDisplayArticle) FormatterServices.GetUninitializedObject(typeof(Sytato.DigitalLibrary.Resources.Core.StandardResourceDisplayArticle));
	}
}
