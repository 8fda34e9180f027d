/*
 * Gives the utility tests a small in-memory book in place of a real resource. TextBible owns the
 * joined text and one TextBibleIndex. The index, built in the constructor after Text is set, cuts
 * that text into TextBibleVerse milestones, each holding a TextBibleRange of character offsets.
 * Ranges and the single TextBibleArticle render their rich text through TextBible.Content, and
 * TextBiblePosition ties an offset back to that article. Positions and ranges compare by character
 * offsets and verses by their numbers. Range operations cast the other range to TextBibleRange, so
 * both sides must be of that type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility.Tests
{
	// A Bible holding Genesis 1:1, 1:2, … with the given texts one after another (each verse keeps a space after it): one
	// milestone a verse; its text ranges are spans of that text, cut and moved by characters and grown to whole words; their
	// rich text gives each verse as a reference milestone holding a "bible" field. Positions are character offsets in one
	// display article titled by the resource id. The other constructors make a book of another data type's references
	// (e.g. a devotional's days) or a dictionary of headwords in a language, one text (a paragraph) each.
	internal sealed class TextBible : Resource
	{
		/// <summary>
		/// References are numbered from 1: three texts get bible.1.1.1, bible.1.1.2 and
		/// bible.1.1.3.
		/// </summary>
		public TextBible(string strResourceId, params string[] verses)
			: this(strResourceId, "bible", verses.Select((x, n) => "bible.1.1." + (n + 1)).ToArray(), verses)
		{
		}

		public TextBible(string strResourceId, string strDataType, string[] references, string[] verses)
		{
			m_strResourceId = strResourceId;
			// Text is set before the index is built because each TextBibleRange clamps its offsets
			// to Text.Length.
			Text = string.Join(" ", verses);
			m_index = new TextBibleIndex(this, strDataType, null, references, verses);
		}

		/// <summary>
		/// Passing a language instead of a data type makes the index a headword index, with the
		/// strings as its headwords.
		/// </summary>
		public TextBible(string strResourceId, LanguageName headwordLanguage, string[] headwords, string[] texts)
		{
			m_strResourceId = strResourceId;
			Text = string.Join(" ", texts);
			m_index = new TextBibleIndex(this, null, headwordLanguage, headwords, texts);
		}

		public string Text { get; }

		public override string ResourceId { get { return m_strResourceId; } }
		public override string Version { get { return "1"; } }
		public override bool SupportsTextRanges { get { return true; } }
		/// <summary>
		/// Indexed offsets are plain character offsets into Text.
		/// </summary>
		protected override ResourcePosition CreatePositionFromIndexedOffsetCore(int nOffset) { return new TextBiblePosition(this, nOffset); }
		protected override ResourceTextRange CreateTextRangeFromIndexedOffsetCore(int nOffset, int nLength) { return new TextBibleRange(this, nOffset, nOffset + nLength); }
		protected override ReadOnlyCollection<ResourceMilestoneIndex> GetMilestoneIndexesCore() { return ListUtility.CreateReadOnlyCollection<ResourceMilestoneIndex>(m_index); }
		protected override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore() { return null; }

		/// <summary>
		/// For each verse that overlaps the half-open span nStart..nEnd, yields an optional
		/// paragraph (headword books only), an optional reference milestone, a "bible" field
		/// holding the clipped run, and then the closing elements in reverse order. For example,
		/// with Text "ab cd", Content(1, 4) gives the run "b " from the first verse's 0..3 and the
		/// run "c" from the second verse's 3..5.
		/// </summary>
		internal IEnumerable<RichTextElement> Content(int nStart, int nEnd, ResourceRichTextSettings settings)
		{
			foreach (TextBibleVerse verse in m_index.Verses.Where(x => x.Start < nEnd && x.End > nStart))
			{
				// Headword verses have no references, so they never get a milestone; the settings
				// can also drop milestones.
				bool bMilestone = !settings.ExcludeMilestones && verse.References.Count != 0;
				if (verse.Headwords != null)
					yield return new RichTextParagraph();
				if (bMilestone)
					yield return new RichTextReferenceMilestoneStart { References = verse.References };
				yield return new RichTextField { Fields = ListUtility.CreateReadOnlyCollection("bible") };
				yield return new RichTextRun { Text = Text.Substring(Math.Max(nStart, verse.Start), Math.Min(nEnd, verse.End) - Math.Max(nStart, verse.Start)) };
				// Closes the field opened above.
				yield return new RichTextEndElement();
				if (bMilestone)
					yield return new RichTextMilestoneEnd();
				if (verse.Headwords != null)
					yield return new RichTextEndElement();
			}
		}

		readonly string m_strResourceId;
		readonly TextBibleIndex m_index;
	}

	internal sealed class TextBibleIndex : ResourceMilestoneIndex
	{
		public TextBibleIndex(TextBible bible, string strDataType, LanguageName? headwordLanguage, string[] references, string[] verses)
			: base(bible)
		{
			// A language picks a headword index named "headwords"; otherwise the data type names a
			// reference index.
			if (headwordLanguage.HasValue)
				InitializeHeadwordIndex("headwords", headwordLanguage.Value);
			else
				InitializeReferenceIndex(strDataType, strDataType);
			int nOffset = 0;
			for (int n = 0; n < verses.Length; n++)
			{
				// Each verse but the last takes the space that follows it. For "ab" and "cd" the
				// ranges are 0..3 and 3..5, which together cover all of Text.
				int nEnd = n == verses.Length - 1 ? nOffset + verses[n].Length : nOffset + verses[n].Length + 1;
				// Reference books parse their label strings into references, while headword books
				// keep them as headwords.
				Verses.Add(new TextBibleVerse(this, n, headwordLanguage.HasValue ? null : DataTypeManager.Instance.LoadReference(references[n]),
					headwordLanguage.HasValue ? references[n] : null, new TextBibleRange(bible, nOffset, nEnd)));
				nOffset = nEnd;
			}
		}

		public List<TextBibleVerse> Verses { get; } = new List<TextBibleVerse>();

		/// <summary>
		/// Always reports bible.1 as the superset, whatever the index's data type.
		/// </summary>
		public override ReadOnlyCollection<DataTypeReference> GetReferenceSupersetsCore() { return ListUtility.CreateReadOnlyCollection(DataTypeManager.Instance.LoadReference("bible.1")); }

		protected override ReadOnlyCollection<ResourceMilestoneQueryResult> FindMilestonesCore(ResourceMilestoneQuery query)
		{
			// Headword queries match a verse's first headword, ignoring case. Other queries match
			// any verse whose reference intersects the query's reference, converting between data
			// types.
			var found = Verses.Where(x => query.Headword != null ? string.Equals(x.Headwords[0], query.Headword, StringComparison.OrdinalIgnoreCase) :
				DataTypeUtility.IntersectsWithConversion(x.References[0], query.Reference)).ToList();
			var results = new List<ResourceMilestoneQueryResult>();
			if (found.Count != 0)
				results.Add(new ResourceMilestoneQueryResult(CreateMilestoneRange(found.First(), found.Last()), query.Reference, false));
			return results.AsReadOnly();
		}

		protected override ResourceMilestone GetMilestoneAtPositionCore(ResourcePosition position)
		{
			// Spans are half-open, so an offset at a verse's end belongs to the next verse. An
			// offset at Text.Length matches no verse, and neither does a position with a null
			// offset.
			return Verses.FirstOrDefault(x => x.Start <= position.IndexedOffset && position.IndexedOffset < x.End);
		}

		protected override bool AnyMilestonesIntersectReferenceCore(DataTypeReference reference) { return FindMilestonesCore(new ResourceMilestoneQuery(reference)).Count != 0; }

		protected override ReadOnlyCollection<ResourceMilestone> GetMilestonesInRangeCore(ResourceMilestone msFirst, ResourceMilestone msLast)
		{
			int nFirst = ((TextBibleVerse) msFirst).Number;
			// Number equals the verse's place in Verses, so first 1 and last 3 give
			// Skip(1).Take(3), which is verses 1 to 3 inclusive.
			return Verses.Skip(nFirst).Take(((TextBibleVerse) msLast).Number - nFirst + 1).Cast<ResourceMilestone>().ToList().AsReadOnly();
		}
	}

	internal sealed class TextBibleVerse : ResourceMilestone
	{
		public TextBibleVerse(TextBibleIndex index, int nNumber, DataTypeReference reference, string strHeadword, TextBibleRange range)
			: base(index.Resource)
		{
			m_index = index;
			Number = nNumber;
			// A missing reference becomes an empty list, but a missing headword stays null;
			// Content and Kind use that null to tell headword verses apart.
			m_references = reference == null ? ListUtility.CreateReadOnlyCollection<DataTypeReference>() : ListUtility.CreateReadOnlyCollection(reference);
			m_headwords = strHeadword == null ? null : ListUtility.CreateReadOnlyCollection(strHeadword);
			m_range = range;
		}

		public int Number { get; }
		public int Start { get { return m_range.IndexedOffset; } }
		public int End { get { return m_range.IndexedOffset + m_range.IndexedLength; } }
		public override string SaveToString() { return m_headwords != null ? m_headwords[0] : m_references[0].SaveToString(); }
		public override ResourceMilestoneIndex Index { get { return m_index; } }
		public override ResourceMilestoneKind Kind { get { return m_headwords != null ? ResourceMilestoneKind.Headword : ResourceMilestoneKind.Reference; } }
		public override ResourceTextRange TextRange { get { return m_range; } }
		/// <summary>
		/// Neighbours are looked up by Number, which the index assigns in list order.
		/// </summary>
		public override ResourceMilestone PreviousMilestone { get { return Number > 0 ? m_index.Verses[Number - 1] : null; } }
		public override ResourceMilestone NextMilestone { get { return Number + 1 < m_index.Verses.Count ? m_index.Verses[Number + 1] : null; } }
		public override ReadOnlyCollection<DataTypeReference> References { get { return m_references; } }
		public override ReadOnlyCollection<string> Headwords { get { return m_headwords; } }
		public override int IndexedOffset { get { return Start; } }
		public override int IndexedLength { get { return End - Start; } }
		public override bool Equals(ResourceMilestone other) { return ReferenceEquals(this, other); }
		public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
		/// <summary>
		/// Equality is by reference; the hash fits that because each verse has its own Number.
		/// </summary>
		public override int GetHashCode() { return Number; }
		public override int CompareTo(ResourceMilestone other) { return Number.CompareTo(((TextBibleVerse) other).Number); }

		readonly TextBibleIndex m_index;
		readonly ReadOnlyCollection<DataTypeReference> m_references;
		readonly ReadOnlyCollection<string> m_headwords;
		readonly TextBibleRange m_range;
	}

	internal sealed class TextBibleRange : ResourceTextRange
	{
		public TextBibleRange(TextBible bible, int nStart, int nEnd)
			: base(bible)
		{
			m_bible = bible;
			// Offsets are clamped into 0..Text.Length, and the end is never before the start. With
			// a Text length of 5, (-3, 2) gives 0..2 and (7, 2) gives 5..5.
			m_nStart = Math.Max(0, Math.Min(nStart, bible.Text.Length));
			m_nEnd = Math.Max(m_nStart, Math.Min(nEnd, bible.Text.Length));
		}

		public override bool IsEmpty { get { return m_nStart == m_nEnd; } }
		public override ResourceTextRange Start { get { return new TextBibleRange(m_bible, m_nStart, m_nStart); } }
		public override ResourceTextRange End { get { return new TextBibleRange(m_bible, m_nEnd, m_nEnd); } }
		public override int IndexedOffset { get { return m_nStart; } }
		public override int IndexedLength { get { return m_nEnd - m_nStart; } }
		public override ResourcePosition Position { get { return new TextBiblePosition(m_bible, m_nStart); } }
		public override string SaveToString() { return m_nStart + "-" + m_nEnd; }
		public override bool Equals(ResourceTextRange other) { var range = other as TextBibleRange; return range != null && range.m_nStart == m_nStart && range.m_nEnd == m_nEnd; }
		public override bool Equals(object obj) { return Equals(obj as ResourceTextRange); }
		public override int GetHashCode() { return m_nStart * 31 + m_nEnd; }
		/// <summary>
		/// Orders by start, then by end.
		/// </summary>
		public override int CompareTo(ResourceTextRange other) { var range = (TextBibleRange) other; return m_nStart != range.m_nStart ? m_nStart.CompareTo(range.m_nStart) : m_nEnd.CompareTo(range.m_nEnd); }

		protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state)
		{
			return m_bible.Content(m_nStart, m_nEnd, settings).ToList().AsReadOnly();
		}

		protected override ResourceTextRange ExpandCore(ResourceTextUnit unit)
		{
			// Only Word expansion changes the range; any other unit returns it unchanged.
			if (unit != ResourceTextUnit.Word)
				return this;
			string text = m_bible.Text;
			int nStart = m_nStart, nEnd = m_nEnd;
			// Each end moves outward while it sits between two non-space characters. With "ab cd",
			// the range 1..4 grows to 0..5. An end at 0 or at Text.Length stays where it is.
			while (nStart > 0 && nStart < text.Length && !char.IsWhiteSpace(text[nStart - 1]) && !char.IsWhiteSpace(text[nStart]))
				nStart--;
			while (nEnd > 0 && nEnd < text.Length && !char.IsWhiteSpace(text[nEnd - 1]) && !char.IsWhiteSpace(text[nEnd]))
				nEnd++;
			return new TextBibleRange(m_bible, nStart, nEnd);
		}

		/// <summary>
		/// The unit is ignored, so moves are always by characters; the constructor clips a move
		/// past either end.
		/// </summary>
		protected override ResourceTextRange MoveCore(ResourceTextUnit unit, int nUnitsToMove) { return new TextBibleRange(m_bible, m_nStart + nUnitsToMove, m_nEnd + nUnitsToMove); }
		protected override ResourceTextRange UnionCore(ResourceTextRange tr) { var range = (TextBibleRange) tr; return new TextBibleRange(m_bible, Math.Min(m_nStart, range.m_nStart), Math.Max(m_nEnd, range.m_nEnd)); }
		/// <summary>
		/// Touching ranges such as 0..3 and 3..5 do not intersect.
		/// </summary>
		protected override bool IntersectsCore(ResourceTextRange tr) { var range = (TextBibleRange) tr; return m_nStart < range.m_nEnd && range.m_nStart < m_nEnd; }
		/// <summary>
		/// Disjoint ranges yield an empty range, because the constructor lifts the end up to the
		/// start.
		/// </summary>
		protected override ResourceTextRange IntersectCore(ResourceTextRange tr) { var range = (TextBibleRange) tr; return new TextBibleRange(m_bible, Math.Max(m_nStart, range.m_nStart), Math.Min(m_nEnd, range.m_nEnd)); }
		protected override ResourceTextRange FindNearbyCore(string strFindText, TextDirection direction, IWorkState state) { throw new NotSupportedException(); }
		protected override ReadOnlyCollection<ResourceTextRange> MultiFindTextCore(IEnumerable<string> seqText, string strFieldFilter) { throw new NotSupportedException(); }
		protected override ReadOnlyCollection<ResourceTextRange> MinusCore(ResourceTextRange tr) { throw new NotSupportedException(); }

		readonly TextBible m_bible;
		readonly int m_nStart;
		readonly int m_nEnd;
	}

	internal sealed class TextBiblePosition : ResourcePosition
	{
		public TextBiblePosition(TextBible bible, int nOffset)
			: base(bible)
		{
			m_bible = bible;
			m_nOffset = nOffset;
		}

		/// <summary>
		/// A new article is made on each call; articles compare equal by resource, so repeated
		/// calls still match.
		/// </summary>
		public override ResourceDisplayArticle DisplayArticle { get { return new TextBibleArticle(m_bible); } }
		public override ResourceContentsEntry ContentsEntry { get { return null; } }
		public override ResourceTextRange TextRange { get { return new TextBibleRange(m_bible, m_nOffset, m_nOffset); } }
		public override int? IndexedOffset { get { return m_nOffset; } }
		/// <summary>
		/// Invariant culture keeps the saved offset free of culture-specific formatting.
		/// </summary>
		public override string SaveToString() { return m_nOffset.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		/// <summary>
		/// Positions are equal by offset alone; the book is not compared.
		/// </summary>
		public override bool Equals(ResourcePosition other) { var position = other as TextBiblePosition; return position != null && position.m_nOffset == m_nOffset; }
		public override bool Equals(object obj) { return Equals(obj as ResourcePosition); }
		public override int GetHashCode() { return m_nOffset; }
		public override int CompareTo(ResourcePosition other) { return m_nOffset.CompareTo(((TextBiblePosition) other).m_nOffset); }

		readonly TextBible m_bible;
		readonly int m_nOffset;
	}

	internal sealed class TextBibleArticle : ResourceDisplayArticle
	{
		public TextBibleArticle(TextBible bible)
			: base(bible)
		{
			m_bible = bible;
		}

		public override string Name { get { return "all"; } }
		/// <summary>
		/// The title is the resource id, which previews show as the article title.
		/// </summary>
		public override string Title { get { return m_bible.ResourceId; } }
		public override ReadOnlyCollection<RichTextElement> RichTextTitle { get { return ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun { Text = Title }); } }
		public override ResourcePosition Position { get { return new TextBiblePosition(m_bible, 0); } }
		/// <summary>
		/// The one article spans the whole text, so PreviousArticle and NextArticle have nothing to
		/// return.
		/// </summary>
		public override ResourceTextRange TextRange { get { return new TextBibleRange(m_bible, 0, m_bible.Text.Length); } }
		public override ResourceDisplayArticle PreviousArticle { get { return null; } }
		public override ResourceDisplayArticle NextArticle { get { return null; } }
		public override bool IsPopup { get { return false; } }
		public override string SaveToString() { return Name; }
		/// <summary>
		/// With a single article per book, any two articles for the same resource are equal; a hash
		/// of 0 and a CompareTo of 0 agree with that.
		/// </summary>
		public override bool Equals(ResourceDisplayArticle other) { return other is TextBibleArticle && other.Resource == Resource; }
		public override bool Equals(object obj) { return Equals(obj as ResourceDisplayArticle); }
		public override int GetHashCode() { return 0; }
		public override int CompareTo(ResourceDisplayArticle other) { return 0; }
		/// <summary>
		/// Renders through the whole-text range, and so through TextBible.Content.
		/// </summary>
		protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state) { return TextRange.GetRichTextContent(settings, state); }

		readonly TextBible m_bible;
	}
}
