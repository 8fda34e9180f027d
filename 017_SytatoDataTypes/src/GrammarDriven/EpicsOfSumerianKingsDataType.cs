/*
 * Converts references whose first number is 1, 2 or 3 to and from up to four integers, using
 * different slot layouts for the two groups. For 1 and 2, the second slot is always 0, and the
 * number and optional letter that follow go to slots 2 and 3. For 3, the three following parts
 * fill slots 1 to 3 directly. PointToStringData skips a zero in slot 1, which is how the 1-or-2
 * layout prints without an extra part.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Sytato.DataTypes.GrammarDriven;
using Sytato.Utility;
using Sytato.Utility.Numerals;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class EpicsOfSumerianKingsDataType : GrammarDrivenDataTypeBase
	{
		#region Private Data
		/// <summary>
		/// The first part is a single digit, matched as 1-2 or as 3, and which group matched
		/// chooses the layout. Each letter part is one character, and IgnoreCase lets it match in
		/// either case.
		/// </summary>
		private static readonly Regex s_reEpskDataTypeReference = new Regex(
			@"^((?'segment1onetwo'[1-2])|(?'segment1three'[3]))(\.(?'segment2'[0-9]+)(\.((?'segment3letter'[a-z])|(?'segment3number'[0-9]+))(\.(?'segment4'[a-z]))?)?)?$",
			RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture |
			RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);
		#endregion  Private Data

		#region Overridables
		/// <summary>
		/// Numbers are written with the current culture's ToString. For example, [1, 0, 5] prints
		/// 1, skips the zero slot, and gives 1.5, while [3, 4, 2] gives 3.4.2.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int count = values.Count;
			if(count > 0)
			{
				builder.Append(values[0].ToString());
				if(count > 1)
				{
					int v = values[1];
					if(v != 0)
					{
						builder.Append(".");
						builder.Append(v.ToString());
					}
					if(count > 2)
					{
						builder.Append(".");
						builder.Append(values[2].ToString());
						if(count > 3)
						{
							builder.Append(".");
							builder.Append(
								AlphabeticNumerals.ToLowerCaseString(
								values[3]));
						} // if
					} // if
				} // if
			} // if
			return builder.ToString();
		} // PointToStringData

		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			// Fixed at four slots, with 0 wherever a part is absent.
			int[] values = new int[4];
			Match match = s_reEpskDataTypeReference.Match(segData.ToString());
			if(match.Success == false)
				throw new FormatException(
					StringUtility.FormatInvariant(
						"The string '{0}' has an invalid format.",
						segData.Owner));

			Group segment1onetwo = match.Groups["segment1onetwo"];
			Group segment1three = match.Groups["segment1three"];

			if(segment1onetwo.Success)
			{
				values[0] = int.Parse(segment1onetwo.Value);

				Group segment2 = match.Groups["segment2"];
				if(segment2.Success)
				{
					// Kept at 0 so that the formatter omits this slot.
					values[1] = 0;
					values[2] = int.Parse(segment2.Value);

					Group segment3letter = match.Groups["segment3letter"];
					if(segment3letter.Success)
					{
						values[3] = AlphabeticNumerals.ToInteger(segment3letter.Value);
					} // if
				} // if
			}
			else if(segment1three.Success)
			{
				values[0] = int.Parse(segment1three.Value);

				Group segment2 = match.Groups["segment2"];
				if(segment2.Success)
				{
					// For 3, the second part is stored as given, so it prints from slot 1.
					values[1] = int.Parse(segment2.Value);

					Group segment3number = match.Groups["segment3number"];
					if(segment3number.Success)
					{
						values[2] = int.Parse(segment3number.Value);

						Group segment4 = match.Groups["segment4"];
						if(segment4.Success)
						{
							values[3] = AlphabeticNumerals.ToInteger(segment4.Value);
						} // if
					} // if
				} // if
			} // else

			// Trailing zero slots are trimmed by the predicate, so 1 alone yields [1] and 1.5
			// yields [1, 0, 5]. These are the lengths PointToStringData checks before printing
			// each part.
			return values.TrimEndWhere(nValue => nValue == 0).ToArray();
		} // PointValuesFromStringData

		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] {
					"start-field1",
					"start-field2",
					"start-field3",
					"start-field4" };
			} // get
		} // StartHierarchy

		protected override string[] EndHierarchy
		{
			get
			{
				return new string[] {
					"end-field1",
					"end-field2",
					"end-field3",
					"end-field4" };
			} // get
		} // EndHierarchy
		#endregion  Overridables

		#region Construction
		public EpicsOfSumerianKingsDataType(string strName) :
			base(strName)
		{
		} // constructor

		/// <summary>
		/// Constructs the type and calls Initialize before returning it.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			EpicsOfSumerianKingsDataType newDataType = new EpicsOfSumerianKingsDataType(strName);
			newDataType.Initialize();
			return newDataType;
		} // Create
		#endregion  Construction
	} // class EpicsOfSumerianKingsDataType
} // namespace Sytato.DataTypes.GrammarDriven
