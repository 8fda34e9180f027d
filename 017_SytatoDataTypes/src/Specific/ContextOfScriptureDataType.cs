/*
 * Stores reference points of one to three levels as strings such as "3.12.b": two decimal numbers
 * followed by a lowercase alphabetic numeral. PointToStringData writes that form and
 * PointValuesFromStringData reads it back through s_reDataTypeReference, so the two must change
 * together.
 */
namespace Sytato.DataTypes.Specific
{
	using Sytato.Utility;
	using Sytato.Utility.Numerals;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;

	public sealed class ContextOfScriptureDataType : NumericHierarchyDataTypeBase
	{
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			ContextOfScriptureDataType dt = new ContextOfScriptureDataType(strName);
			dt.Initialize();
			return dt;
		}

		/// <summary>
		/// Returns the string data corresponding to the reference point value collection.
		/// </summary>
		/// <param name="point">Reference point</param>
		/// <returns>String data</returns>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			// Values past the third are not written, and an empty point gives an empty string.
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int count = values.Count;
			if (count > 0)
			{
				sb.Append(values[0].ToString(CultureInfo.InvariantCulture));
				if (count > 1)
				{
					sb.Append(".");
					sb.Append(values[1].ToString(CultureInfo.InvariantCulture));
					if (count > 2)
					{
						sb.Append(".");
						// The third level is written as lowercase letters, the only letters the
						// parsing pattern accepts.
						sb.Append(AlphabeticNumerals.ToLowerCaseString(values[2]));
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// A string that fails the pattern throws a FormatException naming the whole owner string.
		/// "3.12.b" yields three values and "3" yields one. A digit run too large for int makes
		/// int.Parse throw an OverflowException.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> values = new List<int>();
			Match m = s_reDataTypeReference.Match(segData.ToString());
			if (!m.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));
			if (m.Groups["segment1"].Success)
				values.Add(int.Parse(m.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (m.Groups["segment2"].Success)
				values.Add(int.Parse(m.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (m.Groups["letters"].Success)
				values.Add(AlphabeticNumerals.ToInteger(m.Groups["letters"].Value));
			return values.ToArray();
		}

		private ContextOfScriptureDataType(string strName) :
			base(strName)
		{
			
		}

		/// <summary>
		/// The groups nest, so a second number requires the first and letters require both, and
		/// uppercase letters do not match. ExplicitCapture stops the unnamed groups from capturing.
		/// </summary>
		private static readonly Regex s_reDataTypeReference = new Regex(@"^(?'segment1'[0-9]+)(\.(?'segment2'[0-9]+)(\.(?'letters'[a-z]+))?)?$", RegexOptions.ExplicitCapture | RegexOptions.CultureInvariant);
	}
}
