/*
 * Defines a grammar-driven data type for references of up to three numeric levels, such as 12,
 * 12:3 or 12:3.4. References may carry words from title, canon, section and number tables, and may
 * be joined into lists or dash ranges. GenerateGrammar builds the whole grammar into one
 * dictionary keyed by nonterminal name: the primitive number and whitespace elements are
 * registered first, any other name is created on its first reference, and productions are then
 * attached to those names. Digits are tagged with start-field1 to start-field3 or end-field1 to
 * end-field3, the names that StartHierarchy and EndHierarchy list. DeterminePointRenderCase adds a
 * suffix to the render case of two-level points whose first value is in a fixed set.
 */
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.With;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// This class handles the Code of Canon Law data type. 
	/// </summary>
	public sealed class CodeOfCanonLawDataType : GrammarDrivenDataTypeBase
	{

		/// <summary>
		/// DeterminePointRenderCase is the only reader of this set. A HashSet keeps each membership
		/// test constant time, whatever the number of entries.
		/// </summary>
		private static readonly HashSet<int> s_noSection = new HashSet<int>() { 119, 175, 199, 236, 269, 290, 344, 364, 366, 441, 458, 471, 484, 497, 525, 530, 542, 611, 656, 658, 697, 706, 777, 791, 833, 851, 883, 999, 1041, 1042, 1050, 1051, 1063, 1095, 1125, 1131, 1146, 1196, 1202, 1264, 1283, 1286, 1323, 1344, 1371, 1391, 1401, 1413, 1434, 1438, 1504, 1512, 1518, 1572, 1594, 1611, 1620, 1622, 1629, 1641, 1673, 1674, 1720, 1741, 1745 };

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var temp = base.DeterminePointRenderCase(point);
			// The Count test runs first, so Values[0] is only read when two values exist. A
			// one-value point never gets the suffix, even if its value is in the set.
			if (point.Values.Count == 2 && s_noSection.Contains(point.Values[0]))
				temp += "number";
			return temp;
		}

		/// <summary>
		/// Construct a Code of Canon Law Data Type
		/// </summary>
		public CodeOfCanonLawDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Field names for the start of a reference, top level first. They match the names given to
		/// GrammarParsingResult.AsField in GenerateGrammar: canon digits become start-field1,
		/// section or unsectioned number digits become start-field2, and numbers under a section
		/// become start-field3. Each read of the property builds a new array.
		/// </summary>
		protected override string[] StartHierarchy { get { return new[] { "start-field1", "start-field2", "start-field3" }; } }

		/// <summary>
		/// End-of-range counterpart of StartHierarchy, filled by the end-*-default rules. It keeps
		/// the same level order, so field1 to field3 line up between the two sides of a range.
		/// </summary>
		protected override string[] EndHierarchy { get { return new[] { "end-field1", "end-field2", "end-field3" }; } }

		/// <summary>
		/// Factory that builds the instance and calls Initialize on it before returning. Callers of
		/// Create therefore receive a data type that has already been initialized.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var result = new CodeOfCanonLawDataType(strName);
			result.Initialize();
			return result;
		}

		/// <summary>
		/// Builds the grammar for one culture and parse type and returns every element by name.
		/// Each rule below is a CreateProduction over a sequence of elements, followed by
		/// AddProduction on the target name. Several AddProduction calls on the same name become
		/// alternatives of that nonterminal. With ParseType.Enhanced the list-separator alternative
		/// is left out of each more-* rule, so only single references and dash ranges remain.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// GetOrAddValue allows forward references. A name used before its rules are written
			// gets an empty NonTerminal at once, and later AddProduction calls on the same name
			// fill it in.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
				dictElements.GetOrAddValue(str,
					() => new NonTerminal<string, GrammarParsingResult>(str));
			// The as cast yields null when the stored element is not a NonTerminal. fnGetNt is
			// therefore only safe to call on nonterminal names; used on a name that maps to
			// another element type, the following AddProduction call would throw
			// NullReferenceException.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNt = str =>
				fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;


			// Create the elements to use in grammar
			dictElements.Add("ws", Whitespace);
			// These Add calls, like the ws one above, must run before any fnGetElement call with
			// the same name. Otherwise the lazily created NonTerminal would already hold the key,
			// and Dictionary.Add would throw ArgumentException.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches one or two digits, a comma, then three digits. The Original text is the
			// three parts concatenated, and the value is the first part times 1000 plus the third
			// part. For 1,234 that gives 1 * 1000 + 234 = 1234; the comma at list[1] adds nothing
			// to the value.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
				{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(list =>
				  new GrammarParsingResult(
					  list.Aggregate("", (str, result) => str + result.Original)) {
						  NumberStyle = NumberStyle.Arabic,
						  NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
					  },  new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
								str => Regex.IsMatch(str, @"[0-9]{1,2}")),
							MatchString(",", culture, parseType),
							new Terminal<string, GrammarParsingResult>(
								str => new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str)},
								str => Regex.IsMatch(str, @"[0-9]{3}"))
								));
				}));
			// Each table element matches words from a named table through ValuesFromTitleTable.
			// The four tables feed Title-default, CanonWord-default, SectionWord-default and
			// NumberWord-default further down.
			dictElements.Add("title-table", ValuesFromTitleTable(culture, parseType, "title-table", "title"));
			dictElements.Add("canon-table", ValuesFromTitleTable(culture, parseType, "canon-table", "canon"));
			dictElements.Add("section-table", ValuesFromTitleTable(culture, parseType, "section-table", "section"));
			dictElements.Add("number-table", ValuesFromTitleTable(culture, parseType, "number-table", "number"));



			// Add productions to the grammar
			var masterProd = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// A range dash is any Unicode dash punctuation (\p{Pd}), with optional whitespace on
			// both sides, so both 3-5 and 3 – 5 match.
			fnGetNt("dash").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// The period, like the colon below, allows optional whitespace on both sides. 12.3 and
			// 12 . 3 therefore both match.
			fnGetNt("period").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("colon").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws"));
			// Unlike the dash, period and colon rules, the semicolon and comma rules require
			// whitespace after the mark. So 12;13 fails semicolon-ws while 12; 13 matches it.
			fnGetNt("semicolon-ws").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws"));
			// comma-ws serves both as a list separator and as an X-Y separator. 12, 3 can
			// therefore be read as a list of two canons or as canon 12 with lower level 3; outside
			// Enhanced mode both readings exist, and the parser chooses between them.
			fnGetNt("comma-ws").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// Accepts whitespace or nothing. It is the separator after a table word, so a word may
			// be written directly against the number that follows it.
			fnGetNt("optional-ws").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("number-table"));
			// NumberWord-default, SectionWord-default, CanonWord-default and Title-default each
			// wrap their table element. This gives the word-level rules one name to refer to.
			fnGetNt("NumberWord-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNt("end-NoSectionNumber-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNt("start-NoSectionNumber-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNt("end-Number-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNt("start-Number-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
			fnGetNt("end-Section-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
			fnGetNt("start-Section-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("section-table"));
			fnGetNt("SectionWord-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
			fnGetNt("end-Canon-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
			fnGetNt("start-Canon-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("canon-table"));
			fnGetNt("CanonWord-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("title-table"));
			fnGetNt("Title-default").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("semicolon-ws"));
			// list-separator has two alternatives, semicolon-ws and comma-ws. It is referenced
			// only by the list branches that Enhanced mode leaves out.
			fnGetNt("list-separator").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("comma-ws"));
			fnGetNt("list-separator").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("dash"));
			// range-separator is the dash rule alone. Every range alternative below starts with
			// it.
			fnGetNt("range-separator").AddProduction(masterProd);

			// X-Y-separator
			masterProd = CreateProduction(
				fnGetElement("ws"));
			// Separators between a number and the next lower number are whitespace, colon, period
			// or comma-plus-space. So 12:3, 12.3, 12 3 and 12, 3 all step from canon to section.
			fnGetNt("X-Y-separator").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("colon"));
			fnGetNt("X-Y-separator").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("period"));
			fnGetNt("X-Y-separator").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("comma-ws"));
			fnGetNt("X-Y-separator").AddProduction(masterProd);

			// XWord-Y-separator
			masterProd = CreateProduction(
				fnGetElement("optional-ws"));
			// The only separator between a word and its number is optional whitespace.
			fnGetNt("XWord-Y-separator").AddProduction(masterProd);

			// X-YWord-separator
			masterProd = CreateProduction(
				fnGetElement("ws"));
			// Between a title word and the canon after it, only whitespace or comma-plus-space is
			// allowed. Both require at least one whitespace, which the word-to-number separator
			// does not.
			fnGetNt("X-YWord-separator").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("comma-ws"));
			fnGetNt("X-YWord-separator").AddProduction(masterProd);

			// internal-anchored-ending
			masterProd = CreateProduction(
				fnGetElement("SectionWord-ending"));
			// Anchored forms begin with a table word. Section and canon words make internal
			// anchors, title words make external ones, and both kinds are collected under
			// anchored-ending and anchored-range.
			fnGetNt("internal-anchored-ending").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("CanonWord-ending"));
			fnGetNt("internal-anchored-ending").AddProduction(masterProd);

			// internal-anchored-range
			masterProd = CreateProduction(
				fnGetElement("SectionWord-range"));
			fnGetNt("internal-anchored-range").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("CanonWord-range"));
			fnGetNt("internal-anchored-range").AddProduction(masterProd);

			// external-anchored-ending
			masterProd = CreateProduction(
				fnGetElement("Title-ending"));
			// Only a title word gives an external anchor. The same holds for
			// external-anchored-range below.
			fnGetNt("external-anchored-ending").AddProduction(masterProd);

			// external-anchored-range
			masterProd = CreateProduction(
				fnGetElement("Title-range"));
			fnGetNt("external-anchored-range").AddProduction(masterProd);

			// anchored-ending
			masterProd = CreateProduction(
				fnGetElement("internal-anchored-ending"));
			fnGetNt("anchored-ending").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("external-anchored-ending"));
			fnGetNt("anchored-ending").AddProduction(masterProd);

			// anchored-range
			masterProd = CreateProduction(
				fnGetElement("internal-anchored-range"));
			fnGetNt("anchored-range").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("external-anchored-range"));
			fnGetNt("anchored-range").AddProduction(masterProd);

			// next-NoSectionNumber
			masterProd = CreateProduction(
				fnGetElement("anchored-range"));
			// The next-* rules state what may follow a list separator at one level: either a fresh
			// anchored reference or another range of the same level.
			fnGetNt("next-NoSectionNumber").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("NoSectionNumber-range"));
			fnGetNt("next-NoSectionNumber").AddProduction(masterProd);

			// more-NoSectionNumber-ending
			if (parseType != ParseType.Enhanced)
			{
				// Outside Enhanced parsing, a list separator followed by a next item continues the
				// list. The item's result is passed through GrammarParsingResult.AsNext, the
				// transform that each list item in this grammar goes through.
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-NoSectionNumber").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-NoSectionNumber-ending").AddProduction(masterProd);
			}
			masterProd = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("more-NoSectionNumber-ending").AddProduction(masterProd);

			// NoSectionNumber-ending-cont
			masterProd = CreateProduction(
				fnGetElement("more-NoSectionNumber-ending").AsOptional(GrammarParsingResult.Empty));
			// The *-ending-cont and *-cont wrappers make the matching more-* rule optional, so a
			// reference may stop after its last number.
			fnGetNt("NoSectionNumber-ending-cont").AddProduction(masterProd);

			// NoSectionNumber-default-ending-cont
			masterProd = CreateProduction(
				fnGetElement("NoSectionNumber-ending-cont"));
			fnGetNt("NoSectionNumber-default-ending-cont").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("NumberWord-ending-asc"));
			fnGetNt("NoSectionNumber-default-ending-cont").AddProduction(masterProd);

			// desc-from-NoSectionNumber-ending
			masterProd = CreateProduction(
				fnGetElement("end-Canon-default"),
				fnGetElement("X-Y-separator"));
			// The desc-from-* rules consume the higher levels written before the current one, here
			// an end canon and its separator. On the end side of a range, this lets the higher
			// level be restated.
			fnGetNt("desc-from-NoSectionNumber-ending").AddProduction(masterProd);

			// NoSectionNumber-ending-asc
			masterProd = CreateProduction(
				fnGetElement("end-NoSectionNumber-default"),
				fnGetElement("NoSectionNumber-default-ending-cont"));
			// The ascending end form takes the end number and then either stops, continues the
			// list, or descends to a number word.
			fnGetNt("NoSectionNumber-ending-asc").AddProduction(masterProd);

			// NoSectionNumber-ending
			masterProd = CreateProduction(
				fnGetElement("anchored-ending"));
			// A range that ends at an unsectioned number has three forms: an anchored reference, a
			// bare end number with an optional list continuation, or a restated canon followed by
			// the ascending end form.
			fnGetNt("NoSectionNumber-ending").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("end-NoSectionNumber-default"),
				fnGetElement("more-NoSectionNumber-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("NoSectionNumber-ending").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("desc-from-NoSectionNumber-ending"),
				fnGetElement("NoSectionNumber-ending-asc"));
			fnGetNt("NoSectionNumber-ending").AddProduction(masterProd);

			// more-NoSectionNumber
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-NoSectionNumber").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-NoSectionNumber").AddProduction(masterProd);
			}
			// A range that starts at an unsectioned number may end at an anchored reference,
			// another unsectioned number or a section. Each of these end forms fills field2.
			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending"));
			fnGetNt("more-NoSectionNumber").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("NoSectionNumber-ending"));
			fnGetNt("more-NoSectionNumber").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Section-ending"));
			fnGetNt("more-NoSectionNumber").AddProduction(masterProd);


			// NoSectionNumber-cont
			masterProd = CreateProduction(
				fnGetElement("more-NoSectionNumber").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("NoSectionNumber-cont").AddProduction(masterProd);

			// NoSectionNumber-default-cont
			masterProd = CreateProduction(
				fnGetElement("NoSectionNumber-cont"));
			fnGetNt("NoSectionNumber-default-cont").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("NumberWord-asc"));
			fnGetNt("NoSectionNumber-default-cont").AddProduction(masterProd);

			// desc-from-NoSectionNumber
			masterProd = CreateProduction(
				fnGetElement("start-Canon-default"),
				fnGetElement("X-Y-separator"));
			// On the start side, the only higher level above an unsectioned number is a canon plus
			// its separator.
			fnGetNt("desc-from-NoSectionNumber").AddProduction(masterProd);

			// NoSectionNumber-asc
			masterProd = CreateProduction(
				fnGetElement("start-NoSectionNumber-default"),
				fnGetElement("NoSectionNumber-default-cont"));
			fnGetNt("NoSectionNumber-asc").AddProduction(masterProd);
			

			// NoSectionNumber-range
			masterProd = CreateProduction(
				fnGetElement("start-NoSectionNumber-default"),
				fnGetElement("more-NoSectionNumber").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("NoSectionNumber-range").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("desc-from-NoSectionNumber"),
				fnGetElement("NoSectionNumber-asc"));
			fnGetNt("NoSectionNumber-range").AddProduction(masterProd);

			// next-NumberWord
			masterProd = CreateProduction(
				fnGetElement("anchored-range"));
			// After a list separator, a number-word item is either an anchored reference or
			// another NumberWord-range.
			fnGetNt("next-NumberWord").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("NumberWord-range"));
			fnGetNt("next-NumberWord").AddProduction(masterProd);

			// more-NumberWord-ending
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-NumberWord").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-NumberWord-ending").AddProduction(masterProd);
			}
			masterProd = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("more-NumberWord-ending").AddProduction(masterProd);

			// NumberWord-ending-cont
			masterProd = CreateProduction(
				fnGetElement("more-NumberWord-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("NumberWord-ending-cont").AddProduction(masterProd);

			// NumberWord-default-ending-cont
			masterProd = CreateProduction(
				fnGetElement("NumberWord-ending-cont"));
			fnGetNt("NumberWord-default-ending-cont").AddProduction(masterProd);

			// desc-from-NumberWord-ending
			masterProd = CreateProduction(
				fnGetElement("desc-from-NoSectionNumber-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-NoSectionNumber-default"),
				fnGetElement("XWord-Y-separator"));
			fnGetNt("desc-from-NumberWord-ending").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("desc-from-Number-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Number-default"),
				fnGetElement("XWord-Y-separator"));
			fnGetNt("desc-from-NumberWord-ending").AddProduction(masterProd);

			// NumberWord-ending-asc
			masterProd = CreateProduction(
				fnGetElement("NumberWord-default"),
				fnGetElement("NumberWord-default-ending-cont"));
			fnGetNt("NumberWord-ending-asc").AddProduction(masterProd);

			// NumberWord-ending
			masterProd = CreateProduction(
				fnGetElement("anchored-ending"));
			fnGetNt("NumberWord-ending").AddProduction(masterProd);

			// The number word itself is required in the non-anchored form; the digits in front of
			// it are optional.
			masterProd = CreateProduction(
				fnGetElement("desc-from-NumberWord-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("NumberWord-ending-asc"));
			fnGetNt("NumberWord-ending").AddProduction(masterProd);

			// more-NumberWord
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-NumberWord").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-NumberWord").AddProduction(masterProd);
			}
			// A range of number words ends at an anchored reference or at another number-word
			// ending. In Enhanced mode these two are the only alternatives.
			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending"));
			fnGetNt("more-NumberWord").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("NumberWord-ending"));
			fnGetNt("more-NumberWord").AddProduction(masterProd);

			// NumberWord-cont
			masterProd = CreateProduction(
				fnGetElement("more-NumberWord").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("NumberWord-cont").AddProduction(masterProd);

			// NumberWord-default-cont
			masterProd = CreateProduction(
				fnGetElement("NumberWord-cont"));
			fnGetNt("NumberWord-default-cont").AddProduction(masterProd);

			// desc-from-NumberWord
			masterProd = CreateProduction(
				fnGetElement("desc-from-NoSectionNumber").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-NoSectionNumber-default"),
				fnGetElement("XWord-Y-separator"));
			// Start-side twin of desc-from-NumberWord-ending. Each alternative ends with optional
			// whitespace before the word.
			fnGetNt("desc-from-NumberWord").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("desc-from-Number").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Number-default"),
				fnGetElement("XWord-Y-separator"));
			fnGetNt("desc-from-NumberWord").AddProduction(masterProd);

			// NumberWord-asc
			masterProd = CreateProduction(
				fnGetElement("NumberWord-default"),
				fnGetElement("NumberWord-default-cont"));
			fnGetNt("NumberWord-asc").AddProduction(masterProd);

			// NumberWord-range
			masterProd = CreateProduction(
				fnGetElement("desc-from-NumberWord").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("NumberWord-asc"));
			// NumberWord-range is an optional digit prefix followed by the ascending word form.
			// next-NumberWord uses it for list items.
			fnGetNt("NumberWord-range").AddProduction(masterProd);

			// next-Number
			masterProd = CreateProduction(
				fnGetElement("anchored-range"));
			// After a list separator, a Number item is either an anchored reference or another
			// Number-range.
			fnGetNt("next-Number").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("Number-range"));
			fnGetNt("next-Number").AddProduction(masterProd);

			// more-Number-ending
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Number").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-Number-ending").AddProduction(masterProd);
			}
			masterProd = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("more-Number-ending").AddProduction(masterProd);

			// Number-ending-cont
			masterProd = CreateProduction(
				fnGetElement("more-Number-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("Number-ending-cont").AddProduction(masterProd);

			// Number-default-ending-cont
			masterProd = CreateProduction(
				fnGetElement("Number-ending-cont"));
			fnGetNt("Number-default-ending-cont").AddProduction(masterProd);

			// After an end number, the reference may stop, continue the list, or descend to a
			// number word through optional whitespace.
			masterProd = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("NumberWord-ending-asc"));
			fnGetNt("Number-default-ending-cont").AddProduction(masterProd);

			// desc-some-from-Number-ending
			masterProd = CreateProduction(
				fnGetElement("end-Section-default"),
				fnGetElement("X-Y-separator"));
			// desc-some takes only the section before a number, while desc-all takes the canon and
			// the section. Number-ending pairs desc-some with a bare end number and desc-all with
			// the ascending form.
			fnGetNt("desc-some-from-Number-ending").AddProduction(masterProd);

			// desc-all-from-Number-ending
			masterProd = CreateProduction(
				fnGetElement("desc-from-Section-ending"),
				fnGetElement("end-Section-default"),
				fnGetElement("X-Y-separator"));
			// desc-all requires desc-from-Section-ending, so this form only matches when a canon
			// is written.
			fnGetNt("desc-all-from-Number-ending").AddProduction(masterProd);

			// desc-from-Number-ending
			masterProd = CreateProduction(
				fnGetElement("desc-from-Section-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Section-default"),
				fnGetElement("X-Y-separator"));
			// Same sequence as desc-all but with the canon optional. The number-word rules use it,
			// so they accept either depth of prefix.
			fnGetNt("desc-from-Number-ending").AddProduction(masterProd);

			// Number-ending-asc
			masterProd = CreateProduction(
				fnGetElement("end-Number-default"),
				fnGetElement("Number-default-ending-cont"));
			fnGetNt("Number-ending-asc").AddProduction(masterProd);

			// Number-ending
			masterProd = CreateProduction(
				fnGetElement("anchored-ending"));
			fnGetNt("Number-ending").AddProduction(masterProd);

			// Example: in 3.4-6, handled by Number-range and then this rule, 3 becomes
			// start-field2, 4 becomes start-field3, and 6 after the dash becomes end-field3. No
			// end-field2 is written.
			masterProd = CreateProduction(
				fnGetElement("desc-some-from-Number-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Number-default"),
				fnGetElement("more-Number-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("Number-ending").AddProduction(masterProd);

			// With a restated canon and section, the end number is read through Number-ending-asc,
			// which can also descend to a number word.
			masterProd = CreateProduction(
				fnGetElement("desc-all-from-Number-ending"),
				fnGetElement("Number-ending-asc"));
			fnGetNt("Number-ending").AddProduction(masterProd);

			// more-Number
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Number").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-Number").AddProduction(masterProd);
			}
			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending"));
			fnGetNt("more-Number").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Number-ending"));
			// A range of numbers ends at an anchored reference or at another Number-ending. A
			// Section-ending is not among the choices.
			fnGetNt("more-Number").AddProduction(masterProd);

			// Number-cont
			masterProd = CreateProduction(
				fnGetElement("more-Number").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("Number-cont").AddProduction(masterProd);

			// Number-default-cont
			masterProd = CreateProduction(
				fnGetElement("Number-cont"));
			fnGetNt("Number-default-cont").AddProduction(masterProd);
			
			// The second alternative lets a start number descend to a number word, through
			// optional whitespace.
			masterProd = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("NumberWord-asc"));
			fnGetNt("Number-default-cont").AddProduction(masterProd);

			// desc-some-from-Number
			masterProd = CreateProduction(
				fnGetElement("start-Section-default"),
				fnGetElement("X-Y-separator"));
			// Start-side twins of the desc-some and desc-all rules above, built on
			// start-Section-default and desc-from-Section.
			fnGetNt("desc-some-from-Number").AddProduction(masterProd);

			// desc-all-from-Number
			masterProd = CreateProduction(
				fnGetElement("desc-from-Section"),
				fnGetElement("start-Section-default"),
				fnGetElement("X-Y-separator"));
			fnGetNt("desc-all-from-Number").AddProduction(masterProd);

			// desc-from-Number
			masterProd = CreateProduction(
				fnGetElement("desc-from-Section").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Section-default"),
				fnGetElement("X-Y-separator"));
			fnGetNt("desc-from-Number").AddProduction(masterProd);

			// Number-asc
			masterProd = CreateProduction(
				fnGetElement("start-Number-default"),
				fnGetElement("Number-default-cont"));
			fnGetNt("Number-asc").AddProduction(masterProd);

			// Number-range
			masterProd = CreateProduction(
				fnGetElement("desc-some-from-Number").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Number-default"),
				fnGetElement("more-Number").AsOptional(GrammarParsingResult.Empty));
			// The bare form allows at most a section before the number and never descends further.
			// The desc-all form below requires both canon and section.
			fnGetNt("Number-range").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("desc-all-from-Number"),
				fnGetElement("Number-asc"));
			fnGetNt("Number-range").AddProduction(masterProd);

			// next-Section
			masterProd = CreateProduction(
				fnGetElement("anchored-range"));
			// After a list separator, a Section item is either an anchored reference or another
			// Section-range.
			fnGetNt("next-Section").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("Section-range"));
			fnGetNt("next-Section").AddProduction(masterProd);

			// more-Section-ending
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-Section-ending").AddProduction(masterProd);
			}
			masterProd = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("more-Section-ending").AddProduction(masterProd);

			// Section-ending-cont
			masterProd = CreateProduction(
				fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("Section-ending-cont").AddProduction(masterProd);

			// Section-default-ending-cont
			masterProd = CreateProduction(
				fnGetElement("Section-ending-cont"));
			fnGetNt("Section-default-ending-cont").AddProduction(masterProd);

			// After an end section, an X-Y separator and an end number can follow. For example, in
			// 12:3.2-4.5 the 4.5 part fills end-field2 and end-field3.
			masterProd = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Number-ending-asc"));
			fnGetNt("Section-default-ending-cont").AddProduction(masterProd);
			
			// desc-from-Section-ending
			masterProd = CreateProduction(
				fnGetElement("end-Canon-default"),
				fnGetElement("X-Y-separator"));
			// Lets the end side restate the canon. In 12:3-12:5 the second 12 goes to end-field1
			// and 5 to end-field2, through Section-ending-asc.
			fnGetNt("desc-from-Section-ending").AddProduction(masterProd);

			// Section-ending-asc
			masterProd = CreateProduction(
				fnGetElement("end-Section-default"),
				fnGetElement("Section-default-ending-cont"));
			fnGetNt("Section-ending-asc").AddProduction(masterProd);

			// Section-ending
			masterProd = CreateProduction(
				fnGetElement("anchored-ending"));
			fnGetNt("Section-ending").AddProduction(masterProd);

			// A bare end section may be followed by a list continuation. Only the canon-prefixed
			// form can descend to a number.
			masterProd = CreateProduction(
				fnGetElement("end-Section-default"),
				fnGetElement("more-Section-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("Section-ending").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("desc-from-Section-ending"),
				fnGetElement("Section-ending-asc"));
			fnGetNt("Section-ending").AddProduction(masterProd);

			// more-Section
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Section").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-Section").AddProduction(masterProd);
			}
			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending"));
			fnGetNt("more-Section").AddProduction(masterProd);

			// A range of sections may end at an unsectioned number as well as at a section, since
			// both forms end in field2.
			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("NoSectionNumber-ending"));
			fnGetNt("more-Section").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Section-ending"));
			fnGetNt("more-Section").AddProduction(masterProd);

			// Section-cont
			masterProd = CreateProduction(
				fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("Section-cont").AddProduction(masterProd);

			// Section-default-cont
			masterProd = CreateProduction(
				fnGetElement("Section-cont"));
			fnGetNt("Section-default-cont").AddProduction(masterProd);

			// Descent from a section to a number. 12:3.4 yields field1 = 12, field2 = 3 and field3
			// = 4.
			masterProd = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Number-asc"));
			fnGetNt("Section-default-cont").AddProduction(masterProd);

			// desc-from-Section
			masterProd = CreateProduction(
				fnGetElement("start-Canon-default"),
				fnGetElement("X-Y-separator"));
			fnGetNt("desc-from-Section").AddProduction(masterProd);

			// Section-asc
			masterProd = CreateProduction(
				fnGetElement("start-Section-default"),
				fnGetElement("Section-default-cont"));
			fnGetNt("Section-asc").AddProduction(masterProd);
			
			// Section-range
			masterProd = CreateProduction(
				fnGetElement("start-Section-default"),
				fnGetElement("more-Section").AsOptional(GrammarParsingResult.Empty));
			// The bare section form can only continue with a list or range. Descent to a number
			// needs the canon-prefixed form below.
			fnGetNt("Section-range").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("desc-from-Section"),
				fnGetElement("Section-asc"));
			fnGetNt("Section-range").AddProduction(masterProd);

			// SectionWord-default-ending-cont
			masterProd = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Section-ending-asc"));
			// A section word must be followed, after optional whitespace, by a section ending. No
			// rule here stops at the word alone.
			fnGetNt("SectionWord-default-ending-cont").AddProduction(masterProd);

			// desc-from-SectionWord-ending
			masterProd = CreateProduction(
				fnGetElement("end-Canon-default"),
				fnGetElement("X-Y-separator"));
			// A canon may come before the section word, so a canon number, a separator, then the
			// section word all form one ending.
			fnGetNt("desc-from-SectionWord-ending").AddProduction(masterProd);

			// SectionWord-ending-asc
			masterProd = CreateProduction(
				fnGetElement("SectionWord-default"),
				fnGetElement("SectionWord-default-ending-cont"));
			fnGetNt("SectionWord-ending-asc").AddProduction(masterProd);

			// SectionWord-ending
			masterProd = CreateProduction(
				fnGetElement("desc-from-SectionWord-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SectionWord-ending-asc"));
			// The canon prefix is optional, but the section word and its number are required.
			fnGetNt("SectionWord-ending").AddProduction(masterProd);

			// SectionWord-default-cont
			masterProd = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Section-asc"));
			// On the start side too, the section word leads straight into Section-asc, so further
			// descent to a number stays possible.
			fnGetNt("SectionWord-default-cont").AddProduction(masterProd);

			// desc-from-SectionWord
			masterProd = CreateProduction(
				fnGetElement("start-Canon-default"),
				fnGetElement("X-Y-separator"));
			fnGetNt("desc-from-SectionWord").AddProduction(masterProd);

			// SectionWord-asc
			masterProd = CreateProduction(
				fnGetElement("SectionWord-default"),
				fnGetElement("SectionWord-default-cont"));
			// SectionWord-asc has only this one form: the word, then the separator and an
			// ascending section.
			fnGetNt("SectionWord-asc").AddProduction(masterProd);

			// SectionWord-range
			masterProd = CreateProduction(
				fnGetElement("desc-from-SectionWord").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("SectionWord-asc"));
			// internal-anchored-range and parse-level1-anchors both use SectionWord-range.
			fnGetNt("SectionWord-range").AddProduction(masterProd);

			// next-Canon
			masterProd = CreateProduction(
				fnGetElement("anchored-range"));
			// After a list separator, a canon item is either an anchored reference or another
			// Canon-range.
			fnGetNt("next-Canon").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("Canon-range"));
			fnGetNt("next-Canon").AddProduction(masterProd);
			
			// more-Canon-ending
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Canon").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-Canon-ending").AddProduction(masterProd);
			}
			masterProd = CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("more-Canon-ending").AddProduction(masterProd);

			// Canon-ending-cont
			masterProd = CreateProduction(
				fnGetElement("more-Canon-ending").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("Canon-ending-cont").AddProduction(masterProd);

			// Canon-default-ending-cont
			masterProd = CreateProduction(
				fnGetElement("Canon-ending-cont"));
			fnGetNt("Canon-default-ending-cont").AddProduction(masterProd);

			// After an end canon, the reference may descend to an unsectioned number, a section,
			// or a section word. Which of these applies is left to what follows the separator.
			masterProd = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("NoSectionNumber-ending-asc"));
			fnGetNt("Canon-default-ending-cont").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Section-ending-asc"));
			fnGetNt("Canon-default-ending-cont").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("SectionWord-ending-asc"));
			fnGetNt("Canon-default-ending-cont").AddProduction(masterProd);

			// Canon-ending-asc
			masterProd = CreateProduction(
				fnGetElement("end-Canon-default"),
				fnGetElement("Canon-default-ending-cont"));
			fnGetNt("Canon-ending-asc").AddProduction(masterProd);

			// Canon-ending
			masterProd = CreateProduction(
				fnGetElement("Canon-ending-asc"));
			// Canon is the top digit level, so there is no desc-from form and the ending is only
			// the ascending one.
			fnGetNt("Canon-ending").AddProduction(masterProd);

			// more-Canon
			if (parseType != ParseType.Enhanced)
			{
				masterProd = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Canon").Transform(GrammarParsingResult.AsNext));
				fnGetNt("more-Canon").AddProduction(masterProd);
			}
			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending"));
			fnGetNt("more-Canon").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Canon-ending"));
			// A range of canons ends at an anchored reference or at another Canon-ending.
			fnGetNt("more-Canon").AddProduction(masterProd);

			// Canon-cont
			masterProd = CreateProduction(
				fnGetElement("more-Canon").AsOptional(GrammarParsingResult.Empty));
			fnGetNt("Canon-cont").AddProduction(masterProd);

			// Canon-default-cont
			masterProd = CreateProduction(
				fnGetElement("Canon-cont"));
			fnGetNt("Canon-default-cont").AddProduction(masterProd);

			// The start side offers the same three descents as Canon-default-ending-cont, next to
			// the plain continuation.
			masterProd = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("NoSectionNumber-asc"));
			fnGetNt("Canon-default-cont").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Section-asc"));
			fnGetNt("Canon-default-cont").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("SectionWord-asc"));
			fnGetNt("Canon-default-cont").AddProduction(masterProd);

			// Canon-asc
			masterProd = CreateProduction(
				fnGetElement("start-Canon-default"),
				fnGetElement("Canon-default-cont"));
			fnGetNt("Canon-asc").AddProduction(masterProd);

			// Canon-range
			masterProd = CreateProduction(
				fnGetElement("Canon-asc"));
			// Canon-range is just Canon-asc, so every canon range starts with a start canon
			// number.
			fnGetNt("Canon-range").AddProduction(masterProd);

			// CanonWord-default-ending-cont
			masterProd = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Canon-ending-asc"));
			// A canon word leads, through optional whitespace, into an ascending canon ending.
			fnGetNt("CanonWord-default-ending-cont").AddProduction(masterProd);

			// CanonWord-ending-asc
			masterProd = CreateProduction(
				fnGetElement("CanonWord-default"),
				fnGetElement("CanonWord-default-ending-cont"));
			fnGetNt("CanonWord-ending-asc").AddProduction(masterProd);

			// CanonWord-ending
			masterProd = CreateProduction(
				fnGetElement("CanonWord-ending-asc"));
			fnGetNt("CanonWord-ending").AddProduction(masterProd);

			// CanonWord-default-cont
			masterProd = CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Canon-asc"));
			fnGetNt("CanonWord-default-cont").AddProduction(masterProd);

			// CanonWord-asc
			masterProd = CreateProduction(
				fnGetElement("CanonWord-default"),
				fnGetElement("CanonWord-default-cont"));
			// On the start side, the canon word leads straight into Canon-asc. No rule here stops
			// at the word alone.
			fnGetNt("CanonWord-asc").AddProduction(masterProd);

			// CanonWord-range
			masterProd = CreateProduction(
				fnGetElement("CanonWord-asc"));
			fnGetNt("CanonWord-range").AddProduction(masterProd);

			// Title-default-ending-cont
			masterProd = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Canon-ending-asc"));
			// A title word must be followed by a canon or a canon word, through whitespace or
			// comma-plus-space. No rule here stops at the title alone.
			fnGetNt("Title-default-ending-cont").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("CanonWord-ending-asc"));
			fnGetNt("Title-default-ending-cont").AddProduction(masterProd);

			// Title-ending-asc
			masterProd = CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-ending-cont"));
			fnGetNt("Title-ending-asc").AddProduction(masterProd);

			// Title-ending
			masterProd = CreateProduction(
				fnGetElement("Title-ending-asc"));
			fnGetNt("Title-ending").AddProduction(masterProd);

			// Title-default-cont
			masterProd = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Canon-asc"));
			fnGetNt("Title-default-cont").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("CanonWord-asc"));
			fnGetNt("Title-default-cont").AddProduction(masterProd);

			// Title-asc
			masterProd = CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-cont"));
			fnGetNt("Title-asc").AddProduction(masterProd);

			// Title-range
			masterProd = CreateProduction(
				fnGetElement("Title-asc"));
			// Title-range reaches the entry rules only through external-anchored-range.
			fnGetNt("Title-range").AddProduction(masterProd);

			// detect
			masterProd = CreateProduction(
					parseType, 80, 80, null,
					fnGetElement("Canon-range")); // Not a typo
			// This CreateProduction overload takes parseType and two 80 arguments and may return
			// null, and only a non-null result is added. The external-anchored-range alternative
			// below is added unconditionally, so detect always has at least that one.
			if (masterProd != null)
				fnGetNt("detect").AddProduction(masterProd);
			masterProd = CreateProduction(
					parseType, 80, 80, null,
					fnGetElement("CanonWord-range")); // Not a typo
			if (masterProd != null)
				fnGetNt("detect").AddProduction(masterProd);
			masterProd = CreateProduction(
				fnGetElement("external-anchored-range"));
			fnGetNt("detect").AddProduction(masterProd);

			// parse-none
			masterProd = CreateProduction(
				fnGetElement("detect"));
			// parse-none accepts exactly what detect accepts.
			fnGetNt("parse-none").AddProduction(masterProd);

			// parse-data-type
			masterProd = CreateProduction(
				fnGetElement("external-anchored-range"));
			// parse-data-type accepts title-anchored ranges, bare canon ranges and canon-word
			// ranges.
			fnGetNt("parse-data-type").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("Canon-range"));
			fnGetNt("parse-data-type").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("CanonWord-range"));
			fnGetNt("parse-data-type").AddProduction(masterProd);

			// parse-level0-anchors
			masterProd = CreateProduction(
				fnGetElement("external-anchored-range"));
			// The levels build up. Each parse-levelN-anchors includes the level before it, and
			// parse-levelN adds the unanchored ranges that start at depth N. parse-level0 accepts
			// anchored forms only.
			fnGetNt("parse-level0-anchors").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("CanonWord-range"));
			fnGetNt("parse-level0-anchors").AddProduction(masterProd);

			// parse-level0
			masterProd = CreateProduction(
				fnGetElement("parse-level0-anchors"));
			fnGetNt("parse-level0").AddProduction(masterProd);

			// parse-level1-anchors
			masterProd = CreateProduction(
				fnGetElement("parse-level0-anchors"));
			fnGetNt("parse-level1-anchors").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("SectionWord-range"));
			// Section-word ranges join the anchors at level 1 and are carried into levels 2 and 3
			// through the anchor chain.
			fnGetNt("parse-level1-anchors").AddProduction(masterProd);

			// parse-level1
			masterProd = CreateProduction(
				fnGetElement("parse-level1-anchors"));
			fnGetNt("parse-level1").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("Canon-range"));
			// A bare Canon-range is added only at level 1. parse-level2 and parse-level3 take the
			// anchors, not this alternative.
			fnGetNt("parse-level1").AddProduction(masterProd);

			// parse-level2-anchors
			masterProd = CreateProduction(
				fnGetElement("parse-level1-anchors"));
			fnGetNt("parse-level2-anchors").AddProduction(masterProd);

			// parse-level2
			masterProd = CreateProduction(
				fnGetElement("parse-level2-anchors"));
			fnGetNt("parse-level2").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("NoSectionNumber-range"));
			// Level 2 adds both field2 forms, unsectioned numbers and sections.
			fnGetNt("parse-level2").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("Section-range"));
			fnGetNt("parse-level2").AddProduction(masterProd);

			// parse-level3-anchors
			masterProd = CreateProduction(
				fnGetElement("parse-level2-anchors"));
			fnGetNt("parse-level3-anchors").AddProduction(masterProd);

			// parse-level3
			masterProd = CreateProduction(
				fnGetElement("parse-level3-anchors"));
			fnGetNt("parse-level3").AddProduction(masterProd);

			masterProd = CreateProduction(
				fnGetElement("Number-range"));
			// Level 3 adds Number-range, whose bare form may carry a section prefix.
			fnGetNt("parse-level3").AddProduction(masterProd);

			// Returns the whole dictionary, primitives and nonterminals together. Entry names such
			// as detect, parse-data-type and parse-level3 are looked up from it by key.
			return dictElements;
		}
	}
}
