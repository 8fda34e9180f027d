/*
 * A guide section for word keys that carry a lemma, which builds an OriginalLanguageWordModel and
 * can export it as rich text. DoWork first copies the needed services while still on the sync
 * context. On the thread pool it then looks up pronunciation, glosses, transliteration and, if the
 * key has none, a representative word number. Back on the sync context it creates the model and
 * runs the model's PostProcessing as a child async action. After that it sets CanContinue from
 * whether a next resource link exists. ExportToRichTextCore reads that model to emit a heading,
 * one paragraph of lemma details, a paragraph for each usable resource link, and the notes.
 */
using System;
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LemmaList;
using Sytato.DigitalLibrary.Utility;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.Utility;
using Sytato.Utility.Preferences;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.RichText;
using System.Windows.Media.Imaging;
using System.Windows;
using Sytato.DigitalLibrary.RichText;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class OriginalLanguageDefinitionSection : GuideSection
	{
		public static readonly string OriginalLanguageWordModelProperty =
			ExpressionUtility.GetPropertyName((OriginalLanguageDefinitionSection x) => x.OriginalLanguageWordModel);

		private readonly IGuideServices m_guideServices;

		private OriginalLanguageWordModel m_wordModel;

		public OriginalLanguageDefinitionSection(IGuideServices guideServices)
		{
			m_guideServices = guideServices;
		}

		public override string Name
		{
			get { return "OriginalLanguageDefinition"; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelOriginalLanguageDefinitionSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelOriginalLanguageDefinitionSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelOriginalLanguageDefinitionSectionTitle; }
		}

		public override int Version { get { return 1; } }

		public OriginalLanguageWordModel OriginalLanguageWordModel
		{
			get { return m_wordModel; }
			private set { SetPropertyField(OriginalLanguageWordModelProperty, value, ref m_wordModel); }
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return (kind == GuideKeyKind.Word);
		}

		protected override bool OnSupportsKey(WordGuideKey key)
		{
			// DoWork reads wordGuideKey.Lemma without a null check, so a key without a lemma is
			// rejected here.
			return key.Lemma != null;
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			// The output list starts with the section heading built from Title and Subtitle.
			var list = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
			using (RichTextUtility.AddScopedElement(list, new RichTextParagraph()))
			{
				// Every model read below relies on DoWork having already set
				// OriginalLanguageWordModel.
				if (this.OriginalLanguageWordModel.LemmaText != null)
				{
					list.Add(new RichTextRun { Text = this.OriginalLanguageWordModel.LemmaText });
				}
				if (this.OriginalLanguageWordModel.Transliteration != null)
				{
					// Each transliteration element gets its own leading space; for example, two
					// elements produce " a b" after the lemma text.
					foreach (RichTextElement origLang in this.OriginalLanguageWordModel.Transliteration)
					{
						// add a space before the next element
						list.Add(new RichTextRun { Text = " " });
						list.Add(origLang);
					}
				}
				if (this.OriginalLanguageWordModel.Glosses != null)
				{
					// The glosses string was joined with "; " in DoWork and is appended after a
					// single space.
					list.Add(new RichTextRun { Text = " " + this.OriginalLanguageWordModel.Glosses });
				}
				if (m_wordModel.DensityModel != null)
				{
					list.Add(new RichTextRun { Text = "" });
					BitmapSource bitmap = m_wordModel.DensityModel.GetBitmap();
					Size size = new Size(bitmap.Width, bitmap.Height);
					// size starts at the bitmap's dimensions and is adjusted by ScaleUniformToFit
					// against PageSize before it becomes the exported width and height.
					SizeUtility.ScaleUniformToFit(ref size, PageSize);
					list.Add(new RichTextBitmap { Bitmap = bitmap, Width = size.Width, Height = size.Height });
				}
			}
			// Links that lack a ResourceId or a ResourcePosition are skipped. Each remaining link
			// gets its own paragraph, with the title as link text and the description after a
			// space.
			if (this.OriginalLanguageWordModel.ResourceLinkCollection.Items != null)
			{
				foreach (ResourceLink resLink in this.OriginalLanguageWordModel.ResourceLinkCollection.Items)
				{
					if (resLink.ResourceId != null && resLink.ResourcePosition != null)
					{
						using (RichTextUtility.AddScopedElement(list, new RichTextParagraph()))
						{
							if (resLink.ResourceTitle != null)
							{
								// The position is written out as a string through SaveToString.
								using (RichTextUtility.AddScopedElement(list, new RichTextResourceLink { ResourceId = resLink.ResourceId, Position = resLink.ResourcePosition.SaveToString() }))
								{
									list.Add(new RichTextRun { Text = resLink.ResourceTitle });
								}
							}
							if (resLink.Description != null)
							{
								list.Add(new RichTextRun { Text = " " + resLink.Description });
							}
						}
					}
				}
			}
			// Notes always come last, after the resource links.
			list.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));
			return list;
		}

		protected override GuideSection OnCopy()
		{
			// The copy gets the same services but no word model, so its own work must rebuild the
			// model.
			return new OriginalLanguageDefinitionSection(m_guideServices);
		}

		protected override void Clear()
		{
			CanContinue = false;
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			// Passes the section explicitly to the static iterator, so the iterator reaches every
			// field through that parameter.
			return DoWork(this);
		}

		private static IEnumerable<AsyncAction> DoWork(OriginalLanguageDefinitionSection section)
		{

			// The working scope spans the whole iterator and is disposed when the iteration
			// finishes or is disposed early.
			using (var parentWorkGroupScope = section.StartWorking())
			{
#pragma warning disable 436
				// The cast holds because OnSupportsKind accepts only GuideKeyKind.Word.
				WordGuideKey wordGuideKey = (WordGuideKey)section.Key;
#pragma warning restore 436
				LemmaReference lemmaRef = wordGuideKey.Lemma;
				// Bound to Parent now, on the sync context, and later handed to the model for
				// undoable operations.
				var undoableOperation = new Action<UndoableOperation>(section.Parent.ExecuteUndoableOperation);

				// Copy some references for later, because ReferenceCounted<T> cannot be
				// captured by the iterator and accessed from a background thread.
				ResourceLists resourceLists = section.m_guideServices.ResourceLists;
				PreferencesSource preferences = section.m_guideServices.UserPreferences;
				LibraryCatalog libraryIndex = section.m_guideServices.LibraryCatalog;
				ResourceManager resourceManager = section.m_guideServices.ResourceManager;
				TransliterationManager transliterationManager = section.m_guideServices.TransliterationManager;

				// Find pronunciations.
				yield return AsyncActions.SwitchToThreadPool;
				// Runs on the thread pool. Glosses are then joined with "; " (for example "word"
				// and "speech" become "word; speech"), and the transliteration is taken from the
				// lemma's text and language.
				Sytato.DigitalLibrary.Resources.Pronunciations.Pronunciation pronunciation = PronunciationUtility.GetPronunciation(
					preferences,
					libraryIndex,
					resourceManager,
					lemmaRef);

				// Find glosses.
				string strGlosses = StringUtility.Join(
					LemmaUtility.GetGlosses(lemmaRef, resourceLists, AsyncWorkItem.Current).ToStrings(), "; ");

				// Find transliteration.
				var transliteration = transliterationManager.Transliterate(lemmaRef.Text, lemmaRef.Language);

				var wordNumber = wordGuideKey.WordNumber;
				if (wordNumber == null)
					// No Guide Word Number was provided so we will just get one that represents the Lemma.
					wordNumber = LemmaUtility.GetRepresentativeWordNumberForLemma(wordGuideKey.Lemma, resourceLists, AsyncWorkItem.Current);


				yield return AsyncActions.SwitchToSyncContext;
				// The model is created back on the sync context, since the property setter raises
				// change notification. The lambda lets the model start work on Parent later, on
				// demand.
				section.OriginalLanguageWordModel = new OriginalLanguageWordModel(lemmaRef, wordNumber, strGlosses, transliteration, pronunciation, null,
				                                                                  section.m_guideServices,
																				  undoableOperation,
																				  section.Parent.WorkGroup,
																				  () => section.Parent.StartWorking());
				AsyncWorkItem density;
				// PostProcessing runs as a child work item, and density receives that item so it
				// can be checked with Verify once it has run.
				yield return AsyncActions.Execute(OriginalLanguageWordModel.PostProcessing(section.OriginalLanguageWordModel, true, false, section.Parent.SelectedReferenceRange), out density);
				density.Verify();

				// Switches to the sync context again before touching section flags, since the
				// executed action may have left the iterator on another context.
				yield return AsyncActions.SwitchToSyncContext;
				// Continuing is offered only when the model has a next resource link to load.
				section.CanContinue = (section.OriginalLanguageWordModel.NextResourceLink != null);
				section.HasContent = true;
				section.CanRestart = false;
			}
		}
	}
}
