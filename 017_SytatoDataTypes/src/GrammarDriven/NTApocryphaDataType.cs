using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Numerals;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.GrammarDriven
{

	/// <summary>
	/// A data type for apocryphal references. The format is very loosely 
	/// based on the common format used to express verse references in this
	/// collection of documents. Each text in this collection has been
	/// divided into numbered sections; a typical reference format would
	/// be "20.3.20.1.4" to mean book 20, page 3, section 20, paragraph 1,
	/// point 4.
	/// </summary>
	/// <remarks>
	/// This datatype is very similar to the PdRKDataType, except that
	/// it has one additional field per numeric point and identifies
	/// each field, allowing finer granularity. (This is because of
	/// the complexity of each text in this collection.) Also, fields
	/// are added to the points until the contents of the numeric
	/// point are resolved, as with the PhiloDataType.
	/// </remarks>
	public sealed class NTApocryphaDataType : GrammarDrivenDataTypeBase
	{
		/// <inheritdoc />
		protected override int ScoreDetectResult(GrammarParsingResult result)
		{
			return base.ScoreDetectResult (result);
		}

		/// <inheritdoc />
		protected override string DeterminePointRenderCase(
			NumericHierarchyReferencePoint point)
		{
			string strResult = base.DeterminePointRenderCase (point);
			NumericHierarchyReferencePointValueCollection values = point.Values;
			// The first value always exists: values[0] is read before the count is checked, so a
			// point with no values is not expected here.
			int field1 = values[0];
			int count = values.Count;
			if (count > 1)
			{
				if (count > 2)
				{
					// Render cases are picked by the first field, which selects the text; with
					// three or more fields each text has its own suffix, and a first field
					// matching none keeps the base case unchanged.
					if (field1 == 8)
						strResult += "gphil";
					else if (field1 == 41)
						strResult += "gosth";
					else if (field1 == 89)
						strResult += "rvnum";
					else if (field1 == 22 || (field1 >= 24 && field1 <= 27)
						 || field1 == 29 || field1 == 30 || field1 == 80
						 || (field1 >= 165 && field1 <= 174))
						strResult += "numrvnum";
					else if (field1 == 65 || field1 == 115 || field1 == 116)
						strResult += "numnumnum";
					else if (field1 == 95 && values[1] == 7)
						strResult += "aplltr";
					else if (field1 == 28 || field1 == 99)
						strResult += "frapt";
				}
				else if (field1 == 28 || field1 == 99)
					strResult += "frapt";
				else if (field1 == 89)
					strResult += "rvnum";
			}

			return strResult;
		}

		/// <inheritdoc />
		protected override string PointToStringData(NumericHierarchyReferencePoint point)
		{
			StringBuilder builder = new StringBuilder ();
			NumericHierarchyReferencePointValueCollection values = point.Values;
			int count = values.Count;
			
			if (count > 0)
			{
				int field1 = values[0];
				builder.Append (field1.ToString());

				if (count > 1)
				{
					builder.Append ('.');

					// Texts 28 and 99 write their second field as lower-case letters; this must
					// stay in step with the "frapt" render case and with the letter branch of the
					// parser.
					if (field1 == 28 || field1 == 99)
						builder.Append (AlphabeticNumerals.ToLowerCaseString (values[1]));
					else
						builder.Append (values[1].ToString ());
				
					if (count > 2)
					{
						builder.Append ('.');

						// Text 8, and text 95 when its second field is 7, write the third field as
						// letters. The parser accepts letters there for any text, so other texts
						// come back out as digits.
						if (field1 == 8 || (field1 == 95 && values[1] == 7))
							builder.Append (AlphabeticNumerals.ToLowerCaseString (values[2]));
						else
							builder.Append (values[2].ToString ());

						// The fourth field and beyond are always written as digits, although the
						// parser also accepts letters in the fourth field.
						if (count > 3)
						{
							builder.Append ('.');
							builder.Append (values[3].ToString ());
						
							if (count > 4)
							{
								builder.Append ('.');
								builder.Append (values[4].ToString ());

								if (count > 5)
								{
									builder.Append ('.');
									builder.Append (values[5].ToString ());
								}
							}
						}
					}
				}
			}

			return builder.ToString ();
		}

		/// <summary>
		/// A regular expression that parses a string in a reference format into
		/// its individual components.
		/// </summary>
		private static readonly Regex s_reStringFormatReference =
			new Regex (@"^(?'field1'[0-9]+)(\.((?'field2Number'[0-9]+)|(?'field2Letter'[a-z]+))(\.((?'field3Number'[0-9]+)|(?'field3Letter'[a-z]+))(\.((?'field4Number'[0-9]+)|(?'field4Letter'[a-z]+))(\.(?'field5'[0-9]+)(\.(?'field6'[0-9]+))?)?)?)?)?$",
			RegexOptions.ExplicitCapture | RegexOptions.IgnorePatternWhitespace
			| RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

		/// <inheritdoc />
		protected override int[] PointValuesFromStringData (StringSegment segData)
		{
			List<int> list = new List<int>();

			// The match is made on a copy of the segment, while the error message reports the
			// whole owning string.
			Match m = s_reStringFormatReference.Match (segData.ToString ());

			if ( ! m.Success )
				throw new FormatException (StringUtility.FormatInvariant (
					"The string '{0}' has an invalid format.", segData.Owner));
			
			Group group1 = m.Groups["field1"];
			
			if (group1.Success)
			{
				// Int32.Parse throws OverflowException for a run of digits beyond the range of
				// int, even though the pattern accepts it.
				list.Add (Int32.Parse (group1.Value));
				
				Group group2int = m.Groups["field2Number"];
				Group group2str = m.Groups["field2Letter"];
					
				if (group2int.Success)
					list.Add (Int32.Parse (group2int.Value));
				else if (group2str.Success)
					list.Add (AlphabeticNumerals.ToInteger (group2str.Value));
						
				// A later field is read only if the one before it matched, which keeps the list
				// contiguous with no gaps.
				if (group2int.Success || group2str.Success)
				{
					Group group3int = m.Groups["field3Number"];
					Group group3str = m.Groups["field3Letter"];
					
					if (group3int.Success)
						list.Add (Int32.Parse (group3int.Value));
					else if (group3str.Success)
						list.Add (AlphabeticNumerals.ToInteger (group3str.Value));
							
					if (group3int.Success || group3str.Success)
					{
						Group group4int = m.Groups["field4Number"];
						Group group4str = m.Groups["field4Letter"];
						
						if (group4int.Success)
							list.Add (Int32.Parse (group4int.Value));
						else if (group4str.Success)
							list.Add (AlphabeticNumerals.ToInteger (group4str.Value));
								
						if (group4int.Success || group4str.Success)
						{
							Group group5 = m.Groups["field5"];

							if (group5.Success)
							{
								// Convert.ToInt32 on a digit string gives the same result as
								// Int32.Parse here.
								list.Add (Convert.ToInt32(group5.Value));

								Group group6 = m.Groups["field6"];

								if (group6.Success)
									list.Add (Convert.ToInt32(group6.Value));
							}
						}
					}
				}
			}
			
			return list.ToArray ();
		}
		
		
		public NTApocryphaDataType (string strName) : base (strName)
		{
		}

		/// <summary>
		/// Creates an instance of the same name with the specified type
		/// manager.
		/// </summary>
		/// <param name="dtm">
		/// The datatype manager to contain the new instance.
		/// </param>
		/// <param name="strName">
		/// The name of the new instance.
		/// </param>
		/// <returns>
		/// The new instance of <see cref="NTApocryphaDataType" />.
		/// </returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			NTApocryphaDataType dataType = new NTApocryphaDataType(strName);
			dataType.Initialize();
			return dataType;
		}

		/// <inheritdoc />
		protected override string[] StartHierarchy
		{
			// Six start levels, as up to six values can be parsed and written.
			get { return new string[] { "start-field1", "start-field2", "start-field3", 
										  "start-field4", "start-field5", "start-field6"}; }
		}

		/// <inheritdoc />
		protected override string[] EndHierarchy
		{
			get { return new string[] { "end-field1", "end-field2", "end-field3", 
										  "end-field4", "end-field5", "end-field6"}; }
		}
	}
}
