using System.Collections.Generic;

namespace Sytato.Utility
{
	/// <summary>
	/// Shares one instance of each equal string, like <see cref="string.Intern"/> but scoped to the cache.
	/// </summary>
	/// <remarks>Not thread-safe.</remarks>
	public sealed class StringCache
	{
		/// <summary>
		/// The cached string equal to the string, which is added if there is none.
		/// </summary>
		public string GetOrAdd(string str)
		{
			if (str == null)
				return null;

			string strCached;
			if (m_dict.TryGetValue(str, out strCached))
				return strCached;
			m_dict.Add(str, str);
			return str;
		}

		readonly Dictionary<string, string> m_dict = new Dictionary<string, string>();
	}
}
