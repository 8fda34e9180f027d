/*
 * Converts references with up to five numeric slots between a compact dotted string and the
 * free-text grammar that reads them. Slots 0 to 4 hold the text number, a document-part value, the
 * column, a prime value and the line; the grammar tags the same values as field1 to field5 in that
 * order. PointToStringData and PointValuesFromStringData must change together: the dotted form
 * leaves out zero slots, so the reader works out which slot a token fills from its letter class
 * and its position. GenerateGrammar builds a name-keyed table of nonterminals for lists and ranges
 * of references, with or without introducing words, for one culture and parse type.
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
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Data type with five-slot points. Create builds an instance and runs Initialize on it; the
	/// constructor does neither.
	/// </summary>
	public sealed class LettersFromEarlyMesopotamiaDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Anchored pattern for the dotted form: a number, then up to four more dot-separated
		/// tokens. Position two takes a document-part letter (e, l, o, r, s or t), a number, or a
		/// prime letter (p or q). These letter sets don't overlap, so the letter alone decides the
		/// slot. Positions three and four take a number or a prime letter, and a fifth number may
		/// follow only after a fourth token. IgnoreCase lets "12.O" match like "12.o", and
		/// ExplicitCapture keeps only the named groups.
		/// </summary>
		private static readonly Regex s_reStringFormatReference = new Regex(@"^(?'text'[0-9]+)(\." +
		                                                                  @"((?'documentPart'[elorst])" +
		                                                                  @"|(?'field2Number'[0-9]+)" +
		                                                                  @"|(?'field2Prime'[pq]))" +
		                                                                  @"(\." +
		                                                                  @"((?'field3Number'[0-9]+)" +
		                                                                  @"|(?'field3Prime'[pq]))" +
		                                                                  @"(\." +
		                                                                  @"((?'field4Number'[0-9]+)" +
		                                                                  @"|(?'field4Prime'[pq]))" +
		                                                                  @"(\.(?'field5Number'[0-9]+))?" +
		                                                                  @")?" +
		                                                                  @")?" +
		                                                                  @")?$",
		           RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// Writes the dotted form that PointValuesFromStringData reads back. Slot 0 is written in
		/// decimal, slots 1 and 3 as lower-case alphabetic numerals, and slots 2 and 4 in decimal,
		/// each preceded by a dot. How many values the point has picks the branch, and an empty
		/// value list gives an empty string.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sbName = new StringBuilder();
			NumericHierarchyReferencePointValueCollection pointValues = point.Values;
			int count = pointValues.Count;
			if(count > 0)
			{
				// The text number is written even when it is zero, so a one-value point [12]
				// becomes "12".
				sbName.Append(pointValues[0].ToString());
				if(count > 1)
				{
					// A zero document part is left out, not written as a placeholder. The reader
					// fills slot 1 only from a letter, so leaving it out loses nothing on the way
					// back.
					int document = pointValues[1];
					if(document != 0)
					{
						sbName.Append('.');
						sbName.Append(AlphabeticNumerals.ToLowerCaseString(document));
					}
					if(count > 2)
					{
						// page holds slot 2, the column, written in decimal below.
						int page = pointValues[2];
						if(count > 3)
						{
							// line holds slot 3, which this method writes as a letter.
							int line = pointValues[3];

							// With all five slots present, column and prime are written only when
							// non-zero, save a column of 0 when there is no prime either, and the
							// line number always closes the string. This is how the stored form
							// keeps "12.3.5" (slots 2 and 4) apart from "12.p.5" (slots 3 and 4),
							// and "12.0.5" (slot 4) apart from "12.5" (slot 2).
							if(count > 4)
							{
								// A fully filled point, such as the one read from "12.o.3.p.5",
								// passes both tests here and writes every part back in the same
								// order.
								if(page != 0 || line == 0)
								{
									sbName.Append('.');
									sbName.Append(page.ToString());
								}
								if(line != 0)
								{
									sbName.Append('.');
									sbName.Append(AlphabeticNumerals.ToLowerCaseString(line));
								}
								// The last slot is written whenever it exists, even if it is zero,
								// so a five-value point ending in 0 gives a trailing ".0".
								sbName.Append('.');
								sbName.Append(pointValues[4].ToString());
							}
							else
							{
								// Four values: the column, if any, goes before the prime, as in
								// "12.3.p", which reads back into slots 2 and 3.
								if(page != 0)
								{
									// With four values, slot 3 is the last one, so its letter is
									// always written. A point read from "12.p" has a zero column,
									// so only ".p" follows the text number.
									sbName.Append('.');
									sbName.Append(page.ToString());
								}
								sbName.Append('.');
								sbName.Append(AlphabeticNumerals.ToLowerCaseString(line));
							}
						}
						else
						{
							// With three values, the column is written even when zero. A non-zero
							// document part before it gives a form such as "12.o.3".
							sbName.Append('.');
							sbName.Append(page.ToString());
						}
					}
				}
			}
			return sbName.ToString();
		}

		/// <summary>
		/// Parses the dotted form into slot values and throws FormatException when the whole string
		/// does not match. Each token goes to a slot chosen by its kind and position, not strictly
		/// left to right. Zero slots at the end are then trimmed, so "12" returns one value and
		/// "12.5" returns three.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// All five slots start at zero, and zero stands for absent. A slot that no token fills
			// stays zero and is either trimmed or written as a gap by PointToStringData.
			int[] pointValues = new int[5];
			// The pattern is anchored with ^ and $, so the whole segment text must match. A prefix
			// such as "12.3" inside "12.3x" is not enough.
			Match match = s_reStringFormatReference.Match(segData.ToString());
			if(!match.Success)
			{
				// The message quotes segData.Owner, not only the segment that was matched.
				throw new System.FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}
			Group gText = match.Groups["text"];
			// text is a required group, so it is set whenever the match succeeds.
			if(gText.Success)
			{
				// int.Parse throws OverflowException on a digit run too large for an int, and that
				// exception leaves this method unchanged.
				pointValues[0] = int.Parse(gText.Value);

				Group gDocumentPart = match.Groups["documentPart"];
				Group gField2Number = match.Groups["field2Number"];
				Group gField2Prime = match.Groups["field2Prime"];
				// At most one of the three position-two alternatives can match, so this chain sets
				// at most one of slots 1, 2 and 3. A number goes to slot 2 and a prime letter to
				// slot 3.
				if(gDocumentPart.Success)
				{
					pointValues[1] = AlphabeticNumerals.ToInteger(gDocumentPart.Value);
				}
				else if(gField2Number.Success)
				{
					pointValues[2] = int.Parse(gField2Number.Value);
				}
				else if(gField2Prime.Success)
				{
					pointValues[3] = AlphabeticNumerals.ToInteger(gField2Prime.Value);
				}

				Group gField3Number = match.Groups["field3Number"];
				Group gField3Prime = match.Groups["field3Prime"];
				if(gField3Number.Success)
				{
					// A number in the third position is a column when a document part letter came
					// before it, or when the column is still free and a fourth-position number
					// follows as the line; otherwise it is the closing line number. "12.o.3" fills
					// slots 0, 1 and 2, while "12.p.5" fills slots 0, 3 and 4 and leaves 1 and 2
					// at zero.
					if(pointValues[1] != 0 || (pointValues[2] == 0 && match.Groups["field4Number"].Success))
					{
						pointValues[2] = int.Parse(gField3Number.Value);
					}
					else
					{
						pointValues[4] = int.Parse(gField3Number.Value);
					}
				}
				else if(gField3Prime.Success)
				{
					// A prime letter in position three, as in "12.o.p" or "12.3.p", goes to slot
					// 3.
					pointValues[3] = AlphabeticNumerals.ToInteger(gField3Prime.Value);
				}

				Group gField4Number = match.Groups["field4Number"];
				Group gField4Prime = match.Groups["field4Prime"];
				// A fourth-position number is stored as the line. "12.o.3.5" leaves slot 3 at zero
				// and stores 5 in slot 4.
				if(gField4Number.Success)
				{
					pointValues[4] = int.Parse(gField4Number.Value);
				}
				else if(gField4Prime.Success)
				{
					// A prime letter in position four goes to slot 3 whatever came before it. A
					// fifth number is read here into slot 4, so "12.o.3.p.5" fills all five slots.
					pointValues[3] = AlphabeticNumerals.ToInteger(gField4Prime.Value);
					Group gField5Number = match.Groups["field5Number"];
					if(gField5Number.Success)
					{
						pointValues[4] = int.Parse(gField5Number.Value);
					}
				}
			}
			// Zero slots at the end are dropped: "12.3" returns [12, 0, 3], and "12.0" returns
			// just [12], which writes back as "12".
			return pointValues.TrimEndWhere(nValue => nValue == 0).ToArray();
		}

		/// <summary>
		/// The constructor only passes the name to the base class. Create is the path that also
		/// runs Initialize.
		/// </summary>
		public LettersFromEarlyMesopotamiaDataType(string strName) : base(strName)
		{
		}

		/// <summary>
		/// Field names the start- productions tag values with, in slot order: field1 text, field2
		/// document part, field3 column, field4 prime, field5 line.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
			}
		}

		/// <summary>
		/// The end- counterparts, filled by the productions that parse the far side of a range.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
			}
		}

		/// <summary>
		/// Builds the instance and runs Initialize on it before handing it out.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var result = new LettersFromEarlyMesopotamiaDataType(strName);
			result.Initialize();
			return result;
		}

		/// <summary>
		/// Builds the grammar for one culture and parse type and returns all its elements keyed by
		/// name. A nonterminal is created the first time its name is mentioned, so a rule can refer
		/// to one whose productions are added further down. Each level (text, document part,
		/// column, prime, line, plus the title- and word-led forms) has a -range rule for the start
		/// of a reference and a matching -ending rule for the far end of a range. The parse- and
		/// detect rules at the bottom are the entry points.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// GetOrAddValue returns the stored element or stores a new empty NonTerminal under the
			// name. That is how desc-from-Line-ending, used inside desc-from-Prime-ending before
			// its own productions are added, resolves to one shared object.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = str => dictElements.GetOrAddValue(str, () =>
			{
				return new NonTerminal<string, GrammarParsingResult>(str);
			});
			// The as cast yields null for an entry that isn't a NonTerminal. Every name passed to
			// it in this method is created as a NonTerminal, never one of the fixed entries added
			// below.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// These fixed entries must go in before any fnGetElement call for the same name.
			// Otherwise a placeholder NonTerminal would already sit under that key, and
			// Dictionary.Add would throw ArgumentException.
			dictElements.Add("ws", Whitespace);
			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Reads a number written with a thousands comma: one or two digits, a comma matched
			// for the culture, then three digits.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic")
				.With(nonTerminal =>
				{
					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
						list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
							{
								// The value is list[0] * 1000 + list[2], with list[1] being the
								// comma, so "12,345" gives 12 * 1000 + 345 = 12345. Original joins
								// the three parts' original text back together.
								NumberStyle = NumberStyle.Arabic,
								NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue
							},
						new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str){
								NumberStyle = NumberStyle.Arabic,
								NumericValue = int.Parse(str)
							},
							str => Regex.IsMatch(str, "[0-9]{1,2}")
						),
						MatchString(",", culture, parseType),
						new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str){
								NumberStyle = NumberStyle.Arabic,
								NumericValue = int.Parse(str)
							},
							str => Regex.IsMatch(str, "[0-9]{3}")
					)));
				})
			);
			// Word tables come from ValuesFromTitleTable, keyed by the last argument.
			// document-part-table and prime-table supply slot values directly (field2 and field4).
			// Title, column and line words only introduce the references that follow them.
			dictElements.Add("Title-table", ValuesFromTitleTable(culture, parseType, "Title-table", "title"));
			dictElements.Add("document-part-table", ValuesFromTitleTable(culture, parseType, "document-part-table", "document-part"));
			dictElements.Add("column-word-table", ValuesFromTitleTable(culture, parseType, "column-word-table", "column"));
			dictElements.Add("prime-table", ValuesFromTitleTable(culture, parseType, "prime-table", "prime"));
			dictElements.Add("line-word-table", ValuesFromTitleTable(culture, parseType, "line-word-table", "line"));

			// \p{Pd} accepts any Unicode dash, including the plain hyphen, with optional
			// whitespace on both sides. dash is the only range separator.
			fnGetNonTerminal("dash").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// Semicolon and comma separators require the ws element after the mark, while
			// whitespace before it is optional.
			fnGetNonTerminal("semicolon-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")));

			fnGetNonTerminal("comma-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")));

			// optional-ws can match nothing, which lets X-Prime-separator join a line number to
			// its prime with no space.
			fnGetNonTerminal("optional-ws").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// Period and colon allow whitespace on both sides but don't require it.
			fnGetNonTerminal("period").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("colon").AddProduction(CreateProduction(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)));

			// Leaf rules tie one parsed value to one field. Arabic numbers become text (field1),
			// column (field3) and line (field5), and table values become document part (field2)
			// and prime (field4). start- versions feed the first point of a range and end-
			// versions the second.
			fnGetNonTerminal("end-Prime-default").AddProduction(CreateProduction(
				fnGetElement("prime-table").Transform(GrammarParsingResult.AsField("end-field4"))));

			fnGetNonTerminal("start-Prime-default").AddProduction(CreateProduction(
				fnGetElement("prime-table").Transform(GrammarParsingResult.AsField("start-field4"))));

			fnGetNonTerminal("end-Line-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5"))));

			fnGetNonTerminal("start-Line-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5"))));

			// The word rules match only the word and set no field. The number or value after the
			// word carries the data.
			fnGetNonTerminal("LineWord-default").AddProduction(CreateProduction(
				fnGetElement("line-word-table")));

			fnGetNonTerminal("end-Column-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3"))));

			fnGetNonTerminal("start-Column-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3"))));

			fnGetNonTerminal("ColumnWord-default").AddProduction(CreateProduction(
				fnGetElement("column-word-table")));

			fnGetNonTerminal("end-DocumentPart-default").AddProduction(CreateProduction(
				fnGetElement("document-part-table").Transform(GrammarParsingResult.AsField("end-field2"))));

			fnGetNonTerminal("start-DocumentPart-default").AddProduction(CreateProduction(
				fnGetElement("document-part-table").Transform(GrammarParsingResult.AsField("start-field2"))));

			fnGetNonTerminal("end-Text-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1"))));

			fnGetNonTerminal("start-Text-default").AddProduction(CreateProduction(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1"))));

			// Title-default likewise matches the title word without tagging a field; the text
			// reference after it sets field1.
			fnGetNonTerminal("Title-default").AddProduction(CreateProduction(
				fnGetElement("Title-table")));

			// Items in a list are separated by a semicolon or a comma, each followed by
			// whitespace.
			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(
				fnGetElement("semicolon-ws")));

			fnGetNonTerminal("list-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")));

			fnGetNonTerminal("range-separator").AddProduction(CreateProduction(
				fnGetElement("dash")));

			// Between two numbers of one reference the separator may be whitespace, a period or a
			// colon.
			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("ws")));

			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("period")));

			fnGetNonTerminal("X-Y-separator").AddProduction(CreateProduction(
				fnGetElement("colon")));

			// XWord-Y-separator follows an introducing word and is whitespace only.
			// X-YWord-separator comes before a word and also allows a comma.
			fnGetNonTerminal("XWord-Y-separator").AddProduction(CreateProduction(
				fnGetElement("ws")));

			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(
				fnGetElement("ws")));

			fnGetNonTerminal("X-YWord-separator").AddProduction(CreateProduction(
				fnGetElement("comma-ws")));

			// A prime may follow its line number directly or after whitespace.
			fnGetNonTerminal("X-Prime-separator").AddProduction(CreateProduction(
				fnGetElement("optional-ws")));

			// Anchored forms begin with a word or a title, so a list item or a range end can
			// restart from one. Internal anchors are led by a document-part, column or line word,
			// and external anchors by a title.
			fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("LineWord-ending")));

			fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("ColumnWord-ending")));

			fnGetNonTerminal("internal-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("DocumentPart-ending")));

			fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(
				fnGetElement("LineWord-range")));

			fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(
				fnGetElement("ColumnWord-range")));

			fnGetNonTerminal("internal-anchored-range").AddProduction(CreateProduction(
				fnGetElement("DocumentPart-range")));

			fnGetNonTerminal("external-anchored-ending").AddProduction(CreateProduction(
				fnGetElement("Title-ending")));

			fnGetNonTerminal("external-anchored-range").AddProduction(CreateProduction(
				fnGetElement("Title-range")));

			// anchored-ending and anchored-range accept either kind of anchor, so any level can
			// switch to a word-led or title-led form after a separator.
			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(
				fnGetElement("internal-anchored-ending")));

			fnGetNonTerminal("anchored-ending").AddProduction(CreateProduction(
				fnGetElement("external-anchored-ending")));

			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(
				fnGetElement("internal-anchored-range")));

			fnGetNonTerminal("anchored-range").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));

			// next-X lists what may follow a list separator at level X: another reference at that
			// level, or any anchored reference.
			fnGetNonTerminal("next-Prime").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));

			fnGetNonTerminal("next-Prime").AddProduction(CreateProduction(
				fnGetElement("Prime-range")));

			// Under ParseType.Reference the list alternatives are never added, so a semicolon or
			// comma can't start a second item; dash ranges still parse.
			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-Prime-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Prime").Transform(GrammarParsingResult.AsNext)));
			}

			fnGetNonTerminal("more-Prime-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			// X-ending-cont and X-default-ending-cont let a range end stop after its last number
			// or go on into a list of further references.
			fnGetNonTerminal("Prime-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Prime-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Prime-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Prime-ending-cont")));

			// At a prime-level range end, the fields written before the prime come first: an
			// optional text and column, then the end line number and its optional space.
			fnGetNonTerminal("desc-from-Prime-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Line-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Line-default"),
				fnGetElement("X-Prime-separator")));

			fnGetNonTerminal("Prime-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Prime-default"),
				fnGetElement("Prime-default-ending-cont")));

			// A prime-level range end is either an anchored form or the end prime, optionally
			// preceded by those higher fields.
			fnGetNonTerminal("Prime-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")));

			fnGetNonTerminal("Prime-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Prime-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("Prime-ending-asc")));

			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-Prime").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Prime").Transform(GrammarParsingResult.AsNext)));
			}

			// After a prime reference starts, a dash may lead to an anchored end or to a
			// prime-level end.
			fnGetNonTerminal("more-Prime").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));

			fnGetNonTerminal("more-Prime").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Prime-ending")));

			fnGetNonTerminal("Prime-cont").AddProduction(CreateProduction(
				fnGetElement("more-Prime").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Prime-default-cont").AddProduction(CreateProduction(
				fnGetElement("Prime-cont")));

			// Before a start prime come the line number and optional space, optionally headed by
			// text and column. The prime is written last even though its field number is below the
			// line's.
			fnGetNonTerminal("desc-from-Prime").AddProduction(CreateProduction(
				fnGetElement("desc-from-Line").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Line-default"),
				fnGetElement("X-Prime-separator")));

			fnGetNonTerminal("Prime-asc").AddProduction(CreateProduction(
				fnGetElement("start-Prime-default"),
				fnGetElement("Prime-default-cont")));

			fnGetNonTerminal("Prime-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-Prime").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("Prime-asc")));

			// After a list separator at line level, another line range or an anchored reference
			// may follow.
			fnGetNonTerminal("next-Line").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));

			fnGetNonTerminal("next-Line").AddProduction(CreateProduction(
				fnGetElement("Line-range")));

			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-Line-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
			}

			fnGetNonTerminal("more-Line-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Line-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Line-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Line-ending-cont")));

			// An end line can go on to an end prime, so the far side of a range can carry its own
			// prime.
			fnGetNonTerminal("Line-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Prime-separator"),
				fnGetElement("Prime-ending-asc")));

			// A line in a range end can be reached three ways: text then line (desc-once), column
			// then line (desc-some), or text, column then line (desc-all).
			fnGetNonTerminal("desc-once-from-Line-ending").AddProduction(CreateProduction(
				fnGetElement("end-Text-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("desc-some-from-Line-ending").AddProduction(CreateProduction(
				fnGetElement("end-Column-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("desc-all-from-Line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Column-ending"),
				fnGetElement("end-Column-default"),
				fnGetElement("X-Y-separator")));

			// Optional text plus column, or text alone. desc-from-Prime-ending is the only rule
			// that uses it.
			fnGetNonTerminal("desc-from-Line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Column-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Column-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("desc-from-Line-ending").AddProduction(CreateProduction(
				fnGetElement("end-Text-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("Line-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Line-default"),
				fnGetElement("Line-default-ending-cont")));

			fnGetNonTerminal("Line-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")));

			// desc-once and desc-all are followed by Line-ending-asc, which may go on to a prime.
			// desc-some goes straight to the end line and an optional list.
			fnGetNonTerminal("Line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-once-from-Line-ending"),
				fnGetElement("Line-ending-asc")));

			fnGetNonTerminal("Line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-some-from-Line-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Line-default"),
				fnGetElement("more-Line-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Line-ending").AddProduction(CreateProduction(
				fnGetElement("desc-all-from-Line-ending"),
				fnGetElement("Line-ending-asc")));

			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-Line").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Line").Transform(GrammarParsingResult.AsNext)));
			}

			// A dash after a line reference leads to an anchored end or a line-level end.
			fnGetNonTerminal("more-Line").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));

			fnGetNonTerminal("more-Line").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Line-ending")));

			fnGetNonTerminal("Line-cont").AddProduction(CreateProduction(
				fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Line-default-cont").AddProduction(CreateProduction(
				fnGetElement("Line-cont")));

			// A line may be followed by a prime here, which gives a second route into a prime
			// reference besides Prime-range.
			fnGetNonTerminal("Line-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Prime-separator"),
				fnGetElement("Prime-asc")));

			// The start-side prefixes mirror the ending ones, with start- fields in place of end-
			// fields.
			fnGetNonTerminal("desc-once-from-Line").AddProduction(CreateProduction(
				fnGetElement("start-Text-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("desc-some-from-Line").AddProduction(CreateProduction(
				fnGetElement("start-Column-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("desc-all-from-Line").AddProduction(CreateProduction(
				fnGetElement("desc-from-Column"),
				fnGetElement("start-Column-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("desc-from-Line").AddProduction(CreateProduction(
				fnGetElement("desc-from-Column").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Column-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("desc-from-Line").AddProduction(CreateProduction(
				fnGetElement("start-Text-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("Line-asc").AddProduction(CreateProduction(
				fnGetElement("start-Line-default"),
				fnGetElement("Line-default-cont")));

			// Line-range accepts text then line, an optional column then line, or text, column
			// then line. Only the middle form can be a bare line number with no prefix.
			fnGetNonTerminal("Line-range").AddProduction(CreateProduction(
				fnGetElement("desc-once-from-Line"),
				fnGetElement("Line-asc")));

			fnGetNonTerminal("Line-range").AddProduction(CreateProduction(
				fnGetElement("desc-some-from-Line").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Line-default"),
				fnGetElement("more-Line").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Line-range").AddProduction(CreateProduction(
				fnGetElement("desc-all-from-Line"),
				fnGetElement("Line-asc")));

			// After a line word, the line reference follows with whitespace, and an end may do the
			// same.
			fnGetNonTerminal("LineWord-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Line-ending-asc")));

			// Before a line word may come a column (optionally headed by text) or a text number
			// alone, each followed by whitespace or a comma.
			fnGetNonTerminal("desc-from-LineWord-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Column-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("end-Column-default"),
				fnGetElement("X-YWord-separator")));

			fnGetNonTerminal("desc-from-LineWord-ending").AddProduction(CreateProduction(
				fnGetElement("end-Text-default"),
				fnGetElement("X-YWord-separator")));

			fnGetNonTerminal("LineWord-ending-asc").AddProduction(CreateProduction(
				fnGetElement("LineWord-default"),
				fnGetElement("LineWord-default-ending-cont")));

			fnGetNonTerminal("LineWord-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-LineWord-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("LineWord-ending-asc")));

			fnGetNonTerminal("LineWord-default-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Line-asc")));

			fnGetNonTerminal("desc-from-LineWord").AddProduction(CreateProduction(
				fnGetElement("desc-from-Column").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-Column-default"),
				fnGetElement("X-YWord-separator")));

			fnGetNonTerminal("desc-from-LineWord").AddProduction(CreateProduction(
				fnGetElement("start-Text-default"),
				fnGetElement("X-YWord-separator")));

			fnGetNonTerminal("LineWord-asc").AddProduction(CreateProduction(
				fnGetElement("LineWord-default"),
				fnGetElement("LineWord-default-cont")));

			// A word-led line reference with an optional text or text-and-column prefix.
			fnGetNonTerminal("LineWord-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-LineWord").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("LineWord-asc")));

			// After a list separator at column level, another column range or an anchored
			// reference may follow.
			fnGetNonTerminal("next-Column").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));

			fnGetNonTerminal("next-Column").AddProduction(CreateProduction(
				fnGetElement("Column-range")));

			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-Column-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext)));
			}

			fnGetNonTerminal("more-Column-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Column-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Column-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Column-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Column-ending-cont")));

			// An end column may stop, go on to an end line, or go on to a line word and an end
			// line.
			fnGetNonTerminal("Column-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Line-ending-asc")));

			fnGetNonTerminal("Column-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("LineWord-ending-asc")));

			fnGetNonTerminal("desc-from-Column-ending").AddProduction(CreateProduction(
				fnGetElement("end-Text-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("Column-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Column-default"),
				fnGetElement("Column-default-ending-cont")));

			fnGetNonTerminal("Column-ending").AddProduction(CreateProduction(
				fnGetElement("anchored-ending")));

			// A bare end column, as the 4 in "12.3-4", fills end-field3 and may be followed by a
			// list.
			fnGetNonTerminal("Column-ending").AddProduction(CreateProduction(
				fnGetElement("end-Column-default"),
				fnGetElement("more-Column-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Column-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-Column-ending"),
				fnGetElement("Column-ending-asc")));

			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-Column").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Column").Transform(GrammarParsingResult.AsNext)));
			}

			// A dash after a column reference leads to an anchored end or a column-level end.
			fnGetNonTerminal("more-Column").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));

			fnGetNonTerminal("more-Column").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Column-ending")));

			fnGetNonTerminal("Column-cont").AddProduction(CreateProduction(
				fnGetElement("more-Column").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Column-default-cont").AddProduction(CreateProduction(
				fnGetElement("Column-cont")));

			fnGetNonTerminal("Column-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Line-asc")));

			fnGetNonTerminal("Column-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("LineWord-asc")));

			fnGetNonTerminal("desc-from-Column").AddProduction(CreateProduction(
				fnGetElement("start-Text-default"),
				fnGetElement("X-Y-separator")));

			fnGetNonTerminal("Column-asc").AddProduction(CreateProduction(
				fnGetElement("start-Column-default"),
				fnGetElement("Column-default-cont")));

			// A column may start a reference without a text number, but then it can only be
			// followed by a dash or list, not by a line.
			fnGetNonTerminal("Column-range").AddProduction(CreateProduction(
				fnGetElement("start-Column-default"),
				fnGetElement("more-Column").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Column-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-Column"),
				fnGetElement("Column-asc")));

			// A column word is followed by whitespace and a column reference, both at the start
			// and at the far end of a range.
			fnGetNonTerminal("ColumnWord-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Column-ending-asc")));

			fnGetNonTerminal("desc-from-ColumnWord-ending").AddProduction(CreateProduction(
				fnGetElement("end-Text-default"),
				fnGetElement("X-YWord-separator")));

			fnGetNonTerminal("ColumnWord-ending-asc").AddProduction(CreateProduction(
				fnGetElement("ColumnWord-default"),
				fnGetElement("ColumnWord-default-ending-cont")));

			fnGetNonTerminal("ColumnWord-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-ColumnWord-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("ColumnWord-ending-asc")));

			fnGetNonTerminal("ColumnWord-default-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Column-asc")));

			// Before a column word only a text number may appear, followed by whitespace or a
			// comma.
			fnGetNonTerminal("desc-from-ColumnWord").AddProduction(CreateProduction(
				fnGetElement("start-Text-default"),
				fnGetElement("X-YWord-separator")));

			fnGetNonTerminal("ColumnWord-asc").AddProduction(CreateProduction(
				fnGetElement("ColumnWord-default"),
				fnGetElement("ColumnWord-default-cont")));

			fnGetNonTerminal("ColumnWord-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-ColumnWord").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("ColumnWord-asc")));

			// After a list separator at document-part level, only an anchored reference may
			// follow.
			fnGetNonTerminal("next-DocumentPart").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));

			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-DocumentPart-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-DocumentPart").Transform(GrammarParsingResult.AsNext)));
			}

			fnGetNonTerminal("more-DocumentPart-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("DocumentPart-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-DocumentPart-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("DocumentPart-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("DocumentPart-ending-cont")));

			// After an end document part, the reference can go down to a line or a column, with or
			// without the matching word, or stop there.
			fnGetNonTerminal("DocumentPart-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Line-ending-asc")));

			fnGetNonTerminal("DocumentPart-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("LineWord-ending-asc")));

			fnGetNonTerminal("DocumentPart-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Column-ending-asc")));

			fnGetNonTerminal("DocumentPart-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("ColumnWord-ending-asc")));

			fnGetNonTerminal("desc-from-DocumentPart-ending").AddProduction(CreateProduction(
				fnGetElement("end-Text-default"),
				fnGetElement("X-YWord-separator")));

			fnGetNonTerminal("DocumentPart-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-DocumentPart-default"),
				fnGetElement("DocumentPart-default-ending-cont")));

			fnGetNonTerminal("DocumentPart-ending").AddProduction(CreateProduction(
				fnGetElement("desc-from-DocumentPart-ending").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("DocumentPart-ending-asc")));

			// Under ParseType.Reference this list alternative is left out like the others.
			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-DocumentPart").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-DocumentPart").Transform(GrammarParsingResult.AsNext)));
			}

			// A dash after a document part is followed only by an anchored end.
			fnGetNonTerminal("more-DocumentPart").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));

			fnGetNonTerminal("DocumentPart-cont").AddProduction(CreateProduction(
				fnGetElement("more-DocumentPart").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("DocumentPart-default-cont").AddProduction(CreateProduction(
				fnGetElement("DocumentPart-cont")));

			// From a document part, a start reference can go down to a line or a column, with or
			// without the matching word, or stop.
			fnGetNonTerminal("DocumentPart-default-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Line-asc")));

			fnGetNonTerminal("DocumentPart-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("LineWord-asc")));

			fnGetNonTerminal("DocumentPart-default-cont").AddProduction(CreateProduction(
				fnGetElement("XWord-Y-separator"),
				fnGetElement("Column-asc")));

			fnGetNonTerminal("DocumentPart-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("ColumnWord-asc")));

			// A document part may follow a text number after whitespace or a comma.
			fnGetNonTerminal("desc-from-DocumentPart").AddProduction(CreateProduction(
				fnGetElement("start-Text-default"),
				fnGetElement("X-YWord-separator")));

			fnGetNonTerminal("DocumentPart-asc").AddProduction(CreateProduction(
				fnGetElement("start-DocumentPart-default"),
				fnGetElement("DocumentPart-default-cont")));

			fnGetNonTerminal("DocumentPart-range").AddProduction(CreateProduction(
				fnGetElement("desc-from-DocumentPart").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("DocumentPart-asc")));

			// After a list separator at text level, another text range or an anchored reference
			// may follow.
			fnGetNonTerminal("next-Text").AddProduction(CreateProduction(
				fnGetElement("anchored-range")));

			fnGetNonTerminal("next-Text").AddProduction(CreateProduction(
				fnGetElement("Text-range")));

			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-Text-ending").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)));
			}

			fnGetNonTerminal("more-Text-ending").AddProduction(CreateProduction(
				fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Text-ending-cont").AddProduction(CreateProduction(
				fnGetElement("more-Text-ending").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("Text-ending-cont")));

			// An end text number can go on to any lower level: line, line word, column, column
			// word or document part.
			fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Line-ending-asc")));

			fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("LineWord-ending-asc")));

			fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Column-ending-asc")));

			fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("ColumnWord-ending-asc")));

			fnGetNonTerminal("Text-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("DocumentPart-ending-asc")));

			fnGetNonTerminal("Text-ending-asc").AddProduction(CreateProduction(
				fnGetElement("end-Text-default"),
				fnGetElement("Text-default-ending-cont")));

			// A text-level range end always starts with an end text number; word-led ends come in
			// through more-Text instead.
			fnGetNonTerminal("Text-ending").AddProduction(CreateProduction(
				fnGetElement("Text-ending-asc")));

			if(parseType != ParseType.Reference)
			{
				fnGetNonTerminal("more-Text").AddProduction(CreateProduction(
					fnGetElement("list-separator"),
					fnGetElement("next-Text").Transform(GrammarParsingResult.AsNext)));
			}

			fnGetNonTerminal("more-Text").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("anchored-ending")));

			// A dash after a text-level reference leads to an anchored end or a text-level end.
			fnGetNonTerminal("more-Text").AddProduction(CreateProduction(
				fnGetElement("range-separator"),
				fnGetElement("Text-ending")));

			fnGetNonTerminal("Text-cont").AddProduction(CreateProduction(
				fnGetElement("more-Text").AsOptional(GrammarParsingResult.Empty)));

			fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
				fnGetElement("Text-cont")));

			// From a text number the reference can go straight to a line or a column with the same
			// separator, so "12.5" can be read as text then line or as text then column.
			fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Line-asc")));

			fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("LineWord-asc")));

			fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-Y-separator"),
				fnGetElement("Column-asc")));

			fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("ColumnWord-asc")));

			fnGetNonTerminal("Text-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("DocumentPart-asc")));

			fnGetNonTerminal("Text-asc").AddProduction(CreateProduction(
				fnGetElement("start-Text-default"),
				fnGetElement("Text-default-cont")));

			// Text-range has no prefix, because text is the top numeric level.
			fnGetNonTerminal("Text-range").AddProduction(CreateProduction(
				fnGetElement("Text-asc")));

			// A title is followed by whitespace or a comma and then a text-level reference, both
			// at the start and at the far end of a range.
			fnGetNonTerminal("Title-default-ending-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Text-ending-asc")));

			fnGetNonTerminal("Title-ending-asc").AddProduction(CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-ending-cont")));

			fnGetNonTerminal("Title-ending").AddProduction(CreateProduction(
				fnGetElement("Title-ending-asc")));

			fnGetNonTerminal("Title-default-cont").AddProduction(CreateProduction(
				fnGetElement("X-YWord-separator"),
				fnGetElement("Text-asc")));

			fnGetNonTerminal("Title-asc").AddProduction(CreateProduction(
				fnGetElement("Title-default"),
				fnGetElement("Title-default-cont")));

			fnGetNonTerminal("Title-range").AddProduction(CreateProduction(
				fnGetElement("Title-asc")));

			// This CreateProduction overload may return null. When it does, detect has no
			// Text-range path and only title-led references are detected.
			Production<string, GrammarParsingResult> productionDetect = CreateProduction(parseType, 80, 80, null, fnGetElement("Text-range"));
			if(productionDetect != null)
			{
				fnGetNonTerminal("detect").AddProduction(productionDetect);
			}

			fnGetNonTerminal("detect").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));

			// parse-none goes through detect. parse-data-type accepts a title-led reference or a
			// text-level one.
			fnGetNonTerminal("parse-none").AddProduction(CreateProduction(
				fnGetElement("detect")));

			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));

			fnGetNonTerminal("parse-data-type").AddProduction(CreateProduction(
				fnGetElement("Text-range")));

			// Each parse-levelN-anchors rule includes the one below it. Level 0 accepts title-led
			// forms, level 1 adds document-part ranges, level 2 column-word ranges and level 4
			// line-word ranges.
			fnGetNonTerminal("parse-level0-anchors").AddProduction(CreateProduction(
				fnGetElement("external-anchored-range")));

			fnGetNonTerminal("parse-level0").AddProduction(CreateProduction(
				fnGetElement("parse-level0-anchors")));

			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level0-anchors")));

			fnGetNonTerminal("parse-level1-anchors").AddProduction(CreateProduction(
				fnGetElement("DocumentPart-range")));

			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(
				fnGetElement("parse-level1-anchors")));

			// Besides the anchors, level 1 accepts Text-range, level 3 Column-range, level 4
			// Prime-range and level 5 Line-range. Levels 0 and 2 accept anchored forms only.
			fnGetNonTerminal("parse-level1").AddProduction(CreateProduction(
				fnGetElement("Text-range")));

			fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level1-anchors")));

			fnGetNonTerminal("parse-level2-anchors").AddProduction(CreateProduction(
				fnGetElement("ColumnWord-range")));

			fnGetNonTerminal("parse-level2").AddProduction(CreateProduction(
				fnGetElement("parse-level2-anchors")));

			fnGetNonTerminal("parse-level3-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level2-anchors")));

			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(
				fnGetElement("parse-level3-anchors")));

			fnGetNonTerminal("parse-level3").AddProduction(CreateProduction(
				fnGetElement("Column-range")));

			fnGetNonTerminal("parse-level4-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level3-anchors")));

			fnGetNonTerminal("parse-level4-anchors").AddProduction(CreateProduction(
				fnGetElement("LineWord-range")));

			fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(
				fnGetElement("parse-level4-anchors")));

			fnGetNonTerminal("parse-level4").AddProduction(CreateProduction(
				fnGetElement("Prime-range")));

			fnGetNonTerminal("parse-level5-anchors").AddProduction(CreateProduction(
				fnGetElement("parse-level4-anchors")));

			fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(
				fnGetElement("parse-level5-anchors")));

			fnGetNonTerminal("parse-level5").AddProduction(CreateProduction(
				fnGetElement("Line-range")));
			// The dictionary holds the fixed elements, the word tables and every nonterminal named
			// above, including the parse- and detect entry points.
			return dictElements;
		}
	}
}
