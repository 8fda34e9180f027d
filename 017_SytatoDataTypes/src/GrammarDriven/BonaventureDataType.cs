/*
 * Converts Bonaventure references between dotted strings such as "1.2.3", "6.pro.3" or "7.life.4"
 * and points of integer values. PointValuesFromStringData matches the static pattern, maps "pro"
 * to 0 and, in work 7, "life" and "death" to 1 and 2, and inserts zero slots for some works.
 * PointToStringData reverses those mappings, so a parsed string prints back in the same form.
 * DeterminePointRenderCase appends a suffix for work 7's life and death sections and for work 6
 * points whose second value is 0.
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
	public sealed class BonaventureDataType : GrammarDrivenDataTypeBase
	{
		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			string strRenderCase = base.DeterminePointRenderCase(point);

			// Work-7 points never reach the "brev" check; those with a second value other than 1
			// or 2 keep the base case.
			if (point.Values.Count > 1 && point.Values[0] == 7)
			{
				if (point.Values[1] == 1)
					strRenderCase += "life";
				else if (point.Values[1] == 2)
					strRenderCase += "death";
			}
			// Prologue to Breviloquium
			else if (point.Values.Count > 2 && point.Values[0] == 6 && point.Values[1] == 0)
			{
				strRenderCase += "brev";
			}

			return strRenderCase;
		}

		public BonaventureDataType(string strName) : base(strName) { }

		public static DataType Create(DataTypeManager dtm, string strName)
		{
			BonaventureDataType dt = new BonaventureDataType(strName);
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
					// For works 6 and 7 a zero second value prints as "pro"; in other works it is
					// the inserted zero and prints nothing, so [1,0,2,3] becomes "1.2.3".
					if (vals[1] == 0 && (vals[0] == 6 || vals[0] == 7))
					{
						sb.Append(".");
						sb.Append("pro");
					}
					else if (vals[0] == 7 && vals[1] == 1)
					{
						sb.Append(".");
						sb.Append("life");
					}
					else if (vals[0] == 7 && vals[1] == 2)
					{
						sb.Append(".");
						sb.Append("death");
					}
					else if (vals[1] != 0)
					{
						sb.Append(".");
						sb.Append(vals[1].ToString(CultureInfo.InvariantCulture));
					}

					if (nValuesCount > 2)
					{
						// Work 7 prints nothing for a zero third level that has a fourth level
						// after it, because the parser inserts that zero before its fourth level.
						if (vals[2] == 0 && (vals[0] != 7 || (nValuesCount == 3 && vals[1] == 0)))
						{
							sb.Append(".");
							sb.Append("pro");
						}
						else if (vals[2] != 0)
						{
							sb.Append(".");
							sb.Append(vals[2].ToString(CultureInfo.InvariantCulture));
						}

						if (nValuesCount > 3)
						{
							sb.Append(".");
							sb.Append(vals[3].ToString(CultureInfo.InvariantCulture));
						}
					}
				}
			}
			return sb.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> ints = new List<int>();
			Match mc = s_bonaventureDataTypeReference.Match(segData.ToString());

			if (!mc.Success)
				throw new System.FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (mc.Groups["segment1"].Success)
				ints.Add(Int32.Parse(mc.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			if (mc.Groups["segment2"].Success)
			{
				// In works 1 to 5 and 8 a prologue fills both the second and third slots with 0:
				// "1.pro" becomes [1,0,0].
				if (mc.Groups["segment2"].Value == "pro")
				{
					ints.Add(0);

					if ((ints[0] > 0 && ints[0] < 6) || (ints[0] == 8))
						ints.Add(0);
				}
				else if ((ints[0] > 0 && ints[0] < 6) || (ints[0] == 8))
				{
					ints.Add(0);
					ints.Add(Int32.Parse(mc.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
				else if (ints[0] == 7 && mc.Groups["segment2"].Value == "life")
				{
					ints.Add(1);
				}
				else if (ints[0] == 7 && mc.Groups["segment2"].Value == "death")
				{
					ints.Add(2);
				}
				else
				{
					ints.Add(Int32.Parse(mc.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
			}

			if (mc.Groups["segment3"].Success)
			{
				// Only "6.pro" and "7.pro" leave two values ending in 0 here, because works 1 to 5
				// and 8 already hold three values.
				if (ints.Count == 2 && ints[1] == 0)
				{
					// A second "pro" becomes a zero third value: "6.pro.pro" gives [6,0,0].
					if (((ints[0] == 6 || ints[0] == 7) && mc.Groups["segment3"].Value == "pro") ||
						((ints[0] != 6 && ints[0] != 7) && !mc.Groups["segment4"].Success))
					{
						ints.Add(0);
					}
					else
					{
						// Work 7 inserts a zero slot before the number, so "7.pro.3" gives
						// [7,0,0,3], while "6.pro.3" gives [6,0,3].
						if (ints[0] == 7)
						{
							ints.Add(0);
						}

						ints.Add(Int32.Parse(mc.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
					}
				}
				else
				{
					// Otherwise the number takes the next slot; a "pro" here reaches Int32.Parse
					// and throws FormatException, as for "1.2.pro".
					ints.Add(Int32.Parse(mc.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
				}
			}

			if (mc.Groups["segment4"].Success)
				ints.Add(Int32.Parse(mc.Groups["segment4"].Value, NumberStyles.None, CultureInfo.InvariantCulture));

			return ints.ToArray();
		}

		protected override string[] StartHierarchy
		{
			get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4" }; }
		}

		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4" }; }
		}
		#endregion

		/// <summary>
		/// segment2 rejects a leading zero, while segment3 and segment4 accept any digit run
		/// including 0; "life" and "death" match in any work, and the parser decides whether they
		/// are valid.
		/// </summary>
		static readonly Regex s_bonaventureDataTypeReference = new Regex(@"^
			(?'segment1'[1-8])
			(\.(?'segment2'(?:pro|life|death|[1-9]\d*))
				(\.(?'segment3'(?:pro|\d+))
					(\.(?'segment4'\d+))?
				)?
			)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
	}
}
