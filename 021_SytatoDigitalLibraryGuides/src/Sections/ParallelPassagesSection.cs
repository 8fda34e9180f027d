/*
 * Finds library resources that carry the parallel-passage trait and asks each one for parallel
 * passage results for a Bible reference or a Bible-reference sermon theme. Results that are not
 * empty are collected into an observable list for display. DoWork reads the resume index and
 * show-more flag on the calling context. It then fetches and prioritizes the resources on the
 * thread pool, or reuses the cached list when showing more. For each result it returns to the sync
 * context to update the shared list, index and view mode. The first pass stops after three
 * resources with results, and FindMore resumes from the saved index without that cap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <exclude />
	[Sytato.Utility.ObjectiveCVisible]
	public sealed class ParallelPassagesSection : GuideSection
	{

		/// <summary>
		/// Trait passed to GetResourcesHavingTrait to pick the candidate resources.
		/// </summary>
		private const string c_strParallelPassageTraitName = "has-parallel-passages";

		/// <summary>
		/// Cap on the results added in a first pass; DoWork breaks once the list reaches it, unless
		/// it is showing more.
		/// </summary>
		private const int c_nMaxResources = 3;

		/// <summary>
		/// Width per column used by UpdateViewKind: four columns need 600, so a section 500 wide
		/// switches to narrow view.
		/// </summary>
		public static readonly double ColumnViewWidth = 150;

		public ParallelPassagesSection(IGuideServices guideServices)
		{
			m_guideServices = guideServices;
			// Position in the resource list where the next DoWork run resumes.
			m_nCurrentIndex = 0;

			m_listResults = Sytato.Utility.Windows.ObservableCollectionUtility.Create<ParallelPassageResourceResult>();
			// Read-only view exposed through Results; it reflects every change to m_listResults.
			m_listResultsReadOnly = new ReadOnlyObservableCollection<ParallelPassageResourceResult>(m_listResults);
		}

		#region Interface
		/// <summary>
		/// Get the name for the section.
		/// </summary>
		/// <value>The name for the section.</value>
		public override string Name { get { return "ParallelPassages"; } }

		/// <summary>
		/// Get the localized title for the section.
		/// </summary>
		/// <value>The localized title for the section.</value>
		public override string Title { get { return OurResources.GuidePanelParallelPassagesSectionTitle; } }

		/// <summary>
		/// Get the localized description for the section.
		/// </summary>
		/// <value>The localized description for the section.</value>
		public override string Description { get { return OurResources.GuidePanelParallelPassagesSectionDescription; } }

		/// <summary>
		/// Get the localized title to use for sorting.
		/// </summary>
		/// <value>The localized title that should be used for sorting.</value>
		public override string SortTitle { get { return OurResources.GuidePanelParallelPassagesSectionTitle; } }

		/// <summary>
		/// Get the version number for the section.
		/// </summary>
		/// <value>The version number for the section.</value>
		public override int Version { get { return 1; } }

		/// <summary>
		/// Get the collection of parallel passage results.
		/// </summary>
		/// <value>The collection of parallel passage results.</value>
		public ReadOnlyObservableCollection<ParallelPassageResourceResult> Results { get { return m_listResultsReadOnly; } }

		/// <summary>
		/// Get a behavior that should be added to a size changed event.
		/// </summary>
		/// <value>The size changed behavior.</value>
		public Sytato.Utility.Windows.Behavior<double> SizeChangedBehavior { get { return new Sytato.Utility.Windows.Behavior<double>(SizeChanged); } }

		#endregion

		public override bool SupportsSaveAsPassageList { get{ return true; } }

		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			// Sermon themes are narrowed further by OnSupportsKey to those that are
			// Bible-reference themes.
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
		}

		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			return key.IsBibleReferenceTheme;
		}

		protected override GuideSection OnCopy()
		{
			// The copy starts empty: results, resume index and cached resources are not carried
			// over.
			return new ParallelPassagesSection(m_guideServices);
		}

		protected override IEnumerable<Sytato.RichText.RichTextElement> ExportToRichTextCore(Sytato.Utility.Threading.IWorkState workState)
		{
			// Output starts with the section heading, then a level-3 bold heading per resource.
			var rtResults = new List<Sytato.RichText.RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
			foreach(var result in m_listResults)
			{
				using (Sytato.RichText.RichTextUtility.AddScopedElement(rtResults, new Sytato.RichText.RichTextHeading
																					 {
																					 	Level = 3,
																					 	Margin = new Sytato.RichText.RichTextFrameThickness(0, 8, 0, 4),
																					 	FontBold = true
																					 }))
					rtResults.Add(new Sytato.RichText.RichTextRun { Text = result.ResourceTitle });
				// Each section result becomes a paragraph holding a link to its position in the
				// resource.
				foreach (var t in result.AllParallelPassageSectionResults)
				{
					using (Sytato.RichText.RichTextUtility.AddScopedElement(rtResults, new Sytato.RichText.RichTextParagraph()))
					using (Sytato.RichText.RichTextUtility.AddScopedElement(rtResults, new Sytato.DigitalLibrary.RichText.RichTextResourceLink { ResourceId = result.ResourceId, Position = t.SectionPosition.SaveToString() }))
						rtResults.Add(new Sytato.RichText.RichTextRun { Text = t.SectionTitle });

					// Each narrow row is indented three spaces and joins its references with " ||
					// ".
					foreach (var results in t.ParallelSectionNarrowResults)
					{
						using (Sytato.RichText.RichTextUtility.AddScopedElement(rtResults, new Sytato.RichText.RichTextParagraph()))
						{  
							rtResults.Add(new Sytato.RichText.RichTextRun { Text = new string(' ', 3) });
							foreach (var r in results)
							{
								// The last reference gets no separator; it is followed by an end
								// element and a new paragraph element instead.
								if (!r.Equals(results.Last()))
								{
									rtResults.AddRange(r.ReferenceRichTextNarrow);
									rtResults.Add(new Sytato.RichText.RichTextRun { Text = " || " });
								}
								else
								{
									rtResults.AddRange(r.ReferenceRichTextNarrow);
									rtResults.Add(new Sytato.RichText.RichTextEndElement());
									rtResults.Add(new Sytato.RichText.RichTextParagraph());
								}
							}
						}
					}
				}
			}
			return rtResults;
		}

		protected override void Clear()
		{
			// Cancels any running work before resetting, so a pending run cannot add results to
			// the cleared list.
			Sytato.Utility.Threading.AsyncWorkTokenUtility.Cancel(ref m_work);
			m_listResults.Clear();
			m_bIsNarrowView = false;
			m_bShowMore = false;
			m_nCurrentIndex = 0;
		}

		protected override void FindMore()
		{
			// Makes DoWork reuse the cached resource list, ignore the three-result cap and resume
			// at m_nCurrentIndex.
			m_bShowMore = true;
			Sytato.Utility.Windows.Threading.DispatcherAsyncWorker.Start(Parent.WorkGroup, DoWork(this), ref m_work);
		}

		protected override IEnumerable<Sytato.Utility.Threading.AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		private static IEnumerable<Sytato.Utility.Threading.AsyncAction> DoWork(ParallelPassagesSection section)
		{
			using (section.StartWorking())
			{
				// The cast relies on the supported key kinds carrying a BibleReference.
				Sytato.DataTypes.Bible.BibleReference reference = (Sytato.DataTypes.Bible.BibleReference)section.Key.Reference;
				LibraryCatalog libraryCatalog = section.m_guideServices.LibraryCatalog;
				ResourceManager resourceManager = section.m_guideServices.ResourceManager;
				KeyLinkManager keyLinkManager = section.m_guideServices.KeyLinkManager;
				//persist these vars through to the main thread so we can rely on them
				Boolean showMore = section.m_bShowMore;
				// Captured before the switch to the thread pool, so the background part works from
				// stable values.
				Int32 currentIndex = section.m_nCurrentIndex;

				yield return Sytato.Utility.Threading.AsyncActions.SwitchToThreadPool;

				// Show-more depends on m_collResources having been saved by an earlier finished
				// run.
				ReadOnlyCollection<ResourceInfo> resources = showMore ? section.m_collResources : GetParallelPassageResources(libraryCatalog, keyLinkManager, reference.DataType, Sytato.Utility.Threading.AsyncWorkItem.Current);

				// For example, if the first run examined five resources, the index is 5 and
				// FindMore starts at the sixth.
				foreach (var resource in resources.Skip(currentIndex))
				{
					yield return Sytato.Utility.Threading.AsyncActions.Execute(ParallelPassagesSectionUtility.DoResourceWork(resource, resourceManager, reference), out Sytato.Utility.Threading.AsyncWorkItem<ParallelPassageResourceResult> workItem);
					ParallelPassageResourceResult result = workItem.Result;

					yield return Sytato.Utility.Threading.AsyncActions.SwitchToSyncContext;
					// Counts every resource examined, including ones with no results, so a resumed
					// run never revisits them.
					section.m_nCurrentIndex++;

					if (result != null && result.AllParallelPassageSectionResults.Count > 0)
					{
						section.m_listResults.Add(result);
						// A new result takes the current view mode first; UpdateViewKind may then
						// flip all results together.
						Sytato.Utility.EnumerableUtility.ForEach(result.AllParallelPassageSectionResults, resultPassage => resultPassage.IsNarrowView = section.m_bIsNarrowView);
						section.UpdateViewKind();

						// Breaking leaves the rest of the resources unvisited, so CanContinue
						// reports that more can be found.
						if (!showMore && section.m_listResultsReadOnly.Count >= c_nMaxResources)
							break;
					}
					yield return Sytato.Utility.Threading.AsyncActions.SwitchToThreadPool;
				}


				yield return Sytato.Utility.Threading.AsyncActions.SwitchToSyncContext;
				section.HasContent = section.m_listResultsReadOnly.Count != 0;
				// For example, with 10 resources and a stop after 4, CanContinue is true.
				section.CanContinue = section.m_nCurrentIndex < resources.Count;
				section.m_collResources = resources;
			}
			yield break;
		}

		private static ReadOnlyCollection<ResourceInfo> GetParallelPassageResources(LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, Sytato.DataTypes.DataType dataType, Sytato.Utility.Threading.IWorkState workState)
		{
			// Requests only the resource id and publisher location fields, then lets the key link
			// manager order the resources for the reference's data type.
			return KeyLinkManagerUtility.PrioritizeResources(keyLinkManager, dataType, libraryCatalog.GetResourcesHavingTrait(c_strParallelPassageTraitName, new ResourceFieldSet(ResourceField.ResourceId, ResourceField.PublisherLocation)), workState);
		}

		private void SizeChanged(double fWidth)
		{
			// An unchanged width is ignored, so repeated size events do not recompute the view
			// mode.
			if (m_fWidth == fWidth)
				return;
			m_fWidth = fWidth;

			UpdateViewKind();
		}

		private void UpdateViewKind()
		{
			// Takes the column header count of each resource's first section result and uses the
			// largest. An empty list gives 0, which never triggers narrow view.
			var maxColumns = m_listResultsReadOnly == null || m_listResultsReadOnly.IsNullOrEmpty() ? 0 : m_listResultsReadOnly.Select(result => result.AllParallelPassageSectionResults[0].ColumnHeaders.Count).Max();
			var isNarrowView = maxColumns * ColumnViewWidth > m_fWidth;
			// Results are updated only when the mode actually flips.
			if (m_bIsNarrowView != isNarrowView)
			{
				m_bIsNarrowView = isNarrowView;
				m_listResultsReadOnly.SelectMany(result => result.AllParallelPassageSectionResults).ForEach(result => result.IsNarrowView = isNarrowView);
			}
		}

		/// <summary>
		/// Name of the Results property, taken from a lambda expression instead of a literal
		/// string.
		/// </summary>
		public static readonly string ResultsProperty = Sytato.Utility.ExpressionUtility.GetPropertyName((ParallelPassagesSection x) => x.Results);
		private readonly Sytato.DigitalLibrary.Guides.IGuideServices m_guideServices;
		private readonly ObservableCollection<ParallelPassageResourceResult> m_listResults;
		private readonly ReadOnlyObservableCollection<ParallelPassageResourceResult> m_listResultsReadOnly;
		/// <summary>
		/// Last width reported through SizeChangedBehavior; it starts at 0, so any result with
		/// columns is narrow until a size arrives.
		/// </summary>
		private double m_fWidth;
		private bool m_bIsNarrowView;
		private bool m_bShowMore;
		private int m_nCurrentIndex;
		/// <summary>
		/// Resource list saved at the end of the last finished run and reused by FindMore.
		/// </summary>
		private ReadOnlyCollection<ResourceInfo> m_collResources;
		private Sytato.Utility.Threading.AsyncWorkToken m_work;
	}
}
