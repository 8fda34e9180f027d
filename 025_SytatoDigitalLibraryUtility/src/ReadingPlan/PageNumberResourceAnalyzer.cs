/*
 * Splits a range into page-number blocks for one resource: each inner reference list of the range
 * becomes one OrganizedPageNumberBlock, and the blocks are returned together as an
 * AnalyzedResource. For the all-passages range, whose References is null, the list is built from
 * the resource's own page milestones instead. Both Supports and the milestone index used here come
 * from OrganizedPageNumberBlock.IndexForResource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.BookStore;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Newtonsoft.Json;

namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
    public class PageNumberResourceAnalyzer : ResourceAnalyzer
    {
        public override AnalyzedResource AnalyzeResource(Resource resource, ParallelRange range, ResourceManager resourceManager, Resources.ResourceLists resourceLists,
            VersifiedResourceManager versifiedResourceManager, IWorkState workState)
        {
            if (null == resource)
            {
                throw new ArgumentNullException("resource");
            }

            List<OrganizedBlock> blocks = new List<OrganizedBlock>();
            ReadOnlyCollection<ReadOnlyCollection<DataTypeReference>> references = range.References;
            if (range.IsAllPassages)
            {
                ResourceMilestoneIndex milestoneIndex = IndexForResource(resource, versifiedResourceManager);
                ResourceDisplayArticle firstArticle = resource.FirstDisplayArticle;
                ResourceDisplayArticle lastArticle = firstArticle;
                // Walks the article chain to its end so that the text range spans the whole
                // resource, from the first article's start to the last article's end.
                while (null != lastArticle.NextArticle)
                {
                    lastArticle = lastArticle.NextArticle;
                }
                // Milestone references are sorted and merged into a single inner list, so the
                // all-passages case always yields exactly one block.
                references = ListUtility.CreateReadOnlyCollection(new[]
                    {
                        milestoneIndex.GetMilestonesInTextRange(firstArticle.TextRange.Start.Union(lastArticle.TextRange.End)).SelectMany(m => m.References)
                            .Sort()
                            .Merge().ToList().AsReadOnly()
                    }
                );
            }

            foreach (ReadOnlyCollection<DataTypeReference> reference in references)
            {
                blocks.Add(new OrganizedPageNumberBlock(resource, reference, AsyncWorkItem.Current));
                // Cancellation is checked after each block is built, and returns null rather than
                // a partial result.
                if (workState.Canceled)
                {
                    return null;
                }
            }

            return new AnalyzedResource(resource.ResourceId, range, blocks.AsReadOnly());
        }

        public override bool Supports(Resource resource, VersifiedResourceManager versifiedResourceManager)
        {
            return null != resource && IndexForResource(resource, versifiedResourceManager) != null;
        }

        public override ResourceMilestoneIndex IndexForResource(Resource resource, VersifiedResourceManager versifiedResourceManager)
        {
            return OrganizedPageNumberBlock.IndexForResource(resource);
        }
    }
}
