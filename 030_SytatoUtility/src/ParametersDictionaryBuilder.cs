using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Collects key/value pairs in order and creates a <see cref="ParametersDictionary"/> from them.
	/// </summary>
	public sealed class ParametersDictionaryBuilder
	{
		/// <summary>
		/// Adds the pair; a key added again replaces the earlier value.
		/// </summary>
		public void Add(string key, string value)
		{
			m_pairs.Add(new KeyValuePair<string, string>(key, value));
		}

		public bool ContainsKey(string key)
		{
			return m_pairs.Exists(x => x.Key == key);
		}

		public ParametersDictionary ToParametersDictionary()
		{
			return new ParametersDictionary(m_pairs);
		}

		readonly List<KeyValuePair<string, string>> m_pairs = new List<KeyValuePair<string, string>>();
	}
}
