using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.RichText;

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
