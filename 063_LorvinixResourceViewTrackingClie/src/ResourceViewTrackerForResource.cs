/*
 * Binds one resource to a source tracker so callers can report a read segment by passing only the
 * segment; each call passes through the source tracker on to the main tracker.
 */
namespace Lorvinix.ResourceViewTracking.Client
{
	public sealed class ResourceViewTrackerForResource
	{
		public ResourceViewTrackerForResource(ResourceViewTrackerForSource trackerForSource, TrackedResourceInfo resourceInfo)
		{
			m_trackerForSource = trackerForSource;
			m_resourceInfo = resourceInfo;
		}

		public TrackedResourceInfo ResourceInfo
		{
			get { return m_resourceInfo; }
		}

		public void MarkSegmentAsRead(TrackedSegmentInfo segmentInfo)
		{
			m_trackerForSource.MarkSegmentAsRead(m_resourceInfo, segmentInfo);
		}

		readonly ResourceViewTrackerForSource m_trackerForSource;
		readonly TrackedResourceInfo m_resourceInfo;
	}
}
