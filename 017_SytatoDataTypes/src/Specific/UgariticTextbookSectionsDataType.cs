using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for ugaritic textbook sections
	/// </summary>
	public sealed class UgariticTextbookSectionsDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="UgariticTextbookSectionsDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "utg-visualizer")</param>
		[DataTypeCreate("27C14927-BB96-4c17-93C1-2CFE14D802E0", "utg-visualizer", "Ugaritic Textbook Lesson Locator", "Ugaritic Textbook Lesson Locator")]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			UgariticTextbookSectionsDataType utgdt = new UgariticTextbookSectionsDataType(strName);
			utgdt.Initialize();
			return utgdt;
		}

		/// <summary>
		/// This method converts a Sytato data type reference point to a string.
		/// </summary>
		/// <returns>The string corresponding to the <paramref name="point"/>.</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int nCount = values.Count;
			// Output mirrors the parse pattern: number, number, then lowercase letters, joined by
			// dots; any values past the third are dropped.
			if (nCount > 0)
			{
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
				if (nCount > 1)
				{
					sb.Append(".");
					sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
					if (nCount > 2)
					{
						sb.Append(".");
						sb.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// This method converts a string to a Sytato data type reference point.
		/// </summary>
		/// <returns>An array of integers that corresponds to the point values, or an empty array if there is no 
		/// corresponding point.</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> points = new List<int>();
			Match m = s_reUtgDataTypeReference.Match(segData.ToString());
			if (!m.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			// This always matches when the regex matched, since segment1 is required.
			if (m.Groups["segment1"].Success)
				points.Add(int.Parse(m.Groups["segment1"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
			// The nested pattern lets letters appear only after a second number, so the values
			// always fill in order with no gaps.
			if (m.Groups["segment2"].Success)
				points.Add(int.Parse(m.Groups["segment2"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
			if (m.Groups["letters"].Success)
				points.Add(AlphabeticNumerals.ToInteger(m.Groups["letters"].Value));
			return points.ToArray();
		}

		/// <summary>
		/// This constructs an instance of the <see cref="UgariticTextbookSectionsDataType"/>.
		/// </summary>
		/// <param name="strName">The data type name we are constructing for.</param>
		private UgariticTextbookSectionsDataType(string strName) : base(strName) { }

		/// <summary>
		/// This is the regular expression that describes an ugaritic textbook section reference.
		/// </summary>
		private static readonly Regex s_reUtgDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'letters'[a-z]+))?)?$",
			RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
	}
}
