/*
 * Converts between the up to five integer values of a reference point and a dotted string made of
 * an inscription number and up to four further parts. It also builds the grammar that reads
 * written references, ranges and lists into named start and end fields. PointToStringData writes
 * the dotted form and PointValuesFromStringData reads it back through s_reStringFormatReference,
 * so a change to any one of the three must be matched in the other two. GenerateGrammar builds one
 * family of rules per level, from the inscription down to the third number, and each level's field
 * rules fill one of the names listed by StartHierarchy and EndHierarchy. Create builds an instance
 * and calls Initialize on it before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.Utility;
using Sytato.DataTypes.Grammar;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using Sytato.Globalization;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// The five value slots, in order, hold the inscription, a letter, and three further parts. The
	/// grammar fills field1 through field5 in that same order: inscription, letter, first number,
	/// second number and third number.
	/// </summary>
	public sealed class SemiticInscriptionsDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Only named groups capture. After the inscription number, the first dotted part is a
		/// number or a letter, and the two parts after it may be letters too, where
		/// PointToStringData writes the fourth value of 0x10. IgnoreCase lets upper-case letters
		/// match too.
		/// </summary>
		private static readonly Regex s_reStringFormatReference =
			new Regex(@"^(?'inscription'[0-9]+)(\.((?'firstNumber'[0-9]+)|(?'firstLetter'[a-z]))(\.((?'secondNumber'[0-9]+)|(?'secondLetter'[a-z]+))(\.((?'thirdNumber'[0-9]+)|(?'thirdLetter'[a-z]+))(\.(?'fourthNumber'[0-9]+))?)?)?)?$",
				RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// Gives every detected result the same score of 80; nothing in the parsed result changes
		/// the score.
		/// </summary>
		protected override int ScoreDetectResult(GrammarParsingResult result)
		{
			return 80;
		}

		/// <summary>
		/// Adds a suffix to the base render case for two inscription numbers and returns the base
		/// case unchanged for every other point. An empty value list also falls through to the base
		/// case.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			NumericHierarchyReferencePointValueCollection values = point.Values;
			if (values.Count != 0)
			{
				// Inscription 0x07 takes its suffix whatever the number of values, so both {7} and
				// {7, 1, 2} get it.
				if (values[0] == 0x07 /* Seal Inscriptions */)
				{
					return base.DeterminePointRenderCase(point) + "ka";
				}
				else if ( values.Count > 3 && values[0] == 0x10 /* Semitic Inscriptions: Greek & Latin Periods */ )
				{
					// Inscription 0x10 takes its suffix only when a fourth value exists, which is
					// the value PointToStringData writes as a letter; {16, 1, 2} stays on the base
					// case.
					return base.DeterminePointRenderCase(point) + "wm";
				}
			}

			return base.DeterminePointRenderCase(point);
		}

		/// <summary>
		/// Writes the values as period-separated parts: the inscription as a number, the second
		/// value as a lower-case letter, the third and fifth as numbers, and the fourth as a number
		/// or a letter. Each part is written only when the collection holds that many values, so a
		/// shorter list gives a shorter string with no trailing period. For example, {5, 2, 3}
		/// gives 5, a period, the letter form of 2, a period and 3.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder stbStringData = new StringBuilder();

			NumericHierarchyReferencePointValueCollection values = point.Values;
			int nValueCount = values.Count;

			// An empty value list yields an empty string.
			if(nValueCount > 0)
			{
				int nValue = values[0];
				stbStringData.Append(nValue.ToString());

				if(nValueCount > 1)
				{
					int nSecondNumber = values[0x01];
					// A zero second value writes nothing, not even its period. The parser mirrors
					// this: {5, 0, 3} is written as 5.3, and PointValuesFromStringData puts a
					// number that follows the inscription into slot 2, giving {5, 0, 3} back.
					if(0 != nSecondNumber)
					{
						stbStringData.Append('.');
						stbStringData.Append(AlphabeticNumerals.ToLowerCaseString(nSecondNumber));
					}

					// Once present, the third value always gets its period and number, even when
					// it is zero, so {5, 1, 0, 4} keeps an explicit 0 part and parses back into
					// the same slots.
					if(nValueCount > 2)
					{
						stbStringData.Append('.');
						stbStringData.Append(values[0x02].ToString());

						if(nValueCount > 3)
						{
							stbStringData.Append('.');

							// Only inscription 0x10 writes the fourth value as a letter, which the
							// parser reads back after a number or after a letter and a number.
							if (nValue == 0x10 /* Semitic Inscriptions: Greek & Latin Periods */ )
							{
								stbStringData.Append(AlphabeticNumerals.ToLowerCaseString(values[0x03]));
							}
							else
							{
								stbStringData.Append(values[0x03].ToString());
							}

							// The fifth value is written as a number for every inscription.
							if(nValueCount > 4)
							{
								stbStringData.Append('.');
								stbStringData.Append(values[0x04].ToString());
							}
						}
					}
				}
			}

			return stbStringData.ToString();
		}

		/// <summary>
		/// Parses the dotted string into up to five values according to which named groups matched,
		/// then drops trailing zeros. A letter after the inscription fills slot 1 and pushes the
		/// following parts into slots 2 to 4. A number after the inscription goes straight to slot
		/// 2 and leaves slot 1 at zero. Either way, each part lands in the slot PointToStringData
		/// reads it from.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Slots that nothing fills stay zero, the same value as an absent part, which is why
			// the trailing zeros can be trimmed at the end.
			int[] arrValues = new int[0x05];

			Match matchStructure = s_reStringFormatReference.Match(segData.ToString());
			// Any text the pattern rejects, including an empty segment, throws a FormatException.
			// The message carries the segment's Owner, not the segment text.
			if (!matchStructure.Success)
			{
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}

			Group groupInscription = matchStructure.Groups["inscription"];
			// The pattern does not make the inscription group optional, so after a successful
			// match this test is always true.
			if (groupInscription.Success)
			{
				// Int32.Parse throws an OverflowException for a digit run too long for an int; any
				// run of eleven digits is already larger than Int32.MaxValue.
				arrValues[0] = Int32.Parse(groupInscription.Value);

				Group groupFirstLetter = matchStructure.Groups["firstLetter"];
				Group groupFirstNumber = matchStructure.Groups["firstNumber"];

				// Letter branch: for 5.c.12.3.4 the parts fill slots 0 to 4 in order, giving 5,
				// the integer for c, 12, 3 and 4.
				if (groupFirstLetter.Success)
				{
					arrValues[1] = AlphabeticNumerals.ToInteger(groupFirstLetter.Value);

					Group groupSecondNumber = matchStructure.Groups["secondNumber"];
					// Each deeper part is read only when the part before it was read, which
					// follows the nesting of the optional groups in the pattern.
					if (groupSecondNumber.Success)
					{
						arrValues[2] = Int32.Parse(groupSecondNumber.Value);

						Group groupThirdNumber = matchStructure.Groups["thirdNumber"];
						Group groupThirdLetter = matchStructure.Groups["thirdLetter"];
						if (groupThirdNumber.Success || groupThirdLetter.Success)
						{
							// The third part may be a number or a letter. The letter form is the
							// one PointToStringData writes for the fourth value of inscription
							// 0x10.
							arrValues[3] = groupThirdNumber.Success ? Int32.Parse(groupThirdNumber.Value) : AlphabeticNumerals.ToInteger(groupThirdLetter.Value);

							Group groupFourthNumber = matchStructure.Groups["fourthNumber"];
							if (groupFourthNumber.Success)
							{
								arrValues[4] = Int32.Parse(groupFourthNumber.Value);
							}
						}
					}
				}
				else if (groupFirstNumber.Success)
				{
					// Number branch: the number goes into slot 2, so 5.3 becomes {5, 0, 3}, with
					// slot 1 left at zero for the absent letter.
					arrValues[2] = Int32.Parse(groupFirstNumber.Value);

					Group groupSecondNumber = matchStructure.Groups["secondNumber"];
					Group groupSecondLetter = matchStructure.Groups["secondLetter"];
					// Slot 3 accepts either form here. For example, 16.3.b.6 gives 16, 0, 3, the
					// integer for b, and 6.
					if (groupSecondNumber.Success)
					{
						arrValues[3] = Int32.Parse(groupSecondNumber.Value);
					}
					else if (groupSecondLetter.Success)
					{
						arrValues[3] = AlphabeticNumerals.ToInteger(groupSecondLetter.Value);
					}

					// On this branch the third part after the inscription lands in slot 4.
					Group groupThirdNumber = matchStructure.Groups["thirdNumber"];
					if (groupThirdNumber.Success)
					{
						arrValues[4] = Int32.Parse(groupThirdNumber.Value);
					}
				}
			}

			// Trim zeros from the values to fix any case with implied values.
			return arrValues.TrimEndWhere(nValue => nValue == 0).ToArray();
		}

		/// <summary>
		/// Only passes the name to the base constructor; the Initialize call is made by Create, not
		/// here.
		/// </summary>
		public SemiticInscriptionsDataType(string strName) : base(strName) { }

		/// <summary>
		/// Five start field names, one per value slot. The start-*-default grammar rules store each
		/// parsed part under one of these names.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
			}
		}

		/// <summary>
		/// The end counterparts of the start fields, filled by the end-*-default rules when a range
		/// end is parsed.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
			}
		}

		/// <summary>
		/// Instantiate a Semitic Inscriptions DataType
		/// </summary>
		/// <param name="dtm">The calling code's DataTypeManager that is creating this DataType</param>
		/// <param name="strName">The name to give this DataType</param>
		public new static DataType Create(DataTypeManager dtm, string strName)
		{
			SemiticInscriptionsDataType sem = new SemiticInscriptionsDataType(strName);
			// Initialize runs before the instance is returned, so callers of Create receive an
			// initialized object.
			sem.Initialize();
			return sem;
		}

		/// <summary>
		/// Builds the named grammar elements for one culture and parse type and returns them keyed
		/// by name; detect and the parse-* rules at the end are the entry rules. Rules may name
		/// each other in any order, because fnGetElement creates an empty non-terminal the first
		/// time a name is used and later productions are added to that same object.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			var dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();

			// Returns the element stored under a name. The first time a name is asked for, it
			// creates and stores a new empty NonTerminal, so a rule can refer to one defined
			// further down, as internal-anchored-ending does with Letter-ending.
			System.Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement =
				delegate(string str)
				{
					return dictElements.GetOrAddValue(str, delegate()
					{
						return new NonTerminal<string, GrammarParsingResult>(str);
					});
				};

			// Casts with as, so a name whose stored element is not a NonTerminal gives null, and
			// calling AddProduction on that null would throw.
			System.Func<string, NonTerminal<string, GrammarParsingResult>> fnNonTerminal =
				str => fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;

			// These Add calls must come before any fnGetElement call for the same names. A
			// placeholder created first would make Add throw on the duplicate key.
			dictElements.Add("ws", Whitespace);

			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);

			#region Long Arabic Numbers

			// Reads a number written with a thousands comma: one or two digits, a comma, then
			// three digits. Original joins the text of all three parts, and the value is the first
			// part times 1000 plus the third; 12,345 gives 12 * 1000 + 345 = 12345.
			dictElements.Add("long-arabic",
			new NonTerminal<string, GrammarParsingResult>("long-arabic")
				.With(nonTerminal =>
				{
					nonTerminal.AddProduction(new Production<string, GrammarParsingResult>
					(
						list => new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue,
						},
						new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
							str => Regex.IsMatch(str, @"[0-9]{1,2}")),
						MatchString(",", culture, parseType),
						new Terminal<string, GrammarParsingResult>(
							str => new GrammarParsingResult(str) { NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str) },
							str => Regex.IsMatch(str, @"[0-9]{3}")))
					);
				})
			);

			#endregion

			#region Inscription-table synthetic Elements

			// Inscription numbers come from the inscription title table. The
			// start-Inscription-default and end-Inscription-default rules read through this
			// element.
			dictElements.Add("inscription-table", ValuesFromTitleTable(culture, parseType, "inscription-table", "inscription"));

			#endregion

			#region Elements	(Delimiters and separators)

			// A dash is any Unicode dash punctuation character (category Pd), with optional
			// whitespace on either side. It is the only form that range-separator accepts.
			fnNonTerminal("dash").AddProduction(
			CreateProduction
			(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchRegex(@"\p{Pd}"),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			)
			);

			// The period and colon rules also allow optional whitespace on both sides; they
			// separate the parts of a single reference through X-Y-separator.
			fnNonTerminal("period").AddProduction(
			CreateProduction
			(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			)
			);

			fnNonTerminal("colon").AddProduction(
			CreateProduction
			(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			)
			);

			// Unlike the period and colon rules, the semicolon and comma rules require whitespace
			// after the mark, because their trailing ws is not wrapped in AsOptional.
			fnNonTerminal("semicolon-ws").AddProduction(
			CreateProduction
			(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws")
			)
			);

			fnNonTerminal("comma-ws").AddProduction(
			CreateProduction
			(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws")
			)
			);

			#endregion

			#region Elements	 (Empty)
			// Lets X-Y-separator join two parts with nothing or only whitespace between them.
			fnNonTerminal("optional-ws").AddProduction(
			CreateProduction
			(
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty)
			)
			);
			#endregion

			#region Elements	(Fields)
			// Each field rule wraps a number element in AsField so its value is stored under one
			// start or end field. ThirdNumber accepts Arabic numbers only, SecondNumber accepts
			// Arabic numbers or letters in either case, FirstNumber accepts Arabic or Roman
			// numerals in either case, and Letter accepts letters only.
			fnNonTerminal("end-ThirdNumber-default").AddProduction(
			CreateProduction
			(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5"))
			)
			);

			fnNonTerminal("start-ThirdNumber-default").AddProduction(
			CreateProduction
			(
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5"))
			)
			);

			// Productions added to the same non-terminal are alternatives, so
			// end-SecondNumber-default stores an Arabic number or a letter of either case as
			// end-field4.
			fnNonTerminal("end-SecondNumber-default").AddProduction(
			CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field4")))
			);

			fnNonTerminal("end-SecondNumber-default").AddProduction(
			CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field4")))
			);

			fnNonTerminal("end-SecondNumber-default").AddProduction(
			CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field4")))
			);

			fnNonTerminal("start-SecondNumber-default").AddProduction(
			CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field4")))
			);

			fnNonTerminal("start-SecondNumber-default").AddProduction(
			CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field4")))
			);

			fnNonTerminal("start-SecondNumber-default").AddProduction(
			CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field4")))
			);

			// Both upper- and lower-case Roman numerals are accepted for the first number,
			// alongside Arabic, and all are stored as field3.
			fnNonTerminal("end-FirstNumber-default").AddProduction(
			CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")))
			);

			fnNonTerminal("end-FirstNumber-default").AddProduction(
			CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("end-field3")))
			);

			fnNonTerminal("end-FirstNumber-default").AddProduction(
			CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("end-field3")))
			);

			fnNonTerminal("start-FirstNumber-default").AddProduction(
			CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")))
			);

			fnNonTerminal("start-FirstNumber-default").AddProduction(
			CreateProduction(fnGetElement("upper-roman").Transform(GrammarParsingResult.AsField("start-field3")))
			);

			fnNonTerminal("start-FirstNumber-default").AddProduction(
			CreateProduction(fnGetElement("lower-roman").Transform(GrammarParsingResult.AsField("start-field3")))
			);

			fnNonTerminal("end-Letter-default").AddProduction(
			CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2")))
			);

			fnNonTerminal("end-Letter-default").AddProduction(
			CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2")))
			);

			fnNonTerminal("start-Letter-default").AddProduction(
			CreateProduction(fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2")))
			);

			fnNonTerminal("start-Letter-default").AddProduction(
			CreateProduction(fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2")))
			);

			// The inscription always maps to field1, in both its start and end forms.
			fnNonTerminal("end-Inscription-default").AddProduction(
			CreateProduction(fnGetElement("inscription-table").Transform(GrammarParsingResult.AsField("end-field1")))
			);

			fnNonTerminal("start-Inscription-default").AddProduction(
			CreateProduction(fnGetElement("inscription-table").Transform(GrammarParsingResult.AsField("start-field1")))
			);
			#endregion

			#region parse-X rules that are duplicates.

			// A list separator is a semicolon or a comma followed by whitespace, and it begins the
			// next item through the next-* rules. A range separator is only the dash.
			fnNonTerminal("list-separator").AddProduction(
				CreateProduction(fnGetElement("semicolon-ws"))
				);

			fnNonTerminal("list-separator").AddProduction(
				CreateProduction(fnGetElement("comma-ws"))
				);

			fnNonTerminal("range-separator").AddProduction(
				CreateProduction(fnGetElement("dash"))
				);

			// X-Y-separator joins the levels below the inscription and accepts optional whitespace
			// alone, a colon, or a period.
			fnNonTerminal("X-Y-separator").AddProduction(
				CreateProduction(fnGetElement("optional-ws"))
				);

			fnNonTerminal("X-Y-separator").AddProduction(
				CreateProduction(fnGetElement("colon"))
				);

			fnNonTerminal("X-Y-separator").AddProduction(
				CreateProduction(fnGetElement("period"))
				);

			// X-YWord-separator joins the inscription to the part after it and needs whitespace,
			// or a comma followed by whitespace; a period is not accepted at that point.
			fnNonTerminal("X-YWord-separator").AddProduction(
				CreateProduction(fnGetElement("ws"))
				);

			fnNonTerminal("X-YWord-separator").AddProduction(
				CreateProduction(fnGetElement("comma-ws"))
				);

			// Anchored rules are references that begin at a higher level: internal starts at the
			// letter and external starts at the inscription. They serve both as range ends that
			// restate that level and as list items.
			fnNonTerminal("internal-anchored-ending").AddProduction(
				CreateProduction(fnGetElement("Letter-ending"))
				);
			fnNonTerminal("internal-anchored-range").AddProduction(
				CreateProduction(fnGetElement("Letter-range"))
				);
			fnNonTerminal("external-anchored-ending").AddProduction(
				CreateProduction(fnGetElement("Inscription-ending"))
				);
			fnNonTerminal("external-anchored-range").AddProduction(
				CreateProduction(fnGetElement("Inscription-range"))
				);
			fnNonTerminal("anchored-ending").AddProduction(
				CreateProduction(fnGetElement("internal-anchored-ending"))
				);
			fnNonTerminal("anchored-ending").AddProduction(
				CreateProduction(fnGetElement("external-anchored-ending"))
				);
			fnNonTerminal("anchored-range").AddProduction(
				CreateProduction(fnGetElement("internal-anchored-range"))
				);
			fnNonTerminal("anchored-range").AddProduction(
				CreateProduction(fnGetElement("external-anchored-range"))
				);
			#endregion

			#region field5 next && ending rules
			// Every level from ThirdNumber up to Inscription gets the same family of rules. next-X
			// is the item after a list separator, more-X is what may follow a start (another item,
			// or a dash and an ending), X-cont stops at this level, X-default-cont either stops or
			// descends, and X-asc and X-range form a start reference. The -ending variants do the
			// same with the end fields.
			fnNonTerminal("next-ThirdNumber").AddProduction(
				CreateProduction(fnGetElement("anchored-range"))
				);

			fnNonTerminal("next-ThirdNumber").AddProduction(
				CreateProduction(fnGetElement("ThirdNumber-range"))
				);

			// List continuation is added only when parseType is not None; with ParseType.None, the
			// more-* rules here offer only their remaining alternatives.
			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-ThirdNumber-ending").AddProduction(
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-ThirdNumber").Transform(GrammarParsingResult.AsNext))
					);
			}

			// The name undefined gets no production in this method; this alternative is wrapped in
			// AsOptional with an empty result.
			fnNonTerminal("more-ThirdNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("ThirdNumber-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("more-ThirdNumber-ending").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("ThirdNumber-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("ThirdNumber-ending-cont"))
				);

			// The end of a range may restate higher parts before its third number. Because
			// desc-from-SecondNumber-ending is optional inside this rule, ends such as 4.2.7, 2.7
			// or just 7 (first, second and third number) can all be read, with each pair joined by
			// X-Y-separator.
			fnNonTerminal("desc-from-ThirdNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("desc-from-SecondNumber-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("end-SecondNumber-default"),
					fnGetElement("X-Y-separator"))
				);

			fnNonTerminal("ThirdNumber-ending-asc").AddProduction(
				CreateProduction(
					fnGetElement("end-ThirdNumber-default"),
					fnGetElement("ThirdNumber-default-ending-cont"))
				);

			// An ending is either a full anchored reference restating the letter or inscription,
			// or a shorter end below those same higher parts.
			fnNonTerminal("ThirdNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("anchored-ending"))
				);

			fnNonTerminal("ThirdNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("desc-from-ThirdNumber-ending").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("ThirdNumber-ending-asc"))
				);

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-ThirdNumber").AddProduction(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-ThirdNumber").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			// After a start, a dash may lead to an anchored ending, which restates the letter or
			// inscription, or to an ending at the same level.
			fnNonTerminal("more-ThirdNumber").AddProduction(
				CreateProduction
				(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				)
			);

			fnNonTerminal("more-ThirdNumber").AddProduction(
				CreateProduction
				(
					fnGetElement("range-separator"),
					fnGetElement("ThirdNumber-ending")
				)
			);

			// Because the cont rules may match nothing, a start reference can stand on its own.
			fnNonTerminal("ThirdNumber-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("more-ThirdNumber").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnNonTerminal("ThirdNumber-default-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("ThirdNumber-cont")
				)
			);

			// A ThirdNumber range may begin with its first and second numbers, with only its
			// second number, or with neither, mirroring the ending side; it fills start-field3 to
			// start-field5.
			fnNonTerminal("desc-from-ThirdNumber").AddProduction(
				CreateProduction
				(
					fnGetElement("desc-from-SecondNumber").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("start-SecondNumber-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnNonTerminal("ThirdNumber-asc").AddProduction(
				CreateProduction
				(
					fnGetElement("start-ThirdNumber-default"),
					fnGetElement("ThirdNumber-default-cont")
				)
			);

			fnNonTerminal("ThirdNumber-range").AddProduction(
				CreateProduction
				(
					fnGetElement("desc-from-ThirdNumber").AsOptional(GrammarParsingResult.Empty),
					fnGetElement("ThirdNumber-asc")
				)
			);


			#endregion

			#region field 4 next && ending rules
			// The second-number rules follow the same pattern as the third-number rules, one level
			// higher.
			fnNonTerminal("next-SecondNumber").AddProduction(
				CreateProduction(fnGetElement("anchored-range"))
				);

			fnNonTerminal("next-SecondNumber").AddProduction(
				CreateProduction(fnGetElement("SecondNumber-range"))
				);

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-SecondNumber-ending").AddProduction(
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-SecondNumber").Transform(GrammarParsingResult.AsNext))
					);
			}

			fnNonTerminal("more-SecondNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("SecondNumber-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("more-SecondNumber-ending").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("SecondNumber-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("SecondNumber-ending-cont"))
				);

			// Besides stopping here, a second-number end may descend through X-Y-separator into a
			// third-number end, which carries the end down to field5.
			fnNonTerminal("SecondNumber-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("ThirdNumber-ending-asc"))
				);

			fnNonTerminal("desc-from-SecondNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("end-FirstNumber-default"),
					fnGetElement("X-Y-separator"))
				);

			fnNonTerminal("SecondNumber-ending-asc").AddProduction(
				CreateProduction(
					fnGetElement("end-SecondNumber-default"),
					fnGetElement("SecondNumber-default-ending-cont"))
				);

			fnNonTerminal("SecondNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("anchored-ending"))
				);

			// This alternative is an end second number followed directly by
			// more-SecondNumber-ending, without descending to the third number.
			fnNonTerminal("SecondNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("end-SecondNumber-default"),
					fnGetElement("more-SecondNumber-ending").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("SecondNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("desc-from-SecondNumber-ending"),
					fnGetElement("SecondNumber-ending-asc"))
				);

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-SecondNumber").AddProduction(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-SecondNumber").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnNonTerminal("more-SecondNumber").AddProduction(
				CreateProduction
				(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				)
			);

			fnNonTerminal("more-SecondNumber").AddProduction(
				CreateProduction
				(
					fnGetElement("range-separator"),
					fnGetElement("SecondNumber-ending")
				)
			);

			fnNonTerminal("SecondNumber-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("more-SecondNumber").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnNonTerminal("SecondNumber-default-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("SecondNumber-cont")
				)
			);

			// On the start side, a second number may likewise descend through X-Y-separator into
			// ThirdNumber-asc.
			fnNonTerminal("SecondNumber-default-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("ThirdNumber-asc")
				)
			);

			fnNonTerminal("desc-from-SecondNumber").AddProduction(
				CreateProduction
				(
					fnGetElement("start-FirstNumber-default"),
					fnGetElement("X-Y-separator")
				)
			);

			fnNonTerminal("SecondNumber-asc").AddProduction(
				CreateProduction
				(
					fnGetElement("start-SecondNumber-default"),
					fnGetElement("SecondNumber-default-cont")
				)
			);

			// SecondNumber-range has two alternatives: a plain start second number with an
			// optional more-SecondNumber, or a first-number prefix followed by SecondNumber-asc.
			fnNonTerminal("SecondNumber-range").AddProduction(
				CreateProduction
				(
					fnGetElement("start-SecondNumber-default"),
					fnGetElement("more-SecondNumber").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnNonTerminal("SecondNumber-range").AddProduction(
				CreateProduction
				(
					fnGetElement("desc-from-SecondNumber"),
					fnGetElement("SecondNumber-asc")
				)
			);


			#endregion

			#region field3 next && ending rules
			// Unlike the levels below it, FirstNumber has no desc-from prefix; FirstNumber-range
			// consists only of FirstNumber-asc.
			fnNonTerminal("next-FirstNumber").AddProduction(
				CreateProduction(fnGetElement("anchored-range"))
				);

			fnNonTerminal("next-FirstNumber").AddProduction(
				CreateProduction(fnGetElement("FirstNumber-range"))
				);

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-FirstNumber-ending").AddProduction(
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-FirstNumber").Transform(GrammarParsingResult.AsNext))
					);
			}

			fnNonTerminal("more-FirstNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("FirstNumber-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("more-FirstNumber-ending").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("FirstNumber-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("FirstNumber-ending-cont"))
				);

			fnNonTerminal("FirstNumber-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("SecondNumber-ending-asc"))
				);

			fnNonTerminal("FirstNumber-ending-asc").AddProduction(
				CreateProduction(
					fnGetElement("end-FirstNumber-default"),
					fnGetElement("FirstNumber-default-ending-cont"))
				);

			// FirstNumber-ending has no anchored alternative of its own; more-FirstNumber offers
			// anchored-ending as a separate choice after the dash.
			fnNonTerminal("FirstNumber-ending").AddProduction(
				CreateProduction(
					fnGetElement("FirstNumber-ending-asc"))
				);

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-FirstNumber").AddProduction(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-FirstNumber").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			fnNonTerminal("more-FirstNumber").AddProduction(
				CreateProduction
				(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				)
			);

			fnNonTerminal("more-FirstNumber").AddProduction(
				CreateProduction
				(
					fnGetElement("range-separator"),
					fnGetElement("FirstNumber-ending")
				)
			);

			fnNonTerminal("FirstNumber-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("more-FirstNumber").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnNonTerminal("FirstNumber-default-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("FirstNumber-cont")
				)
			);

			fnNonTerminal("FirstNumber-default-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("SecondNumber-asc")
				)
			);

			fnNonTerminal("FirstNumber-asc").AddProduction(
				CreateProduction
				(
					fnGetElement("start-FirstNumber-default"),
					fnGetElement("FirstNumber-default-cont")
				)
			);

			fnNonTerminal("FirstNumber-range").AddProduction(
				CreateProduction(fnGetElement("FirstNumber-asc"))
				);

			#endregion

			#region field2 next && ending rules
			// next-Letter has only the anchored form, so a list item that follows a letter-level
			// reference must restate the letter or the inscription.
			fnNonTerminal("next-Letter").AddProduction(
				CreateProduction(fnGetElement("anchored-range"))
				);

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-Letter-ending").AddProduction(
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext))
					);
			}

			fnNonTerminal("more-Letter-ending").AddProduction(
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("Letter-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("more-Letter-ending").AsOptional(GrammarParsingResult.Empty))
				);

			fnNonTerminal("Letter-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("Letter-ending-cont"))
				);

			fnNonTerminal("Letter-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("X-Y-separator"),
					fnGetElement("FirstNumber-ending-asc"))
				);

			fnNonTerminal("Letter-ending-asc").AddProduction(
				CreateProduction(
					fnGetElement("end-Letter-default"),
					fnGetElement("Letter-default-ending-cont"))
				);

			fnNonTerminal("Letter-ending").AddProduction(
				CreateProduction(
					fnGetElement("Letter-ending-asc"))
				);

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-Letter").AddProduction(
					CreateProduction
					(
						fnGetElement("list-separator"),
						fnGetElement("next-Letter").Transform(GrammarParsingResult.AsNext)
					)
				);
			}

			// A dash after a letter-level start goes only to anchored-ending, whose internal
			// branch is Letter-ending.
			fnNonTerminal("more-Letter").AddProduction(
				CreateProduction
				(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending")
				)
			);

			fnNonTerminal("Letter-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("more-Letter").AsOptional(GrammarParsingResult.Empty)
				)
			);

			fnNonTerminal("Letter-default-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("Letter-cont")
				)
			);

			// Descending from the letter goes through X-Y-separator into the first number.
			fnNonTerminal("Letter-default-cont").AddProduction(
				CreateProduction
				(
					fnGetElement("X-Y-separator"),
					fnGetElement("FirstNumber-asc")
				)
			);

			fnNonTerminal("Letter-asc").AddProduction(
				CreateProduction
				(
					fnGetElement("start-Letter-default"),
					fnGetElement("Letter-default-cont")
				)
			);

			fnNonTerminal("Letter-range").AddProduction(
				CreateProduction(fnGetElement("Letter-asc"))
				);

			#endregion

			#region field1 next && ending rules
			fnNonTerminal("next-Inscription").AddProduction(CreateProduction(fnGetElement("anchored-range")));

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-Inscription-ending").AddProduction(
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Inscription").Transform(GrammarParsingResult.AsNext))
				);
			}

			fnNonTerminal("more-Inscription-ending").AddProduction(
				CreateProduction(
					fnGetElement("undefined").AsOptional(GrammarParsingResult.Empty))
			);

			// This CreateProduction overload takes parseType and may return null; in that case
			// Inscription-ending-cont gets no production here.
			var temp = CreateProduction(parseType, null, 0, null,
				  fnGetElement("more-Inscription-ending").AsOptional(GrammarParsingResult.Empty));

			if (temp != null)
				fnNonTerminal("Inscription-ending-cont").AddProduction(temp);


			fnNonTerminal("Inscription-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("Inscription-ending-cont"))
			);

			// From the inscription, an end may descend through the word separator either to the
			// letter or straight to the first number, skipping the letter.
			fnNonTerminal("Inscription-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("FirstNumber-ending-asc"))
			);

			fnNonTerminal("Inscription-default-ending-cont").AddProduction(
				CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Letter-ending-asc"))
			);

			fnNonTerminal("Inscription-ending-asc").AddProduction(
				CreateProduction(
					fnGetElement("end-Inscription-default"),
					fnGetElement("Inscription-default-ending-cont"))
			);

			fnNonTerminal("Inscription-ending").AddProduction(
				CreateProduction(
					fnGetElement("Inscription-ending-asc"))
			);

			if (parseType != ParseType.None)
			{
				fnNonTerminal("more-Inscription").AddProduction(
					CreateProduction(
						fnGetElement("list-separator"),
						fnGetElement("next-Inscription").Transform(GrammarParsingResult.AsNext)
					));
			}

			fnNonTerminal("more-Inscription").AddProduction(
				CreateProduction(
					fnGetElement("range-separator"),
					fnGetElement("anchored-ending"))
			);

			// Handled the same way as the ending side: Inscription-cont receives this production
			// only when the overload returns one.
			var temp1 = CreateProduction(parseType, null, 0, null,
				  fnGetElement("more-Inscription").AsOptional(GrammarParsingResult.Empty));

			if (temp1 != null)
				fnNonTerminal("Inscription-cont").AddProduction(temp1);

			fnNonTerminal("Inscription-default-cont").AddProduction(
				CreateProduction(
					fnGetElement("Inscription-cont"))
			);

			// As on the ending side, a start inscription may continue to the first number or to
			// the letter.
			fnNonTerminal("Inscription-default-cont").AddProduction(
				CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("FirstNumber-asc"))
			);

			fnNonTerminal("Inscription-default-cont").AddProduction(
				CreateProduction(
					fnGetElement("X-YWord-separator"),
					fnGetElement("Letter-asc"))
			);

			fnNonTerminal("Inscription-asc").AddProduction(
				CreateProduction(
					fnGetElement("start-Inscription-default"),
					fnGetElement("Inscription-default-cont"))
			);

			fnNonTerminal("Inscription-range").AddProduction(
				CreateProduction(fnGetElement("Inscription-asc"))
				);

			#endregion

			#region <All> parse Rules

			// detect and parse-data-type both accept only a reference that begins with an
			// inscription.
			fnNonTerminal("detect").AddProduction(
				CreateProduction(fnGetElement("external-anchored-range"))
				);

			fnNonTerminal("parse-none").AddProduction(
				CreateProduction(fnGetElement("detect"))
				);

			fnNonTerminal("parse-data-type").AddProduction(
				CreateProduction(fnGetElement("external-anchored-range"))
				);
			#endregion

			#region <Level0> Parse Rules

			// Each level's anchors contain the previous level's anchors. Level1 adds Letter-range,
			// and level2 adds nothing to level1.
			fnNonTerminal("parse-level0-anchors").AddProduction(
				CreateProduction(fnGetElement("external-anchored-range"))
				);

			fnNonTerminal("parse-level0").AddProduction(
				CreateProduction(fnGetElement("parse-level0-anchors"))
				);
			#endregion

			#region <Level1> Parse Rules

			fnNonTerminal("parse-level1-anchors").AddProduction(
				CreateProduction(fnGetElement("parse-level0-anchors"))
				);

			fnNonTerminal("parse-level1-anchors").AddProduction(
				CreateProduction(fnGetElement("Letter-range"))
				);

			fnNonTerminal("parse-level1").AddProduction(
				CreateProduction(fnGetElement("parse-level1-anchors"))
				);
			#endregion

			#region <Level2> Parse Rules

			fnNonTerminal("parse-level2-anchors").AddProduction(
				CreateProduction(fnGetElement("parse-level1-anchors"))
				);

			fnNonTerminal("parse-level2").AddProduction(
				CreateProduction(fnGetElement("parse-level2-anchors"))
				);
			#endregion

			#region <Level3> Parse Rules

			fnNonTerminal("parse-level3-anchors").AddProduction(
				CreateProduction(fnGetElement("parse-level2-anchors"))
				);

			fnNonTerminal("parse-level3").AddProduction(
				CreateProduction(fnGetElement("parse-level3-anchors"))
				);

			// FirstNumber-range is added to parse-level3 itself, not to parse-level3-anchors, so
			// level4 and level5 do not inherit it. The same holds for SecondNumber-range at
			// level4.
			fnNonTerminal("parse-level3").AddProduction(
				CreateProduction(fnGetElement("FirstNumber-range"))
				);
			#endregion

			#region <Level4> Parse Rules

			fnNonTerminal("parse-level4-anchors").AddProduction(
				CreateProduction(fnGetElement("parse-level3-anchors"))
				);

			fnNonTerminal("parse-level4").AddProduction(
				CreateProduction(fnGetElement("parse-level4-anchors"))
				);

			fnNonTerminal("parse-level4").AddProduction(
				CreateProduction(fnGetElement("SecondNumber-range"))
				);
			#endregion

			#region <Level5> Parse Rules

			fnNonTerminal("parse-level5-anchors").AddProduction(
				CreateProduction(fnGetElement("parse-level4-anchors"))
				);

			fnNonTerminal("parse-level5").AddProduction(
				CreateProduction(fnGetElement("parse-level5-anchors"))
				);

			// A level5 parse starts at an inscription, a letter, or a ThirdNumber range; that
			// range may itself open with first- and second-number prefixes through
			// desc-from-ThirdNumber.
			fnNonTerminal("parse-level5").AddProduction(
				CreateProduction(fnGetElement("ThirdNumber-range"))
				);

			#endregion

			// The dictionary holds the prebuilt elements plus every placeholder created by name,
			// including names such as undefined that received no production.
			return dictElements;
		}

	}
}
