/*
 * Turns a grouped query token holding a data type reference into a reference query term, or into a
 * plain text term when it cannot be parsed, and offers completion contexts while the user types
 * it. ParseReference first tries every default parseable data type. If no candidate reaches the
 * score threshold, it then tries a data type named by the leading word, and with hidden UI on it
 * finally tries a serialized form after "#". TryParseReference runs each format info on the whole
 * text and again after a leading match operator from s_operators, so one input can yield several
 * scored candidates. GetCompleterContexts reuses these helpers but emits contexts only when no
 * candidate scores at or above the threshold.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.SearchEngine.Parser
{
	internal sealed class DataTypeReferenceTermQueryExpression : TermQueryExpression
	{
		public DataTypeReferenceTermQueryExpression(QueryToken token)
			: base(token)
		{
			// The cast throws if the token is not a GroupedQueryToken; both public methods read
			// its first sub-token and HasImpliedEnd from this field.
			m_tokenDataTypeReference = (GroupedQueryToken) token;
		}

		public override ReadOnlyCollection<CompleterContext> GetCompleterContexts(QueryParserSettings settings)
		{
			var tokens = m_tokenDataTypeReference.GetTokens();
			Verify.IsTrue(tokens.Any());
			var reference = tokens[0].QuerySegment.ToString();
			var querySegment = QuerySegment;
			var contexts = new List<CompleterContext>();

			// Without an implied end, a reference that already parses with a high score suppresses
			// all completions below; with an implied end, parsing is skipped and completions are
			// always produced.
			var addComplimentaryContext = !m_tokenDataTypeReference.HasImpliedEnd;

			// retrieve the format info
			ReadOnlyCollection<ISearchDataTypeFormatInfo> extractedFormatInfos;
			string dataTypeAlias;
			DataType dataType;
			string referenceText;
			// Splits off a leading data type name, so "bible john 3:16" gives alias "bible" and
			// referenceText "john 3:16"; with no recognized name the alias stays null and
			// referenceText is the whole reference.
			GetFormatInfosFromDataTypeAndReference(reference, settings, out extractedFormatInfos, out dataTypeAlias,
				out dataType, out referenceText);

			var parsedReference = false;

			if (addComplimentaryContext)
			{
				// only show completions for the non-dataType containing reference
				// if either one parses the text to a value
				var parsedGenericTextReferences = ListUtility.CreateReadOnlyCollection<ScoredReferenceData>();
				// With no extracted format infos there is nothing to parse, so the empty candidate
				// list is kept.
				if (extractedFormatInfos.Count > 0)
					parsedGenericTextReferences = TryParseReference(extractedFormatInfos, referenceText, settings.Culture);

				ReadOnlyCollection<ISearchDataTypeFormatInfo> defaultInfos;
				var parsedDefaultReferences = ListUtility.CreateReadOnlyCollection<ScoredReferenceData>();
				// The default formats get the full reference, prefix included, while the extracted
				// formats above get only the text after the prefix.
				if (GetDefaultFormatInfos(settings, out defaultInfos))
				{
					parsedDefaultReferences = TryParseReference(defaultInfos, reference, settings.Culture);
				}

				// Only a score of at least c_maxScoreThreshold counts as parsed; lower-scoring
				// candidates still allow completions.
				if (parsedDefaultReferences.Any(x => x.Score >= c_maxScoreThreshold) ||
					parsedGenericTextReferences.Any(x => x.Score >= c_maxScoreThreshold))
					parsedReference = true;
			}

			if (!parsedReference)
			{
				string strippedText;
				DataTypeReferenceMatch? match;
				// trim whitespace from end to ensure match operators (such as "=" and "~") are stripped
				StripMatchOperator(reference.TrimEnd(Array.Empty<char>()), out match, out strippedText);

				// This first context carries no data type or alias, so its completions are not
				// tied to one type.
				contexts.Add(new DataTypeReferenceCompleterContext(null, null, match, strippedText, querySegment));

				// Data type name completions are added only for input without an operator and only
				// when the token has an implied end.
				if (!match.HasValue && !addComplimentaryContext)
				{
					// also show data type completions for non-dataType containing reference
					contexts.Add(new DataTypeCompleterContext(strippedText, querySegment));
				}

				if (dataTypeAlias != null)
				{
					// also show reference suggestions for non-datatype reference text
					DataTypeReferenceMatch? otherMatch;
					// referenceText is overwritten with its operator-stripped form, so "bible
					// =john 3:16" yields Equal and "john 3:16" for the recognized data type.
					StripMatchOperator(referenceText, out otherMatch, out referenceText);
					contexts.Add(new DataTypeReferenceCompleterContext(dataType, dataTypeAlias, otherMatch, referenceText, querySegment));
				}
			}

			return contexts.ToReadOnlyCollection();
		}

		/// <summary>
		/// Builds the term from the first sub-token; an unparseable reference falls back to a text
		/// term over the whole token segment with the same attributes.
		/// </summary>
		public override QueryTerm ConvertToQueryTerm(QueryParserSettings settings)
		{
			var tokens = m_tokenDataTypeReference.GetTokens();
			Verify.IsTrue(tokens.Any());

			DataTypeReference dataTypeReference;
			DataTypeReferenceMatch? match;
			ParseReference(tokens[0].QuerySegment.ToString(), settings, out dataTypeReference, out match);

			if (dataTypeReference != null)
			{
				// A reference parsed without an operator has a null match, which defaults to
				// NarrowIntersect here.
				var actualMatch = match ?? DataTypeReferenceMatch.NarrowIntersect;
				var fields = GetFieldsFromAttributes();
				var markup = GetMarkupFromAttributes();
				return new DataTypeReferenceQueryTerm(dataTypeReference, actualMatch,
					settings.MatchEquivalentReferences, fields, markup);
			}
			else
			{
				return new TextTermQueryExpression(m_tokenDataTypeReference.QuerySegment, Attributes,
					m_tokenDataTypeReference.HasImpliedEnd).ConvertToQueryTerm(settings);
			}
		}

		/// <summary>
		/// Returns null for an empty list so callers can test one value for "no candidate";
		/// otherwise returns the candidate with the highest Score.
		/// </summary>
		static ScoredReferenceData GetBestScoredReferenceData(ReadOnlyCollection<ScoredReferenceData> references)
		{
			if (references.Count == 0)
				return null;

			return references.Max((left, right) => left.Score.CompareTo(right.Score));
		}

		/// <summary>
		/// Both outputs stay null when every strategy fails, and callers check reference for null.
		/// </summary>
		internal static void ParseReference(string strReference, QueryParserSettings settings, out DataTypeReference reference, out DataTypeReferenceMatch? match)
		{
			reference = null;
			match = null;

			// First try using the default format info
			ScoredReferenceData scoredReference = null;

			// first, try to parse the text as a reference using all of its display formats (this is the most common case).
			// Only try the match operators if the value is not unambiguously equal to the match.
			ReadOnlyCollection<ISearchDataTypeFormatInfo> formatInfos;
			if (GetDefaultFormatInfos(settings, out formatInfos))
			{
				scoredReference = GetBestScoredReferenceData(TryParseReference(formatInfos, strReference, settings.Culture));
			}

			// if no results or a non-perfect score, also try to parse using the provided datatype info (for inputs such as "bible john 3:16")
			if (scoredReference == null || scoredReference.Score < c_maxScoreThreshold)
			{
				// see if the reference begins with the name of one of the data recognized data types
				string dataTypeAlias;
				DataType dataType;
				string referenceText;
				// This prefixed attempt runs only when default parsing gave nothing or scored
				// below the threshold; its candidates are pooled with the earlier default one
				// (Prepend, then WhereNotNull drops a null), so the best score across both wins.
				if (GetFormatInfosFromDataTypeAndReference(strReference, settings, out formatInfos, out dataTypeAlias,
							out dataType, out referenceText))
				{
					// try to parse the reference into a DataTypeReference using the given datatype's formats
					scoredReference = GetBestScoredReferenceData(TryParseReference(formatInfos, referenceText, settings.Culture)
						.Prepend(scoredReference).WhereNotNull().ToReadOnlyCollection());
				}
				// The serialized form is tried only with hidden UI enabled and only if both
				// earlier attempts produced nothing.
				if (SearchEngineImpl.ShowHiddenUI && scoredReference == null)
				{
					scoredReference = TryParseReferenceAsInternalSerialization(strReference);
				}
			}

			if (scoredReference != null)
			{
				reference = scoredReference.Reference;
				match = scoredReference.Match;
			}
		}

		static bool GetDefaultFormatInfos(QueryParserSettings settings, out ReadOnlyCollection<ISearchDataTypeFormatInfo> formatInfos)
		{
			// Uses the settings' ParseableDataTypes when set, else every registered type that is
			// neither generic nor hidden; either way, label types and types that cannot parse are
			// dropped below.
			var dataTypes = settings.ParseableDataTypes ?? DataTypeManager.Instance.DataTypes.Values.Where(dt =>
								!dt.IsGeneric && !dt.IsHidden);
			formatInfos = dataTypes
				.Where(dt => dt.CanParse && !(dt is LabelDataType))
				.SelectMany(GetFormatInfos)
				.ToReadOnlyCollection();

			// Returns false when no format info remains, and callers then skip default parsing.
			return formatInfos.Count > 0;
		}

		static bool GetFormatInfosFromDataTypeAndReference(string reference, QueryParserSettings settings,
			out ReadOnlyCollection<ISearchDataTypeFormatInfo> formatInfos, out string dataTypeAlias,
			out DataType dataType, out string referenceText)
		{
			formatInfos = ListUtility.CreateReadOnlyCollection<ISearchDataTypeFormatInfo>();
			dataTypeAlias = null;
			dataType = null;
			referenceText = reference;

			// see if the reference begins with the name of one of the data recognized data types
			var regex = new System.Text.RegularExpressions.Regex(@"^([\w+-]+)\s*");
			var re = regex.Match(reference);
			if (re.Success)
			{
				var strPrefix = re.Groups[1].Value;
				ISearchDataTypeFormatInfo extractedFormatInfo;
				// Custom format infos from settings are checked first; a prefix matches one of
				// their aliases case-insensitively in the settings culture.
				if (settings.CustomDataTypeFormatInfos.EmptyIfNull()
						.TryFirst(x => x.GetAliases(settings.Culture).Contains(strPrefix, settings.Culture.StringComparerIgnoreCase), out extractedFormatInfo))
				{
					formatInfos = ListUtility.CreateReadOnlyCollection(extractedFormatInfo);
					dataType = extractedFormatInfo.DataType;
				}
				else
				{
					DataType foundDataType;
					// Otherwise the prefix is looked up as a data type key, then as an alias; a
					// found type that cannot parse is ignored.
					if (!DataTypeManager.Instance.DataTypes.TryGetValue(strPrefix, out foundDataType))
						foundDataType = DataTypeManager.Instance.FindDataTypeByAlias(strPrefix);
					if (foundDataType != null && foundDataType.CanParse)
					{
						dataType = foundDataType;
						formatInfos = GetFormatInfos(foundDataType).ToReadOnlyCollection();
					}
				}

				// Alias and shortened text are set only when a data type was recognized, so an
				// unknown first word leaves the whole reference intact.
				if (dataType != null)
				{
					dataTypeAlias = strPrefix;
					referenceText = reference.Substring(re.Length);
				}
			}

			// A recognized type whose format list is empty still sets the out values but returns
			// false.
			return !formatInfos.IsNullOrEmpty();
		}

		static ReadOnlyCollection<ScoredReferenceData> TryParseReference(IEnumerable<ISearchDataTypeFormatInfo> formatInfos, string referenceText, Culture culture)
		{
			var results = new List<ScoredReferenceData>();

			// Each format info can add up to two candidates: one for the full text with a null
			// match, and one after a leading operator.
			foreach (var formatInfo in formatInfos)
			{
				// first attempt to parse without an operator (entire string text to a reference)
				var scoredReference = QueryParser.TryParseReference(formatInfo, referenceText, culture);
				if (scoredReference != null)
					results.Add(new ScoredReferenceData(scoredReference, null));

				// second, try to parse a reference with an operator (i.e. ~mat 5:3)
				var scoredOperatorReference = TryParseReferenceWithoutOperator(formatInfo, referenceText, culture);
				if (scoredOperatorReference != null)
					results.Add(scoredOperatorReference);
			}

			return results.ToReadOnlyCollection();
		}

		/// <summary>
		/// Parses the text that follows a leading operator, trying operators in s_operators order;
		/// the first whose remainder parses wins, and null is returned when none applies.
		/// </summary>
		static ScoredReferenceData TryParseReferenceWithoutOperator(ISearchDataTypeFormatInfo formatInfo, string text, Culture culture)
		{
			ScoredReferenceData scoredReference = null;

			// check rest of query begins with a match operator
			foreach (var op in s_operators)
			{
				// Matching is ordinal and case-sensitive, and word operators end in a space, so
				// "subsetjohn" is not treated as an operator.
				if (text.StartsWith(op.Text, StringComparison.Ordinal))
				{
					// try to parse the string after the operator into a DataTypeReference
					var partialReferenceText = text.Substring(op.Text.Length).TrimStart(Array.Empty<char>());
					var scoredPartialReference = QueryParser.TryParseReference(formatInfo, partialReferenceText, culture);
					if (scoredPartialReference != null)
					{
						scoredReference = new ScoredReferenceData(scoredPartialReference, op.Match);
						break;
					}
				}
			}

			return scoredReference;
		}

		/// <summary>
		/// An empty operator mapped to NarrowIntersect is tried first, so text with no operator
		/// still qualifies; the remainder must start with "#", and the text after it goes to
		/// DataTypeUtility.TryLoadReference.
		/// </summary>
		static ScoredReferenceData TryParseReferenceAsInternalSerialization(string text)
		{
			ScoredReferenceData scoredReference = null;

			// check rest of query begins with a match operator
			foreach (var op in new[] { new Operator("", DataTypeReferenceMatch.NarrowIntersect) }.Concat(s_operators))
			{
				if (text.StartsWith(op.Text, StringComparison.Ordinal))
				{
					// try to parse the string after the operator into a DataTypeReference
					var partialReferenceText = text.Substring(op.Text.Length).TrimStart(Array.Empty<char>());
					if (partialReferenceText.StartsWithOrdinal("#"))
					{
						DataTypeReference reference;
						if ((reference = Sytato.DataTypes.DataTypeUtility.TryLoadReference(partialReferenceText.Substring(1))) != null)
						{
							// A successful load gets a fixed score of 100, which is above
							// c_maxScoreThreshold.
							scoredReference = new ScoredReferenceData(reference, 100, op.Match);
							break;
						}
					}
				}
			}

			return scoredReference;
		}

		/// <summary>
		/// Takes the first operator in s_operators order that prefixes the text; with none, match
		/// is null and strippedText is the text unchanged.
		/// </summary>
		static void StripMatchOperator(string text, out DataTypeReferenceMatch? match, out string strippedText)
		{
			match = null;
			strippedText = text;
			foreach (Operator op in s_operators)
			{
				if (text.StartsWith(op.Text, StringComparison.Ordinal))
				{
					strippedText = text.Substring(op.Text.Length).TrimStart(Array.Empty<char>());
					match = op.Match;
					break;
				}
			}
		}

		static IEnumerable<ISearchDataTypeFormatInfo> GetFormatInfos(DataType dataType)
		{
			// The Bible data type expands into one format info per type returned for parsing, so a
			// "bible" prefix tries all of them; any other type yields a single format info.
			if (dataType == CommonBibleDataTypes.Bible)
				return BibleDataTypeUtility.GetBibleDataTypesForParsing().Select(dt => new SearchDataTypeFormatInfo(dt));

			return new SearchDataTypeFormatInfo(dataType).Enumerate();
		}

		/// <summary>
		/// At or above this score a candidate ends parsing early and suppresses completions.
		/// </summary>
		private const int c_maxScoreThreshold = 80;

		private sealed class Operator
		{
			public readonly string Text;
			public readonly DataTypeReferenceMatch Match;

			public Operator(string strText, DataTypeReferenceMatch match)
			{
				Text = strText;
				Match = match;
			}
		}

		/// <summary>
		/// Pairs a parsed reference and its score with the operator's match kind, which is null
		/// when no operator preceded it.
		/// </summary>
		private sealed class ScoredReferenceData
		{
			public ScoredReferenceData(ScoredReference reference, DataTypeReferenceMatch? match)
				: this(reference.Reference, reference.Score, match)
			{
			}

			public ScoredReferenceData(DataTypeReference reference, int score, DataTypeReferenceMatch? match)
			{
				m_reference = reference;
				m_score = score;
				m_match = match;
			}

			public DataTypeReference Reference { get { return m_reference; } }
			public int Score { get { return m_score; } }
			public DataTypeReferenceMatch? Match { get { return m_match; } }

			readonly DataTypeReference m_reference;
			readonly int m_score;
			readonly DataTypeReferenceMatch? m_match;
		}

		/// <summary>
		/// Several spellings map to one match kind; word operators end in a space, so "greater-than
		/// " does not prefix "greater-than-equal ", and the first matching entry is unambiguous.
		/// </summary>
		private static readonly Operator[] s_operators = new[]
			{
				new Operator("=", DataTypeReferenceMatch.Equal),
				new Operator("equal ", DataTypeReferenceMatch.Equal),
				new Operator("equals ", DataTypeReferenceMatch.Equal),
				new Operator("~", DataTypeReferenceMatch.NarrowIntersect),
				new Operator("intersect ", DataTypeReferenceMatch.Intersect),
				new Operator("intersects ", DataTypeReferenceMatch.Intersect),
				new Operator("subset ", DataTypeReferenceMatch.Subset),
				new Operator("superset ", DataTypeReferenceMatch.Superset),
				new Operator("greater ", DataTypeReferenceMatch.GreaterThan),
				new Operator("greater-than ", DataTypeReferenceMatch.GreaterThan),
				new Operator("greater-than-equal ", DataTypeReferenceMatch.GreaterThanEqual),
				new Operator("less ", DataTypeReferenceMatch.LessThan),
				new Operator("less-than ", DataTypeReferenceMatch.LessThan),
				new Operator("less-than-equal ", DataTypeReferenceMatch.LessThanEqual),
			};

		private readonly GroupedQueryToken m_tokenDataTypeReference;
	}
}
