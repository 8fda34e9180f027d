/*
 * Lets one personal-book job be canceled on its own while still obeying the indexer thread:
 * Canceled is true if either flag is set, and pausing defers to the wrapped state.
 */
using System;
using Sytato.Utility.Threading;

namespace BRIVIVEX.Indexer
{
	sealed class PersonalBookIndexingWorkState : IPausableWorkState
	{
		public PersonalBookIndexingWorkState(IPausableWorkState state)
		{
			m_lock = new object();
			m_indexerThreadState = state;
		}

		public void Cancel()
		{
			lock (m_lock)
				m_canceled = true;
		}

		public bool Canceled
		{
			get
			{
				// Read before taking m_lock, so the wrapped state is never queried while our lock
				// is held.
				bool indexerCanceled = m_indexerThreadState.Canceled;
				lock (m_lock)
					return indexerCanceled || m_canceled;
			}
		}

		public void WaitWhilePaused()
		{
			m_indexerThreadState.WaitWhilePaused();
		}

		readonly Object m_lock;
		readonly IPausableWorkState m_indexerThreadState;
		Boolean m_canceled;
	}
}
