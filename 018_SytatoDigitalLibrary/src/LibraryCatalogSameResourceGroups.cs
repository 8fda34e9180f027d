/*
 * Groups catalog resource ID strings into named sets that the code treats as the same resource,
 * and answers two queries from those sets: which IDs share a group with a given ID, and which IDs
 * in a supplied set are superseded by another member of their group. The static constructor fills
 * two lookups once, before either method runs. One lookup maps each ID to its group name, and the
 * other maps each group name to its ordered list of IDs. Both methods first find an ID's group
 * name and then read that group's list. The two tables are maintained by hand and must agree, and
 * an ID's position within its list decides which member GetObsoleteResourceIds keeps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// All state lives in the two read-only lookups assigned by the static constructor, and neither
	/// public method changes them after initialisation.
	/// </summary>
	internal static class LibraryCatalogSameResourceGroups
	{
		/// <summary>
		/// Maps each group name to its IDs in a fixed order, and index 0 is the entry
		/// GetObsoleteResourceIds prefers when every member of a group is passed in. Each list must
		/// contain every ID that s_resourceIdToGroupName maps to that group name.
		/// </summary>
		private static readonly ReadOnlyDictionary<string, ReadOnlyCollection<string>> s_groupNameToResourceIds;
		/// <summary>
		/// Reverse index from each ID to its group name, and both methods look here first. The
		/// dictionary is built without a comparer, so matching is ordinal and case-sensitive:
		/// "LLS:gs_ecf1" is found but "LLS:GS_ECF1" is not.
		/// </summary>
		private static readonly ReadOnlyDictionary<string, string> s_resourceIdToGroupName;

		/// <summary>
		/// Returns the whole group that contains resourceId, including resourceId itself, in list
		/// order. For example, "LLS:1.0.8" maps to "YLT", so the result is ("LLS:1.0.8",
		/// "LLS:1.0.1205"). An ID that belongs to no group yields an empty collection rather than
		/// null, so callers can enumerate the result without a check.
		/// </summary>
		public static ReadOnlyCollection<string> GetSameResourceGroup(string resourceId)
		{
			// Null is rejected up front with an ArgumentNullException that names the parameter,
			// before any dictionary lookup.
			if (resourceId == null)
				throw new ArgumentNullException(nameof(resourceId));

			// This is null when the ID belongs to no group, and the next line treats that as an
			// empty result.
			string groupName = s_resourceIdToGroupName.GetValueOrDefault(resourceId);
			// A group name with no entry in s_groupNameToResourceIds also gives null here, so a
			// mismatch between the two tables produces an empty result rather than an exception.
			ReadOnlyCollection<string>? group = groupName != null ? s_groupNameToResourceIds.GetValueOrDefault(groupName) : null;
			// The table's own list is returned directly, and because it is a ReadOnlyCollection,
			// callers cannot modify the table through it. The fallback is a collection built from
			// no items.
			return group ?? ListUtility.CreateReadOnlyCollection<string>();
		}

		/// <summary>
		/// Returns the passed IDs that lose to another passed member of the same group, leaving out
		/// only the member with the lowest list position in each group. IDs in no group, and groups
		/// with a single passed member, contribute nothing. For example, given ("LLS:29.1.1202",
		/// "LLS:29.1.25", "LLS:1.0.8"), the first two belong to "MHCCB" at positions 2 and 0, so
		/// "LLS:29.1.25" is kept and "LLS:29.1.1202" is returned. "LLS:1.0.8" is alone in its
		/// group, so the result is ("LLS:29.1.1202").
		/// </summary>
		public static ReadOnlyCollection<string> GetObsoleteResourceIds(IEnumerable<string> resourceIds)
		{
			// Each ID is tagged with its group and position, untagged IDs are dropped, and the
			// rest are bucketed by group. Each bucket is then sorted by position, its first
			// element is skipped, and what remains is projected back to ID strings. Only passed
			// IDs compete, so ("LLS:29.1.1202", "LLS:29.1.3001") at positions 2 and 1 returns
			// "LLS:29.1.1202" even though position 0 is absent. Groups come out in the order their
			// first member appears in resourceIds, and a null resourceIds makes Select throw
			// ArgumentNullException.
			return resourceIds
				.Select(resourceId =>
				{
					// Nullable because an ID outside every group has no entry, and such IDs keep
					// the index of -1.
					string? groupName = s_resourceIdToGroupName.GetValueOrDefault(resourceId);
					// The value -1 is the marker that the Where filter uses to discard IDs that
					// have no usable position.
					int index = -1;
					if (groupName != null)
						index = s_groupNameToResourceIds[groupName].IndexOf(resourceId);
					// The group name drives the bucketing and the position drives the ordering. An
					// ID passed twice produces two tuples with equal positions, and because
					// OrderBy is stable, the first copy is skipped while the second is returned.
					return (GroupName: groupName, ResourceId: resourceId, IndexInGroup: index);
				})
				.Where(x => x.IndexInGroup >= 0)
				.GroupBy(x => x.GroupName)
				.SelectMany(x => x.OrderBy(y => y.IndexInGroup).Skip(1))
				.Select(x => x.ResourceId)
				.ToReadOnlyCollection();
		}

		/// <summary>
		/// Runs once before the first use of the class, and it is the only place the readonly
		/// fields can be assigned. A duplicate key in either table makes an Add call throw, after
		/// which every use of the type fails with a TypeInitializationException.
		/// </summary>
		static LibraryCatalogSameResourceGroups()
		{
			// Entry order here does not affect lookups, because only membership matters. Each
			// value must match a group name added to groupNameToResourceIds below, and that
			// group's list must include the key.
			s_resourceIdToGroupName = new Dictionary<string, string>()
			{
				{ "LLS:1.0.60", "ASV" },
				{ "LLS:1.0.1201", "ASV" },
				{ "LLS:1.0.25", "CEV" },
				{ "LLS:1.0.1213", "CEV" },
				{ "LLS:1.0.265", "GiovanniDiodatiBibbia" },
				{ "LLS:1.0.3019", "GiovanniDiodatiBibbia" },
				{ "LLS:1.0.160", "GNT" },
				{ "LLS:1.0.1214", "GNT" },
				{ "LLS:KJV1900", "KJV" },
				{ "LLS:1.0.3012", "KJV" },
				{ "LLS:1.0.520", "LouisSegond" },
				{ "LLS:1.0.3017", "LouisSegond" },
				{ "LLS:1.0.592", "LU1545" },
				{ "LLS:1.0.3018", "LU1545" },
				{ "LLS:1.0.300", "LXX_NON" },
				{ "LLS:1.0.3037", "LXX_NON" },
				{ "LLS:29.1.25", "MHCCB" },
				{ "LLS:29.1.3001", "MHCCB" },
				{ "LLS:29.1.1202", "MHCCB" },
				{ "LLS:1.0.30", "NKJV" },
				{ "LLS:1.0.1203", "NKJV" },
				{ "LLS:1.0.171", "NLT" },
				{ "LLS:1.0.1218", "NLT" },
				{ "LLS:1.0.502", "RVR60" },
				{ "LLS:1.0.3016", "RVR60" },
				{ "LLS:1.0.320", "TR1550" },
				{ "LLS:1.0.3034", "TR1550" },
				{ "LLS:VULGATACLEM", "VGCLEM" },
				{ "LLS:1.0.3015", "VGCLEM" },
				{ "LLS:1.0.322", "WESTCOTT" },
				{ "LLS:1.0.3035", "WESTCOTT" },
				{ "LLS:1.0.8", "YLT" },
				{ "LLS:1.0.1205", "YLT" },
				{ "LLS:ABSTSTBOYCE", "AbstractOfSystematicTheology" },
				{ "LLS:42.110.1204", "AbstractOfSystematicTheology" },
				{ "LLS:AUTHCHRNTY", "AuthenticChristianity" },
				{ "LLS:29.49.1202", "AuthenticChristianity" },
				{ "LLS:BBCLERRNCY", "BiblicalErrancy" },
				{ "LLS:42.70.2102", "BiblicalErrancy" },
				{ "LLS:42.20.1", "ChosenByGod" },
				{ "LLS:42.90.1217", "ChosenByGod" },
				{ "LLS:AWP-COMFCHR", "ComfortForChristians" },
				{ "LLS:36.0.1213", "ComfortForChristians" },
				{ "LLS:42.100.2", "ConciseTheology" },
				{ "LLS:42.110.1203", "ConciseTheology" },
				{ "LLS:CRGSCHRNTY", "CourageousChristianity" },
				{ "LLS:29.49.1201", "CourageousChristianity" },
				{ "LLS:AWP-DVNHLG", "DivineHealing" },
				{ "LLS:42.80.1201", "DivineHealing" },
				{ "LLS:42.110.42", "DoctrineOfJustification" },
				{ "LLS:42.90.1204", "DoctrineOfJustification" },
				{ "LLS:14.0.10", "Eastons" },
				{ "LLS:14.0.1201", "Eastons" },
				{ "LLS:42.110.14", "EssentialTruths" },
				{ "LLS:42.110.1201", "EssentialTruths" },
				{ "LLS:AWP-EXPHEB", "ExpositionOfHebrews" },
				{ "LLS:29.63.1201", "ExpositionOfHebrews" },
				{ "LLS:AWP-EXPSRM", "ExpositionOfTheSermonOnTheMount" },
				{ "LLS:29.45.1201", "ExpositionOfTheSermonOnTheMount" },
				{ "LLS:42.30.1", "GloryOfChrist" },
				{ "LLS:42.30.1202", "GloryOfChrist" },
				{ "LLS:40.40.29", "GrowingInChrist" },
				{ "LLS:42.90.1211", "GrowingInChrist" },
				{ "LLS:AWP-FRVPRAY", "GuideToFerventPrayer" },
				{ "LLS:40.120.1205", "GuideToFerventPrayer" },
				{ "LLS:42.110.3", "HolinessOfGod" },
				{ "LLS:42.100.1203", "HolinessOfGod" },
				{ "LLS:14.0.1001", "ISBE" },
				{ "LLS:14.0.1202", "ISBE" },
				{ "LLS:5.20.5", "LifeAndTimesOfJesusTheMessiah" },
				{ "LLS:gs_ltjm", "LifeAndTimesOfJesusTheMessiah" },
				{ "LLS:52.0.1201", "LifeAndTimesOfJesusTheMessiah" },
				{ "LLS:29.1.8", "MatthewHenryCommentary" },
				{ "LLS:29.1.1201", "MatthewHenryCommentary" },
				{ "LLS:29.51.1", "MacArthur1Corinthians" },
				{ "LLS:29.51.1204", "MacArthur1Corinthians" },
				{ "LLS:29.59.1", "MacArthur1Timothy" },
				{ "LLS:29.59.1203", "MacArthur1Timothy" },
				{ "LLS:29.60.1", "MacArthur2Timothy" },
				{ "LLS:29.60.1202", "MacArthur2Timothy" },
				{ "LLS:29.57.7", "MacArthurThessalonians" },
				{ "LLS:29.57.1202", "MacArthurThessalonians" },
				{ "LLS:29.49.9", "MacArthurActs" },
				{ "LLS:29.49.1203", "MacArthurActs" },
				{ "LLS:29.56.1", "MacArthurColossians" },
				{ "LLS:29.56.1201", "MacArthurColossians" },
				{ "LLS:29.54.1", "MacArthurEphesians" },
				{ "LLS:29.54.1202", "MacArthurEphesians" },
				{ "LLS:29.53.2", "MacArthurGalatians" },
				{ "LLS:29.53.1201", "MacArthurGalatians" },
				{ "LLS:29.63.1", "MacArthurHebrews" },
				{ "LLS:29.63.1202", "MacArthurHebrews" },
				{ "LLS:29.64.6", "MacArthurJames" },
				{ "LLS:29.64.1202", "MacArthurJames" },
				{ "LLS:29.45.1", "MacArthurMatthew" },
				{ "LLS:29.45.1203", "MacArthurMatthew" },
				{ "LLS:29.62.1", "MacArthurPhilemon" },
				{ "LLS:29.62.1201", "MacArthurPhilemon" },
				{ "LLS:29.55.8", "MacArthurPhilippians" },
				{ "LLS:29.55.1204", "MacArthurPhilippians" },
				{ "LLS:29.50.1", "MacArthurRomans" },
				{ "LLS:29.50.1203", "MacArthurRomans" },
				{ "LLS:29.61.1", "MacArthurTitus" },
				{ "LLS:29.61.1201", "MacArthurTitus" },
				{ "LLS:42.110.4", "MysteryOfTheHolySpirit" },
				{ "LLS:42.100.1206", "MysteryOfTheHolySpirit" },
				{ "LLS:40.120.9", "NecessityOfPrayer" },
				{ "LLS:40.120.5", "NecessityOfPrayer" },
				{ "LLS:40.40.31", "PassionForFaithfulness" },
				{ "LLS:29.21.1201", "PassionForFaithfulness" },
				{ "LLS:40.40.4", "PleasingGod" },
				{ "LLS:40.40.1202", "PleasingGod" },
				{ "LLS:40.120.10", "PowerThroughPrayer" },
				{ "LLS:40.120.6", "PowerThroughPrayer" },
				{ "LLS:40.40.30", "QuestForGodliness" },
				{ "LLS:40.40.1208", "QuestForGodliness" },
				{ "LLS:42.30.8", "RedeemersReturn" },
				{ "LLS:42.70.1204", "RedeemersReturn" },
				{ "LLS:1.0.1401", "ReinaValera1909" },
				{ "LLS:1.0.1212", "ReinaValera1909" },
				{ "LLS:5.20.4", "SketchesOfJewishSocialLife" },
				{ "LLS:gs_sjsl", "SketchesOfJewishSocialLife" },
				{ "LLS:6.10.1028", "SketchesOfJewishSocialLife" },
				{ "LLS:52.0.1203", "SketchesOfJewishSocialLife" },
				{ "LLS:40.170.2", "SurprisedBySuffering" },
				{ "LLS:42.80.1202", "SurprisedBySuffering" },
				{ "LLS:5.20.3", "TheTemple" },
				{ "LLS:gs_ttms", "TheTemple" },
				{ "LLS:6.10.1029", "TheTemple" },
				{ "LLS:52.0.1202", "TheTemple" },
				{ "LLS:40.40.7", "TrainingOfTheTwelve" },
				{ "LLS:42.80.1203", "TrainingOfTheTwelve" },
				{ "LLS:23.0.3", "Torreys" },
				{ "LLS:23.0.1202", "Torreys" },
				{ "LLS:46.30.5", "TenseVoiceMood" },
				{ "LLS:46.30.1203", "TenseVoiceMood" },
				{ "LLS:TSK2008", "Treasury" },
				{ "LLS:26.0.1", "Treasury" },
				{ "LLS:26.0.1202", "Treasury" },
				{ "LLS:46.50.2", "WordPictures" },
				{ "LLS:14.0.1203", "WordPictures" },
				{ "LLS:46.50.8", "Vincents" },
				{ "LLS:46.50.1202", "Vincents" },
				{ "LLS:16.0.1", "WestminsterConfession" },
				{ "LLS:16.0.7", "WestminsterConfession" },
				{ "LLS:15.0.2", "WestminsterShorter" },
				{ "LLS:15.0.4", "WestminsterShorter" },
				{ "LLS:15.0.1", "WestminsterLarger" },
				{ "LLS:15.0.3", "WestminsterLarger" },
				{ "LLS:54.0.3", "WhyFourGospels" },
				{ "LLS:29.3.1202", "WhyFourGospels" },
				{ "LLS:6.30.4", "OTHistory" },
				{ "LLS:gs_ebhot", "OTHistory" },
				{ "LLS:6.10.1027", "OTHistory" },
				{ "LLS:gs_calvc", "CalvinCommentaries" },
				{ "LLS:29.1.1026", "CalvinCommentaries" },
				{ "LLS:6.40.2", "Josephus" },
				{ "LLS:gs_cwjos", "Josephus" },
				{ "LLS:6.40.1026", "Josephus" },
				{ "LLS:gs_ecf1", "ECFAnteNicene" },
				{ "LLS:6.50.1026", "ECFAnteNicene" },
				{ "LLS:gs_ECF2", "ECFPostNicene1" },
				{ "LLS:6.60.1026", "ECFPostNicene1" },
				{ "LLS:gs_ECF3", "ECFPostNicene2" },
				{ "LLS:6.60.1027", "ECFPostNicene2" },
				{ "LLS:6.10.3", "ChristianChurchHistory" },
				{ "LLS:gs_schaf", "ChristianChurchHistory" },
				{ "LLS:6.10.1026", "ChristianChurchHistory" },
				{ "LLS:42.110.15", "CalvinInstitutes" },
				{ "LLS:gs_cicr", "CalvinInstitutes" },
				{ "LLS:42.110.1026", "CalvinInstitutes" },
				{ "LLS:29.6.1", "StudiesGenesis" },
				{ "LLS:gs_candl", "StudiesGenesis" },
				{ "LLS:WHATBIBTCH", "WhatBibleTeaches" },
				{ "LLS:gs_torreywhat", "WhatBibleTeaches" },
				{ "LLS:JABHISTPRCH", "BroadusHistoryPreaching" },
				{ "LLS:37.0.1177", "BroadusHistoryPreaching" },
			}.AsReadOnly();

			// The table is built as a local mutable dictionary and wrapped only at the end, so the
			// field only ever holds the read-only view. Order within each list matters, because
			// the first listed ID is the one GetObsoleteResourceIds keeps when the whole group is
			// passed.
			var groupNameToResourceIds = new Dictionary<string, ReadOnlyCollection<string>>();
			// Example of the pairing: "LLS:1.0.60" and "LLS:1.0.1201" both map to "ASV" above, and
			// "LLS:1.0.60" is listed first, so it takes position 0.
			groupNameToResourceIds.Add("ASV", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.60", "LLS:1.0.1201"));
			groupNameToResourceIds.Add("CEV", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.25", "LLS:1.0.1213"));
			groupNameToResourceIds.Add("GiovanniDiodatiBibbia", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.265", "LLS:1.0.3019"));
			groupNameToResourceIds.Add("GNT", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.160", "LLS:1.0.1214"));
			groupNameToResourceIds.Add("KJV", ListUtility.CreateReadOnlyCollection<string>("LLS:KJV1900", "LLS:1.0.3012"));
			groupNameToResourceIds.Add("LouisSegond", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.520", "LLS:1.0.3017"));
			groupNameToResourceIds.Add("LU1545", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.592", "LLS:1.0.3018"));
			groupNameToResourceIds.Add("LXX_NON", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.300", "LLS:1.0.3037"));
			// In this three-member group, positions follow the written order rather than the
			// numeric look of the IDs, so "LLS:29.1.3001" (position 1) ranks ahead of
			// "LLS:29.1.1202" (position 2).
			groupNameToResourceIds.Add("MHCCB", ListUtility.CreateReadOnlyCollection<string>("LLS:29.1.25", "LLS:29.1.3001", "LLS:29.1.1202"));
			groupNameToResourceIds.Add("NKJV", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.30", "LLS:1.0.1203"));
			groupNameToResourceIds.Add("NLT", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.171", "LLS:1.0.1218"));
			groupNameToResourceIds.Add("RVR60", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.502", "LLS:1.0.3016"));
			groupNameToResourceIds.Add("TR1550", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.320", "LLS:1.0.3034"));
			groupNameToResourceIds.Add("VGCLEM", ListUtility.CreateReadOnlyCollection<string>("LLS:VULGATACLEM", "LLS:1.0.3015"));
			groupNameToResourceIds.Add("WESTCOTT", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.322", "LLS:1.0.3035"));
			groupNameToResourceIds.Add("YLT", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.8", "LLS:1.0.1205"));
			groupNameToResourceIds.Add("AbstractOfSystematicTheology", ListUtility.CreateReadOnlyCollection<string>("LLS:ABSTSTBOYCE", "LLS:42.110.1204"));
			groupNameToResourceIds.Add("AuthenticChristianity", ListUtility.CreateReadOnlyCollection<string>("LLS:AUTHCHRNTY", "LLS:29.49.1202"));
			groupNameToResourceIds.Add("BiblicalErrancy", ListUtility.CreateReadOnlyCollection<string>("LLS:BBCLERRNCY", "LLS:42.70.2102"));
			groupNameToResourceIds.Add("ChosenByGod", ListUtility.CreateReadOnlyCollection<string>("LLS:42.20.1", "LLS:42.90.1217"));
			groupNameToResourceIds.Add("ComfortForChristians", ListUtility.CreateReadOnlyCollection<string>("LLS:AWP-COMFCHR", "LLS:36.0.1213"));
			groupNameToResourceIds.Add("ConciseTheology", ListUtility.CreateReadOnlyCollection<string>("LLS:42.100.2", "LLS:42.110.1203"));
			groupNameToResourceIds.Add("CourageousChristianity", ListUtility.CreateReadOnlyCollection<string>("LLS:CRGSCHRNTY", "LLS:29.49.1201"));
			groupNameToResourceIds.Add("DivineHealing", ListUtility.CreateReadOnlyCollection<string>("LLS:AWP-DVNHLG", "LLS:42.80.1201"));
			groupNameToResourceIds.Add("DoctrineOfJustification", ListUtility.CreateReadOnlyCollection<string>("LLS:42.110.42", "LLS:42.90.1204"));
			groupNameToResourceIds.Add("Eastons", ListUtility.CreateReadOnlyCollection<string>("LLS:14.0.10", "LLS:14.0.1201"));
			groupNameToResourceIds.Add("EssentialTruths", ListUtility.CreateReadOnlyCollection<string>("LLS:42.110.14", "LLS:42.110.1201"));
			groupNameToResourceIds.Add("ExpositionOfHebrews", ListUtility.CreateReadOnlyCollection<string>("LLS:AWP-EXPHEB", "LLS:29.63.1201"));
			groupNameToResourceIds.Add("ExpositionOfTheSermonOnTheMount", ListUtility.CreateReadOnlyCollection<string>("LLS:AWP-EXPSRM", "LLS:29.45.1201"));
			groupNameToResourceIds.Add("GloryOfChrist", ListUtility.CreateReadOnlyCollection<string>("LLS:42.30.1", "LLS:42.30.1202"));
			groupNameToResourceIds.Add("GrowingInChrist", ListUtility.CreateReadOnlyCollection<string>("LLS:40.40.29", "LLS:42.90.1211"));
			groupNameToResourceIds.Add("GuideToFerventPrayer", ListUtility.CreateReadOnlyCollection<string>("LLS:AWP-FRVPRAY", "LLS:40.120.1205"));
			groupNameToResourceIds.Add("HolinessOfGod", ListUtility.CreateReadOnlyCollection<string>("LLS:42.110.3", "LLS:42.100.1203"));
			groupNameToResourceIds.Add("ISBE", ListUtility.CreateReadOnlyCollection<string>("LLS:14.0.1001", "LLS:14.0.1202"));
			// Members of the same group need not share an ID pattern, since grouping comes only
			// from these lists. For example, "LLS:gs_ltjm" sits at position 1 between two dotted
			// IDs.
			groupNameToResourceIds.Add("LifeAndTimesOfJesusTheMessiah", ListUtility.CreateReadOnlyCollection<string>("LLS:5.20.5", "LLS:gs_ltjm", "LLS:52.0.1201"));
			groupNameToResourceIds.Add("MatthewHenryCommentary", ListUtility.CreateReadOnlyCollection<string>("LLS:29.1.8", "LLS:29.1.1201"));
			groupNameToResourceIds.Add("MacArthur1Corinthians", ListUtility.CreateReadOnlyCollection<string>("LLS:29.51.1", "LLS:29.51.1204"));
			groupNameToResourceIds.Add("MacArthur1Timothy", ListUtility.CreateReadOnlyCollection<string>("LLS:29.59.1", "LLS:29.59.1203"));
			groupNameToResourceIds.Add("MacArthur2Timothy", ListUtility.CreateReadOnlyCollection<string>("LLS:29.60.1", "LLS:29.60.1202"));
			groupNameToResourceIds.Add("MacArthurThessalonians", ListUtility.CreateReadOnlyCollection<string>("LLS:29.57.7", "LLS:29.57.1202"));
			groupNameToResourceIds.Add("MacArthurActs", ListUtility.CreateReadOnlyCollection<string>("LLS:29.49.9", "LLS:29.49.1203"));
			groupNameToResourceIds.Add("MacArthurColossians", ListUtility.CreateReadOnlyCollection<string>("LLS:29.56.1", "LLS:29.56.1201"));
			groupNameToResourceIds.Add("MacArthurEphesians", ListUtility.CreateReadOnlyCollection<string>("LLS:29.54.1", "LLS:29.54.1202"));
			groupNameToResourceIds.Add("MacArthurGalatians", ListUtility.CreateReadOnlyCollection<string>("LLS:29.53.2", "LLS:29.53.1201"));
			groupNameToResourceIds.Add("MacArthurHebrews", ListUtility.CreateReadOnlyCollection<string>("LLS:29.63.1", "LLS:29.63.1202"));
			groupNameToResourceIds.Add("MacArthurJames", ListUtility.CreateReadOnlyCollection<string>("LLS:29.64.6", "LLS:29.64.1202"));
			groupNameToResourceIds.Add("MacArthurMatthew", ListUtility.CreateReadOnlyCollection<string>("LLS:29.45.1", "LLS:29.45.1203"));
			groupNameToResourceIds.Add("MacArthurPhilemon", ListUtility.CreateReadOnlyCollection<string>("LLS:29.62.1", "LLS:29.62.1201"));
			groupNameToResourceIds.Add("MacArthurPhilippians", ListUtility.CreateReadOnlyCollection<string>("LLS:29.55.8", "LLS:29.55.1204"));
			groupNameToResourceIds.Add("MacArthurRomans", ListUtility.CreateReadOnlyCollection<string>("LLS:29.50.1", "LLS:29.50.1203"));
			groupNameToResourceIds.Add("MacArthurTitus", ListUtility.CreateReadOnlyCollection<string>("LLS:29.61.1", "LLS:29.61.1201"));
			groupNameToResourceIds.Add("MysteryOfTheHolySpirit", ListUtility.CreateReadOnlyCollection<string>("LLS:42.110.4", "LLS:42.100.1206"));
			groupNameToResourceIds.Add("NecessityOfPrayer", ListUtility.CreateReadOnlyCollection<string>("LLS:40.120.9", "LLS:40.120.5"));
			groupNameToResourceIds.Add("PassionForFaithfulness", ListUtility.CreateReadOnlyCollection<string>("LLS:40.40.31", "LLS:29.21.1201"));
			groupNameToResourceIds.Add("PleasingGod", ListUtility.CreateReadOnlyCollection<string>("LLS:40.40.4", "LLS:40.40.1202"));
			groupNameToResourceIds.Add("PowerThroughPrayer", ListUtility.CreateReadOnlyCollection<string>("LLS:40.120.10", "LLS:40.120.6"));
			groupNameToResourceIds.Add("QuestForGodliness", ListUtility.CreateReadOnlyCollection<string>("LLS:40.40.30", "LLS:40.40.1208"));
			groupNameToResourceIds.Add("RedeemersReturn", ListUtility.CreateReadOnlyCollection<string>("LLS:42.30.8", "LLS:42.70.1204"));
			groupNameToResourceIds.Add("ReinaValera1909", ListUtility.CreateReadOnlyCollection<string>("LLS:1.0.1401", "LLS:1.0.1212"));
			// This is one of the two four-member groups, and passing all four IDs to
			// GetObsoleteResourceIds returns the last three in any order they were supplied.
			groupNameToResourceIds.Add("SketchesOfJewishSocialLife", ListUtility.CreateReadOnlyCollection<string>("LLS:5.20.4", "LLS:gs_sjsl", "LLS:6.10.1028", "LLS:52.0.1203"));
			groupNameToResourceIds.Add("SurprisedBySuffering", ListUtility.CreateReadOnlyCollection<string>("LLS:40.170.2", "LLS:42.80.1202"));
			groupNameToResourceIds.Add("TheTemple", ListUtility.CreateReadOnlyCollection<string>("LLS:5.20.3", "LLS:gs_ttms", "LLS:6.10.1029", "LLS:52.0.1202"));
			groupNameToResourceIds.Add("TrainingOfTheTwelve", ListUtility.CreateReadOnlyCollection<string>("LLS:40.40.7", "LLS:42.80.1203"));
			groupNameToResourceIds.Add("Torreys", ListUtility.CreateReadOnlyCollection<string>("LLS:23.0.3", "LLS:23.0.1202"));
			groupNameToResourceIds.Add("TenseVoiceMood", ListUtility.CreateReadOnlyCollection<string>("LLS:46.30.5", "LLS:46.30.1203"));
			// "LLS:TSK2008" is listed first, so it is the member kept when it is passed together
			// with either dotted ID of this group.
			groupNameToResourceIds.Add("Treasury", ListUtility.CreateReadOnlyCollection<string>("LLS:TSK2008", "LLS:26.0.1", "LLS:26.0.1202"));
			groupNameToResourceIds.Add("WordPictures", ListUtility.CreateReadOnlyCollection<string>("LLS:46.50.2", "LLS:14.0.1203"));
			groupNameToResourceIds.Add("Vincents", ListUtility.CreateReadOnlyCollection<string>("LLS:46.50.8", "LLS:46.50.1202"));
			groupNameToResourceIds.Add("WestminsterConfession", ListUtility.CreateReadOnlyCollection<string>("LLS:16.0.1", "LLS:16.0.7"));
			groupNameToResourceIds.Add("WestminsterShorter", ListUtility.CreateReadOnlyCollection<string>("LLS:15.0.2", "LLS:15.0.4"));
			groupNameToResourceIds.Add("WestminsterLarger", ListUtility.CreateReadOnlyCollection<string>("LLS:15.0.1", "LLS:15.0.3"));
			groupNameToResourceIds.Add("WhyFourGospels", ListUtility.CreateReadOnlyCollection<string>("LLS:54.0.3", "LLS:29.3.1202"));
			groupNameToResourceIds.Add("OTHistory", ListUtility.CreateReadOnlyCollection<string>("LLS:6.30.4", "LLS:gs_ebhot", "LLS:6.10.1027"));
			groupNameToResourceIds.Add("CalvinCommentaries", ListUtility.CreateReadOnlyCollection<string>("LLS:gs_calvc", "LLS:29.1.1026"));
			groupNameToResourceIds.Add("Josephus", ListUtility.CreateReadOnlyCollection<string>("LLS:6.40.2", "LLS:gs_cwjos", "LLS:6.40.1026"));
			groupNameToResourceIds.Add("ECFAnteNicene", ListUtility.CreateReadOnlyCollection<string>("LLS:gs_ecf1", "LLS:6.50.1026"));
			groupNameToResourceIds.Add("ECFPostNicene1", ListUtility.CreateReadOnlyCollection<string>("LLS:gs_ECF2", "LLS:6.60.1026"));
			groupNameToResourceIds.Add("ECFPostNicene2", ListUtility.CreateReadOnlyCollection<string>("LLS:gs_ECF3", "LLS:6.60.1027"));
			groupNameToResourceIds.Add("ChristianChurchHistory", ListUtility.CreateReadOnlyCollection<string>("LLS:6.10.3", "LLS:gs_schaf", "LLS:6.10.1026"));
			groupNameToResourceIds.Add("CalvinInstitutes", ListUtility.CreateReadOnlyCollection<string>("LLS:42.110.15", "LLS:gs_cicr", "LLS:42.110.1026"));
			groupNameToResourceIds.Add("StudiesGenesis", ListUtility.CreateReadOnlyCollection<string>("LLS:29.6.1", "LLS:gs_candl"));
			groupNameToResourceIds.Add("WhatBibleTeaches", ListUtility.CreateReadOnlyCollection<string>("LLS:WHATBIBTCH", "LLS:gs_torreywhat"));
			// A new group needs both a line here and an entry for each of its IDs in
			// s_resourceIdToGroupName. Without the latter, GetSameResourceGroup returns an empty
			// collection for those IDs and GetObsoleteResourceIds ignores them.
			groupNameToResourceIds.Add("BroadusHistoryPreaching", ListUtility.CreateReadOnlyCollection<string>("LLS:JABHISTPRCH", "LLS:37.0.1177"));
			// The field is assigned last, so the wrapped dictionary already holds every group
			// added above when the class becomes usable.
			s_groupNameToResourceIds = groupNameToResourceIds.AsReadOnly();
		}
	}
}
