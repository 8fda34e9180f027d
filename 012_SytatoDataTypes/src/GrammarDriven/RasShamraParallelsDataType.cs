/*
 * Defines a reference data type whose points hold up to six integers. A grammar parses these
 * points from text, and other methods convert them to and from dotted strings and bytes.
 * GenerateGrammar fills one dictionary of named elements: number terminals, local terminals from
 * AddTerminals, title tables and separators. It then adds paired start and end rules for each
 * level, which write matches into the field names of StartHierarchy and EndHierarchy. These rules
 * chain into range, list and descent rules, and detect, parse-data-type and the parse-level names
 * choose where a reference may begin. The string conversions follow the grammar's conventions: a
 * third value of 14 marks a numbered entry, and 0 fills a skipped level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Numerals = Sytato.Utility.Numerals;
using Sytato.Utility.With;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// The grammar for this type comes from GenerateGrammar. The other overrides handle the render
	/// case, loading from bytes, and the dotted string form of NumericHierarchyReferencePoint
	/// values.
	/// </summary>
	public sealed class RasShamraParallelsDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only hands the name to the base class. Create calls Initialize right after running this
		/// constructor.
		/// </summary>
		public RasShamraParallelsDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Names the six start fields in level order, matching the value order the string
		/// conversions read and write. These exact strings are also used by every AsField call and
		/// field assignment in the grammar, so they must stay identical.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" }; }
		}

		/// <summary>
		/// End-side counterpart of StartHierarchy, filled by the end-* rules when the second point
		/// of a range is parsed. A new array is built on every get.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" }; }
		}

		/// <summary>
		/// Static factory that hides the base Create. It builds the instance, runs Initialize on it
		/// and returns it as a DataType.
		/// </summary>
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			var dataType = new RasShamraParallelsDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <summary>
		/// Builds the grammar for one culture and parse type and returns it as a map from name to
		/// element. Terminals are registered with Add first. Nonterminals are then created on
		/// demand and given alternative productions, so a rule can name another before that one has
		/// any productions. With ParseType.SinglePoint, every production that uses list-separator
		/// is left out, so only single references and dash ranges remain.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{

			// One table shared by every rule. Dictionary.Add throws on an existing key, so each
			// Add for a name must run before fnGetElement first touches that name. Otherwise the
			// nonterminal created on demand already holds the key.
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Returns the element stored under a name, creating and storing an empty NonTerminal
			// when the name is new. This is what lets next-Entry point at Entry-range before
			// Entry-range has any productions.
			var fnGetElement = new Func<string, IProductionElement<string, GrammarParsingResult>>(str =>
				dictElements.GetOrAddValue(str, () => (new NonTerminal<string, GrammarParsingResult>(str)))
			);
			// The same lookup, cast with as. For a name already bound to a terminal (ws, arabic,
			// greek or a table), the result is null and a following AddProduction would throw.
			// Productions must therefore only be attached to names that hold nonterminals.
			var fnGetNonTerminal = new Func<string, NonTerminal<string, GrammarParsingResult>>(str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>
			);

			// Registered before any separator rule calls fnGetElement for ws, which keeps the Add
			// ahead of the on-demand lookup.
			dictElements.Add("ws", Whitespace);

			// Number terminals supplied by the base class. The numeric levels below choose among
			// lower-roman, upper-roman and arabic, and the lettered levels choose between the two
			// letter forms.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// Grouped number made of one or two digits, a comma and three digits. Both digit
			// terminals parse their token with int.Parse. The comma comes from MatchString for the
			// current culture and parse type.
			dictElements.Add("long-arabic",
				new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal => {
					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
						(list) => {
							// Original joins each part's Original in order. The value multiplies
							// the leading group by 1000 and adds the trailing group, so parts 12,
							// comma and 345 give 12 * 1000 + 345 = 12345. list[1] is the comma and
							// does not enter the value.
							return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
							{
								NumberStyle = NumberStyle.Arabic,
								NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue,
							};
						}, new Terminal<string, GrammarParsingResult>(
							(str) => new GrammarParsingResult(str)
							{
								NumberStyle = NumberStyle.Arabic,
								NumericValue = int.Parse(str),
							},
							str => (Regex.IsMatch(str, @"[0-9]{1,2}"))
						), MatchString(@",", culture, parseType), new Terminal<string, GrammarParsingResult>(
							(str) => new GrammarParsingResult(str)
							{
								NumberStyle = NumberStyle.Arabic,
								NumericValue = int.Parse(str),
							},
							str => (Regex.IsMatch(str, @"[0-9]{3}"))
						)));
					}));

			// Must run at this point because it Adds start-Subsection-default,
			// end-Subsection-default and greek, which the level rules below fetch with
			// fnGetElement. Moving it after those rules would make Add throw on a duplicate key.
			AddTerminals(dictElements, culture, parseType);

			#region Tables

			// Each table element comes from ValuesFromTitleTable with its own key. Title-table
			// backs Title-default, Addition-table fills field3 for the Addition level, and
			// Section-table backs all three EntryWord defaults.
			dictElements.Add("Title-table",
				ValuesFromTitleTable(culture, parseType, "Title-table", "title"));

			dictElements.Add("Addition-table",
				ValuesFromTitleTable(culture, parseType, "Addition-table", "addition"));

			dictElements.Add("Section-table",
				ValuesFromTitleTable(culture, parseType, "Section-table", "section"));

			#endregion

			// Holds results of the CreateProduction overloads that take parseType, which may
			// return null. Each use assigns c and adds the production only when it is not null.
			Production<string, GrammarParsingResult> c;

			#region Separators

			// Any character in the Unicode dash punctuation category Pd, such as a hyphen-minus or
			// an en dash, with optional whitespace on either side.
			fnGetNonTerminal("dash")
				.AddProduction(CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchRegex(@"\p{Pd}"), 
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				));

			// Period with optional whitespace on both sides, so 3.5 and 3 . 5 both match.
			fnGetNonTerminal("period")
				.AddProduction(CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(@".", culture, parseType), 
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				));

			// Colon, with the same optional whitespace as the period.
			fnGetNonTerminal("colon")
				.AddProduction(CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), 
					MatchString(":", culture, parseType), 
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				));

			// The leading whitespace is optional but the trailing whitespace is required, so 1; 2
			// matches and 1;2 does not.
			fnGetNonTerminal("semicolon-ws")
				.AddProduction(CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), 
					MatchString(";", culture, parseType), 
					fnGetElement("ws")
				));

			// Comma, again requiring whitespace after it. X-Y-separator also uses this rule, so
			// the same comma and space can satisfy both a list separator and a step down a level.
			fnGetNonTerminal("comma-ws")
				.AddProduction(CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), 
					MatchString(",", culture, parseType), 
					fnGetElement("ws")
				));

			// Lets separators built from it match empty text. XWord-Y-separator and
			// Number-Letter-separator rely on this.
			fnGetNonTerminal("optional-ws")
				.AddProduction(CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
				));

			#endregion

			#region Levels

			#region Level 6

			#region AdditionNoEntrySubsection-ending / AdditionNoEntrySubsection-default

			// The letter goes to end-field5 while end-field4 is fixed to 0, so the point records
			// no entry number. PointValuesFromStringData inserts the same 0 for a letter that has
			// no addition number. When this overload returns null, the alternative is left out.
			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field4", 0) },
				elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field5")))) != null)
				fnGetNonTerminal("end-AdditionNoEntrySubsection-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field4", 0) },
				elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5")))) != null)
				fnGetNonTerminal("end-AdditionNoEntrySubsection-default").AddProduction(c);

			// Start-side twin of the rules above: it writes 0 to start-field4 and the letter to
			// start-field5.
			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field4", 0) },
				elements: fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field5")))) != null)
				fnGetNonTerminal("start-AdditionNoEntrySubsection-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field4", 0) },
				elements: fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5")))) != null)
				fnGetNonTerminal("start-AdditionNoEntrySubsection-default").AddProduction(c);

			// Raw Alpha.

			fnGetNonTerminal("end-AdditionSubsection-default").AddProduction(
			   CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field5")))
		   );

			// AdditionSubsection letters also land in field5 but assign nothing to field4. When an
			// entry number comes before the letter, desc-from-AdditionSubsection fills field4.
			fnGetNonTerminal("end-AdditionSubsection-default").AddProduction(
				CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5")))
			);

			fnGetNonTerminal("start-AdditionSubsection-default").AddProduction(
				CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field5")))
			);

			fnGetNonTerminal("start-AdditionSubsection-default").AddProduction(
				CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5")))
			);

			// Titled Addition.

			fnGetNonTerminal("end-AdditionEntry-default").AddProduction(
                CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field4")))
            );
            
            // Addition entries accept lower-roman, upper-roman or arabic numbers, each stored in
            // field4. The start side below mirrors these three.
            fnGetNonTerminal("end-AdditionEntry-default").AddProduction(
                CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field4")))
            );
            
            fnGetNonTerminal("end-AdditionEntry-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")))
            );
            
            fnGetNonTerminal("start-AdditionEntry-default").AddProduction(
                CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field4")))
            );
            
            fnGetNonTerminal("start-AdditionEntry-default").AddProduction(
                CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field4")))
            );
            
            fnGetNonTerminal("start-AdditionEntry-default").AddProduction(
                CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")))
            );

			// Entry word taken from Section-table with no Transform, unlike the numeric levels.
			// The same table element also backs AlphaEntryWord-default and EntryWord-default.
			fnGetNonTerminal("AdditionEntryWord-default").AddProduction(
				CreateProduction(fnGetElement("Section-table"))
			);

			#endregion

			#region AlphaSubsection-ending / AlphaSubsection-default

			// Section.

			fnGetNonTerminal("end-AlphaSubsection-default").AddProduction(
				CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field6")))
			);

			// AlphaSubsection letters of either case go to field6, the deepest level.
			fnGetNonTerminal("end-AlphaSubsection-default").AddProduction(
				CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field6")))
			);

			fnGetNonTerminal("start-AlphaSubsection-default").AddProduction(
				CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field6")))
			);

			fnGetNonTerminal("start-AlphaSubsection-default").AddProduction(
				CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field6")))
			);

			// Alpha.

			fnGetNonTerminal("end-Alpha-default").AddProduction(
				CreateProduction(fnGetElement("greek").Transform(GrammarParsingResult.AsField("end-field5")))
			);

			// The greek terminal accepts only tokens whose Greek numeral value is not zero. That
			// value is stored in field5.
			fnGetNonTerminal("start-Alpha-default").AddProduction(
				CreateProduction(fnGetElement("greek").Transform(GrammarParsingResult.AsField("start-field5")))
			);

			// AlphaEntry numbers go to field4 and fix field3 to 14. PointToStringData skips a
			// third value of 14, and PointValuesFromStringData inserts 14 for a plain number in
			// third position, so the constant must agree in all three places.
			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 14) },
				elements: fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field4")))) != null)
				fnGetNonTerminal("end-AlphaEntry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 14) },
				elements: fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field4")))) != null)
				fnGetNonTerminal("end-AlphaEntry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 14) },
				elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")))) != null)
				fnGetNonTerminal("end-AlphaEntry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 14) },
				elements: fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field4")))) != null)
				fnGetNonTerminal("start-AlphaEntry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 14) },
				elements: fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field4")))) != null)
				fnGetNonTerminal("start-AlphaEntry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 14) },
				elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")))) != null)
				fnGetNonTerminal("start-AlphaEntry-default").AddProduction(c);

			fnGetNonTerminal("AlphaEntryWord-default").AddProduction(
				CreateProduction(fnGetElement("Section-table"))
			);

			#endregion

			#region Entry-ending / Entry-default

			// Titled Entry.

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 14) },
				elements: fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field4")))) != null)
				fnGetNonTerminal("end-Entry-default").AddProduction(c);

			// These six rules make the same field assignments as the AlphaEntry defaults, so a
			// plain entry and an alpha entry produce identical fields 3 and 4. They differ only in
			// which chains refer to them.
			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 14) },
				elements: fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field4")))) != null)
				fnGetNonTerminal("end-Entry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("end-field3", 14) },
				elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")))) != null)
				fnGetNonTerminal("end-Entry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 14) },
				elements: fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field4")))) != null)
				fnGetNonTerminal("start-Entry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 14) },
				elements: fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field4")))) != null)
				fnGetNonTerminal("start-Entry-default").AddProduction(c);

			if ((c = CreateProduction(parseType, aFieldAssignments: new[] { new KeyValuePair<string, int>("start-field3", 14) },
				elements: fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")))) != null)
				fnGetNonTerminal("start-Entry-default").AddProduction(c);

			// Entry words also come from Section-table. The -Word chains use such a table word to
			// open the entry level.
			fnGetNonTerminal("EntryWord-default").AddProduction(
				CreateProduction(fnGetElement("Section-table"))
			);

			#endregion
			#region Addition-ending / Addition-default

			// Raw Addition.

			fnGetNonTerminal("end-Addition-default").AddProduction(
		   CreateProduction(fnGetElement("Addition-table").Transform(GrammarParsingResult.AsField("end-field3")))
			   );

			// Addition names come from Addition-table and are stored in field3, the slot that
			// numbered entries fill with 14.
			fnGetNonTerminal("start-Addition-default").AddProduction(
		   CreateProduction(fnGetElement("Addition-table").Transform(GrammarParsingResult.AsField("start-field3")))
			   );

			#endregion
			#region Chapter-ending / Chapter-default

			// Section.

			fnGetNonTerminal("end-Chapter-default").AddProduction(
				CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field2")))
			);

			// Chapter numbers in any of the three numeric styles go to field2.
			fnGetNonTerminal("end-Chapter-default").AddProduction(
				CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field2")))
			);

			fnGetNonTerminal("end-Chapter-default").AddProduction(
				CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")))
			);

			fnGetNonTerminal("start-Chapter-default").AddProduction(
				CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field2")))
			);

			fnGetNonTerminal("start-Chapter-default").AddProduction(
				CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field2")))
			);

			fnGetNonTerminal("start-Chapter-default").AddProduction(
				CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")))
			);

			#endregion
			#region Title-ending / Title-default

			// Title.

			fnGetNonTerminal("end-Volume-default").AddProduction(
				CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field1")))
			);

			// Volume numbers go to field1, the top numbered level.
			fnGetNonTerminal("end-Volume-default").AddProduction(
				CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field1")))
			);

			fnGetNonTerminal("end-Volume-default").AddProduction(
				CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")))
			);

			fnGetNonTerminal("start-Volume-default").AddProduction(
				CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field1")))
			);

			fnGetNonTerminal("start-Volume-default").AddProduction(
				CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field1")))
			);

			fnGetNonTerminal("start-Volume-default").AddProduction(
				CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")))
			);

			// Reads Title-table with no field Transform. It is used only to open Title-range and
			// Title-ending.
			fnGetNonTerminal("Title-default").AddProduction(
				CreateProduction(fnGetElement("Title-table"))
			);

			#endregion

			#endregion

			#region Inter-level

			#region List separator

			// List items are separated by a semicolon or a comma, each followed by required
			// whitespace.
			fnGetNonTerminal("list-separator")
				.AddProduction(CreateProduction(
					fnGetElement("semicolon-ws")
				));

			fnGetNonTerminal("list-separator")
				.AddProduction(CreateProduction(
					fnGetElement("comma-ws")
				));

			#endregion

			#region Range separator

			// Ranges are separated only by a dash. The text after it is matched by an -ending
			// rule, which fills the end fields.
			fnGetNonTerminal("range-separator")
				.AddProduction(CreateProduction(
					fnGetElement("dash")
				));

			#endregion

			#region X-Y separator

			// Goes between a number and the next lower numbered level. Whitespace, comma plus
			// whitespace, period or colon are accepted, so 3 5, 3, 5, 3.5 and 3:5 all match.
			fnGetNonTerminal("X-Y-separator")
				.AddProduction(CreateProduction(
					fnGetElement("ws")
				));

			fnGetNonTerminal("X-Y-separator")
				.AddProduction(CreateProduction(
					fnGetElement("comma-ws")
				));

			fnGetNonTerminal("X-Y-separator")
				.AddProduction(CreateProduction(
					fnGetElement("period")
				));

			fnGetNonTerminal("X-Y-separator")
				.AddProduction(CreateProduction(
					fnGetElement("colon")
				));

			// Goes between a table word and the number after it, and may be empty because
			// optional-ws can match nothing.
			fnGetNonTerminal("XWord-Y-separator")
				.AddProduction(CreateProduction(
					fnGetElement("optional-ws")
				));

			// Goes before a table word. Only whitespace or comma plus whitespace is allowed, so a
			// period or colon cannot come before a word.
			fnGetNonTerminal("X-YWord-separator")
				.AddProduction(CreateProduction(
					fnGetElement("ws")
				));

			fnGetNonTerminal("X-YWord-separator")
				.AddProduction(CreateProduction(
					fnGetElement("comma-ws")
				));

			#endregion

			#region Number Letter separator

			// Goes between an entry number and a letter and may be empty, so 12a, 12 a, 12, a,
			// 12.a and 12:a all match.
			fnGetNonTerminal("Number-Letter-separator")
				.AddProduction(CreateProduction(
					fnGetElement("optional-ws")
				));

			fnGetNonTerminal("Number-Letter-separator")
				.AddProduction(CreateProduction(
					fnGetElement("comma-ws")
				));

			fnGetNonTerminal("Number-Letter-separator")
				.AddProduction(CreateProduction(
					fnGetElement("period")
				));

			fnGetNonTerminal("Number-Letter-separator")
				.AddProduction(CreateProduction(
					fnGetElement("colon")
				));

			#endregion

			#endregion

			#region Bases

			#region *-anchored-ending

			#region alpha-internal-anchored-ending

			// The endings allowed after a dash inside the alpha chain. Each alternative starts
			// filling end fields at a different level.
			fnGetNonTerminal("alpha-internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaSubsection-ending")
				));

			fnGetNonTerminal("alpha-internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("Alpha-ending")
				));

			fnGetNonTerminal("alpha-internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntryWord-ending")
				));

			#endregion

			#region alpha-internal-anchored-range

			// Range-side set with the same three levels, used where an alpha item follows a list
			// separator.
			fnGetNonTerminal("alpha-internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaSubsection-range")
				));

			fnGetNonTerminal("alpha-internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("Alpha-range")
				));

			fnGetNonTerminal("alpha-internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntryWord-range")
				));

			#endregion

			#region addition-internal-anchored-ending

			// Addition-chain set of endings, one alternative for each of the four addition-level
			// ending rules.
			fnGetNonTerminal("addition-internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionNoEntrySubsection-ending")
				));

			fnGetNonTerminal("addition-internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionSubsection-ending")
				));

			fnGetNonTerminal("addition-internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntryWord-ending")
				));

			fnGetNonTerminal("addition-internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("Addition-ending")
				));

			#endregion

			#region addition-internal-anchored-range

			// Range-side twin of the addition endings, reached after a list separator.
			fnGetNonTerminal("addition-internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionNoEntrySubsection-range")
				));

			fnGetNonTerminal("addition-internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionSubsection-range")
				));

			fnGetNonTerminal("addition-internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntryWord-range")
				));

			fnGetNonTerminal("addition-internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("Addition-range")
				));

			#endregion

			#region internal-anchored-ending

			// Internal endings for the plain numbered chain: a subsection ending or an entry-word
			// ending.
			fnGetNonTerminal("internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("Subsection-ending")
				));

			fnGetNonTerminal("internal-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("EntryWord-ending")
				));

			#endregion

			#region internal-anchored-range

			fnGetNonTerminal("internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("Subsection-range")
				));

			fnGetNonTerminal("internal-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("EntryWord-range")
				));

			#endregion

			// External anchors start from a title word. The ending and range forms each have only
			// the Title alternative.
			fnGetNonTerminal("external-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("Title-ending")
				));

			fnGetNonTerminal("external-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("Title-range")
				));

			#region alpha-anchored-ending

			// An alpha range may end at an alpha-internal anchor or at a title-anchored reference.
			fnGetNonTerminal("alpha-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("alpha-internal-anchored-ending")
				));

			fnGetNonTerminal("alpha-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-ending")
				));

			#endregion

			#region alpha-anchored-range

			fnGetNonTerminal("alpha-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("alpha-internal-anchored-range")
				));

			fnGetNonTerminal("alpha-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-range")
				));

			#endregion

			#region addition-anchored-ending

			fnGetNonTerminal("addition-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("addition-internal-anchored-ending")
				));

			fnGetNonTerminal("addition-anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-ending")
				));

			#endregion

			#region addition-anchored-range

			fnGetNonTerminal("addition-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("addition-internal-anchored-range")
				));

			fnGetNonTerminal("addition-anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-range")
				));

			#endregion

			#region anchored-ending

			// General anchored ending used by the numbered Subsection, Entry, Chapter and Volume
			// chains.
			fnGetNonTerminal("anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("internal-anchored-ending")
				));

			fnGetNonTerminal("anchored-ending")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-ending")
				));

			#endregion

			#region anchored-range

			fnGetNonTerminal("anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("internal-anchored-range")
				));

			fnGetNonTerminal("anchored-range")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-range")
				));

			#endregion

			#endregion

			#region next-*

			// Each level X below follows one pattern. X-range is an optional desc-from prefix for
			// higher levels, followed by X-asc. X-asc is start-X-default followed by
			// X-default-cont. That continuation either steps down to a lower level after a
			// separator or ends in X-cont. X-cont is an optional more-X: a list item (next-X
			// through AsNext) or a dash and an ending. The -ending rules repeat this shape with
			// end-* fields.
			fnGetNonTerminal("next-Subsection")
				.AddProduction(CreateProduction(
					fnGetElement("anchored-range")
				));

			// The list continuation is added only when parseType is not SinglePoint.
			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Subsection-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Subsection").Transform(GrammarParsingResult.AsNext)
				));
			}

			// This second alternative is added unconditionally, so more-Subsection-ending has a
			// production even when the list form above is missing.
			fnGetNonTerminal("more-Subsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
				));
			
			// Optional wrapper, so an ending may stop right after its subsection letter.
			fnGetNonTerminal("Subsection-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Subsection-ending").AsOptional(GrammarParsingResult.Empty)
				));

			fnGetNonTerminal("Subsection-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Subsection-ending-cont")
				));

			// Lets a range end restate higher levels. It reads an optional chapter-and-volume
			// prefix, then an entry number into end-field4 (with end-field3 = 14), then the
			// number-letter separator before the letter.
			fnGetNonTerminal("desc-from-Subsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Entry-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Entry-default"),
					fnGetElement("Number-Letter-separator")
				));

			// Reads the subsection letter into end-field6, then the optional list tail.
			fnGetNonTerminal("Subsection-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-Subsection-default"),
					fnGetElement("Subsection-default-ending-cont")
			));

			// Full subsection ending. Without the prefix, only the subsection letter and its tail
			// are read.
			fnGetNonTerminal("Subsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Subsection-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Subsection-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Subsection")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Subsection").Transform(GrammarParsingResult.AsNext)
				));
			}

			// Range continuation: a dash, then any anchored ending, which may restart at a level
			// above subsection.
			fnGetNonTerminal("more-Subsection")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				));

			fnGetNonTerminal("Subsection-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Subsection").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Subsection-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Subsection-cont")
				));

			// Start-side prefix: an optional volume and chapter, then the entry number and the
			// number-letter separator.
			fnGetNonTerminal("desc-from-Subsection")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Entry").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Entry-default"),
					fnGetElement("Number-Letter-separator")
				));

			fnGetNonTerminal("Subsection-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-Subsection-default"),
					fnGetElement("Subsection-default-cont")
			));

			// Trace for 3.5.12a. desc-from-Chapter reads 3 into start-field1 and a period.
			// desc-from-Entry reads 5 into start-field2 and a period. start-Entry-default reads 12
			// into start-field4 and sets start-field3 = 14. The separator is empty, and
			// start-Subsection-default reads a into start-field6.
			fnGetNonTerminal("Subsection-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Subsection").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Subsection-asc")
			));

			// After a list separator, the next item may be a full anchored reference or a bare
			// Entry-range.
			fnGetNonTerminal("next-Entry")
				.AddProduction(CreateProduction(
					fnGetElement("anchored-range")
				));

			fnGetNonTerminal("next-Entry")
				.AddProduction(CreateProduction(
					fnGetElement("Entry-range")
				));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Entry-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Entry").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-Entry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Entry-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Entry-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Entry-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Entry-ending-cont")
			));

			// Descent alternative: after an entry number come a number-letter separator and a
			// subsection ending. An end such as 12b therefore fills end-field4 and end-field6.
			fnGetNonTerminal("Entry-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Number-Letter-separator"),
					fnGetElement("Subsection-ending-asc")
			));

			// Entry endings use three prefix shapes. desc-some is a chapter alone, desc-all
			// requires a volume prefix before the chapter, and desc-from makes that volume part
			// optional.
			fnGetNonTerminal("desc-some-from-Entry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("desc-all-from-Entry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending"),
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("desc-from-Entry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("Entry-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-Entry-default"),
					fnGetElement("Entry-default-ending-cont")
			));

			// Entry-ending has three alternatives: any anchored ending; an optional chapter, the
			// entry and an optional list tail; or a required volume-and-chapter prefix with the
			// entry. Of the last two, only the form with the full prefix can step down to a
			// subsection.
			fnGetNonTerminal("Entry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("anchored-ending")
			));

			fnGetNonTerminal("Entry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-some-from-Entry-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Entry-default"),
					fnGetElement("more-Entry-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Entry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-all-from-Entry-ending"),
					fnGetElement("Entry-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Entry")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Entry").Transform(GrammarParsingResult.AsNext)
				));
			}

			// After a dash, an entry range may end in an anchored ending or in a plain
			// Entry-ending.
			fnGetNonTerminal("more-Entry")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
			));

			fnGetNonTerminal("more-Entry")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Entry-ending")
			));

			fnGetNonTerminal("Entry-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Entry").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Entry-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Entry-cont")
			));

			// Start-side step down from an entry number to a subsection letter.
			fnGetNonTerminal("Entry-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Number-Letter-separator"),
					fnGetElement("Subsection-asc")
				));

			fnGetNonTerminal("desc-some-from-Entry")
				.AddProduction(CreateProduction(
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("desc-all-from-Entry")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter"),
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("desc-from-Entry")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("Entry-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-Entry-default"),
					fnGetElement("Entry-default-cont")
			));

			// Short form: an optional chapter, the entry number and an optional list or range
			// tail, with no step down. For 5.12 this gives start-field2 = 5, start-field4 = 12 and
			// start-field3 = 14.
			fnGetNonTerminal("Entry-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-some-from-Entry").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Entry-default"),
					fnGetElement("more-Entry").AsOptional(GrammarParsingResult.Empty)
			));

			// Long form: requires a volume and chapter, then may step down through Entry-asc to a
			// subsection.
			fnGetNonTerminal("Entry-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-all-from-Entry"),
					fnGetElement("Entry-asc")
			));

			// This is the only production, so a table word must always be followed by an entry
			// number. The separator between them may be empty.
			fnGetNonTerminal("EntryWord-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("XWord-Y-separator"),
					fnGetElement("Entry-ending-asc")
			));

			fnGetNonTerminal("desc-from-EntryWord-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-YWord-separator")
			));

			fnGetNonTerminal("EntryWord-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("EntryWord-default"),
					fnGetElement("EntryWord-default-ending-cont")
			));

			// Entry-word ending: an optional chapter prefix ending in X-YWord-separator, then the
			// word and the required entry number after it.
			fnGetNonTerminal("EntryWord-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-EntryWord-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("EntryWord-ending-asc")
			));

			fnGetNonTerminal("EntryWord-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("XWord-Y-separator"),
					fnGetElement("Entry-asc")
			));

			fnGetNonTerminal("desc-from-EntryWord")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-YWord-separator")
			));

			fnGetNonTerminal("EntryWord-asc")
				.AddProduction(CreateProduction(
					fnGetElement("EntryWord-default"),
					fnGetElement("EntryWord-default-cont")
			));

			fnGetNonTerminal("EntryWord-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-EntryWord").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("EntryWord-asc")
			));

			// Alpha chain. Next items and range endings use the alpha-anchored sets, so lists here
			// continue with alpha anchors or title-anchored references.
			fnGetNonTerminal("next-AlphaSubsection")
				.AddProduction(CreateProduction(
					fnGetElement("alpha-anchored-range")
				));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AlphaSubsection-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AlphaSubsection").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AlphaSubsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AlphaSubsection-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AlphaSubsection-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AlphaSubsection-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaSubsection-ending-cont")
			));

			fnGetNonTerminal("AlphaSubsection-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-AlphaSubsection-default"),
					fnGetElement("AlphaSubsection-default-ending-cont")
			));

			// Unlike Subsection-ending, this rule has no desc-from prefix. An alpha subsection
			// ending reads only the letter and its tail.
			fnGetNonTerminal("AlphaSubsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaSubsection-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AlphaSubsection")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AlphaSubsection").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AlphaSubsection")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("alpha-anchored-ending")
			));

			fnGetNonTerminal("AlphaSubsection-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AlphaSubsection").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AlphaSubsection-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaSubsection-cont")
			));

			fnGetNonTerminal("AlphaSubsection-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-AlphaSubsection-default"),
					fnGetElement("AlphaSubsection-default-cont")
			));

			// Alpha subsection ranges likewise have no prefix form.
			fnGetNonTerminal("AlphaSubsection-range")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaSubsection-asc")
			));

			fnGetNonTerminal("next-Alpha")
				.AddProduction(CreateProduction(
					fnGetElement("alpha-anchored-range")
				));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Alpha-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Alpha").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-Alpha-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Alpha-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Alpha-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Alpha-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Alpha-ending-cont")
			));

			// Alpha steps down to AlphaSubsection through an X-Y-separator, not the number-letter
			// separator.
			fnGetNonTerminal("Alpha-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("AlphaSubsection-ending-asc")
			));

			// Prefix before a Greek-letter ending: an optional chapter and volume, an AlphaEntry
			// number (end-field3 = 14), then a number-letter separator.
			fnGetNonTerminal("desc-from-Alpha-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-AlphaEntry-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-AlphaEntry-default"),
					fnGetElement("Number-Letter-separator")
			));

			fnGetNonTerminal("Alpha-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-Alpha-default"),
					fnGetElement("Alpha-default-ending-cont")
			));

			fnGetNonTerminal("Alpha-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Alpha-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Alpha-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Alpha")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Alpha").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-Alpha")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("alpha-anchored-ending")
			));

			fnGetNonTerminal("Alpha-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Alpha").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Alpha-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Alpha-cont")
			));

			fnGetNonTerminal("Alpha-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("AlphaSubsection-asc")
			));

			fnGetNonTerminal("desc-from-Alpha")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-AlphaEntry").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-AlphaEntry-default"),
					fnGetElement("Number-Letter-separator")
			));

			// Start side: the Greek letter goes into start-field5, then comes either the alpha
			// tail or a step down to AlphaSubsection.
			fnGetNonTerminal("Alpha-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-Alpha-default"),
					fnGetElement("Alpha-default-cont")
			));

			fnGetNonTerminal("Alpha-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Alpha").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Alpha-asc")
			));

			// Next alpha-entry item: an alpha-anchored range or a bare AlphaEntry-range.
			fnGetNonTerminal("next-AlphaEntry")
				.AddProduction(CreateProduction(
					fnGetElement("alpha-anchored-range")
				));

			fnGetNonTerminal("next-AlphaEntry")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntry-range")
				));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AlphaEntry-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AlphaEntry").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AlphaEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AlphaEntry-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AlphaEntry-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AlphaEntry-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntry-ending-cont")
			));

			// From an alpha entry number, the ending may step down to a Greek letter through the
			// number-letter separator.
			fnGetNonTerminal("AlphaEntry-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Number-Letter-separator"),
					fnGetElement("Alpha-ending-asc")
			));

			fnGetNonTerminal("desc-some-from-AlphaEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("desc-all-from-AlphaEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending"),
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("desc-from-AlphaEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("AlphaEntry-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-AlphaEntry-default"),
					fnGetElement("AlphaEntry-default-ending-cont")
			));

			fnGetNonTerminal("AlphaEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("anchored-ending")
			));

			// Short alpha entry ending: an optional chapter, the entry number and an optional list
			// tail, with no step down to a Greek letter.
			fnGetNonTerminal("AlphaEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-some-from-AlphaEntry-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-AlphaEntry-default"),
					fnGetElement("more-AlphaEntry-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AlphaEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-all-from-AlphaEntry-ending"),
					fnGetElement("AlphaEntry-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AlphaEntry")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AlphaEntry").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AlphaEntry")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("alpha-anchored-ending")
			));

			fnGetNonTerminal("more-AlphaEntry")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("AlphaEntry-ending")
			));

			fnGetNonTerminal("AlphaEntry-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AlphaEntry").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AlphaEntry-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntry-cont")
			));

			fnGetNonTerminal("AlphaEntry-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Number-Letter-separator"),
					fnGetElement("Alpha-asc")
				));

			fnGetNonTerminal("desc-some-from-AlphaEntry")
				.AddProduction(CreateProduction(
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("desc-all-from-AlphaEntry")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter"),
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("desc-from-AlphaEntry")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("AlphaEntry-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-AlphaEntry-default"),
					fnGetElement("AlphaEntry-default-cont")
			));

			fnGetNonTerminal("AlphaEntry-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-some-from-AlphaEntry").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-AlphaEntry-default"),
					fnGetElement("more-AlphaEntry").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AlphaEntry-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-all-from-AlphaEntry"),
					fnGetElement("AlphaEntry-asc")
			));

			// Word-led alpha entry: a Section-table word must be followed by an alpha entry number
			// and its continuation.
			fnGetNonTerminal("AlphaEntryWord-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("XWord-Y-separator"),
					fnGetElement("AlphaEntry-ending-asc")
			));

			fnGetNonTerminal("desc-from-AlphaEntryWord-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-YWord-separator")
			));

			fnGetNonTerminal("AlphaEntryWord-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntryWord-default"),
					fnGetElement("AlphaEntryWord-default-ending-cont")
			));

			fnGetNonTerminal("AlphaEntryWord-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-AlphaEntryWord-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("AlphaEntryWord-ending-asc")
			));

			fnGetNonTerminal("AlphaEntryWord-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("XWord-Y-separator"),
					fnGetElement("AlphaEntry-asc")
			));

			fnGetNonTerminal("desc-from-AlphaEntryWord")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-YWord-separator")
			));

			fnGetNonTerminal("AlphaEntryWord-asc")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntryWord-default"),
					fnGetElement("AlphaEntryWord-default-cont")
			));

			fnGetNonTerminal("AlphaEntryWord-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-AlphaEntryWord").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("AlphaEntryWord-asc")
			));

			// AdditionNoEntrySubsection chain. Its items and endings use the addition-anchored
			// sets.
			fnGetNonTerminal("next-AdditionNoEntrySubsection")
				.AddProduction(CreateProduction(
					fnGetElement("addition-anchored-range")
				));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AdditionNoEntrySubsection-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AdditionNoEntrySubsection").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AdditionNoEntrySubsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionNoEntrySubsection-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AdditionNoEntrySubsection-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionNoEntrySubsection-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionNoEntrySubsection-ending-cont")
			));

			fnGetNonTerminal("AdditionNoEntrySubsection-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-AdditionNoEntrySubsection-default"),
					fnGetElement("AdditionNoEntrySubsection-default-ending-cont")
			));

			// No prefix form here: the ending is the letter alone, with end-field4 fixed to 0 by
			// the default rules.
			fnGetNonTerminal("AdditionNoEntrySubsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionNoEntrySubsection-ending-asc")
			));

			if(parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AdditionNoEntrySubsection")
					.AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-AdditionNoEntrySubsection").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AdditionNoEntrySubsection")
				.AddProduction(CreateProduction(
				fnGetElement("range-separator"), 
				fnGetElement("addition-anchored-ending")
			));

			fnGetNonTerminal("AdditionNoEntrySubsection-cont")
				.AddProduction(CreateProduction(
				fnGetElement("more-AdditionNoEntrySubsection").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionNoEntrySubsection-default-cont")
				.AddProduction(CreateProduction(
				fnGetElement("AdditionNoEntrySubsection-cont")
			));

			fnGetNonTerminal("AdditionNoEntrySubsection-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-AdditionNoEntrySubsection-default"), 
					fnGetElement("AdditionNoEntrySubsection-default-cont")
			));

			// Range side mirrors the ending: the letter alone, with start-field4 fixed to 0.
			fnGetNonTerminal("AdditionNoEntrySubsection-range")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionNoEntrySubsection-asc")
			));

			fnGetNonTerminal("next-AdditionSubsection")
				.AddProduction(CreateProduction(
					fnGetElement("addition-anchored-range")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AdditionSubsection-ending")
					.AddProduction(CreateProduction(
					fnGetElement("list-separator"), 
					fnGetElement("next-AdditionSubsection").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AdditionSubsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionSubsection-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AdditionSubsection-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionSubsection-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionSubsection-ending-cont")
			));

			// Only an addition entry number can come before an addition subsection ending. No
			// chapter or volume prefix exists at this level.
			fnGetNonTerminal("desc-from-AdditionSubsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("end-AdditionEntry-default"),
					fnGetElement("Number-Letter-separator")
			));

			fnGetNonTerminal("AdditionSubsection-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-AdditionSubsection-default"),
					fnGetElement("AdditionSubsection-default-ending-cont")
			));

			fnGetNonTerminal("AdditionSubsection-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-AdditionSubsection-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("AdditionSubsection-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AdditionSubsection")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AdditionSubsection").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AdditionSubsection")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("addition-anchored-ending")
			));

			fnGetNonTerminal("AdditionSubsection-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AdditionSubsection").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionSubsection-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionSubsection-cont")
			));

			fnGetNonTerminal("desc-from-AdditionSubsection")
				.AddProduction(CreateProduction(
					fnGetElement("start-AdditionEntry-default"),
					fnGetElement("Number-Letter-separator")
			));
				
			fnGetNonTerminal("AdditionSubsection-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-AdditionSubsection-default"),
					fnGetElement("AdditionSubsection-default-cont")
			));

			// An optional start-side entry number may come before an addition subsection letter,
			// so both a bare letter and a number followed by a letter match.
			fnGetNonTerminal("AdditionSubsection-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-AdditionSubsection").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("AdditionSubsection-asc")
			));

			// Next addition-entry item: an addition-anchored range or a bare AdditionEntry-range.
			fnGetNonTerminal("next-AdditionEntry")
				.AddProduction(CreateProduction(
					fnGetElement("addition-anchored-range")
			));

			fnGetNonTerminal("next-AdditionEntry")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntry-range")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AdditionEntry-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AdditionEntry").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AdditionEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionEntry-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AdditionEntry-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionEntry-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntry-ending-cont")
			));

			fnGetNonTerminal("AdditionEntry-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Number-Letter-separator"),
					fnGetElement("AdditionSubsection-ending-asc")
			));

			fnGetNonTerminal("AdditionEntry-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-AdditionEntry-default"),
					fnGetElement("AdditionEntry-default-ending-cont")
			));

			// Addition entry endings have no prefix form and start directly with the number.
			fnGetNonTerminal("AdditionEntry-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntry-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-AdditionEntry")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-AdditionEntry").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-AdditionEntry")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("addition-anchored-ending")
			));

			fnGetNonTerminal("more-AdditionEntry")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("AdditionEntry-ending")
			));

			fnGetNonTerminal("AdditionEntry-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-AdditionEntry").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("AdditionEntry-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntry-cont")
			));

			fnGetNonTerminal("AdditionEntry-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Number-Letter-separator"),
					fnGetElement("AdditionSubsection-asc")
			));

			fnGetNonTerminal("AdditionEntry-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-AdditionEntry-default"),
					fnGetElement("AdditionEntry-default-cont")
			));

			// No prefix form: an addition entry range opens with its number.
			fnGetNonTerminal("AdditionEntry-range")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntry-asc")
			));

			// A Section-table word in the addition chain must be followed by an addition entry
			// number.
			fnGetNonTerminal("AdditionEntryWord-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("XWord-Y-separator"),
					fnGetElement("AdditionEntry-ending-asc")
			));

			fnGetNonTerminal("AdditionEntryWord-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntryWord-default"),
					fnGetElement("AdditionEntryWord-default-ending-cont")
			));

			fnGetNonTerminal("AdditionEntryWord-ending")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntryWord-ending-asc")
			));

			fnGetNonTerminal("AdditionEntryWord-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("XWord-Y-separator"),
					fnGetElement("AdditionEntry-asc")
			));

			fnGetNonTerminal("AdditionEntryWord-asc")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntryWord-default"),
					fnGetElement("AdditionEntryWord-default-cont")
			));

			fnGetNonTerminal("AdditionEntryWord-range")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntryWord-asc")
			));

			// An addition list item can only be an addition-anchored range.
			fnGetNonTerminal("next-Addition")
				.AddProduction(CreateProduction(
					fnGetElement("addition-anchored-range")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Addition-ending")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Addition").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-Addition-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Addition-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Addition-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Addition-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Addition-ending-cont")
			));

			// Below an addition name, the ending can step to a bare subsection letter, an entry
			// number, or an entry word. The entry word comes after X-YWord-separator.
			fnGetNonTerminal("Addition-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("AdditionNoEntrySubsection-ending-asc")
			));

			fnGetNonTerminal("Addition-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("AdditionEntry-ending-asc")
			));

			fnGetNonTerminal("Addition-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"), 
					fnGetElement("AdditionEntryWord-ending-asc")
			));

			// Addition ending prefix: an optional volume, then the chapter number and a separator.
			fnGetNonTerminal("desc-from-Addition-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending").AsOptional(GrammarParsingResult.Empty), 
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("Addition-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-Addition-default"),
					fnGetElement("Addition-default-ending-cont")
			));

			fnGetNonTerminal("Addition-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Addition-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Addition-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Addition")
					.AddProduction(CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Addition").Transform(GrammarParsingResult.AsNext)
				));
			}

			// Unlike Chapter and Volume, more-Addition has no plain Addition-ending alternative. A
			// dash must be followed by an addition-anchored ending.
			fnGetNonTerminal("more-Addition")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("addition-anchored-ending")
			));

			fnGetNonTerminal("Addition-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Addition").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Addition-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Addition-cont")
			));

			// Start-side step-downs mirror the three ending alternatives in the same shapes.
			fnGetNonTerminal("Addition-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("AdditionNoEntrySubsection-asc")
			));

			fnGetNonTerminal("Addition-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("AdditionEntry-asc")
			));

			fnGetNonTerminal("Addition-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("AdditionEntryWord-asc")
			));

			fnGetNonTerminal("desc-from-Addition")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("Addition-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-Addition-default"),
					fnGetElement("Addition-default-cont")
				));

			// Addition range with an optional volume and chapter prefix.
			fnGetNonTerminal("Addition-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Addition").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Addition-asc")
			));

			// Next chapter item: any anchored range or a bare Chapter-range.
			fnGetNonTerminal("next-Chapter")
				.AddProduction(CreateProduction(
					fnGetElement("anchored-range")
			));

			fnGetNonTerminal("next-Chapter")
				.AddProduction(CreateProduction(
					fnGetElement("Chapter-range")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Chapter-ending")
					.AddProduction(CreateProduction(
					fnGetElement("list-separator"), 
					fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-Chapter-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Chapter-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Chapter-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Chapter-ending-cont")
			));

			// From a chapter, an ending can step down to five kinds: entry, entry word, alpha
			// entry, alpha entry word or addition. The word kinds use X-YWord-separator.
			fnGetNonTerminal("Chapter-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("Entry-ending-asc")
			));

			fnGetNonTerminal("Chapter-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"), 
					fnGetElement("EntryWord-ending-asc")
			));
				
			fnGetNonTerminal("Chapter-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("AlphaEntry-ending-asc")
			));

			fnGetNonTerminal("Chapter-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("AlphaEntryWord-ending-asc")
			));

			fnGetNonTerminal("Chapter-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("Addition-ending-asc")
			));

			fnGetNonTerminal("desc-from-Chapter-ending")
				.AddProduction(CreateProduction(
					fnGetElement("end-Volume-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("Chapter-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-Chapter-default"),
					fnGetElement("Chapter-default-ending-cont")
			));

			fnGetNonTerminal("Chapter-ending")
				.AddProduction(CreateProduction(
					fnGetElement("anchored-ending")
			));

			// Plain chapter ending with an optional list tail, no prefix and no step down.
			fnGetNonTerminal("Chapter-ending")
				.AddProduction(CreateProduction(
					fnGetElement("end-Chapter-default"),
					fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty)
			));

			// Prefixed form: the volume first, then the chapter and any step down.
			fnGetNonTerminal("Chapter-ending")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter-ending"),
					fnGetElement("Chapter-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Chapter")
					.AddProduction(CreateProduction(
					fnGetElement("list-separator"), 
					fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-Chapter")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
			));

			fnGetNonTerminal("more-Chapter")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Chapter-ending")
			));

			fnGetNonTerminal("Chapter-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Chapter-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Chapter-cont")
			));

			fnGetNonTerminal("Chapter-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("Entry-asc")
			));

			fnGetNonTerminal("Chapter-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"), 
					fnGetElement("EntryWord-asc")
			));

			fnGetNonTerminal("Chapter-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("AlphaEntry-asc")
			));

			fnGetNonTerminal("Chapter-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"), 
					fnGetElement("AlphaEntryWord-asc")
			));

			fnGetNonTerminal("Chapter-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("Addition-asc")
			));

			fnGetNonTerminal("desc-from-Chapter")
				.AddProduction(CreateProduction(
					fnGetElement("start-Volume-default"),
					fnGetElement("X-Y-separator")
			));

			fnGetNonTerminal("Chapter-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-Chapter-default"),
					fnGetElement("Chapter-default-cont")
			));

			// Short chapter range: a chapter number with an optional list or range tail. Stepping
			// down to lower levels needs the volume-prefixed form below.
			fnGetNonTerminal("Chapter-range")
				.AddProduction(CreateProduction(
					fnGetElement("start-Chapter-default"),
					fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Chapter-range")
				.AddProduction(CreateProduction(
					fnGetElement("desc-from-Chapter"),
					fnGetElement("Chapter-asc")
			));

			// Next volume item: any anchored range or a bare Volume-range.
			fnGetNonTerminal("next-Volume")
				.AddProduction(CreateProduction(
					fnGetElement("anchored-range")
			));

			fnGetNonTerminal("next-Volume")
				.AddProduction(CreateProduction(
					fnGetElement("Volume-range")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Volume-ending")
					.AddProduction(CreateProduction(
					fnGetElement("list-separator"), 
					fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-Volume-ending")
				.AddProduction(CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Volume-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Volume-ending").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Volume-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Volume-ending-cont")
			));

			// A volume ending may step down to a chapter after an X-Y-separator.
			fnGetNonTerminal("Volume-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("Chapter-ending-asc")
			));

			fnGetNonTerminal("Volume-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("end-Volume-default"),
					fnGetElement("Volume-default-ending-cont")
			));

			fnGetNonTerminal("Volume-ending")
				.AddProduction(CreateProduction(
					fnGetElement("Volume-ending-asc")
			));

			if (parseType != ParseType.SinglePoint)
			{
				fnGetNonTerminal("more-Volume")
					.AddProduction(CreateProduction(
					fnGetElement("list-separator"), 
					fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("more-Volume")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
			));

			// After a volume, the range end may be anchored or a plain volume ending.
			fnGetNonTerminal("more-Volume")
				.AddProduction(CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Volume-ending")
			));

			fnGetNonTerminal("Volume-cont")
				.AddProduction(CreateProduction(
					fnGetElement("more-Volume").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNonTerminal("Volume-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("Volume-cont")
			));

			fnGetNonTerminal("Volume-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-Y-separator"), 
					fnGetElement("Chapter-asc")
			));

			fnGetNonTerminal("Volume-asc")
				.AddProduction(CreateProduction(
					fnGetElement("start-Volume-default"),
					fnGetElement("Volume-default-cont")
			));

			// Volume ranges have no prefix, since volume is the top numbered level.
			fnGetNonTerminal("Volume-range")
				.AddProduction(CreateProduction(
					fnGetElement("Volume-asc")
			));

			// A title word must be followed by a volume, because this is the only production of
			// Title-default-ending-cont.
			fnGetNonTerminal("Title-default-ending-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"), 
					fnGetElement("Volume-ending-asc")
			));

			fnGetNonTerminal("Title-ending-asc")
				.AddProduction(CreateProduction(
					fnGetElement("Title-default"),
					fnGetElement("Title-default-ending-cont")
			));
				
			fnGetNonTerminal("Title-ending")
				.AddProduction(CreateProduction(
					fnGetElement("Title-ending-asc")
			));

			fnGetNonTerminal("Title-default-cont")
				.AddProduction(CreateProduction(
					fnGetElement("X-YWord-separator"), 
					fnGetElement("Volume-asc")
			));

			fnGetNonTerminal("Title-asc")
				.AddProduction(CreateProduction(
					fnGetElement("Title-default"),
					fnGetElement("Title-default-cont")
			));

			// Title ranges open with the title word, then the volume chain.
			fnGetNonTerminal("Title-range")
				.AddProduction(CreateProduction(
					fnGetElement("Title-asc")
			));

			#endregion

			#endregion

			#region Results

			// detect first tries a bare volume range, built by the overload that takes parseType,
			// two int? values of 80 and null. As elsewhere, the alternative is added only when the
			// overload returns a production.
			if((c = CreateProduction(parseType, new int?(80), new int?(80), null, fnGetElement("Volume-range"))) != null)
				fnGetNonTerminal("detect").AddProduction(c);

			// Second detect alternative: any title-anchored range, added unconditionally.
			fnGetNonTerminal("detect")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-range")
			));

			// parse-none adds no rules of its own and defers to detect.
			fnGetNonTerminal("parse-none")
				.AddProduction(CreateProduction(
					fnGetElement("detect")
			));

			// parse-data-type accepts a title-anchored range or a bare volume range.
			fnGetNonTerminal("parse-data-type")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-range")
			));

			fnGetNonTerminal("parse-data-type")
				.AddProduction(CreateProduction(
					fnGetElement("Volume-range")
			));

			#region Level0 Longanchoringinfo Anchors

			// Level 0 accepts only title-anchored ranges, in the plain, alpha and addition
			// variants alike.
			fnGetNonTerminal("parse-alpha-level0-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-range")
				));

			fnGetNonTerminal("parse-alpha-level0")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level0-anchors")
			));

			fnGetNonTerminal("parse-addition-level0-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-range")
				));

			fnGetNonTerminal("parse-addition-level0")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level0-anchors")
				));

			fnGetNonTerminal("parse-level0-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("external-anchored-range")
				));

			fnGetNonTerminal("parse-level0")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level0-anchors")
				));

			#endregion

			#region Level1 Longanchoringinfo Anchors

			// Each -anchors name includes the previous level's -anchors, so anything allowed as an
			// anchor at one level stays allowed at every deeper level. Ranges attached to
			// parse-levelN itself are not carried down.
			fnGetNonTerminal("parse-alpha-level1-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level0-anchors")
			));

			fnGetNonTerminal("parse-alpha-level1")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level1-anchors")
			));

			fnGetNonTerminal("parse-addition-level1-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level0-anchors")
				));

			fnGetNonTerminal("parse-addition-level1")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level1-anchors")
				));

			fnGetNonTerminal("parse-level1-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level0-anchors")
				));

			fnGetNonTerminal("parse-level1")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level1-anchors")
				));

			// Bare volume ranges are allowed at level 1 only, because they are attached to
			// parse-level1 and not to parse-level1-anchors.
			fnGetNonTerminal("parse-level1")
				.AddProduction(CreateProduction(
					fnGetElement("Volume-range")
				));

			#endregion

			#region Level2 Longanchoringinfo Anchors

			fnGetNonTerminal("parse-alpha-level2-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level1-anchors")
			));

			fnGetNonTerminal("parse-alpha-level2")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level2-anchors")
			));

			fnGetNonTerminal("parse-addition-level2-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level1-anchors")
			));

			// Addition-range joins the addition anchors at level 2, so it stays allowed at levels
			// 3 to 6.
			fnGetNonTerminal("parse-addition-level2-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("Addition-range")
			));

			fnGetNonTerminal("parse-addition-level2")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level2-anchors")
				));

			fnGetNonTerminal("parse-level2-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level1-anchors")
				));

			fnGetNonTerminal("parse-level2")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level2-anchors")
				));

			// Bare chapter ranges are allowed at level 2 only.
			fnGetNonTerminal("parse-level2")
				.AddProduction(CreateProduction(
					fnGetElement("Chapter-range")
				));

			#endregion

			#region Level3 Longanchoringinfo Anchors

			fnGetNonTerminal("parse-alpha-level3-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level2-anchors")
			));

			// AlphaEntryWord-range joins the alpha anchors at level 3.
			fnGetNonTerminal("parse-alpha-level3-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntryWord-range")
			));

			fnGetNonTerminal("parse-alpha-level3")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level3-anchors")
			));

			fnGetNonTerminal("parse-addition-level3-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level2-anchors")
			));

			fnGetNonTerminal("parse-addition-level3-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntryWord-range")
			));

			fnGetNonTerminal("parse-addition-level3")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level3-anchors")
			));

			fnGetNonTerminal("parse-level3-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level2-anchors")
			));

			// EntryWord-range joins the plain anchors at level 3 and is carried to levels 4, 5 and
			// 6.
			fnGetNonTerminal("parse-level3-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("EntryWord-range")
			));

			fnGetNonTerminal("parse-level3")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level3-anchors")
			));

			#endregion

			#region Level4 Longanchoringinfo Anchors

			fnGetNonTerminal("parse-alpha-level4-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level3-anchors")
			));

			// Alpha-range is added as an anchor and carried down. AlphaEntry-range, added to
			// parse-alpha-level4, belongs to level 4 alone.
			fnGetNonTerminal("parse-alpha-level4-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("Alpha-range")
			));

			fnGetNonTerminal("parse-alpha-level4")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level4-anchors")
			));

			fnGetNonTerminal("parse-alpha-level4")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaEntry-range")
			));

			fnGetNonTerminal("parse-addition-level4-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level3-anchors")
			));

			// Both addition subsection forms join the addition anchors at level 4 and stay allowed
			// at levels 5 and 6.
			fnGetNonTerminal("parse-addition-level4-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionNoEntrySubsection-range")
			));

			fnGetNonTerminal("parse-addition-level4-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionSubsection-range")
			));

			fnGetNonTerminal("parse-addition-level4")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level4-anchors")
			));

			fnGetNonTerminal("parse-addition-level4")
				.AddProduction(CreateProduction(
					fnGetElement("AdditionEntry-range")
			));

			fnGetNonTerminal("parse-level4-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level3-anchors")
			));

			fnGetNonTerminal("parse-level4")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level4-anchors")
			));

			// Bare entry ranges are allowed at level 4 only.
			fnGetNonTerminal("parse-level4")
				.AddProduction(CreateProduction(
					fnGetElement("Entry-range")
			));

			#endregion

			#region Level5 Longanchoringinfo Anchors

			fnGetNonTerminal("parse-alpha-level5-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level4-anchors")
			));

			// AlphaSubsection-range joins the alpha anchors at level 5.
			fnGetNonTerminal("parse-alpha-level5-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("AlphaSubsection-range")
			));

			fnGetNonTerminal("parse-alpha-level5")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level5-anchors")
				));

			fnGetNonTerminal("parse-addition-level5-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level4-anchors")
			));

			fnGetNonTerminal("parse-addition-level5")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level5-anchors")
				));

			fnGetNonTerminal("parse-level5-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level4-anchors")
				));

			// Subsection-range joins the plain anchors at level 5 and is carried to level 6.
			fnGetNonTerminal("parse-level5-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("Subsection-range")
				));

			fnGetNonTerminal("parse-level5")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level5-anchors")
				));

			#endregion

			#region Level6 Longanchoringinfo Anchors

			// Level 6 adds no new ranges. Each level-6 name only forwards to the level-5 anchors.
			fnGetNonTerminal("parse-alpha-level6-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level5-anchors")
			));

			fnGetNonTerminal("parse-alpha-level6")
				.AddProduction(CreateProduction(
					fnGetElement("parse-alpha-level6-anchors")
				));

			fnGetNonTerminal("parse-addition-level6-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level5-anchors")
			));

			fnGetNonTerminal("parse-addition-level6")
				.AddProduction(CreateProduction(
					fnGetElement("parse-addition-level6-anchors")
				));

			fnGetNonTerminal("parse-level6-anchors")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level5-anchors")
				));

			fnGetNonTerminal("parse-level6")
				.AddProduction(CreateProduction(
					fnGetElement("parse-level6-anchors")
				));

			#endregion

			#endregion

			#endregion

			// The returned map holds every terminal and nonterminal built above, keyed by name.
			return dictElements;
		}

		/// <summary>
		/// Starts from the base render case and appends a suffix chosen by the third value. Points
		/// with fewer than three values, or with any other third value, keep the base string. For
		/// values 1, 2, 9 the result is the base case followed by introduction.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder(base.DeterminePointRenderCase(point));

			// Values[2] is read only when a third value exists.
			if (point.Values.Count > 2)
			{
				if (point.Values[2] == 9) // Intro
					sb.Append("introduction");
				else if (point.Values[2] == 19) // Supplement
					sb.Append("supplement");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Reads one reference at nOffset: a flag byte, then either one point (flag 0) or two
		/// points forming a range (any other flag). Each point is a 7-bit-encoded count followed by
		/// that many 7-bit-encoded values. For example, bytes 1, 2, 1, 2, 2, 1, 3 give the range
		/// from 1.2 to 1.3, and nBytesRead is 7.
		/// </summary>
		protected override NumericHierarchyReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			NumericHierarchyReference referenceValue;

			// The stream starts at nOffset, so its Position after reading counts the bytes used
			// from there. The stream is built outside the try, so an offset past the array
			// surfaces as the stream's own argument exception, not a FormatException.
			using (var ms = new MemoryStream(aby, nOffset, aby.Length - nOffset))
			using (var br = new BinaryReader(ms))
			{
				try
				{
					// The first byte chooses a single point (0) or a range (anything else). A
					// range's two points are read start first, then end.
					if (br.ReadByte() == 0)
						referenceValue = ReferencePointFromBytes(br);
					else
						referenceValue = CreateReferenceRange(ReferencePointFromBytes(br), ReferencePointFromBytes(br));
				}
				catch (Exception exception)
				{
					// Any failure while reading, such as running out of bytes partway through a
					// point or an invalid count, is rethrown as FormatException with the original
					// exception as the inner one.
					throw new FormatException(Messages.InvalidLoadReferenceFormat, exception);
				}

				// Set only after a successful read.
				nBytesRead = (int)ms.Position;
			}

			return referenceValue;
		}

		private NumericHierarchyReferencePoint ReferencePointFromBytes(BinaryReader reader)
		{
			// A negative count makes the array allocation throw, which the caller turns into a
			// FormatException. A count of 0 gives an empty values array.
			var numberOfValues = reader.Read7BitEncodedInt32();
			var anValues = new int[numberOfValues];
			for (var i = 0; i < numberOfValues; ++i)
				anValues[i] = reader.Read7BitEncodedInt32();

			// Truncation happens before CreateReference, so single points and both range endpoints
			// are shortened the same way.
			anValues = TruncateIfDeprecated(anValues);

			return CreateReference(anValues);
		}

		/// <summary>
		/// Keeps only the first two values when a third exists and is below 4. So 7, 3, 2, 5
		/// becomes 7, 3, while 7, 3, 14, 5 and any two-value point pass unchanged. A new array
		/// replaces the old one rather than trimming it in place.
		/// </summary>
		private int[] TruncateIfDeprecated(int[] anValues)
		{
			if (anValues.Length > 2 && anValues[2] < 4)
				anValues = anValues.Take(2).ToArray();

			return anValues;
		}

		/// <summary>
		/// Registers the subsection terminals and the greek terminal. GenerateGrammar calls it
		/// before any lookup of these names.
		/// </summary>
		private void AddTerminals(Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
		{
			// Builds a converter for one field name. The token's AlphabeticExtendedGreekNumerals
			// value goes into Fields under that name, and both the outer and inner results span
			// the whole token from offset 0. The field is stored directly here rather than through
			// Transform and AsField.
			var fnCreateConversionFunction = new Func<string, Func<string, GrammarParsingResult>>(strField =>
					new Func<string, GrammarParsingResult>(strToken =>
					new GrammarParsingResult(strToken)
					{
						Fields =
						{
							{strField, new GrammarParsingResult(strToken)
								{
									NumberStyle = NumberStyle.Other,
									NumericValue = Numerals.AlphabeticExtendedGreekNumerals.ToInteger(strToken),
									ReferenceStart = 0,
									ReferenceLength = strToken.Length
								}
							}
						},
						ReferenceStart = 0,
						ReferenceLength = strToken.Length
					})
			);

			// Adds a start- and an end- terminal for one level, both using the same acceptance
			// test. The names built here must match those the grammar fetches, e.g.
			// start-Subsection-default.
			var fnAddSubsectionTerminals = new Action<string, string, Func<string, bool>>((strName, strField, fnAccept) =>
			{
				dictElements.Add("start-" + strName + "-default",
					new Terminal<string, GrammarParsingResult>(fnCreateConversionFunction("start-" + strField), fnAccept));
				dictElements.Add("end-" + strName + "-default",
					new Terminal<string, GrammarParsingResult>(fnCreateConversionFunction("end-" + strField), fnAccept));
			});

			// Subsection token: one Latin letter, optionally doubled or followed by one Greek
			// letter of the same case. a, aa, aβ, A, AA and AΔ pass; ab and Aβ fail, because the
			// second character must repeat the first or be Greek of matching case.
			fnAddSubsectionTerminals("Subsection", "field6",
				strToken => (Regex.IsMatch(strToken, @"^([a-z])(\1|[α-ω])?$|^([A-Z])(\3|[Α-Ω])?$")));

            // Greek level terminal. Tokens whose GreekNumerals value is 0 are rejected, so any
            // accepted token carries a value other than 0.
            dictElements.Add("greek", new Terminal<string, GrammarParsingResult>(
				str => new GrammarParsingResult(str)
				{
					NumberStyle = NumberStyle.Other,
					NumericValue = Numerals.GreekNumerals.ToInteger(str)
				},
				str => (Numerals.GreekNumerals.ToInteger(str) != 0),
				"greek"
            ));
		}

		/// <summary>
		/// Writes the point as parts joined by dots, matching what PointValuesFromStringData reads.
		/// Fields 1 and 2 are invariant decimals. Field 3 is a lowercase letter numeral unless it
		/// is 14, and field 4 is written unless it is 0. Field 5 is a letter numeral, or α when it
		/// is 1 under a 14. Field 6 is a lowercase Greek-extended numeral, and values beyond the
		/// sixth are ignored.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();

			var values = point.Values;
			var count = values.Count;

			// An empty point gives an empty string.
			if (count > 0)
			{
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture));

				if (count > 1)
				{
					sb.Append(".");
					sb.Append(values[1].ToString(CultureInfo.InvariantCulture));

					if (count > 2)
					{
						// A third value of 14 is not written, so 3, 5, 14, 12 becomes 3.5.12.
						var i = values[2];
						if (i != 14)
						{
						sb.Append(".");
						sb.Append(Numerals.AlphabeticNumerals.ToLowerCaseString(values[2]));
						}

						if (count > 3)
						{
							// A fourth value of 0 is left out, matching the 0 the parser inserts
							// for a letter with no addition number.
							if (values[3] != 0)
							{
							sb.Append(".");
							sb.Append(values[3].ToString(CultureInfo.InvariantCulture));
							}

							if (count > 4)
							{
								// Under a 14, only a fifth value of 1 is written, as α. A 0 writes
								// nothing, so a sixth value can follow the entry directly, which
								// is how PointValuesFromStringData reads it back.
								var k = values[4];

								if (i == 14 && k == 1)
								{
									sb.Append(".");
                                    sb.Append("α");
								}
								else if (i != 14)
								{
								sb.Append(".");
									sb.Append(Numerals.AlphabeticNumerals.ToLowerCaseString(k));
								}

								// The sixth value always gets its leading dot, even when earlier
								// parts were skipped.
								if (count > 5)
								{
									sb.Append(".");
									sb.Append(Numerals.AlphabeticExtendedGreekNumerals.ToLowerCaseString(values[5]));
								}
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Parses the dotted string back to values, reading deeper groups only when the shallower
		/// ones matched. 3.5.12.α.b yields 3, 5, 14, 12, 1 and the Greek-extended value of b.
		/// 3.5.12.b yields 3, 5, 14, 12, 0 and that same value.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			var list = new List<int>();

			// Text that does not match throws FormatException naming segData.Owner.
			var m = s_reRasShamraParallelsDataTypeReference.Match(segData.ToString());
			if (!m.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			var groupField1 = m.Groups["field1"];
			if (groupField1.Success)
			{
				// NumberStyles.None accepts digits only. A value too large for an int makes
				// int.Parse throw OverflowException.
				list.Add(int.Parse(groupField1.Value, NumberStyles.None, CultureInfo.InvariantCulture));

				var groupField2 = m.Groups["field2"];
				if (groupField2.Success)
				{
					list.Add(int.Parse(groupField2.Value, NumberStyles.None, CultureInfo.InvariantCulture));

					// Addition branch: the letters in field3addition are converted with
					// AlphabeticNumerals.
					var groupField3 = m.Groups["field3addition"];
					if (groupField3.Success)
					{
						list.Add(Numerals.AlphabeticNumerals.ToInteger(groupField3.Value));

						var groupField4Addition = m.Groups["field4addition"];
						var groupField5Letter = m.Groups["field5letter"];
						if (groupField4Addition.Success)
						{
							list.Add(int.Parse(groupField4Addition.Value, NumberStyles.None, CultureInfo.InvariantCulture));

							if (groupField5Letter.Success)
								list.Add(Numerals.AlphabeticNumerals.ToInteger(groupField5Letter.Value));
						}
						else if (groupField5Letter.Success)
						{
							// A letter with no addition number gets 0 as the fourth value, so the
							// letter stays in fifth position.
							list.Add(0);
							list.Add(Numerals.AlphabeticNumerals.ToInteger(groupField5Letter.Value));
						}
					}
					else
					{
						// Numbered branch: there are no addition letters, so 14 is put in the
						// third slot.
						var groupField4Number = m.Groups["field4number"];
						if (groupField4Number.Success)
						{
							list.Add(14);
							list.Add(int.Parse(groupField4Number.Value, NumberStyles.None, CultureInfo.InvariantCulture));
							var groupField5Alpha = m.Groups["field5alpha"];
							// An α becomes a fifth value of 1.
							if (groupField5Alpha.Success)
							{
								list.Add(1);
								var groupField6 = m.Groups["field6"];
								if (groupField6.Success)
									list.Add(Numerals.AlphabeticExtendedGreekNumerals.ToInteger(groupField6.Value));
							}
							else
							{
								// Without α, a sixth part still needs the fifth slot filled, so 0
								// is added first.
								var groupField6 = m.Groups["field6"];
								if (groupField6.Success)
								{
									list.Add(0);
									list.Add(Numerals.AlphabeticExtendedGreekNumerals.ToInteger(groupField6.Value));
								}
							}
						}
					}
				}
			}

			// Returns only the values actually found, so 3.5 gives two values and a bare 3 gives
			// one.
			return list.ToArray();
		}

		/// <summary>
		/// Anchored pattern. IgnorePatternWhitespace makes the layout's spaces, tabs and newlines
		/// ignored, and ExplicitCapture keeps only the named groups. After the second number, the
		/// two branches are told apart by their first character: the letters i or s versus a digit.
		/// </summary>
		private static readonly Regex s_reRasShamraParallelsDataTypeReference = new Regex(
@"^
(?'field1'[0-9]+)
(
	\.
	(?'field2'[0-9]+)
	(
			\.
			(
				(?'field3addition'[is]+)
				(
					\.
					(?'field4addition'[0-9]+)
				)?
				(
					\.
					(?'field5letter'[a-z])
				)?
				|
				(?'field4number'[0-9]+)
				(
					\.
					(?'field5alpha'α)
				)?
				(
					\.
					(?'field6'[a-z][a-zαβ]?)
				)?
			)
	)?
)?
$",
			RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant
		);
	}
}
