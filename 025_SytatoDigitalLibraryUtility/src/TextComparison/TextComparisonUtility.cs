/*
 * Builds side-by-side word comparisons of the same passages across several versified resources.
 * DoComparison opens the resources, aligns their milestones and, for each aligned milestone,
 * extracts plain text through a per-resource rich-text filter. It then diffs each later resource's
 * words against the first resource's words. GetWords splits text into words with separable leading
 * and trailing punctuation, and NormalizeString optionally folds case and strips marks before
 * diffing. CompareWords turns the diff into Same, Base and Variant runs laid out along the variant
 * text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Wintellect.PowerCollections;

namespace Sytato.DigitalLibrary.Utility.TextComparison
{
    public static class TextComparisonUtility
    {
        /// <summary>
        /// Splits one word-breaker subpart into leading punctuation, core content and trailing
        /// punctuation, ignoring whitespace and U+FEFF around each part. For "(word)," this gives
        /// prefix "(", content "word" and suffix "),". The outer star can record an extra empty
        /// suffix capture, which is why GetWords checks each suffix length.
        /// </summary>
        private static readonly Regex s_reSubparts = new Regex(
            @"^[\uFEFF\s]*(?'prefix'\p{P}*)[\uFEFF\s]*(?'content'.*?)[\uFEFF\s]*((?'suffix'\p{P}*)[\uFEFF\s]*)*$",
            RegexOptions.IgnorePatternWhitespace
        );

        private static readonly Regex s_reMarks = new Regex(@"\p{M}");
        private static readonly Regex s_reSpaces = new Regex(@"\s+");
        /// <summary>
        /// Matches apostrophe-like characters that end a word, meaning they are followed by a space
        /// or the end of the string. Alternatives written with a leading space also consume that
        /// space, and U+0313 counts only after the listed letters. Used only for Greek text in
        /// NormalizeSentenceText.
        /// </summary>
        private static readonly Regex s_reBadGreekApostrophes = new Regex(@"(\u00B4| \u0301| \u0313|(?<=δι|δ|θ|λ|π|ρ|τ|φ)\u0313|\u1FBD|\u1FBF|\u2019)(?= |$)",
            RegexOptions.ExplicitCapture);

        /// <summary>
        /// Creates an enumerable of Tasks that, when iterated, do all the work necessary to compare text across multiple resources.
        /// If the scheduler executing the work queues the Tasks for later execution, cancelling the WorkQueue or the window that started the work has the effect of stopping after
        /// any work in progress and discarding any Tasks that have been enumerated but not executed.  Tasks that call external code should respond to cancellations inside that external code.
        /// </summary>
        public static IEnumerable<AsyncAction> DoComparison(
            LibraryCatalog libraryCatalog,
            ResourceManager resourceManager,
            VersifiedResourceManager versifiedResourceManager,
            DataTypeReference dtrReference,
            IEnumerable<string> seqResourceIds,
            ComparisonSettings settings,
            List<ReadOnlyCollection<CompareBlock>> listComparison,
            List<TupleStruct<Resource, ResourceInfo>> listOpenedResources
        )
        {
            // Passes the full count of ids as the limit, so no resource is dropped by Take. This
            // enumerates seqResourceIds once here and again inside the other overload.
            return DoComparison(libraryCatalog, resourceManager, versifiedResourceManager, dtrReference, seqResourceIds, seqResourceIds.Count(),settings, listComparison, listOpenedResources);
        }

        public static IEnumerable<AsyncAction> DoComparison(
            LibraryCatalog libraryCatalog,
            ResourceManager resourceManager,
            VersifiedResourceManager versifiedResourceManager,
            DataTypeReference dtrReference,
            IEnumerable<string> seqResourceIds,
            int nMaxResources,
            ComparisonSettings settings,
            List<ReadOnlyCollection<CompareBlock>> listComparison,
            List<TupleStruct<Resource, ResourceInfo>> listOpenedResources
        )
        {
            // The single reference data type drives both the intersection filter and the milestone
            // alignment.
            ReadOnlyCollection<DataTypeReference> selectedDataTypes = ListUtility.CreateReadOnlyCollection(dtrReference);

            // Keeps only resources that are versified for the reference's data type, since only
            // those can be aligned.
            var listResourceInfo = libraryCatalog.GetResourceInfos(
                seqResourceIds,
                new ResourceFieldSet(
                    ResourceField.ID,
                    ResourceField.DataTypes,
                    ResourceField.Language,
                    ResourceField.Title,
                    ResourceField.AbbreviatedTitle,
                    ResourceField.Type
                )
            ).Where(info => VersifiedResourceManager.IsResourceVersifiedForDataType(info, dtrReference.DataType)).ToList().AsReadOnly();

            // Get the resources for which we can actually try to align milestones.  Also truncate the list of resources to the first few actual resources we found.
            listOpenedResources.AddRange(
                ResourceInfoUtility.GetIntersectingResources(listResourceInfo, selectedDataTypes)
                    .Select(info => new TupleStruct<Resource, ResourceInfo>(resourceManager.OpenResource(info.ResourceId), info))
                    .Where(tuple => tuple.First != null)
                    .Take(nMaxResources)
                    .UntilCanceled()
            );

            // With nothing opened, the iterator ends without yielding and listComparison is left
            // unchanged.
            if ( listOpenedResources.Count > 0 )
            {
                // Get our milestones
                List<Resource> resourcesWithActualResults =
                    listOpenedResources.Select(tuple => tuple.First).ToList();
                // Each item from the alignment is one row of aligned milestones. Its indexes match
                // resourcesWithActualResults and therefore listOpenedResources.
                using ( var e = ResourceMilestoneUtility.AlignMilestonesWithActualAlignment(
                    selectedDataTypes,
                    resourcesWithActualResults,
                    AsyncWorkItem.Current
                ).GetEnumerator() )
                {
                    while ( e.MoveNext() )
                    {
                        ReadOnlyCollection<AlignedMilestone> listAlignedMilestones = e.Current;
                        // Lets the scheduler stop between rows before any text for this row is
                        // extracted.
                        yield return AsyncActions.AllowCancel;

                        // Some resources may fail to open so we must update our list of opened resources
                        if ( listOpenedResources.Count != resourcesWithActualResults.Count )
                        {
                            // Drops the tuples whose resource the alignment removed from
                            // resourcesWithActualResults. Without this, the indexes into
                            // listOpenedResources below would pair milestones with the wrong
                            // ResourceInfo and filter.
                            listOpenedResources.RemoveWhere(tuple => !resourcesWithActualResults.Contains(tuple.First));
                        }

                        List<CompareBlock> listBlocks = new List<CompareBlock>();

                        int nCurrentResource = 0;
                        // The first resource is the base for every comparison in this row.
                        AlignedMilestone baseMilestone = listAlignedMilestones[nCurrentResource];
                        LanguageName baseLanguage = LanguageName.Neutral;
                        // With no base milestone the base text is empty. Every variant word then
                        // comes out as a Variant run, and the base slot holds a null block.
                        string strText = baseMilestone != null
                            ? GetTextFromMilestone(baseMilestone.Milestone, CreateRichTextFilter(listOpenedResources[nCurrentResource].Second), AsyncWorkItem.Current, out baseLanguage)
                            : "";
                        listBlocks.Add(
                            baseMilestone != null ?
                                new CompareBlock(strText, null, baseMilestone.Reference, baseLanguage)
                            :
                                null
                        );


                        // Every later resource is compared against the base. A resource without a
                        // milestone here still gets a null entry, so block positions stay aligned
                        // with listOpenedResources.
                        while (++nCurrentResource < listAlignedMilestones.Count)
                        {
                            AlignedMilestone variantMilestone = listAlignedMilestones[nCurrentResource];
                            yield return AsyncActions.AllowCancel;

                            CompareBlock block = null;
                            if ( variantMilestone != null )
                            {
                                LanguageName variantLanguage;
                                string strVariant = GetTextFromMilestone(variantMilestone.Milestone, CreateRichTextFilter(listOpenedResources[nCurrentResource].Second), AsyncWorkItem.Current, out variantLanguage);
                                var result = CompareWords(strText, baseLanguage, strVariant, variantLanguage, settings,
                                     CreateNormalCompareRun,
                                     CreateBaseCompareRun,
                                     CreateVariantCompareRun
                                );

                                block = new CompareBlock(strVariant, result, variantMilestone.Reference, variantLanguage);
                            }
                            listBlocks.Add(block);
                        }

                        // One row per aligned milestone. The base block carries a null comparison,
                        // and only variant blocks carry runs.
                        listComparison.Add(listBlocks.AsReadOnly());
                    }
                }
            }
        }

        /// <summary>
        /// If our column width is too small to fit our title, we'll have to use the abbreviated title instead.
        /// </summary>
        public static string GetBestTitle(ResourceInfo info, double fColumnWidth, double fMinColumnWidth)
        {
            // Example: a width of 150 with a minimum of 100 is below 200, so the abbreviated title
            // is used unless it is empty.
            if (ShouldAbbreviateTitles(fColumnWidth, fMinColumnWidth) && info.AbbreviatedTitle.Length > 0)
            {
                return info.AbbreviatedTitle;
            }

            return info.Title;
        }

        /// <summary>
        /// We filter out interlinear text from bibles, which is extranious for our purposes.
        /// </summary>
        private static RichTextFilter CreateRichTextFilter(ResourceInfo resourceInfo)
        {
            // The exact type string selects the bible chain. The include and exclude filters run
            // before the interlinear top-line filter, and every other type gets only that last
            // filter.
            if ( resourceInfo.Type == "text.monograph.bible" )
            {
                return new RichTextFilterChain
                {
                    Filters =
                    {
                        new RichTextIncludeFieldsFilter { Fields = { "bible" } },  // include any text that is part of the bible
                        new RichTextExcludeFieldsFilter { Fields = { "pmark" } },  // exclude any paragraph markers
                        new RichTextInterlinearTopLineFilter()
                    }
                };
            }

            return new RichTextInterlinearTopLineFilter();
        }

        /// <summary>
        /// A CompareRun with the "Same" CompareRunType.
        /// </summary>
        private static CompareRun CreateNormalCompareRun(string strText, LanguageName language)
        {
            return new CompareRun(CompareRunType.Same, strText, language);
        }

        /// <summary>
        /// A CompareRun with the "Base" CompareRunType.
        /// </summary>
        private static CompareRun CreateBaseCompareRun(string strBase, LanguageName language)
        {
            return new CompareRun(CompareRunType.Base, strBase, language);
        }

        /// <summary>
        /// A CompareRun with the "Variant" CompareRunType.
        /// </summary>
        private static CompareRun CreateVariantCompareRun(string strVariant, LanguageName language)
        {
            return new CompareRun(CompareRunType.Variant, strVariant, language);
        }

        /// <summary>
        /// We have to determine if our column is wide enough to fit a resource title in it, and if not we must use the abbreviated title instead.
        /// </summary>
        private static bool ShouldAbbreviateTitles(double fColumnWidth, double fMinColumnWidth)
        {
            // The column must be at least twice the minimum width to show the full title.
            return fColumnWidth < fMinColumnWidth * 2;
        }

        /// <summary>
        /// Gets the plain text from a milestone using the specified filter.
        /// </summary>
        private static string GetTextFromMilestone(ResourceMilestone milestone, RichTextFilter filter, IWorkState state, out LanguageName language)
        {
            // Starts as an empty list so that a FormatException leaves an empty element sequence.
            // The milestone then yields normalized empty text with a Neutral language.
            IEnumerable<RichTextElement> theConvertedMilestone = new List<RichTextElement>();

            try
            {
                theConvertedMilestone = filter.Execute(milestone.TextRange.GetRichTextContent(state));
            }
            catch (FormatException)
            {
                // The failure is only written to the console; the method goes on with no content.
                System.Console.WriteLine(milestone.Resource.ResourceId);
            }

            // The language of the whole milestone is taken from the first content element that
            // declares one, and is otherwise Neutral.
            var textContent = theConvertedMilestone.OfType<RichTextContent>().FirstOrDefault(e => e.Language != null);

            language = textContent != null ? textContent.Language.Value : LanguageName.Neutral;

            // Whitespace is collapsed and Greek apostrophes are unified here. The same normalized
            // text is shown in the block and split into words for comparison.
            return NormalizeSentenceText(RichTextToPlainText.Convert(theConvertedMilestone), language);
        }


        /// <summary>
        /// Compares two texts word by word.
        /// </summary>
        private static Comparison<T> CompareWords<T>(string strBase, LanguageName langBase, string strVariant, LanguageName langVariant, ComparisonSettings settings,
            System.Func<string, LanguageName, T> fnNormalContent, System.Func<string, LanguageName, T> fnBaseContent, System.Func<string, LanguageName, T> fnVariantContent)
        {
            // Results are laid out along the variant text. Unchanged stretches come from the
            // variant, Base runs carry removed base text, and Variant runs carry the replacing
            // variant text.
            var lstResults = new List<T>();
            var lstWordsBase = new List<StringSegment>(GetWords(strBase, langBase, settings));
            var lstWordsVariant = new List<StringSegment>(GetWords(strVariant, langVariant, settings));
            int nMismatchedWords = 0;
            // Starts as the combined word count of both texts and is passed unchanged to
            // Comparison, alongside the mismatched count.
            int nMatchedWords = lstWordsBase.Count + lstWordsVariant.Count;

            IEnumerable<Pair<IndexRange, IndexRange>> seqDifferences;
            // With no settings flags the raw word segments are diffed. Otherwise normalized copies
            // are diffed, and they keep the same indexes because Select preserves order.
            if ( settings == 0 )
            {
                seqDifferences = ListUtility.FindDifferences(lstWordsBase, lstWordsVariant);
            }
            else
            {
                var seqNormalizedWordsBase = lstWordsBase.Select(seg => NormalizeString(seg.ToString(), langBase, settings)).ToList();
                var seqNormalizedWordsVariant = lstWordsVariant.Select(seg => NormalizeString(seg.ToString(), langVariant, settings)).ToList();
                seqDifferences = ListUtility.FindDifferences(seqNormalizedWordsBase, seqNormalizedWordsVariant);
            }

            int nPrevVariantEnd = 0;
            foreach (Pair<IndexRange, IndexRange> pairRange in seqDifferences)
            {
                IndexRange irangeBase = pairRange.First, irangeVariant = pairRange.Second;
                // Counts differing words on both sides of each difference range.
                nMismatchedWords += irangeBase.Length + irangeVariant.Length;

                // A difference can start past the last variant word, as when base words are
                // removed at the end. An empty segment at the end of the string keeps the offsets
                // valid.
                var segVariantStart = irangeVariant.Start < lstWordsVariant.Count ? lstWordsVariant[irangeVariant.Start] : new StringSegment(strVariant, strVariant.Length, 0);
                // For an empty variant range the end equals the start, so later offset arithmetic
                // yields the start position.
                var segVariantEnd = irangeVariant.Length > 0 ? lstWordsVariant[irangeVariant.Start + irangeVariant.Length - 1] : segVariantStart;

                // Possible to have a normal range before the base range
                if ( segVariantStart.Offset > nPrevVariantEnd )
                {
                    lstResults.Add(fnNormalContent(strVariant.Substring(nPrevVariantEnd, segVariantStart.Offset - nPrevVariantEnd), langVariant));
                }

                // Add base range
                if ( irangeBase.Length > 0 )
                {
                    int nBaseStart = lstWordsBase[irangeBase.Start].Offset;
                    var segBaseEnd = lstWordsBase[irangeBase.Start + irangeBase.Length - 1];
                    int nBaseEnd = segBaseEnd.Offset + segBaseEnd.Length;

                    // Base text spans from the first to the last differing base word, including
                    // whatever lies between them.
                    lstResults.Add(fnBaseContent(strBase.Substring(nBaseStart, nBaseEnd - nBaseStart), langBase));
                }

                // Add variant range
                if ( irangeVariant.Length > 0 )
                {
                    int nVariantEnd = segVariantEnd.Offset + segVariantEnd.Length;
                    lstResults.Add(fnVariantContent(strVariant.Substring(segVariantStart.Offset, nVariantEnd - segVariantStart.Offset), langVariant));
                }

                // We look to see if the next range will contain a normal range before/after the cross-comparison
                if (irangeVariant.Length > 0)
                {
                    nPrevVariantEnd = segVariantEnd.Offset + segVariantEnd.Length;
                }
                else
                {
                    // For a pure removal, unchanged text resumes where the missing words would
                    // have been in the variant.
                    nPrevVariantEnd = segVariantStart.Offset;
                }
            }

            // Whatever variant text follows the last difference, or the whole variant when nothing
            // differs, is unchanged.
            if ( nPrevVariantEnd < strVariant.Length )
            {
                lstResults.Add(fnNormalContent(strVariant.Substring(nPrevVariantEnd, strVariant.Length - nPrevVariantEnd), langVariant));
            }

            return new Comparison<T>(lstResults, nMatchedWords, nMismatchedWords);
        }

        private static IEnumerable<StringSegment> GetWords(string str, LanguageName language, ComparisonSettings settings)
        {
            // Spaces are requested from the word breaker, but the subpart regex trims whitespace,
            // so a space-only subpart yields nothing.
            foreach ( var subpart in WordBreaker.GetWords(str, language, WordBreakerOptions.IncludePunctuation | WordBreakerOptions.IncludeSpaces) )
            {
                // When punctuation is ignored, only content segments are yielded, so punctuation
                // never takes part in the diff.
                bool bSkipPunctuation = (settings & ComparisonSettings.IgnorePunctuation) == ComparisonSettings.IgnorePunctuation;

                var match = subpart.Match(s_reSubparts);
                var prefix = match.Groups["prefix"].Captures[0];
                if ( !bSkipPunctuation && prefix.Length > 0 )
                {
                    yield return subpart.Redirect(prefix);
                }
                var content = match.Groups["content"].Captures[0];
                if ( content.Length > 0 )
                {
                    yield return subpart.Redirect(content);
                }
                // Every nonempty suffix capture is yielded in order, after the content.
                foreach ( Capture suffix in match.Groups["suffix"].Captures )
                {
                    if ( !bSkipPunctuation && suffix.Length > 0 )
                    {
                        yield return subpart.Redirect(suffix);
                    }
                }
            }
        }

        private static string NormalizeString(string str, LanguageName language, ComparisonSettings settings)
        {
            if ( (settings & ComparisonSettings.IgnoreCase) == ComparisonSettings.IgnoreCase )
            {
                // Case folding depends on the word's language.
                str = new LanguageInfo(language).StringFolder.Fold(str);
            }

            if ( (settings & ComparisonSettings.IgnoreMarks) == ComparisonSettings.IgnoreMarks )
            {
                // Decomposing first turns a character such as "é" into "e" plus a combining mark,
                // which the regex then removes.
                str = s_reMarks.Replace(str.Normalize(NormalizationForm.FormD), "");
            }

            return str;
        }

        internal static string NormalizeSentenceText(string str, LanguageName language)
        {
            // Every run of whitespace, including newlines, becomes one space, and leading and
            // trailing whitespace is removed.
            str = s_reSpaces.Replace(str, " ").Trim();

            if ( language.Language == "el" )  // ISO 639-1 language code
            {
                // Greek text is left decomposed (FormD) after this step, and each matched
                // apostrophe form becomes U+02BC.
                str = s_reBadGreekApostrophes.Replace(str.Normalize(NormalizationForm.FormD), "\u02bc");
            }

            return str;
        }
    }
}
