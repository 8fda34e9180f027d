/*
 * Converts Boethius references between dotted strings such as "1.1.pref" or "2.1.3.m.4" and points
 * of up to five integers: work, book, a third level, a fourth level and a fifth number.
 * PointValuesFromStringData matches the string against the static pattern, then stores "pref" as
 * 0, letters as numeric codes and some numbers in later slots after inserted zeros.
 * PointToStringData drops those zeros and turns the codes back into text, so parsing and printing
 * match. DeterminePointRenderCase adds a suffix to the base render case for work 2 and for
 * prefaces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class BoethiusDataType : GrammarDrivenDataTypeBase
	{
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			string strRenderCase = base.DeterminePointRenderCase(point);

			// Work-2 points take "consolation" even when their third value is 0, so the preface
			// branch applies only to other works.
			if (point.Values.Count > 1 && point.Values[0] == 2)
			{
				strRenderCase += "consolation";
			}
			// Preface to Book One or Five
			else if (point.Values.Count > 2 && point.Values[2] == 0)
			{
				if (point.Values[1] == 1 || point.Values[1] == 5)
					strRenderCase += "preface";
			}

			return strRenderCase;
		}

		public BoethiusDataType(string strName) : base(strName) { }

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BoethiusDataType dt = new BoethiusDataType(strName);
			dt.Initialize();
			return dt;
		}

		#region Overrides
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();

			NumericHierarchyReferencePointValueCollection vals = point.Values;
			int nValuesCount = vals.Count;

			if (nValuesCount > 0)
			{
				sb.Append(vals[0].ToString(CultureInfo.InvariantCulture));

				if (nValuesCount > 1)
				{
					sb.Append(".");
					sb.Append(vals[1].ToString(CultureInfo.InvariantCulture));

					if (nValuesCount > 2)
					{
						// A third value of 0 prints as "pref" only for work 1, books 1 and 5. Any
						// other zero is left out unless a letter follows, so [1,3,0,0,7] prints as "1.3.7".
						if (vals[2] == 0 && vals[0] == 1 && (vals[1] == 1 || vals[1] == 5))
						{
							sb.Append(".");
							sb.Append("pref");
						}
						else if (vals[2] != 0 || (vals[0] == 2 && nValuesCount > 3))
						{
							sb.Append(".");
							sb.Append(vals[2].ToString(CultureInfo.InvariantCulture));
						}

						// The fourth value prints only for work 2, as a letter; in work 1 it is
						// the zero the parser inserts, and it is skipped.
						if (nValuesCount > 3)
						{
							if (vals[0] == 2)
							{
								sb.Append(".");
								// Decodes the letter codes written by the parser; any fourth value
								// outside those codes prints as "p".
								if ((vals[1] == 1 && vals[3] == 1) || (vals[1] != 1 && vals[3] == 4))
									sb.Append("m");
								else
									sb.Append("p");
							}

							if (nValuesCount > 4)
							{
								sb.Append(".");
								sb.Append(vals[4].ToString(CultureInfo.InvariantCulture));
							}
						}
					}
				}
			}
			return sb.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> ints = new List<int>();
			Match mc = s_boethiusDataTypeReferencePattern.Match(segData.ToString());

			if (!mc.Success)
				throw new System.FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (mc.Groups["segment1"].Success)
				ints.Add(Int32.Parse(mc.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if (mc.Groups["segment2"].Success)
				ints.Add(Int32.Parse(mc.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if (mc.Groups["segment3"].Success)
			{
				// "pref" is stored as 0, which PointToStringData prints back as "pref" for work 1,
				// books 1 and 5.
				if (mc.Groups["segment3"].Value == "pref")
				{
					ints.Add(0);
				}
				else
				{
					// In work 1, books 2 to 4, a third number goes to the fifth slot after two
					// zeros: "1.2.9" becomes [1,2,0,0,9].
					if (ints[0] == 1 && ints[1] > 1 && ints[1] < 5)
					{
						ints.Add(0);
						ints.Add(0);
					}
					ints.Add(Int32.Parse(mc.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
			}

			if (mc.Groups["segment4"].Success)
			{
				ints.Add(0);
				ints.Add(Int32.Parse(mc.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			if (mc.Groups["segment4consolation"].Success)
			{
				string letter = mc.Groups["segment4consolation"].Value;

				// Book 1 encodes m as 1 and p as 2, and other books encode p as 3 and m as 4, so
				// "2.2.3.m" becomes [2,2,3,4].
				if (ints[1] == 1)
				{
					ints.Add((letter == "m") ? 1 : 2);
				}
				else
				{
					ints.Add((letter == "p") ? 3 : 4);
				}
			}

			// segment5 can match only after a letter, so its number follows the letter code:
			// "2.1.3.m.4" becomes [2,1,3,1,4].
			if (mc.Groups["segment5"].Success)
				ints.Add(Int32.Parse(mc.Groups["segment5"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			return ints.ToArray();
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
		}
		#endregion

		/// <summary>
		/// ExplicitCapture keeps only the named groups, and IgnorePatternWhitespace lets the
		/// pattern span lines; segment4 and segment4consolation are alternatives, and segment5 may
		/// follow only the letter.
		/// </summary>
		static readonly Regex s_boethiusDataTypeReferencePattern = new Regex(@"^
			(?'segment1'[12])
			(\.(?'segment2'[1-5])
				(\.(?'segment3'(pref|\d+))
					(\.
						(
							(?'segment4'\d+)
							|
							(?'segment4consolation'[mp])
							(\.(?'segment5'\d+))?
						)
					)?
				)?
			)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
	}
}
