using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// A range of references on a digital library.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class ReferenceListReferenceRange : IQueryReferenceRange
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReferenceListReferenceRange" /> class.
		/// </summary>
		/// <param name="seqReferences">The list of references to use as a surrogate for a possible accumulation of references or reference ranges.</param>
		public ReferenceListReferenceRange(LibraryCatalog libraryCatalog, ResourceManager resourceManager, IEnumerable<DataTypeReference> seqReferences)
		{
			m_libraryCatalog = libraryCatalog;
			m_resourceManager = resourceManager;
			// The references are copied into a read-only array so the sequence is enumerated only
			// once.
			m_collReferences = seqReferences.ToArray().AsReadOnly();

			// An empty reference list is rejected because it would give an empty filter for every
			// document.
			if (m_collReferences.Count == 0)
				throw new ArgumentException("seqReferences must not be empty.", "seqReferences");
		}

		/// <summary>
		/// Checks if the query is specified entirely using Bible references.
		/// </summary>
		/// <returns><c>true</c> if only Bible references are used, <c>false</c> if any other type of references are used. </returns>
		public bool IsBibleOnly()
		{
			return m_collReferences.All(x => x is BibleReference);
		}

		/// <summary>
		/// Returns a <see cref="IDocumentPositionFilter" /> that can be used to constrain a query to the indexes referenced by this range.
		/// </summary>
		public IDocumentPositionFilter GetDocumentFilter()
		{
			return new ResourceMilestoneDocumentPositionFilter(this);
		}

		private readonly ResourceManager m_resourceManager;
		private readonly LibraryCatalog m_libraryCatalog;
		private readonly ReadOnlyCollection<DataTypeReference> m_collReferences;

		private class ResourceMilestoneDocumentPositionFilter : IDocumentPositionFilter
		{
			public ResourceMilestoneDocumentPositionFilter(ReferenceListReferenceRange parent)
			{
				m_parent = parent;
			}

			/// <summary>
			/// Gets a read-only sequence of hit positions in the non-normalized content of the specified document.
			/// </summary>
			/// <param name="strDocumentId">The relative path to the indexed document.</param>
			/// <returns>A read-only sequence of hit positions in a document.</returns>
			public IEnumerable<TextSegment> GetValidHitPositions(string strDocumentId)
			{
				int nResourceEndIndexedPosition;

				var listHitPositions = new List<TextSegment>();
				ResourceInfo? oInfo = m_parent.m_libraryCatalog.GetResourceInfo(strDocumentId, new ResourceFieldSet(ResourceField.ReferenceSupersets));
				if (oInfo != null)
				{
					// The resource is opened only when the whole-book shortcut fails, so books
					// fully covered by the query are never opened.
					var oLazyResourceInfo = new LazyObject<Resource>(() => m_parent.m_resourceManager.OpenResource(strDocumentId));

					ReadOnlyCollection<DataTypeReference> collReferenceSupersets = oInfo.Value.ReferenceSupersets;
					// Each distinct data type among the query references is matched once against
					// the data types the book supports.
					foreach (DataType dt in m_parent.m_collReferences.Select(x => x.DataType).Distinct())
					{
						DataType dtSuperset = DataTypeUtility.FindBestMatch(dt, collReferenceSupersets.Select(dtr => dtr.DataType));
						if (dtSuperset == null)
							continue;

						ReadOnlyCollection<DataTypeReference> seqQueryReferences = m_parent.m_collReferences
							.SelectMany(r =>
							            {
							            	// References of another data type are converted to the
							            	// book's superset type; any that cannot convert add
							            	// nothing, so they never widen the filter.
							            	if (r.DataType != dtSuperset)
							            	{
							            		if (!r.DataType.CanConvertReferencesTo(dtSuperset))
							            			return Enumerable.Empty<DataTypeReference>();
							            		return DataTypeUtility.ConvertTo(r, dtSuperset);
							            	}
							            	return r.Enumerate();
							            })
							            .ToReadOnlyCollection();

						// Shortcut: Check if query is a superset of the whole document.
						if (collReferenceSupersets.Where(dtr => dtr.DataType == dtSuperset)
							.All(refResource => seqQueryReferences.Any(refQuery => refQuery.CompareToRange(refResource).IsSuperset)))
						{
							// If every superset range the book declares for this data type lies
							// inside some query reference, the query covers the whole book, so one
							// segment from 0 to int.MaxValue is returned and no other data type is
							// checked.
							return new TextSegment(0, int.MaxValue).Enumerate();
						}

						if (oLazyResourceInfo.Value != null)
						{
							ResourceMilestoneIndex indexMilestones = DataTypeUtility.FindBestMatch(dt, oLazyResourceInfo.Value.MilestoneIndexes, mi => mi.DataType);
							if (indexMilestones != null)
							{
								if (indexMilestones.DataType != dtSuperset)
								{
									// This shouldn't happen, because both should be get their 'supersets' from the same location.
									Log.Error("Expected milestone index for '{0}' but found '{1}' instead.", dtSuperset.Name, indexMilestones.DataTypeName);
									// When the milestone index uses a different data type than the
									// superset, the query references are rebuilt from the
									// originals in the index's data type, dropping the earlier
									// conversion to the superset type.
									seqQueryReferences = (dt == indexMilestones.DataType ? m_parent.m_collReferences : m_parent.m_collReferences
										.SelectMany(r => DataTypeUtility.ConvertTo(r, indexMilestones.DataType)).ToReadOnlyCollection());
								}

								foreach (DataTypeReference refQuery in seqQueryReferences)
								{
									foreach (ResourceMilestoneQueryResult result in indexMilestones.FindMilestones(new ResourceMilestoneQuery(refQuery)))
									{
										int nMilestoneIndexedOffset = result.Range.First.IndexedOffset;
										ResourceMilestone oLastMilestone = result.Range.Last;
										// A milestone range ends at the end of its last milestone;
										// for example, a last milestone at offset 500 with length
										// 40 ends at 540, and a first offset of 120 gives a
										// segment of length 420.
										nResourceEndIndexedPosition = oLastMilestone.IndexedOffset + oLastMilestone.IndexedLength;
										listHitPositions.Add(new TextSegment(nMilestoneIndexedOffset, nResourceEndIndexedPosition - nMilestoneIndexedOffset));
									}
								}
							}
						}
					}
					// Segments from all references and data types are collected unmerged and may
					// overlap; they are only sorted here.
					listHitPositions.Sort();
				}
				// A document with no catalog entry, or with no matching data type or milestone
				// index, gives an empty sequence, so no hit in it passes the filter.
				return listHitPositions;
			}

			private readonly ReferenceListReferenceRange m_parent;
			private static readonly Logger Log = LogManager.GetLogger("DocumentPositionFilter");
		}

	}
}
