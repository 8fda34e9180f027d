/*
 * Builds a guide section that lists the weighted important words of a Bible reference in a chosen
 * language, and lets the user pick a word to see its variants and the verses in that reference
 * containing it. DoWork runs first. It fills Languages once, then starts GetWordListWork when a
 * language is selected and no words are loaded. Changing SelectedLanguage resets the word list and
 * restarts GetWordListWork. A word click through WordClickBehavior starts
 * GetSelectedWordResultsWork, which searches the resource that the last word-list run recorded.
 * Lookups run on the thread pool, and results are applied on the sync context because the property
 * accessors call VerifyAccess. Saved XML keeps the selected language and resource id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

using System.Xml.Linq;

using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Classification;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;

using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class ImportantWordsSection : GuideSection
	{
		#region Constants

		/// <summary>
		/// Upper limit passed to both GetImportantWords and GetImportantLemmas when the word list
		/// is built.
		/// </summary>
		private const int c_nMaxWords = 200;

		#endregion

		#region Static Fields

		/// <summary>
		/// Property names taken from lambdas so they track renames; they are passed to
		/// SetPropertyField and RaisePropertyChanged to raise change notifications.
		/// </summary>
		public static readonly string GenericViewModelWithBitmapProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection s) => s.GenericViewModelWithBitmap);
		public static readonly string WordCollectionProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection s) => s.WordCollection);
		public static readonly string SelectedVariantsProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection s) => s.SelectedVariants);
		public static readonly string SelectedVerseResultsProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection s) => s.SelectedVerseResults);
		public static readonly string LanguagesProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection s) => s.Languages);
		public static readonly string SelectedLanguageProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection s) => s.SelectedLanguage);
		public static readonly string IsSelectedLanguageRightToLeftProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection x) => x.IsSelectedLanguageRightToLeft);
		public static readonly string ShowAllWordsProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection s) => s.ShowAllWords);
		public static readonly string DisplayLanguageProperty = ExpressionUtility.GetPropertyName((ImportantWordsSection x) => x.DisplayLanguage);

		private static readonly Logger Log = LogManager.GetLogger("ImportantWordsSection");

		#endregion

		#region Fields

		private readonly ResourceManager m_resourceManager;
		private readonly ResourceLists m_resourceLists;
		private readonly KeyLinkManager m_keyLinkManager;
		private readonly LibraryCatalog m_libraryCatalog;
		private readonly LibraryIndex m_libraryIndex;
		private readonly ReverseInterlinearManager m_reverseInterlinearManager;
		/// <summary>
		/// Used only by the lemma path of GetWordListWork.
		/// </summary>
		private readonly RichTextContentExtractor m_extractor;

		private GenericViewModelWithBitmap m_genericViewModelWithBitmap;
		private ReadOnlyCollection<LanguageName> m_collLanguages;
		private LanguageName m_selectedLanguage;
		private LanguageName m_languageDisplay;
		/// <summary>
		/// Replaced with a new list, not cleared, whenever words are reloaded. A background run
		/// fills the list object it was handed, so a run for an earlier language adds to the
		/// abandoned list and not to the current one.
		/// </summary>
		private List<WeightedWord> m_collWords;
		/// <summary>
		/// Set by GetWordListWork once it picks a Bible, or restored from XML.
		/// GetSelectedWordResultsWork opens this resource to search it.
		/// </summary>
		private string m_strResourceId;
		private ReadOnlyCollection<WordVariant> m_collSelectedVariants;
		private ReadOnlyObservableCollection<ImportantWordsVerseResult> m_collSelectedVerseResults;
		private WeightedWord m_selectedWord;
		private bool m_bIsSelectedLanguageRightToLeft;
		private bool m_bShowAllWords;
		/// <summary>
		/// True when the current list came from Greek or Hebrew lemma extraction. It chooses
		/// between the variant query and the exact-word query in GetSelectedWordResultsWork.
		/// </summary>
		private bool m_bIsLemmaBased;

		/// <summary>
		/// Handle passed by ref to DispatcherAsyncWorker.Start for both language changes and word
		/// clicks.
		/// </summary>
		private AsyncWorkToken m_token;

		#endregion

		#region Constructors

		/// <summary>
		/// The section starts with an empty word list and a fresh view model. Languages and the
		/// selected language stay unset until DoWork or InitializeFromXml fills them.
		/// </summary>
		public ImportantWordsSection(ResourceManager resourceManager, ResourceLists resourceLists, LibraryCatalog libraryCatalog, LibraryIndex libraryIndex, KeyLinkManager keyLinkManager, ReverseInterlinearManager reverseInterlinearManager, RichTextContentExtractor extractor)
		{
			if (resourceManager == null)
				throw new ArgumentNullException("resourceManager");
			if (resourceLists == null)
				throw new ArgumentNullException("resourceLists");
			if (libraryCatalog == null)
				throw new ArgumentNullException("libraryCatalog");
			if (libraryIndex == null)
				throw new ArgumentNullException("libraryIndex");
			if (keyLinkManager == null)
				throw new ArgumentNullException("keyLinkManager");
			if (reverseInterlinearManager == null)
				throw new ArgumentNullException("reverseInterlinearManager");

			m_resourceManager = resourceManager;
			m_resourceLists = resourceLists;
			m_keyLinkManager = keyLinkManager;
			m_libraryCatalog = libraryCatalog;
			m_libraryIndex = libraryIndex;
			m_reverseInterlinearManager = reverseInterlinearManager;
			m_extractor = extractor;

			m_collWords = new List<WeightedWord>();
			m_genericViewModelWithBitmap = new GenericViewModelWithBitmap();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the name of the section.
		/// </summary>
		/// <value>The name of the section.</value>
		public override string Name
		{
			get { return "ImportantWords"; }
		}

		/// <summary>
		/// Gets the title of the section.
		/// </summary>
		/// <value>The title of the section.</value>
		public override string Title
		{
			get { return OurResources.GuidePanelImportantWordsSectionTitle; }
		}

		/// <summary>
		/// Gets the title that is used for sorting. This value speeds up the sort process as the original title need not be transformed
		/// </summary>
		/// <value>The sort title of the section.</value>
		public override string SortTitle
		{
			get { return "Important Words"; }
		}

		/// <summary>
		/// Gets the description of the section, intended for use in tool tips.
		/// </summary>
		/// <value>The description of the section.</value>
		public override string Description
		{
			get { return OurResources.GuidePanelImportantWordsSectionDescription; }
		}

		/// <summary>
		/// Gets the the generic view model object that contains the image, corresponding view model object, and
		/// image extension for this section.
		/// </summary>
		/// <value>The view model of the section.</value>
		public GenericViewModelWithBitmap GenericViewModelWithBitmap
		{
			get { return m_genericViewModelWithBitmap; }
			set
			{
				VerifyAccess();

				SetPropertyField(GenericViewModelWithBitmapProperty, value, ref m_genericViewModelWithBitmap);
			}
		}

		/// <summary>
		/// Gets the version of this class, used as part of serialization.
		/// </summary>
		/// <value>The version.</value>
		public override int Version
		{
			get { return 1; }
		}

		/// <summary>
		/// Gets the selected variants.
		/// </summary>
		/// <value>The selected variants.</value>
		public ReadOnlyCollection<WordVariant> SelectedVariants
		{
			get
			{
				VerifyAccess();

				return m_collSelectedVariants;
			}
			private set
			{
				VerifyAccess();

				SetPropertyField(SelectedVariantsProperty, value, ref m_collSelectedVariants);
			}
		}

		/// <summary>
		/// Gets the selected verse results for the selected word.
		/// </summary>
		/// <value>The selected verse results.</value>
		public ReadOnlyObservableCollection<ImportantWordsVerseResult> SelectedVerseResults
		{
			get
			{
				VerifyAccess();

				return m_collSelectedVerseResults;
			}
			private set
			{
				VerifyAccess();

				SetPropertyField(SelectedVerseResultsProperty, value, ref m_collSelectedVerseResults);
			}
		}

		/// <summary>
		/// Gets the word click behavior.
		/// </summary>
		/// <value>The word click behavior.</value>
		public IBehavior WordClickBehavior
		{
			get
			{
				VerifyAccess();

				// Each access builds a new behavior. On click it records the word, shows its
				// variants and drops old verse results. When the section has a Parent, it exposes
				// a fresh empty collection and starts the search that fills it. The language and
				// word are passed in by value, so a later selection change does not alter a
				// running query.
				return new Behavior<WeightedWord>(word =>
				                                  {
				                                  	m_selectedWord = word;

				                                  	SelectedVariants = word.Variants;
				                                  	// Without a Parent the results stay null, so no
				                                  	// verse list is shown.
				                                  	SelectedVerseResults = null;

				                                  	if (Parent != null)
				                                  	{
				                                  		ObservableCollection<ImportantWordsVerseResult> coll = ObservableCollectionUtility.Create<ImportantWordsVerseResult>();
				                                  		SelectedVerseResults = new ReadOnlyObservableCollection<ImportantWordsVerseResult>(coll);

				                                  		DispatcherAsyncWorker.Start(Parent.WorkGroup, GetSelectedWordResultsWork(this, coll, m_selectedLanguage, m_selectedWord), ref m_token);
				                                  	}
				                                  });
			}
		}

		/// <summary>
		/// Gets the languages that this section supports.
		/// </summary>
		/// <value>The languages.</value>
		public ReadOnlyCollection<LanguageName> Languages
		{
			get
			{
				VerifyAccess();

				return m_collLanguages;
			}
			private set
			{
				VerifyAccess();

				// Tries to keep the previous selection if it is still offered. If the lookup finds
				// no match (the Language is empty), the first listed language is chosen instead.
				// The selection is set straight into the field, so no word-list run starts here
				// and IsSelectedLanguageRightToLeft is not updated; DoWork loads the words
				// afterwards.
				LanguageName lang = m_selectedLanguage;

				SetPropertyField(LanguagesProperty, value, ref m_collLanguages);

				lang = m_collLanguages.FirstOrDefault(language => language.Language == lang.Language);
				if (lang.Language.Length == 0)
					lang = m_collLanguages.FirstOrDefault();
				SetPropertyField(SelectedLanguageProperty, lang, ref m_selectedLanguage);
			}
		}

		/// <summary>
		/// Gets or sets the display language, which can lag behind the selected language until something changes.
		/// </summary>
		/// <value>The display language.</value>
		public LanguageName DisplayLanguage
		{
			// GetWordListWork sets this only after the words arrive, so while a run is loading it
			// still names the previous language.
			get
			{
				VerifyAccess();

				return m_languageDisplay;
			}
			set { SetPropertyField(DisplayLanguageProperty, value, ref m_languageDisplay); }
		}

		/// <summary>
		/// Gets or sets the selected language.
		/// </summary>
		/// <value>The selected language.</value>
		public LanguageName SelectedLanguage
		{
			get
			{
				VerifyAccess();

				return m_selectedLanguage;
			}
			set
			{
				VerifyAccess();

				// A LanguageName whose Language is null skips the membership check.
				if (value.Language != null && !m_collLanguages.Contains(value))
					throw new ArgumentException("Value must be present in Languages.", "value");

				SetPropertyField(SelectedLanguageProperty, value, ref m_selectedLanguage);

				// Updates the script direction, drops the chosen word and its results, and gives
				// the next run its own new list. It then marks the section as changed and restarts
				// word loading. WordCollection stays empty until that run raises its change
				// notification.
				IsSelectedLanguageRightToLeft = TextScriptUtility.IsRightToLeft(m_selectedLanguage);

				m_selectedWord = null;

				SelectedVariants = null;
				SelectedVerseResults = null;

				m_collWords = new List<WeightedWord>();

				SetNeedsSavingWithMinorChanges();

				if (Parent != null)
					DispatcherAsyncWorker.Start(Parent.WorkGroup, GetWordListWork(this, m_collWords), ref m_token);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the selected language is right-to-left.
		/// </summary>
		/// <value><c>true</c> if the selected language is right-to-left; otherwise, <c>false</c>.</value>
		public bool IsSelectedLanguageRightToLeft
		{
			get
			{
				VerifyAccess();

				return m_bIsSelectedLanguageRightToLeft;
			}
			private set { SetPropertyField(IsSelectedLanguageRightToLeftProperty, value, ref m_bIsSelectedLanguageRightToLeft); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ImportantWordsSection"/> is displaying all words.
		/// </summary>
		/// <value><c>true</c> if showing all words; otherwise, <c>false</c>.</value>
		public bool ShowAllWords
		{
			get
			{
				VerifyAccess();

				return m_bShowAllWords;
			}
			set { SetPropertyField(ShowAllWordsProperty, value, ref m_bShowAllWords); }
		}

		/// <summary>
		/// Gets the word collection.
		/// </summary>
		/// <value>The word collection.</value>
		public ReadOnlyCollection<WeightedWord> WordCollection
		{
			get
			{
				VerifyAccess();

				// Wraps the live list on each call, so callers see later additions only after
				// WordCollectionProperty is raised.
				return m_collWords.AsReadOnly();
			}
		}

		public override bool SupportsSaveAsPassageList
		{
			get { return true; }
		}

		public override string GetPassageListTitle(ResourceLists resourceLists)
		{
			// The title combines the section Title, the localized name of the selected language
			// and the rendered key reference.
			var language = Culture.Current.GetLanguageTitle(m_selectedLanguage);
			var reference = Key.Render(resourceLists);
			return Culture.Current.Format(OurResources.GuidePanelImportantWordsPassageListTitle, Title, language, reference);
		}

		#endregion

		#region Methods

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// DoWork and both work methods cast Key.Reference to BibleReference, so only
			// Bible-reference keys and sermon themes are accepted. OnSupportsKey narrows themes
			// further.
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
		}

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			// Only themes that are Bible reference themes.
			return key.IsBibleReferenceTheme;
		}

		/// <summary>
		/// Reads one element after advancing the reader. Inside a words element, current-resource
		/// is optional and becomes null when absent, while selected-culture is required. The
		/// language is written straight to the field, so no work starts and it is not checked
		/// against Languages.
		/// </summary>
		protected override void InitializeFromXml(XmlReader reader)
		{
			if (reader.Read())
			{
				var element = XNode.ReadFrom(reader) as XElement;
				
				XElement elWords = element.Element("words");
				if (elWords != null)
				{
					m_strResourceId = elWords.Attribute("current-resource").IfNotNull(attribute => attribute.Value);
					SetPropertyField(SelectedLanguageProperty, new LanguageName(elWords.Attribute("selected-culture").Value), ref m_selectedLanguage);
				}
			}
		}

		/// <summary>
		/// Builds a new section from the same services; this method copies none of the word,
		/// language or selection state itself.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			return new ImportantWordsSection(m_resourceManager, m_resourceLists, m_libraryCatalog, m_libraryIndex, m_keyLinkManager, m_reverseInterlinearManager, m_extractor);
		}

		protected override void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
		{
			// Writes the language and resource id as attributes of a words element, which
			// InitializeFromXml reads back.
			if (options == GuideSectionXmlOptions.Standard && m_collWords != null)
				writer.WriteElement("words", "selected-culture", SelectedLanguage.ToString(), "current-resource", m_strResourceId);
		}

		/// <summary>
		/// Clears the selection, resource id and the all-words flag, and empties the list in place.
		/// Because List does not notify, the WordCollection change is raised by hand. Languages and
		/// SelectedLanguage are kept, so DoWork reloads words for the same language.
		/// </summary>
		protected override void Clear()
		{
			SelectedVariants = null;
			SelectedVerseResults = null;

			m_strResourceId = null;

			ShowAllWords = false;

			m_collWords.Clear();

			RaisePropertyChanged(WordCollectionProperty);
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			List<RichTextElement> content = new List<RichTextElement>();

			// For best quality
			double dScale = BitmapSourceUtility.GetDpiForQuality(BitmapRenderQuality.High) / BitmapSourceUtility.GetDpiForQuality(BitmapRenderQuality.None);
			// Page size is scaled by the ratio of high-quality DPI to baseline DPI. For example, a
			// ratio of 2 turns a 600 by 800 page into a 1200 by 1600 constraint.
			BitmapSizeConstraint constraint = new BitmapSizeConstraint {Kind = BitmapSizeConstraintKind.FitBoth, Width = (int) (PageSize.Width * dScale), Height = (int) (PageSize.Height * dScale)};

			content.AddRange(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			using (content.AddScopedElement(new RichTextParagraph()))
			{
				// The section bitmap is scaled to fit within both dimensions.
				var bitmapSource = BitmapSourceUtility.ScaleToUniformlyFitOrFill(GenericViewModelWithBitmap.GetBitmap(), constraint);
				content.Add(new RichTextBitmap {Bitmap = bitmapSource, Width = bitmapSource.Width, Height = bitmapSource.Height});
			}

			// Each variant becomes its own paragraph.
			if (SelectedVariants != null)
				foreach (var wordVariant in SelectedVariants)
					using (content.AddScopedElement(new RichTextParagraph()))
						content.Add(new RichTextRun {Text = wordVariant.Display});

			// One table row per verse result, kept unsplit. The first cell holds a navigable link
			// to the reference and the second holds the verse's rich text.
			if (SelectedVerseResults != null)
				using (content.AddScopedElement(new RichTextTable()))
					foreach (var verseResult in SelectedVerseResults)
					{
						using (content.AddScopedElement(new RichTextTableRow {KeepRowsTogether = true}))
						{
							using (content.AddScopedElement(new RichTextTableCell()))
								using (content.AddScopedElement(new RichTextParagraph()))
									using (content.AddScopedElement(new RichTextResourceLink {Reference = verseResult.Reference}))
										content.AddRange(DataTypeUtility.RenderRichTextCurrentCulture(verseResult.Reference, DataTypeRenderStyle.Navigate));

							using (content.AddScopedElement(new RichTextTableCell()))
								content.AddRange(verseResult.RichText);
						}
					}

			content.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));

			return content;
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Runs inside StartWorking. Languages are computed only while the property is still null,
		/// so later runs reuse the list.
		/// </summary>
		private static IEnumerable<AsyncAction> DoWork(ImportantWordsSection section)
		{
			using (section.StartWorking())
			{
				LibraryCatalog libraryCatalog = section.m_libraryCatalog;
				ResourceLists resourceLists = section.m_resourceLists;

				var scriptureReference = (BibleReference)section.Key.Reference;

				if (section.Languages == null)
				{
					// The resource lookups run off the sync context.
					yield return AsyncActions.SwitchToThreadPool;

					var languages = new List<LanguageName>();


					// Greek and Hebrew are offered only when a Bible supporting lemmas exists for
					// this reference.
					if (resourceLists.GetPreferredGreekBibleSupportingTrait(scriptureReference, "supports-lemma", AsyncWorkItem.Current) != null)
						languages.Add(new LanguageName("el"));

					if (resourceLists.GetPreferredHebrewBibleSupportingTrait(scriptureReference, "supports-lemma", AsyncWorkItem.Current) != null)
						languages.Add(new LanguageName("he"));

					Resource resource = resourceLists.GetPreferredBible(scriptureReference, AsyncWorkItem.Current);
					if (resource != null)
					{
						var resourceInfo = libraryCatalog.GetResourceInfo(resource.ResourceId, new ResourceFieldSet(new[] { ResourceField.Languages }));
						// The preferred Bible's first language goes to the front. Otherwise the
						// current culture's language is inserted if missing. For example, with
						// Greek and Hebrew available and an English preferred Bible the list is
						// en, el, he. If there is no preferred Bible at all, neither language is
						// added.
						if (resourceInfo != null && resourceInfo.Value.Languages.Count > 0 && !languages.Contains(resourceInfo.Value.Languages.First()))
						{
							languages.Insert(0, resourceInfo.Value.Languages.First());
						}
						else
						{
							if (!languages.Contains(Culture.Current.LanguageName))
								languages.Insert(0, Culture.Current.LanguageName);
						}
					}

					// Languages must be set on the sync context because its setter calls
					// VerifyAccess.
					yield return AsyncActions.SwitchToSyncContext;

					section.Languages = languages.AsReadOnly();
				}


				// Words load only when a language is chosen and none are loaded yet, which avoids
				// reloading a restored or already loaded list. GetWordListWork runs as a nested
				// item, and worker.Verify is called on it before continuing.
				if (section.SelectedLanguage.Language.Length > 0 && section.WordCollection.Count == 0)
				{
					section.m_collWords = new List<WeightedWord>();

					AsyncWorkItem worker;
					yield return AsyncActions.Execute(GetWordListWork(section, section.m_collWords), out worker);

					worker.Verify();

					yield return AsyncActions.SwitchToSyncContext;
				}

				// HasContent is true only when at least one word was produced.
				section.HasContent = section.WordCollection != null && section.WordCollection.Count > 0;
			}
		}

		/// <summary>
		/// Picks a Bible for the language: a lemma-supporting Greek or Hebrew Bible for el and he,
		/// otherwise an exact language match, then a region-independent one. Words are gathered on
		/// the thread pool into the list passed in. The resource id, lemma flag, change
		/// notification and DisplayLanguage are then applied on the sync context.
		/// </summary>
		private static IEnumerable<AsyncAction> GetWordListWork(ImportantWordsSection section, ICollection<WeightedWord> collWords)
		{
			using (section.StartWorking())
			{
				var scriptureReference = (BibleReference)section.Key.Reference;

				ResourceLists resourceLists = section.m_resourceLists;
				// The language and services are captured before leaving the sync context, since
				// the accessors call VerifyAccess.
				LanguageName selectedLanguage = section.SelectedLanguage;
				RichTextContentExtractor extractor = section.m_extractor;

				bool bIsLemmaBased = false;

				yield return AsyncActions.SwitchToThreadPool;

				Resource resource = null;

				if (selectedLanguage.Language == "el")
				{
					resource = resourceLists.GetPreferredGreekBibleSupportingTrait(scriptureReference, "supports-lemma", AsyncWorkItem.Current);
				}
				else if (selectedLanguage.Language == "he")
				{
					resource = resourceLists.GetPreferredHebrewBibleSupportingTrait(scriptureReference, "supports-lemma", AsyncWorkItem.Current);
				}
				else
				{
					resource = resourceLists.GetPreferredBibleWithLanguage(scriptureReference, selectedLanguage, AsyncWorkItem.Current) ??
					           resourceLists.GetPreferredBibleWithRegionIndependentLanguage(scriptureReference, selectedLanguage, AsyncWorkItem.Current);
				}

				// With no suitable Bible the run ends, leaving the list empty and the resource id
				// and DisplayLanguage unchanged.
				if (resource == null)
				{
					yield break;
				}

				Log.Info("GetWordListWork using resource: {0} for language: {1}", resource.ResourceId, selectedLanguage.Language);

				yield return AsyncActions.AllowCancel;

				if (selectedLanguage.Language != "el" && selectedLanguage.Language != "he")
				{
					// Non-lemma path: passage text for the reference is weighed into at most
					// c_nMaxWords words using the language's culture.
					List<string> passages = ImportantWordsSectionUtility.GetPassagesForReference(scriptureReference, selectedLanguage, resource, resourceLists);

					yield return AsyncActions.AllowCancel;

					collWords.AddRange(WeightedWordUtility.GetImportantWords(passages, Culture.Create(selectedLanguage), c_nMaxWords));
				}
				else
				{
					bIsLemmaBased = true;

					// Lemma path: important lemmas are extracted and only their weighted words are
					// kept.
					collWords.AddRange(ImportantWordsSectionUtility.GetImportantLemmas(scriptureReference, selectedLanguage, resource, resourceLists, extractor, c_nMaxWords, AsyncWorkItem.Current).Select(lemma => lemma.WeightedWord));
				}

				yield return AsyncActions.SwitchToSyncContext;

				// Written on the sync context together, so GetSelectedWordResultsWork reads a
				// matching resource id and query style.
				section.m_bIsLemmaBased = bIsLemmaBased;
				section.m_strResourceId = resource.ResourceId;

				section.RaisePropertyChanged(WordCollectionProperty);

				section.DisplayLanguage = section.SelectedLanguage;
			}
		}

		private static IEnumerable<AsyncAction> GetSelectedWordResultsWork(ImportantWordsSection section, IList<ImportantWordsVerseResult> verseResults, LanguageName selectedLanguage, WeightedWord selectedWord)
		{
			// Switches first so StartWorking and the field reads happen on the sync context.
			yield return AsyncActions.SwitchToSyncContext;

			using (section.StartWorking())
			{
				var scriptureReference = (BibleReference)section.Key.Reference;
				var keyLinkManager = section.m_keyLinkManager;
				var libraryIndex = section.m_libraryIndex;
				
				// The resource chosen by the last word-list run. If it cannot be opened, nothing
				// is added.
				Resource resource = section.m_resourceManager.OpenResource(section.m_strResourceId);
				bool bIsLemmaBased = section.m_bIsLemmaBased;
				if (resource != null)
				{
					yield return AsyncActions.SwitchToThreadPool;

					ReadOnlyCollection<WordVariant> variants = selectedWord.Variants;

					QueryNode queryNode;
					// Lemma lists match loosely on any of the word's variants. Other lists require
					// a complete match of the word's content. Both are case-insensitive and
					// limited to the bible field.
					if (bIsLemmaBased)
					{
						List<QueryTerm> terms;
						terms = variants.Select(variant => (QueryTerm) new TextQueryTerm(variant.Value, selectedLanguage, TextMatch.Loose, CaseSensitivity.Insensitive, new[] {new QueryTermFields(new[] {"bible"}, QueryTermFieldMatch.Any)}, null, null)).ToList();

						queryNode = new TermQueryNode(new MultiQueryTerm(terms));
					}
					else
					{
						queryNode = new TermQueryNode(new TextQueryTerm(selectedWord.Content, selectedLanguage, TextMatch.Complete, CaseSensitivity.Insensitive, new[] {new QueryTermFields(new[] {"bible"}, QueryTermFieldMatch.Any)}, null, null));
					}

					// The search is limited to that one resource and to the section's reference,
					// and all results are requested.
					ContentVerseLibrarySearcher searcher = new ContentVerseLibrarySearcher(libraryIndex, Comparer<string>.Default, new Query(string.Empty, queryNode, new QueryRange(new SingleResourceRange(resource.ResourceId), new ReferenceListReferenceRange(section.m_libraryCatalog, section.m_resourceManager, new[] {scriptureReference}))));
					SearchResultSummary summary;
					DocumentSectionsByResourceResults results = searcher.GetResults(AsyncWorkItem.Current, 0, int.MaxValue, out summary);

					if (results.Resources.Count > 0)
					{
						// Uses the milestone index whose data type best matches the reference
						// type, to turn search hits back into verse references.
						ResourceMilestoneIndex milestoneIndex = DataTypeUtility.FindBestMatch(scriptureReference.DataType, resource.MilestoneIndexes, idx => idx.DataType);

						IEnumerable<ImportantWordsVerseResult> coll = results.Resources[0].Articles.UntilCanceled().Select(result =>
						                                                                                                   	{
						                                                                                                   		// Only preview segments are kept. The first one's
						                                                                                                   		// offset is mapped to a milestone, and its first
						                                                                                                   		// reference labels the result. Hits with no
						                                                                                                   		// milestone return null and are dropped by
						                                                                                                   		// WhereNotNull.
						                                                                                                   		ReadOnlyCollection<PreviewSegment> previewSegments = result.PreviewSegments.Where(segment => segment.Type == PreviewSegmentType.Preview).ToList().AsReadOnly();
						                                                                                                   		DataTypeReference reference = milestoneIndex.GetMilestoneAtPosition(resource.CreatePositionFromIndexedOffset(previewSegments[0].Offset)).IfNotNull(milestone => milestone.References[0]);

						                                                                                                   		if (reference == null)
						                                                                                                   			return null;

						                                                                                                   		return new ImportantWordsVerseResult(reference, resource, previewSegments, keyLinkManager, selectedLanguage);
						                                                                                                   	});

						// Results are built lazily on the thread pool and handed to the collection
						// on the sync context in batches of five, so the verse list grows while
						// the search continues.
						foreach (var batch in Sytato.Utility.EnumerableUtility.EnumerateBatches(coll.WhereNotNull(), 5))
						{
							ReadOnlyCollection<ImportantWordsVerseResult> results2 = batch;

							yield return AsyncActions.SwitchToSyncContext;

							verseResults.AddRange(results2);

							yield return AsyncActions.SwitchToThreadPool;
						}
					}

					// Returns to the sync context so the StartWorking scope ends there.
					yield return AsyncActions.SwitchToSyncContext;
				}
			}
		}

		#endregion
	}
}
