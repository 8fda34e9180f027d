using System;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// Guide keys read from their saved strings (GuideKeyUtility): an unprefixed "ref=" string is a Bible reference
	/// key, a saved key reads back equal, null and a topic that is not a concept are refused.
	/// </summary>
	public class GuideKeyUtilityTests
	{
		[Fact]
		public void LoadsKeysFromTheirStrings()
		{
			var john316 = BibleReferenceGuideKey.Create((BibleReference) DataTypeManager.Instance.LoadReference("bible.64.3.16"));

			Assert.Equal(john316, GuideKeyUtility.LoadKeyFromString("ref=bible.64.3.16"));
			Assert.Equal(john316, GuideKeyUtility.LoadKeyFromString(john316.SaveToString()));
			WordGuideKey word = WordGuideKey.Create("logos", LanguageName.Neutral);
			Assert.Equal(word, GuideKeyUtility.LoadKeyFromString(word.SaveToString()));
			var topic = TopicGuideKey.Create(CommonDataTypes.BibleKnowledgebase.CreateReference("%love"));
			Assert.Equal(topic, GuideKeyUtility.LoadKeyFromString(topic.SaveToString()));

			Assert.Throws<ArgumentNullException>(() => GuideKeyUtility.LoadKeyFromString(null));
			Assert.Throws<ArgumentException>(() => TopicGuideKey.Create(CommonDataTypes.BibleKnowledgebase.CreateReference("#Paul")));
		}
	}
}
