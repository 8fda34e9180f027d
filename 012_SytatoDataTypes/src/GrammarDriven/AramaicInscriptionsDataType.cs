/*
 * Defines a data type for references of up to four levels (an inscription, a letter, a first
 * number and a second number) and converts reference points to and from a dotted string. Create
 * builds an instance and runs Initialize on it. GenerateGrammar, an override of the base class,
 * returns a map of named productions for one culture and parse type. StartHierarchy and
 * EndHierarchy name the fields those productions fill for the two ends of a range.
 * DeterminePointRenderCase picks render cases for points that end in a zero. PointToStringData and
 * PointValuesFromStringData write and read the same dotted layout, so a change to one needs the
 * matching change in the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Fields 1 to 4 are, in order, the inscription from a title table, a letter, a first number
	/// and a second number; the grammar fills start-fieldN for the first end of a range and
	/// end-fieldN for the second.
	/// </summary>
	public sealed class AramaicInscriptionsDataType : GrammarDrivenDataTypeBase
	{
		public AramaicInscriptionsDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Ordered from the outermost level to the innermost, so the array index plus one equals
		/// the field number used by the grammar's AsField tags.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" };
			}
		}

		/// <summary>
		/// Same order as StartHierarchy, naming the fields set by the part of a range after the
		/// dash.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" };
			}
		}

		/// <summary>
		/// Runs Initialize on the new instance before returning it; calling the constructor alone
		/// leaves that step to the caller.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			AramaicInscriptionsDataType dataType = new AramaicInscriptionsDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <summary>
		/// Lookups create empty nonterminals on demand, so a name can be referenced before its
		/// productions are added, and productions are wired here bottom-up. List continuations (a
		/// list separator, then a next range tagged AsNext) are added only when parseType is
		/// Details; list-separator is used nowhere else, so other parse types accept single
		/// references and ranges only.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Returns the element stored under a name, storing a new empty NonTerminal on first
			// use so every later reference to that name gets the same object.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// Typed view of fnGetElement for adding productions; an entry stored as another
			// element kind would come back null through the as cast.
			System.Func<string, NonTerminal<string, GrammarParsingResult>> NonTerminal = (str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
			// These base-class elements must be added before any lookup of the same name, because
			// a lookup would store an empty nonterminal first and Dictionary.Add would then throw
			// on the duplicate key.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches a comma-grouped number as three tokens: one or two digits, a comma, then
			// three digits. The value is the first group times 1000 plus the last, so "12,345"
			// gives 12 * 1000 + 345 = 12345. list[1] is the comma, and Original joins the text of
			// all three tokens.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>((list) =>
					new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
					{
						NumberStyle = NumberStyle.Arabic,
						NumericValue = (list[0].NumericValue * 1000) + (list[2].NumericValue),
					},
					new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str) 
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = Int32.Parse(str),
						}, (str) => Regex.IsMatch(str, @"[0-9]{1,2}")),
					MatchString(",", culture, parseType),
					new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str) 
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = Int32.Parse(str),
						}, (str) => Regex.IsMatch(str, @"[0-9]{3}"))
				))
			));
			// The inscription level is matched against entries from ValuesFromTitleTable, not
			// against a numeric pattern.
			dictElements.Add("inscription-table", ValuesFromTitleTable(culture, parseType, "inscription-table", "inscription"));
			// Dash, period and colon allow optional whitespace on both sides; \p{Pd} accepts any
			// Unicode dash punctuation, not only the hyphen-minus.
			NonTerminal("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("period").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("colon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));
			// Semicolon and comma separators need whitespace after the mark because the trailing
			// ws is not optional, so a comma followed directly by text does not match comma-ws.
			NonTerminal("semicolon-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")));
			NonTerminal("comma-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")));
			// The -default nonterminals tag a value with its field. Second numbers are Arabic
			// only; first numbers may be Arabic or upper- or lower-case Roman; letters may be
			// upper or lower case; inscriptions come from the title table.
			NonTerminal("end-SecondNumber-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4"))));
			NonTerminal("start-SecondNumber-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4"))));
			NonTerminal("end-FirstNumber-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));
			NonTerminal("end-FirstNumber-default").AddProduction(CreateProduction(
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3"))));
			NonTerminal("end-FirstNumber-default").AddProduction(CreateProduction(
				fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3"))));
			NonTerminal("start-FirstNumber-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));
			NonTerminal("start-FirstNumber-default").AddProduction(CreateProduction(
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3"))));
			NonTerminal("start-FirstNumber-default").AddProduction(CreateProduction(
				fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3"))));
			NonTerminal("end-Letter-default").AddProduction(CreateProduction(
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2"))));
			NonTerminal("end-Letter-default").AddProduction(CreateProduction(
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2"))));
			NonTerminal("start-Letter-default").AddProduction(CreateProduction(
				fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2"))));
			NonTerminal("start-Letter-default").AddProduction(CreateProduction(
				fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2"))));
			NonTerminal("end-Inscription-default").AddProduction(CreateProduction(
				fnGetElement("inscription-table").Transform(GrammarParsingResult.AsField("end-field1"))));
			NonTerminal("start-Inscription-default").AddProduction(CreateProduction(
				fnGetElement("inscription-table").Transform(GrammarParsingResult.AsField("start-field1"))));
			// List items are separated by a semicolon or a comma; a range uses only the dash.
			NonTerminal("list-separator").AddProduction(CreateProduction(
				fnGetElement("semicolon-ws")));
			NonTerminal("list-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")));
			NonTerminal("range-separator").AddProduction(CreateProduction(
				fnGetElement("dash")));
			// Below the inscription, levels are joined by whitespace, a colon or a period.
			// X-YWord-separator, used right after the inscription name, allows whitespace or a
			// comma instead.
			NonTerminal("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("ws")));
			NonTerminal("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("colon")));
			NonTerminal("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("period")));
			NonTerminal("X-YWord-separator").AddProduction(CreateProduction(
				fnGetElement("ws")));
			NonTerminal("X-YWord-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")));
			// Anchored elements start at the letter level (internal) or the inscription level
			// (external), so they carry their own context; Letter-ending and the other names
			// referenced here get their productions further down.
			NonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("Letter-ending")));
			NonTerminal("internal-anchored-range").AddProduction(CreateProduction(
				fnGetElement("Letter-range")));
			NonTerminal("external-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("Inscription-ending")));
			NonTerminal("external-anchored-range").AddProduction(CreateProduction(
				fnGetElement("Inscription-range")));
			NonTerminal("anchored-ending").AddProduction(CreateProduction(
				fnGetElement("internal-anchored-ending")));
			NonTerminal("anchored-ending").AddProduction(CreateProduction(
				fnGetElement("external-anchored-ending")));
			NonTerminal("anchored-range").AddProduction(CreateProduction(
				fnGetElement("internal-anchored-range")));
			NonTerminal("anchored-range").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));
			// A list item after a second number may be a full anchored range or another bare
			// second-number range.
			NonTerminal("next-SecondNumber").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));
			NonTerminal("next-SecondNumber").AddProduction(CreateProduction(
				fnGetElement("SecondNumber-range")));
			if (ParseType.Details == parseType)
			{
				NonTerminal("more-SecondNumber-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-SecondNumber").Transform(GrammarParsingResult.AsNext)));
			}
			NonTerminal("more-SecondNumber-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("SecondNumber-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-SecondNumber-ending").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("SecondNumber-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("SecondNumber-ending-cont")));
			// A range end may restate the first number before the second, as in "3:5 - 4:2", where
			// 4 fills end-field3 and 2 fills end-field4; without that prefix only end-field4 is
			// set.
			NonTerminal("desc-from-SecondNumber-ending").AddProduction(CreateProduction(
				fnGetElement("end-FirstNumber-default"), fnGetElement("X-Y-separator")));
			NonTerminal("SecondNumber-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-SecondNumber-default"),
				fnGetElement("SecondNumber-default-ending-cont")));
			// One alternative lets the end of a second-number range go back up to a letter or an
			// inscription.
			NonTerminal("SecondNumber-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")));
			NonTerminal("SecondNumber-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-SecondNumber-ending").AsOptional(GrammarParsingResult.Empty), 
				fnGetElement("SecondNumber-ending-asc")));
			if (ParseType.Details == parseType)
			{
				NonTerminal("more-SecondNumber").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-SecondNumber").Transform(GrammarParsingResult.AsNext)));
			}
			// After a dash, a second-number range ends at an anchored reference or at a second
			// number with an optional first-number prefix.
			NonTerminal("more-SecondNumber").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));
			NonTerminal("more-SecondNumber").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("SecondNumber-ending")));
			NonTerminal("SecondNumber-cont").AddProduction(CreateProduction(
				fnGetElement("more-SecondNumber").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("SecondNumber-default-cont").AddProduction(CreateProduction(
				fnGetElement("SecondNumber-cont")));
			NonTerminal("desc-from-SecondNumber").AddProduction(CreateProduction(
				fnGetElement("start-FirstNumber-default"), fnGetElement("X-Y-separator")));
			NonTerminal("SecondNumber-asc").AddProduction(CreateProduction(
				fnGetElement("start-SecondNumber-default"),
				fnGetElement("SecondNumber-default-cont")));
			// Mirrors the ending side with start fields: an optional first number and separator,
			// then the second number and its continuation.
			NonTerminal("SecondNumber-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-SecondNumber").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SecondNumber-asc")));
			NonTerminal("next-FirstNumber").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));
			NonTerminal("next-FirstNumber").AddProduction(CreateProduction(
				fnGetElement("FirstNumber-range")));
			if (ParseType.Details == parseType)
			{
				NonTerminal("more-FirstNumber-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-FirstNumber").Transform(GrammarParsingResult.AsNext)));
			}
			NonTerminal("more-FirstNumber-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("FirstNumber-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-FirstNumber-ending").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("FirstNumber-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("FirstNumber-ending-cont")));
			// Besides a list continuation, an ending first number may be followed by a separator
			// and a second number that fills end-field4.
			NonTerminal("FirstNumber-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"), fnGetElement("SecondNumber-ending-asc")));
			NonTerminal("FirstNumber-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-FirstNumber-default"),
				fnGetElement("FirstNumber-default-ending-cont")));
			NonTerminal("FirstNumber-ending").AddProduction(CreateProduction(
				fnGetElement("FirstNumber-ending-asc")));
			if (ParseType.Details == parseType)
			{
				NonTerminal("more-FirstNumber").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-FirstNumber").Transform(GrammarParsingResult.AsNext)));
			}
			// The end of a first-number range may be an anchored reference or another first
			// number, which may be followed by its own second number.
			NonTerminal("more-FirstNumber").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));
			NonTerminal("more-FirstNumber").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("FirstNumber-ending")));
			NonTerminal("FirstNumber-cont").AddProduction(CreateProduction(
				fnGetElement("more-FirstNumber").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("FirstNumber-default-cont").AddProduction(CreateProduction(
				fnGetElement("FirstNumber-cont")));
			// On the start side, start-field3 may likewise be followed by a separator and a
			// second-number sequence.
			NonTerminal("FirstNumber-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"), fnGetElement("SecondNumber-asc")));
			NonTerminal("FirstNumber-asc").AddProduction(CreateProduction(
				fnGetElement("start-FirstNumber-default"),
				fnGetElement("FirstNumber-default-cont")));
			NonTerminal("FirstNumber-range").AddProduction(CreateProduction(
				fnGetElement("FirstNumber-asc")));
			// Letter-level list items must be anchored; first and second numbers also accept bare
			// ranges as list items.
			NonTerminal("next-Letter").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));
			if (ParseType.Details == parseType)
			{
				NonTerminal("more-Letter-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)));
			}
			NonTerminal("more-Letter-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("Letter-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Letter-ending").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("Letter-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Letter-ending-cont")));
			// After an ending letter, a separator leads down to a first number and from there,
			// optionally, to a second number.
			NonTerminal("Letter-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"), fnGetElement("FirstNumber-ending-asc")));
			NonTerminal("Letter-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Letter-default"),
				fnGetElement("Letter-default-ending-cont")));
			NonTerminal("Letter-ending").AddProduction(CreateProduction(
				fnGetElement("Letter-ending-asc")));
			if (ParseType.Details == parseType)
			{
				NonTerminal("more-Letter").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)));
			}
			// A dash after a letter-level start must be followed by an anchored ending, that is, a
			// letter or an inscription, not a bare number.
			NonTerminal("more-Letter").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));
			NonTerminal("Letter-cont").AddProduction(CreateProduction(
				fnGetElement("more-Letter").AsOptional(GrammarParsingResult.Empty)));
			NonTerminal("Letter-default-cont").AddProduction(CreateProduction(
				fnGetElement("Letter-cont")));
			NonTerminal("Letter-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"), fnGetElement("FirstNumber-asc")));
			NonTerminal("Letter-asc").AddProduction(CreateProduction(
				fnGetElement("start-Letter-default"),
				fnGetElement("Letter-default-cont")));
			NonTerminal("Letter-range").AddProduction(CreateProduction(
				fnGetElement("Letter-asc")));
			NonTerminal("next-Inscription").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));
			if (ParseType.Details == parseType)
			{
				NonTerminal("more-Inscription-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Inscription").Transform(GrammarParsingResult.AsNext)));
			}
			NonTerminal("more-Inscription-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));
			// This overload takes the parse type and may return null; the production is added only
			// when one is returned, so Inscription-ending-cont then gets nothing from this step.
			Production<string, GrammarParsingResult> production = CreateProduction(parseType, null, 0, null,
				fnGetElement("more-Inscription-ending").AsOptional(GrammarParsingResult.Empty));
			if (production != null)
			{
				NonTerminal("Inscription-ending-cont").AddProduction(production);
			}
			NonTerminal("Inscription-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Inscription-ending-cont")));
			// After the inscription name, the word separator leads either to a letter or straight
			// to a first number, so the letter level can be skipped.
			NonTerminal("Inscription-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"), fnGetElement("FirstNumber-ending-asc")));
			NonTerminal("Inscription-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"), fnGetElement("Letter-ending-asc")));
			NonTerminal("Inscription-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Inscription-default"),
				fnGetElement("Inscription-default-ending-cont")));
			NonTerminal("Inscription-ending").AddProduction(CreateProduction(
				fnGetElement("Inscription-ending-asc")));
			if (ParseType.Details == parseType)
			{
				NonTerminal("more-Inscription").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Inscription").Transform(GrammarParsingResult.AsNext)));
			}
			// An inscription-level range can end only at an anchored ending: a letter or another
			// inscription.
			NonTerminal("more-Inscription").AddProduction(CreateProduction(
				fnGetElement("range-separator"), 
				fnGetElement("anchored-ending")));
			production = CreateProduction(parseType, null, 0, null,
				fnGetElement("more-Inscription").AsOptional(GrammarParsingResult.Empty));
			if (production != null)
			{
				NonTerminal("Inscription-cont").AddProduction(production);
			}
			NonTerminal("Inscription-default-cont").AddProduction(CreateProduction(
				fnGetElement("Inscription-cont")));
			// As on the ending side, the start may skip the letter and go from the inscription
			// straight to a first number.
			NonTerminal("Inscription-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"), fnGetElement("FirstNumber-asc")));
			NonTerminal("Inscription-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"), fnGetElement("Letter-asc")));
			NonTerminal("Inscription-asc").AddProduction(CreateProduction(
				fnGetElement("start-Inscription-default"),
				fnGetElement("Inscription-default-cont")));
			NonTerminal("Inscription-range").AddProduction(CreateProduction(
				fnGetElement("Inscription-asc")));
			// Entry points: detect, parse-none, parse-data-type and parse-level0 all accept only
			// references that start with an inscription.
			NonTerminal("detect").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));
			NonTerminal("parse-none").AddProduction(CreateProduction(
				fnGetElement("detect")));
			NonTerminal("parse-data-type").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));
			NonTerminal("parse-level0-anchors").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));
			NonTerminal("parse-level0").AddProduction(CreateProduction(
				fnGetElement("parse-level0-anchors")));
			// Each level's anchors include the previous level's. Level 1 adds bare letter ranges;
			// level 2 adds nothing new.
			NonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level0-anchors")));
			NonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
				fnGetElement("Letter-range")));
			NonTerminal("parse-level1").AddProduction(CreateProduction(
				fnGetElement("parse-level1-anchors")));
			NonTerminal("parse-level2-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level1-anchors")));
			NonTerminal("parse-level2").AddProduction(CreateProduction(
				fnGetElement("parse-level2-anchors")));
			NonTerminal("parse-level3-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level2-anchors")));
			NonTerminal("parse-level3").AddProduction(CreateProduction(
				fnGetElement("parse-level3-anchors")));
			// FirstNumber-range is attached to parse-level3 itself, not to parse-level3-anchors,
			// so parse-level4 reaches a leading first number only through the optional
			// first-number prefix of SecondNumber-range, which it adds.
			NonTerminal("parse-level3").AddProduction(CreateProduction(
				fnGetElement("FirstNumber-range")));
			NonTerminal("parse-level4-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level3-anchors")));
			NonTerminal("parse-level4").AddProduction(CreateProduction(
				fnGetElement("parse-level4-anchors")));
			NonTerminal("parse-level4").AddProduction(CreateProduction(
				fnGetElement("SecondNumber-range")));
			return dictElements;
		}

		/// <summary>
		/// Only points with exactly three values whose third value is zero get a case of their own;
		/// all other points use the base algorithm.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// about the only semi-interesting case is when you have an inscription, and a number separator with a zero
			// and nothing after that. the standard algorithm will put "0" for the last two levels, but this renders
			// two versions none of which have a zero in it.
			NumericHierarchyReferencePointValueCollection values = point.Values;
			// For example [12, 0, 0], read from "12.0", returns level3zero3zero2, while a
			// three-value point with a nonzero letter slot and a zero third value returns
			// level3zero3.
			if (3 == values.Count && 0 == values[2])
			{
				if (0 != values[1])
				{
					// level3zero3 = inscription with letter and a period with no reference after it
					return "level3zero3";
				}
				// level3zero3zero2 = inscription with the period but no letter and no reference after the period
				return "level3zero3zero2";
			}
			return base.DeterminePointRenderCase(point);
		}

		/// <summary>
		/// Writes the layout read back by PointValuesFromStringData. For example [12, 0, 5] becomes
		/// "12.5" and [12, 0, 0] becomes "12.0": the zero letter is dropped but the zero in the
		/// third slot is written, so parsing restores three values.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder strbld = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int nSegments = values.Count;
			// An empty value collection gives an empty string.
			if (nSegments > 0)
			{
				strbld.Append(values[0].ToString());
				if (nSegments > 1)
				{
					// The letter slot is written only when nonzero, using ToLowerCaseString rather
					// than ToString.
					int first = values[1];
					if (0 != first)
					{
						strbld.Append('.');
						strbld.Append(first.ToLowerCaseString());
					}
					// The third slot is written even when it is zero, so a point with three or
					// more values always has a period and a number here.
					if (nSegments > 2)
					{
						int second = values[2];
						strbld.Append('.');
						strbld.Append(second.ToString());
						if (nSegments > 3)
						{
							int third = values[3];
							strbld.Append('.');
							strbld.Append(third.ToString());
							// A fifth value, if present, is written with ToLowerCaseString like
							// the letter slot.
							if (nSegments > 4)
							{
								int fourth = values[4];
								strbld.Append('.');
								strbld.Append(fourth.ToLowerCaseString());
							}
						}
					}
				}
			}
			return strbld.ToString();
		}

		/// <summary>
		/// Fills four slots: inscription, letter, first number, second number. A letter and a
		/// number are alternatives in the second dotted position. After a letter, the next numbers
		/// go to slots 2 and 3; a number in that position goes to slot 2 and leaves slot 1 at zero.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			int[] values = new int[4];

			// Int32.Parse below can throw OverflowException for digit runs beyond the Int32 range,
			// since the pattern does not limit their length.
			Match reMatch = s_reStringFormatReference.Match(segData.ToString());
			// Set when slot 2 holds an explicit zero with nothing after it; the method then
			// returns exactly three values so that zero is kept.
			bool ignoreThirdNumber = false;
			// The message quotes segData.Owner rather than the segment text itself.
			if (!reMatch.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			Group inscriptionGroup = reMatch.Groups["inscription"];
			if (inscriptionGroup.Success)
			{
				values[0] = Int32.Parse(inscriptionGroup.Value);
				Group letterGroup = reMatch.Groups["letter"];
				Group firstNumberGroup = reMatch.Groups["firstNumber"];
				// With a letter, secondNumber fills slot 2 and thirdNumber fills slot 3;
				// "12.b.4.7" puts the letter's value in slot 1, then 4 and 7.
				if (letterGroup.Success)
				{
					// first the letter
					values[1] = AlphabeticNumerals.ToInteger(letterGroup.Value);
					Group secondNumberGroup = reMatch.Groups["secondNumber"];
					if (secondNumberGroup.Success)
					{
						values[2] = Int32.Parse(secondNumberGroup.Value);
						// A later thirdNumber clears the flag again, so "12.a.0.3" takes the
						// four-slot return path.
						if (0 == values[2])
						{
							ignoreThirdNumber = true;
						}
						Group thirdNumberGroup = reMatch.Groups["thirdNumber"];
						if (thirdNumberGroup.Success)
						{
							ignoreThirdNumber = false;
							values[3] = Int32.Parse(thirdNumberGroup.Value);
						}
					}

				}
				else if (firstNumberGroup.Success)
				{
					// then the arabic first number
					values[2] = Int32.Parse(firstNumberGroup.Value);
					// Here firstNumber fills slot 2 and secondNumber fills slot 3; "12.0" sets the
					// flag and yields [12, 0, 0], while "12.0.4" clears it.
					if (0 == values[2])
					{
						ignoreThirdNumber = true;
					}
					Group secondNumberGroup = reMatch.Groups["secondNumber"];
					if (secondNumberGroup.Success)
					{
						ignoreThirdNumber = false;
						values[3] = Int32.Parse(secondNumberGroup.Value);
					}
				}
			}
			// Otherwise all four slots go to TrimEndWhere with a zero test; "12.5", for instance,
			// arrives there as [12, 0, 5, 0].
			if (!ignoreThirdNumber)
			{
				return values.TrimEndWhere((int nValue) => 0 == nValue).ToArray();
			}
			// Copies the first three slots unchanged, so the zero in slot 2 is returned instead of
			// being passed to the zero test; slot 3 is always zero on this path.
			int[] retValues = new int[3];
			for (int i = 0; i < 3; ++i)
			{
				retValues[i] = values[i];
			}
			return retValues;
		}

		/// <summary>
		/// Anchored at both ends. It takes digits for the inscription, then optionally a period
		/// with digits or one letter a to d, then an optional period and digits, then an optional
		/// further period and digits. IgnoreCase also lets A to D match, and ExplicitCapture keeps
		/// the unnamed groups from capturing.
		/// </summary>
		private static readonly Regex s_reStringFormatReference = new Regex(@"^(?'inscription'[0-9]+)(\.((?'firstNumber'[0-9]+)|(?'letter'[a-d]))(\.(?'secondNumber'[0-9]+)(\.(?'thirdNumber'[0-9]+))?)?)?$",
			RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
	}
}
