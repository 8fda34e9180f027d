/*
 * Finds articles in a topical index resource that match the guide key (a Bible reference or a
 * topic) and shows them as sorted, expandable results. The constructor builds the fixed list of
 * paste targets and restores the one saved in user preferences. OnStartWork runs DoWork, which
 * reads the services on the calling thread and then moves to the thread pool. There it opens the
 * index through OpenTopicalIndex, gathers matching text ranges, and turns each intersecting
 * article into a result, shortening long link runs with TruncateReferences. It then returns to the
 * sync context to publish Results and HasContent, which export and reference-group building later
 * read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.DigitalLibrary.ViewModels.PasteTarget;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public class CatholicTopicalIndexSection : GuideSection
	{
		public CatholicTopicalIndexSection(IGuideServices services)
		{
			// Created before the services check, so the targets list exists even when the
			// constructor throws.
			m_pasteTargets = ListUtility.CreateReadOnlyCollection<PasteTarget>(
				new MicrosoftWordTarget(),
				new MicrosoftPowerPointTarget(),
				new OpenOfficeTarget(),
				new WordPadTarget(),
				new PassageListTarget());

			if (services == null)
				throw new ArgumentNullException("services");
			m_services = services;

			var pasteTarget = GetGuideSectionPreferences(services.UserPreferences).GetQuickOutlinePasteTarget().GetValue();
			// A saved name is resolved against the list just built; with no saved name the first
			// entry, the Word target, is used.
			m_pasteTarget = !StringUtility.IsNullOrEmpty(pasteTarget) ? PasteTargetUtility.FindPasteTargetInCollection(pasteTarget, m_pasteTargets) : m_pasteTargets[0];
		}

		public override string Name
		{
			get { return "CatholicTopicalIndex"; }
		}

		public override string Title
		{
			get { return OurResources.CatholicTopicalIndexSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.CatholicTopicalIndexSectionDescription; }
		}

		public override string SortTitle
		{
			get { return OurResources.CatholicTopicalIndexSectionTitle; }
		}

		public override int Version
		{
			get { return 1; }
		}

		public ReadOnlyCollection<CatholicTopicalIndexResult> Results
		{
			get
			{
				VerifyAccess();
				return m_results;
			}
			set { SetPropertyField(ResultsProperty, value, ref m_results); }
		}

		public ReadOnlyCollection<PasteTarget> PasteTargets
		{
			get
			{
				VerifyAccess();
				return m_pasteTargets;
			}
		}

		public PasteTarget SelectedPasteTarget
		{
			get
			{
				VerifyAccess();
				return m_pasteTarget;
			}
			set
			{
				// The preference is written only when SetPropertyField reports the value changed,
				// and it stores the target's Name so the constructor can look it up again.
				if (SetPropertyField(SelectedPasteTargetProperty, value, ref m_pasteTarget))
					GetGuideSectionPreferences(m_services.UserPreferences).GetQuickOutlinePasteTarget().SetValue(m_pasteTarget.Name);
			}
		}

		public override bool HasRequiredResources(ResourceManager resourceManager, LibraryCatalog libraryCatalog, ResourceLists resourceLists, HashSet<string> availableResourceTypes, IWorkState workState)
		{
			// The section is offered whenever at least one catalog resource carries the topical
			// index trait; the other arguments are not consulted.
			return libraryCatalog.GetResourcesHavingTrait(c_verbumTopicalIndexTrait, ResourceFieldSet.None).Count != 0;
		}

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme || kind == GuideKeyKind.Topic;
		}

		public override bool SupportsSaveAsPassageList
		{
			get { return true; }
		}

		public override IEnumerable<AsyncAction> GetReferenceGroups()
		{
			// A section with no results yet yields one action returning an empty collection rather
			// than failing on null.
			var referenceGroups = (Results ?? Enumerable.Empty<CatholicTopicalIndexResult>()).Select(x => x.GetReferenceGroup()).ToReadOnlyCollection();
			yield return AsyncActions.Return(referenceGroups);
		}

		protected override GuideSection OnCopy()
		{
			// The copy shares the services but starts without results or a custom paste target
			// choice beyond what preferences hold.
			return new CatholicTopicalIndexSection(m_services);
		}

		protected override void Clear()
		{
			HasContent = false;
			Results = null;
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var exportRichText = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));

			if (Results != null)
			{
				foreach (var result in Results)
				{
					// Each result title goes in its own paragraph; the article body follows only
					// for results the user has expanded.
					using (RichTextUtility.AddScopedElement(exportRichText, new RichTextParagraph()))
						exportRichText.AddRange(result.Title);

					if (result.IsExpanded)
						exportRichText.AddRange(result.FullContent);
				}
			}

			if (Notes != null)
				exportRichText.AddRange(GuideSectionExportUtility.CreateNotesSection(Notes));

			return exportRichText.ToReadOnlyCollection();
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		/// <summary>
		/// Picks one index when several are installed: a sole match is used directly, otherwise the
		/// first whose languages include the current UI language, otherwise the highest-priority
		/// one by key link order for the Bible knowledgebase type.
		/// </summary>
		static Resource OpenTopicalIndex(LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, ResourceManager resourceManager, IWorkState state)
		{
			// get a list of all resources that have the trait
			var resources = libraryCatalog.GetResourcesHavingTrait(c_verbumTopicalIndexTrait, new ResourceFieldSet(ResourceField.ResourceId, ResourceField.Languages));
			if (resources.Count == 0)
				return null;

			// at this point, if we found exactly one result, use it
			// otherwise, we must scan. first look for one in the current UI language, then sort by key link resource order, and finally
			// fall back to the first result
			ResourceInfo? resourceInfo;
			if (resources.Count == 1)
				resourceInfo = resources[0];
			else
			{
				// Casting to a nullable struct makes FirstOrDefault return null, not a default
				// ResourceInfo, when no resource matches the language.
				resourceInfo = resources.Cast<ResourceInfo?>().FirstOrDefault(x => x.Value.Languages.Contains(Culture.Current.LanguageName));
				if (resourceInfo == null)
				{
					resources = KeyLinkManagerUtility.PrioritizeResources(keyLinkManager, CommonDataTypes.BibleKnowledgebase, resources, state);
					resourceInfo = resources[0];
				}
			}

			return ResourceManagerUtility.OpenResource<Resource>(resourceManager, resourceInfo);
		}

		static IEnumerable<AsyncAction> DoWork(CatholicTopicalIndexSection section)
		{
			using (section.StartWorking())
			{
				// Services and the key are read before the switch to the thread pool, while still
				// on the section's own context.
				var libraryCatalog = section.m_services.LibraryCatalog;
				var libraryIndex = section.m_services.LibraryIndex;
				var resourceManager = section.m_services.ResourceManager;
				var keyLinkManager = section.m_services.KeyLinkManager;
				var resourceLists = section.m_services.ResourceLists;
				var key = section.Key;

				yield return AsyncActions.SwitchToThreadPool;

				// open the resource
				var topicalIndex = OpenTopicalIndex(libraryCatalog, keyLinkManager, resourceManager, AsyncWorkItem.Current);
				if (topicalIndex == null)
					yield break;

				// look for the section
				var referenceRanges = default(ReadOnlyCollection<ResourceTextRange>);

				// open the controlled vocabulary file
				var cv = resourceLists.OpenControlledVocabulary();

				// For a reference, hits from a keyword search over the single index are combined
				// with milestones of controlled vocabulary concepts tied to that reference;
				// overlap between the two is removed later by article name.
				if (key.Kind == GuideKeyKind.BibleReference)
				{
					// do a keyword search
					var searchResults = LibraryRelevanceSearcher.GetSearchResults(
						AsyncWorkItem.Current,
						libraryIndex,
						new[] { topicalIndex.ResourceId },
						new TermQueryNode(QueryTerm.CreateForConvertedReferences(key.Reference, DataTypeReferenceMatch.Superset)),
						Int32.MaxValue);
					// convert the results to text ranges
					var textRanges = searchResults.Select(x => topicalIndex.CreateTextRangeFromIndexedOffset(x.SectionOffset, x.SectionLength)).ToList();

					// get the controlled vocabulary terms
					if (cv != null)
					{
						// look for controlled vocabulary matches
						var innerMostConcepts = cv.FindConcepts(
							new ConceptQuery { Reference = key.Reference },
							AsyncWorkItem.Current);

						// convert to milestones
						textRanges.AddRange(Enumerable.SelectMany(innerMostConcepts.Select(result => result.Concept.CreateReference()).UntilCanceled(),
								reference => ResourceMilestoneUtility.FindMilestones(topicalIndex, reference, AsyncWorkItem.Current))
							.WhereNotNull()
							.Select(x => x.TextRange));
					}

					// update the section
					referenceRanges = textRanges.ToReadOnlyCollection();
				}
				else if (key.Kind == GuideKeyKind.Topic)
				{
					// For any other kind, including SermonTheme, neither branch sets
					// referenceRanges, so the work below ends without changing Results.
					if (cv != null)
					{
						referenceRanges = ResourceMilestoneUtility.FindMilestones(topicalIndex, key.Reference, AsyncWorkItem.Current).Select(x => x.TextRange).ToReadOnlyCollection();
					}
				}

				// if we didn't find anything, bail out
				if (referenceRanges == null)
					yield break;

				// Ranges are deduplicated by the name of the article each one starts in; a later
				// range opening in an already seen article is skipped entirely.
				var uniqueNames = new HashSet<string>();

				var results = new List<CatholicTopicalIndexResult>();
				foreach (var range in referenceRanges.UntilCanceled())
				{
					// find the article that opens this text range
					var article = range.Position.DisplayArticle;
					if (!uniqueNames.Add(article.Name))
						continue;

					// One range can span several articles, so each following article still
					// intersecting it becomes its own result; a range covering three articles
					// yields three.
					while (article != null && article.TextRange.Intersects(range))
					{
						// format the content
						var formattedArticle = s_filter.Execute(article.GetRichTextContent(AsyncWorkItem.Current)).ToReadOnlyCollection();

						// Gives cancellation a chance once per formatted article.
						yield return AsyncActions.AllowCancel;

						var heading = formattedArticle.OfType<RichTextParagraph>().FirstOrDefault();
						if (heading != null)
							heading.Margin = new RichTextFrameThickness(0);

						foreach (var paragraph in formattedArticle.OfType<RichTextParagraph>().Skip(1))
						{
							// Unindented paragraphs (left margin below 0.1) get an 8-point top
							// gap; indented ones keep their left margin with a 4-point gap.
							if (paragraph.Margin == null || Math.Abs(paragraph.Margin.Value.Left) < 0.1)
								paragraph.Margin = new RichTextFrameThickness(0, 8, 0, 0);
							else
								paragraph.Margin = new RichTextFrameThickness(paragraph.Margin.Value.Left, 4, 0, 0);
						}

						var richText = formattedArticle.ToReadOnlyCollection();

						var title = ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextRun() { FontBold = true, Text = article.Title });

						// The collapsed preview uses the link-truncated copy, while the expanded
						// view keeps the full formatted text.
						results.Add(new CatholicTopicalIndexResult(section, title, TruncateReferences(richText).ToReadOnlyCollection(), richText));

						article = article.NextArticle;
					}
				}

				// Results are ordered by a culture-aware sort key built from the plain text of
				// each bold title, not by position in the index.
				results = results
					.Select(x => new { Result = x, SortTitle = SortTitleUtility.CreateSortTitle(RichTextToPlainText.Convert(x.Title), Culture.Current.LanguageName) })
					.OrderBy(x => x.SortTitle)
					.Select(x => x.Result)
					.ToList();

				// The switch must come before setting Results, whose getter calls VerifyAccess on
				// the section's context.
				yield return AsyncActions.SwitchToSyncContext;

				section.Results = results.ToReadOnlyCollection();
				section.HasContent = results.Count != 0;
			}
		}

		/// <summary>
		/// Within each paragraph, the first 10 links stay inline; from the 11th on, content is held
		/// back until the paragraph closes. If the paragraph had 11 links the held-back part is
		/// emitted unchanged; with 15, links 11 to 15 go inside a more-link shown as an ellipsis.
		/// </summary>
		static ReadOnlyCollection<RichTextElement> TruncateReferences(IEnumerable<RichTextElement> richText)
		{
			int depth = 0;
			int paragraphDepth = -1;
			int linkCount = 0;
			List<RichTextElement> truncated = null;
			var output = new List<RichTextElement>();

			foreach (var ancestry in RichTextUtility.EnumerateWithAncestry(richText))
			{
				var element = ancestry[0];
				if (element.IsStart)
					depth++;
				if (element.IsEnd)
					depth--;

				// at the end of a paragraph, emit any held-back content
				if (paragraphDepth > depth)
				{
					if (truncated != null)
					{
						if (linkCount <= 11)
						{
							output.AddRange(truncated);
						}
						else
						{
							using (RichTextUtility.AddScopedElement(output, new RichTextMoreLink { RichText = truncated.ToReadOnlyCollection() }))
								output.Add(new RichTextRun { Text = "…" });
						}
					}

					truncated = null;
					paragraphDepth = -1;
					linkCount = 0;
				}

				if (element is RichTextParagraph)
					paragraphDepth = depth;

				if (RichTextUtility.IsLink(element))
				{
					linkCount++;
					if (linkCount > 10 && truncated == null)
					{
						// close the open ancestors and reopen them in the held-back content
						truncated = new List<RichTextElement>();
						// Inline ancestors below the paragraph are closed in output and clones
						// reopened in the held-back list, keeping both element sequences balanced.
						foreach (var ancestor in ancestry.Skip(1).TakeWhile(e => !(e is RichTextParagraph)))
						{
							output.Add(RichTextEndElement.Instance);
							truncated.Add(ancestor.Clone());
						}
					}
				}

				(truncated ?? output).Add(element);
			}

			return output.ToReadOnlyCollection();
		}

		/// <summary>
		/// Property names used for change notification through SetPropertyField.
		/// </summary>
		public static readonly string ResultsProperty = ExpressionUtility.GetPropertyName((CatholicTopicalIndexSection x) => x.Results);
		public static string SelectedPasteTargetProperty = ExpressionUtility.GetPropertyName((CatholicTopicalIndexSection m) => m.SelectedPasteTarget);

		/// <summary>
		/// Trait that marks a resource as a topical index, used both for availability and for
		/// choosing the resource.
		/// </summary>
		const string c_verbumTopicalIndexTrait = "verbum-topical-index";
		/// <summary>
		/// Keeps only bold, capitals, italic, variant and margin formatting, drops content in
		/// fields named heading, removes milestone markers and strips empty paragraphs.
		/// </summary>
		static readonly RichTextFilter s_filter = new RichTextFilterChain
		{
			Filters =
			{
				new RichTextFormattingFilter
				{
					AllowFontBold = true,
					AllowFontCapitals = true,
					AllowFontItalic = true,
					AllowFontVariant = true,
					AllowMargin = true,
				},
				new RichTextExcludeFieldsFilter { Fields = { "heading" } },
				new RichTextRemoveElementsFilter { RemoveElementCallback = e => e is RichTextMilestoneStart || e is RichTextMilestoneEnd },
				new RichTextStripEmptyParagraphsFilter(),
			}
		};

		readonly IGuideServices m_services;
		readonly ReadOnlyCollection<PasteTarget> m_pasteTargets;
		/// <summary>
		/// Current paste target, persisted to preferences whenever SelectedPasteTarget changes.
		/// </summary>
		PasteTarget m_pasteTarget;
		/// <summary>
		/// Null until work completes and after Clear; DoWork and Clear set it through the Results
		/// property so changes are announced.
		/// </summary>
		ReadOnlyCollection<CatholicTopicalIndexResult> m_results;
	}
}
