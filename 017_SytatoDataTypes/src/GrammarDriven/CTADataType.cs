/*
 * Converts reference strings of two shapes to and from a flat array of up to nine integers. The
 * number-led shape is a number followed by up to four dot-separated parts, and the letter-led
 * shape is letters with an optional number. PointValuesFromStringData matches the string against
 * one regex and writes each part into a fixed slot, padding with zeros so that the part lands at
 * the index PointToStringData later reads it from. Both methods must therefore keep the same
 * layout. Index 0 tells the shapes apart (0 for number-led, 1 for letter-led), and each hierarchy
 * lists nine field names, as many as the widest array.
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
	public sealed class CTADataType : GrammarDrivenDataTypeBase
	{

		#region Private Data
		/// <summary>
		/// The pattern is anchored at both ends and is lowercase only, since IgnoreCase is not set.
		/// ExplicitCapture keeps only the named groups. The number-led branch lets through some
		/// combinations of deeper parts that the parser then rejects with a FormatException.
		/// </summary>
		private static readonly Regex s_reCTADataTypeReference = new Regex(
@"^(
	((?'segment2number'[0-9]+)
	(\.((?'segment4letter'[a-z]+)|(?'segment8anumber'[0-9]+))
		(\.((?'segment6letter'[a-z]+)|(?'segment8bnumber'[0-9]+))
			(\.((?'segment8letter'[a-z]+)|(?'segment8cnumber'[0-9]+))
				(\.(?'segment9'[0-9]+))?)?)?)?)|
	((?'segment2letter'[a-z]+)
	(\.(?'segment3'[0-9]+))?)
	)$", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace);
		#endregion  Private Data

		#region Overridables
		/// <summary>
		/// Reads the slots that PointValuesFromStringData writes. In the number-led form, index 2
		/// holding 1 means letter parts sit at 3 and 5, while 3 being 0 marks a lone letter stored
		/// at 7. Index 6 chooses whether index 7 prints as a number or as letters. Fewer than two
		/// values gives an empty string.
		/// </summary>
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int count = values.Count;
			if(count > 1)
			{
				if(values[0] == 0)
				{
					builder.Append(values[1].ToString(CultureInfo.InvariantCulture));
					if(count > 3)
					{
						builder.Append(".");
						if(values[2] == 1)
						{
							if(values[3] != 0)
							{
								builder.Append(AlphabeticNumerals.ToLowerCaseString(values[3]));
								if(count > 5)
								{
									builder.Append(".");
									if(values[4] == 1)
									{
										builder.Append(
											AlphabeticNumerals.ToLowerCaseString(
											values[5]));
										if(count > 7)
										{
											builder.Append(".");
											if(values[6] == 0)
												builder.Append(
													values[7].ToString(CultureInfo.InvariantCulture));
											else
												builder.Append(
													AlphabeticNumerals.ToLowerCaseString(values[7]));
											// Index 8 only ever holds the trailing number, so it
											// always prints in decimal.
											if(count > 8)
											{
												builder.Append(".");
												builder.Append(
													values[8].ToString(CultureInfo.InvariantCulture));
											} // if
										} // if
									}
									else if(count > 7)
									{
										// Index 4 is not 1 here, so the parser put zeros at 4 and
										// 5 and this part at 6 and 7. The dot appended just above
										// already separates it, so none is added.
										if(values[6] == 0)
											builder.Append(
												values[7].ToString(CultureInfo.InvariantCulture));
										else
											builder.Append(
												AlphabeticNumerals.ToLowerCaseString(values[7]));
										if(count > 8)
										{
											builder.Append(".");
											builder.Append(
												values[8].ToString(CultureInfo.InvariantCulture));
										} // if
									} // else
								} // if
							}
							else
							{
								// Index 3 being zero marks the layout where a letter below the
								// threshold sits at index 7 behind zeros at 3 to 5.
								if(count > 7)
									builder.Append(AlphabeticNumerals.ToLowerCaseString(values[7]));
								if(count > 8)
								{
									builder.Append(".");
									builder.Append(
										values[8].ToString(CultureInfo.InvariantCulture));
								} // if
							} // else
						}
						else if(count > 7)
						{
							// Index 2 is not 1, so this is the all-number layout, whose extra
							// parts sit at 7 and 8; the dot before them was appended above.
							builder.Append(
								values[7].ToString(CultureInfo.InvariantCulture));
							if(count > 8)
							{
								builder.Append(".");
								builder.Append(
									values[8].ToString(CultureInfo.InvariantCulture));
							} // if
						} // else
					} // if
				}
				else
				{
					// Letter-led layout: [1, letters, optional number].
					builder.Append(AlphabeticNumerals.ToLowerCaseString(values[1]));
					if(count > 2)
					{
						builder.Append(".");
						builder.Append(
							values[2].ToString(CultureInfo.InvariantCulture));
					} // if
				} // else
			} // if
			return builder.ToString();
		} // PointToStringData

		/// <summary>
		/// Fills the slot list according to which named groups matched. The numeric value of a
		/// letter part, compared against 5, chooses between two layouts, and any combination the
		/// chosen layout cannot hold throws FormatException. Digits are parsed with
		/// NumberStyles.None, so int.Parse throws OverflowException for a number above
		/// int.MaxValue.
		/// </summary>
		protected override int[] PointValuesFromStringData(StringSegment segData)
		{
			List<int> values = new List<int>();
			Match match = s_reCTADataTypeReference.Match(segData.ToString());
			if(match.Success == false)
				throw new FormatException(
					StringUtility.FormatInvariant(
						"The string '{0}' has an invalid format.",
						segData.Owner));
			if(match.Groups["segment2number"].Success)
			{
				values.Add(0);
				values.Add(
					int.Parse(match.Groups["segment2number"].Value,
						NumberStyles.None, CultureInfo.InvariantCulture));
				if(match.Groups["segment4letter"].Success)
				{
					// A first letter whose value is at least 5 is stored as flag 1 plus the value
					// at indices 2 and 3. A smaller one takes the padded layout in the else branch
					// below.
					if(AlphabeticNumerals.ToInteger(match.Groups["segment4letter"].Value) >= 5)
					{
						values.Add(1);
						values.Add(
							AlphabeticNumerals.ToInteger(
							match.Groups["segment4letter"].Value));
						if(match.Groups["segment6letter"].Success)
						{
							if(AlphabeticNumerals.ToInteger(match.Groups["segment6letter"].Value) >= 5)
							{
								values.Add(1);
								values.Add(
									AlphabeticNumerals.ToInteger(
									match.Groups["segment6letter"].Value));
								// Full layout: [0, n, 1, first letter, 1, second letter, 0 or 1,
								// number or letter, optional trailing number], nine slots at most.
								if(match.Groups["segment8cnumber"].Success)
								{
									values.Add(0);
									values.Add(
										int.Parse(match.Groups["segment8cnumber"].Value,
											NumberStyles.None, CultureInfo.InvariantCulture));
									if(match.Groups["segment9"].Success)
										values.Add(
											int.Parse(match.Groups["segment9"].Value,
												NumberStyles.None, CultureInfo.InvariantCulture));
								}
								if(match.Groups["segment8letter"].Success)
								{
									values.Add(1);
									values.Add(
										AlphabeticNumerals.ToInteger(match.Groups["segment8letter"].Value));
									if(match.Groups["segment9"].Success)
										values.Add(
											int.Parse(match.Groups["segment9"].Value,
												NumberStyles.None, CultureInfo.InvariantCulture));
								}
							}
							else
							{
								// A second letter below 5 moves to indices 6 and 7 behind two
								// zeros, which leaves room for only one trailing number. A further
								// letter or a fourth number part is therefore rejected.
								if(match.Groups["segment8letter"].Success || match.Groups["segment9"].Success)
									throw CreateFormatException(segData);
								values.Add(0);
								values.Add(0);
								values.Add(1);
								values.Add(
									AlphabeticNumerals.ToInteger(match.Groups["segment6letter"].Value));
								if(match.Groups["segment8cnumber"].Success)
									values.Add(
										int.Parse(match.Groups["segment8cnumber"].Value,
											NumberStyles.None, CultureInfo.InvariantCulture));
								if(match.Groups["segment8letter"].Success)
									values.Add(
										AlphabeticNumerals.ToInteger(match.Groups["segment8letter"].Value));
							} // else
						}
						else if(match.Groups["segment8bnumber"].Success)
						{
							// A number after the first letter goes to index 7, with zeros at 4 to
							// 6. Index 6 being 0 makes the formatter print it as a number, and at
							// most one more number fits, at index 8.
							if(match.Groups["segment8letter"].Success || match.Groups["segment9"].Success)
								throw CreateFormatException(segData);
							values.Add(0);
							values.Add(0);
							values.Add(0);
							values.Add(
								int.Parse(match.Groups["segment8bnumber"].Value,
									NumberStyles.None, CultureInfo.InvariantCulture));
							if(match.Groups["segment8cnumber"].Success)
							{
								values.Add(
									int.Parse(match.Groups["segment8cnumber"].Value,
										NumberStyles.None, CultureInfo.InvariantCulture));
								if(match.Groups["segment9"].Success)
									values.Add(
										int.Parse(match.Groups["segment9"].Value,
											NumberStyles.None, CultureInfo.InvariantCulture));
							}
							if(match.Groups["segment8letter"].Success)
							{
								values.Add(0);
								values.Add(0);
								values.Add(1);
								values.Add(
									AlphabeticNumerals.ToInteger(match.Groups["segment8letter"].Value));
								if(match.Groups["segment9"].Success)
									values.Add(
										int.Parse(match.Groups["segment9"].Value,
											NumberStyles.None, CultureInfo.InvariantCulture));
							}
						} // else
					}
					else
					{
						// Letter below 5: the layout is [0, n, 1, 0, 0, 0, 1, letter, optional
						// number]. The zero at index 3 is what sends PointToStringData to read the
						// letter from index 7.
						if(match.Groups["segment6letter"].Success || match.Groups["segment8letter"].Success ||
							match.Groups["segment8cnumber"].Success)
							throw CreateFormatException(segData);
						values.Add(1);
						values.Add(0);
						values.Add(0);
						values.Add(0);
						values.Add(1);
						values.Add(
							AlphabeticNumerals.ToInteger(
							match.Groups["segment4letter"].Value));
						if(match.Groups["segment8bnumber"].Success)
							values.Add(
								int.Parse(match.Groups["segment8bnumber"].Value,
									NumberStyles.None, CultureInfo.InvariantCulture));
					} // else
				}
				else if(match.Groups["segment8anumber"].Success)
				{
					// Numbers only: [0, n, 0, 0, 0, 0, 0, a, optional b]. For example, 12.3.4
					// yields [0,12,0,0,0,0,0,3,4], which formats back to 12.3.4.
					if(match.Groups["segment6letter"].Success || match.Groups["segment8letter"].Success ||
						match.Groups["segment8cnumber"].Success)
						throw CreateFormatException(segData);
					values.Add(0);
					values.Add(0);
					values.Add(0);
					values.Add(0);
					values.Add(0);
					values.Add(
						int.Parse(match.Groups["segment8anumber"].Value,
							NumberStyles.None, CultureInfo.InvariantCulture));
					if(match.Groups["segment8bnumber"].Success)
						values.Add(
							int.Parse(match.Groups["segment8bnumber"].Value,
								NumberStyles.None, CultureInfo.InvariantCulture));
				} // else
			}
			else if(match.Groups["segment2letter"].Success)
			{
				// The letter value goes to index 1 and an optional number to index 2, matching the
				// else branch of PointToStringData.
				values.Add(1);
				values.Add(
					AlphabeticNumerals.ToInteger(
					match.Groups["segment2letter"].Value));
				if(match.Groups["segment3"].Success)
					values.Add(
						int.Parse(match.Groups["segment3"].Value,
							NumberStyles.None, CultureInfo.InvariantCulture));
			} // else
			return values.ToArray();
		} // PointValuesFromStringData

		/// <summary>
		/// Builds the same message as the first throw in PointValuesFromStringData, quoting
		/// segData.Owner rather than the matched text.
		/// </summary>
		private static FormatException CreateFormatException(StringSegment segData)
		{
			return new FormatException(
				StringUtility.FormatInvariant(
					"The string '{0}' has an invalid format.",
					segData.Owner));
		} // CreateFormatException

		/// <summary>
		/// Nine names, one per index from 0 to 8, the range the two methods above use.
		/// </summary>
		protected override string[] StartHierarchy
		{
			get
			{
				return new string[] {
					"start-field1",
					"start-field2",
					"start-field3",
					"start-field4",
					"start-field5",
					"start-field6",
					"start-field7",
					"start-field8",
					"start-field9"
				};
			} // get
		} // StartHierarchy

		/// <summary>
		/// Nine names, paired by position with StartHierarchy.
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
					"end-field5",
					"end-field6",
					"end-field7",
					"end-field8",
					"end-field9"
				};
			} // get
		} // EndHierarchy
		#endregion  Overridables

		#region Construction
		public CTADataType(string strName) :
			base(strName)
		{
		} // constructor

		/// <summary>
		/// Constructs the type and calls Initialize before returning it; the constructor shown here
		/// does not make that call itself.
		/// </summary>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			CTADataType newDataType = new CTADataType(strName);
			newDataType.Initialize();
			return newDataType;
		} // Create
		#endregion  Construction
	} // class CTADataType
} // namespace Sytato.DataTypes.GrammarDriven
