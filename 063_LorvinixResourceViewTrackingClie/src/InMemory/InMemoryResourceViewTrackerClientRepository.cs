/*
 * Holds tracked records in a locked in-memory list until they are submitted. GetRecordsToSubmit
 * takes up to the requested number of records into a set and wraps it in a handle, flagged partial
 * when that set is smaller than the stored list. Calling Submitted on the handle removes exactly
 * those records, so records added in the meantime stay queued unless they equal one already handed
 * out.
 */
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Lorvinix.ResourceViewTracking.Client.InMemory
{
	public sealed class InMemoryResourceViewTrackerClientRepository : IResourceViewTrackerClientRepository
	{
		public InMemoryResourceViewTrackerClientRepository()
		{
			m_lock = new object();
			m_records = new List<TrackedRecord>();
		}

		public void AddRecordsToSubmit(IEnumerable<TrackedRecord> records)
		{
			lock (m_lock)
				m_records.AddRange(records);
		}

		public ITrackedRecordsToSubmit GetRecordsToSubmit(int maxRecordCount)
		{
			lock (m_lock)
			{
				var records = m_records.Take(maxRecordCount).ToSet();
				return new OurTrackedRecordsToSubmit(this, records, records.Count < m_records.Count);
			}
		}

		void RemoveRecordsToSubmit(HashSet<TrackedRecord> records)
		{
			// Rebuilds the list instead of removing in place; every stored record equal to a
			// member of the set is dropped, duplicates included.
			lock (m_lock)
				m_records = m_records.Where(record => !records.Contains(record)).ToList();
		}

		sealed class OurTrackedRecordsToSubmit : ITrackedRecordsToSubmit
		{
			public OurTrackedRecordsToSubmit(InMemoryResourceViewTrackerClientRepository repository, HashSet<TrackedRecord> records, bool isPartial)
			{
				m_repository = repository;
				m_records = records;
				m_isPartial = isPartial;
			}

			public ICollection<TrackedRecord> Records
			{
				get { return m_records; }
			}

			public bool IsPartial
			{
				get { return m_isPartial; }
			}

			public void Submitted()
			{
				m_repository.RemoveRecordsToSubmit(m_records);
			}

			readonly InMemoryResourceViewTrackerClientRepository m_repository;
			readonly HashSet<TrackedRecord> m_records;
			readonly bool m_isPartial;
		}

		readonly object m_lock;
		List<TrackedRecord> m_records;
	}
}
