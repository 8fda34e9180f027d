/*
 * Builds the root word family tables for a word guide key that has a lemma, and exports them as
 * rich text. The base class drives the background work through OnStartWork, and DoWork runs it as
 * an iterator of async steps. DoWork opens the preferred reverse interlinear, the lemma list and
 * every pronunciations resource. For each root of the studied lemma it makes one row per lemma
 * that has hits in the selected reference range, plus a root row whose density data sums those
 * rows. The finished tables are published back on the synchronization context, and HasContent is
 * set from them. ExportToRichTextCore then turns each table into a five-column rich text table.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
	using Sytato.DataTypes.Specific;
	using Sytato.DataTypes;
	using Sytato.DigitalLibrary.RichText;
	using Sytato.DigitalLibrary.Resources.LemmaList;
	using Sytato.DigitalLibrary.Resources.Pronunciations;
	using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
	using Sytato.Utility;
	using Sytato.Utility.Threading;
	using Sytato.Utility.ViewModels;
	using Sytato.RichText;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Linq;
	using System.Windows;

	[ObjectiveCVisible]
	public class RootSection : GuideSection
	{
		/// <summary>
		/// Bottom-only padding of 32, used on the empty spacer paragraph that follows each exported
		/// table.
		/// </summary>
		public static readonly Thickness TablePadding = new Thickness(0, 0, 0, 32);
		/// <summary>
		/// Property name taken from the expression, passed to SetPropertyField so that changes to
		/// the tables are reported under the right name.
		/// </summary>
		public static readonly string RootWordFamilyTablesProperty = ExpressionUtility.GetPropertyName((RootSection x) => x.RootWordFamilyTables);


		private readonly IGuideServices m_guideServices;
		/// <summary>
		/// Stays null until DoWork finishes with at least one lookup succeeding, and the private
		/// setter assigns it only after the switch back to the sync context.
		/// </summary>
		private ReadOnlyCollection<RootWordFamilyTable> m_rootWordFamilyTables;

		public RootSection(IGuideServices guideServices)
		{
			m_guideServices = guideServices;
		}

		public override string Description
		{
			get { return OurResources.GuidePanelRootSectionDescription; }
		}

		public override string Name
		{
			get { return "Root"; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelRootSectionTitle; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelRootSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public ReadOnlyCollection<RootWordFamilyTable> RootWordFamilyTables
		{
			get
			{
				VerifyAccess();
				return m_rootWordFamilyTables;
			}

			private set { SetPropertyField(RootWordFamilyTablesProperty, value, ref m_rootWordFamilyTables); }
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// Only word keys are accepted, which is what lets DoWork cast Key to WordGuideKey.
			return kind == GuideKeyKind.Word;
		}

		protected override bool OnSupportsKey(WordGuideKey key)
		{
			// A lemma is required because every lookup in DoWork starts from it.
			return key.Lemma != null;
		}

		protected override void Clear()
		{
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			List<RichTextElement> elements = new List<RichTextElement>();

			elements.AddRange(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			var colorGray = Color32.FromRgb(180, 180, 180);
			foreach (var rootWordFamilyTable in m_rootWordFamilyTables)
			{
				using (elements.AddScopedElement(new RichTextTable()))
				{
					foreach (var rootWordFamilyEntry in rootWordFamilyTable.TableEntries)
					{
						using (elements.AddScopedElement(new RichTextTableRow()))
						{
							// The first cell holds the reference text, bold for the studied word
							// and 18 point for the root row (12 point otherwise), so the root row
							// stands out as a heading inside its table.
							using (elements.AddScopedElement(new RichTextTableCell()))
							using (elements.AddScopedElement(new RichTextParagraph()))
								elements.Add(new RichTextRun() { Text = rootWordFamilyEntry.ReferenceText, FontBold = rootWordFamilyEntry.WordUsage == WordUsage.StudiedWord, FontSize = rootWordFamilyEntry.WordUsage == WordUsage.RootWord ? 18.0 : 12.0 });

							// When the transliteration is null or empty, the paragraph stays empty
							// so the row keeps all five columns.
							using (elements.AddScopedElement(new RichTextTableCell()))
							using (elements.AddScopedElement(new RichTextParagraph()))
								if (!rootWordFamilyEntry.Transliteration.IsNullOrEmpty())
									elements.AddRange(rootWordFamilyEntry.Transliteration);

							using (elements.AddScopedElement(new RichTextTableCell()))
							using (elements.AddScopedElement(new RichTextParagraph()))
								elements.Add(new RichTextRun() { Text = rootWordFamilyEntry.Glosses });

							using (elements.AddScopedElement(new RichTextTableCell()))
							using (elements.AddScopedElement(new RichTextParagraph() { TextAlignment = RichTextAlignment.Center }))
								elements.Add(new RichTextRun() { Text = rootWordFamilyEntry.TotalHitCount.ToString(CultureInfo.CurrentCulture), FontColor = colorGray });

							// The density graph may yield no bitmap, which leaves this cell as an
							// empty paragraph.
							using (elements.AddScopedElement(new RichTextTableCell()))
							using (elements.AddScopedElement(new RichTextParagraph()))
							{
								var bitmap = rootWordFamilyEntry.WordDensityGraph.GetBitmap();
								if (bitmap != null)
									elements.Add(new RichTextBitmap() { Bitmap = bitmap, Width = bitmap.Width, Height = bitmap.Height });
							}
						}
					}
				}

				// An empty paragraph whose bottom padding separates consecutive tables.
				using (elements.AddScopedElement(new RichTextParagraph()
					{
						Padding = GetRichTextTablePadding(TablePadding)
					}))
				{
				}
			}

			return elements;
		}

		protected override GuideSection OnCopy()
		{
			// The copy shares only the services; its tables are rebuilt by its own work.
			return new RootSection(m_guideServices);
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		/// <summary>
		/// Each yielded action is handed to the async runner. SwitchToThreadPool moves the lookups
		/// off the calling thread, each AllowCancel marks a point where the work may stop, and
		/// SwitchToSyncContext returns to the caller's context before properties are set.
		/// </summary>
		private static IEnumerable<AsyncAction> DoWork(RootSection section)
		{
			// We start with an HasContent value of false, and we'll set it to true when we get some content.
			section.HasContent = false;

			// Visibly indicate that we're loading something
			using (var loadScope = section.StartWorking())
			{
				var key = (WordGuideKey)section.Key;
				var lemmaRef = key.Lemma;
				var wordNum = key.WordNumber;
				var libraryCatalog = section.m_guideServices.LibraryCatalog;
				var rootWordFamilyTables = new List<RootWordFamilyTable>();

				// Section state and services are read here, before the switch to the thread pool.
				var referenceRange = section.Parent.SelectedReferenceRange;

				var resources = section.m_guideServices.ResourceLists;
				var resourceManager = section.m_guideServices.ResourceManager;

				var tokenizeTransliteration = section.m_guideServices.TransliterationManager;

				// This and the other early exits leave HasContent false and do not touch the
				// existing tables.
				if (lemmaRef == null)
					yield break;

				yield return AsyncActions.SwitchToThreadPool;
				var reverseInterlinear =
					resources.OpenPreferredReverseInterlinear(lemmaRef.Language, AsyncWorkItem.Current);
				if (reverseInterlinear == null)
					yield break;

				var reverseInterlinearResourceId = reverseInterlinear.GetAssociatedResourceId();

				yield return AsyncActions.AllowCancel;
				var lemmaList = LemmaUtility.GetLemmaList(reverseInterlinear.ResourceId, lemmaRef.Language, resources,
					AsyncWorkItem.Current);
				if (lemmaList == null)
					yield break;

				// The lemma may be converted to the form used by this lemma list. That matters for
				// the Text comparison that later marks the studied word.
				lemmaRef = LemmaUtility.ConvertIfNecessary(lemmaRef, wordNum, lemmaList, resources, AsyncWorkItem.Current);

				yield return AsyncActions.AllowCancel;
				// Every resource of this type is opened; failed opens and resources of another
				// type are dropped.
				var allPronunciations =
					libraryCatalog.GetResourcesByResourceType("zenmevio.pronunciations", ResourceFieldSet.ResourceId)
						.Select(x => resourceManager.OpenResource(x.ResourceId))
						.WhereNotNull()
						.OfType<PronunciationsResource>()
						.ToReadOnlyCollection();

				// Make our call to the GetRoots method of the LemmaList class
				yield return AsyncActions.AllowCancel;
				// Roots are ordered by reference, so the tables come out in that order.
				var roots =
					lemmaList
						.GetRoots(lemmaRef, AsyncWorkItem.Current)
						.OrderBy(x => x.Reference)
						.ToReadOnlyCollection();

				//Traverse the collection of roots
				foreach (var roote in roots.UntilCanceled(AsyncWorkItem.Current))
				{
					var rootWordFamilyEntries = new List<RootSectionRowEntryModel>();

					// Aggregate information about a given root used to create the entry into the tables at the end.
					ReadOnlyCollection<BibleDensityData> aggregateDensityData = null;

					foreach (var lem in roote.Lemmas.UntilCanceled(AsyncWorkItem.Current))
					{
						// Local copy captured by the pronunciation lambda below.
						var lemCopy = lem;

						// Since the translation (reverse interlinear) cells are for a specific lemma,
						// a reference range is used for each call to GetWordDensityData.
						var densityData = GetWordDensityData(lemCopy, reverseInterlinear, referenceRange, AsyncWorkItem.Current);

						// Build the density graph.
						var densityGraphModel = new DensityGraphModel(
							OurResources.GuidePanelDensityGraphTitle,
							densityData,
							// source object for onclick behavior in Preview mode
							new DensityGraphModelReferenceSource(lemCopy, reverseInterlinearResourceId));

						// Total hit count is zero if the lemma is not represented in the selected reference.
						// Skip it as soon as possible to keep it from being used for other calculations.
						if (densityGraphModel.TotalHitCount == 0)
							continue;

						// The first lemma with hits becomes the aggregate as is, because the null
						// case of SumDensityDatas returns the other operand; each later lemma is
						// added entry by entry.
						aggregateDensityData = SumDensityDatas(aggregateDensityData, densityData);

						yield return AsyncActions.AllowCancel;
						var pronunciation =
							allPronunciations.SelectMany(x => x.GetPronunciations(lemCopy)).FirstOrDefault();

						yield return AsyncActions.AllowCancel;
						var transliteration = tokenizeTransliteration.Transliterate(lemCopy.Text, lemCopy.Language);

						// This is the gloss text that shows up in the table
						var gloss = lemmaList.GetGlosses(lemCopy, AsyncWorkItem.Current).Join("; ");

						yield return AsyncActions.AllowCancel;
						// Figure out which words in the word family are studied and which aren't.
						var wordUsage = WordUsage.RelatedWord;
						// Matching is by lemma text only, so any lemma of the root with the same
						// text as the studied lemma is marked as studied.
						if (lemmaRef.Text == lemCopy.Text)
							wordUsage = WordUsage.StudiedWord;

						// Create an entry for the table.
						rootWordFamilyEntries.Add(new RootSectionRowEntryModel(
							lemCopy,
							pronunciation,
							transliteration,
							gloss,
							densityGraphModel,
							wordUsage,
							resourceManager));
					}

					// Use the aggregate of all density data for all lemmas of this root
					// to build the "root" row of the table
					if (aggregateDensityData != null)
					{
						// Sort table entries by hit count, then alphabetically
						var comparer = ComparisonUtility.CreateComparer(new Func<RootSectionRowEntryModel, RootSectionRowEntryModel, int>[]
						{
							(x, y) => y.TotalHitCount - x.TotalHitCount,
							(x, y) => LemmaUtility.CompareAlphabetically((LemmaReference) x.Reference, (LemmaReference) y.Reference)
						});
						// The first comparer computes y minus x, which sorts descending. For
						// example, hit counts 12 and 5 give 5 - 12 = -7, so the 12-hit row comes
						// first. Equal counts fall through to the alphabetical comparison.
						rootWordFamilyEntries.Sort(comparer);

						var aggregateDensityGraphModel = new DensityGraphModel(
							OurResources.GuidePanelDensityGraphTitle,
							aggregateDensityData,
							// source object for onclick behavior in Preview mode
							new DensityGraphModelReferenceSource(roote.Reference, reverseInterlinearResourceId));

						// The root row has no pronunciation or transliteration, and its glosses
						// are joined with ";" with no trailing space, unlike the "; " used for
						// lemma rows.
						var rootWordFamilyEntry = new RootSectionRowEntryModel(
							roote.Reference,
							null,
							null,
							roote.Glosses.Join(";"),
							aggregateDensityGraphModel,
							WordUsage.RootWord,
							resourceManager);

						// A root whose lemmas all had zero hits never sets the aggregate, so it
						// produces no table.
						rootWordFamilyTables.Add(new RootWordFamilyTable(rootWordFamilyEntry, rootWordFamilyEntries));

					}
				}
				yield return AsyncActions.SwitchToSyncContext;
				section.RootWordFamilyTables = rootWordFamilyTables.ToReadOnlyCollection();
				// HasContent is true only when at least one root produced a table.
				section.HasContent = rootWordFamilyTables.CountIsAtLeast(1);
			}
		}

		private RichTextFrameThickness GetRichTextTablePadding(Thickness padding)
		{
			// Converts the platform Thickness into the rich text frame type field by field.
			return new RichTextFrameThickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
		}

		private static ReadOnlyCollection<BibleDensityData> GetWordDensityData(LemmaReference lemma, ReverseInterlinearResource reverseInterlinear,
			ReferenceRange referenceRange, IWorkState workState)
		{
			// When there is no reverse interlinear or the work is canceled, an empty collection is
			// returned.
			var densityData = ListUtility.CreateReadOnlyCollection<BibleDensityData>();

			if (reverseInterlinear != null && !workState.Canceled)
			{
				// Get joined translations for the lemma, restricted to the specified reference range.
				var joinedTranslations = TranslationSectionUtility.GetJoinedTranslationsForLemma(reverseInterlinear, lemma, referenceRange,
					AsyncWorkItem.Current);

				// Collect all the references from all of the results into one collection.
				var references = joinedTranslations
					.SelectMany(r => r.References)
					.ToReadOnlyCollection();

				// Calculate density data from the references.
				densityData = TranslationSectionUtility.GetDensityData(reverseInterlinear, references, workState);
			}

			return densityData;
		}

		private static ReadOnlyCollection<BibleDensityData> SumDensityDatas(ReadOnlyCollection<BibleDensityData> firstOperand, ReadOnlyCollection<BibleDensityData> secondOperand)
		{
			// When either operand is null the other is returned, and null comes back if both are.
			if (firstOperand != null && secondOperand != null)
			{
				var result = new List<BibleDensityData>();

				int count = 0;
				// The two inputs must be equally long and hold the same references in the same
				// order; otherwise an ArgumentException is thrown, and it ends the work for the
				// whole section.
				if (firstOperand.Count == secondOperand.Count)
				{
					count = firstOperand.Count;
				}
				else
				{
					throw new ArgumentException("The same number of density datas is required.", "secondOperand");
				}

				for (int iDensityData = 0; iDensityData < count; ++iDensityData)
				{
					var firstDensityData = firstOperand[iDensityData];
					var secondDensityData = secondOperand[iDensityData];
					if (firstDensityData.Reference != secondDensityData.Reference)
						throw new ArgumentException("Density data Bible books must be in the same order.");

					// Hits are added but the word total takes the larger value, with the color
					// index taken from the first operand. For example, hits 3 and 5 with word
					// totals 200 and 180 give 8 hits over 200 words.
					var iBiggerWordTotal = firstDensityData.Words >= secondDensityData.Words
						? firstDensityData.Words
						: secondDensityData.Words;

					var sumDensityData = new BibleDensityData(
						firstDensityData.Reference,
						firstDensityData.Hits + secondDensityData.Hits,
						iBiggerWordTotal,
						firstDensityData.ColorIndex);

					result.Add(sumDensityData);
				}

				return result.ToReadOnlyCollection();
			}

			return firstOperand ?? secondOperand;
		}
	}
}
