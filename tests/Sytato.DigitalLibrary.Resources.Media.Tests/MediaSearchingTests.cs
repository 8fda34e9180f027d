using System;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Media.Tests
{
	public class MediaSearchingTests
	{
		[Theory]
		[InlineData(MediaTagKind.Art, 2)]
		[InlineData(MediaTagKind.Infographic, 3)]
		[InlineData(MediaTagKind.LineDrawing, 4)]
		[InlineData(MediaTagKind.Photo, 5)]
		[InlineData(MediaTagKind.SitePlan, 6)]
		public void CommonTagsTakeTheTermIdsAfterTheImage(MediaTagKind kind, int nTermId)
		{
			Assert.Equal(nTermId, MediaSearchingUtility.CommonMediaTagTermIds[kind]);
			Assert.Equal(kind, MediaSearchingUtility.CommonMediaTermIdTags[nTermId]);
		}

		[Fact]
		public void TagQueryMatchesTheTagFieldInEnglishFromTheStartOfAWordWithCase()
		{
			var node = Assert.IsType<TermQueryNode>(MediaSearchingUtility.GetTagQueryNode(MediaTagKind.Photo));
			var term = Assert.IsType<TextQueryTerm>(node.Term);
			var fields = Assert.Single(term.Fields);

			Assert.Equal(MediaSearchingUtility.CommonMediaTagTermIds[MediaTagKind.Photo], node.TermId);
			Assert.Equal(MediaResourceUtility.CommonMediaTags[MediaTagKind.Photo], term.Text);
			Assert.Equal(new[] { "tag" }, fields.FieldNames);
			Assert.Equal(QueryTermFieldMatch.Inclusive, fields.Match);
			Assert.Equal(new LanguageName("en-US"), term.Language);
			Assert.Equal(TextMatch.StartWord, term.Match);
			Assert.Equal(CaseSensitivity.Sensitive, term.CaseSensitivity);
		}

		[Fact]
		public void TagQueryOfATagThatIsNotCommonIsRefused()
		{
			Assert.False(MediaResourceUtility.CommonMediaTags.ContainsKey(MediaTagKind.Map));
			Assert.Throws<ArgumentException>(() => MediaSearchingUtility.GetTagQueryNode(MediaTagKind.Map));
		}

		[Fact]
		public void MediaQueryWantsAnImageInTheSameArticleLeftOfTheHit()
		{
			QueryNode nodeTag = MediaSearchingUtility.GetTagQueryNode(MediaTagKind.Photo);
			var node = Assert.IsType<ProximityQueryNode>(MediaSearchingUtility.GetMediaQuery(nodeTag).Root);

			Assert.Equal(ProximityDirection.Left, node.Direction);
			Assert.Equal(new ProximityDistance(ProximityUnit.Articles, 0, 1), Assert.Single(node.Distances));
			Assert.Same(nodeTag, node.GetChild(0));
			Assert.Equal(MediaSearchingUtility.ImageTermId, Assert.IsType<TermQueryNode>(node.GetChild(1)).TermId);
		}
	}
}
