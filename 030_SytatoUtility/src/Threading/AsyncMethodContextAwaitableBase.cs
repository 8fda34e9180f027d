/*
 * Two base classes, one without a result and one with, that store the AsyncMethodContext for
 * derived awaitables. Both call the context's ThrowIfCanceled in the constructor, before any
 * derived constructor body runs.
 */
namespace Sytato.Utility.Threading
{
	internal abstract class AsyncMethodContextAwaitableBase : IAwaitable
	{
		public abstract IAwaiter GetAwaiter();

		protected AsyncMethodContextAwaitableBase(AsyncMethodContext asyncMethodContext)
		{
			this.AsyncMethodContext = asyncMethodContext;

			// The property is set first, so the check runs against the stored context. Derived
			// setup, such as ApmMethodAwaitable's cancellation registration, happens only after
			// this passes.
			this.AsyncMethodContext.ThrowIfCanceled();
		}

		protected AsyncMethodContext AsyncMethodContext
		{
			get;
		}
	}
}

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Base of the awaitables with a result that an <see cref="AsyncMethodContext"/> hands out.
	/// </summary>
	internal abstract class AsyncMethodContextAwaitableBase<T> : IAwaitable<T>
	{
		public abstract IAwaiter<T> GetAwaiter();

		protected AsyncMethodContextAwaitableBase(AsyncMethodContext asyncMethodContext)
		{
			this.AsyncMethodContext = asyncMethodContext;

			this.AsyncMethodContext.ThrowIfCanceled();
		}

		protected AsyncMethodContext AsyncMethodContext
		{
			get;
		}
	}
}
