/*
 * Exercises the word study's concordance, ring and density helpers without a user interface. Verse
 * assembles a five-word alignment from Column, Word, Lemma and Number, with Set writing the
 * original words' properties by reflection. ConcordanceUtility turns that alignment into tuples of
 * word and highlight kind. The summary extension methods turn slices of those tuples into runs
 * through the three factories, and Render flattens the runs to bracketed text so highlight kinds
 * can be compared as strings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Xunit;
using Highlight = Sytato.DigitalLibrary.Guides.Sections.ConcordanceUtility.ConcordanceHighlight;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The word study's translation side without WPF: the concordance line of a verse's reverse-interlinear alignment
	/// (translated and original words around the marked word, as the usage summary and word-by-word sections show it),
	/// the ring of a lemma's translations and the density colours of the books.
	/// </summary>
	public class TranslationSectionTests
	{
		// "In the beginning God created": 1 = ἐν, 2 = ἀρχῇ, 3 = θεός (marked), 4 = ἐποίησεν (a hit); "the" has no original word.
		static List<TextAlignmentColumnBase> Verse()
		{
			// The reference-indicator column yields no tuple. Five tuples come back for the
			// translated line and four for the original, because the column for "the" holds only
			// an excuse.
			return new List<TextAlignmentColumnBase>
			{
				new TextAlignmentReferenceIndicatorColumn(),
				Column("In", Word(1, "ἐν")),
				Column("the", null),
				Column("beginning", Word(2, "ἀρχῇ")),
				Column("God", Word(4, "θεὸς")),
				Column("created", Word(3, "ἐποίησεν")),
			};
		}

		static StringReference Number(int n)
		{
			return CommonDataTypes.WordNumber.CreateReference("lbs/el/" + n);
		}

		static TextAlignmentOriginalWord Word(int position, string form)
		{
			var word = new TextAlignmentOriginalWord();
			Set(word, "Form", form);
			// The suffix is rendered with the form, so the expected original text has a space
			// after each word, even inside brackets.
			Set(word, "Suffix", " ");
			// WordNumber and VersePosition share the position, so a number in the hit or mark set
			// also names the VersePosition that GetOriginalTuples sorts by.
			Set(word, "WordNumber", Number(position));
			Set(word, "VersePosition", position);
			Set(word, "Lemmas", new ReadOnlyCollection<LemmaReference>(new[] { Lemma(form) }));
			return word;
		}

		static LemmaReference Lemma(string text)
		{
			return (LemmaReference) DataTypeManager.Instance.LoadReference("lemma.lbs.el." + text);
		}

		static TextAlignmentContainer Column(string translation, TextAlignmentOriginalWord word)
		{
			return new TextAlignmentContainer
			{
				TranslationLine = new TextAlignmentTranslationWord(translation, translation, false, 0, translation.Length),
				OriginalLine = word == null ? (TextAlignmentOriginalLineBase) new TextAlignmentOriginalLineExcuse() : word,
			};
		}

		static void Set(object target, string property, object value)
		{
			target.GetType().GetProperty(property).SetValue(target, value);
		}

		static string Render(IEnumerable<RichTextElement> elements)
		{
			// Cast throws unless every element is a RichTextRun. Bold is tested first, so a run
			// that is both bold and italic shows in brackets.
			return string.Concat(elements.Cast<RichTextRun>().Select(run => run.FontBold == true ? "[" + run.Text + "]" : run.FontItalic == true ? "(" + run.Text + ")" : run.Text));
		}

		/// <summary>
		/// These are the plain, bold and italic factories. Mark and Hit words both come out bold
		/// and lemma-less words italic, as [God], [created] and (the) show.
		/// </summary>
		static readonly System.Func<string, RichTextRun> s_normal = s => new RichTextRun { Text = s };
		static readonly System.Func<string, RichTextRun> s_highlight = s => new RichTextRun { Text = s, FontBold = true };
		static readonly System.Func<string, RichTextRun> s_noLemma = s => new RichTextRun { Text = s, FontItalic = true };

		[Fact]
		public void TranslatedLineSplitsAtTheMarkedWord()
		{
			int left, central;
			string text;
			// The second argument is the hit set and the third the mark set: God, word number 4,
			// comes back as Mark, and created, number 3, as Hit.
			var tuples = ConcordanceUtility.GetTranslatedTuples(Verse(), new[] { Number(3) }, new[] { Number(4) }, out left, out central, out text);

			Assert.Equal(new[] { Highlight.None, Highlight.NoLemma, Highlight.None, Highlight.Mark, Highlight.Hit }, tuples.Select(t => t.Second).ToArray());
			// left counts the tuples before the mark (In, the, beginning: 3) and central the
			// marked ones (1); text is the marked translation.
			Assert.Equal(3, left);
			Assert.Equal(1, central);
			Assert.Equal("God", text);
			// Render adds no spaces, so the spaces between words come from the runs the summary
			// method makes.
			Assert.Equal("In (the) beginning", Render(tuples.Take(left).GetTranslatedSummaryRichTextForReference(null, null, s_normal, s_highlight, s_noLemma)));
			Assert.Equal("[God]", Render(tuples.Skip(left).Take(central).GetTranslatedSummaryRichTextForReference(null, null, s_normal, s_highlight, s_noLemma)));
			Assert.Equal("[created]", Render(tuples.Skip(left + central).GetTranslatedSummaryRichTextForReference(null, null, s_normal, s_highlight, s_noLemma)));
		}

		[Fact]
		public void NoMarkedTranslationLeavesTheLineUnsplit()
		{
			int left, central;
			string text;
			// With no hit set and a mark that no column carries, all five tuples still return,
			// with left -1, central 0 and text null.
			var tuples = ConcordanceUtility.GetTranslatedTuples(Verse(), null, new[] { Number(9) }, out left, out central, out text);

			Assert.Equal(5, tuples.Count);
			Assert.Equal(-1, left);
			Assert.Equal(0, central);
			Assert.Null(text);
		}

		[Fact]
		public void OriginalLineFollowsTheVerseOrder()
		{
			int center;
			var tuples = ConcordanceUtility.GetOriginalTuples(Verse(), new[] { Number(3) }, new[] { Number(4) }, out center);

			// center is the marked word's verse position, 4 for θεὸς. The tuples are sorted by
			// VersePosition even though the column for 4 comes before the one for 3.
			Assert.Equal(4, center);
			Assert.Equal(new[] { 1, 2, 3, 4 }, tuples.Select(t => t.First.VersePosition).ToArray());
			Assert.Equal("ἐν ἀρχῇ [ἐποίησεν ]", Render(tuples.Where(t => t.First.VersePosition < center).GetOriginalSummaryRichTextForReference(null, null, s_normal, s_highlight, s_noLemma)));
			Assert.Equal("[θεὸς ]", Render(tuples.Where(t => t.First.VersePosition == center).GetOriginalSummaryRichTextForReference(null, null, s_normal, s_highlight, s_noLemma)));

			ConcordanceUtility.GetOriginalTuples(Verse(), null, null, out center);
			Assert.Equal(-1, center);
		}

		[Fact]
		public void LemmaRingPutsTheCommonestTranslationFirst()
		{
			var references = Enumerable.Range(1, 13).Select(n => DataTypeManager.Instance.LoadReference("bible.64.3." + n)).ToList();
			var results = new List<CombinedTranslationResult>
			{
				new CombinedTranslationResult(new[] { "word" }, new[] { "word" }, references.Take(2)),
				new CombinedTranslationResult(new[] { "the", "Word" }, new[] { "the", "word" }, references.Take(5)),
			};
			// Ten one-reference results. The title skips the null in the first array and joins the
			// rest with spaces, giving saying0 x.
			results.AddRange(Enumerable.Range(0, 10).Select(n => new CombinedTranslationResult(new[] { "saying" + n, null, "x" }, new[] { "s" + n }, references.Skip(n).Take(1))));

			// Points are ordered by reference count: the Word (5) before word (2), then the ties
			// with saying0 first. Titles come from the first string array, not the lower-cased
			// second one.
			var points = TranslationSectionUtility.GetDataPointsForLemma(results, WorkState.None);

			Assert.Equal(12, points.Count);
			Assert.Equal("the Word", points[0].Title);
			Assert.Equal(5.0, points[0].Value);
			Assert.Equal("word", points[1].Title);
			Assert.Equal("saying0 x", points[2].Title);
			Assert.Equal(Enumerable.Range(0, 12).Select(n => (int?) n).ToArray(), points.Select(p => p.Color).ToArray());
			Assert.Equal(11, points.Count(p => p.ShowLabel == true));
			Assert.False(points[11].ShowLabel);
			Assert.Same(results[1], points[0].Data);
		}

		[Theory]
		[InlineData("bible.1.1.1", 0, 0)]
		[InlineData("bible.19.23.1", 0, 2)]
		[InlineData("bible+lxx.19.22.1", 0, 2)]
		[InlineData("bible.64.3.16", 1, 0)]
		[InlineData("bible.66.8.28", 1, 2)]
		[InlineData("bible.87.1.1", 1, 4)]
		public void DensityColoursFollowTheCanonSection(string reference, int testament, int section)
		{
			// GetColorIndex is private and static, so it is looked up with NonPublic binding and
			// invoked by reflection with a BibleReference.
			var method = typeof(TranslationSectionUtility).GetMethod("GetColorIndex", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
			var index = (Sytato.Utility.ViewModels.DensityDataColorIndex) method.Invoke(null, new object[] { (Sytato.DataTypes.Bible.BibleReference) DataTypeManager.Instance.LoadReference(reference) });

			// Books 1 and 19 give ColorIndex1 0, and books 64, 66 and 87 give 1. A bible+lxx
			// reference in book 19 gets the same (0, 2) as a plain one.
			Assert.Equal(testament, index.ColorIndex1);
			Assert.Equal(section, index.ColorIndex2);
		}
	}
}
