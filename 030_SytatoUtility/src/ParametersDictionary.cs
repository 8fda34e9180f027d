using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Sytato.Utility
{
	/// <summary>
	/// An immutable, ordered map of string keys to string values whose text form is "key=value|key=value".
	/// A value stored under the empty key is written without "=", so "Kind|a=1" holds "" → "Kind" and "a" → "1".
	/// '%', '|' and '=' inside keys and values are percent-encoded.
	/// </summary>
	public sealed class ParametersDictionary : IReadOnlyDictionary<string, string>
	{
		/// <summary>
		/// Parses the text form; null or empty text gives an empty dictionary.
		/// </summary>
		public ParametersDictionary(string parameters)
		{
			m_pairs = new List<KeyValuePair<string, string>>();
			if (string.IsNullOrEmpty(parameters))
				return;

			foreach (string part in parameters.Split('|'))
			{
				int nEquals = part.IndexOf('=');
				if (nEquals == -1)
					SetValue(m_pairs, "", Decode(part));
				else
					SetValue(m_pairs, Decode(part.Substring(0, nEquals)), Decode(part.Substring(nEquals + 1)));
			}
		}

		/// <summary>
		/// Creates a dictionary from alternating keys and values.
		/// </summary>
		/// <exception cref="ArgumentException">The number of strings is odd.</exception>
		public ParametersDictionary(params string[] keysAndValues)
		{
			if (keysAndValues == null)
				throw new ArgumentNullException("keysAndValues");
			if (keysAndValues.Length % 2 != 0)
				throw new ArgumentException("Keys and values must come in pairs.", "keysAndValues");

			m_pairs = new List<KeyValuePair<string, string>>();
			for (int i = 0; i < keysAndValues.Length; i += 2)
				SetValue(m_pairs, keysAndValues[i], keysAndValues[i + 1]);
		}

		/// <summary>
		/// Creates a dictionary from key/value pairs; a later pair replaces an earlier one with the same key.
		/// </summary>
		public ParametersDictionary(IEnumerable<KeyValuePair<string, string>> pairs)
		{
			if (pairs == null)
				throw new ArgumentNullException("pairs");

			m_pairs = new List<KeyValuePair<string, string>>();
			foreach (var pair in pairs)
				SetValue(m_pairs, pair.Key, pair.Value);
		}

		private ParametersDictionary(List<KeyValuePair<string, string>> pairs, bool bUnused)
		{
			m_pairs = pairs;
		}

		/// <summary>
		/// Gets the number of keys.
		/// </summary>
		public int Count
		{
			get { return m_pairs.Count; }
		}

		/// <summary>
		/// Gets the value of the key.
		/// </summary>
		/// <exception cref="KeyNotFoundException">The key is absent.</exception>
		public string this[string key]
		{
			get
			{
				string value;
				if (!TryGetValue(key, out value))
					throw new KeyNotFoundException("Key not found: " + key);
				return value;
			}
		}

		public IEnumerable<string> Keys
		{
			get { return m_pairs.Select(x => x.Key); }
		}

		public IEnumerable<string> Values
		{
			get { return m_pairs.Select(x => x.Value); }
		}

		public bool ContainsKey(string key)
		{
			return IndexOfKey(m_pairs, key) != -1;
		}

		public bool TryGetValue(string key, out string value)
		{
			int nIndex = IndexOfKey(m_pairs, key);
			value = nIndex == -1 ? null : m_pairs[nIndex].Value;
			return nIndex != -1;
		}

		/// <summary>
		/// Returns whether the dictionary holds the key with the value.
		/// </summary>
		public bool Contains(KeyValuePair<string, string> pair)
		{
			string value;
			return TryGetValue(pair.Key, out value) && value == pair.Value;
		}

		/// <summary>
		/// Returns the value of the key, or null if it is absent.
		/// </summary>
		public string GetValueOrDefault(string key)
		{
			string value;
			TryGetValue(key, out value);
			return value;
		}

		/// <summary>
		/// Gets the value of the key converted by <paramref name="convert"/>; false if the key is absent.
		/// </summary>
		public bool TryGetValueWithConversion<T>(string key, out T value, Func<string, T> convert)
		{
			string strValue;
			if (TryGetValue(key, out strValue))
			{
				value = convert(strValue);
				return true;
			}

			value = default(T);
			return false;
		}

		/// <summary>
		/// Returns a copy with the key set to the value (added at the end if it was absent).
		/// </summary>
		public ParametersDictionary WithValue(string key, string value)
		{
			return Replace(key, value);
		}

		/// <summary>
		/// Runs the action with the key's value if the key is present.
		/// </summary>
		public void WithValue(string key, Action<string> action)
		{
			string value;
			if (TryGetValue(key, out value))
				action(value);
		}

		/// <summary>
		/// Returns a copy with each of the alternating keys and values set.
		/// </summary>
		public ParametersDictionary Replace(params string[] keysAndValues)
		{
			return Replace(new ParametersDictionary(keysAndValues));
		}

		/// <summary>
		/// Returns a copy with each of the pairs set.
		/// </summary>
		public ParametersDictionary Replace(IEnumerable<KeyValuePair<string, string>> pairs)
		{
			var newPairs = new List<KeyValuePair<string, string>>(m_pairs);
			foreach (var pair in pairs)
				SetValue(newPairs, pair.Key, pair.Value);
			return new ParametersDictionary(newPairs, false);
		}

		/// <summary>
		/// Renders the text form, which the string constructor parses back.
		/// </summary>
		/// <summary>
		/// The parameters as a read-only dictionary (the first value of a repeated key).
		/// </summary>
		public ReadOnlyDictionary<string, string> AsReadOnly()
		{
			var dictionary = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> pair in this)
			{
				if (!dictionary.ContainsKey(pair.Key))
					dictionary.Add(pair.Key, pair.Value);
			}
			return new ReadOnlyDictionary<string, string>(dictionary);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var pair in m_pairs)
			{
				if (sb.Length != 0)
					sb.Append('|');
				if (pair.Key.Length != 0)
					sb.Append(Encode(pair.Key)).Append('=');
				sb.Append(Encode(pair.Value));
			}
			return sb.ToString();
		}

		public override bool Equals(object obj)
		{
			ParametersDictionary other = obj as ParametersDictionary;
			return other != null && m_pairs.SequenceEqual(other.m_pairs);
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return m_pairs.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private static int IndexOfKey(List<KeyValuePair<string, string>> pairs, string key)
		{
			return pairs.FindIndex(x => x.Key == key);
		}

		private static void SetValue(List<KeyValuePair<string, string>> pairs, string key, string value)
		{
			if (key == null)
				throw new ArgumentNullException("key");

			var pair = new KeyValuePair<string, string>(key, value ?? "");
			int nIndex = IndexOfKey(pairs, key);
			if (nIndex == -1)
				pairs.Add(pair);
			else
				pairs[nIndex] = pair;
		}

		private static string Encode(string value)
		{
			return value.Replace("%", "%25").Replace("|", "%7C").Replace("=", "%3D");
		}

		private static string Decode(string value)
		{
			return value.IndexOf('%') == -1 ? value : Uri.UnescapeDataString(value);
		}

		readonly List<KeyValuePair<string, string>> m_pairs;
	}
}
