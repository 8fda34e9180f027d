/*
 * Builds and represents search queries as a tree of terms, and ends each traversal through a
 * visitor. Leaf terms (text, data-type reference, reference pattern and extension terms) can carry
 * field and markup restrictions. Composite terms hold a non-empty ordered list of children. The
 * static factories on QueryTerm build these trees and return a single term rather than a one-child
 * MultiQueryTerm. Accept walks the tree: composite terms call VisitEnter, then each child in
 * order, then VisitLeave, and a false result from a child stops its later siblings. TextQueryTerm
 * also normalizes its text when it is built, turning "/.../" input and substring matches into
 * anchored or escaped regular expressions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Root of every query term; the shared original query text lets rewritten trees keep the text
    /// they were parsed from.
    /// </summary>
    public abstract class QueryTerm
    {
        public StringSegment OriginalQueryText { get; protected set; }
        internal bool ShouldPrintOriginalQueryText { get; set; }

        /// <summary>
        /// The returned flag drives traversal: a composite term stops visiting its remaining
        /// children as soon as one child returns false here.
        /// </summary>
        public abstract bool Accept(IQueryTermVisitor visitor);

        internal void SetOriginalQueryText(StringSegment queryText, bool shouldPrint)
        {
            OriginalQueryText = queryText;
            // Printing is only enabled when the caller asks for it and the segment has an Owner,
            // so a segment with no owner is never marked for printing.
            ShouldPrintOriginalQueryText = shouldPrint && queryText.Owner != null;
        }

        /// <summary>
        /// A term matching any image document.
        /// Used for the "hasimg:" and "hasimg:yes" constructs.
        /// </summary>
        public static QueryTerm Image
        {
            get
            {
                // Same as CreateImageTermForFields(null): the term matches image documents without
                // any field restriction.
                return CreateImageTermForFields(null);
            }
        }

        /// <summary>
        /// A term matching any image document.
        /// <param name="fields">An optional enumerable of <see cref="QueryTermFields"/> to add to the term to limit where it will
        /// match.</param>
        /// Used for the "hasimg:" and "hasimg:yes" constructs.
        /// </summary>
        public static QueryTerm CreateImageTermForFields(IEnumerable<QueryTermFields> fields)
        {
            return CreateMediaTermForFields(DocumentMediaKind.Image, fields);
        }

        /// <summary>
        /// A term matching any document of the given media kind.
        /// <param name="mediaKind">The DocumentMediaType, as sent from the query parser, image, video or audio.</param>
        /// <param name="fields">An optional enumerable of <see cref="QueryTermFields"/> to add to the term to limit where it will
        /// match.</param>
        /// Used for the "hasimg:" and "hasimg:yes" constructs.
        /// </summary>
        public static QueryTerm CreateMediaTermForFields(DocumentMediaKind mediaKind, IEnumerable<QueryTermFields> fields)
        {
            string token;
            // Video and Audio each get their own token. Image, None and any other enum value all
            // fall through to the default token, so they produce the same term.
            switch (mediaKind)
            {
                case DocumentMediaKind.Video:
                    token = "\uEF7D";
                    break;
                case DocumentMediaKind.Audio:
                    token = "\uEF7E";
                    break;
                default:
                    // Also include DocumentMediaKind.None here so that nobody gets any ideas to mass-inject the token and
                    // since it has always been this way.
                    token = "\uEF7F";
                    break;
            }
            // The token is matched exactly, with no case folding, under the image language; the
            // fields are passed through and no markup is attached.
            return new TextQueryTerm(token, SearchEngineImpl.ImageLanguage, TextMatch.Exact, CaseSensitivity.None, fields, null);
        }

        /// <summary>
        /// Create a new query term that looks for a data type reference.
        /// </summary>
        public static QueryTerm Create(DataTypeReference reference, DataTypeReferenceMatch match)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            // Terms built by this factory match equivalent references too, unlike the
            // four-argument DataTypeReferenceQueryTerm constructor.
            return new DataTypeReferenceQueryTerm(reference, match, true, null, null);
        }

        /// <summary>
        /// Create a new query term that looks for one of a set of data type references.
        /// </summary>
        /// <param name="references">A set of references, at least one in length.</param>
        /// <param name="match">Match type</param>
        /// <returns></returns>
        public static QueryTerm Create(IEnumerable<DataTypeReference> references, DataTypeReferenceMatch match)
        {
            if (references == null)
                throw new ArgumentNullException("references");

            // ToList forces every Create call to run now, so a null reference anywhere in the
            // sequence throws ArgumentNullException here, before any term is returned.
            var terms = references.Select(x => Create(x, match)).ToList();

            // An empty sequence gives null rather than an exception, so callers must handle a null
            // term.
            if (terms.Count == 0)
                return null;
            
            // A single reference is returned unwrapped, so callers never get a MultiQueryTerm with
            // one child from this method.
            if (terms.Count == 1)
                return terms[0];
            
            return new MultiQueryTerm(terms);
        }

        [Obsolete("Use Create(DataTypeReference, DataTypeReferenceMatch) instead.")]
        public static QueryTerm CreateForConvertedReferences(DataTypeReference reference, DataTypeReferenceMatch match)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");

            // Wraps the single reference in an array and uses the list overload with no field or
            // markup restriction.
            return CreateForConvertedReferences(new[] { reference }, match, null, null);
        }

        [Obsolete("Use Create(IEnumerable<DataTypeReference>, DataTypeReferenceMatch) instead.")]
        public static QueryTerm CreateForConvertedReferences(IList<DataTypeReference> references, DataTypeReferenceMatch match)
        {
            return CreateForConvertedReferences(references, match, null, null);
        }

        [Obsolete]
        public static QueryTerm CreateForConvertedReferences(IList<DataTypeReference> listReferences, DataTypeReferenceMatch match, IEnumerable<QueryTermFields> fields, IEnumerable<QueryTermMarkup> markup)
        {
            if (listReferences == null)
                throw new ArgumentNullException("listReferences");
            if (listReferences.Any(x => x == null))
                throw new ArgumentException(@"listReferences may not contain null items.", "listReferences");

            // Collects each distinct data type that the references point at. For example,
            // references typed A, A and B give [A, B].
            var listDirectDataTypes = listReferences.Select(reference => reference.DataType).Distinct().ToList();

            // Adds every data type each direct type can convert to, and Union drops duplicates.
            // For example, [A, B] with B convertible to C and A gives [A, B, C].
            var seqDataTypes = listDirectDataTypes.Union(listDirectDataTypes.SelectMany(dataType => dataType.GetConvertibleDataTypes())).ToList();

            return CreateForConvertedReferences(listReferences, match, fields, markup, seqDataTypes);
        }

        [Obsolete]
        public static QueryTerm CreateForConvertedReferences(IList<DataTypeReference> listReferences, DataTypeReferenceMatch match, IEnumerable<QueryTermFields> fields, IEnumerable<QueryTermMarkup> markup, IEnumerable<DataType> seqDataTypes)
        {
            // This overload checks for an empty list, but unlike the four-argument overload it
            // does not check for null items.
            if (listReferences == null)
                throw new ArgumentNullException("listReferences");
            if (listReferences.Count == 0)
                throw new ArgumentException(@"listReferences must not be empty.", "listReferences");

            // One reference is converted directly. For several references, every conversion result
            // is merged and Distinct removes references produced more than once, so each converted
            // reference yields at most one term.
            var convertedReferences = listReferences.Count == 1
                ? listReferences[0].ConvertToDataTypes(seqDataTypes)
                :
                      listReferences.SelectMany(r => r.ConvertToDataTypes(seqDataTypes)).Distinct().ToList().AsReadOnly();

            // Each converted reference becomes its own term that also matches equivalent
            // references, with the same fields and markup on each.
            var listTerms = new List<QueryTerm>(
                convertedReferences.Select(r => new DataTypeReferenceQueryTerm(r, match, true, fields, markup))
                );

            // When no reference converts to any of the given types, the result is null; one result
            // is returned unwrapped and several are combined under a MultiQueryTerm.
            switch (listTerms.Count)
            {
                case 1:
                    return listTerms[0];

                case 0:
                    return null;

                default:
                    return new MultiQueryTerm(listTerms);
            }
        }

        /// <summary>
        /// Utility function to use after rewriting a term tree to reapply the text the term originrally came from and so that we do not lose
        /// information about the orginal requested fields or markup, and the caseing.
        /// </summary>
        /// <param name="originalTerm"></param>
        /// <param name="newTerms"></param>
        /// <returns>
        /// <paramref name="originalTerm"/> if <paramref name="newTerms"/> is exactly one term and that term is <paramref name="originalTerm"/>.
        /// </returns>
        public static QueryTerm Replace(QueryTerm originalTerm, IEnumerable<QueryTerm> newTerms)
        {
            if (newTerms == null)
                throw new ArgumentNullException("newTerms");

            // The sequence is read once into a collection, so a lazy sequence is only enumerated a
            // single time.
            var listNewTerms = newTerms.ToReadOnlyCollection();
            if (listNewTerms.Count == 0)
                throw new ArgumentException("newTerms must contain at least one term.", "newTerms");

            // Several terms are combined in a MultiQueryTerm, whose constructor also flattens any
            // MultiQueryTerm among them into its children.
            var result = listNewTerms.Count == 1 ? listNewTerms[0] : new MultiQueryTerm(listNewTerms);

            // When the single new term is the original term itself, its text is left as it is. In
            // every other case originalTerm is read, so it must be non-null then.
            if (!ReferenceEquals(result, originalTerm))
                result.SetOriginalQueryText(originalTerm.OriginalQueryText, originalTerm.ShouldPrintOriginalQueryText);

            return result;
        }
    }
    
    public class QueryTermFields
    {
        public QueryTermFields(IEnumerable<string> collFieldNames, QueryTermFieldMatch match)
        {
            // The names are copied into a private list, so later changes to the caller's
            // collection do not affect this object; a null collection throws from the List
            // constructor.
            m_listFieldNames = new List<string>(collFieldNames);
            m_match = match;
        }

        public ReadOnlyCollection<string> FieldNames
        {
            get
            {
                // Returns a new read-only wrapper over the private list on each call, so callers
                // cannot change the names.
                return m_listFieldNames.AsReadOnly();
            }
        }

        /// <summary>
        /// Control how the search engine should interpret the <see cref="FieldNames"/> property.
        /// If <see cref="QueryTerm" /> has more than one field name,
        /// this cannot be <see cref="QueryTermFieldMatch.RequireAll" />.
        /// </summary>
        public QueryTermFieldMatch Match
        {
            get
            {
                return m_match;
            }
        }

        private readonly List<string> m_listFieldNames;
        private readonly QueryTermFieldMatch m_match;
    }

    /// <summary>
    /// Represents the markup type (i.e. &lt;H1&gt;) to match for a QueryTerm
    /// </summary>
    public class QueryTermMarkup
    {
        public QueryTermMarkup(IEnumerable<string> collMarkupNames, QueryTermFieldMatch match)
        {
            m_listMarkupNames = new List<string>(collMarkupNames);
            m_match = match;
            // A Default match on exactly one markup name (the CountIsExactly(1) check) is stored
            // as RequireAny. With zero or several names, Default is kept as passed.
            if (m_match == QueryTermFieldMatch.Default && m_listMarkupNames.CountIsExactly(1))
                m_match = QueryTermFieldMatch.RequireAny;
        }

        public ReadOnlyCollection<string> MarkupNames
        {
            get
            {
                return m_listMarkupNames.AsReadOnly();
            }
        }

        /// <summary>
        /// Control how the search engine should interpret the <see cref="MarkupNames"/> property.
        /// </summary>
        public QueryTermFieldMatch Match
        {
            get
            {
                return m_match;
            }
        }

        private readonly List<string> m_listMarkupNames;
        private readonly QueryTermFieldMatch m_match;
    }

    public abstract class PostingQueryTerm : QueryTerm
    {
        protected PostingQueryTerm(IEnumerable<QueryTermFields> collFields, IEnumerable<QueryTermMarkup> collMarkup)
        {
            // When fields or markup are null, the property stays null rather than becoming an
            // empty collection. Non-null inputs are copied, so the caller's later changes are not
            // seen.
            if (collFields != null)
                m_listFields = new ReadOnlyCollection<QueryTermFields>(new List<QueryTermFields>(collFields));
            if (collMarkup != null)
                m_listMarkup = new ReadOnlyCollection<QueryTermMarkup>(new List<QueryTermMarkup>(collMarkup));
        }

        public ReadOnlyCollection<QueryTermFields> Fields
        {
            get
            {
                return m_listFields;
            }
        }

        public ReadOnlyCollection<QueryTermMarkup> Markup
        {
            get
            {
                return m_listMarkup;
            }
        }

        private readonly ReadOnlyCollection<QueryTermFields> m_listFields;
        private readonly ReadOnlyCollection<QueryTermMarkup> m_listMarkup;
    }

    public class TextQueryTerm : PostingQueryTerm
    {
        /// <summary>
        /// Converts the case sensitivity to regex options and hands off to the RegexOptions
        /// constructor. All the other TextQueryTerm constructors end up there.
        /// </summary>
        public TextQueryTerm(string strText, LanguageName? language, TextMatch match, CaseSensitivity caseSensitivity, IEnumerable<QueryTermFields> collFields, IEnumerable<QueryTermMarkup> collMarkup, IEnumerable<string> collMatchFilters = null)
            : this(strText, language, match, ConvertCaseSensitivityToRegexOptions(caseSensitivity), collFields, collMarkup, collMatchFilters)
        { }

        /// <summary>
        /// Creates a term with no field, markup or match-filter restriction.
        /// </summary>
        public TextQueryTerm(string strText, LanguageName? language, TextMatch match, CaseSensitivity caseSensitivity)
            : this(strText, language, match, caseSensitivity, null, null)
        { }

        /// <summary>
        /// A simple, case-insensitive term in any field.
        /// </summary>
        public TextQueryTerm(string strText, LanguageName? language)
            : this(strText, language, TextMatch.Simple, CaseSensitivity.CaseInsensitive, null, null)
        { }

        /// <summary>
        /// Restricts the term to fields but attaches no markup.
        /// </summary>
        public TextQueryTerm(string strText, LanguageName? language, TextMatch match, CaseSensitivity caseSensitivity, IEnumerable<QueryTermFields> collFields)
            : this(strText, language, match, caseSensitivity, collFields, null)
        { }

        /// <summary>
        /// Reuses the stored text, language, match, options and filters of an existing term with
        /// new fields and markup. The stored text was already normalized, so it is not turned into
        /// a regex a second time: anchored text starts with '^', and text that started with a lone
        /// pair of slashes was already extracted.
        /// </summary>
        public TextQueryTerm(TextQueryTerm term, IEnumerable<QueryTermFields> collFields, IEnumerable<QueryTermMarkup> collMarkup)
            : this(term.Text, term.Language, term.Match, term.RegexOptions, collFields, collMarkup, term.MatchFilters)
        { }

        public TextQueryTerm(string strText, LanguageName? language, TextMatch match, RegexOptions regexOptions, IEnumerable<QueryTermFields> collFields, IEnumerable<QueryTermMarkup> collMarkup, IEnumerable<string> collMatchFilters = null)
            : base(collFields, collMarkup)
        {
            // Both null and empty text are rejected with the same exception type.
            if (string.IsNullOrEmpty(strText))
                throw new ArgumentNullException("strText");
            // A null language is allowed; only the neutral language is refused.
            if (language != null && language == LanguageName.Neutral)
                throw new ArgumentException("Language must not be the neutral language.", "language");

            m_strText = strText;
            m_language = language;
            m_match = match;
            // A null filter sequence gives an empty set. Filters are compared without regard to
            // case under the current culture, so "Abc" and "abc" count as one filter.
            m_collMatchFilters = new HashSet<string>(collMatchFilters.EmptyIfNull(), StringComparer.CurrentCultureIgnoreCase);
            // CultureInvariant is always added on top of the caller's options, so it is set
            // whatever was passed in.
            m_regexOptions = regexOptions | RegexOptions.CultureInvariant;

            // The regex check runs before the substring case. For example, "/ab/i" with
            // AlwaysSubstring still becomes the anchored regex "^ab$" with IgnoreCase, and the
            // text is not escaped.
            if (TryExtractRegularExpressionAndOptions(ref m_strText, ref m_regexOptions))
            {
                // If text is of the form "/.../", it is a regular expression.
                m_match = TextMatch.Regex;
            }
            else if (m_match == TextMatch.AlwaysSubstring)
            {
                // A substring is an unanchored pattern of the escaped text.
                m_strText = Regex.Escape(m_strText);
                // Once the text is escaped as "a\.b" for input "a.b", the term is stored as a
                // regex, so AlwaysSubstring is never the stored match.
                m_match = TextMatch.Regex;
            }
        }

        public string Text
        {
            get
            {
                return m_strText;
            }
        }

        public LanguageName? Language
        {
            get
            {
                return m_language;
            }
        }

        public TextMatch Match
        {
            get
            {
                return m_match;
            }
        }

        public RegexOptions RegexOptions
        {
            get
            {
                return m_regexOptions;
            }
        }

        public CaseSensitivity CaseSensitivity
        {
            get
            {
                // The value is derived from the IgnoreCase bit, so a trailing "i" option in
                // "/.../i" text also makes this report CaseInsensitive.
                return (m_regexOptions & RegexOptions.IgnoreCase) == 0 ? CaseSensitivity.None : CaseSensitivity.CaseInsensitive;
            }
        }

        public HashSet<string> MatchFilters
        {
            get
            {
                return m_collMatchFilters;
            }
        }

        public override bool Accept(IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }

        public static RegexOptions ConvertCaseSensitivityToRegexOptions(CaseSensitivity caseSensitivity)
        {
            switch (caseSensitivity)
            {
                // Only CaseInsensitive adds IgnoreCase. Every other value, including None, gives
                // CultureInvariant alone.
                case CaseSensitivity.CaseInsensitive:
                    return RegexOptions.CultureInvariant | RegexOptions.IgnoreCase;

                default:
                    return RegexOptions.CultureInvariant;
            }
        }

        public static bool IsRegularExpression(string strText)
        {
            int dummy;
            // True only when the text starts with '/' and has exactly one more '/'. "/ab/" and
            // "/ab/ix" qualify; "/ab", "a/b/" and "/a/b/" do not.
            return TryGetSecondSlashPosition(strText, out dummy);
        }

        /// <summary>
        /// Rewrites the text into the pattern between the slashes and ORs the trailing option
        /// letters into regexOptions. Options already set are never removed. When it returns false,
        /// both reference arguments are left unchanged.
        /// </summary>
        public static bool TryExtractRegularExpressionAndOptions(ref string strText, ref RegexOptions regexOptions)
        {
            int nSecondSlashPosition;

            if (TryGetSecondSlashPosition(strText, out nSecondSlashPosition))
            {
                // Letters after the second slash are read as options. For example, "/ab/ix" adds
                // IgnoreCase and IgnorePatternWhitespace.
                InterpretRegularExpressionOptions(strText, nSecondSlashPosition + 1, ref regexOptions);

                // extract the sections between the slashes; these form the regular expression
                strText = strText.Substring(1, nSecondSlashPosition - 1);

                // if the expression doesn't start with a line beginning anchor, put one in:
                if (strText.Length == 0 || strText[0] != '^')
                    strText = "^" + strText;

                // if the expression doesn't end with a line ending anchor, put one in:
                if (strText[strText.Length - 1] != '$')
                    strText += "$";

                return true;
            }

            return false;
        }

        private static bool TryGetSecondSlashPosition(string strText, out int nSecondSlashPosition)
        {
            // Text shorter than two characters, or not starting with '/', is not a regex. The text
            // must be non-null here.
            if (strText.Length < 2 || strText[0] != '/')
            {
                nSecondSlashPosition = 0;
                return false;
            }

            // Searching from index 1 skips the leading slash. In "/ab/i" the second slash is found
            // at 3.
            nSecondSlashPosition = strText.IndexOf('/', 1);

            // A third slash anywhere after the second makes the whole text plain. For example,
            // "/a/b/" is not a regex.
            return (nSecondSlashPosition != -1 &&
                    strText.IndexOf('/', nSecondSlashPosition + 1) == -1);
        }

        private static void InterpretRegularExpressionOptions(string strExpression, int nOffset, ref RegexOptions regexOptions)
        {
            // Unknown letters are ignored without error, and repeated letters have no further
            // effect because the options are ORed together.
            for (int i = nOffset; i < strExpression.Length; ++i)
            {
                switch (strExpression[i])
                {
                    case 'I':
                    case 'i':
                        regexOptions = regexOptions | RegexOptions.IgnoreCase;
                        break;
                    case 'X':
                    case 'x':
                        regexOptions = regexOptions | RegexOptions.IgnorePatternWhitespace;
                        break;
                    case 'R':
                    case 'r':
                        regexOptions = regexOptions | RegexOptions.RightToLeft;
                        break;
                    case 'N':
                    case 'n':
                        regexOptions = regexOptions | RegexOptions.ExplicitCapture;
                        break;
                }
            }
        }

        private readonly string m_strText;
        private readonly LanguageName? m_language;
        private readonly TextMatch m_match;
        private readonly HashSet<string> m_collMatchFilters;
        private readonly RegexOptions m_regexOptions;

        private const RegexOptions c_defaultRegexOptions = RegexOptions.CultureInvariant;
    }

    public sealed class DataTypeReferenceQueryTerm : PostingQueryTerm
    {
        /// <summary>
        /// The flag sets whether references equivalent to this one also match. The factories on
        /// QueryTerm pass true, while the four-argument constructor below passes false.
        /// </summary>
        public DataTypeReferenceQueryTerm(DataTypeReference objReference, DataTypeReferenceMatch match, bool matchEquivalentReferences, IEnumerable<QueryTermFields> collFields, IEnumerable<QueryTermMarkup> collMarkup)
            : base(collFields, collMarkup)
        {
            if (objReference == null)
                throw new ArgumentNullException("objReference");
            
            m_objReference = objReference;
            m_match = match;
            m_matchEquivalentReferences = matchEquivalentReferences;
        }
        // The sermon archives' form: the reference itself, not its equivalents.
        public DataTypeReferenceQueryTerm(DataTypeReference objReference, DataTypeReferenceMatch match, IEnumerable<QueryTermFields> collFields, IEnumerable<QueryTermMarkup> collMarkup)
            : this(objReference, match, false, collFields, collMarkup)
        {
        }
        public DataTypeReference Reference
        {
            get
            {
                return m_objReference;
            }
        }
        public DataTypeReferenceMatch Match
        {
            get
            {
                return m_match;
            }
        }
        public bool MatchEquivalentReferences
        {
            get
            {
                return m_matchEquivalentReferences;
            }
        }

        public override bool Accept(IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }

        private readonly DataTypeReference m_objReference;
        private readonly DataTypeReferenceMatch m_match;
        private readonly bool m_matchEquivalentReferences;
    }

    public sealed class DataTypeReferencePatternQueryTerm : PostingQueryTerm
    {
        public DataTypeReferencePatternQueryTerm(DataTypeReferencePattern referencePattern, IEnumerable<QueryTermFields> fields, IEnumerable<QueryTermMarkup> markup)
            : base(fields, markup)
        {
            // The cast to object compares the reference itself with null, bypassing any ==
            // operator that DataTypeReferencePattern may define.
            if ((object)referencePattern == null)
                throw new ArgumentNullException("referencePattern");

            m_referencePattern = referencePattern;
        }
        public DataTypeReferencePattern Pattern
        {
            get
            {
                return m_referencePattern;
            }
        }

        public override bool Accept(IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            return visitor.Visit(this);
        }

        private readonly DataTypeReferencePattern m_referencePattern;
    }

    public abstract class MultiQueryTermBase : QueryTerm
    {
        /// <summary>
        /// Shared base of composite terms: it keeps its own copy of the children, in order, and
        /// needs at least one non-null child.
        /// </summary>
        protected MultiQueryTermBase(IEnumerable<QueryTerm> seqTerms)
        {
            if (seqTerms == null)
            {
                throw new ArgumentNullException("seqTerms");
            }

            // Copying enumerates the sequence here. For derived classes that pass CollapseNested,
            // this is where the flattening and its null check run.
            m_listTerms = new List<QueryTerm>(seqTerms);
            if (!m_listTerms.Any())
            {
                throw new ArgumentException("seqTerms must not be empty.", "seqTerms");
            }

            // A null child is rejected even when it comes through CollapseNested, which passes
            // nulls through unchanged.
            if (m_listTerms.Any(t => t == null))
            {
                throw new ArgumentException("All terms must be non-null.", "seqTerms");
            }
        }

        /// <summary>
        /// Lazily flattens children of type TTerm into their own children, to any depth. For
        /// example, Multi(a, Multi(b, Multi(c))) yields a, b, c. Terms of other composite types are
        /// kept as single children.
        /// </summary>
        protected static IEnumerable<QueryTerm> CollapseNested<TTerm>(IEnumerable<QueryTerm> seqTerms)
            where TTerm : MultiQueryTermBase
        {
            // Because this is an iterator, the null check only runs when the result is first
            // enumerated, which is inside the base constructor's List copy.
            if (seqTerms == null)
                throw new ArgumentNullException("seqTerms");

            foreach (QueryTerm term in seqTerms)
            {
                var multiTerm = term as TTerm;
                if (multiTerm != null)
                {
                    foreach (QueryTerm nestedTerm in CollapseNested<TTerm>(multiTerm.Terms))
                    {
                        yield return nestedTerm;
                    }
                }
                else
                {
                    yield return term;
                }
            }
        }
        #region Properties

        /// <summary>
        /// Private but still reachable from CollapseNested, which reads it on the nested TTerm
        /// instances.
        /// </summary>
        private IEnumerable<QueryTerm> Terms
        {
            get
            {
                return m_listTerms.AsReadOnly();
            }
        }

        public int TermCount
        {
            get
            {
                return m_listTerms.Count;
            }
        }
        #endregion

        #region Methods

        public QueryTerm GetTerm(int nTerm)
        {
            // Indexes follow the order the children had after any flattening; anything outside 0
            // to TermCount-1 throws.
            if (nTerm < 0 || nTerm >= m_listTerms.Count)
                throw new ArgumentOutOfRangeException("nTerm");

            return m_listTerms[nTerm];
        }

        /// <summary>
        /// Visits the children in their stored order. A child returning false ends the loop, so its
        /// later siblings are not visited.
        /// </summary>
        protected void AcceptForTerms(IQueryTermVisitor visitor)
        {
            foreach(QueryTerm term in m_listTerms)
            {   
                // give the visitor an opportunity to avoid visiting other terms
                if(!term.Accept(visitor))
                {
                    break;
                }
            }
        }

        #endregion

        #region Fields

        private readonly List<QueryTerm> m_listTerms;

        #endregion
    }

    public abstract class ExtensionQueryTerm : PostingQueryTerm
    {
        /// <summary>
        /// Name and data are stored as given, with no null checks.
        /// </summary>
        public ExtensionQueryTerm(string name, string data, IEnumerable<QueryTermFields> fields, IEnumerable<QueryTermMarkup> markup)
            : base(fields, markup)
        {
            m_name = name;
            m_data = data;
        }

        /// <summary>
        /// Sealed so every extension subclass dispatches through the same Visit overload for
        /// ExtensionQueryTerm; visitors tell the kinds apart by type.
        /// </summary>
        public sealed override bool Accept(IQueryTermVisitor visitor)
        {
            return visitor.Visit(this);
        }
        public string Name { get { return m_name; } }
        public string Data { get { return m_data; } }
        private readonly string m_name;
        private readonly string m_data;
    }

    public sealed class LabelExtensionQueryTerm : ExtensionQueryTerm
    {
        /// <summary>
        /// The pattern is stored without a null check, so Pattern can be null.
        /// </summary>
        public LabelExtensionQueryTerm(string name, string data, Sytato.DataTypes.Specific.LabelReferencePattern pattern, IEnumerable<QueryTermFields> fields, IEnumerable<QueryTermMarkup> markup)
            : base(name, data, fields, markup)
        {
            m_pattern = pattern;
        }

        public Sytato.DataTypes.Specific.LabelReferencePattern Pattern
        {
            get
            {
                return m_pattern;
            }
        }

        private readonly Sytato.DataTypes.Specific.LabelReferencePattern m_pattern;
    }

    public sealed class RawExtensionQueryTerm : ExtensionQueryTerm
    {
        /// <summary>
        /// Name is taken from nameTerm.Text, so a null nameTerm fails before this body runs. The
        /// child terms are kept in a read-only collection.
        /// </summary>
        public RawExtensionQueryTerm(TextQueryTerm nameTerm, string data, IEnumerable<QueryTerm> terms, IEnumerable<QueryTermFields> fields, IEnumerable<QueryTermMarkup> markup)
            : base(nameTerm.Text, data, fields, markup)
        {
            m_nameTerm = nameTerm;
            m_terms = terms.ToReadOnlyCollection();
        }

        public ReadOnlyCollection<QueryTerm> Terms
        {
            get
            {
                return m_terms;
            }
        }

        public TextQueryTerm NameTerm
        {
            get
            {
                return m_nameTerm;
            }
        }

        private readonly TextQueryTerm m_nameTerm;
        private readonly ReadOnlyCollection<QueryTerm> m_terms;
    }

    public sealed class MultiQueryTerm : MultiQueryTermBase
    {
        /// <summary>
        /// Nested MultiQueryTerm children are merged into this one, so these terms never contain
        /// another MultiQueryTerm directly.
        /// </summary>
        public MultiQueryTerm(IEnumerable<QueryTerm> collTerms)
            : base(CollapseNested<MultiQueryTerm>(collTerms))
        {
        }

        public override bool Accept(IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // A false result from VisitEnter skips all children. VisitLeave is still called, and
            // its result is what the parent sees.
            if (visitor.VisitEnter(this))
            {
                AcceptForTerms(visitor);
            }

            return visitor.VisitLeave(this);
        }
    }

    public sealed class AndQueryTerm : MultiQueryTermBase
    {
        /// <summary>
        /// Unlike MultiQueryTerm, nested AndQueryTerm children are kept as they are and not
        /// flattened.
        /// </summary>
        public AndQueryTerm(IEnumerable<QueryTerm> terms)
            : base(terms)
        {
        }

        public override bool Accept([NotNull] IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            if (visitor.VisitEnter(this))
            {
                AcceptForTerms(visitor);
            }

            return visitor.VisitLeave(this);
        }
    }

    public sealed class IntersectsQueryTerm : MultiQueryTermBase
    {
        /// <summary>
        /// Children are kept as given, with no flattening of nested terms.
        /// </summary>
        public IntersectsQueryTerm(IEnumerable<QueryTerm> terms)
            : base(terms)
        {
        }

        public override bool Accept([NotNull] IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            if (visitor.VisitEnter(this))
            {
                AcceptForTerms(visitor);
            }

            return visitor.VisitLeave(this);
        }
    }

    public sealed class PhraseQueryTerm : MultiQueryTermBase
    {
        /// <summary>
        /// The order of the children is kept, and nested terms are not flattened. The origin is
        /// stored as given.
        /// </summary>
        public PhraseQueryTerm(PhraseOrigin origin, IEnumerable<QueryTerm> collTerms)
            : base(collTerms)
        {
            m_origin = origin;
        }

        public override bool Accept(IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            if (visitor.VisitEnter(this))
            {
                AcceptForTerms(visitor);
            }

            return visitor.VisitLeave(this);
        }

        public PhraseOrigin Origin
        {
            get
            {
                return m_origin;
            }
        }

        private readonly PhraseOrigin m_origin;
    }

    public sealed class AndEqualsQueryTerm : MultiQueryTermBase
    {
        /// <summary>
        /// Nested AndEqualsQueryTerm children are flattened into this term, the same way
        /// MultiQueryTerm flattens its own type.
        /// </summary>
        public AndEqualsQueryTerm(IEnumerable<QueryTerm> collTerms)
            : base(CollapseNested<AndEqualsQueryTerm>(collTerms))
        {
        }

        /// <summary>
        /// The cast makes the call bind to the sequence constructor rather than back to this params
        /// constructor.
        /// </summary>
        public AndEqualsQueryTerm(params QueryTerm[] terms)
            : this((IEnumerable<QueryTerm>) terms)
        {
        }

        public override bool Accept(IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            if (visitor.VisitEnter(this))
            {
                AcceptForTerms(visitor);
            }

            return visitor.VisitLeave(this);
        }
    }

    public sealed class NotEqualsQueryTerm : MultiQueryTermBase
    {
        /// <summary>
        /// Children are kept as given, with no flattening of nested NotEqualsQueryTerm terms.
        /// </summary>
        public NotEqualsQueryTerm(IEnumerable<QueryTerm> collTerms)
            : base(collTerms)
        {
        }

        public override bool Accept(IQueryTermVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            if (visitor.VisitEnter(this))
            {
                AcceptForTerms(visitor);
            }

            return visitor.VisitLeave(this);
        }
    }
}
