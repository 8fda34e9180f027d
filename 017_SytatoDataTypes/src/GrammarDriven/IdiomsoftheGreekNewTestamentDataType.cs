using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class IdiomsoftheGreekNewTestamentDataType : GrammarDrivenDataTypeBase
	{
		#region Overrides
		
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder sb = new StringBuilder();
			NumericHierarchyReferencePointValueCollection list = point.Values;
			int count = list.Count;
			sb.Append(list[0].ToString(CultureInfo.InvariantCulture));
			if (count > 1)
			{
				sb.Append(".");
				sb.Append(list[1].ToString(CultureInfo.InvariantCulture));
				if (count > 2)
				{
					sb.Append(".");
					sb.Append(list[2].ToString(CultureInfo.InvariantCulture));
					// A count of 4 is skipped because index 3 is only a flag; the fourth part is
					// written only when its value at index 4 is present as well, so a four-value
					// point renders as three parts.
					if (count > 4)
					{
						sb.Append(".");
						if (list[3] == 0)
						{
							sb.Append(list[4].ToString(CultureInfo.InvariantCulture));
						}
						else
						{
							// A nonzero flag means the part came from a letter, so the stored
							// integer is written back as lowercase letters rather than digits.
							sb.Append(list[4].ToLowerCaseString());
						} 
						if (count > 5)
						{
							sb.Append(".");
							sb.Append(list[5].ToLowerCaseString());
						}
					}
				}
			}
			return sb.ToString();
		}

		#endregion
	

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> values = new List<int>();
			// The pattern is anchored with ^ and $, so any extra character fails the match and
			// raises a FormatException whose message quotes segData.Owner.
			Match match = s_reIdiomsoftheGreekNewTestamentDataTypeReference.Match(segData.ToString());
			if (!match.Success)
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", segData.Owner));

			if (match.Groups["segment1"].Success) values.Add(int.Parse(match.Groups["segment1"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment2"].Success) values.Add(int.Parse(match.Groups["segment2"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			if (match.Groups["segment3"].Success) values.Add(int.Parse(match.Groups["segment3"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			// The flag keeps the fourth part's value at index 4: "1.2.3.b" gives [1, 2, 3, 1,
			// AlphabeticNumerals.ToInteger("b")].
			if (match.Groups["segment5number"].Success)
			{
				values.Add(0);
				values.Add(int.Parse(match.Groups["segment5number"].Value, NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if (match.Groups["segment5letter"].Success)
			{
				values.Add(1);
				values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment5letter"].Value));
			}
			if (match.Groups["segment6"].Success) values.Add(AlphabeticNumerals.ToInteger(match.Groups["segment6"].Value));
			return values.ToArray();
		}

		/// <summary>
		/// Initializes a new instance of the IdiomsoftheGreekNewTestamentDataType class
		/// with the specified name.
		/// </summary>
		/// <param name="strName">The name of the data type.</param>
		public IdiomsoftheGreekNewTestamentDataType(string strName) : base(strName) { }

		/// <summary>
		/// Creates and initializes a new instance of this data type.
		/// </summary>
		/// <returns>A new instance of this data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			IdiomsoftheGreekNewTestamentDataType me = new IdiomsoftheGreekNewTestamentDataType(strName);
			me.Initialize();
			return me;
		}
		#region Profile
		/// <summary>
		/// Six names, matching the six values of a full reference such as "1.2.3.a.bc", with the
		/// flag slot counted.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5", "start-field6" };
			}
		}

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5", "end-field6" };
			}
		}

		#endregion

		#region Regex patterns

		/// <summary>
		/// Each part may appear only if the parts before it do. ExplicitCapture keeps only the
		/// named groups, and IgnorePatternWhitespace allows the multi-line layout.
		/// </summary>
		private static readonly Regex s_reIdiomsoftheGreekNewTestamentDataTypeReference = new Regex(@"^
	(?'segment1'[0-9]+)
	(\.(?'segment2'[0-9]+)
		(\.(?'segment3'[0-9]+)
			(\.((?'segment5number'[0-9]+)|(?'segment5letter'[a-z]))
				(\.(?'segment6'[a-z]+)
				)?
			)?
		)?
	)?
	$"
			, RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);

		#endregion
	}
}
