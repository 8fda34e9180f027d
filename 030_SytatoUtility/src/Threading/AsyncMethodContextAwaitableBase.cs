namespace Sytato.Utility.Threading
{
	internal abstract class AsyncMethodContextAwaitableBase : IAwaitable
	{
		public abstract IAwaiter GetAwaiter();

		protected AsyncMethodContextAwaitableBase(AsyncMethodContext asyncMethodContext)
		{
			this.AsyncMethodContext = asyncMethodContext;

			// Constructing any awaitable from a canceled context throws at once.
			this.AsyncMethodContext.ThrowIfCanceled();
		}

		protected AsyncMethodContext AsyncMethodContext
		{
			get;
		}
	}
}
