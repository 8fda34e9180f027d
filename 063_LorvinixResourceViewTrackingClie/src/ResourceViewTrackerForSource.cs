/*
 * Binds a source to the main tracker: MarkSegmentAsRead forwards with the source filled in, and
 * GetTrackerForResource adds a per-resource wrapper on top. The constructor is internal, so
 * outside the assembly instances come from ResourceViewTracker.GetTrackerForSource.
 */
namespace Lorvinix.ResourceViewTracking.Client
{
	public sealed class ResourceViewTrackerForSource
	{
		public TrackedSourceInfo SourceInfo
		{
			get { return m_sourceInfo; }
		}

		public ResourceViewTrackerForResource GetTrackerForResource(TrackedResourceInfo resourceInfo)
		{
			return new ResourceViewTrackerForResource(this, resourceInfo);
		}

		public void MarkSegmentAsRead(TrackedResourceInfo resourceInfo, TrackedSegmentInfo segmentInfo)
		{
			m_tracker.MarkSegmentAsRead(m_sourceInfo, resourceInfo, segmentInfo);
		}

		internal ResourceViewTrackerForSource(ResourceViewTracker tracker, TrackedSourceInfo sourceInfo)
		{
			m_tracker = tracker;
			m_sourceInfo = sourceInfo;
		}

		readonly ResourceViewTracker m_tracker;
		readonly TrackedSourceInfo m_sourceInfo;
	}
}
