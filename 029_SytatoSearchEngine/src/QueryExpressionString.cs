/*
 * Exposes localized query-expression labels as static properties, each read from OurResources on
 * every get with no caching. QueryExpressionLabel reads QueryExtensionLabel, and QueryOperatorOr
 * reads QueryTokenOperatorOr.
 */
using Sytato.SearchEngine.LocalizedResources;

namespace Sytato.SearchEngine
{
    public static class QueryExpressionString
    {
        public static string LabelPatternAnd => OurResources.LabelPatternAnd;

        public static string LabelPatternFalse => OurResources.LabelPatternFalse;

        public static string LabelPatternTrue => OurResources.LabelPatternTrue;

        public static string LabelPatternWhere => OurResources.LabelPatternWhere;

        public static string QueryExpressionLemma => OurResources.QueryExpressionLemma;

        public static string QueryExpressionLabel => OurResources.QueryExtensionLabel;

        public static string QueryExpressionRoot => OurResources.QueryExpressionRoot;

        public static string QueryOperatorOr => OurResources.QueryTokenOperatorOr;
    }
}
