/*
 * Checks how media searches are built as query trees. Common tag kinds map to fixed term ids in
 * both directions. A tag query matches the tag text in the "tag" field. A media query puts a
 * search node in a left proximity node next to an image term, whether the search is a tag, a title
 * in the user's UI language, or a reference combined with a tag.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Sytato.DataTypes;
using Sytato.SearchEngine;
using Sytato.Utility;
using Xunit;

namespace Sytato.DigitalLibrary.Resources.Media.Tests
{
	public class MediaSearchingTests
	{
		/// <summary>
		/// Each common tag has a fixed term id from 2 through 6, and both lookup tables must agree
		/// on the pairing.
		/// </summary>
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
			// The tag query is a single term node whose text term searches one field set.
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
			// Map has no common tag text, so asking for its query throws ArgumentException.
			Assert.False(MediaResourceUtility.CommonMediaTags.ContainsKey(MediaTagKind.Map));
			Assert.Throws<ArgumentException>(() => MediaSearchingUtility.GetTagQueryNode(MediaTagKind.Map));
		}

		[Fact]
		public void MediaQueryWantsAnImageInTheSameArticleLeftOfTheHit()
		{
			// The tag node is handed in and must come back as the same instance, as the first
			// child.
			QueryNode nodeTag = MediaSearchingUtility.GetTagQueryNode(MediaTagKind.Photo);
			var node = Assert.IsType<ProximityQueryNode>(MediaSearchingUtility.GetMediaQuery(nodeTag).Root);

			Assert.Equal(ProximityDirection.Left, node.Direction);
			// The only distance is counted in articles, from 0 to 1.
			Assert.Equal(new ProximityDistance(ProximityUnit.Articles, 0, 1), Assert.Single(node.Distances));
			Assert.Same(nodeTag, node.GetChild(0));
			Assert.Equal(MediaSearchingUtility.ImageTermId, Assert.IsType<TermQueryNode>(node.GetChild(1)).TermId);
		}

		// Media by title: the title's words in the user's language, left of an image; by reference with a tag: the
		// reference and the tag (in the tag field, any tag) together, left of an image.
		[Fact]
		public void MediaQueriesByTitleAndByReferenceWithATag()
		{
			// The title term takes its language from the thread's UI culture. The culture is set
			// to de-DE for that one call and restored in finally, so later code on this thread is
			// not affected.
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
			ProximityQueryNode byTitle;
			try
			{
				byTitle = Assert.IsType<ProximityQueryNode>(MediaSearchingUtility.GetMediaQuery("Tempelberg").Root);
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = culture;
			}
			var title = Assert.IsType<TextQueryTerm>(Assert.IsType<TermQueryNode>(byTitle.GetChild(0)).Term);
			Assert.Equal("Tempelberg", title.Text);
			Assert.Equal(new LanguageName("de-DE"), title.Language);
			Assert.Equal(MediaSearchingUtility.ImageTermId, Assert.IsType<TermQueryNode>(byTitle.GetChild(1)).TermId);

			DataTypeReference reference = DataTypeManager.Instance.LoadReference("bible.64.3.16");
			// With a reference and a tag, the first child is an AND of the reference term and the
			// tag term. The image term stays second.
			var byReference = Assert.IsType<ProximityQueryNode>(MediaSearchingUtility.GetMediaQuery(reference, "Aerial").Root);
			var both = Assert.IsType<AndQueryNode>(byReference.GetChild(0));
			QueryTerm referenceTerm = Assert.IsType<TermQueryNode>(both.GetChild(0)).Term;
			// The reference term may wrap several terms; in that case its first term must hold the
			// reference, otherwise the term itself must.
			Assert.Equal(reference, Assert.IsType<DataTypeReferenceQueryTerm>((referenceTerm as MultiQueryTermBase)?.GetTerm(0) ?? referenceTerm).Reference);
			var tag = Assert.IsType<TextQueryTerm>(Assert.IsType<TermQueryNode>(both.GetChild(1)).Term);
			Assert.Equal("Aerial", tag.Text);
			Assert.Equal(new[] { "tag" }, Assert.Single(tag.Fields).FieldNames);
			Assert.Equal(MediaSearchingUtility.ImageTermId, Assert.IsType<TermQueryNode>(byReference.GetChild(1)).TermId);
		}
	}
}
