/*
 * Defines a five-level reference type whose second to fourth levels are written as letters and
 * whose first and fifth levels are decimals. It names the start and end fields and builds a
 * grammar from letter-run tokens such as "AbcN" or "Ca*", where each character fills one level. It
 * also converts points to and from a dotted string form. AddTerminals supplies the terminals that
 * GenerateGrammar passes to the base grammar builder. The string writer and reader apply the same
 * per-level letter offsets, so a point survives a round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using Sytato.DataTypes.Grammar;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed partial class JouonDataType : GrammarDrivenDataTypeBase
	{
		public JouonDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Field keys from the top level down; the AddTerminals converters build keys as "start-"
		/// plus "fieldN", so they must match these entries.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
		}

		/// <summary>
		/// The grammar of the 5 levels this type holds: the numbers of a point joined by periods (as its string
		/// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
		/// by a comma or semicolon. The tokens AddTerminals registers stand for the levels they fill, after the
		/// level before them.
		/// No titles are read, so a detection finds nothing; an untitled parse scores 60.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Each pair names a token family that AddTerminals registers as "start-<name>-default"
			// and "end-<name>-default". The number equals the count of levels before the first
			// field the token fills: Paragraph names fill field2 and carry 1, SubParagraph names
			// fill field3 and carry 2, and SubSubParagraph names fill field4 and carry 3.
			return GenerateNumberedLevelsGrammar(culture, parseType, dict => AddTerminals(dict, culture, parseType), new[] { (1, "ParagraphParagraphNoteWord"), (1, "ParagraphSubParagraphSubParagraphNoteWord"), (1, "ParagraphSubParagraphSubSubParagraph"), (1, "ParagraphSubParagraphSubSubParagraphSubSubParagraphNoteWord"), (2, "SubParagraphSubParagraphNoteWord"), (2, "SubParagraphSubSubParagraph"), (2, "SubParagraphSubSubParagraphSubSubParagraphNoteWord"), (3, "SubSubParagraphSubSubParagraphNoteWord") });
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new JouonDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		private void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
		{
			// Builds a converter from a list of field keys: the character at position i fills the
			// i-th key, so characters past the key count, such as a trailing "N", fill nothing.
			// For "AbcN" with three keys, A gets UpperLetter style and b and c get LowerLetter
			// style, each valued at its AlphabeticNumerals integer plus one.
			Func<IEnumerable<string>, Func<string, GrammarParsingResult>> fnCreateConversionFunction = seqFields =>
				strToken =>
				{
					// Jouon reference
					var result = new GrammarParsingResult(strToken);

					seqFields.ForEach((strField, nIndex) =>
					{
						string strGreekLetter = strToken[nIndex].ToString();
						// Every field gets offsets 0 and 1, whatever its position in the token.
						result.Fields.Add(strField, new GrammarParsingResult(strGreekLetter)
						{
							NumberStyle = (strGreekLetter == strGreekLetter.ToUpperInvariant() ? NumberStyle.UpperLetter : NumberStyle.LowerLetter),
							NumericValue = AlphabeticNumerals.ToInteger(strGreekLetter) + 1,
							ReferenceStart = 0,
							ReferenceLength = 1
						});
					});

					result.ReferenceStart = 0;
					// The token's length is the number of fields filled, so for "AbcN" it is 3 and
					// the "N" lies outside it.
					result.ReferenceLength = result.Fields.Sum(field => field.Value.ReferenceLength);

					return result;
				};

			// Registers a start and an end terminal that share one acceptance predicate and differ
			// only in the key prefix. Dictionary.Add throws on a repeated key, so each name can be
			// registered only once.
			Action<string, IEnumerable<string>, Func<string, bool>> fnAddParseMethods =
				(strName, seqFields, fnAccept) =>
				{
					// Some predicates accept the same token: "bN" matches the Paragraph,
					// SubParagraph and SubSubParagraph note/word patterns alike, filling field2,
					// field3 or field4, and nothing here picks between them.
					dictElements.Add("start-" + strName + "-default",
						new Terminal<string, GrammarParsingResult>(
							fnCreateConversionFunction(from strField in seqFields select "start-" + strField),
							fnAccept));

					dictElements.Add("end-" + strName + "-default",
						new Terminal<string, GrammarParsingResult>(
							fnCreateConversionFunction(from strField in seqFields select "end-" + strField),
							fnAccept));
				};

			// -----------------------------------------------------------------
			// Paragraph - Paragraph Note/Word

			fnAddParseMethods("ParagraphParagraphNoteWord", new[] { "field2" },
				strToken => Regex.IsMatch(strToken, "^[a-zA-Z]N$"));

			// -----------------------------------------------------------------
			// Paragraph - Sub-Paragraph - Sub-Paragraph Note/Word

			fnAddParseMethods("ParagraphSubParagraphSubParagraphNoteWord", new[] { "field2", "field3" },
				strToken => Regex.IsMatch(strToken, "^[a-zA-Z][a-z]N$"));

			// -----------------------------------------------------------------
			// Paragraph - Sub-Paragraph - Sub-Sub-Paragraph

			fnAddParseMethods("ParagraphSubParagraphSubSubParagraph", new[] { "field2", "field3", "field4" },
				strToken => Regex.IsMatch(strToken, "^[a-zA-Z][a-z]{2}$"));

			// -----------------------------------------------------------------
			// Paragraph - Sub-Paragraph - Sub-Sub-Paragraph - Sub-Sub_Paragraph Note/Word

			fnAddParseMethods("ParagraphSubParagraphSubSubParagraphSubSubParagraphNoteWord", new[] { "field2", "field3", "field4" },
				strToken => Regex.IsMatch(strToken, "^[a-zA-Z][a-z]{2}N$"));

			// -----------------------------------------------------------------
			// Sub-Paragraph - Sub-Paragraph Note/Word

			fnAddParseMethods("SubParagraphSubParagraphNoteWord", new[] { "field3" },
				strToken => Regex.IsMatch(strToken, "^[a-z]N$"));

			// -----------------------------------------------------------------
			// Sub-Paragraph - Sub-Sub-Paragraph

			fnAddParseMethods("SubParagraphSubSubParagraph", new[] { "field3", "field4" },
				strToken => Regex.IsMatch(strToken, "^[a-z]{2}$"));

			// -----------------------------------------------------------------
			// Sub-Paragraph - Sub-Sub-Paragraph - Sub-Sub-Paragraph Note/Word

			fnAddParseMethods("SubParagraphSubSubParagraphSubSubParagraphNoteWord", new[] { "field3", "field4" },
				strToken => Regex.IsMatch(strToken, "^[a-z]{2}N$"));

			// -----------------------------------------------------------------
			// Sub-Sub-Paragraph - Sub-Sub-Paragraph Note/Word

			fnAddParseMethods("SubSubParagraphSubSubParagraphNoteWord", new[] { "field4" },
				strToken => Regex.IsMatch(strToken, "^[a-z]N$"));

			// -----------------------------------------------------------------
			// Note/Word starting with a single lower-case letter
			// Note/Word starting with a single upper-case letter

			dictElements.Add("lower-letter-special",
				new Terminal<string, GrammarParsingResult>(str =>
						new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerLetter, NumericValue = AlphabeticNumerals.ToInteger(str) + 1 },
					str => str.Length == 1 && str == str.ToLowerInvariant() && AlphabeticNumerals.ToInteger(str) != 0,
					"lower-letter-special"));

			dictElements.Add("upper-letter-special",
				new Terminal<string, GrammarParsingResult>(str =>
						new GrammarParsingResult(str) { NumberStyle = NumberStyle.LowerLetter, NumericValue = AlphabeticNumerals.ToInteger(str) + 1 },
					str => str.Length == 1 && str == str.ToUpperInvariant() && AlphabeticNumerals.ToInteger(str) != 0,
					"upper-letter-special"));

			// -----------------------------------------------------------------
			// a-asterisk

			var terminal_a = new Terminal<string, GrammarParsingResult>(str =>
				new GrammarParsingResult("a") { NumberStyle = NumberStyle.LowerLetter, NumericValue = 1 },
				str => str == "a");

			// Shared by the "a-asterisk" rule and both ParagraphSubParagraph rules; it keeps "*"
			// as its original text and sets no number.
			var terminal_asterisk = new Terminal<string, GrammarParsingResult>(str =>
				new GrammarParsingResult(str),
				str => str == "*");

			dictElements.Add("a-asterisk",
				new NonTerminal<string, GrammarParsingResult>("a-asterisk").With(nonTerminal =>
				{
					// The original text is the joined originals of both terminals, so "a" then "*"
					// gives "a*" with an Other-style value of 1.
					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) { NumberStyle = NumberStyle.Other, NumericValue = 1 },
						terminal_a, terminal_asterisk));
				}));

			// -----------------------------------------------------------------
			// "Ca", "Ca*"

			Func<string, bool> fnAcceptParagraphSubParagraphBeforeAsterisk = strToken => strToken == "Ca";

			// Any two letters, the second lower case. "Ca" alone passes this too, so only a "Ca"
			// followed by "*" takes the fixed-value alternative.
			Func<string, bool> fnAcceptParagraphSubParagraph = strToken => Regex.IsMatch(strToken, "^[a-zA-Z][a-z]$");

			// Ignores the token's letters and sets fixed values: field2 is 4 with UpperLetter
			// style and field3 is 1 with Other style.
			Func<string, GrammarParsingResult> fnConvertStartParagraphSubParagraphBeforeAsterisk =
				strToken => new GrammarParsingResult(strToken).With(parsingResult =>
				{
					// "C" ==> start-field2: {4}
					parsingResult.Fields.Add("start-field2", new GrammarParsingResult(String.Empty) { NumberStyle = NumberStyle.UpperLetter, NumericValue = 4 });

					// "a" ==> start-field3: {1}
					parsingResult.Fields.Add("start-field3", new GrammarParsingResult(String.Empty) { NumberStyle = NumberStyle.Other, NumericValue = 1 });
				});

			// The first alternative combines the fixed-value "Ca" result with the asterisk result.
			// The second splits any two-letter token letter by letter through the shared
			// converter.
			dictElements.Add("start-ParagraphSubParagraph-default",
				new NonTerminal<string, GrammarParsingResult>(String.Empty).With(nonTerminal =>
				{
					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
						list => GrammarParsingResult.Combine(list),
						new Terminal<string, GrammarParsingResult>(fnConvertStartParagraphSubParagraphBeforeAsterisk, fnAcceptParagraphSubParagraphBeforeAsterisk),
						terminal_asterisk
						));

					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
						list => GrammarParsingResult.Combine(list),
						new Terminal<string, GrammarParsingResult>(fnCreateConversionFunction(new[] { "start-field2", "start-field3" }), fnAcceptParagraphSubParagraph)));
				}));

			// Same fixed values as the start converter, written to end-field keys.
			Func<string, GrammarParsingResult> fnConvertEndParagraphSubParagraphBeforeAsterisk =
				strToken => new GrammarParsingResult(strToken).With(parsingResult =>
				{
					// "C" ==> end-field2: {4}
					parsingResult.Fields.Add("end-field2", new GrammarParsingResult(String.Empty) { NumberStyle = NumberStyle.UpperLetter, NumericValue = 4 });

					// "a" ==> end-field3: {1}
					parsingResult.Fields.Add("end-field3", new GrammarParsingResult(String.Empty) { NumberStyle = NumberStyle.Other, NumericValue = 1 });
				});

			dictElements.Add("end-ParagraphSubParagraph-default",
				new NonTerminal<string, GrammarParsingResult>(String.Empty).With(nonTerminal =>
				{
					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
						list => GrammarParsingResult.Combine(list),
						new Terminal<string, GrammarParsingResult>(fnConvertEndParagraphSubParagraphBeforeAsterisk, fnAcceptParagraphSubParagraphBeforeAsterisk),
						terminal_asterisk
						));

					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
						list => GrammarParsingResult.Combine(list),
						new Terminal<string, GrammarParsingResult>(fnCreateConversionFunction(new[] { "end-field2", "end-field3" }), fnAcceptParagraphSubParagraph)));
				}));

		}

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb =
				new StringBuilder(base.DeterminePointRenderCase(point));

			if (point.Values.Count > 1)
			{
				int nParagraphValue = point.Values[0];
				int nSubParagraphValue = point.Values[1];

				// Appends "upper2" when the first value is 88, 96 or 97 and the second is
				// non-zero. PointToStringData writes the second level in upper case for the same
				// first values.
				if (nSubParagraphValue != 0 && (nParagraphValue == 88 || nParagraphValue == 96 || nParagraphValue == 97))
				{
					sb.Append("upper2");
				}
			}

			return sb.ToString();
		}

		protected override string DetermineParseContextType(object context)
		{
			string strContextType = "";

			// Only a NumericHierarchyReference whose end point has exactly five values gets a
			// prefix; any other context, including null, gets only the base result.
			var reference = context as NumericHierarchyReference;

			if (reference != null)
			{
				var point = reference.EndPoint.Values;

				if (point.Count == 5)
				{
					// Names the deepest non-zero level among the second to fourth values, checked
					// from the fourth upward; the fifth plays no part. For example, (12, 3, 0, 0,
					// 7) gives "paragraph-" and (12, 0, 0, 0, 0) gives "section-".
					if (point[3] == 0)
					{
						if (point[2] == 0)
						{
							if (point[1] == 0)
							{
								strContextType = "section-";
							}
							else
							{
								strContextType = "paragraph-";
							}
						}
						else
						{
							strContextType = "sub-paragraph-";
						}
					}
					else
					{
						strContextType = "sub-sub-paragraph-";
					}
				}
			}

			return strContextType + base.DetermineParseContextType(context);
		}

		/// <summary>
		/// Writes levels joined by periods. Each letter comes from its value minus an offset, and
		/// PointValuesFromStringData adds that offset back.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();

			var values = point.Values;

			int nValueCount = values.Count;

			if (nValueCount > 0)
			{
				int nValue_1 = values[0];
				sb.Append(nValue_1.ToString(CultureInfo.InvariantCulture));

				if (nValueCount > 1)
				{
					sb.Append(".");

					int nValue_2 = values[1];

					// Upper case for first values 88, 96 and 97, lower case otherwise. The offset
					// is zero when the first value is 158 and one in every other case. A zero
					// value is written as "0".
					if (nValue_1 == 88 || nValue_1 == 96 || nValue_1 == 97)
					{
						sb.Append(nValue_2 != 0 ? AlphabeticNumerals.ToUpperCaseString(nValue_2 - 1) : "0");
					}
					else
					{
						sb.Append(nValue_2 != 0 ? AlphabeticNumerals.ToLowerCaseString(nValue_2 - (nValue_1 == 158 ? 0 : 1)) : "0");
					}

					if (nValueCount > 2)
					{
						sb.Append(".");

						int nValue_3 = values[2];

						// Offset zero only when the first two values are 88 and 4, otherwise one;
						// zero is written as "0", so levels two and three always take a place.
						sb.Append(nValue_3 != 0 ? AlphabeticNumerals.ToLowerCaseString(nValue_3 - (nValue_1 == 88 && nValue_2 == 4 ? 0 : 1)) : "0");

						if (nValueCount > 3)
						{
							int nValue_4 = values[3];

							// A zero fourth level is left out, so a five-value point with a zero
							// fourth level writes its fifth value directly after the third: (10,
							// 2, 0, 0, 7) ends in ".0.7".
							if (nValue_4 != 0)
							{
								sb.AppendFormat(".{0}", AlphabeticNumerals.ToLowerCaseString(nValue_4 - 1));
							}

							// Written whenever five values exist, even if zero.
							if (nValueCount == 5)
							{
								sb.AppendFormat(".{0}", values[4].ToString(CultureInfo.InvariantCulture));
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Levels default to zero, and each level is read only if the level before it matched.
			var nArrValues = new int[5];

			var match = s_reJouonDataTypeReference.Match(segData.ToString());

			// The message quotes the segment's Owner string rather than the segment.
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			var nGroup1 = match.Groups["segment1"];

			if (nGroup1.Success)
			{
				// NumberStyles.None allows digits only, with no sign or white space.
				nArrValues[0] = Int32.Parse(nGroup1.Value, NumberStyles.None, CultureInfo.InvariantCulture);

				var nGroup2 = match.Groups["segment2"];
				var nGroup2Zero = match.Groups["segment2zero"];

				if (nGroup2.Success || nGroup2Zero.Success)
				{
					// Adds back the writer's offset: zero after a first value of 158, one
					// otherwise. A "segment2zero" match keeps the level at zero.
					if (nGroup2.Success)
						nArrValues[1] = AlphabeticNumerals.ToInteger(nGroup2.Value) + ((nArrValues[0] == 158) ? 0 : 1);
					else
						nArrValues[1] = 0;

					var nGroup3 = match.Groups["segment3"];
					var nGroup3Zero = match.Groups["segment3zero"];

					if (nGroup3.Success || nGroup3Zero.Success)
					{
						// Uses the values already decoded for levels one and two to choose the
						// offset, as the writer does.
						if (nGroup3.Success)
							nArrValues[2] = AlphabeticNumerals.ToInteger(nGroup3.Value) + ((nArrValues[0] == 88 && nArrValues[1] == 4) ? 0 : 1);
						else
							nArrValues[2] = 0;

						var nGroup4_1 = match.Groups["segment4letter"];
						var nGroup4_2 = match.Groups["segment4number"];

						// A letter in fourth place is the fourth level, optionally followed by a
						// numeric fifth. A number in fourth place is what the writer produces
						// after dropping a zero fourth level, so it becomes the fifth level.
						if (nGroup4_1.Success)
						{
							nArrValues[3] = AlphabeticNumerals.ToInteger(nGroup4_1.Value) + 1;

							var nGroup5 = match.Groups["segment5"];

							if (nGroup5.Success)
							{
								nArrValues[4] = Int32.Parse(nGroup5.Value, NumberStyles.None, CultureInfo.InvariantCulture);
							}
						}
						else if (nGroup4_2.Success)
						{
							nArrValues[3] = 0;
							nArrValues[4] = Int32.Parse(nGroup4_2.Value, NumberStyles.None, CultureInfo.InvariantCulture);
						}
					}
				}
			}

			// Trailing zeros are dropped, so a parsed (12, 0, 0, 0, 0) returns as [12].
			return nArrValues.TrimEndWhere(nValue => nValue == 0).ToArray();
		}
	}
}
