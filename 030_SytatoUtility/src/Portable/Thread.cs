/*
 * A thread substitute built on tasks. Start runs the delegate as a long-running task and Join
 * waits for that task. Sleep blocks by waiting on an event that is never set, until the timeout
 * passes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Sytato.Utility.Portable
{
	[Obsolete]
	public class Thread
	{
		public Thread( Action threadProc )
		{
			m_threadProc = threadProc;
		}

		public string Name
		{
			get;
			set;
		}

		public void Start()
		{
			m_task = Task.Factory.StartNew( m_threadProc, TaskCreationOptions.LongRunning );
		}

		public void Join()
		{
			// Start must have run first, since m_task stays null until then.
			m_task.Wait();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int VolatileRead( ref int address )
		{
			var read = address;
			// The full fence comes after the read, so later reads and writes cannot move ahead of
			// it.
			Interlocked.MemoryBarrier();
			return read;
		}

		public static void Sleep( Int32 millisecondsTimeout )
		{
			Sleep( TimeSpan.FromMilliseconds( millisecondsTimeout ) );
		}

		public static void Sleep( TimeSpan timeout )
		{
			using ( EventWaitHandle waitHandle = new ManualResetEvent( false ) )
				waitHandle.WaitOne( timeout );
		}

		private readonly Action m_threadProc;
		private Task m_task;
	}
}
