/*
 * Represents one text segment from a segment index of a clause visualizer resource as a navigable
 * milestone. The previous and next milestones are found by looking up the offset just before or
 * just after this segment in the same index. SaveToString writes the segment start together with
 * either the headword language or the reference data type. CreateMilestoneFromParameters reads
 * those values back and asks the resource to rebuild the milestone. Equality compares the
 * resource, the index and the segment, and the hash is built from the resource and the saved
 * string.
 */
using System;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
    public sealed class ClauseVisualizerResourceMilestone : TextSegmentResourceMilestone, IEquatable<ClauseVisualizerResourceMilestone>, IComparable<ClauseVisualizerResourceMilestone>
    {
        public ClauseVisualizerResourceMilestone(ClauseVisualizerResource resource, TextSegmentIndex index, TextSegment ts)
            : base((Resource)resource, index, ts)
        {
        }

        #region Milestone Overrides

        public override ResourceMilestoneIndex Index
        {
            get { return new ClauseVisualizerMilestoneIndex(Resource, TextSegmentIndex); }
        }

        public override ResourcePosition Position
        {
            // The position comes from the segment's start offset, so it always falls at the
            // segment's first character.
            get { return Resource.CreatePositionFromIndexedOffset(TextSegment.Offset); }
        }

        public override ResourceTextRange TextRange
        {
            get { return null; }
        }

        public override ResourceMilestone PreviousMilestone
        {
            get
            {
                // One before the start is the last offset of the preceding segment; a segment at
                // offset 100 looks up 99. If no segment contains that offset, there is no previous
                // milestone.
                Int32 targetOffset = TextSegment.Offset - 1;
                TextSegment? previousSegment = TextSegmentIndex.FindTextSegmentContainingOffset(targetOffset);
                if (!previousSegment.HasValue) return null;
                return new ClauseVisualizerResourceMilestone(Resource as ClauseVisualizerResource, TextSegmentIndex, previousSegment.Value);
            }
        }

        public override ResourceMilestone NextMilestone
        {
            get
            {
                // Start plus length is the first offset past this segment; offset 100 with length
                // 20 looks up 120, the start of the following segment.
                Int32 targetOffset = TextSegment.Offset + TextSegment.Length;
                TextSegment? nextSegment = TextSegmentIndex.FindTextSegmentContainingOffset(targetOffset);
                if (!nextSegment.HasValue) return null;
                return new ClauseVisualizerResourceMilestone(Resource as ClauseVisualizerResource, TextSegmentIndex, nextSegment.Value);
            }
        }

        /// <summary>
        /// Gets the first and last display articles spanned by this milestone's text segment.
        /// </summary>
        public override void GetDisplayArticles(out ResourceDisplayArticle articleFirst, out ResourceDisplayArticle articleLast)
        {
            articleFirst = Position.DisplayArticle;
            // The last article is taken from the segment's final character rather than the offset
            // just past its end; offset 100 with length 20 reads offset 119.
            articleLast = Resource.CreatePositionFromIndexedOffset(TextSegment.Offset + TextSegment.Length - 1).DisplayArticle;
        }

        public override String SaveToString()
        {
            ClauseVisualizerResource resource = (ClauseVisualizerResource)Resource;
            ParametersDictionary pd;
            // The branch decides which extra key is saved, and the cast below depends on the index
            // being of the matching type. CreateMilestoneFromParameters tells the two forms apart
            // by whether DataType is present.
            if (IsHeadwordIndex)
            {
                TextSegmentHeadwordIndex hdIndex = (TextSegmentHeadwordIndex)TextSegmentIndex;
                pd = resource.CreateResourceParameters(new String[]{
                "Language", hdIndex.Language.ToString(),
                "StartSegment", TextSegment.Offset.ToString()
                });
            }
            else
            {
                TextSegmentReferenceIndex refIndex = (TextSegmentReferenceIndex)TextSegmentIndex;
                pd = resource.CreateResourceParameters(new String[]{
                "DataType", refIndex.DataType.Name,
                "StartSegment", TextSegment.Offset.ToString()
                });
            }

            return pd.ToString();
        }

        #endregion

        #region IEquatable<ClauseVisualizerResourceMilestone> Members

        public Boolean Equals(ClauseVisualizerResourceMilestone other)
        {
            // The resource and index are compared by reference, so milestones from different index
            // instances are never equal even when their segments match.
            return
                other != null &&
                Resource == other.Resource &&
                TextSegmentIndex == other.TextSegmentIndex &&
                TextSegment == other.TextSegment;
        }

        public override Boolean Equals(ResourceMilestone other)
        {
            return Equals(other as ClauseVisualizerResourceMilestone);
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as ClauseVisualizerResourceMilestone);
        }

        public override Int32 GetHashCode()
        {
            // SaveToString depends only on the index and the segment offset, so milestones that
            // Equals treats as equal also produce the same hash.
            return HashCodeUtility.CombineHashCodes(
                Resource.GetHashCode(),
                SaveToString().GetHashCode());
        }

        #endregion

        #region IComparable<ClauseVisualizerResourceMilestone> Members

        public Int32 CompareTo(ClauseVisualizerResourceMilestone other)
        {
            // A null milestone sorts before any milestone. Milestones from different resources or
            // indexes throw instead of being ordered.
            if ((Object)other == null) return 1;
            if (Resource != other.Resource) throw new ArgumentException("Underlying Resources for ResourceMilestones are different.");
            if (TextSegmentIndex != other.TextSegmentIndex) throw new ArgumentException("Underlying MilestoneIndexes for ResourceMilestones are different.");
            return TextSegment.CompareTo(other.TextSegment);
        }

        public override Int32 CompareTo(ResourceMilestone other)
        {
            return CompareTo(other as ClauseVisualizerResourceMilestone);
        }

        #endregion

        static internal ResourceMilestone CreateMilestoneFromParameters(ClauseVisualizerResource resource, ParametersDictionary pd)
        {
            // Try to create a text offset
            Int32 startSegment;
            // If StartSegment does not parse, no milestone is built and null is returned.
            if (Int32.TryParse(pd["StartSegment"], out startSegment))
            {
                String dataType;
                pd.TryGetValue("DataType", out dataType);
                // A missing or empty DataType means the parameters were saved from a headword
                // index, so Language is read instead.
                if (!String.IsNullOrEmpty(dataType))
                {
                    return resource.CreateMilestoneAtOffsetForDataType(dataType, startSegment, ResourceMilestoneFallback.Default);
                }
                else
                {
                    String language = pd["Language"];
                    return resource.CreateMilestoneAtOffsetForHeadword(new LanguageName(language), startSegment, ResourceMilestoneFallback.Default);
                }
            }

            return null;
        }
    }
}
