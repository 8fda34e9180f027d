using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;

namespace Sytato.Globalization
{
	/// <summary>
	/// The form of a title that it is sorted by: without leading quotes and punctuation, and without
	/// a leading article of its language ("The Hobbit" sorts as "Hobbit").
	/// </summary>
	public static class SortTitleUtility
	{
		public static string CreateSortTitle(this string title, LanguageName language)
		{
			if (title == null)
				throw new ArgumentNullException("title");
			string sortTitle = title.TrimStart().TrimStart(s_achLeading).TrimStart();
			string[] articles;
			if (s_dictArticles.TryGetValue(language.Language, out articles))
			{
				foreach (string article in articles)
				{
					// An elided article ("l'") is followed directly by the word, any other by a space.
					string prefix = article.EndsWith("'", StringComparison.Ordinal) ? article : article + " ";
					if (sortTitle.Length > prefix.Length && sortTitle.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
					{
						sortTitle = sortTitle.Substring(prefix.Length).TrimStart();
						break;
					}
				}
			}
			return sortTitle;
		}

		/// <summary>
		/// The title with its sort form, made by <see cref="CreateSortTitle"/>.
		/// </summary>
		public static SortableTitle CreateSortableTitle(string title, LanguageName language)
		{
			return new SortableTitle(title, CreateSortTitle(title, language));
		}

		static readonly char[] s_achLeading = { '"', '\'', '\u2018', '\u201C', '\u201E', '\u00AB', '(', '[', '\u00BF', '\u00A1', '.', '-', '\u2026' };

		static readonly Dictionary<string, string[]> s_dictArticles = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
		{
			{ "en", new[] { "the", "an", "a" } },
			{ "de", new[] { "der", "die", "das", "ein", "eine" } },
			{ "fr", new[] { "les", "le", "la", "l'", "une", "un" } },
			{ "es", new[] { "los", "las", "el", "la", "una", "un" } },
			{ "it", new[] { "gli", "il", "lo", "la", "le", "i", "l'", "una", "uno", "un" } },
			{ "pt", new[] { "os", "as", "o", "a", "uma", "um" } },
			{ "nl", new[] { "het", "de", "een" } },
		};
	}
}
