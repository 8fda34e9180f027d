/*
 * Maps positions in a clause-visualizer resource to milestones: it finds the text segment whose
 * range holds the position's indexed offset and wraps that segment in a
 * ClauseVisualizerResourceMilestone. Display-article lookups reuse the position lookup, starting
 * from the article's position.
 */
using System;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;


namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
    public sealed class ClauseVisualizerMilestoneIndex : TextSegmentResourceMilestoneIndex
    {
        public ClauseVisualizerMilestoneIndex(Resource resource, TextSegmentIndex index)
            : base(resource, index)
        {
        }

        protected override ResourceMilestone GetMilestoneAtPositionCore(ResourcePosition position, ResourceMilestoneFallback fallback)
        {
            // Preconditions: the position must belong to this index's resource and be a
            // ClauseVisualizerResourcePosition.
            Verify.IsTrue(position.Resource == Resource);
            var clauseVisualizerResourcePosition = (position as ClauseVisualizerResourcePosition);
            Verify.IsNotNull(clauseVisualizerResourcePosition);

            // IndexedOffset is read with Value, so the position must carry an indexed offset.
            TextSegment? segment = Index.FindTextSegmentContainingOffset(position.IndexedOffset.Value);
            if (segment != null)
            {
                return new ClauseVisualizerResourceMilestone(Resource as ClauseVisualizerResource, Index, segment.Value);
            }
            // An offset that falls in no segment gives no milestone.
            return null;
        }

        protected override ResourceMilestoneRange GetMilestonesInDisplayArticleCore(ResourceDisplayArticle article)
        {
            // If a milestone is found at the article's position, its index builds a milestone
            // range around it.
            return (GetMilestoneAtPositionCore(article.Position, ResourceMilestoneFallback.BackwardsToDisplayable)).IfNotNull(x => x.Index.CreateMilestoneRange(x));
        }

        protected override ResourceMilestoneRange GetMilestonesInTextRangeCore(ResourceTextRange textrange)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The base class calls this factory, so every milestone it builds is a clause-visualizer
        /// milestone.
        /// </summary>
        protected override TextSegmentResourceMilestone CreateMilestone(Resource resource, TextSegmentIndex index, TextSegment segment)
        {
            return new ClauseVisualizerResourceMilestone(resource as ClauseVisualizerResource, index, segment);
        }
    }
}
