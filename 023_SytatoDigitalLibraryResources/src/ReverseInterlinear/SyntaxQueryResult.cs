/*
 * Describes the column layout of a reverse interlinear, which aligns a translation line with the
 * original-language line in each container column. An original line is one of several node kinds:
 * a series of words, a single word with its lemma, root, morphology and numbering data, a
 * placeholder, or a cell reference that points at another original line. GetOriginalWords flattens
 * any of these nodes into a sequence of words, following cell references to their referents. On
 * the translation side, TextAlignmentTranslationWord holds plain text, optional rich-text XML and
 * an indexed span. AppendText merges two of these words into a new one, and the rich text is
 * parsed only when it is first read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
	[ObjectiveCVisible]
	public sealed class TextAlignmentReferenceIndicatorColumn : TextAlignmentColumnBase
	{
		public DataTypeReference Reference { get; set; }
		public string ReferenceLabel { get; set; }
	}

	[ObjectiveCVisible]
	public sealed class TextAlignmentContainer : TextAlignmentColumnBase
	{
		public TextAlignmentTranslationLineBase TranslationLine { get; set; }
		public TextAlignmentOriginalLineBase OriginalLine { get; set; }
		public int FirstDocumentPosition { get; set; }

		public int? SelectedWordIndex { get; set; }

		public bool IsPrimary { get; set; }
		/// <summary>
		/// True only when the column is primary and is also in the selected group, so each flag
		/// alone is not enough.
		/// </summary>
		public bool IsPrimaryInSelectedGroup
		{
			get { return IsPrimary && IsInSelectedGroup; }
		}

		public bool IsInSelectedGroup { get; set; }
	}

	[ObjectiveCVisible]
	public abstract class TextAlignmentOriginalLineBase
	{
		protected TextAlignmentOriginalLineBase()
		{ }
	}

	[ObjectiveCVisible]
	public sealed class TextAlignmentOriginalLineExcuse : TextAlignmentOriginalLineBase
	{ }

	public sealed class TextAlignmentOriginalWordSeries : TextAlignmentOriginalLineBase
	{
		public ReadOnlyCollection<TextAlignmentOriginalWord> Words { get; set; }
	}

	[ObjectiveCVisible]
	public class TextAlignmentCellReferenceBase : TextAlignmentOriginalLineBase
	{
		public TextAlignmentCellReferenceDirection Direction { get; set; }
		/// <summary>
		/// A referent may itself be a cell reference, and GetOriginalWords follows such chains
		/// until it reaches words.
		/// </summary>
		public TextAlignmentOriginalLineBase Referent { get; set; }
	}

	public sealed class TextAlignmentAdjacentCellReference : TextAlignmentCellReferenceBase
	{ }

	[ObjectiveCVisible]
	public sealed class TextAlignmentCellReference : TextAlignmentCellReferenceBase
	{
		public int VersePosition { get; set; }
	}

	public sealed class ReverseInterlinearOriginalWordOccurrence
	{
		readonly DataTypeReference m_dtrReference;
		readonly StringReference m_dtrWordNumber;

		public ReverseInterlinearOriginalWordOccurrence(DataTypeReference reference, StringReference dtrWordNumber)
		{
			// Both arguments are checked before either field is assigned, so a failed construction
			// never leaves a half-filled instance and both properties are always non-null.
			if (reference == null)
			{
				throw new ArgumentNullException("reference");
			}
			if (dtrWordNumber == null)
			{
				throw new ArgumentNullException("dtrWordNumber");
			}
			m_dtrReference = reference;
			m_dtrWordNumber = dtrWordNumber;
		}

		public DataTypeReference Reference
		{
			get { return m_dtrReference; }
		}

		public StringReference WordNumber
		{
			get { return m_dtrWordNumber; }
		}
	}

	[ObjectiveCVisible]
	public sealed class TextAlignmentOriginalWord : TextAlignmentOriginalLineBase
	{
		/// <summary>
		/// The setters are internal, so only code in this assembly fills in a word's data.
		/// </summary>
		public string Form { get; internal set; }
		public string Suffix { get; internal set; }
		public StringReference WordNumber { get; internal set; }
		public ReadOnlyCollection<LemmaReference> Lemmas { get; internal set; }
		public ReadOnlyCollection<RootReference> Roots { get; internal set; }
		public ReadOnlyCollection<MorphReference> MorphCodes { get; internal set; }
		public ReadOnlyCollection<DataTypeReference> StrongsNumbers { get; internal set; }
		public ReadOnlyCollection<DataTypeReference> LouwNidaReferences { get; internal set; }
		public int VersePosition { get; internal set; }
	}

	[ObjectiveCVisible]
	public static class TextAlignmentContainerUtility
	{
		public static IEnumerable<TextAlignmentOriginalWord> GetOriginalWords(this TextAlignmentContainer container)
		{
			return GetOriginalWords(container.OriginalLine, false);
		}

		public static IEnumerable<TextAlignmentOriginalWord> GetOriginalWords(this TextAlignmentContainer container, bool bExcludeReferents)
		{
			return GetOriginalWords(container.OriginalLine, bExcludeReferents);
		}

		/// <summary>
		/// Cases are tried in order: a word series returns its own Words collection as it is, a
		/// single word becomes a one-element array, and a cell reference is resolved through its
		/// Referent unless bExcludeReferents is set. Anything else, including a placeholder or a
		/// null line (the `as` casts yield null), gives an empty sequence.
		/// </summary>
		static IEnumerable<TextAlignmentOriginalWord> GetOriginalWords(TextAlignmentOriginalLineBase originalLine, bool bExcludeReferents)
		{
			TextAlignmentOriginalWordSeries oWordGroup = originalLine as TextAlignmentOriginalWordSeries;

			if (oWordGroup != null)
			{
				return oWordGroup.Words;
			}

			TextAlignmentOriginalWord oWord = originalLine as TextAlignmentOriginalWord;

			if (oWord != null)
			{
				return new[] { oWord };
			}

			TextAlignmentCellReferenceBase reference = originalLine as TextAlignmentCellReferenceBase;

			if (reference != null && !bExcludeReferents)
			{
				// The recursive call always passes false, so bExcludeReferents applies only to the
				// top-level line and a chain of references is followed all the way down.
				return GetOriginalWords(reference.Referent, false);
			}

			return Enumerable.Empty<TextAlignmentOriginalWord>();
		}
	}

	[ObjectiveCVisible]
	public sealed class TextAlignmentTranslationWord : TextAlignmentTranslationLineBase
	{
		readonly string m_strValue;
		readonly string m_strValueRichText;
		readonly bool m_bIsIdiom;
		/// <summary>
		/// Filled by GenerateRichText on the first read of ValueRichText, so the XML is not parsed
		/// for words whose rich text is never shown.
		/// </summary>
		readonly LazyObject<ReadOnlyCollection<Sytato.RichText.RichTextElement>> m_lazyValueRichText;
		readonly int m_indexedOffset;
		readonly int m_indexedLength;

		public TextAlignmentTranslationWord(string strValue, string strValueRichText, bool bIsIdiom, int indexedOffset, int indexedLength)
		{
			m_strValue = strValue;
			m_strValueRichText = strValueRichText;
			m_bIsIdiom = bIsIdiom;
			m_lazyValueRichText = new LazyObject<ReadOnlyCollection<Sytato.RichText.RichTextElement>>(GenerateRichText);
			m_indexedOffset = indexedOffset;
			m_indexedLength = indexedLength;
		}

		public string Value
		{
			get { return m_strValue; }
		}

		public IEnumerable<Sytato.RichText.RichTextElement> ValueRichText
		{
			get { return m_lazyValueRichText.Value; }
		}
		
		public bool IsIdiom
		{
			get { return m_bIsIdiom; }
		}

		public int IndexedOffset
		{
			get { return m_indexedOffset; }
		}

		public int IndexedLength
		{
			get { return m_indexedLength; }
		}

		public TextAlignmentTranslationWord AppendText(string strValue, string strValueRichText, int indexedOffset, int indexedLength)
		{
			string strValueRichTextNew = null;

			// Rich text is built only when one side already has it; the plain side is then wrapped
			// in a Run element so the two can be joined. The plain value is escaped before it is
			// inserted.
			if (m_strValueRichText != null || strValueRichText != null)
			{
				// Example: if this word has only plain text "a&b" and the appended part has rich
				// text R, the result is <Run Text="a&amp;b" /> followed by R.
				strValueRichTextNew = (m_strValueRichText ?? ("<Run Text=\"" + System.Security.SecurityElement.Escape(m_strValue) + "\" />")) + (strValueRichText ?? ("<Run Text=\"" + System.Security.SecurityElement.Escape(strValue) + "\" />"));
			}

			// The new span starts at this word's offset and ends where the appended part ends, so
			// any gap between them is included. For example, offset 10 with length 4, plus an
			// appended offset 15 with length 3, gives length 18 - 10 = 8.
			int indexedLengthNew = (indexedOffset + indexedLength) - IndexedOffset;

			// A new word is returned and this one is left unchanged. The idiom flag is taken from
			// this word only.
			return new TextAlignmentTranslationWord(m_strValue + strValue, strValueRichTextNew, m_bIsIdiom, IndexedOffset, indexedLengthNew);
		}

		ReadOnlyCollection<Sytato.RichText.RichTextElement> GenerateRichText()
		{
			// With no rich-text XML, a single run holding the plain value is returned. Otherwise
			// the stored XML is deserialized.
			if (m_strValueRichText == null)
			{
				return ListUtility.CreateReadOnlyCollection<Sytato.RichText.RichTextElement>(new Sytato.RichText.RichTextRun()
															{
																Text = m_strValue,
															});
			}
			else
			{
				return global::Sytato.DigitalLibrary.RichText.DigitalLibraryRichText.Serializer.ReadRichTextFromXml(m_strValueRichText);
			}
		}
	}

	[ObjectiveCVisible]
	public abstract class TextAlignmentTranslationLineBase
	{
		protected TextAlignmentTranslationLineBase()
		{ }
	}

	[ObjectiveCVisible]
	public sealed class TextAlignmentTranslationLineExcuse : TextAlignmentTranslationLineBase
	{ }

	[ObjectiveCVisible]
	public abstract class TextAlignmentColumnBase
	{
		protected TextAlignmentColumnBase()
		{ }
	}
}
