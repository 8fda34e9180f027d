/*
 * Converts references for this grammar-driven data type between dot-separated strings and arrays
 * of up to five or six integers, and tunes how the base class scores, renders and labels them.
 * PointValuesFromStringData parses stored text with a regex, turning letter segments into numbers.
 * PointToStringData turns values back into text, choosing per first value whether a segment is
 * printed as digits or as letters. ScoreDetectResult, DeterminePointRenderCase and
 * DetermineParseContextType adjust base results from the first one or two values. StartHierarchy
 * and EndHierarchy name the grammar fields behind each position.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes.Grammar;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class PseudepigraphaDataType : GrammarDrivenDataTypeBase
	{
		/// <summary>
		/// Matches a numeric first segment, then up to three segments that are each either digits
		/// or letters, then a fifth segment of digits only; each segment is nested inside the
		/// previous optional group, so a later segment can only appear after all earlier ones, and
		/// ExplicitCapture limits capture to the named groups.
		/// </summary>
		private static readonly Regex s_rePseudDataTypeReference =
			new Regex(@"^(?'segment1'[0-9]+)(\.((?'segment2number'[0-9]+)|(?'segment2letter'[a-zA-Z]+))(\.((?'segment3number'[0-9]+)|(?'segment3letter'[a-zA-Z]+))(\.((?'segment4number'[0-9]+)|(?'segment4letter'[a-zA-Z]+))(\.(?'segment5number'[0-9]+))?)?)?)?$",
				RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

		/// <summary>
		/// Reads the first grammar field of the start and end points, using 0 when a field is
		/// absent, and returns a fixed score of 80 for some first values instead of the base score;
		/// every other result falls through to the base class.
		/// </summary>
		protected override int ScoreDetectResult(GrammarParsingResult result)
		{
			// Hacks around some deficiencies in the original grammar.
			var dict = result.Fields;

			var resultStart = dict.GetValueOrDefault("start-field1");
			int nStartField1 = resultStart != null ? resultStart.NumericValue : 0;

			var resultEnd = dict.GetValueOrDefault("end-field1");
			int nEndField1 = resultEnd != null ? resultEnd.NumericValue : 0;

			var hashSpecial = new HashSet<int>(new[] { 26 /*ps-sol*/, 27 /*eth-ep*/, 28 /*slav-ep*/ });
			if (hashSpecial.Contains(nStartField1) || hashSpecial.Contains(nEndField1))
			{
				return 80; // Confirm ps-sol, eth-ep, and slav-ep in the middle of other references.
			}
			else if (nStartField1 == 29 /*ps-sib*/ || nEndField1 == 29)
			{
				var resultStart2 = dict.GetValueOrDefault("start-field2");
				int nStartField2 = resultStart2 != null ? resultStart2.NumericValue : 0;
				var resultEnd2 = dict.GetValueOrDefault("end-field2");
				int nEndField2 = resultEnd2 != null ? resultEnd2.NumericValue : 0;
				// The partial score applies only when neither the start nor the end second field
				// is 6; if either one is 6, scoring falls through to the base class.
				if (nStartField2 != 6 && nEndField2 != 6)
				{
					return 80; //We must return at least the partial score, or else we'll fail to pref in "ps-sib.123" IDs.
				}
			}
			return base.ScoreDetectResult(result);
		}
		
		/// <summary>
		/// Appends a suffix to the base render case, picked from the first value and sometimes the
		/// second. Branches are tested in order and the first match wins, so a point of four values
		/// [0x59, 0, …] gets "title", not "letter4".
		/// </summary>
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder(base.DeterminePointRenderCase(point));
			int nPointValuesCount = point.Values.Count;

			if (nPointValuesCount > 0)
			{
				int nReferenceType = point.Values[0];
				if (nPointValuesCount > 1)
				{
					if (nReferenceType == 0x02)
					{
						sb.Append("aris");
					}
					else if (point.Values[1] == 0 && (nReferenceType == 0x55 || nReferenceType == 0x59))
					{
						// ep-2nb-1 or ep-drb-1
						sb.Append("title");
					}
					else if (nReferenceType == 0x54)
					{
						sb.Append("letter2");
					}
					else if (nReferenceType == 0x32)
					{
						sb.Append("his-jos");
					}
					else if (nReferenceType == 0x2e)
					{
						sb.Append("ja-ja");
					}
					else if (nPointValuesCount == 4 &&
						(nReferenceType == 0x07 || // ep-re
						nReferenceType == 0x1a || // ep-sol-5
						nReferenceType == 0x1d || // ep-sib
						nReferenceType == 0x2f || // ep-dan
						nReferenceType == 0x30 || // ep-est
						nReferenceType == 0x56 || // ep-3cor
						nReferenceType == 0x57 || // ep-2co
						nReferenceType == 0x59))
					{
						sb.Append("letter4");
					}
					else if (nPointValuesCount > 2 && nReferenceType == 0x69 && point.Values[1] == 0x97)
					{
						// ps-sol.151
						sb.Append("ps151");
					}
					else if (nPointValuesCount > 2 && nReferenceType == 0x69 && (point.Values[1] == 0x9a || point.Values[1] == 0x9b))
					{
						// ps-sol.154 and ps-sol.155					
						sb.Append("ps154-155");
					}
					else if (nPointValuesCount > 2 && nReferenceType == 0x5c) // eth-en
					{
						sb.Append("third-en");
					}
					else if (nReferenceType == 0x2a && point.Values[1] == 0) // tsol-pro
					{
						sb.Append("tsol-pro");
					}
					else if (nReferenceType == 0x33)
					{
						sb.Append("aristexg");
					}
				}

				// This test sits outside the count check, so a point with only its first value
				// still gets "ambig"; no earlier branch tests 0x15, so the suffix is never
				// combined with another.
				if (nReferenceType == 0x15)
				{
					// ambiguous reference to the beginning of ep_iii_en
					sb.Append("ambig");
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns "none" for a null context and "data-type" for this instance. Any other context
		/// must be a NumericHierarchyReference of this data type, or an ArgumentOutOfRangeException
		/// is thrown.
		/// </summary>
		protected override string DetermineParseContextType(object context)
		{
			if (context == null)
			{
				return "none";
			}
			
			if (context == (object)this)
			{
				return "data-type";
			}
			
			NumericHierarchyReference nhrReference = context as NumericHierarchyReference;
			if (nhrReference == null || nhrReference.DataType != this)
				throw new ArgumentOutOfRangeException("context");

			NumericHierarchyReferencePointValueCollection nhrpvValues = nhrReference.EndPoint.Values;
			// Only the end point's first value is checked; when it is 0x02, the base context name
			// gets an "aris-" prefix.
			if (nhrpvValues != null && nhrpvValues.Count != 0 && nhrpvValues[0] == 0x02 /*ep-aris*/)
			{
				return "aris-" + base.DetermineParseContextType(context);
			}

			return base.DetermineParseContextType(context);
		}

		public PseudepigraphaDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Constructs the type and calls Initialize before returning it, so callers receive an
		/// initialized instance.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dtPseud = new PseudepigraphaDataType(strName);
			dtPseud.Initialize();
			return dtPseud;
		}

		/// <summary>
		/// Grammar field names, in the order of the point values they fill; EndHierarchy mirrors
		/// them for the end point.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" };
			}
		}

		/// <summary>
		/// Writes each value in invariant-culture digits, joined by dots; the first value decides
		/// which later positions are printed as lowercase letters through AlphabeticNumerals.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var sb = new StringBuilder();

			var pointData = point.Values;
			int nHierarchy = pointData.Count;
			if (nHierarchy > 0)
			{
				int dwHier1 = pointData[0];
				sb.Append(dwHier1.ToString(CultureInfo.InvariantCulture));
				if (nHierarchy > 1)
				{
					int dwHier2 = pointData[1];
					sb.Append(".");
					switch (dwHier1)
					{
						case 50: // ep-his
						case 0x54:// letter2
							sb.Append(AlphabeticNumerals.ToLowerCaseString(dwHier2));
							break;
						default:
							sb.Append(dwHier2.ToString(CultureInfo.InvariantCulture));
							break;
					}

					if (nHierarchy > 2)
					{
						int dwHier3 = pointData[2];
						switch (dwHier1)
						{
							case 0x32: // ep-his
							case 0x5c: // ep-iii-en
								// The 0 that the parser inserts after the second value for first
								// segment 92 (0x5c) is skipped here, so "92.1.5" parses to [92, 1,
								// 0, 5] and renders back as "92.1.5".
								if (dwHier1 != 0x5c || dwHier3 != 0)
									sb.Append("." + AlphabeticNumerals.ToLowerCaseString(dwHier3));
								break;
							case 0x69: // ep-153:
								switch (dwHier2)
								{
									case 151:
									case 154:
									case 155:
										sb.Append("." + AlphabeticNumerals.ToLowerCaseString(dwHier3));
										break;
									default:
										sb.Append("." + dwHier3.ToString(CultureInfo.InvariantCulture));
										break;
								}
								break;
							default:
								sb.Append("." + dwHier3.ToString(CultureInfo.InvariantCulture));
								break;
						}

						if (nHierarchy > 3)
						{
							sb.Append(".");

							switch (dwHier1)
							{
								case 0x07: // ep-re
								case 0x15: // ep-iii-en
								case 0x1a: // ep_sol_5
								case 0x1d: // ep_sib
								case 0x56: // ep-3cor
									sb.Append(AlphabeticNumerals.ToLowerCaseString(pointData[3]));
									break;
								default:
									// Under first value 0x69 (105), second value 151 prints both
									// the third and fourth values as letters; 154 and 155 only the
									// third.
									if (dwHier1 == 0x69 && dwHier2 == 151)
										sb.Append(AlphabeticNumerals.ToLowerCaseString(pointData[3]));
									else
										sb.Append(pointData[3].ToString(CultureInfo.InvariantCulture));
									break;
							}

							if (nHierarchy > 4)
							{
								sb.Append("." + pointData[4].ToString(CultureInfo.InvariantCulture));
							}
						}
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Parses the stored text with the regex, throwing FormatException naming the segment's
		/// owner string when it does not match; a digit segment is parsed with int.Parse, and a
		/// letter segment goes through AlphabeticNumerals.ToInteger.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> listHierarchy = new List<int>();

			Match m = s_rePseudDataTypeReference.Match(segData.ToString());

			if (!m.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			Group groupSegment1 = m.Groups["segment1"];
			if (groupSegment1.Success)
			{
				listHierarchy.Add(int.Parse(groupSegment1.Value, CultureInfo.InvariantCulture));

				Group groupSegment2Num = m.Groups["segment2number"];
				Group groupSegment2Let = m.Groups["segment2letter"];
				if (groupSegment2Num.Success || groupSegment2Let.Success)
				{
					listHierarchy.Add(groupSegment2Num.Success ? int.Parse(groupSegment2Num.Value, CultureInfo.InvariantCulture) : AlphabeticNumerals.ToInteger(groupSegment2Let.Value));

					Group groupSegment3Num = m.Groups["segment3number"];
					Group groupSegment3Let = m.Groups["segment3letter"];
					if (groupSegment3Num.Success || groupSegment3Let.Success)
					{
						// For first segment 92, a numeric third segment is stored as 0 plus the
						// number, pushing it and any later segments one position deeper; a letter
						// third segment is stored directly.
						if (groupSegment1.Value != "92")
						{
							listHierarchy.Add(groupSegment3Num.Success ? int.Parse(groupSegment3Num.Value, CultureInfo.InvariantCulture) : AlphabeticNumerals.ToInteger(groupSegment3Let.Value));
						}
						else
						{
							// ep-en is stored oddly
							if (groupSegment3Num.Success)
							{
								listHierarchy.Add(0);
								listHierarchy.Add(int.Parse(groupSegment3Num.Value, CultureInfo.InvariantCulture));
							}
							else
							{
								listHierarchy.Add(AlphabeticNumerals.ToInteger(groupSegment3Let.Value));
							}
						}

						Group groupSegment4Num = m.Groups["segment4number"];
						Group groupSegment4Let = m.Groups["segment4letter"];
						if (groupSegment4Num.Success || groupSegment4Let.Success)
						{
							if (groupSegment4Num.Success)
							{
								listHierarchy.Add(int.Parse(groupSegment4Num.Value, CultureInfo.InvariantCulture));
							}
							else if (groupSegment4Let.Success)
							{
								listHierarchy.Add(AlphabeticNumerals.ToInteger(groupSegment4Let.Value));
							}

							Group groupSegment5Num = m.Groups["segment5number"];
							if (groupSegment5Num.Success)
								listHierarchy.Add(int.Parse(groupSegment5Num.Value, CultureInfo.InvariantCulture));
						}
					}
				}
			}

			return listHierarchy.ToArray();
		}
	}
}
