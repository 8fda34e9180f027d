/*
 * Defines a grammar-driven data type for references built from up to three fields: a section
 * value, an Arabic number and a gender value. Each field can appear at the start of a reference
 * and again after a dash as the end of a range. GenerateGrammar builds the grammar as a dictionary
 * of named production elements. Non-terminals are created the first time they are mentioned, so
 * rules can point at each other before their own productions are added. Parsed pieces are tagged
 * with the field names that StartHierarchy and EndHierarchy list. References can be chained with
 * semicolons except when the parse type is Detect.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.With;
using Sytato.Globalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class IntrotoStudyofNTGreekWordListDataType : GrammarDrivenDataTypeBase
	{
		public IntrotoStudyofNTGreekWordListDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Field names for the start of a reference, in order field1 to field3. They must match the
		/// names passed to AsField in the start-field rules below, so renaming one means renaming
		/// the other. A new array is built on every access.
		/// </summary>
		protected override string[] StartHierarchy {
			get {
				return new string[] {
					"start-field1",
					"start-field2",
					"start-field3"
				};
			}
		}

		/// <summary>
		/// Counterpart of StartHierarchy for the end of a dash range; these names match the AsField
		/// names used by the end-field rules.
		/// </summary>
		protected override string[] EndHierarchy {
			get {
				return new string[] {
					"end-field1",
					"end-field2",
					"end-field3"
				};
			}
		}

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new IntrotoStudyofNTGreekWordListDataType(strName);
			// Initialize runs before the instance is handed out, so callers of Create get an
			// instance that has been set up, unlike calling the constructor alone.
			dt.Initialize();
			return dt;
		}

		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Looks up an element by name and supplies a new NonTerminal of that name for
			// GetOrAddValue when none is registered. This lets rules refer to names such as first
			// or field3-references before their productions exist, which the recursive rules below
			// rely on.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// The as cast yields null for any registered element that is not a NonTerminal, so
			// this helper is only used on names this method defines as non-terminals.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// These Add calls must run before any fnGetElement call on the same names. Otherwise a
			// placeholder NonTerminal could already be stored under that key, and Dictionary.Add
			// throws on a duplicate key.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Parses a number written with a thousands comma. list holds the first digit group,
			// the comma and the three-digit group, and list[1] is ignored in the value. Example:
			// "12,345" gives 12 * 1000 + 345 = 12345, and Original is the concatenated text
			// "12,345".
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal => {
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list => {
					return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original)) {
						NumberStyle = NumberStyle.Arabic,
						NumericValue = list [0].NumericValue * 1000 + list [2].NumericValue
					};
				}, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {
					NumberStyle = NumberStyle.Arabic,
					NumericValue = Int32.Parse(str)
				}, str => Regex.IsMatch(str, "[0-9]{1,2}")), MatchString(",", culture, parseType), new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str) {
					NumberStyle = NumberStyle.Arabic,
					NumericValue = Int32.Parse(str)
				}, str => Regex.IsMatch(str, "[0-9]{3}"))));
			}));
			// Section and gender values come from the title tables looked up under these keys for
			// the given culture and parse type.
			dictElements.Add("section", ValuesFromTitleTable(culture, parseType, "section", "speech"));
			dictElements.Add("gender", ValuesFromTitleTable(culture, parseType, "gender", "form"));

			// The colon, period, dash and semicolon rules all allow optional whitespace on both
			// sides; an absent side yields an empty result instead of failing.
			fnGetNonTerminal("colon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			));
			fnGetNonTerminal("period").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			));
			// \p{Pd} is the Unicode dash-punctuation category, so a hyphen, an en dash or an em
			// dash all act as the range separator.
			fnGetNonTerminal("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			));
			fnGetNonTerminal("semicolon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(";", culture, parseType),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			));
			// Unlike the other punctuation rules, whitespace after the comma is required here.
			fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty()),
				MatchString(",", culture, parseType),
				fnGetElement("ws")
			));

			// A separator between fields is a comma followed by whitespace, a period, or
			// whitespace alone.
			fnGetNonTerminal("sep").AddProduction(CreateProduction(fnGetElement("comma-ws")));
			fnGetNonTerminal("sep").AddProduction(CreateProduction(fnGetElement("period")));
			fnGetNonTerminal("sep").AddProduction(CreateProduction(fnGetElement("ws")));

			// A reference opens with a section or a section range, which may be followed by
			// whitespace.
			fnGetNonTerminal("start").AddProduction(CreateProduction(
				fnGetElement("start-field1-1"),
				fnGetElement("ws").AsOptional(() => GrammarParsingResult.Empty())
			));
			// The end-field and start-field rules wrap the raw section, Arabic and gender matches,
			// attaching the field name so the two halves of a range stay apart.
			fnGetNonTerminal("end-field3").AddProduction(CreateProduction(
				fnGetElement("gender").Transform(GrammarParsingResult.AsField("end-field3"))
			));
			fnGetNonTerminal("end-field2").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
			));
			fnGetNonTerminal("end-field1").AddProduction(CreateProduction(
				fnGetElement("section").Transform(GrammarParsingResult.AsField("end-field1"))
			));
			fnGetNonTerminal("start-field3").AddProduction(CreateProduction(
				fnGetElement("gender").Transform(GrammarParsingResult.AsField("start-field3"))
			));
			fnGetNonTerminal("start-field2").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
			));
			fnGetNonTerminal("start-field1").AddProduction(CreateProduction(
				fnGetElement("section").Transform(GrammarParsingResult.AsField("start-field1"))
			));

			//"1 3"
			fnGetNonTerminal("up-field-3-3-end").AddProduction(CreateProduction(
				fnGetElement("end-field3")
			));
			//"1 2 3"
			fnGetNonTerminal("up-field-2-3-end").AddProduction(CreateProduction(
				fnGetElement("end-field2"),
				fnGetElement("up-field-3-3-end")
			));
			//"1; 2 3"
			fnGetNonTerminal("up-field-1-3-end").AddProduction(CreateProduction(
				fnGetElement("end-field1"),
				fnGetElement("sep"),
				fnGetElement("up-field-2-3-end")
			));
			//"1 2"
			fnGetNonTerminal("up-field-2-2-end").AddProduction(CreateProduction(
				fnGetElement("end-field2")
			));
			//"1; 2"
			fnGetNonTerminal("up-field-1-2-end").AddProduction(CreateProduction(
				fnGetElement("end-field1"),
				fnGetElement("sep"),
				fnGetElement("up-field-2-2-end")
			));
			//"1"
			fnGetNonTerminal("up-field-1-1-end").AddProduction(CreateProduction(
				fnGetElement("end-field1")
			));
			//"1"
			fnGetNonTerminal("back-field-1-1-end").AddProduction(CreateProduction(
				fnGetElement("end-field1")
			));
			//"1 2"
			fnGetNonTerminal("back-field-2-2-end").AddProduction(CreateProduction(
				fnGetElement("back-field-1-1-end").FollowedBy(GrammarParsingResult.Combine, fnGetElement("sep")).AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("end-field2")
			));
			//"1 2 3"
			fnGetNonTerminal("back-field-3-3-end").AddProduction(CreateProduction(
				fnGetElement("back-field-2-2-end").AsOptional(() => GrammarParsingResult.Empty()),
				fnGetElement("end-field3")
			));
			//"0 - 3"
			fnGetNonTerminal("range-field3-3").AddProduction(CreateProduction(
				fnGetElement("back-field-3-3-end")
			));
			// A gender range end is a dash followed by a gender value, optionally preceded by an
			// end section and separator and an end number.
			fnGetNonTerminal("mid-field3-3").AddProduction(CreateProduction(
				fnGetElement("dash"),
				fnGetElement("range-field3-3")
			));
			// A gender on its own or a gender range, for example a gender, a dash and then a
			// number and another gender.
			fnGetNonTerminal("start-field3-3").AddProduction(CreateProduction(
				fnGetElement("start-field3"),
				fnGetElement("mid-field3-3").AsOptional(() => GrammarParsingResult.Empty())
			));
			//"1; 2 - 3"
			fnGetNonTerminal("range-field2-3").AddProduction(CreateProduction(
				fnGetElement("up-field-2-3-end")
			));
			//"1; 2 - 3"
			fnGetNonTerminal("range-field2-3").AddProduction(CreateProduction(
				fnGetElement("up-field-1-3-end")
			));
			// After a start number, this alternative continues with a dash and an end made of a
			// number and a gender, optionally preceded by an end section and separator.
			fnGetNonTerminal("mid-field2-3").AddProduction(CreateProduction(
				fnGetElement("dash"),
				fnGetElement("range-field2-3")
			));
			// Alternatively, the start number is followed by a start gender, which itself may open
			// a range. Either way start-field2-3 needs more than the bare number, which is left to
			// start-field2-2.
			fnGetNonTerminal("mid-field2-3").AddProduction(CreateProduction(
				fnGetElement("start-field3-3")
			));
			fnGetNonTerminal("start-field2-3").AddProduction(CreateProduction(
				fnGetElement("start-field2"),
				fnGetElement("mid-field2-3")
			));
			//"0 1 - 2"
			fnGetNonTerminal("range-field2-2").AddProduction(CreateProduction(
				fnGetElement("back-field-2-2-end")
			));
			fnGetNonTerminal("mid-field2-2").AddProduction(CreateProduction(
				fnGetElement("dash"),
				fnGetElement("range-field2-2")
			));
			// A bare start number, or a number range whose end may also carry an end section and
			// separator.
			fnGetNonTerminal("start-field2-2").AddProduction(CreateProduction(
				fnGetElement("start-field2"),
				fnGetElement("mid-field2-2").AsOptional(() => GrammarParsingResult.Empty())
			));
			//"0 1 - 2"
			fnGetNonTerminal("range-field1-1").AddProduction(CreateProduction(
				fnGetElement("back-field-1-1-end")
			));
			fnGetNonTerminal("mid-field1-1").AddProduction(CreateProduction(
				fnGetElement("dash"),
				fnGetElement("range-field1-1")
			));
			// A start section, optionally ranged to an end section after a dash.
			fnGetNonTerminal("start-field1-1").AddProduction(CreateProduction(
				fnGetElement("start-field1"),
				fnGetElement("mid-field1-1").AsOptional(() => GrammarParsingResult.Empty())
			));

			// Lists of references that go down to the gender field. Alternatives allow another
			// first reference, a lone number-and-gender or gender reference, and semicolon chains
			// that recurse into this rule with AsNext marking each following item.
			fnGetNonTerminal("field3-references").AddProduction(CreateProduction(
				fnGetElement("first")
			));
			// In Detect mode every semicolon-chained alternative is left out, so detection matches
			// a single reference rather than a list.
			if (parseType != ParseType.Detect) {
				fnGetNonTerminal("field3-references").AddProduction(CreateProduction(
					fnGetElement("semicolon"),
					fnGetElement("first").Transform(GrammarParsingResult.AsNext)
				));
			}
			fnGetNonTerminal("field3-references").AddProduction(CreateProduction(
				fnGetElement("start-field2-3")
			));
			fnGetNonTerminal("field3-references").AddProduction(CreateProduction(
				fnGetElement("start-field3-3")
			));
			if (parseType != ParseType.Detect) {
				fnGetNonTerminal("field3-references").AddProduction(CreateProduction(
					fnGetElement("start-field2-3"),
					fnGetElement("semicolon"),
					fnGetElement("field3-references").Transform(GrammarParsingResult.AsNext)
				));
			}
			if (parseType != ParseType.Detect) {
				fnGetNonTerminal("field3-references").AddProduction(CreateProduction(
					fnGetElement("start-field3-3"),
					fnGetElement("semicolon"),
					fnGetElement("field3-references").Transform(GrammarParsingResult.AsNext)
				));
			}

			fnGetNonTerminal("field2-references").AddProduction(CreateProduction(
				fnGetElement("first")
			));
			if (parseType != ParseType.Detect) {
				fnGetNonTerminal("field2-references").AddProduction(CreateProduction(
					fnGetElement("semicolon"),
					fnGetElement("first").Transform(GrammarParsingResult.AsNext)
				));
			}
			fnGetNonTerminal("field2-references").AddProduction(CreateProduction(
				fnGetElement("start-field2-3")
			));
			fnGetNonTerminal("field2-references").AddProduction(CreateProduction(
				fnGetElement("start-field2-2")
			));
			// A chain that starts with a number-and-gender reference continues into
			// field3-references rather than field2-references.
			if (parseType != ParseType.Detect) {
				fnGetNonTerminal("field2-references").AddProduction(CreateProduction(
					fnGetElement("start-field2-3"),
					fnGetElement("semicolon"),
					fnGetElement("field3-references").Transform(GrammarParsingResult.AsNext)
				));
			}
			if (parseType != ParseType.Detect) {
				fnGetNonTerminal("field2-references").AddProduction(CreateProduction(
					fnGetElement("start-field2-2"),
					fnGetElement("semicolon"),
					fnGetElement("field2-references").Transform(GrammarParsingResult.AsNext)
				));
			}

			// The body after the opening section is either the gender-level or the number-level
			// reference list.
			fnGetNonTerminal("reference-list").AddProduction(CreateProduction(
				fnGetElement("field3-references")
			));
			fnGetNonTerminal("reference-list").AddProduction(CreateProduction(
				fnGetElement("field2-references")
			));

			// A full reference is the opening section or section range with an optional reference
			// list. first is also reachable from inside the lists, which makes the grammar
			// recursive.
			fnGetNonTerminal("first").AddProduction(CreateProduction(
				fnGetElement("start"),
				fnGetElement("reference-list").AsOptional(() => GrammarParsingResult.Empty())
			));
			fnGetNonTerminal("chapter-entry").AddProduction(CreateProduction(
				fnGetElement("first")
			));

			// The detect rule wraps first with the parse type and the two numeric arguments and
			// may come back null.
			var productionElement = CreateProduction(
				parseType,
				80, 80,
				null,
				fnGetElement("first")
			);

			// The detect rule is left without productions whenever no detection production was
			// built.
			if (productionElement != null) {
				fnGetNonTerminal("detect").AddProduction(productionElement);
			}

			// These named entry rules each delegate to one rule above: level 3 and level 2 start
			// from a reference list, and the others start from a whole chapter entry.
			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(
				fnGetElement("field3-references")
			));
			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(
				fnGetElement("field2-references")
			));
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(
				fnGetElement("chapter-entry")
			));
			fnGetNonTerminal("parse").AddProduction(CreateProduction(
				fnGetElement("chapter-entry")
			));
			fnGetNonTerminal("parse-none").AddProduction(CreateProduction(
				fnGetElement("parse")
			));
			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
				fnGetElement("parse-none")
			));

			// Returns every element, including the shared number and whitespace terminals and the
			// non-terminals created on demand through fnGetElement.
			return dictElements;
		}
	}
}
