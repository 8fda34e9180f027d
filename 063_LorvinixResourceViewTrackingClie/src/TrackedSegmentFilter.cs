using System;
using System.Linq;
using System.Threading;
using Wintellect.PowerCollections;
using Sytato.Utility;

namespace Lorvinix.ResourceViewTracking.Client
{
  /// <summary>
  /// Filters <see cref="TrackedSegmentInfo"/> objects, associated with a particular config +
  /// resource + version, to those that represent changes that were visible for
  /// at least a minimum time period and not visible for less than the period afterwards.
  /// </summary>
  public sealed class TrackedSegmentFilter : IDisposable
  {
    /// <summary>
    /// Initializes a new instance of <see cref="TrackedSegmentFilter"/>.
    /// </summary>
    /// <param name="resourceViewTracker">The <see cref="ResourceViewTrackerForResource"/>
    /// to which filtered segments should be reported.</param>
    public TrackedSegmentFilter(ResourceViewTrackerForResource resourceViewTracker)
    {
      m_lock = new object();
      m_resourceViewTracker = resourceViewTracker;
      m_trackedSegments = new Deque<TrackedSegmentInfo>();
    }

    /// <summary>
    /// Marks a segment as read by the user.
    /// </summary>
    /// <param name="segment">The segment.</param>
    public void MarkSegmentAsRead(TrackedSegmentInfo segment)
    {
      lock (m_lock)
      {
        m_trackedSegments.AddToBack(segment);
        MarkSegmentsAsReadSoon();
      }
    }

    /// <summary/>
    public void Dispose()
    {
      lock (m_lock)
      {
        if (m_markSegmentsAsReadTimer != null)
        {
          // The "false" parameter causes any segments that are not available to be reported to remain
          // in the queue, but those that are available to be reported as read do not restart the timer.
          MarkSegmentsAsRead(false);
          // Those that remain, we consider as unread (i.e. we discard).
          m_trackedSegments.Clear();
        }
      }
    }

    void MarkSegmentsAsRead(bool startTimerIfNecessary)
    {
      lock (m_lock)
      {
        // Disable the timer to prevent it from firing again before we're finished.
        DisposableUtility.Dispose(ref m_markSegmentsAsReadTimer);
        var now = DateTime.UtcNow;

        // Only segments older than one second leave the queue. Segments are appended as they
        // arrive, so the front is assumed to be the oldest and the loop stops at the first young
        // one.
        while (m_trackedSegments.Count > 0 && (((DateTimeOffset) now) - m_trackedSegments.GetAtFront().DateTimeOffset > c_minimumVisibleTimeSpanForReadSegment))
        {
          var segment = m_trackedSegments.RemoveFromFront();
          // Takes the last queued segment that started within one second of this one. Its overlap
          // with this segment is the part that stayed on screen long enough.
          var overlappingSegment = m_trackedSegments.LastOrDefault(s => s.DateTimeOffset - segment.DateTimeOffset <= c_minimumVisibleTimeSpanForReadSegment);
          if (overlappingSegment != null)
          {
            bool isOverlappingSegmentAfter = overlappingSegment.Offset > segment.Offset;
            var firstSegment = isOverlappingSegmentAfter ? segment : overlappingSegment;
            var secondSegment = isOverlappingSegmentAfter ? overlappingSegment : segment;
            // For example, first 100+50 and second 120+80 gives min(80, 150-120) = 30, so the
            // result covers bytes 120 to 149.
            int overlap = Math.Min(secondSegment.Length, (firstSegment.Offset + firstSegment.Length) - secondSegment.Offset);
            // No overlap means the view moved away within the second, so the glimpse is dropped.
            segment = overlap > 0 ? new TrackedSegmentInfo(secondSegment.Offset, overlap, segment.DateTimeOffset) : null;
          }
          if (segment != null)
            m_resourceViewTracker.MarkSegmentAsRead(segment);
        }

        // Restart the timer if we are told to do so.
        if (startTimerIfNecessary && m_trackedSegments.Count > 0)
          MarkSegmentsAsReadSoon();
      }
    }

    /// <summary>
    /// Callers must hold m_lock. An already scheduled timer is reused, so bursts of segments never
    /// queue several timers.
    /// </summary>
    void MarkSegmentsAsReadSoon()
    {
      if (m_markSegmentsAsReadTimer == null)
        m_markSegmentsAsReadTimer = new Timer(state => MarkSegmentsAsRead(true), null, c_minimumVisibleTimeSpanForReadSegment, TimeSpan.FromMilliseconds(-1));
    }

    /// <summary>
    /// The minimum time period that a segment must be visible in order to
    /// be reported as being read by the user.
    /// </summary>
    static readonly TimeSpan c_minimumVisibleTimeSpanForReadSegment = TimeSpan.FromSeconds(1);

    readonly object m_lock;
    readonly ResourceViewTrackerForResource m_resourceViewTracker;
    readonly Deque<TrackedSegmentInfo> m_trackedSegments;
    Timer m_markSegmentsAsReadTimer;
  }
}
