/*
 * Parsed query tokens become expression trees here, and those trees convert into QueryNode or
 * QueryTerm objects; the file also holds a small parser for label patterns and a cached lookup
 * between language codes and language titles. Each expression records the StringSegment of query
 * text it covers, and an expression that joins two operands takes the union of their segments.
 * Multi-term and proximity expressions flatten nested expressions of their own kind into one list,
 * so a chain of the same operator becomes one node or term. Children that convert to null are
 * dropped during conversion. Completer contexts come only from the last child, and only when the
 * expression was built with an implied end.
 */
namespace Sytato.SearchEngine.Parser
{
    #region Using Directives

    using Sytato.DataTypes;
    using Sytato.DataTypes.Specific;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Invariant;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    #endregion Using Directives

    /// <summary>
    /// Group-end marker token: both overrides throw InvalidOperationException, so callers must
    /// never ask it for attributes or an expression.
    /// </summary>
    internal sealed class GroupEndQueryToken : QueryToken
    {
        public GroupEndQueryToken(
            StringSegment segQuery)
            : base(segQuery)
        {
        }

        public override ProcessAttributesResult ProcessAttributes(
            TermAttributes taIn,
            out TermAttributes taOut)
        {
            // We should never be called unless something has gone wrong.

            throw new InvalidOperationException();
        }

        public override QueryExpression ConvertToExpression(
            TokenPosition posPrevious,
            TokenPosition posNext,
            Culture culture)
        {
            // Because we don't produce query expressions for group end, we should never be called.

            throw new InvalidOperationException();
        }
    }

    internal sealed class IntersectsBooleanQueryExpression : BooleanQueryExpression
    {
        public IntersectsBooleanQueryExpression(
            QueryExpression exprLeft,
            QueryExpression exprRight,
            bool hasImpliedEnd,
            bool isNot)
            : base(exprLeft, exprRight, hasImpliedEnd, isNot)
        {
            // The left operand always goes through the AddExpression overload typed on
            // IntersectsBooleanQueryExpression.
            this.AddExpression<IntersectsBooleanQueryExpression>(exprLeft);

            // When the intersection is negated, the right operand goes through the plain
            // AddExpression overload instead of the typed one used for the left side and for the
            // non-negated case, so the two sides are not handled alike.
            if (isNot)
            {
                AddExpression(exprRight);
            }
            else
            {
                this.AddExpression<IntersectsBooleanQueryExpression>(exprRight);
            }
        }

        public override QueryNode ConvertToQueryNode(
            QueryParserSettings settings)
        {
            // The cast to QueryNode gives both branches of the conditional a common type; IsNot
            // alone chooses between NotIntersectsQueryNode and IntersectsQueryNode.
            return CreateQueryNodeFromExpressions(
                (n) => IsNot ? new NotIntersectsQueryNode(n) : (QueryNode)new IntersectsQueryNode(n),
                settings);
        }
    }

    /// <summary>
    /// Recursive-descent parser for the grammar: (class name | "*") [WHERE constraint {AND
    /// constraint}] end. Each constraint is an optional NOT, then a property (text or "*"), then an
    /// optional operator (=, != or ~) and a value. A value is unquoted text, a quoted phrase or a
    /// &lt;reference&gt;. On any syntax error the result is null; no exception is thrown. Example:
    /// Person WHERE age = 30 AND NOT name ~ "Jo".
    /// </summary>
    internal sealed class LabelPatternParser
    {
        public static ReadOnlyCollection<LabelConstraint> ParseConstraints(
            string pattern,
            QueryParserSettings settings)
        {
            // Parser state lives in instance fields, so each call uses a new instance.
            var parser = new LabelPatternParser(pattern, settings);
            return parser.ParseConstraints();
        }

        #region LabelPatternParser Implementation

        private LabelPatternParser(
            string pattern,
            QueryParserSettings settings)
        {
            m_pattern = pattern;
            m_settings = settings;
        }

        private ReadOnlyCollection<LabelConstraint> ParseConstraints()
        {
            // The list is filled as constraints are read and is returned only when the whole
            // pattern matched.
            m_constraints = new List<LabelConstraint>();

            // Storing the enumerator in m_tokens inside using disposes it on every return path,
            // including the early null returns. Disposing it also disposes the GetTokens iterator
            // and the WordBreaker enumerator that the iterator holds.
            using (m_tokens = GetTokens(m_pattern).GetEnumerator())
            {
                // Primes the one-token lookahead in m_token, which every Accept call compares
                // against.
                GetNextToken();

                if (!ReadClassName())
                {
                    return null;
                }

                ReadWhiteSpace();

                // With nothing after the class name, the result holds only the class-name
                // constraint, or is empty for "*".
                if (!Accept(Symbol.EndOfInput))
                {
                    if (!ReadWhere())
                    {
                        return null;
                    }

                    // At least one constraint must follow WHERE, and after each constraint either
                    // AND continues the loop or the input must end.
                    do
                    {
                        if (!ReadConstraint())
                        {
                            return null;
                        }
                    }
                    while (Accept(Symbol.And));

                    if (!Accept(Symbol.EndOfInput))
                    {
                        return null;
                    }
                }

                return m_constraints.AsReadOnly();
            }
        }

