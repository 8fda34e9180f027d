/*
 * Provides a lock that cannot be entered twice by the same thread, where waiting threads are let
 * in by their place in a priority queue rather than by arrival order. Enter queues a Waiter under
 * m_queueLock and then takes the monitor on m_waiterLock. A thread goes ahead only when its own
 * Waiter is at the head of m_queue; otherwise it waits on that monitor. Exit clears the owner and
 * wakes every waiter, so each one checks the head again.
 */
using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
	public sealed class PriorityMonitor
	{
		private readonly object m_queueLock;
		private readonly object m_waiterLock;
		private readonly PriorityQueue<Waiter> m_queue;
		private int m_currentThreadId;

		public PriorityMonitor()
		{
			m_queueLock = new object();
			m_waiterLock = new object();
			m_queue = new PriorityQueue<Waiter>();
		}

		public void Enter( int priority )
		{
			int currentThreadId = Thread.CurrentThread.ManagedThreadId;

			// A thread that already holds the lock is rejected instead of queuing a second waiter.
			if ( m_currentThreadId == currentThreadId )
				throw new LockRecursionException( "The lock cannot be entered recursively." );

			Waiter waiter = new Waiter( priority, currentThreadId );

			lock ( m_queueLock )
				m_queue.Enqueue( waiter );

			Monitor.Enter( m_waiterLock );

			while ( true )
			{
				bool enter = false;

				lock ( m_queueLock )
				{
					// Reference comparison finds this thread's own Waiter at the head, even when
					// two waiters compare as equal.
					if ( ( object )m_queue.Peek() == ( object )waiter )
					{
						Verify.IsTrue( m_queue.Peek().ThreadId == currentThreadId );
						enter = true;
						m_queue.Dequeue();
					}
				}

				if ( enter )
					break;

				// Wait gives up m_waiterLock while blocked and takes it back before the next
				// check, so the lock is still held after the break until Exit releases it.
				Monitor.Wait( m_waiterLock );
			}

			Verify.IsTrue( m_currentThreadId == 0 );
			m_currentThreadId = currentThreadId;
		}

		public void Exit()
		{
			if ( m_currentThreadId != Thread.CurrentThread.ManagedThreadId )
				throw new SynchronizationLockException( "Current thread does not hold the lock." );

			m_currentThreadId = 0;
			// PulseAll is used instead of Pulse because the thread whose waiter is now at the head
			// may not be the one a single pulse would wake.
			Monitor.PulseAll( m_waiterLock );
			Monitor.Exit( m_waiterLock );
		}

		private sealed class Waiter : IComparable<Waiter>
		{
			private readonly int m_priority;
			private readonly int m_threadId;

			public Waiter( int priority, int threadId )
			{
				m_priority = priority;
				m_threadId = threadId;
			}

			public int ThreadId
			{
				get
				{
					return m_threadId;
				}
			}

			public int CompareTo( Waiter other )
			{
				int result;

				// The comparison is reversed so that a higher priority sorts as smaller: for
				// priorities 5 and 3, 3.CompareTo(5) is -1. Equal priorities fall back to the
				// lower thread id.
				result = other.m_priority.CompareTo( m_priority );
				if ( result != 0 )
					return result;

				return m_threadId.CompareTo( other.m_threadId );
			}
		}
	}
}
