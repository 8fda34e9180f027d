/*
 * Builds search queries whose parsed tree is transformed by FieldApplier with the field name
 * "bible", and checks whether query text parses. Parsing copies the case sensitivity, text
 * matching and equivalent-reference matching settings onto the default parser settings.
 */
using Sytato.DataTypes.Bible;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
    [ObjectiveCVisible]
    public static class BibleQueryBuilder
    {
        public static Query BuildQuery(string queryText, QueryRange range, SearchMatchSettings searchMatchSettings)
        {
            QueryNode node = ParseQuery(queryText, searchMatchSettings);
            node = new FieldApplier("bible").Transform(node);
            return new Query(queryText, node, range);
        }

        public static bool IsValidQueryText(string strQueryText)
        {
            // Text counts as valid when parsing with StemCurrentCulture yields a node. These
            // settings can differ from those later passed to BuildQuery.
            return !(ParseQuery(strQueryText, SearchMatchSettings.StemCurrentCulture) == null);
        }

        #region private helpers
        private static QueryNode ParseQuery(string strQueryText, SearchMatchSettings searchMatchSettings)
        {
            QueryParserSettings settings = QueryUtility.GetDefaultSettings();
            settings.CaseSensitivity = searchMatchSettings.CaseSensitivity;
            settings.TextMatch = searchMatchSettings.TextMatch;
            settings.MatchEquivalentReferences = searchMatchSettings.MatchEquivalentReferences;
            return QueryUtility.Parse(strQueryText, settings);
        }
        #endregion

    }
}
