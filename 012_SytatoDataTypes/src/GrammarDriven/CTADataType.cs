/*
 * Converts hierarchical references between a compact integer form and text, and supplies the
 * grammar that recognises them in prose. PointToStringData and PointValuesFromStringData translate
 * between a point of up to nine integers and a dotted string such as 12.5 or c.4. A regular
 * expression splits the string, and flag slots record whether a segment is a number, a letter or a
 * table value. GenerateGrammar builds a dictionary of named grammar elements, one group per level,
 * whose results are tagged with the field names that StartHierarchy and EndHierarchy list. Title,
 * second-segment and deeper-level elements nest inside one another, use dashes for ranges and
 * commas or semicolons for lists, and entry elements such as detect, parse and parse-level2 to
 * parse-level9 choose where matching starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.Utility;
using Sytato.Utility.Numerals;
using Sytato.Utility.With;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Points use up to nine slots, one per StartHierarchy name. Slot 0 is 0 for a numeric second
	/// segment and 1 for a lettered one, with slot 1 holding its value. In the numeric form, slots
	/// 2, 4 and 6 are flags for slots 3, 5 and 7, and slot 8 holds a trailing number. The grammar's
	/// field constraints on start-field1, start-field3, start-field5 and start-field7 use the same
	/// 0 and 1 values.
	/// </summary>
	public sealed class CTADataType : GrammarDrivenDataTypeBase
	{
		#region Point Stuff
		/// <summary>
		/// Walks the slots in pairs of flag and value and appends dot-separated segments, so the
		/// text grows only as far as the value count allows. Numbers use the invariant culture and
		/// letters come from AlphabeticNumerals in lower case, so the output can be read back by
		/// PointValuesFromStringData.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder bldr = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int nHierarchyCount = values.Count;

			// With zero or one value nothing is appended and the result is the empty string.
			if (nHierarchyCount > 1)
			{
				// Slot 0 picks the form of the first printed segment: 0 prints slot 1 as a number,
				// anything else prints it as a letter.
				if (values[0] == 0)
				{
					bldr.Append(values[1].ToString(System.Globalization.CultureInfo.InvariantCulture));

					// A second segment is only printed when at least four values exist. The dot is
					// appended before the flags are checked, so every path below continues
					// directly after it.
					if (nHierarchyCount > 3)
					{
						bldr.Append(".");

						// A flag of 1 in slot 2 means the next segment comes from slot 3 or, when
						// slot 3 is 0, from the lettered slot 7.
						if (values[2] == 1)
						{
							// A nonzero slot 3 is a table value printed as a letter. For example,
							// [0,12,1,X,1,Y,0,3,4] gives 12, then X and Y as letters, then 3 and
							// 4, joined with dots.
							if (values[3] != 0) //Number First, Letter Second
							{
								bldr.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));

								// At least six values are needed to go deeper. The dot is written
								// here before slot 4 is tested, so both branches below append
								// straight after it.
								if (nHierarchyCount > 5)
								{
									bldr.Append(".");

									// Slot 4 set to 1 means slot 5 holds a further table value,
									// printed as a letter.
									if (values[4] == 1)
									{
										bldr.Append(AlphabeticNumerals.ToLowerCaseString(values[5]));

										if (nHierarchyCount > 7)
										{
											bldr.Append(".");

											// Slot 6 chooses the form of slot 7: 0 prints a number
											// and any other value prints a letter.
											if (values[6] == 0)
												bldr.Append(values[7].ToString(System.Globalization.CultureInfo.InvariantCulture));
											else
												bldr.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));

											// Slot 8, when present, is always printed as a plain
											// number.
											if (nHierarchyCount > 8)
											{
												bldr.Append(".");
												bldr.Append(values[8].ToString(System.Globalization.CultureInfo.InvariantCulture));
											}
										}
									}
									else if (nHierarchyCount > 7)
									{
										// Slot 5 is skipped when slot 4 is not 1, and slot 7
										// follows the earlier dot directly. For example,
										// [0,12,1,X,0,0,0,7] prints 12, the letter for X, then 7,
										// joined with dots.
										if (values[6] == 0)
											bldr.Append(values[7].ToString(System.Globalization.CultureInfo.InvariantCulture));
										else
											bldr.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));

										if (nHierarchyCount > 8)
										{
											bldr.Append(".");
											bldr.Append(values[8].ToString(System.Globalization.CultureInfo.InvariantCulture));
										}
									}
								}
							}
							else //Letter First, Number second
							{
								// When slot 3 is 0, slots 3 to 6 carry no text and slot 7 is
								// always printed as a letter. This is the shape
								// PointValuesFromStringData writes for a second segment whose
								// letter value is below 5, for example [0,12,1,0,0,0,1,L,3].
								if (nHierarchyCount > 7)
									bldr.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));

								if (nHierarchyCount > 8)
								{
									bldr.Append(".");
									bldr.Append(values[8].ToString(System.Globalization.CultureInfo.InvariantCulture));
								}
							}
						}
						else if (nHierarchyCount > 7)
						{
							// A flag other than 1 in slot 2 ignores slots 3 to 6 and prints slot 7
							// as a number. For example, [0,12,0,0,0,0,0,5,6] gives 12.5.6.
							bldr.Append(values[7].ToString(System.Globalization.CultureInfo.InvariantCulture));

							if (nHierarchyCount > 8)
							{
								bldr.Append(".");
								bldr.Append(values[8].ToString(System.Globalization.CultureInfo.InvariantCulture));
							}
						}
					}
				}
				else
				{
					// Lettered first segment: slot 1 becomes a lower-case letter and an optional
					// slot 2 follows as a number, so [1,L,4] prints the letter for L followed by
					// .4.
					bldr.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));

					if (nHierarchyCount > 2)
					{
						bldr.Append(".");
						bldr.Append(values[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
					}
				}
			}

			return bldr.ToString();
		}

		/// <summary>
		/// Matches the whole string against s_reCTADataTypeReference and turns the named groups
		/// into the slot layout PointToStringData reads. The lettered form yields two or three
		/// values, and the numeric form yields two to nine, padding unused flag and value slots
		/// with zeros.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> lstRet = new List<int>();
			// The pattern is anchored at both ends, so the entire segment text must match. Extra
			// text or surrounding spaces make the match fail.
			Match m = s_reCTADataTypeReference.Match(segData.ToString());

			// The pattern has no IgnoreCase option, so upper-case letters also land here. The
			// message is formatted from segData.Owner, not from the matched text.
			if (!m.Success)
				throw new FormatException("The string '{0}' has an invalid format.".FormatInvariant(segData.Owner));

			// Numeric first segment: slot 0 is set to 0 and the number goes into slot 1.
			if (m.Groups["segment2number"].Success)
			{
				lstRet.Add(0);
				// NumberStyles.None accepts digits only, and a digit run too large for int makes
				// int.Parse throw OverflowException instead of returning.
				lstRet.Add(int.Parse(m.Groups["segment2number"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

				if (m.Groups["segment4letter"].Success)
				{
					// The letter's AlphabeticNumerals value decides where it is stored. A value of
					// 5 or more becomes a table value in slot 3 with flag 1 in slot 2. Anything
					// smaller is handled as a lettered slot 7 in the else branch further down.
					if (AlphabeticNumerals.ToInteger(m.Groups["segment4letter"].Value) >= 5)
					{
						lstRet.Add(1);
						lstRet.Add(AlphabeticNumerals.ToInteger(m.Groups["segment4letter"].Value));

						if (m.Groups["segment6letter"].Success)
						{
							// The same threshold of 5 applies to the third segment. A value of 5
							// or more fills slot 5 and sets flag 1 in slot 4.
							if (AlphabeticNumerals.ToInteger(m.Groups["segment6letter"].Value) >= 5)
							{
								lstRet.Add(1);
								lstRet.Add(AlphabeticNumerals.ToInteger(m.Groups["segment6letter"].Value));

								// A numeric fourth segment sets flag 0 in slot 6 and goes into
								// slot 7, with the fifth segment in slot 8. For example,
								// 12.X.Y.3.4 with both letters at 5 or more yields
								// [0,12,1,X,1,Y,0,3,4].
								if (m.Groups["segment8cnumber"].Success)
								{
									lstRet.Add(0);
									lstRet.Add(int.Parse(m.Groups["segment8cnumber"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

									if (m.Groups["segment9"].Success)
										lstRet.Add(int.Parse(m.Groups["segment9"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
								}

								// A lettered fourth segment sets flag 1 in slot 6 instead, so
								// PointToStringData prints slot 7 back as a letter.
								if (m.Groups["segment8letter"].Success)
								{
									lstRet.Add(1);
									lstRet.Add(AlphabeticNumerals.ToInteger(m.Groups["segment8letter"].Value));

									if (m.Groups["segment9"].Success)
										lstRet.Add(int.Parse(m.Groups["segment9"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
								}
							}
							else
							{
								// A third-segment letter below 5 leaves slots 4 and 5 at zero and
								// becomes a lettered slot 7 with flag 1 in slot 6. Any fourth
								// segment, numeric or lettered, lands in slot 8, and the fifth
								// segment is not read on this path.
								lstRet.Add(0);
								lstRet.Add(0);
								lstRet.Add(1);
								lstRet.Add(AlphabeticNumerals.ToInteger(m.Groups["segment6letter"].Value));

								if (m.Groups["segment8cnumber"].Success)
									lstRet.Add(int.Parse(m.Groups["segment8cnumber"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
							
								if (m.Groups["segment8letter"].Success)
									lstRet.Add(AlphabeticNumerals.ToInteger(m.Groups["segment8letter"].Value));
							}
						}
						else if (m.Groups["segment8bnumber"].Success)
						{
							// A numeric third segment after a table value zeroes slots 4 to 6 and
							// becomes slot 7. For example, 12.X.7 yields [0,12,1,X,0,0,0,7], which
							// PointToStringData prints as 12, the letter for X, then 7.
							lstRet.Add(0);
							lstRet.Add(0);
							lstRet.Add(0);
							lstRet.Add(int.Parse(m.Groups["segment8bnumber"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

							// A numeric fourth segment goes into slot 8 and the fifth is appended
							// after it.
							if (m.Groups["segment8cnumber"].Success)
							{
								lstRet.Add(int.Parse(m.Groups["segment8cnumber"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

								if (m.Groups["segment9"].Success)
									lstRet.Add(int.Parse(m.Groups["segment9"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
							}

							// A lettered fourth segment is stored as its AlphabeticNumerals value
							// in slot 8, and a fifth segment is appended after it.
							if (m.Groups["segment8letter"].Success)
							{
								lstRet.Add(AlphabeticNumerals.ToInteger(m.Groups["segment8letter"].Value));

								if (m.Groups["segment9"].Success)
									lstRet.Add(int.Parse(m.Groups["segment9"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
							}
						}
					}
					else
					{
						// A second-segment letter below 5 produces [0,n,1,0,0,0,1,L]: flag 1 in
						// slot 2, zero in slot 3, and the letter in slot 7 behind flag 1 in slot
						// 6. Only a numeric third segment is read afterwards, into slot 8, and
						// deeper groups are not examined.
						lstRet.Add(1);
						lstRet.Add(0);
						lstRet.Add(0);
						lstRet.Add(0);
						lstRet.Add(1);
						lstRet.Add(AlphabeticNumerals.ToInteger(m.Groups["segment4letter"].Value));

						if (m.Groups["segment8bnumber"].Success)
							lstRet.Add(int.Parse(m.Groups["segment8bnumber"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
					}

				}
				else if (m.Groups["segment8anumber"].Success)
				{
					// A numeric second segment fills slots 2 to 6 with zeros and stores the number
					// in slot 7, with a numeric third segment in slot 8. For example, 12.5 yields
					// [0,12,0,0,0,0,0,5]. Only segment8anumber and segment8bnumber are read here.
					lstRet.Add(0);
					lstRet.Add(0);
					lstRet.Add(0);
					lstRet.Add(0);
					lstRet.Add(0);
					lstRet.Add(int.Parse(m.Groups["segment8anumber"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));

					if (m.Groups["segment8bnumber"].Success)
						lstRet.Add(int.Parse(m.Groups["segment8bnumber"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			else if (m.Groups["segment2letter"].Success)
			{
				// Lettered first segment: flag 1 and the letter's value, then the optional number.
				// For example, c.4 yields [1, the value of c, 4].
				lstRet.Add(1);
				lstRet.Add(AlphabeticNumerals.ToInteger(m.Groups["segment2letter"].Value));

				if (m.Groups["segment3"].Success)
					lstRet.Add(int.Parse(m.Groups["segment3"].Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
			}

			// When neither first-segment group succeeded the list is empty, but a successful
			// anchored match always fills one of them.
			return lstRet.ToArray();
		}

		#endregion

		/// <summary>
		/// Two alternatives: a number followed by up to four dotted segments, each a lower-case
		/// letter run or a digit run, or a letter run followed by an optional number.
		/// IgnorePatternWhitespace makes the line breaks and tabs inside the verbatim pattern
		/// insignificant. ExplicitCapture keeps only the named groups. The group names mirror the
		/// slot cases handled in PointValuesFromStringData.
		/// </summary>
		private static readonly Regex s_reCTADataTypeReference = new Regex(@"^(
	((?'segment2number'[0-9]+)
	(\.((?'segment4letter'[a-z]+)|(?'segment8anumber'[0-9]+))
		(\.((?'segment6letter'[a-z]+)|(?'segment8bnumber'[0-9]+))
			(\.((?'segment8letter'[a-z]+)|(?'segment8cnumber'[0-9]+))
				(\.(?'segment9'[0-9]+))?)?)?)?)|
	((?'segment2letter'[a-z]+)
	(\.(?'segment3'[0-9]+))?)
	)$", RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);

		/// <summary>
		/// The name is only forwarded to the base class. Create also calls Initialize, which this
		/// constructor does not do.
		/// </summary>
		public CTADataType(string strName)
			: base(strName)
		{
		}


		/// <summary>
		/// Nine field names, one for each point slot, used as the start-side targets of the AsField
		/// tags in GenerateGrammar. A new array is returned on every read.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] {"start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7", "start-field8", "start-field9" };
			}
		}

		/// <summary>
		/// End-side counterpart of StartHierarchy with the same nine positions. The grammar tags
		/// the parts after a dash with these names.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7", "end-field8", "end-field9" };
			}
		}


		/// <summary>
		/// Builds the instance and runs the base Initialize before handing it out, so callers of
		/// this factory never see an uninitialised object. The manager argument is not used in this
		/// body.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			CTADataType retVal = new CTADataType(strName);
			retVal.Initialize();
			return retVal;
		}



		/// <summary>
		/// Returns a dictionary of grammar elements keyed by name. Non-terminals are created on
		/// first reference, so a rule can name an element whose productions are added further down.
		/// List productions that chain items with commas or semicolons are added only when
		/// parseType is not DetectOnly.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(
			Culture culture, ParseType parseType)
		{
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// Looks the name up and creates an empty NonTerminal when it is missing, so forward
			// references such as level2B-ending-desc work. Because the created entry is stored
			// under the name, any later dictElements.Add of the same name would throw.
			Func<string, IProductionElement<string, GrammarParsingResult>> fnGetElement = (str) =>
				dictElements.GetOrAddValue(str, () => new NonTerminal<string, GrammarParsingResult>(str));

			// Uses as, so it yields null for an element under that name that is not a NonTerminal.
			// None of the names passed to it here are ones inserted directly with
			// dictElements.Add.
			Func<string, NonTerminal<string, GrammarParsingResult>> fnGetNonTerminal = (str) =>
				fnGetElement(str) as NonTerminal<string, GrammarParsingResult>;
			#region Stolen Elements

			// The shared elements must be added before anything looks up these names. Otherwise
			// fnGetElement would already have created a placeholder NonTerminal and Add would
			// throw on the duplicate key.
			dictElements.Add("ws", GrammarDrivenDataTypeBase.Whitespace);

			dictElements.Add("upper-roman", UpperRomanNumber);
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			dictElements.Add("lower-letter", LowerLetterNumber);
			// Matches a number written with a thousands comma: one or two digits, the
			// culture-matched comma, then three digits.
			dictElements.Add("long-arabic", new NonTerminal<string, GrammarParsingResult>("long-arabic").With(nonTerminal =>
			{
				nonTerminal.AddProduction(new Production<string, GrammarParsingResult>(
				list =>
				{
					// The result's text joins each part's Original, while the value ignores the
					// comma at list[1]. For example, 12,345 gives 12 * 1000 + 345 = 12345.
					return new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
						{
							NumberStyle = NumberStyle.Arabic,
							NumericValue = list[0].NumericValue*1000 + list[2].NumericValue
						};
				}, new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
					{
						NumberStyle = NumberStyle.Arabic,
						NumericValue = int.Parse(str)
					}, str => Regex.IsMatch(str, @"[0-9]{1,2}")),
							 MatchString(",", culture, parseType),
							 new Terminal<string, GrammarParsingResult>(str => new GrammarParsingResult(str)
							 {
								 NumberStyle = NumberStyle.Arabic,
								 NumericValue = int.Parse(str)
							 }, str => Regex.IsMatch(str, @"[0-9]{3}"))));
			}
				));
			#endregion

			// Both elements come from ValuesFromTitleTable with the given table title and column
			// name. datatype-name feeds the title rule, and crazy-table supplies the values for
			// fields 4 and 6.
			dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));
			dictElements.Add("crazy-table", ValuesFromTitleTable(culture, parseType, "crazy-table", "description"));

			#region Production Dash, Period, Semicolon, Colon, CommaWs
			// The dash separator accepts any Unicode dash punctuation character (\p{Pd}), with
			// optional whitespace on either side.
			Production<string, GrammarParsingResult> production = CreateProduction(
						fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
							MatchRegex(@"\p{Pd}"),
							fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty));

			fnGetNonTerminal("dash").AddProduction(production);

			// The period and colon separators allow optional whitespace on both sides, and their
			// symbol is matched according to culture and parseType.
			production = CreateProduction(
				fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
				MatchString(".", culture, parseType),
				fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty));

			fnGetNonTerminal("period").AddProduction(production);

			// Unlike dash, period and colon, the semicolon and comma separators require whitespace
			// after the symbol, so text such as 12,14 does not form a list through list-sep.
			production = CreateProduction(
				fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
				MatchString(";", culture, parseType),
				fnGetElement("ws"));

			fnGetNonTerminal("semicolon-ws").AddProduction(production);

			production = CreateProduction(
				fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
				MatchString(":", culture, parseType),
				fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty));

			fnGetNonTerminal("colon").AddProduction(production);

			production = CreateProduction(
				fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
				MatchString(",", culture, parseType),
				fnGetElement("ws"));

			fnGetNonTerminal("comma-ws").AddProduction(production);

			#endregion

			// Field 3 as an arabic number. After a lettered second segment this is the trailing
			// number printed from slot 2, such as the 4 in c.4.
			production =
				CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
			fnGetNonTerminal("start-level3").AddProduction(production);

			production =
				CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
			fnGetNonTerminal("end-level3").AddProduction(production);

			#region Start/End Level 2
			// A lettered second segment, upper or lower case, is tagged as field 2 and paired with
			// start-field1 = 1. That is the flag PointValuesFromStringData writes for a lettered
			// first segment. This CreateProduction overload can return null, so each result is
			// checked before it is added.
			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field1", 1) },
							fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field2")));

			if (production != null)
				fnGetNonTerminal("start-level2B").AddProduction(production);


			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field1", 1) },
							fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field2")));

			if (production != null)
				fnGetNonTerminal("start-level2B").AddProduction(production);


			// End-side twin of start-level2B, pairing end-field1 with 1 for the part after a dash.
			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field1", 1) },
							fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field2")));

			if (production != null)
				fnGetNonTerminal("end-level2B").AddProduction(production);


			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field1", 1) },
							fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field2")));

			if (production != null)
				fnGetNonTerminal("end-level2B").AddProduction(production);
			#endregion

			#region Start/End Level 9
			// Field 9 is always an arabic number, matching slot 8, which both conversion methods
			// handle only as a number.
			production =
				CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field9")));
			fnGetNonTerminal("start-level9").AddProduction(production);

			production =
				CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field9")));
			fnGetNonTerminal("end-level9").AddProduction(production);
			#endregion

			#region Start/End Level 8
			// A letter can fill field 8 only with start-field3 = 1, the flag that
			// PointValuesFromStringData sets in slot 2 whenever slot 7 holds a letter.
			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field3", 1) },
							fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field8")));

			if (production != null)
				fnGetNonTerminal("start-level8-spec").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field3", 1) },
							fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field8")));

			if (production != null)
				fnGetNonTerminal("start-level8-spec").AddProduction(production);


			// Field 8 has two forms chosen by start-field7: 1 takes the lettered
			// start-level8-spec, and 0 takes an arabic number. This mirrors the slot 6 test in
			// PointToStringData.
			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field7", 1) },
							fnGetElement("start-level8-spec"));

			if (production != null)
				fnGetNonTerminal("start-level8").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field7", 0) },
							fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field8")));
			if (production != null)
				fnGetNonTerminal("start-level8").AddProduction(production);


			// End-side copies of the field 8 rules, keyed on end-field3 and end-field7.
			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field3", 1) },
							fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field8")));

			if (production != null)
				fnGetNonTerminal("end-level8-spec").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field3", 1) },
							fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field8")));

			if (production != null)
				fnGetNonTerminal("end-level8-spec").AddProduction(production);


			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field7", 1) },
							fnGetElement("end-level8-spec"));

			if (production != null)
				fnGetNonTerminal("end-level8").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field7", 0) },
							fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field8")));

			if (production != null)
				fnGetNonTerminal("end-level8").AddProduction(production);
			#endregion

			#region Start/End Field 6
			// Field 6 takes a crazy-table value, bare or in parentheses, under start-field5 = 1.
			// This matches the slot 4 flag that precedes slot 5 in the point form.
			production = CreateProduction(fnGetElement("crazy-table").Transform(GrammarParsingResult.AsField("start-field6")));
			fnGetNonTerminal("start-field6czy").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field5", 1) },
							fnGetElement("start-field6czy"));

			if (production != null)
				fnGetNonTerminal("start-level6czy").AddProduction(production);
			

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field5", 1) },
							MatchString("(", culture, parseType),
							fnGetElement("start-field6czy"),
							MatchString(")", culture, parseType));

			if (production != null)
				fnGetNonTerminal("start-level6czy").AddProduction(production);

			// End-side field 6, built the same way on end-field5 so that a range end can carry its
			// own table value.
			production = CreateProduction(fnGetElement("crazy-table").Transform(GrammarParsingResult.AsField("end-field6")));
			fnGetNonTerminal("end-field6czy").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field5", 1) },
							fnGetElement("end-field6czy"));

			if (production != null)
				fnGetNonTerminal("end-level6czy").AddProduction(production);
			

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field5", 1) },
							MatchString("(", culture, parseType),
							fnGetElement("end-field6czy"),
							MatchString(")", culture, parseType));

			if (production != null)
				fnGetNonTerminal("end-level6czy").AddProduction(production);
			#endregion

			#region Start/End Field 4
			// Field 4 takes a crazy-table value, bare or in parentheses, under start-field3 = 1.
			// This matches the slot 2 flag that precedes slot 3.
			production = CreateProduction(fnGetElement("crazy-table").Transform(GrammarParsingResult.AsField("start-field4")));
			fnGetNonTerminal("start-field4czy").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field3", 1) },
							fnGetElement("start-field4czy"));

			if (production != null)
				fnGetNonTerminal("start-level4czy").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("start-field3", 1) },
							MatchString("(", culture, parseType),
							fnGetElement("start-field4czy"),
							MatchString(")", culture, parseType));

			if (production != null)
				fnGetNonTerminal("start-level4czy").AddProduction(production);

			// End-side field 4, keyed on end-field3 like its start counterpart.
			production = CreateProduction(fnGetElement("crazy-table").Transform(GrammarParsingResult.AsField("end-field4")));
			fnGetNonTerminal("end-field4czy").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field3", 1) },
							fnGetElement("end-field4czy"));

			if (production != null)
				fnGetNonTerminal("end-level4czy").AddProduction(production);

			production = CreateProduction(parseType, null, null,
							new[] { new KeyValuePair<string, int>("end-field3", 1) },
							MatchString("(", culture, parseType),
							fnGetElement("end-field4czy"),
							MatchString(")", culture, parseType));

			if (production != null)
				fnGetNonTerminal("end-level4czy").AddProduction(production);
			#endregion

			#region Start/End Level 2 A
			// A numeric second segment is an arabic number tagged as field 2 under start-field1 =
			// 0. This pairs with the 0 that PointValuesFromStringData writes in slot 0.
			production = CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("start-field1", 0) },
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field2")));

			if (production != null)
				fnGetNonTerminal("start-level2A").AddProduction(production);

			production = CreateProduction(parseType, null, null,
				new[] { new KeyValuePair<string, int>("end-field1", 0) },
				fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field2")));

			if (production != null)
				fnGetNonTerminal("end-level2A").AddProduction(production);
			#endregion

			#region Title Production
			// The title is the only way a reference names the data type, and it is required by
			// every title-range and title-ending rule.
			production = CreateProduction(fnGetElement("datatype-name"));
			fnGetNonTerminal("title").AddProduction(production);
			#endregion

			#region Separator Productions
			// Items in a list are separated by a comma or a semicolon, each of which needs
			// whitespace after it.
			production = CreateProduction(fnGetElement("comma-ws"));
			fnGetNonTerminal("list-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("semicolon-ws"));
			fnGetNonTerminal("list-sep").AddProduction(production);

			// A lettered second segment is separated from field 3 by a period or a colon.
			production = CreateProduction(fnGetElement("period"));
			fnGetNonTerminal("level2B-level3-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("colon"));
			fnGetNonTerminal("level2B-level3-sep").AddProduction(production);


			// Fields 8 and 9 are likewise separated by a period or a colon.
			production = CreateProduction(fnGetElement("period"));
			fnGetNonTerminal("level8-level9-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("colon"));
			fnGetNonTerminal("level8-level9-sep").AddProduction(production);


			// All three parts of this separator are optional, so it can match nothing at all and
			// let a table-valued field follow directly. The same form is used for
			// level4czy-level8-sep and level4czy-level6czy-sep.
			production = CreateProduction(
							fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
							fnGetElement("colon").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
							fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty));

			fnGetNonTerminal("level6czy-level8-sep").AddProduction(production);


			production = CreateProduction(
							fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
							fnGetElement("colon").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
							fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty));

			fnGetNonTerminal("level4czy-level8-sep").AddProduction(production);


			production = CreateProduction(
							fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
							fnGetElement("colon").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
							fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty));

			fnGetNonTerminal("level4czy-level6czy-sep").AddProduction(production);

			// From a numeric second segment to field 8 a period or colon is required. The
			// separator leading to field 4 is optional in the same way as the table-value
			// separators above.
			production = CreateProduction(fnGetElement("period"));
			fnGetNonTerminal("level2A-level8-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("colon"));
			fnGetNonTerminal("level2A-level8-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
										  fnGetElement("colon").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty),
										  fnGetElement("ws").AsOptional<string, GrammarParsingResult>(GrammarParsingResult.Empty));

			fnGetNonTerminal("level2A-level4czy-sep").AddProduction(production);

			// The title must be followed by whitespace before either kind of second segment.
			production = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("title-level2B-sep").AddProduction(production);

			production = CreateProduction(fnGetElement("ws"));
			fnGetNonTerminal("title-level2A-sep").AddProduction(production);
			#endregion

			// Ranges and endings can restart from a full title reference. Each per-level next and
			// ending rule lists these anchored forms as one alternative.
			production = CreateProduction(fnGetElement("title-ending"));
			fnGetNonTerminal("anchored-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("anchored-range").AddProduction(production);



			// Each level repeats one pattern. next names what may follow a list separator.
			// ending-desc is an ending prefix that leads into a deeper level, ending-asc is an
			// ending at this level, desc is a start prefix, cont is what follows a start, asc is a
			// start with its continuation, and range adds the optional outer prefix.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("level3-range"));
			fnGetNonTerminal("next-level3").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				// A list at field 3: an end value, a list separator, then a further item tagged
				// with AsNext. ValidateSequence is applied both to the first element and to the
				// whole chain.
				production = CreateProduction(fnGetElement("end-level3").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
				fnGetNonTerminal("level3-ending-asc").AddProduction(production);
			}

			// A bare end value for field 3. It is the only level3-ending-asc form available to
			// DetectOnly grammars.
			production = CreateProduction(fnGetElement("end-level3"));
			fnGetNonTerminal("level3-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level3-ending").AddProduction(production);

			// The part after a dash can repeat the lettered second segment and its separator
			// before field 3, or start again from a title through anchored-ending.
			production = CreateProduction(fnGetElement("level2B-ending-desc").AsOptional(GrammarParsingResult.Empty),
										  fnGetElement("level3-ending-asc"));
			fnGetNonTerminal("level3-ending").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				production = CreateProduction(fnGetElement("start-level3").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
				fnGetNonTerminal("level3-asc").AddProduction(production);
			}

			// A field 3 start, optionally followed by a dash and an ending, which turns it into a
			// range.
			production = CreateProduction(fnGetElement("start-level3"),
										  fnGetElement("dash")
												.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending"))
												.AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level3-asc").AddProduction(production);


			// The lettered prefix is optional, so field 3 ranges can be parsed with or without
			// their second segment. ValidateRange checks the prefix and the combined result.
			production = CreateProduction(fnGetElement("level2B-desc")
												.AsOptional(GrammarParsingResult.Empty)
												.Validate(ValidateRange)
												.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-asc"))
												.Validate(ValidateRange));
			fnGetNonTerminal("level3-range").AddProduction(production);


			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level2B").AddProduction(production);

			production = CreateProduction(fnGetElement("level2B-range"));
			fnGetNonTerminal("next-level2B").AddProduction(production);

			// The end-side prefix for a lettered second segment requires the separator, so it only
			// matches when field 3 follows.
			production = CreateProduction(fnGetElement("end-level2B"),
										  fnGetElement("level2B-level3-sep"));
			fnGetNonTerminal("level2B-ending-desc").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				production = CreateProduction(fnGetElement("end-level2B").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2B").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
				fnGetNonTerminal("level2B-ending-asc").AddProduction(production);
			}

			// An end letter may stand alone or be followed by a separator and a field 3 ending.
			// The optional wrapper makes both shapes valid.
			production = CreateProduction(fnGetElement("end-level2B"),
										  fnGetElement("level2B-level3-sep")
												.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending-asc"))
												.AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level2B-ending-asc").AddProduction(production);

	
			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level2B-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("level2B-ending-asc"));
			fnGetNonTerminal("level2B-ending").AddProduction(production);

			// The start-side lettered prefix, used by level3-range when the second segment
			// precedes field 3.
			production = CreateProduction(fnGetElement("start-level2B"),
										  fnGetElement("level2B-level3-sep"));
			fnGetNonTerminal("level2B-desc").AddProduction(production);

			// After a lettered start, either a dash and an ending form a range, or a separator
			// leads down into field 3.
			production = CreateProduction(fnGetElement("dash"),
										  fnGetElement("level2B-ending"));
			fnGetNonTerminal("level2B-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("level2B-level3-sep"),
										  fnGetElement("level3-asc"));
			fnGetNonTerminal("level2B-cont").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				production = CreateProduction(fnGetElement("start-level2B").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level2B").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
				fnGetNonTerminal("level2B-asc").AddProduction(production);
			}

			// A lettered start with an optional continuation, so a single letter on its own is
			// also a complete range.
			production = CreateProduction(fnGetElement("start-level2B"),
										   fnGetElement("level2B-cont").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level2B-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("level2B-asc").Validate(ValidateRange)
												.Validate(ValidateRange));
			fnGetNonTerminal("level2B-range").AddProduction(production);

			// What follows a list separator at field 9: a new title reference or another field 9
			// range.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level9").AddProduction(production);

			production = CreateProduction(fnGetElement("level9-range"));
			fnGetNonTerminal("next-level9").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				production = CreateProduction(fnGetElement("end-level9").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level9").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
				fnGetNonTerminal("level9-ending-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("end-level9"));
			fnGetNonTerminal("level9-ending-asc").AddProduction(production);

	
			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level9-ending").AddProduction(production);

			// The part after a dash at field 9 may restate the field 8 prefix before the number.
			production = CreateProduction(fnGetElement("level8-ending-desc").AsOptional(GrammarParsingResult.Empty),
										  fnGetElement("level9-ending-asc"));
			fnGetNonTerminal("level9-ending").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				production = CreateProduction(fnGetElement("start-level9").Validate(ValidateSequence)
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level9").Transform(GrammarParsingResult.AsNext))
							.Validate(ValidateSequence));
				fnGetNonTerminal("level9-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("start-level9"),
										  fnGetElement("dash")
												.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level9-ending"))
												.AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level9-asc").AddProduction(production);


			// Field 9 ranges take an optional field 8 prefix, checked by ValidateRange before and
			// after field 9 is appended.
			production = CreateProduction(fnGetElement("level8-desc")
												.AsOptional(GrammarParsingResult.Empty)
												.Validate(ValidateRange)
												.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level9-asc"))
												.Validate(ValidateRange));
			fnGetNonTerminal("level9-range").AddProduction(production);

							// What follows a list separator at field 8: a new title reference or
							// another field 8 range.
							production = CreateProduction(fnGetElement("anchored-range"));
							fnGetNonTerminal("next-level8").AddProduction(production);

							production = CreateProduction(fnGetElement("level8-range"));
							fnGetNonTerminal("next-level8").AddProduction(production);

							// These end-side field 8 prefixes require the outer part: a numeric
							// second segment, field 4 or field 6. Each is followed by end-level8
							// and the field 8 to field 9 separator.
							production = CreateProduction(fnGetElement("level2A-ending-desc"),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-ending-desc-all").AddProduction(production);

							production = CreateProduction(fnGetElement("level4czy-ending-desc"),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-ending-desc-all").AddProduction(production);

							production = CreateProduction(fnGetElement("level6czy-ending-desc"),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-ending-desc-all").AddProduction(production);


							// The same three prefixes with the outer part optional, so an end-side
							// field 8 prefix can also start directly at field 8.
							production = CreateProduction(fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-ending-desc").AddProduction(production);

							production = CreateProduction(fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-ending-desc").AddProduction(production);

							production = CreateProduction(fnGetElement("level6czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-ending-desc").AddProduction(production);

							if (parseType != ParseType.DetectOnly)
							{
								// A list at field 8 built from an end value, in the same shape as
								// the field 3 list.
								production = CreateProduction(fnGetElement("end-level8").Validate(ValidateSequence)
											.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
											.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
											.Validate(ValidateSequence));

								fnGetNonTerminal("level8-ending-asc").AddProduction(production);
							}

							// An end value at field 8 optionally followed by a separator and a
							// field 9 ending.
							production = CreateProduction(fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep")
																.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level9-ending-asc"))
																.AsOptional(GrammarParsingResult.Empty));
							fnGetNonTerminal("level8-ending-asc").AddProduction(production);

							production = CreateProduction(fnGetElement("anchored-ending"));
							fnGetNonTerminal("level8-ending").AddProduction(production);

							if (parseType != ParseType.DetectOnly)
							{
								// List forms that carry an optional outer end prefix before the
								// field 8 value. They are added for each of the three outer
								// levels.
								production = CreateProduction(fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty)
																.Validate(ValidateSequence)
																.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level8"))
																.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
																.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
																.Validate(ValidateSequence));

								fnGetNonTerminal("level8-ending").AddProduction(production);
							}

							if (parseType != ParseType.DetectOnly)
							{
								production = CreateProduction(fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty)
																  .Validate(ValidateSequence)
																  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level8"))
																  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
																  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
																  .Validate(ValidateSequence));

								fnGetNonTerminal("level8-ending").AddProduction(production);
							}

							if (parseType != ParseType.DetectOnly)
							{
								production = CreateProduction(fnGetElement("level6czy-ending-desc").AsOptional(GrammarParsingResult.Empty)
															  .Validate(ValidateSequence)
															  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level8"))
															  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
															  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
															  .Validate(ValidateSequence));

								fnGetNonTerminal("level8-ending").AddProduction(production);
							}

							// Full-prefix endings that reach field 9, followed by shorter forms
							// whose outer prefix is optional and which stop at field 8.
							production = CreateProduction(fnGetElement("level2A-ending-desc-all"),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"),
														  fnGetElement("level9-ending-asc"));
							fnGetNonTerminal("level8-ending").AddProduction(production);

							production = CreateProduction(fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("end-level8"));
							fnGetNonTerminal("level8-ending").AddProduction(production);



							production = CreateProduction(fnGetElement("level4czy-ending-desc-all"),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"),
														  fnGetElement("level9-ending-asc"));
							fnGetNonTerminal("level8-ending").AddProduction(production);

							production = CreateProduction(fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("end-level8"));
							fnGetNonTerminal("level8-ending").AddProduction(production);



							production = CreateProduction(fnGetElement("level6czy-ending-desc-all"),
														  fnGetElement("end-level8"),
														  fnGetElement("level8-level9-sep"),
														  fnGetElement("level9-ending-asc"));
							fnGetNonTerminal("level8-ending").AddProduction(production);

							production = CreateProduction(fnGetElement("level6czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("end-level8"));
							fnGetNonTerminal("level8-ending").AddProduction(production);



							// Start-side field 8 prefixes that require the outer part. They follow
							// the same three-way split as the end side.
							production = CreateProduction(fnGetElement("level2A-desc-all"),
														  fnGetElement("start-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-desc-all").AddProduction(production);

							production = CreateProduction(fnGetElement("level4czy-desc-all"),
														  fnGetElement("start-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-desc-all").AddProduction(production);

							production = CreateProduction(fnGetElement("level6czy-desc-all"),
														  fnGetElement("start-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-desc-all").AddProduction(production);






							// Start-side field 8 prefixes with the outer part optional, each
							// ending with the separator before field 9.
							production = CreateProduction(fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("start-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-desc").AddProduction(production);

							production = CreateProduction(fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("start-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-desc").AddProduction(production);

							production = CreateProduction(fnGetElement("level6czy-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("start-level8"),
														  fnGetElement("level8-level9-sep"));
							fnGetNonTerminal("level8-desc").AddProduction(production);


							// After a field 8 start, either a dash and an ending form a range, or
							// a separator leads down into field 9.
							production = CreateProduction(fnGetElement("dash"),
														  fnGetElement("level8-ending"));
							fnGetNonTerminal("level8-cont").AddProduction(production);

							production = CreateProduction(fnGetElement("level8-level9-sep"),
														  fnGetElement("level9-asc"));
							fnGetNonTerminal("level8-cont").AddProduction(production);

							if (parseType != ParseType.DetectOnly)
							{
								production = CreateProduction(fnGetElement("start-level8").Validate(ValidateSequence)
											.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
											.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
											.Validate(ValidateSequence));

								fnGetNonTerminal("level8-asc").AddProduction(production);
							}

							// A field 8 start with its continuation optional, so a single field 8
							// value also stands as a range.
							production = CreateProduction(fnGetElement("start-level8"),
							   fnGetElement("level8-cont").AsOptional(GrammarParsingResult.Empty));
							fnGetNonTerminal("level8-asc").AddProduction(production);


							// With a full outer prefix the continuation is mandatory, as the
							// inline notes say, so these forms only match when something follows
							// field 8.
							production = CreateProduction(fnGetElement("level2A-desc-all")
															.Validate(ValidateRange)
															.FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level8"))
															.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-cont")) // cont must exist
															.Validate(ValidateRange));
							fnGetNonTerminal("level8-range").AddProduction(production);

							production = CreateProduction(fnGetElement("level4czy-desc-all")
															.Validate(ValidateRange)
															.FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level8"))
															.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-cont")) // cont must exist
															.Validate(ValidateRange));
							fnGetNonTerminal("level8-range").AddProduction(production);

							production = CreateProduction(fnGetElement("level6czy-desc-all")
												.Validate(ValidateRange)
												.FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level8"))
												.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-cont")) // cont must exist
												.Validate(ValidateRange));
			fnGetNonTerminal("level8-range").AddProduction(production);
								
							if (parseType != ParseType.DetectOnly)
							{
								// A list at field 8 with an optional numeric second-segment
								// prefix. The next item is tagged with AsNext.
								production = CreateProduction(
								fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
									fnGetElement("start-level8").Validate(ValidateSequence)
									.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
									.FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext))
									.Validate(ValidateSequence));

								fnGetNonTerminal("level8-range").AddProduction(production);
							}

							// With the prefix optional, a field 8 start may stand alone or take a
							// dash and an ending. ValidateRange checks the start and the combined
							// result.
							production = CreateProduction(fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("start-level8")
																.Validate(ValidateRange)
																.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending")).AsOptional(GrammarParsingResult.Empty))
																.Validate(ValidateRange));
							fnGetNonTerminal("level8-range").AddProduction(production);

							if (parseType != ParseType.DetectOnly)
							{
								// The same list and range pair for the field 4 prefix, and below
								// it for the field 6 prefix.
								production = CreateProduction(
													 fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
													 fnGetElement("start-level8").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));

								fnGetNonTerminal("level8-range").AddProduction(production);
							}

							production = CreateProduction(fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("start-level8")
																.Validate(ValidateRange)
																.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending")).AsOptional(GrammarParsingResult.Empty))
																.Validate(ValidateRange));
							fnGetNonTerminal("level8-range").AddProduction(production);

							if (parseType != ParseType.DetectOnly)
							{
								production = CreateProduction(
													 fnGetElement("level6czy-desc").AsOptional(GrammarParsingResult.Empty),
													 fnGetElement("start-level8").Validate(ValidateSequence).FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level8").Transform(GrammarParsingResult.AsNext)).Validate(ValidateSequence));
								fnGetNonTerminal("level8-range").AddProduction(production);
							}

							production = CreateProduction(fnGetElement("level6czy-desc").AsOptional(GrammarParsingResult.Empty),
														  fnGetElement("start-level8")
																.Validate(ValidateRange)
																.FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending")).AsOptional(GrammarParsingResult.Empty))
																.Validate(ValidateRange));
							fnGetNonTerminal("level8-range").AddProduction(production);

			// Field 6 follows the same per-level pattern, with field 4 as the only outer prefix
			// and field 8 as the next deeper level.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level6czy").AddProduction(production);

			production = CreateProduction(fnGetElement("level6czy-range"));
			fnGetNonTerminal("next-level6czy").AddProduction(production);

			// The end-side field 6 prefix. The -all form requires the field 4 end prefix, while
			// the plain form makes it optional.
			production = CreateProduction(fnGetElement("level4czy-ending-desc"),
			                              fnGetElement("end-level6czy"),
			                              fnGetElement("level6czy-level8-sep"));
			fnGetNonTerminal("level6czy-ending-desc-all").AddProduction(production);

			production = CreateProduction(fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
			                              fnGetElement("end-level6czy"),
			                              fnGetElement("level6czy-level8-sep"));
			fnGetNonTerminal("level6czy-ending-desc").AddProduction(production);
			
			if (parseType != ParseType.DetectOnly)
			{
				// A list at field 6 built from an end value, with the next item tagged by AsNext.
				production = CreateProduction(fnGetElement("end-level6czy").Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level6czy")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));
				fnGetNonTerminal("level6czy-ending-asc").AddProduction(production);
			}

			// An end value at field 6, optionally followed by a separator and a field 8 ending.
			production = CreateProduction(fnGetElement("end-level6czy"),
			                              fnGetElement("level6czy-level8-sep")
			                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending-asc"))
			                              	.AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level6czy-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level6czy-ending").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				// The field 6 list form with an optional field 4 end prefix before the end value.
				production = CreateProduction(fnGetElement("level4czy-ending-desc")
				                              	.AsOptional(GrammarParsingResult.Empty)
				                              	.Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level6czy"))
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level6czy")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));

				fnGetNonTerminal("level6czy-ending").AddProduction(production);
			}

			// A full-prefix ending that continues to field 8, then the shorter form that stops at
			// field 6.
			production = CreateProduction(fnGetElement("level4czy-ending-desc-all"),
			                              fnGetElement("end-level6czy"),
			                              fnGetElement("level6czy-level8-sep"),
			                              fnGetElement("level8-ending-asc"));
			fnGetNonTerminal("level6czy-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("level4czy-ending-desc").AsOptional(GrammarParsingResult.Empty),
			                              fnGetElement("end-level6czy"));
			fnGetNonTerminal("level6czy-ending").AddProduction(production);

			// Start-side field 6 prefixes: the -all form requires the field 4 prefix, while the
			// plain form does not.
			production = CreateProduction(fnGetElement("level4czy-desc"),
			                              fnGetElement("start-level6czy"),
			                              fnGetElement("level6czy-level8-sep"));
			fnGetNonTerminal("level6czy-desc-all").AddProduction(production);

			production = CreateProduction(fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
			                              fnGetElement("start-level6czy"),
			                              fnGetElement("level6czy-level8-sep"));
			fnGetNonTerminal("level6czy-desc").AddProduction(production);

			// After a field 6 start, either a dash and an ending form a range, or a separator
			// leads into field 8.
			production = CreateProduction(fnGetElement("dash"),
			                              fnGetElement("level6czy-ending"));
			fnGetNonTerminal("level6czy-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("level6czy-level8-sep"),
			                              fnGetElement("level8-asc"));
			fnGetNonTerminal("level6czy-cont").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				production = CreateProduction(fnGetElement("start-level6czy").Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level6czy")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));
				fnGetNonTerminal("level6czy-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("start-level6czy"),
			                              fnGetElement("level6czy-cont").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level6czy-asc").AddProduction(production);

			// With the required field 4 prefix, the continuation after field 6 must exist,
			// mirroring the full-prefix field 8 ranges.
			production = CreateProduction(fnGetElement("level4czy-desc-all")
			.Validate(ValidateRange)
			.FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level6czy"))
			.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level6czy-cont")) // cont must exist
			.Validate(ValidateRange));
			fnGetNonTerminal("level6czy-range").AddProduction(production);
			

			if (parseType != ParseType.DetectOnly)
			{
				// A field 6 list with an optional field 4 prefix, then a single start with an
				// optional dash and ending.
				production = CreateProduction(fnGetElement("level4czy-desc")
					.AsOptional(GrammarParsingResult.Empty),
				                              fnGetElement("start-level6czy").Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level6czy")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));
				fnGetNonTerminal("level6czy-range").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("level4czy-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-level6czy").Validate(ValidateRange)
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine,
				                              	                                            fnGetElement("level6czy-ending")).
				                              	            	AsOptional(GrammarParsingResult.Empty)).Validate(ValidateRange));
			fnGetNonTerminal("level6czy-range").AddProduction(production);

			// Field 4 follows the same pattern, with a numeric second segment as its outer prefix.
			// It can continue into either field 6 or field 8.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level4czy").AddProduction(production);

			production = CreateProduction(fnGetElement("level4czy-range"));
			fnGetNonTerminal("next-level4czy").AddProduction(production);

			// Each end-side field 4 prefix comes in two copies, one per separator, so either field
			// 8 or field 6 can follow.
			production = CreateProduction(fnGetElement("level2A-ending-desc"),
			                              fnGetElement("end-level4czy"),
			                              fnGetElement("level4czy-level8-sep"));
			fnGetNonTerminal("level4czy-ending-desc-all").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-ending-desc"),
										  fnGetElement("end-level4czy"),
			                              fnGetElement("level4czy-level6czy-sep"));
			fnGetNonTerminal("level4czy-ending-desc-all").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty),
			                              fnGetElement("end-level4czy"),
			                              fnGetElement("level4czy-level8-sep"));
			fnGetNonTerminal("level4czy-ending-desc").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty),
			                              fnGetElement("end-level4czy"),
			                              fnGetElement("level4czy-level6czy-sep"));
			fnGetNonTerminal("level4czy-ending-desc").AddProduction(production);
			
			if (parseType != ParseType.DetectOnly)
			{
				// A list at field 4 built from an end value.
				production = CreateProduction(fnGetElement("end-level4czy").Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level4czy")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));
				fnGetNonTerminal("level4czy-ending-asc").AddProduction(production);
			}

			// An end value at field 4 optionally continues into a field 8 ending or a field 6
			// ending, each through its own separator.
			production = CreateProduction(fnGetElement("end-level4czy"),
			                              fnGetElement("level4czy-level8-sep")
			                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level8-ending-asc"))
			                              	.AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level4czy-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("end-level4czy"),
			                              fnGetElement("level4czy-level6czy-sep")
			                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level6czy-ending-asc"))
			                              	.AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level4czy-ending-asc").AddProduction(production);


			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level4czy-ending").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				// The field 4 list with an optional numeric prefix, then forms that restate the
				// numeric end prefix or give only an end value.
				production = CreateProduction(fnGetElement("level2A-ending-desc").AsOptional(GrammarParsingResult.Empty)
				                              	.Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level4czy"))
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level4czy")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));

				fnGetNonTerminal("level4czy-ending").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("level2A-ending-desc"),
			                              fnGetElement("level4czy-ending-asc"));
			fnGetNonTerminal("level4czy-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("end-level4czy"));
			fnGetNonTerminal("level4czy-ending").AddProduction(production);

			// Start-side field 4 prefixes, again doubled so that either deeper separator may
			// follow.
			production = CreateProduction(fnGetElement("level2A-desc"),
			                              fnGetElement("start-level4czy"),
			                              fnGetElement("level4czy-level8-sep"));
			fnGetNonTerminal("level4czy-desc-all").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-desc"),
			                              fnGetElement("start-level4czy"),
			                              fnGetElement("level4czy-level6czy-sep"));
			fnGetNonTerminal("level4czy-desc-all").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
			                              fnGetElement("start-level4czy"),
			                              fnGetElement("level4czy-level8-sep"));
			fnGetNonTerminal("level4czy-desc").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
			                              fnGetElement("start-level4czy"),
			                              fnGetElement("level4czy-level6czy-sep"));
			fnGetNonTerminal("level4czy-desc").AddProduction(production);

			// After a field 4 start, a dash and an ending, a separator into field 8, or a
			// separator into field 6 may follow.
			production = CreateProduction(fnGetElement("dash"),
			                              fnGetElement("level4czy-ending"));
			fnGetNonTerminal("level4czy-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("level4czy-level8-sep"),
			                              fnGetElement("level8-asc"));
			fnGetNonTerminal("level4czy-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("level4czy-level6czy-sep"),
			                              fnGetElement("level6czy-asc"));
			fnGetNonTerminal("level4czy-cont").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				production = CreateProduction(fnGetElement("start-level4czy").Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level4czy")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));
				fnGetNonTerminal("level4czy-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("start-level4czy"),
			                              fnGetElement("level4czy-cont").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level4czy-asc").AddProduction(production);

			// This range form requires the numeric second-segment prefix before the field 4 part.
			production = CreateProduction(fnGetElement("level2A-desc")
			.Validate(ValidateRange)
			.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level4czy-asc"))
			.Validate(ValidateRange));
			fnGetNonTerminal("level4czy-range").AddProduction(production);
			

			if (parseType != ParseType.DetectOnly)
			{
				// Field 4 list and single-range forms with the numeric prefix optional. These let
				// a reference begin at field 4.
				production = CreateProduction(fnGetElement("level2A-desc")
					.AsOptional(GrammarParsingResult.Empty),
				                              fnGetElement("start-level4czy").Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level4czy")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));
				fnGetNonTerminal("level4czy-range").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("level2A-desc").AsOptional(GrammarParsingResult.Empty),
				fnGetElement("start-level4czy").Validate(ValidateRange)
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine,
				                              	                                            fnGetElement("level4czy-ending")).
				                              	            	AsOptional(GrammarParsingResult.Empty)).Validate(ValidateRange));
			fnGetNonTerminal("level4czy-range").AddProduction(production);





			// The numeric second segment is the outermost level below the title. Its next form is
			// either a title reference or another numeric range.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("next-level2A").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-range"));
			fnGetNonTerminal("next-level2A").AddProduction(production);

			// An end-side numeric prefix must be followed by the separator to field 8 or to field
			// 4.
			production = CreateProduction(fnGetElement("end-level2A"),
			                              fnGetElement("level2A-level8-sep"));
			fnGetNonTerminal("level2A-ending-desc").AddProduction(production);

			production = CreateProduction(fnGetElement("end-level2A"),
			                              fnGetElement("level2A-level4czy-sep"));
			fnGetNonTerminal("level2A-ending-desc").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				// A list of numeric second segments. Because comma-ws needs whitespace after the
				// comma, text such as 12, 14 becomes two items, the second tagged with AsNext.
				production = CreateProduction(fnGetElement("end-level2A").Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level2A")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));
				fnGetNonTerminal("level2A-ending-asc").AddProduction(production);
			}

			// On this path the field 8 ending after the separator is required, while the field 4
			// path below leaves both its separator and its ending optional.
			production = CreateProduction(fnGetElement("end-level2A"),
			                              fnGetElement("level2A-level8-sep"),
			                              fnGetElement("level8-ending-asc"));
			fnGetNonTerminal("level2A-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("end-level2A"),
			                              fnGetElement("level2A-level4czy-sep")
			                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level4czy-ending-asc"))
			                              	.AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level2A-ending-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetNonTerminal("level2A-ending").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-ending-asc"));
			fnGetNonTerminal("level2A-ending").AddProduction(production);

			// Start-side numeric prefixes: the number followed by a separator into field 8 or into
			// field 4.
			production = CreateProduction(fnGetElement("start-level2A"),
			                              fnGetElement("level2A-level8-sep"));
			fnGetNonTerminal("level2A-desc").AddProduction(production);

			production = CreateProduction(fnGetElement("start-level2A"),
			                              fnGetElement("level2A-level4czy-sep"));
			fnGetNonTerminal("level2A-desc").AddProduction(production);

			// A dash and an ending make a range. For example, 12 - 14 reads 12 as start-field2,
			// then end-level2A reads 14 as end-field2, with both field1 values 0.
			production = CreateProduction(fnGetElement("dash"),
			                              fnGetElement("level2A-ending"));
			fnGetNonTerminal("level2A-cont").AddProduction(production);

			// Separator into field 8. For example, 12.5 reads 12 as field 2 and then 5 as an
			// arabic field 8 under start-field7 = 0. This is the text form of the point
			// [0,12,0,0,0,0,0,5].
			production = CreateProduction(fnGetElement("level2A-level8-sep"),
			                              fnGetElement("level8-asc"));
			fnGetNonTerminal("level2A-cont").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-level4czy-sep"),
			                              fnGetElement("level4czy-asc"));
			fnGetNonTerminal("level2A-cont").AddProduction(production);

			if (parseType != ParseType.DetectOnly)
			{
				// A numeric start followed by a list separator and the next item, which can be
				// another numeric range or a new title reference.
				production = CreateProduction(fnGetElement("start-level2A").Validate(ValidateSequence)
				                              	.FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
				                              	.FollowedBy(GrammarParsingResult.Combine,
				                              	            fnGetElement("next-level2A")
				                              	            	.Transform(GrammarParsingResult.AsNext))
				                              	.Validate(ValidateSequence));
				fnGetNonTerminal("level2A-asc").AddProduction(production);
			}

			// A numeric start with an optional continuation, so a bare number is also a complete
			// numeric range.
			production = CreateProduction(fnGetElement("start-level2A"),
			                              fnGetElement("level2A-cont").AsOptional(GrammarParsingResult.Empty));
			fnGetNonTerminal("level2A-asc").AddProduction(production);

			production = CreateProduction(fnGetElement("level2A-asc").Validate(ValidateRange)
			                              	.Validate(ValidateRange));
			fnGetNonTerminal("level2A-range").AddProduction(production);

			// Title endings allow a range end to restate the title and then give an ending in
			// either second-segment form.
			production = CreateProduction(fnGetElement("title"),
										  fnGetElement("title-level2B-sep"),
										  fnGetElement("level2B-ending-asc"));
			fnGetNonTerminal("title-ending").AddProduction(production);


			// A title, whitespace and a lettered start. The numeric twin follows below, and
			// ValidateRange checks the title and the combined result.
			production = CreateProduction(fnGetElement("title")
											.Validate(ValidateRange)
											.FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level2B-sep"))
											.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2B-asc"))
											.Validate(ValidateRange));
			fnGetNonTerminal("title-range").AddProduction(production);


			production = CreateProduction(fnGetElement("title"),
										  fnGetElement("title-level2A-sep"),
										  fnGetElement("level2A-ending-asc"));
			fnGetNonTerminal("title-ending").AddProduction(production);


			production = CreateProduction(fnGetElement("title")
											.Validate(ValidateRange)
											.FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level2A-sep"))
											.FollowedBy(GrammarParsingResult.Combine, fnGetElement("level2A-asc"))
											.Validate(ValidateRange));
			fnGetNonTerminal("title-range").AddProduction(production);

			// Detection uses only title-range, so text is detected only when it starts with a
			// title from datatype-name.
			production = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("detect").AddProduction(production);

			// parse also accepts a bare lettered or numeric range without a title, but only when
			// this overload returns a production for the given parseType. The title form is added
			// unconditionally.
			production = CreateProduction(parseType, 60, 60, null,
			                              fnGetElement("level2B-range"));
			if (production != null)
				fnGetNonTerminal("parse").AddProduction(production);

			production = CreateProduction(parseType, 60, 60, null,
			                              fnGetElement("level2A-range"));
			if (production != null)
				fnGetNonTerminal("parse").AddProduction(production);

			production = CreateProduction(fnGetElement("title-range"));
			fnGetNonTerminal("parse").AddProduction(production);

			// Each parse-levelN entry accepts either a title-anchored range or a range that begins
			// at that level. Callers can therefore parse a fragment that starts deeper in the
			// hierarchy.
			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level2").AddProduction(production);

			production = CreateProduction(fnGetElement("parse"));
			fnGetNonTerminal("parse-level2").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("level3-range"));
			fnGetNonTerminal("parse-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level4").AddProduction(production);

			production = CreateProduction(fnGetElement("level4czy-range"));
			fnGetNonTerminal("parse-level4").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level6").AddProduction(production);

			production = CreateProduction(fnGetElement("level6czy-range"));
			fnGetNonTerminal("parse-level6").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level8").AddProduction(production);

			production = CreateProduction(fnGetElement("level8-range"));
			fnGetNonTerminal("parse-level8").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetNonTerminal("parse-level9").AddProduction(production);

			production = CreateProduction(fnGetElement("level9-range"));
			fnGetNonTerminal("parse-level9").AddProduction(production);

			// parse-none and parse-data-type both reduce to parse, which gives them the same
			// accepted forms.
			production = CreateProduction(fnGetElement("parse"));
			fnGetNonTerminal("parse-none").AddProduction(production);

			production = CreateProduction(fnGetElement("parse-none"));
			fnGetNonTerminal("parse-data-type").AddProduction(production);

			// The dictionary holds both the elements added directly and every non-terminal created
			// on first lookup, all keyed by the names used above.
			return dictElements;
		}
	}
}
