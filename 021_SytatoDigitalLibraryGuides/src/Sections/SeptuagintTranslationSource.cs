/*
 * Builds the Septuagint part of a word guide for a Greek lemma. It picks a Septuagint that has a
 * reverse interlinear, searches that resource's index for the lemma, and aligns each hit with the
 * Hebrew reverse-interlinear columns. It then groups the hits by the original lemmas they align
 * to. GenerateData must run first: it fills the fields that GetDensityGraphModel,
 * GetRingGraphModel and GetConcordanceFromData read, and an early return leaves later fields at
 * their earlier or default values. Concordance text is built only when asked for, by
 * CreateRichText, which wraps the aligned words in reverse-interlinear links.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// One instance holds the results of GenerateData runs; a value set by one run stays until a
	/// later run overwrites it, since only m_isIndexing is reset on every path that reaches the
	/// version check.
	/// </summary>
	internal sealed class SeptuagintTranslationSource : ITranslationSectionSource
	{
		public SeptuagintTranslationSource(
			LibraryIndex libraryIndex,
			KeyLinkManager keyLinkManager
			)
		{
			m_libraryIndex = libraryIndex;
			m_keyLinkManager = keyLinkManager;
		}

		public string Subtitle
		{
			get
			{
				return m_subtitle;
			}
		}

		public ReverseInterlinearResource ReverseInterlinear
		{
			get
			{
				return m_reverseInterlinear;
			}
		}

		public bool HasContent
		{
			// Also reports content while the resource is still being indexed, even though no data
			// points exist yet.
			get { return !m_collDataPoints.IsNullOrEmpty() || IsIndexing; }
		}

		public int TotalHitCount
		{
			get
			{
				return m_totalHitCount;
			}
		}

		public bool IsIndexing
		{
			get
			{
				return m_isIndexing;
			}
		}

		public void GenerateData(
			WordGuideKey keyWord,
			string resourceIdOverride,
			string strResourceAbbreviatedTitle,
			ResourceManager resourceManager,
			VersifiedResourceManager versifiedResourceManager,
			ReverseInterlinearManager reverseInterlinearManager,
			ResourceLists resourceLists,
			LibraryCatalog libraryCatalog,
			ReferenceRange referenceRange,
			IWorkState state
			)
		{
			// The override wins when given. Otherwise the Greek Septuagints with at least one
			// associated reverse interlinear are ranked through the key-link manager and the first
			// is used. First() throws InvalidOperationException when none qualifies.
			m_septuagintResourceId = resourceIdOverride ?? KeyLinkManagerUtility.PrioritizeResources(
					m_keyLinkManager,
					CommonDataTypes.Bible,
					resourceLists.GetGreekSeptuagints(new ResourceFieldSet(ResourceField.ResourceId))
						.Where(x => reverseInterlinearManager.GetAssociatedReverseInterlinearResources(x.ResourceId).Count != 0),
					state
					)
				.First()
				.ResourceId;

			var sepetuagintResource = resourceManager.OpenResource(m_septuagintResourceId);

			if (sepetuagintResource == null)
			{
				return;
			}

			// If the index was built for a different version than the open resource, the method
			// marks indexing and stops before searching, so HasContent reports true.
			if (m_libraryIndex.GetResourceIndexedVersion(sepetuagintResource.ResourceId) != sepetuagintResource.Version)
			{
				m_isIndexing = true;
                return;
            }
            m_isIndexing = false;

            // The structure milestone index with a Bible data type maps text positions to verse
            // references. GetReferenceGroups and GetJoinedLemmaResults both depend on it.
            ResourceMilestoneIndex septuagintMilestoneIndex = sepetuagintResource.MilestoneIndexes.FirstOrDefault(index => index.MilestoneKind == ResourceMilestoneKind.Structure && index.DataType is BibleDataType);

			if (septuagintMilestoneIndex == null)
			{
				return;
			}

			// Opens the reverse interlinear whose aligned language is Hebrew.
			m_reverseInterlinear = SectionsUtility.OpenSectionReverseInterlinear(
				m_septuagintResourceId,
				new LanguageName("he"),
				reverseInterlinearManager,
				resourceManager,
				resourceLists,
				state
				);

			if (m_reverseInterlinear == null)
			{
				return;
			}

			// The lemma list found by this trait is used to convert the key word's lemma into that
			// list's form before searching.
			var lemmaListTrait = new AnalysisGroup(
				"lbs",
				"el",
				"lxx"
				).GetTrait();

			ResourceInfo? lemmaListResourceInfo = resourceLists.GetLemmaList(lemmaListTrait, ResourceFieldSet.ResourceId);

			var lemmaListResource = ResourceManagerUtility.OpenResource<LemmaListResource>(resourceManager, lemmaListResourceInfo);

			if (lemmaListResource == null)
			{
				return;
			}

			var lemma = keyWord.Lemma.ConvertIfNecessary(keyWord.WordNumber, lemmaListResource, resourceLists, state);

			var lemmaData = lemmaListResource.GetLemmaData(lemma, state);

			// Falls back to the bare lemma text and an empty subtitle when the list has no data;
			// otherwise glosses "a" and "b" become "a; b".
			m_strRingTitle = lemmaData == null ? lemma.Text : lemmaData.LemmaText;
			m_strRingSubtitle = lemmaData == null ? "" : lemmaData.Glosses.Join("; ");

			// A null or empty range searches the whole resource.
			IQueryReferenceRange queryReferenceRange = (referenceRange == null || referenceRange.References.Count == 0)
				? new UnfilteredReferenceRange()
				: new ReferenceListReferenceRange(libraryCatalog, resourceManager, referenceRange.References)
				;

			m_dictHits = GetReferenceGroups(sepetuagintResource, septuagintMilestoneIndex, lemma, state, queryReferenceRange);

			// Null means the search found no hits, so the section gets no ring data.
			if (m_dictHits == null)
			{
				return;
			}

			m_dictDocumentPosistions = GetJoinedLemmaResults(
				septuagintMilestoneIndex,
				resourceManager,
				reverseInterlinearManager,
				libraryCatalog,
				state
				);

			// With word counts, the total is the sum of the per-book hits, each capped at that
			// book's word count. Without them, the total counts distinct verse references per
			// group; for example, groups holding 3 and 2 verses give 5.
			if (versifiedResourceManager.SupportsWordCounts(m_septuagintResourceId))
			{
				m_collDensities = GetDensityData(versifiedResourceManager, state);
				m_sourceDensities = new DensityGraphModelReferenceSource(lemma, m_reverseInterlinear.GetAssociatedResourceId());
				m_totalHitCount = m_collDensities.Sum(d => d.Hits);
			}
			else
			{
				m_collDensities = null;
				m_sourceDensities = null;
				m_totalHitCount = m_dictDocumentPosistions.Values.Sum(x => x.ReferenceData.Count);
			}

			// Each joined-lemma result becomes one ring data point.
			var seqJoinedGroups = m_dictDocumentPosistions.Keys.AsEnumerable();

			if (state.Canceled)
			{
				return;
			}

			m_collDataPoints = TranslationSectionUtility.GetDataPointsForTranslation(resourceManager, resourceLists, m_reverseInterlinear.ResourceId, seqJoinedGroups, state);
			m_subtitle = libraryCatalog.GetShortTitle(m_septuagintResourceId);
		}

		/// <summary>
		/// Null when the resource has no word counts or the run stopped before density data was
		/// built.
		/// </summary>
		public DensityGraphModel GetDensityGraphModel()
		{
			if (m_collDensities == null)
			{
				return null;
			}

			return new DensityGraphModel(OurResources.GuidePanelDensityGraphTitle, m_collDensities, m_sourceDensities);
		}

		public RingGraphModel GetRingGraphModel(
			AsyncWorkGroup workGroup,
			Func<object, RingGraphDataPoint, Action<object>, IEnumerable<AsyncAction>> fnCreateTooltip,
			object context
			)
		{
			// Null when GenerateData stopped early or was canceled before the data points were
			// built.
			if (m_collDataPoints == null)
			{
				return null;
			}

			return new RingGraphModel(m_strRingTitle, m_strRingSubtitle, m_collDataPoints, workGroup, fnCreateTooltip, context);
		}

		public TranslationSectionConcordanceResultBase GetConcordanceFromData(
			[SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "2#")]		
			[SuppressMessage("Microsoft.Performance", "CA1801:ReviewUnusedParameters", MessageId = "2", Justification = "Method signature is from an interface.")] 
			WordGuideKey key,
			RingGraphDataPoint dataPoint,
			TransliterationManager transliterationManager,
			ResourceLists resourceLists,
			IWorkState state
			)
		{
			// Only points built from this source's joined-lemma results are accepted; any other
			// data throws.
			var joinedLemmaReferences = dataPoint.Data as ReverseInterlinearJoinedLemmaResult;
			if (joinedLemmaReferences == null)
			{
				throw new InvalidOperationException();
			}

			var listReferenceHits = new List<ReferenceHit>();

			ReverseInterlinearHit reverseInterlinearHit;
			// A point whose group is not found gives an empty hit list rather than an error.
			if (m_dictDocumentPosistions.TryGetValue(joinedLemmaReferences, out reverseInterlinearHit))
			{
				foreach (var kvp in reverseInterlinearHit.ReferenceData)
				{
					listReferenceHits.Add(new ReferenceHit(kvp.Key, CreateRichText(kvp.Key, kvp.Value, m_septuagintResourceId, state)));
				}
			}

			ReadOnlyCollection<ReadOnlyCollection<RichTextElement>> richTextStrings;

			// An empty lemma list marks the group of untranslated words, which shows the localized
			// no-equivalent text instead of transliterations.
			if (joinedLemmaReferences.Lemmas.Count == 0)
			{
				richTextStrings = ListUtility.CreateReadOnlyCollection(RichTextUtility.CreateRichTextFromPlainText(OurResources.GuidePanelTranslationSectionNoEquivalent));
			}
			else
			{
				richTextStrings =
						joinedLemmaReferences.Lemmas.Select(
							l => transliterationManager.Transliterate(l.Text, l.Language)
							).ToList().AsReadOnly();
			}

			// Passes both the hit count of this group and the section's overall TotalHitCount.
			return new TranslationSectionConcordanceResultLemmas(
				richTextStrings,
				joinedLemmaReferences.Lemmas,
				listReferenceHits,
				listReferenceHits.Count,
				TotalHitCount);
		}

		/// <summary>
		/// True when at least one available Septuagint has an associated reverse interlinear whose
		/// catalog entry is available. A missing catalog entry counts as unavailable.
		/// </summary>
		internal static bool HasRequiredResources(LibraryCatalog libraryCatalog, ReverseInterlinearManager reverseInterlinearManager, ResourceLists resourceLists)
		{
			return
				resourceLists.GetGreekSeptuagints(new ResourceFieldSet(ResourceField.ResourceId, ResourceField.IsAvailable))
					.Any(
						item =>
							item.IsAvailable &&
							reverseInterlinearManager
								.GetAssociatedReverseInterlinearResources(item.ResourceId)
								.Any(
									resourceId =>
										{
										var info = libraryCatalog.GetResourceInfo(resourceId, ResourceField.IsAvailable);
										return info != null && info.Value.IsAvailable;
										}
								)
					);
		}

		/// <summary>
		/// For each verse it takes the span from the first to the last milestone range as the
		/// passage, then aligns each hit range with reverse-interlinear columns. Excuse columns go
		/// under c_strNotTranslated with no lemmas. Other columns are keyed by their joined lemma
		/// text, so columns with the same text share one group. The groups are then rekeyed by
		/// lemmas plus distinct verse references.
		/// </summary>
		private Dictionary<ReverseInterlinearJoinedLemmaResult, ReverseInterlinearHit> GetJoinedLemmaResults(
			ResourceMilestoneIndex milestoneIndex,
			ResourceManager resourceManager,
			ReverseInterlinearManager reverseInterlinearManager,
			LibraryCatalog libraryCatalog,
			IWorkState state)
		{
			var dictResults = new Dictionary<string, ReverseInterlinearHit>();

			foreach (var kvp in m_dictHits.UntilCanceled(state))
			{
				var reference = kvp.Key;

				// First() assumes every verse in m_dictHits has a milestone in this index, and
				// throws otherwise.
				var milestoneResult = milestoneIndex.FindMilestones(new ResourceMilestoneQuery(reference)).First();

				var rangeInPassage = milestoneResult.Range.First.TextRange.Union(milestoneResult.Range.Last.TextRange);

				foreach (var textRange in kvp.Value)
				{
					var alignedColumns = textRange.AlignColumnsWithTextRanges(resourceManager, reverseInterlinearManager, libraryCatalog, state);

					foreach (var alignedColumn in alignedColumns.UntilCanceled(state))
					{
						if (alignedColumn.Column.OriginalLine is TextAlignmentOriginalLineExcuse)
						{
							AddReference(
								c_strNotTranslated,
								dictResults,
								Enumerable.Empty<LemmaReference>(),
								reference,
								rangeInPassage,
								Sytato.Utility.TupleStruct.Create(alignedColumn.TextRange, alignedColumn.Column.FirstDocumentPosition)
								);
						}
						else
						{
							var seqLemmas = alignedColumn.Column.GetOriginalWords().SelectMany(word => word.Lemmas).ToReadOnlyCollection();

							AddReference(
								StringUtility.Join(seqLemmas.Select(l => l.Text)),
								dictResults,
								seqLemmas,
								reference,
								rangeInPassage,
								Sytato.Utility.TupleStruct.Create(alignedColumn.TextRange, alignedColumn.Column.FirstDocumentPosition)
								);
						}
					}
				}
			}

			// A group's lemmas come from the first column that created it.
			return dictResults.Values.ToDictionary(value => new ReverseInterlinearJoinedLemmaResult(value.Lemmas, value.ReferenceData.Keys.Select(key => (DataTypeReference)key).Distinct()));
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2#", Justification = "This code cannot be executed in a context that allows nulls.")]
		private static void AddReference(
			string strKey,
			IDictionary<string, ReverseInterlinearHit> dictResults,
			IEnumerable<LemmaReference> seqLemmaReferences,
			BibleReference reference,
			ResourceTextRange textRange,
			TupleStruct<ResourceTextRange, int> tupleTextRangeAndDocumentPosition
			)
		{
			// The first call for a key fixes that group's lemma list. Per verse, the first passage
			// range is kept, and each later call only appends a text range with the column's first
			// document position.
			var hit = dictResults.GetOrAddValue(strKey, () => new ReverseInterlinearHit { Lemmas = seqLemmaReferences, ReferenceData = new Dictionary<BibleReference, ReferenceData>() });
			var item = hit.ReferenceData.GetOrAddValue(reference, () => new ReferenceData { TextRange = textRange, DocumentPositions = new List<TupleStruct<ResourceTextRange, int>>() });
			item.DocumentPositions.Add(tupleTextRangeAndDocumentPosition);
		}

		/// <summary>
		/// Counts hit ranges per book, then walks each reference superset of the reverse
		/// interlinear from its first book through its last book inclusive, adding one density
		/// entry per book.
		/// </summary>
		private ReadOnlyCollection<DensityData> GetDensityData(VersifiedResourceManager resourceManagerVersified, IWorkState state)
		{
			var listDensities = new List<DensityData>();

			// Grouped by the first book of each verse; Count() is the number of hit ranges, so a
			// verse holding the word twice adds 2.
			var dictSeptuagintHitsByBook =
				m_dictHits.GroupBy(
							kvp => kvp.Key.FirstBook,
							kvp => kvp.Value.Count()
					)
					.ToDictionary(g => g.Key, value => value.Sum(item => item));

			foreach (var book in m_reverseInterlinear.GetReferenceSupersets().UntilCanceled(state).Cast<BibleReference>())
			{
				var referencedBook = book.FirstBook;
				var referencedBookLast = book.LastBook.NextBook;

				// The do-while yields at least one book per superset. The loop stops at
				// LastBook.NextBook, which keeps LastBook itself.
				do
				{
					var hits = dictSeptuagintHitsByBook.GetValueOrDefault(referencedBook);

					var wordCount = resourceManagerVersified.GetWordCount(m_septuagintResourceId, referencedBook);

					// Caps hits at the word count; for example, 12 hits in a book of 10 words are
					// shown as 10.
					if (hits > wordCount)
					{
						hits = Math.Min(hits, wordCount);
					}

					// The label is the abbreviated book name followed by the hit count in
					// parentheses.
					var label = string.Format("{0} ({1})", referencedBook.RenderCurrentCulture(DataTypeRenderStyle.Abbreviated), hits);

					listDensities.Add(new DensityData(label, hits, wordCount, TranslationSectionUtility.GetColorIndex(referencedBook)));

					referencedBook = referencedBook.NextBook;
				} while (!state.Canceled && referencedBook != referencedBookLast);
			}

			return listDensities.AsReadOnly();
		}

		/// <summary>
		/// Runs an exact-match query on the "bible" field for the lemma, limited to this one
		/// resource and the reference range, and asks for every result from 0 up to Int32.MaxValue.
		/// Each hit offset becomes a text range, grouped by the first reference of the milestone at
		/// its position. Returns null when there are no hits.
		/// </summary>
		private Dictionary<BibleReference, ReadOnlyCollection<ResourceTextRange>> GetReferenceGroups(
			Resource resourceLxx,
			ResourceMilestoneIndex milestoneIndex,
			LemmaReference lemma,
			IWorkState state,
			IQueryReferenceRange queryReferenceRange)
		{
			var seqFields = EnumerableUtility.Enumerate(new QueryTermFields(
				EnumerableUtility.Enumerate("bible"),
				QueryTermFieldMatch.ExactMatch));

			var dataTypeReferenceQueryTerm = new DataTypeReferenceQueryTerm(
				lemma,
				DataTypeReferenceMatch.ExactMatch,
				seqFields,
				null
				);

			var queryNode = new TermQueryNode(dataTypeReferenceQueryTerm);

			var query = new Query(
				lemma.Text,
				queryNode,
				new QueryRange(
					new SingleResourceRange(resourceLxx.ResourceId),
					queryReferenceRange
					));

			var hitsBySearcher = new ContentVerseHitsLibrarySearcher(
				m_libraryIndex,
				Comparer<String>.Default,
				query
				);

			SearchResultSummary summary;
			var r = hitsBySearcher.GetResults(state, 0, Int32.MaxValue, out summary);

			if (summary.HitCount > 0)
			{
				// Only one resource is in the query range, so the first result resource holds
				// every hit.
				var dicHits =
					r.Resources.First()
						.Hits.UntilCanceled(state)
						.Select(hit => resourceLxx.CreateTextRangeFromIndexedOffset(hit.Offset, hit.Length))
						.GroupBy(
							tr =>
								{
									var milestone = milestoneIndex.GetMilestoneAtPosition(tr.Position);

									if (milestone != null)
									{
										return (BibleReference) milestone.References.First();
									}

									// We do not want invalid references, so return null here.  We will filter out nulls below.
									return null;
								}
							)
						.Where(g => g.Key != null)
						.ToDictionary(
							g => g.Key,
							g => g.ToReadOnlyCollection()
							);
				
				return dicHits;
			}

			return null;
		}

		/// <summary>
		/// Holds a verse's passage range and, for each aligned hit, its text range paired with the
		/// column's first document position.
		/// </summary>
		private class ReferenceData
		{
			public ResourceTextRange TextRange { get; set; }
			public List<TupleStruct<ResourceTextRange, int>> DocumentPositions { get; set; }
		}

		/// <summary>
		/// One lemma group: its lemmas and, per verse, the positions of the words aligned to them.
		/// </summary>
		private class ReverseInterlinearHit
		{
			public IEnumerable<LemmaReference> Lemmas { get; set; }
			public Dictionary<BibleReference, ReferenceData> ReferenceData { get; set; }
		}

		/// <summary>
		/// Tags are included so CreateRichText can match runs in the verse to the runs of the hit
		/// ranges.
		/// </summary>
		private static readonly ResourceRichTextSettings s_richTextSettings = new ResourceRichTextSettings { IncludeTags = true };

		/// <summary>
		/// First maps each tag found in the hit ranges' rich text to its column's document
		/// position; with duplicate tags, DistinctBy keeps the first. It then renders the passage
		/// through a Bible-text-only filter and a formatting filter without font family or size.
		/// Consecutive hit runs are wrapped in one reverse-interlinear link, and non-run elements
		/// are dropped. Adjacent runs are merged at the end.
		/// </summary>
		private static ReadOnlyCollection<RichTextElement> CreateRichText(
			DataTypeReference reference,
			ReferenceData referenceData,
			string resourceId,
			IWorkState state)
		{
			var biblefilter = new RichTextBibleTextOnlyFilter();

			var formattingFilter = RichTextFormattingFilter.CreateAllowsAll();
			formattingFilter.AllowFontFamily = false;
			formattingFilter.AllowFontSize = false;

			var dictTagsToDocumentPositions =
				referenceData
					.DocumentPositions
					.UntilCanceled(state)
					.SelectMany(
						item => item.First.GetRichTextContent(s_richTextSettings, state).OfType<RichTextRun>().Select(run => run.Tag).Where(tag => tag != null).Select(tag => new { Tag = tag, DocumentPosition = item.Second })
						)
					.DistinctBy(x => x.Tag)
					.ToDictionary(item => item.Tag, item => item.DocumentPosition);

			// A canceled run returns empty text.
			if (state.Canceled)
			{
				return ListUtility.CreateReadOnlyCollection<RichTextElement>();
			}

			var defaultLanguage = new LanguageName("el");

			var enumElements =
				referenceData.TextRange.GetRichTextContent(s_richTextSettings, state)
					.Execute(biblefilter.Execute)
					.Execute(formattingFilter.Execute);

			var bOpenRun = false;

			var listElements = new List<RichTextElement>();

			foreach (var element in enumElements)
			{
				var run = element as RichTextRun;

				if (run != null)
				{
					int documentPosition = 0;

					// The tag must be looked up before CleanTextRun clears it.
					var hitStart = run.Tag != null && dictTagsToDocumentPositions.TryGetValue(run.Tag, out documentPosition);

					CleanTextRun(run, defaultLanguage);

					// Consecutive hit runs share one link that keeps the position of the first
					// run, even when a later run maps to another column.
					if (hitStart && !bOpenRun)
					{
						listElements.Add(
							new RichTextReverseInterlinearReferenceLink
							{
								ResourceId = resourceId,
								Reference = reference,
								DocumentPosition = documentPosition
							}
							);
						bOpenRun = true;
					}
					else if (!hitStart)
					{
						if (bOpenRun)
						{
							listElements.Add(RichTextEndElement.Instance);
							bOpenRun = false;
						}
					}

					listElements.Add(run);
				}
			}

			// Closes a link still open after the last run.
			if (bOpenRun)
			{
				listElements.Add(RichTextEndElement.Instance);
			}

			RichTextFilter mergeFilter = new RichTextMergeRunsFilter();

			listElements = mergeFilter.Execute(listElements).ToList();

			return listElements.AsReadOnly();
		}

		/// <summary>
		/// Clears the tag and flow direction. A run that has no language and no word characters,
		/// such as spaces or punctuation, is given the default Greek language.
		/// </summary>
		private static void CleanTextRun(RichTextRun run, LanguageName language)
		{
			run.Tag = null;
			run.FlowDirection = null;

			if (run.Language == null && !WordBreaker.ContainsWordCharacter(run.Text, language))
			{
				run.Language = language;
			}
		}

		/// <summary>
		/// Dictionary key for columns with no original word. The displayed text comes from
		/// GuidePanelTranslationSectionNoEquivalent instead.
		/// </summary>
		private const string c_strNotTranslated = "Not Translated";

		private readonly LibraryIndex m_libraryIndex;
		private readonly KeyLinkManager m_keyLinkManager;
		private string m_septuagintResourceId;
		private ReverseInterlinearResource m_reverseInterlinear;
		private int m_totalHitCount;
		private string m_strRingTitle;
		private string m_strRingSubtitle;
		private bool m_isIndexing;
		private ReadOnlyCollection<RingGraphDataPoint> m_collDataPoints;
		private ReadOnlyCollection<DensityData> m_collDensities;
		private DensityGraphModelReferenceSource m_sourceDensities;
		/// <summary>
		/// Verse reference to the hit text ranges inside that verse, as built by
		/// GetReferenceGroups.
		/// </summary>
		private Dictionary<BibleReference, ReadOnlyCollection<ResourceTextRange>> m_dictHits;
		/// <summary>
		/// Joined-lemma group to its per-verse positions. It supplies both the ring data points and
		/// the concordance lookup.
		/// </summary>
		private Dictionary<ReverseInterlinearJoinedLemmaResult, ReverseInterlinearHit> m_dictDocumentPosistions;
		private string m_subtitle;
	}
}
