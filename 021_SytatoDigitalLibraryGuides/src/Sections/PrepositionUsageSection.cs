using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.GrammaticalRelationships;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Summary:
	///     Preposition usage section
	/// </summary>
	[ObjectiveCVisible]
	public sealed class PrepositionUsageSection : GuideSection
	{
		/// <summary>
		/// Holds what the worker thread gathers for one preposition so the models can be built
		/// later on the UI thread.
		/// </summary>
		private struct GrammaticalPrepositionData
		{
			private readonly GrammaticalPreposition m_preposition;
			private readonly List<GrammaticalPrepositionCaseModel> m_listCases;
			private readonly string m_strGlosses;
			private readonly Pronunciation m_pronunciation;

			public GrammaticalPrepositionData(GrammaticalPreposition preposition, List<GrammaticalPrepositionCaseModel> listCases, string strGlosses, Pronunciation pronunciation)
			{
				m_preposition = preposition;
				m_listCases = listCases;
				m_strGlosses = strGlosses;
				m_pronunciation = pronunciation;
			}

			public GrammaticalPreposition Preposition { get { return m_preposition; } }
			public List<GrammaticalPrepositionCaseModel> Cases { get { return m_listCases; } }
			public string Glosses { get { return m_strGlosses; } }
			public Pronunciation Pronunciation { get { return m_pronunciation; } }
		}

		public static readonly string AramaicGenericViewModelProperty = ExpressionUtility.GetPropertyName((PrepositionUsageSection s) => s.AramaicGenericViewModel);
		public static readonly string GreekGenericViewModelProperty = ExpressionUtility.GetPropertyName((PrepositionUsageSection s) => s.GreekGenericViewModel);
		public static readonly string HebrewGenericViewModelProperty = ExpressionUtility.GetPropertyName((PrepositionUsageSection s) => s.HebrewGenericViewModel);

		public static readonly string GrammaticalPrepositionsProperty = ExpressionUtility.GetPropertyName((PrepositionUsageSection x) => x.GrammaticalPrepositions);
		public static readonly string LemmaLanguageProperty = ExpressionUtility.GetPropertyName((PrepositionUsageSection x) => x.LemmaLanguageName);
		public static readonly string SelectedPrepositionProperty = ExpressionUtility.GetPropertyName((PrepositionUsageSection x) => x.SelectedPreposition);

		private GenericViewModelWithBitmap m_genericViewModelAramaic;
		private GenericViewModelWithBitmap m_genericViewModelGreek;
		private GenericViewModelWithBitmap m_genericViewModelHebrew;

		private readonly ResourceManager m_resourceManager;
		private readonly ResourceLists m_resourceLists;
		private readonly LibraryCatalog m_libraryCatalog;
		private ReadOnlyCollection<GrammaticalPrepositionModel> m_selectedPreposition;
		private ReadOnlyCollection<GrammaticalPrepositionModel> m_collGrammaticalPrepositions;
		private string m_strLemmaLanguage;
		private readonly ReverseInterlinearManager m_reverseInterlinearManager;
		private readonly TransliterationManager m_transliterationManager;
		private readonly PreferencesSource m_preferencesSource;

		/// <summary>
		/// Summary:
		///     Gets or sets the lemma language human-readable name. Toggles the aramaic, greek and hebrew
		///     images to display.
		/// </summary>
		public string LemmaLanguageName { get { VerifyAccess(); return m_strLemmaLanguage; } set { SetPropertyField(LemmaLanguageProperty, value, ref m_strLemmaLanguage); } }

		/// <summary>
		/// Summary:
		///     This is the display for Aramaic lemmas.
		/// Remarks:
		///     This view model has some extra fields that contain information regarding the window used
		///     to display it in the UI.
		/// </summary>
		public GenericViewModelWithBitmap AramaicGenericViewModel { get { VerifyAccess(); return m_genericViewModelAramaic; } set { SetPropertyField(AramaicGenericViewModelProperty, value, ref m_genericViewModelAramaic); } }

		/// <summary>
		/// Summary:
		///     This is the display for Greek lemmas.
		/// Remarks:
		///     This view model has some extra fields that contain information regarding the window used
		///     to display it in the UI.
		/// </summary>
		public GenericViewModelWithBitmap GreekGenericViewModel { get { VerifyAccess(); return m_genericViewModelGreek; } set { SetPropertyField(GreekGenericViewModelProperty, value, ref m_genericViewModelGreek); } }

		/// <summary>
		/// Summary:
		///     This is the display for Hebrew lemmas.
		/// Remarks:
		///     This view model has some extra fields that contain information regarding the window used
		///     to display it in the UI.
		/// </summary>
		public GenericViewModelWithBitmap HebrewGenericViewModel { get { VerifyAccess(); return m_genericViewModelHebrew; } set { SetPropertyField(HebrewGenericViewModelProperty, value, ref m_genericViewModelHebrew); } }

		/// <summary>
		/// Summary:
		///     Gets or sets the grammatical preposition models that contain the grammatical usage for
		///     the selected preposition.
		/// </summary>
		public ReadOnlyCollection<GrammaticalPrepositionModel> GrammaticalPrepositions { get { VerifyAccess(); return m_collGrammaticalPrepositions; } set { SetPropertyField(GrammaticalPrepositionsProperty, value, ref m_collGrammaticalPrepositions); } }

		/// <summary>
		/// Summary:
		///     Gets or sets the read-only list of selected GrammaticalPrepositionModel objects
		/// </summary>
		public ReadOnlyCollection<GrammaticalPrepositionModel> SelectedPreposition { get { VerifyAccess(); return m_selectedPreposition; } set { SetPropertyField(SelectedPrepositionProperty, value, ref m_selectedPreposition); } }

		/// <summary>
		/// Summary:
		///     Initializes a PrepositionUsageSection object
		/// </summary>
		/// <param name="resourceManager">
		/// the resource manager
		/// </param>
		/// <param name="libraryCatalog">
		/// the library catalog object
		/// </param>
		/// <param name="resourceLists">
		/// the resource lists
		/// </param>
		/// <param name="reverseInterlinearManager">
		/// the reverse interlinear manager
		/// </param>
		/// <param name="transliterationManager">
		/// the transliteration source
		/// </param>
		/// <param name="preferencesSource">
		/// the preferences source
		/// </param>
		public PrepositionUsageSection(ResourceManager resourceManager, LibraryCatalog libraryCatalog,
			ResourceLists resourceLists, ReverseInterlinearManager reverseInterlinearManager, TransliterationManager transliterationManager, PreferencesSource preferencesSource)
		{
			m_resourceManager = resourceManager;
			m_resourceLists = resourceLists;
			m_libraryCatalog = libraryCatalog;
			m_reverseInterlinearManager = reverseInterlinearManager;
			m_transliterationManager = transliterationManager;
			m_preferencesSource = preferencesSource;
			m_genericViewModelAramaic = new GenericViewModelWithBitmap();
			m_genericViewModelGreek = new GenericViewModelWithBitmap();
			m_genericViewModelHebrew = new GenericViewModelWithBitmap();
		}

		/// <summary>
		/// Summary:
		///     Name of preposition usage section
		/// </summary>
		public override string Name { get { return "PrepositionUsage"; } }

		/// <summary>
		/// Summary:
		///     Title for preposition usage section
		/// </summary>
		public override string Title { get { return OurResources.GuidePanelPrepositionUsageSectionTitle; } }

		/// <summary>
		/// Summary:
		///     Description of preposition usage section
		/// </summary>
		public override string Description
		{
			get { return OurResources.GuidePanelPrepositionUsageSectionDescription; }
		}

		/// <summary>
		/// Summary:
		///     Sort title of preposition usage section.
		/// </summary>
		public override string SortTitle { get { return OurResources.GuidePanelPrepositionUsageSectionTitle; } }

		/// <summary>
		/// Summary:
		///     Version number of preposition usage section.
		/// </summary>
		public override int Version { get { return 1; } }

		/// <summary>
		/// Indicates whether an echoGuides UI display section supports being saved
		/// as a passage list.
		/// </summary>
		public override bool SupportsSaveAsPassageList { get { return true; } }

		/// <summary>
		/// Summary:
		///     Extracts the bible references from an echoGuides UI display section
		/// </summary>
		/// <returns>
		/// the list of bible references
		/// </returns>
		public override IEnumerable<AsyncAction> GetReferenceGroups()
		{
			// Groups are keyed by lemma text so several prepositions with the same text merge
			// under one heading.
			Dictionary<string, List<ReferenceGroup>> dict = new Dictionary<string, List<ReferenceGroup>>();
			// This reads GrammaticalPrepositions directly, so the section's work must have
			// finished and set it.
			foreach (GrammaticalPrepositionModel preposition in m_collGrammaticalPrepositions)
			{
				// GetOrAddValue creates the list the first time a lemma text is seen.
				List<ReferenceGroup> groupList = dict.GetOrAddValue(preposition.LemmaText);
				foreach (GrammaticalPrepositionCaseModel usages in preposition.Usages)
				{
					string strHeading = SectionsUtility.ConvertHeadTokenToDisplayText(usages.Case);
					ReadOnlyCollection<GrammaticalHitModel> collGrammaticalHit = usages.Hits;
					// A verse may appear in several hits of one case, so references are made
					// distinct before sorting.
					IEnumerable<DataTypeReference> collReferences = collGrammaticalHit.Select(x => x.DataTypeReference).Distinct().Sort();
					groupList.Add(new ReferenceGroup(strHeading, collReferences));
				}
			}
            var groups = new List<ReferenceGroup>();

            // Lemma headings are ordered with the lemma-aware alphabetic comparison rather than
            // plain string order.
            var Comparer = new GenericComparer<string>(LemmaUtility.CompareAlphabetically);

            foreach (var lemmaTextGroup in dict.Keys.Order(Comparer))
            {
                // A group built from the lemma text alone acts as the heading, followed by its
                // case groups.
                groups.Add(new ReferenceGroup(lemmaTextGroup));
                // Case groups under each lemma are sorted by their heading in the current culture.
                groups.AddRange(dict[lemmaTextGroup].OrderBy(x => x.Headings.First(), StringComparer.CurrentCulture));
            }

			yield return AsyncActions.Return(groups.ToReadOnlyCollection());
		}

		/// <summary>
		/// Indicates that this needs to know about preposition resource to
		/// use this section or not.
		/// </summary>
		/// <param name="resourceManager">
		/// the resource manager
		/// </param>
		/// <param name="libraryCatalog">
		/// the library catalog object
		/// </param>
		/// <param name="resourceLists">
		/// the resource lists object
		/// </param>
		/// <param name="availableResourceTypes">
		/// the set of available resource types
		/// </param>
		/// <param name="workState">
		/// a state monitor for cancellation and progress reporting.
		/// </param>
		/// <returns>
		/// true/false if this section contains the necessary resources
		/// </returns>
		public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
		{
			// Both the reverse interlinear and the grammar resource types are required; lacking
			// either hides the section.
			bool bHasResourceReverseInterlinear = availableResourceTypes.Contains("zenmevio.reverse-interlinear");
			bool bHasResourceGrammar = availableResourceTypes.Contains("zenmevio.grammar");
			return bHasResourceReverseInterlinear && bHasResourceGrammar;
		}

		/// <summary>
		/// Indicates that this supports the a word lemma guide kind.
		/// </summary>
		/// <param name="kind">
		/// the word lemma guide kind object
		/// </param>
		/// <returns>
		/// true/false if this supports the word lemma guide kind
		/// </returns>
		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return kind == GuideKeyKind.Word;
		}

		/// <summary>
		/// Indicates that this supports the a word lemma guide key.
		/// </summary>
		/// <param name="key">
		/// the word lemma key object
		/// </param>
		/// <returns>
		/// true/false if this supports the word lemma key
		/// </returns>
		protected override bool OnSupportsKey(WordGuideKey key)
		{
			// Only word keys that carry a lemma can be looked up in the grammar resource.
			return key.Lemma != null;
		}

		/// <summary>
		/// Summary:
		///     Builds the the RichText elements that make up this preposition usage section.
		/// </summary>
		/// <param name="workState">
		/// the work state object
		/// </param>
		/// <returns>
		/// the list of rich text elements
		/// </returns>
		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var listElement = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			using (listElement.AddScopedElement(new RichTextParagraph()))
			{
				// The language chart is exported only for the three codes below; any other
				// language adds an empty paragraph.
				if (LemmaLanguageName != null)
				{
					BitmapSource bitmap = null;
					switch (LemmaLanguageName)
					{
						case "arc":
							bitmap = m_genericViewModelAramaic.GetBitmap();
							break;
						case "el":
							bitmap = m_genericViewModelGreek.GetBitmap();
							break;
						case "he":
							bitmap = m_genericViewModelHebrew.GetBitmap();
							break;
					}
					if (bitmap != null)
					{
						// The bitmap limit is scaled from 96 DPI to the retina-quality DPI; at 192
						// DPI the scale is 2, so a 600 by 800 page allows 1200 by 1600 pixels.
						var network = BitmapSourceUtility.GetDpiForQuality(BitmapRenderQuality.RetinaDisplay);
						var scale = network / 96d;

						var constraint = new BitmapSizeConstraint
						{
							Kind = BitmapSizeConstraintKind.AspectRatio,
							Width = (int)(PageSize.Width * scale),
							Height = (int)(PageSize.Height * scale),
						};
						// Figure out how big the graph should be when rendering.
						var size = new Size(bitmap.Width, bitmap.Height);
						// The displayed size fits the page in device-independent units, while the
						// pixel size is limited separately by the constraint below.
						SizeUtility.ScaleUniformToFit(ref size, PageSize);
						// Only scale it down if it is bigger than its target size.
						if (bitmap.PixelWidth > constraint.Width || bitmap.PixelHeight > constraint.Height)
						{
							// If scaling fails and returns null, the unscaled bitmap is kept.
							bitmap = BitmapSourceUtility.ScaleToUniformlyFitOrFill(bitmap, constraint) ?? bitmap;
						}

						listElement.Add(new RichTextBitmap
						{
							Bitmap = bitmap,
							Width = size.Width,
							Height = size.Height,
						});
					}
				}
			}

			if (SelectedPreposition != null)
			{
				foreach (GrammaticalPrepositionModel prep in SelectedPreposition)
				{
					using (listElement.AddScopedElement(new RichTextParagraph()))
					{
						if (prep.LemmaText != null)
						{
							listElement.Add(new RichTextRun { Text = prep.LemmaText + " " });
						}

						if (prep.Transliteration != null)
						{
							foreach (var transliterationStr in prep.Transliteration)
							{
								listElement.Add(transliterationStr);
								listElement.Add(new RichTextRun { Text = " " });
							}
						}

						if (prep.Glosses != null)
						{
							listElement.Add(new RichTextRun { Text = prep.Glosses + " " });
						}

						if (prep.UsageCountDisplayText != null)
						{
							listElement.Add(new RichTextRun { Text = prep.UsageCountDisplayText + " " });
						}
					}
					foreach (GrammaticalPrepositionCaseModel model in prep.Usages)
					{
						// Cases without a name or a count are skipped in the export.
						if (model.Case != null && model.UsageCount != null)
						{
							using (listElement.AddScopedElement(new RichTextParagraph { Padding = new RichTextFrameThickness(0d, 0d, 0d, 8d) }))
							{
								listElement.Add(new RichTextRun { Text = model.Case + " " + model.UsageCount });
							}
							// Only expanded cases export their verses, matching what is open on
							// screen.
							if (model.Hits != null && model.IsExpanded)
							{
								using (listElement.AddScopedElement(new RichTextTable()))
								{
									foreach (GrammaticalHitPresent data in model.Hits)
									{
										// Each verse row is kept on one page.
										using (listElement.AddScopedElement(new RichTextTableRow { KeepRowsTogether = true }))
										{
											// The row uses 35 column units: 5 for the reference
											// and 15 each for the original and translated text.
											using (listElement.AddScopedElement(new RichTextTableCell { ColumnSpan = 5 }))
												using (listElement.AddScopedElement(new RichTextParagraph()))
												{
													// A link is written only when both resource and
													// reference are known; otherwise the cell stays
													// empty.
													if (data.Reference.ResourceId != null && data.Reference.BibleReference != null)
													{
														using (listElement.AddScopedElement(new RichTextResourceLink { ResourceId = data.Reference.ResourceId, Reference = data.Reference.BibleReference }))
														{
															listElement.AddRange(data.Reference.BibleReference.RenderRichTextCurrentCulture(DataTypeRenderStyle.Default));
														}
													}
												}

											using (listElement.AddScopedElement(new RichTextTableCell { ColumnSpan = 15 }))
												using (listElement.AddScopedElement(new RichTextParagraph
												{
													Margin = new RichTextFrameThickness(5)
													,
													FlowDirection = data.OriginalTextFlowDirection
														// GreekFlow needs to match for RTF export
												}))
												{
													if (data.OriginalText != null)
													{
														using (listElement.AddScopedElement(new RichTextResourceLink { ResourceId = data.Reference.ResourceId, Reference = data.Reference.BibleReference, HasUnderline = false, FontColor = GuideSectionExportUtility.GrayColor }))
														{
															listElement.AddRange(data.OriginalText);
														}
													}
												}

											using (listElement.AddScopedElement(new RichTextTableCell { ColumnSpan = 15 }))
												using (listElement.AddScopedElement(new RichTextParagraph
												{
													Margin = new RichTextFrameThickness(5)
												}))
												{
													if (data.TranslatedText != null)
													{
														using (listElement.AddScopedElement(new RichTextResourceLink { ResourceId = data.Reference.ResourceId, Reference = data.Reference.BibleReference, HasUnderline = false, FontColor = GuideSectionExportUtility.GrayColor }))
														{
															listElement.AddRange(data.TranslatedText);
														}
													}
												}
										}
									}
								}
							}
						}
					}
				}

			}

			listElement.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
			return listElement;
		}

		/// <summary>
		/// Summary:
		///     Creates a new echoGuides UI display section that represents this object at its current
		///     state
		/// </summary>
		/// <returns>
		/// the preposition usage section
		/// </returns>
		protected override GuideSection OnCopy()
		{
			// The copy gets the same services but none of the loaded data, so it has to run its
			// work again.
			return new PrepositionUsageSection(
				m_resourceManager,
				m_libraryCatalog,
				m_resourceLists,
				m_reverseInterlinearManager,
				m_transliterationManager,
				m_preferencesSource);
		}

		/// <summary>
		/// Summary:
		///     Clears the section of any existing data.
		/// </summary>
		protected override void Clear()
		{
			// Only the selected preposition is cleared; the grammatical prepositions and language
			// name stay as they were.
			SelectedPreposition = null;
		}

		/// <summary>
		/// Summary:
		///     Starts a long running asynchronous worker action to retrieve the
		///     necessary data to display the section.
		/// </summary>
		/// <returns>
		/// the asynchronous work action
		/// </returns>
		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		/// <summary>
		/// Summary:
		///     Asynchronous worker action to retrieve the necessary data to display the section
		/// </summary>
		/// <param name="section">
		/// the preposition usage section
		/// </param>
		/// <returns>
		/// the asynchronous work action
		/// </returns>
		private static IEnumerable<AsyncAction> DoWork(PrepositionUsageSection section)
		{
			using (section.StartWorking())
			{
				LemmaReference lemma = ((WordGuideKey)section.Key).Lemma;
				ResourceManager resourceManager = section.m_resourceManager;

				LibraryCatalog libraryCatalog = section.m_libraryCatalog;
				ReverseInterlinearManager reverseInterlinearManager = section.m_reverseInterlinearManager;
				ResourceLists resourceLists = section.m_resourceLists;
				WordGuideKey keyWord = (WordGuideKey)section.Key;
				var preferencesSource = section.m_preferencesSource;

				// Set before leaving the UI thread, since the setter raises a property change and
				// the getter calls VerifyAccess.
				section.LemmaLanguageName = lemma.Language.Language;

				// From here on the work runs on the thread pool, so only the locals copied above
				// may be used, not the section's properties.
				yield return AsyncActions.SwitchToThreadPool;

				// One dictionary is shared across every hit of every preposition so alignment
				// columns for a verse can be reused by later hits.
				var dictBibleReferenceToAlignmentColumn = new Dictionary<BibleReference, ReadOnlyCollection<TextAlignmentColumnBase>>();

				// If no grammatical relationships resource is available for the lemma's language,
				// the work ends with nothing set and HasContent untouched.
				GrammaticalRelationshipsResource grammarRelationship = ResourceManagerUtility.OpenResource<GrammaticalRelationshipsResource>(resourceManager, resourceLists.GetPreferredGrammaticalRelationships(lemma.Language, ResourceFieldSet.ResourceId, AsyncWorkItem.Current));
				if (grammarRelationship == null)
					yield break;

				LemmaListResource lemmaList = LemmaUtility.GetLemmaList(grammarRelationship.ResourceId, lemma.Language, resourceLists, AsyncWorkItem.Current);
				if (lemmaList == null)
					yield break;

				// The lemma may be replaced by a form that matches the lemma list, so every lookup
				// after this line must use the converted value.
				lemma = LemmaUtility.ConvertIfNecessary(lemma, keyWord.WordNumber, lemmaList, resourceLists, AsyncWorkItem.Current);

				// Hits are limited to the reference range selected in the parent guide.
				ReadOnlyCollection<GrammaticalPreposition> collPrep = grammarRelationship.GetLemmaHitsByPreposition(lemma, section.Parent.SelectedReferenceRange, AsyncWorkItem.Current);

				ReverseInterlinearResource reverseSource = SectionsUtility.OpenSectionReverseInterlinear(keyWord.SourceResourceId, lemma.Language, reverseInterlinearManager, resourceManager, resourceLists, AsyncWorkItem.Current);
				// The reverse interlinear must be a Bible resource, because the reference
				// supersets are later cast to BibleReference.
				if (reverseSource == null || !(reverseSource.DataType is BibleDataType))
					yield break;

				ReadOnlyCollection<DataTypeReference> collReferenceVerseSupersets = reverseSource.GetReferenceSupersets();

				Resource textSource = resourceManager.OpenResource(grammarRelationship.GetAssociatedResourceId());
				// Sized to the preposition count; cancellation may stop the loop early and leave
				// the list shorter.
				var buildList = new List<GrammaticalPrepositionData>(collPrep.Count);

				foreach (GrammaticalPreposition preposition in collPrep.UntilCanceled())
				{
					string strGlosses = StringUtility.Join(lemmaList.GetGlosses(preposition.Lemma, AsyncWorkItem.Current), ", ");
					var caseList = new List<GrammaticalPrepositionCaseModel>();

					IEnumerable<GrammaticalHit> collPrepSorted = preposition.Usages;
					// Cases are taken distinct and ordered, so each case becomes one group even
					// when several usages share it.
					foreach (String strCase in collPrepSorted.Select(h => h.Case).Distinct().Order().UntilCanceled())
					{
						var hitList = new List<GrammaticalHitModel>();

						// Hits within a case are ordered by their earliest reference; a hit with
						// no references sorts by a null first reference.
						foreach (GrammaticalHit hit in collPrepSorted.Where(u => u.Case == strCase).OrderBy(u => u.References.Order().FirstOrDefault()).UntilCanceled())
						{
							GrammaticalHitModel data = GrammarUtility.CreateGrammaticalHits(AsyncWorkItem.Current, libraryCatalog, reverseSource, hit, collReferenceVerseSupersets.Cast<BibleReference>(), textSource, dictBibleReferenceToAlignmentColumn);
							// Hits that CreateGrammaticalHits cannot build a model for are
							// dropped, so a case can end up with an empty hit list.
							if (data != null)
							{
								hitList.Add(data);
							}
						}
						caseList.Add(new GrammaticalPrepositionCaseModel(strCase, hitList));
					}

					buildList.Add(new GrammaticalPrepositionData(
						preposition,
						caseList,
						strGlosses,
						PronunciationUtility.GetPronunciation(preferencesSource, libraryCatalog, resourceManager, preposition.Lemma)));
				}
				// Everything above ran on the thread pool; the section's properties check access
				// with VerifyAccess, so they must not be touched until this switch.
				yield return AsyncActions.SwitchToSyncContext;

				// Models are built only after switching back to the sync context, because the
				// property setter calls SetPropertyField and raises change notification for the
				// UI.
				section.GrammaticalPrepositions = buildList
					.Select(d => new GrammaticalPrepositionModel(d.Preposition.Lemma, d.Preposition.Case, d.Cases, d.Glosses, d.Pronunciation, resourceManager, section.m_transliterationManager)).ToList().AsReadOnly();

				// HasContent follows whether any preposition came back; a word with no preposition
				// hits leaves the section empty rather than showing an empty chart.
				section.HasContent = section.GrammaticalPrepositions.Any();
			}
		}
	}
}
