/*
 * Turns query text into a search Query using a morphology data type and optional match settings.
 * BuildQueryRoot parses the text and retries without morphology when the first parse fails.
 * BuildQuery then limits terms to the shared fields, and a null parse makes BuildQuery return null
 * and IsValidQueryText return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using Sytato.DataTypes.Morph;

namespace Sytato.DigitalLibrary.Searching
{
    public static class MorphQueryBuilder
    {
        public static Query BuildQuery(string queryText, MorphDataType dtMorph, QueryRange range,
            SearchMatchSettings searchMatchSettings, Searcher searcher = null)
        {
            var qnRoot = BuildQueryRoot(queryText, dtMorph, searchMatchSettings);
            // With no searcher, the field limit always applies; with one, it applies only if
            // RangeIncludesField finds a shared field, so a range whose resources have neither
            // field keeps unrestricted terms.
            if (qnRoot != null && (searcher == null || RangeIncludesField(range, s_commonFields, searcher)))
                qnRoot = new FieldApplier(s_commonFields, QueryTermFieldMatch.All).Transform(qnRoot);
            return qnRoot == null ? null : new Query(queryText, qnRoot, range);
        }

        public static bool RangeIncludesField(QueryRange range, IEnumerable<String> seqFields, Searcher searcher)
        {
            var setFields = searcher.GetResourceFields(range.ResourceRange.GetResourceIds()).ToSet();
            // This is true when any field of the resources in the range matches any name in
            // seqFields.
            return setFields.Overlaps(seqFields);
        }

        public static bool IsValidQueryText(string strQueryText, MorphDataType dtMorph)
        {
            return BuildQueryRoot(strQueryText, dtMorph, null) != null;
        }

        private static QueryNode BuildQueryRoot(string queryText, MorphDataType dtMorph, SearchMatchSettings searchMatchSettings)
        {

            var settings = QueryUtility.GetDefaultSettings();
            settings.Morphology = dtMorph;
            if (searchMatchSettings != null)
            {
                settings.CaseSensitivity = searchMatchSettings.CaseSensitivity;
                settings.MatchEquivalentReferences = searchMatchSettings.MatchEquivalentReferences;
                settings.TextMatch = searchMatchSettings.TextMatch;
            }
            // Example of the fallback: text that fails to parse with dtMorph set is parsed again
            // with no morphology, and null comes back only if that second parse also fails.
            var qn = QueryUtility.Parse(queryText, settings);
            if (qn == null)
            {
                settings.Morphology = null;
                qn = QueryUtility.Parse(queryText, settings);
            }
            return qn;
        }

        private readonly static string[] s_commonFields = { "bible", "content" };
    }
}
