using System;
using System.Collections.Generic;
using System.Threading;

namespace Sytato.SearchEngine
{
	/// <summary>
	/// Caches one value per key; the factory runs under the write lock, so each key is built only
	/// once even when several threads race.
	/// </summary>
	internal sealed class StandardIndexComponentCache<T>
		: IIndexComponentCache<T>
		, IIndexComponentKeyedCache<T>
		where T : class
	{
		readonly ReaderWriterLockSlim m_lock = new ReaderWriterLockSlim();
		readonly Dictionary<string, T> m_cache = new Dictionary<string, T>();

		public T GetOrAdd(Func<T> dataFactory)
		{
			// The keyless overload shares the empty-string key.
			return GetOrAdd(string.Empty, _ => dataFactory());
		}

		public T GetOrAdd(string key, Func<string, T> dataFactory)
		{
			m_lock.EnterReadLock();
			T data;
			var foundData = m_cache.TryGetValue(key, out data);
			m_lock.ExitReadLock();
			if (!foundData)
			{
				m_lock.EnterWriteLock();
				try
				{
				// it might have been added while we waited for the lock
				if (!m_cache.TryGetValue(key, out data))
				{
					// If the factory throws, the finally below still releases the write lock.
					data = dataFactory(key);
					m_cache.Add(key, data);
				}
				}
				finally
				{
					m_lock.ExitWriteLock();
				}
			}

			return data;
		}
	}
}
