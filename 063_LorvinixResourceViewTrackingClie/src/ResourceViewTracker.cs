/*
 * Collects read segments per source and resource in memory, merging each new segment into a recent
 * nearby one, and moves them through the repository to the service on a background thread.
 * MarkSegmentAsRead arms the save and submit timers and pulses the lock; the thread wakes, saves
 * segments older than the merge window to the repository, and on submit sends the saved records in
 * batches. Start must come before SubmitNow and Stop. Stop lets the thread do a final full save
 * and submit before it exits, while Dispose saves everything itself and then cancels the thread.
 * All shared state is guarded by m_lock, which is also the monitor the thread waits on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;

namespace Lorvinix.ResourceViewTracking.Client
{
	public class ResourceViewTracker : DisposableService
	{
		public ResourceViewTracker(IResourceViewTrackerClientRepository repository, IResourceViewTrackerClientService service)
		{
			m_repository = repository;
			m_service = service;
			m_lock = new object();
			m_shouldSaveTimer = new TimeoutTimer();
			m_shouldSubmitTimer = new TimeoutTimer();
			m_sources = new Dictionary<TrackedSourceInfo, Dictionary<TrackedResourceInfo, List<TrackedSegmentInfo>>>();

			// Defaults: segments merge within one minute and a gap of up to 10 offset units;
			// saving happens 1.5 minutes and submitting 5 minutes after the first mark that arms
			// each timer.
			MaximumTimeSpanBetweenMergedSegments = TimeSpan.FromMinutes(1);
			MaximumDistanceBetweenMergedSegments = 10;
			BackgroundSaveInterval = TimeSpan.FromMinutes(1.5);
			BackgroundSubmitInterval = TimeSpan.FromMinutes(5);
		}

		public bool IsOffline
		{
			get { lock (m_lock) { return m_isOffline; } }
			set { lock (m_lock) { m_isOffline = value; } }
		}

		public bool IsRunning
		{
			// Stopping still counts as running because the thread is still doing its final save
			// and submit.
			get { lock (m_lock) return m_status == OurStatus.Running || m_status == OurStatus.Stopping; }
		}

		public event EventHandler IsRunningChanged;

		public void Start()
		{
			Log.Info("Starting background thread.");
			lock (m_lock)
			{
				// Only a fresh tracker can start; after the thread ends the status is Stopped,
				// which also fails this check, so a tracker cannot be restarted.
				if (m_status != OurStatus.Ready)
					throw new InvalidOperationException("ResourceViewTracker was already started.");
				m_isCanceled = false;
				m_status = OurStatus.Running;
				m_threadCompleted = new ManualResetEvent(false);
				m_thread = new Thread(BackgroundThreadProc) { Name = "ResourceViewTracker" };
				m_thread.Start();
			}
			RaiseIsRunningChanged();
		}

		public void SubmitNow()
		{
			Log.Info("Submitting at client request.");
			lock (m_lock)
			{
				if (m_status == OurStatus.Ready)
					throw new InvalidOperationException("ResourceViewTracker was not started.");
				// In Stopping or Stopped this does nothing; while Running, zeroing both timers
				// makes the thread's next check do a save and a submit.
				if (m_status == OurStatus.Running)
				{
					m_shouldSaveTimer.Reset(TimeSpan.Zero);
					m_shouldSubmitTimer.Reset(TimeSpan.Zero);
					Monitor.Pulse(m_lock);
				}
			}
		}

		public void Stop()
		{
			Log.Info("Stopping background thread.");
			lock (m_lock)
			{
				if (m_status == OurStatus.Ready)
					throw new InvalidOperationException("ResourceViewTracker was not started.");
				// Returns without waiting; the thread reports its end through IsRunningChanged.
				if (m_status == OurStatus.Running)
				{
					m_status = OurStatus.Stopping;
					Monitor.Pulse(m_lock);
				}
			}
		}

		public ResourceViewTrackerForSource GetTrackerForSource(TrackedSourceInfo sourceInfo)
		{
			return new ResourceViewTrackerForSource(this, sourceInfo);
		}

		public void MarkSegmentAsRead(TrackedSourceInfo sourceInfo, TrackedResourceInfo resourceInfo, TrackedSegmentInfo segmentInfo)
		{
			VerifyNotDisposed();

			lock (m_lock)
			{
				var segmentList = GetSegmentList(m_sources, sourceInfo, resourceInfo);

				int index;
				// Scans from the newest segment and merges into the first one that accepts the new
				// segment; if none does, index ends at -1 and the segment is appended.
				for (index = segmentList.Count - 1; index >= 0; index--)
				{
					var oldSegment = segmentList[index];
					var newSegment = MergeSegments(oldSegment, segmentInfo);
					if (newSegment != null)
					{
						Log.Debug("Merged segment: ({0}) + ({1}) = ({2})", oldSegment, segmentInfo, newSegment);
						segmentList[index] = newSegment;
						break;
					}
				}

				if (index < 0)
				{
					Log.Debug("Added segment: {0}", segmentInfo);
					segmentList.Add(segmentInfo);
				}

				// A timer is armed only when idle, so steady reading does not keep pushing the
				// save or submit later.
				if (m_shouldSaveTimer.IsInfinite)
					m_shouldSaveTimer.Reset(BackgroundSaveInterval);
				if (m_shouldSubmitTimer.IsInfinite)
					m_shouldSubmitTimer.Reset(BackgroundSubmitInterval);
				Monitor.Pulse(m_lock);
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Moves every pending segment to the repository; the thread then breaks out at
					// its next check of m_isCanceled, so these records are not submitted here.
					SavePendingRecords(null);

					if (m_threadCompleted != null)
					{
						Log.Info("Dispose: Cancelling background thread.");
						lock (m_lock)
						{
							m_isCanceled = true;
							Monitor.Pulse(m_lock);
						}
						Log.Info("Dispose: Waiting for background thread to terminate.");
						// Returns at once if the thread has already finished, because the event
						// stays set.
						m_threadCompleted.WaitOne();
						DisposableUtility.Dispose(ref m_threadCompleted);
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		internal TimeSpan MaximumTimeSpanBetweenMergedSegments { get; set; }
		internal int MaximumDistanceBetweenMergedSegments { get; set; }
		internal TimeSpan BackgroundSaveInterval { get; set; }
		internal TimeSpan BackgroundSubmitInterval { get; set; }

		/// <summary>
		/// Gets the records that are pending because <see cref="SavePendingRecords"/> has not been called since they were marked as read.
		/// </summary>
		/// <returns>A list of the pending records.</returns>
		internal List<TrackedRecord> GetPendingRecords()
		{
			lock (m_lock)
			{
				return m_sources
					.SelectMany(sourcePair => sourcePair.Value
						.SelectMany(resourcePair => resourcePair.Value
							.Select(segment => new TrackedRecord(sourcePair.Key, resourcePair.Key, segment))))
					.ToList();
			}
		}

		/// <summary>
		/// With a null keepDate every segment is saved; otherwise segments dated at or after
		/// keepDate stay in a rebuilt cache, e.g. with keepDate 12:00 a segment from 12:00:30 stays
		/// and one from 11:59 is saved. Resources left with no segments are dropped from the cache.
		/// </summary>
		internal void SavePendingRecords(DateTime? keepDate)
		{
			lock (m_lock)
			{
				// split segment cache into old and new segments
				var newSources = new Dictionary<TrackedSourceInfo, Dictionary<TrackedResourceInfo, List<TrackedSegmentInfo>>>();
				var oldRecords = new List<TrackedRecord>();
				foreach (var sourcePair in m_sources)
				{
					foreach (var resourcePair in sourcePair.Value)
					{
						List<TrackedSegmentInfo> newSegments = null;
						foreach (var segment in resourcePair.Value)
						{
							if (keepDate != null && segment.DateTimeOffset >= keepDate)
								(newSegments ?? (newSegments = GetSegmentList(newSources, sourcePair.Key, resourcePair.Key))).Add(segment);
							else
								oldRecords.Add(new TrackedRecord(sourcePair.Key, resourcePair.Key, segment));
						}
					}
				}

				Log.Debug("Saving {0} pending records.", oldRecords.Count);
				// Called while holding m_lock, so marking waits for the repository.
				m_repository.AddRecordsToSubmit(oldRecords);

				m_sources = newSources;
			}
		}

		internal void SubmitSavedRecords()
		{
			// When offline, saved records stay in the repository for a later submit.
			if (!m_isOffline)
			{
				try
				{
					ITrackedRecordsToSubmit partialRecords;
					// Sends batches of up to 1000 until the repository reports nothing more; e.g.
					// 2500 records go as 1000, 1000 and 500. If the service throws, that batch is
					// not marked submitted and stays queued.
					do
					{
						partialRecords = m_repository.GetRecordsToSubmit(c_maxRecordCountPerSubmit);
						if (partialRecords.Records.Count != 0)
						{
							Log.Debug("Submitting {0} records to service.", partialRecords.Records.Count);
							m_service.SubmitRecords(partialRecords.Records);
							partialRecords.Submitted();
						}
					} while (partialRecords.IsPartial);
				}
				catch (WebServiceException ex)
				{
					Log.Error("Error submitting records to web service: {0}", ex.Message);
				}
			}
		}

		void RaiseIsRunningChanged()
		{
			EventHandlerUtility.Raise(IsRunningChanged, this);
		}

		static List<TrackedSegmentInfo> GetSegmentList(Dictionary<TrackedSourceInfo, Dictionary<TrackedResourceInfo, List<TrackedSegmentInfo>>> sources, TrackedSourceInfo sourceInfo, TrackedResourceInfo resourceInfo)
		{
			return sources.GetOrAddValue(sourceInfo, () => new Dictionary<TrackedResourceInfo, List<TrackedSegmentInfo>>())
				.GetOrAddValue(resourceInfo, () => new List<TrackedSegmentInfo>());
		}

		TrackedSegmentInfo MergeSegments(TrackedSegmentInfo oldSegment, TrackedSegmentInfo newSegment)
		{
			// Merges only when the new segment is not older than the old one and falls within the
			// window, e.g. 30 seconds later merges but 2 minutes later does not.
			var timeDistance = newSegment.DateTimeOffset - oldSegment.DateTimeOffset;
			if (timeDistance > MaximumTimeSpanBetweenMergedSegments || timeDistance < TimeSpan.Zero)
				return null;

			// Orders by offset; on equal offsets the new segment counts as first.
			bool isNewFirst = newSegment.Offset > oldSegment.Offset;
			var firstSegment = isNewFirst ? oldSegment : newSegment;
			var secondSegment = isNewFirst ? newSegment : oldSegment;

			return MergeOrderedSegments(firstSegment, secondSegment, oldSegment.DateTimeOffset);
		}

		TrackedSegmentInfo MergeOrderedSegments(TrackedSegmentInfo firstSegment, TrackedSegmentInfo secondSegment, DateTimeOffset oldDate)
		{
			// E.g. first at offset 100 with length 20 ends at 120, so a second starting at 130
			// merges and one at 131 does not.
			if (firstSegment.Offset + firstSegment.Length + MaximumDistanceBetweenMergedSegments < secondSegment.Offset)
				return null;

			var newLength = (secondSegment.Offset + secondSegment.Length) - firstSegment.Offset;
			// Max covers a second segment inside the first: 100+50 and 110+10 give newLength 20,
			// so the length stays 50. Keeping the old date means later merges are still measured
			// from the earliest segment.
			return new TrackedSegmentInfo(firstSegment.Offset, Math.Max(firstSegment.Length, newLength), oldDate);
		}

		void BackgroundThreadProc()
		{
			Log.Info("Background thread started.");
			while (true)
			{
				bool isStopping, shouldSubmit, shouldSave;
				lock (m_lock)
				{
					if (m_isCanceled)
						break;
					isStopping = m_status == OurStatus.Stopping;
					// Stopping forces a submit, and a submit forces a save first; consumed timers
					// go back to infinite until the next mark arms them.
					shouldSubmit = isStopping || m_shouldSubmitTimer.TimedOut;
					shouldSave = shouldSubmit || m_shouldSaveTimer.TimedOut;
					if (shouldSave)
						m_shouldSaveTimer.Reset(Timeout.Infinite);
					if (shouldSubmit)
						m_shouldSubmitTimer.Reset(Timeout.Infinite);
				}

				if (shouldSave)
				{
					// While running, segments from the last merge window stay in memory so new
					// reads can still merge into them; when stopping, everything is saved.
					var keepDate = !isStopping ? (DateTime?) (DateTime.UtcNow - MaximumTimeSpanBetweenMergedSegments) : null;

					Log.Debug("Background save pending records {0}.", keepDate.HasValue ? "since " + keepDate : "before stopping");
					SavePendingRecords(keepDate);

					if (shouldSubmit)
					{
						Log.Debug("Background submit saved records.");
						SubmitSavedRecords();
					}
				}

				if (isStopping)
					break;

				// State is checked again because Stop or Dispose may have arrived while the work
				// ran outside the lock; Stopping loops straight back for the final save.
				lock (m_lock)
				{
					if (m_isCanceled)
						break;
					if (m_status == OurStatus.Stopping)
						continue;
					// Sleeps until the nearer timer runs out or a pulse from marking, SubmitNow,
					// Stop or Dispose wakes it.
					var waitTimeSpan = new[] { m_shouldSaveTimer.RemainingTimeSpan, m_shouldSubmitTimer.RemainingTimeSpan }.Min();
					Log.Debug("Background wait: {0}", waitTimeSpan);
					Monitor.Wait(m_lock, waitTimeSpan);
				}
			}

			// Completion is signalled last, after the status and event, so Dispose waits until the
			// thread has fully finished.
			lock (m_lock)
				m_status = OurStatus.Stopped;
			RaiseIsRunningChanged();
			m_threadCompleted.Set();
			Log.Info("Background thread terminated.");
		}

		const int c_maxRecordCountPerSubmit = 1000;
		static readonly Logger Log = LogManager.GetLogger("ResourceViewTracker");

		enum OurStatus
		{
			Ready,
			Running,
			Stopping,
			Stopped,
		}

		readonly IResourceViewTrackerClientRepository m_repository;
		readonly IResourceViewTrackerClientService m_service;
		readonly object m_lock;
		readonly TimeoutTimer m_shouldSaveTimer;
		readonly TimeoutTimer m_shouldSubmitTimer;
		/// <summary>
		/// Source to resource to segment list; SavePendingRecords replaces this whole map rather
		/// than editing it.
		/// </summary>
		Dictionary<TrackedSourceInfo, Dictionary<TrackedResourceInfo, List<TrackedSegmentInfo>>> m_sources;
		Thread m_thread;
		OurStatus m_status;
		bool m_isCanceled;
		ManualResetEvent m_threadCompleted;
		bool m_isOffline;
	}
}
