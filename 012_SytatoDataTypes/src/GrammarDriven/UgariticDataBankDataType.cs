/*
 * Formats and parses dotted hierarchical references such as 1.2.3.4.5 or 1.2.3.b.c, and builds the
 * grammar that recognizes their longer written forms. A point holds up to seven integers. The
 * first three are plain numeric segments. The fourth and fifth segments are each stored as a pair:
 * a 0/1 flag (0 for a number, 1 for a lower-case letter) followed by the value.
 * PointValuesFromStringData and PointToStringData convert between the dotted text and these
 * integers, using a shared static regex and AlphabeticNumerals. GenerateGrammar builds named
 * nonterminals from Title down through Text, Subsection, Column, Line and LineSubsection, and ends
 * with the detect, parse-data-type and parse-levelN entry rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.Utility;
using Sytato.DataTypes;
using Sytato.Globalization;
using System.Globalization;
using Sytato.DataTypes.Grammar;
using System.Text.RegularExpressions;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Data type whose field layout is the seven start and end fields named below. Create is the
	/// factory: it builds an instance through the constructor and initializes it.
	/// </summary>
	public sealed class UgariticDataBankDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Matches the whole compact form. It takes one to three dot-separated digit runs, then an
		/// optional fourth and fifth segment, each of which may be digits or a single letter from a
		/// to z. Each optional group sits inside the previous one, so segment5 can only appear
		/// after segment4. IgnorePatternWhitespace lets the pattern span lines, and ExplicitCapture
		/// keeps only the named groups. For example, "12.3.4.b.7" matches with segment4letter "b"
		/// and segment5 "7". "12.3.b" fails because letters are only allowed from the fourth
		/// segment on, and "12.3.4.B" fails because letters must be lower-case.
		/// </summary>
		private static readonly Regex s_reUdbDataTypeReference =
			new Regex(
@"^ (?'segment1'[0-9]+)
						(\. (?'segment2'[0-9]+)
							(\. (?'segment3'[0-9]+) 
								(\. ( (?'segment4'[0-9]+) | (?'segment4letter'[a-z]) )
									(\. ( (?'segment5'[0-9]+) | (?'segment5letter'[a-z]) ) )?)?)?)?
			$",
				RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

		#region Overrides

		/// <summary>
		/// Writes the dotted form for points with more than four values. In practice these hold
		/// five values (three segments plus one flag/value pair) or seven (two pairs), as produced
		/// by PointValuesFromStringData. The flag values are never printed; they only choose how
		/// the value that follows them is written.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;

			if (values.Count > 4)
			{
				// The first three values are always written as invariant decimal numbers, each
				// followed by a period.
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture) );
				sb.Append(".");
				sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
				sb.Append(".");
				sb.Append(values[2].ToString(CultureInfo.InvariantCulture));
				sb.Append(".");
				if (values[3] == 1)
					sb.Append(AlphabeticNumerals.ToLowerCaseString(values[4]));
				else
					sb.Append(values[4].ToString(CultureInfo.InvariantCulture));
				// A six-value point gets no fifth segment; the second pair is written only when
				// the count is exactly seven.
				if (values.Count == 7)
				{
					sb.Append(".");
					// Here the test is the other way round: a flag of 0 prints values[6] as a
					// number, and any other flag prints it as a letter. For flags of 0 and 1 both
					// checks agree, so [1, 2, 3, 0, 4, 0, 5] gives "1.2.3.4.5".
					if (values[5] == 0)
						sb.Append(values[6].ToString(CultureInfo.InvariantCulture));
					else
						sb.Append(AlphabeticNumerals.ToLowerCaseString(values[6]));
				}
				return sb.ToString();
			}
			else
			{
				// Points with one to four values, such as the three values read from "1.2.3", are
				// handed to the base implementation.
				return base.PointToStringData(point);
			}
		}

		/// <summary>
		/// Turns compact text into the integer layout of a point. Numeric segments are parsed with
		/// invariant culture and NumberStyles.None, so signs, spaces and group separators are
		/// rejected. A digit run beyond the int range makes int.Parse throw OverflowException. The
		/// result has 1, 2, 3, 5 or 7 values, never 4 or 6, because the fourth and fifth segments
		/// each add a flag and a value.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> l = new List<int>();

			// The whole segment is matched as a string. On a mismatch, the FormatException message
			// quotes segData.Owner rather than the segment text itself.
			Match match = s_reUdbDataTypeReference.Match(segData.ToString());

			if (!match.Success)
				throw new FormatException ( StringUtility.FormatInvariant( "The string '{0}' has an invalid format.", segData.Owner ) );

			// The groups are tested in order. Because of the regex nesting, a later group can only
			// succeed if every earlier one did, so the list always fills contiguously from
			// segment1.
			if(match.Groups["segment1"].Success)
				l.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if(match.Groups["segment2"].Success)
				l.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if(match.Groups["segment3"].Success)
				l.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if(match.Groups["segment4"].Success)
			{
				l.Add(0);
				l.Add(int.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment4letter"].Success)
			{
				l.Add(1);
				l.Add(AlphabeticNumerals.ToInteger(match.Groups["segment4letter"].Value));
			}

			// The fifth segment uses the same flag-then-value scheme. "1.2.3.b.5" therefore yields
			// seven values: 1, 2, 3, then 1 and the letter value for b, then 0 and 5.
			// PointToStringData writes that point back with a letter in the fourth place and 5 in
			// the fifth.
			if(match.Groups["segment5"].Success)
			{
				l.Add(0);
				l.Add(int.Parse(match.Groups["segment5"].Value));
			}
			else if (match.Groups["segment5letter"].Success)
			{
				l.Add(1);
				l.Add(AlphabeticNumerals.ToInteger(match.Groups["segment5letter"].Value));
			}

			// The list length mirrors how many segments matched, which is what lets
			// PointToStringData choose its branch from values.Count alone.
			return l.ToArray();
		}

		#endregion

		#region Constructor

		public UgariticDataBankDataType (string strName) : base (strName) { }

		#endregion

		#region Overrides

		/// <summary>
		/// Seven names indexed like a point's values. start-field1 to start-field3 are the three
		/// numeric segments. start-field4 and start-field6 are the letter/number flags, and
		/// start-field5 and start-field7 are the values they govern. The AsField transforms and
		/// key/value pairs in GenerateGrammar target these same names. A new array is built on
		/// every read.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get 
			{
				return new string[] 
				{ 
					"start-field1",
					"start-field2",
					"start-field3",
					"start-field4",
					"start-field5",
					"start-field6",
					"start-field7"
				};
			}
		}

		/// <summary>
		/// End-side counterpart with the same seven-slot layout; the end-* rules in GenerateGrammar
		/// write to these names.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get 
			{ 
				return new string[] 
				{
					"end-field1",
					"end-field2",
					"end-field3",
					"end-field4",
					"end-field5",
					"end-field6",
					"end-field7"
				};
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Creates a UgariticDataBankType data type instance
		/// </summary>
		static public DataType Create ( DataTypeManager dtm, string strName ) 
		{
			// Constructs the instance and calls Initialize on it before it is returned to the
			// caller.
			var dt = new UgariticDataBankDataType ( strName ); 
			dt.Initialize();
			return dt;
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Builds the whole grammar, for one culture and parse type, as a dictionary from names to
		/// elements. Rules are filled in place through named nonterminals, so a name can be used
		/// before its rule is written. Recursion (for example next-Line to Line-range to more-Line
		/// and back to next-Line) joins lists of any length. Two things depend on parseType: the
		/// list-separator alternatives, which are skipped for ParseType.Ending, and the productions
		/// from the parseType overload of CreateProduction, which are added only when non-null.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// The one shared table: prebuilt elements and every nonterminal created by name end up
			// here, and it is the method's result.
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			
			// Returns the element stored under a name. The first time a name is asked for, it
			// creates and stores an empty NonTerminal with that name. Every later lookup returns
			// that same object, which is how forward references connect to productions added
			// further down.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = 
				str => dictElements.GetOrAddValue ( str, () => new NonTerminal<string, GrammarParsingResult>(str) );

			// Casts the looked-up element with as, which gives null if the stored element is not a
			// NonTerminal. Here it is only called on names whose productions this method adds.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
				str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			/***********************************************
			 * Arabic
			 ***********************************************/
			dictElements.Add("ws", Whitespace);

			// Numeral
			dictElements.Add("upper-roman", UpperRomanNumber);
			// These prebuilt elements must be added before any fnGetElement call asks for the same
			// name. Otherwise fnGetElement would already have stored a placeholder NonTerminal,
			// and Dictionary.Add would throw on the duplicate key.
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// Number written with a thousands comma, matched as three tokens: a short digit group,
			// the culture-aware comma, and a three-digit group.
			dictElements.Add
			(
				"long-arabic",

				new NonTerminal<string, GrammarParsingResult>("long-arabic")
				.With 
				(
					nonTerminal =>
					{
						// The value is the first group times 1000 plus the last group, and
						// Original is the concatenation of all three tokens. For "12,345" that
						// gives 12 * 1000 + 345 = 12345, with Original "12,345". The comma token
						// at list[1] adds nothing to the value.
						nonTerminal.AddProduction
						(
							new Production<string, GrammarParsingResult>
							(
								list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original )) 
								{ NumberStyle = NumberStyle.Arabic, NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue },

								new Terminal<string, GrammarParsingResult>
								(
									str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
									str => Regex.IsMatch(str, @"[0-9]{1,2}")
								),
								MatchString(",", culture, parseType),
								new Terminal<string, GrammarParsingResult>
								(
									str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
									str => Regex.IsMatch(str, @"[0-9]{3}")
								)
							)
						);
					}
				)
			);

			// Title-Table
			dictElements.Add("title-table", ValuesFromTitleTable ( culture, parseType, "title-table", "title" ) );

			// Dash
			fnGetNonTerminal("dash").AddProduction
			(
				CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchRegex(@"\p{Pd}"),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				)
			);

			// Period
			fnGetNonTerminal("period").AddProduction
			(
				CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(".", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty) )
			);

			// Colon
			fnGetNonTerminal("colon").AddProduction
			(
				CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(":", culture, parseType), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty) 
				)
			);

			// Semicolon
			fnGetNonTerminal("semicolon-ws").AddProduction
			(
				CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(";", culture, parseType), fnGetElement("ws")
				)
			);

			// Comma
			fnGetNonTerminal("comma-ws").AddProduction
			(
				CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchString(",", culture, parseType), fnGetElement("ws")
				)
			);

			// Optional whitespace
			fnGetNonTerminal("optional-ws").AddProduction
			(
				CreateProduction
				(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				)
			);

			/* ********************************
			 * Ending-to-Ending Data Types
			 **********************************/

			Production<string, GrammarParsingResult> production = CreateProduction
			(
				parseType, null, null, new[] { new KeyValuePair<string, int>("end-field6", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field7"))
			);
			// The parseType overload of CreateProduction can return null, so each such production
			// is added only when it exists. The key/value pair ties end-field6 to 1 on the
			// lower-letter alternative, and the next call ties it to 0 on the arabic alternative.
			// This matches the letter/number flag that precedes field7 in a point.
			if (production != null)
				fnGetNonTerminal("end-LineSubsection-default").AddProduction(production);

			production = CreateProduction
			(
				parseType, null, null, new[] { new KeyValuePair<string, int>("end-field6", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field7"))
			);
			if (production != null)
				fnGetNonTerminal("end-LineSubsection-default").AddProduction(production);

			// Start-side LineSubsection alternatives, built the same way as the end-side pair
			// above: 1 in start-field6 with a letter, 0 with an Arabic number.
			production = CreateProduction
			(
				parseType, null, null, new[] { new KeyValuePair<string, int>("start-field6", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field7"))
			);
			if (production != null)
				fnGetNonTerminal("start-LineSubsection-default").AddProduction(production);

			production = CreateProduction
			(
				parseType, null, null, new[] { new KeyValuePair<string, int>("start-field6", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field7"))
			);
			if (production != null)
				fnGetNonTerminal("start-LineSubsection-default").AddProduction(production);

			// Line values fill field5, with end-field4 or start-field4 as their flag. They follow
			// the same pattern as the LineSubsection rules: 1 for lower-letter, 0 for arabic.
			production = CreateProduction
			(
				parseType, null, null, new[] { new KeyValuePair<string, int>("end-field4", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5"))
			);
			if (production != null)
				fnGetNonTerminal("end-Line-default").AddProduction(production);

			production = CreateProduction
			(
				parseType, null, null, new[] { new KeyValuePair<string, int>("end-field4", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5"))
			);
			if (production != null)
				fnGetNonTerminal("end-Line-default").AddProduction(production);

			production = CreateProduction
			(
				parseType, null, null, new[] { new KeyValuePair<string, int>("start-field4", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5"))
			);
			if (production != null)
				fnGetNonTerminal("start-Line-default").AddProduction(production);

			production = CreateProduction
			(
				parseType, null, null, new[] { new KeyValuePair<string, int>("start-field4", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5"))
			);
			if (production != null)
				fnGetNonTerminal("start-Line-default").AddProduction(production);

			// A column accepts lower-case Roman, upper-case Roman or Arabic numerals, all stored
			// in field3. The three alternatives are added one at a time to the same nonterminal,
			// and start-Column-default below repeats them for the start fields.
			fnGetNonTerminal("end-Column-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))
					)
				);

			fnGetNonTerminal("end-Column-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))
					)
				);

			fnGetNonTerminal("end-Column-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))
					)
				);

			fnGetNonTerminal("start-Column-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))
					)
				);

			fnGetNonTerminal("start-Column-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))
					)
				);

			fnGetNonTerminal("start-Column-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))
					)
				);

			// Subsection, and Text below it, take Arabic numerals only, filling field2 and field1
			// respectively.
			fnGetNonTerminal("end-Subsection-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
					)
				);

			fnGetNonTerminal("start-Subsection-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
					)
				);

			fnGetNonTerminal("end-Text-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
					)
				);

			fnGetNonTerminal("start-Text-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
					)
				);

			// Title-default is whatever title-table recognized; no field is assigned here.
			fnGetNonTerminal("Title-default")
				.AddProduction
				(
					CreateProduction
					(
						fnGetElement("title-table")
					)
				);

			/* **************
			 * Separators
			 * ************** */
			fnGetNonTerminal("list-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("semicolon-ws")
				)
			);
			// List items are separated by a semicolon or a comma. semicolon-ws and comma-ws make
			// the whitespace after the mark required and the whitespace before it optional.
			fnGetNonTerminal("list-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("comma-ws")
				)
			);

			// A range uses any Unicode dash punctuation (\p{Pd}), with optional whitespace on both
			// sides.
			fnGetNonTerminal("range-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("dash")
				)
			);

			// Between two levels of one reference, the separator may be only optional whitespace,
			// a comma followed by whitespace, a colon, or a period. Because optional whitespace is
			// one alternative, two level values may also follow each other with nothing in
			// between.
			fnGetNonTerminal("X-Y-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("optional-ws")
				)
			);
			fnGetNonTerminal("X-Y-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("comma-ws")
				)
			);
			fnGetNonTerminal("X-Y-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("colon")
				)
			);
			fnGetNonTerminal("X-Y-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("period")
				)
			);

			// After a title, only whitespace or a comma with whitespace may come before the text
			// number; periods and colons are not alternatives here.
			fnGetNonTerminal("X-YWord-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("ws")
				)
			);
			fnGetNonTerminal("X-YWord-separator").AddProduction
			(
				CreateProduction
				(
					fnGetElement("comma-ws")
				)
			);

			/*******************************
			 * Anchored ending/range
			 ********************************/

			// External Anchored ending
			fnGetNonTerminal("external-anchored-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Title-ending")
				)
			);

			// External Anchored range
			fnGetNonTerminal("external-anchored-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Title-range")
				)
			);

			// Internal Anchored ending
			fnGetNonTerminal("anchored-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("internal-anchored-ending")
				)
			);
			// anchored-ending and anchored-range each accept either the internal anchored form or
			// the external one, which is rooted at Title-ending or Title-range.
			fnGetNonTerminal("anchored-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("external-anchored-ending")
				)
			);

			// Internal Anchored range
			fnGetNonTerminal("anchored-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("internal-anchored-range")
				)
			);
			fnGetNonTerminal("anchored-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("external-anchored-range")
				)
			);


			/* ********************************
			 * LineSubsection Data Types
			 **********************************/

			// LineSubsections 
			fnGetNonTerminal("next-LineSubsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-range")
				)
			);
			// The next item in a list may be a new anchored range or a LineSubsection range. The
			// same pair of alternatives repeats for every level up to Text.
			fnGetNonTerminal("next-LineSubsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("LineSubsection-range")
				)
			);

			// Continuing a list with ; or , is only added when not parsing an Ending, so an Ending
			// parse cannot chain further items. The same guard appears at every level.
			if (parseType != ParseType.Ending) // Only apply for ranges
			{
				// :more-LineSubsection-ending
				fnGetNonTerminal("more-LineSubsection-ending").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-LineSubsection").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			// The continuation after an ending can also be an optional element named undefined,
			// which resolves to GrammarParsingResult.Empty when it is absent.
			fnGetNonTerminal("more-LineSubsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("LineSubsection-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-LineSubsection-ending").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("LineSubsection-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("LineSubsection-ending-cont")
				)
			);
			// Prefix for an ending at LineSubsection depth: an optional chain of higher end
			// levels, then the end Line value and a level separator.
			fnGetNonTerminal("desc-from-LineSubsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Line-default"),
					fnGetElement("X-Y-separator")
				)
			);

			// The lowest ascending ending step: an end LineSubsection value and its continuation,
			// with no lower level to descend into.
			fnGetNonTerminal("LineSubsection-ending-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("end-LineSubsection-default"),
					fnGetElement("LineSubsection-default-ending-cont")
				)
			);

			fnGetNonTerminal("LineSubsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-ending")
				)
			);
			// A LineSubsection ending is either anchored to a title, or an optional higher-level
			// prefix followed by the end value.
			fnGetNonTerminal("LineSubsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-LineSubsection-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("LineSubsection-ending-asc")
				)
			);

			// :more-LineSubsection
			if (parseType != ParseType.Ending)
			{
				// The list branch restarts at next-LineSubsection, and AsNext marks what follows
				// as a separate item.
				fnGetNonTerminal("more-LineSubsection").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-LineSubsection").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			// After a start value, a dash may lead to an anchored ending or to an ending at the
			// same level. Because of its desc prefix, a LineSubsection ending can still repeat the
			// higher fields.
			fnGetNonTerminal("more-LineSubsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("anchored-ending")
				)
			);
			fnGetNonTerminal("more-LineSubsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("LineSubsection-ending")
				)
			);

			// :LineSubsection-cont
			fnGetNonTerminal("LineSubsection-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-LineSubsection").AsOptional(GrammarParsingResult.Empty)
				)
			);

			// :LineSubsection-default-cont
			fnGetNonTerminal("LineSubsection-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("LineSubsection-cont")
				)
			);
			// Start-side prefix for LineSubsection: an optional higher chain, then the start Line
			// value and a separator.
			fnGetNonTerminal("desc-from-LineSubsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Line-default"),
					fnGetElement("X-Y-separator")
				)
			);

			// The lowest ascending start step: a start value followed only by its own
			// continuation.
			fnGetNonTerminal("LineSubsection-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("start-LineSubsection-default"),
					fnGetElement("LineSubsection-default-cont")
				)
			);

			// A LineSubsection range is the optional Line-level prefix plus the ascending step, so
			// it may be written alone or under its line.
			fnGetNonTerminal("LineSubsection-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-LineSubsection").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("LineSubsection-asc")
				)
			);



			/* ********************************
			 * Line Data Types
			 **********************************/

			// Lines 
			fnGetNonTerminal("next-Line").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-range")
				)
			);
			// The next item after a Line may be a new anchored range or another Line range, and
			// more-Line leads back here.
			fnGetNonTerminal("next-Line").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Line-range")
				)
			);

			// Same Ending guard as at the LineSubsection level.
			if (parseType != ParseType.Ending) // Only apply for ranges
			{
				// :more-Line-ending
				fnGetNonTerminal("more-Line-ending").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnGetNonTerminal("more-Line-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("Line-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("Line-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Line-ending-cont")
				)
			);
			// Besides continuing at its own level, a Line ending can descend through a level
			// separator into a LineSubsection ending. Every X-default-ending-cont and
			// X-default-cont pairs its level with the next lower one in this way.
			fnGetNonTerminal("Line-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("LineSubsection-ending-asc")
				)
			);

			// A desc-some prefix may skip the Text level, since desc-some-from-Column-ending is
			// only a Subsection value and a separator. A desc-all prefix requires the full chain
			// starting from the Text value.
			fnGetNonTerminal("desc-some-from-Line-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-some-from-Column-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Column-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("desc-all-from-Line-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-all-from-Column-ending"),
					fnGetElement("end-Column-default"),
					fnGetElement("X-Y-separator")
				)
			);

			// desc-from-Line-ending chains optional Column and higher end prefixes; the
			// LineSubsection ending above is what uses it.
			fnGetNonTerminal("desc-from-Line-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Column-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Column-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("Line-ending-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("end-Line-default"),
					fnGetElement("Line-default-ending-cont")
				)
			);

			fnGetNonTerminal("Line-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-ending")
				)
			);
			// A bare Line ending takes an optional partial prefix. It has no path into
			// LineSubsection; only the full-prefix alternative below reaches Line-ending-asc.
			fnGetNonTerminal("Line-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-some-from-Line-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Line-default"),
					fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)
				)
			);
			// This alternative requires the prefix starting from Text, then Line-ending-asc, which
			// may descend into a LineSubsection ending.
			fnGetNonTerminal("Line-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-all-from-Line-ending"),
					fnGetElement("Line-ending-asc")
				)
			);

			// :more-Line
			if (parseType != ParseType.Ending)
			{
				fnGetNonTerminal("more-Line").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"), fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnGetNonTerminal("more-Line").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("anchored-ending")
				)
			);
			fnGetNonTerminal("more-Line").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("Line-ending")
				)
			);

			// :Line-cont
			fnGetNonTerminal("Line-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)
				)
			);

			// :Line-default-cont
			fnGetNonTerminal("Line-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Line-cont")
				)
			);
			// Descends from a start Line value through a separator into LineSubsection-asc.
			fnGetNonTerminal("Line-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("LineSubsection-asc")
				)
			);

			// The start-side prefixes mirror the end-side ones: desc-some may omit Text, and
			// desc-all needs the full chain.
			fnGetNonTerminal("desc-some-from-Line").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-some-from-Column").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Column-default"), fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("desc-all-from-Line").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-all-from-Column"),
					fnGetElement("start-Column-default"), fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("desc-from-Line").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Column").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Column-default"), fnGetElement("X-Y-separator")
				)
			);

			// Line-asc pairs the start Line value with either its own continuation or a descent
			// into LineSubsection.
			fnGetNonTerminal("Line-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("start-Line-default"),
					fnGetElement("Line-default-cont")
				)
			);

			// First Line-range alternative: an optional desc-some prefix, the start Line value,
			// and an optional continuation, with no LineSubsection descent.
			fnGetNonTerminal("Line-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-some-from-Line").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Line-default"),
					fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)
				)
			);
			// The second alternative needs the full Text-to-Column prefix followed by Line-asc,
			// which may descend further. For "3.2.iv.5", desc-all-from-Line reads 3 as
			// start-field1, 2 as start-field2 and iv as start-field3, each followed by a period
			// separator. Line-asc then reads 5 into start-field5, provided the start-Line
			// productions were created.
			fnGetNonTerminal("Line-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-all-from-Line"),
					fnGetElement("Line-asc")
				)
			);



			/* ********************************
			 * Column Data Types
			 **********************************/

			// Columns 
			fnGetNonTerminal("next-Column").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-range")
				)
			);
			// The next item after a Column is a new anchored range or another Column range.
			fnGetNonTerminal("next-Column").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Column-range")
				)
			);

			if (parseType != ParseType.Ending) // Only apply for ranges
			{
				// :more-Column-ending
				fnGetNonTerminal("more-Column-ending").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnGetNonTerminal("more-Column-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("Column-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-Column-ending").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("Column-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Column-ending-cont")
				)
			);
			// A Column ending can descend through a separator into Line-ending-asc.
			fnGetNonTerminal("Column-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("Line-ending-asc")
				)
			);

			// The partial end prefix for Column is only a Subsection value and a separator; the
			// full one below also requires the Text value.
			fnGetNonTerminal("desc-some-from-Column-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("end-Subsection-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("desc-all-from-Column-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Subsection-ending"),
					fnGetElement("end-Subsection-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("desc-from-Column-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Subsection-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Subsection-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("Column-ending-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("end-Column-default"),
					fnGetElement("Column-default-ending-cont")
				)
			);

			fnGetNonTerminal("Column-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-ending")
				)
			);
			// A bare Column ending takes an optional partial prefix and cannot descend. The
			// full-prefix alternative below goes through Column-ending-asc and may reach Line.
			fnGetNonTerminal("Column-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-some-from-Column-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Column-default"),
					fnGetElement("more-Column-ending").AsOptional(GrammarParsingResult.Empty)
				)
			);
			fnGetNonTerminal("Column-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-all-from-Column-ending"),
					fnGetElement("Column-ending-asc")
				)
			);

			// :more-Column
			if (parseType != ParseType.Ending)
			{
				fnGetNonTerminal("more-Column").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"), fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnGetNonTerminal("more-Column").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("anchored-ending")
				)
			);
			fnGetNonTerminal("more-Column").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("Column-ending")
				)
			);

			// :Column-cont
			fnGetNonTerminal("Column-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-Column").AsOptional(GrammarParsingResult.Empty)
				)
			);

			// :Column-default-cont
			fnGetNonTerminal("Column-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Column-cont")
				)
			);
			// From a start Column value, a separator may lead into Line-asc, and from there down
			// to LineSubsection.
			fnGetNonTerminal("Column-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("Line-asc")
				)
			);

			// A Column-level prefix may start at Subsection without a Text value;
			// desc-all-from-Column below requires Text first.
			fnGetNonTerminal("desc-some-from-Column").AddProduction
			(
				CreateProduction
				(
					fnGetElement("start-Subsection-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("desc-all-from-Column").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Subsection"),
					fnGetElement("start-Subsection-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("desc-from-Column").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Subsection").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Subsection-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("Column-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("start-Column-default"),
					fnGetElement("Column-default-cont")
				)
			);

			// Same two-way split as at the Line level: a partial prefix without descent, or the
			// full prefix with Column-asc.
			fnGetNonTerminal("Column-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-some-from-Column").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Column-default"),
					fnGetElement("more-Column").AsOptional(GrammarParsingResult.Empty)
				)
			);
			fnGetNonTerminal("Column-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-all-from-Column"),
					fnGetElement("Column-asc")
				)
			);



			/* ********************************
			 * Subsection Data Types
			 **********************************/

			// Subsections 
			fnGetNonTerminal("next-Subsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-range")
				)
			);
			// The next item after a Subsection is a new anchored range or another Subsection
			// range.
			fnGetNonTerminal("next-Subsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Subsection-range")
				)
			);

			if (parseType != ParseType.Ending) // Only apply for ranges
			{
				// :more-Subsection-ending
				fnGetNonTerminal("more-Subsection-ending").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-Subsection").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnGetNonTerminal("more-Subsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("Subsection-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-Subsection-ending").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("Subsection-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Subsection-ending-cont")
				)
			);
			// A Subsection ending can descend through a separator into Column-ending-asc.
			fnGetNonTerminal("Subsection-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("Column-ending-asc")
				)
			);

			// The only level above Subsection is Text, so this prefix is just the end Text value
			// and a separator, with no optional part.
			fnGetNonTerminal("desc-from-Subsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("end-Text-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("Subsection-ending-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("end-Subsection-default"),
					fnGetElement("Subsection-default-ending-cont")
				)
			);

			fnGetNonTerminal("Subsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-ending")
				)
			);
			// Unlike the lower levels, a bare Subsection ending has no prefix at all. With the
			// Text prefix, it goes through Subsection-ending-asc and may descend to Column.
			fnGetNonTerminal("Subsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("end-Subsection-default"),
					fnGetElement("more-Subsection-ending").AsOptional(GrammarParsingResult.Empty)
				)
			);
			fnGetNonTerminal("Subsection-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Subsection-ending"),
					fnGetElement("Subsection-ending-asc")
				)
			);

			// :more-Subsection
			if (parseType != ParseType.Ending)
			{
				fnGetNonTerminal("more-Subsection").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"), fnGetElement("next-Subsection").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnGetNonTerminal("more-Subsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("anchored-ending")
				)
			);
			fnGetNonTerminal("more-Subsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("Subsection-ending")
				)
			);

			// :Subsection-cont
			fnGetNonTerminal("Subsection-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-Subsection").AsOptional(GrammarParsingResult.Empty)
				)
			);

			// :Subsection-default-cont
			fnGetNonTerminal("Subsection-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Subsection-cont")
				)
			);
			// From a start Subsection value, a separator may lead into Column-asc.
			fnGetNonTerminal("Subsection-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("Column-asc")
				)
			);

			fnGetNonTerminal("desc-from-Subsection").AddProduction
			(
				CreateProduction
				(
					fnGetElement("start-Text-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnGetNonTerminal("Subsection-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("start-Subsection-default"),
					fnGetElement("Subsection-default-cont")
				)
			);

			// A Subsection range may start with its own value alone, or with the Text value
			// followed by the ascending chain.
			fnGetNonTerminal("Subsection-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("start-Subsection-default"),
					fnGetElement("more-Subsection").AsOptional(GrammarParsingResult.Empty)
				)
			);
			fnGetNonTerminal("Subsection-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("desc-from-Subsection"),
					fnGetElement("Subsection-asc")
				)
			);



			/* ********************************
			 * Text Data Types
			 **********************************/

			// Texts 
			fnGetNonTerminal("next-Text").AddProduction
			(
				CreateProduction
				(
					fnGetElement("anchored-range")
				)
			);
			// The next item after a Text is a new anchored range or another Text range.
			fnGetNonTerminal("next-Text").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Text-range")
				)
			);

			if (parseType != ParseType.Ending) // Only apply for ranges
			{
				// :more-Text-ending
				fnGetNonTerminal("more-Text-ending").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnGetNonTerminal("more-Text-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("Text-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-Text-ending").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnGetNonTerminal("Text-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Text-ending-cont")
				)
			);
			// A Text ending can descend through a separator into Subsection-ending-asc.
			fnGetNonTerminal("Text-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("Subsection-ending-asc")
				)
			);

			fnGetNonTerminal("Text-ending-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("end-Text-default"),
					fnGetElement("Text-default-ending-cont")
				)
			);

			// A Text ending has no anchored alternative; it is always the ascending chain from an
			// end Text value.
			fnGetNonTerminal("Text-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Text-ending-asc")
				)
			);

			// :more-Text
			if (parseType != ParseType.Ending)
			{
				fnGetNonTerminal("more-Text").AddProduction
				(
					CreateProduction
					(
						fnGetElement("list-separator"), fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnGetNonTerminal("more-Text").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("anchored-ending")
				)
			);
			// A Text range may run with a dash to an anchored ending or to a Text ending.
			fnGetNonTerminal("more-Text").AddProduction
			(
				CreateProduction
				(
					fnGetElement("range-separator"), fnGetElement("Text-ending")
				)
			);

			// :Text-cont
			fnGetNonTerminal("Text-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("more-Text").AsOptional(GrammarParsingResult.Empty)
				)
			);

			// :Text-default-cont
			fnGetNonTerminal("Text-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Text-cont")
				)
			);
			// From a start Text value, a separator may lead into Subsection-asc, giving paths such
			// as Text, Subsection, Column and so on down the levels.
			fnGetNonTerminal("Text-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("Subsection-asc")
				)
			);

			// :Text-asc
			fnGetNonTerminal("Text-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("start-Text-default"),
					fnGetElement("Text-default-cont")
				)
			);

			// :Text-range
			fnGetNonTerminal("Text-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Text-asc")
				)
			);

			// :Title-default
			fnGetNonTerminal("Title-default-ending-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Text-ending-asc")
				)
			);

			// :Title-ending-asc
			fnGetNonTerminal("Title-ending-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Title-default"),
					fnGetElement("Title-default-ending-cont")
				)
			);

			// :Title-ending
			fnGetNonTerminal("Title-ending").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Title-ending-asc")
				)
			);

			// :Title-default-cont
			fnGetNonTerminal("Title-default-cont").AddProduction
			(
				CreateProduction
				(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Text-asc")
				)
			);

			// A title range is a title-table match, then whitespace or a comma with whitespace,
			// then a Text ascending chain. A title therefore has to be followed by a text number
			// to form an external anchored range.
			fnGetNonTerminal("Title-asc").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Title-default"),
					fnGetElement("Title-default-cont")
				)
			);

			// Title-range is what external-anchored-range resolves to, and that links the anchor
			// rules and entry rules back to this chain.
			fnGetNonTerminal("Title-range").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Title-asc")
				)
			);

			/************************
			 * Parse Type Productions
			 *************************/

			// Detect
			production = CreateProduction
			(
				parseType, 80, 80, null, fnGetElement("Text-range")
			);
			// detect uses the parseType overload of CreateProduction with the arguments 80 and 80.
			// Its Text-range alternative is added only when that call returns a production, while
			// the external anchored alternative is always added.
			if (production != null)
				fnGetNonTerminal("detect").AddProduction(production);

			fnGetNonTerminal("detect").AddProduction
			(
				CreateProduction
				(
					fnGetElement("external-anchored-range")
				)
			);

			// parse-none
			fnGetNonTerminal("parse-none").AddProduction
			(
				CreateProduction
				(
					fnGetElement("detect")
				)
			);

			// parse-data-type
			fnGetNonTerminal("parse-data-type").AddProduction
			(
				CreateProduction
				(
					fnGetElement("external-anchored-range")
				)
			);
			// parse-data-type accepts either a title-anchored range or a bare Text range.
			fnGetNonTerminal("parse-data-type").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Text-range")
				)
			);


			// parse-level0
			fnGetNonTerminal("parse-level0-anchors").AddProduction
			(
				CreateProduction
				(
					fnGetElement("external-anchored-range")
				)
			);

			// Each parse-levelN-anchors rule only refers to the previous level's anchors, so all
			// of them resolve to external-anchored-range. The level numbers match the field
			// numbers: level 1 adds Text-range for field1, level 2 Subsection-range, level 3
			// Column-range, level 5 Line-range and level 7 LineSubsection-range. Levels 0, 4 and 6
			// accept anchors only.
			fnGetNonTerminal("parse-level0").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level0-anchors")
				)
			);

			// parse-level1
			fnGetNonTerminal("parse-level1-anchors").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level0-anchors")
				)
			);

			fnGetNonTerminal("parse-level1").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level1-anchors")
				)
			);
			// Level 1 adds bare Text ranges to the anchors.
			fnGetNonTerminal("parse-level1").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Text-range")
				)
			);

			// parse-level2
			fnGetNonTerminal("parse-level2-anchors").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level1-anchors")
				)
			);

			fnGetNonTerminal("parse-level2").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level2-anchors")
				)
			);
			// Level 2 adds Subsection ranges, which may start without a Text value.
			fnGetNonTerminal("parse-level2").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Subsection-range")
				)
			);

			// parse-level3
			fnGetNonTerminal("parse-level3-anchors").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level2-anchors")
				)
			);

			fnGetNonTerminal("parse-level3").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level3-anchors")
				)
			);
			// Level 3 adds Column ranges, which reach Line and LineSubsection through their
			// ascending chains.
			fnGetNonTerminal("parse-level3").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Column-range")
				)
			);

			// parse-level4
			fnGetNonTerminal("parse-level4-anchors").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level3-anchors")
				)
			);

			fnGetNonTerminal("parse-level4").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level4-anchors")
				)
			);

			// parse-level5
			fnGetNonTerminal("parse-level5-anchors").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level4-anchors")
				)
			);

			fnGetNonTerminal("parse-level5").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level5-anchors")
				)
			);
			// Level 5 adds Line ranges.
			fnGetNonTerminal("parse-level5").AddProduction
			(
				CreateProduction
				(
					fnGetElement("Line-range")
				)
			);

			// parse-level6
			fnGetNonTerminal("parse-level6-anchors").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level5-anchors")
				)
			);

			fnGetNonTerminal("parse-level6").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level6-anchors")
				)
			);

			// parse-level7
			fnGetNonTerminal("parse-level7-anchors").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level6-anchors")
				)
			);

			fnGetNonTerminal("parse-level7").AddProduction
			(
				CreateProduction
				(
					fnGetElement("parse-level7-anchors")
				)
			);
			// Level 7 adds LineSubsection ranges, the deepest level.
			fnGetNonTerminal("parse-level7").AddProduction
			(
				CreateProduction
				(
					fnGetElement("LineSubsection-range")
				)
			);

			// Returns the dictionary with the prebuilt elements and every nonterminal created by
			// name in this method.
			return dictElements;
		}
		#endregion
	}
}
