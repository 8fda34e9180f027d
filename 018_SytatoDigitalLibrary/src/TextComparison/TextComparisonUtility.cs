/*
 * Compares the text of several library resources at aligned milestones and reports word-level
 * differences against the first resource. The catalog-driven DoComparison overloads choose
 * resources that are versified for the requested data types and intersect the references. They
 * open those resources into the caller's openedResources list, align their milestones and hand off
 * to the milestone-level DoComparison. That overload extracts plain text through a type-dependent
 * rich-text filter, diffs each column against column 0 with CompareWords, and appends one row of
 * CompareBlocks per milestone to the caller's list. Both lists are mutated in place, and
 * cancellation is checked throughout.
 */
namespace Sytato.DigitalLibrary.TextComparison
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;
	using Sytato.DataTypes;
	using Sytato.RichText;
	using Sytato.RichText.Conversions;
	using Sytato.RichText.Filters;
	using Sytato.Utility;
	using Sytato.Utility.Threading;
	using Sytato.Globalization;
	using Wintellect.PowerCollections;

	public static class TextComparisonUtility
	{
		/// <summary>
		/// Convenience overload: the limit on opened resources defaults to the number of requested
		/// ids.
		/// </summary>
		public static void DoComparison(IWorkState workState, LibraryCatalog libraryCatalog,
			ResourceManager resourceManager,
			DataTypeReference reference, IReadOnlyList<string> resourceIds, ComparisonSettings settings,
			List<ReadOnlyCollection<CompareBlock>> comparison, List<TupleStruct<Resource, ResourceInfo>> openedResources)
		{
			DoComparison(workState, libraryCatalog, resourceManager, reference, resourceIds, resourceIds.Count, settings, comparison, openedResources);
		}

		public static void DoComparison(IWorkState workState, LibraryCatalog libraryCatalog,
			ResourceManager resourceManager,
			IEnumerable<DataTypeReference> references, IReadOnlyList<string> resourceIds, ComparisonSettings settings,
			List<ReadOnlyCollection<CompareBlock>> comparison, List<TupleStruct<Resource, ResourceInfo>> openedResources)
		{
			DoComparison(workState, libraryCatalog, resourceManager, references, resourceIds, resourceIds.Count, settings, comparison, openedResources);
		}

		/// <summary>
		/// Wraps the single reference in a one-element collection and forwards to the
		/// multi-reference overload.
		/// </summary>
		public static void DoComparison(IWorkState workState, LibraryCatalog libraryCatalog,
			ResourceManager resourceManager,
			DataTypeReference reference, IReadOnlyList<string> resourceIds, int maxResources, ComparisonSettings settings,
			List<ReadOnlyCollection<CompareBlock>> comparison, List<TupleStruct<Resource, ResourceInfo>> openedResources)
		{
			DoComparison(workState, libraryCatalog, resourceManager, ListUtility.CreateReadOnlyCollection(reference), resourceIds,
				maxResources, settings, comparison, openedResources);
		}

		public static void DoComparison(IWorkState workState, LibraryCatalog libraryCatalog,
			ResourceManager resourceManager,
			IEnumerable<DataTypeReference> references, IReadOnlyList<string> resourceIds, int maxResources, ComparisonSettings settings,
			List<ReadOnlyCollection<CompareBlock>> comparison, List<TupleStruct<Resource, ResourceInfo>> openedResources)
		{
			var refs = references.ToReadOnlyCollection();
			// A resource is kept if it is versified for any one of these distinct data types.
			var dataTypes = refs.Select(x => x.DataType).Distinct().ToReadOnlyCollection();

			var fieldSet = new ResourceFieldSet(ResourceField.ResourceId, ResourceField.ReferenceSupersets, ResourceField.Title,
				ResourceField.AbbreviatedTitle, ResourceField.Type, ResourceField.MilestoneIndexes, ResourceField.Languages);
			var resourceInfos = libraryCatalog.GetResourceInfos(resourceIds, fieldSet)
				.Where(info => dataTypes.Any(dataType => VersifiedResourceManager.IsResourceVersifiedForDataType(info, dataType)))
				.ToReadOnlyCollection();

			// Results are appended, not assigned, so earlier entries in the caller's list stay in
			// front. Null opens are dropped before Take, so a resource that fails to open does not
			// use up one of the maxResources slots.
			openedResources.AddRange(resourceInfos
				.GetIntersectingResources(refs)
				.Select(info => new TupleStruct<Resource, ResourceInfo>(resourceManager.OpenResource(info.ResourceId), info))
				.Where(tuple => tuple.First != null)
				.Take(maxResources)
				.UntilCanceled(workState));

			// Nothing opened means no alignment or comparison rows are produced.
			if (openedResources.Count == 0)
				return;

			var resources = openedResources.Select(tuple => tuple.First).ToList();
			// The resource order here fixes the column order of every aligned row, matching
			// openedResources index for index.
			var alignedMilestones = refs.AlignMilestonesOld(resources, workState);

	       DoComparison(workState, alignedMilestones, settings, comparison, openedResources, clearMissingResources: true);
		}

		/// <summary>
		/// Each aligned row holds one entry per opened resource, possibly null, and column i must
		/// correspond to openedResources[i].
		/// </summary>
		public static void DoComparison(IWorkState workState,
			IEnumerable<ReadOnlyCollection<AlignedMilestone>> alignedMilestones, ComparisonSettings settings,
			List<ReadOnlyCollection<CompareBlock>> comparisons, List<TupleStruct<Resource, ResourceInfo>> openedResources, bool clearMissingResources)
		{
			foreach (var alignedMilestone in alignedMilestones.UntilCanceled(workState))
			{
				var comparison = new List<CompareBlock>();

				var alignedIndex = 0;

				var baseAlignedMilestone = alignedMilestone[alignedIndex];
				LanguageName baseLanguage = default(LanguageName);
				// Column 0 is the base. If it is null, the base text is empty and the row's first
				// block is null, so every word in other columns becomes a variant run.
				string baseText = baseAlignedMilestone?.Let(x => GetTextFromMilestone(x.Milestone, CreateRichTextFilter(openedResources[alignedIndex].Second), workState, out baseLanguage)) ?? "";
				comparison.Add(baseAlignedMilestone?.Let(x => new CompareBlock(baseText, null, x, baseLanguage)));

				// Each remaining column is diffed only against the base, never against its
				// neighbours.
				while (++alignedIndex < alignedMilestone.Count)
				{
					// Cancelling mid-row still adds the partial row below; the check after the
					// loop then skips the cleanup.
					if (workState.Canceled)
						break;

					var otherAlignedMilestone = alignedMilestone[alignedIndex];
					CompareBlock block = null;
					if (otherAlignedMilestone != null)
					{
						LanguageName otherLanguage;
						string otherText = GetTextFromMilestone(otherAlignedMilestone.Milestone, CreateRichTextFilter(openedResources[alignedIndex].Second), workState, out otherLanguage);
						var compareRuns = CompareWords(baseText, baseLanguage, otherText, otherLanguage, settings,
							CreateNormalCompareRun, CreateBaseCompareRun, CreateVariantCompareRun);
						block = new CompareBlock(otherText, compareRuns, otherAlignedMilestone, otherLanguage);
					}
					// A null block keeps the column position, so row indexes stay aligned with
					// openedResources.
					comparison.Add(block);
				}

				comparisons.Add(comparison.AsReadOnly());
			}

			if (workState.Canceled)
				return;

			if (clearMissingResources)
			{
				// If a resource has nothing in it at all (which will happen when comparing headings, for example), it will
				// not have appeared in the alignment for any logical unit, so we remove it here to avoid empty columns
				var indexesToSkip = new HashSet<int>();
				// Walking backwards means RemoveAt never shifts an index that has not been checked
				// yet. If comparisons is empty, All is true for every index, so every resource is
				// removed.
				for (int resourceIndex = openedResources.Count - 1; resourceIndex >= 0; --resourceIndex)
				{
					if (!comparisons.All(x => x[resourceIndex] == null))
						continue;

					indexesToSkip.Add(resourceIndex);
					openedResources.RemoveAt(resourceIndex);
				}

				if (indexesToSkip.Count != 0)
				{
					// Drops the same column positions from every row so the rows stay aligned with
					// the trimmed openedResources.
					var filteredComparison = comparisons.Select(x => x.Where((block, index) => !indexesToSkip.Contains(index)).ToReadOnlyCollection()).ToReadOnlyCollection();
					comparisons.Clear();
					comparisons.AddRange(filteredComparison);
				}
			}
		}

		/// <summary>
		/// Falls back to the full title when the abbreviation is empty.
		/// </summary>
		public static string GetBestTitle(ResourceInfo info, double columnWidth, double minColumnWidth) =>
			ShouldAbbreviateTitles(columnWidth, minColumnWidth) && info.AbbreviatedTitle.Length > 0 ? info.AbbreviatedTitle : info.Title;

		private static RichTextFilter CreateRichTextFilter(ResourceInfo resourceInfo)
		{
			// Resources of this type get field filtering before the interlinear top-line filter;
			// all other resources get only that filter.
			if (resourceInfo.Type == "text.monograph.bible")
			{
				return new RichTextFilterChain()
				{
					Filters =
					{
						new RichTextIncludeFieldsFilter { Fields = { "bible" } },
						new RichTextExcludeFieldsFilter { Fields = { "pmark" } },
						new RichTextInterlinearTopLineFilter()
					}
				};
			}
			else
			{
				return new RichTextInterlinearTopLineFilter();
			}
		}

		private static CompareRun CreateNormalCompareRun(string text, LanguageName language)
		{
			return new CompareRun(CompareRunType.Same, text, language);
		}

		private static CompareRun CreateBaseCompareRun(string baseText, LanguageName language)
		{
			return new CompareRun(CompareRunType.Base, baseText, language);
		}

		private static CompareRun CreateVariantCompareRun(string variant, LanguageName language)
		{
			return new CompareRun(CompareRunType.Variant, variant, language);
		}

		/// <summary>
		/// Example: width 150 with minimum 80 gives 150 &lt; 160, so titles are abbreviated.
		/// </summary>
		private static bool ShouldAbbreviateTitles(double columnWidth, double minColumnWidth) =>
			columnWidth < (minColumnWidth * 2);

		private static string GetTextFromMilestone(ResourceMilestone milestone, RichTextFilter filter, IWorkState state, out LanguageName language)
		{
			// If the rich text throws FormatException, this empty list remains, giving an empty
			// string and a Neutral language.
			IEnumerable<RichTextElement> richTextElements = new List<RichTextElement>();
			try
			{
				richTextElements = filter.Execute(milestone.TextRange.GetRichTextContent(state));
			}
			catch (FormatException)
			{
				// ignore malformed lorvinix4:data
			}
			// The language comes from the first run that has one; otherwise it is Neutral.
			var run = richTextElements.EnumerateRunsWithLanguage().FirstOrDefault(e => e.Language != null);
			language = run?.Language ?? LanguageName.Neutral;
			return NormalizeSentenceText(RichTextToPlainText.Convert(richTextElements), language);
		}

		/// <summary>
		/// Builds runs covering the whole variant text: unchanged stretches, the replaced base
		/// words, then the variant words. Example: base "a b c", variant "a x c", with one
		/// difference pair starting at word 1 and length 1 on both sides. This yields normal "a ",
		/// base "b", variant "x", and a trailing normal " c". Divergence is 2 of a total count of
		/// 6.
		/// </summary>
		private static Comparison<T> CompareWords<T>(string baseText, LanguageName baseLanguage, string variantText, LanguageName variantLanguage,
			ComparisonSettings settings, Func<string, LanguageName, T> createNormalContent, Func<string, LanguageName, T> createBaseContent, Func<string, LanguageName, T> createVariantContent)
		{
			var content = new List<T>();

			var baseWords = new List<StringSegment>(GetWords(baseText, baseLanguage, settings));
			var variantWords = new List<StringSegment>(GetWords(variantText, variantLanguage, settings));

			int divergenceCount = 0;
			// The total count and the summed lengths of the differing ranges together give the
			// divergence ratio stored in the Comparison.
			int totalCount = baseWords.Count + variantWords.Count;
			IEnumerable<Pair<IndexRange, IndexRange>> wordComparisons;
			// With no settings, the raw segments are diffed. Otherwise each word is normalized
			// first; only IgnoreCase changes it, while IgnorePunctuation acts earlier, in
			// GetWords.
			if (settings == ComparisonSettings.None)
			{
				wordComparisons = ListUtility.FindDifferences(baseWords, variantWords);
			}
			else
			{
				var baseCompareWords = baseWords.Select(seg => NormalizeString(seg.ToString(), baseLanguage, settings)).ToList();
				var variantCompareWords = variantWords.Select(seg => NormalizeString(seg.ToString(), variantLanguage, settings)).ToList();
				wordComparisons = ListUtility.FindDifferences(baseCompareWords, variantCompareWords);
			}

			// Marks how far into the variant text runs have already been emitted.
			int variantEndIndex = 0;
			foreach (var wordComparison in wordComparisons)
			{
				var baseRange = wordComparison.First;
				var variantRange = wordComparison.Second;

				divergenceCount += (baseRange.Length + variantRange.Length);

				// An insertion at the very end has no word at Start, so an empty segment at the
				// end of the text anchors it.
				var variantFirst = (variantRange.Start < variantWords.Count) ? variantWords[variantRange.Start] :
					new StringSegment(variantText, variantText.Length, 0);
				var variantLast = (variantRange.Length > 0) ? variantWords[variantRange.Start + variantRange.Length - 1] : variantFirst;

				// Variant text between the previous difference and this one is unchanged and
				// becomes a normal run.
				if (variantFirst.Offset > variantEndIndex)
					content.Add(createNormalContent(variantText.Substring(variantEndIndex, variantFirst.Offset - variantEndIndex), variantLanguage));

				if (baseRange.Length > 0)
				{
					var first = baseWords[baseRange.Start].Offset;
					var last = baseWords[baseRange.Start + baseRange.Length - 1];
					var end = last.Offset + last.Length;

					content.Add(createBaseContent(baseText.Substring(first, end - first), baseLanguage));
				}

				if (variantRange.Length > 0)
				{
					var end = variantLast.Offset + variantLast.Length;

					//Add the variant run content
					content.Add(createVariantContent(variantText.Substring(variantFirst.Offset, end - variantFirst.Offset), variantLanguage));
				}

				// For a pure deletion, the variant range is empty, so the position only moves to
				// the next variant word's start and the text after it stays unemitted.
				if (variantRange.Length > 0)
				{
					variantEndIndex = (variantLast.Offset + variantLast.Length);
				}
				else
				{
					variantEndIndex = variantLast.Offset;
				}
			}

			// Whatever follows the last difference, or the whole text when there are none, is
			// unchanged.
			if (variantEndIndex < variantText.Length)
				content.Add(createNormalContent(variantText.Substring(variantEndIndex, variantText.Length - variantEndIndex), variantLanguage));

			return new Comparison<T>(content, totalCount, divergenceCount);
		}

		/// <summary>
		/// Each word from the breaker is split by the subparts regex into leading punctuation,
		/// content and trailing punctuation. The punctuation pieces are yielded as separate words
		/// unless IgnorePunctuation is set.
		/// </summary>
		private static IEnumerable<StringSegment> GetWords(string text, LanguageName language, ComparisonSettings settings)
		{
			foreach (var segment in WordBreaker.GetWords(text, language, WordBreakerOptions.IgnorePunctuation | WordBreakerOptions.IgnoreWhitespace))
			{
				var ignorePunctuation = (settings & ComparisonSettings.IgnorePunctuation) == ComparisonSettings.IgnorePunctuation;
				var match = segment.Match(s_subpartsRegEx);
				var prefix = match.Groups["prefix"].Captures[0];
				// Empty captures are skipped so no zero-length words reach the diff.
				if (!ignorePunctuation && prefix.Length > 0)
					yield return segment.Redirect(prefix);

				var content = match.Groups["content"].Captures[0];
				if (content.Length > 0)
					yield return segment.Redirect(content);

				// The suffix group repeats, so several trailing punctuation runs each become their
				// own word.
				foreach (Capture suffix in match.Groups["suffix"].Captures)
				{
					if (!ignorePunctuation && suffix.Length > 0)
						yield return segment.Redirect(suffix);
				}
			}
		}

		/// <summary>
		/// Case folding uses the language's own string folder, so folding can differ by language.
		/// </summary>
		private static string NormalizeString(string text, LanguageName language, ComparisonSettings settings)
		{
			if ((settings & ComparisonSettings.IgnoreCase) == ComparisonSettings.IgnoreCase)
			{
				var info = new LanguageInfo(language);
				text = info.StringFolder.Fold(text);
			}

			return text;
		}

		/// <summary>
		/// The content group is lazy, so whitespace and punctuation at the end go to the suffix
		/// groups rather than into the content.
		/// </summary>
		private static readonly Regex s_subpartsRegEx = new Regex(@"^[\uFEFF\s]*(?'prefix'\p{P}*)[\uFEFF\s]*(?'content'.*?)[\uFEFF\s]*((?'suffix'\p{P}*)[\uFEFF\s]*)*$", RegexOptions.IgnorePatternWhitespace);
		private static readonly Regex s_marksRegEx = new Regex(@"\p{M}");
		private static readonly Regex s_spacesRegEx = new Regex(@"\s+");
		private static readonly Regex s_badGreekApostrophesRegEx = new Regex(@"(\u00B4| \u0301| \u0313|(?<=δι|δ|θ|λ|π|ρ|τ|φ)\u0313|\u1FBD|\u1FBF|\u2019)(?= |$)", RegexOptions.ExplicitCapture);

		/// <summary>
		/// Collapses each whitespace run to one space and trims. Example: "  a\n\tb " becomes "a
		/// b".
		/// </summary>
		internal static string NormalizeSentenceText(string text, LanguageName language)
		{
			text = s_spacesRegEx.Replace(text, " ").Trim();
			return text;
		}
	}
}
