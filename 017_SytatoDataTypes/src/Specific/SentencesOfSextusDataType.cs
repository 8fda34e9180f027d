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
	/// This class implements <see cref="DataType"/> for the sentences of sextus data type
	/// </summary>
	public sealed class SentencesOfSextusDataType : NumericHierarchyDataTypeBase
	{
		/// <summary>
		/// Creates an instance of the <see cref="SentencesOfSextusDataType"/>.
		/// </summary>
		/// <param name="dtm">The data type manager this data type will be a part of.</param>
		/// <param name="strName">The data type to create. (must be "sos-locator")</param>
		[DataTypeCreate("86A9EC5F-CDF6-4b05-B1A6-074014958D5E", "sos-locator", "Sentences of Sextus", "Sentences of Sextus")]
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// Create does not check strName, so the same class serves whatever name the manager
			// passes; Initialize must run before the instance is handed out.
			SentencesOfSextusDataType sosdt = new SentencesOfSextusDataType(strName);
			sosdt.Initialize();
			return sosdt;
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
			// An empty point prints as an empty string; a second value prints as lowercase letters
			// after a dot, and values beyond the second are never written.
			if (nCount > 0)
			{
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
				if (nCount > 1)
				{
					sb.Append(".");
					sb.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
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
			// The pattern allows at most two levels: digits, optionally followed by "." and
			// lowercase letters, as in "12.b".
			Match m = s_reDataTypeReference.Match(segData.ToString());
			if (!m.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			if (m.Groups["segment1"].Success)
			{
				// NumberStyles.None rejects signs and whitespace, and a run of digits too long for
				// an int throws OverflowException.
				points.Add(int.Parse(m.Groups["segment1"].Value, System.Globalization.NumberStyles.None, CultureInfo.InvariantCulture));
				if (m.Groups["letters"].Success)
					points.Add(AlphabeticNumerals.ToInteger(m.Groups["letters"].Value));
			}
			return points.ToArray();
		}

		/// <summary>
		/// This constructs an instance of the <see cref="SentencesOfSextusDataType"/>.
		/// </summary>
		/// <param name="strName">The data type name we are constructing for.</param>
		private SentencesOfSextusDataType(string strName) : base(strName) { }

		/// <summary>
		/// This is the regular expression that describes a sentences of sextus data type reference.
		/// </summary>
		private static readonly Regex s_reDataTypeReference = new Regex("^(?'segment1'[0-9]+)(\\.(?'letters'[a-z]+))?$",
			RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);
	}
}
