using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Caches values created asynchronously, by key; concurrent requests for one key share one creation, and a failed
	/// creation is not kept.
	/// </summary>
	public sealed class AsyncInMemoryCache<T> : IDisposable
	{
		public Task<T> GetOrCreateValueAsync(string key, Func<string, Task<T>> createValueAsync, CancellationToken cancellationToken)
		{
			var lazy = m_values.GetOrAdd(key, x => new Lazy<Task<T>>(() => createValueAsync(x)));
			var task = lazy.Value;
			task.ContinueWith(t => m_values.TryRemove(key, out _), CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion, TaskScheduler.Default);
			return task;
		}

		public void Dispose() => m_values.Clear();

		private readonly ConcurrentDictionary<string, Lazy<Task<T>>> m_values = new ConcurrentDictionary<string, Lazy<Task<T>>>();
	}
}