        /// <summary>
        /// Consecutive words form the class name, so "Family Tree" gives one
        /// LabelClassNameConstraint. "*" matches any class and adds no constraint. Returns false
        /// when neither is present.
        /// </summary>
        private bool ReadClassName()
        {
            string strClass = ReadText();

            if (strClass != null)
            {
                m_constraints.Add(new LabelClassNameConstraint(new[] { strClass }));
                return true;
            }

            return Accept(Symbol.Asterisk);
        }

        /// <summary>
        /// Joins consecutive Text tokens, collapsing each whitespace run between words to one
        /// space. Whitespace before the first word is skipped, and whitespace after the last word
        /// is consumed but not appended. Example: "  big   red  " gives "big red". Returns null
        /// when no Text token is present, because strResult stays null until the first word;
        /// concatenating a string onto null in C# yields that string. Reading stops at any keyword
        /// or operator symbol.
        /// </summary>
        private string ReadText()
        {
            ReadWhiteSpace();

            string strResult = null;
            string strWhiteSpace = "";

            while (m_token.Symbol == Symbol.Text || m_token.Symbol == Symbol.WhiteSpace)
            {
                if (m_token.Symbol == Symbol.WhiteSpace)
                {
                    strWhiteSpace = " ";
                }
                else if (m_token.Symbol == Symbol.Text)
                {
                    strResult += strWhiteSpace + m_token.Text;
                    strWhiteSpace = "";
                }

                GetNextToken();
            }

            return strResult;
        }

        private string ReadPhrase()
        {
            ReadWhiteSpace();

            // Without an opening quote, nothing past the whitespace is consumed and null is
            // returned, so the caller can go on to try a reference.
            if (Accept(Symbol.Quotes))
            {
                string strResult = "";

                // Inside quotes every token's raw text is kept as is, including whitespace and
                // keywords such as AND. Any quote symbol ends the phrase, so the opening and
                // closing marks need not match.
                while (m_token.Symbol != Symbol.Quotes && m_token.Symbol != Symbol.EndOfInput)
                {
                    strResult += m_token.Text;
                    GetNextToken();
                }

                // An unterminated phrase has already consumed the input up to the end and yields
                // null.
                if (!Accept(Symbol.Quotes))
                {
                    return null;
                }

                return strResult;
            }

            return null;
        }

        private bool ReadWhere()
        {
            return Accept(Symbol.Where);
        }

        private bool ReadConstraint()
        {
            ReadWhiteSpace();

            // A leading NOT wraps whatever constraint follows in InvertedLabelConstraint.
            bool fIsNot = Accept(Symbol.Not);

            LabelConstraint lc = DoReadConstraint();

            if (lc == null)
            {
                return false;
            }

            m_constraints.Add(fIsNot ? new InvertedLabelConstraint(lc) : (LabelConstraint)lc);

            return true;
        }

        private void ReadWhiteSpace()
        {
            while (Accept(Symbol.WhiteSpace))
            {
            }
        }

