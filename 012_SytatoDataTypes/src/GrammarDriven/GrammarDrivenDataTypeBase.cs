#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Logging;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using Wintellect.PowerCollections;
using At = System.Collections.Generic.KeyValuePair<string, int>;

#endregion

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Provides a base class for Standard Data Types that use a LALR(1) grammar description
	/// to parse data.
	/// </summary>
	public abstract class GrammarDrivenDataTypeBase : NumericHierarchyDataTypeBase
	{
		#region Fields

		private static readonly Logger Log = LogManager.GetLogger("GrammarPathLogger");
		private static readonly object s_lockGrammars = new object();
		private static readonly Dictionary<string, Dictionary<string, Terminal<string, GrammarParsingResult>>> s_dictCultureMatchStringTerminals =
			new Dictionary<string, Dictionary<string, Terminal<string, GrammarParsingResult>>>();

		private readonly Dictionary<ParseType, Dictionary<LanguageName, Dictionary<string, IProductionElement<string, GrammarParsingResult>>>>
			m_dictProductionElements = new Dictionary<ParseType, Dictionary<LanguageName, Dictionary<string, IProductionElement<string, GrammarParsingResult>>>>();

		private readonly object m_lockGrammars = new object();
		
		private static readonly Dictionary<ValueScore, Func<IList<GrammarParsingResult>, GrammarParsingResult>>
			s_dictTitleTableProductionFunction = new Dictionary<ValueScore, Func<IList<GrammarParsingResult>, GrammarParsingResult>>();
		
		/// <summary>
		/// Key for the shared title-table delegates. Equality and hash both include whether a value
		/// is present, so a missing value and 0 are distinct keys.
		/// </summary>
		private struct ValueScore : IEquatable<ValueScore>
		{
			#region Fields

			private readonly int? m_value;
			private readonly int m_maxScore;

			#endregion

			#region Con-/Destructors

			public ValueScore(int? value, int maxScore)
			{
				m_value = value;
				m_maxScore = maxScore;
			}

			#endregion

			#region IEquatable<ValueScore> Members

			public bool Equals(ValueScore other)
			{
				return m_value == other.m_value &&
				       m_maxScore == other.m_maxScore;
			}

			#endregion

			#region Object Overrides

			public override bool Equals(object obj)
			{
				return obj is ValueScore && Equals((ValueScore) obj);
			}

			public override int GetHashCode()
			{
				return HashCodeUtility.CombineHashCodes(m_value.HasValue ? 1 : 0, m_value ?? 0, m_maxScore);
			}

			#endregion
		}

		/// <summary>
		/// TryParse gates the match, so a token outside int range fails to match instead of making
		/// int.Parse throw in the factory.
		/// </summary>
		private static readonly Terminal<string, GrammarParsingResult> c_arabic = new Terminal<string, GrammarParsingResult>(
			str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
			str => int.TryParse(str, out int test), "arabic");

		/// <summary>
		/// The case test keeps mixed-case tokens out, and a 0 from ToInteger counts as no match.
		/// Roman terminals use culture-sensitive casing, while letter terminals use invariant
		/// casing.
		/// </summary>
		private static readonly Terminal<string, GrammarParsingResult> c_upperRoman = new Terminal<string, GrammarParsingResult>(
			str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.UpperRoman, NumericValue = RomanNumerals.ToInteger(str) },
			str => str == str.ToUpper() && RomanNumerals.ToInteger(str) != 0, "upper-roman");

		private static readonly Terminal<string, GrammarParsingResult> c_lowerRoman = new Terminal<string, GrammarParsingResult>(
			str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerRoman, NumericValue = RomanNumerals.ToInteger(str) },
			str => str == str.ToLower() && RomanNumerals.ToInteger(str) != 0, "lower-roman");

		/// <summary>
		/// A token matches when any one character is whitespace, and an empty token never matches.
		/// Tab, CR and LF are listed because Unicode classifies them as control characters, not
		/// separators.
		/// </summary>
		private static readonly Terminal<string, GrammarParsingResult> c_whitespace = new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str),
			str =>
			{
				foreach (char c in str)
				{
					switch (c)
					{
						case '\t':
						case '\r':
						case '\n':
							return true;

						default:
							if (UnicodeUtility.GetCharacterClassFromCategory(CharUnicodeInfo.GetUnicodeCategory(c)) == UnicodeCharacterClass.whiteSpace)
								return true;

							break;
					}
				}
				return false;
			}, "ws");

		/// <summary>
		/// Letter numerals are one or two characters long, and 0 from ToInteger counts as no match.
		/// </summary>
		private static readonly Terminal<string, GrammarParsingResult> c_upperLetter = new Terminal<string, GrammarParsingResult>(
			str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.UpperLetter, NumericValue = AlphabeticNumerals.ToInteger(str) },
			str => str.Length <= 2 && str == str.ToUpperInvariant() && AlphabeticNumerals.ToInteger(str) != 0, "upper-letter");

		private static readonly Terminal<string, GrammarParsingResult> c_lowerLetter = new Terminal<string, GrammarParsingResult>(
			str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerLetter, NumericValue = AlphabeticNumerals.ToInteger(str) },
			str => str.Length <= 2 && str == str.ToLowerInvariant() && AlphabeticNumerals.ToInteger(str) != 0, "lower-letter");

		#endregion

		#region Properties

		/// <summary>
		/// Gets an array of row strings used for the start hierarchy.
		/// </summary>
		protected abstract string[] StartHierarchy { get; }

		/// <summary>
		/// Gets an array of row strings used for the end hierarchy.
		/// </summary>
		protected abstract string[] EndHierarchy { get; }

		/// <summary>
		/// Gets list of field names and whether they are linked between the beginning and ending anchor points of a reference.
		/// </summary>
		protected virtual string[] LinkedFields => new string[0];

		/// <summary>
		/// Gets a list of field names whose contents must be the same for the beginning and ending anchor points of a reference.
		/// </summary>
		protected virtual string[] ConsistentFields => new string[0];

		/// <summary>
		/// Gets a "arabic" terminal symbol that matches Arabic numbers.
		/// </summary>
		protected static Terminal<string, GrammarParsingResult> ArabicNumber => c_arabic;

		/// <summary>
		/// Gets a "upper-roman" terminal symbol that matches upper-case Roman numbers.
		/// </summary>
		protected static Terminal<string, GrammarParsingResult> UpperRomanNumber => c_upperRoman;

		/// <summary>
		/// Gets a "lower-roman" terminal symbol that matches lower-case Roman numbers.
		/// </summary>
		protected static Terminal<string, GrammarParsingResult> LowerRomanNumber => c_lowerRoman;

		/// <summary>
		/// Gets a "ws" terminal symbol that matches whitespace.
		/// </summary>
		protected static Terminal<string, GrammarParsingResult> Whitespace => c_whitespace;

		/// <summary>
		/// Gets a "upper-letter" terminal symbol that matches upper-case letter numbers.
		/// </summary>
		protected static Terminal<string, GrammarParsingResult> UpperLetterNumber => c_upperLetter;

		/// <summary>
		/// Gets a "lower-letter" terminal symbol that matches lower-case letter numbers.
		/// </summary>
		protected static Terminal<string, GrammarParsingResult> LowerLetterNumber => c_lowerLetter;

		#endregion

		#region Con-/Destructors

		/// <summary>
		/// Primary constructor.
		/// </summary>
		/// <param name="strName">The human-readable name of the data type.</param>
		protected GrammarDrivenDataTypeBase(string strName)
			: base(strName)
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Attempts to convert the provided human-readable reference string to a <see cref="T:Sytato.DataTypes.NumericHierarchyReference"/> object.
		/// </summary>
		/// <param name="strText">The human-readable reference string to parse.</param>
		/// <param name="infoCulture">The culture information necessary for parsing the human-readable
		/// reference string.</param>
		/// <param name="context">The context in which the current string is to be parsed.
		/// This allows parsing algorithms to retrieve useful information about how a particular data
		/// type should parse a string if a previous data type had already parsed the same string and
		/// some or all of a reference had already been resolved in the parsing process.</param>
		/// <param name="settings">The settings to use while parsing the string.</param>
		/// <param name="nScore">A number between 0 and 100, inclusive, that indicates the confidence
		/// that the return value accurately represents the reference from <paramref name="strText"/>.
		/// If the result is unknown, it is valid to provide zero for the score.</param>
		/// <returns>A <see cref="T:Sytato.DataTypes.NumericHierarchyReference"/> object parsed from
		/// <paramref name="strText"/> if successful; <c>null</c> otherwise.</returns>
		protected sealed override NumericHierarchyReference ParseStandardReferenceCore(string strText,
			StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			// Tokenize the input string
			IList<string> tokens = StringToken.Tokenize(strText);

			Log.Debug("Parsing \"{0}\" with the {1} data type.", strText, Name);

			// Perform parsing
			IEnumerable<ParsingResult<GrammarParsingResult>> parseResults = GetGrammar(infoCulture, ParseType.Parse, context).TryAccept(tokens);

			// Convert parse results to reference/score pairs
			var solutions = parseResults.Select(result =>
			{
				// A result counts only when the grammar accepted every token without failure.
				// Anything else scores 0.
				if ((result.FailurePosition != null) ||
				    (result.Accepted != tokens.Count))
				{
					return new { Reference = (NumericHierarchyReference) null, Score = 0 };
				}

				// Create default setting providers.
				int[] anDefaults = new int[StartHierarchy.Length];
				// Defaults for omitted leading rows come from the context's end point, row by row,
				// and are 0 without a context. The context end point must not hold more values
				// than StartHierarchy has rows.
				if (context is NumericHierarchyReference reference)
					EnumerableUtility.ForEach(reference.EndPoint.Values, (nValue, nIndex) =>
					{
						anDefaults[nIndex] = nValue;
					});
				
				// Helper function
				Func<string, int?> fnGetValueOrContextDefault = str => result.Result.Fields.GetValueOrDefault(str).IfNotNull(field => (int?) field.NumericValue);
				
				// Get start and end field value arrays
				int[] anStartFields =
					EnumerableUtility.TrimEndWhere(StartHierarchy.Select(fnGetValueOrContextDefault), n => n == null)
					                 .Select((nValue, nIndex) => nValue ?? anDefaults[nIndex]).ToArray();
				// Trailing rows the text omits are trimmed rather than defaulted, so only interior
				// gaps use defaults. Example with context end point [2, 9]: fields [null, 5] give
				// [2, 5], and fields [4, null] give [4]. Missing end rows copy the start's row,
				// and rows past the start's length become 0. So start [2, 3] with end fields
				// [null, 22] gives end [2, 22].
				int[] anEndFields =
					EnumerableUtility.TrimEndWhere(EndHierarchy.Select(fnGetValueOrContextDefault), n => n == null)
					                 .Select((nValue, nIndex) => nValue ?? (nIndex < anStartFields.Length ? anStartFields[nIndex] : 0)).ToArray();

				// Deal with natural ranges like "2:3-22"
				AdjustNaturalRanges(result.Result, anStartFields, anEndFields);

				// Create NumericHierarchyReference object from the resulting value and end value.
				if (!TryCreateReference(anStartFields, out NumericHierarchyReferencePoint start))
					return new { Reference = (NumericHierarchyReference) null, Score = 0 };

				// An empty end array means the text held no end rows, so the reference is the
				// start point alone.
				NumericHierarchyReferencePoint end;
				if (anEndFields.Length != 0)
				{
					if (!TryCreateReference(anEndFields, out end))
						return new { Reference = (NumericHierarchyReference) null, Score = 0 };
				}
				else
					end = null;

				NumericHierarchyReference reference2;
				if (end != null)
				{
					if (!TryCreateReferenceRange(start, end, out NumericHierarchyReferenceRange range))
						return new { Reference = (NumericHierarchyReference) null, Score = 0 };

					reference2 = range;
				}
				else reference2 = start;

				// A result without a MaxScore counts as full confidence, 100.
				return new { Reference = reference2, Score = result.Result.MaxScore ?? 100 };
			}).ToList();

			// Return the highest-scoring result.
			int nHighestScore = solutions.Max(solution => solution.Score);
			// Ties go to the earliest result in TryAccept order. Failed results carry a null
			// reference, so a best score of 0 yields null.
			NumericHierarchyReference referenceResult = solutions
				.FirstOrDefault(solution => solution.Score == nHighestScore).IfNotNull(solution => solution.Reference);
			
			Log.Debug("Finished");

			nScore = nHighestScore;
			return referenceResult;
		}

		/// <summary>
		/// Adjust any natural ranges
		/// </summary>
		/// <remarks>
		/// b/34105
		/// </remarks>
		/// <param name="result">Parse result</param>
		/// <param name="anStartFields">Start</param>
		/// <param name="anEndFields">End</param>
		private void AdjustNaturalRanges(GrammarParsingResult result, int[] anStartFields, int[] anEndFields)
		{
			// Widening applies only under all of these conditions. Start and end have the same
			// number of rows. Both last rows are present in the parse result's fields, so they
			// were not filled from defaults, and both are Arabic. Both values are non-zero, since
			// Log10(0) is negative infinity. All higher rows match. The end's last value has fewer
			// digits than the start's. The end array is changed in place, and callers read it
			// afterwards.
			int startIndexOfLastStart = anStartFields.Length - 1;
			int startIndexOfLastEnd = anEndFields.Length - 1;
			int startLastStartValue = startIndexOfLastStart != -1 ? anStartFields[startIndexOfLastStart] : 0;
			int startLastEndValue = startIndexOfLastEnd != -1 ? anEndFields[startIndexOfLastEnd] : 0;

			// Treat like right-side ranges. Only apply natural ranges when lengths are the same for start and end references, and they are Arabic.
			//	And, all but the last value are equal
			//	And, the numer of Arabic digits in the start value is greater than the last value
			//
			// ex- 2:22-3
			//		2 - 3
			//		22 - 1
			//
			//	fourth-level natural start value> 7
			//	fourth-level natural end value> 15
			//	third-level natural start> 2
			//	third-level natural end> 2
			//	second-level natural start> 22
			//	second-level natural end> 3
			if (anStartFields.Length == anEndFields.Length && anStartFields.Length != 0 &&
			    result.Fields.ContainsKey(StartHierarchy[startIndexOfLastStart]) && result.Fields.ContainsKey(EndHierarchy[startIndexOfLastStart]) &&
			    result.Fields[StartHierarchy[startIndexOfLastStart]].NumberStyle == NumberStyle.Arabic && 
			    result.Fields[EndHierarchy[startIndexOfLastEnd]].NumberStyle == NumberStyle.Arabic &&
			    startLastStartValue != 0 && startLastEndValue != 0 &&
			    Math.Floor(Math.Log10(startLastStartValue)) > Math.Floor(Math.Log10(startLastEndValue)) &&
			    AllButLastFieldAreEqual(anStartFields, anEndFields))
			{
				// Widens a shortened last end value by borrowing the start value's higher digits.
				// Example: start 22 and end 3. The end has one digit, so the divisor is 10, and 22
				// % 10 = 2. The end becomes 3 + (22 - 2) = 23. With start 123 and end 45 the
				// divisor is 100, and the end becomes 45 + (123 - 23) = 145.
				double tenToPowerOf = (int)Math.Pow(10, 1 + Math.Floor(Math.Log10(startLastEndValue)));
				int parseStartLeft = startLastStartValue % (int)tenToPowerOf;
				anEndFields[startIndexOfLastEnd] += startLastStartValue - parseStartLeft;
			}
		}

		/// <summary>
		/// True when every row except the last matches. A start of length 0 or 1 always passes.
		/// Only the first Length - 1 end entries are read, which the caller's equal-length check
		/// guarantees exist.
		/// </summary>
		private static bool AllButLastFieldAreEqual(int[] anStartFields, int[] anEndFields)
		{
			for (int i = 0; i < (anStartFields.Length - 1); i++)
			{
				if (anStartFields[i] != anEndFields[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// Attempts to convert the human-readable reference strings in the provided
		/// <see cref="T:System.String"/> to <see cref="T:Sytato.DataTypes.NumericHierarchyReference"/>
		/// objects.
		/// </summary>
		/// <param name="strText">The <see cref="T:System.String"/> that contains
		/// human-readable references to parse.</param>
		/// <param name="infoCulture">The culture information necessary for parsing the human-readable reference string.</param>
		/// <param name="context">The context in which the current string is to be parsed.  This
		/// allows parsing algorithms to retrieve useful information about how a particular data type
		/// should parse a string if a previous data type had already parsed the same string and
		/// some or all of a reference had already been resolved in the parsing process.</param>
		/// <param name="settings">The settings to use while parsing the string.</param>
		/// <returns>A <see cref="T:Sytato.DataTypes.ParsedReferenceCollection"/> containing
		/// the references parsed from <paramref name="strText"/> and their associated scores
		/// if successful; <see cref="ParsedReferenceCollection.Empty"/> otherwise.</returns>
		protected sealed override ParsedReferenceCollection ParseStandardReferencesCore(string strText, StandardDataTypeCultureInfo infoCulture,
			object context, StandardDataTypeParseSettings settings)
		{
			// Tokenize the input string
			IList<string> tokens = StringToken.Tokenize(strText);

			Log.Debug("Multi-parsing \"{0}\" with the {1} data type.", strText, Name);

			// Perform multi-parsing
			IEnumerable<ParsingResult<GrammarParsingResult>> parseResults = GetGrammar(infoCulture, ParseType.MultiParse, context).TryAccept(tokens);

			// Convert parse results to ParsedReference objects
			List<ParsedReferenceCollection> parsedReferenceCollections = parseResults.Select(result =>
			{
				// Check for true failure
				if ((result.FailurePosition != null) ||
				    (result.Accepted != tokens.Count))
					return null;

				// Create default setting providers
				var dictDefaults = new Dictionary<string, int>();
				// Defaults are keyed by StartHierarchy row name and carry forward through the
				// sequence. Each reference's start, then its end, overwrite them, so a later
				// reference that omits leading rows inherits them. Example: after a reference
				// ending at [2, 5], fields [null, 7] become [2, 7].
				if (context is NumericHierarchyReference referenceContext)
					EnumerableUtility.ForEach(referenceContext.EndPoint.Values, (nValue, nIndex) =>
						dictDefaults[StartHierarchy[nIndex]] = nValue);
				
				int nPosition = 0;

				// The projection changes nPosition and dictDefaults, so each element must be
				// evaluated once and in sequence order. The result is enumerated twice, by Any and
				// then by ToList.
				LazyList<ParsedReference> parsedReferencesLazy = result.Result.AsSequence().Select(reference =>
				{
					// Helper function
					Func<string, int?> fnGetValueOrDefault = str => reference.Fields.GetValueOrDefault(str).IfNotNull(field => (int?) field.NumericValue);

					// Get start and end field value arrays
					int[] anStartFields =
						EnumerableUtility.TrimEndWhere(StartHierarchy.Select(fnGetValueOrDefault), n => n == null)
						                 .Select((nValue, nIndex) => nValue ?? dictDefaults.GetOrAddValue(StartHierarchy[nIndex])).ToArray();
					EnumerableUtility.ForEach(anStartFields.Select((nValue, nIndex) => new At(StartHierarchy[nIndex], nValue)),
						pair => dictDefaults[pair.Key] = pair.Value);
					int[] anEndFields =
						EnumerableUtility.TrimEndWhere(EndHierarchy.Select(fnGetValueOrDefault), n => n == null)
						                 .Select((nValue, nIndex) => nValue ?? (nIndex < anStartFields.Length ? anStartFields[nIndex] : 0)).ToArray();

					// Deal with natural ranges
					AdjustNaturalRanges(reference, anStartFields, anEndFields);
					// End values are stored under the StartHierarchy row names, so the next
					// reference's start defaults come from where this one ended.
					EnumerableUtility.ForEach(anEndFields.Select((nValue, nIndex) => new At(StartHierarchy[nIndex], nValue)),
						pair => dictDefaults[pair.Key] = pair.Value);
					
					// Package up the reference
					int nRefPos = nPosition;
					// Offsets add up each element's Original length. ReferenceStart is then added
					// relative to that element.
					nPosition += reference.Original.Length;

					// Create NumericHierarchyReference object from the resulting value and end value
					if (!TryCreateReference(anStartFields, out NumericHierarchyReferencePoint start))
						return null;
					
					NumericHierarchyReferencePoint end;
					if (anEndFields.Length != 0)
					{
						if (!TryCreateReference(anEndFields, out end))
							return null;
					}
					else
						end = null;

					NumericHierarchyReference numReference;
					if (end != null)
					{
						if (!TryCreateReferenceRange(start, end, out NumericHierarchyReferenceRange range))
							return null;
					
						numReference = range;
					}
					else
						numReference = start;

					return new ParsedReference(numReference, nRefPos + (reference.ReferenceStart ?? 0), reference.ReferenceLength ?? 0);
				}).ToLazyList();

				// A single unbuildable reference discards the whole sequence. The collection's
				// score is the lowest MaxScore in it, with 100 where unset.
				if (!parsedReferencesLazy.Any(reference => reference == null))
					return new ParsedReferenceCollection(parsedReferencesLazy.ToList(), result.Result.AsSequence().Min(r => r.MaxScore ?? 100));

				return null;
			}).Where(coll => coll != null).ToList();

			int? nMinRefs = parsedReferenceCollections.Min(coll => (int?) coll.Count);
			// Scores are capped at 61, so every collection scoring 61 or more ties, and the one
			// with the fewest references wins. Example: score 90 with 3 references and score 70
			// with 2 references pick the 2-reference collection. nMinRefs is taken over all
			// collections, so if the smallest collection scores under the cap, the second lookup
			// takes the first one that reaches it. No collections gives Empty.
			int nHighestScore = Math.Min(61, parsedReferenceCollections.Max(coll => (int?) coll.Score) ?? 0);

			ParsedReferenceCollection collectionResult = 
				parsedReferenceCollections.FirstOrDefault(coll => coll.Score >= nHighestScore && coll.Count == nMinRefs) ??
				parsedReferenceCollections.FirstOrDefault(coll => coll.Score >= nHighestScore) ??
				ParsedReferenceCollection.Empty;
			
			Log.Debug("Finished");
			return collectionResult;
		}

		/// <summary>
		/// Attempts to convert the first human-readable reference string in the provided 
		/// <see cref="T:System.String"/> to a <see cref="T:Sytato.DataTypes.NumericHierarchyReference"/>
		/// object starting at the specified location.
		/// </summary>
		/// <param name="strText">The <see cref="T:System.String"/> that contains human-readable
		/// references to parse.</param>
		/// <param name="nStartIndex">The index at which to start parsing the reference.</param>
		/// <param name="infoCulture">The culture information necessary for parsing the
		/// human-readable reference string.</param>
		/// <param name="context">The context in which the current string is to be parsed.  This
		/// allows parsing algorithms to retrieve useful information about how a particular data type
		/// should parse a string if a previous data type had already parsed the same string and
		/// some or all of a reference had already been resolved in the parsing process.</param>
		/// <returns>
		/// A <see cref="T:Sytato.DataTypes.ParsedReferenceCollection"/> containing the references
		/// detected in <paramref name="strText"/> and their score if successful,
		/// <see cref="ParsedReferenceCollection.Empty"/> otherwise.</returns>
		protected sealed override ParsedReferenceCollection DetectStandardReferencesCore(string strText, int nStartIndex,
			StandardDataTypeCultureInfo infoCulture, object context)
		{
			// Tokenize the input string
			IList<string> tokens = StringToken.Tokenize(strText.Substring(nStartIndex));

			Log.Debug("Detecting \"{0}\" with the {1} data type.", strText, Name);

			// Perform detection
			IEnumerable<ParsingResult<GrammarParsingResult>> detectResults = GetGrammar(infoCulture, ParseType.Detect, context).TryAccept(tokens);

			// Convert detect results to ParsedReference objects
			var parsedReferenceCollections =
				detectResults.Where(result => result.FailurePosition == null).Select(result =>
				{
					// Create default setting providers
					var dictDefaults = new Dictionary<string, int>();
					// nPosition starts at 0 on the substring taken at nStartIndex, so the reported
					// positions are relative to nStartIndex. nMatchedLength ends as the position
					// just past the last reference that was built.
					int nPosition = 0, nMatchedLength = 0;

					IEnumerable<ParsedReference> parsedReferencesLazy = result.Result.AsSequence().Select(reference =>
					{
						// Helper function
						Func<string, int?> fnGetValueOrDefault = str => reference.Fields.GetValueOrDefault(str).IfNotNull(field => (int?) field.NumericValue);

						// Get start and end field value arrays
						int[] anStartFields =
							EnumerableUtility.TrimEndWhere(StartHierarchy.Select(fnGetValueOrDefault), n => n == null)
							                 .Select((nValue, nIndex) => nValue ?? dictDefaults.GetOrAddValue(StartHierarchy[nIndex])).ToArray();
						EnumerableUtility.ForEach(anStartFields.Select((nValue, nIndex) => new At(StartHierarchy[nIndex], nValue)),
							pair => dictDefaults[pair.Key] = pair.Value);
						int[] anEndFields =
							EnumerableUtility.TrimEndWhere(EndHierarchy.Select(fnGetValueOrDefault), n => n == null)
							                 .Select((nValue, nIndex) => nValue ?? (nIndex < anStartFields.Length ? anStartFields[nIndex] : 0)).ToArray();

						// Deal with natural ranges
						AdjustNaturalRanges(reference, anStartFields, anEndFields);
						EnumerableUtility.ForEach(anEndFields.Select((nValue, nIndex) => new At(StartHierarchy[nIndex], nValue)),
							pair => dictDefaults[pair.Key] = pair.Value);

						int nRefPos = nPosition;
						nPosition += reference.Original.Length;

						// Get confidence score for matched reference
						int nDetectScore = ScoreDetectResult(reference);
						// A detect score of 100 leaves the score alone, 0 rejects the reference
						// and ends the kept run, and any other value caps MaxScore. The cap is
						// written before TryCreateReference, so it stays on the element even if
						// the reference cannot be built.
						if (nDetectScore != 100)
						{
							if (nDetectScore == 0)
								return null;

							reference.MaxScore = Math.Min(nDetectScore, reference.MaxScore ?? 100);
						}

						// Create NumericHierarchyReference object from the resulting value and end value
						if (!TryCreateReference(anStartFields, out NumericHierarchyReferencePoint start))
							return null;

						NumericHierarchyReferencePoint end;
						if (anEndFields.Length != 0)
						{
							if (!TryCreateReference(anEndFields, out end))
								return null;
						}
						else
							end = null;

						NumericHierarchyReference numReference;
						if (end != null)
						{
							if (!TryCreateReferenceRange(start, end, out NumericHierarchyReferenceRange range))
								return null;

							numReference = range;
						}
						else
							numReference = start;

						nMatchedLength = nPosition;
						return new ParsedReference(numReference, nRefPos + (reference.ReferenceStart ?? 0), reference.ReferenceLength ?? 0);
					});

					// Only the leading run of buildable references is kept. Enumeration stops at
					// the first null, so later elements are never projected. Unlike parsing,
					// detection does not require every token to be accepted.
					List<ParsedReference> parsedReferences = parsedReferencesLazy.TakeWhile(r => r != null).ToList();

					int nNumRejected = result.Result.AsSequence().Count() - parsedReferences.Count;

					// This is computed after ToList, so MaxScore values lowered by
					// ScoreDetectResult are already applied. It spans every element, including
					// those after a rejection.
					int nScore = result.Result.AsSequence().Min(r => r.MaxScore ?? 100);

					// A solution whose first reference was rejected is dropped entirely.
					return parsedReferences.FirstOrDefault() == null ? new { References = (ParsedReferenceCollection) null, Rejected = 0, RightBound = 0 } : 
						new { References = new ParsedReferenceCollection(parsedReferences, nScore), Rejected = nNumRejected, RightBound = nMatchedLength };
				}).Where(solution => solution.References != null).ToList();

			// Solutions are ranked in this order: farthest right bound first, then fewest rejected
			// elements, then the capped-score rule used in multi-parse. Under that rule, scores of
			// 61 and above tie, and the fewest references wins. The result is Empty when nothing
			// survives.
			int? nRightBound = parsedReferenceCollections.Max(solution => (int?) solution.RightBound);
			parsedReferenceCollections = parsedReferenceCollections.Where(solution => solution.RightBound == nRightBound).ToList();

			int? nLeastRejected = parsedReferenceCollections.Min(solution => (int?) solution.Rejected);
			parsedReferenceCollections = parsedReferenceCollections.Where(solution => solution.Rejected == nLeastRejected).ToList();

			int? nFewestReferences = parsedReferenceCollections.Min(solution => (int?) solution.References.Count);

			int nHighestScore = Math.Min(61, parsedReferenceCollections.Max(solution => (int?) solution.References.Score) ?? 0);

			ParsedReferenceCollection collectionResult = parsedReferenceCollections.FirstOrDefault(solution =>
				solution.References.Score >= nHighestScore &&
				solution.References.Count == nFewestReferences).IfNotNull(solution => solution.References) ??
			parsedReferenceCollections.FirstOrDefault(solution => solution.References.Score >= nHighestScore).IfNotNull(solution => solution.References, ParsedReferenceCollection.Empty);
			
			Log.Debug("Finished");
			return collectionResult;
		}

		#endregion

		#region Grammar Support Methods

		/// <summary>
		/// Creates a terminal symbol that matches a word that fits a regular expression.
		/// </summary>
		/// <param name="strMatch">A regular expression string.</param>
		/// <returns>A <see cref="T:Sytato.DataTypes.Grammar.Terminal"/> that matches words that
		/// fit the specified regular expression.</returns>
		protected static Terminal<string, GrammarParsingResult> MatchRegex(string strMatch)
		{
			return MatchRegex(new Regex(strMatch));
		}

		/// <summary>
		/// Creates a terminal symbol (or a set of cached terminal symbols) that matches
		/// a given string with respect to the specified culture.
		/// </summary>
		/// <param name="culture">A <see cref="T:Sytato.Globalization.Culture"/> object specifying
		/// languages and regions for locale-aware string comparisons.</param>
		/// <param name="strMatch">The string to match against.</param>
		/// <param name="parseType">The type of parsing being done.</param>
		/// <returns>A <see cref="T:Sytato.DataTypes.Grammar.Terminal"/> that terminal literal
		/// <paramref name="strMatch"/>.</returns>
		protected static Terminal<string, GrammarParsingResult> MatchString(string strMatch, Culture culture, ParseType parseType)
		{
			// Parsing compares case-insensitively under the culture's format rules. Detection
			// requires an exact, case-sensitive match.
			if (parseType != ParseType.Detect)
				return CreateMatchStringTerminal(culture, strMatch);

			return CreateMatchStringTerminal(strMatch);
		}

		/// <summary>
		/// Determines whether the overall parse result is a valid sequence.
		/// </summary>
		/// <param name="result">The <see cref="T:Sytato.DataTypes.Grammar.GrammarParsingResult"/>
		/// object to validate.</param>
		/// <returns><c>true</c> if the result represents a valid sequence;
		/// <c>false</c> otherwise.</returns>
		protected bool ValidateRange(GrammarParsingResult result)
		{
			if (result == null)
				return false;

			if (LinkedFields.Length == 0)
				return true;

			// LinkedFields is read in batches of two as start/end pairs, so it must hold an even
			// number of names. Every pair must pass.
			Func<GrammarParsingResult, bool> fn =
				EnumerableUtility.EnumerateBatches(LinkedFields, 2)
				                 .Select(seq => GetRangeFieldValidator(seq)).Aggregate((fnFirst, fnSecond) => fnFirst.And(fnSecond));

			return fn(result);
		}

		/// <summary>
		/// Determines whether the overall parse result is a valid sequence.
		/// </summary>
		/// <param name="result">The <see cref="T:Sytato.DataTypes.Grammar.GrammarParsingResult"/>
		/// object to validate.</param>
		/// <returns><code>true</code> if the result represents a valid sequence; <code>false</code>
		/// otherwise.</returns>
		protected bool ValidateSequence(GrammarParsingResult result)
		{
			if (result == null)
				return false;

			Func<GrammarParsingResult, bool> fn;
			if (LinkedFields.Length != 0)
			{
				// For each linked pair, every element must use the style of the first element
				// holding the start field, or failing that the end field. This rejects a sequence
				// that mixes Roman and Arabic for the same row.
				fn =
					EnumerableUtility
						.EnumerateBatches(LinkedFields, 2)
						.Select(seq => GetNumericSequenceValidator(seq, result))
						.Aggregate((fnFirst, fnSecond) => fnFirst.And(fnSecond));

				// Consistent fields must carry the same original text in every element that has
				// them, matching their first occurrence.
				fn = ConsistentFields.Select(str => GetTextSequenceValidator(str, result)).Aggregate(fn, (fnFirst, fnSecond) => fnFirst.And(fnSecond));
			}
			else if (ConsistentFields.Length != 0)
			{
				fn = ConsistentFields.Select(str => GetTextSequenceValidator(str, result)).Aggregate((fnFirst, fnSecond) => fnFirst.And(fnSecond));
			}
			else
				fn = r => true;

			return result.AsSequence().All(fn);
		}

		/// <summary>
		/// Creates a nonterminal symbol that yields a value based on title table matches.
		/// </summary>
		/// <param name="culture">The <see cref="T:Sytato.Globalization.Culture"/> object specifying
		/// languages and regions for locale-aware string comparisons.</param>
		/// <param name="parseType">The type of parsing being done.</param>
		/// <param name="strSymbolName">The name of the symbol to create a production for.</param>
		/// <param name="strTitleTableName">The name of the title table.</param>
		/// <returns>A <see cref="T:Sytato.DataTypes.Grammar.NonTerminal"/> symbol that yields a non-terminal
		/// for every title in the given title table.</returns>
		protected NonTerminal<string, GrammarParsingResult> ValuesFromTitleTable(Culture culture, ParseType parseType, string strSymbolName,
		                                                                         string strTitleTableName)
		{
			return DoGetValuesFromTitleTable(culture, parseType, strSymbolName, strTitleTableName, null);
		}

		/// <summary>
		/// Creates a nonterminal symbol that yields a value based on title table matches.
		/// </summary>
		/// <param name="culture">The <see cref="T:Sytato.Globalization.Culture"/> object specifying
		/// languages and regions for locale-aware string comparisons.</param>
		/// <param name="parseType">The type of parsing being done.</param>
		/// <param name="strSymbolName">The name of the symbol to create a production for.</param>
		/// <param name="strTitleTableName">The name of the title table.</param>
		/// <param name="astrExceptValues">A <see cref="T:System.String"/> array indicating the
		/// values from the title table not to use.</param>
		/// <returns>A <see cref="T:Sytato.DataTypes.Grammar.NonTerminal"/> symbol that yields a non-terminal
		/// for every title in the given title table excluding the values specified in <paramref name="astrExceptValues"/>.</returns>
		protected NonTerminal<string, GrammarParsingResult> ValuesFromTitleTable(Culture culture, ParseType parseType, string strSymbolName,
		                                                                         string strTitleTableName, params string[] astrExceptValues)
		{
			return DoGetValuesFromTitleTable(culture, parseType, strSymbolName, strTitleTableName,
				strValue => astrExceptValues.All(str => str != strValue));
		}

		/// <summary>
		/// Creates a nonterminal symbol that yields a value based on title table matches.
		/// </summary>
		/// <param name="culture">The <see cref="T:Sytato.Globalization.Culture"/> object specifying
		/// languages and regions for locale-aware string comparisons.</param>
		/// <param name="parseType">The type of parsing being done.</param>
		/// <param name="strSymbolName">The name of the symbol to create a production for.</param>
		/// <param name="strTitleTableName">The name of the title table.</param>
		/// <param name="astrValues">A <see cref="T:System.String"/> array indicating the values
		/// from the title table to allow.</param>
		/// <returns>A <see cref="T:Sytato.DataTypes.Grammar.NonTerminal"/> symbol that yields a non-terminal
		/// for every title in the given title table excluding all but the values specified in
		/// <paramref name="astrValues"/>.</returns>
		protected NonTerminal<string, GrammarParsingResult> SpecificValuesFromTitleTable(Culture culture, ParseType parseType,
		                                                                                 string strSymbolName, string strTitleTableName,
		                                                                                 params string[] astrValues)
		{
			return DoGetValuesFromTitleTable(culture, parseType, strSymbolName, strTitleTableName, strValue => astrValues.Any(str => str == strValue));
		}

		private NonTerminal<string, GrammarParsingResult> DoGetValuesFromTitleTable(Culture culture, ParseType parseType, string strSymbolName,
		                                                                            string strTitleTableName, Func<string, bool> fnAcceptValue)
		{
			var symbol = new NonTerminal<string, GrammarParsingResult>(strSymbolName);

			foreach (StandardDataTypeTitles titles in GetTitleTables(culture)[strTitleTableName])
			{
				// Get value for the current title
				string strValue = titles.Value;
				// A null filter accepts every value. The except overload keeps values not listed,
				// and the specific overload keeps only listed values.
				if ((fnAcceptValue != null) && !fnAcceptValue(strValue))
					continue;

				int? nValue;
				// Only all-digit values become numbers, parsed with the invariant culture.
				if ((strValue != null) && IsNumeric(strValue))
					nValue = int.Parse(strValue, CultureInfo.InvariantCulture);
				else
					nValue = null;

				// Go one title at a time
				foreach (StandardDataTypeTitle title in titles.Titles)
				{
					// Create terminal symbol sequence
					IList<string> tokens = StringToken.Tokenize(title.Text);

					var symbols = new List<IProductionElement<string, GrammarParsingResult>>(tokens.Count);
					// Whitespace tokens map to the shared ws terminal, which accepts any
					// whitespace token, so the text's spacing need not copy the title's. Tokens
					// must be non-empty for the index-0 test.
					foreach (string strToken in tokens)
						symbols.Add(char.IsWhiteSpace(strToken, 0) ? Whitespace :
							MatchString(strToken, culture, parseType));

					// Create production
					int nScore = title.Score;
					var production = new Production<string, GrammarParsingResult>(CreateTitleTableProductionFunction(nValue, nScore), symbols);
					symbol.AddProduction(production);
				}
			}
			return symbol;
		}

		private static bool IsNumeric(string value)
		{
			for (int i = 0; i < value.Length; i++)
			{
				if (!char.IsDigit(value, i))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Delegates are cached per value and score pair, so identical titles share one function.
		/// The cache is static and shares s_lockGrammars with the string-terminal cache.
		/// </summary>
		private static Func<IList<GrammarParsingResult>, GrammarParsingResult> CreateTitleTableProductionFunction(int? nValue, int maxScore)
		{
			var valueScore = new ValueScore(nValue, maxScore);
			lock (s_lockGrammars)
			{
				if (!s_dictTitleTableProductionFunction.TryGetValue(valueScore, out Func<IList<GrammarParsingResult>, GrammarParsingResult> fn))
				{
					fn = listResults =>
					{
						var result = GrammarParsingResult.Combine(listResults);
						// A non-numeric title value yields NumericValue 0 with style None.
						// ReferenceStart 0 and the full combined Original length make the whole
						// title text the reference span.
						result.NumericValue = nValue ?? 0;
						result.NumberStyle = nValue != null ? NumberStyle.Arabic : NumberStyle.None;
						result.MaxScore = maxScore;
						result.ReferenceStart = 0;
						result.ReferenceLength = result.Original.Length;
						return result;
					};
					s_dictTitleTableProductionFunction.Add(valueScore, fn);
				}

				return fn;
			}
		}

		private IProductionElement<string, GrammarParsingResult> GetGrammar(StandardDataTypeCultureInfo infoCulture, ParseType parseType, object context)
		{
			// Parse and multi-parse both build "parse-" plus the context type. They still get
			// separate grammars because the cache is keyed by parse type first. GenerateGrammar
			// must return a "detect" entry for detection and a "parse-" entry for each context
			// type, or KeyNotFoundException follows.
			string strContextType = parseType == ParseType.Detect ? "detect" :
				(parseType == ParseType.MultiParse ? "parse-" : "parse-") + DetermineParseContextType(context);

			Log.Debug("{0,13} =>", strContextType);

			Dictionary<string, IProductionElement<string, GrammarParsingResult>> grammars;
			// Grammars are built once per parse type and language name and kept for this
			// instance's lifetime. GenerateGrammar runs inside the lock, so concurrent first calls
			// wait instead of building twice.
			lock (m_lockGrammars)
			{
				Dictionary<LanguageName, Dictionary<string, IProductionElement<string, GrammarParsingResult>>> dictCultureGrammars =
					m_dictProductionElements.GetOrAddValue(parseType);

				if (!dictCultureGrammars.TryGetValue(infoCulture.Culture.LanguageName, out grammars))
				{
					grammars = GenerateGrammar(infoCulture.Culture, parseType);
					dictCultureGrammars[infoCulture.Culture.LanguageName] = grammars;
				}
			}

			if (!grammars.TryGetValue(strContextType, out IProductionElement<string, GrammarParsingResult> grammar))
				throw new KeyNotFoundException("Cannot find grammar for context type \"{0}\"".FormatInvariant(strContextType));

			return grammar;
		}

		/// <summary>
		/// Generates the grammar symbols.
		/// </summary>
		/// <param name="culture">The Culture to generate the grammar for.</param>
		/// <param name="parseType">The parse type.</param>
		/// <returns>A dictionary of context name to production element.</returns>
		protected abstract Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType);

		/// <summary>
		/// The grammar of a type whose references are only its levels' numbers: the numbers of a point joined by periods
		/// (as its string data and render formats give them), a range joined by a dash, and (except for a static parse)
		/// lists joined by a comma or semicolon. No titles are read, so a detection finds nothing; an untitled parse
		/// scores 60. A type with tokens of its own adds their terminals (addTerminals) and names, for each token, the
		/// level it follows (after a period or whitespace) and its terminal ("start-"/"end-" + token + "-default");
		/// levelContexts names further "{context}-level{n}" contexts that parse like "parse-level{n}".
		/// </summary>
		protected Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateNumberedLevelsGrammar(Culture culture, ParseType parseType,
			Action<Dictionary<string, IProductionElement<string, GrammarParsingResult>>> addTerminals = null,
			(int Level, string Token)[] levelTokens = null, string[] levelContexts = null)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// A name not yet in the table gets an empty NonTerminal, so rules can be used before their productions are added.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			Func<string, NonTerminal<string, GrammarParsingResult>> nonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// Terminals go in before any lookup of the same name.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("arabic", ArabicNumber);
			if (addTerminals != null)
				addTerminals(dictElements);

			nonTerminal("dash").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			nonTerminal("period").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			// A list separator needs whitespace after it, so "1,2" is not a list.
			nonTerminal("list-sep").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")));
			nonTerminal("list-sep").AddProduction(CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")));
			if (levelTokens != null)
			{
				nonTerminal("token-sep").AddProduction(CreateProduction(fnGetElement("period")));
				nonTerminal("token-sep").AddProduction(CreateProduction(fnGetElement("ws")));
			}

			// Level k of a point is a number under the k-th field of the start or end hierarchy; a point from level k on
			// is that number, optionally followed by a period and the point from the next level on.
			for (int nLevel = 1; nLevel <= StartHierarchy.Length; nLevel++)
			{
				foreach (var (strEnd, astrFields) in new[] { ("start", StartHierarchy), ("end", EndHierarchy) })
				{
					string strPoint = strEnd + "-point" + nLevel;
					nonTerminal(strEnd + "-level" + nLevel).AddProduction(CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField(astrFields[nLevel - 1]))));
					nonTerminal(strPoint).AddProduction(CreateProduction(fnGetElement(strEnd + "-level" + nLevel)));
					if (nLevel < StartHierarchy.Length)
						nonTerminal(strPoint).AddProduction(CreateProduction(fnGetElement(strEnd + "-level" + nLevel), fnGetElement("period"), fnGetElement(strEnd + "-point" + (nLevel + 1))));
				}

				// A range starts and ends at the same level; the end is checked against the start.
				nonTerminal("range" + nLevel).AddProduction(CreateProduction(fnGetElement("start-point" + nLevel)));
				nonTerminal("range" + nLevel).AddProduction(CreateProduction(fnGetElement("start-point" + nLevel)
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash"))
					.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-point" + nLevel))
					.Validate(ValidateRange)));
				nonTerminal("list" + nLevel).AddProduction(CreateProduction(fnGetElement("range" + nLevel)));
				if (parseType != ParseType.Static)
				{
					nonTerminal("list" + nLevel).AddProduction(CreateProduction(fnGetElement("range" + nLevel)
						.Validate(ValidateSequence)
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
						.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list" + nLevel).Transform(GrammarParsingResult.AsNext))
						.Validate(ValidateSequence)));
				}

				// In the context of a reference of this many levels, the text gives its last level on.
				nonTerminal("parse-level" + nLevel).AddProduction(CreateProduction(fnGetElement("list" + nLevel)));
				foreach (string strContext in levelContexts ?? new string[0])
					nonTerminal(strContext + "-level" + nLevel).AddProduction(CreateProduction(fnGetElement("list" + nLevel)));
			}

			// Each token of the type's own terminals follows the level before the first field it fills.
			foreach (var (nLevel, strToken) in levelTokens ?? new (int, string)[0])
			{
				foreach (string strEnd in new[] { "start", "end" })
					nonTerminal(strEnd + "-point" + nLevel).AddProduction(CreateProduction(fnGetElement(strEnd + "-level" + nLevel), fnGetElement("token-sep"), fnGetElement(strEnd + "-" + strToken + "-default")));
			}

			// An untitled reference is parsed with a low score (the overload gives null where it is not offered).
			var production = CreateProduction(parseType, 60, 60, null, fnGetElement("list1"));
			if (production != null)
				nonTerminal("parse").AddProduction(production);
			nonTerminal("parse-none").AddProduction(CreateProduction(fnGetElement("parse")));
			nonTerminal("parse-data-type").AddProduction(CreateProduction(fnGetElement("parse-none")));
			// No titles are known to anchor a detection, so "detect" has no production.
			nonTerminal("detect");

			return dictElements;
		}

		/// <summary>
		/// Scores a successfully detected reference from a LALR parsing result.
		/// </summary>
		/// <param name="result">The parse result.</param>
		/// <returns>The result's score.</returns>
		protected virtual int ScoreDetectResult(GrammarParsingResult result)
		{
			return 100;
		}

		/// <summary>
		/// Creates a new production with a score, number value assignment, and parse result merging.
		/// </summary>
		/// <param name="parseType">Type of the parse.</param>
		/// <param name="nMaxParseScore">The maximum parse score.</param>
		/// <param name="nMaxDetectScore">The maximum detect score.</param>
		/// <param name="aFieldAssignments">The field assignments.</param>
		/// <param name="elements">The elements.</param>
		/// <returns>The production object.</returns>
		protected Production<string, GrammarParsingResult> CreateProduction(ParseType parseType, int? nMaxParseScore = null, int? nMaxDetectScore = null, At[] aFieldAssignments = null,
		                                                        params IProductionElement<string, GrammarParsingResult>[] elements)
		{
			// A maximum score of 0 for the current parse type disables the production, and callers
			// receive null.
			if (parseType == ParseType.Detect && nMaxDetectScore == 0)
				return null;

			if (parseType != ParseType.Detect && nMaxParseScore == 0)
				return null;

			// The wrappers run in this order: Combine, then the score cap, then the field
			// assignments. The cap keeps the lower of the existing MaxScore and the limit, or sets
			// the limit when none exists. Example: 80 with a limit of 50 becomes 50.
			Func<IList<GrammarParsingResult>, GrammarParsingResult> fn = GrammarParsingResult.Combine;
			if ((parseType != ParseType.Detect) && nMaxParseScore != null)
			{
				Func<IList<GrammarParsingResult>, GrammarParsingResult> fn2 = fn;
				fn = seq => fn2(seq).With(result => { if (result != null) result.MaxScore = result.MaxScore.IfNotNull(n => (int?) Math.Min(n, (int) nMaxParseScore)) ?? nMaxParseScore; });
			}
			else if ((parseType == ParseType.Detect) && nMaxDetectScore != null)
			{
				Func<IList<GrammarParsingResult>, GrammarParsingResult> fn2 = fn;
				fn = seq => fn2(seq).With(result => { if (result != null) result.MaxScore = result.MaxScore.IfNotNull(n => (int?) Math.Min(n, (int) nMaxDetectScore)) ?? nMaxDetectScore; });
			}

			if (aFieldAssignments != null)
			{
				Func<IList<GrammarParsingResult>, GrammarParsingResult> fn2 = fn;
				fn = seq => fn2(seq).With(result =>
				{
					if (result != null)
					{
						// Assigned fields replace any parsed field of the same name with a fixed
						// value and an empty Original.
						aFieldAssignments.ForEach(kvp => result.Fields[kvp.Key] = new GrammarParsingResult(string.Empty).With(field => field.NumericValue = kvp.Value));
					}
				});
			}
			return new Production<string, GrammarParsingResult>(fn, elements);
		}

		/// <summary>
		/// Creates a new production with a score, number value assignment, and parse result merging.
		/// </summary>
		/// <param name="elements">The elements.</param>
		/// <returns>The production object.</returns>
		protected static Production<string, GrammarParsingResult> CreateProduction(params IProductionElement<string, GrammarParsingResult>[] elements)
		{
			return new Production<string, GrammarParsingResult>(GrammarParsingResult.Combine, elements);
		}

		/// <summary>
		/// Writes the named symbols of a grammar as text, one "name: element" line each, for diagnostics; names
		/// the grammar lacks are skipped.
		/// </summary>
		protected static string Serialize(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, params string[] astrSymbolNames)
		{
			var sb = new System.Text.StringBuilder();
			foreach (string strName in astrSymbolNames)
			{
				IProductionElement<string, GrammarParsingResult> element;
				if (dictElements.TryGetValue(strName, out element))
					sb.Append(strName).Append(": ").Append(element).AppendLine();
			}
			return sb.ToString();
		}

		private static Terminal<string, GrammarParsingResult> MatchRegex(Regex reMatch)
		{
			return new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str), str => reMatch.IsMatch(str), "/" + reMatch + "/");
		}

		private static Terminal<string, GrammarParsingResult> CreateMatchStringTerminal(string strMatch)
		{
			lock (s_lockGrammars)
			{
				// Detection terminals are cached apart from the per-language tables, one per match
				// string, and reused by every grammar.
				Dictionary<string, Terminal<string, GrammarParsingResult>> dictStrings = s_dictCultureMatchStringTerminals.GetOrAddValue("");

				return dictStrings.GetOrAddValue(strMatch,
					() => new Terminal<string, GrammarParsingResult>(CreateGrammarParsingResult, str => str == strMatch, "\"" + strMatch + "\""));
			}
		}

		private static Terminal<string, GrammarParsingResult> CreateMatchStringTerminal(Culture culture, string strMatch)
		{
			lock (s_lockGrammars)
			{
				// Terminals are cached per language name and match string. The comparison culture
				// captured is the one from the culture that first created the entry.
				Dictionary<string, Terminal<string, GrammarParsingResult>> dictStrings = s_dictCultureMatchStringTerminals.GetOrAddValue(culture.LanguageName.ToString());
				CultureInfo info = culture.FormatCultureInfo;
				return dictStrings.GetOrAddValue(strMatch, () => new Terminal<string, GrammarParsingResult>(CreateGrammarParsingResult,
					str => string.Compare(str, strMatch, true, info) == 0, "\"" + strMatch + "\""));
			}
		}

		private static GrammarParsingResult CreateGrammarParsingResult(string str)
		{
			return new GrammarParsingResult(str);
		}

		private static Func<GrammarParsingResult, bool> GetNumericSequenceValidator(IEnumerable<string> seq, GrammarParsingResult result)
		{
			string strStart = seq.ElementAt(0), strEnd = seq.ElementAt(1);
			var style = result.AsSequence().FirstOrDefault(r => r.Fields.ContainsKey(strStart)).IfNotNull(r => r.Fields[strStart].NumberStyle,
				() => result.AsSequence().FirstOrDefault(r => r.Fields.ContainsKey(strEnd)).IfNotNull(r => r.Fields[strEnd].NumberStyle));

			// A None style places no constraint on the sequence.
			if (style == NumberStyle.None)
				return r => true;

			return
				r =>
				 (!r.Fields.ContainsKey(strStart) || r.Fields[strStart].NumberStyle == NumberStyle.None || r.Fields[strStart].NumberStyle == style) &&
				 (!r.Fields.ContainsKey(strEnd) || r.Fields[strEnd].NumberStyle == NumberStyle.None || r.Fields[strEnd].NumberStyle == style);
		}

		private static Func<GrammarParsingResult, bool> GetTextSequenceValidator(string strField, GrammarParsingResult result)
		{
			string strText = result.AsSequence().FirstOrDefault(r => r.Fields.ContainsKey(strField)).IfNotNull(r => r.Fields[strField].Original);

			// When no element has the field, every element passes.
			if (strText == null)
				return r => true;

			return r => !r.Fields.ContainsKey(strField) || r.Fields[strField].Original == strText;
		}

		/// <summary>
		/// A pair passes when either field is absent, either has style None, or both share one
		/// style.
		/// </summary>
		private static Func<GrammarParsingResult, bool> GetRangeFieldValidator(IEnumerable<string> seq)
		{
			string strStart = seq.ElementAt(0), strEnd = seq.ElementAt(1);
			return result =>
			       !result.Fields.ContainsKey(strStart) || !result.Fields.ContainsKey(strEnd) || result.Fields[strStart].NumberStyle == NumberStyle.None ||
			       result.Fields[strEnd].NumberStyle == NumberStyle.None || result.Fields[strStart].NumberStyle == result.Fields[strEnd].NumberStyle;
		}

		#endregion
	}
}
