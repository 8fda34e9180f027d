/*
 * Parses text into numeric hierarchy references (single points or start–end ranges) by running a
 * token grammar that is built from configuration looked up by the concrete type's name. A grammar
 * is built lazily for each pair of parse type and language, from the built-in numeral terminals,
 * the terminals a subclass adds, title tables and production modifiers, and is cached per instance
 * under a lock; match-string terminals and title-table result functions are cached statically
 * under a separate lock. Single parse, multi-parse and detection all follow the same path:
 * tokenize, accept tokens from the start symbol named for the context, map captured fields onto
 * the start and end hierarchies, fill gaps from defaults, expand abbreviated ranges, build the
 * references, then pick the best candidate by position, rejections, score and reference count.
 */
namespace Sytato.DataTypes.GrammarDriven
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Sytato.DataTypes.Grammar;
    using Sytato.DataTypes.ProtoBuf;
    using Sytato.Globalization;
    using Sytato.Utility;
    using Sytato.Utility.Logging;
    using Sytato.Utility.Numerals;
    using Sytato.Utility.With;
    using Logger = Sytato.Utility.Logging.Logger;
    using ProductionModifier = Sytato.DataTypes.ProtoBuf.GrammarDrivenDataTypeInfo.ProductionModifier;

    public abstract class GrammarDrivenDataTypeBase : NumericHierarchyDataTypeBase
    {
        /// <summary>
        /// Only Debug-level messages are written through this shared logger: the start and end of
        /// each parse and the context type chosen by GetGrammar.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("GrammarPathLogger");
        /// <summary>
        /// Guards both static caches below; CreateTitleTableProductionFunction and both
        /// CreateMatchStringTerminal overloads take it before reading or adding entries.
        /// </summary>
        private static readonly object s_lockGrammars = new object();
        /// <summary>
        /// Outer key is a language name string for culture-aware parse terminals, or a separate
        /// empty key for exact-match detect terminals; inner key is the literal text, so each text
        /// gets one shared Terminal per key.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, Terminal<string, GrammarParsingResult>>> s_dictCultureMatchStringTerminals = new Dictionary<string, Dictionary<string, Terminal<string, GrammarParsingResult>>>();
        /// <summary>
        /// Title-table productions with the same numeric value and score share one result function
        /// instead of each allocating its own closure.
        /// </summary>
        private static readonly Dictionary<ValueScore, Func<IList<GrammarParsingResult>, GrammarParsingResult>> s_dictTitleTableProductionFunction = new Dictionary<ValueScore, Func<IList<GrammarParsingResult>, GrammarParsingResult>>();

        /// <summary>
        /// Accepts a token if any character is a tab, CR, LF or a character whose Unicode category
        /// maps to the Spacing class; the result carries only the original text, with no numeric
        /// value.
        /// </summary>
        private static readonly Terminal<string, GrammarParsingResult> c_whitespace = new Terminal<string, GrammarParsingResult>(
            str => new GrammarParsingResult(str),
            str => str.Any(ch => ch == '\t' || ch == '\r' || ch == '\n' || UnicodeUtility.GetCharacterClassFromCategory(CharUnicodeInfo.GetUnicodeCategory(ch)) == UnicodeCharacterClass.Spacing),
            "ws");

        /// <summary>
        /// Accepts any token that int.TryParse takes under the current culture, so "007" yields 7,
        /// while a token too large for int, such as "99999999999", fails the check and is never
        /// parsed.
        /// </summary>
        private static readonly Terminal<string, GrammarParsingResult> c_arabic = new Terminal<string, GrammarParsingResult>(
            str => new GrammarParsingResult(str)
            {
                NumberStyle = NumberStyle.Arabic,
                NumericValue = int.Parse(str)
            },
            str =>
            {
                int nValue;
                return int.TryParse(str, out nValue);
            },
            "arabic");

        /// <summary>
        /// Requires the token to equal its current-culture upper-case form and to convert to a
        /// nonzero Roman value; zero from RomanNumerals.ToInteger is read as "not a numeral".
        /// </summary>
        private static readonly Terminal<string, GrammarParsingResult> c_upperRoman = new Terminal<string, GrammarParsingResult>(
            str => new GrammarParsingResult(str)
            {
                NumberStyle = NumberStyle.UpperRoman,
                NumericValue = RomanNumerals.ToInteger(str)
            },
            str => str == str.ToUpper() && RomanNumerals.ToInteger(str) != 0,
            "upper-roman");

        /// <summary>
        /// Mirror of the upper-case Roman terminal: the token must already be lower case and
        /// convert to a nonzero value.
        /// </summary>
        private static readonly Terminal<string, GrammarParsingResult> c_lowerRoman = new Terminal<string, GrammarParsingResult>(
            str => new GrammarParsingResult(str)
            {
                NumberStyle = NumberStyle.LowerRoman,
                NumericValue = RomanNumerals.ToInteger(str)
            },
            str => str == str.ToLower() && RomanNumerals.ToInteger(str) != 0,
            "lower-roman");

        /// <summary>
        /// Letter numerals are limited to one or two characters and use invariant upper-casing. A
        /// token can satisfy several of these terminals at once, and the grammar then yields each
        /// reading as a separate result for the callers to rank.
        /// </summary>
        private static readonly Terminal<string, GrammarParsingResult> c_upperLetter = new Terminal<string, GrammarParsingResult>(
            str => new GrammarParsingResult(str)
            {
                NumberStyle = NumberStyle.UpperLetter,
                NumericValue = AlphabeticNumerals.ToInteger(str)
            },
            str => str.Length <= 2 && str == str.ToUpperInvariant() && AlphabeticNumerals.ToInteger(str) != 0,
            "upper-letter");

        /// <summary>
        /// Lower-case counterpart of the letter terminal, with the same two-character limit and
        /// invariant casing.
        /// </summary>
        private static readonly Terminal<string, GrammarParsingResult> c_lowerLetter = new Terminal<string, GrammarParsingResult>(
            str => new GrammarParsingResult(str)
            {
                NumberStyle = NumberStyle.LowerLetter,
                NumericValue = AlphabeticNumerals.ToInteger(str)
            },
            str => str.Length <= 2 && str == str.ToLowerInvariant() && AlphabeticNumerals.ToInteger(str) != 0,
            "lower-letter");
        /// <summary>
        /// Per-instance grammar cache: parse type, then language, then symbol name to production
        /// element. GetGrammar fills it once per parse type and language under m_lockGrammars.
        /// </summary>
        private readonly Dictionary<ParseType, Dictionary<LanguageName, Dictionary<string, IProductionElement<string, GrammarParsingResult>>>> m_dictProductionElements = new Dictionary<ParseType, Dictionary<LanguageName, Dictionary<string, IProductionElement<string, GrammarParsingResult>>>>();
        /// <summary>
        /// Serialises grammar generation for this instance, so two threads asking for the same
        /// parse type and language do not both build it.
        /// </summary>
        private readonly object m_lockGrammars = new object();

        protected GrammarDrivenDataTypeBase(string strName)
            : base(strName)
        {
        }

        /// <summary>
        /// Field names read in order to form a reference's start point. Index i lines up with value
        /// i of a context reference's end point, and the multi-parse and detect paths also use
        /// these names to store end values, so EndHierarchy must not be longer.
        /// </summary>
        protected abstract string[] StartHierarchy { get; }

        /// <summary>
        /// Field names for a range's end point, aligned index by index with StartHierarchy; a
        /// missing end value is copied from the start value at the same index.
        /// </summary>
        protected abstract string[] EndHierarchy { get; }

        /// <summary>
        /// Flat list read two at a time as start and end field pairs by EnumerateBatches(2); the
        /// empty default turns off number-style checks in ValidateRange and ValidateSequence.
        /// </summary>
        protected virtual string[] LinkedFields
        {
            get { return new string[0]; }
        }

        /// <summary>
        /// Fields whose matched text must be identical wherever they appear in a sequence; empty by
        /// default, which turns off that check.
        /// </summary>
        protected virtual string[] ConsistentFields
        {
            get { return new string[0]; }
        }

        /// <summary>
        /// These accessors expose the shared built-in terminals so that subclasses can reuse them
        /// in AddTerminals; GenerateGrammar also registers them under fixed symbol names.
        /// </summary>
        protected static Terminal<string, GrammarParsingResult> ArabicNumber
        {
            get { return c_arabic; }
        }

        protected static Terminal<string, GrammarParsingResult> UpperRomanNumber
        {
            get { return c_upperRoman; }
        }

        protected static Terminal<string, GrammarParsingResult> LowerRomanNumber
        {
            get { return c_lowerRoman; }
        }

        protected static Terminal<string, GrammarParsingResult> Whitespace
        {
            get { return c_whitespace; }
        }

        protected static Terminal<string, GrammarParsingResult> UpperLetterNumber
        {
            get { return c_upperLetter; }
        }

        protected static Terminal<string, GrammarParsingResult> LowerLetterNumber
        {
            get { return c_lowerLetter; }
        }

        /// <summary>
        /// Only results that consumed every token without a failure count; each of those becomes a
        /// point or a range scored by its MaxScore, or 100 when nothing capped it. The highest
        /// score wins, and ties go to the earliest result returned by TryAccept. If every result
        /// was rejected, the best score is 0 and the first solution's null reference is returned.
        /// </summary>
        protected sealed override NumericHierarchyReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
        {
            IList<string> tokens = StringToken.Tokenize(strText);
            int nHighestScore;

            Log.Debug("Parsing \"{0}\" with the {1} data type.", strText, Name);

            var solutions = GetGrammar(infoCulture, ParseType.Parse, context).TryAccept(tokens)
                .Select(result =>
                {
                    // A failure position or a shorter accepted count means tokens were left
                    // unexplained, so the reading is discarded with score 0.
                    if (result.FailurePosition != null || result.Accepted != tokens.Count)
                    {
                        return new { Reference = (NumericHierarchyReference) null, Score = 0 };
                    }

                    // Defaults are zeros unless the context is a reference, in which case its end
                    // point supplies the value for each hierarchy level.
                    int[] anDefaults = new int[StartHierarchy.Length];
                    NumericHierarchyReference referenceContext = context as NumericHierarchyReference;
                    if (referenceContext != null)
                    {
                        EnumerableUtility.ForEach(referenceContext.EndPoint.Values, (nValue, nIndex) => anDefaults[nIndex] = nValue);
                    }

                    Func<string, int?> fnGetValue = str => result.Result.Fields.GetValueOrDefault(str)?.NumericValue;
                    // Trailing uncaptured levels are dropped and interior gaps are filled from
                    // defaults. With hierarchy [chapter, verse], context end point [3, 7] and only
                    // verse=5 captured: [null, 5] becomes [3, 5]. With only chapter=4 captured,
                    // the result is [4], a chapter-level point.
                    int[] anStartFields = StartHierarchy.Select(fnGetValue).TrimEndWhere(n => n == null).Select((nValue, nIndex) => nValue ?? anDefaults[nIndex]).ToArray();
                    // End values fall back to the start value at the same index, or 0 beyond the
                    // start's length. For example, a captured end verse 9 after start [3, 5] gives
                    // [3, 9]; no captured end fields gives an empty array.
                    int[] anEndFields = EndHierarchy.Select(fnGetValue).TrimEndWhere(n => n == null).Select((nValue, nIndex) => nValue ?? (nIndex < anStartFields.Length ? anStartFields[nIndex] : 0)).ToArray();

                    // Must run before the references are built because it rewrites the last end
                    // value in place for abbreviated ranges such as 123-45.
                    AdjustNaturalRanges(result.Result, anStartFields, anEndFields);

                    NumericHierarchyReferencePoint refStart;
                    if (!TryCreateReference(anStartFields, out refStart))
                    {
                        return new { Reference = (NumericHierarchyReference) null, Score = 0 };
                    }

                    NumericHierarchyReferencePoint refEnd;
                    // An empty end array means the text named a single point, so no range is
                    // attempted.
                    if (anEndFields.Length != 0)
                    {
                        if (!TryCreateReference(anEndFields, out refEnd))
                        {
                            return new { Reference = (NumericHierarchyReference) null, Score = 0 };
                        }
                    }
                    else
                    {
                        refEnd = null;
                    }

                    NumericHierarchyReference refParsed;
                    if (refEnd != null)
                    {
                        NumericHierarchyReferenceRange range;
                        // Range creation can still reject a pair of valid points; that reading
                        // then scores 0 like any other failed one.
                        if (!TryCreateReferenceRange(refStart, refEnd, out range))
                        {
                            return new { Reference = (NumericHierarchyReference) null, Score = 0 };
                        }

                        refParsed = range;
                    }
                    else
                    {
                        refParsed = refStart;
                    }

                    return new { Reference = refParsed, Score = result.Result.MaxScore ?? 100 };
                }).ToList();

            // The list is filled by TryAccept, so choosing here depends only on score and on the
            // order in which the grammar produced its results.
            nHighestScore = solutions.Max(solution => solution.Score);

            NumericHierarchyReference referenceBest = solutions.FirstOrDefault(solution => solution.Score == nHighestScore)?.Reference;

            Log.Debug("Finished");

            nScore = nHighestScore;
            return referenceBest;
        }

        /// <summary>
        /// Each accepted result is a sequence of per-reference results. Values carry forward from
        /// one reference to the next, so every item may be partial. A collection scores the lowest
        /// MaxScore of its items. Only results that consume all tokens, and whose items all yield
        /// references, compete; any score of 61 or more counts as top, and among top collections
        /// the one with fewest references wins.
        /// </summary>
        protected sealed override ParsedReferenceCollection ParseStandardReferencesCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings)
        {
            IList<string> tokens = StringToken.Tokenize(strText);
            List<ParsedReferenceCollection> completedSolutions;
            int nHighestScore;
            int? nMinRefs;
            ParsedReferenceCollection collBest;

            Log.Debug("Multi-parsing \"{0}\" with the {1} data type.", strText, Name);

            completedSolutions = GetGrammar(infoCulture, ParseType.MultiParse, context).TryAccept(tokens)
                .Select(result =>
                {
                    if (result.FailurePosition != null || result.Accepted != tokens.Count)
                    {
                        return null;
                    }

                    // Shared by every item of this result's sequence: seeded from the context's
                    // end point, then overwritten by each reference's start values and end values
                    // in turn.
                    Dictionary<string, int> dictDefaults = new Dictionary<string, int>();
                    NumericHierarchyReference referenceContext = context as NumericHierarchyReference;
                    if (referenceContext != null)
                    {
                        EnumerableUtility.ForEach(referenceContext.EndPoint.Values, (nValue, nIndex) => dictDefaults[StartHierarchy[nIndex]] = nValue);
                    }

                    // Running character offset: each item's Original text length is added, so
                    // reference offsets are relative to the start of the whole input.
                    int nPosition = 0;
                    // The projection updates dictDefaults and nPosition as it goes, so its output
                    // depends on items being evaluated in sequence order and only once.
                    LazyList<ParsedReference> rgrefs = result.Result.AsSequence().Select(parseResult =>
                    {
                        Func<string, int?> fnGetValue = str => parseResult.Fields.GetValueOrDefault(str)?.NumericValue;
                        // Gaps take the most recent value for that level. For "3:4-6, 8" with
                        // [chapter, verse], the first reference leaves chapter=3 and verse=6, so
                        // the second, capturing only verse 8, becomes [3, 8].
                        int[] anStartFields = StartHierarchy.Select(fnGetValue).TrimEndWhere(n => n == null).Select((nValue, nIndex) => nValue ?? dictDefaults.GetOrAddValue(StartHierarchy[nIndex])).ToArray();
                        EnumerableUtility.ForEach(anStartFields.Select((nValue, nIndex) => new { Key = StartHierarchy[nIndex], Value = nValue }), pair => dictDefaults[pair.Key] = pair.Value);
                        int[] anEndFields = EndHierarchy.Select(fnGetValue).TrimEndWhere(n => n == null).Select((nValue, nIndex) => nValue ?? (nIndex < anStartFields.Length ? anStartFields[nIndex] : 0)).ToArray();
                        AdjustNaturalRanges(parseResult, anStartFields, anEndFields);
                        // End values are stored under StartHierarchy names, so the next reference
                        // inherits the level values where this range ended, not where it began.
                        EnumerableUtility.ForEach(anEndFields.Select((nValue, nIndex) => new { Key = StartHierarchy[nIndex], Value = nValue }), pair => dictDefaults[pair.Key] = pair.Value);

                        int nRefStart = nPosition;
                        nPosition += parseResult.Original.Length;

                        NumericHierarchyReferencePoint refStart;
                        if (!TryCreateReference(anStartFields, out refStart))
                        {
                            return null;
                        }

                        NumericHierarchyReferencePoint refEnd;
                        if (anEndFields.Length != 0)
                        {
                            if (!TryCreateReference(anEndFields, out refEnd))
                            {
                                return null;
                            }
                        }
                        else
                        {
                            refEnd = null;
                        }

                        NumericHierarchyReference refParsed;
                        if (refEnd != null)
                        {
                            NumericHierarchyReferenceRange range;
                            if (!TryCreateReferenceRange(refStart, refEnd, out range))
                            {
                                return null;
                            }

                            refParsed = range;
                        }
                        else
                        {
                            refParsed = refStart;
                        }

                        // The reported start adds the item's own ReferenceStart offset to the
                        // running position; a missing start or length counts as 0.
                        return new ParsedReference(refParsed, nRefStart + parseResult.ReferenceStart.GetValueOrDefault(), parseResult.ReferenceLength.GetValueOrDefault());
                    }).ToLazyList();

                    // One unbuildable item discards the whole reading rather than keeping a
                    // partial list.
                    if (!rgrefs.Any(parsedReference => parsedReference == null))
                    {
                        return new ParsedReferenceCollection(rgrefs.ToList(), result.Result.AsSequence().Min(r => r.MaxScore ?? 100));
                    }

                    return null;
                })
                .Where(coll => coll != null)
                .ToList();

            // Null when there are no completed solutions; the count comparison below then matches
            // nothing, and the result falls through to Empty.
            nMinRefs = completedSolutions.Min(coll => (int?) coll.Count);
            // Scores are capped at 61, so any collection at 61 or above counts as top. For
            // example, with scores 100 on 3 references and 70 on 2 references, the cap is 61, both
            // qualify and the 2-reference collection is chosen. With no solutions the cap is 0.
            nHighestScore = Math.Min(61, completedSolutions.Max(coll => (int?) coll.Score).GetValueOrDefault());

            // The second choice covers the case where the fewest-reference collection overall
            // falls below the score threshold; then the first top-scoring collection is used
            // regardless of count.
            collBest = completedSolutions.FirstOrDefault(coll => (coll.Score >= nHighestScore) && (coll.Count == nMinRefs)) ??
                   completedSolutions.FirstOrDefault(coll => coll.Score >= nHighestScore) ??
                   ParsedReferenceCollection.Empty;

            Log.Debug("Finished");

            return collBest;
        }

        /// <summary>
        /// Unlike parsing, detection accepts results that stop before the last token, because
        /// references are sought at the start of a larger segment. The context does not affect this
        /// path: the start symbol is always "detect" and the defaults start empty. Only the leading
        /// run of buildable references in each result is kept.
        /// </summary>
        protected sealed override ParsedReferenceCollection DetectStandardReferencesCore(StringSegment segment, StandardDataTypeCultureInfo infoCulture, object context)
        {
            IList<string> tokens;

            tokens = StringToken.Tokenize(segment.ToString());

            var solutions = GetGrammar(infoCulture, ParseType.Detect, context).TryAccept(tokens)
                .Where(result => result.FailurePosition == null)
                .Select(result =>
                {
                    Dictionary<string, int> dictDefaults = new Dictionary<string, int>();
                    int nPosition = 0;
                    // Set only after a reference is successfully built, so it ends up as the
                    // character position just past the last kept reference.
                    int nMatchedLength = 0;

                    List<ParsedReference> candidateReferences = result.Result.AsSequence().Select(parseResult =>
                    {
                        Func<string, int?> fnGetValue = str => parseResult.Fields.GetValueOrDefault(str)?.NumericValue;
                        int[] anStartFields = StartHierarchy.Select(fnGetValue).TrimEndWhere(n => n == null).Select((nValue, nIndex) => nValue ?? dictDefaults.GetOrAddValue(StartHierarchy[nIndex])).ToArray();
                        EnumerableUtility.ForEach(anStartFields.Select((nValue, nIndex) => new { Key = StartHierarchy[nIndex], Value = nValue }), pair => dictDefaults[pair.Key] = pair.Value);
                        int[] anEndFields = EndHierarchy.Select(fnGetValue).TrimEndWhere(n => n == null).Select((nValue, nIndex) => nValue ?? (nIndex < anStartFields.Length ? anStartFields[nIndex] : 0)).ToArray();
                        AdjustNaturalRanges(parseResult, anStartFields, anEndFields);
                        EnumerableUtility.ForEach(anEndFields.Select((nValue, nIndex) => new { Key = StartHierarchy[nIndex], Value = nValue }), pair => dictDefaults[pair.Key] = pair.Value);

                        int nRefStart = nPosition;
                        nPosition += parseResult.Original.Length;

                        // A result of 100 leaves the item unchanged and 0 rejects it; any other
                        // value lowers the item's MaxScore. The lowered score is written back into
                        // the parse result itself.
                        int nDetectScore = ScoreDetectResult(parseResult);
                        if (nDetectScore != 100)
                        {
                            if (nDetectScore == 0)
                            {
                                return null;
                            }

                            // For example, a detect score of 40 on an item capped at 70 gives 40,
                            // and on an uncapped item gives 40 as well.
                            parseResult.MaxScore = Math.Min(nDetectScore, parseResult.MaxScore ?? 100);
                        }

                        NumericHierarchyReferencePoint refStart;
                        if (!TryCreateReference(anStartFields, out refStart))
                        {
                            return null;
                        }

                        NumericHierarchyReferencePoint refEnd;
                        if (anEndFields.Length != 0)
                        {
                            if (!TryCreateReference(anEndFields, out refEnd))
                            {
                                return null;
                            }
                        }
                        else
                        {
                            refEnd = null;
                        }

                        NumericHierarchyReference refParsed;
                        if (refEnd != null)
                        {
                            NumericHierarchyReferenceRange range;
                            if (!TryCreateReferenceRange(refStart, refEnd, out range))
                            {
                                return null;
                            }

                            refParsed = range;
                        }
                        else
                        {
                            refParsed = refStart;
                        }

                        nMatchedLength = nPosition;
                        return new ParsedReference(refParsed, nRefStart + parseResult.ReferenceStart.GetValueOrDefault(), parseResult.ReferenceLength.GetValueOrDefault());
                    }).TakeWhile(r => r != null).ToList();

                    // Counts every item after the cut-off, including ones never projected, so a
                    // result that breaks early carries more rejections.
                    int cRejected = result.Result.AsSequence().Count() - candidateReferences.Count;
                    // Computed after the projection so that caps applied by ScoreDetectResult are
                    // included; it spans all items in the sequence, kept or not.
                    int nMinScore = result.Result.AsSequence().Min(r => r.MaxScore ?? 100);

                    // A result whose first item was rejected contributes nothing and is filtered
                    // out below.
                    if (candidateReferences.FirstOrDefault() == null)
                    {
                        return new { References = (ParsedReferenceCollection) null, Rejected = 0, RightBound = 0 };
                    }

                    return new { References = new ParsedReferenceCollection(candidateReferences, nMinScore), Rejected = cRejected, RightBound = nMatchedLength };
                })
                .Where(solution => solution.References != null)
                .ToList();

            // The first tie-breaker prefers readings that cover the most text: only solutions
            // whose kept references end furthest right survive.
            int? nRightBound = solutions.Max(solution => (int?)solution.RightBound);
            solutions = solutions.Where(solution => solution.RightBound == nRightBound).ToList();

            // Among equally long readings, those that dropped the fewest trailing items survive.
            int? nLeastRejected = solutions.Min(solution => (int?)solution.Rejected);
            solutions = solutions.Where(solution => solution.Rejected == nLeastRejected).ToList();

            int? nFewestReferences = solutions.Min(solution => (int?)solution.References.Count);
            // Same 61 cap as multi-parse. For example, surviving scores of 90 and 65 both count as
            // top, so the reference count decides between them.
            int nHighestScore = Math.Min(61, solutions.Max(solution => (int?)solution.References.Score) ?? 0);
            // This is what finally boils the list of candidate solutions down into chosen survivors.
            var results = solutions.FirstOrDefault(solution => solution.References.Score >= nHighestScore && (solution.References.Count == nFewestReferences)) ??
                   solutions.FirstOrDefault(solution => solution.References.Score >= nHighestScore);

            ParsedReferenceCollection coll = results == null ? null : results.References;

            // No surviving solution produces the shared empty collection rather than null.
            coll = coll ?? ParsedReferenceCollection.Empty;

            Log.Debug("Finished");

            return coll;
        }

        /// <summary>
        /// A new Regex is compiled on each call and is not cached. Matching uses IsMatch, so the
        /// pattern is unanchored unless it anchors itself: "[0-9]" accepts "a1".
        /// </summary>
        protected static Terminal<string, GrammarParsingResult> MatchRegex(string strMatch)
        {
            return MatchRegex(new Regex(strMatch));
        }

        /// <summary>
        /// Detect grammars match text exactly and share terminals across cultures; parse grammars
        /// compare case-insensitively with the culture's comparer.
        /// </summary>
        protected static Terminal<string, GrammarParsingResult> MatchString(string strMatch, Culture culture, ParseType parseType)
        {
            return parseType == ParseType.Detect ? CreateMatchStringTerminal(strMatch) : CreateMatchStringTerminal(culture, strMatch);
        }

        /// <summary>
        /// Null fails. With no linked fields, every result passes. Otherwise each start and end
        /// pair must not mix number styles, so a Roman start with an Arabic end is rejected, while
        /// a missing field or a style of None passes that pair.
        /// </summary>
        protected bool ValidateRange(GrammarParsingResult result)
        {
            return result != null && (!LinkedFields.Any() || (LinkedFields.EnumerateBatches(2).Select(seq => GetRangeFieldValidator(seq)).Aggregate((fnFirst, fnSecond) => fnFirst.And(fnSecond))(result)));
        }

        /// <summary>
        /// The rules are taken from the whole sequence, using the first item that has each field,
        /// and then every item must satisfy all of them. Numeric pairs must keep that first style,
        /// and consistent fields must repeat that first text exactly.
        /// </summary>
        protected bool ValidateSequence(GrammarParsingResult result)
        {
            if (result == null)
            {
                return false;
            }
            
            Func<GrammarParsingResult, bool> fnValidator;

            if (LinkedFields.Any())
            {
                fnValidator = LinkedFields.EnumerateBatches(2).Select(seq => GetNumericSequenceValidator(seq, result)).Aggregate((fnFirst, fnSecond) => fnFirst.And(fnSecond));
                // The seeded Aggregate appends text checks to the numeric ones; with no consistent
                // fields the numeric validator is returned unchanged.
                fnValidator = ConsistentFields.Select(str => GetTextSequenceValidator(str, result)).Aggregate(fnValidator, (fnFirst, fnSecond) => fnFirst.And(fnSecond));
            }
            else if (ConsistentFields.Any())
            {
                // The unseeded Aggregate is safe here because Any() guarantees at least one
                // validator.
                fnValidator = ConsistentFields.Select(str => GetTextSequenceValidator(str, result)).Aggregate((fnFirst, fnSecond) => fnFirst.And(fnSecond));
            }
            else
            {
                fnValidator = r => true;
            }

            return result.AsSequence().All(fnValidator);
        }

        /// <summary>
        /// Called after the built-in symbols are registered and before title tables and production
        /// modifiers, so configured productions can refer to symbols added here by name. Keys must
        /// not clash with later title-table ids, which are added with Dictionary.Add.
        /// </summary>
        protected virtual void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
        {
        }

        /// <summary>
        /// The element comes from the first configured source: a named symbol (created as an empty
        /// placeholder if not yet defined, so forward references work), a literal string, a regex,
        /// or a nested child control built with this control as its parent. A control with none of
        /// these throws NotSupportedException. With a parent, the parent's modifier is applied,
        /// this control's siblings are chained after it, and the result is made optional if the
        /// parent says so. A top-level control gets its own modifier.
        /// </summary>
        private IProductionElement<string, GrammarParsingResult> CreateElement(Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement, Culture culture, ParseType parseType,
                                                                               ProductionModifier.Control control, ProductionModifier.Control parent = null, bool isSibling = false)
        {
            IProductionElement<string, GrammarParsingResult> element;

            if (control.IdSpecified)
            {
                element = fnGetElement(control.Id);
            }
            else if (control.MatchStringSpecified)
            {
                element = MatchString(control.MatchString, culture, parseType);
            }
            else if (control.MatchRegexSpecified)
            {
                element = MatchRegex(control.MatchRegex);
            }
            else if (control.Child != null)
            {
                element = CreateElement(fnGetElement, culture, parseType, control.Child, control);
            }
            else
            {
                throw new NotSupportedException("Unable to create production element. Is this element configured correctly?");
            }

            if (parent != null)
            {
                AnnotateElement(parent, ref element);
                // Each sibling is built as its own top-level control, so its own modifier applies,
                // and its results are merged with Combine into one sequence.
                control.Siblings.ForEach(sibling => element = element.FollowedBy(GrammarParsingResult.Combine, CreateElement(fnGetElement, culture, parseType, sibling, null, true)));
                if (!isSibling && parent.IsOptionalSpecified && parent.IsOptional)
                {
                    // An optional group yields GrammarParsingResult.Empty when it is skipped.
                    element = element.AsOptional(GrammarParsingResult.Empty);
                }
            }
            else
            {
                AnnotateElement(control, ref element);
            }

            return element;
        }

        /// <summary>
        /// Only one modifier applies, in this order of precedence: sequence start, then field
        /// capture, then query validation. A capture stores the result under the configured field
        /// name, which the parse methods later read through Fields. A query kind other than
        /// Sequence or Single leaves the element unchanged.
        /// </summary>
        private void AnnotateElement(ProductionModifier.Control control, ref IProductionElement<string, GrammarParsingResult> element)
        {
            if (control.StartsSequence)
            {
                element = element.Transform(GrammarParsingResult.AsNext);
            }
            else if (control.CaptureFieldSpecified)
            {
                element = element.Transform(GrammarParsingResult.AsField(control.CaptureField));
            }
            else if (control.QuerySpecified)
            {
                if (control.Query == ProductionModifier.Control.QueryKind.Sequence)
                {
                    element = element.Validate(ValidateSequence);
                }
                else if (control.Query == ProductionModifier.Control.QueryKind.Single)
                {
                    element = element.Validate(ValidateRange);
                }
            }
        }

        /// <summary>
        /// The built-in symbols, the subclass terminals, title tables and then production modifiers
        /// are registered in that order; Dictionary.Add throws if a later step reuses a name.
        /// Modifiers may refer to any name; an unknown one becomes an empty NonTerminal that gains
        /// productions when a modifier with that Id appears. The dictionary is returned with all
        /// symbols, including the context start symbols that GetGrammar looks up.
        /// </summary>
        private Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
        {
            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
            // Symbol names pass through StandardDataTypeCache.CacheString, so equal names share
            // one string instance.
            Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
                                                                                           dictElements.GetOrAddValue(StandardDataTypeCache.CacheString(str), x => new NonTerminal<string, GrammarParsingResult>(x));
            // The as-cast yields null when the Id names a terminal rather than a NonTerminal.
            Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

            dictElements.Add("ws", Whitespace);
            dictElements.Add("upper-roman", UpperRomanNumber);
            dictElements.Add("lower-roman", LowerRomanNumber);
            dictElements.Add("arabic", ArabicNumber);
            dictElements.Add("upper-letter", UpperLetterNumber);
            dictElements.Add("lower-letter", LowerLetterNumber);
            // Reads a comma-grouped number from three tokens: one or two digits, a comma, then
            // exactly three digits. For "12,345", the result is 12 * 1000 + 345 = 12345, with
            // Original "12,345".
            dictElements.Add(
                "long-arabic",
                new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
                    nonTerminal => nonTerminal.AddProduction(
                        new Production<string, GrammarParsingResult>(
                            list => new GrammarParsingResult(list.Aggregate(string.Empty, (str, result) => str + result.Original))
                            {
                                NumberStyle = NumberStyle.Arabic,
                                NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
                            },
                            new[]
                            {
                                new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = int.Parse(str)
                                }, str => Regex.IsMatch(str, "^[0-9]{1,2}$")),
                                MatchString(",", culture, parseType),
                                new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
                                {
                                    NumberStyle = NumberStyle.Arabic,
                                    NumericValue = int.Parse(str)
                                }, str => Regex.IsMatch(str, "^[0-9]{3}$"))
                            }))));

            AddTerminals(dictElements, culture, parseType);

            // Configuration is keyed by the runtime type name, so each concrete subclass has its
            // own tables and modifiers.
            var info = GrammarDrivenUtility.GetInfo(GetType().Name);

            // We have to do these things in order:
            // tables, productionModifiers

            // Create title tables.
            foreach (GrammarDrivenDataTypeInfo.Table table in info.Tables)
            {
                // A Specific table keeps only its listed values; any other table treats the listed
                // values as exclusions.
                ValuesFromTitleTableMethod fnCreate = table.Specific ? (ValuesFromTitleTableMethod)SpecificValuesFromTitleTable : ValuesFromTitleTable;

                dictElements.Add(StandardDataTypeCache.CacheString(table.Id), fnCreate(culture, parseType, table.Id, table.Name, table.Values));
            }

            foreach (ProductionModifier productionModifier in info.ProductionModifiers)
            {
                // Productions meant for several references are only added to multi-parse grammars.
                if (productionModifier.AllowsMultipleReferences && parseType != ParseType.MultiParse)
                {
                    continue;
                }

                // Only modifiers with score caps or field assignments need the decorated result
                // function; all others use plain Combine.
                bool adjustChance = productionModifier.MaxParseScoreSpecified || productionModifier.MaxDetectScoreSpecified || productionModifier.FieldAssignments.Any();
                List<IProductionElement<string, GrammarParsingResult>> elements = new List<IProductionElement<string, GrammarParsingResult>>();

                productionModifier.Children.ForEach(child => elements.Add(CreateElement(fnGetElement, culture, parseType, child)));

                Production<string, GrammarParsingResult> production;

                if (adjustChance)
                {
                    production =
                        CreateProduction(
                            parseType,
                            productionModifier.MaxParseScoreSpecified ? (int?)productionModifier.MaxParseScore : null,
                            productionModifier.MaxDetectScoreSpecified ? (int?)productionModifier.MaxDetectScore : null,
                            productionModifier.FieldAssignments.Any() ? productionModifier.FieldAssignments : null,
                            elements.ToArray());
                }
                else
                {
                    production = CreateProduction(elements.ToArray());
                }

                // A null production means the cap for this parse type is 0, which removes the
                // alternative from this grammar. Several modifiers with the same Id add
                // alternative productions to one NonTerminal.
                if (!adjustChance || production != null)
                {
                    fnGetNonTerminal(productionModifier.Id).AddProduction(production);
                }
            }

            return dictElements;
        }

        /// <summary>
        /// An empty exclusion list accepts every value in the table.
        /// </summary>
        private NonTerminal<string, GrammarParsingResult> ValuesFromTitleTable(Culture culture, ParseType parseType, string strSymbolName, string strTitleTableName, IEnumerable<string> astrExceptValues)
        {
            return DoGetValuesFromTitleTable(culture, parseType, strSymbolName, strTitleTableName, strValue => astrExceptValues.All(str => str != strValue));
        }

        /// <summary>
        /// An empty inclusion list accepts nothing, which gives a symbol with no productions.
        /// </summary>
        private NonTerminal<string, GrammarParsingResult> SpecificValuesFromTitleTable(Culture culture, ParseType parseType, string strSymbolName, string strTitleTableName, IEnumerable<string> astrValues)
        {
            return DoGetValuesFromTitleTable(culture, parseType, strSymbolName, strTitleTableName, strValue => astrValues.Any(str => str == strValue));
        }

        /// <summary>
        /// A cap of 0 for the current parse type disables the production by returning null.
        /// Otherwise Combine is wrapped so that MaxScore can only go down: an existing 80 with a
        /// cap of 50 becomes 50, and an unset score also becomes 50. Field assignments are applied
        /// last and overwrite any captured field of the same Id with an empty-text result whose
        /// NumericValue is the assignment's Index.
        /// </summary>
        private Production<string, GrammarParsingResult> CreateProduction(ParseType parseType, int? nMaxParseScore, int? nMaxDetectScore, IEnumerable<ProductionModifier.FieldAssignment> fieldAssignments,
                                                                          IProductionElement<string, GrammarParsingResult>[] elements)
        {
            if (parseType == ParseType.Detect && nMaxDetectScore == 0)
            {
                return null;
            }

            if (parseType != ParseType.Detect && nMaxParseScore == 0)
            {
                return null;
            }

            Func<IList<GrammarParsingResult>, GrammarParsingResult> fnFunction = GrammarParsingResult.Combine;

            if (parseType != ParseType.Detect && nMaxParseScore != null)
            {
                Func<IList<GrammarParsingResult>, GrammarParsingResult> fnInner = fnFunction;
                // Only the cap for the active parse type is applied; a detect cap has no effect on
                // parse grammars, and a parse cap has no effect on detect grammars.
                fnFunction = (seq => fnInner(seq).With(result => { if (result != null) result.MaxScore = Math.Min(result.MaxScore ?? nMaxParseScore.Value, nMaxParseScore.Value); }));
            }
            else if (parseType == ParseType.Detect && nMaxDetectScore != null)
            {
                Func<IList<GrammarParsingResult>, GrammarParsingResult> fnInner = fnFunction;
                fnFunction = (seq => fnInner(seq).With(result => { if (result != null) result.MaxScore = Math.Min(result.MaxScore ?? nMaxDetectScore.Value, nMaxDetectScore.Value); }));
            }

            if (fieldAssignments != null)
            {
                Func<IList<GrammarParsingResult>, GrammarParsingResult> fnInner = fnFunction;
                fnFunction = (seq => fnInner(seq).With(result => { if (result != null) fieldAssignments.ForEach(fieldAssignment => result.Fields[fieldAssignment.Id] = new GrammarParsingResult(string.Empty).With(field => field.NumericValue = fieldAssignment.Index)); }));
            }

            return new Production<string, GrammarParsingResult>(fnFunction, elements);
        }

        private static Production<string, GrammarParsingResult> CreateProduction(IProductionElement<string, GrammarParsingResult>[] elements)
        {
            return new Production<string, GrammarParsingResult>(GrammarParsingResult.Combine, elements);
        }

        /// <summary>
        /// Subclass hook for detection: 100 keeps an item as is, 0 rejects it, and any other value
        /// lowers its MaxScore.
        /// </summary>
        protected virtual int ScoreDetectResult(GrammarParsingResult result)
        {
            return 100;
        }

        /// <summary>
        /// Each title of each accepted value becomes one alternative production of a symbol. The
        /// title text is tokenized, each token becomes a whitespace or literal terminal, and the
        /// result function sets the value and the title's own score. All-digit values are parsed
        /// with the invariant culture; other values give a null numeric value.
        /// </summary>
        private NonTerminal<string, GrammarParsingResult> DoGetValuesFromTitleTable(Culture culture, ParseType parseType, string strSymbolName, string strTitleTableName, Func<string, bool> fnAcceptValue)
        {
            NonTerminal<string, GrammarParsingResult> symbol = new NonTerminal<string, GrammarParsingResult>(strSymbolName);

            foreach (StandardDataTypeTitles titles in GetTitleTables(culture)[strTitleTableName])
            {
                string strValue = titles.Value;

                if (fnAcceptValue == null || fnAcceptValue(strValue))
                {
                    int? nValue = strValue != null && IsNumeric(strValue) ? int.Parse(strValue, CultureInfo.InvariantCulture) : new int?();

                    foreach (StandardDataTypeTitle title in titles.Titles)
                    {
                        IList<string> tokens = StringToken.Tokenize(title.Text);
                        List<IProductionElement<string, GrammarParsingResult>> elements = new List<IProductionElement<string, GrammarParsingResult>>(tokens.Count);

                        foreach (string strMatch in tokens)
                        {
                            // Only the first character decides whether a token is treated as
                            // whitespace.
                            elements.Add(char.IsWhiteSpace(strMatch, 0) ? Whitespace : MatchString(strMatch, culture, parseType));
                        }

                        int nScore = title.Score;
                        Production<string, GrammarParsingResult> production = new Production<string, GrammarParsingResult>(CreateTitleTableProductionFunction(nValue, nScore), elements);

                        symbol.AddProduction(production);
                    }
                }
            }

            return symbol;
        }

        /// <summary>
        /// Returns false at the first character that char.IsDigit rejects; otherwise returns true.
        /// </summary>
        private static bool IsNumeric(string value)
        {
            for (int n = 0; n < value.Length; n++)
            {
                if (!char.IsDigit(value, n))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A result function is created once for each (value, score) pair and then reused. It
        /// merges the matched tokens, sets NumericValue (0 when there is no value), uses the Arabic
        /// style only for a numeric value, and sets MaxScore to the title's score, overwriting any
        /// earlier score. The reference covers the whole matched text. For example, value 5 with
        /// score 80 gives NumericValue 5, Arabic, MaxScore 80.
        /// </summary>
        private static Func<IList<GrammarParsingResult>, GrammarParsingResult> CreateTitleTableProductionFunction(int? nValue, int maxScore)
        {
            ValueScore grammarId = new ValueScore(nValue, maxScore);
            Func<IList<GrammarParsingResult>, GrammarParsingResult> fnFunction;

            lock (s_lockGrammars)
            {
                if (!s_dictTitleTableProductionFunction.TryGetValue(grammarId, out fnFunction))
                {
                    fnFunction =
                        listResults =>
                        {
                            GrammarParsingResult result = GrammarParsingResult.Combine(listResults);

                            result.NumericValue = nValue.GetValueOrDefault();
                            result.NumberStyle = nValue == null ? NumberStyle.None : NumberStyle.Arabic;
                            result.MaxScore = maxScore;
                            result.ReferenceStart = 0;
                            result.ReferenceLength = result.Original.Length;
                            return result;
                        };

                    s_dictTitleTableProductionFunction.Add(grammarId, fnFunction);
                }
            }

            return fnFunction;
        }

        private IProductionElement<string, GrammarParsingResult> GetGrammar(StandardDataTypeCultureInfo infoCulture, ParseType parseType, object context)
        {
            // Parse and multi-parse both use the "parse-" prefix plus the context type; they still
            // get separate grammars because the cache is keyed by parse type. Detection always
            // uses "detect" and never asks for the context type.
            var strContextType = parseType == ParseType.Detect ? "detect" : (parseType == ParseType.MultiParse ? "parse-" : "parse-") + DetermineParseContextType(context);

            Log.Debug("{0,13} =>", strContextType);

            Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElementsForCurrentLang;

            // Generation happens inside the lock, so the first call for a parse type and language
            // pays the build cost and concurrent callers wait for it.
            lock (m_lockGrammars)
            {
                Dictionary<LanguageName, Dictionary<string, IProductionElement<string, GrammarParsingResult>>> dictElements = m_dictProductionElements.GetOrAddValue(parseType);

                if (!dictElements.TryGetValue(infoCulture.Culture.LanguageName, out dictElementsForCurrentLang))
                {
                    dictElementsForCurrentLang = GenerateGrammar(infoCulture.Culture, parseType);
                    dictElements[infoCulture.Culture.LanguageName] = dictElementsForCurrentLang;
                }
            }

            IProductionElement<string, GrammarParsingResult> elementStartSymbol;

            // A grammar without a symbol for this context type cannot parse at all, so this throws
            // KeyNotFoundException instead of returning no results.
            if (!dictElementsForCurrentLang.TryGetValue(strContextType, out elementStartSymbol))
            {
                throw new KeyNotFoundException(StringUtility.FormatInvariant("Cannot find grammar for context type \"{0}\"", strContextType));
            }

            return elementStartSymbol;
        }

        /// <summary>
        /// Expands an abbreviated end value in place when the start and end arrays have equal
        /// length, their earlier levels are equal, both last values were actually captured (not
        /// filled from defaults) in Arabic style and are nonzero, and the end has fewer digits. For
        /// 123-45: the magnitude is 10^2 = 100, the remainder is 123 % 100 = 23, and the end
        /// becomes 45 + 100 = 145. For 1234-56 the end becomes 1256.
        /// </summary>
        private void AdjustNaturalRanges(GrammarParsingResult result, int[] anStartFields, int[] anEndFields)
        {
            int nStartLastIndex = anStartFields.Length - 1;
            int nEndLastIndex = anEndFields.Length - 1;
            int nLastStartValue = nStartLastIndex != -1 ? anStartFields[nStartLastIndex] : 0;
            int nLastEndValue = nEndLastIndex != -1 ? anEndFields[nEndLastIndex] : 0;

            if (anStartFields.Length == anEndFields.Length && anStartFields.Length > 0 && result.Fields.ContainsKey(StartHierarchy[nStartLastIndex]) && result.Fields.ContainsKey(EndHierarchy[nStartLastIndex]) && result.Fields[StartHierarchy[nStartLastIndex]].NumberStyle == NumberStyle.Arabic && result.Fields[EndHierarchy[nEndLastIndex]].NumberStyle == NumberStyle.Arabic && nLastStartValue != 0 && nLastEndValue != 0 && Math.Floor(Math.Log10(nLastStartValue)) > Math.Floor(Math.Log10(nLastEndValue)) && AllButLastFieldAreEqual(anStartFields, anEndFields))
            {
                int nMagnitude = (int)Math.Pow(10, 1 + Math.Floor(Math.Log10(nLastEndValue)));
                int nRemainder = nLastStartValue % nMagnitude;
                anEndFields[nEndLastIndex] += nLastStartValue - nRemainder;
            }
        }

        /// <summary>
        /// Compares every index except the last; callers only use it when both arrays have the same
        /// length.
        /// </summary>
        private static bool AllButLastFieldAreEqual(int[] anStartFields, int[] anEndFields)
        {
            for (int x = 0; x < anStartFields.Length - 1; x++)
            {
                if (anStartFields[x] != anEndFields[x])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The expected style comes from the first item with the start field, or else the first
        /// item with the end field. If no item has either field, the style is null, but every item
        /// then passes because the checks only apply to fields that are present. A style of None on
        /// a field always passes.
        /// </summary>
        private static Func<GrammarParsingResult, bool> GetNumericSequenceValidator(IEnumerable<string> seq, GrammarParsingResult result)
        {
            string strStart = seq.ElementAt(0);
            string strEnd = seq.ElementAt(1);
            GrammarParsingResult doc = result.AsSequence().FirstOrDefault(r => r.Fields.ContainsKey(strStart));
            NumberStyle? style = doc == null ? result.AsSequence().FirstOrDefault(r => r.Fields.ContainsKey(strEnd))?.Fields[strEnd].NumberStyle : doc.Fields[strStart].NumberStyle;

            return style == NumberStyle.None
                       ? (Func<GrammarParsingResult, bool>)(r => true)
                       : (r => (!r.Fields.ContainsKey(strStart) || r.Fields[strStart].NumberStyle == NumberStyle.None || r.Fields[strStart].NumberStyle == style)
                               && (!r.Fields.ContainsKey(strEnd) || r.Fields[strEnd].NumberStyle == NumberStyle.None || r.Fields[strEnd].NumberStyle == style));
        }

        /// <summary>
        /// The first item's text for the field becomes the required text, and matching uses exact
        /// string equality. If no item has the field, everything passes.
        /// </summary>
        private static Func<GrammarParsingResult, bool> GetTextSequenceValidator(string strField, GrammarParsingResult result)
        {
            string strText = result.AsSequence().FirstOrDefault(r => r.Fields.ContainsKey(strField))?.Fields[strField].Original;

            return strText == null ? (Func<GrammarParsingResult, bool>)(r => true) : (r => !r.Fields.ContainsKey(strField) || r.Fields[strField].Original == strText);
        }

        /// <summary>
        /// A pair passes when either field is absent, when either style is None, or when both
        /// styles are equal.
        /// </summary>
        private static Func<GrammarParsingResult, bool> GetRangeFieldValidator(IEnumerable<string> seq)
        {
            string strStart = seq.ElementAt(0);
            string strEnd = seq.ElementAt(1);

            return result => !result.Fields.ContainsKey(strStart) || !result.Fields.ContainsKey(strEnd) || result.Fields[strStart].NumberStyle == NumberStyle.None || result.Fields[strEnd].NumberStyle == NumberStyle.None || result.Fields[strStart].NumberStyle == result.Fields[strEnd].NumberStyle;
        }

        /// <summary>
        /// The terminal's display name is the pattern wrapped in slashes, as returned by
        /// Regex.ToString.
        /// </summary>
        private static Terminal<string, GrammarParsingResult> MatchRegex(Regex reMatch)
        {
            return new Terminal<string, GrammarParsingResult>(
                str => new GrammarParsingResult(str),
                str => reMatch.IsMatch(str),
                "/" + reMatch + "/");
        }

        /// <summary>
        /// The shared exact-match terminal used by detect grammars, comparing with plain string
        /// equality, so case matters.
        /// </summary>
        private static Terminal<string, GrammarParsingResult> CreateMatchStringTerminal(string strMatch)
        {
            lock (s_lockGrammars)
            {
                return s_dictCultureMatchStringTerminals.GetOrAddValue(string.Empty).GetOrAddValue(
                    strMatch,
                    () =>
                    new Terminal<string, GrammarParsingResult>(
                        CreateGrammarParsingResult,
                        str => str == strMatch,
                        "\"" + strMatch + "\""));
            }
        }

        /// <summary>
        /// Cached per language name, so the culture captured when the terminal is first created
        /// supplies the comparer for every later request with the same language name and text.
        /// </summary>
        private static Terminal<string, GrammarParsingResult> CreateMatchStringTerminal(Culture culture, string strMatch)
        {
            lock (s_lockGrammars)
            {
                return
                    s_dictCultureMatchStringTerminals
                    .GetOrAddValue(culture.LanguageName.ToString())
                    .GetOrAddValue(
                        strMatch,
                        () =>
                        new Terminal<string, GrammarParsingResult>(
                            CreateGrammarParsingResult,
                            str => culture.StringComparerIgnoreCase.Compare(str, strMatch) == 0,
                            "\"" + strMatch + "\""));
            }
        }

        /// <summary>
        /// Result factory for match-string terminals: it keeps only the matched text, with no
        /// numeric value or style.
        /// </summary>
        private static GrammarParsingResult CreateGrammarParsingResult(string str)
        {
            return new GrammarParsingResult(str);
        }

        /// <summary>
        /// Cache key for title-table result functions; a null value and 0 are different keys, and
        /// the hash includes a has-value flag to keep them apart.
        /// </summary>
        private struct ValueScore : IEquatable<ValueScore>
        {
            private readonly int? m_value;
            private readonly int m_maxScore;

            public ValueScore(int? value, int maxScore)
            {
                m_value = value;
                m_maxScore = maxScore;
            }

            public bool Equals(ValueScore other)
            {
                return m_value == other.m_value && m_maxScore == other.m_maxScore;
            }

            public override bool Equals(object obj)
            {
                return obj is ValueScore && Equals((ValueScore)obj);
            }

            public override int GetHashCode()
            {
                return HashCodeUtility.CombineHashCodes(m_value.HasValue ? 1 : 0, m_value.GetValueOrDefault(), m_maxScore);
            }
        }

        /// <summary>
        /// Generates a title table function to use given a value.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="parseType">The parse type.</param>
        /// <param name="strSymbolName">Name of the symbol.</param>
        /// <param name="strTitleTableName">Name of the title table.</param>
        /// <param name="values">The values to accept or exclude.</param>
        /// <returns>Returns a nonterminal.</returns>
        private delegate NonTerminal<string, GrammarParsingResult> ValuesFromTitleTableMethod(Culture culture, ParseType parseType, string strSymbolName, string strTitleTableName, IEnumerable<string> values);
    }
}