        /// <summary>
        /// The property is null when it was given as "*". A property with no operator is accepted
        /// only when it is the last thing in the pattern, so "WHERE a AND b = 1" fails at AND.
        /// </summary>
        private LabelConstraint DoReadConstraint()
        {
            string strLabelProperty = ReadText();

            if (strLabelProperty == null && !Accept(Symbol.Asterisk))
            {
                return null;
            }

            ReadWhiteSpace();

            // Accepting EndOfInput leaves the lookahead at EndOfInput, because DoGetNextToken
            // keeps returning it once the enumerator is exhausted. The end check in
            // ParseConstraints therefore still succeeds.
            if (Accept(Symbol.EndOfInput))
            {
                return new LabelPropertyExistsConstraint(strLabelProperty);
            }

            LabelPropertyConstraintMatch lpcm;

            if (Accept(Symbol.Equals))
            {
                lpcm = LabelPropertyConstraintMatch.Equals;
            }
            else if (Accept(Symbol.NotEquals))
            {
                lpcm = LabelPropertyConstraintMatch.NotEquals;
            }
            else if (Accept(Symbol.Tilde))
            {
                lpcm = LabelPropertyConstraintMatch.Contains;
            }
            else
            {
                return null;
            }

            // Unquoted values are tried first as a boolean, then as a number, then as a plain
            // string. Example: "alive = yes" gives a boolean constraint, "age = 30" gives a number
            // constraint of 30.0, and "age = thirty" gives a string constraint.
            string strValue = ReadText();

            if (strValue != null)
            {
                ReadWhiteSpace();

                Culture cul = m_settings.Culture;
                LocalizedStrings ls = LocalizedStrings.Create(cul);

                // Matches the culture's localized words for true and yes ignoring case, and also
                // the English words under ordinal ignore-case comparison, so English always works
                // in any culture.
                bool IsTrueValue(
                    string value)
                {
                    return cul.StringComparerIgnoreCase.Equals(value, ls.LabelPatternTrue)
                        || cul.StringComparerIgnoreCase.Equals(value, ls.LabelPatternYes)
                        || StringComparer.OrdinalIgnoreCase.Equals(value, "true")
                        || StringComparer.OrdinalIgnoreCase.Equals(value, "yes");
                }

                bool IsFalseValue(
                    string value)
                {
                    return cul.StringComparerIgnoreCase.Equals(value, ls.LabelPatternFalse)
                        || cul.StringComparerIgnoreCase.Equals(value, ls.LabelPatternNo)
                        || StringComparer.OrdinalIgnoreCase.Equals(value, "false")
                        || StringComparer.OrdinalIgnoreCase.Equals(value, "no");
                }

                // True is tested before false, so a word found in both sets counts as true.
                bool? flBool =
                    IsTrueValue(strValue) ? true :
                    IsFalseValue(strValue) ? false :
                    (bool?)null;

                if (flBool != null)
                {
                    return new LabelBooleanPropertyValueConstraint(
                        strLabelProperty,
                        lpcm,
                        new[] { flBool.Value });
                }

                // Numbers are parsed culture-invariantly, so "1.5" is read with a dot decimal
                // separator whatever the settings culture is.
                double? dblValue = InvariantConvert.TryParseDouble(strValue);

                if (dblValue != null)
                {
                    return new LabelNumberPropertyValueConstraint(
                        strLabelProperty,
                        lpcm,
                        new[] { dblValue.Value });
                }
            }

            // A quoted phrase is tried only when no unquoted text was present. A phrase therefore
            // always stays a string: "30" in quotes gives a string constraint, not a number.
            if (strValue == null)
            {
                strValue = ReadPhrase();

                ReadWhiteSpace();
            }

            if (strValue != null)
            {
                return new LabelStringPropertyValueConstraint(
                    strLabelProperty,
                    lpcm,
                    new[] { strValue });
            }

            // Last alternative: a reference written as <text>. The reference text is read with
            // ReadText, so whitespace inside it is collapsed.
            if (Accept(Symbol.LessThan))
            {
                string strRef = ReadText();

                if (!Accept(Symbol.GreaterThan) || strRef == null)
                {
                    return null;
                }

                ReadWhiteSpace();

                // ParseReference turns the text into a DataTypeReference and an optional match
                // kind. A null reference fails the whole constraint.
                DataTypeReferenceTermQueryExpression.ParseReference(
                    strRef,
                    m_settings,
                    out DataTypeReference dtr,
                    out DataTypeReferenceMatch? dtrm);

                if (dtr == null)
                {
                    return null;
                }

                // Only the = operator is remapped by the reference's match kind: Intersect and
                // NarrowIntersect become Contains, Subset becomes ReferenceContains, and Superset
                // becomes ExactReferenceContains. Any other kind, or none, keeps Equals. The !=
                // and ~ operators are never changed.
                if (lpcm == LabelPropertyConstraintMatch.Equals)
                {
                    switch (dtrm)
                    {
                        case DataTypeReferenceMatch.Intersect:
                        case DataTypeReferenceMatch.NarrowIntersect:
                            lpcm = LabelPropertyConstraintMatch.Contains;
                            break;

                        case DataTypeReferenceMatch.Subset:
                            lpcm = LabelPropertyConstraintMatch.ReferenceContains;
                            break;

                        case DataTypeReferenceMatch.Superset:
                            lpcm = LabelPropertyConstraintMatch.ExactReferenceContains;
                            break;
                    }
                }

                return new LabelReferencePropertyValueConstraint(
                    strLabelProperty,
                    lpcm,
                    new[] { dtr });
            }

            return null;
        }

        /// <summary>
        /// Consumes the lookahead token only when it has the expected symbol; otherwise the
        /// position is left unchanged, so callers can try alternatives in turn.
        /// </summary>
        private bool Accept(
            Symbol symbol)
        {
            if (m_token.Symbol == symbol)
            {
                GetNextToken();
                return true;
            }

            return false;
        }

