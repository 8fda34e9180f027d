/*
 * Builds, for a given culture and parse type, a grammar for hierarchical references and returns it
 * as a table of named elements. A reference has two tagged number levels and an untagged third
 * level, with optional words from three lookup tables as anchors. The numbers are joined by
 * separators, extended into ranges with a dash, and, outside Creation mode, into comma or
 * semicolon lists. Starting and ending numbers at the first two levels are tagged with the field
 * names listed by StartHierarchy and EndHierarchy. Nonterminals are created on demand by name, so
 * rules can refer to each other in any order, but the atom entries must be registered before any
 * lookup by name.
 */
namespace Sytato.DataTypes.GrammarDriven
{
	using System;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	using System.Linq;
	using Sytato.DataTypes.Grammar;
	using Sytato.Globalization;
	using Sytato.Utility.With;
    using Sytato.Utility;

	/// <summary>
	/// TdntDataType class
	/// </summary>
	public sealed class TdntDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// TdntDataType constructor
		/// </summary>
		public TdntDataType(string strName)
            : base(strName)
		{
		}

        /// <summary>
        /// Field names for the starting numbers, in nesting order: start-field1 comes from
        /// start-Volume-default and start-field2 from start-Page-default. The third-level number
        /// from line-default gets no field name.
        /// </summary>
        protected override string[] StartHierarchy
        {
            get
            {
                return new string[] { "start-field1", "start-field2" };
            }
        }

        /// <summary>
        /// The ending counterpart of StartHierarchy, for numbers after a range dash: end-field1 is
        /// set by end-Volume-default and end-field2 by end-Page-default.
        /// </summary>
        protected override string[] EndHierarchy
        {
            get
            {
                return new string[] { "end-field1", "end-field2" };
            }
        }

