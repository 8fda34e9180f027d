/*
 * Converts between compact outline references such as 0.1 or 0.1.a.0 and flat integer arrays, and
 * builds the grammar used to parse and generate references of this type. After the first level,
 * each level is stored as two integers: a flag (0 for a number, 1 for a letter) and then the
 * value, so a full reference fills seven slots. PointValuesFromStringData fills that array from a
 * string matched by a regular expression. PointToStringData reads the flags back to choose between
 * digits and lower-case letters when it writes the string. GenerateGrammar registers named
 * non-terminals for levels 1, 3, 5 and 7 in one dictionary and wires them into ranges, lists and
 * title-led forms under entry names such as parse, detect and parse-level3. StartHierarchy and
 * EndHierarchy name the seven slots those productions fill.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
	// This is an implementation of the Introto to Akkadian/Sumerian outline numbering scheme that first appeared in the 2010/08 Akkadian/Sumerian pack
	// The most basic form of addressing numbers looks like this: 0.1 or 0.1.a.0, with an optional 0 or 1 first field
	// This datatype doesn't use the built in reference (GenesisA 1:1) notation

    public sealed class IntrotoAkkadianDataType : GrammarDrivenDataTypeBase
	{
		// Regex used to parse references
		private static readonly Regex s_reIntrotoAkkadianDataTypeReference = new Regex(@"^
			(?'segment1'[0-9]+)
			(\.(((?'segment3number'[0-9]+)(\.((?'segment5number'[0-9]+)|(?'segment5letter'[a-z]+))(\.((?'segment7number'[0-9]+)|(?'segment7letter'[a-z]+)))?)?)|
				((?'segment3letter'[a-z]+)(\.(?'segment4'[0-9]+)(\.(?'segment5'[0-9]+))?)?)?)?)?
			$", RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);


		// Converts a big ol' NumericHierarchyReferencePoint to a string
		protected override String PointToStringData(NumericHierarchyReferencePoint point)
		{
			// The string is built outward from points[0]. Further levels are added only when count
			// is above 2, 4 and 6, so a flag with no value after it (count 2, 4 or 6) is dropped
			// rather than printed. Example: [7] and [7,0] both print "7".
			var builder = new StringBuilder();
			// Values are read by position: index 0 is the first level, indexes 1, 3 and 5 are
			// flags, and indexes 2, 4 and 6 are the values those flags describe.
			var points = point.Values;
			var count = points.Count;

			// Always put the book level
			builder.Append(points[0].ToString(CultureInfo.InvariantCulture));

			// Field 7, 5, or 3 will be missing if there's nothing after the first .

			if(count > 2)
			{
				// The first dot is written only once a level-3 value exists, so no string ends in
				// a bare dot.
				builder.Append(".");

				// Level 3 set
				if(points[1] == 0)
				{
					// Flag 0 at index 1 selects the number-led form. Level 3 is printed as digits,
					// and levels 5 and 7 are each checked against their own flag. Example:
					// [1,0,2,0,5] prints "1.2.5".
					builder.Append( points[2].ToString(CultureInfo.InvariantCulture) );

					// Level 5 set
					if(count > 4)
					{
						builder.Append(".");

						// Level 5 is a number
						if(points[3] == 0)
						{
							// Only a flag of exactly 0 at index 3 prints digits; any other value
							// falls to the letter branch.
							builder.Append( points[4].ToString(CultureInfo.InvariantCulture) );
						}
						// Level 5 is a letter
						else
						{
							// The stored integer is turned back into lower-case letters by
							// AlphabeticNumerals, the same helper whose ToInteger produced it
							// during parsing.
							builder.Append( AlphabeticNumerals.ToLowerCaseString(points[4]) );
						}

						// Level 7 set
						if(count > 6)
						{
							// This check sits inside the count > 4 block, so level 7 is written
							// only after level 5 has been written.
							builder.Append(".");

							// Level 7 is a number
							if(points[5] == 0)
							{
								// Index 5 is the level-7 flag and is read the same way as index 3.
								builder.Append( points[6].ToString(CultureInfo.InvariantCulture) );
							}
							// Level 7 is a letter
							else
							{
								builder.Append( AlphabeticNumerals.ToLowerCaseString(points[6]) );
							}
						}
					}
				}
				// Level 3 is a letter
				else
				{
					// Any nonzero flag at index 1 selects the letter-led form. In this form the
					// later levels are always printed as digits and the flags at indexes 3 and 5
					// are not read. Example: [2,1,x,0,3] prints "2.", then the letters for x, then
					// ".3".
					builder.Append( AlphabeticNumerals.ToLowerCaseString(points[2]) );

					// Level 4 is always a number
					if(count > 4)
					{
						builder.Append(".");
						// Index 4 is printed as digits whatever index 3 holds. This matches the
						// parser, which always stores 0 at index 3 for this form.
						builder.Append( points[4].ToString(CultureInfo.InvariantCulture) );

						// Level 5 is always a number
						if(count > 6)
						{
							builder.Append(".");
							// Index 6 is likewise printed as digits without reading the flag at
							// index 5.
							builder.Append( points[6].ToString(CultureInfo.InvariantCulture) );
						}
					}
				}
			}

			return builder.ToString();
		}


		// Converts a string of data into hierarchy points (of the form 0,1,0,1,0,1,a,1)
		protected override Int32[] PointValuesFromStringData(StringSegment segData)
		{
			// The regex is anchored at both ends, ignores whitespace in the pattern and captures
			// only named groups. It takes a numeric first field, then one of two tails. The
			// number-led tail allows level 5 and level 7 to each be digits or lower-case letters.
			// The letter-led tail allows up to two numeric levels after the letter. Each matched
			// level appends a flag and a value to this list.
			List<Int32> listPoints = new List<Int32>();

			// Match against the regular expression
			Match match = s_reIntrotoAkkadianDataTypeReference.Match(segData.ToString());
			// A failed match raises FormatException. Upper-case letters also fail, because the
			// pattern allows only a-z and has no IgnoreCase option.
			if(!match.Success)
			{
				// The message quotes segData.Owner, not the text of the segment that was matched.
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}

			// If the first segment is matched, use it
			if(match.Groups["segment1"].Success)
			{
				// segment1 is the one group the pattern does not make optional, so a successful
				// match always adds the first value here. NumberStyles.None accepts plain digits
				// only, and a digit run too large for Int32 makes Int32.Parse throw
				// OverflowException.
				listPoints.Add(Int32.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}

			// If the third segment is a number, we use it, and look for the 5th and 7th
			if(match.Groups["segment3number"].Success)
			{
				// Flag 0 marks level 3 as a number. Example: "0.1.a.0" yields [0, 0,1,
				// 1,ToInteger("a"), 0,0], seven slots in all.
				listPoints.Add(0);
				listPoints.Add(Int32.Parse(match.Groups["segment3number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

				// We might have a 5th level number or letter
				if(match.Groups["segment5number"].Success)
				{
					// Levels 5 and 7 are tested independently here. The pattern nests the level-7
					// group inside the level-5 group, so a level-7 pair never appears without a
					// level-5 pair before it.
					listPoints.Add(0);
					listPoints.Add(Int32.Parse(match.Groups["segment5number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
				else if(match.Groups["segment5letter"].Success)
				{
					// Flag 1 marks a letter; AlphabeticNumerals.ToInteger turns the matched
					// letters into the stored value.
					listPoints.Add(1);
					listPoints.Add(AlphabeticNumerals.ToInteger(match.Groups["segment5letter"].Value));
				}

				// We might have a 7th level number or letter
				if(match.Groups["segment7number"].Success)
				{
					// Level-7 pairs are appended after level 5, so they fill indexes 5 and 6.
					listPoints.Add(0);
					listPoints.Add(Int32.Parse(match.Groups["segment7number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
				else if(match.Groups["segment7letter"].Success)
				{
					listPoints.Add(1);
					listPoints.Add(AlphabeticNumerals.ToInteger(match.Groups["segment7letter"].Value));
				}
			}
			// Otherwise, check to see if we found a 3rd level letter, which means most of the other levels are numbers
			else if(match.Groups["segment3letter"].Success)
			{
				// Flag 1 at index 1 marks the letter-led form, which PointToStringData prints from
				// its else branch.
				listPoints.Add(1);
				listPoints.Add(AlphabeticNumerals.ToInteger(match.Groups["segment3letter"].Value));

				// Level 4 is always a number
				if(match.Groups["segment4"].Success)
				{
					// This form allows only digits after the letter, so segment4 and segment5
					// always get flag 0. Their values land at indexes 4 and 6, the slots
					// PointToStringData reads for this form.
					listPoints.Add(0);
					listPoints.Add(Int32.Parse(match.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}

				// Level 5 is always a number
				if(match.Groups["segment5"].Success)
				{
					// In the pattern, segment5 is nested inside the segment4 group, so it matches
					// only when segment4 did.
					listPoints.Add(0);
					listPoints.Add(Int32.Parse(match.Groups["segment5"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
			}

			// Return the result, which can be matched against by another datatype
			return listPoints.ToArray();
		}


        /// <summary>
        /// Only forwards the name to the base class. Create adds the Initialize call on top of
        /// this.
        /// </summary>
        public IntrotoAkkadianDataType(String strName)
            : base(strName)
        {
        }


		// Overrides
		// ---------
		protected override String[] StartHierarchy
		{
			// Names of the seven start slots, matching the order of the point values. The same
			// strings are used as AsField targets in GenerateGrammar. start-field2, 4 and 6 are
			// the keys that the letter productions pair with 1 and the number productions pair
			// with 0. Each read returns a new array.
			get { return new[]{"start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6", "start-field7"}; }
		}

		protected override String[] EndHierarchy
		{
			// Mirrors StartHierarchy for the second half of a range. The end-levelN productions
			// write into these names.
			get { return new[]{"end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6", "end-field7"}; }
		}

		public static new DataType Create(DataTypeManager dtm, String strName)
        {
            // Hides the base Create with new. It constructs the type and calls Initialize on it
            // before returning it.
            IntrotoAkkadianDataType dtReturn = new IntrotoAkkadianDataType(strName);
            dtReturn.Initialize();
            return dtReturn;
        }


		// Grammar callbacks
		// -----------------
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Sytato.Globalization.Culture culture, ParseType parseType)
		{
			// Regular expressions used throughout productions
			// -----------------------------------------------
			// p{Pd} = all dash types in Unicode

			// This converts a string into a production element if it exists; otherwise, it adds it to the dictionary
			Dictionary<string, IProductionElement<string, GrammarParsingResult>> dictElements = new Dictionary<string, IProductionElement<string, GrammarParsingResult>>();
			// fnGetElement returns the element registered under a name, creating an empty
			// NonTerminal the first time the name is seen. This lets a production refer to a name,
			// such as level5-ending-desc or title-range, before that name's own productions are
			// added further down.
			Func<String, IProductionElement<string, GrammarParsingResult>> fnGetElement = delegate(string str)
			{ return dictElements.GetOrAddValue(str, () => (new NonTerminal<String, GrammarParsingResult>(str))); };
			// fnGetPrd casts with as, so it yields null for a directly added element that is not a
			// NonTerminal. It is only called on names that receive productions, where a null would
			// fail at AddProduction.
			Func<String, NonTerminal<String, GrammarParsingResult>> fnGetPrd = delegate(string str)
			{ return fnGetElement(str) as NonTerminal<String, GrammarParsingResult>; };


			// Create our important productions
			// --------------------------------

			// Whitespace is used in a bunch of places
			dictElements.Add("ws", Whitespace);

			// These numbers can be picked up from the base class with no real trouble
			dictElements.Add("upper-roman", UpperRomanNumber);
			// These Add calls must run before any fnGetElement lookup of the same names. Such a
			// lookup would insert a NonTerminal first, and Dictionary.Add would then throw on the
			// duplicate key.
			dictElements.Add("lower-roman", LowerRomanNumber);
			dictElements.Add("arabic", ArabicNumber);
			dictElements.Add("upper-letter", UpperLetterNumber);
			// The long-arabic element added next matches digits, a comma and three digits. Its
			// value is the first part times 1000 plus the third part; list[1], the comma, is
			// skipped. For "12,345" that is 12 * 1000 + 345 = 12345, and Original joins the three
			// pieces' text.
			dictElements.Add("lower-letter", LowerLetterNumber);

			// This datatype has a "long-arabic" that takes the form of #,### and indicates a number greater than 999
			dictElements.Add("long-arabic", new NonTerminal<String, GrammarParsingResult>("long-arabic").With(
			                               		nonTerminal =>
			                               		nonTerminal.AddProduction(new Production<String, GrammarParsingResult>(
			                               		                          	list =>
			                               		                          	new GrammarParsingResult(list.Aggregate("", (str, result) => str + result.Original))
			                               		                          	{NumberStyle = NumberStyle.Arabic, NumericValue = list[0].NumericValue * 1000 + list[2].NumericValue},
			                               		                          	new Terminal<String, GrammarParsingResult>(str =>
			                               		                          	                                           	new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str)},
			                               		                          	                                 str => Regex.IsMatch(str, @"[0-9]{1,2}")),
																						   MatchString(",", culture: culture, parseType: parseType),
			                               		                          	new Terminal<String, GrammarParsingResult>(str =>
			                               		                          	                                           	new GrammarParsingResult(str) {NumberStyle = NumberStyle.Arabic, NumericValue = Int32.Parse(str)},
																						 str => Regex.IsMatch(str, @"[0-9]{3}"))))));


			//  These strings are useful via DataTypeBooks for parsing and generate
			// ---------------------------------------------------------------------
			dictElements.Add("datatype-name", ValuesFromTitleTable(culture, parseType, "datatype-name", "name"));


			// Dash
			// ----
			var production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty), MatchRegex(@"\p{Pd}"), fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// Whitespace on both sides of the dash is optional, so "1-2" and "1 - 2" match the
			// same dash element.
			fnGetPrd("dash").AddProduction(production);

			// Period
			// ------
			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(".", culture: culture, parseType: parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// Whitespace on both sides of the period is optional.
			fnGetPrd("period").AddProduction(production);


			// Semicolon-ws (used for list separation)
			// ---------------------------------------
			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(";", culture: culture, parseType: parseType),
				fnGetElement("ws"));
			// Only the leading whitespace is wrapped in AsOptional; the ws after the semicolon is
			// not.
			fnGetPrd("semicolon-ws").AddProduction(production);


			// Section symbol
			// --------------
			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(@"§", culture: culture, parseType: parseType),
				fnGetElement("ws").AsOptional(GrammarParsingResult.Empty));
			// The § may have optional whitespace on either side. title-level1-sep accepts it as an
			// optional marker before the first level.
			fnGetPrd("section").AddProduction(production);


			// Comma-ws (used for list separation and verse separation)
			// --------------------------------------------------------
			production = CreateProduction(fnGetElement("ws").AsOptional(GrammarParsingResult.Empty),
				MatchString(",", culture: culture, parseType: parseType),
				fnGetElement("ws"));
			// Same shape as semicolon-ws: optional whitespace before the comma, plain ws after it.
			fnGetPrd("comma-ws").AddProduction(production);


			// Level 7
			// -------

			// Letter (special case)
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field6", 1) }, fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field7")));
			// Each level production here gets one field/value pair: start-field6 with 1 for the
			// letter forms and 0 for the number form. This mirrors the 0/1 flags
			// PointValuesFromStringData stores before each value. CreateProduction may return null
			// for the given parseType, so every result is checked before it is added.
			if(production != null)
				fnGetPrd("start-level7").AddProduction(production);
			// Upper- and lower-case letters are both registered, although the compact string form
			// parsed by the regex uses lower case only.
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field6", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field7")));
			if(production != null)
				fnGetPrd("start-level7").AddProduction(production);

			// Number
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field6", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field7")));
			// Digits are tied to flag 0 on start-field6 and stored into start-field7.
			if(production != null)
				fnGetPrd("start-level7").AddProduction(production);


			// Now for the Ends

			// Letter (special case)
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field6", 1) }, fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field7")));
			// The end productions repeat the start set with end-field names, so the second half of
			// a range is read into the end slots.
			if(production != null)
				fnGetPrd("end-level7").AddProduction(production);
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field6", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field7")));
			if(production != null)
				fnGetPrd("end-level7").AddProduction(production);

			// Number
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field6", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field7")));
			// Number form for the end of level 7, tied to flag 0 on end-field6.
			if(production != null)
				fnGetPrd("end-level7").AddProduction(production);

			
			// Level 5
			// -------
			
			// Letter (special case)
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field4", 1) }, fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field5")));
			// Level 5 follows the same pattern, using start-field4 as its flag key and
			// start-field5 as its value.
			if(production != null)
				fnGetPrd("start-level5").AddProduction(production);
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field4", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field5")));
			if(production != null)
				fnGetPrd("start-level5").AddProduction(production);

			// Number
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field4", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field5")));
			if(production != null)
				fnGetPrd("start-level5").AddProduction(production);


			// Now for the Ends

			// Letter (special case)
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field4", 1) }, fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field5")));
			// End forms of level 5 use end-field4 as the flag key and end-field5 as the value.
			if(production != null)
				fnGetPrd("end-level5").AddProduction(production);
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field4", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field5")));
			if(production != null)
				fnGetPrd("end-level5").AddProduction(production);

			// Number
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field4", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field5")));
			if(production != null)
				fnGetPrd("end-level5").AddProduction(production);


            // Level 3
            // -------

			// Letter (special case)
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field2", 1) }, fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("start-field3")));
			// Level 3 uses start-field2 as its flag key and start-field3 as its value.
			if(production != null)
				fnGetPrd("start-level3").AddProduction(production);
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field2", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("start-field3")));
			if(production != null)
				fnGetPrd("start-level3").AddProduction(production);

			// Number
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("start-field2", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field3")));
			if(production != null)
				fnGetPrd("start-level3").AddProduction(production);


			// Now for the Ends

			// Letter (special case)
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field2", 1) }, fnGetElement("upper-letter").Transform(GrammarParsingResult.AsField("end-field3")));
			// End forms of level 3 use end-field2 and end-field3.
			if(production != null)
				fnGetPrd("end-level3").AddProduction(production);
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field2", 1) }, fnGetElement("lower-letter").Transform(GrammarParsingResult.AsField("end-field3")));
			if(production != null)
				fnGetPrd("end-level3").AddProduction(production);

			// Number
			production = CreateProduction(parseType, null, null, new[] { new KeyValuePair<String, Int32>("end-field2", 0) }, fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field3")));
			if(production != null)
				fnGetPrd("end-level3").AddProduction(production);


            // Level 1
            // -------

            // Numbers (only number, no loops needed)
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("start-field1")));
            // Level 1 has no flag slot before it. It uses the plain CreateProduction overload with
            // arabic only and is added without a null check.
            fnGetPrd("start-level1").AddProduction(production);
            production = CreateProduction(fnGetElement("arabic").Transform(GrammarParsingResult.AsField("end-field1")));
            // The end of level 1 is read into end-field1.
            fnGetPrd("end-level1").AddProduction(production);


            // Title
            // -----
            production = CreateProduction(fnGetElement("datatype-name"));
            // title matches the datatype-name entries looked up from the title table for this
            // culture and parse type.
            fnGetPrd("title").AddProduction(production);


			// Level 5 - Level 7 Separation
			// ----------------------

			// List Separation (comma+ws or semicolon+ws)
			production = CreateProduction(fnGetElement("comma-ws"));
			// list-sep is a comma or a semicolon, each with whitespace after it. Every list
			// production below uses it.
			fnGetPrd("list-sep").AddProduction(production);
			production = CreateProduction(fnGetElement("semicolon-ws"));
			fnGetPrd("list-sep").AddProduction(production);

			// For Free-form separator
			production = CreateProduction(fnGetElement("ws"));
			// Between level 5 and level 7 the separator is whitespace.
			fnGetPrd("level5-level7-sep").AddProduction(production);


			// Level 3 - Level 5 Separation
			// ----------------------------

			// For Free-form separator
			production = CreateProduction(fnGetElement("ws"));
			// Between level 3 and level 5 the separator is whitespace as well.
			fnGetPrd("level3-level5-sep").AddProduction(production);


			// Level 1 - Level 3 Separation
			// ----------------------------

			// Free-form separator
			production = CreateProduction(fnGetElement("ws"));
			// Example: in "3 2", the gap between 3 and 2 is this level1-level3-sep.
			fnGetPrd("level1-level3-sep").AddProduction(production);

            // Title - Level 1 Separation
			// -------------------------

			// We allow trailing whitespace here because within Bible verse 1 ('12', for instance), the user should be able to enter trailing whitespace.
			production = CreateProduction(fnGetElement("ws"), fnGetElement("section").AsOptional(GrammarParsingResult.Empty));
			// A title must be followed by ws and may add a § before the first level, so both "Name
			// 12" and "Name § 12" fit.
			fnGetPrd("title-level1-sep").AddProduction(production);

			
			// Anchored Ending (just the title)
			// -------------------
			production = CreateProduction(fnGetElement("title-ending"));
			// anchored-ending and anchored-range only forward to title-ending and title-range.
			// This lets the level productions accept a complete title-led reference as an ending
			// or as a list item.
			fnGetPrd("anchored-ending").AddProduction(production);


			// Anchored Range (just the title)
			// ------------------
			production = CreateProduction(fnGetElement("title-range"));
			fnGetPrd("anchored-range").AddProduction(production);


			// Level 7
			// -------

			// Anchored Endings
			production = CreateProduction(fnGetElement("anchored-range"));
			// next-level7 is what may follow a list separator at level 7: a title-anchored range
			// or another level-7 range.
			fnGetPrd("next-level7").AddProduction(production);

			// Level 7 Range
			production = CreateProduction(fnGetElement("level7-range"));
			fnGetPrd("next-level7").AddProduction(production);
            

			// Level 7 Ending Ascending
			if(parseType != ParseType.Generate)
			{
				// List forms are skipped when parseType is Generate. This one validates the first
				// end value, then the separator and the next item (tagged by AsNext), and then
				// validates the whole combined sequence again.
				production = CreateProduction(
					fnGetElement("end-level7").Validate(ValidateSequence)
                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level7").Transform(GrammarParsingResult.AsNext))
							  .Validate(ValidateSequence));
				fnGetPrd("level7-ending-asc").AddProduction(production);
			}

			// The plain end-level7 alternative is always registered. Where a list form exists, it
			// is added after it.
			production = CreateProduction(fnGetElement("end-level7"));
			fnGetPrd("level7-ending-asc").AddProduction(production);


			// Level 7 Ending
            production = CreateProduction(fnGetElement("anchored-ending"));
            fnGetPrd("level7-ending").AddProduction(production);
            // The optional level5-ending-desc prefix lets the end of a range restate levels 1 to 5
            // before the level-7 value.
            production = CreateProduction(fnGetElement("level5-ending-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("level7-ending-asc"));   // Combine
            fnGetPrd("level7-ending").AddProduction(production);


			// Level 7 Ascending
			if(parseType != ParseType.Generate)
			{
				// List form of a level-7 start, again present only outside Generate mode.
				production = CreateProduction(
					fnGetElement("start-level7").Validate(ValidateSequence)
					          .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level7").Transform(GrammarParsingResult.AsNext))
							  .Validate(ValidateSequence));
				fnGetPrd("level7-asc").AddProduction(production);
			}

			production = CreateProduction(fnGetElement("start-level7"), fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level7-ending")).AsOptional(GrammarParsingResult.Empty)); // Allow to hang
			// A lone level-7 start matches as well, because the dash and ending group is optional
			// as a whole.
			fnGetPrd("level7-asc").AddProduction(production);


			// Level 7 Range
			production = CreateProduction(fnGetElement("level5-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level7-asc")).Validate(ValidateRange));
			// A level-7 range is an optional prefix of starts for levels 1 to 5 (through
			// level5-desc), then level7-asc. ValidateRange is run on the prefix and again on the
			// combined result.
			fnGetPrd("level7-range").AddProduction(production);


			// Level 5
			// -------

			// Anchored Endings
			production = CreateProduction(fnGetElement("anchored-range"));
			// After a list separator at level 5, a title-led range or another level-5 range may
			// follow.
			fnGetPrd("next-level5").AddProduction(production);

			// Level 5 Range
			production = CreateProduction(fnGetElement("level5-range"));
			fnGetPrd("next-level5").AddProduction(production);


			// Level 5 Desc <-- Used to differentiate between the desc and the ending on a level 5
			// ---------------------------------------------------------------------------------

			// All Types
			production = CreateProduction(fnGetElement("level3-ending-desc"), fnGetElement("end-level5"), fnGetElement("level5-level7-sep"));
			// The -all variant requires the level-3 ending prefix. The Type 1 variant below makes
			// the same prefix optional.
			fnGetPrd("level5-ending-desc-all").AddProduction(production);

			// Type 1
			production = CreateProduction(fnGetElement("level3-ending-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-level5"), fnGetElement("level5-level7-sep"));
			fnGetPrd("level5-ending-desc").AddProduction(production);


			// Level 5 Ending Ascending
			if(parseType != ParseType.Generate)
			{
				// List form of an end level 5, skipped in Generate mode.
				production = CreateProduction(
					fnGetElement("end-level5").Validate(ValidateSequence)
					          .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
							  .Validate(ValidateSequence));
				fnGetPrd("level5-ending-asc").AddProduction(production);
			}

			// An end level 5 may be followed by whitespace and a level-7 ending; the whole group
			// is optional.
			production = CreateProduction(fnGetElement("end-level5"), fnGetElement("level5-level7-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level7-ending-asc")).AsOptional(GrammarParsingResult.Empty));
			fnGetPrd("level5-ending-asc").AddProduction(production);


			// Level 5 Ending
			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetPrd("level5-ending").AddProduction(production);
			// level5-ending has up to four alternatives: anchored, list (not in Generate mode), a
			// full prefix with level 7, or an optional prefix with level 5 alone.
			if(parseType != ParseType.Generate)
			{
				production = CreateProduction(
					fnGetElement("level3-ending-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateSequence)
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level5"))
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
								   .Validate(ValidateSequence));
				fnGetPrd("level5-ending").AddProduction(production);
			}
			// level3-ending-desc-all makes levels 1 and 3 mandatory ahead of level 5 when a
			// level-7 ending follows.
			production = CreateProduction(fnGetElement("level3-ending-desc-all"), fnGetElement("end-level5"), fnGetElement("level5-level7-sep"), fnGetElement("level7-ending-asc")); // Combine
			fnGetPrd("level5-ending").AddProduction(production);
			// With the prefix optional, a bare level-5 value is enough to end a range.
			production = CreateProduction(fnGetElement("level3-ending-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-level5")); // Combine
			fnGetPrd("level5-ending").AddProduction(production);


			// Level 5 Desc <-- This is used to differentiate between the desc on a level 5 and desc on a level3, or... level1, etc.
			// --------------------------------------------------------------

			// Level 5 Ascending
			if(parseType != ParseType.Generate)
			{
				// List form of a level-5 start, skipped in Generate mode.
				production = CreateProduction(fnGetElement("start-level5").Validate(ValidateSequence)
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                                   .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
                                   .Validate(ValidateSequence));
				fnGetPrd("level5-asc").AddProduction(production);
			}
			// level5-cont is optional, so a single level-5 start can stand alone.
			production = CreateProduction(fnGetElement("start-level5"), fnGetElement("level5-cont").AsOptional(GrammarParsingResult.Empty));
			fnGetPrd("level5-asc").AddProduction(production);

			// Ascending Ranges
			production = CreateProduction(fnGetElement("level3-desc-all").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("start-level5")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-cont")).Validate(ValidateRange));
			// This range alternative requires the full prefix (levels 1 and 3, through
			// level3-desc-all) and a continuation, with ValidateRange on the prefix and on the
			// result.
			fnGetPrd("level5-range").AddProduction(production);

			// All Types
			production = CreateProduction(fnGetElement("level3-desc-all"), fnGetElement("start-level5"), fnGetElement("level5-level7-sep"));
			fnGetPrd("level5-desc-all").AddProduction(production);

			// Type 1
			production = CreateProduction(fnGetElement("level3-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-level5"), fnGetElement("level5-level7-sep"));
			// level5-desc, with its level-3 prefix optional, is what level7-range uses before
			// level 7.
			fnGetPrd("level5-desc").AddProduction(production);


			// Level 5 Descending
			production = CreateProduction(fnGetElement("dash"), fnGetElement("level5-ending"));
			// level5-cont is either a dash and a level-5 ending, or whitespace and a level-7 start
			// that steps one level down.
			fnGetPrd("level5-cont").AddProduction(production);
			production = CreateProduction(fnGetElement("level5-level7-sep"), fnGetElement("level7-asc"));
			fnGetPrd("level5-cont").AddProduction(production);


			// Level 5 Range
			if(parseType != ParseType.Generate)
			{
				// List alternative of level5-range: an optional level-3 prefix, then a level-5
				// start validated as a sequence with what follows the separator.
				production = CreateProduction(fnGetElement("level3-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-level5").Validate(ValidateSequence)
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level5").Transform(GrammarParsingResult.AsNext))
					               .Validate(ValidateSequence));
				fnGetPrd("level5-range").AddProduction(production);
			}
			// The last level5-range alternative takes an optional level-3 prefix, a level-5 start
			// and an optional dash with an ending. ValidateRange is run on the start and on the
			// combined result.
			production = CreateProduction(fnGetElement("level3-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-level5").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-ending")).AsOptional(GrammarParsingResult.Empty)).Validate(ValidateRange));
			fnGetPrd("level5-range").AddProduction(production);


			// Level 3
			// -------

			// Anchored Endings
			production = CreateProduction(fnGetElement("anchored-range"));
			// After a list separator at level 3, a title-led range or another level-3 range may
			// follow.
			fnGetPrd("next-level3").AddProduction(production);

			// Level 3 Range
			production = CreateProduction(fnGetElement("level3-range"));
			fnGetPrd("next-level3").AddProduction(production);


            // Level 3 Desc <-- Used to differentiate between the desc and the ending on a level 3
            // ----------------------------------------------------------------------------------

			// All Types
			production = CreateProduction(fnGetElement("level1-ending-desc"), fnGetElement("end-level3"), fnGetElement("level3-level5-sep"));
			// The -all variant requires a level-1 ending prefix; the Type 1 variant below makes it
			// optional.
			fnGetPrd("level3-ending-desc-all").AddProduction(production);

			// Type 1
			production = CreateProduction(fnGetElement("level1-ending-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("end-level3"), fnGetElement("level3-level5-sep"));
			fnGetPrd("level3-ending-desc").AddProduction(production);


			// Level 3 Ending Ascending
			if(parseType != ParseType.Generate)
			{
				// List form of an end level 3, skipped in Generate mode.
				production = CreateProduction(
					fnGetElement("end-level3").Validate(ValidateSequence)
					          .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
							  .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
				              .Validate(ValidateSequence));
				fnGetPrd("level3-ending-asc").AddProduction(production);
			}

			// An end level 3 may continue with whitespace and a level-5 ending.
			production = CreateProduction(fnGetElement("end-level3"), fnGetElement("level3-level5-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level5-ending-asc")).AsOptional(GrammarParsingResult.Empty));
			fnGetPrd("level3-ending-asc").AddProduction(production);


			// Level 3 Ending
			production = CreateProduction(fnGetElement("anchored-ending"));
			fnGetPrd("level3-ending").AddProduction(production);
			if(parseType != ParseType.Generate)
			{
				production = CreateProduction(
					fnGetElement("level1-ending-desc").AsOptional(GrammarParsingResult.Empty).Validate(ValidateSequence)
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("end-level3"))
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
								   .Validate(ValidateSequence));
				fnGetPrd("level3-ending").AddProduction(production);
			}
			// Here level1-ending-desc is required. The bare end-level3 alternative below covers an
			// ending that has no level 1.
			production = CreateProduction(fnGetElement("level1-ending-desc"), fnGetElement("level3-ending-asc")); // Combine
			fnGetPrd("level3-ending").AddProduction(production);
			production = CreateProduction(fnGetElement("end-level3")); // Combine
			fnGetPrd("level3-ending").AddProduction(production);



			// Level 3 Desc <-- This is used to differentiate between the desc on a level 3 and desc on a level1
			// -----------------------------------------------------------------------------------------------

			// All Types
			production = CreateProduction(fnGetElement("level1-desc"), fnGetElement("start-level3"), fnGetElement("level3-level5-sep"));
			// level3-desc-all requires the level-1 start before level 3.
			fnGetPrd("level3-desc-all").AddProduction(production);

			// Type 1
			production = CreateProduction(fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-level3"), fnGetElement("level3-level5-sep"));
			fnGetPrd("level3-desc").AddProduction(production);


			// Level 3 Descending
			production = CreateProduction(fnGetElement("dash"), fnGetElement("level3-ending"));
			// level3-cont is either a dash and a level-3 ending, or whitespace and a level-5
			// start.
			fnGetPrd("level3-cont").AddProduction(production);
			production = CreateProduction(fnGetElement("level3-level5-sep"), fnGetElement("level5-asc"));
			fnGetPrd("level3-cont").AddProduction(production);


			// Level 3 Ascending
			if(parseType != ParseType.Generate)
			{
				// List form of a level-3 start, skipped in Generate mode.
				production = CreateProduction(fnGetElement("start-level3").Validate(ValidateSequence)
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                                   .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
					               .Validate(ValidateSequence));
				fnGetPrd("level3-asc").AddProduction(production);
			}
			// A level-3 start may stand alone, because the continuation is optional.
			production = CreateProduction(fnGetElement("start-level3"), fnGetElement("level3-cont").AsOptional(GrammarParsingResult.Empty));
			fnGetPrd("level3-asc").AddProduction(production);


			// Level 3 Range
			production = CreateProduction(fnGetElement("level1-desc").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-asc")).Validate(ValidateRange));
			// Level-3 ranges take one of three forms: a required level-1 prefix before level3-asc,
			// a list form, or an optional prefix with a level-3 start and an optional dash ending.
			fnGetPrd("level3-range").AddProduction(production);
			if(parseType != ParseType.Generate)
			{
				production = CreateProduction(fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-level3").Validate(ValidateSequence)
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                                   .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level3").Transform(GrammarParsingResult.AsNext))
					               .Validate(ValidateSequence));
				fnGetPrd("level3-range").AddProduction(production);
			}
			production = CreateProduction(fnGetElement("level1-desc").AsOptional(GrammarParsingResult.Empty), fnGetElement("start-level3").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("dash").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending")).AsOptional(GrammarParsingResult.Empty)).Validate(ValidateRange));
			fnGetPrd("level3-range").AddProduction(production);



			// Level 1
			// -------

			// Anchored Endings
			production = CreateProduction(fnGetElement("anchored-range"));
			// After a list separator at level 1, a title-led range or another level-1 range may
			// follow.
			fnGetPrd("next-level1").AddProduction(production);

			// Level 1 Range
			production = CreateProduction(fnGetElement("level1-range"));
			fnGetPrd("next-level1").AddProduction(production);


			// Level 1 Ending Desc
			production = CreateProduction(fnGetElement("end-level1"), fnGetElement("level1-level3-sep"));
			// level1-ending-desc is the first level of an ending plus the whitespace after it. It
			// serves as the prefix of deeper endings.
			fnGetPrd("level1-ending-desc").AddProduction(production);


			// Level 1 Ending Ascending
			if(parseType != ParseType.Generate)
			{
				// List form of an end level 1, skipped in Generate mode.
				production = CreateProduction(
					fnGetElement("end-level1").Validate(ValidateSequence)
					          .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                              .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
					          .Validate(ValidateSequence));
				fnGetPrd("level1-ending-asc").AddProduction(production);
			}
			
			// An end level 1 may be followed by whitespace and a level-3 ending.
			production = CreateProduction(fnGetElement("end-level1"), fnGetElement("level1-level3-sep").FollowedBy(GrammarParsingResult.Combine, fnGetElement("level3-ending-asc")).AsOptional(GrammarParsingResult.Empty));
			fnGetPrd("level1-ending-asc").AddProduction(production);


			// Level 1 Ending
			production = CreateProduction(fnGetElement("anchored-ending"));
			// A level-1 ending is either a complete title-led ending or level1-ending-asc.
			fnGetPrd("level1-ending").AddProduction(production);
			production = CreateProduction(fnGetElement("level1-ending-asc"));
			fnGetPrd("level1-ending").AddProduction(production);


			// Level 1 Desc <-- this exclusively exists for the range to work properly, it's just the first level1, optionally
			// -----------------------------------------------------------------------------------------------

			// All Types
			production = CreateProduction(fnGetElement("start-level1"), fnGetElement("level1-level3-sep"));
			// level1-desc has a single production: a level-1 start and the whitespace after it.
			fnGetPrd("level1-desc").AddProduction(production);


			// Level 1 Descending
			production = CreateProduction(fnGetElement("dash"), fnGetElement("level1-ending"));
			// Example: "3 2-5" is read as start-level1 3, level1-level3-sep, then level3-asc with
			// start-level3 2, a dash, and level3-ending 5.
			fnGetPrd("level1-cont").AddProduction(production);
			production = CreateProduction(fnGetElement("level1-level3-sep"), fnGetElement("level3-asc"));
			fnGetPrd("level1-cont").AddProduction(production);


			// Level 1 Ascending
			if(parseType != ParseType.Generate)
			{
				// List form of a level-1 start, skipped in Generate mode.
				production = CreateProduction(fnGetElement("start-level1").Validate(ValidateSequence)
					               .FollowedBy(GrammarParsingResult.Combine, fnGetElement("list-sep"))
                                   .FollowedBy(GrammarParsingResult.Combine, fnGetElement("next-level1").Transform(GrammarParsingResult.AsNext))
					               .Validate(ValidateSequence));
				fnGetPrd("level1-asc").AddProduction(production);
			}
			// level1-cont is optional, so a single number matches level1-asc.
			production = CreateProduction(fnGetElement("start-level1"), fnGetElement("level1-cont").AsOptional(GrammarParsingResult.Empty));
			fnGetPrd("level1-asc").AddProduction(production);


			// Level 1 Range
			production = CreateProduction(fnGetElement("level1-asc").Validate(ValidateRange).Validate(ValidateRange));
			// level1-range is level1-asc wrapped with ValidateRange.
			fnGetPrd("level1-range").AddProduction(production);


            
			// Title Ending
			// ------------
			production = CreateProduction(fnGetElement("title"), fnGetElement("title-level1-sep"), fnGetElement("level1-ending-asc"));
			// A title ending is the title, its separator, and a level-1 ending with optional
			// deeper levels.
			fnGetPrd("title-ending").AddProduction(production);


			// Title Range
			// -----------
			production = CreateProduction(fnGetElement("title").Validate(ValidateRange).FollowedBy(GrammarParsingResult.Combine, fnGetElement("title-level1-sep")).FollowedBy(GrammarParsingResult.Combine, fnGetElement("level1-asc")).Validate(ValidateRange));
			// title-range validates the title. After the separator and level1-asc, it validates
			// the combined range.
			fnGetPrd("title-range").AddProduction(production);



			// Production elements for the detector interface
			production = CreateProduction(fnGetElement("title-range"));
			// detect matches only through title-range, so a reference must begin with the datatype
			// name to match it.
			fnGetPrd("detect").AddProduction(production);


			// Stuff that can be referenced by our ImplicitProduction base class
			production = CreateProduction(parseType, 60, 60, null, fnGetElement("level1-range")); // Pass the parseType through, for 'end' we want the max possible for ranges
			// parseType and the two 60 arguments go through the same CreateProduction overload as
			// the level productions, with no field pair. If it returns null, parse keeps only the
			// title-range alternative added next.
			if(production != null)
				fnGetPrd("parse").AddProduction(production);

			production = CreateProduction(fnGetElement("title-range"));
			// parse also accepts a title-led range.
			fnGetPrd("parse").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			// parse-level1 through parse-level7 each offer a title-anchored range or a range that
			// starts at their own level; parse-level1 falls back to parse itself.
			fnGetPrd("parse-level1").AddProduction(production);

			production = CreateProduction(fnGetElement("parse"));
			fnGetPrd("parse-level1").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetPrd("parse-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("level3-range"));
			// parse-level3 starts at level 3 through level3-range.
			fnGetPrd("parse-level3").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetPrd("parse-level5").AddProduction(production);

			production = CreateProduction(fnGetElement("level5-range"));
			// parse-level5 starts at level 5 through level5-range.
			fnGetPrd("parse-level5").AddProduction(production);

			production = CreateProduction(fnGetElement("anchored-range"));
			fnGetPrd("parse-level7").AddProduction(production);

			production = CreateProduction(fnGetElement("level7-range"));
			// parse-level7 starts at level 7 through level7-range.
			fnGetPrd("parse-level7").AddProduction(production);

			production = CreateProduction(fnGetElement("parse"));
			fnGetPrd("parse-none").AddProduction(production);

			production = CreateProduction(fnGetElement("parse-none"));
			// parse-data-type reaches parse through parse-none.
			fnGetPrd("parse-data-type").AddProduction(production);


			// The returned dictionary holds every element, including NonTerminals created on first
			// reference by fnGetElement. A name that is referenced but never given productions
			// would remain an empty NonTerminal.
			return dictElements;
		}
    }
}
