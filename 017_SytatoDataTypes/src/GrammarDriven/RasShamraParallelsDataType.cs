/*
 * Handles a six-level reference type: it parses and renders dot-separated strings, reads
 * references from a binary layout and adds grammar terminals for letter and Greek-numeral tokens.
 * Parsing maps each string onto a fixed layout, filling unused levels with sentinel values: 14 for
 * a missing third level and 0 as a placeholder when a later level is present. PointToStringData
 * uses those same sentinels to decide what to leave out, so the two methods must change together.
 * Points loaded from bytes pass through TruncateIfDeprecated before CreateReference is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class RasShamraParallelsDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// After two numeric fields, the third part takes one of two forms: a run of 'i'/'s'
		/// letters with an optional number and an optional single letter, or a number with an
		/// optional literal α and an optional one- or two-character subsection.
		/// </summary>
		private static readonly Regex s_reRasShamraParallelsDataTypeReference =
			new Regex(@"^
(?'field1'[0-9]+)
(
	\.
	(?'field2'[0-9]+)
	(
			\.
			(
				(?'field3addition'[is]+)
				(
					\.
					(?'field4addition'[0-9]+)
				)?
				(
					\.
					(?'field5letter'[a-z])
				)?
				|
				(?'field4number'[0-9]+)
				(
					\.
					(?'field5alpha'α)
				)?
				(
					\.
					(?'field6'[a-z][a-zαβ]?)
				)?
			)
	)?
)?
$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

		/// <summary>
		/// Appends "introduction" when the third value is 9 and "supplement" when it is 19 to the
		/// base render case; points with fewer than three values keep the base case.
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder(base.DeterminePointRenderCase(point));

			if (point.Values.Count > 2)
			{
				if (point.Values[2] == 9)
					sb.Append("introduction");
				else if (point.Values[2] == 19)
					sb.Append("supplement");
			}

			return sb.ToString();
		}

		/// <summary>
		/// Reads a boolean range flag, then either one point or a start and end point for
		/// CreateReferenceRange. Any exception while reading is wrapped in a FormatException.
		/// </summary>
		protected override NumericHierarchyReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			NumericHierarchyReference nhr;
			using (MemoryStream ms = new MemoryStream(aby, nOffset, aby.Length - nOffset))
			{
				using (BinaryReader reader = new BinaryReader(ms))
				{
					try
					{
						// .bdb reference format: OpsPoint=>OpsType=>RefType
						// RefType:
						//   false => Point
						//   true => Range
						// Point:
						//   Encoded7BitInt=valueCount
						//   Loop valueCount:
						//     Encoded7BitInt=value
						bool fRange = (reader.ReadBoolean() == true);
						if (!fRange)
						{
							nhr = ReferencePointFromBytes(reader);
						}
						else
						{
							nhr = CreateReferenceRange(ReferencePointFromBytes(reader), ReferencePointFromBytes(reader));
						}

					}
					catch (Exception e)
					{
						throw new FormatException(Messages.InvalidLoadReferenceFormat, e);
					}
					// The MemoryStream starts at nOffset with position 0, so its position equals
					// the number of bytes consumed from the offset.
					nBytesRead = (int)ms.Position;
				}
			}
			return nhr;
		}

		/// <summary>
		/// Reads a 7-bit-encoded value count followed by that many 7-bit-encoded values, then trims
		/// legacy layouts before building the point.
		/// </summary>
		private NumericHierarchyReferencePoint ReferencePointFromBytes(BinaryReader reader)
		{
			int cValues = BinaryUtility.Read7BitEncodedInt32(reader);
			int[] adwValues = new int[cValues];
			for (int i = 0; i < cValues; i++)
			{
				adwValues[i] = BinaryUtility.Read7BitEncodedInt32(reader);
			}

			adwValues = TruncateIfDeprecated(adwValues);

			return CreateReference(adwValues);
		}

		// In the first version of this data type, the last three fields were 3co2-3:9:is.3. This data type is no longer supported, 
		// so this function cuts the point's values array to just the book, chapter, and section to represent a reference to the chapter.
		private int[] TruncateIfDeprecated(int[] anValues)
		{
			// A third value below 4 marks an unsupported layout, so the point keeps only its first
			// two values: [3, 2, 1, 5] becomes [3, 2], while [3, 2, 14, 33] is kept because 14 is
			// not below 4.
			if (anValues.Length > 2 && anValues[2] < 4)
				anValues = anValues.Take(2).ToArray();
			return anValues;
		}
		
		/// <summary>
		/// Builds converters that place the whole token under one named field, with its value from
		/// AlphabeticExtendedGreekNumerals, and registers start and end terminals for the
		/// subsection level plus a "greek" terminal for Greek numerals.
		/// </summary>
		protected override void AddTerminals(Dictionary<String, IProductionElement<string, GrammarParsingResult>> dictElements, Culture culture, ParseType parseType)
		{
			Func<string, Func<string, GrammarParsingResult>> fnCreateConversionFunction = (strField) =>
				(strToken) => new GrammarParsingResult(strToken)
					{
						Fields = {
							{ strField, new GrammarParsingResult(strToken)
								{ 
									NumberStyle = NumberStyle.Alphabetic0x6,
									NumericValue = AlphabeticExtendedGreekNumerals.ToInteger(strToken),
									ReferenceStart = 0,
									ReferenceLength = strToken.Length
								}
							}
						},
						ReferenceStart = 0,
						ReferenceLength = strToken.Length
					};

			Action<string, string, Func<string, bool>> fnAddFieldTerminals = (strName, strField, fnAccept) =>
			{
				// Dictionary.Add throws on a duplicate key, so these "-default" names must not
				// already be present in dictElements.
				dictElements.Add("start-" + strName + "-default", new Terminal<string, GrammarParsingResult>(
						fnCreateConversionFunction("start-" + strField),
						fnAccept)
					);
					
				dictElements.Add("end-" + strName + "-default", new Terminal<string, GrammarParsingResult>(
						fnCreateConversionFunction("end-" + strField),
						fnAccept)
					);
			};

			// Accepts one lowercase letter, optionally followed by the same letter or a lowercase
			// Greek letter, or the same shapes in uppercase.
			fnAddFieldTerminals("Subsection", "field6", 
				(strToken) => Regex.IsMatch(strToken, 
				@"^([a-z])(\1|[α-ω])?$|^([A-Z])(\3|[Α-Ω])?$"));

			// Add terminal production for greek numerals because the default terminal only works with Arabic numerals
			dictElements.Add("greek", new Terminal<string, GrammarParsingResult>(
					(str) => new GrammarParsingResult(str)
					{ 
						NumberStyle = NumberStyle.Alphabetic0x6,
						NumericValue = GreekNumerals.ToInteger(str)
					},
					(str) => GreekNumerals.ToInteger(str) != 0,
					"greek"));
		}

		/// <summary>
		/// Reverses the parser's layout: a third value of 14 prints nothing, a fourth value of 0 is
		/// skipped, and the fifth value prints as a letter only when the third is not 14.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();

			NumericHierarchyReferencePointValueCollection pointData = point.Values;
			int nHierarchy = pointData.Count;
			if (nHierarchy > 0)
			{
				int dwHier1 = pointData[0];
				sb.Append(dwHier1.ToString(CultureInfo.InvariantCulture));
				if (nHierarchy > 1)
				{
					sb.Append(".");

					int dwHier2 = pointData[1];
					sb.Append(dwHier2.ToString(CultureInfo.InvariantCulture));

					if (nHierarchy > 2)
					{
						int dwHier3 = pointData[2];
						if (dwHier3 != 14) // 14 == only (not i)
						{
							sb.Append(".");
							sb.Append(AlphabeticNumerals.ToLowerCaseString(pointData[2]));
						}

						if (nHierarchy > 3)
						{
							if (pointData[3] != 0)
							{
								sb.Append(".");
								sb.Append(pointData[3].ToString(CultureInfo.InvariantCulture));
							}

							if (nHierarchy > 4)
							{
								int dwHier5 = pointData[4];
								// With third value 14, a fifth value of 1 prints as "α", and any
								// other value, such as the 0 placeholder, prints nothing; so
								// "3.2.33.b" parses to [3, 2, 14, 33, 0, v] and renders as
								// "3.2.33." followed by v in letters.
								if (dwHier3 == 14 && dwHier5 == 1)
								{
									// store an alpha as "14:1" but write it as ".α"
									sb.Append(".");
									sb.Append("α");
								}
								else if (dwHier3 != 14)
								{
									sb.Append(".");
									sb.Append(AlphabeticNumerals.ToLowerCaseString(dwHier5));
								}

								if (nHierarchy > 5)
								{
									sb.Append(".");
									sb.Append(AlphabeticExtendedGreekNumerals.ToLowerCaseString(pointData[5]));
								}
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Fills positions strictly in order, inserting sentinels so each value keeps its fixed
		/// level; a match always captures field1, and a failed match throws FormatException naming
		/// the owner string.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> listHierarchy = new List<int>();

			Match m = s_reRasShamraParallelsDataTypeReference.Match(segData.ToString());

			if (!m.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			var groupField1 = m.Groups["field1"];
			if (groupField1.Success)
			{
				listHierarchy.Add(int.Parse(groupField1.Value, CultureInfo.InvariantCulture));
				
				var groupField2 = m.Groups["field2"];
				if (groupField2.Success)
				{
					listHierarchy.Add(int.Parse(groupField2.Value, CultureInfo.InvariantCulture));
						
					var groupField3addition = m.Groups["field3addition"];
					if (groupField3addition.Success)
					{ 
						// there is a field 3
						listHierarchy.Add(AlphabeticNumerals.ToInteger(groupField3addition.Value));

						var groupField4addition = m.Groups["field4addition"];
						var groupField5letter = m.Groups["field5letter"];
						if (groupField4addition.Success)
						{
							// there is a field 4
							listHierarchy.Add(int.Parse(groupField4addition.Value, CultureInfo.InvariantCulture));

							// field 4 => field 5 group
							if (groupField5letter.Success)
							{
								// there is a field 5
								listHierarchy.Add(AlphabeticNumerals.ToInteger(groupField5letter.Value));
							}
						}
						else if (groupField5letter.Success)
						{
							// there is a field 5 but not a field 4
							listHierarchy.Add(0);
							listHierarchy.Add(AlphabeticNumerals.ToInteger(groupField5letter.Value));
						}
					}
					else
					{
						var groupField4number = m.Groups["field4number"];
						// In the numeric branch the third value is always the sentinel 14, which
						// both PointToStringData and TruncateIfDeprecated treat as an absent third
						// level.
						if (groupField4number.Success)
						{
							// there is a field 3
							listHierarchy.Add(14);

							// there is a field 4
							listHierarchy.Add(int.Parse(groupField4number.Value, CultureInfo.InvariantCulture));

							// field 4 => field 5 alpha group
							if (m.Groups["field5alpha"].Success)
							{
								// there is an alpha as field 5 (stored as 14:1)
								// these values will always be "ws.2.33.α" or the like since 
								// the grammar still supports weird cases like "ws.2.33.1.α"
								listHierarchy.Add(1);

								// parse field 6
								var groupField6 = m.Groups["field6"];
								if (groupField6.Success)
								{
									listHierarchy.Add(AlphabeticExtendedGreekNumerals.ToInteger(groupField6.Value));
								}
							}
							else
							{
								// no alpha in field 5

								// parse field 6
								var groupField6 = m.Groups["field6"];
								// Without α, a subsection still needs position five filled, so 0
								// is stored there, which PointToStringData then omits.
								if (groupField6.Success)
								{
									// add a 0 as a placeholder for field 5
									listHierarchy.Add(0);

									// and the value for field 6
									listHierarchy.Add(AlphabeticExtendedGreekNumerals.ToInteger(groupField6.Value));
								}
							}
						}
					}
				}
			}

			return listHierarchy.ToArray();
		}
			
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			RasShamraParallelsDataType dtRasShamraParallels = new RasShamraParallelsDataType(strName);
			dtRasShamraParallels.Initialize();
			return dtRasShamraParallels;
		}
	
		public RasShamraParallelsDataType(string strName)
			: base(strName)
		{
		}
	
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" };
			}
		}
	
		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" };
			}
		}
	}
}
