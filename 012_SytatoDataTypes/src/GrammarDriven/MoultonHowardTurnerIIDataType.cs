/*
 * Defines a single-field reference format by building a named grammar for each culture and parse
 * type. GenerateGrammar fills one dictionary of elements in stages: reusable pieces from the base
 * class (whitespace and number styles), then separators, then a numeric field tagged as the start
 * or end of a range, then ranges joined by a dash, then semicolon-separated sequences chained
 * through AsNext. Nonterminals are created the first time their name is looked up, so a rule can
 * refer to one whose productions are added later, which the recursive sequence rules rely on.
 * Create builds an instance and runs Initialize before handing it out.
 */
namespace Sytato.DataTypes.GrammarDriven
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text.RegularExpressions;
	using Sytato.Globalization;
	using Sytato.DataTypes;
	using Sytato.Utility.With;
	using Sytato.Utility;
	using Sytato.DataTypes.Grammar;

	/// <summary>
	/// A grammar-driven data type whose only field is an arabic number, written alone, as a range,
	/// or after the type's own name.
	/// </summary>
	public sealed class MoultonHowardTurnerIIDataType : GrammarDrivenDataTypeBase
	{
		public MoultonHowardTurnerIIDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// The start of a range is held only in start-field1, which the grammar below fills by
		/// tagging an arabic number with AsField.
		/// </summary>
		protected override string[] StartHierarchy { get { return new[] { "start-field1" }; } }

		/// <summary>
		/// The end of a range is held only in end-field1, filled the same way after a dash.
		/// </summary>
		protected override string[] EndHierarchy { get { return new[] { "end-field1" }; } }

		/// <summary>
		/// Names the start and end fields together; each is produced by its own arabic rule below,
		/// one for each end of a range.
		/// </summary>
		protected override string[] LinkedFields { get { return new[] { "start-field1", "end-field1" }; } }

		/// <summary>
		/// Builds the instance and runs Initialize on it before returning, so callers receive an
		/// initialized object.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var ret = new MoultonHowardTurnerIIDataType(strName);
			ret.Initialize();
			return ret;
		}

		protected override Dictionary<String, IProductionElement<String, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			// Every grammar element, keyed by name, ends up here and is the method's result; names
			// used below must match these keys exactly.
			var dictElements = new Dictionary<String, IProductionElement<String, GrammarParsingResult>>();

			// Looks up an element by name, creating an empty NonTerminal the first time a name is
			// seen, so rules can be referenced before their productions are added.
			var fnGetElement = (Func<String, IProductionElement<String, GrammarParsingResult>>)
				((str) =>
				{
					return dictElements.GetOrAddValue(str,
						() =>
						{
							return (
								new NonTerminal<String, GrammarParsingResult>(str));
						});
				});
			// Casts the looked-up element to NonTerminal; for a name already bound to another
			// element type the cast gives null, so this is only called with names the grammar
			// itself defines.
			var fnGetNonTerminal = (Func<String, NonTerminal<String, GrammarParsingResult>>)
				((str) =>
				{
					return fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;
				});
			// Base-class elements are registered with Add, which throws on a duplicate key, so
			// these must come before any fnGetElement call that would create the same name.
			var ws = Whitespace;
			dictElements.Add("ws", ws);
			var upperRoman = UpperRomanNumber;
			dictElements.Add("upper-roman", upperRoman);
			var lowerRoman = LowerRomanNumber;
			dictElements.Add("lower-roman", lowerRoman);
			var arabic = ArabicNumber;
			dictElements.Add("arabic", arabic);
			var upperLetter = UpperLetterNumber;
			dictElements.Add("upper-letter", upperLetter);
			var lowerLetter = LowerLetterNumber;
			dictElements.Add("lower-letter", lowerLetter);
			// A thousands-grouped number: one or two digits, a comma matched for the culture, then
			// three digits. The value is the first part times 1000 plus the third, so "12,345"
			// gives 12 * 1000 + 345 = 12345, and Original joins the three pieces back into
			// "12,345".
			var longArabic = new NonTerminal<String, GrammarParsingResult>("long-arabic").With(
				(nonTerminal) =>
				{
					nonTerminal.AddProduction(
						new Production<String, GrammarParsingResult>(
							(list) =>
							{
								return new GrammarParsingResult(
									list.Aggregate("", (str, result) => str + result.Original))
								{
									NumberStyle = NumberStyle.Arabic,
									NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
								};
							},
							new Terminal<String, GrammarParsingResult>(
								(str) => { return new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str), }; },
								(str) => { return Regex.IsMatch(str, @"[0-9]{1,2}"); }),
							MatchString(",", culture, parseType),
							new Terminal<String, GrammarParsingResult>(
								(str) => { return new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str), }; },
								(str) => { return Regex.IsMatch(str, @"[0-9]{3}"); }))
						);
				});
			dictElements.Add("long-arabic", longArabic);

			// Matches the type's own name as looked up with the "datatype-name" and "name" keys
			// for this culture and parse type.
			var datatypeName = ValuesFromTitleTable(culture, parseType, "datatype-name", "name");
			dictElements.Add("datatype-name", datatypeName);

			// Reused for each rule; every production is created and then appended to the
			// nonterminal it belongs to.
			Production<String, GrammarParsingResult> prod = null;

			// Semicolon with optional whitespace on both sides; each whitespace part yields
			// GrammarParsingResult.Empty when absent.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
						MatchString(";", culture, parseType),
						fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					});
			fnGetNonTerminal("semicolon").AddProduction(prod);
			// \p{Pd} matches any Unicode dash punctuation, so a hyphen, an en dash or an em dash
			// all separate a range.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
						MatchRegex(@"\p{Pd}"),
						fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					});
			fnGetNonTerminal("dash").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
						MatchString(".", culture, parseType),
						fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					});
			fnGetNonTerminal("period").AddProduction(prod);
			// The section sign takes optional whitespace only before it, unlike the other
			// separators, which allow it on both sides.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
						MatchString("§", culture, parseType),
					});
			fnGetNonTerminal("section").AddProduction(prod);
			// The comma must be followed by whitespace, since the trailing ws here is not made
			// optional.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
						MatchString(",", culture, parseType),
						fnGetElement("ws"),
					});
			fnGetNonTerminal("comma-ws").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("dash"),
					});
			fnGetNonTerminal("range-sep").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("semicolon"),
					});
			fnGetNonTerminal("seq-sep").AddProduction(prod);

			// name-sep has four alternatives: section sign, period, comma with space, or bare
			// whitespace.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("section"),
					});
			fnGetNonTerminal("name-sep").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("period"),
					});
			fnGetNonTerminal("name-sep").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("comma-ws"),
					});
			fnGetNonTerminal("name-sep").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("ws"),
					});
			fnGetNonTerminal("name-sep").AddProduction(prod);

			// Both ends of a range parse the same arabic number; the Transform tags each result
			// with the field it fills.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")),
					});
			fnGetNonTerminal("end-field1").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")),
					});
			fnGetNonTerminal("start-field1").AddProduction(prod);
			// A number with an optional separator before it and no type name.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("name-sep").AsOptional(GrammarParsingResult.Empty),
						fnGetElement("start-field1"),
					});
			fnGetNonTerminal("field1-point-prefix-not-first").AddProduction(prod);
			// A number after the type's name, e.g. the name, then " § ", then "12"; here the
			// separator is required.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("datatype-name"),
						fnGetElement("name-sep"),
						fnGetElement("start-field1"),
					});
			fnGetNonTerminal("field1-point-prefix-mht2").AddProduction(prod);
			// This overload also receives the parse type and further arguments and may return
			// null, in which case field1-point-prefix gets no production from here.
			prod = CreateProduction(
				parseType,
				60, 0, null,
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("name-sep").AsOptional(GrammarParsingResult.Empty),
						fnGetElement("start-field1"),
					});
			if (prod != null)
				fnGetNonTerminal("field1-point-prefix").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point-prefix-not-first"),
					});
			fnGetNonTerminal("field1-point-not-first").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point-prefix-mht2"),
					});
			fnGetNonTerminal("field1-point-mht2").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point-prefix"),
					});
			fnGetNonTerminal("field1-point").AddProduction(prod);

			// Each range form is either a single point or a point, a dash and an end number; e.g.
			// "12–15" yields start-field1 12 and end-field1 15.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point-not-first"),
					});
			fnGetNonTerminal("field1-range-not-first").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point-not-first"),
						fnGetElement("range-sep"),
						fnGetElement("end-field1"),
					});
			fnGetNonTerminal("field1-range-not-first").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point-mht2"),
					});
			fnGetNonTerminal("field1-range-mht2").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point-mht2"),
						fnGetElement("range-sep"),
						fnGetElement("end-field1"),
					});
			fnGetNonTerminal("field1-range-mht2").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point"),
					});
			fnGetNonTerminal("field1-range").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-point"),
						fnGetElement("range-sep"),
						fnGetElement("end-field1"),
					});
			fnGetNonTerminal("field1-range").AddProduction(prod);

			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-range-not-first"),
					});
			fnGetNonTerminal("sequences-not-first").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-range-mht2"),
					});
			fnGetNonTerminal("sequences-not-first").AddProduction(prod);
			// Continuation rules: after a range and a semicolon, the rest is parsed again as
			// sequences-not-first and marked with AsNext, so "3; 5-7" becomes one range followed
			// by a next result. They are left out for FastWithoutNext, where sequences-not-first
			// covers only a single range.
			if (parseType != ParseType.FastWithoutNext)
			{
				prod = CreateProduction(
					new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-range-not-first"),
						fnGetElement("seq-sep"),
						fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext),
					});
				fnGetNonTerminal("sequences-not-first").AddProduction(prod);
			}
			// Same continuation, but the first range carries the type's name.
			if (parseType != ParseType.FastWithoutNext)
			{
				prod = CreateProduction(
					new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-range-mht2"),
						fnGetElement("seq-sep"),
						fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext),
					});
				fnGetNonTerminal("sequences-not-first").AddProduction(prod);
			}
			// The top-level sequence may start with the named form or the plain form; every later
			// item after a semicolon uses sequences-not-first.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-range-mht2"),
					});
			fnGetNonTerminal("sequences").AddProduction(prod);
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-range"),
					});
			fnGetNonTerminal("sequences").AddProduction(prod);
			if (parseType != ParseType.FastWithoutNext)
			{
				prod = CreateProduction(
					new IProductionElement<String, GrammarParsingResult>[]
						{
							fnGetElement("field1-range-mht2"),
							fnGetElement("seq-sep"),
							fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext),
						});
				fnGetNonTerminal("sequences").AddProduction(prod);
			}
			if (parseType != ParseType.FastWithoutNext)
			{
				prod = CreateProduction(
					new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("field1-range"),
						fnGetElement("seq-sep"),
						fnGetElement("sequences-not-first").Transform(GrammarParsingResult.AsNext),
					});
				fnGetNonTerminal("sequences").AddProduction(prod);
			}

			// parse-level1 starts directly from sequences-not-first, while parse and the entry
			// points below it all lead to sequences.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("sequences-not-first"),
					});
			fnGetNonTerminal("parse-level1").AddProduction(prod);

			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("sequences"),
					});
			fnGetNonTerminal("parse").AddProduction(prod);

			// detect matches exactly what parse matches.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("parse"),
					});
			fnGetNonTerminal("detect").AddProduction(prod);

			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("parse"),
					});
			fnGetNonTerminal("parse-none").AddProduction(prod);
			// parse-data-type reaches parse through parse-none, so all three accept the same text.
			prod = CreateProduction(
				new IProductionElement<String, GrammarParsingResult>[]
					{
						fnGetElement("parse-none"),
					});
			fnGetNonTerminal("parse-data-type").AddProduction(prod);
			// Returns the whole dictionary, helper pieces included, not only the entry-point
			// rules.
			return dictElements;
		}
	}
}
