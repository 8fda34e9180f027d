/*
 * Builds a word-by-word view of a Bible reference's original-language text from morphologically
 * tagged resources or reverse interlinears, and exports that view as rich text. OnStartWork runs
 * DoWork, which finds the candidate resources on the thread pool. It then returns to the UI thread
 * to publish them, pick a selection and run the matching text pipeline. That pipeline creates one
 * WordByWordVerseModel per verse and afterwards their original words. A later selection change
 * goes through UpdateText, which cancels running work and starts a pipeline tracked by
 * m_workToken. View settings change a shared part-of-speech set and a change flag, are acted on
 * when the settings panel closes, and are saved to and read from XML along with per-verse
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
using Sytato.DigitalLibrary.Resources.RichText;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Every property setter calls VerifyAccess, so state is changed only on the owning thread. The
	/// static pipelines read section state after switching to the sync context, do lookups on the
	/// thread pool, and switch back before assigning results.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class WordByWordSection : GuideSection
	{
		/// <summary>
		/// Caps the verse models built per update in both pipelines. The standard pipeline stops
		/// once its list holds 15. The reverse-interlinear pipeline takes the first 15 intersecting
		/// verses. A reference spanning 20 verses therefore shows 15.
		/// </summary>
		const int c_nMaxVerseCount = 15;
		/// <summary>
		/// Applied by SetDefaultViewSettings; the threshold setter ignores values of zero or less,
		/// so this stays in force if a bad value is assigned.
		/// </summary>
		const int c_nDefaultLemmaCountThreshold = 30;
		
		/// <summary>
		/// XML names shared by OnSave and InitializeFromXml; a change to one side without the other
		/// leaves saved sections unreadable or partly ignored.
		/// </summary>
		const string c_strSettings = "settings";
		const string c_strSelectedPartsOfSpeech = "selected-parts-of-speech";
		const string c_strPartOfSpeech = "part-of-speech";
		const string c_strName = "name";
		const string c_strVerses = "verses";

		/// <summary>
		/// Property names taken from expressions, used for change notification. Several are also
		/// the attribute names of the saved settings element, so renaming ShowAllWords,
		/// LemmaOccurrenceCountThreshold, ShowAllPartsOfSpeech or SelectedResource changes the XML
		/// format.
		/// </summary>
		public static readonly string ReferenceProperty         = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.Reference);
		public static readonly string ResourcesProperty         = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.Resources);
		public static readonly string SelectedResourceProperty  = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.SelectedResource);
		public static readonly string SelectedResourceTitleProperty = ExpressionUtility.GetPropertyName((WordByWordSection x) => x.SelectedResourceTitle);
		public static readonly string SelectedResourceAbbreviatedTitleProperty = ExpressionUtility.GetPropertyName((WordByWordSection x) => x.SelectedResourceAbbreviatedTitle);
		public static readonly string ResourceSelectorProperty  = ExpressionUtility.GetPropertyName((WordByWordSection x) => x.ResourceSelector);
		public static readonly string VerseModelProperty        = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.VerseModels);
		public static readonly string RichTextContentUnitsProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.RichTextContentUnits);
		public static readonly string ShowAllWordsProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowAllWords);
		public static readonly string ShowAllPartsOfSpeechProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowAllPartsOfSpeech);
		public static readonly string ShowPartOfSpeechVerbProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowPartOfSpeechVerb);
		public static readonly string ShowPartOfSpeechNounProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowPartOfSpeechNoun);
		public static readonly string ShowPartOfSpeechAdjectiveProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowPartOfSpeechAdjective);
		public static readonly string ShowPartOfSpeechAdverbProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowPartOfSpeechAdverb);
		public static readonly string ShowPartOfSpeechPronounProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowPartOfSpeechPronoun);
		public static readonly string ShowPartOfSpeechPrepositionProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowPartOfSpeechPreposition);
		public static readonly string ShowPartOfSpeechConjunctionProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.ShowPartOfSpeechConjunction);
		public static readonly string LemmaOccurrenceCountThresholdProperty = ExpressionUtility.GetPropertyName((WordByWordSection s) => s.LemmaOccurrenceCountThreshold);

		/// <summary>
		/// The part-of-speech set must exist before SetDefaultViewSettings runs. Each
		/// ShowPartOfSpeech* setter it calls goes through UpdatePartOfSpeech, which adds to that
		/// set.
		/// </summary>
		public WordByWordSection(IGuideServices guideServices)
		{
			m_guideServices = guideServices;

			m_setSelectedPartsOfSpeech = new HashSet<GenericPartOfSpeech>();

			// Create and hookup the resource selector view-model
			LibraryCatalog lcatalog = guideServices.LibraryCatalog;

			// Supplies the selector with a single-resource provider built from catalog info for
			// the current selection's id.
			Func<ResourceListProvider> fnGetCurrentResourceListProvider =
				() => guideServices.LibraryCatalog.GetResourceInfo(SelectedResource.ResourceId, ResourceListSingleProvider.RequiredFields).IfNotNull(info => new ResourceListSingleProvider(info));

			// Runs when the selector adds a provider. It selects the Resources entry whose id
			// equals the provider's first sorted id; with no match the selection becomes null. It
			// then copies the provider's titles for display.
			Action<ResourceListProvider> fnResourceListProviderAdded = rlp =>
			{
				SetSelectedResource(Resources.Where(r => r.ResourceId == rlp.GetSortedResourceIds(WorkState.None).FirstOrDefault()).FirstOrDefault());
				SelectedResourceTitle = rlp.IfNotNull(x => x.Title);
				SelectedResourceAbbreviatedTitle = rlp.IfNotNull(x => x.AbbreviatedTitle);
			};

			// The selector lists resources in the current Resources order, which DoWork sets from
			// the preferred-resource query.
			Func<IEnumerable<string>> fnSortResourceIds = () =>
			{
				return Resources.Select(r => r.ResourceId);
			};

			m_resourceSelector = new ResourceIdResourceListProviderSelectorViewModel(lcatalog,
				fnGetCurrentResourceListProvider,
				fnResourceListProviderAdded,
				fnSortResourceIds);

			SetDefaultViewSettings();
		}

		/// <summary>
		/// Fixed identifier, unlike the localized Title; SortTitle is likewise a fixed string.
		/// </summary>
		public override string Name
		{
			get { return "WordByWord"; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelWordByWordSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelWordByWordSectionDescription; }
		}

		public override string SortTitle
		{
			get { return "Word by Word"; }
		}

		public override bool AcceptsNotes
		{
			get { return false; }
		}

		public override int Version
		{
			get { return 1; }
		}

		/// <summary>
		/// Casts the guide key's reference. Key support is limited to Bible reference keys and
		/// sermon themes flagged as Bible-reference themes (see OnSupportsKind and OnSupportsKey).
		/// </summary>
		public BibleReference Reference
		{
			get { return (BibleReference)Key.Reference; }
		}

		public ReadOnlyCollection<WordByWordResource> Resources
		{
			get { return m_listResources; }
			set
			{
				VerifyAccess();

				SetPropertyField(ResourcesProperty, value, ref m_listResources);
			}
		}

		public WordByWordResource SelectedResource
		{
			get { return m_selectedResource; }
			set
			{
				VerifyAccess();

				// The saved id tracks each new selection, so a later rebuild in DoWork restores
				// it. A null selection clears the saved id.
				if (SetPropertyField(SelectedResourceProperty, value, ref m_selectedResource))
				{
					// A change of selection restarts the verse build for the new resource through
					// UpdateText.
					m_strSavedSelectedResourceId = SelectedResource.IfNotNull(x => x.ResourceId);
					UpdateText();
				}
			}
		}

		/// <summary>
		/// Goes through the property only on a real change, so re-choosing the current resource
		/// neither rebuilds nor marks the section as changed.
		/// </summary>
		private void SetSelectedResource(WordByWordResource resource)
		{
			if (resource != SelectedResource)
			{
				SelectedResource = resource;
				SetNeedsSavingWithMinorChanges();
			}
		}

		/// <summary>
		/// Set only by the selector callback in the constructor, for display of the chosen
		/// provider.
		/// </summary>
		public string SelectedResourceTitle
		{
			get
			{
				VerifyAccess();
				return m_strSelectedResourceTitle;
			}
			set { SetPropertyField(SelectedResourceTitleProperty, value, ref m_strSelectedResourceTitle); }
		}

		public string SelectedResourceAbbreviatedTitle
		{
			get
			{
				VerifyAccess();
				return m_strSelectedResourceAbbreviatedTitle;
			}
			set { SetPropertyField(SelectedResourceAbbreviatedTitleProperty, value, ref m_strSelectedResourceAbbreviatedTitle); }
		}

		public ResourceListProviderSelectorViewModel ResourceSelector
		{
			get
			{
				VerifyAccess();
				return m_resourceSelector;
			}
		}

		public ReadOnlyCollection<WordByWordVerseModel> VerseModels
		{
			get { return m_listVerseModels; }
			set
			{
				VerifyAccess();

				SetPropertyField(VerseModelProperty, value, ref m_listVerseModels);
			}
		}

		public ReadOnlyCollection<RichTextContentUnitOld> RichTextContentUnits
		{
			get { return m_listRichTextContentUnits; }
			set
			{
				VerifyAccess();

				SetPropertyField(RichTextContentUnitsProperty, value, ref m_listRichTextContentUnits);
			}
		}

		/// <summary>
		/// Only flags the change; the rebuild waits for OnSettingsClose.
		/// </summary>
		public bool ShowAllWords
		{
			get { return m_bShowAllWords; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowAllWordsProperty, value, ref m_bShowAllWords))
				{
					m_bHaveSettingsChanged = true;
				}
			}
		}

		/// <summary>
		/// Turning this on clears all seven specific flags. Each of those setters then removes its
		/// part from the set, and because they become false they do not touch this property again.
		/// Turning it off leaves the specific flags as they are. Together with the specific setters
		/// this keeps "all" and any specific part from being true at once.
		/// </summary>
		public bool ShowAllPartsOfSpeech
		{
			get { return m_bShowAllPartsOfSpeech; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowAllPartsOfSpeechProperty, value, ref m_bShowAllPartsOfSpeech))
				{
					m_bHaveSettingsChanged = true;
					if (m_bShowAllPartsOfSpeech)
					{
						ShowPartOfSpeechAdjective = false;
						ShowPartOfSpeechAdverb = false;
						ShowPartOfSpeechConjunction = false;
						ShowPartOfSpeechNoun = false;
						ShowPartOfSpeechPreposition = false;
						ShowPartOfSpeechPronoun = false;
						ShowPartOfSpeechVerb = false;
					}
				}
			}
		}

		/// <summary>
		/// The order matters: the field changes first, then the shared set, and only a true value
		/// turns ShowAllPartsOfSpeech off. The six sibling setters below follow the same pattern
		/// for their parts.
		/// </summary>
		public bool ShowPartOfSpeechVerb
		{
			get { return m_bShowPartOfSpeechVerb; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowPartOfSpeechVerbProperty, value, ref m_bShowPartOfSpeechVerb))
				{
					UpdatePartOfSpeech(GenericPartOfSpeech.Verb, value);
					if (m_bShowPartOfSpeechVerb)
					{
						ShowAllPartsOfSpeech = false;
					}
				}
			}
		}

		 /// <summary>
		 /// Produces a section heading and the selected resource's name. For each verse it adds a
		 /// gray two-row table: the reference across both columns, then the original text linked to
		 /// its resource, with the filtered translation beside it when the verse has a translated
		 /// range. Expanded verses add a block quote of their words.
		 /// </summary>
		 protected override IEnumerable<Sytato.RichText.RichTextElement> ExportToRichTextCore(IWorkState workState)
		 {
			 List<Sytato.RichText.RichTextElement> listRichTextContent = new List<Sytato.RichText.RichTextElement>();

			 if (VerseModels != null)
			 {
				listRichTextContent.AddRange(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

				using (listRichTextContent.AddScopedElement(new RichTextParagraph { KeepWithNext = true }))
					listRichTextContent.Add(new RichTextRun { Text = SelectedResource.Name });
				foreach (WordByWordVerseModel model in VerseModels)
				{
					using (listRichTextContent.AddScopedElement(new RichTextSection { BackgroundColor = GuideSectionExportUtility.LightGrayColor }))
					{
						using (listRichTextContent.AddScopedElement(new RichTextTable()))
						{
							using (listRichTextContent.AddScopedElement(new RichTextTableRow { KeepRowsTogether = true }))
							{
								using (listRichTextContent.AddScopedElement(new RichTextTableCell {ColumnSpan = 2}))
								using (listRichTextContent.AddScopedElement(new RichTextParagraph()))
									listRichTextContent.AddRange(DataTypeUtility.RenderRichTextCurrentCulture(model.Reference, DataTypeRenderStyle.Abbreviated));
							}

							using (listRichTextContent.AddScopedElement(new RichTextTableRow { KeepRowsTogether = true }))
							{
								using (listRichTextContent.AddScopedElement(new RichTextTableCell()))
								using (listRichTextContent.AddScopedElement(new RichTextParagraph { KeepWithNext = true, BackgroundColor = GuideSectionExportUtility.LightGrayColor }))
								{
									listRichTextContent.AddRange(model.OriginalText.Select(content => content.RichTextRun).Cast<RichTextElement>());
									listRichTextContent.Add(new RichTextRun { Text = " | "});
									// The link points at the first reference of the original
									// milestone range and is labelled with the resource's
									// abbreviated name.
									using (listRichTextContent.AddScopedElement(new RichTextResourceLink { ResourceId = model.OriginalMilestoneRange.Resource.ResourceId, Reference = model.OriginalMilestoneRange.References.First() }))
										listRichTextContent.Add(new RichTextRun { Text = model.Resource.AbbreviatedName });
								}
								if (model.TranslatedMilestoneRange != null)
								{
									// Keeps content of the "bible" field and applies the
									// interlinear top-line filter. It then removes every element
									// other than runs, tabs and resource links (the callback is
									// true for those removed), and strips margins, indents, bold
									// and italic so the cell matches the original-text cell.
									var richTextFilterChain = new RichTextFilterChain
									{
										Filters =
										{
											new RichTextIncludeFieldsFilter
											{
												Fields = { "bible" }
											},
											new RichTextInterlinearTopLineFilter
											{								
											},
											new RichTextRemoveElementsFilter
											{
												RemoveElementCallback = elem => !(elem is RichTextRun) && !(elem is RichTextTab) && !(elem is RichTextResourceLink)
											},
											new RichTextFormattingFilter
											{
												AllowMargin = false,
												AllowFontItalic = false,
												AllowFontBold = false,
												AllowTextIndent = false
											}
										}
									};

									using (listRichTextContent.AddScopedElement(new RichTextTableCell()))
									using (listRichTextContent.AddScopedElement(new RichTextParagraph { KeepWithNext = true, BackgroundColor = GuideSectionExportUtility.LightGrayColor }))
									{
										listRichTextContent.AddRange(richTextFilterChain.Execute(model.TranslatedMilestoneRange.TextRange.GetRichTextContent(workState)));
										// Drops the final element of the filtered translation
										// before the separator and the translated-resource link
										// are appended.
										listRichTextContent.Remove(listRichTextContent.Last());
										listRichTextContent.Add(new RichTextRun { Text = " | " });
										using (listRichTextContent.AddScopedElement(new RichTextResourceLink { ResourceId = model.TranslatedMilestoneRange.Resource.ResourceId, Reference = model.TranslatedMilestoneRange.References.First() }))
											listRichTextContent.Add(new RichTextRun { Text = model.TranslatedResourceName });
									}
								}
							}
						}
					}

					if (model.IsExpanded)
					{
						using (listRichTextContent.AddScopedElement(new RichTextBlockQuote()))
						{
							if (model.OriginalWords != null)
							{
								// Word rows sit flush left; lemma-only rows for collapsed single
								// words are indented 16 units. Both have 2 units above and below.
								RichTextFrameThickness wordsMargin = new RichTextFrameThickness(0, 2, 0, 2);
								RichTextFrameThickness expansiveMargin = new RichTextFrameThickness(16, 2, 0, 2);

								foreach (WordDisplayBase wordDisplayBase in model.OriginalWords)
								{
									var wordDisplayBaseSingle = wordDisplayBase as WordDisplaySingle;
									var wordDisplaySeries = wordDisplayBase as WordDisplaySeries;
									// Brings both display kinds to one sequence of single words: a
									// single display yields itself, a series yields its non-null
									// members, and any other kind yields nothing.
									var wordDisplays = wordDisplayBaseSingle != null ? wordDisplayBaseSingle.Enumerate() :
											  wordDisplaySeries != null ? wordDisplaySeries.WordDisplays.WhereNotNull() :
											  Enumerable.Empty<WordDisplaySingle>();

									using (listRichTextContent.AddScopedElement(new RichTextParagraph { KeepWithNext = true, Margin = wordsMargin, BackgroundColor = GuideSectionExportUtility.LightGrayColor }))
									{
										listRichTextContent.Add(new RichTextRun { Text = wordDisplayBase.Text + " ", FontBold = true });
										// An expanded word adds its transliteration and the
										// reverse-interlinear text of its first single word, if it
										// has one.
										if (wordDisplayBase.IsExpanded)
										{
											listRichTextContent.AddRange(wordDisplayBase.Transliteration);
											var firstWordDisplaySingle = wordDisplays.FirstOrDefault();
											if (firstWordDisplaySingle != null)
												listRichTextContent.AddRange(CreateReverseInterlinearExport(firstWordDisplaySingle));
										}
									}
								
									if (wordDisplayBase.IsExpanded)
									{
										foreach (WordDisplaySingle singleWordDisplay in wordDisplays)
										{
											// Expanded single words get the full detail block;
											// collapsed ones get only an indented link to their
											// lemma.
											if (singleWordDisplay.IsExpanded)
												listRichTextContent.AddRange(CreateRichTextSpeechPartsExport(singleWordDisplay, PageSize));
											else
											{
												using (listRichTextContent.AddScopedElement(new RichTextParagraph { KeepWithNext = true, Margin = expansiveMargin, BackgroundColor = GuideSectionExportUtility.LightGrayColor }))
												{
													using (listRichTextContent.AddScopedElement(new RichTextResourceLink { IsLink = true, Reference = singleWordDisplay.WordModel.Lemma }))
														listRichTextContent.Add(new RichTextRun { Text = singleWordDisplay.WordModel.LemmaText });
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

			 return listRichTextContent;
		 }

		 /// <summary>
		 /// Begins with a space run so the interlinear text is set apart from the transliteration
		 /// before it. Pre-text, text and post-text are appended in that order, each only when
		 /// non-null. Without a hit model the result is just the space.
		 /// </summary>
		 private static IEnumerable<RichTextElement> CreateReverseInterlinearExport(WordDisplaySingle wdSingle)
		 {
			 List<RichTextElement> listRichTextContent = new List<RichTextElement>
			{
				new RichTextRun
				{
					Text = " "
				}
			};

			 if (wdSingle.ReverseInterlinearHitModel != null)
			 {
				if (wdSingle.ReverseInterlinearHitModel.PreText != null)
					 listRichTextContent.AddRange(wdSingle.ReverseInterlinearHitModel.PreText);

				 if (wdSingle.ReverseInterlinearHitModel.Text != null)
					 listRichTextContent.AddRange(wdSingle.ReverseInterlinearHitModel.Text);
				
				 if (wdSingle.ReverseInterlinearHitModel.PostText != null)
					listRichTextContent.AddRange(wdSingle.ReverseInterlinearHitModel.PostText);
			 }

			 return listRichTextContent;
		 }

		 /// <summary>
		 /// Builds a word's detail block in this order: a one-row table with lemma link,
		 /// transliteration and bold glosses on the left and the density chart on the right; then
		 /// the morphology links; the word sense; the see-also resource links; and notes when
		 /// present.
		 /// </summary>
		 private static IEnumerable<RichTextElement> CreateRichTextSpeechPartsExport(WordDisplaySingle wdSingle, Size pageSize)
		 {
			 var listRichTextSpeechPartsContent = new List<RichTextElement>();

			 // Display Lemma, Transliteration, Glosses, and Density Bar Chart
			 using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextBlockQuote()))
			 using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextTable()))
			 using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextTableRow { KeepRowsTogether = true }))
			 {
				 using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextTableCell()))
				 using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextParagraph { KeepWithNext = true }))
				 {
					 if (wdSingle.WordModel.Lemma != null)
					 {
						 using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextGuideLink { Lemma = wdSingle.WordModel.Lemma }))
							 listRichTextSpeechPartsContent.Add(new RichTextRun { Text = wdSingle.WordModel.LemmaText });

						 listRichTextSpeechPartsContent.Add(new RichTextRun { Text = " " });
					 }

					 if (wdSingle.WordModel.Transliteration != null)
						 listRichTextSpeechPartsContent.AddRange(wdSingle.WordModel.Transliteration);

					 listRichTextSpeechPartsContent.Add(new RichTextRun { Text = " " });
					 listRichTextSpeechPartsContent.Add(new RichTextRun {Text = wdSingle.WordModel.Glosses, FontBold = true});
				 }
				 using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextTableCell()))
				 using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextParagraph { TextAlignment = RichTextAlignment.Right, KeepWithNext = true }))
				 {
					 if (wdSingle.WordModel.DensityModel != null)
					 {
						 BitmapSource bitmap = wdSingle.WordModel.DensityModel.GetBitmap();
						 if (bitmap != null)
						{
							Size szeImage = new Size(bitmap.Width, bitmap.Height);
							// The chart keeps its bitmap but is sized through ScaleUniformToFit
							// against pageSize, so its width and height never come from the bitmap
							// alone.
							SizeUtility.ScaleUniformToFit(ref szeImage, pageSize);
							listRichTextSpeechPartsContent.Add(new RichTextBitmap { Bitmap = bitmap, Width = szeImage.Width, Height = szeImage.Height });
						}
					}
				}
			}

			// MorphologyComparison
			var listMorphResources = new List<RichTextElement>();
			// Common and variation morphs go into one list, each link followed by a ", " run. For
			// two morphs this gives link, ", ", link, ", " before the trailing separator is
			// removed below.
			if (wdSingle.WordModel.MorphologyComparison.CommonMorphs != null)
			{
				foreach (MorphFieldReference morphField in wdSingle.WordModel.MorphologyComparison.CommonMorphs)
				{
					if (morphField != null)
					{
						using (listMorphResources.AddScopedElement(new RichTextResourceLink {IsLink = true, Reference = morphField}))
							listMorphResources.AddRange(DataTypeUtility.RenderRichTextCurrentCulture(morphField, DataTypeRenderStyle.IdentifierFriendlyName));
						listMorphResources.Add(new RichTextRun { Text = ", " });
					}
				}
			}

			if (wdSingle.WordModel.MorphologyComparison.VariationMorphs != null)
			{
				foreach (MorphFieldReference morphField in wdSingle.WordModel.MorphologyComparison.VariationMorphs)
				{
					if (morphField != null)
					{
						using (listMorphResources.AddScopedElement(new RichTextResourceLink { IsLink = true, Reference = morphField }))
							listMorphResources.AddRange(DataTypeUtility.RenderRichTextCurrentCulture(morphField, DataTypeRenderStyle.IdentifierFriendlyName));
						listMorphResources.Add(new RichTextRun { Text = ", " });
					}
				}
			}

			// Remove the trailing comma from the display
			if ((listMorphResources.Count > 0) && (listMorphResources.Last() is RichTextRun))
			{
				RichTextRun morphRun = listMorphResources.Last() as RichTextRun;
				if ((morphRun != null) && (morphRun.Text.Equals(", ")))
					listMorphResources.Remove(listMorphResources.Last());
			}

			// Display the common/variant morph listings
			using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextBlockQuote()))
			using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextParagraph { KeepWithNext = true }))
				listRichTextSpeechPartsContent.AddRange(listMorphResources);

			// WordSense
			var wordSense = wdSingle.WordModel.WordSense;
			if (wordSense != null)
			{
				using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextBlockQuote()))
				using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextParagraph()))
					listRichTextSpeechPartsContent.AddRange(SectionResultsUtility.CreateWordSenseRichText(wordSense, null));
			}

			// See Also links for the single word's speech parts
			using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextBlockQuote()))
			{
				// Only links with both a resource id and a position are exported; the position is
				// written in its saved string form.
				if (wdSingle.WordModel.ResourceLinkCollection.Items != null)
				{
					foreach (ResourceLink resourceLink in wdSingle.WordModel.ResourceLinkCollection.Items)
					{
						if ((resourceLink.ResourceId != null) && (resourceLink.ResourcePosition != null))
						{
							using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextParagraph()))
							{
								using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextResourceLink { IsLink = true, ResourceId = resourceLink.ResourceId, Position = resourceLink.ResourcePosition.SaveToString() }))
									listRichTextSpeechPartsContent.Add(new RichTextRun { Text = resourceLink.ResourceTitle });

								if (resourceLink.Description != null)
									listRichTextSpeechPartsContent.Add(new RichTextRun { Text = " " + resourceLink.Description });
							}
						}
					}
				}
			}

			// Notes for the single word's speech parts
			if (wdSingle.Notes != null)
			{
				var block = wdSingle.Notes;
				using (listRichTextSpeechPartsContent.AddScopedElement(new RichTextBlockQuote()))
					listRichTextSpeechPartsContent.AddRange(GuideSectionExportUtility.CreateNotesSection(block));
			}

			return listRichTextSpeechPartsContent;
		 }

		/// <summary>
		/// Keeps the shared set in step with a flag. It marks settings as changed and assigns the
		/// section's set to every current verse model. The setters call this only after their field
		/// really changed, so adds and removes stay balanced.
		/// </summary>
		private void UpdatePartOfSpeech(GenericPartOfSpeech partOfSpeech, bool bIsSelected)
		{
			if (bIsSelected)
				m_setSelectedPartsOfSpeech.Add(partOfSpeech);
			else
				m_setSelectedPartsOfSpeech.Remove(partOfSpeech);

			m_bHaveSettingsChanged = true;

			// Update each verse's part-of-speech list.
			if (VerseModels != null)
			{
				foreach (WordByWordVerseModel model in VerseModels)
					model.SelectedPartsOfSpeech = m_setSelectedPartsOfSpeech;
			}
		}

		public bool ShowPartOfSpeechNoun
		{
			get { return m_bShowPartOfSpeechNoun; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowPartOfSpeechNounProperty, value, ref m_bShowPartOfSpeechNoun))
				{
					UpdatePartOfSpeech(GenericPartOfSpeech.Noun, value);
					if (m_bShowPartOfSpeechNoun)
					{
						ShowAllPartsOfSpeech = false;
					}
				}
			}
		}

		public bool ShowPartOfSpeechAdjective
		{
			get { return m_bShowPartOfSpeechAdjective; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowPartOfSpeechAdjectiveProperty, value, ref m_bShowPartOfSpeechAdjective))
				{
					UpdatePartOfSpeech(GenericPartOfSpeech.Adjective, value);
					if (m_bShowPartOfSpeechAdjective)
					{
						ShowAllPartsOfSpeech = false;
					}
				}
			}
		}

		public bool ShowPartOfSpeechAdverb
		{
			get { return m_bShowPartOfSpeechAdverb; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowPartOfSpeechAdverbProperty, value, ref m_bShowPartOfSpeechAdverb))
				{
					UpdatePartOfSpeech(GenericPartOfSpeech.Adverb, value);
					if (m_bShowPartOfSpeechAdverb)
					{
						ShowAllPartsOfSpeech = false;
					}
				}
			}
		}

		public bool ShowPartOfSpeechPronoun
		{
			get { return m_bShowPartOfSpeechPronoun; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowPartOfSpeechPronounProperty, value, ref m_bShowPartOfSpeechPronoun))
				{
					UpdatePartOfSpeech(GenericPartOfSpeech.Pronoun, value);
					if (m_bShowPartOfSpeechPronoun)
					{
						ShowAllPartsOfSpeech = false;
					}
				}
			}
		}

		public bool ShowPartOfSpeechPreposition
		{
			get { return m_bShowPartOfSpeechPreposition; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowPartOfSpeechPrepositionProperty, value, ref m_bShowPartOfSpeechPreposition))
				{
					UpdatePartOfSpeech(GenericPartOfSpeech.Preposition, value);
					if (m_bShowPartOfSpeechPreposition)
					{
						ShowAllPartsOfSpeech = false;
					}
				}
			}
		}

		public bool ShowPartOfSpeechConjunction
		{
			get { return m_bShowPartOfSpeechConjunction; }
			set
			{
				VerifyAccess();

				if (SetPropertyField(ShowPartOfSpeechConjunctionProperty, value, ref m_bShowPartOfSpeechConjunction))
				{
					UpdatePartOfSpeech(GenericPartOfSpeech.Conjunction, value);
					if (m_bShowPartOfSpeechConjunction)
					{
						ShowAllPartsOfSpeech = false;
					}
				}
			}
		}

		/// <summary>
		/// Values of zero or less are ignored without notification; setting 0 leaves the earlier
		/// value, such as 30. A real change turns ShowAllWords off so that the threshold takes
		/// effect.
		/// </summary>
		public int LemmaOccurrenceCountThreshold
		{
			get { return m_nLemmaOccurrenceCountThreshold; }
			set
			{
				VerifyAccess();

				if (value > 0 && SetPropertyField(LemmaOccurrenceCountThresholdProperty, value, ref m_nLemmaOccurrenceCountThreshold))
				{
					ShowAllWords = false;
					m_bHaveSettingsChanged = true;
				}
			}
		}

		public override bool HasSettings
		{
			get { return true; }
		}

		/// <summary>
		/// The section offers itself only when at least one morphology resource is listed.
		/// </summary>
		public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
		{
			return resourceLists.GetMorphResources(ResourceFieldSet.None).Count > 0;
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return
				kind == GuideKeyKind.BibleReference ||
				kind == GuideKeyKind.SermonTheme;
		}

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			return key.IsBibleReferenceTheme;
		}

		/// <summary>
		/// Drops the resource list and starts an empty per-verse settings store; the saved
		/// selection id and view settings are kept.
		/// </summary>
		protected override void Clear()
		{
			m_listResources = null;
			m_dictVerseModelSavedSettings = new Dictionary<string, WordByWordVerseModelSavedSettings>();
		}

		/// <summary>
		/// Opening the panel resets the change flag, so OnSettingsClose rebuilds only for edits
		/// made during this session.
		/// </summary>
		protected override void OnSettingsOpen()
		{
			m_bHaveSettingsChanged = false;
		}

		/// <summary>
		/// Settings edits are batched: one minor save mark and one rebuild on close rather than one
		/// per toggle.
		/// </summary>
		protected override void OnSettingsClose()
		{
			if (m_bHaveSettingsChanged)
			{
				SetNeedsSavingWithMinorChanges();
				UpdateText();
			}
		}

		/// <summary>
		/// The copy carries view settings only; resources, selection and per-verse customizations
		/// are rebuilt or lost. The specific parts come after ShowAllPartsOfSpeech so that a true
		/// part turns "all" off, as in the source.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			var copy = new WordByWordSection(m_guideServices)
				{
					ShowAllWords = ShowAllWords,
					LemmaOccurrenceCountThreshold = LemmaOccurrenceCountThreshold,
					ShowAllPartsOfSpeech = ShowAllPartsOfSpeech,
					ShowPartOfSpeechVerb = ShowPartOfSpeechVerb,
					ShowPartOfSpeechNoun = ShowPartOfSpeechNoun,
					ShowPartOfSpeechAdjective = ShowPartOfSpeechAdjective,
					ShowPartOfSpeechAdverb = ShowPartOfSpeechAdverb,
					ShowPartOfSpeechPronoun = ShowPartOfSpeechPronoun,
					ShowPartOfSpeechPreposition = ShowPartOfSpeechPreposition,
					ShowPartOfSpeechConjunction = ShowPartOfSpeechConjunction
				};

			return copy;
		}

		protected override void InitializeFromKey(GuideKey key)
		{
		}

		/// <summary>
		/// Reads the section's one element. Without a settings child the defaults apply. Part flags
		/// are cleared, then the saved part list is applied onto a fresh set, and saved per-verse
		/// settings are kept for GetVerseSettings.
		/// </summary>
		protected override void InitializeFromXml(XmlReader reader)
		{
			if (reader.Read())
			{
				var element = XNode.ReadFrom(reader) as XElement;
				if (element == null) return;

				// Read settings
				var elemSettings = element.Element(c_strSettings);
				if (elemSettings != null)
				{
					// The explicit casts of XAttribute to int and bool throw when an attribute is
					// missing, so a settings element needs all three. The string cast yields null,
					// so the selection attribute is optional. The threshold is read before
					// ShowAllWords because a threshold change turns ShowAllWords off, and the
					// later read restores the saved value.
					LemmaOccurrenceCountThreshold = (int)elemSettings.Attribute(LemmaOccurrenceCountThresholdProperty);
					ShowAllWords = (bool)elemSettings.Attribute(ShowAllWordsProperty);
					ShowAllPartsOfSpeech = (bool)elemSettings.Attribute(ShowAllPartsOfSpeechProperty);
					m_strSavedSelectedResourceId = (string)elemSettings.Attribute(SelectedResourceProperty);

					// These are cleared to false here because it's too hard to clear them later
					// due to interdependencies (see the ShowPartOfSpeech* and ShowAllPartsOfSpeech setters).
					ShowPartOfSpeechVerb = false;
					ShowPartOfSpeechNoun = false;
					ShowPartOfSpeechAdjective = false;
					ShowPartOfSpeechAdverb = false;
					ShowPartOfSpeechPronoun = false;
					ShowPartOfSpeechPreposition = false;
					ShowPartOfSpeechConjunction = false;
				}
				else
				{
					SetDefaultViewSettings();
				}

				m_setSelectedPartsOfSpeech = new HashSet<GenericPartOfSpeech>();
				var elemSelectedPartsOfSpeech = element.Element(c_strSelectedPartsOfSpeech);
				if (elemSelectedPartsOfSpeech != null)
				{
					foreach (XAttribute attrWordPartElement in elemSelectedPartsOfSpeech.Elements(c_strPartOfSpeech).Select(e => e.Attribute(c_strName)))
					{
						string strWordPart = (string)attrWordPartElement;
						GenericPartOfSpeech part;
						// Names that do not parse and parts outside the seven handled cases are
						// skipped. A listed part turns ShowAllPartsOfSpeech off through its setter
						// even if the saved attribute was true.
						if (EnumUtility.TryParse(strWordPart, out part))
						{
							switch (part)
							{
								case GenericPartOfSpeech.Verb:
									ShowPartOfSpeechVerb = true;
									break;
								case GenericPartOfSpeech.Noun:
									ShowPartOfSpeechNoun = true;
									break;
								case GenericPartOfSpeech.Adjective:
									ShowPartOfSpeechAdjective = true;
									break;
								case GenericPartOfSpeech.Adverb:
									ShowPartOfSpeechAdverb = true;
									break;
								case GenericPartOfSpeech.Pronoun:
									ShowPartOfSpeechPronoun = true;
									break;
								case GenericPartOfSpeech.Preposition:
									ShowPartOfSpeechPreposition = true;
									break;
								case GenericPartOfSpeech.Conjunction:
									ShowPartOfSpeechConjunction = true;
									break;
								default:
									// Ignore other parts of speech
									break;
							}
						}
					}
				}

				var elemVerses = element.Element(c_strVerses);
				if (elemVerses != null)
				{
					// The dictionary is later looked up in GetVerseSettings by each verse's saved
					// reference string.
					m_dictVerseModelSavedSettings = WordByWordVerseModel.ReadSavedSettings(elemVerses);
				}
			}
		}

		/// <summary>
		/// Writes nothing for other options. Otherwise it writes a settings element (three
		/// attributes plus the optional selection), the selected part names, and each verse model's
		/// own saved state.
		/// </summary>
		protected override void OnSave(XmlWriter writer, GuideSectionXmlOptions options)
		{
			if (options == GuideSectionXmlOptions.Everything ||
			    options == GuideSectionXmlOptions.ConfigurationOnly)
			{
				// Save settings
				using (XmlWriterUtility.WriteScopedElement(writer, c_strSettings,
					ShowAllWordsProperty, XmlConvert.ToString(ShowAllWords),
					LemmaOccurrenceCountThresholdProperty, XmlConvert.ToString(LemmaOccurrenceCountThreshold),
					ShowAllPartsOfSpeechProperty, XmlConvert.ToString(ShowAllPartsOfSpeech)))
				{
					// XmlWriter needs attributes before any child content. Writing this inside the
					// scope, right after the element opens, adds it to the settings element
					// itself.
					if (SelectedResource != null)
						writer.WriteAttributeString(SelectedResourceProperty, SelectedResource.ResourceId);
				}

				if (m_setSelectedPartsOfSpeech != null)
				{
					using (XmlWriterUtility.WriteScopedElement(writer, c_strSelectedPartsOfSpeech))
					{
						foreach (GenericPartOfSpeech part in m_setSelectedPartsOfSpeech)
							XmlWriterUtility.WriteElement(writer, c_strPartOfSpeech, c_strName, part.ToString());
					}
				}

				if (VerseModels != null)
				{
					using (XmlWriterUtility.WriteScopedElement(writer, c_strVerses))
					{
						foreach (WordByWordVerseModel model in VerseModels)
							model.Save(writer);
					}
				}
			}
		}

		/// <summary>
		/// DoWork is an iterator, so none of its body runs until the caller enumerates the returned
		/// actions.
		/// </summary>
		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		private static IEnumerable<AsyncAction> DoWork(WordByWordSection section)
		{
			// The working scope closes when the iterator finishes or its enumerator is disposed
			// early, such as on cancellation.
			using (section.StartWorking())
			{
				var guideKey = section.Key;
				var bibleReference = (BibleReference)guideKey.Reference;
				// Only a Bible reference key carries a source resource id; for a sermon theme key
				// it stays null, and the first resource is then chosen.
				var sourceTextResourceId = guideKey is BibleReferenceGuideKey ? ((BibleReferenceGuideKey)guideKey).SourceResourceId : null;
				var resourceLists = section.m_guideServices.ResourceLists;
				var libraryCatalog = section.m_guideServices.LibraryCatalog;
				var keyLinkManager = section.m_guideServices.KeyLinkManager;
				var resourceManager = section.m_guideServices.ResourceManager;

				// Find relevant Cydelix Syntactic Greek Texts milestones for the guide key's verse
				yield return AsyncActions.SwitchToThreadPool;
				// Tries two fixed resource ids in turn. If neither opens, the milestone list stays
				// null and is passed to every verse model as null.
				Resource resourceLstext = resourceManager.OpenResource("LLS:LSGNTSBL") ?? resourceManager.OpenResource("LLS:LEXHAMSGNT");
				ReadOnlyCollection<ResourceMilestone> listCydelixSyntacticGreekNtMilestones = null;
				if (resourceLstext != null)
				{
					listCydelixSyntacticGreekNtMilestones =
						ResourceMilestoneUtility.FindMilestones(resourceLstext, bibleReference, AsyncWorkItem.Current).
						ToReadOnlyCollection();
				}

				// Keeps morphology resources that list at least one language from
				// s_collOriginalLanguages, keyed by resource id for the lookups below.
				ReadOnlyCollection<ResourceInfo> listResources = resourceLists.GetMorphResources(s_fields);
				var dictResources = listResources
					.Where(info => info.Languages.Any(lang => s_collOriginalLanguages.Contains(lang)))
					.ToDictionary(item => item.ResourceId, item => item);

				KeyLinkQuery queryResources = new KeyLinkQuery(bibleReference) { ResourceIdLimit = dictResources.Keys };

				// Each key-link destination for the reference becomes a standard-resource entry
				// keyed by its resource id. ToDictionary requires each id to appear once, and the
				// indexer requires it to be among the filtered resources.
				var dictWordByWordResources = 
					keyLinkManager.
					GetKeyLinkDestinations(AsyncWorkItem.Current, queryResources).
					Select(milestone =>
						{
							ResourceInfo info = dictResources[milestone.Resource.ResourceId];
							return new WordByWordResource(milestone.Resource.ResourceId, info.Title, GetShortTitle(info));
						}).
						ToDictionary(item => item.ResourceId, item => item);

				yield return AsyncActions.AllowCancel;

				// Each reverse interlinear whose associated resource is in the catalog is stored
				// under that associated id. This replaces any standard entry for the same text, so
				// the text is offered once, through its interlinear. The associated info is added
				// to dictResources under the same id.
				foreach (ResourceInfo info in resourceLists.GetReverseInterlinearsForReference(bibleReference, s_fields, AsyncWorkItem.Current))
				{
					var resource = resourceManager.OpenResource(info.ResourceId) as ReverseInterlinearResource;

					if (resource != null)
					{
						var strAssociatedResourceId = resource.GetAssociatedResourceId();
						var infoAssociatedResource = libraryCatalog.GetResourceInfo(strAssociatedResourceId, s_fields);
						if (infoAssociatedResource.HasValue)
						{
							dictWordByWordResources[strAssociatedResourceId] = new WordByWordResource(info.ResourceId, info.Title, GetShortTitle(info), strAssociatedResourceId);
							dictResources[strAssociatedResourceId] = infoAssociatedResource.Value;
						}
					}
				}

				yield return AsyncActions.AllowCancel;

				// Query for the parallel resource ids
				ReadOnlyCollection<WordByWordResource> listWordByWordResources;
				if (dictWordByWordResources.Count > 0)
				{
					// Ranks the candidates by the user's preferred resources for the reference's
					// data type, restricted to their record ids. Ids the priority query does not
					// return are left out of Resources. Each returned id must be a key of
					// dictWordByWordResources, or the indexer throws.
					var listResourceInfos = libraryCatalog.GetResourceInfos(dictWordByWordResources.Keys, ResourceFieldSet.None);

					var queryPriority =
						new KeyLinkPriorityQuery(bibleReference.DataType)
						{
							ResourceLimit = new ResourceFilter
							{
								IncludeRules = new ResourceFilterRules
								{
									RecordIds = listResourceInfos.Select(info => info.RecordId),
								}
							}
						};

					var listPreferredResources =
						keyLinkManager.GetPreferredResourcesForDataType(AsyncWorkItem.Current, queryPriority);

					listWordByWordResources = listPreferredResources.Select(id => dictWordByWordResources[id.ResourceId]).ToList().AsReadOnly();
				}
				else
				{
					listWordByWordResources = ListUtility.CreateReadOnlyCollection<WordByWordResource>();
				}

				yield return AsyncActions.SwitchToSyncContext;

				// Assigned only after switching to the sync context, because the Resources setter
				// calls VerifyAccess.
				section.m_dictResourceInfos = dictResources;
				section.Resources = listWordByWordResources;
				section.m_cydelixSyntacticGreekNtMilestones = listCydelixSyntacticGreekNtMilestones;

				if (section.Resources.Count > 0)
				{
					section.HasContent = true;

					// Selection order: the saved id, falling back to the first resource; otherwise
					// the first resource when no source id exists; otherwise the resource whose id
					// or associated id equals the source id, falling back to the first. With a
					// source id S and Resources [A, R associated with S], R is chosen.
					if (!string.IsNullOrEmpty(section.m_strSavedSelectedResourceId))
						section.SelectedResource = section.Resources.Where(r => r.ResourceId == section.m_strSavedSelectedResourceId).FirstOrDefault()
						?? section.Resources.First();
					else if (string.IsNullOrEmpty(sourceTextResourceId))
						section.SelectedResource = section.Resources.First();
					else
						section.SelectedResource = section.Resources.Where(r => r.ResourceId == sourceTextResourceId || r.AssociatedResourceId == sourceTextResourceId).FirstOrDefault()
						?? section.Resources.First();

					// The requested resource may not have been in the resource selector's list: update it, and then restart the verse model update.
					yield return AsyncActions.AllowCancel;
					section.ResourceSelector.RefreshResourceListProviders();

					// Cancels the update held in m_workToken, such as one UpdateText started when
					// SelectedResource was set above. It then runs the matching pipeline inside
					// this work and checks its finished work item.
					AsyncWorkToken workToken = section.m_workToken;
					AsyncWorkTokenUtility.Cancel(ref workToken);

					AsyncWorkItem workItem;
					if (section.SelectedResource.Type == WordByWordResourceType.StandardResource)
						yield return AsyncActions.Execute(DoUpdateTextStandardResource(section), out workItem);
					else
						yield return AsyncActions.Execute(DoUpdateTextReverseInterlinear(section), out workItem);
					workItem.Verify();
				}
				else
				{
					section.HasContent = false;
				}
			}
		}

		/// <summary>
		/// Uses the catalog's abbreviated title and simulates one from the full title only when it
		/// is null or empty.
		/// </summary>
		private static string GetShortTitle(ResourceInfo info)
		{
			if (string.IsNullOrEmpty(info.AbbreviatedTitle))
				return ResourceUtility.SimulateAbbreviatedTitleIfNecessary(info.Title);
			else
				return info.AbbreviatedTitle;
		}

		/// <summary>
		/// First stops running work: through the cancel behavior when no token is held, otherwise
		/// through the token. It then starts the pipeline for the selection's type on the parent's
		/// work group and stores the new token by reference. With no selection nothing starts and
		/// the current verse models stay.
		/// </summary>
		private void UpdateText()
		{
			if (IsWorking && m_workToken == null)
				CancelBehavior.Execute(null);

			if (IsWorking && m_workToken != null)
				m_workToken.Cancel();

			if (SelectedResource != null)
			{
				if (SelectedResource.Type == WordByWordResourceType.StandardResource)
				{
					DispatcherAsyncWorker.Start(Parent.WorkGroup, DoUpdateTextStandardResource(this), ref m_workToken);
				}
				else
				{
					DispatcherAsyncWorker.Start(Parent.WorkGroup, DoUpdateTextReverseInterlinear(this), ref m_workToken);
				}
			}
		}

		/// <summary>
		/// Snapshots section state on the UI thread, opens the resource on the thread pool and
		/// looks for a matching reverse interlinear. It then builds one verse model per verse from
		/// the first verse up to the reference's last, at most 15. The models are published, and
		/// then each one's original words are created in turn.
		/// </summary>
		private static IEnumerable<AsyncAction> DoUpdateTextStandardResource(WordByWordSection section)
		{
			yield return AsyncActions.SwitchToSyncContext;

			var key = section.Key;
			var bibleReference = (BibleReference)key.Reference;
			var guideServices = section.m_guideServices;
			var resourceManager = guideServices.ResourceManager;
			var keyLinkManager = guideServices.KeyLinkManager;
			var resourceLists = guideServices.ResourceLists;
			var libraryCatalog = guideServices.LibraryCatalog;

			var contentExtractor = guideServices.RichTextContentExtractor;

			bool bShowAllPartsOfSpeech = section.ShowAllPartsOfSpeech;
			var setSelectedPartsOfSpeech = section.m_setSelectedPartsOfSpeech;
			var dictResources = section.m_dictResourceInfos;
			var actionChangeNotes = new Action<UndoableOperation>(section.Parent.ExecuteUndoableOperation);
			var workGroup = section.Parent.WorkGroup;

			var milestones = section.m_cydelixSyntacticGreekNtMilestones;
			var view = section.SelectedResource;
			var strResourceId = view.ResourceId;

			yield return AsyncActions.SwitchToThreadPool;

			Resource resource = resourceManager.OpenResource(strResourceId);
			// A resource that cannot be opened clears the view instead of keeping the previous
			// selection's verses.
			if (resource == null)
			{
				yield return AsyncActions.SwitchToSyncContext;

				section.VerseModels = null;
				yield break;
			}

			LanguageName? language = null;
			HashSet<MorphPartOfSpeech> setSpecificPartsOfSpeech = null;
			var listVerseModels = new List<WordByWordVerseModel>();

			// Check to see if there is an associated reverse interlinear
			ResourceInfo? resourceInfo = libraryCatalog.GetResourceInfo(strResourceId, new ResourceFieldSet(ResourceField.Traits));
			ResourceInfo? reverseInterlinearInfo = null;

			if (resourceInfo.HasValue)
			{
				ReadOnlyCollection<string> listTraits = resourceInfo.Value.Traits;
				// Only resources with a trait starting with this prefix are checked for a reverse
				// interlinear at the first verse; others get no alignment or associated text.
				bool fHasTrait = listTraits.Any(t => t.StartsWith("supports-wn"));

				if (fHasTrait)
				{
					reverseInterlinearInfo = resourceLists.GetReverseInterlinearForSourceTextIdAndReference(
						strResourceId, bibleReference.FirstVerse, ResourceFieldSet.ResourceId, AsyncWorkItem.Current);
				}
			}

			string strGuideResourceId = null;
			ReverseInterlinearResource reverse = null;
			string strAssociatedResourceAbbreviatedName = null;
			Resource associatedResource = null;

			if (reverseInterlinearInfo.HasValue)
			{
				strGuideResourceId = reverseInterlinearInfo.Value.ResourceId;

				reverse = resourceManager.OpenResource<ReverseInterlinearResource>(strGuideResourceId);

				yield return AsyncActions.AllowCancel;

				// The associated resource is opened only after the interlinear opened, so a
				// non-null associatedResource below always implies a non-null reverse.
				if (reverse != null)
				{
					string strAssociatedResourceId = reverse.GetAssociatedResourceId();
					var infoAssociatedResource =
						libraryCatalog.GetResourceInfo(strAssociatedResourceId, new ResourceFieldSet(ResourceField.AbbreviatedTitle));
					if (infoAssociatedResource.HasValue)
					{
						strAssociatedResourceAbbreviatedName = infoAssociatedResource.Value.AbbreviatedTitle;
						associatedResource = resourceManager.OpenResource(strAssociatedResourceId);
					}
				}
			}

			yield return AsyncActions.AllowCancel;

			BibleReferencePoint startPoint = bibleReference.FirstVerse;
			BibleReferencePoint endPoint = bibleReference.LastVerse;
			BibleReferencePoint currentPoint = startPoint;

			// A do-while, so the first verse is always processed. The loop goes on while the next
			// verse is within the reference and fewer than 15 models exist; a three-verse
			// reference gives three iterations.
			do
			{
				ReadOnlyCollection<RichTextContentUnitOld> richTextContentUnits =
					contentExtractor.ExtractUnitsOld(AsyncWorkItem.Current, strResourceId, currentPoint).ToList().AsReadOnly();

				yield return AsyncActions.AllowCancel;

				// The language comes from the first verse's lemmas. If that verse has none, the
				// whole update ends with no verse models rather than moving to later verses.
				if (!language.HasValue)
				{
					language = GetLanguage(richTextContentUnits);

					if (!language.HasValue)
					{
						yield return AsyncActions.SwitchToSyncContext;

						// We can't retrieve the language, don't display anything for this model.
						section.VerseModels = null;
						yield break;
					}
				}

				// The specific parts are derived once, from the first verse's morphology data
				// type. With ShowAllPartsOfSpeech on they stay null and are never computed.
				if (!bShowAllPartsOfSpeech && setSpecificPartsOfSpeech == null)
				{
					setSpecificPartsOfSpeech = ConvertPartsOfSpeech(richTextContentUnits, setSelectedPartsOfSpeech);

					if (setSpecificPartsOfSpeech == null)
					{
						yield return AsyncActions.SwitchToSyncContext;

						// We can't convert the parts of speech to specific parts of speech, don't display anything for this model.
						section.VerseModels = null;
						yield break;
					}
				}

				yield return AsyncActions.AllowCancel;

				ReadOnlyCollection<TextAlignmentColumnBase> alignmentColumns = null;
				var query = new ResourceMilestoneQuery(currentPoint) { AllowFallback = true };
				ResourceMilestoneRange milestone = keyLinkManager.FindBestMilestoneRange(resource, query).IfNotNull(x => x.Range);

				yield return AsyncActions.AllowCancel;

				ResourceMilestoneRange associatedMilestone = null;
				if (associatedResource != null)
				{
					// The verse is converted to the interlinear's own data type and the first
					// converted reference is used to fetch the alignment columns.
					DataTypeReference localReference = ReverseInterlinearUtility.ConvertToLocalDataType(reverse, currentPoint).First();
					alignmentColumns = reverse.GetTextAlignment(AsyncWorkItem.Current, localReference);
					associatedMilestone = keyLinkManager.FindBestMilestoneRange(associatedResource, query).IfNotNull(x => x.Range);
				}

				yield return AsyncActions.SwitchToSyncContext;

				// Done after the switch to the UI thread because it reads section settings and may
				// create the section's settings store.
				WordByWordVerseModelSavedSettings vmSavedSettings =
					section.GetVerseSettings(currentPoint.SaveToString(), setSpecificPartsOfSpeech);

				// Stays empty for a standard resource; only the reverse-interlinear pipeline fills
				// tag data, in CreateRichTextContentUnits.
				var dictReverseInterlinearTagData = new Dictionary<string, TupleStruct<string, int>>();

				var vm =
					new WordByWordVerseModel(
						currentPoint,
						richTextContentUnits,
						view,
						strGuideResourceId,
						strAssociatedResourceAbbreviatedName,
						alignmentColumns,
						language.Value,
						dictResources,
						milestone,
						associatedMilestone,
						dictReverseInterlinearTagData,
						vmSavedSettings,
						guideServices,
						milestones,
						actionChangeNotes,
						workGroup,
						() => section.Parent.StartWorking());

				listVerseModels.Add(vm);
				// Subscribing lets a verse's own customizations mark the section for saving
				// through VerseModel_PropertyChanged.
				vm.PropertyChanged += section.VerseModel_PropertyChanged;

				yield return AsyncActions.SwitchToThreadPool;
				currentPoint = currentPoint.NextVerse;
			} while (((BibleReference)currentPoint <= (BibleReference)endPoint) && (listVerseModels.Count < c_nMaxVerseCount));

			yield return AsyncActions.SwitchToSyncContext;

			// Models are published before their words exist, so the view can show verses while
			// CreateOriginalWords runs for each one with a cancel point between them.
			section.VerseModels = listVerseModels.AsReadOnly();

			foreach (var verseModel in listVerseModels)
			{
				yield return AsyncActions.AllowCancel;

				AsyncWorkItem workItem;
				yield return AsyncActions.Execute(verseModel.CreateOriginalWords(), out workItem);
				workItem.Verify();
			}
		}

		/// <summary>
		/// Like the standard pipeline, but the reference is converted to the interlinear's data
		/// type and its intersecting verses are walked, at most 15. Language and content units come
		/// from the alignment columns. The associated resource's milestone range is passed both as
		/// the verse range and as the associated range.
		/// </summary>
		private static IEnumerable<AsyncAction> DoUpdateTextReverseInterlinear(WordByWordSection section)
		{
			yield return AsyncActions.SwitchToSyncContext;

			var key = section.Key;
			var guideServices = section.m_guideServices;
			var resourceManager = guideServices.ResourceManager;
			var keyLinkManager = guideServices.KeyLinkManager;
			var libraryCatalog = guideServices.LibraryCatalog;

			bool bShowAllPartsOfSpeech = section.ShowAllPartsOfSpeech;
			var setSelectedPartsOfSpeech = section.m_setSelectedPartsOfSpeech;
			var dictResources = section.m_dictResourceInfos;
			var milestones = section.m_cydelixSyntacticGreekNtMilestones;
			var actionChangeNotes = new Action<UndoableOperation>(section.Parent.ExecuteUndoableOperation);
			var workGroup = section.Parent.WorkGroup;
			var view = section.SelectedResource;
			var strResourceId = view.ResourceId;

			yield return AsyncActions.SwitchToThreadPool;

			var interlinear = resourceManager.OpenResource(strResourceId) as ReverseInterlinearResource;
			if (interlinear == null)
			{
				yield return AsyncActions.SwitchToSyncContext;

				section.VerseModels = null;
				yield break;
			}

			LanguageName? language = null;
			HashSet<MorphPartOfSpeech> setSpecificPartsOfSpeech = null;
			var listVerseModels = new List<WordByWordVerseModel>();

			yield return AsyncActions.AllowCancel;

			// Convert the guide key's reference to the reverse interlinear's data type.
			var bibleReference =
				(BibleReference)ReverseInterlinearUtility.ConvertToLocalDataType(interlinear, key.Reference).First();
			ReadOnlyCollection<BibleReference> versesIntersectingReference = interlinear.GetIntersectingReferences(AsyncWorkItem.Current, bibleReference);

			foreach (BibleReference destinationBibleReference in versesIntersectingReference.Take(c_nMaxVerseCount))
			{
				ReadOnlyCollection<TextAlignmentColumnBase> alignmentColumns = interlinear.GetTextAlignment(AsyncWorkItem.Current, destinationBibleReference);

				yield return AsyncActions.AllowCancel;

				if (!language.HasValue)
				{
					var containers = alignmentColumns.OfType<TextAlignmentContainer>();
					var words = containers.SelectMany(container => container.GetOriginalWords(true));
					var lemma = words.SelectMany(word => word.Lemmas).WhereNotNull().FirstOrDefault();

					// Verses with no lemma are skipped without a model while the language is still
					// unknown. Once it is found, later verses get models whether or not they carry
					// lemmas.
					if (lemma == null)
						continue;

					language = lemma.Language;
				}

				yield return AsyncActions.AllowCancel;

				var culture = Culture.Create(language.Value);
				var tagDictionary = new Dictionary<string, TupleStruct<string, int>>();

				ReadOnlyCollection<RichTextContentUnitOld> listRichTextContentUnits = CreateRichTextContentUnits(alignmentColumns, tagDictionary, culture);

				yield return AsyncActions.AllowCancel;

				if (!bShowAllPartsOfSpeech && setSpecificPartsOfSpeech == null)
				{
					setSpecificPartsOfSpeech = ConvertPartsOfSpeech(listRichTextContentUnits, setSelectedPartsOfSpeech);

					if (setSpecificPartsOfSpeech == null)
					{
						yield return AsyncActions.SwitchToSyncContext;

						// We can't convert the parts of speech to specific parts of speech, don't display anything for this model.
						section.VerseModels = null;
						yield break;
					}
				}

				yield return AsyncActions.AllowCancel;

				string strAssociatedResourceAbbreviatedName = null;
				string strAssociatedResourceId = interlinear.GetAssociatedResourceId();
				ResourceMilestoneRange associatedMilestone = null;
				ResourceInfo? associatedResourceInfo = libraryCatalog.GetResourceInfo(strAssociatedResourceId, new ResourceFieldSet(ResourceField.AbbreviatedTitle));

				if (associatedResourceInfo.HasValue)
				{
					strAssociatedResourceAbbreviatedName = associatedResourceInfo.Value.AbbreviatedTitle;
					Resource associatedResource = resourceManager.OpenResource(strAssociatedResourceId);

					var query = new ResourceMilestoneQuery(destinationBibleReference) { AllowFallback = true };

					// Get the current milestone for reference
					if (associatedResource != null)
					{
						associatedMilestone = keyLinkManager.FindBestMilestoneRange(associatedResource, query).IfNotNull(x => x.Range);
					}
				}

				yield return AsyncActions.AllowCancel;

				yield return AsyncActions.SwitchToSyncContext;

				// Saved settings are keyed by the interlinear-local reference string, not the
				// guide key's.
				var vmSavedSettings = section.GetVerseSettings(destinationBibleReference.SaveToString(), setSpecificPartsOfSpeech);

				var verseModel = new WordByWordVerseModel(
					 destinationBibleReference,
					 listRichTextContentUnits,
					 view,
					 strResourceId,
					 strAssociatedResourceAbbreviatedName,
					 alignmentColumns,
					 language.Value,
					 dictResources,
					 associatedMilestone,
					 associatedMilestone,
					 tagDictionary,
					 vmSavedSettings,
					 guideServices,
					 milestones,
					 actionChangeNotes,
					 workGroup,
					 () => section.Parent.StartWorking());

				listVerseModels.Add(verseModel);
				verseModel.PropertyChanged += section.VerseModel_PropertyChanged;

				yield return AsyncActions.SwitchToThreadPool;
			}

			yield return AsyncActions.SwitchToSyncContext;

			// When every verse was skipped for lack of a lemma, the view is cleared instead of
			// showing an empty list.
			if (listVerseModels.IsNullOrEmpty())
			{
				section.VerseModels = null;
				yield break;
			}

			section.VerseModels = listVerseModels.AsReadOnly();

			foreach (var verseModel in listVerseModels)
			{
				yield return AsyncActions.AllowCancel;

				AsyncWorkItem workItem;
				yield return AsyncActions.Execute(verseModel.CreateOriginalWords(), out workItem);
				workItem.Verify();
			}
		}

		/// <summary>
		/// Looks up a verse's saved settings by reference string, or uses a new default object. It
		/// then overwrites the section-wide fields on it, so the current section settings always
		/// win over saved values for those four; the verse's per-word entries are kept.
		/// </summary>
		private WordByWordVerseModelSavedSettings GetVerseSettings(string strReference, HashSet<MorphPartOfSpeech> setSpecificPartsOfSpeech)
		{
			if (m_dictVerseModelSavedSettings == null)
				m_dictVerseModelSavedSettings = new Dictionary<string, WordByWordVerseModelSavedSettings>();

			var vmSavedSettings = m_dictVerseModelSavedSettings.GetValueOrDefault(strReference, () =>
				new WordByWordVerseModelSavedSettings(true, new Dictionary<string, VerseWordSavedSettings>()));
			vmSavedSettings.ShowAllWords = ShowAllWords;
			vmSavedSettings.ShowAllPartsOfSpeech = ShowAllPartsOfSpeech;
			vmSavedSettings.LemmaOccurrenceCountThreshold = LemmaOccurrenceCountThreshold;
			vmSavedSettings.SpecificPartsOfSpeech = setSpecificPartsOfSpeech;

			return vmSavedSettings;
		}

		/// <summary>
		/// Each part setter here adds its part to the shared set and turns ShowAllPartsOfSpeech
		/// off, so the defaults select four specific parts.
		/// </summary>
		private void SetDefaultViewSettings()
		{
			ShowAllWords = true;
			LemmaOccurrenceCountThreshold = c_nDefaultLemmaCountThreshold;
			ShowPartOfSpeechNoun = true;
			ShowPartOfSpeechVerb = true;
			ShowPartOfSpeechAdverb = true;
			ShowPartOfSpeechAdjective = true;
		}

		/// <summary>
		/// Only a change to NeedsSaving that leaves it true escalates to a significant save;
		/// clearing it does nothing here.
		/// </summary>
		private void VerseModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.HasChanged(WordByWordVerseModel.NeedsSavingProperty))
			{
				// Save any needed customizations
				if (((WordByWordVerseModel)sender).NeedsSaving)
					SetNeedsSavingWithSignificantChanges();
			}
		}

		/// <summary>
		/// Takes the first non-null lemma across all word data of all units in order; with no lemma
		/// anywhere it returns null, and callers stop or skip the verse.
		/// </summary>
		static LanguageName? GetLanguage(IEnumerable<RichTextContentUnitOld> seqRichTextContentUnits)
		{
			// Let's find all the lemmas and see if there's any of them that are original text lemmas.
			var lemma =
				seqRichTextContentUnits.
				SelectMany(word => word.ContentData).
				Select(data => data.Lemma).
				WhereNotNull().
				FirstOrDefault();

			return lemma != null ? lemma.Language : null;
		}

		/// <summary>
		/// A resource qualifies in DoWork when any one of its languages is in this list.
		/// </summary>
		static readonly ReadOnlyCollection<LanguageName> s_collOriginalLanguages = new List<LanguageName> { new LanguageName("el"), new LanguageName("he"), new LanguageName("arc"), new LanguageName("syr") }.AsReadOnly();

		/// <summary>
		/// Catalog fields requested by DoWork's resource lookups, including the traits and titles
		/// it reads.
		/// </summary>
		static readonly ResourceFieldSet s_fields =
			new ResourceFieldSet(
				ResourceField.ResourceId,
				ResourceField.AbbreviatedTitle,
				ResourceField.Title,
				ResourceField.Class,
				ResourceField.Languages,
				ResourceField.Description,
				ResourceField.Traits);

		/// <summary>
		/// Uses the morphology data type of the first morph found to map each generic part to a
		/// specific one. It returns null when no word has morphology, and the callers then clear
		/// the view. An empty generic set gives an empty set, not null.
		/// </summary>
		static HashSet<MorphPartOfSpeech> ConvertPartsOfSpeech(IEnumerable<RichTextContentUnitOld> seqContentUnits, IEnumerable<GenericPartOfSpeech> setGenericPartsOfSpeech)
		{
			var dtMorph =
				seqContentUnits.
				SelectMany(word => word.ContentData).
				Select(data => data.Morphology).
				WhereNotNull().
				Select(morph => morph.DataType).
				FirstOrDefault();

			if (dtMorph == null)
				return null;

			return setGenericPartsOfSpeech.Select(g => dtMorph.GetPartOfSpeech(g)).ToSet();
		}

		/// <summary>
		/// Sorts aligned original words by verse position and groups them until one whose suffix
		/// contains a space. Each group becomes one joined unit, followed by a unit holding that
		/// suffix with no word data, and leftover words form a final unit. For words a (suffix "")
		/// and b (suffix " "), the joined unit is tagged "1:2", the words "1:1" and "2:1", and the
		/// suffix unit "3:1".
		/// </summary>
		private static ReadOnlyCollection<RichTextContentUnitOld> CreateRichTextContentUnits(
			ReadOnlyCollection<TextAlignmentColumnBase> seqAlignmentColumns,
			IDictionary<string, TupleStruct<string, int>> dictReverseInterlinearTagData,
			Culture culture)
		{
			// Ignore the notes column here
			var listRichTextContentUnits = new List<RichTextContentUnitOld>();
			IEnumerable<TupleStruct<TextAlignmentOriginalWord, int>> seqOriginalWords =
				seqAlignmentColumns
					.OfType<TextAlignmentContainer>()
					.SelectMany(
						container => container.GetOriginalWords(true),
						(container, originalWord) => TupleStruct.Create(originalWord, container.FirstDocumentPosition));
			// Tags are numbered from 1 and shared by word, group and suffix units, so the tag
			// counter must pass through JoinWords by reference.
			int nTag = 1;
			var wordsItems = new List<TupleStruct<TextAlignmentOriginalWord, int>>();

			foreach (var item in seqOriginalWords.OrderBy(item => item.First.VersePosition))
			{
				// JoinWords reads the list fully before returning, so clearing it afterwards for
				// the next group is safe.
				wordsItems.Add(item);
				if (item.First.Suffix.Contains(" "))
				{
					listRichTextContentUnits.Add(JoinWords(wordsItems, dictReverseInterlinearTagData, culture, ref nTag));
					listRichTextContentUnits.Add(new RichTextContentUnitOld(new RichTextRun
					{
						Text = item.First.Suffix,
						Tag = string.Format("{0}:1", nTag++)
					}, new List<RichTextContentWordData>().AsReadOnly(), culture));
					wordsItems.Clear();
				}
			}

			if (wordsItems.Count > 0)
				listRichTextContentUnits.Add(JoinWords(wordsItems, dictReverseInterlinearTagData, culture, ref nTag));

			return listRichTextContentUnits.AsReadOnly();
		}

		/// <summary>
		/// Concatenates the group's forms with each suffix that holds no space. It gives each word
		/// a tag "n:1" mapped to its form and container position, and tags the whole group
		/// "start:count" mapped to the joined text and first position. The group must not be empty,
		/// which both callers ensure. In a one-word group the two tags coincide, and the joined
		/// entry replaces the word's.
		/// </summary>
		private static RichTextContentUnitOld JoinWords(IEnumerable<TupleStruct<TextAlignmentOriginalWord, int>> seqWordsItems, IDictionary<string, TupleStruct<string, int>> dictReverseInterlinearTagData, Culture culture, ref int nTag)
		{
			int nCount = 0;
			string strText = string.Empty;
			var listContentData = new List<RichTextContentWordData>();

			foreach (TupleStruct<TextAlignmentOriginalWord, int> item in seqWordsItems)
			{
				TextAlignmentOriginalWord word = item.First;

				strText += word.Form;
				if (!word.Suffix.Contains(" "))
					strText += word.Suffix;

				// Add it to the tag dictionary
				string strTag = string.Format("{0}:1", nTag + nCount++);
				dictReverseInterlinearTagData[strTag] = TupleStruct.Create(word.Form, item.Second);

				// Each word's data holds its first lemma, first morph code and word number; a word
				// with no lemma or morph code contributes a null entry.
				listContentData.Add(new RichTextContentWordData(strTag, new List<DataTypeReference> { word.Lemmas.FirstOrDefault(), word.MorphCodes.FirstOrDefault(), word.WordNumber }));
			}

			string strTagString = string.Format("{0}:{1}", nTag, nCount);
			nTag += nCount;
			dictReverseInterlinearTagData[strTagString] = TupleStruct.Create(strText, seqWordsItems.First().Second);

			return new RichTextContentUnitOld(new RichTextRun { Text = strText, Tag = strTagString }, listContentData.AsReadOnly(), culture);
		}

		readonly IGuideServices m_guideServices;
		readonly ResourceIdResourceListProviderSelectorViewModel m_resourceSelector;
		ReadOnlyCollection<WordByWordResource> m_listResources;
		WordByWordResource m_selectedResource;
		/// <summary>
		/// Token of the update started by UpdateText; UpdateText cancels it before starting
		/// another, and DoWork cancels it before running its own.
		/// </summary>
		AsyncWorkToken m_workToken;
		ReadOnlyCollection<WordByWordVerseModel> m_listVerseModels;
		ReadOnlyCollection<RichTextContentUnitOld> m_listRichTextContentUnits;
		bool m_bShowAllWords;
		bool m_bShowAllPartsOfSpeech;
		bool m_bShowPartOfSpeechVerb;
		bool m_bShowPartOfSpeechNoun;
		bool m_bShowPartOfSpeechAdjective;
		bool m_bShowPartOfSpeechAdverb;
		bool m_bShowPartOfSpeechPronoun;
		bool m_bShowPartOfSpeechPreposition;
		bool m_bShowPartOfSpeechConjunction;
		/// <summary>
		/// Set by setting changes and reset when the settings panel opens; OnSettingsClose reads it
		/// to decide on a save mark and rebuild.
		/// </summary>
		bool m_bHaveSettingsChanged;
		int m_nLemmaOccurrenceCountThreshold;
		/// <summary>
		/// Shared part-of-speech selection, changed only through UpdatePartOfSpeech and handed to
		/// verse models and the pipelines.
		/// </summary>
		HashSet<GenericPartOfSpeech> m_setSelectedPartsOfSpeech;
		/// <summary>
		/// Tracks the current selection and is read from XML; DoWork prefers it when choosing the
		/// selection after a rebuild.
		/// </summary>
		string m_strSavedSelectedResourceId;
		/// <summary>
		/// Keyed by resource id, including associated ids of reverse interlinears; passed to every
		/// verse model.
		/// </summary>
		Dictionary<string, ResourceInfo> m_dictResourceInfos;
		/// <summary>
		/// Saved per-verse settings keyed by reference string, filled from XML and created lazily
		/// by GetVerseSettings.
		/// </summary>
		Dictionary<string, WordByWordVerseModelSavedSettings> m_dictVerseModelSavedSettings;
		string m_strSelectedResourceTitle;
		string m_strSelectedResourceAbbreviatedTitle;
		ReadOnlyCollection<ResourceMilestone> m_cydelixSyntacticGreekNtMilestones;
	}
}