        private void GetNextToken()
        {
            m_token = DoGetNextToken();
        }

        /// <summary>
        /// Classifies the next word in a fixed order: whitespace first, then keywords, then
        /// operators and quotes, and Text for anything else. Keywords match with case-sensitive ==,
        /// either the uppercase English word or the culture's localized string, so a lowercase
        /// "where" is Text unless the localized word is spelled that way. Once the words run out,
        /// EndOfInput with null text is returned on every call.
        /// </summary>
        private Token DoGetNextToken()
        {
            if (m_tokens.MoveNext())
            {
                string strText = m_tokens.Current;

                var ls = LocalizedStrings.Create(m_settings.Culture);

                if (String.IsNullOrWhiteSpace(strText))
                {
                    return new Token(Symbol.WhiteSpace, strText);
                }

                if (strText == "WHERE" || strText == ls.LabelPatternWhere)
                {
                    return new Token(Symbol.Where, strText);
                }

                if (strText == "AND" || strText == ls.LabelPatternAnd)
                {
                    return new Token(Symbol.And, strText);
                }

                if (strText == "NOT" || strText == ls.LabelPatternNot)
                {
                    return new Token(Symbol.Not, strText);
                }

                if (strText == "*")
                {
                    return new Token(Symbol.Asterisk, strText);
                }

                if (strText == "=")
                {
                    return new Token(Symbol.Equals, strText);
                }

                if (strText == "!=")
                {
                    return new Token(Symbol.NotEquals, strText);
                }

                if (strText == "~")
                {
                    return new Token(Symbol.Tilde, strText);
                }

                // Straight quotes and several typographic quote marks all count as one Quotes
                // symbol.
                if (strText == "\"" || strText == "“" || strText == "”" || strText == "„"
                    || strText == "‟" || strText == "«" || strText == "»")
                {
                    return new Token(Symbol.Quotes, strText);
                }

                if (strText == "<")
                {
                    return new Token(Symbol.LessThan, strText);
                }

                if (strText == ">")
                {
                    return new Token(Symbol.GreaterThan, strText);
                }

                return new Token(Symbol.Text, strText);
            }

            return new Token(Symbol.EndOfInput, null);
        }

        /// <summary>
        /// Breaks the pattern into words with WordBreaker, keeping whitespace runs as separate
        /// words, and skips empty words.
        /// </summary>
        private IEnumerable<string> GetTokens(
            string value)
        {
            using (var e = WordBreaker.GetWords(
                value,
                m_settings.Culture,
                WordBreakerOptions.IncludeWhiteSpace).Select(x => x.ToString()).GetEnumerator())
            {
                while (e.MoveNext())
                {
                    string cur = e.Current;

                    if (cur.Length == 0)
                    {
                        continue;
                    }

                    // A "!" followed by "=" is merged into one "!=" word, which DoGetNextToken
                    // maps to NotEquals. When some other word follows, "!" and that word are
                    // yielded separately. A "!" at the very end fails MoveNext and is yielded once
                    // through the final yield.
                    if (cur == "!" && e.MoveNext())
                    {
                        cur = e.Current;

                        if (cur == "=")
                        {
                            yield return "!=";
                            continue;
                        }

                        yield return "!";
                    }

                    yield return cur;
                }
            }
        }

        private readonly string m_pattern;
        private readonly QueryParserSettings m_settings;
        /// <summary>
        /// Created anew by each ParseConstraints call and exposed read-only once parsing succeeds.
        /// </summary>
        private List<LabelConstraint> m_constraints;
        /// <summary>
        /// One-token lookahead; it holds EndOfInput once the input is exhausted.
        /// </summary>
        private Token m_token;
        /// <summary>
        /// Valid only while ParseConstraints runs, because the using block disposes it.
        /// </summary>
        private IEnumerator<string> m_tokens;

        #endregion LabelPatternParser Implementation

        /// <summary>
        /// Immutable pair of a classified symbol and the word's original text; Text is null for
        /// EndOfInput.
        /// </summary>
        private readonly struct Token
        {
            public Token(
                Symbol symbol,
                string text)
            {
                Symbol = symbol;
                Text = text;
            }

            public Symbol Symbol
            {
                get;
            }

            public string Text
            {
                get;
            }
        }

        private enum Symbol
        {
            /// <summary>
            /// As the first member, EndOfInput has the value 0, so a default Token reads as end of
            /// input.
            /// </summary>
            EndOfInput,
            And,
            Asterisk,
            Equals,
            GreaterThan,
            LessThan,
            Not,
            NotEquals,
            Quotes,
            Text,
            Tilde,
            Where,
            WhiteSpace,
        }
    }