		/// <summary>
		/// TdntDataType static create method
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			TdntDataType TdntDT = new TdntDataType(strName);
			// Initialize runs on the new instance before Create returns it, so every instance
			// Create hands out has been through it.
			TdntDT.Initialize();
			return TdntDT;
		}

		/// <summary>
		/// Builds a fresh element table on each call. The culture and parse type are passed to the
		/// string matchers and the word tables, and parseType also decides whether the
		/// list-continuation productions are added.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Returns the element stored under a name, and on first use stores an empty
			// NonTerminal with that name. This lets a rule refer to a nonterminal, such as
			// desc-from-Page-ending, before that nonterminal's own productions are added further
			// down.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = 
				(str) => dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// The same lookup, cast to NonTerminal so productions can be added. The as-cast gives
			// null for an entry that is not a NonTerminal, so this helper is only for names not
			// taken by the atoms.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNT =
				(str) => fnGetElement(str) as NonTerminal<String, GrammarParsingResult>;

			// build the atoms
			dictElements.Add("ws", Whitespace);
			// Dictionary.Add throws on a key that already exists. For that reason these atoms, and
			// ws above, are added before any fnGetElement lookup of the same name could store a
			// placeholder under it.
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			// A group of one or two digits, a comma, and exactly three digits make up a single
			// number. For "12,345" the parts give 12 and 345, so NumericValue is 12 * 1000 + 345 =
			// 12345, and Original becomes "12,345" by joining each part's Original. The value
			// therefore runs from 0 to 99999.
			dictElements.Add("long-arabic",
				new NonTerminal<string, GrammarParsingResult>("long-arabic")
					.With(nonTerminal =>
							nonTerminal.AddProduction(
								// arabic-comma-arabic
								new Production<string, GrammarParsingResult>(
									list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
									{
										// list[1] is the comma match, so only indexes 0 and 2 feed
										// the value. Both digit terminals accept at most three
										// ASCII digits, so Int32.Parse only ever sees a short
										// digit string.
										NumberStyle = NumberStyle.Arabic,
										NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
									},
									new Terminal<string, GrammarParsingResult>(
										str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
										str => Regex.IsMatch(str, "^[0-9]{1,2}$")
									),
									MatchString(",", culture, parseType),
									new Terminal<string, GrammarParsingResult>(
										str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
										str => Regex.IsMatch(str, "^[0-9]{3}$")
									)
								)
							)
					)
			);

			// Three word tables come from ValuesFromTitleTable, each under its own key and with
			// its own last argument. They are the anchors for the Title, VolumeWord and PageWord
			// forms below.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			dictElements.Add("VolumeWord-table", ValuesFromTitleTable(culture, parseType, "VolumeWord-table", "volume"));
			dictElements.Add("PageWord-table", ValuesFromTitleTable(culture, parseType, "PageWord-table", "page"));

			// build the terminals
			fnGetNT("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			));

			// Like dash above, which matches one Unicode dash-punctuation character (\p{Pd}),
			// period and colon allow optional whitespace on both sides.
			fnGetNT("period").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			));

			fnGetNT("colon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			));

			// Unlike the separators above, semicolon and comma require whitespace after them. This
			// leaves a bare comma, as in "12,345", available to long-arabic.
			fnGetNT("semicolon-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")
			));

			fnGetNT("comma-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")
			));

			// The regex is anchored at both ends, so it takes exactly f or ff. An optional period
			// may follow. Page-terminator and Volume-terminator are built on this rule.
			fnGetNT("ff").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex("^ff?$"),
				MatchString(".", culture, parseType).AsOptional(GrammarParsingResult.Empty)
			));

			// Third-level numbers are plain arabic and, unlike the two outer levels, carry no
			// field name.
			fnGetNT("line-default").AddProduction(CreateProduction(
				fnGetElement("arabic")
			));

			// The page-level number may be long-arabic or plain arabic. Either form is tagged
			// end-field2 here, and start-field2 in the start rules below.
			fnGetNT("end-Page-default").AddProduction(CreateProduction(
				fnGetElement("long-arabic").Transform(GrammarParsingResult.AsField("end-field2"))
			));
			fnGetNT("end-Page-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2"))
			));

			fnGetNT("start-Page-default").AddProduction(CreateProduction(
				fnGetElement("long-arabic").Transform(GrammarParsingResult.AsField("start-field2"))
			));
            fnGetNT("start-Page-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2"))
			));

			fnGetNT("PageWord-default").AddProduction(CreateProduction(
				fnGetElement("PageWord-table")
			));

			// The volume-level number may be lower roman, upper roman or arabic. It is tagged
			// end-field1 here and start-field1 in the three start rules that follow.
			fnGetNT("end-Volume-default").AddProduction(CreateProduction(
				fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field1"))
			));
			fnGetNT("end-Volume-default").AddProduction(CreateProduction(
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field1"))
			));
			fnGetNT("end-Volume-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))
			));
			fnGetNT("start-Volume-default").AddProduction(CreateProduction(
				fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field1"))
			));
			fnGetNT("start-Volume-default").AddProduction(CreateProduction(
				fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field1"))
			));
			fnGetNT("start-Volume-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))
			));
			fnGetNT("VolumeWord-default").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-table")
			));

			fnGetNT("Title-default").AddProduction(CreateProduction(
				fnGetElement("Title-table")
			));

			// List items are split by a semicolon or a comma, each needing trailing whitespace.
			// Range ends are split by range-separator, which is only the dash rule.
			fnGetNT("list-separator").AddProduction(CreateProduction(
				fnGetElement("semicolon-ws")
			));
			fnGetNT("list-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")
			));
			fnGetNT("range-separator").AddProduction(CreateProduction(
				fnGetElement("dash")
			));

			fnGetNT("Page-line-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")
			));

			// Volume-Page-separator accepts bare whitespace, comma-ws, period or colon, so "II:
			// 45", "II. 45" and "II 45" all split a volume from a page. Page-line-separator above
			// accepts only comma-ws.
			fnGetNT("Volume-Page-separator").AddProduction(CreateProduction(
				fnGetElement("ws")
			));
			fnGetNT("Volume-Page-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")
			));
			fnGetNT("Volume-Page-separator").AddProduction(CreateProduction(
				fnGetElement("period")
			));
			fnGetNT("Volume-Page-separator").AddProduction(CreateProduction(
				fnGetElement("colon")
			));
			// After a table word, XWord-Y-separator needs whitespace. The X-YWord-separator below,
			// used before a table word, also accepts comma-ws.
			fnGetNT("XWord-Y-separator").AddProduction(CreateProduction(
				fnGetElement("ws")
			));
			fnGetNT("X-YWord-separator").AddProduction(CreateProduction(
				fnGetElement("ws")
			));
			fnGetNT("X-YWord-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")
			));

			// Ending and range word
			fnGetNT("internal-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("PageWord-ending")
			));
			fnGetNT("internal-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-ending")
			));
			fnGetNT("internal-anchored-range").AddProduction(CreateProduction(
				fnGetElement("PageWord-range")
			));
			fnGetNT("internal-anchored-range").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-range")
			));
			// Title forms are the only external anchors; page-word and volume-word forms are the
			// internal ones. anchored-ending and anchored-range merge both groups. The next-*
			// rules use anchored-range, so a list item may start again with any word form.
			fnGetNT("external-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("Title-ending")
			));
			fnGetNT("external-anchored-range").AddProduction(CreateProduction(
				fnGetElement("Title-range")
			));
			fnGetNT("anchored-ending").AddProduction(CreateProduction(
				fnGetElement("internal-anchored-ending")
			));
			fnGetNT("anchored-ending").AddProduction(CreateProduction(
				fnGetElement("external-anchored-ending")
			));
			fnGetNT("anchored-range").AddProduction(CreateProduction(
				fnGetElement("internal-anchored-range")
			));
			fnGetNT("anchored-range").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")
			));

			// next-line, more-line-ending
			fnGetNT("next-line").AddProduction(CreateProduction(
				fnGetElement("anchored-range")
			));
			// A list item at line level is either a word-anchored range or another line range.
			fnGetNT("next-line").AddProduction(CreateProduction(
				fnGetElement("line-range")
			));
			// List continuations exist only when parseType is not Creation. In Creation mode,
			// more-line-ending keeps just the optional undefined alternative, so no comma- or
			// semicolon-separated item can follow. The same guard recurs for every more-* rule
			// below. AsNext marks the following item's result.
			if (parseType != ParseType.Creation)
			{
				fnGetNT("more-line-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-line").Transform(GrammarParsingResult.AsNext)
				));
			}
			fnGetNT("more-line-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));
			fnGetNT("line-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-line-ending").AsOptional(GrammarParsingResult.Empty)
			));
			fnGetNT("line-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("line-ending-cont")
			));

			// line-ending
			fnGetNT("desc-from-line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Page-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Page-default"),
				fnGetElement("Page-line-separator")
			));
			fnGetNT("line-ending-asc").AddProduction(CreateProduction(
				fnGetElement("line-default"),
				   fnGetElement("line-default-ending-cont")
			));
			// A line-level ending is either a word-anchored ending, or an optional outer prefix
			// followed by a line number and its optional list continuation.
			fnGetNT("line-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")
			));
			fnGetNT("line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-line-ending").AsOptional(GrammarParsingResult.Empty),
				   fnGetElement("line-ending-asc")
			));

			// more-line 
			if (parseType != ParseType.Creation)
			{
				fnGetNT("more-line").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-line").Transform(GrammarParsingResult.AsNext)
				));
			}
			// Besides a list item, a line may continue with a dash and then an anchored ending or
			// a line ending. Because line-ending can end in a list continuation, a list can follow
			// a closed range when parseType allows it.
			fnGetNT("more-line").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			));
			fnGetNT("more-line").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("line-ending")
			));
			fnGetNT("line-cont").AddProduction(CreateProduction(
				fnGetElement("more-line").AsOptional(GrammarParsingResult.Empty)
			));
			fnGetNT("line-default-cont").AddProduction(CreateProduction(
				fnGetElement("line-cont")
			));

			// line-range
			fnGetNT("desc-from-line").AddProduction(CreateProduction(
				fnGetElement("desc-from-Page").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Page-default"),
				fnGetElement("Page-line-separator")
			));
			// A line number followed by its optional continuation. line-range adds an optional
			// page prefix, which itself may start with a volume.
			fnGetNT("line-asc").AddProduction(CreateProduction(
				fnGetElement("line-default"),
				fnGetElement("line-default-cont")
			));
			fnGetNT("line-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-line").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("line-asc")
			));

			// next-Page
			fnGetNT("next-Page").AddProduction(CreateProduction(
				fnGetElement("anchored-range")
			));
			// A list item at page level is either a word-anchored range or another page range.
			fnGetNT("next-Page").AddProduction(CreateProduction(
				fnGetElement("Page-range")
			));

			// Page-terminator
			fnGetNT("Page-terminator").AddProduction(CreateProduction(
				fnGetElement("ff").Transform(GrammarParsingResult.AsField("terminator")).AsOptional(GrammarParsingResult.Empty).Transform(GrammarParsingResult.AsField("terminator"))
			));
			// Page-terminator above wraps the optional f or ff token and tags it with the
			// terminator field name. Its list continuation is guarded like the others.
			if (parseType != ParseType.Creation)
			{
				fnGetNT("more-Page-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Page").Transform(GrammarParsingResult.AsNext)
				));
			}
			fnGetNT("more-Page-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));
			// After a page ending comes an optional terminator and then an optional list
			// continuation.
			fnGetNT("Page-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Page-terminator"),
				fnGetElement("more-Page-ending").AsOptional(GrammarParsingResult.Empty)
			));

			// Page-ending
			fnGetNT("Page-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Page-ending-cont")
			));
			// The second alternative lets a page ending carry a line: end page, then comma and
			// whitespace, then a line number with its continuation.
			fnGetNT("Page-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Page-line-separator"),
				fnGetElement("line-ending-asc")
			));

			// Supplies the volume part of an ending: an end-volume number followed by any
			// volume/page separator.
			fnGetNT("desc-from-Page-ending").AddProduction(CreateProduction(
				fnGetElement("end-Volume-default"),
				fnGetElement("Volume-Page-separator")
			));
			fnGetNT("Page-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Page-default"),
				fnGetElement("Page-default-ending-cont")
			));
			fnGetNT("Page-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")
			));
			// A page number alone, then the optional terminator and list continuation. The
			// alternative after it requires the volume prefix. After a dash, "4:20" takes that
			// path and gives end-field1 4 and end-field2 20.
			fnGetNT("Page-ending").AddProduction(CreateProduction(
				fnGetElement("end-Page-default"),
				fnGetElement("Page-terminator"),
				fnGetElement("more-Page-ending").AsOptional(GrammarParsingResult.Empty)
			));
			fnGetNT("Page-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Page-ending"),
				fnGetElement("Page-ending-asc")
			));

			// more-Page, Page-cont
			if (parseType != ParseType.Creation)
			{
				// A page range may go on to a list item (outside Creation mode) or take a dash and
				// an anchored or page-level ending.
				fnGetNT("more-Page").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Page").Transform(GrammarParsingResult.AsNext)
				));
			}
			fnGetNT("more-Page").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			));
			fnGetNT("more-Page").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Page-ending")
			));
			// The terminator is tried at the start of every page continuation, so "12 ff" and
			// "12ff." both end a page start.
			fnGetNT("Page-cont").AddProduction(CreateProduction(
				fnGetElement("Page-terminator"),
				fnGetElement("more-Page").AsOptional(GrammarParsingResult.Empty)
			));

			// Page-range
			fnGetNT("Page-default-cont").AddProduction(CreateProduction(
				fnGetElement("Page-cont")
			));
			fnGetNT("Page-default-cont").AddProduction(CreateProduction(
				fnGetElement("Page-line-separator"),
				fnGetElement("line-asc")
			));
			fnGetNT("desc-from-Page").AddProduction(CreateProduction(
				fnGetElement("start-Volume-default"),
				fnGetElement("Volume-Page-separator")
			));
            fnGetNT("Page-asc").AddProduction(CreateProduction(
				fnGetElement("start-Page-default"),
				fnGetElement("Page-default-cont")
			));
			// A page range is either a bare start page with terminator and optional continuation,
			// or a volume prefix followed by Page-asc.
			fnGetNT("Page-range").AddProduction(CreateProduction(
				fnGetElement("start-Page-default"),
				fnGetElement("Page-terminator"),
				fnGetElement("more-Page").AsOptional(GrammarParsingResult.Empty)
			));
			fnGetNT("Page-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-Page"),
				fnGetElement("Page-asc")
			));

			// PageWord-ending
			fnGetNT("PageWord-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Page-ending-asc")
			));
			// In an ending, a volume number may come before the page word, separated by whitespace
			// or comma-ws.
			fnGetNT("desc-from-PageWord-ending").AddProduction(CreateProduction(
				fnGetElement("end-Volume-default"),
				fnGetElement("X-YWord-separator")
			));
			fnGetNT("PageWord-ending-asc").AddProduction(CreateProduction(
				fnGetElement("PageWord-default"),
				fnGetElement("PageWord-default-ending-cont")
			));
			// A page-word ending has an optional end volume, then a PageWord-table word,
			// whitespace, and a page-level ending.
			fnGetNT("PageWord-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-PageWord-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("PageWord-ending-asc")
			));

			// PageWord-range
			fnGetNT("PageWord-default-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Page-asc")
			));
			fnGetNT("desc-from-PageWord").AddProduction(CreateProduction(
				fnGetElement("start-Volume-default"),
				fnGetElement("X-YWord-separator")
			));
			fnGetNT("PageWord-asc").AddProduction(CreateProduction(
				fnGetElement("PageWord-default"),
				fnGetElement("PageWord-default-cont")
			));
			// An optional start volume and word separator, then a PageWord-table word, whitespace,
			// and a page range with all its continuations.
			fnGetNT("PageWord-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-PageWord").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("PageWord-asc")
			));

			// next-Volume
			fnGetNT("next-Volume").AddProduction(CreateProduction(
				fnGetElement("anchored-range")
			));
			// A list item at volume level is either a word-anchored range or another volume range.
			fnGetNT("next-Volume").AddProduction(CreateProduction(
				fnGetElement("Volume-range")
			));

			// Volume-terminator
			fnGetNT("Volume-terminator").AddProduction(CreateProduction(
				fnGetElement("ff").Transform(GrammarParsingResult.AsField("terminator")).AsOptional(GrammarParsingResult.Empty).Transform(GrammarParsingResult.AsField("terminator"))
			));
			// Same Creation-mode guard as for pages; the volume terminator above is built exactly
			// like Page-terminator.
			if (parseType != ParseType.Creation)
			{
				fnGetNT("more-Volume-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)
				));
			}
			fnGetNT("more-Volume-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)
			));
			fnGetNT("Volume-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Volume-terminator"),
				fnGetElement("more-Volume-ending").AsOptional(GrammarParsingResult.Empty)
			));

			// Volume-ending
			fnGetNT("Volume-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Volume-ending-cont")
			));
			// After an end volume comes its terminator, a page-level ending through a volume/page
			// separator, or a page-word ending through X-YWord-separator.
			fnGetNT("Volume-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Volume-Page-separator"),
				fnGetElement("Page-ending-asc")
			));
			fnGetNT("Volume-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("PageWord-ending-asc")
			));

			// A volume ending always starts with an end-volume number. It has no volume-word
			// alternative here; VolumeWord-ending is a separate rule.
			fnGetNT("Volume-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Volume-default"),
				fnGetElement("Volume-default-ending-cont")
			));
			fnGetNT("Volume-ending").AddProduction(CreateProduction(
				fnGetElement("Volume-ending-asc")
			));

			// more-Volume, Volume-cont
			if (parseType != ParseType.Creation)
			{
				fnGetNT("more-Volume").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Volume").Transform(GrammarParsingResult.AsNext)
				));
			}
			// Mirrors more-Page one level up: a list item outside Creation mode, or a dash and
			// then an anchored or volume-level ending.
			fnGetNT("more-Volume").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")
			));
			fnGetNT("more-Volume").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Volume-ending")
			));
			fnGetNT("Volume-cont").AddProduction(CreateProduction(
				fnGetElement("Volume-terminator"),
				fnGetElement("more-Volume").AsOptional(GrammarParsingResult.Empty)
			));

			// Volume-range
			fnGetNT("Volume-default-cont").AddProduction(CreateProduction(
				fnGetElement("Volume-cont")
			));
			// A start volume continues with a terminator, with a page range, or with a page-word
			// range.
			fnGetNT("Volume-default-cont").AddProduction(CreateProduction(
				fnGetElement("Volume-Page-separator"),
				fnGetElement("Page-asc")
			));
			fnGetNT("Volume-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("PageWord-asc")
			));
			// Worked trace for "3:12-15": 3 is an arabic start-field1, the colon is the
			// Volume-Page-separator, and 12 is start-field2 through Page-asc. Page-cont then takes
			// an absent terminator and a more-Page dash. Page-ending reads 15 as end-field2.
			fnGetNT("Volume-asc").AddProduction(CreateProduction(
				fnGetElement("start-Volume-default"),
				fnGetElement("Volume-default-cont")
			));
			// Volume-range has the single Volume-asc form, so it always begins with a start-volume
			// number.
			fnGetNT("Volume-range").AddProduction(CreateProduction(
				fnGetElement("Volume-asc")
			));

			// VolumeWord-ending
			fnGetNT("VolumeWord-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Volume-ending-asc")
			));
			// A VolumeWord-table word, whitespace, then a full volume ending.
			fnGetNT("VolumeWord-ending-asc").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-default"),
				fnGetElement("VolumeWord-default-ending-cont")
			));
			fnGetNT("VolumeWord-ending").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-ending-asc")
			));

			// VolumeWord-range
			fnGetNT("VolumeWord-default-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Volume-asc")
			));
			// A VolumeWord-table word, whitespace, then Volume-asc, so anything a volume range
			// allows can follow the word.
			fnGetNT("VolumeWord-asc").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-default"),
				fnGetElement("VolumeWord-default-cont")
			));
			fnGetNT("VolumeWord-range").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-asc")
			));

			// Title-ending
			fnGetNT("Title-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Volume-ending-asc")
			));
			// After a Title-table word, the ending goes on to either a volume ending or a
			// volume-word ending.
			fnGetNT("Title-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("VolumeWord-ending-asc")
			));
			fnGetNT("Title-ending-asc").AddProduction(CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-ending-cont")
			));
			fnGetNT("Title-ending").AddProduction(CreateProduction(
				fnGetElement("Title-ending-asc")
			));

			// Title-range
			fnGetNT("Title-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Volume-asc")
			));
			fnGetNT("Title-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("VolumeWord-asc")
			));
			// A Title-table word, a word separator, then either a volume range or a volume-word
			// range. This is the only rule under external-anchored-range.
			fnGetNT("Title-asc").AddProduction(CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-cont")
			));
			fnGetNT("Title-range").AddProduction(CreateProduction(
				fnGetElement("Title-asc")
			));

			// Detection
			var productionDetectVolume = CreateProduction(
				parseType,
				80,
				80,
				null,
				fnGetElement("Volume-range")
			);
			// This CreateProduction overload takes parseType and can return null, as the check
			// shows, so only a non-null production joins detect. The title-anchored range is added
			// without a check, so detect always has that alternative.
			if (productionDetectVolume != null)
				fnGetNT("detect").AddProduction(productionDetectVolume);
			var productionDetectVolumeWord = CreateProduction(
				parseType,
				80,
				80,
				null,
				fnGetElement("VolumeWord-range")
			);
			if (productionDetectVolumeWord != null)
				fnGetNT("detect").AddProduction(productionDetectVolumeWord);
			fnGetNT("detect").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")
			));

			// Parsing
			fnGetNT("parse-none").AddProduction(CreateProduction(
				fnGetElement("detect")
			));

			// parse-none only delegates to detect. parse-data-type accepts a title-anchored,
			// volume or volume-word range.
			fnGetNT("parse-data-type").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")
			));
			fnGetNT("parse-data-type").AddProduction(CreateProduction(
				fnGetElement("Volume-range")
			));
			fnGetNT("parse-data-type").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-range")
			));

			// Level0 anchors are title and volume-word ranges, and level1 anchors add page-word
			// ranges. parse-level1 also allows a bare Volume-range.
			fnGetNT("parse-level0-anchors").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")
			));
			fnGetNT("parse-level0-anchors").AddProduction(CreateProduction(
				fnGetElement("VolumeWord-range")
			));
			fnGetNT("parse-level0").AddProduction(CreateProduction(
				fnGetElement("parse-level0-anchors")
			));

			fnGetNT("parse-level1-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level0-anchors")
			));
			fnGetNT("parse-level1-anchors").AddProduction(CreateProduction(
				fnGetElement("PageWord-range")
			));
			fnGetNT("parse-level1").AddProduction(CreateProduction(
				fnGetElement("parse-level1-anchors")
			));
			fnGetNT("parse-level1").AddProduction(CreateProduction(
				fnGetElement("Volume-range")
			));

			fnGetNT("parse-level2-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level1-anchors")
			));
			// Level2 anchors equal the level1 anchors. parse-level2 adds a bare Page-range but has
			// no direct Volume-range alternative.
			fnGetNT("parse-level2").AddProduction(CreateProduction(
				fnGetElement("parse-level2-anchors")
			));
			fnGetNT("parse-level2").AddProduction(CreateProduction(
				fnGetElement("Page-range")
			));

			// return the hierarchy
			return dictElements;
		}
	}
}
