/*
 * Finds library resources that contain Bible outline labels overlapping the guide's Bible
 * reference, and publishes them as a sorted list of resource links. The section accepts Bible
 * reference keys, and sermon theme keys only when the theme is a Bible reference theme. DoWork
 * runs as an iterator of async actions. It reads the key on the calling context, then moves to the
 * thread pool to search the index for outline labels and then for the documents containing them.
 * It opens each resource and sorts the links by title sort key. It then switches back to the sync
 * context before setting ResourceLinkCollection and HasContent.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class OutlinesSection : GuideSection
	{
		/// <summary>
		/// Property name passed to SetPropertyField, so the setter and any listener refer to the
		/// same string.
		/// </summary>
		public static readonly string ResourceLinkCollectionProperty = ExpressionUtility.GetPropertyName((OutlinesSection s) => s.ResourceLinkCollection);

		readonly LibraryCatalog m_libraryCatalog;
		readonly LibraryIndex m_libraryIndex;
		readonly ResourceManager m_resourceManager;
		/// <summary>
		/// Stays null until DoWork publishes results, and is reset to null by Clear and
		/// InitializeFromKey.
		/// </summary>
		ResourceLinkCollection m_articleLinkCollection;

		public OutlinesSection(LibraryCatalog libraryCatalog, LibraryIndex libraryIndex, ResourceManager resourceManager)
		{
			m_libraryCatalog = libraryCatalog;
			m_libraryIndex = libraryIndex;
			m_resourceManager = resourceManager;
		}

		public override string Name { get { return "Outlines"; } }

		public override string Title { get { return OurResources.GuidePanelOutlinesSectionTitle; } }

		public override string Description { get { return OurResources.GuidePanelOutlinesSectionDescription; } }

		public override string SortTitle { get { return OurResources.GuidePanelOutlinesSectionTitle; } }

		public override int Version { get { return 1; } }

		public ResourceLinkCollection ResourceLinkCollection
		{
			get { return m_articleLinkCollection; }
			private set { SetPropertyField(ResourceLinkCollectionProperty, value, ref m_articleLinkCollection); }
		}

		/// <summary>
		/// Sermon theme keys are narrowed further by the OnSupportsKey overload below.
		/// </summary>
		protected override bool OnSupportsKind(GuideKeyKind kind)
		{
			return kind == GuideKeyKind.BibleReference || kind == GuideKeyKind.SermonTheme;
		}

		/// <summary>
		/// DoWork depends on this check, because it casts the key's Reference to BibleReference.
		/// </summary>
		protected override bool OnSupportsKey(SermonThemeGuideKey key)
		{
			return key.IsBibleReferenceTheme;
		}

		protected override bool OnSupportsKey(TopicGuideKey key)
		{
			return false;
		}

		protected override bool OnSupportsKey(WordGuideKey key)
		{
			return false;
		}

		/// <summary>
		/// Drops links from the previous key so they are not shown while the new search runs.
		/// </summary>
		protected override void InitializeFromKey(GuideKey key)
		{
			this.ResourceLinkCollection = null;
		}

		/// <summary>
		/// The copy shares the same catalog, index and resource manager but starts with no results.
		/// </summary>
		protected override GuideSection OnCopy()
		{
			return new OutlinesSection(m_libraryCatalog, m_libraryIndex, m_resourceManager);
		}

		protected override void Clear()
		{
			this.ResourceLinkCollection = null;
		}

		protected override System.Collections.Generic.IEnumerable<AsyncAction> OnStartWork()
		{
			return DoWork(this);
		}

		/// <summary>
		/// Each yielded value hands control to the caller's scheduler: SwitchToThreadPool moves the
		/// searching off the sync context, AllowCancel marks points where the work may stop, and
		/// SwitchToSyncContext returns before section properties are set; the StartWorking scope
		/// covers the whole iteration, including early yield breaks.
		/// </summary>
		static System.Collections.Generic.IEnumerable<AsyncAction> DoWork(OutlinesSection section)
		{
			using (Scope scope = section.StartWorking())
			{
				Func<DataTypeReference, bool> predicate = null;

				// The key and the services are read before the thread switch.
				var key = section.Key;
				if (key == null)
				{
					yield break;
				}

				var sectionReference = (BibleReference)key.Reference;
				var libraryCatalog = section.m_libraryCatalog;
				var libraryIndex = section.m_libraryIndex;
				var resourceManager = section.m_resourceManager;

				yield return AsyncActions.SwitchToThreadPool;

				ExecuteQueryResult queryResult;
				using (Searcher searcher = libraryIndex.CreateMainSearcher())
				{
					var dataTypeLabel = CommonDataTypes.Label;

					// First pass checks the label references in the index and keeps those that
					// pass the predicate below.
					ReadOnlyCollection<DataTypeReference> matchingLabels = searcher.FindMatchingReferences(
						AsyncWorkItem.Current,
						dataTypeLabel,
						predicate ?? (predicate = r =>
						{
							var labelReference = (LabelReference)r;
							// The class name and the property name are compared with exact,
							// case-sensitive string equality.
							if (labelReference.ClassName != "Bible Outline")
								return false;

							LabelProperty referenceProperty;
							if (!labelReference.Properties.TryFirst(x => x.Name == "Reference", out referenceProperty))
								return false;

							var labelReferenceProperty = referenceProperty as LabelReferenceProperty;
							if (labelReferenceProperty == null)
								return false;

							// if the guide reference does not overlap with any of the outline references, skip it
							return labelReferenceProperty.Value.OfType<BibleReference>().Any(x => DataTypeUtility.IntersectsWithConversion(x, sectionReference));
						}));

					yield return AsyncActions.AllowCancel;

					// With no outline labels there is nothing to query, so the empty state is
					// published on the sync context and the work ends.
					if (matchingLabels.Count == 0)
					{
						yield return AsyncActions.SwitchToSyncContext;
						section.ResourceLinkCollection = null;
						section.HasContent = false;
						yield break;
					}

					// Second pass builds one query from an Intersect term for each matched label.
					var queryNode = new TermQueryNode(new MultiQueryTerm(matchingLabels.Select(r => new DataTypeReferenceQueryTerm(r, DataTypeReferenceMatch.Intersect, true, null, null))));
					// ResultHitCount = 1 gives each result a single hit, whose offset becomes the
					// link's position; the document order here is replaced by the title sort
					// below.
					var queryOptions = new QueryOptions
					{
						DocumentComparer = StringComparer.Ordinal,
						ResultOrder = SearchResultOrder.DocumentOrder,
						ResultHitCount = 1
					};

					queryResult = searcher.ExecuteQuery(AsyncWorkItem.Current, queryNode, queryOptions);
				}

				yield return AsyncActions.AllowCancel;

				// The pipeline is lazy and stops early if cancelled; documents whose resource
				// cannot be opened or that have no catalog info are dropped.
				var documentResults = queryResult.Results.UntilCanceled().Select(x => new { ResourceId = x.DocumentId, Offset = x.Hits[0].Offset, Resource = resourceManager.OpenResource(x.DocumentId), ResourceInfo = libraryCatalog.GetResourceInfo(x.DocumentId, new ResourceFieldSet(ResourceField.Title, ResourceField.TitleSortKey)) }).Where(x => x.Resource != null && x.ResourceInfo != null);
				var titleResults = documentResults.Select(x => new { x.ResourceId, ResourcePosition = x.Resource.CreatePositionFromIndexedOffset(x.Offset), x.ResourceInfo.Value.Title, x.ResourceInfo.Value.TitleSortKey });

				// TitleSortKey is a byte array and is compared byte by byte; ToList runs the whole
				// pipeline, including opening resources, while still on the thread pool.
				var resourceItemResults = titleResults.OrderBy(x => x.TitleSortKey, ArrayUtility.CreateComparer<byte>()).ToList();

				yield return AsyncActions.SwitchToSyncContext;

				// Built on the sync context and tied to the parent's ExecuteUndoableOperation.
				var resourceLinkCollection = new ResourceLinkCollection(section.Parent.ExecuteUndoableOperation);
				resourceLinkCollection.AddRange(resourceItemResults.Select(x => ResourceLink.Create(x.Title, x.ResourceId, x.ResourcePosition)));

				section.ResourceLinkCollection = resourceLinkCollection;
				// HasContent is true only when at least one link survived filtering.
				section.HasContent = section.ResourceLinkCollection.Items.Count > 0;
			}
		}
	}
}
