using System.Collections;
using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Collects key/value pairs in order and creates a <see cref="ParametersDictionary"/> from them.
	/// </summary>
	public sealed class ParametersDictionaryBuilder : IEnumerable<KeyValuePair<string, string>>
	{
		/// <summary>
		/// Adds the pair; a key added again replaces the earlier value.
		/// </summary>
		public void Add(string key, string value)
		{
			m_pairs.Add(new KeyValuePair<string, string>(key, value));
		}

		/// <summary>
		/// Gets the value of the key (null if absent), or sets it, replacing an earlier value of the key.
		/// </summary>
		public string this[string key]
		{
			get
			{
				int index = m_pairs.FindLastIndex(x => x.Key == key);
				return index == -1 ? null : m_pairs[index].Value;
			}
			set
			{
				m_pairs.RemoveAll(x => x.Key == key);
				Add(key, value);
			}
		}

		public bool ContainsKey(string key)
		{
			return m_pairs.Exists(x => x.Key == key);
		}

		public ParametersDictionary ToParametersDictionary()
		{
			return new ParametersDictionary(m_pairs);
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
		{
			return m_pairs.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		readonly List<KeyValuePair<string, string>> m_pairs = new List<KeyValuePair<string, string>>();
	}
}
