using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.RichText;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// Section results that compute without WPF: a preposition's usages in one case count their hits (one hit is
	/// "1 use", any other count is formatted); an entity's info with no references is its heading paragraph, closed.
	/// </summary>
	public class SectionResultTests
	{
		[Theory]
		[InlineData(0, "0 uses")]
		[InlineData(1, "1 use")]
		[InlineData(3, "3 uses")]
		public void PrepositionCaseCountsItsHits(int hits, string expected)
		{
			DataTypeReference reference = DataTypeManager.Instance.LoadReference("bible.64.3.16");
			var usage = new GrammaticalPrepositionCaseModel("G", Enumerable.Range(0, hits).Select(n => (GrammaticalHitModel) new GrammaticalHitNotPresent(reference, "LEB")));

			Assert.Equal(hits, usage.Hits.Count);
			Assert.Equal(expected, usage.UsageCount);
			Assert.True(usage.IsExpanded);
		}

		[Fact]
		public void EntityInfoWithNoReferencesClosesItsParagraph()
		{
			var info = BiblicalSectionsUtility.GetInfo("$ark", "Ark", DataTypeManager.Instance.LoadReference("bible.64.3.16"),
				new ReadOnlyCollection<DataTypeReference>(new DataTypeReference[0]), Comparer<DataTypeReference>.Default, WorkState.None);

			Assert.Equal(new[] { typeof(RichTextParagraph), typeof(RichTextReference), typeof(RichTextRun), typeof(RichTextEndElement), typeof(RichTextEndElement) },
				info.Select(x => x.GetType()));
		}
	}
}
