using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Awaiter for "await context": the code after the await runs on the synchronization context.
	/// </summary>
	public struct SynchronizationContextAwaiter : INotifyCompletion
	{
		public SynchronizationContextAwaiter(SynchronizationContext context)
		{
			m_context = context;
		}

		/// <summary>
		/// True when the calling thread already runs in the context.
		/// </summary>
		public bool IsCompleted
		{
			get { return SynchronizationContext.Current == m_context; }
		}

		public void OnCompleted(Action continuation)
		{
			m_context.Post(x => ((Action) x)(), continuation);
		}

		public void GetResult()
		{
		}

		readonly SynchronizationContext m_context;
	}
}
