/*
 * Turns query text and optional tags into a search Query aimed at images. The text is parsed with
 * the caller's case and match settings. An image term on the surface field, plus one multi-term
 * for the tags when any are given, is ANDed into a single term node tagged with ImageQueryTermId.
 * That node must then lie near the parsed text, unless the parse yields a lone year-only text
 * term, in which case the text is left out of the tree and kept only as the query string.
 */
using System.Collections.ObjectModel;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.DigitalLibrary.Searching
{
    [ObjectiveCVisible]
    public sealed class ImageQueryBuilder
    {
        public static readonly int ImageQueryTermId = 326;
        public Query BuildQuery(string strQueryText, QueryRange range, TextMatchSettings textMatchSettings, ReadOnlyCollection<string> tags)
        {
            QueryNode parsedTextQuery = ParseQuery(strQueryText, textMatchSettings);

            List<QueryTerm> allTerms = new List<QueryTerm>
            {
                QueryTerm.CreateImageTermForFields(EnumerableUtility.Enumerate(new QueryTermFields(EnumerableUtility.Enumerate("surface"), QueryTermFieldMatch.AllTermsMatchInOrder)))
            };
            Query query = null;
            if (!tags.IsNullOrEmpty())
            {
                // One exact-match term per tag, each searched on the tag field.
                var tagTerms = new MultiQueryTerm(tags.Select((tag) => new TextQueryTerm(tag, null, TextMatch.Exact, CaseSensitivity.AsDefined, EnumerableUtility.Enumerate(new QueryTermFields(EnumerableUtility.Enumerate("tag"), QueryTermFieldMatch.AllTermsMatchInOrder)), null, null)));
                allTerms.Add(tagTerms);
            }

            // Only a single TermQueryNode holding a year-only TextQueryTerm takes this branch;
            // compound queries go to the proximity branch.
            if (parsedTextQuery is TermQueryNode && ((TermQueryNode)parsedTextQuery).Term is TextQueryTerm && ((TextQueryTerm)((TermQueryNode)parsedTextQuery).Term).Match == TextMatch.YearOnly)
            {
                var markupQuery = new TermQueryNode(new AndEqualsQueryTerm(allTerms), ImageQueryTermId);
                query = new Query(strQueryText, markupQuery, range);
            }
            else
            {
                var markupQuery = new TermQueryNode(new AndEqualsQueryTerm(allTerms), ImageQueryTermId);

                // The text must fall within a distance given as 0 to 48 words of the image term,
                // on either side.
                var proximityQuery = new ProximityQueryNode(ProximityDirection.Either, new ProximityDistance?[] { new ProximityDistance(ProximityUnit.Words, 0, 48) }, new QueryNode[] { markupQuery, parsedTextQuery });
                query = new Query(strQueryText, proximityQuery, range);
            }

            return query;
        }

        /// <summary>
        /// Checks with stemming and current-culture settings, whatever settings BuildQuery later
        /// gets; true whenever the parser returns a node.
        /// </summary>
        public bool IsValidQueryText(string strQueryText)
        {
            return ParseQuery(strQueryText, TextMatchSettings.StemCurrentCulture) != null;
        }

        private static QueryNode ParseQuery(string strQueryText, TextMatchSettings textMatchSettings)
        {
            // Starts from default parser settings and overrides only case sensitivity, tag
            // word-breaking and text match.
            QueryParserSettings settings = QueryUtility.GetDefaultSettings();
            settings.CaseSensitivity = textMatchSettings.CaseSensitivity;
            settings.DoNotWordBreakTags = true;
            settings.TextMatch = textMatchSettings.TextMatch;

            return QueryParser.Parse(strQueryText, settings);
        }
    }
}
