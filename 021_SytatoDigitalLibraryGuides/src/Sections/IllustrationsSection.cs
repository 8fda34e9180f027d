/*
 * Builds the Illustrations guide section for a Bible reference or a Bible-reference sermon theme.
 * DoWork runs as an iterator of AsyncActions: it switches to the thread pool and collects
 * candidate terms from two places, the headwords of topical Bible entries hit by the reference and
 * the illustration topics from sermon files. It then searches the headings of sermon illustration
 * resources for each term and adds matching headword milestones from sermon-file illustrations. It
 * ranks the terms by combined hit count and turns the hits into links. Finally it switches back to
 * the sync context and publishes the words and links on the section.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class IllustrationsSection : ResourceWordsSection
	{
		/// <summary>
		/// Serves as the section Name and is also passed to the preferences constructor, so both
		/// use the same string.
		/// </summary>
		private const string c_sectionName = "Illustrations";

		private readonly ResourceWordSectionPreferences m_preferences;
		private readonly LibraryIndex m_libraryIndex;
		private readonly PersonalBookIndex m_personalBookIndex;
		private readonly LibraryCatalog m_libraryCatalog;
		private readonly ResourceManager m_resourceManager;
        
		public IllustrationsSection(ResourceManager resourceManager, LibraryCatalog libraryCatalog, LibraryIndex libraryIndex, PersonalBookIndex personalBookIndex, ResourceLists resourceLists, PreferencesSource userPreferences)
			: base(resourceLists, userPreferences)
		{
			m_resourceManager = resourceManager;
			m_libraryCatalog = libraryCatalog;
			m_libraryIndex = libraryIndex;
			m_personalBookIndex = personalBookIndex;

			// Each instance builds its own preferences wrapper over the shared preference source,
			// keyed by the section name.
			m_preferences = new ResourceWordSectionPreferences(userPreferences, c_sectionName);
		}

		public override string Name
		{
			get { return c_sectionName; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelIllustrationsSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelIllustrationsSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelIllustrationsSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// Only these two kinds pass here, and OnSupportsKey narrows the sermon themes further.
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
		}

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			return key.IsBibleReferenceTheme; // Do not support general illustration
		}

		protected override ResourceWordSectionPreferences Preferences
		{
			get { return m_preferences; }
		}

		protected override GuideSection OnCopy()
		{
			var copy = new IllustrationsSection(m_resourceManager, m_libraryCatalog, m_libraryIndex, m_personalBookIndex, ResourceLists, PreferencesSource);
			// The copy gets the view mode stored in this instance's preferences. If TryParse
			// returns null because the stored string does not parse, DefaultViewMode is used.
			copy.SelectedViewMode = EnumUtility.TryParse<ResourceWordsSectionViewMode>(m_preferences.ViewMode.GetValue()) ?? ResourceWordsSection.DefaultViewMode;
			return copy;
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			// Nothing runs until the caller enumerates the returned iterator. Each yielded
			// AsyncAction tells the runner which thread to continue on.
			return DoWork(this);
		}

		private static IEnumerable<AsyncAction> DoWork(IllustrationsSection section)
		{
			// Start Working has a scope that extends through out the entire method.
			// This is needed because we want it to end when the working ends.
			using (var scope = section.StartWorking())
			{
				// The view models are created only when absent, so a repeated run reuses the
				// existing ones.
				if (section.CloudGenericViewModelWithBitmap == null)
				{
					section.CloudGenericViewModelWithBitmap = new GenericViewModelWithBitmap();
				}

				if (section.TagGenericViewModelWithBitmap == null)
				{
					section.TagGenericViewModelWithBitmap = new GenericViewModelWithBitmap();
				}

				// The values are copied into locals before the switch to the thread pool below, so
				// the background steps work from these locals.
				var reference = section.Key.Reference;
				var libraryIndex = section.m_libraryIndex;
				var personalBookIndex = section.m_personalBookIndex;
				var libraryCatalog = section.m_libraryCatalog;
				var resourceManager = section.m_resourceManager;
				var resourceLists = section.ResourceLists;

				List<string> illustrationTerms;
				{
					// From here until SwitchToSyncContext the code runs on a thread pool thread.
					yield return AsyncActions.SwitchToThreadPool;
					var headwords = GetHeadwords(reference, libraryIndex, resourceManager, resourceLists, AsyncWorkItem.Current);
					var topics = SermonFileUtility.GetIllustrationTopics(reference, personalBookIndex, resourceManager, resourceLists, AsyncWorkItem.Current);
					// Example: headwords {Grace, Faith} and topics {grace, Illustration} become
					// Grace, Faith, Illustration after the case-insensitive Distinct, which keeps
					// the first casing. Dropping the literal "Illustration" then leaves [Grace,
					// Faith].
					illustrationTerms = new List<string>(headwords.Concat(topics).Distinct(StringComparer.OrdinalIgnoreCase).Where(x => x.Equals("Illustration", StringComparison.OrdinalIgnoreCase) == false));
				}

				// These sermon illustration resource ids form the search range used for every
				// term.
				var sermonIllustrationResources = resourceLists.GetSermonIllustrations(ResourceFieldSet.ResourceId).Select(info => info.ResourceId).ToList();

				var searchResults = new Dictionary<string, IllustrationSearchResult>();
				foreach (var illustrationTerm in illustrationTerms.UntilCanceled())
				{
					SearchEngine.PhraseOrigin phraseOrigin = SearchEngine.PhraseOrigin.Text;
					// The term is split into words for the current culture. Each word becomes an
					// exact, case-insensitive, culture-invariant term limited to the "heading"
					// field, and all of them go into one PhraseQueryTerm.
					var termWords = new List<StringSegment>(Globalization.WordBreaker.GetWords(illustrationTerm, Globalization.Culture.Current));

					var terms = new List<SearchEngine.TextQueryTerm>();
					foreach (var word in termWords)
					{
						terms.Add(new SearchEngine.TextQueryTerm(
							word.ToString(),
							null,
							SearchEngine.TextMatch.Exact,
							System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant,
							EnumerableUtility.Enumerate(new SearchEngine.QueryTermFields(EnumerableUtility.Enumerate("heading"), SearchEngine.QueryTermFieldMatch.Exact)),
							null,
							null
							));
					}
					
					var myNode = new SearchEngine.TermQueryNode(new SearchEngine.PhraseQueryTerm(phraseOrigin, terms));

					var myQuery = new Query(string.Empty, myNode, new QueryRange(new ResourceListResourceRange(sermonIllustrationResources)));
					IHitsByResourceSearcher libraryIndexSearcher = new HitsByResourceLibrarySearcher(libraryIndex, Comparer<string>.Default, myQuery);
					SearchResultSummary summary;
					// Every result is requested, from offset 0 up to Int32.MaxValue. Terms with
					// zero hits are never added, so at this point searchResults holds only terms
					// that had hits.
					var results = libraryIndexSearcher.GetResults(AsyncWorkItem.Current, 0, Int32.MaxValue, out summary);

					if (summary.HitCount != 0)
					{
						searchResults.Add(illustrationTerm, new IllustrationSearchResult(illustrationTerm, summary.HitCount, results));
					}
				}

				// Add SermonFile "Illustration" topic titles
				foreach (var resourceInfo in resourceLists.GetSermonFileIllustrations(new ResourceFieldSet(ResourceField.Title)))
				{
					// A sermon-file resource that fails to open is skipped.
					var resource = resourceManager.OpenResource(resourceInfo.ResourceId);
					if (resource != null)
					{
						foreach (var illustrationTerm in illustrationTerms.UntilCanceled())
						{
							// Only headword milestone indexes are searched, each using its own
							// HeadwordLanguage. Every matching milestone becomes a link at its
							// text position.
							var result = resource.MilestoneIndexes
								.Where(x => x.MilestoneKind == ResourceMilestoneKind.Headword)
								.SelectMany(x => x.FindMilestones(new ResourceMilestoneQuery(illustrationTerm, x.HeadwordLanguage)))
								.Select(x => new ResourceLinkData(resourceInfo.ResourceId, resourceInfo.Title, x.Range.TextRange.Position))
								.ToList();

							if (result.Count != 0)
							{
								// For a term with no search hits, GetOrAddValue creates an entry
								// with HitCount 0 and null HitsByResourceResults.
								// AddSermonFileIllustrations adds to HitCount, so 3 search hits
								// plus 2 milestone matches gives 5.
								searchResults.GetOrAddValue(illustrationTerm, word => new IllustrationSearchResult(word)).AddSermonFileIllustrations(result);
							}
						}
					}
				}

				var resourceWords = new Dictionary<string, List<ResourceLinkData>>();
				var cache = new Dictionary<string, string>();
				var resourceCount = 0;

				// Only the MaxWords entries with the highest combined HitCount are turned into
				// links.
				foreach (var result in searchResults.Values.OrderByDescending(r => r.HitCount).Take(ResourceWordsSection.MaxWords).UntilCanceled())
				{
					var word = result.Word;
					var links = resourceWords.GetOrAddValue(word, () => new List<ResourceLinkData>());

					if (result.HitsByResourceResults != null)
					{
						foreach (var r in result.HitsByResourceResults.Resources.UntilCanceled())
						{
							var resourceId = r.ResourceId;
							// The title cache means the catalog is asked once per resource across
							// all words. A null title is cached too, so missing info is not
							// requested again.
							if (!cache.ContainsKey(resourceId))
							{
								var info = libraryCatalog.GetResourceInfo(resourceId, new ResourceFieldSet(ResourceField.Title));
								cache[resourceId] = info != null ? info.Value.Title : null;
							}

							var title = cache[resourceId];
							var resource = resourceManager.OpenResource(resourceId);
							// Hits are dropped when their resource has no catalog title or cannot
							// be opened.
							if (title != null && resource != null)
							{
								// Each hit offset becomes a position, is expanded to its enclosing
								// block, and the link points at that block range's position.
								links.AddRange(r.Hits.Select(hit => resource.CreatePositionFromIndexedOffset(hit.Offset).TextRange.Expand(ResourceTextUnit.Block).Position).Select(position => new ResourceLinkData(resourceId, title, position)));
							}
						}
					}

					// Add Sermon illustrations for this word
					links.AddRange(result.SermonFileIllustrations);

					// A word that ends up with no links is removed, so it never appears with an
					// empty list.
					if (links.Count == 0)
					{
						resourceWords.Remove(word);
					}
				}

				// Counts distinct resources across all remaining links. Example: word A links R1,
				// R1, R2 and word B links R2, giving 2. Every WeightedWord receives this total
				// along with its own link count.
				resourceCount = resourceWords.Values.SelectMany(result => result.Select(x => x.ResourceId)).Distinct().Count();
				var words = new ReadOnlyCollection<WeightedWord>(resourceWords
					.UntilCanceled()
					.Select(kvp => new WeightedWord(EnumerableUtility.Enumerate(new WordVariant(kvp.Key, kvp.Value.Count)), kvp.Value.Count, resourceCount))
					.ToList());

				// Everything after this point runs on the sync context, where the section
				// properties are set.
				yield return AsyncActions.SwitchToSyncContext;
				
				// Each ResourceLinkData becomes a ResourceLink, and each collection is tied to the
				// parent's ExecuteUndoableOperation.
				section.ResourceWords = DictionaryUtility.AsReadOnly(resourceWords.ToDictionary(kvp => kvp.Key, kvp => new ResourceLinkCollection(section.Parent.ExecuteUndoableOperation, kvp.Value.Select(x => ResourceLink.Create(x.ResourceTitle, x.ResourceId, x.ResourcePosition)))));
				section.Words = words;
				section.CloudViewWords = words;
				// When at least one word exists, the first one is selected through
				// WordSelectedBehavior.
				var sel = words.FirstOrDefault();
				if (sel != null)
				{
					section.WordSelectedBehavior.Execute(sel);
				}
				section.HasContent = section.ResourceWords.Count > 0;
				section.TreeViewWords = null;

				section.UpdateTreeViewWords();
			}
		}

		/// <summary>
		/// Holds link data while the work runs off the sync context. It is converted to
		/// ResourceLink only after switching back.
		/// </summary>
		private class ResourceLinkData
		{
			public ResourceLinkData(string resourceId, string resourceTitle, ResourcePosition position)
			{
				this.ResourceId = resourceId;
				this.ResourceTitle = resourceTitle;
				this.ResourcePosition = position;
			}
			public string ResourceId { get; private set; }
			public string ResourceTitle { get; private set; }
			public ResourcePosition ResourcePosition { get; private set; }
		}
		
		/// <summary>
		/// Merges one term's search hits with its sermon-file milestone matches. HitCount covers
		/// both, and it is the value used for ranking.
		/// </summary>
		private class IllustrationSearchResult
		{
			public IllustrationSearchResult (string word, int hitCount, HitsByResourceResults hitsByResourceResults) : this(word)
			{
				this.HitCount = hitCount;
				this.HitsByResourceResults = hitsByResourceResults;
			}

			public IllustrationSearchResult(string word)
			{
				this.Word = word;
				this.m_sermonFileIllustrations = new List<ResourceLinkData>();
				// The read-only wrapper is created once over the same list, so later
				// AddSermonFileIllustrations calls show through SermonFileIllustrations.
				this.m_sermonFileIllustrationsReadOnly = this.m_sermonFileIllustrations.AsReadOnly();
			}
			
			public void AddSermonFileIllustrations(ICollection<ResourceLinkData> sermonFileIllustrations)
			{
				this.HitCount += sermonFileIllustrations.Count;
				this.m_sermonFileIllustrations.AddRange(sermonFileIllustrations);
			}

			public string Word { get; private set; }
			public int HitCount { get; private set; }
			public HitsByResourceResults HitsByResourceResults { get; private set; }
			public ReadOnlyCollection<ResourceLinkData> SermonFileIllustrations { get { return this.m_sermonFileIllustrationsReadOnly; } }
			
			private readonly List<ResourceLinkData> m_sermonFileIllustrations;
			private readonly ReadOnlyCollection<ResourceLinkData> m_sermonFileIllustrationsReadOnly;
		}

		private static IEnumerable<string> GetHeadwords(DataTypeReference reference, LibraryIndex libraryIndex, ResourceManager resourceManager, ResourceLists resourceLists, IWorkState state)
		{
			// The reference is rendered in ShortProximity style for the current culture, wrapped
			// in angle brackets, and searched only within topical Bibles.
			string queryTerm = StringUtility.FormatInvariant("<{0}>", reference.RenderCurrentCulture(DataTypeRenderStyle.ShortProximity));

			var builder = new BasicQueryBuilder();

			var topicalBibleResourceIds = resourceLists.GetTopicalBibles(new ResourceFieldSet(ResourceField.ResourceId)).Select(i => i.ResourceId);
			var query = builder.BuildQuery(queryTerm, new QueryRange(new ResourceListResourceRange(topicalBibleResourceIds)), new SearchEngine.TextMatchSettings
			{
				CaseSensitivity = CaseSensitivity.Insensitive,
				LanguageInfo = new Globalization.LanguageInfo(Globalization.Culture.Current.LanguageName),
				TextMatch = SearchEngine.TextMatch.Exact,
			});

			var searcher = new HitsByResourceLibrarySearcher(libraryIndex, Comparer<string>.Default, query);
			SearchResultSummary summary;
			// The search is given WorkState.None rather than state. Only the loops below receive
			// the caller's state.
			var results = searcher.GetResults(WorkState.None, 0, Int32.MaxValue, out summary);

			var headwords = new HashSet<string>();

			foreach (var resourceResult in results.Resources.UntilCanceled(state))
			{
				Resource resource;
				// The using disposes the opened resource once its hits are processed, and a
				// resource that returns null is skipped.
				using (resourceManager.OpenResource(resourceResult.ResourceId, out resource))
				{
					if (resource == null)
						continue;
					foreach (var hitResult in resourceResult.Hits.UntilCanceled(state))
					{
						foreach (var index in resource.MilestoneIndexes)
						{
							// Every milestone index is checked at each hit offset, with the
							// position created through that index's Resource.
							var pos = index.Resource.CreatePositionFromIndexedOffset(hitResult.Offset);

							var m = index.GetMilestoneAtPosition(pos);

							if (m != null)
							{
								// A null headword list counts as empty and single-character
								// headwords are dropped. The HashSet removes only exact
								// duplicates; case-insensitive merging happens later in DoWork.
								headwords.AddRange(m.Headwords.EmptyIfNull().Where(x => x.Length > 1));
							}
						}
					}
				}
			}

			return headwords;
		}
	}
}
