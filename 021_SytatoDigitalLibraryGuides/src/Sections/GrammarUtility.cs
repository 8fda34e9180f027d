/*
 * Builds display models for grammatical hits read from a reverse interlinear resource.
 * CreateGrammaticalHits first calls ConvertAndMergeReferences to reduce the hit's references to
 * one Bible reference in the data type of the supersets. It then walks every verse in that
 * reference, loading text alignments through a caller-owned dictionary that acts as a cache across
 * calls, and collects highlighted rich text. The result is a GrammaticalHitPresent when a hit
 * position was found, a GrammaticalHitNotPresent naming the resource when it was not, or null when
 * no reference or title is available.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources.GrammaticalRelationships;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public static class GrammarUtility
    {
        /// <summary>
        /// Marks get this background and the shared foreground; plain hits get only the foreground.
        /// </summary>
        public static readonly Color32 MarkBackgroundColor = Color32.FromArgb(255, 248, 228, 205);
        public static readonly Color32 HitForegroundColor = Color32.FromArgb(255, 0, 0, 0);

        /// <summary>
        /// The first superset element fixes the target data type. If the first input already has
        /// that type, all inputs are used unchanged and are not filtered. Otherwise they are
        /// converted and kept only where they intersect a superset. No references gives null, one
        /// gives itself, and several give one range. For example, references to verses 3 and 7 of a
        /// chapter become a range 3–7 that also covers verses 4–6.
        /// </summary>
        public static BibleReference ConvertAndMergeReferences(IEnumerable<BibleReference> seqInputRefereces, IEnumerable<BibleReference> seqReferenceSuperSet)
        {
            BibleDataType dataType = seqReferenceSuperSet.First().DataType;
            List<BibleReference> listReferences = seqInputRefereces.First().DataType == dataType
                                                      ? seqInputRefereces.ToList()
                                                      : ConvertToIntersectingReferences(seqInputRefereces, seqReferenceSuperSet).ToList();

            if (listReferences.Count == 0)
            {
                return null;
            }
            if (listReferences.Count == 1)
            {
                return listReferences.First();
            }

            // After sorting, the range runs from the first sorted reference's start to the last
            // sorted reference's end.
            listReferences.Sort();
            return dataType.CreateReferenceRange(listReferences.First().StartPoint, listReferences.Last().EndPoint);
        }

        /// <summary>
        /// The dictionary is read and filled here, so passing the same instance for many hits loads
        /// each verse's alignment from the resource only once.
        /// </summary>
        public static GrammaticalHitModel CreateGrammaticalHits(IWorkState state, LibraryCatalog libraryCatalog, ReverseInterlinearResource resource, GrammaticalHit hit, IEnumerable<BibleReference> seqReferenceSupersets, Resource resAssociated, IDictionary<BibleReference, ReadOnlyCollection<TextAlignmentColumnBase>> dictReferenceToAlignment)
        {
            BibleReference reference = ConvertAndMergeReferences(hit.References, seqReferenceSupersets);
            if (reference == null)
            {
                return null;
            }

            // Hit and mark references are narrowed to StringReference, the type the concordance
            // helpers take.
            IEnumerable<StringReference> seqHits = EnumerableUtility.Downcast<DataTypeReference, StringReference>(hit.Hits);
            IEnumerable<StringReference> seqMarks = EnumerableUtility.Downcast<DataTypeReference, StringReference>(hit.Marks);

            Func<string, RichTextRun> createHitRun = s => new RichTextRun { Text = s, FontColor = HitForegroundColor };
            Func<string, RichTextRun> createMarkRun = s => new RichTextRun { Text = s, FontColor = HitForegroundColor, BackgroundColor = MarkBackgroundColor };

            List<RichTextElement> listTranslated = new List<RichTextElement>();
            List<RichTextElement> listOriginal = new List<RichTextElement>();
            FlowDirection flowDirection = FlowDirection.LeftToRight;
            TextScript? textScript = null;
            ReverseInterlinearReference referenceHit = null;

            foreach (BibleReference refCurrent in BibleReferenceUtility.EnumerateVerses(reference.StartPoint, reference.EndPoint))
            {
                BibleReference refVerse = refCurrent;
                // The loader lambda runs only when the verse is not yet in the dictionary.
                ReadOnlyCollection<TextAlignmentColumnBase> collAlignment = DictionaryUtility.GetOrAddValue(dictReferenceToAlignment, refVerse, () => resource.GetTextAlignment(AsyncWorkItem.Current, refVerse));

                // The script is taken from the first original word form found in any verse, and
                // flow direction follows it. Once it is set, later verses do not change it.
                if (!textScript.HasValue)
                {
                    string strForm = EnumerableUtility.WhereNotNull(collAlignment.OfType<TextAlignmentContainer>()
                                                                        .SelectMany(container => TextAlignmentContainerUtility.GetOriginalWords(container, true))
                                                                        .Select(w => w.Form)).FirstOrDefault();
                    if (strForm != null)
                    {
                        textScript = TextScriptUtility.GetTextScript(strForm);
                        flowDirection = TextScriptUtility.IsRightToLeft(textScript.Value) ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
                    }
                }

                // Only the first verse whose first mark position is above zero sets the hit
                // reference. That reference points at the whole merged reference, not at the
                // single verse.
                if (referenceHit == null)
                {
                    int nHitPosition = ConcordanceUtility.GetFirstHitDocumentPosition(collAlignment, seqMarks);
                    if (nHitPosition > 0)
                    {
                        referenceHit = new ReverseInterlinearReference(resource.GetAssociatedResourceId(), reference, nHitPosition);
                    }
                }

                // Verses with no alignment add no text.
                if (collAlignment.Count > 0)
                {
                    listTranslated.AddRange(ConcordanceUtility.GetTranslatedRichTextForReference(collAlignment, seqHits, seqMarks, createHitRun, createMarkRun, null));
                    listOriginal.AddRange(ConcordanceUtility.GetOriginalRichTextForReference(collAlignment, seqHits, seqMarks, createHitRun, createMarkRun, null));
                }
            }

            // The visualization id is looked up only when an associated resource was supplied;
            // otherwise it stays null.
            if (referenceHit != null)
            {
                string strVisualizationResourceId = resAssociated == null ? null : GrammaticalHitUtility.GetAssociatedResourceId(resAssociated, reference);
                // Latin is used when no original word form was found in any verse.
                return new GrammaticalHitPresent(referenceHit, listOriginal, listTranslated, strVisualizationResourceId, flowDirection, textScript ?? TextScript.Latin);
            }

            // When no hit was found, only the associated resource's title is fetched. If the
            // catalog has no info for it, the result is null.
            ResourceInfo? info = libraryCatalog.GetResourceInfo(resource.GetAssociatedResourceId(), new ResourceFieldSet(new[] { ResourceField.Title }));
            if (!info.HasValue)
            {
                return null;
            }
            return new GrammaticalHitNotPresent(reference, info.Value.Title);
        }

        /// <summary>
        /// Each input may convert to zero or more references. Results that are not BibleReference
        /// become null and are removed by WhereNotNull. Only references that intersect at least one
        /// superset are kept.
        /// </summary>
        private static ReadOnlyCollection<BibleReference> ConvertToIntersectingReferences(IEnumerable<BibleReference> listReferences, IEnumerable<BibleReference> referenceSuperSets)
        {
            BibleDataType dtrDataType = referenceSuperSets.First().DataType;
            ReadOnlyCollection<BibleReference> collConverted = listReferences.SelectMany(r => DataTypeUtility.ConvertTo(r, dtrDataType).Select(cr => cr as BibleReference)).ToList().AsReadOnly();
            return EnumerableUtility.WhereNotNull(collConverted.Where(cr => referenceSuperSets.Any(rs => rs.Intersects(cr)))).ToList().AsReadOnly();
        }
    }
}
