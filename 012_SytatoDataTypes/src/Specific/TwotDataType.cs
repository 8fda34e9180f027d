using Sytato.Utility.IfNotNull;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// A data type where references are expressed as a hierarchy of integers,
	/// where the first segment must be between 1 and 999999, the second segment
	/// must be between 1 and 9 and the third segment must be between 1 and 16
	/// (a through p), and the largest number of hierarchy nodes is three.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Examples of valid references: 1, 1.1, 1.1.a, 999999, 999999.9, 999999.9.p
	/// </para>
	/// </remarks>
	public sealed class TwotDataType : NumericHierarchyDataTypeBase
	{
		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			TwotDataType dt = new TwotDataType(strName);
			dt.Initialize();
			return dt;
		}

		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			string value = string.Format(Sytato.Utility.Numerals.NumberNumberLetterNumerals.GetFormatProvider(null), "{0:12a}", point.Values[0]);

			// Insert a '.' between the last number and the last letter.
			int length = value.Length;
			char terminal = value[length - 1];

			// Only a trailing letter gets a separator; output ending in a digit is returned as
			// formatted.
			if (Char.IsLetter(terminal))
				value = value.Substring(0, length - 1) + '.' + terminal;

			return value;
		}

		/// <summary>
		/// All segments are packed into one value: segment1 × 1000 + segment2 × 100 + letter
		/// number. For example "12.3.b" gives 12302, and "5.c" gives 5003 because a letter may
		/// follow segment1 directly.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> results = new List<int>();

			Match match = s_reTwotDataTypeReference.Match(segData.ToString());

			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (match.Groups["segment1"].Success)
			{
				results.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture) * 1000);

				if (match.Groups["segment2"].Success)
				{
					var secondSegement = int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture)*100;
					results[0] += secondSegement;
				}

				if (match.Groups["segment3"].Success)
				{
					var thirdSegment = AlphabeticNumerals.ToInteger(match.Groups["segment3"].Value);

					results[0] += thirdSegment;
				}
			}

			return results.ToArray();
		}

		private TwotDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Segment2 is a single digit, so its hundreds never reach segment1's thousands; letters
		/// stop at p, below 100.
		/// </summary>
		private static readonly Regex s_reTwotDataTypeReference = new Regex(@"^(?<segment1>[0-9]+)(?:\.(?<segment2>[0-9]))?(?:\.(?<segment3>[a-p]))?$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
	}
}
