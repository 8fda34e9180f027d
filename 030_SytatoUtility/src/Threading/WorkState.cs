using System.Threading;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Standard work states, and the cancellation token of any work state.
	/// </summary>
	public static class WorkState
	{
		/// <summary>
		/// A work state that is never canceled.
		/// </summary>
		public static readonly IWorkState None = new CancellationTokenWorkState(CancellationToken.None);

		/// <summary>
		/// A work state that is never canceled, used where a real state still has to be passed in.
		/// </summary>
		public static readonly IWorkState ToDo = new CancellationTokenWorkState(CancellationToken.None);

		/// <summary>
		/// Creates a work state that is canceled when the token is.
		/// </summary>
		public static IWorkState FromCancellationToken(CancellationToken cancellationToken)
		{
			return new CancellationTokenWorkState(cancellationToken);
		}

		extension(IWorkState state)
		{
			/// <summary>
			/// The token of the work state; a state that has no token of its own gets one that is
			/// canceled if the state is canceled now.
			/// </summary>
			public CancellationToken CancellationToken
			{
				get
				{
					if (state is IHasCancellationToken hasToken)
						return hasToken.CancellationToken;
					return state.Canceled ? new CancellationToken(true) : CancellationToken.None;
				}
			}
		}

		private sealed class CancellationTokenWorkState : IWorkState, IHasCancellationToken
		{
			public CancellationTokenWorkState(CancellationToken cancellationToken)
			{
				m_cancellationToken = cancellationToken;
			}

			public bool Canceled
			{
				get { return m_cancellationToken.IsCancellationRequested; }
			}

			public CancellationToken CancellationToken
			{
				get { return m_cancellationToken; }
			}

			readonly CancellationToken m_cancellationToken;
		}
	}
}
