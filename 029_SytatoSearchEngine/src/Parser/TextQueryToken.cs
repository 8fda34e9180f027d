/*
 * Turns a raw text token into an expression. The whole segment is compared exactly, with case,
 * against fixed English keywords and their localized forms from the culture's strings, and a match
 * yields the matching operator. Some symbols count as operators only when the neighbouring tokens
 * are adjacent, and in the other positions they yield null instead of a term. Anything unmatched
 * becomes a text term.
 */
using Sytato.SearchEngine.Parser;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
    internal sealed class TextQueryToken : QueryToken
    {
        public TextQueryToken(StringSegment segQuery)
            : base(segQuery)
        {
        }

        /// <summary>
        /// Text tokens take the incoming attributes as their own, pass them on unchanged and are
        /// always kept.
        /// </summary>
        public override ProcessAttributesResult ProcessAttributes(TermAttributes taIn, out TermAttributes taOut)
        {
            SetAttributes(taIn);
            taOut = taIn;
            return ProcessAttributesResult.KeepToken;
        }

        public override QueryExpression ConvertToExpression(TokenPosition posPrevious, TokenPosition posNext, Culture culture)
        {
            var strings = LocalizedStrings.Create(culture);
            var str = QuerySegment.ToString();

            // Each check compares the full segment, so overlapping symbols such as ">" and ">=" or
            // "<" and "<>" never shadow each other, whatever their order here.
            if (str == "OR" || str == strings.QueryTokenOperatorOr)
                return new OperatorQueryExpression(this, OperatorName.Or);

            if (str == "AND" || str == strings.QueryTokenOperatorAnd)
                return new OperatorQueryExpression(this, OperatorName.And);

            // Uses the same And operator as above, built with an extra true argument.
            if (str == "ANDNOT" || str == strings.QueryTokenOperatorAndNot)
                return new OperatorQueryExpression(this, OperatorName.And, true);

            if (str == ",")
                return new OperatorQueryExpression(this, OperatorName.Comma);

            if (str == "@")
            {
                // "@" must touch the following token; it is a Phrase operator when it also touches
                // the previous one and a Verse operator otherwise, as in "a@b" versus "a @b".
                if (posNext != TokenPosition.Adjacent)
                    return null;
                return new OperatorQueryExpression(this, (posPrevious == TokenPosition.Adjacent) ? OperatorName.Phrase : OperatorName.Verse);
            }

            if (str == "ANDEQUAL" || str == strings.QueryTokenOperatorAndEqual ||
                str == "ANDEQUALS" || str == strings.QueryTokenOperatorAndEquals ||
                str == "EQUAL" || str == strings.QueryTokenOperatorEqual ||
                str == "EQUALS" || str == strings.QueryTokenOperatorEquals)
                return new OperatorQueryExpression(this, OperatorName.AndEquals);

            if (str == "INTERSECT" || str == "INTERSECTS" || str == strings.QueryTokenOperatorIntersect || str == strings.QueryTokenOperatorIntersects)
                return new OperatorQueryExpression(this, OperatorName.Intersects);

            if (str == "NOTEQUAL" || str == "NOTEQUALS" || str == strings.QueryTokenOperatorNotEqual || str == strings.QueryTokenOperatorNotEquals)
                return new OperatorQueryExpression(this, OperatorName.NotEquals);

            if (str == ">>" || str == "AFTER" || str == strings.QueryTokenOperatorAfter)
                return new OperatorQueryExpression(this, OperatorName.After);

            if (str == "<<" || str == "BEFORE" || str == strings.QueryTokenOperatorBefore)
                return new OperatorQueryExpression(this, OperatorName.Before);

            if (str == "><" || str == "NEAR" || str == strings.QueryTokenOperatorNear)
                return new OperatorQueryExpression(this, OperatorName.Near);

            if (str == "<>" || str == "WITHIN" || str == strings.QueryTokenOperatorWithin)
                return new OperatorQueryExpression(this, OperatorName.Within);

            if (str == ":")
            {
                // A colon counts only when it touches tokens on both sides, as in "x:y"; a spaced
                // colon gives null.
                if (posPrevious != TokenPosition.Adjacent || posNext != TokenPosition.Adjacent)
                    return null;
                return new OperatorQueryExpression(this, OperatorName.Colon);
            }

            if (str == "+")
            {
                // Plus and minus are unary only when they touch the token that follows, so "-foo"
                // negates while a lone "-" gives null.
                if (posNext != TokenPosition.Adjacent)
                    return null;
                return new OperatorQueryExpression(this, OperatorName.UnaryPlus);
            }

            if (str == "-")
            {
                if (posNext != TokenPosition.Adjacent)
                    return null;
                return new OperatorQueryExpression(this, OperatorName.UnaryMinus);
            }

            if (str == "=")
                return new OperatorQueryExpression(this, OperatorName.Equal);

            if (str == ">")
                return new OperatorQueryExpression(this, OperatorName.GreaterThan);

            if (str == ">=")
                return new OperatorQueryExpression(this, OperatorName.GreaterThanEqual);

            if (str == "<")
                return new OperatorQueryExpression(this, OperatorName.LessThan);

            if (str == "<=")
                return new OperatorQueryExpression(this, OperatorName.LessThanEqual);

            // Any text that is not a recognized operator, keyword or symbol becomes a plain text
            // term.
            return new TextTermQueryExpression(this);
        }
    }
}
