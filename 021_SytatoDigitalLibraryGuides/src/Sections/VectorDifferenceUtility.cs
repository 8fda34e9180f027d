/*
 * Measures how far apart Bible versions are in wording by reducing passages to stemmed word counts
 * and comparing them. GetWordCounts is the shared step. GenerateVersionDifferences feeds it
 * aligned verse text and turns pairwise distances into scaled river values, while GetListSources
 * feeds it whole-reference text that GetPairPercentages compares pair by pair. GetDefaultResources
 * chooses the Bibles to compare, and the title and info helpers read catalog fields for those
 * resources.
 */
using System;
using Sytato.Utility;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Guides;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Utility;
using Wintellect.PowerCollections;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	public static class VectorDifferenceUtility
	{
		/// <summary>
		/// Words are split with whitespace skipped and sentence breaks honoured, and reading stops
		/// once state is canceled. Each word loses its non-word characters, is lowercased in the
		/// culture and then stemmed. The read-only result maps each stem to its occurrences: "Love
		/// love." gives one key with count 2.
		/// </summary>
		public static IDictionary<string, int> GetWordCounts(string strPassage, Culture culture, IWorkState state)
		{
			// Stem all of the words, then return a sequence of (string, occurrences) tuples
			LanguageInfo			languageInfo = new LanguageInfo(culture.LanguageName);
			IEnumerable<string>		seq = WordBreaker.GetWords(strPassage, culture, WordBreakerOptions.SkipWhiteSpace | WordBreakerOptions.BreakOnSentenceBoundaries).
												UntilCanceled(state).
													Select(seg => s_reNonWordCharacters.Replace(seg.ToString(), string.Empty)).
														Select(strWord => languageInfo.Stem(strWord.ToLower(culture.FormatCultureInfo)));

			return seq.GroupBy(str => str, (str, seqWords) => new { Value = str, Count = seqWords.Count() }).ToDictionary(item => item.Value, item => item.Count).AsReadOnly();
		}

		public static void GenerateVersionDifferences(DataTypeReference reference, ReadOnlyCollection<Resource> collResources, Culture culture,
														IWorkState state, out ReadOnlyCollection<DataTypeReference> collLabels,
														out ReadOnlyCollection<ReadOnlyCollection<double>> collRiverData)
		{
			List<DataTypeReference>									listLabels = new List<DataTypeReference>();
			// Acts as a filter that also records labels. It takes the row's first non-null
			// reference and converts it to the query's data type when they differ. If no
			// conversion exists the row is dropped; otherwise the first converted reference is
			// appended. The query is lazy, so labels are added while ToList runs, one per kept row
			// in row order, which keeps collLabels lined up with listChapters.
			Func<ReadOnlyCollection<AlignedMilestone>, bool>			fnVerifyType = collMilestones =>
																			{
																				// MilestonesContainVerse runs first in the chain, so
																				// a non-null milestone exists and First cannot fail
																				// here.
																				DataTypeReference	labelReference = collMilestones.WhereNotNull().First().Reference;
																				if (labelReference.DataType != reference.DataType)
																				{
																					ReadOnlyCollection<DataTypeReference>	collConverted = labelReference.ConvertTo(reference.DataType);

																					if (collConverted.Count == 0)
																						return false;

																					labelReference = collConverted[0];
																				}

																				listLabels.Add(labelReference);
																				return true;
																			};
			List<DataTypeReference>									listQuery = new List<DataTypeReference>() { reference };
			// Each kept row becomes a list of word counts with one entry per milestone slot. A
			// null slot counts as empty text, so positions within the row do not shift.
			List<List<IDictionary<string, int>>>			listChapters = AlignedMilestoneUtility.AlignMilestonesOld(listQuery, collResources, state).
																				Where(MilestonesContainVerse).Where(fnVerifyType).
																					Select(collMilestones => collMilestones.Select(milestone => milestone != null ?
																												BibleResourceUtility.GetBibleTextForMilestone(milestone.Milestone, state) : "").
																													Select(strVerse => GetWordCounts(strVerse, culture, state)).ToList()).ToList();
			// Each row's counts are paired with the resource IDs to build one DistanceMatrix per
			// row. Cancellation can end this list early.
			List<DistanceMatrix<string>>					listRiverData = listChapters.Select(dict => DistanceMatrix<string>.ComputeVectors(
																				collResources.Select(resource => resource.ResourceId), dict)).UntilCanceled(state).ToList();

			// Distances run from entry 0 to entries 1 through Count - 1, so a matrix of n entries
			// yields n - 1 values. A NaN distance becomes c_fMaximumDistance before scaling; for
			// example, 0.5 becomes 0.5 × c_fDistanceScaleFactor = 31.847….
			collRiverData = listRiverData.Select(matrix => Enumerable.Range(1, matrix.Count - 1).Select(
											nResource => { double fResult = matrix.Distance(0, nResource); return !double.IsNaN(fResult) ? fResult : c_fMaximumDistance; }).
												Select(value => value * c_fDistanceScaleFactor).ToList().AsReadOnly()).ToList().AsReadOnly();
			collLabels = listLabels.AsReadOnly();
		}

		/// <summary>
		/// Returns the resources of the key-link destinations for bibleReference, capped at
		/// resourceLimit results. It includes only Bibles whose language equals language and
		/// excludes the records listed in c_collIgnoredBibles.
		/// </summary>
		public static ReadOnlyCollection<Resource> GetDefaultResources(LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, BibleReference bibleReference,
																		ResourceLists resourceLists, int resourceLimit, LanguageName language,
																		IWorkState state)
		{
			// Let's figure out the list of Bibles we want to find key links to
			return keyLinkManager.GetKeyLinkDestinations(state, new KeyLinkQuery(bibleReference) {  ResultLimit = resourceLimit,
																								ResourceLimit = new ResourceFilter { IncludeRules = new ResourceFilterRules {
																														RecordIds = (from info in resourceLists.GetBibles(new ResourceFieldSet(ResourceField.Language, ResourceField.ResourceId), state).
																																		Where(info => info.GetLanguageForBible() == language)
																																			select info.RecordId).ToList().AsReadOnly()
																													},
																													ExcludeRules = new ResourceFilterRules
																													{
																														RecordIds = (from info in libraryCatalog.GetResourceInfos(c_collIgnoredBibles, ResourceFieldSet.None)
																																		select info.RecordId).ToList().AsReadOnly()
																													} } }).Select(range => range.Resource).
																													ToList().AsReadOnly();
		}

		/// <summary>
		/// Requests only the abbreviated title, title and resource ID fields.
		/// </summary>
		public static List<ResourceInfo> GetResourceInfo(LibraryCatalog libraryCatalog, ReadOnlyCollection<Resource> listResources)
		{
			return libraryCatalog.GetResourceInfos(listResources.Select(resource => resource.ResourceId), new ResourceFieldSet(ResourceField.AbbreviatedTitle,
											ResourceField.Title, ResourceField.ResourceId)).ToList();
		}

		public static List<string> GetResourceTitles(LibraryCatalog libraryCatalog, ReadOnlyCollection<Resource> listResources)
		{
			return libraryCatalog.GetResourceInfos(listResources.Select(resource => resource.ResourceId), new ResourceFieldSet(ResourceField.AbbreviatedTitle,
											ResourceField.Title, ResourceField.ResourceId)).Select(info =>
																			{
																				// Uses the full title when the abbreviated title is
																				// null or empty.
																				return !string.IsNullOrEmpty(info.AbbreviatedTitle) ? info.AbbreviatedTitle : info.Title;
																			}).ToList();
		}

		public static List<IDictionary<string, int>> GetListSources(ReadOnlyCollection<Resource> collResources, BibleReference bibleReference,
																	Culture culture, IWorkState state)
		{
			// Text is fetched with AsyncWorkItem.Current, while counting uses state. The result
			// holds one count dictionary per resource, in collResources order.
			return collResources.Select(resource => resource.GetBibleTextForReference(bibleReference, AsyncWorkItem.Current)).
								Select(strText => GetWordCounts(strText, culture, state)).ToList();
		}

		/// <summary>
		/// Each pair of distinct dictionaries is compared in both directions, giving (match
		/// fraction, word weight) tuples ordered by start source and then by compared source.
		/// </summary>
		public static List<TupleStruct<double,int>> GetPairPercentages(List<IDictionary<string, int>> listSources)
		{
			List<TupleStruct<double,int>>		listRiverDistance = new List<TupleStruct<double,int>>();
			int								nTotalWordsInStart, nWordsMatchedInEnd;
			double							fPercentMatched;

			for (int nStartSourceIndex = 0; nStartSourceIndex < listSources.Count; nStartSourceIndex++)
			{
				IDictionary<string, int>		dictStart = listSources[nStartSourceIndex];

				nTotalWordsInStart = 0;

				// Counts tokens, not distinct stems.
				foreach (int nOccurrences in dictStart.Values)
					nTotalWordsInStart += nOccurrences;

				for (int nComparedSourceIndex = 0; nComparedSourceIndex < listSources.Count; nComparedSourceIndex++)
				{
					IDictionary<string, int>	dictEnd = listSources[nComparedSourceIndex];

					// This is a reference comparison, so a pair is skipped only when both indexes
					// hold the same dictionary instance.
					if (dictStart != dictEnd)
					{
						int		nTotalWords = nTotalWordsInStart;

						nWordsMatchedInEnd = 0;

						foreach (string strEndWord in dictEnd.Keys)
						{
							if (dictStart.ContainsKey(strEndWord))
							{
								int		nOccurrencesInEnd = 0;

								dictEnd.TryGetValue(strEndWord, out nOccurrencesInEnd);

								nWordsMatchedInEnd += nOccurrencesInEnd;
							}
						}

						// Counts occurrences in the end source of every stem that also appears in
						// the start source, not the minimum of the two counts. Example: start has
						// 10 words, and the end has 15 occurrences of shared stems, giving 1.5. A
						// start with no words matches nothing.
						fPercentMatched = nTotalWords == 0 ? 0.0 : ((double) nWordsMatchedInEnd / nTotalWords);

						// It is possible that our percentage is larger than 1.0 if the ending version has a bunch of words in it that
						// are not accounted for in our starting source.  We want to compute how much larger than one the percentage is,
						// and then subtract that amount from one to get our actual percentage match
						if (fPercentMatched > 1.0)
						{
							double		fAmountOver = fPercentMatched - 1.0;
							// For example, a ratio of 1.5 becomes 0.5 with weight 15, the matched
							// count, while any ratio of 2 or more is held at 0 by Math.Max.
							nTotalWords = nWordsMatchedInEnd;
							fPercentMatched = Math.Max(0.0, 1.0 - fAmountOver);
						}

						listRiverDistance.Add(new TupleStruct<double,int>(fPercentMatched, nTotalWords));
					}
				}
			}

			return listRiverDistance;
		}

		// Extended to work with terms more complex than strings
		public static List<TupleStruct<double, int>> GetPairPercentages<TTerm>(IEnumerable<IDictionary<TTerm, int>> seqdictSources) where TTerm : IEquatable<TTerm>
		{
			// Unlike the string overload, each term adds only min(start, end) to the match, and
			// the sum is divided by the larger of the two totals. This keeps the result between 0
			// and 1 whenever either source has words.
			var collsources = seqdictSources.ToList().AsReadOnly();

			// Create a unique list of all terms across all sources
			var wordlist = new OrderedSet<TTerm>();
			// The set holds each distinct term once, so every vector uses the same index for a
			// given term.
			foreach (var source in collsources)
			{
				wordlist.AddMany(source.Keys);
			}

			var cSources = collsources.Count;
			var cWords = wordlist.Count;

			// Build up a word-vector per source
			var wordvectors = new List<int[]>();

			for (int iSource = 0; iSource < cSources; iSource++)
			{
				// Create a vector ("bucket") for each source, "wordvectors[isource]"
				wordvectors.Add(new int[cWords]);

				// Populate the vector with matching words
				for (int iWord = 0; iWord < cWords; iWord++)
				{
					var term = wordlist[iWord];
					var count = collsources[iSource].ContainsKey(term) ? collsources[iSource][term] : 0; // term might not be found in this source's list
					wordvectors[iSource][iWord] = count;
				}
			}

			// Compare each of the word-vectors against each other
			var result = new List<TupleStruct<double, int>>();
			foreach (var vectorStart in wordvectors)
			{
				int cWordsThisStart = 0; // Dynamically computed per start
				EnumerableUtility.ForEach(vectorStart, (bucket) => cWordsThisStart += bucket);

				foreach (var vectorEnd in wordvectors)
				{
					// Each vector is a separate array, so this skips only the self-comparison.
					if (vectorStart == vectorEnd) continue; // skip self-compare

					int wordsMatchedInEnd = 0;
					int cWordsThisEnd = 0; // Dynamically computed per end

					EnumerableUtility.ForEach(vectorEnd, (bucket) => cWordsThisEnd += bucket);

					for (int iWord = 0; iWord < vectorStart.Count(); iWord++)
					{
						var valStart = vectorStart[iWord];
						var valEnd = vectorEnd[iWord];
						// For example, start {a:2, b:1} and end {a:1, c:3} share min(2,1) = 1. The
						// totals are 3 and 4, so the tuple is (0.25, 4).
						wordsMatchedInEnd += Math.Min(valStart, valEnd);
					}

					var cWordsGreater = Math.Max(cWordsThisStart, cWordsThisEnd);
					var percentMatched = (double)wordsMatchedInEnd / cWordsGreater;

					result.Add(new TupleStruct<double, int>(percentMatched, cWordsGreater));
				}
			}
			return result;
		}

		private static bool MilestonesContainVerse(ReadOnlyCollection<AlignedMilestone> collMilestones)
		{
			// Keeps a row only when its first non-null milestone is a Bible reference equal to its
			// own first verse. Rows that are all null, or that hold non-Bible references, are
			// dropped.
			AlignedMilestone			milestone = collMilestones.FirstOrDefault(x => x != null);

			if (milestone == null)
				return false;

			BibleReference				bibref = milestone.Reference as BibleReference;
			return bibref != null && bibref == bibref.FirstVerse;
		}

		/// <summary>
		/// These catalog record IDs are excluded by GetDefaultResources.
		/// </summary>
		private static readonly ReadOnlyCollection<string>		c_collIgnoredBibles = new List<string>() { "LLS:1.0.25", "LLS:1.0.111", "LLS:1.0.160", "LLS:1.0.170" }.AsReadOnly();
		/// <summary>
		/// Matches runs of non-word characters, which GetWordCounts deletes from each word.
		/// </summary>
		private static readonly Regex							s_reNonWordCharacters = new Regex(@"\W+");

		private const double									c_fMaximumDistance = 1.57;
		private const double									c_fDistanceScaleFactor = 63.69426751592356;
	}
}
