/*
 * Carries only the SynchronizationContext from one place to another. Capture records the current
 * context. Run installs the captured one for the length of the callback and then restores the
 * previous one, even if the callback throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Sytato.Utility.Portable
{
	[Obsolete]
	public sealed class ExecutionContext : IDisposable
	{
		public static ExecutionContext Capture()
		{
			return new ExecutionContext( SynchronizationContext.Current );
		}

		public static void Run( ExecutionContext context, ContextCallback callback, Object state )
		{
			var oldSynchronizationContext = SynchronizationContext.Current;

			try
			{
				// After Dispose the field is null, so the callback runs with no synchronization
				// context set.
				SynchronizationContext.SetSynchronizationContext( context.m_synchronizationContext );
				callback( state );
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext( oldSynchronizationContext );
			}
		}

		public void Dispose()
		{
			m_synchronizationContext = null;
		}

		private ExecutionContext( SynchronizationContext synchronizationContext )
		{
			m_synchronizationContext = synchronizationContext;
		}

		private SynchronizationContext m_synchronizationContext;
	}

	[ComVisible( true )]
	[Obsolete]
	public delegate void ContextCallback( Object state );
}
