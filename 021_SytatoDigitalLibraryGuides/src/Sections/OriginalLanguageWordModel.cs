/*
 * Builds the view model for one original-language word in a guide panel: its lemma, gloss,
 * morphology, optional syntactic force, resource links, word sense and density graph. The
 * constructors store what the caller supplies. The static PostProcessing iterator then fills in
 * the rest, doing lookups on the thread pool and setting properties back on the synchronization
 * context. When more than three new links are found, PostProcessing holds the last one back as
 * NextResourceLink and sets CanContinue. FindMore starts a second pass that drops that held link
 * and adds every remaining key-link destination.
 */
namespace Sytato.DigitalLibrary.Guides.Sections
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Text.RegularExpressions;
	using Sytato.DataTypes;
	using Sytato.DataTypes.Specific;
	using Sytato.DigitalLibrary.Controls;
	using Sytato.DigitalLibrary.Resources;
	using Sytato.DigitalLibrary.Resources.LemmaList;
	using Sytato.DigitalLibrary.Resources.Media;
	using Sytato.DigitalLibrary.Resources.Pronunciations;
	using Sytato.DigitalLibrary.Resources.ReverseInterlinear;
	using Sytato.DigitalLibrary.Resources.WordSenses;
	using Sytato.RichText;
	using Sytato.RichText.Conversions;
	using Sytato.RichText.Filters;
	using global::Sytato.Utility;
	using global::Sytato.Utility.IfNotNull;
	using global::Sytato.Utility.Threading;
	using global::Sytato.Utility.ViewModels;
	using global::Sytato.Utility.Windows;
	using global::Sytato.Utility.Windows.Threading;

	[ObjectiveCVisible]
	public sealed class OriginalLanguageWordModel : LemmaWordModelBase
	{
		/// <summary>
		/// Threshold for the link list. Below it the key-link query is capped at four results, and
		/// above it one link is held back so the user can ask for more.
		/// </summary>
		private const int c_nSmallCollectionSize = 3;
		/// <summary>
		/// Property-name strings passed to SetPropertyField so that change notifications name the
		/// right property.
		/// </summary>
		public static readonly string WordSenseProperty = ExpressionUtility.GetPropertyName<OriginalLanguageWordModel, WordSense>(x => x.WordSense);
		public static readonly string DensityModelProperty = ExpressionUtility.GetPropertyName<OriginalLanguageWordModel, DensityGraphModel>(x => x.DensityModel);
		public static readonly string NextResourceLinkProperty = ExpressionUtility.GetPropertyName<OriginalLanguageWordModel, ResourceLink>(s => s.NextResourceLink);
		public static readonly string SyntacticForceRichTextProperty = ExpressionUtility.GetPropertyName<OriginalLanguageWordModel, ReadOnlyCollection<RichTextElement>>(s => s.SyntacticForceRichText);
		public static readonly string CanContinueProperty = ExpressionUtility.GetPropertyName<OriginalLanguageWordModel, bool>(s => s.CanContinue);
		readonly DataTypeReference m_dtrWordNumber;
		readonly MorphologyComparison m_morphologyComparison;
		readonly IGuideServices m_guideServices;
		readonly AsyncWorkGroup m_workGroup;
		readonly Func<Scope> m_fnStartWork;
		readonly ResourceLinkCollection m_resourceLinkCollection;
		readonly bool m_bLinkToBibleWordStudy;
		readonly string m_strSourceResourceId;
		readonly WordSensesResource m_wordSensesResource;
		ResourceLink m_nextResourceLink;
		DensityGraphModel m_modelDensity;
		bool m_bCanContinue;
		ReadOnlyCollection<RichTextElement> m_syntacticForceRichText;
		WordSense m_wordSense;

		/// <summary>
		/// Builds a model with no syntactic force and no source resource id, and with
		/// LinkToBibleWordStudy false.
		/// </summary>
		public OriginalLanguageWordModel(LemmaReference dtrLemma,
										 DataTypeReference dtrWordNumber,
										 string strGloss,
										 ReadOnlyCollection<RichTextElement> collTransliteration,
										 Pronunciation pronunciation,
										 MorphologyComparison morphologyComparison,
										 IGuideServices guideServices,
										 Action<UndoableOperation> fnExecute,
										 AsyncWorkGroup workGroup,
										 Func<Scope> fnStartWork)
			: this(dtrLemma, dtrWordNumber, strGloss, collTransliteration, pronunciation, morphologyComparison, guideServices, null, fnExecute, workGroup, fnStartWork, false, null)
		{
		}

		/// <summary>
		/// Builds a model with LinkToBibleWordStudy true, an optional syntactic force and the id of
		/// the resource the word came from.
		/// </summary>
		public OriginalLanguageWordModel(LemmaReference dtrLemma,
										 DataTypeReference dtrWordNumber,
										 string strGloss,
										 ReadOnlyCollection<RichTextElement> collTransliteration,
										 Pronunciation pronunciation,
										 MorphologyComparison morphologyComparison,
										 IGuideServices guideServices,
										 DataTypeReference syntacticForceReference,
										 Action<UndoableOperation> fnExecute,
										 AsyncWorkGroup workGroup,
										 Func<Scope> fnStartWork,
										 string strSourceResourceId)
			: this(dtrLemma, dtrWordNumber, strGloss, collTransliteration, pronunciation, morphologyComparison, guideServices, syntacticForceReference, fnExecute, workGroup, fnStartWork, true, strSourceResourceId)
		{
		}

		private OriginalLanguageWordModel(LemmaReference dtrLemma,
										  DataTypeReference dtrWordNumber,
										  string strGloss,
										  ReadOnlyCollection<RichTextElement> collTransliteration,
										  Pronunciation pronunciation,
										  MorphologyComparison morphologyComparison,
										  IGuideServices guideServices,
										  DataTypeReference syntacticForceReference,
										  Action<UndoableOperation> fnExecute,
										  AsyncWorkGroup workGroup,
										  Func<Scope> fnStartWork,
										  bool bLinkToBibleWordStudy,
										  string strSourceResourceId)
			: base(dtrLemma, strGloss, pronunciation, collTransliteration, guideServices.ResourceManager)
		{
			m_dtrWordNumber = dtrWordNumber;
			m_guideServices = guideServices;
			m_workGroup = workGroup;
			m_fnStartWork = fnStartWork;
			m_morphologyComparison = morphologyComparison;
			m_resourceLinkCollection = new ResourceLinkCollection(fnExecute);
			m_bLinkToBibleWordStudy = bLinkToBibleWordStudy;
			m_strSourceResourceId = strSourceResourceId;
			// The syntactic force is rendered as short-title rich text once, here. When no
			// reference is given, SyntacticForceRichText stays null.
			m_syntacticForceRichText = syntacticForceReference != null ? DataTypeUtility.RenderRichTextCurrentCulture(syntacticForceReference, DataTypeRenderStyle.ShortTitle).ToReadOnlyCollection() : null;
			// The word-senses resource is opened up front, and PostProcessing skips the word-sense
			// lookup when this is null.
			m_wordSensesResource = guideServices.ResourceLists.OpenWordSense();
		}

		public MorphologyComparison MorphologyComparison
		{
			get { return m_morphologyComparison; }
		}

		public string SourceResourceId
		{
			get { return m_strSourceResourceId; }
		}

		public DataTypeReference WordNumber
		{
			get { return m_dtrWordNumber; }
		}

		public WordSense WordSense
		{
			get { return m_wordSense; }
			private set { SetPropertyField(WordSenseProperty, value, ref m_wordSense); }
		}

		public ResourceLinkCollection ResourceLinkCollection
		{
			get { return m_resourceLinkCollection; }
		}

		public bool LinkToBibleWordStudy
		{
			get { return m_bLinkToBibleWordStudy; }
		}

		public DensityGraphModel DensityModel
		{
			get { return m_modelDensity; }
			set { SetPropertyField(DensityModelProperty, value, ref m_modelDensity); }
		}

		public IBehavior FindMoreBehavior
		{
			// Each read returns a new Behavior that runs FindMore.
			get { return new Behavior(FindMore); }
		}

		public ResourceLink NextResourceLink
		{
			get { return m_nextResourceLink; }
			// VerifyAccess ties this setter to the model's owning thread, which is why
			// PostProcessing switches to the sync context before assigning it.
			private set { VerifyAccess(); SetPropertyField(NextResourceLinkProperty, value, ref m_nextResourceLink); }
		}

		public ReadOnlyCollection<RichTextElement> SyntacticForceRichText
		{
			get { return m_syntacticForceRichText; }
		}

		public bool CanContinue
		{
			get { return m_bCanContinue; }
			private set { VerifyAccess(); SetPropertyField(CanContinueProperty, value, ref m_bCanContinue); }
		}

		public static IEnumerable<AsyncAction> PostProcessing(OriginalLanguageWordModel wordModel, bool bGenerateDensityGraphs, bool bAddWordSense)
		{
			return PostProcessing(wordModel, bGenerateDensityGraphs, bAddWordSense, null);
		}

		/// <summary>
		/// Each pass hops between the sync context, for reading and writing model state, and the
		/// thread pool, for resource queries. A null referenceRange is passed unchanged to the
		/// density lookup.
		/// </summary>
		public static IEnumerable<AsyncAction> PostProcessing(OriginalLanguageWordModel wordModel, bool bGenerateDensityGraphs, bool bAddWordSense, ReferenceRange referenceRange)
		{
			yield return AsyncActions.SwitchToSyncContext;

			var listLinks = wordModel.ResourceLinkCollection.Items;

			var dtrLemma = wordModel.Lemma;
			var dtrWordNumber = wordModel.WordNumber;
			var dtrReferenceNumber = wordModel.WordNumber;
			var libraryCatalog = wordModel.m_guideServices.LibraryCatalog;
			var keyLinkManager = wordModel.m_guideServices.KeyLinkManager;
			var resourceLists = wordModel.m_guideServices.ResourceLists;
			var resWordSenses = wordModel.m_wordSensesResource;

			if (dtrLemma != null)
			{
				yield return AsyncActions.SwitchToThreadPool;

				// Generate guides off of key links.
				var queryLinks = new KeyLinkQuery(dtrLemma.Text, dtrLemma.Language);
				// With fewer than three links already present, at most four destinations are
				// fetched, which is one more than the threshold, so a fourth can be held back as
				// the next link. Otherwise the query is unlimited.
				queryLinks.ResultLimit = listLinks.Count < c_nSmallCollectionSize ? 4 : null;
				queryLinks.OverrideReference = dtrReferenceNumber;

				// Destinations in a resource that already has a link are dropped, so a second pass
				// adds only new resources.
				var listKeyLinkDestinations = keyLinkManager.GetKeyLinkDestinations(AsyncWorkItem.Current, queryLinks).Where(item => !listLinks.Select(link => link.Range.Resource).Contains(item.Resource)).Select(item =>
					{
						var infoResource = libraryCatalog.GetResourceInfo(item.Resource.ResourceId, new ResourceFieldSet(ResourceField.UserAbbreviatedTitle, ResourceField.Title, ResourceField.AbbreviatedTitle, ResourceField.ActualAbbreviatedTitle));
						return new { MilestoneRange = item, Title = GetDisplayTitle(infoResource), Gloss = GetGlossText(item, AsyncWorkItem.Current) };
					});
				// Destinations whose resource yields no display title are dropped here, before any
				// links are built.
				var sequencePrioritizedResources = listKeyLinkDestinations.Where(item => !item.Title.IsNullOrEmpty()).ToList();

				yield return AsyncActions.SwitchToSyncContext;

				var newLinkList = sequencePrioritizedResources.Select(item => ResourceLink.Create(item.MilestoneRange, item.Title, item.Gloss)).ToList();
				int nAckingSize = newLinkList.Count;
				// A set NextResourceLink marks this as a FindMore pass, so the held link is
				// cleared rather than replaced. Example: a first pass with 0 links finds 4, keeps
				// the 4th as NextResourceLink and adds 3. The FindMore pass has no limit and
				// excludes those 3 resources, clears the held link and adds everything else,
				// including the 4th again.
				if (wordModel.NextResourceLink != null)
				{
					wordModel.NextResourceLink = null;
				}
				else if (nAckingSize > c_nSmallCollectionSize)
				{
					wordModel.NextResourceLink = newLinkList.Last();
					nAckingSize--;
				}

				// CanContinue is true only when a link is being held back.
				wordModel.CanContinue = wordModel.NextResourceLink != null;
				wordModel.ResourceLinkCollection.AddRange(newLinkList.Take(nAckingSize));
			}

			if (bAddWordSense && resWordSenses != null && dtrWordNumber != null)
			{
				yield return AsyncActions.SwitchToThreadPool;

				// The word number is cast through object to WordNumberReference. Any other runtime
				// type throws InvalidCastException.
				var senseOccurrences = resWordSenses.FindSenseOccurrences(new List<WordNumberReference> { (WordNumberReference) (object) dtrWordNumber }, AsyncWorkItem.Current, 1);
				var firstOccurrence = senseOccurrences.FirstOrDefault();
				WordSense ws = null;
				if (firstOccurrence != null)
				{
					ws = resWordSenses.GetWordSense(firstOccurrence.SenseId);
				}

				yield return AsyncActions.SwitchToSyncContext;

				// The word sense is assigned only when an occurrence was found, so an earlier
				// value is never cleared to null.
				if (ws != null)
				{
					wordModel.WordSense = ws;
				}
			}

			if (bGenerateDensityGraphs && dtrLemma != null)
			{
				yield return AsyncActions.SwitchToThreadPool;

				ReadOnlyCollection<BibleDensityData> densityData = null;

				// If no reverse interlinear is available for the language, densityData stays null
				// and the graph is built from an empty list.
				var lob = resourceLists.OpenPreferredReverseInterlinear(dtrLemma.Language, AsyncWorkItem.Current);
				if (lob != null)
				{
					var lemmaList = LemmaUtility.GetLemmaList(lob.ResourceId, dtrLemma.Language, resourceLists, AsyncWorkItem.Current);
					if (lemmaList != null)
					{
						// The lemma is converted to the lemma list's form before translations are
						// looked up. The converted lemma also feeds the graph's reference source
						// below.
						dtrLemma = LemmaUtility.ConvertIfNecessary(dtrLemma, dtrWordNumber, lemmaList, resourceLists, AsyncWorkItem.Current);
						var joinedTranslations = TranslationSectionUtility.GetJoinedTranslationsForLemma(lob, dtrLemma, referenceRange, AsyncWorkItem.Current);
						var references = joinedTranslations.SelectMany(r => r.References).ToList().AsReadOnly();
						densityData = TranslationSectionUtility.GetDensityData(lob, references, AsyncWorkItem.Current);
					}
				}

				yield return AsyncActions.SwitchToSyncContext;

				// The graph is always set when requested, even with no data, so FindMoreWork sees
				// a non-null DensityModel and regenerates it. lob may be null, hence IfNotNull for
				// the associated resource id.
				wordModel.DensityModel = new DensityGraphModel(OurResources.GuidePanelDensityGraphTitle, densityData ?? new List<BibleDensityData>().AsReadOnly(), new DensityGraphModelReferenceSource(dtrLemma, lob.IfNotNull(r => r.GetAssociatedResourceId())));
			}
		}

		/// <summary>
		/// Returns "" when the catalog has no info. Otherwise it returns the first non-empty title
		/// among user-abbreviated, abbreviated, actual-abbreviated and one simulated from the full
		/// title, or null if all four are empty.
		/// </summary>
		static string GetDisplayTitle(ResourceInfo? info)
		{
			if (!info.HasValue)
				return "";
			var seq = new[] { info.Value.UserAbbreviatedTitle, info.Value.AbbreviatedTitle, info.Value.ActualAbbreviatedTitle, ResourceUtility.SimulateAbbreviatedTitleIfNecessary(info.Value.Title) };
			return seq.FirstOrDefault(str => !string.IsNullOrEmpty(str));
		}

		static string GetGlossText(ResourceMilestoneRange range, IWorkState state)
		{
			// The text range spans from the first milestone's start to the last milestone's end.
			var resourceTextRange = range.Last.TextRange.End.Union(range.First.TextRange.Start);
			var filter = new RichTextIncludeFieldsFilter();
			filter.Fields.Add("gloss");
			filter.Fields.Add("formeq");
			var richText = resourceTextRange.GetRichTextContent(state);
			// Trims leading and trailing commas, colons, semicolons and whitespace from each run.
			// For example, " word, " becomes "word".
			var regex = new Regex(@"^[,:;\s]+|[,:;\s]+$");
			var seq = filter.Execute(richText).ToList();
			// Only plain text runs from the gloss and formeq fields are kept. Runs that trim to
			// the same text appear once, joined by the localized separator.
			return seq.OfType<RichTextRun>().Select(textRun => RichTextToPlainText.Convert(new List<RichTextElement> { textRun })).Select(str => regex.Replace(str, "")).Distinct().JoinFormat(OurResources.GuidePanelOriginalLanguageTranslationSectionSeparator);
		}

		static IEnumerable<AsyncAction> FindMoreWork(OriginalLanguageWordModel self)
		{
			// The scope from m_fnStartWork stays open for the whole pass and is disposed when the
			// iterator finishes or is abandoned.
			using (self.m_fnStartWork())
			{
				yield return AsyncActions.SwitchToSyncContext;

				// CanContinue is cleared first so the continue option goes away while the pass
				// runs.
				self.CanContinue = false;

				AsyncWorkItem workItem;
				// The word sense and density graph are redone only if the first pass produced
				// them. The link pass always runs.
				yield return PostProcessing(self, self.DensityModel != null, self.WordSense != null).Execute(out workItem);

				workItem.Verify();
			}
		}

		public void FindMore()
		{
			// Runs FindMoreWork as a dispatcher-driven async job within this model's work group.
			DispatcherAsyncWorker.Start(m_workGroup, FindMoreWork(this));
		}
	}
}
