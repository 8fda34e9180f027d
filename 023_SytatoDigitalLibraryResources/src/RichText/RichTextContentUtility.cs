/*
 * Sorts a sequence of content unit references into lines grouped by line kind, then returns the
 * lines ordered by kind. Text units are classified by their field names ("form", "gloss",
 * "lexval", "literal") and their language. Data type references are classified by reference type
 * through CreateReferenceLine. A transliterated unit joins the transliteration line of the most
 * recent untransliterated source, a manuscript form or a lemma, so input order matters: a
 * transliteration must come after its source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.RichText
{
	public class RichTextContentUtility
	{
		public static ReadOnlyCollection<RichTextContentLine> GetContentLines(IEnumerable<RichTextContentUnitReference> seqReferences)
		{
			Dictionary<RichTextContentLineKind, List<RichTextContentUnitReference>> dictLines = new Dictionary<RichTextContentLineKind, List<RichTextContentUnitReference>>();
			// The kind of the last untransliterated source seen, either a manuscript form or a
			// lemma; it decides where later transliterations go.
			RichTextContentLineSubKind? untransliteratedSubKindLast = null;
			// The language of the last lemma, needed to key the lemma transliteration line.
			LanguageName? languageLemma = null;

			foreach (RichTextContentUnitReference reference in seqReferences)
			{
				if (!StringUtility.IsNullOrEmpty(reference.Text))
				{
					// For form text, a non-transliteration language starts a manuscript source,
					// while transliterated form text requires that the last source was a
					// manuscript.
					if (reference.Fields.Contains("form"))
					{
						if (reference.Language != TransliterationManager.TransliterationLanguage)
						{
							untransliteratedSubKindLast = RichTextContentLineSubKind.Manuscript;
							dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.Manuscript)).Add(reference);
						}
						else
						{
							Verify.IsTrue(untransliteratedSubKindLast != null && untransliteratedSubKindLast == RichTextContentLineSubKind.Manuscript);
							dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.ManuscriptTransliteration)).Add(reference);
						}
					}
					else if (reference.Language == TransliterationManager.TransliterationLanguage)
					{
						// With no earlier source, transliterated text goes to the manuscript
						// transliteration line. After a lemma in language L, it goes to the lemma
						// transliteration line for L.
						if (untransliteratedSubKindLast == null)
						{
							dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.ManuscriptTransliteration)).Add(reference);
						}
						else
						{
							dictLines.GetOrAddValue(CreateTransliterationLine(untransliteratedSubKindLast.Value, languageLemma)).Add(reference);
						}
					}
					else if (reference.Fields.Contains("gloss"))
					{
						// Gloss lines are keyed by language, so glosses in two languages form two
						// separate lines.
						dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.Gloss, reference.Language)).Add(reference);
					}
					else if (reference.Fields.Contains("lexval"))
						dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.LexicalValue)).Add(reference);
					else if (reference.Fields.Contains("literal"))
						dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.LiteralTranslation)).Add(reference);
				}
				else if (reference.Reference != null)
				{
					RichTextContentLineKind lineKind;

					// Skip string references whose data type name begins with "wn"; they repeat identical information in multiple languages.
					if (reference.Reference is StringReference && reference.Reference.DataType.Name.StartsWith("wn"))
						continue;

					// A null line kind means the reference type gets no line, and the reference is
					// dropped.
					if ((lineKind = CreateReferenceLine(reference.Reference)) != null)
					{
						// Recording the lemma and its language makes later transliterated text go
						// to that lemma's transliteration line.
						if (lineKind.SubKind == RichTextContentLineSubKind.Lemma)
						{
							untransliteratedSubKindLast = RichTextContentLineSubKind.Lemma;
							languageLemma = lineKind.Language;
						}
						dictLines.GetOrAddValue(lineKind).Add(reference);
					}
				}
			}
			// Lines come out in the ordering of their kinds, not in the order they were first
			// seen. Units within a line keep their input order.
			return dictLines.Keys.Order().Select((k) => new RichTextContentLine(k, dictLines[k].AsReadOnly())).ToList().AsReadOnly();
		}

		/// <summary>
		/// Lemma references map to a lemma line keyed by their language, and morph references to
		/// the single morphology line. Any other reference gets a line keyed by its own data type,
		/// unless that type is hidden or generic, in which case null is returned.
		/// </summary>
		private static RichTextContentLineKind CreateReferenceLine(DataTypeReference reference)
		{
			LemmaReference ldr;
			if ((ldr = reference as LemmaReference) != null)
				return RichTextContentLineKind.Create(RichTextContentLineSubKind.Lemma, ldr.Language);

			MorphReference mdr;
			if ((mdr = reference as MorphReference) != null)
				return RichTextContentLineKind.Create(RichTextContentLineSubKind.Morphology);

			if (!reference.DataType.IsHidden && !reference.DataType.IsGeneric)
				return RichTextContentLineKind.Create(RichTextContentLineSubKind.GenericReference, reference.DataType);

			return null;
		}

		/// <summary>
		/// Maps the last source kind to its transliteration line. The lemma case needs the lemma's
		/// language, and any other kind throws InvalidOperationException.
		/// </summary>
		private static RichTextContentLineKind CreateTransliterationLine(RichTextContentLineSubKind untransliteratedSubKindLast, LanguageName? languageLemma)
		{
			switch (untransliteratedSubKindLast)
			{
				case RichTextContentLineSubKind.Manuscript:
					return RichTextContentLineKind.Create(RichTextContentLineSubKind.ManuscriptTransliteration);
				case RichTextContentLineSubKind.Lemma: 
					Verify.IsNotNull(languageLemma);
					return RichTextContentLineKind.Create(RichTextContentLineSubKind.LemmaTransliteration, languageLemma.Value);
				default:
					throw new InvalidOperationException("Unknown transliteration line type");
			}
		}
	}
}
