using Sytato.Utility;

using Sytato.Utility.Numerals;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// A data type where references are expressed as a hierarchy of integers,
	/// where the first segment must be between 1 and 255, the second segment
	/// must be between 1 and 10, and the largest number of hierarchy nodes
	/// is three.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Examples of valid references: 1, 1.2, 1.1.a, 255, 255.4, 255.1.a
	/// </para>
	/// </remarks>
	public sealed class NunnSyntaxDataType : NumericHierarchyDataTypeBase
	{
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			NunnSyntaxDataType dt = new NunnSyntaxDataType(strName);
			dt.Initialize();
			return dt;
		}

		protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
		{
			// Points whose second value is 245 or 266 are rendered without a period
			// before the letter, so they need their own render case.

			NumericHierarchyReferencePointValueCollection values = point.Values;
			int valuesCount = values.Count;
			// Fewer than two values leave value2 at 0, which never selects the special case.
			int value2 = (valuesCount >= 2) ? values[1] : 0;

			if (valuesCount == 3)
			{
				if (value2 == 245 || value2 == 266)
				{
					return "special3";
				}
			}

			return base.DeterminePointRenderCase(point);
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			var result = new StringBuilder();

			var values = point.Values;
			int count = values.Count;

			// An empty point renders as an empty string.
			if (count > 0)
			{
                result.Append(values[0].ToString(CultureInfo.InvariantCulture));

				if (count > 1)
				{
					// No period is rendered before the letter after 245 and 266.
					// The letter is rendered lowercase.
					result.Append(".");
					int second = values[1];
                    result.Append(second.ToString(CultureInfo.InvariantCulture));
					if (count > 2)
					{
						switch (second)
						{
							case 245: // don't render a spurious period
								break;
							case 266: // don't render a spurious period
								break;
							default:
								result.Append(".");
								break;
						}

						// For example, {3, 4, 2} renders as "3.4.b" and {3, 245, 2} as "3.245b".
						result.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
					}
				}
			}

			return result.ToString();
		}

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> results = new List<int>();

			Match match = s_reDataTypeReference.Match(segData.ToString());
			if (!match.Success)
			{
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			}
			Group group = match.Groups["segment1"];
			if (group.Success)
			{
                // NumberStyles.None rejects signs, spaces and separators; only the plain digits
                // the pattern allows reach here.
                results.Add(int.Parse(group.Value, NumberStyles.None, CultureInfo.InvariantCulture));
				Group group2 = match.Groups["segment2"];
				if (group2.Success)
				{
                    results.Add(int.Parse(group2.Value, NumberStyles.None, CultureInfo.InvariantCulture));
					Group group3 = match.Groups["segment3"];
					if (group3.Success)
                    {
						results.Add(AlphabeticNumerals.ToInteger(group3.Value));
                    }
				}
			}
			return results.ToArray();
		}

		private NunnSyntaxDataType(string strName)
			: base(strName)
		{
		}

		static NunnSyntaxDataType ()
		{
			// The period before the letter is optional, so "3.245b", "3.245.b" and "3.4b" all
			// parse; this lets the no-period output for 245 and 266 be read back. A letter needs
			// segment2, and only a to j is accepted.
			s_reDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(?:\.(?'segment2'[0-9]+)(?:\.?(?'segment3'[a-j]))?)?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
		}

		private static readonly Regex s_reDataTypeReference;
	}
}
