/*
 * Converts references made of one number followed by up to two dot-separated parts, each a number
 * or lowercase letters, to and from an integer array of at most five values. The first value is
 * the leading number. Each later part takes two slots, a flag (0 for number, 1 for letters)
 * followed by its value. PointValuesFromStringData and PointToStringData must agree on this
 * pairwise layout, and the five hierarchy field names match the five slots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes.GrammarDriven;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class DavidsonsHebrewSyntaxDataType : GrammarDrivenDataTypeBase
	{
		#region Private Data
		/// <summary>
		/// Pattern whitespace is ignored, so the spaces and tabs inside the pattern are layout
		/// only. Letters must be lowercase because IgnoreCase is not set.
		/// </summary>
		private static readonly Regex s_reDavidsonDataTypeReference = new Regex(@"^ (?'segment1'[0-9]+)
					(\.  ( (?'segment2number'[0-9]+)  |  (?'segment2letter'[a-z]+) )	
							(\.  ( (?'segment3number'[0-9]+)  |  (?'segment3letter'[a-z]+) )	  )?				
					)?
			$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | 
				RegexOptions.IgnorePatternWhitespace);
		#endregion  Private Data

		#region Overridables
		/// <summary>
		/// Writes a later part only when both its flag and its value are present, which needs a
		/// count above 2 and then above 4. For example, [4, 0, 2, 0, 3] gives 4.2.3, and an empty
		/// array gives an empty string.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int count = values.Count;
			if(count > 0)
			{
				builder.Append(
					values[0].ToString(CultureInfo.InvariantCulture));
				if(count > 2)
				{
					builder.Append(".");
					if(values[1] == 0)
						builder.Append(
							values[2].ToString(CultureInfo.InvariantCulture));
					else
						builder.Append(
							AlphabeticNumerals.ToLowerCaseString(values[2]));
					if(count > 4)
					{
						builder.Append(".");
						if(values[3] == 0)
							builder.Append(
								values[4].ToString(CultureInfo.InvariantCulture));
						else
							builder.Append(
								AlphabeticNumerals.ToLowerCaseString(values[4]));
					} // if
				} // if
			} // if
			return builder.ToString();
		} // PointToStringData

		/// <summary>
		/// Validity is decided by the regex alone, and segment1 is required, so any successful
		/// match yields at least one value. Digits are parsed with NumberStyles.None, so an
		/// overlong number throws OverflowException.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> values = new List<int>();
			Match match = s_reDavidsonDataTypeReference.Match(segData.ToString());
			if(match.Success == false)
				throw new FormatException(
					StringUtility.FormatInvariant(
						"The string '{0}' has an invalid format.",
						segData.Owner));
			// segment1
			if(match.Groups["segment1"].Success)
				values.Add(
					int.Parse(match.Groups["segment1"].Value,
						NumberStyles.None, CultureInfo.InvariantCulture));
			// segment2
			if(match.Groups["segment2number"].Success)
			{
				// Flag 0 marks a numeric part, and the formatter reads it back with the same test.
				values.Add(0);
				values.Add(
					int.Parse(match.Groups["segment2number"].Value,
						NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if(match.Groups["segment2letter"].Success)
			{
				// Flag 1 marks a letter part, stored as its AlphabeticNumerals.ToInteger value.
				values.Add(1);
				values.Add(
					AlphabeticNumerals.ToInteger(
					match.Groups["segment2letter"].Value));
			} // else
			// segment3
			if(match.Groups["segment3number"].Success)
			{
				values.Add(0);
				values.Add(
					int.Parse(match.Groups["segment3number"].Value,
						NumberStyles.None, CultureInfo.InvariantCulture));
			}
			else if(match.Groups["segment3letter"].Success)
			{
				// The third part uses the same flag-then-value pair, in slots 3 and 4.
				values.Add(1);
				values.Add(
					AlphabeticNumerals.ToInteger(match.Groups["segment3letter"].Value));
			} // else
			return values.ToArray();
		} // PointValuesFromStringData

		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] {
					"start-field1",
					"start-field2",
					"start-field3",
					"start-field4",
					"start-field5" };
			} // get
		} // StartHierarchy

		/// <summary>
		/// Five names, paired by position with StartHierarchy.
		/// </summary>
		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] {
					"end-field1",
					"end-field2",
					"end-field3",
					"end-field4",
					"end-field5" };
			} // get
		} // EndHierarchy
		#endregion  Overridables

		#region Construction
		public DavidsonsHebrewSyntaxDataType(string strName) :
			base(strName)
		{
		} // constructor

		/// <summary>
		/// Constructs the type, calls Initialize, and returns it.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			DavidsonsHebrewSyntaxDataType newDataType = new DavidsonsHebrewSyntaxDataType(strName);
			newDataType.Initialize();
			return newDataType;
		} // Create
		#endregion  Construction
	} // class DavidsonsHebrewSyntaxDataType
} // namespace Sytato.DataTypes.GrammarDriven
