/*
 * Finds lectionary and liturgical-text resources that have passages for the Bible reference in the
 * section's key, and publishes them as bindable lists grouped by resource. OnStartWork returns the
 * DoWork iterator. DoWork copies the injected services on the calling context and then switches to
 * the thread pool. There it orders the candidate resource ids, runs LoadResults for each kind, and
 * trims each list with CreateInitialDisplayResults. It switches back to the sync context before
 * assigning properties, because every setter calls VerifyAccess. The untrimmed lists stay in
 * private fields, which ShowMore* and rich-text export read and Clear resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Globalization;
using Sytato.DigitalLibrary.RichText;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Searching;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	#region LiturgySection
	[ObjectiveCVisible]
	public sealed class LiturgySection : GuideSection
	{
		/// <summary>
		/// Only stores the injected services; OnCopy passes these same instances to the copy.
		/// </summary>
		public LiturgySection(ResourceManager resourceManager, ResourceLists resourceLists, LibraryIndex libraryIndex, LibraryIndex personalBookIndex, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager)
		{
			m_resourceManager = resourceManager;
			m_resourceLists = resourceLists;
			m_libraryIndex = libraryIndex;
			m_personalBookIndex = personalBookIndex;
			m_libraryCatalog = libraryCatalog;
			m_keyLinkManager = keyLinkManager;
		}

		#region Name
        /// <summary>
		/// Gets the identifier for this Guide Section.
		/// </summary>
		/// <value>The identifier for this Guide Section.</value>
		public override string Name
		{
			get
			{
				// A fixed identifier, separate from the localized Title and SortTitle below.
				return "Lectionaries";
			}
		}
		#endregion

		#region Title
        /// <summary>
		/// Gets the title for this Guide Section.
		/// </summary>
		/// <value>The title for this Guide Section.</value>
		public override string Title
		{
			get
			{
				return OurResources.GuidePanelLiturgySectionTitle;
			}
		}
		#endregion

		#region Description
        /// <summary>
		/// Gets a brief description of this Guide Section.
		/// </summary>
		/// <value>The brief description of this Guide Section.</value>
		public override string Description
		{
			get
			{
				return OurResources.GuidePanelLiturgySectionDescription;
			}
		}
		#endregion

		#region SortTitle
		/// <summary>
		/// Gets the title to use for sorting this section if the normal title is empty
		/// or the section is in the Dedicated section.
		/// </summary>
		public override string SortTitle
		{
			get
			{
				return OurResources.GuidePanelLiturgySectionTitle;
			}
		}
		#endregion

		#region Version
        /// <summary>
		/// Gets the version of this Guide Section.
		/// </summary>
		/// <value>The version of the Guide Section.</value>
		public override int Version
		{
			get
			{
				return 1;
			}
		}
		#endregion

		#region LectionaryResourceResults
		/// <summary>
		/// The property name is derived from the expression so that the string passed to
		/// SetPropertyField matches the property.
		/// </summary>
		public static readonly string LectionaryResourceResultsProperty = ExpressionUtility.GetPropertyName((LiturgySection s) => s.LectionaryResourceResults);
		/// <summary>
		/// The possibly trimmed list shown to the user; null while work is running or after Clear.
		/// </summary>
		public ReadOnlyCollection<LiturgyResourceResult> LectionaryResourceResults
		{
			get
			{
				return m_lectionaryResourceResults;
			}

			private set
			{
				// Setters must run on the owning thread, which is why DoWork switches back to the
				// sync context before assigning.
				VerifyAccess();
				SetPropertyField(LectionaryResourceResultsProperty, value, ref m_lectionaryResourceResults);
			}
		}
		#endregion LectionaryResourceResults

		#region HasMoreLectionaryResults
		public static readonly string HasMoreLectionaryResultsProperty = ExpressionUtility.GetPropertyName((LiturgySection s) => s.HasMoreLectionaryResults);
		public bool HasMoreLectionaryResults
		{
			get
			{
				return m_hasMoreLectionaryResults;
			}

			private set
			{
				VerifyAccess();
				SetPropertyField(HasMoreLectionaryResultsProperty, value, ref m_hasMoreLectionaryResults);
			}
		}
		#endregion

		#region LiturgicalResourceResults
		public static readonly string LiturgicalResourceResultsProperty = ExpressionUtility.GetPropertyName((LiturgySection s) => s.LiturgicalResourceResults);
		public ReadOnlyCollection<LiturgyResourceResult> LiturgicalResourceResults
		{
			get
			{
				return m_liturgicalResourceResults;
			}

			private set
			{
				VerifyAccess();
				SetPropertyField(LiturgicalResourceResultsProperty, value, ref m_liturgicalResourceResults);
			}
		}
		#endregion LiturgicalResourceResults

		#region HasMoreLiturgicalResults
		public static readonly string HasMoreLiturgicalResultsProperty = ExpressionUtility.GetPropertyName((LiturgySection s) => s.HasMoreLiturgicalResults);
		public bool HasMoreLiturgicalResults
		{
			get
			{
				return m_hasMoreLiturgicalResults;
			}

			private set
			{
				VerifyAccess();
				SetPropertyField(HasMoreLiturgicalResultsProperty, value, ref m_hasMoreLiturgicalResults);
			}
		}
		#endregion

		#region OnSupportsKind

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// Only these two key kinds are accepted; DoWork casts Key.Reference to BibleReference.
			return (kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme);
		}

		#endregion OnSupportsKind

		#region OnSupportsKey

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			// Sermon theme keys are supported only when they are Bible reference themes.
			return key.IsBibleReferenceTheme;
		}

		#endregion OnSupportsKey

		#region OnCopy
		protected override GuideSection OnCopy()
		{
			// The copy shares the services but none of the loaded results, so it has to run its
			// own work.
			return new LiturgySection(m_resourceManager, m_resourceLists, m_libraryIndex, m_personalBookIndex, m_libraryCatalog, m_keyLinkManager);
		}
		#endregion OnCopy

		#region Clear
		/// <summary>
		/// Clears the data within this analysis.
		/// </summary>
		protected override void Clear()
		{
			// Both the visible and the full lists are reset, so ShowMore* and export have nothing
			// to use until work runs again.
			LectionaryResourceResults = null;
			m_allLectionaryResourceResults = null;
			LiturgicalResourceResults = null;
			m_allLiturgicalResourceResults = null;
			HasContent = false;
			HasMoreLectionaryResults = false;
			HasMoreLiturgicalResults = false;
		}

		#endregion Clear

		#region ShowMoreLectionaryResults

		public void ShowMoreLectionaryResults()
		{
			// Swaps in the untrimmed list; before work has completed the field is null, so the
			// visible list becomes null.
			LectionaryResourceResults = m_allLectionaryResourceResults;
			HasMoreLectionaryResults = false;
		}

		#endregion

		#region ShowMoreLiturgicalResults

		public void ShowMoreLiturgicalResults()
		{
			LiturgicalResourceResults = m_allLiturgicalResourceResults;
			HasMoreLiturgicalResults = false;
		}

		#endregion

		#region ExportToRichTextCore
		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var richTextElements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
			// Exports the full lists rather than the trimmed ones; the helper throws
			// ArgumentNullException if either is null, as after Clear.
			richTextElements.AddRange(CreateRichTextForLiturgyResourceResult(m_allLectionaryResourceResults));
			richTextElements.AddRange(CreateRichTextForLiturgyResourceResult(m_allLiturgicalResourceResults));
			return richTextElements;
		}

		/// <summary>
		/// For each resource it emits a title paragraph padded 8 above, then one paragraph per hit
		/// holding a tab, a link to the hit's position titled with its article, and another tab.
		/// </summary>
		private static IEnumerable<RichTextElement> CreateRichTextForLiturgyResourceResult(ReadOnlyCollection<LiturgyResourceResult> liturgyResourceResults)
		{
			if (liturgyResourceResults == null)
				throw new ArgumentNullException("liturgyResourceResults");

			var result = new List<RichTextElement>();

			foreach (var resourceResult in liturgyResourceResults)
			{
				// Elements added before the scope is disposed make up the paragraph's content.
				using (result.AddScopedElement(new RichTextParagraph { Padding = new RichTextFrameThickness(0, 8, 0, 0) }))
				{
					result.Add(new RichTextRun
					{
						Text = resourceResult.ResourceTitle
					});
				}

				foreach (var liturgyResult in resourceResult.LiturgyResults)
				{
					using (result.AddScopedElement(new RichTextParagraph()))
					{
						result.Add(new RichTextTab());
						// The position is stored as a string so that the link opens the resource
						// at the contents entry where the hit was found.
						using (result.AddScopedElement(new RichTextResourceLink { ResourceId = liturgyResult.ResourceId, Position = liturgyResult.Position.SaveToString() }))
						{
							result.Add(new RichTextRun { Text = liturgyResult.ArticleTitle });
						}
						result.Add(new RichTextTab());
					}
				}

			}
			return result.ToReadOnlyCollection();
		}
		#endregion ExportToRichTextCore

		#region OnStartWork
		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			// The visible lists are cleared so stale results are not shown while loading; the
			// HasMore flags and the full lists keep their old values until DoWork assigns new
			// ones.
			LectionaryResourceResults = null;
			LiturgicalResourceResults = null;

			return DoWork(this);
		}


		//done in separate method to release self-reference (AsyncAction)
		private IEnumerable<AsyncAction> DoWork(LiturgySection section)
		{
			using (StartWorking())
			using (LogUtility.TimedDebug(Log, "Loading Liturgy"))
			{
				// The fields and Key are read into locals before the thread-pool switch, so the
				// background steps use only these locals.
				var resourceManager = m_resourceManager;
				var resourceLists = m_resourceLists;
				var libraryIndex = m_libraryIndex;
				var personalBookIndex = m_personalBookIndex;
				var libraryCatalog = m_libraryCatalog;
				var bibleReference =  (BibleReference)Key.Reference;
				var keyLinkManager = m_keyLinkManager;
				var ymdDataType = CommonDataTypes.YearMonthDay;

				// Everything from here to the next switch runs on the thread pool.
				yield return AsyncActions.SwitchToThreadPool;

				//Find Lectionaries
				var lectionaryResourceIds = OrderByPriority(keyLinkManager, ymdDataType, resourceLists.GetBibleLectionaries(ResourceFieldSet.None, AsyncWorkItem.Current).Select(info => info.RecordId), AsyncWorkItem.Current).ToReadOnlyCollection();

				// Lectionary ids come from key-link priority order. Liturgical resources are those
				// with this trait, sorted descending by how well their languages match the current
				// culture, so the closest language comes first. LoadResults keeps this order.
				var liturgicalResourceIds = libraryCatalog.GetResourcesHavingTrait("liturgical-text", new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Languages))
					.OrderByDescending(info => Culture.Current.FindBestMatch(info.Languages), new LanguageNameMatchComparer(Culture.Current.LanguageName)).Select(info => info.ResourceId).ToReadOnlyCollection();

				//Find the content in each of the lectionaries
				var lectionaryResults = LoadResults(lectionaryResourceIds, libraryIndex, personalBookIndex, bibleReference, resourceManager, libraryCatalog, AsyncWorkItem.Current);

				var liturgicalResults = LoadResults(liturgicalResourceIds, libraryIndex, personalBookIndex, bibleReference, resourceManager, libraryCatalog, AsyncWorkItem.Current);

				//Create the reduced set of results to display to user
				bool lectionaryResultsHasMore;
				// These flags are filled by CreateInitialDisplayResults and tell the UI whether a
				// "show more" action applies.
				bool liturgicalResultsHasMore;
				var reducedLectionaryResults = CreateInitialDisplayResults(lectionaryResults, AsyncWorkItem.Current, out lectionaryResultsHasMore);
				var reducedLiturgicalResults = CreateInitialDisplayResults(liturgicalResults, AsyncWorkItem.Current, out liturgicalResultsHasMore);

				// Back on the sync context so the VerifyAccess checks in the setters pass.
				// HasContent counts resources that have results, not hits.
				yield return AsyncActions.SwitchToSyncContext;

				//Assign results with trimmed values
				section.HasContent = ((lectionaryResults.Count + liturgicalResults.Count) != 0);
				section.LectionaryResourceResults = reducedLectionaryResults;
				section.HasMoreLectionaryResults = lectionaryResultsHasMore;
				section.LiturgicalResourceResults = reducedLiturgicalResults;
				section.HasMoreLiturgicalResults = liturgicalResultsHasMore;
				section.m_allLectionaryResourceResults = lectionaryResults;
				section.m_allLiturgicalResourceResults = liturgicalResults;
			}
		}
		#endregion
		#region CreateInitialDisplayResults
		/// <summary>
		/// Returns the input unchanged when the total hit count is at most c_nMaxResults*1.25 (7.5,
		/// so 7 hits or fewer). Otherwise it fills a quota of 6 hits in order. Example with
		/// resources of 4, 3 and 3 hits (total 10): the first is added whole, leaving 2; the second
		/// exceeds 2, so a copy with its first 2 hits is added and isFiltered becomes true.
		/// </summary>
		private static ReadOnlyCollection<LiturgyResourceResult> CreateInitialDisplayResults(ReadOnlyCollection<LiturgyResourceResult> lectionaryResults, IWorkState state, out bool isFiltered)
		{
			var reducedResults = new List<LiturgyResourceResult>();
			var count = c_nMaxResults;

			isFiltered = false;

			// Sums hits across all resources, not the resource count.
			var totalResultCount = lectionaryResults.Aggregate(0, (i, result) => i + result.LiturgyResults.Count);

			//if the total results are within 125% of the amount we want to display, then display all
			if (totalResultCount <= c_nMaxResults*1.25)
				return lectionaryResults;

			// If the work is canceled, enumeration stops early and the partial list is returned
			// with isFiltered still false.
			foreach (var result in AsyncEnumerableUtility.UntilCanceled(lectionaryResults, state))
			{
				if (result.LiturgyResults.Count <= count)
				{
					Log.Debug("Adding LectionaryResourceResult [{0}]", result.ResourceTitle);
					reducedResults.Add(result);
					count -= result.LiturgyResults.Count;
				}
				else
				{
					// A count of 0 means the quota was used up exactly, as with 3, 3, 4 hits; the
					// third resource is then left out rather than added empty.
					if (count != 0)
					{
						Log.Debug("Adding additional LectionaryResourceResult [{0}]", result.ResourceTitle);
						reducedResults.Add(new LiturgyResourceResult(result.ResourceTitle, result.ResourceId, result.LiturgyResults.Take(count)));
					}
					isFiltered = true;
					break;
				}
			}

			return reducedResults.ToReadOnlyCollection();
		}
		#endregion
		#region LoadResults
		/// <summary>
		/// Searches for passages whose references intersect the Bible reference, keeps the first
		/// hit of each search result, and groups hits by resource. The result lists resources in
		/// the order of the given ids and leaves out any resource that ends up with no hits.
		/// </summary>
		private static ReadOnlyCollection<LiturgyResourceResult> LoadResults(ReadOnlyCollection<string> lectionaryResourceIds, LibraryIndex libraryIndex, LibraryIndex personalBookIndex, BibleReference reference, ResourceManager resourceManager, LibraryCatalog libraryCatalog, IWorkState state)
		{
			Log.Debug("Processing [{0}] Lectionary resources", lectionaryResourceIds.Count);

			// With no ids there is nothing to search, so an empty collection is returned at once.
			if (lectionaryResourceIds.Count == 0)
				return ListUtility.CreateReadOnlyCollection<LiturgyResourceResult>();

			// Get the search results first
			var searchResults = new List<SearchResult>();
			
			List<Tuple<DataTypeReference, LiturgyResult>> lectionaryResults;
			// Both the library and the personal book index are searched with no result limit;
			// grouping by DocumentId below merges hits from both for the same resource.
			foreach (var index in new[] { libraryIndex, personalBookIndex })
				searchResults.AddRange(LibraryRelevanceSearcher.GetSearchResults(state,
					index,
					lectionaryResourceIds,
					new TermQueryNode(QueryTerm.CreateForConvertedReferences(reference, DataTypeReferenceMatch.Intersect)),
					int.MaxValue
					));

			Log.Debug("Processing [{0}] Lectionary search results", searchResults.Count);
			// Build a mapping of resource id to results
			var resourceIdToResults = new Dictionary<string, ReadOnlyCollection<LiturgyResult>>();
			foreach (var searchResultGrouping in AsyncEnumerableUtility.UntilCanceled(searchResults.GroupBy(s => s.DocumentId), state))
			{
				var resource = resourceManager.OpenResource(searchResultGrouping.Key);
				var resourceInfo = libraryCatalog.GetResourceInfo(searchResultGrouping.Key, new ResourceFieldSet(ResourceField.Title));
				// Resources that cannot be opened or have no catalog title are skipped, so their
				// ids drop out of the output.
				if (resource == null || resourceInfo == null)
					continue;

				lectionaryResults = searchResultGrouping.Select(searchResult =>
				{
					// Only the first hit of each search result is used, mapped to its contents
					// entry for the link position and title; the article title is the fallback
					// when the entry has no title.
					var hitPosition = resource.CreatePositionFromIndexedOffset(searchResult.Hits[0].Offset);
					var contentsEntry = hitPosition.ContentsEntry;
					var hitContentsPosition = contentsEntry.Position;
					var contentsName = contentsEntry.Title;

					// Takes the date of the first year-month-day milestone covering the hit; null
					// means the passage is not tied to a date.
					var referenceMilestone =
						resource.MilestoneIndexes.Where(x => x.DataTypeName == CommonDataTypes.YearMonthDay.Name).Select(index => index.GetMilestoneAtPosition(hitPosition)).WhereNotNull().FirstOrDefault();

					return new Tuple<DataTypeReference, LiturgyResult>(
						referenceMilestone != null ? referenceMilestone.References.FirstOrDefault() : null,
						new LiturgyResult(resource.ResourceId, resourceInfo.Value.Title, contentsName ?? hitPosition.DisplayArticle.Title, hitContentsPosition));
				}).ToList();

				// Undated hits take precedence: if any exist, only those are kept. Otherwise only
				// hits dated today or later remain. For example, hits dated yesterday and next
				// week keep only next week; if every hit is in the past, the list is empty and the
				// resource is dropped.
				if (lectionaryResults.Any(x => x.Item1 == null))
				{
					// Favor the milestones that have no YMD reference associated with them (aka "Any day")
					lectionaryResults = lectionaryResults.Where(x => x.Item1 == null).ToList();
				}
				else
				{
					//if no default milestones, only include results for today or later.
					var today = DateTime.Today;
					// Today's date is built as a year-month-day reference so that it can be
					// compared with the milestone references.
					var todayReference = CommonDataTypes.YearMonthDay.CreateReference(today.Year, today.Month, today.Day);
					lectionaryResults = lectionaryResults.Where(x => x.Item1 >= todayReference).ToList();
				}

				// Keyed by resource id so that the final step can look up results in the order of
				// the given ids.
				resourceIdToResults[resource.ResourceId] = lectionaryResults.Select(x => x.Item2).ToReadOnlyCollection();
			}

			// List the Lectionary resources in the order of the given resource ids
			return AsyncEnumerableUtility.UntilCanceled(lectionaryResourceIds, state).Select((resourceId) => new { resourceId = resourceId, results = resourceIdToResults.GetValueOrDefault(resourceId) })
				.Where(x => !x.results.IsNullOrEmpty()).Select(x => new LiturgyResourceResult(x.results[0].ResourceTitle, x.resourceId, x.results)).ToReadOnlyCollection();
		}

		#endregion LoadResults

		/// <summary>
		/// The number of hits shown per list before "show more"; lists of up to 125% of this size
		/// are shown whole.
		/// </summary>
		private const int c_nMaxResults = 6;

		#region OrderByPriority
		/// <summary>
		/// Asks the key-link manager for the preferred resource order for the data type, limited to
		/// the given record ids, and projects that order to resource ids. It is evaluated lazily
		/// and materialized at the call site.
		/// </summary>
		private static IEnumerable<string> OrderByPriority(KeyLinkManager keyLinkManager, DataType dataType, IEnumerable<long> seqRecordIds, IWorkState workState)
		{
			var kllQuery = new KeyLinkPriorityQuery(dataType)
			{
				ResourceLimit = new ResourceFilter
				{
					IncludeRules = new ResourceFilterRules
					{
						RecordIds = seqRecordIds
					}
				}
			};
			return keyLinkManager.GetPreferredResourcesForDataType(workState, kllQuery).Select(result => result.ResourceId);
		}
		#endregion OrderByPriority

		#region Data Members
		private readonly LibraryCatalog m_libraryCatalog;
		private readonly LibraryIndex m_libraryIndex;
		private readonly LibraryIndex m_personalBookIndex;
		private readonly ResourceLists m_resourceLists;
		private readonly ResourceManager m_resourceManager;
		private readonly KeyLinkManager m_keyLinkManager;
		private ReadOnlyCollection<LiturgyResourceResult> m_lectionaryResourceResults;
		/// <summary>
		/// The untrimmed results, read by ShowMore* and by export; the visible fields may hold a
		/// shorter prefix.
		/// </summary>
		private ReadOnlyCollection<LiturgyResourceResult> m_allLectionaryResourceResults;
		private ReadOnlyCollection<LiturgyResourceResult> m_liturgicalResourceResults;
		private ReadOnlyCollection<LiturgyResourceResult> m_allLiturgicalResourceResults;
		private bool m_hasMoreLectionaryResults;
		private bool m_hasMoreLiturgicalResults;

		/// <summary>
		/// Shared by the static helpers as well as the instance members.
		/// </summary>
		private static readonly Logger Log = LogManager.GetLogger("LiturgySection");
		#endregion Data Members
	}
	#endregion LiturgySection
}
