/*
 * Turns one text query expression into query terms. GetWords breaks the text into words with a
 * small state machine that joins wildcard characters onto words and keeps "#"-prefixed media
 * tokens whole. ConvertToQueryTerm then combines those words into an implicit phrase, or, for CJK
 * text when the settings ask for it, into unigram and overlapping bigram alternatives. When the
 * whole text is digits and dots and parses as a double, a number reference term is paired with the
 * text term in a MultiQueryTerm. The regular-expression flag is set once per constructor and later
 * read by GetWords.
 */
namespace Sytato.SearchEngine.Parser
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Sytato.DataTypes;
    using Sytato.Globalization;
    using Sytato.Utility;

    /// <summary>
    /// A term query expression for text, which may break into words, wildcards, media tokens or numbers.
    /// </summary>
    internal sealed class TextTermQueryExpression : TermQueryExpression
    {
        /// <summary>
        /// Initializes a new instance from a query token.
        /// </summary>
        /// <param name="token">The query token.</param>
        public TextTermQueryExpression(QueryToken token)
            : base(token)
        {
            // GetWords reads this flag to decide whether to skip word breaking and keep the whole
            // text as one term.
            m_bIsRegularExpression = TextQueryTerm.IsRegularExpression(QuerySegment.ToString());
        }

        /// <summary>
        /// Initializes a new instance from a query segment.
        /// </summary>
        /// <param name="segQuery">The query segment.</param>
        /// <param name="attributes">The term attributes.</param>
        /// <param name="hasImpliedEnd">Whether the expression has an implied end.</param>
        public TextTermQueryExpression(StringSegment segQuery, TermAttributes attributes, bool hasImpliedEnd)
            : base(segQuery, attributes, hasImpliedEnd)
        {
            m_bIsRegularExpression = TextQueryTerm.IsRegularExpression(QuerySegment.ToString());
        }

        /// <summary>
        /// Converts the expression to a query term.
        /// </summary>
        /// <param name="settings">The parser settings.</param>
        /// <returns>The query term.</returns>
        public override QueryTerm ConvertToQueryTerm(QueryParserSettings settings)
        {
            ReadOnlyCollection<QueryTermFields> fields = GetFieldsFromAttributes();
            // An expression counts as a tag only when it has exactly one field group, that group's
            // Match is 0, and its field names include "tag"; this is what lets GetWords convert
            // tags and keep them unbroken.
            bool bIsTag = fields != null && fields.Count == 1 && fields[0].Match == 0 && fields[0].FieldNames.Contains("tag");
            // The lambda decides how a list of words is combined: an implicit phrase, or CJK
            // unigram and bigram alternatives.
            QueryTerm textTerm = ConvertListToTerm<TextQueryTerm>(GetWords(settings, bIsTag),
                list => CreateImplicitPhraseOrCjkUnigramAndOverlappingBigramTerms(list, settings.ShouldUseCjkUnigramAndOverlappingBigramTerms));

            QueryTerm numberTerm = null;
            double fValue;
            // For example, "3.5" passes the digits-and-dots pattern and parses, so the result
            // holds both the text term and a number reference equal to 3.5. "1.2.3" passes the
            // pattern but fails to parse, so only the text term is returned.
            if (IsNumericTerm(QuerySegment.ToString(), out fValue))
                numberTerm = new DataTypeReferenceQueryTerm(CommonCoreDataTypes.Number.CreateReference(fValue), DataTypeReferenceMatch.Equal, settings.MatchEquivalentReferences, fields, GetMarkupFromAttributes());

            if (numberTerm != null)
                return new MultiQueryTerm(EnumerableUtility.Enumerate(textTerm, numberTerm));

            return textTerm;
        }

        /// <summary>
        /// Gives an implicit phrase of all terms unless CJK handling is on and the first term
        /// starts with a CJK character; it reads terms[0], so the list must not be empty. Inside
        /// the CJK path, the index of the first Hangul term picks one of three shapes.
        /// </summary>
        private QueryTerm CreateImplicitPhraseOrCjkUnigramAndOverlappingBigramTerms(List<TextQueryTerm> terms, bool shouldUseCjkUnigramAndOverlappingBigramTerms)
        {
            QueryTerm result = null;
            if (shouldUseCjkUnigramAndOverlappingBigramTerms && CjkUtility.IsCjk(terms[0].Text, 0))
            {
                int hangulIndex = terms.FindIndex(queryTerm => CjkUtility.IsHangul(queryTerm.Text, 0));
                // With Hangul at index 0 or 1, every adjacent pair becomes a bigram. A single
                // bigram stands alone; otherwise all bigrams must occur and must intersect the
                // phrase. For example, three terms give Intersects(And(b01, b12), Phrase(t0, t1,
                // t2)).
                if (hangulIndex == 0 || hangulIndex == 1)
                {
                    ReadOnlyCollection<QueryTerm> bigramTerms = GetOverlappingBigramTerms(terms, true);
                    result = bigramTerms.Count == 1 ? bigramTerms[0] : new IntersectsQueryTerm(new QueryTerm[] { new AndQueryTerm(bigramTerms), new PhraseQueryTerm(PhraseOrigin.Implicit, terms) });
                }
                else
                {
                    List<AndQueryTerm> alternatives = new List<AndQueryTerm>();
                    if (hangulIndex != -1)
                    {
                        // Hangul further in is handled from one term before it onward, and the
                        // earlier terms stay unigrams. For example, with terms t0..t4 and
                        // hangulIndex 3, the Hangul part is t2..t4 and the unigrams are t0, t1
                        // plus that Hangul term. The bigram candidates come from t0..t2.
                        List<TextQueryTerm> hangulTerms = terms.Skip(hangulIndex - 1).ToList();
                        ReadOnlyCollection<QueryTerm> hangulBigramTerms = GetOverlappingBigramTerms(hangulTerms, true);
                        QueryTerm hangulTerm = hangulBigramTerms.Count == 1 ? hangulBigramTerms[0] : new IntersectsQueryTerm(new QueryTerm[] { new AndQueryTerm(hangulBigramTerms), new PhraseQueryTerm(PhraseOrigin.Implicit, hangulTerms) });
                        List<QueryTerm> unigramTerms = terms.Take(hangulIndex - 1).Append<QueryTerm>(hangulTerm).ToList();
                        foreach (QueryTerm bigramTerm in GetOverlappingBigramTerms(terms.Take(hangulIndex).ToList(), false))
                            alternatives.Add(new AndQueryTerm(unigramTerms.Append(bigramTerm)));
                        alternatives.Add(new AndQueryTerm(unigramTerms));
                    }
                    else
                    {
                        // With no Hangul, each eligible bigram gives one alternative that needs
                        // all unigrams plus that bigram. A final alternative needs the unigrams
                        // alone.
                        foreach (QueryTerm bigramTerm in GetOverlappingBigramTerms(terms, false))
                            alternatives.Add(new AndQueryTerm(terms.Append<QueryTerm>(bigramTerm)));
                        alternatives.Add(new AndQueryTerm(terms));
                    }
                    result = new MultiQueryTerm(alternatives);
                }
                // Records the typed segment on the CJK result; the plain phrase fallback below
                // does not get this call.
                result.SetOriginalQueryText(QuerySegment, true);
            }
            return result ?? new PhraseQueryTerm(PhraseOrigin.Implicit, terms);
        }

        /// <summary>
        /// Pairs each term with its successor, so n terms give at most n-1 bigrams; each bigram
        /// copies language, match, options, fields, markup and filters from the first term of its
        /// pair. Unless the override is set, a pair is kept only when both texts are at most two
        /// chars long and CjkUtility.CanIndexBigram accepts them.
        /// </summary>
        private static ReadOnlyCollection<QueryTerm> GetOverlappingBigramTerms(List<TextQueryTerm> characterTerms, bool overrideShouldUseEveryBigram = false)
        {
            List<QueryTerm> bigramTerms = new List<QueryTerm>();
            for (int index = 0; index < characterTerms.Count - 1; index++)
            {
                TextQueryTerm firstTerm = characterTerms[index];
                string strFirst = firstTerm.Text;
                string strSecond = characterTerms[index + 1].Text;
                if (overrideShouldUseEveryBigram || strFirst.Length <= 2 && strSecond.Length <= 2 && CjkUtility.CanIndexBigram(strFirst, strSecond))
                    bigramTerms.Add(new TextQueryTerm(strFirst + strSecond, firstTerm.Language, firstTerm.Match, firstTerm.RegexOptions, firstTerm.Fields, firstTerm.Markup, firstTerm.MatchFilters));
            }
            return bigramTerms.AsReadOnly();
        }

        /// <summary>
        /// Gets the words of the expression.
        /// </summary>
        /// <param name="settings">The parser settings.</param>
        /// <returns>The text query terms.</returns>
        public List<TextQueryTerm> GetWords(QueryParserSettings settings)
        {
            return GetWords(settings, false);
        }

        /// <summary>
        /// Gets the words of the expression.
        /// </summary>
        /// <param name="settings">The parser settings.</param>
        /// <param name="bIsTag"><c>true</c> if the expression is a media tag.</param>
        /// <returns>The text query terms.</returns>
        public List<TextQueryTerm> GetWords(QueryParserSettings settings, bool bIsTag)
        {
            string strQuery = QuerySegment.ToString();

            LanguageName? language = null;
            Culture culture = settings.Culture;
            // A language attribute that fails to parse leaves the language null and the culture
            // from the settings.
            if (Attributes != null && !string.IsNullOrEmpty(Attributes.Language))
            {
                language = LanguageName.TryCreate(Attributes.Language);
                if (language.HasValue)
                    culture = Culture.Create(language.Value);
            }

            TextMatch match = settings.TextMatch;
            bool? bCase = null;
            if (Attributes != null)
            {
                // A stem attribute overrides the settings' match: true gives Stemmed, false gives
                // Exact. A case attribute likewise overrides the settings' case sensitivity.
                if (Attributes.Stem.HasValue)
                    match = Attributes.Stem.Value ? TextMatch.Stemmed : TextMatch.Exact;
                bCase = Attributes.Case;
            }
            CaseSensitivity caseSensitivity = !bCase.HasValue ? settings.CaseSensitivity : bCase.Value ? CaseSensitivity.CaseSensitive : CaseSensitivity.CaseInsensitive;

            List<TextQueryTerm> words = new List<TextQueryTerm>();
            if (m_bIsRegularExpression || bIsTag && settings.DoNotWordBreakTags)
            {
                // When a converter is present, a tag's localized name is replaced by its indexed
                // identifier.
                string strText = bIsTag && settings.MediaTagTermConverter != null ? settings.MediaTagTermConverter.GetTagIdentifierFromLocalizedTag(strQuery) : strQuery;
                words.Add(new TextQueryTerm(strText, language, match, caseSensitivity, GetFieldsFromAttributes(), GetMarkupFromAttributes(), GetMatchFiltersFromAttributes()));
            }
            else
            {
                string strLastWord = null;
                TextMatch matchLastWord = match;
                // Each break is the end offset of a segment. In Start, a segment with a letter or
                // number begins a word, a lone "?" or "*" begins a wildcard, "#" moves to Pound,
                // and any other segment is dropped. In Word, a following "?" or "*" joins the word
                // and any other segment ends it. In WildCard, wildcards and letter or number
                // segments join, and anything else ends the word.
                State state = State.Start;

                void StartWord(string potentialWord)
                {
                    strLastWord = potentialWord;
                    state = State.Word;
                    // CJK words are matched exactly whenever CJK unigram and bigram handling is
                    // on.
                    if (settings.ShouldUseCjkUnigramAndOverlappingBigramTerms && CjkUtility.IsCjk(strLastWord, 0))
                        matchLastWord = TextMatch.Exact;
                }

                void ProcessStart(string strToken)
                {
                    Verify.IsTrue(strLastWord == null);
                    if (ContainsAtLeastOneLetterOrNumber(strToken))
                    {
                        StartWord(strToken);
                    }
                    else if (strToken == "?" || strToken == "*")
                    {
                        strLastWord = strToken;
                        matchLastWord = TextMatch.Wildcard;
                        state = State.WildCard;
                    }
                    else if (strToken == "#")
                    {
                        state = State.Pound;
                    }
                }

                int nStart = 0;
                TextBreakerOptions options = settings.ShouldUseCjkUnigramAndOverlappingBigramTerms ? TextBreakerOptions.CjkUnigrams : TextBreakerOptions.None;
                foreach (int nEnd in TextBreaker.GetWordBreaks(strQuery, culture, options))
                {
                    // A break at offset 0 would give an empty segment, so it is skipped and nStart
                    // stays 0.
                    if (nEnd == 0)
                        continue;

                    string strSegment = strQuery.Substring(nStart, nEnd - nStart);
                    bool bEndWord = false;
                    switch (state)
                    {
                    case State.Pound:
                        Verify.IsTrue(strLastWord == null);
                        // The segment after "#" is rejoined with the character before it. If the
                        // result equals a media token's first item, it becomes a whole word;
                        // otherwise the "#" is dropped and the segment is treated as a fresh
                        // start.
                        if (nStart > 0)
                        {
                            string strPotentialToken = strQuery.Substring(nStart - 1, nEnd - nStart + 1);
                            if (SearchEngineImpl.MediaTokens.Any(x => strPotentialToken == x.Item1))
                            {
                                strLastWord = strPotentialToken;
                                state = State.Word;
                                break;
                            }
                        }
                        ProcessStart(strSegment);
                        break;

                    case State.Start:
                        ProcessStart(strSegment);
                        break;

                    case State.Word:
                        Verify.IsNotNull(strLastWord);
                        if (strSegment == "?" || strSegment == "*")
                        {
                            strLastWord = strLastWord + strSegment;
                            // Once set, Wildcard match stays on the word even when later letters
                            // return the state to Word; it is reset only when the word ends. For
                            // example, "te*st foo" yields "te*st" as a wildcard term and "foo"
                            // with the normal match.
                            matchLastWord = TextMatch.Wildcard;
                            state = State.WildCard;
                        }
                        else
                        {
                            bEndWord = true;
                        }
                        break;

                    case State.WildCard:
                        Verify.IsNotNull(strLastWord);
                        if (strSegment == "?" || strSegment == "*")
                        {
                            strLastWord = strLastWord + strSegment;
                        }
                        else if (ContainsAtLeastOneLetterOrNumber(strSegment))
                        {
                            strLastWord = strLastWord + strSegment;
                            state = State.Word;
                        }
                        else
                        {
                            bEndWord = true;
                        }
                        break;
                    }

                    if (bEndWord)
                    {
                        Verify.IsNotNull(strLastWord);
                        words.Add(new TextQueryTerm(strLastWord, language, matchLastWord, caseSensitivity, GetFieldsFromAttributes(), GetMarkupFromAttributes(), GetMatchFiltersFromAttributes()));
                        matchLastWord = match;
                        strLastWord = null;
                        state = State.Start;
                        // The segment that ended a word may begin the next one. With CJK unigram
                        // breaking, each character is its own segment, so each one closes the
                        // previous word and opens a new word.
                        if (ContainsAtLeastOneLetterOrNumber(strSegment))
                            StartWord(strSegment);
                    }

                    nStart = nEnd;
                }

                // The last word has no following segment to end it, so it is added here.
                if (strLastWord != null)
                    words.Add(new TextQueryTerm(strLastWord, language, matchLastWord, caseSensitivity, GetFieldsFromAttributes(), GetMarkupFromAttributes(), GetMatchFiltersFromAttributes()));
            }
            return words;
        }

        internal static bool IsNumericTerm(string strText, out double fValue)
        {
            fValue = 0d;
            // The pattern check runs first so that only digits and dots reach the parse. Forms
            // NumberStyles.Float would accept, such as "1e5", " 5" or "-5", are rejected.
            return s_reNumber.IsMatch(strText) && double.TryParse(strText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fValue);
        }

        private static bool ContainsAtLeastOneLetterOrNumber(string strText)
        {
            // Steps by character length so that a character spanning several chars is classified
            // once.
            for (int index = 0; index < strText.Length; index += UnicodeUtility.GetCharacterLength(strText, index))
            {
                UnicodeCharacterClass characterClass = UnicodeUtility.GetCharacterClass(strText, index);
                if (characterClass == UnicodeCharacterClass.Letter || characterClass == UnicodeCharacterClass.Number)
                    return true;
            }
            return false;
        }

        private enum State
        {
            Start,
            Pound,
            Word,
            WildCard,
        }

        /// <summary>
        /// The pattern needs at least one character, so an empty string never counts as numeric.
        /// </summary>
        private static readonly Regex s_reNumber = new Regex(@"^[\d.]+$", RegexOptions.CultureInvariant);

        private bool m_bIsRegularExpression;
    }
}
