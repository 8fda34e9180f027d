/*
 * Computes, on a worker thread, how alike several Bible versions are for the guide's passage, and
 * publishes the results as four read-only collections with change notifications. DoWork reads the
 * key, culture and services on the calling thread, then switches to the thread pool to pick the
 * versions, their titles, the pair percentages and the river data, with cancellation points
 * between stages. It switches back to the synchronization context before assigning any property,
 * so change notifications are raised on that context. Clear empties all four collections, and
 * ExportToRichTextCore turns the titles and pair percentages into one paragraph per ordered pair.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Compares the Bibles the user's key links prefer for the guide's passage (<see cref="VectorDifferenceUtility"/>):
	/// the share of each version's words found in each other one, and, verse by verse, each version's distance from
	/// the first (the river graph's data).
	/// </summary>
	[ObjectiveCVisible]
	public sealed class VersionComparisonSection : GuideSection
	{
		/// <summary>
		/// The names come from expression trees over the properties, so the names SetPropertyField
		/// raises in notifications stay tied to the real property names.
		/// </summary>
		public static readonly string ResourceTitlesProperty = ExpressionUtility.GetPropertyName((VersionComparisonSection x) => x.ResourceTitles);
		public static readonly string PairPercentagesProperty = ExpressionUtility.GetPropertyName((VersionComparisonSection x) => x.PairPercentages);
		public static readonly string RiverLabelsProperty = ExpressionUtility.GetPropertyName((VersionComparisonSection x) => x.RiverLabels);
		public static readonly string RiverDataProperty = ExpressionUtility.GetPropertyName((VersionComparisonSection x) => x.RiverData);

		/// <summary>The number of versions compared.</summary>
		const int c_nResourceLimit = 6;

		/// <summary>
		/// resourceManager, libraryCatalog, keyLinkManager and resourceLists must not be null; the
		/// other four services are stored as given and only passed on, by OnCopy.
		/// </summary>
		public VersionComparisonSection(ResourceManager resourceManager, VersifiedResourceManager versifiedResourceManager, LibraryCatalog libraryCatalog,
			LibraryIndex libraryIndex, KeyLinkManager keyLinkManager, ResourceLists resourceLists, ResourceListProviderManager resourceListProviderManager,
			ResourceCollectionManager resourceCollectionManager)
		{
			if (resourceManager == null)
				throw new ArgumentNullException("resourceManager");
			if (libraryCatalog == null)
				throw new ArgumentNullException("libraryCatalog");
			if (keyLinkManager == null)
				throw new ArgumentNullException("keyLinkManager");
			if (resourceLists == null)
				throw new ArgumentNullException("resourceLists");

			m_resourceManager = resourceManager;
			m_versifiedResourceManager = versifiedResourceManager;
			m_libraryCatalog = libraryCatalog;
			m_libraryIndex = libraryIndex;
			m_keyLinkManager = keyLinkManager;
			m_resourceLists = resourceLists;
			m_resourceListProviderManager = resourceListProviderManager;
			m_resourceCollectionManager = resourceCollectionManager;
		}

		public override string Name
		{
			get { return "VersionComparison"; }
		}

		public override string Title
		{
			get { return OurResources.GuidePanelVersionComparisonSectionTitle; }
		}

		public override string SortTitle
		{
			get { return OurResources.GuidePanelVersionComparisonSectionTitle; }
		}

		public override string Description
		{
			get { return OurResources.GuidePanelVersionComparisonSectionDescription; }
		}

		public override int Version
		{
			get { return 1; }
		}

		/// <summary>Gets the compared versions' titles (abbreviated where they have one), in comparison order.</summary>
		public ReadOnlyCollection<string> ResourceTitles
		{
			get { return m_collResourceTitles; }
			private set { SetPropertyField(ResourceTitlesProperty, value, ref m_collResourceTitles); }
		}

		/// <summary>Gets, for every ordered pair of versions (first index major), the share of words matched and the word total.</summary>
		public ReadOnlyCollection<TupleStruct<double, int>> PairPercentages
		{
			get { return m_collPairPercentages; }
			private set { SetPropertyField(PairPercentagesProperty, value, ref m_collPairPercentages); }
		}

		/// <summary>Gets the verses of the river graph.</summary>
		public ReadOnlyCollection<DataTypeReference> RiverLabels
		{
			get { return m_collRiverLabels; }
			private set { SetPropertyField(RiverLabelsProperty, value, ref m_collRiverLabels); }
		}

		/// <summary>Gets, per verse, each other version's scaled distance from the first.</summary>
		public ReadOnlyCollection<ReadOnlyCollection<double>> RiverData
		{
			get { return m_collRiverData; }
			private set { SetPropertyField(RiverDataProperty, value, ref m_collRiverData); }
		}

		/// <summary>
		/// DoWork casts the key's reference to BibleReference, so it relies on this check to reject
		/// every other kind of key.
		/// </summary>
		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return kind == GuideKeyKind.BibleReference;
		}

		/// <summary>
		/// The copy gets the same service instances but none of the computed collections, so it
		/// shows nothing until its own work runs.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			return new VersionComparisonSection(m_resourceManager, m_versifiedResourceManager, m_libraryCatalog, m_libraryIndex, m_keyLinkManager,
				m_resourceLists, m_resourceListProviderManager, m_resourceCollectionManager);
		}

		/// <summary>
		/// The values go through the property setters, not the fields, so listeners are told that
		/// every collection is now null.
		/// </summary>
		protected override void Clear()
		{
			ResourceTitles = null;
			PairPercentages = null;
			RiverLabels = null;
			RiverData = null;
			HasContent = false;
		}

		protected override IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		protected override IEnumerable<RichTextElement> ExportToRichTextCore(IWorkState workState)
		{
			var listElements = new List<RichTextElement>(GuideSectionExportUtility.CreateSectionHeading(Title, Subtitle));
			// Before the work has finished, or after Clear, only the heading is exported.
			if (m_collResourceTitles == null || m_collPairPercentages == null)
				return listElements;

			// One line per ordered pair, in the order GetPairPercentages gives them.
			int nPair = 0;
			// For n titles this writes n*(n-1) lines; with 3 titles the pairs run (0,1), (0,2),
			// (1,0), (1,2), (2,0), (2,1), using nPair 0 through 5.
			for (int nStart = 0; nStart < m_collResourceTitles.Count; nStart++)
			{
				for (int nOther = 0; nOther < m_collResourceTitles.Count; nOther++)
				{
					if (nOther == nStart)
						continue;
					// If there are fewer percentages than pairs, the export stops at the last one
					// instead of indexing past the end.
					if (nPair >= m_collPairPercentages.Count)
						return listElements;
					// Each line gets its own paragraph; P0 prints the share as a whole percentage,
					// so 0.8234 shows as 82 percent.
					using (RichTextUtility.AddScopedElement(listElements, new RichTextParagraph()))
						listElements.Add(new RichTextRun { Text = StringUtility.FormatInvariant("{0} / {1}: {2:P0}",
							m_collResourceTitles[nStart], m_collResourceTitles[nOther], m_collPairPercentages[nPair++].First) });
				}
			}
			return listElements;
		}

		/// <summary>
		/// DoWork is static and takes the section, so all state it reads comes explicitly from that
		/// instance.
		/// </summary>
		static IEnumerable<AsyncAction> DoWork(VersionComparisonSection section)
		{
			// The working scope is disposed when the iteration ends, or when an abandoned
			// enumerator is disposed, so the working state is ended in both cases.
			using (section.StartWorking())
			{
				// The cast holds because OnSupportsKind accepts only BibleReference keys.
				BibleReference reference = (BibleReference) section.Key.Reference;
				// The culture is captured before the thread switch, so the worker uses the
				// caller's culture rather than the thread pool's.
				Culture culture = Culture.Current;
				LibraryCatalog libraryCatalog = section.m_libraryCatalog;
				KeyLinkManager keyLinkManager = section.m_keyLinkManager;
				ResourceLists resourceLists = section.m_resourceLists;

				yield return AsyncActions.SwitchToThreadPool;

				// This may return fewer than c_nResourceLimit versions, and the other results
				// depend on how many come back.
				ReadOnlyCollection<Resource> collResources = VectorDifferenceUtility.GetDefaultResources(libraryCatalog, keyLinkManager, reference,
					resourceLists, c_nResourceLimit, culture.LanguageName, AsyncWorkItem.Current);
				yield return AsyncActions.AllowCancel;

				List<string> listTitles = VectorDifferenceUtility.GetResourceTitles(libraryCatalog, collResources);
				// The pair percentages come from the word lists of the same versions, in the same
				// order as the titles, which the export's pair indexing assumes.
				List<TupleStruct<double, int>> listPairs = VectorDifferenceUtility.GetPairPercentages(
					VectorDifferenceUtility.GetListSources(collResources, reference, culture, AsyncWorkItem.Current));
				yield return AsyncActions.AllowCancel;

				ReadOnlyCollection<DataTypeReference> collLabels;
				ReadOnlyCollection<ReadOnlyCollection<double>> collRiverData;
				// The river labels and data are produced together through out parameters, so they
				// describe the same verses.
				VectorDifferenceUtility.GenerateVersionDifferences(reference, collResources, culture, AsyncWorkItem.Current, out collLabels, out collRiverData);

				// All results are held in locals until this point, so no property changes while
				// the worker is running.
				yield return AsyncActions.SwitchToSyncContext;

				section.ResourceTitles = listTitles.AsReadOnly();
				section.PairPercentages = listPairs.AsReadOnly();
				section.RiverLabels = collLabels;
				section.RiverData = collRiverData;
				// Comparing needs two versions at least.
				section.HasContent = listTitles.Count > 1;
			}
		}

		readonly ResourceManager m_resourceManager;
		readonly VersifiedResourceManager m_versifiedResourceManager;
		readonly LibraryCatalog m_libraryCatalog;
		readonly LibraryIndex m_libraryIndex;
		readonly KeyLinkManager m_keyLinkManager;
		readonly ResourceLists m_resourceLists;
		readonly ResourceListProviderManager m_resourceListProviderManager;
		readonly ResourceCollectionManager m_resourceCollectionManager;
		ReadOnlyCollection<string> m_collResourceTitles;
		ReadOnlyCollection<TupleStruct<double, int>> m_collPairPercentages;
		ReadOnlyCollection<DataTypeReference> m_collRiverLabels;
		ReadOnlyCollection<ReadOnlyCollection<double>> m_collRiverData;
	}
}