    /// <summary>
    /// Two caches map language codes and language titles in both directions, one dictionary per
    /// culture, keyed by the culture's LanguageName and built on first use. Keys are compared with
    /// the culture's ignore-case comparer.
    /// </summary>
    public static class LanguageAliases
    {
        public static string ConvertLanguageToAlias(
            string language,
            Culture culture)
        {
            Dictionary<string, string> dictAliasesToIsoCodes;

            // One lock guards lookup and creation in both caches, so two threads never insert into
            // the shared Dictionary at the same time. A finished dictionary is never modified
            // again, and it is read after the lock is released.
            lock (s_lock)
            {
                dictAliasesToIsoCodes = s_languageToAlias.GetOrAddValue(culture.LanguageName, () => CreateLanguageToAliasDictionary(culture));
            }

            // Maps a code such as "de" to its lowercase title in the given culture.
            return dictAliasesToIsoCodes.GetValueOrDefault(language);
        }

        public static string ConvertAliasToLanguage(
            string alias,
            Culture culture)
        {
            Dictionary<string, string> dictAliasesToIsoCodes;

            lock (s_lock)
            {
                dictAliasesToIsoCodes = s_aliasToLanguage.GetOrAddValue(culture.LanguageName, () => CreateAliasToLanguageDictionary(culture));
            }

            // Maps either the culture's title or the English title back to its code.
            return dictAliasesToIsoCodes.GetValueOrDefault(alias);
        }

        #region LanguageAliases Implementation

        private static Dictionary<string, string> CreateAliasToLanguageDictionary(
            Culture culture)
        {
            var dict = new Dictionary<string, string>(culture.StringComparerIgnoreCase);

            // Writes the culture title first and then the English title, so if the English title
            // of one code equals the culture title of another, the later write decides the
            // mapping.
            foreach (string lname in s_languageCodesToSupport)
            {
                var languageName = new LanguageName(lname);
                string cultureTitle = culture.GetLanguageTitle(languageName);
                string englishTitle = Culture.EnglishUS.GetLanguageTitle(languageName);

                dict[cultureTitle] = lname;
                dict[englishTitle] = lname;
            }

            // Adds the short alias "translit" for "x-tl" on top of the titles the loop writes for
            // that code.
            dict["translit"] = "x-tl";

            return dict;
        }

        private static Dictionary<string, string> CreateLanguageToAliasDictionary(
            Culture culture)
        {
            var dict = new Dictionary<string, string>(culture.StringComparerIgnoreCase);

            foreach (string lname in s_languageCodesToSupport)
            {
                var languageName = new LanguageName(lname);
                // The title is lowercased with the culture's FormatCultureInfo so casing follows
                // that culture's rules.
                string title = culture.GetLanguageTitle(languageName).ToLower(culture.FormatCultureInfo);

                dict[lname] = title;
            }

            // "x-tl" is in the supported list, so this line replaces the title the loop stored for
            // it. "translit" then round-trips through both dictionaries.
            dict["x-tl"] = "translit";

            return dict;
        }

        private static readonly object s_lock = new object();
        /// <summary>
        /// Codes whose titles are offered as aliases; the same list feeds both directions.
        /// </summary>
        private static readonly string[] s_languageCodesToSupport = { "af", "am", "ar", "arc", "cop", "da", "de", "el", "en", "es", "fa", "fi", "fr", "gez", "he", "hu", "hy", "is", "it", "la", "nl", "no", "pl", "pt", "sv", "syr", "x-tl" };
        private static readonly Dictionary<LanguageName, Dictionary<string, string>> s_aliasToLanguage = new Dictionary<LanguageName, Dictionary<string, string>>();
        private static readonly Dictionary<LanguageName, Dictionary<string, string>> s_languageToAlias = new Dictionary<LanguageName, Dictionary<string, string>>();

        #endregion LanguageAliases Implementation
    }

    /// <summary>
    /// Sequence of adjacent terms kept as one flat list and converted into a single MultiQueryTerm.
    /// </summary>
    internal sealed class MultiTermQueryExpression : TermQueryExpression
    {
        public MultiTermQueryExpression(
            TermQueryExpression exprLeft,
            TermQueryExpression exprRight,
            bool hasImpliedEnd)
            : base(exprLeft.QuerySegment.Union(exprRight.QuerySegment), null, hasImpliedEnd)
        {
            m_listExpressions = new List<TermQueryExpression>();
            m_hasImpliedEnd = hasImpliedEnd;

            AddExpression(exprLeft);
            AddExpression(exprRight);
        }

