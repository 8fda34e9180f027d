/*
 * Finds keys that every word's match list shares, then keeps those whose words can be tied to
 * distinct word indexes. GetValidWordMatchResults narrows a key-to-groups dictionary one word at a
 * time. It then passes each surviving key's index lists to GetSolutionForIndexes, which looks
 * through their cross product for an all-distinct choice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
    internal static class WordMatchUtility
    {
        /// <summary>
        /// Groups the matches of each word by key and keeps only the keys that occur for every word.
        /// 
        /// A result is returned for each remaining key for which one word index can be chosen per word
        /// such that all chosen word indexes are distinct.
        /// </summary>
        internal static ReadOnlyCollection<WordMatchResult<TKey, TMatch>> GetValidWordMatchResults<TKey, TMatch>(this IEnumerable<IEnumerable<TMatch>> wordMatchesSequence, Func<TMatch, TKey> getKey, Func<TMatch, int> getWordIndex)
        {
            // This stays null until the first word arrives. If it is null after the loop, either
            // there were no words or some word shared no key, and both cases give an empty result.
            Dictionary<TKey, List<IGrouping<TKey, TMatch>>> dictionary = null;

            foreach (IEnumerable<TMatch> list in wordMatchesSequence)
            {
                ReadOnlyCollection<IGrouping<TKey, TMatch>> groups = list.GroupBy(getKey).ToReadOnlyCollection();
                if (dictionary == null)
                {
                    dictionary = groups.Select(x => new KeyValuePair<TKey, List<IGrouping<TKey, TMatch>>>(x.Key, new List<IGrouping<TKey, TMatch>> { x })).ToDictionary();
                }
                else
                {
                    HashSet<TKey> intersectingKeys = dictionary.Keys.Intersect(groups.Select(x => x.Key)).ToSet();

                    // Once no key survives, later words cannot bring any back, so the loop stops
                    // early.
                    if (intersectingKeys.Count == 0)
                    {
                        dictionary = null;
                        break;
                    }

                    List<TKey> deadKeys = (from k in dictionary.Keys
                                           where !intersectingKeys.Contains(k)
                                           select k).ToList();

                    foreach (var k in deadKeys)
                    {
                        dictionary.Remove(k);
                    }

                    foreach (var x in from g in groups
                                      where intersectingKeys.Contains(g.Key)
                                      select g)
                    {
                        // Only keys present in every word so far remain, so entry i of each list
                        // is always the group from word i.
                        dictionary[x.Key].Add(x);
                    }
                }
            }

            // For example, say word 0 matches key A at index 3, and word 1 matches A at indexes 3
            // and 5. Then (3,5) is a valid solution. If word 1 had only index 3, A's solution
            // would be null and the Where would drop A.
            return dictionary.EmptyIfNull().Select(pair => new WordMatchResult<TKey, TMatch>(pair.Key, pair.Value.First().First(), pair.Value.ToReadOnlyCollection(), GetSolutionForIndexes(pair.Value.Select(g => g.Select(getWordIndex)).ToList()))).Where(result => result.WordIndexMatchesSolution != null).ToReadOnlyCollection();
        }

        private static ReadOnlyCollection<int> GetSolutionForIndexes(ICollection<IEnumerable<int>> wordIndexMatchesList)
        {
            int desiredFinalCount = wordIndexMatchesList.Count;
            // Repeated indexes inside one group do no harm. A tuple passes only when its distinct
            // count equals the number of words, meaning each word received its own index.
            return wordIndexMatchesList.CrossProduct().Where(x => x.Distinct().Count() == desiredFinalCount).Select(x => x.ToReadOnlyCollection()).FirstOrDefault();
        }
    }
}
