/*
 * Defines a grammar-driven data type that parses plain Arabic section numbers, single or as ranges
 * and lists, optionally led by a word from a title table. GenerateGrammar builds a dictionary of
 * named grammar elements, mixing terminals from the base class with non-terminals that are created
 * lazily and then filled with alternative productions. Numbers are tagged as the fields
 * "start-field1" and "end-field1", the same names listed by StartHierarchy and EndHierarchy. The
 * parse type decides whether list continuations are added, and the base class consumes the
 * returned dictionary.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;

#endregion

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Holds no state of its own, so all grammar content comes from GenerateGrammar and the
	/// base-class terminals.
	/// </summary>
	public sealed class DenzingerSchonmetzerDataType : GrammarDrivenDataTypeBase
	{
		public DenzingerSchonmetzerDataType(string strName)
			: base(strName)
		{}

		/// <summary>
		/// Has a single level, and its name must match the field name given to start numbers by the
		/// start-Section-default production.
		/// </summary>
		protected override string[] StartHierarchy
		{ get { return new[] { "start-field1" }; } }

		/// <summary>
		/// Has a single level, and its name must match the field name given to end numbers by the
		/// end-Section-default production.
		/// </summary>
		protected override string[] EndHierarchy
		{ get { return new[] { "end-field1" }; } }

		/// <summary>
		/// Constructs the instance and calls Initialize before handing it out, so callers never see
		/// an uninitialised data type.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var result = new DenzingerSchonmetzerDataType(strName);
			result.Initialize();
			return result;
		}

		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
			Culture culture, ParseType parseType)
		{
			// Collects every element by name, and is returned whole, including non-terminals that
			// got no production here.
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary
				<string, IProductionElement<string, GrammarParsingResult>>();
			// Returns the stored element, or creates and stores an empty NonTerminal under that
			// name, so productions can refer to a name before its own productions are added, as
			// with Section-range.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// The as-cast yields null for names bound to terminals such as "ws", so AddProduction
			// is only called on names that resolve to non-terminals.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
				(str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			//--------------------------------------------------
			//              Create Simple Terminals
			//--------------------------------------------------
			dictElements.Add("ws", Whitespace);
			// These use Dictionary.Add, which throws on a duplicate key, so they must come before
			// any fnGetElement call that would create a placeholder under the same name.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// Builds a grouped number from one or two digits, a comma and three digits.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
				(nonTerminal) =>
				{
					// Concatenates the three matched originals and computes the value, e.g.
					// "12,345" gives 12 * 1000 + 345 = 12345.
					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>((list) => new GrammarParsingResult(
						list.Aggregate("", (str, result) => str + result.Original))
					{
						NumberStyle = NumberStyle.Arabic,
						NumericValue = (list[0].NumericValue * 1000) + list[2].NumericValue
					}, new[]
					{
						new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str)
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = int.Parse(str)
						}, (str) => System.Text.RegularExpressions.Regex.IsMatch(str, @"[0-9]{1,2}")),
						MatchString(",", culture, parseType),
						new Terminal<string, GrammarParsingResult>((str) => new GrammarParsingResult(str)
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = int.Parse(str)
						}, (str) => System.Text.RegularExpressions.Regex.IsMatch(str, @"[0-9]{3}"))
					}));
				}
				));

			// Words read from the title table through ValuesFromTitleTable for the given culture
			// and parse type, used as the Title-default lead-in.
			dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));

			//--------------------------------------------------
			//                 Create Productions
			//--------------------------------------------------
			Production<string, GrammarParsingResult> prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex("\\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// Any Unicode dash-punctuation character (\p{Pd}), with optional whitespace on both
			// sides.
			fnGetNonTerminal("dash").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("period").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("colon").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws"));
			// Unlike dash, period and colon, the trailing whitespace here is required, so "1;2"
			// does not split as a list but "1; 2" does; comma-ws below follows the same rule.
			fnGetNonTerminal("semicolon-ws").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws"));
			fnGetNonTerminal("comma-ws").AddProduction(prod);

			prod = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// A production whose only element is optional, so optional-ws can also match empty
			// input.
			fnGetNonTerminal("optional-ws").AddProduction(prod);

			//--------------------------------------------------
			//                 Create Parsing Results
			//--------------------------------------------------
			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
			// An Arabic number tagged as end-field1, closing a range.
			fnGetNonTerminal("end-Section-default").AddProduction(prod);

			prod = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
			fnGetNonTerminal("start-Section-default").AddProduction(prod);

			//--------------------------------------------------
			//            Create Default Grammar Elements
			//--------------------------------------------------
			prod = CreateProduction(fnGetElement("title-table"));
			// Any of the title-table words.
			fnGetNonTerminal("Title-default").AddProduction(prod);
			
			prod = CreateProduction(fnGetElement("semicolon-ws"));
			// Lists may be separated by either a semicolon or a comma, each followed by
			// whitespace.
			fnGetNonTerminal("list-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("list-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("dash"));
			// Ranges are joined only by a dash.
			fnGetNonTerminal("range-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("optional-ws"));
			fnGetNonTerminal("X-Y-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("X-Y-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("colon"));
			fnGetNonTerminal("X-Y-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("period"));
			fnGetNonTerminal("X-Y-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("ws"));
			// Separates a title word from the following number with whitespace or a comma and
			// whitespace.
			fnGetNonTerminal("XWord-Y-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("XWord-Y-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("X-YWord-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("X-YWord-separator").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Title-ending"));
			fnGetNonTerminal("external-anchored-ending").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Title-range"));
			fnGetNonTerminal("external-anchored-range").AddProduction(prod);

			prod = CreateProduction(fnGetElement("internal-anchored-ending"));
			// An end may be either anchored form, so a range can close on a title-led number.
			fnGetNonTerminal("anchored-ending").AddProduction(prod);

			prod = CreateProduction(fnGetElement("external-anchored-ending"));
			fnGetNonTerminal("anchored-ending").AddProduction(prod);

			prod = CreateProduction(fnGetElement("internal-anchored-range"));
			fnGetNonTerminal("anchored-range").AddProduction(prod);

			prod = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("anchored-range").AddProduction(prod);

			prod = CreateProduction(fnGetElement("anchored-range"));
			// A list item after a separator may be title-led or a bare section range.
			fnGetNonTerminal("next-Section").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Section-range"));
			fnGetNonTerminal("next-Section").AddProduction(prod);

			// Only multi-value parse types get the list continuation, so in SingleValue mode a
			// range end cannot be followed by a list separator and a next item.
			switch (parseType)
			{
				case ParseType.SingleValue:
					break;
				default:
					prod = CreateProduction(fnGetElement("list-separator"),
						fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
					fnGetNonTerminal("more-Section-ending").AddProduction(prod);
					break;
			}
			
			prod = CreateProduction(fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("more-Section-ending").AddProduction(prod);

			// Made optional so a range can end right after its end number.
			prod = CreateProduction(fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Section-ending-cont").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Section-ending-cont"));
			fnGetNonTerminal("Section-default-ending-cont").AddProduction(prod);
			prod = CreateProduction(fnGetElement("end-Section-default"), fnGetElement("Section-default-ending-cont"));
			// An end number followed by its optional continuation, e.g. "15; 20" gives end 15 and
			// then 20 as the next item.
			fnGetNonTerminal("Section-ending-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Section-ending-asc"));
			fnGetNonTerminal("Section-ending").AddProduction(prod);

			switch (parseType)
			{
				case ParseType.SingleValue:
					break;
				default:
					prod = CreateProduction(fnGetElement("list-separator"),
						fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
					fnGetNonTerminal("more-Section").AddProduction(prod);
					break;
			}
			
			// Start-number continuations in order: list item (multi-value only), then a dash and
			// an anchored end, then a dash and a bare end.
			prod = CreateProduction(fnGetElement("range-separator"),
				fnGetElement("anchored-ending"));
			fnGetNonTerminal("more-Section").AddProduction(prod);

			prod = CreateProduction(fnGetElement("range-separator"),
				fnGetElement("Section-ending"));
			fnGetNonTerminal("more-Section").AddProduction(prod);

			prod = CreateProduction(fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("Section-cont").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Section-cont"));
			fnGetNonTerminal("Section-default-cont").AddProduction(prod);

			// Trace of "12 – 15; 20": 12 becomes start-field1, more-Section takes the dash and
			// Section-ending, 15 becomes end-field1, and "; 20" follows as a next Section-range.
			prod = CreateProduction(fnGetElement("start-Section-default"), fnGetElement("Section-default-cont"));
			fnGetNonTerminal("Section-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Section-asc"));
			fnGetNonTerminal("Section-range").AddProduction(prod);

			// After a title word and separator, an end number with its continuation, used when a
			// title-led number closes a range.
			prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-ending-asc"));
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-ending-cont"));
			fnGetNonTerminal("Title-ending-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Title-ending-asc"));
			fnGetNonTerminal("Title-ending").AddProduction(prod);

			// A title word, a separator, then a start number with its range or list continuation.
			prod = CreateProduction(fnGetElement("XWord-Y-separator"), fnGetElement("Section-asc"));
			fnGetNonTerminal("Title-default-cont").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Title-default"), fnGetElement("Title-default-cont"));
			fnGetNonTerminal("Title-asc").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Title-asc"));
			fnGetNonTerminal("Title-range").AddProduction(prod);

			//--------------------------------------------------
			//           Create Top Level Grammar Elements
			//--------------------------------------------------
			prod = CreateProduction(parseType, 80, 80, null, fnGetElement("Section-range"));
			// The parse-type overload can return null, in which case detect is left with only the
			// title-led range.
			if (prod != null)
				fnGetNonTerminal("detect").AddProduction(prod);

			// A title-led range is always a detect alternative, whatever that overload returned.
			prod = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("detect").AddProduction(prod);

			// parse-none parses exactly what detect accepts.
			prod = CreateProduction(fnGetElement("detect"));
			fnGetNonTerminal("parse-none").AddProduction(prod);

			// parse-data-type accepts either a title-led range or a bare section range.
			prod = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Section-range"));
			fnGetNonTerminal("parse-data-type").AddProduction(prod);

			// Level 0 accepts only title-led ranges, through the level0-anchors element.
			prod = CreateProduction(fnGetElement("external-anchored-range"));
			fnGetNonTerminal("parse-level0-anchors").AddProduction(prod);

			prod = CreateProduction(fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level0").AddProduction(prod);

			// Level 1 reuses the level 0 anchors and also accepts bare section ranges.
			prod = CreateProduction(fnGetElement("parse-level0-anchors"));
			fnGetNonTerminal("parse-level1-anchors").AddProduction(prod);

			prod = CreateProduction(fnGetElement("parse-level1-anchors"));
			fnGetNonTerminal("parse-level1").AddProduction(prod);

			prod = CreateProduction(fnGetElement("Section-range"));
			fnGetNonTerminal("parse-level1").AddProduction(prod);

			// Every name looked up above is now a key, together with the terminals added at the
			// start.
			return dictElements;
		}
	}
}
