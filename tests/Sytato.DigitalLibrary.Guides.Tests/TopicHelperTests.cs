using System.Reflection;
using Sytato.DigitalLibrary.Guides.Sections;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The topics section's helpers (private; called as the section calls them while it groups headwords into topics):
	/// a leading insignificant word of the language is dropped only when a non-word character follows it, and the
	/// folded sort key ignores an inverted "Lord, The", punctuation and case.
	/// </summary>
	public class TopicHelperTests
	{
		[Theory]
		[InlineData("The Lord", "Lord")]
		[InlineData("Theology", "Theology")]
		[InlineData("a Psalm", "Psalm")]
		[InlineData("Lord of the Sabbath", "Lord of the Sabbath")]
		public void InsignificantStartingWordsAreRemoved(string text, string expected)
		{
			Assert.Equal(expected, Call("RemoveInsignificantStartingWords", text, "en"));
		}

		[Theory]
		[InlineData("Son of God", "Son-of-God")]
		[InlineData("Lord, The", "the lord")]
		public void FoldedTopicsShareTheirSortKey(string first, string second)
		{
			Assert.Equal(Call("FoldString", first, "en"), Call("FoldString", second, "en"));
		}

		static string Call(string strMethod, string strText, string strLanguage)
		{
			MethodInfo method = typeof(TopicsSection).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Static);
			return (string) method.Invoke(null, new object[] { strText, strLanguage });
		}
	}
}
