using System;
using System.Globalization;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	/// <summary>
	/// Defines a data type for a numeric hierarchy reference type
	/// </summary>
	public sealed partial class AramaicPapyriFifthCenturyDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Creates the string for a specific point
		/// </summary>
		/// <param name="point">The reference point</param>
		/// <returns>The string which represents the specific reference point</returns>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// Each check below appends its own tag to the base case, so one point can carry
			// several tags. For example, [84, 56, 3, 1] gives base + "behistun" + "side".
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));

			if ((point.Values.Count > 0) && (point.Values[0] == 84)) //the behistun inscription
				sb.Append("behistun");

			if (point.Values.Count > 1)
			{
				if ((point.Values[0] == 35) || (point.Values[0] == 36)) //AG's directory and DG's directory have a letter plus an optional number
					sb.Append("fragletter");
                else if (point.Values[0] == 69)
                    sb.Append("fragletter69");
                else if ((point.Values[0] == 84) && (point.Values[1] == 1)) //if this is the AST or DAG.
                    sb.Append("bab");
            }
			if (point.Values.Count > 2)
			{
				//check to see if this is a side
				if (point.Values[0] == 68)
					sb.Append("side");
                else if ((point.Values[0] == 35) || (point.Values[0] == 36)) //used for AG's directory and DG's directory
                {
                    // The parser stores a bare number under 35 or 36 as hand 1 plus that column,
                    // so only those points get this tag.
                    if (point.Values[1] == 1) //currently, all of the "b" hands collide with the physical side of the letter.
                        sb.Append("suppress");
                }
            }

			if (point.Values.Count > 3)
			{
				// Only [84, 56] points with at least four levels get "side" here. [84, 1] points
				// are tagged "bab" instead, and their fourth level holds a version code, not a
				// side.
				if (((point.Values[0] == 84) && (point.Values[1] == 56))) //check to see if this is the side of a bab.
					sb.Append("side");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Converts the reference segment to a string
		/// </summary>
		/// <param name="point">The reference point to convert to a string</param>
		/// <returns>The string value of the reference segment</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection subsectionData = point.Values;
			int cLevels = subsectionData.Count;

			if (cLevels > 0)
			{
				// Value 84 is written as "bi" rather than as its number. The parser's "bi" branch
				// maps it back to 84.
				if (subsectionData[0] == 84)
					sb.Append("bi");
				else
					sb.Append(subsectionData[0].ToString(CultureInfo.InvariantCulture));

				if (cLevels > 1)
				{
					//validate the second hierarchy value.
					if (subsectionData[0] == 35 || subsectionData[0] == 36)
					{
						//if the column number is 1, it's suppressed.
						if (subsectionData[1] != 1)
						{
							sb.Append(".");
							// This pairs with the parser, which inserts hand 1 before a bare
							// column. So [35, 1, 4] is written "35.4", and any other hand is
							// written as a lowercase letter numeral.
							sb.Append(AlphabeticNumerals.ToLowerCaseString(subsectionData[1]));
						}
					}
					else if (subsectionData[0] == 69)
					{
						//we actually have a logical collation issue -- the letters sort as though they were '0', '0', '1', '2', '3', '4'
						//this is due to the '4.0' data that got added later that was wrong but we don't want to delete it....

						sb.Append(".");
						switch(subsectionData[1])
						{
							case 2: //this is the BDCF hand
								// Codes 2 and 3 are the same ones the parser assigns to "BDCF" and
								// "E". Every other code goes through the uppercase letter numeral.
								sb.Append("BDCF");
								break;
							case 3: //this is the E hand
								sb.Append("E");
								break;
							default:
								sb.Append(AlphabeticNumerals.ToUpperCaseString(subsectionData[1]));
								break;
						}
					}
					else if (subsectionData[0] == 84 && subsectionData[1] == 1)
					{
						sb.Append(".");
						// [84, 1] is written as "bi.bab", and its fourth level is then written as
						// AST, DAG or aAST.
						sb.Append("bab");
					}
					else
					{
						sb.Append(".");
						sb.Append(subsectionData[1].ToString(CultureInfo.InvariantCulture));
					}

					if (cLevels > 2)
					{
						sb.Append(".");

						if(subsectionData[0] == 68)
						{
							switch(subsectionData[2])
							{
								case 1: 
									sb.Append("o");
									break;
								case 2:
									sb.Append("r");
									break;
								default:
									break;
							}
						}
						else
							sb.Append(subsectionData[2].ToString(CultureInfo.InvariantCulture));

						if (cLevels > 3)
						{
							sb.Append(".");

							// The fourth level means different things by prefix. Under [84, 1] it
							// is a version code and under [84, 56] a side. Elsewhere it is a plain
							// number.
							if(subsectionData[0] == 84 && subsectionData[1] == 1)
							{
								switch(subsectionData[3])
								{
									case 1: 
										sb.Append("AST");
										break;
									case 2: 
										sb.Append("DAG");
										break;
									case 3:
										sb.Append("aAST");
										break;
									default:
										break;
								}
							}
							else if(subsectionData[0] == 84 && subsectionData[1] == 56)
							{
								switch(subsectionData[3])
								{
									case 1: 
										sb.Append("o");
										break;
									case 2:
										sb.Append("r");
										break;
									default:
										break;
								}
							}
							else
								sb.Append(subsectionData[3].ToString(CultureInfo.InvariantCulture));

							// Only five levels are written, one for each start and end field name.
							// Any further levels are dropped.
							if (cLevels > 4)
							{
								sb.Append(".");
								sb.Append(subsectionData[4].ToString(CultureInfo.InvariantCulture));
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Converts the string data to the reference segment
		/// </summary>
		/// <param name="segData">The string data to convert to the reference segment</param>
		/// <returns>The string data value in segment form</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> retval = new List<int>();

			//Parse
			Match matches = s_reAramaicPapyriFifthCenturyDataTypeReference.Match(segData.ToString());
			// The message quotes the whole owning string rather than just this segment.
			if (!matches.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			//store the segment for quick editing
			if (matches.Groups["segment1"].Success)
			{
				if (matches.Groups["segment1"].Value == "bi")
				{
					retval.Add(84); //behistun inscription
				}
				else
				{
					// NumberStyles.None accepts digits only, with no sign, spaces or separators. A
					// value past Int32 throws OverflowException instead of FormatException.
					retval.Add(Int32.Parse(matches.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
			}

			if (matches.Groups["segment2"].Success)
			{
				//this segment can be 1) a column number, 2) the greek/aramaic, 3) a letter for a blank text, or 4) an AST/DAG/aAST for bab type
				if ((retval[0] == 35) || (retval[0] == 36)) //it's a column number, or a blank letter
				{
					if (Regex.IsMatch(matches.Groups["segment2"].Value, "^(?i)[b-f]$"))
						retval.Add(AlphabeticNumerals.ToInteger(matches.Groups["segment2"].Value));
					else if (!matches.Groups["segment3"].Success) //if there is no segment3, we can add a hand to this and a column number.
					{
						// The hand is stored before the column, so "35.4" becomes [35, 1, 4]. A
						// following third level makes this ambiguous, so that case throws.
						retval.Add(1); //we default in the hand number.
						retval.Add(Int32.Parse(matches.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
					}
					else
						throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
				}
				else
				{
					string strHandValue;
					switch(retval[0])
					{
						case 69:
							// Under 69 the second level must be a hand letter; a number is
							// rejected. The mapping below must stay in step with the switch in
							// PointToStringData.
							if (Regex.IsMatch(matches.Groups["segment2"].Value, "^[0-9]+$"))
								throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

							strHandValue = matches.Groups["segment2"].Value;
							switch(strHandValue)
							{
								case "A":
									retval.Add(1);
									break;
								case "BDCF":
									retval.Add(2);
									break;
								case "E":
									retval.Add(3);
									break;
								case "b":
								case "B":
								case "c":
								case "C":
								case "a":
								case "e":
									retval.Add(0);
									break;
								default:
									retval.Add(AlphabeticNumerals.ToInteger(strHandValue));
									break;
							}
							break;
						case 84: //a babylonian letter.
							// Under 84 only "bab" (stored as 1) and the numbers 56 and 57 are
							// accepted. Every other value throws.
							if (matches.Groups["segment2"].Value == "bab")
							{
								retval.Add(1);
							}
							else if((matches.Groups["segment2"].Value == "56") || (matches.Groups["segment2"].Value == "57")) //we have the behistun inscription....
							{
								retval.Add(Int32.Parse(matches.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
							}
							else
								throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
							break;
						default:
							retval.Add(Int32.Parse(matches.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
							break;
					}
				}
			}

			if (matches.Groups["segment3"].Success)
			{
				//this segment can either be a text number or a side value
				if (retval[0] == 68) //it's a side value
				{
					// Under 68 the third level is a side, stored as 1 for obverse or 2 for
					// reverse.
					retval.Add(GetSideValue(matches.Groups["segment3"].Value));
				}
				else //it's just an address.
				{
					retval.Add(Int32.Parse(matches.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
			}

			if (matches.Groups["segment4"].Success)
			{
				//this segment can be the side number or a text information
				if (retval[0] == 84 && retval[1] == 1)
				{
					// Both cases are accepted, but output always uses the canonical spelling. For
					// example, "ast" parses to 1 and is written back as "AST".
					switch(matches.Groups["segment4"].Value)
					{
						case "AST":
						case "ast":
							retval.Add(1);
							break;
						case "DAG":
						case "dag":
							retval.Add(2);
							break;
						case "aAST":
						case "aast":
							retval.Add(3);
							break;
						default:
							throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
					}
				}
				else if (retval[0] == 84 && retval[1] == 56) //The behistun inscription
				{
					retval.Add(GetSideValue(matches.Groups["segment4"].Value));
				}
				else
				{
					retval.Add(Int32.Parse(matches.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
			}

			if (matches.Groups["segment5"].Success)
			{
				retval.Add(Int32.Parse(matches.Groups["segment5"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			// List order is hierarchy order. Index 0 is the top level, and every later check reads
			// retval[0] or retval[1] by position.
			return retval.ToArray();
		}

		/// <summary>
		/// Gets the integer value of the side of a letter.
		/// </summary>
		/// <param name="strSegmentMatch">The string matched in the reference format.</param>
		/// <returns>The integer value that corresponds to the side that should be displayed.</returns>
		private static int GetSideValue(string strSegmentMatch)
		{
			// The match is case-sensitive. "O" or "Obv" throws, and the initial 0 is never
			// returned.
			int retval = 0;

			//The side is mandatory.
			switch(strSegmentMatch)
			{
				case "o":
				case "obv":
				case "obverse":
					retval = 1;
					break;
				case "r":
				case "rev":
				case "reverse":
					retval = 2;
					break;
				default:
					throw new FormatException(Messages.InvalidLoadReferenceFormat);
			}

			return retval;
		}

		/// <summary>
		/// The constructor of this data type
		/// </summary>
		/// <param name="strName">The name of the data type</param>
		public AramaicPapyriFifthCenturyDataType(String strName)
			: base(strName)
		{}

		/// <summary>
		/// The names of the parameters that represent the start of the hierarchy.
		/// </summary>
		protected override string[] StartHierarchy
		{
			// There are five names, one per level, and the order must match the value positions.
			// End names must pair with these one-to-one.
			get { return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
		}

		/// <summary>
		/// The names of the parameters that indicate the end of the hierarchy.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get { return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
		}

		/// <summary>
		/// The grammar of the 5 levels this type holds: the numbers of a point joined by periods (as its string
		/// data and render formats give them), a range joined by a dash, and (except for a static parse) lists joined
		/// by a comma or semicolon.
		/// No titles are read, so a detection finds nothing; an untitled parse scores 60.
		/// </summary>
		protected override Dictionary<string, IProductionElement<string, GrammarParsingResult>> GenerateGrammar(Culture culture, ParseType parseType)
		{
			return GenerateNumberedLevelsGrammar(culture, parseType);
		}

		/// <summary>
		/// Creates a new <see cref="AramaicPapyriFifthCenturyDataType" />
		/// </summary>
		/// <param name="strName">The name of the data type to create</param>
		/// <returns>The created data type</returns>
		public static DataType Create(DataTypeManager dtm, String strName)
		{
			AramaicPapyriFifthCenturyDataType newDataType = new AramaicPapyriFifthCenturyDataType(strName);
			// Initialize runs before the instance is returned, so callers never receive an
			// uninitialized data type.
			newDataType.Initialize();

			return newDataType;
		}
	}
}