        public void AddExpression(
            TermQueryExpression exprTerm)
        {
            // A nested multi-term contributes its children, not itself. For ((a b) c) the list
            // becomes [a, b, c], and attributes added later go straight to those children.
            if (exprTerm is MultiTermQueryExpression mtqe)
            {
                m_listExpressions.AddRange(mtqe.m_listExpressions);
                return;
            }

            m_listExpressions.Add(exprTerm);
        }

        public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(
            QueryParserSettings settings)
        {
            // Completion applies only to an expression with an implied end, and then only to its
            // last term.
            if (m_listExpressions.Count == 0 || !m_hasImpliedEnd)
            {
                return ListUtility.CreateReadOnlyCollection<CompleterContext>();
            }

            return m_listExpressions.Last().GetCompleterContexts(settings);
        }

        public override QueryTerm ConvertToQueryTerm(
            QueryParserSettings settings)
        {
            return ConvertToQueryTerm(m_listExpressions, settings);
        }

        internal ReadOnlyCollection<TermQueryExpression> Expressions
        {
            get
            {
                return m_listExpressions.AsReadOnly();
            }
        }

        internal static QueryTerm ConvertToQueryTerm(
            IEnumerable<TermQueryExpression> seqExpressions,
            QueryParserSettings settings)
        {
            // Converts each child, drops nulls, and hands the remaining terms to ConvertListToTerm
            // with a factory that builds MultiQueryTerm.
            return TermQueryExpression.ConvertListToTerm(seqExpressions.Select(expr => expr.ConvertToQueryTerm(settings)).WhereNotNull().ToList(), l => new MultiQueryTerm(l));
        }

        protected override void OnAddAttributes(
            TermAttributes taNew)
        {
            // Attributes go to every child because this wrapper produces no term of its own.
            foreach (TermQueryExpression expr in m_listExpressions)
            {
                expr.AddAttributes(taNew);
            }
        }

        private readonly List<TermQueryExpression> m_listExpressions;
        private readonly bool m_hasImpliedEnd;
    }

    /// <summary>
    /// Holds exactly two operands; conversion passes both to CreateTermFromValidExpressions with a
    /// factory that builds NotEqualsQueryTerm.
    /// </summary>
    internal sealed class NotEqualsTermQueryExpression : TermQueryExpression
    {
        public NotEqualsTermQueryExpression(
            TermQueryExpression exprLeft,
            TermQueryExpression exprRight,
            bool hasImpliedEnd)
            : base(exprLeft.QuerySegment.Union(exprRight.QuerySegment), null, hasImpliedEnd)
        {
            m_exprLeft = exprLeft;
            m_exprRight = exprRight;
        }

        public override QueryTerm ConvertToQueryTerm(
            QueryParserSettings settings)
        {
            return CreateTermFromValidExpressions(
                l => new NotEqualsQueryTerm(l),
                settings,
                m_exprLeft,
                m_exprRight);
        }

        protected override void OnAddAttributes(
            TermAttributes taNew)
        {
            m_exprLeft.AddAttributes(taNew);
            m_exprRight.AddAttributes(taNew);
        }

        private readonly TermQueryExpression m_exprLeft;
        private readonly TermQueryExpression m_exprRight;
    }

    /// <summary>
    /// An operator token not yet combined with its operands. It cannot become a query node itself,
    /// because ConvertToQueryNode is sealed and throws, so it must be replaced by a combining
    /// expression or turned into a text term first.
    /// </summary>
    internal class OperatorQueryExpression : QueryExpression
    {
        public OperatorQueryExpression(
            QueryToken token,
            OperatorName name)
            : this(token, name, false)
        {
        }

        public OperatorQueryExpression(
            QueryToken token,
            OperatorName name,
            bool isNot)
            : base(token.QuerySegment)
        {
            m_token = token;
            m_name = name;
            IsNot = isNot;
        }

        /// <summary>
        /// Copies the token, name and negation; used by ProximityOperatorQueryExpression to take
        /// over an existing operator.
        /// </summary>
        protected OperatorQueryExpression(
            OperatorQueryExpression expr)
            : this(expr.m_token, expr.Name, expr.IsNot)
        {
        }

        public OperatorName Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Settable, so a negation can be applied after the operator was created.
        /// </summary>
        public bool IsNot
        {
            get;
            set;
        }

        /// <summary>
        /// Seven operator names accept a preceding NOT; only And accepts a following one.
        /// </summary>
        public bool SupportsNotPrefix()
        {
            return
                m_name == OperatorName.And ||
                m_name == OperatorName.Intersects ||
                m_name == OperatorName.AndEquals ||
                m_name == OperatorName.Before ||
                m_name == OperatorName.None ||
                m_name == OperatorName.Within ||
                m_name == OperatorName.Near;
        }

        public bool SupportsNotSuffix()
        {
            return
                m_name == OperatorName.And;
        }

