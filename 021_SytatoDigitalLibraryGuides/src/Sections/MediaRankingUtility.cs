using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Ranks the media the guide sections find: only images are shown, and an image ranks higher for each of its
	/// references that the passage, or the passage's people, places and things, share.
	/// </summary>
	public static class MediaRankingUtility
	{
		/// <summary>
		/// The rank of a resource's media item found by a search: 1 for an image, 0 (left out) for any other media.
		/// </summary>
		public static double GetResourceImageRank(MediaMetadata metadata, string strResourceType, IWorkState state)
		{
			if (metadata == null)
				throw new ArgumentNullException("metadata");
			return metadata.IsImage ? 1.0 : 0.0;
		}

		/// <summary>
		/// The rank of a resource's image for a passage: 0 when it is no image or none of its references meets the
		/// passage; otherwise 1 plus one for each of the passage's people, places and things among its references.
		/// </summary>
		public static double GetResourceImageRank(MediaMetadata metadata, string strResourceType,
			IList<BibleKnowledgebaseReference> passagePeopleIds, IList<BibleKnowledgebaseReference> passagePlaceIds,
			IList<BibleKnowledgebaseReference> passageThingIds, Func<IEnumerable<DataTypeReference>, bool> fnIntersectsPassage, IWorkState state)
		{
			double fRank = GetResourceImageRank(metadata, strResourceType, state);
			if (fRank == 0 || !fnIntersectsPassage(metadata.AllReferencesFromEverywhere))
				return 0;

			HashSet<DataTypeReference> setReferences = new HashSet<DataTypeReference>(metadata.AllReferencesFromEverywhere);
			return fRank + new[] { passagePeopleIds, passagePlaceIds, passageThingIds }
				.Where(list => list != null)
				.SelectMany(list => list)
				.Count(reference => setReferences.Contains(reference));
		}

		/// <summary>
		/// Whether one of the media's references intersects the passage (converted to the passage's data type when needed).
		/// </summary>
		public static bool HasIntersectingReference(this IEnumerable<DataTypeReference> seqReferences, DataTypeReference referencePassage)
		{
			if (referencePassage == null)
				return false;
			return seqReferences != null && seqReferences.Any(reference => reference != null && reference.IntersectsWithConversion(referencePassage));
		}

		/// <summary>
		/// The rank of a people diagram for the people of a key: 0 when none of them is in it; otherwise one for each of
		/// them in it and one more for each of them significant in it.
		/// </summary>
		public static double GetDiagramRank(IEnumerable<BibleKnowledgebaseReference> seqPersonIds, IList<BibleKnowledgebaseReference> diagramPeopleIds,
			int nPeopleNodeCount, IList<BibleKnowledgebaseReference> significantPeopleIds)
		{
			if (seqPersonIds == null || diagramPeopleIds == null)
				return 0;
			List<BibleKnowledgebaseReference> listShared = seqPersonIds.Where(diagramPeopleIds.Contains).Distinct().ToList();
			return listShared.Count + (significantPeopleIds == null ? 0 : listShared.Count(significantPeopleIds.Contains));
		}

		/// <summary>
		/// The rank of a people diagram for a passage: 0 when none of the diagram's references meets the passage;
		/// otherwise 1 plus its rank for the people of the passage.
		/// </summary>
		public static double GetDiagramRank(IEnumerable<BibleKnowledgebaseReference> seqPersonIds, IList<BibleKnowledgebaseReference> diagramPeopleIds,
			int nPeopleNodeCount, IList<BibleKnowledgebaseReference> significantPeopleIds, IEnumerable<DataTypeReference> seqDiagramReferences, DataTypeReference referencePassage)
		{
			if (!HasIntersectingReference(seqDiagramReferences, referencePassage))
				return 0;
			return 1 + GetDiagramRank(seqPersonIds, diagramPeopleIds, nPeopleNodeCount, significantPeopleIds);
		}

		/// <summary>
		/// The rank of a map for a passage: 0 when none of the map's references meets the passage; otherwise 1 plus one
		/// for each of the passage's places on the map. The map's title and the passage's people are taken as the
		/// handouts pass them; they do not change the rank.
		/// </summary>
		public static double GetMapRank(IEnumerable<BibleKnowledgebaseReference> seqPlaceIds, IList<BibleKnowledgebaseReference> mapPlaceIds,
			IEnumerable<DataTypeReference> seqMapReferences, DataTypeReference referencePassage, IEnumerable<RichTextElement> mapTitle,
			IEnumerable<BibleKnowledgebaseReference> seqPersonIds)
		{
			if (!HasIntersectingReference(seqMapReferences, referencePassage))
				return 0;
			return 1 + (seqPlaceIds == null || mapPlaceIds == null ? 0 : seqPlaceIds.Where(mapPlaceIds.Contains).Distinct().Count());
		}
	}
}
