using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.RichText;
using Sytato.Utility;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// The text of a verse's reverse-interlinear alignment with its hits and marks (original words named by word number).
	/// </summary>
	public static class ConcordanceUtility
	{
		/// <summary>
		/// The document position of the first aligned column whose original words include a mark; -1 when none does.
		/// </summary>
		public static int GetFirstHitDocumentPosition(IEnumerable<TextAlignmentColumnBase> seqColumns, IEnumerable<StringReference> seqMarks)
		{
			HashSet<StringReference> setMarks = new HashSet<StringReference>(seqMarks ?? Enumerable.Empty<StringReference>());
			foreach (TextAlignmentContainer container in seqColumns.OfType<TextAlignmentContainer>())
			{
				if (container.GetOriginalWords(true).Any(word => word.WordNumber != null && setMarks.Contains(word.WordNumber)))
					return container.FirstDocumentPosition;
			}
			return -1;
		}

		/// <summary>
		/// The translation's words of the alignment, each rendered as a hit, a mark or neither by its original words.
		/// </summary>
		public static IEnumerable<RichTextElement> GetTranslatedRichTextForReference(IEnumerable<TextAlignmentColumnBase> seqColumns, IEnumerable<StringReference> seqHits, IEnumerable<StringReference> seqMarks,
			Func<string, RichTextRun> fnCreateHit, Func<string, RichTextRun> fnCreateMark, Func<string, RichTextRun> fnCreateNone)
		{
			return GetRichText(seqColumns, seqHits, seqMarks, fnCreateHit, fnCreateMark, fnCreateNone,
				container => container.TranslationLine is TextAlignmentTranslationWord ? new[] { ((TextAlignmentTranslationWord) container.TranslationLine).Value } : new string[0]);
		}

		/// <summary>
		/// The original words of the alignment (form and suffix), each rendered as a hit, a mark or neither.
		/// </summary>
		public static IEnumerable<RichTextElement> GetOriginalRichTextForReference(IEnumerable<TextAlignmentColumnBase> seqColumns, IEnumerable<StringReference> seqHits, IEnumerable<StringReference> seqMarks,
			Func<string, RichTextRun> fnCreateHit, Func<string, RichTextRun> fnCreateMark, Func<string, RichTextRun> fnCreateNone)
		{
			return GetRichText(seqColumns, seqHits, seqMarks, fnCreateHit, fnCreateMark, fnCreateNone,
				container => container.GetOriginalWords(true).Select(word => word.Form + word.Suffix));
		}

		/// <summary>
		/// How a word of a verse's alignment stands to the hits and marks of a concordance line.
		/// </summary>
		public enum ConcordanceHighlight
		{
			/// <summary>
			/// Aligned with original words that are neither hits nor marks.
			/// </summary>
			None,
			/// <summary>
			/// Aligned with an original word among the hits.
			/// </summary>
			Hit,
			/// <summary>
			/// Aligned with an original word among the marks (the centre of the line).
			/// </summary>
			Mark,
			/// <summary>
			/// Aligned with no original word that has a lemma.
			/// </summary>
			NoLemma,
		}

		/// <summary>
		/// The translation's words of the alignment in order, each with its highlight. The centre is the run of marked
		/// words that starts at the first marked word: <paramref name="nLeftBoundary"/> is its index (-1 when no
		/// translated word is marked), <paramref name="nCentralCount"/> its length and <paramref name="strCentralText"/>
		/// its words joined by spaces.
		/// </summary>
		public static ReadOnlyCollection<TupleStruct<string, ConcordanceHighlight>> GetTranslatedTuples(IEnumerable<TextAlignmentColumnBase> seqColumns, IEnumerable<StringReference> seqHits, IEnumerable<StringReference> seqMarks,
			out int nLeftBoundary, out int nCentralCount, out string strCentralText)
		{
			HashSet<StringReference> setHits = new HashSet<StringReference>(seqHits ?? Enumerable.Empty<StringReference>());
			HashSet<StringReference> setMarks = new HashSet<StringReference>(seqMarks ?? Enumerable.Empty<StringReference>());

			List<TupleStruct<string, ConcordanceHighlight>> list = new List<TupleStruct<string, ConcordanceHighlight>>();
			foreach (TextAlignmentContainer container in seqColumns.OfType<TextAlignmentContainer>())
			{
				TextAlignmentTranslationWord word = container.TranslationLine as TextAlignmentTranslationWord;
				if (word == null || string.IsNullOrEmpty(word.Value))
					continue;
				list.Add(TupleStruct.Create(word.Value, GetHighlight(container.GetOriginalWords(true), setHits, setMarks)));
			}

			nLeftBoundary = list.FindIndex(tuple => tuple.Second == ConcordanceHighlight.Mark);
			nCentralCount = 0;
			strCentralText = null;
			if (nLeftBoundary >= 0)
			{
				List<string> listCentral = list.Skip(nLeftBoundary).TakeWhile(tuple => tuple.Second == ConcordanceHighlight.Mark).Select(tuple => tuple.First).ToList();
				nCentralCount = listCentral.Count;
				strCentralText = string.Join(" ", listCentral);
			}
			return list.AsReadOnly();
		}

		/// <summary>
		/// The original words of the alignment in verse order (each once), each with its highlight;
		/// <paramref name="nCenterVersePosition"/> is the verse position of the first marked word (-1 when none is marked).
		/// </summary>
		public static ReadOnlyCollection<TupleStruct<TextAlignmentOriginalWord, ConcordanceHighlight>> GetOriginalTuples(IEnumerable<TextAlignmentColumnBase> seqColumns, IEnumerable<StringReference> seqHits, IEnumerable<StringReference> seqMarks,
			out int nCenterVersePosition)
		{
			HashSet<StringReference> setHits = new HashSet<StringReference>(seqHits ?? Enumerable.Empty<StringReference>());
			HashSet<StringReference> setMarks = new HashSet<StringReference>(seqMarks ?? Enumerable.Empty<StringReference>());

			List<TupleStruct<TextAlignmentOriginalWord, ConcordanceHighlight>> list = seqColumns.OfType<TextAlignmentContainer>()
				.SelectMany(container => container.GetOriginalWords(true))
				.GroupBy(word => word.VersePosition).Select(group => group.First())
				.OrderBy(word => word.VersePosition)
				.Select(word => TupleStruct.Create(word, GetHighlight(new[] { word }, setHits, setMarks)))
				.ToList();

			nCenterVersePosition = list.Where(tuple => tuple.Second == ConcordanceHighlight.Mark).Select(tuple => tuple.First.VersePosition).DefaultIfEmpty(-1).First();
			return list.AsReadOnly();
		}

		/// <summary>
		/// Renders translated words (from <see cref="GetTranslatedTuples"/>) separated by spaces: hits and marks with
		/// <paramref name="fnCreateHighlight"/>, words without a lemma with <paramref name="fnCreateNoLemma"/>, the others
		/// and the spaces with <paramref name="fnCreateNormal"/>. The tuples carry the highlights of the hits and marks
		/// they were made with.
		/// </summary>
		public static IEnumerable<RichTextElement> GetTranslatedSummaryRichTextForReference(this IEnumerable<TupleStruct<string, ConcordanceHighlight>> seqTuples, IEnumerable<StringReference> seqHits, IEnumerable<StringReference> seqMarks,
			Func<string, RichTextRun> fnCreateNormal, Func<string, RichTextRun> fnCreateHighlight, Func<string, RichTextRun> fnCreateNoLemma)
		{
			Func<string, RichTextRun> fnNormal = fnCreateNormal ?? (s => new RichTextRun { Text = s });
			List<RichTextElement> list = new List<RichTextElement>();
			foreach (TupleStruct<string, ConcordanceHighlight> tuple in seqTuples)
			{
				if (list.Count != 0)
					list.Add(fnNormal(" "));
				list.Add(GetRenderer(tuple.Second, fnNormal, fnCreateHighlight, fnCreateNoLemma)(tuple.First));
			}
			return list;
		}

		/// <summary>
		/// Renders original words (from <see cref="GetOriginalTuples"/>) as their form and suffix, a space between words
		/// whose suffix does not end in one, with the renderers of <see cref="GetTranslatedSummaryRichTextForReference"/>.
		/// </summary>
		public static IEnumerable<RichTextElement> GetOriginalSummaryRichTextForReference(this IEnumerable<TupleStruct<TextAlignmentOriginalWord, ConcordanceHighlight>> seqTuples, IEnumerable<StringReference> seqHits, IEnumerable<StringReference> seqMarks,
			Func<string, RichTextRun> fnCreateNormal, Func<string, RichTextRun> fnCreateHighlight, Func<string, RichTextRun> fnCreateNoLemma)
		{
			Func<string, RichTextRun> fnNormal = fnCreateNormal ?? (s => new RichTextRun { Text = s });
			List<RichTextElement> list = new List<RichTextElement>();
			string strPreviousSuffix = null;
			foreach (TupleStruct<TextAlignmentOriginalWord, ConcordanceHighlight> tuple in seqTuples)
			{
				if (list.Count != 0 && (string.IsNullOrEmpty(strPreviousSuffix) || !char.IsWhiteSpace(strPreviousSuffix[strPreviousSuffix.Length - 1])))
					list.Add(fnNormal(" "));
				list.Add(GetRenderer(tuple.Second, fnNormal, fnCreateHighlight, fnCreateNoLemma)(tuple.First.Form + tuple.First.Suffix));
				strPreviousSuffix = tuple.First.Suffix;
			}
			return list;
		}

		private static ConcordanceHighlight GetHighlight(IEnumerable<TextAlignmentOriginalWord> seqWords, HashSet<StringReference> setHits, HashSet<StringReference> setMarks)
		{
			List<TextAlignmentOriginalWord> listWords = seqWords.ToList();
			if (listWords.Any(word => word.WordNumber != null && setMarks.Contains(word.WordNumber)))
				return ConcordanceHighlight.Mark;
			if (listWords.Any(word => word.WordNumber != null && setHits.Contains(word.WordNumber)))
				return ConcordanceHighlight.Hit;
			return listWords.Any(word => word.Lemmas != null && word.Lemmas.Count != 0) ? ConcordanceHighlight.None : ConcordanceHighlight.NoLemma;
		}

		private static Func<string, RichTextRun> GetRenderer(ConcordanceHighlight highlight, Func<string, RichTextRun> fnNormal, Func<string, RichTextRun> fnHighlight, Func<string, RichTextRun> fnNoLemma)
		{
			switch (highlight)
			{
			case ConcordanceHighlight.Hit:
			case ConcordanceHighlight.Mark:
				return fnHighlight ?? fnNormal;
			case ConcordanceHighlight.NoLemma:
				return fnNoLemma ?? fnNormal;
			default:
				return fnNormal;
			}
		}

		private static IEnumerable<RichTextElement> GetRichText(IEnumerable<TextAlignmentColumnBase> seqColumns, IEnumerable<StringReference> seqHits, IEnumerable<StringReference> seqMarks,
			Func<string, RichTextRun> fnCreateHit, Func<string, RichTextRun> fnCreateMark, Func<string, RichTextRun> fnCreateNone, Func<TextAlignmentContainer, IEnumerable<string>> fnGetTexts)
		{
			HashSet<StringReference> setHits = new HashSet<StringReference>(seqHits ?? Enumerable.Empty<StringReference>());
			HashSet<StringReference> setMarks = new HashSet<StringReference>(seqMarks ?? Enumerable.Empty<StringReference>());
			Func<string, RichTextRun> fnNone = fnCreateNone ?? (s => new RichTextRun { Text = s });

			List<RichTextElement> list = new List<RichTextElement>();
			foreach (TextAlignmentContainer container in seqColumns.OfType<TextAlignmentContainer>())
			{
				List<StringReference> listWordNumbers = container.GetOriginalWords(true).Select(word => word.WordNumber).Where(number => number != null).ToList();
				Func<string, RichTextRun> fnCreate = listWordNumbers.Any(setHits.Contains) ? fnCreateHit ?? fnNone :
					listWordNumbers.Any(setMarks.Contains) ? fnCreateMark ?? fnNone : fnNone;

				foreach (string strText in fnGetTexts(container).Where(text => !string.IsNullOrEmpty(text)))
				{
					if (list.Count != 0)
						list.Add(fnNone(" "));
					list.Add(fnCreate(strText));
				}
			}
			return list;
		}
	}
}
