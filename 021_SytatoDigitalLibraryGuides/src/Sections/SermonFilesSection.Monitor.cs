using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Resources;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Gathers the distinct topic headings around places in the sermon files that match a
    /// reference.
    /// </summary>
    internal static class SermonFileUtility
    {
        public static ReadOnlyCollection<string> GetSermonTopics(BibleReference reference, PersonalBookIndex personalBookIndex, ResourceManager resourceManager, ResourceLists resourceLists, IWorkState state)
        {
            ReadOnlyCollection<string> sermonResources = resourceLists.GetSermonFileSermons(ResourceFieldSet.None).Select(x => x.ResourceId).ToList().AsReadOnly();
            return GetTopicsCore(reference, personalBookIndex, resourceManager, sermonResources, state);
        }

        public static ReadOnlyCollection<string> GetIllustrationTopics(DataTypeReference reference, PersonalBookIndex personalBookIndex, ResourceManager resourceManager, ResourceLists resourceLists, IWorkState state)
        {
            ReadOnlyCollection<string> illustrationResources = resourceLists.GetSermonFileIllustrations(ResourceFieldSet.None).Select(x => x.ResourceId).ToList().AsReadOnly();
            return GetTopicsCore(reference, personalBookIndex, resourceManager, illustrationResources, state);
        }

        private static ReadOnlyCollection<string> GetTopicsCore(DataTypeReference reference, PersonalBookIndex personalBookIndex, ResourceManager resourceManager, ReadOnlyCollection<string> resourceIds, IWorkState state)
        {
            // Topics are de-duplicated ignoring case, so "Grace" from one document and "grace"
            // from another count as one topic; which spelling is kept depends on the order of the
            // hits.
            var topics = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // We need all the resources containing the reference.
            var query = new Searching.Query("", new TermQueryNode(QueryTerm.CreateForConvertedReferences(reference, DataTypeReferenceMatch.Subset)), new Searching.QueryRange(new Searching.ResourceListResourceRange(resourceIds)));
            var searcher = new Searching.HitsByResourceLibrarySearcher(personalBookIndex, Comparer<string>.Default, query);
            Searching.SearchResultSummary info;
            // Asks for every hit, from offset 0 up to int.MaxValue, because each hit has to be
            // mapped back to its own article.
            var hits = searcher.GetResults(state, 0, int.MaxValue, out info);
            foreach (var resourceHits in hits.Resources.UntilCanceled(state))
            {
                Resource resource;
                using (var lease = resourceManager.OpenResource(resourceHits.ResourceId, out resource))
                {
                    // A resource that cannot be opened is skipped rather than failing the whole
                    // search.
                    if (resource == null)
                    {
                        continue;
                    }

                    // Several hits in the same display article map to one article, so Distinct
                    // keeps each article from being walked back more than once.
                    var hitArticles = resourceHits.Hits.UntilCanceled(state).Select(x => resource.CreatePositionFromIndexedOffset(x.Offset).DisplayArticle).Distinct();
                    foreach (var article in hitArticles)
                    {
                        ResourceDisplayArticle currentArticle = article;
                        // The walk-back loop also stops on cancellation, and it stops when the
                        // first article without a PreviousArticle is reached without a topic
                        // milestone; in that case the hit contributes no topic.
                        while (currentArticle != null && !state.Canceled)
                        {
                            // Once we hit an article, we need to determine the set of milestones to retrieve. First, we get the topic milestones
                            // in the article from each topic milestone index. An index without milestones in the article gives a null.
                            IEnumerable<ResourceMilestoneRange> milestones = resource.MilestoneIndexes.Where(x => x.Kind == ResourceMilestoneIndexKind.ListTopic).Select(x => x.GetMilestoneRangeInDisplayArticle(currentArticle));
                            IEnumerable<ReadOnlyCollection<string>> currentHeadwords = from range in milestones.WhereNotNull() select range.Headwords;

                            // Next, we get all the headwords for the milestones. Since there might've been null above, we need to handle that.
                            ReadOnlyCollection<string> headword = currentHeadwords.FirstOrDefault();

                            // If we found some milestones, we're done. Otherwise, we need to progress backwards through the resource until we do.
                            if (headword != null)
                            {
                                // We found some milestones, so we're done.
                                topics.AddRange(headword);
                                // Only the headwords from the first topic index that has
                                // milestones in this article are used; any other index is ignored.
                                break;
                            }
                            else
                            {
                                currentArticle = currentArticle.PreviousArticle;
                            }
                        }
                    }
                }
            }

            // The order of the returned topics follows the HashSet and is not sorted.
            return topics.ToList().AsReadOnly();
        }
    }
}
