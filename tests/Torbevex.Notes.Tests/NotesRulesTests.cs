/*
 * Unit tests of the static notes rules with no database or HTTP: token encoding, NoteKey round
 * trips, validation, rank repair and SyncId parsing. Only content validation is asynchronous,
 * since it may consult the library service, a role TestLibrary fills here.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Facility.Core;
using Torbevex.NotesApi.Core;
using Torbevex.NotesApi.v1;
using Xunit;

namespace Torbevex.Notes.Tests
{
	// 080's shared notes rules: paging tokens, validation of content, styles, anchors and tags, notebook ranking, sync ids.
	public sealed class NotesRulesTests
	{
		[Fact]
		public void TokensAreUnpaddedBase64()
		{
			Assert.Equal("YWJj", NotesCoreUtility.EncodeToken("abc"));
			Assert.Equal("abc", NotesCoreUtility.TryDecodeToken("YWJj"));
			// Input that isn't valid base64 yields null instead of throwing.
			Assert.Null(NotesCoreUtility.TryDecodeToken("*"));
			// If parsing failed, the pattern gives the default tuple and the comparison fails.
			Assert.Equal((5L, "2024-01-02T00:00:00Z"), NoteKey.TryParse(new NoteKey { NoteId = 5, CreatedDate = "2024-01-02T00:00:00Z" }.ToString()) is { } key ? (key.NoteId.Value, key.CreatedDate) : default);
		}

		[Fact]
		public async Task ContentStylesAnchorsAndTagsAreValidated()
		{
			// Empty content fails even when no library is given and its check is skipped.
			Assert.True((await NotesCoreUtility.ValidateNoteContentAsync(new NoteContentDto(), null, true, CancellationToken.None)).IsFailure);
			Assert.True((await NotesCoreUtility.ValidateNoteContentAsync(new NoteContentDto { RichText = "<x/>" }, new TestLibrary { RefuseRichText = true }, false, CancellationToken.None)).IsFailure);
			// With the third argument true, the library's refusal no longer fails validation,
			// unlike the line before.
			Assert.True((await NotesCoreUtility.ValidateNoteContentAsync(new NoteContentDto { RichText = "<x/>" }, new TestLibrary { RefuseRichText = true }, true, CancellationToken.None)).IsSuccess);

			var style = new NoteStyleDto { Indicator = NoteIndicator.None, Color = NoteColor.Yellow, Highlight = NoteHighlight.None };
			// A full style needs indicator, color and highlight; allowPartial lets missing ones
			// pass, but an unknown color or a Custom highlight still fails.
			Assert.True(NotesCoreUtility.ValidateNoteStyle(style).IsSuccess);
			Assert.True(NotesCoreUtility.ValidateNoteStyle(new NoteStyleDto { Color = NoteColor.Yellow }).IsFailure);
			Assert.True(NotesCoreUtility.ValidateNoteStyle(new NoteStyleDto { Color = NoteColor.Yellow }, allowPartial: true).IsSuccess);
			Assert.True(NotesCoreUtility.ValidateNoteStyle(new NoteStyleDto { Color = new NoteColor("plaid") }, allowPartial: true).IsFailure);
			Assert.True(NotesCoreUtility.ValidateNoteStyle(new NoteStyleDto { Highlight = NoteHighlight.Custom }, allowPartial: true).IsFailure);

			Assert.True(NotesCoreUtility.ValidateNoteAnchor(new NoteAnchorDto { Reference = new NoteAnchorReferenceDto { Raw = "bible.1.1.1" } }).IsSuccess);
			// An empty anchor fails with the InvalidItem code; one with both a reference and a
			// headword also fails.
			Assert.Equal(SyncErrors.InvalidItem, NotesCoreUtility.ValidateNoteAnchor(new NoteAnchorDto()).Error.Code);
			Assert.True(NotesCoreUtility.ValidateNoteAnchor(new NoteAnchorDto { Reference = new NoteAnchorReferenceDto { Raw = "bible.1.1.1" }, Headword = new NoteAnchorHeadwordDto { Text = "logos", Language = "el" } }).IsFailure);
			Assert.True(NotesCoreUtility.ValidateNoteTag(new NoteTagDto { Plain = new NoteTagPlainDto { Text = "grace" } }).IsSuccess);
			Assert.True(NotesCoreUtility.ValidateNoteTag(new NoteTagDto { Plain = new NoteTagPlainDto { Text = "" } }).IsFailure);
		}

		/// <summary>
		/// FixRanks takes the items, a rank selector (identity, so items are ranks) and the gap:
		/// with 1000, 1100 follows 100 and 2100 follows 1100.
		/// </summary>
		[Fact]
		public void RanksKeepOrderWithFewChanges()
		{
			// a moved note (placeholder rank 0) between 100 and 200 takes the midpoint; the others keep their ranks
			Assert.Equal(new long[] { 100, 150, 200 }, RankingUtility.FixRanks(new long[] { 100, 0, 200 }, x => x, 1000));
			// out-of-order and trailing ranks are placed a gap apart
			Assert.Equal(new long[] { 100, 1100, 2100 }, RankingUtility.FixRanks(new long[] { 100, 50, 0 }, x => x, 1000));
			// Zero is not a valid rank, which is why the inputs above can use it as the
			// placeholder.
			Assert.False(RankingUtility.IsValidRank(0));
		}

		[Fact]
		public void SyncIdsRoundTrip()
		{
			// The doc kind is not in the string; it follows from the item kind, notebookHeading
			// giving Notebook.
			var syncId = SyncId.Parse("12/notebookHeading");
			Assert.Equal(("12", SyncItemKind.NotebookHeading, SyncDocKind.Notebook), (syncId.DocId, syncId.Kind, syncId.DocKind));
			// WithKind keeps the doc id and swaps the kind, written in camel case.
			Assert.Equal("12/content", syncId.WithKind(SyncItemKind.Content).ToString());
			// A numeric kind is not accepted, so TryParse returns null.
			Assert.Null(SyncId.TryParse("12/7"));
		}
	}
}
