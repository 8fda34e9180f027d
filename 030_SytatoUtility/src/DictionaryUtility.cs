using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.Utility
{
	/// <summary>
	/// Helper methods for dictionaries.
	/// </summary>
	public static class DictionaryUtility
	{
		/// <summary>
		/// The value with the key, or the default value of its type if there is none.
		/// </summary>
		public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
		{
			TValue value;
			return dictionary.TryGetValue(key, out value) ? value : default(TValue);
		}

		/// <summary>
		/// The value with the key, or the given default value if there is none.
		/// </summary>
		public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
		{
			TValue value;
			return dictionary.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// Gets the value with the key converted by the function; false (and the default) if there is none.
		/// </summary>
		public static bool TryGetValueWithConversion<T>(this IDictionary<string, string> dictionary, string key, out T value, Func<string, T> convert)
		{
			string strValue;
			if (!dictionary.TryGetValue(key, out strValue))
			{
				value = default(T);
				return false;
			}
			value = convert(strValue);
			return true;
		}

		/// <summary>
		/// The value with the key, or the value the function creates if there is none (nothing is added).
		/// </summary>
		public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> getDefaultValue)
		{
			TValue value;
			return dictionary.TryGetValue(key, out value) ? value : getDefaultValue();
		}

		/// <summary>
		/// The value with the key, or the given default value if there is none.
		/// </summary>
		public static string GetValueOrDefault(this ParametersDictionary dictionary, string key, string defaultValue)
		{
			string value;
			return dictionary.TryGetValue(key, out value) ? value : defaultValue;
		}

		/// <summary>
		/// The value with the key, or null if there is none.
		/// </summary>
		public static TValue? GetNullableValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : struct
		{
			TValue value;
			return dictionary.TryGetValue(key, out value) ? value : default(TValue?);
		}

		/// <summary>
		/// The value with the key; if there is none, a new value is added and returned.
		/// </summary>
		public static TValue GetOrAddValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
			where TValue : new()
		{
			return GetOrAddValue(dictionary, key, () => new TValue());
		}

		/// <summary>
		/// The value with the key; if there is none, the value that the function creates is added and returned.
		/// </summary>
		public static TValue GetOrAddValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> createValue)
		{
			TValue value;
			if (!dictionary.TryGetValue(key, out value))
			{
				value = createValue();
				dictionary.Add(key, value);
			}
			return value;
		}

		/// <summary>
		/// The value with the key; if there is none, the value that the function creates from the key is added and returned.
		/// </summary>
		public static TValue GetOrAddValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> createValue)
		{
			return GetOrAddValue(dictionary, key, () => createValue(key));
		}

		/// <summary>
		/// Adds the value if the dictionary has no value with the key.
		/// </summary>
		/// <returns>True if the value was added.</returns>
		public static bool TryAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
		{
			if (dictionary.ContainsKey(key))
				return false;
			dictionary.Add(key, value);
			return true;
		}

		/// <summary>
		/// Wraps the dictionary in a read-only dictionary.
		/// </summary>
		public static ReadOnlyDictionary<TKey, TValue> AsReadOnly<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
		{
			return dictionary as ReadOnlyDictionary<TKey, TValue> ?? new ReadOnlyDictionary<TKey, TValue>(dictionary);
		}

		/// <summary>
		/// Copies the pairs to a new dictionary.
		/// </summary>
		public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> pairs)
		{
			var dictionary = new Dictionary<TKey, TValue>();
			foreach (KeyValuePair<TKey, TValue> pair in pairs)
				dictionary.Add(pair.Key, pair.Value);
			return dictionary;
		}

		/// <summary>
		/// Creates a key-value pair.
		/// </summary>
		public static KeyValuePair<TKey, TValue> CreateKeyValuePair<TKey, TValue>(TKey key, TValue value)
		{
			return new KeyValuePair<TKey, TValue>(key, value);
		}

		/// <summary>
		/// True if both dictionaries are null, or have the same keys with values equal by the comparer.
		/// </summary>
		public static bool AreEqual<TKey, TValue>(IDictionary<TKey, TValue> first, IDictionary<TKey, TValue> second, IEqualityComparer<TValue> valueComparer)
		{
			if (first == null || second == null)
				return first == null && second == null;
			if (first.Count != second.Count)
				return false;

			valueComparer = valueComparer ?? EqualityComparer<TValue>.Default;
			foreach (KeyValuePair<TKey, TValue> pair in first)
			{
				TValue value;
				if (!second.TryGetValue(pair.Key, out value) || !valueComparer.Equals(pair.Value, value))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Adds the pairs to the dictionary; a value whose key is already there replaces the old value.
		/// </summary>
		public static void MergeWith<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> pairs, MergeWithStrategy strategy)
		{
			foreach (KeyValuePair<TKey, TValue> pair in pairs)
				dictionary[pair.Key] = pair.Value;
		}

		/// <summary>
		/// Renders the pairs for a log line, as "{key=value, key=value}".
		/// </summary>
		public static string ToDebugString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
		{
			return "{" + string.Join(", ", dictionary.Select(pair => pair.Key + "=" + pair.Value)) + "}";
		}
	}
}

