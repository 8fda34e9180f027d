/*
 * Runs an AsyncAction's continuation on a new dedicated thread, and an optional callback can set
 * up that thread first.
 */
using System;
using System.Threading;

namespace Sytato.Utility.Threading
{
	internal sealed class WorkerThreadAsyncAction : AsyncAction
	{
		private readonly Action<Thread> m_fnInitThread;

		public WorkerThreadAsyncAction()
		{
		}

		public WorkerThreadAsyncAction( Action<Thread> fnInitThread )
		{
			m_fnInitThread = fnInitThread;
		}

		protected override ContinueAction Start()
		{
			Thread thread = new Thread( new ThreadStart( Continue ) );

			// The callback gets the thread before Start, while properties such as its name and
			// background flag can still be set.
			if ( m_fnInitThread != null )
				m_fnInitThread( thread );

			thread.Start();

			return ContinueAction.Future;
		}
	}
}
