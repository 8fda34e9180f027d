/*
 * Picks cache keys to evict, but only once the dictionary holds more than 100 entries. It returns
 * the keys whose last access, compared with the current UTC time, is more than two minutes old;
 * otherwise it returns an empty collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public static class VisualFilterUtility
	{
		public static ReadOnlyCollection<TKey> GetStaleCachedRanges<TKey, TValue>(
			Dictionary<TKey, TValue> cachedRanges, Func<TValue, DateTime> lastAccessedSelector)
		{
			if(cachedRanges.Count > 100)
			{
				DateTime staleBefore = DateTime.UtcNow.AddMinutes(-2);
				return cachedRanges.Where(kvp => lastAccessedSelector(kvp.Value) < staleBefore).
					Select(kvp => kvp.Key).ToReadOnlyCollection();
			}
			return ListUtility.CreateReadOnlyCollection<TKey>();
		}
	}
}
