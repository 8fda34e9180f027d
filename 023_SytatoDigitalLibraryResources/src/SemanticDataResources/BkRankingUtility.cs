/*
 * Ranks people, places and things linked to a Bible reference or matching a search text, merging
 * them into one list of BkObject items. Each method asks every resource that is not null for its
 * matches and pairs each match with a count of its occurrences in the reference. It sums those
 * counts into a total, then orders by the GetEfIpf score for each count against that total. Ties
 * are broken by descending Rank and then ascending PrimaryLabel. The list is filled before
 * returning, but the sort runs only when the caller enumerates the result.
 */
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.People;
using Sytato.DigitalLibrary.Resources.Places;
using Sytato.DigitalLibrary.Resources.Things;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
	public static class BkRankingUtility
	{
		public static IEnumerable<BkObject> GetRankedBkForReference (DataTypeReference reference, PeopleResource resPeople, PlacesResource resPlaces, ThingsResource resThings, IWorkState state)
		{
			// Each pair holds the found object as First and its occurrence count in the reference
			// as Second; counts may be zero here, because no floor is applied.
			List<TupleStruct<BkObject, int>> seqAllFoundBk = new List<TupleStruct<BkObject, int>>();
			if (resPeople != null)
				seqAllFoundBk.AddRange(resPeople.FindPeople(new PersonQuery { Reference = reference }, state).UntilCanceled(state).Select(x => TupleStruct.Create((BkObject) x.Person, resPeople.GetPersonCountInReference(x.PersonId, reference))));
			if (resPlaces != null)
				seqAllFoundBk.AddRange(resPlaces.FindPlaces(new PlaceQuery { Reference = reference }, state).UntilCanceled(state).Select(x => TupleStruct.Create((BkObject) x.Place, resPlaces.GetPlaceCount(x.PlaceId, reference))));
			if (resThings != null)
				seqAllFoundBk.AddRange(resThings.FindRealia(new RealiaQuery { Reference = reference }, state).UntilCanceled(state).Select(x => TupleStruct.Create((BkObject) x.Realia, resThings.GetRealiaCount(x.RealiaId, reference))));

			// The total is taken over all three resources together, so each item's score is
			// relative to every entity found, not only those of its own kind.
			int nTotalEntityCount = seqAllFoundBk.Sum(x => x.Second);
			// The result is a deferred query over the finished list, wrapped by UntilCanceled with
			// the same state, so ordering happens on enumeration.
			return seqAllFoundBk.UntilCanceled(state)
				.OrderByDescending(x => x.First.GetEfIpf(x.Second, nTotalEntityCount))
				.ThenByDescending(x => x.First.Rank)
				.ThenBy(x => x.First.PrimaryLabel)
				.Select(x => x.First)
				;
		}

		public static IEnumerable<BkObject> GetRankedBkForText (string strQueryText, DataTypeReference reference, PeopleResource resPeople, PlacesResource resPlaces, ThingsResource resThings, IWorkState state)
		{
			// Same pipeline as GetRankedBkForReference, but matches come from the text query and
			// the reference only weights them.
			List<TupleStruct<BkObject, int>> seqAllFoundBk = new List<TupleStruct<BkObject, int>>();
			// Each count is floored at 1, and is exactly 1 when reference is null. For example,
			// raw counts 0, 4 and 2 become 1, 4 and 2, with a total of 7; with no reference, three
			// matches each count 1 and total 3.
			if (resPeople != null)
				seqAllFoundBk.AddRange(resPeople.FindPeople(new PersonQuery { Text = strQueryText }, state).UntilCanceled(state).Select(x => TupleStruct.Create((BkObject) x.Person, reference != null ? Math.Max(1, resPeople.GetPersonCountInReference(x.PersonId, reference)) : 1)));
			if (resPlaces != null)
				seqAllFoundBk.AddRange(resPlaces.FindPlaces(new PlaceQuery { Text = strQueryText }, state).UntilCanceled(state).Select(x => TupleStruct.Create((BkObject) x.Place, reference != null ? Math.Max(1, resPlaces.GetPlaceCount(x.PlaceId, reference)) : 1)));
			if (resThings != null)
				seqAllFoundBk.AddRange(resThings.FindRealia(new RealiaQuery { Text = strQueryText }, state).UntilCanceled(state).Select(x => TupleStruct.Create((BkObject) x.Realia, reference != null ? Math.Max(1, resThings.GetRealiaCount(x.RealiaId, reference)) : 1)));

			int nTotalEntityCount = seqAllFoundBk.Sum(x => x.Second);
			return seqAllFoundBk.UntilCanceled(state)
				.OrderByDescending(x => x.First.GetEfIpf(x.Second, nTotalEntityCount))
				.ThenByDescending(x => x.First.Rank)
				.ThenBy(x => x.First.PrimaryLabel)
				.Select(x => x.First)
				;
		}
	}
}