        /// <summary>
        /// Returns the operator as plain text, or null where it cannot stand as a term. Symbol-like
        /// operators always give null, And, Intersects and Or always give text, and the remaining
        /// word-like ones give text only when the token's segment is longer than two characters.
        /// Example: a Near token spanning four characters becomes a TextTermQueryExpression, while
        /// one spanning two gives null. Any other name throws.
        /// </summary>
        public TermQueryExpression ConvertToTerm()
        {
            switch (m_name)
            {
                case OperatorName.Equal:
                case OperatorName.UnaryPlus:
                case OperatorName.UnaryMinus:
                case OperatorName.UnaryAt:
                case OperatorName.At:
                case OperatorName.LessThan:
                case OperatorName.LessThanEqual:
                case OperatorName.GreaterThan:
                case OperatorName.GreaterThanEqual:
                case OperatorName.Colon:
                case OperatorName.Comma:
                    return null;

                case OperatorName.NotEquals:
                case OperatorName.Before:
                case OperatorName.After:
                case OperatorName.Within:
                case OperatorName.AndEquals:
                case OperatorName.Near:
                    return m_token.QuerySegment.Length > 2 ? new TextTermQueryExpression(m_token) : null;

                case OperatorName.And:
                case OperatorName.Intersects:
                case OperatorName.Or:
                    return new TextTermQueryExpression(m_token);

                default:
                    throw new InvalidOperationException();
            }
        }

        public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(
            QueryParserSettings settings)
        {
            return ListUtility.CreateReadOnlyCollection<CompleterContext>();
        }

        public sealed override QueryNode ConvertToQueryNode(
            QueryParserSettings settings)
        {
            throw new InvalidOperationException();
        }

        private readonly QueryToken m_token;
        private readonly OperatorName m_name;
    }

    internal sealed class OrBooleanQueryExpression : BooleanQueryExpression
    {
        public OrBooleanQueryExpression(
            QueryExpression exprLeft,
            QueryExpression exprRight,
            bool hasImpliedEnd)
            : base(exprLeft, exprRight, hasImpliedEnd, false)
        {
            // Or is never negated, so both operands go through the typed AddExpression overload.
            this.AddExpression<OrBooleanQueryExpression>(exprLeft);
            this.AddExpression<OrBooleanQueryExpression>(exprRight);
        }

        public override QueryNode ConvertToQueryNode(
            QueryParserSettings settings)
        {
            return CreateQueryNodeFromExpressions(
                n => new OrQueryNode(n),
                settings);
        }
    }

    internal sealed class PhraseTermQueryExpression : TermQueryExpression
    {
        public PhraseTermQueryExpression(
            QueryToken token,
            List<QueryExpression> listExpressions)
            : base(token)
        {
            m_listExpressions = listExpressions;
        }

        /// <summary>
        /// When no terms come out of converting the phrase's expressions, the result is null rather
        /// than an empty PhraseQueryTerm.
        /// </summary>
        public override QueryTerm ConvertToQueryTerm(
            QueryParserSettings settings)
        {
            var terms = ConvertExpressionsToTerms(m_listExpressions, settings);

            if (terms.Count != 0)
            {
                return new PhraseQueryTerm(PhraseOrigin.Explicit, terms);
            }

            return null;
        }

        private readonly List<QueryExpression> m_listExpressions;
    }

    /// <summary>
    /// An operator that has been recognised as a proximity operator, with its direction and
    /// distance fixed.
    /// </summary>
    internal sealed class ProximityOperatorQueryExpression : OperatorQueryExpression
    {
        public ProximityOperatorQueryExpression(
            OperatorQueryExpression expr,
            ProximityDistance? distance)
            : base(expr)
        {
            // The distance passed in is kept for After, Before and Within, even when it is null.
            m_distance = distance;

            switch (expr.Name)
            {
                case OperatorName.After:
                    m_direction = ProximityDirection.After;
                    break;

                case OperatorName.Before:
                    m_direction = ProximityDirection.Before;
                    break;

                case OperatorName.Near:
                    m_direction = ProximityDirection.Both;
                    // Near always replaces the distance passed in with this fixed character
                    // distance.
                    m_distance = new ProximityDistance(ProximityUnit.Character, 1, 48);
                    break;

                case OperatorName.Within:
                    m_direction = ProximityDirection.Both;
                    break;

                default:
                    // Any name other than the four proximity operators ends up at
                    // Verify.IsTrue(false).
                    Verify.IsTrue(false);
                    break;
            }
        }

        public ProximityDirection Direction
        {
            get
            {
                return m_direction;
            }
        }

        public ProximityDistance? Distance
        {
            get
            {
                return m_distance;
            }
        }

