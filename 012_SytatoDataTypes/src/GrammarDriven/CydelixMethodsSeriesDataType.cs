/*
 * Parses and formats references in a five-level numbering scheme. The grammar names the levels
 * Work, Chapter, Paragraph, Subsection and Subsection2, and an optional title taken from a lookup
 * table may stand in front of the Work. GenerateGrammar builds a dictionary of named grammar
 * elements for one culture and parse type. Each level gets a start rule that tags its number as
 * start-fieldN and an ending rule that tags it as end-fieldN, matching the StartHierarchy and
 * EndHierarchy names. Rules refer to one another by name through a shared get-or-add lookup, so a
 * rule can be used before its productions are written. Stored data is a dot-joined list of the
 * level values, written by PointToStringData and read back by PointValuesFromStringData.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Collections.Generic;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Sealed grammar-driven data type. Its level-specific parts are the hierarchy names, the two
	/// string conversions and the grammar. GrammarDrivenDataTypeBase supplies the shared pieces
	/// such as Whitespace, the number recognizers, MatchString and CreateProduction.
	/// </summary>
	public sealed class CydelixMethodsSeriesDataType : GrammarDrivenDataTypeBase
	{
		#region constructor / factory methods

		/// <summary>
		/// Only passes the name to the base; Initialize is not called here, and Create is what adds
		/// that call.
		/// </summary>
		public CydelixMethodsSeriesDataType(string strName) : base(strName) { }

		/// <summary>
		/// Builds the type and calls Initialize on it before returning it. Code that uses the
		/// constructor directly must make that call itself.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var retval = new CydelixMethodsSeriesDataType(strName);
			retval.Initialize();
			return retval;
		}

		/// <summary>
		/// Field names for the five start values, from the outermost level (Work, field1) to the
		/// innermost (Subsection2, field5). The AsField transforms in GenerateGrammar use these
		/// exact strings, so renaming one here means renaming it there too. A new array is built on
		/// each get.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
		}

		/// <summary>
		/// The same five levels for the right side of a range: in "3-5" the 3 is tagged with a
		/// start-field name and the 5 with an end-field name.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
		}

		#endregion

		#region data type specific parsing code
		/// <summary>
		/// Stored data is split on '.' only; c_fieldSeparator must stay equal to this so that
		/// written data splits back into the same fields.
		/// </summary>
		private readonly char[] m_referenceSeparator = @".".ToCharArray();
		/// <summary>
		/// Turns stored data back into one integer per level, in hierarchy order. A field made
		/// entirely of numeric characters goes to Convert.ToInt32. Any other field, such as the
		/// letter written for level five, goes through AlphabeticNumerals.ToInteger. Example:
		/// "4.3.2.5.b" yields 4, 3, 2, 5 and the ToInteger value of "b". An empty field, as in
		/// "4..2", counts as all-numeric because All is true on an empty sequence, and
		/// Convert.ToInt32 throws FormatException on an empty string.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			return segData.ToString().Split(m_referenceSeparator).Select(field =>
				!field.All(ch => char.IsNumber(ch))
				? AlphabeticNumerals.ToInteger(field)
				: Convert.ToInt32(field))
				.ToArray();
		}
		private const string c_fieldSeparator = ".";
		/// <summary>
		/// Writes one field per value in the point and joins them with ".". Only the fifth value
		/// (index 4) is written as a lower-case alphabetic numeral. The others are written as
		/// decimal digits, including Work, which the grammar reads as an upper-case Roman numeral.
		/// So values 4, 3, 2, 5, 2 become "4.3.2.5." followed by ToLowerCaseString(2). A point with
		/// fewer than five values gives fewer fields, and values after the fifth are written as
		/// digits.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var fields = new List<string>();
			for(int index = 0; index < point.Values.Count; index++)
			{
				var n = point.Values[index];

				// Index 4 is the Subsection2 level. Writing it as letters keeps the field
				// non-numeric, which sends it back through AlphabeticNumerals when the data is
				// read.
				if (index != 4)
					fields.Add(n.ToString());
				else
					fields.Add(AlphabeticNumerals.ToLowerCaseString(n));
			}
			return StringUtility.Join(fields, c_fieldSeparator);
		}
		#endregion


		/// <summary>
		/// Builds the grammar for one culture and parse type and returns it as a name-to-element
		/// dictionary. A name not added as a literal is created as an empty NonTerminal the first
		/// time it is referenced and gets its productions later. Several AddProduction calls on one
		/// name give it alternatives. With ParseType.Match, every list continuation (a list
		/// separator followed by another reference) is left out, so lists are not accepted in that
		/// mode.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
			Culture culture, ParseType parseType)
		{
			// Shared by both lambdas below and by the literal Add calls, and returned at the end.
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Get-or-add: returns the stored element for the name, or stores and returns a new
			// NonTerminal with that name.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));
			// Uses "as", so it yields null for a name whose stored element is not a NonTerminal,
			// such as a literal. In this method it is only called with names that the grammar
			// itself creates.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal =
				(str) => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			#region literals

			#region convert
			// The literals must be added before anything calls fnGetElement with the same name.
			// Otherwise the get-or-add would already have stored an empty NonTerminal under that
			// name, and Dictionary.Add would throw on the duplicate key.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// A number written with one thousands separator: one or two digits, a culture-matched
			// comma, then three digits. The comma's result (list[1]) is ignored; the value is
			// first*1000 + third, and Original is the joined text of all three parts. Example:
			// "12", ",", "345" gives 12*1000 + 345 = 12345, with original "12,345".
			dictElements.Add("long-arabic",
			new NonTerminal<string, GrammarParsingResult>("long-arabic").With(
				nonTerminal => nonTerminal.AddProduction(
					new Production<string, GrammarParsingResult>(
						list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
						{
							// list[0] and list[2] are the two digit terminals below, in production
							// order.
							NumberStyle = NumberStyle.Arabic,
							NumericValue = ((list[0].NumericValue * 1000) + list[2].NumericValue)
						},
						new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
							str => Regex.IsMatch(str, @"[0-9]{1,2}")),
						MatchString(",", culture, parseType),
						new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = int.Parse(str) },
							str => Regex.IsMatch(str, @"[0-9]{3}"))))));

			#endregion

			#region parse titles
			// Title names are the "title" values of the culture's title table, stored under
			// "Title-table". Title-default wraps this element further down.
			dictElements.Add("Title-table",
				ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			#endregion

			#endregion literals


			#region Non-normalizable Companion Parsing rules

			// Reused for each production: every block below assigns it and at once attaches it to
			// one nonterminal.
			Production<string, GrammarParsingResult> pb;

			#region separator rules

			{
				// A dash is any Unicode dash-punctuation character (\p{Pd}), with optional
				// whitespace on either side. Through range-separator it is the only way to write a
				// range.
				var ntDash = fnGetNonTerminal("dash");
				pb = CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchRegex(@"\p{Pd}"),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
				ntDash.AddProduction(pb);
			}

			{
				// Period and colon, like the dash, allow optional whitespace on both sides. They
				// are used only as X-Y separators between levels.
				var ntPeriod = fnGetNonTerminal("period");
				pb = CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(".", culture, parseType),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
				ntPeriod.AddProduction(pb);
			}

			{
				var ntColon = fnGetNonTerminal("colon");
				pb = CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(":", culture, parseType),
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
				ntColon.AddProduction(pb);
			}

			{
				// Unlike the separators above, the trailing whitespace is required here, so "3;4"
				// does not match but "3; 4" does.
				var ntSemicolon = fnGetNonTerminal("semicolon-ws");
				pb = CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(";", culture, parseType),
					fnGetElement("ws"));
				ntSemicolon.AddProduction(pb);
			}


			{
				// Comma with required trailing whitespace. It is both a list separator and an X-Y
				// separator, so the same text can fill either role.
				var ntSemicolon = fnGetNonTerminal("comma-ws");
				pb = CreateProduction(
					fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
					MatchString(",", culture, parseType),
					fnGetElement("ws"));
				ntSemicolon.AddProduction(pb);
			}

			{
				// Each level's start and end rules read one number and tag it with that level's
				// field name. Subsection2 reads a lower-case letter into field 5. Subsection,
				// Paragraph and Chapter read arabic numbers into fields 4, 3 and 2.
				pb = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5")));
				fnGetNonTerminal("end-Subsection2-default").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5")));
				fnGetNonTerminal("start-Subsection2-default").AddProduction(pb);
			}


			{
				pb = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")));
				fnGetNonTerminal("end-Subsection-default").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")));
				fnGetNonTerminal("start-Subsection-default").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
				fnGetNonTerminal("end-Paragraph-default").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
				fnGetNonTerminal("start-Paragraph-default").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));
				fnGetNonTerminal("end-Chapter-default").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));
				fnGetNonTerminal("start-Chapter-default").AddProduction(pb);
			}

			{
				// Work reads an upper-case Roman numeral into field 1, and it is the only level
				// that does.
				pb = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field1")));
				fnGetNonTerminal("end-Work-default").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field1")));
				fnGetNonTerminal("start-Work-default").AddProduction(pb);
			}

			{
				// Title-default only wraps the title-table lookup.
				pb = CreateProduction(fnGetElement("Title-table"));
				fnGetNonTerminal("Title-default").AddProduction(pb);
			}

			{
				// list-separator has two alternatives, "; " and ", ", both needing trailing
				// whitespace.
				pb = CreateProduction(fnGetElement("semicolon-ws"));
				fnGetNonTerminal("list-separator").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("comma-ws"));
				fnGetNonTerminal("list-separator").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("dash"));
				fnGetNonTerminal("range-separator").AddProduction(pb);
			}

			{
				// X-Y-separator steps from one level to the next deeper one using whitespace, ",
				// ", ":" or "." — so "3:2", "3.2", "3 2" and "3, 2" all go from Chapter to
				// Paragraph.
				pb = CreateProduction(fnGetElement("ws"));
				fnGetNonTerminal("X-Y-separator").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("comma-ws"));
				fnGetNonTerminal("X-Y-separator").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("colon"));
				fnGetNonTerminal("X-Y-separator").AddProduction(pb);
			}

			{
				pb = CreateProduction(fnGetElement("period"));
				fnGetNonTerminal("X-Y-separator").AddProduction(pb);
			}


			{
				// X-YWord-separator is narrower, allowing only whitespace or ", ". It is used
				// after a Work numeral or a title, as in "IV 3".
				pb = CreateProduction(
					fnGetElement("ws"));
				fnGetNonTerminal("X-YWord-separator").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("comma-ws"));
				fnGetNonTerminal("X-YWord-separator").AddProduction(pb);
			}

			#endregion

			#region Title and anchored things

			{
				// Anchored references start at the Work or Title level, and the external-anchored
				// rules name both. internal-anchored-ending and internal-anchored-range are given
				// no production in this method.
				pb = CreateProduction(
					fnGetElement("Work-ending"));
				fnGetNonTerminal("external-anchored-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Title-ending"));
				fnGetNonTerminal("external-anchored-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Work-range"));
				fnGetNonTerminal("external-anchored-range").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Title-range"));
				fnGetNonTerminal("external-anchored-range").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("internal-anchored-ending"));
				fnGetNonTerminal("anchored-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("external-anchored-ending"));
				fnGetNonTerminal("anchored-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("internal-anchored-range"));
				fnGetNonTerminal("anchored-range").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("external-anchored-range"));
				fnGetNonTerminal("anchored-range").AddProduction(pb);
			}
			#endregion

			#region Subsection2 rules

			{
				// The Subsection2 rules set the pattern that each higher level repeats. next-X is
				// what may follow a list separator. more-X is what may follow a start value:
				// another list item, or a dash and an ending. X-ending is the right side of a
				// range. The -asc rules read this level's value and then may continue into deeper
				// levels.
				pb = CreateProduction(
					fnGetElement("anchored-range"));
				fnGetNonTerminal("next-Subsection2").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Subsection2-range"));
				fnGetNonTerminal("next-Subsection2").AddProduction(pb);
			}

			// Left out for ParseType.Match, so in that mode an ending cannot be followed by a
			// list.
			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Subsection2").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Subsection2-ending").AddProduction(pb);
			}

			{
				// "undefined" is given no production in this method. The optional wrapper still
				// gives more-Subsection2-ending an empty form when the list alternative above is
				// absent.
				pb = CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("more-Subsection2-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("more-Subsection2-ending").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Subsection2-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Subsection2-ending-cont"));
				fnGetNonTerminal("Subsection2-default-ending-cont").AddProduction(pb);
			}

			{
				// Lets an ending restate higher levels: an optional chain of higher end values,
				// then the Subsection end value and a separator. So in "b-6.c" the range ends at
				// Subsection 6, letter c.
				pb = CreateProduction(
					fnGetElement("desc-from-Subsection-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Subsection-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-from-Subsection2-ending").AddProduction(pb);
			}

			{
				// Reads the end letter and then what may follow an ending; at this innermost level
				// that is only a further list item.
				pb = CreateProduction(
					fnGetElement("end-Subsection2-default"),
					fnGetElement("Subsection2-default-ending-cont"));
				fnGetNonTerminal("Subsection2-ending-asc").AddProduction(pb);
			}
			{
				// Right side of a Subsection2 range: either a full reference restarting at Work or
				// Title, or an optional chain of higher end values followed by the letter.
				pb = CreateProduction(
					fnGetElement("anchored-ending"));
				fnGetNonTerminal("Subsection2-ending").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-from-Subsection2-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Subsection2-ending-asc"));
				fnGetNonTerminal("Subsection2-ending").AddProduction(pb);
			}

			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Subsection2").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Subsection2").AddProduction(pb);
			}

			{
				// With both ending forms, "a-c" and "a-IV 3:2.5.c" both fit after a start letter.
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending"));
				fnGetNonTerminal("more-Subsection2").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Subsection2-ending"));
				fnGetNonTerminal("more-Subsection2").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("more-Subsection2").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Subsection2-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Subsection2-cont"));
				fnGetNonTerminal("Subsection2-default-cont").AddProduction(pb);
			}

			{
				// Optional chain of higher start values in front of a Subsection2 letter, closed
				// by the Subsection number and a separator, as in "5.b" or "3:2.5.b".
				pb = CreateProduction(
					fnGetElement("desc-from-Subsection").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Subsection-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-from-Subsection2").AddProduction(pb);
			}

			{
				// The letter, then a continuation that at the innermost level can only be
				// more-Subsection2.
				pb = CreateProduction(
					fnGetElement("start-Subsection2-default"),
					fnGetElement("Subsection2-default-cont"));
				fnGetNonTerminal("Subsection2-asc").AddProduction(pb);
			}

			{
				// A Subsection2 range is therefore a letter, optionally preceded by Chapter,
				// Paragraph and Subsection values.
				pb = CreateProduction(
					fnGetElement("desc-from-Subsection2").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("Subsection2-asc"));
				fnGetNonTerminal("Subsection2-range").AddProduction(pb);
			}
			#endregion

			#region Subsection rules

			{
				// Same layout as Subsection2, with one extra step. The -default-cont and
				// -default-ending-cont rules may also go on through an X-Y separator into the
				// Subsection2 -asc rules.
				pb = CreateProduction(
					fnGetElement("anchored-range"));
				fnGetNonTerminal("next-Subsection").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Subsection-range"));
				fnGetNonTerminal("next-Subsection").AddProduction(pb);
			}


			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Subsection").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Subsection-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("more-Subsection-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("more-Subsection-ending").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Subsection-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Subsection-ending-cont"));
				fnGetNonTerminal("Subsection-default-ending-cont").AddProduction(pb);
			}

			{
				// This alternative lets an ending that reaches Subsection carry on to a
				// Subsection2 letter.
				pb = CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Subsection2-ending-asc"));
				fnGetNonTerminal("Subsection-default-ending-cont").AddProduction(pb);
			}

			{
				// Prefix sizes: desc-some- carries exactly one higher value (Paragraph and a
				// separator). desc-all- also requires the Chapter value. desc-from- makes the
				// Chapter part optional.
				pb = CreateProduction(
					fnGetElement("end-Paragraph-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-some-from-Subsection-ending").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-from-Paragraph-ending"),
					fnGetElement("end-Paragraph-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-all-from-Subsection-ending").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-from-Paragraph-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Paragraph-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-from-Subsection-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("end-Subsection-default"),
					fnGetElement("Subsection-default-ending-cont"));
				fnGetNonTerminal("Subsection-ending-asc").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("anchored-ending"));
				fnGetNonTerminal("Subsection-ending").AddProduction(pb);
			}
			{
				// Short ending form: an optional Paragraph prefix, the Subsection number and an
				// optional list, with no step down to Subsection2. The next alternative needs the
				// full Chapter-and-Paragraph prefix and may descend through Subsection-ending-asc.
				pb = CreateProduction(
					fnGetElement("desc-some-from-Subsection-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-Subsection-default"),
					fnGetElement("more-Subsection-ending").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Subsection-ending").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-all-from-Subsection-ending"),
					fnGetElement("Subsection-ending-asc"));
				fnGetNonTerminal("Subsection-ending").AddProduction(pb);
			}

			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Subsection").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Subsection").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending"));
				fnGetNonTerminal("more-Subsection").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Subsection-ending"));
				fnGetNonTerminal("more-Subsection").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("more-Subsection").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Subsection-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Subsection-cont"));
				fnGetNonTerminal("Subsection-default-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Subsection2-asc"));
				fnGetNonTerminal("Subsection-default-cont").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("start-Paragraph-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-some-from-Subsection").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-from-Paragraph"),
					fnGetElement("start-Paragraph-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-all-from-Subsection").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-from-Paragraph").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Paragraph-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-from-Subsection").AddProduction(pb);
			}


			{
				pb = CreateProduction(
					fnGetElement("start-Subsection-default"),
					fnGetElement("Subsection-default-cont"));
				fnGetNonTerminal("Subsection-asc").AddProduction(pb);
			}
			{
				// Mirrors the endings. One form is an optional Paragraph prefix, the bare
				// Subsection start and optional more-Subsection. The other needs the
				// Chapter-and-Paragraph prefix, then goes through Subsection-asc and may continue
				// into Subsection2, as in "3:2.5.b".
				pb = CreateProduction(
					fnGetElement("desc-some-from-Subsection").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-Subsection-default"),
					fnGetElement("more-Subsection").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Subsection-range").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-all-from-Subsection"),
					fnGetElement("Subsection-asc"));
				fnGetNonTerminal("Subsection-range").AddProduction(pb);
			}

			#endregion

			#region Paragraph rules
			{
				// Paragraph follows the same pattern, but its only prefix (desc-from-Paragraph,
				// desc-from-Paragraph-ending) is the Chapter value and a separator.
				pb = CreateProduction(
					fnGetElement("anchored-range"));
				fnGetNonTerminal("next-Paragraph").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Paragraph-range"));
				fnGetNonTerminal("next-Paragraph").AddProduction(pb);
			}


			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Paragraph-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("more-Paragraph-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Paragraph-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Paragraph-ending-cont"));
				fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Subsection-ending-asc"));
				fnGetNonTerminal("Paragraph-default-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("end-Chapter-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-from-Paragraph-ending").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("end-Paragraph-default"),
					fnGetElement("Paragraph-default-ending-cont"));
				fnGetNonTerminal("Paragraph-ending-asc").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("anchored-ending"));
				fnGetNonTerminal("Paragraph-ending").AddProduction(pb);
			}
			{
				// Without a Chapter prefix an ending stays at the Paragraph level. With one, it
				// goes through Paragraph-ending-asc and may descend into Subsection and
				// Subsection2.
				pb = CreateProduction(
					fnGetElement("end-Paragraph-default"),
					fnGetElement("more-Paragraph-ending").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Paragraph-ending").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-from-Paragraph-ending"),
					fnGetElement("Paragraph-ending-asc"));
				fnGetNonTerminal("Paragraph-ending").AddProduction(pb);
			}

			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Paragraph").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Paragraph").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending"));
				fnGetNonTerminal("more-Paragraph").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Paragraph-ending"));
				fnGetNonTerminal("more-Paragraph").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Paragraph-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Paragraph-cont"));
				fnGetNonTerminal("Paragraph-default-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Subsection-asc"));
				fnGetNonTerminal("Paragraph-default-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("start-Chapter-default"),
					fnGetElement("X-Y-separator"));
				fnGetNonTerminal("desc-from-Paragraph").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("start-Paragraph-default"),
					fnGetElement("Paragraph-default-cont"));
				fnGetNonTerminal("Paragraph-asc").AddProduction(pb);
			}
			{
				// A bare Paragraph start takes only list or range continuations. A
				// Chapter-prefixed start goes through Paragraph-asc and may descend, as in
				// "3:2.5".
				pb = CreateProduction(
					fnGetElement("start-Paragraph-default"),
					fnGetElement("more-Paragraph").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Paragraph-range").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("desc-from-Paragraph"),
					fnGetElement("Paragraph-asc"));
				fnGetNonTerminal("Paragraph-range").AddProduction(pb);
			}
			#endregion

			#region Chapter rules
			{
				// Chapter has no prefix rules. Chapter-range and Chapter-ending are reached only
				// through their -asc rules, which read the Chapter value and may then descend
				// through an X-Y separator.
				pb = CreateProduction(
					fnGetElement("anchored-range"));
				fnGetNonTerminal("next-Chapter").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Chapter-range"));
				fnGetNonTerminal("next-Chapter").AddProduction(pb);
			}


			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Chapter-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("more-Chapter-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("more-Chapter-ending").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Chapter-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Chapter-ending-cont"));
				fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Paragraph-ending-asc"));
				fnGetNonTerminal("Chapter-default-ending-cont").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("end-Chapter-default"),
					fnGetElement("Chapter-default-ending-cont"));
				fnGetNonTerminal("Chapter-ending-asc").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("Chapter-ending-asc"));
				fnGetNonTerminal("Chapter-ending").AddProduction(pb);
			}


			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Chapter").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Chapter").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending"));
				fnGetNonTerminal("more-Chapter").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("Chapter-ending"));
				fnGetNonTerminal("more-Chapter").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("more-Chapter").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("Chapter-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Chapter-cont"));
				fnGetNonTerminal("Chapter-default-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("Paragraph-asc"));
				fnGetNonTerminal("Chapter-default-cont").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("start-Chapter-default"),
					fnGetElement("Chapter-default-cont"));
				fnGetNonTerminal("Chapter-asc").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("Chapter-asc"));
				fnGetNonTerminal("Chapter-range").AddProduction(pb);
			}
			#endregion

			#region Work rules
			{
				// After a list separator, only a new anchored reference (Work- or Title-led) may
				// follow a Work.
				pb = CreateProduction(
					fnGetElement("anchored-range"));
				fnGetNonTerminal("next-Work").AddProduction(pb);
			}

			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Work-ending").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty));
				fnGetNonTerminal("more-Work-ending").AddProduction(pb);
			}

			{
				// This CreateProduction overload also takes the parse type and may return null.
				// The production is attached only when it is not null, so Work-ending-cont can be
				// left without one.
				pb = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work-ending").AsOptional(GrammarParsingResult.Empty));
				if (pb != null) fnGetNonTerminal("Work-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Work-ending-cont"));
				fnGetNonTerminal("Work-default-ending-cont").AddProduction(pb);
			}

			{
				// Descent from Work uses X-YWord-separator, so only whitespace or ", " may stand
				// between the Roman numeral and the Chapter number.
				pb = CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Chapter-ending-asc"));
				fnGetNonTerminal("Work-default-ending-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("end-Work-default"),
					fnGetElement("Work-default-ending-cont"));
				fnGetNonTerminal("Work-ending-asc").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("Work-ending-asc"));
				fnGetNonTerminal("Work-ending").AddProduction(pb);
			}


			if (parseType != ParseType.Match)
			{
				pb = CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Work").Transform(GrammarParsingResult.AsNext));
				fnGetNonTerminal("more-Work").AddProduction(pb);
			}

			{
				// more-Work has no dash-plus-Work-ending alternative of its own. A Work range ends
				// through anchored-ending, which reaches Work-ending via external-anchored-ending.
				pb = CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending"));
				fnGetNonTerminal("more-Work").AddProduction(pb);
			}

			{
				// Same null-checked overload as for Work-ending-cont.
				pb = CreateProduction(parseType, null, 0, null, fnGetElement("more-Work").AsOptional(GrammarParsingResult.Empty));
				if (pb != null) fnGetNonTerminal("Work-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("Work-cont"));
				fnGetNonTerminal("Work-default-cont").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Chapter-asc"));
				fnGetNonTerminal("Work-default-cont").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("start-Work-default"),
					fnGetElement("Work-default-cont"));
				fnGetNonTerminal("Work-asc").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("Work-asc"));
				fnGetNonTerminal("Work-range").AddProduction(pb);
			}
			#endregion

			#region Title rules
			{
				// A title is always followed by a Work. Title-asc is the title, an X-YWord
				// separator and Work-asc, and the ending side mirrors this with Work-ending-asc.
				pb = CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Work-ending-asc"));
				fnGetNonTerminal("Title-default-ending-cont").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("Title-default"),
					fnGetElement("Title-default-ending-cont"));
				fnGetNonTerminal("Title-ending-asc").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("Title-ending-asc"));
				fnGetNonTerminal("Title-ending").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Work-asc"));
				fnGetNonTerminal("Title-default-cont").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("Title-default"),
					fnGetElement("Title-default-cont"));
				fnGetNonTerminal("Title-asc").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("Title-asc"));
				fnGetNonTerminal("Title-range").AddProduction(pb);
			}
			#endregion

			#region parse rules
			{
				// Entry points. detect, parse-none, parse-data-type and parse-level0-anchors each
				// accept one external anchored range, that is, a Work- or Title-led reference.
				pb = CreateProduction(
					fnGetElement("external-anchored-range"));
				fnGetNonTerminal("detect").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("detect"));
				fnGetNonTerminal("parse-none").AddProduction(pb);
			}


			{
				pb = CreateProduction(
					fnGetElement("external-anchored-range"));
				fnGetNonTerminal("parse-data-type").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("external-anchored-range"));
				fnGetNonTerminal("parse-level0-anchors").AddProduction(pb);
			}
			{
				// Each parse-levelN-anchors includes the one before it, so every level accepts
				// anchored references. parse-level0 and parse-level1 add nothing beyond these
				// anchors.
				pb = CreateProduction(
					fnGetElement("parse-level0-anchors"));
				fnGetNonTerminal("parse-level0").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("parse-level0-anchors"));
				fnGetNonTerminal("parse-level1-anchors").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("parse-level1-anchors"));
				fnGetNonTerminal("parse-level1").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("parse-level1-anchors"));
				fnGetNonTerminal("parse-level2-anchors").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("parse-level2-anchors"));
				fnGetNonTerminal("parse-level2").AddProduction(pb);
			}
			{
				// From level 2 on, parse-levelN also accepts the bare range of level N, so a
				// reference may start partway down the hierarchy; here it starts at Chapter, as in
				// "3:2.5".
				pb = CreateProduction(
					fnGetElement("Chapter-range"));
				fnGetNonTerminal("parse-level2").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("parse-level2-anchors"));
				fnGetNonTerminal("parse-level3-anchors").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("parse-level3-anchors"));
				fnGetNonTerminal("parse-level3").AddProduction(pb);
			}
			{
				// Paragraph-range can still carry a Chapter prefix, so level 3 accepts both "2"
				// and "3:2.5".
				pb = CreateProduction(
					fnGetElement("Paragraph-range"));
				fnGetNonTerminal("parse-level3").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("parse-level3-anchors"));
				fnGetNonTerminal("parse-level4-anchors").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("parse-level4-anchors"));
				fnGetNonTerminal("parse-level4").AddProduction(pb);
			}
			{
				// Level 4 accepts "5", "2.5" through desc-some, and "3:2.5.b" through desc-all and
				// Subsection-asc.
				pb = CreateProduction(
					fnGetElement("Subsection-range"));
				fnGetNonTerminal("parse-level4").AddProduction(pb);
			}

			{
				pb = CreateProduction(
					fnGetElement("parse-level4-anchors"));
				fnGetNonTerminal("parse-level5-anchors").AddProduction(pb);
			}
			{
				pb = CreateProduction(
					fnGetElement("parse-level5-anchors"));
				fnGetNonTerminal("parse-level5").AddProduction(pb);
			}
			{
				// Level 5 accepts a Subsection2 letter with optional higher prefixes, such as "b"
				// or "5.b".
				pb = CreateProduction(
					fnGetElement("Subsection2-range"));
				fnGetNonTerminal("parse-level5").AddProduction(pb);
			}
			#endregion

			#endregion Non-normalizable Companion Parsing rules

			// Returns every element, both the literals and the grammar nonterminals.
			return dictElements;
		}
	}
}
