/*
 * Turns query text into a JSON search token. The text is parsed with case-insensitive starts-with
 * settings into a query tree, and that tree can be ANDed with one term per media field.
 * LorvinixMediaQueryVisitor then walks the tree, and JsonUtility serializes the result. Settings
 * are rebuilt on every call, so no state is shared between calls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Searching;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.Utility.Json;
using Newtonsoft.Json.Linq;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	internal static class LorvinixMediaSearchUtility
	{
		public static JToken CreateLorvinixMediaSearchQueryToken(string queryText)
		{
			var queryTree = ParseQuery(queryText);
			return ConvertToLorvinixMediaSearchToken(queryTree);
		}

		/// <summary>
		/// If ParseQuery yields null and mediaFields is null or empty, no node exists and the
		/// method returns null.
		/// </summary>
		public static JToken CreateLorvinixMediaSearchQueryToken(string queryText, ReadOnlyCollection<MediaField> mediaFields)
		{
			var andNodes = new List<QueryNode>();

			var textQueryNode = ParseQuery(queryText);
			if (textQueryNode != null)
				andNodes.Add(textQueryNode);

			var extensionQueryNodes = mediaFields
				.EmptyIfNull()
				.Select(x => (QueryNode)new TermQueryNode(new MediaFieldExtensionQueryTerm(x)))
				.ToReadOnlyCollection();

			if (!extensionQueryNodes.IsNullOrEmpty())
				andNodes.AddRange(extensionQueryNodes);

			// A lone node becomes the root directly; two or more are wrapped in an AndQueryNode,
			// so text plus two media fields gives an AND of three nodes.
			var queryTree = andNodes.Count > 1
				? (QueryNode)new AndQueryNode(andNodes)
				: andNodes.FirstOrDefault();
			
			if (queryTree != null)
				return ConvertToLorvinixMediaSearchToken(queryTree);

			return null;
		}

		private static QueryNode ParseQuery(string queryText)
		{
			// The parser defaults are overridden with the match settings' case sensitivity,
			// reference matching and text match.
			var searchMatchSettings = CreateSearchMatchSettings();
			var queryParserSettings = QueryUtility.GetDefaultSettings();
			queryParserSettings.CaseSensitivity = searchMatchSettings.CaseSensitivity;
			queryParserSettings.DoNotWordBreakTags = true;
			queryParserSettings.MatchEquivalentReferences = searchMatchSettings.MatchEquivalentReferences;
			queryParserSettings.TextMatch = searchMatchSettings.TextMatch;

			return QueryUtility.Parse(queryText, queryParserSettings);
		}

		private static JToken ConvertToLorvinixMediaSearchToken(QueryNode root)
		{
			var query = LorvinixMediaQueryVisitor.Visit(root);
			return JsonUtility.ToJToken(query.Query);
		}

		private static SearchMatchSettings CreateSearchMatchSettings()
		{
			return new SearchMatchSettings
			{
				CaseSensitivity = CaseSensitivity.Insensitive,
				LanguageInfo = new LanguageInfo(Culture.Current.LanguageName),
				MatchEquivalentReferences = true,
				TextMatch = TextMatch.StartsWith
			};
		}
	}
}
