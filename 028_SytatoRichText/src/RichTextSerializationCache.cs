using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.RichText
{
	/// <summary>
	/// Cache for serialization caches.
	/// </summary>
	public sealed class RichTextSerializationCache
	{
		/// <summary>
		/// Internal, so callers only get a cache from inside this assembly; the cache is not
		/// synchronized, so one instance should serve one reader at a time.
		/// </summary>
		internal RichTextSerializationCache()
		{
			m_dictStrings = new Dictionary<string, string>();
			m_dictStringCollections = new Dictionary<string, ReadOnlyCollection<string>>();
			m_dictTabStops = new Dictionary<string, ReadOnlyCollection<RichTextTabStop>>();
		}

		/// <summary>
		/// Returns a cached version of the specified string.
		/// </summary>
		/// <param name="value">The string.</param>
		/// <returns>The string.</returns>
		public string CacheString(string value)
		{
			// Returns the first equal string seen, so repeated attribute values share one
			// instance.
			return GetOrAddCachedValue(value, m_dictStrings, x => ToString(x));
		}

		/// <summary>
		/// Returns a cached version of the specified string array.
		/// </summary>
		/// <param name="value">The semicolon-delimited string array.</param>
		/// <returns>The string array.</returns>
		public ReadOnlyCollection<string> GetStrings(string value)
		{
			// Split keeps empty entries: "a;;b" gives three items, and an empty string gives one
			// empty item.
			return GetOrAddCachedValue(value, m_dictStringCollections, x => ListUtility.AsReadOnly<string>(x.Split(';').ToArray()));
		}

		/// <summary>
		/// Returns a cached version of the specified tab stops.
		/// </summary>
		/// <param name="value">The string.</param>
		/// <returns>The tab stops.</returns>
		public ReadOnlyCollection<RichTextTabStop> GetTabStops(string value)
		{
			return GetOrAddCachedValue(value, m_dictTabStops, RichTextSerializer.ToTabStops);
		}

		static string ToString(string value)
		{
			return value;
		}

		/// <summary>
		/// Null input returns null and is never stored; each distinct string is parsed once, and
		/// later calls return the same shared instance.
		/// </summary>
		static TData GetOrAddCachedValue<TData>(string value, Dictionary<string, TData> dict, Func<string, TData> fnCreateData)
			where TData : class
		{
			if (value == null)
				return null;

			if (!dict.TryGetValue(value, out var cachedValue))
			{
				cachedValue = fnCreateData(value);
				// Entries are never removed, so the cache grows with every distinct value read.
				dict[value] = cachedValue;
			}

			return cachedValue;
		}

		readonly Dictionary<string, string> m_dictStrings;
		readonly Dictionary<string, ReadOnlyCollection<string>> m_dictStringCollections;
		readonly Dictionary<string, ReadOnlyCollection<RichTextTabStop>> m_dictTabStops;
	}
}
