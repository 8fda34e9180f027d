using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A field a search can be restricted to (see <see cref="SearchFieldManager"/>): its name, the
	/// titles and aliases users may type for it, and its descriptions, each in a language.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class SearchField
	{
		public SearchField(string strName, IEnumerable<SearchFieldAlias> aliases, IEnumerable<SearchFieldLocalizableText> descriptions)
		{
			Name = strName;
			Aliases = aliases.ToList().AsReadOnly();
			Descriptions = descriptions.ToList().AsReadOnly();
		}

		public string Name { get; }

		public ReadOnlyCollection<SearchFieldAlias> Aliases { get; }

		public ReadOnlyCollection<SearchFieldLocalizableText> Descriptions { get; }

		/// <summary>
		/// Gets the title in the language, or null.
		/// </summary>
		public string GetTitle(LanguageName language)
		{
			return Aliases.Where(x => x.IsTitle && x.Language == language).Select(x => x.Text).FirstOrDefault();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
