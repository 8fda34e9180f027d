using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Wikipedia
{
	/// <summary>
	/// Utility methods for working with the Wikipedia digital library resource.
	/// </summary>
	public static class WikipediaUtility
	{
		/// <summary>
		/// Gets the ResourceId for a WikipediaArticle
		/// </summary>
		/// <param name="title">The title of the article.</param>
		/// <param name="languageName">The languageName of the wikipedia.</param>
		public static string GetArticleId(string title, LanguageName languageName)
		{
			// The id has the form "<language>.<title>", e.g. "en.Paris"; the title may itself
			// contain dots.
			if (title == null || title.Length == 0)
				throw new ArgumentException("Must not be empty or null.", "title");

			if (languageName == default(LanguageName))
				throw new ArgumentException("Must be set.", "languageName");

			return StringUtility.FormatInvariant("{0}.{1}", languageName.Language, title);
		}

		/// <summary>
		/// Parses an ArticleId.
		/// </summary>
		/// <param name="articleId">The ArticleId to parse.</param>
		/// <param name="title">Will receive the parsed title.</param>
		/// <param name="languageName">Will receive the parsed language name.</param>
		/// <returns><b>true</b> if the ArticleId was successfully parsed; otherwise <b>false</b>.</returns>
		public static bool TryParseArticleId(string articleId, out string title, out LanguageName languageName)
		{
			int i;
			// The split is on the first dot, so "en.St. Louis" yields language "en" and title "St.
			// Louis"; a missing dot, a leading dot or a trailing dot is rejected, and a null
			// articleId throws.
			if ((i = articleId.IndexOf('.')) == -1 || i == 0 || i == articleId.Length - 1)
			{
				title = null;
				// The out parameters are always assigned, and on failure they get null and
				// Neutral.
				languageName = LanguageName.Neutral;
				return false;
			}

			LanguageName? maybeLanguageName = LanguageName.TryCreate(articleId.Substring(0, i));
			if (!maybeLanguageName.HasValue)
			{
				title = null;
				languageName = LanguageName.Neutral;
				return false;
			}

			languageName = maybeLanguageName.Value;
			title = articleId.Substring(i + 1);
			return true;
		}
	}
}
