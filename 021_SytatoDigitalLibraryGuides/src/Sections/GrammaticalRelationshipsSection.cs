/*
 * Builds a guide section that shows how the current word's lemma relates grammatically to other
 * words, using a grammatical relationships resource, a reverse interlinear and a lemma list. The
 * section has two display options: one groups results by constituent and related word, the other
 * groups them by context with verse hits. OnStartWork picks one of two static iterator workflows.
 * Each workflow reads section state on the sync context, yields to the thread pool for resource
 * lookups, and then switches back to assign the observable collections. Related-word hits are
 * filled on demand through LoadHits. GetReferenceGroups and ExportToRichTextCore turn the built
 * models into passage lists and rich text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.GrammaticalRelationships;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows.Threading;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Each instance creates its own pair of display option objects, and the code compares options
	/// by reference, so options from another section instance never match.
	/// </summary>
	[ObjectiveCVisible()]
	public sealed class GrammaticalRelationshipsSection : GrammaticalRelationshipsSectionBase
	{
		//Constructor for new sections
		public GrammaticalRelationshipsSection(
			ResourceManager resourceManager,
			LibraryCatalog libraryCatalog,
			ResourceLists resourceLists,
			ReverseInterlinearManager reverseInterlinearManager,
			TransliterationManager transliterationManager
			)
			: base(resourceManager, libraryCatalog, resourceLists, reverseInterlinearManager, null)
		{
			// The base constructor receives null resource selectors here, whereas the private copy
			// constructor forwards the source section's selectors.
			m_transliterationManager = transliterationManager;
			// This cache of alignments keyed by Bible reference is passed to
			// GrammarUtility.CreateGrammaticalHits by both the verses workflow and GetHitsWork, so
			// the two can share alignment lookups for the life of the section.
			m_dictReferenceToAlignment = new Dictionary<BibleReference, ReadOnlyCollection<TextAlignmentColumnBase>>();
			// OnSave writes an option's Name, and the copy constructor matches on it, so "verses"
			// and "by word" must stay stable for saved and copied sections to restore correctly.
			m_byVerses = new GrammaticalRelationshipsDisplayOption(OurResources.GuidePanelGrammaticalRelationshipsSectionVerses, "verses");
			m_byRelatedWord = new GrammaticalRelationshipsDisplayOption(OurResources.GuidePanelGrammaticalRelationshipsSectionByWord, "by word");
			// Order matters: ExportToRichTextCore treats index 0 as the by-word option and index 1
			// as the verses option.
			m_collAvailableDisplayOptions = new List<GrammaticalRelationshipsDisplayOption>
				{
					m_byRelatedWord,
					m_byVerses
				}.AsReadOnly();
			// The value goes through the setter, which raises change notification; the setter only
			// closes settings, marks the section dirty and starts work when Parent is already set.
			SelectedDisplayOption = m_byRelatedWord;
		}

		/// <summary>
		/// The property name is taken from the expression, so renaming GrammaticalContexts keeps
		/// the notification name in step.
		/// </summary>
		public static readonly string GrammaticalContextsProperty = ExpressionUtility.GetPropertyName((GrammaticalRelationshipsSection x) => x.GrammaticalContexts);
		public ReadOnlyCollection<GrammaticalContextModel> GrammaticalContexts
		{
			get
			{
				// VerifyAccess enforces access from the owning thread, which is why the workflows
				// assign these collections only after switching to the sync context.
				VerifyAccess();
				return m_collGrammaticalContexts;
			}
			private set
			{
				// SetPropertyField stores the value and raises notification; SelectedDisplayOption
				// uses its boolean result to react only to real changes.
				SetPropertyField(GrammaticalContextsProperty, value, ref m_collGrammaticalContexts);
			}
		}

		public static readonly string GrammaticalConstituentsProperty = ExpressionUtility.GetPropertyName((GrammaticalRelationshipsSection x) => x.GrammaticalConstituents);
		public ReadOnlyCollection<GrammaticalConstituentModel> GrammaticalConstituents
		{
			get
			{
				VerifyAccess();
				return m_collGrammaticalConstituentModels;
			}
			private set
			{
				SetPropertyField(GrammaticalConstituentsProperty, value, ref m_collGrammaticalConstituentModels);
			}
		}

		/// <summary>
		/// This property has no VerifyAccess check because the list is fixed in the constructor and
		/// never replaced.
		/// </summary>
		public ReadOnlyCollection<GrammaticalRelationshipsDisplayOption> AvailableDisplayOptions { get { return m_collAvailableDisplayOptions; } }

		public static readonly string SelectedDisplayOptionProperty = ExpressionUtility.GetPropertyName((GrammaticalRelationshipsSection x) => x.SelectedDisplayOption);
		public GrammaticalRelationshipsDisplayOption SelectedDisplayOption
		{
			get
			{
				VerifyAccess();
				return m_selectedDisplayOption;
			}
			set
			{
				// The reaction runs only on an actual change. For example, switching from by word
				// to verses closes settings, records a minor change and reruns OnStartWork, which
				// now runs DoByVersesWork.
				if (SetPropertyField(SelectedDisplayOptionProperty, value, ref m_selectedDisplayOption))
				{
					if (Parent != null)
					{
						SettingsOpen = false;
						SetNeedsSavingWithMinorChanges();
						StartWork(Parent.WorkGroup);
					}
				}
			}
		}

		public override string Name { get { return "GrammaticalRelationships"; } }

		public override string Title { get { return OurResources.GuidePanelGrammaticalRelationshipsSectionTitle; } }

		public override string Description { get { return OurResources.GuidePanelGrammaticalRelationshipsSectionDescription; } }

		public override string SortTitle { get { return OurResources.GuidePanelGrammaticalRelationshipsSectionTitle; } }

		public override int Version { get { return 1; } }

		public override bool SupportsSaveAsPassageList { get { return true; } }

		/// <summary>
		/// Builds one passage group per ordered context, followed by one group per related word of
		/// each ordered constituent. Both come from whichever collections are currently held, and
		/// the result is published to the parent on the sync context.
		/// </summary>
		public override IEnumerable<AsyncAction> GetReferenceGroups()
		{
			var ret = new List<ReferenceGroup>();

			using (StartWorking())
			{
				foreach (var context in GrammaticalRelationshipsUtility.OrderModels(GrammaticalContexts))
				{
					string displayText = SectionsUtility.ConvertHeadTokenToDisplayText(context.Title);

					// The context's AllHits is materialized into a read-only collection, so the
					// group keeps a snapshot.
					var dataTypeReferences = EnumerableUtility.ToReadOnlyCollection(
						from hit in context.AllHits
						select hit.DataTypeReference
					);

					ret.Add(new ReferenceGroup(displayText, dataTypeReferences));
				}

				foreach (var constituent in GrammaticalRelationshipsUtility.OrderModels(GrammaticalConstituents))
				{
					string displayText = SectionsUtility.ConvertHeadTokenToDisplayText(constituent.DisplayText);
					foreach (var rw in constituent.RelatedWords)
					{
						// The label joins the constituent text and the lemma. A constituent
						// "Subject" with related lemma "A" yields "Subject", the token separator,
						// then "A". The references stay as a deferred query over rw.Hits.
						ret.Add(new ReferenceGroup(displayText + SectionsUtility.TokenSeparator + rw.LemmaText,
													from hit in rw.Hits
													select hit.DataTypeReference));
					}
				}
			}

			// The parent's GroupedReferences is assigned only after returning to the sync context.
			yield return AsyncActions.SwitchToSyncContext;
			Parent.GroupedReferences = ret;
		}

		/// <summary>
		/// The copy carries only the display option name and the resource selectors; the private
		/// constructor maps the name back to its own option instance. Built models and the
		/// alignment cache start empty in the copy.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			return new GrammaticalRelationshipsSection(
				ResourceManager,
				LibraryCatalog,
				ResourceLists,
				ReverseInterlinearManager,
				m_transliterationManager,
				m_selectedDisplayOption.Name,
				GrammaticalRelationshipResourceSelectors
				);
		}

		/// <summary>
		/// The field is assigned directly, so loading neither restarts work nor marks the section
		/// dirty.
		/// </summary>
		protected override void InitializeFromXml(XElement element)
		{
			var displayOption = element.Element(c_displayOption);
			// OnSave writes this element only when verses is selected, so its presence alone
			// selects verses; without it the constructor's by-word default stays.
			if (displayOption != null)
			{
				m_selectedDisplayOption = m_byVerses;
			}
		}
		protected override void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
		{
			// By word is the default and writes nothing, which keeps saved XML for the default
			// case unchanged.
			if (m_selectedDisplayOption == m_byVerses)
			{
				writer.WriteElement(c_displayOption,
					"name", m_selectedDisplayOption.Name);
			}
			base.OnSave(writer, options);
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			// Any option other than the verses instance runs the by-word workflow.
			if (m_selectedDisplayOption != m_byVerses)
			{
				return DoByRelatedWordWork(this);
			}
			else
			{
				return DoByVersesWork(this);
			}
		}

		/// <summary>
		/// This static iterator yields AsyncActions to move between the sync context and the thread
		/// pool. It builds context models of verse hits and assigns GrammaticalContexts, HasContent
		/// and Subtitle. Early exits leave the previously assigned collections in place.
		/// </summary>
		private static IEnumerable<AsyncAction> DoByVersesWork(GrammaticalRelationshipsSection section)
		{
			using (section.StartWorking())
			{
				// A null key ends the work before anything is computed.
				var word = (WordGuideKey)section.Key;
				if (word == null)
				{
					yield break;
				}

				LemmaReference lemma = word.Lemma;
				var libraryCatalog = section.LibraryCatalog;
				var resourceManager = section.ResourceManager;
				var resourceLists = section.ResourceLists;
				var reverseInterlinearManager = section.ReverseInterlinearManager;
				var dictReferenceToAlignment = section.m_dictReferenceToAlignment;
				// Section state is captured here on the sync context because the properties check
				// thread access and cannot be read after the switch to the thread pool.
				var grammaticalRelationshipResourceStrId = GetSelectedGrammaticalResource(section.GrammaticalRelationshipResourceSelectors, lemma.Language);

				yield return AsyncActions.SwitchToThreadPool;
				var reverseInterlinearResource = SectionsUtility.OpenSectionReverseInterlinear(word.SourceResourceId, lemma.Language, reverseInterlinearManager, resourceManager, resourceLists, AsyncWorkItem.Current);
				// Work continues only with a reverse interlinear whose data type is Bible data;
				// otherwise it returns to the sync context and stops.
				if (reverseInterlinearResource == null || !(reverseInterlinearResource.DataType is BibleDataType))
				{
					yield return AsyncActions.SwitchToSyncContext;
					yield break;
				}

				// The cast is deferred and is evaluated when the hit builder enumerates the
				// supersets.
				var referenceSupersets = reverseInterlinearResource.GetReferenceSupersets().Cast<BibleReference>();
				var grammaticalRelationshipsResource = GetGrammaticalRelationshipsResource(resourceLists, resourceManager, lemma, grammaticalRelationshipResourceStrId);
				if (grammaticalRelationshipsResource == null)
				{
					yield return AsyncActions.SwitchToSyncContext;
					yield break;
				}

				var subtitle = libraryCatalog.GetShortTitle(grammaticalRelationshipsResource.ResourceId);
				var grammaticalRelationshipsAssociatedResource = resourceManager.OpenResource(grammaticalRelationshipsResource.GetAssociatedResourceId()); // retrieve info about the associated lem resource.

				// Converts the lemma into the scheme of the grammatical relationships resource
				// using the word number; if no conversion exists, the work stops with no change.
				lemma = LemmaUtility.ConvertIfNecessary(lemma, word.WordNumber, grammaticalRelationshipsResource.ResourceId, resourceLists, AsyncWorkItem.Current, false);
				if (lemma == null)
				{
					yield break;
				}

				// From here the work may be canceled, and each loop below uses UntilCanceled to
				// stop early.
				yield return AsyncActions.AllowCancel;
				var grammaticalContexts = grammaticalRelationshipsResource.GetLemmaHitsByContext(lemma, section.Parent.SelectedReferenceRange, AsyncWorkItem.Current);
				var grammaticalContextModels = new List<GrammaticalContextModel>();
				foreach (var context in grammaticalContexts.UntilCanceled())
				{
					var grammaticalHitModels = new List<GrammaticalHitModel>();
					foreach (var grammaticalHit in context.Hits.UntilCanceled())
					{
						// Hits without references are skipped, null builder results are dropped,
						// and contexts left empty are omitted. For example, a context with three
						// hits, one without references and one whose builder returns null, becomes
						// a model holding one hit.
						if (grammaticalHit.References.Any())
						{
							var ghm = GrammarUtility.CreateGrammaticalHits(
									AsyncWorkItem.Current,
									libraryCatalog,
									reverseInterlinearResource,
									grammaticalHit,
									referenceSupersets,
									grammaticalRelationshipsAssociatedResource,
									dictReferenceToAlignment
									);

							if (ghm != null)
							{
								grammaticalHitModels.Add(ghm);
							}
						}
					}

					if (grammaticalHitModels.Count > 0)
					{
						grammaticalContextModels.Add(new GrammaticalContextModel(
							section,
							context.Title,
							grammaticalHitModels
						));
					}
				}

				// The models are ordered and materialized on the thread pool, so the UI thread
				// only assigns the finished collection.
				var grammaticalContextModelCollection = GrammaticalRelationshipsUtility.OrderModels(grammaticalContextModels).UntilCanceled().ToList().AsReadOnly();

				yield return AsyncActions.SwitchToSyncContext;

				section.GrammaticalContexts = grammaticalContextModelCollection;
				// HasContent is true only when at least one context produced a hit model.
				section.HasContent = section.GrammaticalContexts.Count > 0;
				section.Subtitle = subtitle;
			}
		}

		/// <summary>
		/// The by-word workflow builds constituent models whose related words carry glosses,
		/// pronunciations and transliteration. It leaves hit models for GetHitsWork to fill in when
		/// requested.
		/// </summary>
		private static IEnumerable<AsyncAction> DoByRelatedWordWork(GrammaticalRelationshipsSection section)
		{
			using (section.StartWorking())
			{
				// get the producer
				var word = (WordGuideKey)section.Key;
				if (word == null)
				{
					yield break;
				}

				// get everything we need
				LemmaReference lemma = word.Lemma;
				var libraryCatalog = section.LibraryCatalog;
				var resourceManager = section.ResourceManager;
				var resourceLists = section.ResourceLists;
				var reverseInterlinearManager = section.ReverseInterlinearManager;
				var transliterationManager = section.m_transliterationManager;
				var grammaticalRelationshipResourceStrId = GetSelectedGrammaticalResource(section.GrammaticalRelationshipResourceSelectors, lemma.Language);

				yield return AsyncActions.SwitchToThreadPool;
				var reverseInterlinearResource = SectionsUtility.OpenSectionReverseInterlinear(word.SourceResourceId, lemma.Language, reverseInterlinearManager, resourceManager, resourceLists, AsyncWorkItem.Current);
				if (reverseInterlinearResource == null || !(reverseInterlinearResource.DataType is BibleDataType))
				{
					yield break;
				}

				// Gathers every catalog resource of this resource type that opens as a
				// PronunciationsResource. The list is materialized once, so per-word lookups below
				// do not query the catalog again.
				var pronunciationsResources = (from resourceInfo in libraryCatalog.GetResourcesByResourceType("zenmevio.pronunciations", ResourceFieldSet.ResourceId)
											   let resource = resourceManager.OpenResource(resourceInfo.ResourceId)
											   where resource != null
											   let pronunciations = resource as PronunciationsResource
											   where pronunciations != null
											   select pronunciations)
											 .ToList()
											 .AsReadOnly();

				var grammaticalRelationshipsResource = GetGrammaticalRelationshipsResource(resourceLists, resourceManager, lemma, grammaticalRelationshipResourceStrId);
				if (grammaticalRelationshipsResource == null)
				{
					yield break;
				}

				var subtitle = libraryCatalog.GetShortTitle(grammaticalRelationshipsResource.ResourceId);

				// Convert the lemma (if necessary)
				var lemmaListResource = LemmaUtility.GetLemmaList(grammaticalRelationshipsResource.ResourceId, lemma.Language, resourceLists, AsyncWorkItem.Current);
				// The lemma list is required both for converting the lemma and for the gloss
				// lookups later.
				if (lemmaListResource == null)
				{
					yield break;
				}
				lemma = LemmaUtility.ConvertIfNecessary(
					lemma,
					word.WordNumber,
					lemmaListResource,
					resourceLists,
					AsyncWorkItem.Current
				);

				// Constituents for the parent's selected reference range are fetched while still
				// on the thread pool.
				var constituents = grammaticalRelationshipsResource.GetLemmaHitsByConstituent(lemma, section.Parent.SelectedReferenceRange, AsyncWorkItem.Current);

				// Model building happens on the sync context, hopping to the thread pool per
				// related word for lookups.
				yield return AsyncActions.SwitchToSyncContext;

				var grammaticalConstituentModels = new List<GrammaticalConstituentModel>();
				foreach (var constituent in constituents.UntilCanceled())
				{
					var grammaticalRelatedWordModels = new List<GrammaticalRelatedWordModel>();
					foreach (var word1 in constituent.RelatedWords.UntilCanceled(AsyncWorkItem.Current))
					{
						// Each related word costs two context switches. The pronunciation is the
						// first one found across the resources in list order, or null when none
						// has it.
						yield return AsyncActions.SwitchToThreadPool;
						var glosses = lemmaListResource.GetGlosses(word1.Lemma, AsyncWorkItem.Current);
						var pronunciation = pronunciationsResources.SelectMany(res => res.GetPronunciations(word1.Lemma)).FirstOrDefault();

						yield return AsyncActions.SwitchToSyncContext;
						grammaticalRelatedWordModels.Add(new GrammaticalRelatedWordModel(section, word1, glosses, pronunciation, resourceManager, transliterationManager));
					}

					// Related words are sorted by hit count, most first. The flag passed to the
					// constituent model is true only above five words, so seven words give true
					// and five give false.
					grammaticalRelatedWordModels = grammaticalRelatedWordModels.OrderByDescending(relatedWord => relatedWord.HitCount).ToList();
					grammaticalConstituentModels.Add(new GrammaticalConstituentModel(section, constituent.DisplayText, grammaticalRelatedWordModels, grammaticalRelatedWordModels.Count > 5));
				}

				// The raw constituents are kept for UpdateConstituent, which reads them by a
				// model's index.
				section.m_collGrammaticalConstituents = constituents;

				section.GrammaticalConstituents = GrammaticalRelationshipsUtility.OrderModels(grammaticalConstituentModels).ToList().AsReadOnly();
				section.HasContent = section.GrammaticalConstituents.Count > 0;
				section.Subtitle = subtitle;
			}
		}

		/// <summary>
		/// This constructor is used by OnCopy to restore the display option by name and keep the
		/// source's resource selectors.
		/// </summary>
		private GrammaticalRelationshipsSection(
			ResourceManager resourceManager,
			LibraryCatalog libraryCatalog,
			ResourceLists resourceLists,
			ReverseInterlinearManager reverseInterlinearManager,
			TransliterationManager transliterationManager,
			string strDisplayOptionName,
			ReadOnlyCollection<GrammaticalRelationshipResourceListProviderSelectorViewModel> grammaticalRelationshipResourceSelectors
			)
			: base(resourceManager, libraryCatalog, resourceLists, reverseInterlinearManager, grammaticalRelationshipResourceSelectors)
		{
			m_transliterationManager = transliterationManager;
			m_dictReferenceToAlignment = new Dictionary<BibleReference, ReadOnlyCollection<TextAlignmentColumnBase>>();
			m_byVerses = new GrammaticalRelationshipsDisplayOption(OurResources.GuidePanelGrammaticalRelationshipsSectionVerses, "verses");
			m_byRelatedWord = new GrammaticalRelationshipsDisplayOption(OurResources.GuidePanelGrammaticalRelationshipsSectionByWord, "by word");
			m_collAvailableDisplayOptions = new List<GrammaticalRelationshipsDisplayOption>
				{
					m_byRelatedWord,
					m_byVerses
				}.AsReadOnly();
			// A name other than "verses", including null, falls back to the by-word option.
			SelectedDisplayOption = strDisplayOptionName == m_byVerses.Name ? m_byVerses : m_byRelatedWord;
		}

		/// <summary>
		/// Runs GetHitsWork in the parent's work group, so it takes part in that group's work
		/// alongside section rebuilds.
		/// </summary>
		public void LoadHits(GrammaticalRelatedWordModel model)
		{
			DispatcherAsyncWorker.Start(Parent.WorkGroup, GetHitsWork(this, model));
		}

		/// <summary>
		/// Reopens the same resources as the workflows and builds one hit model per hit of the
		/// related word, using the unconverted lemma. It then assigns the list to model.Hits and
		/// sets Subtitle on the sync context.
		/// </summary>
		public IEnumerable<AsyncAction> GetHitsWork(GrammaticalRelationshipsSection section, GrammaticalRelatedWordModel model)
		{
			// The first switch ensures the section's thread-checked properties are read on the
			// sync context.
			yield return AsyncActions.SwitchToSyncContext;

			using (section.StartWorking())
			{
				// get the producer
				var word = (WordGuideKey)section.Key;

				// get everything we need
				LemmaReference lemma = word.Lemma;
				var libraryCatalog = section.LibraryCatalog;
				var resourceManager = section.ResourceManager;
				var resourceLists = section.ResourceLists;
				var reverseInterlinearManager = section.ReverseInterlinearManager;
				var dictReferenceToAlignment = section.m_dictReferenceToAlignment;
				var grammaticalRelationshipResourceStrId = GetSelectedGrammaticalResource(section.GrammaticalRelationshipResourceSelectors, lemma.Language);

				yield return AsyncActions.SwitchToThreadPool;
				var reverseInterlinearResource = SectionsUtility.OpenSectionReverseInterlinear(word.SourceResourceId, lemma.Language, reverseInterlinearManager, resourceManager, resourceLists, AsyncWorkItem.Current);
				if (reverseInterlinearResource == null || !(reverseInterlinearResource.DataType is BibleDataType))
				{
					yield break;
				}

				var grammaticalRelationshipsResource = GetGrammaticalRelationshipsResource(resourceLists, resourceManager, lemma, grammaticalRelationshipResourceStrId);
				if (grammaticalRelationshipsResource == null)
				{
					yield break;
				}
				var subtitle = libraryCatalog.GetShortTitle(grammaticalRelationshipsResource.ResourceId);
				var referenceSupersets = reverseInterlinearResource.GetReferenceSupersets().Cast<BibleReference>();
				var grammaticalRelationshipsAssociatedResource = resourceManager.OpenResource(grammaticalRelationshipsResource.GetAssociatedResourceId()); // retrieve the associated lem resource info.

				var grammaticalHitModels = new List<GrammaticalHitModel>();

				// Don't convert the lemma, preferring original
				foreach (var grammaticalHit in model.Word.Hits.UntilCanceled())
				{
					grammaticalHitModels.Add(
						GrammarUtility.CreateGrammaticalHits(
							AsyncWorkItem.Current,
							libraryCatalog,
							reverseInterlinearResource,
							grammaticalHit,
							referenceSupersets,
							grammaticalRelationshipsAssociatedResource,
							dictReferenceToAlignment
							)
					);
				}

				yield return AsyncActions.SwitchToSyncContext;

				// Hits are assigned on the sync context, replacing any list the model held before.
				model.Hits = grammaticalHitModels.AsReadOnly();
				section.Subtitle = subtitle;
			}
		}

		/// <summary>
		/// Finds the model's position in the current constituent models and clears its
		/// MoreItemsAvailable flag. It then assigns a new read-only list so the setter receives a
		/// different collection instance. A model that is not found leaves everything unchanged.
		/// </summary>
		public void UpdateConstituent(GrammaticalConstituentModel model)
		{
			var index = m_collGrammaticalConstituentModels.IndexOf(model);

			if (index < 0)
			{
				return;
			}

			var oldConstituent = m_collGrammaticalConstituents[index];

			if (oldConstituent != null)
			{
				var models = m_collGrammaticalConstituentModels.ToList();
				models[index].MoreItemsAvailable = false;
				GrammaticalConstituents = models.AsReadOnly();
			}
		}

		/// <summary>
		/// Works like UpdateConstituent but on the context models, clearing the chosen context's
		/// MoreItemsAvailable flag and reassigning a fresh list.
		/// </summary>
		public void UpdateContext(GrammaticalContextModel model)
		{
			var index = m_collGrammaticalContexts.IndexOf(model);

			if (index < 0)
			{
				return;
			}

			var oldContext = m_collGrammaticalContexts[index];

			if (oldContext != null)
			{
				var models = m_collGrammaticalContexts.ToList();
				models[index].MoreItemsAvailable = false;
				GrammaticalContexts = models.AsReadOnly();
			}
		}

		/// <summary>
		/// Exports the heading, then the content of the selected display option, then the notes.
		/// Only models already built are written, so no resources are read during export.
		/// </summary>
		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var ret = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			if (SelectedDisplayOption == AvailableDisplayOptions[0])
			{
				if (GrammaticalConstituents != null)
				{
					foreach (var model in GrammaticalConstituents)
					{
						using (ret.AddScopedElement(new RichTextParagraph()))
						{
							ret.Add(new RichTextRun { FontBold = true, Text = ConvertDisplayTextToLocalizedString(model.DisplayText) });
						}

						if (model.RelatedWords != null)
						{
							foreach (var relatedWord in model.RelatedWords)
							{
								// Each related word becomes a gray level-3 heading of lemma,
								// transliteration parts, glosses and hit count, separated by
								// spaces. For example, lemma "A", one transliteration element,
								// glosses "word" and count 12 give "A", the element, "word", "12".
								using (ret.AddScopedElement(new RichTextHeading { Level = 3, BackgroundColor = GuideSectionExportUtility.LightGrayColor }))
								{
									// Format of results:  N word pronunciation semanticDomain count
									ret.Add(new RichTextRun { Text = relatedWord.LemmaText });

									foreach (var element in relatedWord.Transliteration)
									{
										ret.Add(new RichTextRun { Text = " " });
										ret.Add(element);
									}

									ret.Add(new RichTextRun { Text = " " + relatedWord.Glosses });
									ret.Add(new RichTextRun { Text = " " + relatedWord.HitCount });
								}
  
								// Hit tables are written only for related words that are expanded
								// and whose hits have been loaded.
								if (relatedWord.Hits != null && relatedWord.IsExpanded)
								{
									ret.AddRange(CreateRichTextTableFromHits(relatedWord.Hits));
								}
							}
						}
					}
				}
			}
			else if (SelectedDisplayOption == AvailableDisplayOptions[1])
			{
				if (GrammaticalContexts != null)
				{
					foreach (var grammaticalContext in GrammaticalContexts)
					{
						ret.Add(new RichTextParagraph());
						// The bold line formats the context title and its total count with the
						// localized results string.
						ret.Add(new RichTextRun { FontBold = true, Text = Culture.Current.Format(OurResources.GrammaticalRelationshipsResults, grammaticalContext.Title, grammaticalContext.TotalCount) });
						ret.Add(new RichTextEndElement());
						if (grammaticalContext.Hits != null)
						{
							ret.AddRange(CreateRichTextTableFromHits(grammaticalContext.Hits));
						}
					}
				}
			}

			ret.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
			return ret;
		}

		/// <summary>
		/// Writes one table row per hit. The row has three cells spanning 5, 15 and 15 columns:
		/// reference, original text or a not-present message, and translated text. Hits that are
		/// neither present nor not-present get a row of empty cells.
		/// </summary>
		private static IEnumerable<RichTextElement> CreateRichTextTableFromHits(IEnumerable<GrammaticalHitModel> grammaticalHits)
		{
			var ret = new List<RichTextElement>();

			using (ret.AddScopedElement(new RichTextTable()))
			{
				foreach (var grammaticalHit in grammaticalHits)
				{
					var grammaticalHitPresent = grammaticalHit as GrammaticalHitPresent;
					var grammaticalHitNotPresent = grammaticalHit as GrammaticalHitNotPresent;

					using (ret.AddScopedElement(new RichTextTableRow { KeepRowsTogether = true }))
					{
						using (ret.AddScopedElement(new RichTextTableCell { ColumnSpan = 5 }))
						using (ret.AddScopedElement(new RichTextParagraph()))
						{
							if (grammaticalHitPresent != null)
							{
								using (ret.AddScopedElement(new RichTextResourceLink { Reference = grammaticalHitPresent.Reference.BibleReference }))
								{
									ret.AddRange(DataTypeUtility.RenderRichTextCurrentCulture(grammaticalHitPresent.Reference.BibleReference, DataTypeRenderStyle.OnlyReference));
								}
							}
							else if (grammaticalHitNotPresent != null)
							{
								using (ret.AddScopedElement(new RichTextResourceLink { Reference = grammaticalHitNotPresent.Reference }))
								{
									ret.Add(new RichTextRun { Text = grammaticalHitNotPresent.Reference.ToString() });
								}
							}
						}
						using (ret.AddScopedElement(new RichTextTableCell { ColumnSpan = 15 }))
						{
							if (grammaticalHitPresent != null)
							{
								// The paragraph follows the hit's original text flow direction, so
								// right-to-left source text lays out correctly.
								using (ret.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(5), FlowDirection = grammaticalHitPresent.OriginalTextFlowDirection}))
								{
									using (ret.AddScopedElement(new RichTextResourceLink 
									{ 
										ResourceId = grammaticalHitPresent.Reference.ResourceId, 
										Reference = grammaticalHitPresent.Reference.BibleReference, 
										HasUnderline = false,
										FontColor = GuideSectionExportUtility.GrayColor
									}))
									{
										ret.AddRange(grammaticalHitPresent.OriginalText);
									}
								}
							}
							else if (grammaticalHitNotPresent != null)
							{
								using (ret.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(5), TextAlignment = RichTextAlignment.Left }))
								{
									using (ret.AddScopedElement(new RichTextResourceLink
									{
										Reference = grammaticalHitNotPresent.Reference,
										HasUnderline = false,
										FontColor = GuideSectionExportUtility.GrayColor
									}))
									{
										ret.Add(new RichTextRun { Text = grammaticalHitNotPresent.DisplayMessage });
									}
								}
							}
						}
						// The translation cell stays empty for not-present hits, which keeps every
						// row at three cells.
						using (ret.AddScopedElement(new RichTextTableCell { ColumnSpan = 15 }))
						using (ret.AddScopedElement(new RichTextParagraph { Margin = new RichTextFrameThickness(5), TextAlignment = RichTextAlignment.Left }))
						{
							if (grammaticalHitPresent != null)
							{
								using (ret.AddScopedElement(new RichTextResourceLink
								{
									ResourceId = grammaticalHitPresent.Reference.ResourceId,
									Reference = grammaticalHitPresent.Reference.BibleReference,
									HasUnderline = false,
									FontColor = GuideSectionExportUtility.GrayColor
								}))
								{
									ret.AddRange(grammaticalHitPresent.TranslatedText);
								}
							}
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Looks up "Grammar_" plus the value in the localized resources. For example, "Subject" is
		/// looked up as "Grammar_Subject". The raw value is returned when there is no resource
		/// manager or no such entry.
		/// </summary>
		private string ConvertDisplayTextToLocalizedString(string strValue)
		{
			string localizedString = null;
			if (strValue != null)
				localizedString = OurResources.ResourceManager == null ? null : OurResources.ResourceManager.GetString(c_strResourcePrefix + "_" + strValue);
			return localizedString ?? strValue;
		}

		private const string c_strResourcePrefix = "Grammar";

		private readonly TransliterationManager m_transliterationManager;
		private readonly ReadOnlyCollection<GrammaticalRelationshipsDisplayOption> m_collAvailableDisplayOptions;
		private readonly GrammaticalRelationshipsDisplayOption m_byVerses;
		private readonly GrammaticalRelationshipsDisplayOption m_byRelatedWord;

		private GrammaticalRelationshipsDisplayOption m_selectedDisplayOption;
		private ReadOnlyCollection<GrammaticalContextModel> m_collGrammaticalContexts;
		private ReadOnlyCollection<GrammaticalConstituentModel> m_collGrammaticalConstituentModels;
		/// <summary>
		/// Holds the raw constituents from the latest by-word run, in the order the resource
		/// returned them.
		/// </summary>
		private ReadOnlyCollection<GrammaticalConstituent> m_collGrammaticalConstituents;
		private readonly Dictionary<BibleReference, ReadOnlyCollection<TextAlignmentColumnBase>> m_dictReferenceToAlignment;

		/// <summary>
		/// Name of the XML element that OnSave writes and InitializeFromXml detects for the verses
		/// option.
		/// </summary>
		private const string c_displayOption = "display-option";
	}
}
