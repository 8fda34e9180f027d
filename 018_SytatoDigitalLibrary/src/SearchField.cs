using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A search field: its name, its localized aliases (some of them titles) and its descriptions.
	/// </summary>
	public sealed class SearchField
	{
		public SearchField(string strName, IEnumerable<SearchFieldAlias> aliases, IEnumerable<SearchFieldLocalizableText> descriptions)
		{
			m_strName = strName;
			m_aliases = (aliases ?? Enumerable.Empty<SearchFieldAlias>()).ToList().AsReadOnly();
			m_descriptions = (descriptions ?? Enumerable.Empty<SearchFieldLocalizableText>()).ToList().AsReadOnly();
		}

		public string Name
		{
			get { return m_strName; }
		}

		public ReadOnlyCollection<SearchFieldAlias> Aliases
		{
			get { return m_aliases; }
		}

		public ReadOnlyCollection<SearchFieldLocalizableText> Descriptions
		{
			get { return m_descriptions; }
		}

		/// <summary>
		/// Gets the aliases in the language that suits the culture best (see <see cref="Culture.FindBestMatch{T}"/>).
		/// </summary>
		public ReadOnlyCollection<SearchFieldAlias> GetAliasesForCulture(Culture culture)
		{
			if (culture == null)
				throw new ArgumentNullException("culture");

			SearchFieldAlias best = culture.FindBestMatch(m_aliases, a => a.Language);
			return best == null ? m_aliases.Take(0).ToList().AsReadOnly() : m_aliases.Where(a => a.Language == best.Language).ToList().AsReadOnly();
		}

		private readonly string m_strName;
		private readonly ReadOnlyCollection<SearchFieldAlias> m_aliases;
		private readonly ReadOnlyCollection<SearchFieldLocalizableText> m_descriptions;
	}
}
