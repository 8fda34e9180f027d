using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sytato.Utility.Threading
{
	/// <summary>
	/// Orders the turns of several asynchronous users of one shared thing by rank: a user waits
	/// (<see cref="ScopedWait"/>) until every registered user of a lower rank has had its turn (its
	/// wait scope was disposed) or was unregistered. Users of equal rank go in order of registration.
	/// </summary>
	public sealed class OrderedAsyncCallbackList
	{
		public OrderedAsyncCallbackList(AsyncWorkGroup workGroup)
		{
			if (workGroup == null)
				throw new ArgumentNullException("workGroup");
			m_workGroup = workGroup;
			m_tokens = new List<OrderedAsyncCallbackToken>();
		}

		/// <summary>Registers a user of the given rank.</summary>
		public OrderedAsyncCallbackToken Register(int nRank)
		{
			lock (m_tokens)
			{
				var token = new OrderedAsyncCallbackToken(nRank, m_nNextOrder++);
				m_tokens.Add(token);
				return token;
			}
		}

		/// <summary>Unregisters a user; those after it no longer wait for it.</summary>
		public void Unregister(OrderedAsyncCallbackToken token)
		{
			if (token == null)
				throw new ArgumentNullException("token");
			lock (m_tokens)
				m_tokens.Remove(token);
			token.Complete();
		}

		/// <summary>
		/// Gets the action that waits for the user's turn; the user's turn ends when the returned
		/// scope is disposed.
		/// </summary>
		public Scope ScopedWait(OrderedAsyncCallbackToken token, out AsyncAction action)
		{
			if (token == null)
				throw new ArgumentNullException("token");
			Task[] earlier;
			lock (m_tokens)
				earlier = m_tokens.Where(t => t.IsBefore(token)).Select(t => t.Completion).ToArray();
			Task wait = earlier.Length == 0 ? Task.FromResult(true) : Task.WhenAll(earlier);
			action = AsyncActions.WaitForTask(wait.ContinueWith(t => { }, m_workGroup.CancellationToken));
			return Scope.Create(token.Complete);
		}

		readonly AsyncWorkGroup m_workGroup;
		readonly List<OrderedAsyncCallbackToken> m_tokens;
		int m_nNextOrder;
	}

	/// <summary>
	/// One user's place in an <see cref="OrderedAsyncCallbackList"/>.
	/// </summary>
	public sealed class OrderedAsyncCallbackToken
	{
		internal OrderedAsyncCallbackToken(int nRank, int nOrder)
		{
			m_nRank = nRank;
			m_nOrder = nOrder;
			m_completion = new TaskCompletionSource<bool>();
		}

		internal Task Completion
		{
			get { return m_completion.Task; }
		}

		internal bool IsBefore(OrderedAsyncCallbackToken other)
		{
			return m_nRank < other.m_nRank || (m_nRank == other.m_nRank && m_nOrder < other.m_nOrder);
		}

		internal void Complete()
		{
			m_completion.TrySetResult(true);
		}

		readonly int m_nRank;
		readonly int m_nOrder;
		readonly TaskCompletionSource<bool> m_completion;
	}
}
