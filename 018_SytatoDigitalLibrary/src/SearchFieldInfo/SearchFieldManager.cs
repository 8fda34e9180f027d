/*
 * Builds one shared registry of search fields, created when the type is first used, from a fixed
 * set of query field names. For each field it reads a display title, semicolon-separated aliases
 * and a description from resources. The constructor turns each field name into a resource key
 * prefix and reads these entries for the current culture, plus the invariant (English) resources
 * first when the current language is not en-US. It then registers the field under its name and
 * under every alias text. Name and alias lookups read those two dictionaries, and a separate
 * case-insensitive dictionary maps localized media tag names back to fixed tag identifiers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;
using static Sytato.Utility.DictionaryUtility;
using static Sytato.Utility.EnumerableUtility;
using static Sytato.Utility.StringUtility;

namespace Sytato.DigitalLibrary.SearchFieldInfo
{
	public class SearchFieldManager : IFieldNameResolver, IMediaTagTermConverter
	{
		public static readonly SearchFieldManager Instance;

		private const string c_displayTitleSuffix = "DisplayTitle";
		private const string c_aliasesSuffix = "Aliases";
		private const string c_descriptionSuffix = "Description";

		private static readonly Logger Log = LogManager.GetLogger(nameof(SearchFieldManager));

		[SuppressMessage("ReSharper", "StringLiteralTypo")]
		static SearchFieldManager()
		{
			// The constructor iterates this set, so it must be filled before Instance is created
			// below. A duplicate field name or a clashing alias makes AddSearchField throw inside
			// the static constructor, which makes the whole type unusable.
			s_queryFields = new HashSet<string>
			{
				"abbrev",
				"abbreviated",
				"abbrevpop",
				"add",
				"addmean",
				"addtext",
				"aeolic",
				"alttitle",
				"ambiguous",
				"apocopated",
				"apparatus",
				"appindic",
				"artauthor",
				"attic",
				"author",
				"base",
				"bhsform",
				"bible",
				"bull",
				"chapternum",
				"chufat",
				"citation",
				"city",
				"class",
				"clrfywrds",
				"code-example",
				"coincidingday",
				"collection",
				"colon",
				"color",
				"comment",
				"communitytag",
				"communityrating",
				"content",
				"contributor",
				"copyright",
				"crasis",
				"credit",
				"crossref",
				"date",
				"dateofpub",
				"day",
				"description",
				"dewey",
				"disputed-passage",
				"dynasty",
				"earlyver",
				"edition",
				"editions",
				"editor",
				"emend",
				"epubdate",
				"etymology",
				"event",
				"extdef",
				"fath",
				"footnote",
				"form",
				"formeq",
				"generalnote",
				"gloss",
				"heading",
				"headtitle",
				"hybridkq",
				"id",
				"illustration",
				"inflected",
				"inv",
				"irregular",
				"isbn",
				"issn",
				"ketiv",
				"language",
				"largetext",
				"later-addition",
				"latin",
				"lect",
				"lectionaries",
				"lemma",
				"lexeme",
				"lexval",
				"license",
				"literal",
				"liturgicaltexts",
				"livre",
				"livretype",
				"lmanu",
				"location",
				"lxx",
				"lyrics",
				"mainline",
				"method",
				"middle-significance",
				"mini",
				"miniscules",
				"modernized",
				"modlang",
				"morphcode",
				"mscule",
				"mt",
				"myrating",
				"mytag",
				"negapp",
				"nothing",
				"omit",
				"original",
				"ot-quote",
				"pages",
				"papy",
				"paralleltitle",
				"param",
				"part-of-speech",
				"particle-attached",
				"periodical",
				"pernote",
				"pmark",
				"pmt",
				"posapp",
				"primary-reading",
				"pronunciation",
				"property",
				"prosody",
				"pubdate",
				"publisher",
				"qere",
				"ran",
				"rating",
				"rauthor",
				"reading",
				"reconst",
				"reflex",
				"region",
				"review",
				"root",
				"rtitle",
				"season",
				"series",
				"standards",
				"subject",
				"subtitle",
				"summary",
				"supp",
				"surface",
				"tag",
				"title",
				"topic",
				"topiclevel",
				"totalpages",
				"trans",
				"transeq",
				"transitive",
				"translation",
				"transnote",
				"tune",
				"txt",
				"type",
				"uncial",
				"uncials",
				"updateddate",
				"used-as",
				"variant",
				"varline",
				"varunit",
				"ver",
				"versenum",
				"versions",
				"water",
				"words-of-christ",
				"xrefs",
				"year",
			};

			// Created after s_queryFields is assigned, because the constructor reads that set.
			Instance = new SearchFieldManager(Culture.Current);
		}

		/// <summary>
		/// Both lookups are exact and case-sensitive, because the dictionaries are built with the
		/// default string comparer.
		/// </summary>
		public SearchField FindFieldByAlias(string strAlias) => DictionaryUtility.GetValueOrDefault(m_dictAliasesToField, strAlias);
		public SearchField FindFieldByName(string strName) => DictionaryUtility.GetValueOrDefault(m_dictNameToField, strName);

		/// <summary>
		/// Scans every alias key in a linear search and compares ignoring case, returning the
		/// owning field's Name. If nothing matches, FirstOrDefault falls back to the input itself,
		/// so "AUTHOR" resolves through an "author" alias while an unknown term passes through
		/// unchanged. fieldAlias must not be null, since Equals is called on it.
		/// </summary>
		public string ResolveField(string fieldAlias) =>
			m_dictAliasesToField.Keys
				.Where(x => fieldAlias.Equals(x, StringComparison.OrdinalIgnoreCase))
				.Select(x => m_dictAliasesToField[x].Name)
				.FirstOrDefault(fieldAlias);

		/// <summary>
		/// Constructor that allows the specification of a language ID for the term aliases.
		/// </summary>
		/// <param name="culture">The language for the display and the model to use for search field aliases</param>
		internal SearchFieldManager(Culture culture)
		{
			m_dictNameToField = new Dictionary<string, SearchField>();
			m_dictAliasesToField = new Dictionary<string, SearchField>();

			// The != below compares LanguageName values to decide whether the separate English
			// pass is needed.
			var englishLanguage = new LanguageName("en-US");
			LanguageName currentLanguage = culture.LanguageName;

			// Media tags are looked up with FormatCultureInfo, while the field texts below use
			// ResourceCultureInfo.
			m_localizedTagToTagIdentifier = GetLocalizedToTagIdDictionary(culture.FormatCultureInfo);

			using (Log.TimedInfo($"Loading search field aliases"))
			{
				foreach (var field in s_queryFields)
				{
					string resourcePrefixString = GetResourcePrefixStringForField(field);

					var aliases = new List<SearchFieldAlias>();
					var descriptions = new List<SearchFieldLocalizableText>();

					// En-US is our root language, so we'll always make sure it has data
					if (currentLanguage != englishLanguage)
					{
						// The English entries come from the invariant resource culture and are
						// added before the current-language ones. This makes them the first items
						// in each list.
						var engName = GetStringForResource(resourcePrefixString, c_displayTitleSuffix, Culture.Invariant.ResourceCultureInfo);
						if (!engName.IsNullOrWhiteSpace())
							aliases.Add(new SearchFieldAlias(engName, englishLanguage, true));

						var engAliases = GetStringForResource(resourcePrefixString, c_aliasesSuffix, Culture.Invariant.ResourceCultureInfo);
						if (!engAliases.IsNullOrWhiteSpace())
							aliases.AddRange(engAliases.Split(';').Select(x => new SearchFieldAlias(x, englishLanguage, false)));

						var engDescription = GetStringForResource(resourcePrefixString, c_descriptionSuffix, Culture.Invariant.ResourceCultureInfo);
						if (!engDescription.IsNullOrWhiteSpace())
							descriptions.Add(new SearchFieldLocalizableText(engDescription, englishLanguage));
					}

					// The display title is added with true and each split alias with false. When
					// the current language is en-US, only this pass runs.
					var languageName = GetStringForResource(resourcePrefixString, c_displayTitleSuffix, culture.ResourceCultureInfo);
					if (!languageName.IsNullOrWhiteSpace())
						aliases.Add(new SearchFieldAlias(languageName, currentLanguage, true));

					var languageAliases = GetStringForResource(resourcePrefixString, c_aliasesSuffix, culture.ResourceCultureInfo);
						if (!languageAliases.IsNullOrWhiteSpace())
						aliases.AddRange(languageAliases.Split(';').Select(x => new SearchFieldAlias(x, currentLanguage, false)));

					var description = GetStringForResource(resourcePrefixString, c_descriptionSuffix, culture.ResourceCultureInfo);
					if (!description.IsNullOrWhiteSpace())
						descriptions.Add(new SearchFieldLocalizableText(description, currentLanguage));

					// Throws if the name or any alias is already registered, and the exception
					// ends the loop.
					AddSearchField(new SearchField(field, aliases, descriptions));
				}
			}
		}

		/// <summary>
		/// Uses the input itself as the default, so an unmapped term comes back unchanged. Matching
		/// ignores case because the dictionary uses OrdinalIgnoreCase.
		/// </summary>
		public string GetTagIdentifierFromLocalizedTag(string localizedFieldTerm) =>
			DictionaryUtility.GetValueOrDefault(m_localizedTagToTagIdentifier, localizedFieldTerm, localizedFieldTerm);

		/// <summary>
		/// Maps localized multimedia tags to their tag identifiers
		/// </summary>
		public static Dictionary<string, string> GetLocalizedToTagIdDictionary(CultureInfo cultureInfo) =>
			new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
			{
				{ OurResources.ResourceManager.GetString("MediaTag_Architecture", cultureInfo), "architecture" },
				{ OurResources.ResourceManager.GetString("MediaTag_Art", cultureInfo), "art" },
				{ OurResources.ResourceManager.GetString("MediaTag_Artifact", cultureInfo), "artifact" },
				{ OurResources.ResourceManager.GetString("MediaTag_Cartoon", cultureInfo), "cartoon" },
				{ OurResources.ResourceManager.GetString("MediaTag_Chart", cultureInfo), "chart" },
				{ OurResources.ResourceManager.GetString("MediaTag_Diagram", cultureInfo), "diagram" },
				{ OurResources.ResourceManager.GetString("MediaTag_Geography", cultureInfo), "geography" },
				{ OurResources.ResourceManager.GetString("MediaTag_Infographic", cultureInfo), "infographic" },
				{ OurResources.ResourceManager.GetString("MediaTag_LineDrawing", cultureInfo), "line-drawing" },
				{ OurResources.ResourceManager.GetString("MediaTag_Map", cultureInfo), "map" },
				{ OurResources.ResourceManager.GetString("MediaTag_People", cultureInfo), "person" },
				{ OurResources.ResourceManager.GetString("MediaTag_Photo", cultureInfo), "photo" },
				{ OurResources.ResourceManager.GetString("MediaTag_SitePlan", cultureInfo), "site-plan" },
				{ OurResources.ResourceManager.GetString("MediaTag_SheetMusic", cultureInfo), "sheet-music" },
				{ OurResources.ResourceManager.GetString("MediaTag_Symbol", cultureInfo), "symbol" },
				{ OurResources.ResourceManager.GetString("MediaTag_Table", cultureInfo), "table" },
				{ OurResources.ResourceManager.GetString("MediaTag_Timeline", cultureInfo), "timeline" },
			};

		/// <summary>
		/// Splits the name on hyphens and upper-cases the first letter of each piece with the
		/// current culture. For example, "code-example" becomes "SearchField_CodeExample" and
		/// "author" becomes "SearchField_Author".
		/// </summary>
		private static string GetResourcePrefixStringForField(string searchField) => StringUtility.FormatInvariant("{0}_{1}", "SearchField", StringUtility.Join(searchField.Split('-').Select(x => x.Substring(0, 1).ToUpper() + x.Substring(1)), ""));

		/// <summary>
		/// The full key is prefix, underscore, suffix, for example
		/// "SearchField_CodeExample_DisplayTitle". A missing resource returns null, which callers
		/// screen with IsNullOrWhiteSpace.
		/// </summary>
		private static string GetStringForResource(string prefixString, string searchFieldPart, CultureInfo cultureInfo) =>
			OurResources.ResourceManager.GetString(StringUtility.FormatInvariant("{0}_{1}", prefixString, searchFieldPart), cultureInfo);

		private readonly Dictionary<string, SearchField> m_dictNameToField;
		private readonly Dictionary<string, SearchField> m_dictAliasesToField;

		private void AddSearchField(SearchField field)
		{
			// Turning the texts into a set collapses repeats within one field, such as an English
			// title equal to the localized one. Only clashes with other, already registered fields
			// are rejected.
			HashSet<string> aliases = field.Aliases.Select(a => a.Text).ToSet();
			// Every check runs before any insertion, so a rejected field leaves both dictionaries
			// unchanged.
			if (m_dictNameToField.ContainsKey(field.Name))
				throw new ArgumentException("Field name already exists: " + field.Name);
			if (aliases.Any(a => m_dictAliasesToField.ContainsKey(a)))
			{
				// The message pairs each clashing alias with the name of the field that already
				// owns it.
				var duplicateAliases = StringUtility.Join(
					aliases.Where(a => m_dictAliasesToField.ContainsKey(a))
						.Select(a => StringUtility.FormatInvariant("<field name=\"{0}\"><title/alias>{1}</>", m_dictAliasesToField[a].Name, a)),
					", ");
				throw new ArgumentException("Alias already exists; aliases must be unique (per field).  Duplicate aliases:" + duplicateAliases);
			}

			m_dictNameToField.Add(field.Name, field);
			// Only alias texts are keyed here. The field name reaches this dictionary only if it
			// also appears among the aliases.
			aliases.ForEach(a => m_dictAliasesToField.Add(a, field));
		}

		private static readonly HashSet<string> s_queryFields;
		/// <summary>
		/// Assigned only in the constructor and read by GetTagIdentifierFromLocalizedTag.
		/// </summary>
		private Dictionary<string, string> m_localizedTagToTagIdentifier;
	}
}