        private readonly ProximityDirection m_direction;
        private readonly ProximityDistance? m_distance;
    }

    /// <summary>
    /// Chain of operands joined by one proximity direction. The distance list always has one entry
    /// fewer than the expression list: distance i sits between expressions i and i+1, an invariant
    /// that merging keeps because each merged chain brings n expressions and n-1 distances.
    /// </summary>
    internal sealed class ProximityQueryExpression : QueryExpression
    {
        public ProximityQueryExpression(
            ProximityDirection direction,
            ProximityDistance? distance,
            QueryExpression exprLeft,
            QueryExpression exprRight,
            bool hasImpliedEnd,
            bool isNot)
            : base(exprLeft.QuerySegment.Union(exprRight.QuerySegment))
        {
            m_listExpressions = new List<QueryExpression>();
            m_direction = direction;
            m_listDistances = new List<ProximityDistance?>();
            m_hasImpliedEnd = hasImpliedEnd;
            IsNot = isNot;

            // The left operand may always be merged, and the new distance is added between the two
            // sides. The right operand is never merged when the chain is negated.
            AddExpression(exprLeft, true);
            m_listDistances.Add(distance);
            AddExpression(exprRight, !IsNot);
        }

        public bool IsNot { get; }

        public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(
            QueryParserSettings settings)
        {
            if (!m_hasImpliedEnd || m_listExpressions.Count == 0)
            {
                return ListUtility.CreateReadOnlyCollection<CompleterContext>();
            }

            return m_listExpressions.Last().GetCompleterContexts(settings);
        }

        public override QueryNode ConvertToQueryNode(
            QueryParserSettings settings)
        {
            var nodes = new List<QueryNode>();
            var distances = new List<ProximityDistance?>(m_listDistances.Count);

            // Expressions that convert to null are skipped, and each kept node after the first
            // takes the distance stored just before it in the full list. Example: for [a, b, c]
            // with distances [d1, d2], if b converts to null the result is nodes [a, c] with
            // distances [d2].
            for (int i = 0; i < m_listExpressions.Count; ++i)
            {
                var node = m_listExpressions[i].ConvertToQueryNode(settings);

                if (node != null)
                {
                    if (nodes.Count > 0)
                    {
                        distances.Add(m_listDistances[i - 1]);
                    }

                    nodes.Add(node);
                }
            }

            if (nodes.Count > 0)
            {
                // A single surviving node is returned unwrapped, so neither proximity nor its
                // negation is applied to it.
                if (nodes.Count == 1)
                {
                    return nodes[0];
                }

                return IsNot ? new NotProximityQueryNode(m_direction, distances, nodes) : (QueryNode)new ProximityQueryNode(m_direction, distances, nodes);
            }

            return null;
        }

        public ProximityDirection Direction
        {
            get
            {
                return m_direction;
            }
        }

        private void AddExpression(
            QueryExpression expr,
            bool allowMerging)
        {
            // Merges only a chain with the same direction and the same negation, copying its
            // expressions and distances so the invariant holds. For example, (a NEAR b) NEAR c
            // becomes one chain [a, b, c].
            if (allowMerging && expr is ProximityQueryExpression pexpr &&
                pexpr.Direction == m_direction && IsNot == pexpr.IsNot)
            {
                m_listExpressions.AddRange(pexpr.m_listExpressions);
                m_listDistances.AddRange(pexpr.m_listDistances);
            }
            else
            {
                m_listExpressions.Add(expr);
            }
        }

        private readonly List<QueryExpression> m_listExpressions;
        private readonly ProximityDirection m_direction;
        private readonly List<ProximityDistance?> m_listDistances;
        private readonly bool m_hasImpliedEnd;
    }

    /// <summary>
    /// Base of all parsed expressions: it holds the query text segment that an expression covers,
    /// and derived types supply node conversion and completion.
    /// </summary>
    internal abstract class QueryExpression
    {
        public abstract QueryNode ConvertToQueryNode(
            QueryParserSettings settings);

        public abstract ReadOnlyCollection<CompleterContext> GetCompleterContexts(
            QueryParserSettings settings);

        protected QueryExpression(
            StringSegment segQuery)
        {
            m_segQuery = segQuery;
        }

        public StringSegment QuerySegment
        {
            get
            {
                return m_segQuery;
            }
        }

        protected static List<QueryNode> ConvertToNodes(
            IEnumerable<QueryExpression> seqExpressions,
            QueryParserSettings settings)
        {
            // Children that convert to null are dropped, so the list may be shorter than the
            // input, or empty.
            return seqExpressions.Select(expr => expr.ConvertToQueryNode(settings)).WhereNotNull().ToList();
        }

        private readonly StringSegment m_segQuery;
    }
}
