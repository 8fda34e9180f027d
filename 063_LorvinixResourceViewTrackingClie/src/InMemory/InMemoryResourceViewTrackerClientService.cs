/*
 * Accepts submitted records into a list guarded by a lock, and GetSubmittedRecords returns them as
 * a read-only collection built under that same lock, so readers can inspect everything submitted
 * so far.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.ResourceViewTracking.Client.InMemory
{
	public sealed class InMemoryResourceViewTrackerClientService : IResourceViewTrackerClientService
	{
		public InMemoryResourceViewTrackerClientService()
		{
			m_lock = new object();
			m_records = new List<TrackedRecord>();
		}

		public void SubmitRecords(IEnumerable<TrackedRecord> records)
		{
			lock (m_lock)
				m_records.AddRange(records);
		}

		public ReadOnlyCollection<TrackedRecord> GetSubmittedRecords()
		{
			lock (m_lock)
				return m_records.ToReadOnlyCollection();
		}

		readonly object m_lock;
		readonly List<TrackedRecord> m_records;
	}
}
