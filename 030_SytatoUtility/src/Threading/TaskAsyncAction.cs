namespace Sytato.Utility.Threading
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Threading.Tasks;

	/// <summary>
	/// AsyncAction that represents waiting for a <see cref="Task"/> to complete.
	/// </summary>
	public class TaskAsyncActionBase : AsyncMethodAsyncActionBase
	{
		/// <summary>
		/// The continuation stores the finished task before signalling completion, so anything that
		/// runs on completion can already read Task; before then Task is null.
		/// </summary>
		internal TaskAsyncActionBase(Task task)
			: base(ContinuationProcessing.Asynchronous)
		{
			// ExecuteSynchronously runs the continuation on the thread that completed the task
			// where possible, avoiding an extra scheduling hop before the action is marked
			// complete.
			task.ContinueWith(x =>
			{
				this.Task = x;
				HandleAsyncCompletion();
			},
			TaskContinuationOptions.ExecuteSynchronously);
		}

		/// <inheritdoc />
		protected override void OnWasCanceled()
		{
			// Task can still be null here if the action is canceled before the tracked task has
			// finished.
			if (this.Task != null && this.Task.Status == TaskStatus.Faulted)
			{
				// If the Task was faulted but we haven't observed the exception, then
				// observe it here, so if the result is never retrieved we don't end up
				// with the UnobservedTaskException on the finalizer thread.
				Verify.IsNotNull(this.Task.Exception);
			}
		}

		/// <summary>
		/// Gets the task this async action is tracking.
		/// </summary>
		protected Task Task { get; private set; }
	}

	/// <summary>
	/// AsyncAction that represents waiting for a <see cref="Task"/> to complete.
	/// </summary>
	public sealed class TaskAsyncAction : TaskAsyncActionBase
	{
		/// <summary>
		/// Waits for completion of the task synchronously, throwing if a cancel error or exception occurred.
		/// </summary>
		public void Verify()
		{
			// GetAwaiter().GetResult() rethrows the task's original exception rather than an
			// AggregateException, and throws TaskCanceledException if the task was canceled.
			m_task.GetAwaiter().GetResult();
		}

		private readonly Task m_task;

		internal TaskAsyncAction(Task task)
			: base(task)
		{
			m_task = task;
		}
	}

	/// <summary>
	/// AsyncAction that represents waiting for a <see cref="Task"/> to complete.
	/// </summary>
	public sealed class TaskAsyncAction<T> : TaskAsyncActionBase
	{
		/// <summary>
		/// Gets the result of the action, waiting for completion of the task synchronously, throwing if a cancel error or exception occurred.
		/// </summary>
		public T Result
		{
			get
			{
				// Reading this before completion blocks the calling thread.
				return m_task.GetAwaiter().GetResult();
			}
		}

		private readonly Task<T> m_task;

		internal TaskAsyncAction(Task<T> task)
			: base(task)
		{
			m_task = task;
		}
	}
}
