/*
 * Builds a guide section that lists topics for a Bible passage. It gathers candidate topics from
 * three sources: headwords of the articles that library search hits land in, controlled-vocabulary
 * concepts tied to the passage, and matching headwords in the user's sermon resources. DoWork is
 * an async iterator that reads the section's state before switching to the thread pool for
 * searching and weighting. It then switches back to publish the words, links and label-to-concept
 * map into the section. Topics from all sources are merged under a key produced by FoldString, so
 * spelling variants such as an inverted comma form or a leading article end up on one topic.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DigitalLibrary.Resources.Things;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Preferences;
using Sytato.Utility.Windows;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// A guide section showing topics related to the passage or theme.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class TopicsSection : ResourceWordsSection
	{
		/// <summary>
		/// Caps used during work and export: c_nMaxWords limits how many top-ranked topics reach
		/// the word lists, c_nMaxResults limits library search results, c_nMaxLcvResults limits the
		/// concepts requested for the passage, and c_nMaxInitialWordCount limits the list export
		/// when CanContinue is true.
		/// </summary>
		private const int c_nMaxWords = 200;
		private const int c_nMaxResults = 150;
		private const int c_nMaxLcvResults = 30;
		private const int c_nMaxTagFontSize = 60;
		private const int c_nMaxCloudFontSize = 64;
		private const int c_nMinFontSize = 12;
		private const int c_nMaxInitialWordCount = 20;
		/// <summary>
		/// Upper bounds, in 96-per-inch units, for the exported cloud or tag image;
		/// AddBitmapAndLinks takes the smaller of each of these and the page size.
		/// </summary>
		private const int c_nCloudWidth = 576;
		private const int c_nCloudHeight = 288;
		/// <summary>
		/// Format pattern filled with one insignificant word: with "the" it becomes ^the\W, which
		/// matches the word at the very start plus the one non-word character after it, so "The
		/// Lord" becomes "Lord" while "Theophilus" is left alone.
		/// </summary>
		private const string c_strInsignificantWordsRegularExpression = @"^{0}\W";
        private const string c_sectionName = "Topics";

		/// <summary>
		/// Shared services kept only so DoWork can read them and OnCopy can hand them to a new
		/// instance.
		/// </summary>
		private readonly ResourceManager m_resourceManager;
		private readonly KeyLinkManager m_keyLinkManager;
		private readonly LibraryCatalog m_libraryCatalog;
		private readonly LibraryIndex m_libraryIndex;
		private readonly PersonalBookIndex m_personalBookIndex;
		/// <summary>
		/// Preferences stored under the section name; the constructor reads the saved view mode
		/// from it, and it is exposed to the base class through Preferences.
		/// </summary>
		private readonly ResourceWordSectionPreferences m_preferences;

		/// <summary>
		/// Maps a concept's primary label to all concepts sharing that label; it is replaced as a
		/// whole on the sync context at the end of DoWork rather than edited in place.
		/// </summary>
		private ReadOnlyDictionary<string, ReadOnlyCollection<Concept>> m_labelToConcepts;
		/// <summary>
		/// Language chosen at the start of DoWork; it matches the language whose resource list is
		/// searched.
		/// </summary>
		private LanguageName m_language;

		/// <summary>
		/// Resource ids searched for each supported language; a culture without an entry falls back
		/// to the first key, and this key set also bounds the languages FoldString is called with.
		/// </summary>
		private static readonly ReadOnlyDictionary<string, string[]> s_dictLanguageAndTopicsResources = DictionaryUtility.AsReadOnly(new Dictionary<string, string[]>
					{
						{"en", new[] {"LLS:23.0.3", "LLS:23.0.2", "LLS:23.0.4", "LLS:23.0.7", "LLS:23.0.6"}},
						{"es", new[] {"LLS:14.0.28", "LLS:23.0.8", "LLS:14.0.19", "LLS:14.0.18", "LLS:13.0.6", "LLS:DIMISION"}}
					});
		/// <summary>
		/// Leading words dropped before topic labels are compared or titles sorted; the keys match
		/// those of the resource table, so any language returned by GetLanguageNameOfBestResources
		/// has an entry here and the indexer in RemoveInsignificantStartingWords finds it.
		/// </summary>
		private static readonly ReadOnlyDictionary<string, string[]> s_dictLanguageToInsignificantWords = DictionaryUtility.AsReadOnly(new Dictionary<string, string[]>
			{
				{"en", new[] {"the", "a"}},
				{"es", new[] {"el", "la"}}
			});
		/// <summary>
		/// \W matches anything but letters, digits and underscore, so FoldString strips spaces and
		/// punctuation: "Son of God" and "Son-of-God" both become "SonofGod" before folding.
		/// </summary>
		private static readonly Regex s_reNonAlphaNumericCharacters = new Regex(@"\W");
		private static readonly Logger Log = LogManager.GetLogger("TopicsSection");

		/// <summary>
		/// Initializes a new instance of the TopicsSection class.
		/// </summary>
		public TopicsSection(ResourceManager resourceManager, KeyLinkManager keyLinkManager, LibraryCatalog libraryCatalog, LibraryIndex libraryIndex, PersonalBookIndex personalBookIndex, ResourceLists resourceLists, PreferencesSource userPreferences) : base(resourceLists, userPreferences)
		{
			if (resourceManager == null)
				throw new ArgumentNullException("resourceManager");
			if (keyLinkManager == null)
				throw new ArgumentNullException("keyLinkManager");
			if (libraryCatalog == null)
				throw new ArgumentNullException("libraryCatalog");
			if (libraryIndex == null)
				throw new ArgumentNullException("libraryIndex");
			if (personalBookIndex == null)
				throw new ArgumentNullException("personalBookIndex");
			if (userPreferences == null)
				throw new ArgumentNullException("userPreferences");

			m_resourceManager = resourceManager;
			m_keyLinkManager = keyLinkManager;
			m_libraryCatalog = libraryCatalog;
			m_libraryIndex = libraryIndex;
			m_personalBookIndex = personalBookIndex;
			m_preferences = new ResourceWordSectionPreferences(userPreferences, c_sectionName);

			// When the saved view mode does not parse to an enum value, TryParse gives null and
			// DefaultViewMode is used.
			SelectedViewMode = EnumUtility.TryParse<ResourceWordsSectionViewMode>(m_preferences.ViewMode.GetValue()) ?? DefaultViewMode;

			// Starts empty so LoadConceptsForWord returns no concepts before DoWork has published
			// results.
			m_labelToConcepts = DictionaryUtility.AsReadOnly(new Dictionary<string, ReadOnlyCollection<Concept>>());
		}

		/// <summary>
		/// The name of the section.
		/// </summary>
		public override string Name
		{
			get { return c_sectionName; }
		}

		/// <summary>
		/// The user-visible title of the section.
		/// </summary>
		public override string Title
		{
			get { return OurResources.GuidePanelTopicsSectionTitle; }
		}

		/// <summary>
		/// The user-visible title of the section, sortable by alphabetical order.
		/// </summary>
		public override string SortTitle
		{
			get { return OurResources.GuidePanelTopicsSectionTitle; }
		}

		/// <summary>
		/// The user-visible description of the section.
		/// </summary>
		public override string Description
		{
			get { return OurResources.GuidePanelTopicsSectionDescription; }
		}

		/// <summary>
		/// The section version number.
		/// </summary>
		public override int Version
		{
			get { return 1; }
		}

		/// <summary>
		/// Gets whether this section supports the specified kind of guide.
		/// </summary>
		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
		}

		/// <summary>
		/// Gets whether this section supports the specified sermon theme.
		/// </summary>
		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			// Only sermon themes that carry a Bible reference are accepted, because DoWork casts
			// Key.Reference to BibleReference.
			return key.IsBibleReferenceTheme;
		}

		/// <summary>
		/// Preferences.
		/// </summary>
		protected override ResourceWordSectionPreferences Preferences
		{
			get { return m_preferences; }
		}

		/// <summary>
		/// Copies the section.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			// The copy gets the same shared services but a new preferences wrapper and an empty
			// concept map, so its topics come only from running its own work.
			return new TopicsSection(m_resourceManager, m_keyLinkManager, m_libraryCatalog, m_libraryIndex, m_personalBookIndex, ResourceLists, PreferencesSource);
		}

		/// <summary>
		/// Starts the work.
		/// </summary>
		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			// DoWork is static and takes the section explicitly; as a lazy iterator, none of its
			// code runs until the caller enumerates the returned actions.
			return DoWork(this);
		}

		/// <summary>
		/// Exports the section as rich text.
		/// </summary>
		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			// Heading first, then the body for the current view mode, then notes; a view mode
			// outside the three cases adds only the heading and notes.
			var listRichText = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			switch (SelectedViewMode)
			{
				case ResourceWordsSectionViewMode.Cloud:
				{
					// Cloud and tag exports reuse the bitmap held by the view models that DoWork
					// creates, followed by the selected word's links.
					AddBitmapAndLinks(CloudGenericViewModelWithBitmap.GetBitmap(), PageSize, listRichText);
					break;
				}
				case ResourceWordsSectionViewMode.Tags:
				{
					AddBitmapAndLinks(TagGenericViewModelWithBitmap.GetBitmap(), PageSize, listRichText);
					break;
				}
				case ResourceWordsSectionViewMode.List:
				{
					listRichText.AddRange(CreateListViewRichTextExport());
					break;
				}
			}

			listRichText.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));

			return listRichText;
		}

		/// <summary>
		/// Is overridden by derived types to query the concepts matching the given word.
		/// </summary>
		/// <param name="word">Word whose concepts are to be queried.</param>
		/// <returns>The concepts for the word (or an empty collection if there are no concepts).</returns>
		protected override IEnumerable<Concept> LoadConceptsForWord(string word)
		{
			// Keys are concept primary labels compared ordinally and case-sensitively, so a word
			// finds concepts only when it equals a label exactly; an unknown word yields a new
			// empty collection.
			return m_labelToConcepts.GetValueOrDefault(word, ListUtility.CreateReadOnlyCollection<Concept>());
		}

		/// <summary>
		/// Writes the image if there is one, then the selected word's title and its resource links;
		/// a null bitmap still produces the title and links.
		/// </summary>
		private void AddBitmapAndLinks(BitmapSource bitmapSource, Size pageSize, List<RichTextElement> listRichText)
		{
			if (bitmapSource != null)
			{
				// Scale the bitmap to the scaled DPI using the nearest neighbor algorithm for crispness 
				bitmapSource = (BitmapSourceUtility.ChangeDpi(bitmapSource, BitmapRenderQuality.NearestNeighbor) ?? bitmapSource);
				// DPI of the resampled bitmap, used below to turn 96-per-inch sizes into pixel
				// counts.
				var dpi = bitmapSource.DpiX;

				// Clamp to a reasonable width and height
				var clampedWidth = Math.Min(pageSize.Width, c_nCloudWidth);
				var clampedHeight = Math.Min(pageSize.Height, c_nCloudHeight);
				// Example: a 1000x2000 page at 192 DPI clamps to 576x288, and the constraint below
				// becomes 1152x576 pixels, since 192/96 is 2.
				var size = new Size(clampedWidth, clampedHeight);

				// Scale from the guide panel DPI to fit in the page size (minus headers/footers and links)
				var constraint = new BitmapSizeConstraint
					{
						Kind = BitmapSizeConstraintKind.ScaleWithNearestNeighbor,
						Width = (int)(size.Width * dpi / 96.0),
						Height = (int)(size.Height * dpi / 96.0),
					};
				
				// The display size is fitted from the bitmap's Width and Height before the
				// resample below, and the rich text uses that size whatever pixel size the
				// resample produces.
				var clippedSize = new Size(bitmapSource.Width, bitmapSource.Height);
				SizeUtility.ScaleUniformToFit(ref clippedSize, size);
				
				// If scaling returns null, the unscaled bitmap is kept, as with ChangeDpi above.
				bitmapSource = bitmapSource.ScaleToUniformlyFitOrFill(constraint) ?? bitmapSource;

				using (listRichText.AddScopedElement(new RichTextParagraph()))
					listRichText.Add(new RichTextBitmap
					{
						Bitmap = bitmapSource,
						Width = clippedSize.Width,
						Height = clippedSize.Height,
					});
			}

			// KeepWithNext keeps the selected word's title with the links that follow it.
			using (listRichText.AddScopedElement(new RichTextParagraph
			{
				KeepWithNext = true,
				Padding = new RichTextFrameThickness(0, 0, 4, 0),
			}))
			{
				listRichText.Add(new RichTextRun
				{
					Text = SelectedResourceWordTitle
				});
			}

			// Links come from the currently selected word, so the export shows the word the view
			// has selected.
			listRichText.AddRange(CreateRichTextExportResourceLinks(SelectedResourceWord.Items));
		}

		/// <summary>
		/// Wraps all links in one block quote. Each link becomes a paragraph of tab, article
		/// description linked with its headword, tab, and resource title linked to the resource
		/// alone. An empty sequence still adds the block quote with no paragraphs.
		/// </summary>
		private static IEnumerable<RichTextElement> CreateRichTextExportResourceLinks(IEnumerable<ResourceLink> collResourceLink)
		{
			var listRichText = new List<RichTextElement>();

			using (listRichText.AddScopedElement(new RichTextBlockQuote()))
			{
				foreach (var resourceLink in collResourceLink)
				{
					using (listRichText.AddScopedElement(new RichTextParagraph()))
					{
						listRichText.Add(new RichTextTab());
						using (listRichText.AddScopedElement(new RichTextResourceLink { ResourceId = resourceLink.ResourceId, Headword = resourceLink.Description })) 
						{
							listRichText.Add(new RichTextRun { Text = resourceLink.Description });   
						}
						listRichText.Add(new RichTextTab());
						using (listRichText.AddScopedElement(new RichTextResourceLink { ResourceId = resourceLink.ResourceId }))
						{
							listRichText.Add(new RichTextRun { Text = resourceLink.ResourceTitle });
						}
					}
				}
			}



			return listRichText;
		}

		private IEnumerable<RichTextElement> CreateListViewRichTextExport()
		{
			// When CanContinue is true, only the 20 heaviest words are exported, sorted back into
			// order by content; otherwise TreeViewWords is exported as it stands.
			var listWord = CanContinue
				? TreeViewWords.OrderByDescending(word => word.ResourceWord.Weight)
					.Take(c_nMaxInitialWordCount)
					.OrderBy(word => word.ResourceWord.Content)
					.ToList()
					.AsReadOnly()
				: TreeViewWords;

			var listRichText = new List<RichTextElement>();
			foreach (var word in listWord)
			{
				using (listRichText.AddScopedElement(new RichTextParagraph { Padding = new RichTextFrameThickness(0, 0, 0, 8) }))
				{
					listRichText.Add(new RichTextRun { Text = word.ResourceWord.Content });
				}

				// Articles are listed only under words that are expanded and whose articles are
				// loaded.
				if (word.Articles != null && word.IsExpanded)
				{
					listRichText.AddRange(CreateRichTextExportResourceLinks(word.Articles));
				}
			}

			return listRichText;
		}

		/// <summary>
		/// Thread worker function.
		/// </summary>
		private static IEnumerable<AsyncAction> DoWork(TopicsSection section)
		{
			// StartWorking is held for the whole run, including the thread-pool part, and is
			// released when the iterator finishes or its enumerator is disposed.
			using (section.StartWorking())
			{
				// The bitmap view models are created before the first thread switch, so they are
				// set on the context that started the work.
				if (section.CloudGenericViewModelWithBitmap == null)
					section.CloudGenericViewModelWithBitmap = new GenericViewModelWithBitmap();
				if (section.TagGenericViewModelWithBitmap == null)
					section.TagGenericViewModelWithBitmap = new GenericViewModelWithBitmap();

				// Initialize.
				var keyLinkManager = section.m_keyLinkManager;
				// Everything the background part needs is copied into locals before switching
				// threads; the section is touched again only after switching back.
				var libraryCatalog = section.m_libraryCatalog;
				var libraryIndex = section.m_libraryIndex;
				var personalBookIndex = section.m_personalBookIndex;
				var resourceManager = section.m_resourceManager;
				var resourceLists = section.ResourceLists;
				// The cast relies on OnSupportsKind and OnSupportsKey admitting only Bible
				// references and Bible-reference sermon themes.
				var reference = (BibleReference)section.Key.Reference;
				// Also stored in m_language; this same language drives FoldString and link
				// ordering below.
				var languagePreferred = section.m_language = GetLanguageNameOfBestResources();

				yield return AsyncActions.SwitchToThreadPool;

				{
					// A passage within one chapter is walked verse by verse, a longer one chapter
					// by chapter. Example: 3:16–18 visits 16, 17 and 18, so cRefs is 3; 3:16–5:10
					// visits 3:16 to the end of chapter 3, then chapter 4, then 5:1–5:10, so cRefs
					// is also 3.
					bool bByVerse = reference.FirstChapter == reference.LastChapter;
					int cRefs = 0;
					var referenceCurrent = GetFirstReference(bByVerse, reference);
					// cRefs, the number of units walked, is a weight input for every topic source;
					// cancellation stops the count early and leaves it smaller.
					while (!AsyncWorkItem.Current.Canceled && referenceCurrent != null && referenceCurrent <= reference.LastVerse)
					{
						referenceCurrent = GetNextReference(reference, referenceCurrent, bByVerse);
						++cRefs;
					}

					// Resources chosen by the current culture, with the same fallback that picked
					// languagePreferred.
					var arrReferenceBestResources = GetBestResourcesForCurrentCulture();

					var queryRef = new TermQueryNode(QueryTerm.CreateForConvertedReferences(reference, DataTypeReferenceMatch.Intersect));
					// Searches only the culture's topic resources for articles whose references
					// intersect the passage, keeping at most 150 results.
					var collSearchResult = LibraryRelevanceSearcher.GetSearchResults(AsyncWorkItem.Current, libraryIndex, arrReferenceBestResources, queryRef, c_nMaxResults);

					yield return AsyncActions.AllowCancel;

					// Count the frequency of each headword appearing in articles related to the passage.
					var collMatch = new List<TupleStruct<string, ResourcePosition>>();
					// collMatch gets one entry for each headword found for each result, pairing
					// the headword text with the start of the article that holds the result's
					// first hit.
					foreach (var searchResult in collSearchResult)
					{
						var resource = resourceManager.OpenResource(searchResult.DocumentId);
						if (resource == null) 
							continue;

						// Only the first hit of each result is used; its display article decides
						// which headwords are collected.
						var hit = searchResult.Hits[0];
						var position = resource.CreatePositionFromIndexedOffset(hit.Offset);
						var listMilestones = new List<ResourceMilestone>();
						// A null MilestoneIndexes collection is treated as empty, and null indexes
						// are logged and skipped.
						foreach (var index in ((IEnumerable<ResourceMilestoneIndex>) resource.MilestoneIndexes ?? new ResourceMilestoneIndex[0]))
						{
							if (index != null && index.MilestoneKind == ResourceMilestoneKind.Headword)
								listMilestones.AddRange((IEnumerable<ResourceMilestone>) index.GetMilestonesInDisplayArticle(position.DisplayArticle) ?? new ResourceMilestone[0]);
							else if (index == null)
								Log.Warn("{0} has a null milestone index.", resource.ResourceId);
						}

						var listHeadwords = new List<string>();
						foreach (var milestone in listMilestones)
						{
							// Empty headwords are dropped and null milestones are logged, so no
							// blank topic is created.
							if (milestone != null)
								listHeadwords.AddRange(milestone.Headwords.Where(headword => !headword.IsNullOrEmpty()));
							else
								Log.Warn("{0} contains a null milestone.", resource.ResourceId);
						}

						foreach (var headword in listHeadwords)
							collMatch.Add(TupleStruct.Create(headword, position.DisplayArticle.Position));
					}

					var dictTopics = new Dictionary<string, TopicsSectionTopic>();

					// Create the topics section results.
					foreach (var seqGroups in collMatch.GroupBy(i => i.First, i => i.Second))
					{
						// Groups are by exact headword text, but the folded key merges groups, so
						// "Lord, The" and "the Lord" each add positions and weight to one topic.
						// The weight uses the group size, cRefs and the total number of matches.
						yield return AsyncActions.AllowCancel;

						var strCleanedTopic = FoldString(seqGroups.Key, languagePreferred.Language);
						var topic = dictTopics.GetOrAddValue(strCleanedTopic, () => new TopicsSectionTopic(seqGroups.Key)); 
                        var listPositions = seqGroups.ToList();
						var weight = WeightedWord.CalculateWeight(listPositions.Count, cRefs, collMatch.Count);
                        topic.AddPositions(listPositions, weight);
					}

					yield return AsyncActions.AllowCancel;

					// Enumerate each LCV concept for the passage (this is done after we enumerate keywords because FindConcepts() uses a cache that might age out if done before keyword enumeration)
					var resourceLcv = resourceLists.OpenControlledVocabulary();
					// Stays null when no controlled vocabulary opens; later code goes through
					// EmptyIfNull for that case.
					List<TopicsSectionLcvConcept> setConceptsFromLcv = null;
					if (resourceLcv != null)
					{
						// Get a list of Lorvinix People, Places and Things for the current reference so we can filter LCV Concepts that are obviously AutoReferenced to these known items
						var usedConceptIds = new HashSet<BibleKnowledgebaseReference>();
						var peopleResource = resourceLists.OpenBiblicalPeople();
						if (peopleResource != null)
							usedConceptIds.AddRange(BibleKnowledgebaseResourceUtility.FindPeopleByReference(reference, resourceLists, AsyncWorkItem.Current).SelectMany(person => peopleResource.GetRelatedConcepts(person.Id)));
						var placesResource = resourceLists.OpenBiblicalPlaces();
						if (placesResource != null)
							usedConceptIds.AddRange(BibleKnowledgebaseResourceUtility.FindPlacesByReference(reference, resourceLists, AsyncWorkItem.Current).SelectMany(place => placesResource.GetRelatedConcepts(place.Id)));
						var thingsResource = resourceLists.OpenBiblicalThings();
						if (thingsResource != null)
							usedConceptIds.AddRange(BibleKnowledgebaseResourceUtility.FindThingsByReference(reference, resourceLists, AsyncWorkItem.Current).SelectMany(thing => thingsResource.GetRelatedConcepts(thing.Id)));

						// At most 30 concepts are requested, and any whose reference was collected
						// from people, places or things is dropped.
						setConceptsFromLcv = resourceLcv.FindConcepts(new ConceptQuery {Reference = reference, MaxResults = c_nMaxLcvResults}, AsyncWorkItem.Current)
							.Where(result => !usedConceptIds.Contains(result.Concept.CreateReference()))
							.Select(result => new TopicsSectionLcvConcept(result.Concept)).ToList();

						// Rank the concepts.
						referenceCurrent = GetFirstReference(bByVerse, reference);
						// Same walk as the count above, but for each unit a concept gains one for
						// each of its auto, included and key reference lists that intersects the
						// unit, so it can gain up to three per unit.
						while (referenceCurrent != null && referenceCurrent <= reference.LastVerse)
						{
							yield return AsyncActions.AllowCancel;

							foreach (var cochConcept in setConceptsFromLcv)
							{
								var concept = cochConcept.Concept;

								// We found an AutoReference
								if (concept.AutoReferences != null)
								{
									if (concept.AutoReferences.References.Select(autoRef => autoRef.Reference).Any(dtr => dtr.IntersectsWithConversion(referenceCurrent)))
										++cochConcept.Count;
								}

								// We found an Included Reference
								if (concept.IncludedReferences.Any(dtr => dtr.IntersectsWithConversion(referenceCurrent)))
									++cochConcept.Count;

								// We found a KeyReference
								if (concept.KeyReferences.Any(dtr => dtr.IntersectsWithConversion(referenceCurrent)))
									++cochConcept.Count;
							}

							referenceCurrent = GetNextReference(reference, referenceCurrent, bByVerse);
						}

						yield return AsyncActions.AllowCancel;

						// cCount, the sum of all concept counts, goes to GetEfIpf with each
						// concept's own count; when that weight is zero or below, the headword
						// formula is used instead, with the position count, cRefs and the number
						// of concepts.
						int cCount = setConceptsFromLcv.Sum(c => c.Count);
						foreach (var cochConcept in setConceptsFromLcv)
						{
							var weight = cochConcept.Concept.GetEfIpf(cochConcept.Count, cCount);

							var listPositions = GetPositions(resourceManager, libraryCatalog, cochConcept).ToList();

							if (weight <= 0)
								weight = WeightedWord.CalculateWeight(listPositions.Count, cRefs, setConceptsFromLcv.Count);

							// For the initial positions, make sure we include all the topics that may map to this one.
							var terms = cochConcept.Concept.Terms.Select(term => FoldString(term.Text, languagePreferred.Language)).ToList();
							// TryGetValue writes null on a miss, so topic is null after the loop
							// unless some folded term matched. In that case a new topic keyed by
							// the folded primary label is made.
							TopicsSectionTopic topic = null;
							foreach (var term in terms)
							{
								if (dictTopics.TryGetValue(term, out topic))
									break;
							}
							if (topic == null)
							{
								topic = new TopicsSectionTopic(cochConcept.Concept.PrimaryLabel);
								string cleanedTopic = FoldString(cochConcept.Concept.PrimaryLabel, languagePreferred.Language);
								dictTopics[cleanedTopic] = topic;
							}
							// Every folded term not yet keyed is then pointed at this topic, so
							// later headwords or sermon matches with those terms join it. One
							// topic can thus sit under several keys, which is why the values pass
							// through Distinct.
							topic.AddLcvPositions(cochConcept.Concept.PrimaryLabel, listPositions, weight);

							// Update the mapping so this LCV concept can be matched by multiple headwords.
							foreach (var cleanedTerm in terms.Where(x => !dictTopics.ContainsKey(x)))
								dictTopics.Add(cleanedTerm, topic);
						}
					}

					// Search Sermon Files for sermons containing the current reference, and search for headword matches.
					var collSermons = resourceLists.GetSermonFileSermons(ResourceFieldSet.None);
					// Runs only when the user has sermon resources.
					if (collSermons.Count != 0)
					{
						// Get the current Sermon topics.
						var arrHeadword = SermonFileUtility.GetSermonTopics(reference, personalBookIndex, resourceManager, resourceLists, AsyncWorkItem.Current);

						// Pre-seed the dictionary with LCV concepts so we don't duplicate them
						var dictSermonHeadword = dictTopics.Values
							.Where(x => !x.ContainsLcvData)
							.Select(x => x.Topic)
							.Concat(setConceptsFromLcv.EmptyIfNull().SelectMany(x => x.Concept.Terms.Select(term => term.Text)))
							.Concat(arrHeadword)
							.Distinct(StringComparer.OrdinalIgnoreCase)
							.ToDictionary(x => x, _ => new List<ResourcePosition>());

						// Keys are every plain topic label, every concept term and every current
						// sermon topic, deduplicated ignoring case. Each key is searched as a
						// headword in every sermon, and cTotalSermonTopics sums all matches across
						// them.
						int cTotalSermonTopics = 0;
						foreach (var resourceInfo in collSermons.UntilCanceled())
						{
							var resource = resourceManager.OpenResource(resourceInfo.ResourceId);
							if (resource == null) 
								continue;

							foreach (var headword in dictSermonHeadword.UntilCanceled())
							{
								// Each headword milestone index is queried with its own headword
								// language, and the text position of every match is collected.
								var positions = resource.MilestoneIndexes
									.Where(x => x.MilestoneKind == ResourceMilestoneKind.Headword)
									.SelectMany(x => x.FindMilestones(new ResourceMilestoneQuery(headword.Key, x.HeadwordLanguage)))
									.Select(x => x.Range.TextRange.Position)
									.ToList();

								headword.Value.AddRange(positions);
								cTotalSermonTopics += positions.Count;
							}
						}

						// Sermon topics are added to the main dictionary if they are not already present, or if their weight is higher than the existing topic
						foreach (var headword in dictSermonHeadword.Where(x => x.Value.Count > 0))
						{
							var cleanedLabel = FoldString(headword.Key, languagePreferred.Language);
							TopicsSectionTopic topic;
							if (!dictTopics.TryGetValue(cleanedLabel, out topic))
							{
								topic = new TopicsSectionTopic(headword.Key);
								dictTopics.Add(cleanedLabel, topic);
							}

							// The value passed is never below the topic's current Rank, so a
							// sermon match does not lower an existing topic's weight.
							var weight = WeightedWord.CalculateWeight(headword.Value.Count, cRefs, cTotalSermonTopics);
							topic.AddPositions(headword.Value, Math.Max(weight, topic.Rank));
						}
					}

					// Create the topics section results.
					var results = dictTopics.Values.Distinct().Where(topicsSectionTopic => topicsSectionTopic.Positions.Count != 0 && topicsSectionTopic.Rank > 0.0).Select(r => TopicsSectionResult.Create(libraryCatalog, resourceManager, keyLinkManager, languagePreferred, r)).OrderByDescending(r => r.Rank).ToList();

					// Create the word list.
					var orderedResultWords = GetOrderedWords(results);
					// results is ordered by rank, highest first, so this is the top-ranked word;
					// it is selected once the words are published, and nothing is selected when
					// there are no results.
					var weightedWord = results.Select(r => r.WeightedWord).FirstOrDefault();
					// The cloud keeps only concept-backed topics and topics found in more than one
					// non-vocabulary resource.
					var orderedResultCloudWords = GetOrderedWords(results.Where(r => r.Topic.ContainsLcvData || r.Topic.NonLcvResourceCount > 1));
					// Concepts sharing a primary label are grouped under it; this becomes
					// m_labelToConcepts for LoadConceptsForWord.
					var labelToConcepts = setConceptsFromLcv.EmptyIfNull().GroupBy(x => x.Concept.PrimaryLabel).ToDictionary(x => x.Key, x => x.Select(lcv => lcv.Concept).ToReadOnlyCollection()).AsReadOnly();

					yield return AsyncActions.SwitchToSyncContext;
					// Back on the sync context, all results are published together.
					// ResourceLinkData becomes ResourceLink only here, and each collection gets
					// the parent's undoable-operation hook.
					section.ResourceWords = results.ToDictionary(r => r.Topic.Topic, r => new ResourceLinkCollection(section.Parent.ExecuteUndoableOperation, r.ResourceLinks.Select(rl => rl.ToResourceLink()).ToObservableCollection())).AsReadOnly();
					section.m_labelToConcepts = labelToConcepts;
					section.Words = orderedResultWords;
					section.CloudViewWords = orderedResultCloudWords;
					if (weightedWord != null)
						section.WordSelectedBehavior.Execute(weightedWord);
					section.HasContent = section.ResourceWords.Count > 0;
					// Setting TreeViewWords to null first drops the tree from any earlier run
					// before UpdateTreeViewWords runs.
					section.TreeViewWords = null;
					section.UpdateTreeViewWords();
				}
			}
		}

		/// <summary>
		/// Folds the specified string to a simple form for comparison.
		/// </summary>
		private static string FoldString(string strText, string strLanguage)
		{
            // e.g., Lord, The -> The Lord
            var reIntegerIndexes = strText.GetIndexesOf(',').ToList();
			// Only a single comma triggers the swap. "Lord, The" becomes "The Lord", then "Lord"
			// once the leading article goes; non-word characters are then stripped and the string
			// is folded without case. A label with two commas is not swapped.
			if (reIntegerIndexes.Count == 1)
			{
				var strRight = strText.Substring(reIntegerIndexes[0] + 1);
				var strLeft = strText.Substring(0, reIntegerIndexes[0]);
				strText = string.Format("{0} {1}", strRight.Trim(), strLeft.Trim());
			}

			strText = RemoveInsignificantStartingWords(strText, strLanguage);

            // The folding is picked by the script of the rewritten text; the sort key output is
            // discarded.
            var folding = StringFoldings.GetFolding(TextScriptUtility.GetTextScript(strText));
			byte[] arrbyteSortKey;
			return folding.Fold(s_reNonAlphaNumericCharacters.Replace(strText, ""), CaseSensitivity.Insensitive, out arrbyteSortKey);
		}

		private static string RemoveInsignificantStartingWords(string strText, string strLanguage)
		{
			// At most one leading word is removed, because the first listed word that matches ends
			// the loop: "The A-Team" loses only "The ".
			foreach (var strWord in s_dictLanguageToInsignificantWords[strLanguage])
			{
				var regex = new Regex(String.Format(c_strInsignificantWordsRegularExpression, strWord), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
				var strNew = regex.Replace(strText, "");
				if (strNew != strText)
					return strNew;
			}

			return strText;
		}

		/// <summary>
		/// Falls back to the first language in the table when the current culture has no entry;
		/// GetLanguageNameOfBestResources applies the same rule, so the language and the resource
		/// list agree.
		/// </summary>
		private static string[] GetBestResourcesForCurrentCulture()
		{
			var strCultureCode = Culture.Current.LanguageName.Language;
			if (s_dictLanguageAndTopicsResources.ContainsKey(strCultureCode))
				return s_dictLanguageAndTopicsResources[strCultureCode];

			return s_dictLanguageAndTopicsResources[s_dictLanguageAndTopicsResources.Keys.First()];
		}

		private static LanguageName GetLanguageNameOfBestResources()
		{
			var strCultureCode = Culture.Current.LanguageName.Language;
			return s_dictLanguageAndTopicsResources.ContainsKey(strCultureCode) ? new LanguageName(strCultureCode) : new LanguageName(s_dictLanguageAndTopicsResources.Keys.First());
		}

		/// <summary>
		/// Lazy: each concept resource entry is opened after its id is normalized, entries whose
		/// resource does not open are skipped, and a position is loaded for each of the rest.
		/// </summary>
		private static IEnumerable<ResourcePosition> GetPositions(ResourceManager resourceManager, LibraryCatalog libraryCatalog, TopicsSectionLcvConcept concept)
		{
			foreach (var myDictionaryReference in concept.Concept.Resources)
			{
				var resource = resourceManager.OpenResource(libraryCatalog.NormalizeResourceId(myDictionaryReference.ResourceId));
				if (resource == null) 
					continue;

				yield return resource.LoadPosition(myDictionaryReference.ResourcePosition);
			}
		}

		/// <summary>
		/// Takes the first 200 results in the given order, which is rank order from DoWork, then
		/// sorts those with the current culture's comparer; topics ranked below 200th never appear.
		/// </summary>
		private static ReadOnlyCollection<WeightedWord> GetOrderedWords(IEnumerable<TopicsSectionResult> results)
		{
			var listResultWords = results.Take(c_nMaxWords).Select(t => t.WeightedWord).ToList();
			return listResultWords.OrderBy(word => word.Content, Culture.Current.StringComparer).ToList().AsReadOnly();
		}

		/// <summary>
		/// In chapter mode the first unit runs from the first verse to the end of its chapter; in
		/// verse mode, or when the first verse is already the chapter's last, the first verse alone
		/// is used.
		/// </summary>
		private static BibleReference GetFirstReference(bool bByVerse, BibleReference reference)
		{
			// Get the first chapter or verse.
			return !bByVerse && reference.FirstVerse != reference.FirstChapter.LastVerse ? reference.DataType.CreateReferenceRange(reference.FirstVerse, reference.FirstChapter.LastVerse) : reference.FirstVerse;
		}

		/// <summary>
		/// In chapter mode the next chapter is returned whole when it ends within the passage or
		/// starts after it, and is cut to end at the passage's last verse otherwise. When there is
		/// no next chapter, or it starts at the passage's last verse, the walk steps to the next
		/// verse instead.
		/// </summary>
		private static BibleReference GetNextReference(BibleReference reference, BibleReference referenceCurrent, bool bByVerse)
		{
			// Move to the next chapter, or the next verse.
			if (!bByVerse && referenceCurrent.NextChapter != null && referenceCurrent.NextChapter.FirstVerse != reference.LastVerse)
			{
				// We need a range so we don't trim off the final verse.
				return referenceCurrent.NextChapter.LastVerse <= reference.LastVerse || referenceCurrent.NextChapter.FirstVerse > reference.LastVerse 
                    ? referenceCurrent.NextChapter 
                    : reference.DataType.CreateReferenceRange(referenceCurrent.NextChapter.FirstVerse, reference.LastVerse);
			}

			return referenceCurrent.NextVerse;
		}

		/// <summary>
		/// Result for one topic, built on the thread pool: its word, rank and links, held unchanged
		/// until DoWork publishes them.
		/// </summary>
		private class TopicsSectionResult
		{
			private readonly TopicsSectionTopic m_topic;
			private readonly WeightedWord m_weightedWord;
			private readonly double m_rank;
			private readonly ReadOnlyCollection<ResourceLinkData> m_resourceLinks;

			public static TopicsSectionResult Create(LibraryCatalog libraryCatalog, ResourceManager resourceManager, KeyLinkManager keyLinkManager, LanguageName language, TopicsSectionTopic topic)
			{
				// One word variant, whose count is the topic's number of positions, weighted by
				// the topic's rank.
				var word = new WeightedWord(new[] {new WordVariant(topic.Topic, topic.Positions.Count)}, topic.Rank);
				var listResourceLinksData = new List<ResourceLinkData>();
				foreach (var position in OrderPositionsByPriority(libraryCatalog, keyLinkManager, language, topic.Positions))
				{
					// Positions whose resource has no catalog info are dropped, so a topic can end
					// up with fewer links than positions.
					var resourceInfo = libraryCatalog.GetResourceInfo(position.Resource.ResourceId, new ResourceFieldSet(ResourceField.Title));
					if (resourceInfo != null)
						listResourceLinksData.Add(new ResourceLinkData(position.Resource.ResourceId, resourceInfo.Value.Title, position, false));
				}

				return new TopicsSectionResult(topic, word, topic.Rank, listResourceLinksData.AsReadOnly());
			}

			public TopicsSectionTopic Topic
			{
				get { return m_topic; }
			}

			public WeightedWord WeightedWord
			{
				get { return m_weightedWord; }
			}

			public double Rank
			{
				get { return m_rank; }
			}

			public ReadOnlyCollection<ResourceLinkData> ResourceLinks
			{
				get { return m_resourceLinks; }
			}

			private TopicsSectionResult(TopicsSectionTopic topic, WeightedWord weightedWord, double rank, ReadOnlyCollection<ResourceLinkData> resourceLinks)
			{
				m_topic = topic;
				m_weightedWord = weightedWord;
				m_rank = rank;
				m_resourceLinks = resourceLinks;
			}
		}
        
		/// <summary>
		/// Link data held as plain values during background work and turned into a ResourceLink on
		/// the sync context; Create always passes false for starred.
		/// </summary>
		private struct ResourceLinkData
		{
			private readonly string m_resourceId;
			private readonly string m_resourceTitle;
			private readonly ResourcePosition m_resourcePosition;
			private readonly bool m_isStarred;

			public ResourceLinkData(string resourceId, string resourceTitle, ResourcePosition resourcePosition, bool isStarred)
			{
				m_resourceId = resourceId;
				m_resourceTitle = resourceTitle;
				m_resourcePosition = resourcePosition;
				m_isStarred = isStarred;
			}

			public ResourceLink ToResourceLink()
			{
				return ResourceLink.Create(m_resourceTitle, m_resourceId, m_resourcePosition, m_isStarred);
			}
		}

		/// <summary>
		/// Zero or one positions are returned as they are. Otherwise, positions in user-prioritized
		/// resources come first, in the order the key link manager returns them. The rest follow,
		/// sorted by title with a leading insignificant word removed and a missing title sorting as
		/// empty: in English, "The Atlas" sorts as "Atlas", before "Bible Handbook".
		/// </summary>
		private static IEnumerable<ResourcePosition> OrderPositionsByPriority(LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, LanguageName language, IEnumerable<ResourcePosition> seqPositions)
		{
			var listPositions = seqPositions.ToList();
			if (listPositions.Count <= 1)
				return listPositions.AsReadOnly();

			var collResourceInfos = libraryCatalog.GetResourceInfos(listPositions.Select(p => p.Resource.ResourceId), new ResourceFieldSet(ResourceField.Title, ResourceField.ResourceId));
			var collKeyLinkPriorities = keyLinkManager.GetPreferredResourcesForHeadwordLanguage(WorkState.ToDo, new KeyLinkPriorityQuery(language) {ResourceLimit = new ResourceFilter {IncludeRules = new ResourceFilterRules {RecordIds = collResourceInfos.Select(info => info.RecordId)}}});
			var listStarredResourceIds = collKeyLinkPriorities.Where(p => p.IsUserPrioritized).Select(p => p.ResourceId).ToList();
			var listSortedPositions = new List<ResourcePosition>();

			foreach (var strResourceId in listStarredResourceIds)
			{
				var listFound = listPositions.Where(p => p.Resource.ResourceId == strResourceId).ToList();
				// Found positions are removed from the pool, so each position is added once even
				// if a resource id repeats in the starred list.
				listFound.ForEach(p => listPositions.Remove(p));
				listSortedPositions.AddRange(listFound);
			}

			listSortedPositions.AddRange(listPositions.OrderBy(p => RemoveInsignificantStartingWords(collResourceInfos.Where(info => info.ResourceId == p.Resource.ResourceId).Select(info => info.Title).FirstOrDefault() ?? "", language.Language)));

			return listSortedPositions;
		}
	}
}
