/*
 * Builds search queries that find media (audio, images and video) near a piece of query text or a
 * data type reference. Each public entry point first turns its input into a query node, either by
 * parsing the text or by wrapping the reference. It then hands that node to the private builder.
 * The builder turns the requested media kinds into one combined term on the "surface" field and
 * joins it to the input node with a proximity search, unless the input is a lone wildcard.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Searching
{
    public static class MediaQueryBuilder
    {
        /// <summary>
        /// Id attached to the media term node in every query built here, in both the wildcard and
        /// the proximity branch.
        /// </summary>
        public static readonly int MediaQueryTermId = 326;

        public static Query BuildQuery(string strQueryText, QueryRange range, SearchMatchSettings searchMatchSettings, Dictionary<string, ReadOnlyCollection<string>> tags)
        {
            QueryNode inputNode = ParseQuery(strQueryText, searchMatchSettings);
            return BuildQuery(strQueryText, inputNode, range, tags);
        }

        /// <summary>
        /// Matches the reference as an exact range on the "surface" field. With empty text and null
        /// tags, the query covers all three media kinds.
        /// </summary>
        public static Query BuildQuery(DataTypeReference reference, QueryRange range)
        {
            DataTypeReferenceQueryTerm inputQueryTerm = new DataTypeReferenceQueryTerm(reference, DataTypeReferenceMatch.ExactRange, true,
                    new QueryTermFields("surface".Enumerate(), default(QueryTermFieldMatch)).Enumerate(), null);

            return BuildQuery("", new TermQueryNode(inputQueryTerm), range, null);
        }

        public static Query BuildQuery(string strQueryText, QueryNode inputNode, QueryRange range)
        {
            return BuildQuery(strQueryText, inputNode, range, null);
        }

        private static Query BuildQuery(string strQueryText, QueryNode inputNode, QueryRange range, Dictionary<string, ReadOnlyCollection<string>> tags)
        {
            var terms = new List<QueryTerm>();

            //If the tags are null or empty, default to all media
            if (!((IEnumerable<KeyValuePair<string, ReadOnlyCollection<string>>>)tags).IsNullOrEmpty())
            {
                // Only the keys "videos", "audio" and "images" add a term, and any other key is
                // skipped. A dictionary holding only other keys therefore leaves the term list
                // empty.
                foreach (var collection in tags)
                {
                    if (collection.Key.Equals("videos"))
                    {
                        terms.Add(QueryTerm.CreateMediaTermForFields(DocumentMediaKind.Video, new QueryTermFields("surface".Enumerate(), default(QueryTermFieldMatch)).Enumerate()));
                    }
                    else if (collection.Key.Equals("audio"))
                    {
                        terms.Add(QueryTerm.CreateMediaTermForFields(DocumentMediaKind.Audio, new QueryTermFields("surface".Enumerate(), default(QueryTermFieldMatch)).Enumerate()));
                    }
                    else if (collection.Key.Equals("images"))
                    {
                        var first = QueryTerm.CreateImageTermForFields(new QueryTermFields("surface".Enumerate(), default(QueryTermFieldMatch)).Enumerate());
                        // For images, each tag value becomes a whole-word, case-insensitive match
                        // on the "tag" field, and any one of them may match. The AND term below
                        // then requires an image that also carries one of those tags.
                        var second = new MultiQueryTerm(collection.Value.Select(tag => new TextQueryTerm(tag, null, TextMatch.WholeWord, CaseSensitivity.CaseInsensitiveAllowDiacritics, new QueryTermFields("tag".Enumerate(), default(QueryTermFieldMatch)).Enumerate(), null, null)));
                        terms.Add(new AndEqualsQueryTerm(new QueryTerm[] { first, second }));
                    }
                }
            }
            else
            {
                terms.Add(QueryTerm.CreateMediaTermForFields(DocumentMediaKind.Audio, new QueryTermFields("surface".Enumerate(), default(QueryTermFieldMatch)).Enumerate()));
                terms.Add(QueryTerm.CreateImageTermForFields(new QueryTermFields("surface".Enumerate(), default(QueryTermFieldMatch)).Enumerate()));
                terms.Add(QueryTerm.CreateMediaTermForFields(DocumentMediaKind.Video, new QueryTermFields("surface".Enumerate(), default(QueryTermFieldMatch)).Enumerate()));
            }

            var query = inputNode as TermQueryNode;
            // Stays null unless the input is a single term node holding a text term, so compound
            // queries always take the proximity branch.
            var queryTerm = query == null ? null : query.Term as TextQueryTerm;

            QueryNode node;
            Query queryToExecute;

            // A lone "*" wildcard query means the text matches everywhere, so media of any of the
            // chosen kinds match and no proximity search is run.
            if (queryTerm != null && queryTerm.Match == TextMatch.WildcardText && queryTerm.Text == "*")
            {
                node = new TermQueryNode(new MultiQueryTerm(terms), MediaQueryTermId);
                queryToExecute = new Query(strQueryText, node, range);
            }
            else
            {
                node = new TermQueryNode(new MultiQueryTerm(terms), MediaQueryTermId);
                // The media node and the input node must occur within the given scripture distance
                // of each other, in either direction.
                var proximity = new ProximityQueryNode(ProximityDirection.Both, new ProximityDistance?[] { new ProximityDistance(ProximityUnit.Scripture, 0, 48) }, new QueryNode[] { node, inputNode });
                queryToExecute = new Query(strQueryText, proximity, range);
            }

            return queryToExecute;
        }

        public static bool IsValidQueryText(string strQueryText)
        {
            // Valid means only that the text parses to a node under stemmed current-culture
            // settings. The settings used for the real search can differ.
            var node = ParseQuery(strQueryText, SearchMatchSettings.StemCurrentCulture);
            return node != null;
        }

        private static QueryNode ParseQuery(string strQueryText, SearchMatchSettings searchMatchSettings)
        {
            // Starts from the default parse settings and copies only case sensitivity,
            // equivalent-reference matching and text match from the caller. Tags are never
            // word-broken.
            var settings = QueryUtility.GetDefaultSettings();
            settings.CaseSensitivity = searchMatchSettings.CaseSensitivity;
            settings.DoNotWordBreakTags = true;
            settings.MatchEquivalentReferences = searchMatchSettings.MatchEquivalentReferences;
            settings.TextMatch = searchMatchSettings.TextMatch;
            return QueryUtility.Parse(strQueryText, settings);
        }
    }
}
