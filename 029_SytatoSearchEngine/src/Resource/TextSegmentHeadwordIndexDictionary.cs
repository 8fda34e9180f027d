using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Data;
using Wintellect.PowerCollections;

namespace Sytato.SearchEngine.Resource
{
	/// <summary>
	/// Dictionary of headword indexes for opened resources in different languages.
	/// Contains one headword index per language.
	/// </summary>
	public sealed class TextSegmentHeadwordIndexDictionary : ReadOnlyDictionaryBase<LanguageName, TextSegmentHeadwordIndex>
	{
		internal TextSegmentHeadwordIndexDictionary(ObjectPool<IConnector> poolConnectors, IDictionary<LanguageName, string> dictHeadwords)
		{
			m_poolConnectors = poolConnectors;
			// Copied so that later changes to the caller's dictionary do not affect this one.
			m_dictHeadwords = new Dictionary<LanguageName, string>(dictHeadwords);
		}

		private TextSegmentHeadwordIndex CreateIndex(string strTableName)
		{
			// Used by both lookup and enumeration, so enumerating builds one new index per
			// language.
			return TextSegmentIndexManager.CreateHeadwordIndex(m_poolConnectors, strTableName);
		}

		/// <summary>Gets the size of the dictionary</summary>
		public override int Count => m_dictHeadwords.Count;

		/// <summary>Tests whether a headword index exists for the specified language.</summary>
		/// <param name="key">The language name</param>
		/// <param name="value">The headword index if found, otherwise undefined</param>
		/// <returns>True if found</returns>
		public override bool TryGetValue(LanguageName key, out TextSegmentHeadwordIndex value)
		{
			bool result = m_dictHeadwords.TryGetValue(key, out string strTableName);
			// Each call builds a new index, which opens a connection and reads the version and
			// language. Separate instances still compare equal by connection string and table
			// name.
			value = result ? CreateIndex(strTableName) : null;
			return result;
		}

		/// <summary>Returns an enumeration of language name to headword index pairs</summary>
		public override IEnumerator<KeyValuePair<LanguageName, TextSegmentHeadwordIndex>> GetEnumerator() 
			=> m_dictHeadwords.Select(pair => new KeyValuePair<LanguageName, TextSegmentHeadwordIndex>(pair.Key, CreateIndex(pair.Value))).GetEnumerator();

		private readonly Dictionary<LanguageName, string> m_dictHeadwords;
		private readonly ObjectPool<IConnector> m_poolConnectors;
	}
}
