using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
	/// <summary>
	/// Static helpers shared by the search box; custom data types and query transformers are held
	/// in static fields and replaced as a whole by their setters, so every later call sees the
	/// latest registration.
	/// </summary>
	public static class QueryUtility
	{
		/// <summary>
		/// Gets the default settings.
		/// </summary>
		/// <returns>The default settings.</returns>
		public static QueryParserSettings GetDefaultSettings()
		{
			// A new settings object is built on each call, so callers may change the returned
			// instance without affecting other callers.
			return new QueryParserSettings
			{
				ParseableDataTypes = GetPrimaryDataTypesForSearchQueryParsing().ToList().AsReadOnly(),
				FieldNameResolver = SearchFieldInfo.SearchFieldManager.Instance,
				MediaTagTermConverter = SearchFieldInfo.SearchFieldManager.Instance,
				MatchEquivalentReferences = true,
			};
		}

		/// <summary>
		/// Parses the query text.
		/// </summary>
		/// <param name="queryText">The query text.</param>
		/// <returns>The parsed query node.</returns>
		public static QueryNode Parse(String queryText)
		{
			return Parse(queryText, GetDefaultSettings());
		}

		/// <summary>
		/// Gets the completer contexts at the end of the specified query text.
		/// </summary>
		/// <param name="queryText">The query text.</param>
		/// <returns>The completer contexts or <c>null</c> if there are no completer contexts.</returns>
		public static ReadOnlyCollection<CompleterContext> GetCompleterContexts(String queryText)
		{
			return GetCompleterContexts(queryText, GetDefaultSettings());
		}

		/// <summary>
		/// Renders the specified query node.
		/// </summary>
		/// <param name="node">The query node.</param>
		/// <returns>The rendered query.</returns>
		public static String Render(QueryNode node)
		{
			return Render(node, GetDefaultSettings());
		}

		/// <summary>
		/// Parses the query text using the specified settings.
		/// </summary>
		/// <param name="queryText">The query text.</param>
		/// <param name="settings">The settings.</param>
		/// <returns>The parsed query node.</returns>
		public static QueryNode Parse(String queryText, QueryParserSettings settings)
		{
			// The caller's settings are cloned rather than modified, so registered custom data
			// types never leak back into a settings object the caller keeps.
			var dataTypeSettings = CloneSettingsWithRegisteredDataTypeFormatInfos(settings);
			return QueryParser.Parse(queryText, dataTypeSettings);
		}

		/// <summary>
		/// Gets the completer contexts at the end of the specified query text using the specified settings.
		/// </summary>
		/// <param name="queryText">The query text.</param>
		/// <param name="settings">The settings.</param>
		/// <returns>The completer contexts or <c>null</c> if there are no completer contexts.</returns>
		public static ReadOnlyCollection<CompleterContext> GetCompleterContexts(String queryText, QueryParserSettings settings)
		{
			var dataTypeSettings = CloneSettingsWithRegisteredDataTypeFormatInfos(settings);
			return QueryParser.GetCompleterContexts(queryText, dataTypeSettings);
		}

		/// <summary>
		/// Renders the specified query node using the specified settings.
		/// </summary>
		/// <param name="node">The query node.</param>
		/// <param name="settings">The settings.</param>
		/// <returns>The rendered query.</returns>
		public static String Render(QueryNode node, QueryParserSettings settings)
		{
			var dataTypeSettings = CloneSettingsWithRegisteredDataTypeFormatInfos(settings);
			return QueryTreePrinter.Print(node, dataTypeSettings);
		}

		/// <summary>
		/// Prepares the query node for the specified processor.
		/// </summary>
		/// <param name="node">The query node.</param>
		/// <param name="processor">The processor.</param>
		/// <returns>The prepared query node.</returns>
		public static QueryNode Prepare(QueryNode node, SearchProcessors processor)
		{
			return Prepare(node, processor, WorkState.None);
		}

		/// <summary>
		/// Prepares the query node for the specified processor.
		/// </summary>
		/// <param name="node">The query node.</param>
		/// <param name="processor">The processor.</param>
		/// <param name="workState">The work state.</param>
		/// <returns>The prepared query node.</returns>
		public static QueryNode Prepare(QueryNode node, SearchProcessors processor, IWorkState workState)
		{
			// With nothing registered the original node is returned as is, without running the
			// transform pipeline.
			if (s_queryTransformers.Count != 0)
			{
				// Only transformers whose processor flags include the requested processor run, in
				// registration order; HasFlag on a combined processor value needs every one of its
				// flags to be set.
				var transformers = s_queryTransformers
					.Where(x => x.Processors.HasFlag(processor))
					.Select(x => x.Transform);
				return Transform(node, transformers, workState);
			}

			return node;
		}

		/// <summary>
		/// Transforms the query node using the specified transformers.
		/// </summary>
		/// <param name="node">The query node.</param>
		/// <param name="transformers">The transformers.</param>
		/// <returns>The transformed query node.</returns>
		public static QueryNode Transform(QueryNode node, IEnumerable<Func<QueryNode, QueryNode>> transformers)
		{
			return Transform(node, transformers, WorkState.None);
		}

		/// <summary>
		/// Transforms the query node using the specified transformers.
		/// </summary>
		/// <param name="node">The query node.</param>
		/// <param name="transformers">The transformers.</param>
		/// <param name="workState">The work state.</param>
		/// <returns>The transformed query node.</returns>
		public static QueryNode Transform(QueryNode node, IEnumerable<Func<QueryNode, QueryNode>> transformers, IWorkState workState)
		{
			// Once any transformer returns null, the rest are skipped and the result stays null.
			var result = transformers.UntilCanceled(workState)
				.Aggregate(node, (n, x) => n != null ? x(n) : null);
			// A canceled run returns the untransformed input rather than a partial rewrite, so
			// callers never see a half-applied chain.
			return workState.Canceled ? node : result;
		}

		/// <summary>
		/// Creates the search query text.
		/// </summary>
		/// <param name="culture">The culture.</param>
		/// <param name="term">The term.</param>
		/// <returns>The search query text.</returns>
		public static String CreateSearchQueryText(Culture culture, DataTypeReferenceQueryTerm term)
		{
			if (term == null)
				throw new ArgumentNullException(nameof(term));

			String referenceText = null;

			// A custom type claims the term when one of its aliases for this culture equals the
			// built-in primary alias; the first match in registration order wins.
			var customDataType = s_customDataTypes.FirstOrDefault(x => x.GetAliases(culture).Contains(term.Reference.DataType.GetFormatInfo(culture).PrimaryAlias));
			if (customDataType != null)
			{
				referenceText = customDataType.RenderReference(term.Reference, culture, DataTypeRenderStyle.DisplayQueryText);
			}

			var dataType = term.Reference.DataType;
			// Falls back to the data type name when the culture defines no primary alias, so the
			// alias slot is never empty.
			var alias = dataType.GetFormatInfo(culture).PrimaryAlias ?? dataType.Name;
			return StringUtility.FormatInvariant("<{0} {1} {2}>",
				alias,
				QueryTreePrinter.RenderDataTypeReferenceMatch(culture, term.Match),
				referenceText ?? term.Reference.DataType.GetFormatInfo(culture).RenderReference(term.Reference, DataTypeRenderStyle.DisplayText));
		}

		/// <summary>
		/// Null clears all custom types; aliases must be unique across all types for the current
		/// culture only, so clashes in other cultures are not caught here.
		/// </summary>
		public static void SetCustomDataTypes(IEnumerable<ISearchDataTypeFormatInfo> dataTypes)
		{
			var dataTypesList = dataTypes.EmptyIfNull().ToList().AsReadOnly();
			var aliases = dataTypesList.SelectMany(x => x.GetAliases(Culture.Current)).ToList();

			// On duplicates the stored list is left unchanged, because the assignment below only
			// runs after this check passes.
			if (aliases.Count != aliases.Distinct().Count())
			{
				throw new ArgumentException(StringUtility.FormatInvariant("Duplicate aliases detected: {0}", dataTypesList
					.SelectMany(x => x.GetAliases(Culture.Current))
					.Select(x => x)
					.GroupBy(x => x)
					.Where(x => x.Count() > 1)
					.Select(x => x.Key)
					.Join(", ")), nameof(dataTypes));
			}

			s_customDataTypes = dataTypesList;
		}

		public static ReadOnlyCollection<ISearchDataTypeFormatInfo> GetCustomDataTypes()
		{
			return s_customDataTypes.ToReadOnlyCollection();
		}

		public static void SetQueryTransformers(IEnumerable<(SearchProcessors, QueryTreeTransformerBase)> transformers)
		{
			// Each tuple keeps only the Transform delegate of its transformer; null clears the
			// list.
			s_queryTransformers = transformers.EmptyIfNull()
				.Select(x => new ProcessorTransformer(x.Item1, x.Item2.Transform))
				.ToList()
				.AsReadOnly();
		}

		private struct ProcessorTransformer
		{
			public ProcessorTransformer(SearchProcessors processors, Func<QueryNode, QueryNode> transform)
			{
				Processors = processors;
				Transform = transform;
			}

			public SearchProcessors Processors { get; }
			public Func<QueryNode, QueryNode> Transform { get; }
		}

		public static string CreateOrQueryFromTerms(IEnumerable<string> terms)
		{
			return terms
				.Select(x => QuoteTermWithSpaces(x, @"""{0}"""))
				.Join(" OR ");
		}

		/// <summary>
		/// Creates a display string from strings, joining them with 'OR'.
		/// </summary>
		/// <param name="terms">Terms to join.</param>
		/// <param name="truncate">Indicates whether to truncate if more than 4 terms are present.</param>
		/// <returns>The resulting display string.</returns>
		public static string CreateDisplayOrQueryFromTerms(ICollection<string> terms, bool truncate)
		{
			// Truncation shows at most 3 terms unless there are exactly 4: 4 terms show all four,
			// 5 show three followed by an ellipsis, so "…" never stands in for a single term.
			var maxTerms = !truncate
								? terms.Count
								: terms.Count == 4 ? 4 : 3;

			return StringUtility.FormatInvariant(terms.Count > maxTerms ? "{0}, …" : "{0}", terms
				.Take(maxTerms)
				.Select(x => QuoteTermWithSpaces(x, OurResources.QuotedPhrase))
				.Join(", "));
		}

		private static string QuoteTermWithSpaces(string text, string formatString)
		{
			// Only terms with a space are quoted; other whitespace such as tabs is left unquoted.
			return text.IndexOf(' ') != -1 ? StringUtility.FormatInvariant(formatString, text) : text;
		}

		public static string GetSearchQueryTextFromDataTypeReference(DataTypeReference dataTypeReference, string primaryLabel, bool searchEquivalentReferences)
		{
			var dataType = dataTypeReference.DataType;

			string label;
			// Lemma and root references use their own string form as the label, ignoring
			// primaryLabel.
			if (dataTypeReference is LemmaReference || dataTypeReference is RootReference)
			{
				label = dataTypeReference.ToString();
			}
			else if (dataTypeReference.DataType == CommonMiscDataTypes.Freebase)
			{
				// Freebase labels keep the reference in brackets after the label, e.g. "Paris
				// [ref]".
				label = StringUtility.FormatInvariant("{0} [{1}]", primaryLabel, dataTypeReference);
			}
			else
			{
				label = primaryLabel;
			}

			var defaultSyntax = searchEquivalentReferences ? c_standardCompletionSyntax : c_exactCompletionSyntax;

			// The per-type override wins over the flag, so lemma, root and bible always use the
			// exact "=" syntax.
			var completionSyntax = s_completionSyntaxOverrides.GetValueOrDefault(dataType.Name, defaultSyntax);

			// Trim removes the space left when the alias is empty, e.g. "< label>" vs "<label>".
			return StringUtility.FormatInvariant(completionSyntax, GetPrimaryAlias(dataTypeReference), label).Trim();
		}

		private static string GetPrimaryAlias(DataTypeReference reference)
		{
			var biblicalLemmaReference = reference as BibleKnowledgebaseReference;
			// Bible knowledgebase references take their alias from their kind instead of from the
			// data type.
			return biblicalLemmaReference != null ?
				CommonMiscDataTypes.BibleKnowledgebase.GetPrimaryAliasForKind(biblicalLemmaReference.Kind) :
				reference.DataType.CurrentCultureFormatInfo.PrimaryAlias;
		}

		private const string c_dataTypeReferenceFormat = "<{0}{1}{2}>";
		private const string c_standardCompletionSyntax = "<{0} {1}>";
		private const string c_exactCompletionSyntax = "<{0} = {1}>";
		private static readonly Dictionary<string, string> s_completionSyntaxOverrides = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "lemma", "<{0} = {1}>" },
			{ "root", "<{0} = {1}>" },
			{ "bible", "<{0} = {1}>" }
		};

		private static readonly String[] s_astrSearchQueryParsingDataTypes = new[] { "bible", "josl", "josw", "strongs+g", "strongs+h", "louw", "af" };

		public static string GetSearchQueryTextFromDataTypeReference(DataTypeReference reference, string primaryLabel, DataTypeReferenceMatch? match)
		{
			var matchPrefix = match == null ? "" : QueryTreePrinter.RenderDataTypeReferenceMatch(Culture.Current, match.Value) + " ";

			var aliasPrefix = "";
			var parsedReference = QueryParser.GetBestParsedReference(GetPrimaryDataTypesForSearchQueryParsing(), Culture.Current, primaryLabel);
			// The alias can be omitted only when the label alone parses back to an equal
			// reference; otherwise the query would mean something else.
			if (parsedReference == null || !DataTypeUtility.EqualWithConversion(parsedReference, reference))
			{
				// A custom type that can render the reference supplies its first alias; otherwise
				// the data type's primary alias is used.
				aliasPrefix = s_customDataTypes
					.Where(x => x.DataType == reference.DataType && x.RenderReference(reference, Culture.Current, DataTypeRenderStyle.DisplayQueryText) != null)
					.Select(x => x.GetAliases(Culture.Current).First())
					.FirstOrDefault(reference.DataType.CurrentCultureFormatInfo.PrimaryAlias) + " ";
			}

			return StringUtility.FormatInvariant(c_dataTypeReferenceFormat, aliasPrefix, matchPrefix, primaryLabel);
		}

		public static string GetSearchQueryTextFromDataTypeReference(DataTypeReference reference, DataTypeReferenceMatch? match)
		{
			var dataTypeFormatProvider = s_customDataTypes.FirstOrDefault(x => x.DataType == reference.DataType && x.RenderReference(reference, Culture.Current, DataTypeRenderStyle.DisplayQueryText) != null)
				?? new SearchDataTypeFormatInfo(reference.DataType);
			// Primary parsing types are recognised without an alias, so only other types need the
			// alias prefix.
			bool isAliasPrefixRequired = GetPrimaryDataTypesForSearchQueryParsing().All(x => x != reference.DataType);

			string aliasPrefix = "";
			string referenceText = dataTypeFormatProvider.RenderReference(reference, Culture.Current, DataTypeRenderStyle.DisplayQueryText);
			if (isAliasPrefixRequired)
			{
				// Prefix reference with alias
				aliasPrefix = dataTypeFormatProvider.GetAliases(Culture.Current).First() + " ";
			}

			var matchPrefix = match == null ? "" : QueryTreePrinter.RenderDataTypeReferenceMatch(Culture.Current, match.Value) + " ";
			return StringUtility.FormatInvariant(c_dataTypeReferenceFormat, aliasPrefix, matchPrefix, referenceText);
		}

		public static BibleReference ParseAsBibleReference(string queryText, Culture culture)
		{
			int iResultIndex;
			var bibleReference = (BibleReference)CommonBibleDataTypes.Bible.GetFormatInfo(culture).ParseReference(queryText, out iResultIndex);
			// The whole text must be consumed and a chapter present; a bare book name or trailing
			// text gives null.
			return iResultIndex == queryText.Length && bibleReference.StartPoint.HasChapter ? bibleReference : null;
		}

		public static ReadOnlyCollection<string> RemoveRedundantSearchTerms(ReadOnlyCollection<string> terms)
		{
			// So we can make the assumption that our less specific terms being in the query
			//	implies our more specific terms are in the query as well
			var termRegexes = terms
				.Select(t => new Regex(@"\b" + Regex.Escape(t) + @"\b", RegexOptions.IgnoreCase))
				.ToList();

			var filteredTerms = new List<string>(terms.Count);
			foreach (var term in terms)
			{
				if (!terms.Where((t, n) => t.Length < term.Length && termRegexes[n].IsMatch(term)).Any())
					filteredTerms.Add(term);
			}

			return filteredTerms.AsReadOnly();
		}

		public static IEnumerable<DataType> GetPrimaryDataTypesForSearchQueryParsing()
		{
			// Evaluated lazily, so an unregistered name throws only when the sequence is
			// enumerated.
			return s_astrSearchQueryParsingDataTypes.Select(str => DataTypeManager.Instance.DataTypes[str]);
		}

		private static QueryParserSettings CloneSettingsWithRegisteredDataTypeFormatInfos(QueryParserSettings settings)
		{
			var dataTypeSettings = settings.Clone();

			// Custom types from the caller take precedence; the registered ones are filled in only
			// when none were given.
			if (dataTypeSettings.CustomDataTypeFormatInfos == null)
				dataTypeSettings.CustomDataTypeFormatInfos = s_customDataTypes.ToReadOnlyCollection();

			return dataTypeSettings;
		}

		private static IReadOnlyList<ISearchDataTypeFormatInfo> s_customDataTypes = new List<ISearchDataTypeFormatInfo>();
		private static IReadOnlyList<ProcessorTransformer> s_queryTransformers = new List<ProcessorTransformer>();
	}
}
