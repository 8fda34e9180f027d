using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Torbevex.NotesApi.v1;

namespace Torbevex.NotesApi.Core
{
	/// <summary>
	/// Settings of <see cref="NotesApiLocaleManager"/>: how the host names languages, data types, references, resources
	/// and guide sections in the user's language.
	/// </summary>
	public sealed class NotesApiLocaleManagerSettings
	{
		public Func<string, (CultureInfo Culture, StringComparer Comparer)> CreateCulture { get; set; }
		public Func<IReadOnlyList<string>, string, Dictionary<string, string>> GetLanguageTitles { get; set; }
		public Func<IReadOnlyList<string>, string, CancellationToken, Task<Dictionary<string, string>>> GetDataTypeTitlesAsync { get; set; }
		public Func<IReadOnlyList<string>, string, CancellationToken, Task<Dictionary<string, string>>> RenderReferencesAsync { get; set; }
		public Func<IReadOnlyList<string>, string, CancellationToken, Task<Dictionary<string, string>>> GetResourceLabelsAsync { get; set; }
		public Func<IReadOnlyList<string>, string, Dictionary<string, string>> GetGuideSectionTitles { get; set; }
	}

	/// <summary>
	/// Gives the locale of a user language (one per language, kept).
	/// </summary>
	public sealed class NotesApiLocaleManager
	{
		public NotesApiLocaleManager(NotesApiLocaleManagerSettings settings)
		{
			m_settings = settings ?? new NotesApiLocaleManagerSettings();
			m_locales = new Dictionary<string, NotesApiLocale>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The locale of the language ("en-US" when none is given).
		/// </summary>
		public NotesApiLocale GetLocale(string language)
		{
			language = string.IsNullOrEmpty(language) ? "en-US" : language;
			lock (m_locales)
			{
				if (!m_locales.TryGetValue(language, out var locale))
					m_locales.Add(language, locale = new NotesApiLocale(language, m_settings));
				return locale;
			}
		}

		private readonly NotesApiLocaleManagerSettings m_settings;
		private readonly Dictionary<string, NotesApiLocale> m_locales;
	}

	/// <summary>
	/// The texts and comparisons of one user language.
	/// </summary>
	public sealed class NotesApiLocale
	{
		internal NotesApiLocale(string language, NotesApiLocaleManagerSettings settings)
		{
			Language = language;
			m_settings = settings;
			var culture = settings.CreateCulture?.Invoke(language);
			Culture = culture?.Culture ?? CultureInfo.InvariantCulture;
			StringComparer = culture?.Comparer ?? StringComparer.Create(Culture, false);
		}

		public string Language { get; }
		public CultureInfo Culture { get; }
		public StringComparer StringComparer { get; }

		/// <summary>
		/// The title of a new notebook with no title.
		/// </summary>
		public string DefaultNotebookTitle => "Untitled";

		/// <summary>
		/// The title trimmed, with runs of white space made one space; null if nothing is left.
		/// </summary>
		public string TryNormalizeTitle(string title)
		{
			var normalized = title == null ? "" : s_whitespace.Replace(title, " ").Trim();
			return normalized.Length == 0 ? null : normalized;
		}

		/// <summary>
		/// The title to try for the given attempt at a unique title ("Title (2)" for the second).
		/// </summary>
		public string AttemptUniqueTitle(string title, int attempt) => attempt <= 1 ? title : $"{title} ({attempt.ToString(CultureInfo.InvariantCulture)})";

		/// <summary>
		/// The text case-folded for matching in this language.
		/// </summary>
		public string FoldText(string text) => text?.ToUpper(Culture).ToLower(Culture);

		public string GetNoteKindLabel(NoteKind noteKind) => Capitalize(noteKind.ToString());
		public string GetDateFacetLabel(DateFacet dateFacet) => dateFacet switch
		{
			DateFacet.Today => "Today",
			DateFacet.Last7Days => "Last 7 days",
			DateFacet.Last14Days => "Last 14 days",
			DateFacet.Last30Days => "Last 30 days",
			_ => dateFacet.ToString(),
		};
		public string GetAuthorFacetLabel(AuthorFacet authorFacet) => authorFacet == AuthorFacet.User ? "Me" : "Others";
		public string GetNoteAnchorKindLabel(NoteAnchorKind anchorKind) => anchorKind switch
		{
			NoteAnchorKind.TextRange => "Text",
			_ => anchorKind.ToString(),
		};

		public string GetNoNotebookFacetLabel() => "No notebook";

		public string GetNoteFacetFieldLabel(NoteFacetField field) => Capitalize(field.ToString());

		public Dictionary<string, string> GetLanguageTitles(IReadOnlyList<string> languages) =>
			m_settings.GetLanguageTitles?.Invoke(languages, Language);

		public Dictionary<string, string> GetGuideSectionTitles(IReadOnlyList<string> guideSections) =>
			m_settings.GetGuideSectionTitles?.Invoke(guideSections, Language);

		public Task<Dictionary<string, string>> GetDataTypeTitlesAsync(IReadOnlyList<string> dataTypeNames, CancellationToken cancellationToken) =>
			m_settings.GetDataTypeTitlesAsync?.Invoke(dataTypeNames, Language, cancellationToken) ?? Task.FromResult<Dictionary<string, string>>(null);

		public Task<Dictionary<string, string>> RenderReferencesAsync(IReadOnlyList<string> references, CancellationToken cancellationToken) =>
			m_settings.RenderReferencesAsync?.Invoke(references, Language, cancellationToken) ?? Task.FromResult<Dictionary<string, string>>(null);

		public Task<Dictionary<string, string>> GetResourceLabelsAsync(IReadOnlyList<string> resourceIds, CancellationToken cancellationToken) =>
			m_settings.GetResourceLabelsAsync?.Invoke(resourceIds, Language, cancellationToken) ?? Task.FromResult<Dictionary<string, string>>(null);

		private static string Capitalize(string text) => string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);

		private static readonly Regex s_whitespace = new Regex(@"\s+", RegexOptions.CultureInvariant);
		private readonly NotesApiLocaleManagerSettings m_settings;
	}
}
