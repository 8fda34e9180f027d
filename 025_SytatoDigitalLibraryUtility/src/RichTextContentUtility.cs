/*
 * Groups a sequence of rich-text content unit references into lines, one per line kind, and
 * returns the lines sorted by kind. GetContentLines walks the references in order and keeps two
 * pieces of state: the last untransliterated sub-kind and the last lemma language. These send a
 * transliterated reference to the line after the most recent manuscript or lemma reference.
 * CreateReferenceLine picks the kind for references without text, and CreateTransliterationLine
 * maps the remembered sub-kind to its transliteration kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility {
    public class RichTextContentUtility {
        public static ReadOnlyCollection<RichTextContentLine> GetContentLines(IEnumerable<RichTextContentUnitReference> seqReferences) {
            // Maps each kind to its line's references in input order; value equality on kinds
            // makes equal kinds share one entry.
            var dictLines = new Dictionary<RichTextContentLineKind, List<RichTextContentUnitReference>>();

            // Set only to Manuscript or Lemma below, and null until the first such reference.
            RichTextContentLineSubKind? lastUntransliteratedLineType = null;
            LanguageName? languageLemma = null;

            foreach (var reference in seqReferences) {
                // The branches are tested in this order, so a form field takes priority over the
                // transliteration language. A text reference that matches none of the branches is
                // dropped.
                if (!reference.Text.IsNullOrEmpty()) {
                    if (reference.Fields != null && reference.Fields.Contains("form")) {
                        if (reference.Language != TransliterationManager.TransliterationLanguage) {
                            lastUntransliteratedLineType = RichTextContentLineSubKind.Manuscript;
                            dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.Manuscript)).Add(reference);
                        }
                        else {
                            // A transliterated form must follow a manuscript form with no lemma
                            // reference in between.
                            Verify.IsTrue(lastUntransliteratedLineType != null && lastUntransliteratedLineType.Value == RichTextContentLineSubKind.Manuscript);
                            dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.ManuscriptTransliteration)).Add(reference);
                        }
                    }
                    else if (reference.Language == TransliterationManager.TransliterationLanguage) {
                        // With no manuscript or lemma seen yet, transliterated text goes to the
                        // manuscript transliteration line. Example: a lemma reference in language
                        // L followed by transliterated text puts that text on a
                        // LemmaTransliteration line for L.
                        if (lastUntransliteratedLineType == null)
                            dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.ManuscriptTransliteration)).Add(reference);
                        else
                            dictLines.GetOrAddValue(CreateTransliterationLine(lastUntransliteratedLineType.Value, languageLemma)).Add(reference);
                    }
                    else if (reference.Fields != null && reference.Fields.Contains("gloss")) {
                        dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.Gloss, reference.Language)).Add(reference);
                    }
                    else if (reference.Fields != null && reference.Fields.Contains("lexval")) {
                        dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.LexicalValue)).Add(reference);
                    }
                    else if (reference.Fields != null && reference.Fields.Contains("literal")) {
                        dictLines.GetOrAddValue(RichTextContentLineKind.Create(RichTextContentLineSubKind.LiteralTranslation)).Add(reference);
                    }
                }
                else if (reference.Reference != null && !(reference.Reference is StringReference && reference.Reference.DataType.Name.StartsWith("wn"))) {
                    // Reached only for references without text whose reference is set and is not a
                    // StringReference with a data type name starting "wn". A null kind means the
                    // reference is dropped.
                    var kind = CreateReferenceLine(reference.Reference);
                    if (kind != null) {
                        if (kind.SubKind == RichTextContentLineSubKind.Lemma) {
                            // Later transliterated text now goes to the lemma transliteration line
                            // in this lemma's language.
                            lastUntransliteratedLineType = RichTextContentLineSubKind.Lemma;
                            languageLemma = kind.Language;
                        }
                        dictLines.GetOrAddValue(kind).Add(reference);
                    }
                }
            }

            // Keys are sorted by the kind ordering, so the lines come out grouped by sub-kind, and
            // each line wraps its list as read-only.
            return dictLines.Keys.Order().Select(k => new RichTextContentLine(k, dictLines[k].AsReadOnly())).ToList().AsReadOnly();
        }


        /// <summary>
        /// Lemma and morphology references are checked before the hidden and generic flags, so they
        /// always get their own sub-kinds. Other references get one GenericReference line per data
        /// type, or null when the type is hidden or generic.
        /// </summary>
        private static RichTextContentLineKind CreateReferenceLine(DataTypeReference reference) {
            var lemmaRef = reference as LemmaReference;
            if (lemmaRef != null)
                return RichTextContentLineKind.Create(RichTextContentLineSubKind.Lemma, lemmaRef.Language);

            var morphRef = reference as MorphReference;
            if (morphRef != null)
                return RichTextContentLineKind.Create(RichTextContentLineSubKind.Morphology);

            if (!reference.DataType.IsHidden && !reference.DataType.IsGeneric)
                return RichTextContentLineKind.Create(RichTextContentLineSubKind.GenericReference, reference.DataType);

            return null;
        }

        /// <summary>
        /// GetContentLines passes only Manuscript or Lemma, so the default branch is not reached
        /// from there. The lemma case needs the language recorded with the last lemma.
        /// </summary>
        private static RichTextContentLineKind CreateTransliterationLine(RichTextContentLineSubKind untransliteratedSubKindLast, LanguageName? languageLemma) {
            switch (untransliteratedSubKindLast) {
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
