using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// This class implements <see cref="DataType"/> for the twot data type
	/// </summary>
	public sealed class TwotDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="TwotDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "twot-hebrew")</param>
		[DataTypeCreate("2AF0208D-9B8F-426F-B556-4D55F98AE2C1", "twot-hebrew", "Theological Wordbook of the Old Testament", "Theological Wordbook of the Old Testament")]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			TwotDataType twotdt = new TwotDataType(strName);
			twotdt.Initialize();
			return twotdt;
		}

		/// <summary>
		/// This method converts a Sytato data type reference point to a string.
		/// </summary>
		/// <returns>The string corresponding to the <paramref name="point"/>.</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			// The "12a" format prints the packed value; a trailing letter is then set off by a dot
			// so that output matches the input form "n.d.l".
			string strWord = string.Format(NumberNumberLetterNumerals.GetFormatProvider(null), "{0:12a}", point.Values[0]);
			int nLength = strWord.Length;
			// This assumes the formatted string is never empty, since an empty string would throw
			// here.
			Char cLastLetter = strWord[nLength - 1];
			if (char.IsLetter(cLastLetter))
				strWord = strWord.Substring(0, nLength - 1) + "." + cLastLetter.ToString();
			return strWord;
		}

		/// <summary>
		/// This method converts a string to a Sytato data type reference point.
		/// </summary>
		/// <returns>An array of integers that corresponds to the point values, or an empty array if there is no 
		/// corresponding point.</returns>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> points = new List<int>();
			Match m = s_reTwotDataTypeReference.Match(segData.ToString());
			if (!m.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			if (m.Groups["segment1"].Success)
			{
				// Packing: number times 1000, plus one digit times 100, plus a letter from a to p;
				// for example, 45.2 with letter b is 45000 + 200 + the value of "b".
				points.Add(int.Parse(m.Groups["segment1"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture) * 1000);
				if (m.Groups["segment2"].Success)
					points[0] += int.Parse(m.Groups["segment2"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture) * 100;
				// The letter is only allowed from a to p; the single-digit and a-to-p limits keep
				// the lower parts of the packed number from overlapping.
				if (m.Groups["segment3"].Success)
					points[0] += AlphabeticNumerals.ToInteger(m.Groups["segment3"].Value);
			}
			return points.ToArray();
		}

		/// <summary>
		/// This constructs an instance of the <see cref="TwotDataType"/>.
		/// </summary>
		/// <param name="strName">The data type name we are constructing for.</param>
		private TwotDataType(string strName) : base(strName) { }

		/// <summary>
		/// This is the regular expression that describes a twot data type reference.
		/// </summary>
		private static readonly Regex s_reTwotDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]))?(\.(?'segment3'[a-p]))?$",
			RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
	}
}
