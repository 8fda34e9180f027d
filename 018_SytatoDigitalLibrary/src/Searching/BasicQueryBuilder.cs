/*
 * Turns user query text into a search-engine Query with a resource scope and ranges. The
 * resource-id form first tries to read the whole text as a Bible reference. On a complete parse
 * with a chapter it searches for sections containing that reference, and any other text goes
 * through the general query parser. The text-settings and validation forms reuse the same private
 * parse, with settings derived from the caller's.
 */
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Searching
{
    public class BasicQueryBuilder
    {
        public static Query BuildQuery(IEnumerable<string> resourceIds, string queryText, SearchMatchSettings settings,
            IQueryReferenceRange markupRange, QueryTermFields fieldsQuery)
        {
            // A null id list scopes the query to the entire library; any other list, including an
            // empty one, becomes a resource-list range.
            IQueryResourceRange resourceRange = resourceIds == null
                ? new EntireLibraryResourceRange()
                : new ResourceListResourceRange(resourceIds);
            // References are left unfiltered; the markup range and term fields are carried from
            // the caller.
            QueryRange range = new QueryRange(resourceRange, new UnfilteredReferenceRange(), markupRange,
                fieldsQuery);

            int nParseQuality;
            BibleReference referenceParsed =
                (BibleReference)
                CommonDataTypes.Bible.GetFormatInfo(Culture.Current).ParseReference(queryText, out nParseQuality);
            // Only a parse quality of exactly 100 whose start point has a chapter is treated as a
            // reference search; a partial parse, or one without a chapter, falls through to text
            // parsing.
            if (nParseQuality == 100 && referenceParsed.StartPoint.HasChapter)
            {
                QueryNode nodeRef = new TermQueryNode(QueryTerm.Create(referenceParsed,
                    DataTypeReferenceMatch.ContainsReference));
                return new Query(queryText, nodeRef, range);
            }

            return BuildQuery(queryText, range, settings);
        }

        public static Query BuildQuery(string strQueryText, QueryRange range,
            SearchMatchSettings searchMatchSettings)
        {
            return new Query(strQueryText, ParseQuery(strQueryText, searchMatchSettings), range);
        }

        /// <summary>
        /// As the static form, for the text search settings of a search-engine caller (no equivalent references).
        /// </summary>
        public Query BuildQuery(string strQueryText, QueryRange range, TextMatchSettings textMatchSettings)
        {
            // Only case sensitivity, language info and text match are copied, so
            // MatchEquivalentReferences keeps the default of a new SearchMatchSettings.
            return BuildQuery(strQueryText, range, new SearchMatchSettings { CaseSensitivity = textMatchSettings.CaseSensitivity, LanguageInfo = textMatchSettings.LanguageInfo, TextMatch = textMatchSettings.TextMatch });
        }

        public bool IsValidQueryText(string strQueryText)
        {
            // Text counts as valid when the parser returns a node under the current-culture
            // stemming settings, and a null node means it could not be parsed.
            return ParseQuery(strQueryText, SearchMatchSettings.StemCurrentCulture) != null;
        }

        private static QueryNode ParseQuery(string strQueryText, SearchMatchSettings searchMatchSettings)
        {
            // Starts from the parser defaults and overrides only these four settings;
            // DoNotWordBreakTags is forced on for every query whatever the caller passes.
            QueryParserSettings settings = QueryUtility.GetDefaultSettings();
            settings.CaseSensitivity = searchMatchSettings.CaseSensitivity;
            settings.DoNotWordBreakTags = true;
            settings.MatchEquivalentReferences = searchMatchSettings.MatchEquivalentReferences;
            settings.TextMatch = searchMatchSettings.TextMatch;

            return QueryUtility.Parse(strQueryText, settings);
        }
    }
}
