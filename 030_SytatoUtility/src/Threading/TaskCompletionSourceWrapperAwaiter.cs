/*
 * A struct awaiter over a TaskCompletionSource's task configured with ConfigureAwait(false), so
 * continuations are not posted back to a captured context. Completion, continuation and result all
 * forward to it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Sytato.Utility.Threading
{
	internal struct TaskCompletionSourceWrapperAwaiter<T> : IAwaiter<T>
	{
		public TaskCompletionSourceWrapperAwaiter(TaskCompletionSource<T> taskCompletionSource)
		{
			m_awaiter = taskCompletionSource.Task.ConfigureAwait(false).GetAwaiter();
		}

		public void OnCompleted( Action continuation )
		{
			m_awaiter.OnCompleted( continuation );
		}

		public bool IsCompleted
		{
			get
			{
				return m_awaiter.IsCompleted;
			}
		}

		public T GetResult()
		{
			// Rethrows the task's exception, or throws TaskCanceledException when the task was
			// canceled.
			return m_awaiter.GetResult();
		}

		private readonly ConfiguredTaskAwaitable<T>.ConfiguredTaskAwaiter m_awaiter;
	}
}
