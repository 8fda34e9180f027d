using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the strongs data type
	/// </summary>
	public sealed class StrongsDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="StrongsDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "strongs-hebrew" or "strongs-greek")</param>
		[DataTypeCreate("4E7DB64E-C5C9-4729-AC32-A5CCF9CD64EE", "strongs-hebrew", "Strongs Number (hebrew)", "Strongs Number (hebrew)")]
		[DataTypeCreate("4E7DB64E-C5C9-4729-AC32-A5CCF9CD64EE", "strongs-greek", "Strongs Number (greek)", "Strongs Number (greek)")]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Both the Hebrew and Greek names share this class and GUID, and strName is not
			// checked.
			StrongsDataType sdt = new StrongsDataType(strName);
			sdt.Initialize();
			return sdt;
		}

		/// <summary>
		/// This method converts an Sytato data type reference point to a string.
		/// </summary>
		/// <returns>The string corresponding to the <paramref name="point"/>.</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			// Only the first value is printed; the "1a" format renders the packed number that the
			// parser builds.
			return string.Format(NumberLetterNumerals.GetFormatProvider(null), "{0:1a}", point.Values[0]);
		}

		/// <summary>
		/// This method converts a string to a Sytato data type reference point.
		/// </summary>
		/// <returns>An array of integers that corresponds to the point values, or an empty array if there is no 
		/// corresponding point.</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> points = new List<int>();
			Match m = s_reStrongsDataTypeReference.Match(segData.ToString());
			if (!m.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			if (m.Groups["segment1"].Success)
			{
				// The number is scaled by 100 and an optional letter a to d is added, so "123b"
				// packs into one value, 12300 plus the letter's value from AlphabeticNumerals.
				points.Add(int.Parse(m.Groups["segment1"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture)*100);
				// Only a single letter from a to d is accepted, which keeps the added part below
				// 100 and leaves the digits unchanged.
				if (m.Groups["segment2"].Success)
					points[0] += AlphabeticNumerals.ToInteger(m.Groups["segment2"].Value);
			}
			return points.ToArray();
		}

		/// <summary>
		/// This constructs an instance of the <see cref="StrongsDataType"/>.
		/// </summary>
		/// <param name="strName">The data type name we are constructing for.</param>
		private StrongsDataType(string strName) : base(strName) { }

		/// <summary>
		/// This is the regular expression that describes a strongs data type reference.
		/// </summary>
		private static readonly Regex s_reStrongsDataTypeReference = new Regex("^(?'segment1'[0-9]+)(?'segment2'([a-d]))?$",
			RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
	}
}
